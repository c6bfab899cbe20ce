using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// Home UI controller.
/// </summary>
public class UIHome : UIBaseScreen
{
    #region unity editor variables
    /// <summary>
    /// The on play button
    /// </summary>
    [SerializeField]
    RectTransform btnPlay;

    /// <summary>
    /// The bottom button group
    /// </summary>
    [SerializeField]
    RectTransform[] bottomButtons;

    /// <summary>
    /// The bottom button canvas group
    /// </summary>
    [SerializeField]
    CanvasGroup[] bottomButtonGroups;

    /// <summary>
    /// The stage manager
    /// </summary>
    [SerializeField]
    StageManager stageManager;

    /// <summary>
    /// The input field of level selector
    /// </summary>
    [SerializeField]
    InputField inpLevelSelect;

    /// <summary>
    /// The tap to play
    /// </summary>
    [SerializeField]
    GameObject tapToPlay;

    /// <summary>
    /// The logo
    /// </summary>
    [SerializeField]
    Image logo;

    /// <summary>
    /// The text star count
    /// </summary>
    [SerializeField]
    Text txtStar;
    #endregion

    /// <summary>
    /// Gets or sets the lv.
    /// </summary>
    /// <value>The lv.</value>
    int lv { get; set; }

    /// <summary>
    /// The position Y of logo
    /// </summary>
    private float logoPosY;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        // The selected level is 1-based; StartTrap is derived from it as lv - 1.
        lv = 1;

        inpLevelSelect.onValueChanged.AddListener(OnLevelSelected);
    }

    /// <summary>
    /// When the input field value changed
    /// </summary>
    /// <param name="text">The text typed in the field.</param>
    void OnLevelSelected(string text)
    {
        // Empty or non-numeric input, such as a cleared field, keeps the level as it is.
        int typed;
        if (!int.TryParse(text, out typed))
            return;
        lv = typed;
        // Values outside 1..NumTraps are clamped, so 0 or below becomes 1 and anything above
        // becomes NumTraps.
        if (lv <= 0)
        {
            lv = 1;
        }
        else if (lv > stageManager.NumTraps)
        {
            lv = stageManager.NumTraps;
        }

        // StartTrap is 0-based, so level 1 maps to trap 0 and level 5 maps to trap 4.
        stageManager.StartTrap = lv - 1;
        stageManager.ResetStage();
    }
    /// <summary>
    /// Show the UI
    /// </summary>
    public override void Show()
    {
        base.Show();

        // The logo rests a quarter of the fixed stage height above centre plus 30; with a height
        // of 1920 that gives 510.
        logoPosY = GlobalManager.FixedStageResolution.y / 4.0f + 30;

        txtStar.text = DataController.Instance.Data.Star.ToString();

        tapToPlay.SetActive(true);

        // The logo starts fully transparent and 50 units higher, then fades in and drops 50 units
        // to its resting height.
        logo.color = new Color(1, 1, 1, 0);
        logo.DOFade(1.0f, 0.1f);
        logo.rectTransform.localPosition = new Vector3(0, logoPosY + 50, 0);

        logo.rectTransform.DOLocalMoveY(-50.0f, 0.2f).SetRelative();

        for (int i = 0; i < bottomButtons.Length; i++)
        {
            // The buttons start 130 units below their anchor and invisible; each one starts 0.04 s
            // after the previous one.
            bottomButtons[i].anchoredPosition = new Vector2(bottomButtons[i].anchoredPosition.x, -130.0f);
            bottomButtonGroups[i].alpha = 0;

            // SetUpdate(true) makes these tweens ignore Time.timeScale, so they still play while
            // the game is paused.
            bottomButtons[i].DOAnchorPosY(0, 0.2f)
                .SetDelay(i * 0.04f)
                .SetUpdate(true);

            bottomButtonGroups[i].DOFade(1.0f, 0.1f)
                .SetDelay(i * 0.04f)
                .SetUpdate(true);
        }

        PlayerController.Instance.UpdateAvatar();
        PlayerController.Instance.Zoom(true, -1);
    }

    /// <summary>
    /// Hide the UI
    /// </summary>
    public override void Hide()
    {
        // Input is blocked at once so the screen cannot be tapped while it animates out.
        content.blocksRaycasts = false;

        tapToPlay.SetActive(false);

        logo.DOFade(0.0f, 0.1f).SetDelay(0.1f);
        logo.rectTransform.DOAnchorPosY(195.0f, 0.2f);

        for (int i = 0; i < bottomButtons.Length; i++)
        {
            // The buttons slide back down to -130, mirroring Show, with a shorter 0.02 s stagger.
            bottomButtons[i].DOAnchorPosY(-130.0f, 0.2f)
                .SetDelay(i * 0.02f)
                .SetUpdate(true);

            bottomButtonGroups[i].DOFade(0.0f, 0.1f)
                .SetDelay(0.1f + i * 0.02f)
                .SetUpdate(true);
        }

        base.Hide();
    }

    /// <summary>
    /// When the level plus button is pressed
    /// </summary>
    public void OnLevelPlus()
    {
        // Going past the last level wraps around to 1.
        lv++;
        if (lv > stageManager.NumTraps)
        {
            lv = 1;
        }
    }

    /// <summary>
    /// When the level minus button is pressed
    /// </summary>
    public void OnLevelMinus()
    {
        lv--;
        // Going below 1 wraps around to the last level.
        if (lv == 0)
        {
            lv = stageManager.NumTraps;
        }
    }

    /// <summary>
    /// Update of this simple instance.
    /// </summary>
    void Update()
    {
        // The field is rewritten every frame, which also fires onValueChanged and so runs
        // OnLevelSelected again.
        inpLevelSelect.text = lv.ToString();
    }
}
