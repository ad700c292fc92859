// Stand-in for the interstitial ads service. The game only sets the flag; no ad is ever shown.
public static class InterstitialIntegration
{
    public static bool AllowShowInterstitial;
}
