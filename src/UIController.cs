using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens and closes the screens and keeps the game HUD: score, bonus texts, stars gained, the
/// reverse-gravity bar, tutorial hints and the revive-wait prompt.
/// </summary>
public class UIController : MonoBehaviour
{
    public static UIController Instance { get; set; }

    public StageManager StageManager;
    public AudioClip SfxButton;

    [SerializeField] private UIHome homeUI;
    [SerializeField] private UIPause pauseUI;
    [SerializeField] private UIGameOver gameOverUI;
    [SerializeField] private UISpin spinUI;
    [SerializeField] private UIStarShop starShopUI;
    [SerializeField] private UIThemeCustomize customizeThemeUI;
    [SerializeField] private UIUnlock unlockUI;
    [SerializeField] private RevivalOptionUI revivalOptionUI;

    [SerializeField] private GameObject gameUI;
    [SerializeField] private Text txtScore;
    [SerializeField] private Text txtStar;
    /// <summary>
    /// 0: swish, 1: perfect, 2: new best, 3: stars gained, seen over whichever screen is open.
    /// Each hides itself through BonusTextAnimCallback when its animation ends; a new game
    /// starts with no stars gained shown.
    /// </summary>
    [SerializeField] private Text[] bonusTexts;
    [SerializeField] private Image imgReverseGravity;
    [SerializeField] private GameObject[] tutGroups;
    [SerializeField] private GameObject reviveWait;

    public ScreenID CurrentScreenID { get; set; }
    public ScreenID PreviousScreenID { get; set; }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ShowHomeUI();
    }

    public void ShowHomeUI()
    {
        if (gameOverUI.gameObject.activeSelf)
        {
            gameOverUI.Hide();
        }
        gameUI.SetActive(false);
        homeUI.Show();
        CurrentScreenID = ScreenID.UIHome;
    }

    public void ShowGameUI()
    {
        if (homeUI.gameObject.activeSelf)
        {
            homeUI.Hide();
        }
        if (gameOverUI.gameObject.activeSelf)
        {
            gameOverUI.Hide();
        }
        gameUI.SetActive(true);
        HideBonusText(3);
        txtStar.text = DataController.Instance.Data.Star.ToString();
        CurrentScreenID = ScreenID.UIGame;
    }

    public void ShowPauseUI()
    {
        pauseUI.Show();
        CurrentScreenID = ScreenID.UIPause;
    }

    public void HidePauseUI()
    {
        pauseUI.Hide();
        CurrentScreenID = ScreenID.UIGame;
    }

    public void ShowGameOverUI()
    {
        gameUI.SetActive(false);
        gameOverUI.Show();
        CurrentScreenID = ScreenID.UIGameOver;
    }

    public void ShowSpinUI()
    {
        spinUI.Show();
        CameraController.Instance.DoBlur(true);
        CurrentScreenID = ScreenID.UISpin;
    }

    /// <summary>
    /// Closing the spin screen ends the spin and play goes on.
    /// </summary>
    public void HideSpinUI()
    {
        spinUI.Hide();
        StageManager.HideLuckySpin();
    }

    public void OnResumed()
    {
        CurrentScreenID = ScreenID.UIGame;
    }

    /// <summary>
    /// The star shop's Hide makes the previous screen current again.
    /// </summary>
    public void ShowStarShopUI()
    {
        PreviousScreenID = CurrentScreenID;
        starShopUI.Show();
        CurrentScreenID = ScreenID.UIStarShop;
    }

    /// <summary>
    /// Its back button makes the screen it was opened from current again.
    /// </summary>
    public void ShowCustomizeThemeUI()
    {
        ScreenID openedFrom = CurrentScreenID;
        customizeThemeUI.AddButtonBackEvent(() => CurrentScreenID = openedFrom);
        customizeThemeUI.Show();
        CurrentScreenID = ScreenID.UICustomizeTheme;
    }

    public void HideCustomizeThemeUI()
    {
        customizeThemeUI.Hide();
    }

    /// <summary>
    /// Shows the unlocked balls one after another; UIUnlock closes after the last one.
    /// </summary>
    public void ShowUnlockUI(List<int> balls)
    {
        unlockUI.ListBalls = balls;
        ShowNextUnlockedBall();
    }

    private void ShowNextUnlockedBall()
    {
        unlockUI.SetOnEquip(ShowNextUnlockedBall);
        unlockUI.SetUp();
        unlockUI.Show();
    }

    public void ShowRevivalOption(System.Action onSkip, int type)
    {
        revivalOptionUI.Show(onSkip, type);
    }

    public void OnReviveButton()
    {
        revivalOptionUI.Hide();
    }

    /// <summary>
    /// The revived ball waits until the prompt is tapped.
    /// </summary>
    public void ShowReviveWait()
    {
        reviveWait.SetActive(true);
    }

    public void OnReviveWaitTap()
    {
        reviveWait.SetActive(false);
        PlayerController.Instance.Activate();
    }

    public void ShowScore(int score, int swishCount, bool isPerfectTap, bool isNewHighScore)
    {
        txtScore.text = score.ToString();

        if (swishCount > 0)
        {
            ShowBonusText(0, swishCount > 1 ? "SWISH x" + swishCount : "SWISH");
        }
        if (isPerfectTap)
        {
            ShowBonusText(1, "PERFECT");
        }
        if (isNewHighScore)
        {
            ShowBonusText(2, "NEW BEST");
        }
    }

    public void ShowStarsGain(int stars)
    {
        txtStar.text = DataController.Instance.Data.Star.ToString();
        if (customizeThemeUI.gameObject.activeSelf)
        {
            customizeThemeUI.UpdateStar();
        }
        ShowBonusText(3, "+" + stars);
    }

    private void ShowBonusText(int id, string text)
    {
        // Reactivating restarts the text's animation.
        bonusTexts[id].text = text;
        bonusTexts[id].gameObject.SetActive(false);
        bonusTexts[id].gameObject.SetActive(true);
    }

    public void HideBonusText(int id)
    {
        bonusTexts[id].gameObject.SetActive(false);
    }

    /// <summary>
    /// The bar empties over the reversed period, in game time like the period itself.
    /// </summary>
    public void ShowReverseGravity(float duration)
    {
        imgReverseGravity.gameObject.SetActive(true);
        imgReverseGravity.DOKill();
        imgReverseGravity.fillAmount = 1;
        imgReverseGravity.DOFillAmount(0, duration).SetEase(Ease.Linear);
    }

    public void HideReverseGravity()
    {
        imgReverseGravity.DOKill();
        imgReverseGravity.gameObject.SetActive(false);
    }

    public void ShowTutGroup(int id)
    {
        tutGroups[id].SetActive(true);
    }

    public void HideTutGroup(int id)
    {
        tutGroups[id].SetActive(false);
    }

    public void UpdateTutGroupPos(int id, Vector3 pos)
    {
        tutGroups[id].transform.position = pos;
    }
}
