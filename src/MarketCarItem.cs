/*
 * One car entry in the shop list. It shows the car image and aura, picks the visible unlock or
 * select button from its CarSetup, and applies unlocks. MarketHandler creates it, sets Index,
 * Handler and RubyBonus, and then calls Setup, which must run first because UpdateButton and
 * HandleAnimation read itemDetail. Every unlock path (rubies, watched ads, social follow) ends in
 * UnlockItem, which marks the car unlocked, selects it, and makes the handler refresh and scroll.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using GarnoNo;
using GarnoNo.Popup;
using TMPro;

public enum MarketItemState{NotSelected, Selected}

public class MarketCarItem : RGMonoBehaviour
{
	[SerializeField] Sprite belvotecInstagram;
	[SerializeField] Sprite rubyInstagram;
	[SerializeField] Image carImage;
	[SerializeField] Image carShadow;
	[SerializeField] Image instagramButtonBg;
	[SerializeField] Image selectButtonImage;
	[SerializeField] Image neonCarImage;
	[SerializeField] SpriteRenderer rainbowCarImage;
	[SerializeField] TextMeshProUGUI priceText;
	[SerializeField] TextMeshProUGUI videoText;
	[SerializeField] GameObject instagramButton;
	[SerializeField] GameObject videoButton;
	[SerializeField] GameObject dailyButton;
	[SerializeField] GameObject selectButton;
	[SerializeField] GameObject selectedIcon;
	[SerializeField] GameObject vipButton;
	[SerializeField] GameObject vipSelectButton;
	[SerializeField] GameObject vipWaitButton;
	[SerializeField] MarketBuyButton buyButton;
	[HideInInspector] public RubyBonusButton RubyBonus;
	
	public int Index;
	public UnityEngine.Events.UnityAction<int> OnTapEvent;
	[HideInInspector] public CarSetup itemDetail;
	[HideInInspector] public MarketHandler Handler;
	private bool isEventsAdded;

	[SerializeField] private ParticleSystem lightningAura;
	[SerializeField] private ParticleSystem pinkAura;
	[SerializeField] private ParticleSystem retroAura;
	[SerializeField] private ParticleSystem neonAura;
	[SerializeField] private Text timeLeftText;

	public void Setup(CarSetup setup, float phasing)
	{
		itemDetail = setup;
		
		UpdateButton();
		StartCoroutine(HandleAnimation(phasing));
		
		lightningAura.gameObject.SetActive(false);
		pinkAura.gameObject.SetActive(false);
		retroAura.gameObject.SetActive(false);
		neonAura.gameObject.SetActive(false);

		// The rainbow car uses its own SpriteRenderer and the neon car its own image, so the plain
		// car image shows only for other types.
		carImage.gameObject.SetActive(itemDetail.Type != CarTypes.RainbowCar && itemDetail.Type != CarTypes.NeonCar);
		rainbowCarImage.gameObject.SetActive(itemDetail.Type == CarTypes.RainbowCar);
		neonCarImage.gameObject.SetActive(itemDetail.Type == CarTypes.NeonCar);
		switch (itemDetail.Type)
		{
			case CarTypes.LightningCar:
				lightningAura.gameObject.SetActive(true);
				break;
			case CarTypes.PinkCar:
				pinkAura.gameObject.SetActive(true);
				break;
			case CarTypes.RetroCar:
				retroAura.gameObject.SetActive(true);
				break;
			case CarTypes.NeonCar:
				neonAura.gameObject.SetActive(true);
				break;
			case CarTypes.RainbowCar:
				break;
		}
	}

	public bool IsEligibleForRandom
	{
		// True for ruby-priced cars that are still locked; MarketHandler draws random unlocks from
		// these.
		get { return itemDetail.UnlockType == CarUnlockType.WithRubies && !itemDetail.IsUnlocked; }
	}

	/// <summary>
	/// Hides every button, then re-enables at most one based on the unlock state, so it can be
	/// called again after any change.
	/// </summary>
	public void UpdateButton()
	{
		carImage.sprite = itemDetail.Image;
		carShadow.sprite = itemDetail.Image;

		instagramButton.SetActive(false);
		videoButton.SetActive(false);
		dailyButton.SetActive(false);
		buyButton.gameObject.SetActive(false);
		selectButton.SetActive(false);
		selectedIcon.SetActive(false);
		vipButton.SetActive(false);
		vipSelectButton.SetActive(false);
		vipWaitButton.SetActive(false);

		if (itemDetail.IsUnlocked)
		{
			carImage.color = Color.white;

			if (CarUserDataManager.Instance.SelectedCarId == itemDetail.Id)
			{
				selectedIcon.SetActive(true);
			}
			else
			{
				if (itemDetail.UnlockType == CarUnlockType.VIP)
				{
					vipSelectButton.SetActive(true);
				}
				else
				{
					selectButton.SetActive(true);
				}
			}
						
		}
		else
		{
			// Locked cars appear as a black silhouette; the DailyReward and VIP cases below can
			// override this.
			carImage.color = Color.black;

			switch (itemDetail.UnlockType)
			{
				case CarUnlockType.VideoWatch:
					videoButton.SetActive(true);
					// Shows the ads still needed: for example, ValueToUnlock 3 with 1 watched
					// gives "x 2".
					videoText.text = $"x {itemDetail.ValueToUnlock - itemDetail.AccumulatedValue}";
					break;

				case CarUnlockType.WithRubies:
					buyButton.gameObject.SetActive(true);
					bool canAfford = GameManager.Instance.CanAfford(itemDetail.ValueToUnlock);
					
					buyButton.SetAffordState(canAfford);
					priceText.text = $"x {itemDetail.ValueToUnlock}";
					break;

				case CarUnlockType.DailyReward:
					// The car stays dark while more than one claim remains: ValueToUnlock 7 with 6
					// claimed cars shows it in colour.
					if (itemDetail.ValueToUnlock - GarnoNo.MonoSingleton<DailyRewardsManager>.Instance.ClaimedCars > 1)
					{
						carImage.color = Color.black;
					}
					else
					{
						carImage.color = Color.white;
					}
					dailyButton.SetActive(true);
					break;

				case CarUnlockType.LikeSocial:
					if(itemDetail.Key == "CarInstagramRuby")
						instagramButtonBg.sprite = rubyInstagram;
					else
						instagramButtonBg.sprite = belvotecInstagram;
					instagramButton.SetActive(true);
					break;
				
				case CarUnlockType.VIP:
					carImage.color = Color.white;
					// With an active subscription, a wait button showing the weeks left replaces
					// the VIP purchase button.
					if (PurchaseManager.Instance.IsSubActive)
					{
						vipWaitButton.SetActive(true);
						
						if (itemDetail.Type == CarTypes.NeonCar)
						{
							// Divides the time remaining to 15 by 7 and rounds up, with a minimum
							// of 1: TotalSubscriptionTime 3 gives ceil(12/7) = 2.
							int leftWeek = Mathf.CeilToInt((15 - PurchaseManager.Instance.TotalSubscriptionTime) / 7f);
							leftWeek = Mathf.Max(leftWeek, 1);
							timeLeftText.text = $"{leftWeek} " + (leftWeek == 1 ? " 周" : " 周");
						}
						
						if (itemDetail.Type == CarTypes.RainbowCar)
						{
							// Same count measured against 29: a TotalSubscriptionTime of 29 or
							// more gives 0, which is then clamped to 1.
							int leftWeek = Mathf.CeilToInt((29 - PurchaseManager.Instance.TotalSubscriptionTime) / 7f);
							leftWeek = Mathf.Max(leftWeek, 1);
							timeLeftText.text = $"{leftWeek} " + (leftWeek == 1 ? " 周" : " 周");
						}
						
					}
					else
					{
						vipButton.SetActive(true);
					}
					break;
			}
		}
	}

	public void OnTap()
	{
		if (OnTapEvent != null)
		{
			OnTapEvent(Index);
		}
	}

	public void ChangeState(MarketItemState state)
	{
		switch (state)
		{
			case MarketItemState.NotSelected:
				break;
			case MarketItemState.Selected:
				break;
		}
	}

	public IEnumerator HandleAnimation(float phasing = 0)
	{
		// Phasing wraps into 0..1 and offsets the start time, so neighbouring items bob out of
		// step: phasing 1.3 starts at 30% of the cycle.
		phasing = Mathf.Repeat(phasing, 1);
		float animationTime = GameManager.Instance.GameSettings.CarMarketAnimationTime;
		float timer = Mathf.Lerp(0, animationTime, phasing);
		
		AnimationCurve curve = GameManager.Instance.GameSettings.CarMarketAnimation;
		RectTransform rt = itemDetail.Type == CarTypes.RainbowCar ? rainbowCarImage.GetComponent<RectTransform>() : carImage.GetComponent<RectTransform>();
		// The bob moves between the image's anchored position at setup and a point
		// MaxCarAnimationHeight above it.
		Vector2 maxAnimPos = rt.anchoredPosition +
		                     Vector2.up * GameManager.Instance.GameSettings.MaxCarAnimationHeight;
		Vector2 minAnimPos = rt.anchoredPosition;
		
		while (true)
		{
			timer += TimeManager.DeltaTime;
			timer = Mathf.Repeat(timer, animationTime);

			// VIP cars always animate. Daily-reward cars animate once at most one claim remains,
			// and all others only when unlocked. The timer keeps running while the bob is paused.
			if (itemDetail.UnlockType != CarUnlockType.VIP && ((itemDetail.UnlockType == CarUnlockType.DailyReward && itemDetail.ValueToUnlock - MonoSingleton<DailyRewardsManager>.Instance.ClaimedCars > 1) || (itemDetail.UnlockType != CarUnlockType.DailyReward && !itemDetail.IsUnlocked)))
			{
				yield return null;
				continue;
			}
			
			float sample = timer / animationTime;
			float evaluatedSample = curve.Evaluate(sample);

			rt.anchoredPosition = Vector2.Lerp(minAnimPos, maxAnimPos, evaluatedSample);
			
			yield return null;
		}
	}

	public void SelectButtonPressed()
	{
		if (Handler == null)
			return;

		// The id is stored before UpdateUI, so every item redraws with this car marked as
		// selected.
		CarUserDataManager.Instance.SelectedCarId = itemDetail.Id;
		Handler.UpdateUI();
		Handler.ScrollToSelected();

		MonoSingleton<CarFactory>.Instance.UpdatePlayerCar();

		var selectedAnimator = selectedIcon.GetComponent<Animator>();
		selectedAnimator.SetTrigger("Selected");
	}

	public void InstagramButtonPressed()
	{
		if(itemDetail.Key == "CarInstagramRuby")
			Application.OpenURL("instagram://user?username=examplestudio");
		else
			Application.OpenURL("instagram://user?username=examplepublisher");
		
		// The unlock follows 0.2 seconds later and does not depend on what OpenURL did.
		Invoke(nameof(UnlockItem), 0.2f);
	}	

	public void VideoButtonPressed()
	{
		SDKManager.Instance.OnADClick(VideoButtonPressedCallBack);
	}

	private void VideoButtonPressedCallBack()
	{
		// Each rewarded view adds one; the car unlocks once the count reaches ValueToUnlock.
		itemDetail.AccumulatedValue++;
		if (itemDetail.AccumulatedValue >= itemDetail.ValueToUnlock)
		{
			UnlockItem();
		}
		else
		{
			UpdateButton();
		}
	}

	public void AddEventsHandler()
	{
		// The flag blocks a second subscription, which would otherwise credit each reward twice.
		if (isEventsAdded)
			return;
		
        isEventsAdded = true;
		MaxSdkCallbacks.OnRewardedAdFailedToDisplayEvent += OnRewardedVideoFailedToPlayEvent;
		MaxSdkCallbacks.OnRewardedAdReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
		MaxSdkCallbacks.OnRewardedAdHiddenEvent += OnRewardedVideoClosedEvent;
	}

	public void RemoveEvents()
	{
		if (isEventsAdded == false)
			return;
		
		isEventsAdded = false;
		MaxSdkCallbacks.OnRewardedAdFailedToDisplayEvent -= OnRewardedVideoFailedToPlayEvent;
		MaxSdkCallbacks.OnRewardedAdReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
		MaxSdkCallbacks.OnRewardedAdHiddenEvent -= OnRewardedVideoClosedEvent;
	}
    
	/// <summary>
	/// Unsubscribing after a failed or closed ad means a later rewarded ad does not credit this
	/// car.
	/// </summary>
	private void OnRewardedVideoFailedToPlayEvent(string adUnitId, int error)
	{
		RemoveEvents();
	}	
	
	private void OnRewardedVideoReceivedRewardEvent(string adUnitId, MaxSdkBase.Reward reward)
	{
		itemDetail.AccumulatedValue++;
		if (itemDetail.AccumulatedValue >= itemDetail.ValueToUnlock)
		{
			UnlockItem();
		}
		else
		{
			UpdateButton();
		}
	}        

	private void OnRewardedVideoClosedEvent(string adUnitId)
	{
		RemoveEvents();
	}

	public void BuyButtonPressed()
	{
		// UnlockItem runs only when CanAfford passes and SpendCurrency also reports success.
		if (GameManager.Instance.CanAfford(itemDetail.ValueToUnlock) && GameManager.Instance.SpendCurrency(itemDetail.ValueToUnlock))
		{
			UnlockItem();
			Handler.ScrollToSelected();
		}
		else
		{
			// On failure, the ruby counter shakes with an error sound; with no RubyBonus assigned,
			// nothing happens.
			if (RubyBonus != null)
			{
				SoundManager.PlaySound(AudioTypes.Error);
				RubyBonus.Shake();
			}
		}
	}

	public void VIPButtonPressed()
	{
		// The callback's argument is ignored, and the list refreshes only if the subscription is
		// active afterwards.
		GameManager.Instance.OpenVIPPurchaseMenu(_ =>
		{
			if (PurchaseManager.Instance.IsSubActive)
			{
				SoundManager.PlaySound(AudioTypes.UnlockCar);
				Handler.UpdateUI();
			}
		});
	}

	public void UnlockItem()
	{
		// Unlocking always selects the car, which refreshes the list and scrolls to it through
		// SelectButtonPressed.
		itemDetail.IsUnlocked = true;
		
		SoundManager.PlaySound(AudioTypes.UnlockCar);
		SelectButtonPressed();
	}

	public void OnDisable()
	{
		RemoveEvents();
	}
}
