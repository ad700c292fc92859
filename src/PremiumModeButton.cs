/*
 * Shows a premium-mode button with its price or a "Use" label, refreshes the label when a purchase
 * event fires, and forwards presses to the game controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class PremiumModeButton : MonoBehaviour
{
	[SerializeField]
	private bool _requiresOtherPurchaseToShow;

	[SerializeField]
	private PremiumModes _otherPurchaseToShow;

	[SerializeField]
	private PremiumModes _mode;

	[SerializeField]
	private Text _priceText;

	void OnEnable ()
	{
		// Pairs with the unsubscribe in OnDisable, so only enabled buttons react to purchase
		// updates.
		IAPIntegration.PurchaseEvent += UpdatePriceText;
	}

	void OnDisable ()
	{
		IAPIntegration.PurchaseEvent -= UpdatePriceText;
	}

	// Use this for initialization
	void Start ()
	{
		_priceText.text = "Use";
		// Hides the button if its mode is unpurchased while the store is not initialized, if it is
		// unpurchased before level 6, or if a required other mode is not purchased.
		if ((!GameModel.GtPremiumModePurchased (_mode) && !IAPIntegration.Instance.IsInitialized ()) || ((GameModel.Level < 6 && !GameModel.GtPremiumModePurchased (_mode)) || (_requiresOtherPurchaseToShow && !GameModel.GtPremiumModePurchased (_otherPurchaseToShow)))) {
			gameObject.SetActive (false);
		} else if (!GameModel.GtPremiumModePurchased (_mode)) {
			UpdatePriceText ();
		}
		// A purchased RemoveAds button hides even when the check above left it visible.
		if (GameModel.GtPremiumModePurchased (_mode) && _mode == PremiumModes.RemoveAds) {
			gameObject.SetActive (false);
		}
	}
	
	void UpdatePriceText ()
	{
		_priceText.text = "Use";

		if (GameModel.GtPremiumModePurchased (_mode)) {
			_priceText.text = "Use";
		} else {
			_priceText.text = IAPIntegration.Instance.GetPriceText (_mode);
		}
	}

	public void OnPress ()
	{
		GameController.Instance.OnButtonPremiumMode (_mode);
	}
}
