/*
 * Each Execute advances the AdRotator and shows an interstitial through the provider at the
 * returned index, skipping -1 and names missing from the dictionary.
 */
using System.Collections.Generic;

public class InterstitialRule : IAdRule
{
    private string[] providers;
    private AdRotator adRotator;
    private AdSpot[] spots;

    public void Execute(Dictionary<string, IAdsProvider> allProviders)
    {
        var providerIdx = adRotator.Rotate();
        if (providerIdx != -1)
        {
            // The rotator's weights must line up index for index with providers.
            var providerName = providers[providerIdx];
            if (allProviders.ContainsKey(providerName))
                allProviders[providerName].ShowInterstitial();
        }
    }
}
