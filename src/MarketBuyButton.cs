/*
 * Shows whether a purchase is affordable by setting the background alpha to 1 or 0.4, and keeps
 * that state for CanAfford.
 */
using GarnoNo;
using UnityEngine;
using UnityEngine.UI;

public class MarketBuyButton : RGMonoBehaviour
{
	[SerializeField] Image buttonBackground;
	bool canAffordToBuy;
	bool hasSetInitialState = false;
    
	void Start()
	{
		hasSetInitialState = false;
	}

	void HighlightButton()
	{
		buttonBackground.color = buttonBackground.color.ChangeAlpha(1);
	}

	void NotEnoughCurrencyState()
	{
		buttonBackground.color = buttonBackground.color.ChangeAlpha(0.4f);
	}

	public void SetAffordState(bool canAfford)
	{
		// Repeat calls with an unchanged value are skipped, but the first call always applies
		// because hasSetInitialState starts false.
		if (canAffordToBuy == canAfford && hasSetInitialState)
		{
			return;
		}

		hasSetInitialState = true;
		canAffordToBuy = canAfford;
		
		if (canAffordToBuy)
		{
			HighlightButton();
		}
		else
		{
			NotEnoughCurrencyState();
		}
	}

	public bool CanAfford()
	{
		return canAffordToBuy;
	}
}
