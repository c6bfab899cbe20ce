using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Settings and screen metrics read at launch; interstitials, rewarded videos and purchases are
/// handed on to ShowAds and PurchaseInappHandler.
/// </summary>
public class GlobalManager : MonoBehaviour
{
    public static GlobalManager Instance { get; set; }

    public static bool IsTutDone { get; set; }
    public static bool IsSoundOn { get; set; }
    public static bool IsVibrationOn { get; set; }

    /// <summary>
    /// The stage camera's view in world units.
    /// </summary>
    public static Vector2 ScreenSize { get; set; }
    public static Vector2 FixedStageResolution = new Vector2(1080, 1920);

    public Camera StageCamera;

    public float StageWidth { get { return ScreenSize.x; } }

    void Awake()
    {
        Instance = this;

        // The keys StageManager and UISettings write; sound and vibration are on until switched off.
        IsTutDone = PlayerPrefs.GetInt("TutDone", 0) == 1;
        IsSoundOn = PlayerPrefs.GetInt("IsSoundOn", 1) == 1;
        IsVibrationOn = PlayerPrefs.GetInt("IsVibrationOn", 1) == 1;

        float height = StageCamera.orthographicSize * 2;
        ScreenSize = new Vector2(height * StageCamera.aspect, height);
    }

    public void ShowInterstitial()
    {
        if (!DataController.Instance.Stats.NoAds)
        {
            ShowAds.Instance.ShowInterstitial();
        }
    }

    public void ShowRewardedVideo(UnityEvent onRewarded)
    {
        ShowAds.Instance.ShowAd(onRewarded);
    }

    public void PurchaseNoAds(UnityEvent onPurchased)
    {
        PurchaseInappHandler.mInstance.BuyNonConsumable(onPurchased, "noads");
    }

    public void PurchaseStar(UnityEvent onPurchased)
    {
        PurchaseInappHandler.mInstance.BuyConsumable(onPurchased, "star");
    }
}
