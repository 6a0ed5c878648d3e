/*
 * Builds, refreshes and horizontally scrolls the car shop list. InitializeUI creates one
 * MarketCarItem per car setup, links it back to this handler and staggers the bob animations. It
 * then scrolls to the VIP car or to the selected car. UpdateUI refreshes the random-unlock button
 * and every item, and UnlockRandomPressed spends the random price on one eligible ruby car.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Linq;
using TMPro;
using GarnoNo;

public class MarketHandler : MonoBehaviour
{
	[SerializeField] Transform contentTransform;
	public UnityAction<int> OnSelectionChange;
	List<MarketCarItem> marketButtons;
	[SerializeField] MarketCarItem marketButtonTemplate;
	[SerializeField] RubyBonusButton rubyBonusButton;
	[SerializeField] UnlockRandomButton unlockRandomButton;
	[SerializeField] TextMeshProUGUI randomUnlockPriceText;
	private ScrollRect scrollRect;

	private void Start()
	{
		scrollRect = GetComponent<ScrollRect>();
	}

	private void OnEnable()
	{
		// Before InitializeUI runs, marketButtons is null, so UpdateUI only sets the random
		// button's afford state.
		UpdateUI();
	}

	public void InitializeUI()
	{
		randomUnlockPriceText.text = $"{GameManager.Instance.GameSettings.RandomUnlockPrice}";
		
		marketButtons = new List<MarketCarItem>();

		var carDetails = CarUserDataManager.Instance.carDetails.List;
		
		int ctr = 0;

		float phasing = 0;
		// Each item starts 0.1 of a cycle later; item 12, at 1.2, wraps to 0.2 in HandleAnimation.
		float phasingDiff = 0.1f;
		
		foreach (var data in carDetails)
		{
			MarketCarItem marketButton = Instantiate(marketButtonTemplate);
			marketButton.transform.SetParent(contentTransform);

			marketButton.transform.localScale = Vector3.one;
			marketButton.Index = ctr++;
			marketButton.Handler = this;
			marketButton.RubyBonus = rubyBonusButton;
			marketButtons.Add(marketButton);

			marketButton.Setup(data, phasing);
			phasing += phasingDiff;
		}

		if (marketButtons.Count(o => o.IsEligibleForRandom) == 0)
		{
			unlockRandomButton.gameObject.SetActive(false);
		}

		if (CarUserDataManager.Instance.WillShowVIPMarket)
		{
			// Cleared here, so only this build jumps to the VIP car.
			CarUserDataManager.Instance.WillShowVIPMarket = false;
			ScrollToVIP(false);
		}
		else
		{
			StartCoroutine(HandleScroll(false));
		}
	}

	public void ScrollToSelected()
	{
		StartCoroutine(HandleScroll());
	}

	public void ScrollToVIP(bool withAnim = true)
	{
		var vipItem = marketButtons.First(p => p.itemDetail.UnlockType == CarUnlockType.VIP);
		// HandleScroll matches scrollTo against car ids, so this list index plus one is used as an
		// id: a VIP car at index 4 scrolls to id 5. First throws when there is no VIP car.
		int vipItemId = marketButtons.IndexOf(vipItem) + 1;
		StartCoroutine(HandleScroll(withAnim, vipItemId));
	}

	private IEnumerator HandleScroll(bool withAnim = true, int scrollTo = -1)
	{
		int scrollIndex = scrollTo < 0 ? CarUserDataManager.Instance.SelectedCarId : scrollTo;
		var item = marketButtons.Where(p => p.itemDetail.Id == scrollIndex).FirstOrDefault();
		int index = marketButtons.IndexOf(item);
		
		item.GetComponent<Selectable>().Select();
        yield return new WaitForEndOfFrame();
		
		float viewportWidthCount = 1.5f;
		// Index 1.5 maps to position 0 and Count minus 2.5 maps to 1, clamped: with 10 items,
		// index 4 gives InverseLerp(1.5, 7.5, 4) ≈ 0.42.
		float endIndex = marketButtons.Count - viewportWidthCount  - 1;
		
		if(withAnim)
		{
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", scrollRect.horizontalNormalizedPosition,
				"to", Mathf.InverseLerp(viewportWidthCount, endIndex, index),
				"time", 0.5f,
				"easetype", iTween.EaseType.easeOutSine,
				"onupdate", nameof(OnScrollUpdate)));
		}
		else
		{
			scrollRect.horizontalNormalizedPosition = Mathf.InverseLerp(viewportWidthCount, endIndex, index);
		}

		scrollRect.Rebuild(CanvasUpdate.LatePreRender);
	}

	void OnScrollUpdate(float val)
	{
		scrollRect.horizontalNormalizedPosition = val;
	}

	public void UpdateUI()
	{
		bool canAfford = GameManager.Instance.CanAfford(GameManager.Instance.GameSettings.RandomUnlockPrice);
		if (unlockRandomButton != null)
			unlockRandomButton.SetAffordState(canAfford);

		// The item refresh is skipped before InitializeUI or while hidden; OnEnable repeats it
		// when the shop reappears.
		if (marketButtons == null || gameObject == null || !gameObject.activeInHierarchy)
			return;
		
		// Once no ruby car remains locked, the random button is hidden.
		if (marketButtons.Count(o => o.IsEligibleForRandom) == 0)
		{
			if (unlockRandomButton != null)
				unlockRandomButton.gameObject.SetActive(false);
		}

		foreach (var child in marketButtons)
		{
			if (child != null)
			{
				child.UpdateButton();
			}
			
		}
	}

	public void UnlockRandomPressed()
	{
		if (unlockRandomButton.CanAfford())
		{
			SoundManager.PlaySound(AudioTypes.UnlockCar);
			var eligibleButtons = marketButtons.Where(o=>o.IsEligibleForRandom).ToList();
			var car = eligibleButtons.GetRandom();
			
			// If no car is picked, nothing is spent, but the list still refreshes and scrolls.
			if (car != null)
			{
				// The currency is spent first, and the unlock runs only if spending succeeds.
				if (GameManager.Instance.SpendCurrency(GameManager.Instance.GameSettings.RandomUnlockPrice))
				{
					car.UnlockItem();
				}
			}
			
			UpdateUI();
			ScrollToSelected();
		}
		else
		{
			rubyBonusButton.Shake();
			SoundManager.PlaySound(AudioTypes.Error);
		}
	}
}
