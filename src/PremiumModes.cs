/// <summary>
/// Named premium purchase options, including one that removes ads.
/// </summary>
public enum PremiumModes
{
    SniperMode,
    RPGMode,
    HealingMode,
    GrenadeMode,
    RemoveAds
}
