using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Star shop UI controller.
/// </summary>
public class UIStarShop : UIBaseScreen
{
    #region unity editor variables
    /// <summary>
    /// The star reward.
    /// </summary>
    int starReward = 25;

    /// <summary>
    /// The video ads button.
    /// </summary>
    [SerializeField]
    GameObject btnVideoAds;

    /// <summary>
    /// The no ads field(text).
    /// </summary>
    [SerializeField]
    GameObject fieldNoAds;

    /// <summary>
    /// The btn remove ads.
    /// </summary>
    [SerializeField]
    GameObject btnRemoveAds;
    #endregion

    /// <summary>
    /// Show the UI
    /// </summary>
    public override void Show()
    {
        base.Show();

        // The no-ads text is hidden once that purchase is owned.
        fieldNoAds.SetActive(!DataController.Instance.Stats.NoAds);
    }

    /// <summary>
    /// Hide the UI
    /// </summary>
    public override void Hide()
    {
        // Closing the shop makes the previous screen current again, before the base hide runs.
        UIController.Instance.CurrentScreenID = UIController.Instance.PreviousScreenID;

        base.Hide();
    }

    /// <summary>
    /// Watches the video of the plus star.
    /// </summary>
    public void WatchVideoPlusStar()
    {
        UnityEvent onEndWatch = new UnityEvent();
        onEndWatch.AddListener(OnRewardStar);

        // The 25-star reward is granted only when the video callback fires.
        GlobalManager.Instance.ShowRewardedVideo(onEndWatch);
    }

    /// <summary>
    /// Raises the star reward event.
    /// </summary>
    public void OnRewardStar()
    {
        DataController.Instance.Data.Star += starReward;
        DataController.Instance.SaveData();

        UIController.Instance.ShowStarsGain(starReward);
    }

    /// <summary>
    /// Purchases the star.
    /// </summary>
    public void PurchaseStar()
    {
        UnityEvent purchaseResult = new UnityEvent();
        purchaseResult.AddListener(OnStarPurchase);

        GlobalManager.Instance.PurchaseStar(purchaseResult);
    }

    /// <summary>
    /// Purchases the no ads button.
    /// </summary>
    public void PurchaseNoAds()
    {
        UnityEvent purchaseResult = new UnityEvent();
        purchaseResult.AddListener(OnNoAdsPurchase);

        GlobalManager.Instance.PurchaseNoAds(purchaseResult);
    }

    /// <summary>
    /// Raises the star purchase event.
    /// </summary>
    void OnStarPurchase()
    {
        // A star purchase always adds 1000 stars and saves straight away.
        DataController.Instance.Data.Star += 1000;
        DataController.Instance.SaveData();

        UIController.Instance.ShowStarsGain(1000);
    }

    /// <summary>
    /// Raises the no ads purchase event.
    /// </summary>
    void OnNoAdsPurchase()
    {
        // The no-ads flag is saved in Stats, and both no-ads elements are hidden.
        DataController.Instance.Stats.NoAds = true;
        DataController.Instance.SaveStats();

        fieldNoAds.SetActive(false);
        btnRemoveAds.SetActive(false);
    }
}
