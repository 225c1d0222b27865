// Stand-in for the ad service: it shows no ad, it only says that an interstitial was asked for.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowInterstitial()
    {
        Debug.Log("AdsManager: interstitial asked for (the stand-in shows no ad)");
    }
}
