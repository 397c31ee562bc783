/*
 * Exposes interstitial ad request and show calls on a component and through static wrappers that
 * forward to the shared instance.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{

    public static AdManager instance;

    void Awake()
    {
    }

    public void RequestInterstitial()
    {
        
    }

    public void ShowInterstitial()
    {
        
    }



    public static void RequestInterstitialStatic()
    {
        // Static calls made while instance is unassigned are dropped without effect.
        if (instance != null)
        {
            instance.RequestInterstitial();
        }
    }

    public static void ShowInterstitialStatic()
    {
        if (instance != null)
        {
            instance.ShowInterstitial();
        }
    }
}
