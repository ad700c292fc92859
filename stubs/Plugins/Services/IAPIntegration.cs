// Stand-in for the in-app purchase (billing) service. The store is there and refuses every
// payment: purchase requests are logged and stay unpaid, no mode is ever unlocked and
// PurchaseEvent is never raised.
using System;
using UnityEngine;

public class IAPIntegration
{
    private static IAPIntegration _instance;

    public static IAPIntegration Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IAPIntegration();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Raised after a purchase completes, which never happens here.
    /// </summary>
    public static event Action PurchaseEvent;

    public bool IsInitialized()
    {
        return true;
    }

    public string GetPriceText(PremiumModes mode)
    {
        return "Buy";
    }

    public void BuySniper()
    {
        RequestPurchase(PremiumModes.SniperMode);
    }

    public void BuyHealing()
    {
        RequestPurchase(PremiumModes.HealingMode);
    }

    public void BuyRockets()
    {
        RequestPurchase(PremiumModes.RPGMode);
    }

    public void BuyGrenades()
    {
        RequestPurchase(PremiumModes.GrenadeMode);
    }

    private void RequestPurchase(PremiumModes mode)
    {
        Debug.Log("[IAP] Purchase " + mode + " requested: payment refused, not purchased");
    }
}
