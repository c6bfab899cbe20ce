using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The settings ui instance.
/// </summary>
public class UISettings : UIBaseScreen
{
    #region unity editor variables
    /// <summary>
    /// The Sound toggle.
    /// </summary>
    [SerializeField]
    UIToggleSpriteSwap tgSound;

    /// <summary>
    /// The Vibration toggle.
    /// </summary>
    [SerializeField]
    UIToggleSpriteSwap tgVibration;

    /// <summary>
    /// The btn remove ads.
    /// </summary>
    [SerializeField]
    GameObject btnRemoveAds;
    #endregion

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // The toggles are set from the stored globals before the listeners are added, so this
        // initial sync does not write PlayerPrefs.
        tgSound.IsOn = GlobalManager.IsSoundOn;
        tgVibration.IsOn = GlobalManager.IsVibrationOn;

        tgSound.OnValueChange.AddListener(OnSoundToggle);
        tgVibration.OnValueChange.AddListener(OnVibrationToggle);
    }

    /// <summary>
    /// When the Vibration value changed.
    /// </summary>
    /// <param name="isOn">If set to <c>true</c>, it is switched on.</param>
    void OnVibrationToggle(bool isOn)
    {
        GlobalManager.IsVibrationOn = isOn;
        // The choice is saved as 1 or 0 under the IsVibrationOn key.
        PlayerPrefs.SetInt("IsVibrationOn", isOn ? 1 : 0);

        if (GlobalManager.IsVibrationOn)
        {
            // A short vibration confirms the setting whenever it is switched on.
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// When the sound toggle value changed.
    /// </summary>
    /// <param name="isOn">If set to <c>true</c>, it is switched on.</param>
    void OnSoundToggle(bool isOn)
    {
        GlobalManager.IsSoundOn = isOn;
        // The choice is saved as 1 or 0 under the IsSoundOn key.
        PlayerPrefs.SetInt("IsSoundOn", isOn ? 1 : 0);
    }

    /// <summary>
    /// Restore the purchase of No Ads.
    /// </summary>
    public void RestorePurchase()
    {
        // The listener only runs if PurchaseNoAds invokes the event, and the no-ads flag is set
        // only in that listener.
        UnityEvent purchaseResult = new UnityEvent();
        purchaseResult.AddListener(OnRestorePurchase);

        // Restore goes through the same purchase call as buying; only the callback differs.
        GlobalManager.Instance.PurchaseNoAds(purchaseResult);
    }

    /// <summary>
    /// When the restore purchase button is pressed.
    /// </summary>
    void OnRestorePurchase()
    {
        // The flag is saved in Stats, not in Data, and the remove-ads button is hidden on success.
        DataController.Instance.Stats.NoAds = true;
        DataController.Instance.SaveStats();

        btnRemoveAds.SetActive(false);
    }

    /// <summary>
    /// Purchases the no ads.
    /// </summary>
    public void PurchaseNoAds()
    {
        UnityEvent purchaseResult = new UnityEvent();
        purchaseResult.AddListener(OnNoAdsPurchase);

        GlobalManager.Instance.PurchaseNoAds(purchaseResult);
    }

    /// <summary>
    /// Raises the no ads purchase event.
    /// </summary>
    void OnNoAdsPurchase()
    {
        DataController.Instance.Stats.NoAds = true;
        DataController.Instance.SaveStats();

        btnRemoveAds.SetActive(false);
    }

    /// <summary>
    /// Shows this UI instance.
    /// </summary>
    public override void Show()
    {
        base.Show();

        // The player view is zoomed out while settings are open.
        PlayerController.Instance.Zoom(false, 0);
    }

    /// <summary>
    /// Hide this instance.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }
}
