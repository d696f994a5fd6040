using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Interstitial ads. The ad networks are not rebuilt: no ad while ConstantManager.ShowInterstitials
/// is false, otherwise a Debug.Log line stands for it; then the callback runs.
/// </summary>
public class MarketingManager : Manager<MarketingManager>
{
    public enum MarketingAdType { Mobilecore }

    public void ShowInterstitial(System.Action callback, List<MarketingAdType> types)
    {
        if (ConstantManager.ShowInterstitials)
        {
            Debug.Log("Interstitial: " + string.Join(", ", types));
        }
        if (callback != null)
        {
            callback();
        }
    }
}
