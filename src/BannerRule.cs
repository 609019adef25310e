/*
 * Shows a banner at the stored position through the first listed provider name; an empty list or a
 * name missing from the dictionary shows nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class BannerRule : IAdRule
{
    private Vector2 position;
    private string[] providers;

    public void Execute(Dictionary<string, IAdsProvider> allProviders)
    {
        if (providers.Length > 0)
        {
            var providerName = providers[0];
            if (allProviders.ContainsKey(providerName))
                allProviders[providerName].ShowBanner(position);
        }
    }
}
