using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game over UI.
/// </summary>
public class UIGameOver : UIBaseScreen
{
    #region unity editor variables
    /// <summary>
    /// The home button
    /// </summary>
    [SerializeField]
    Transform btnHome;

    /// <summary>
    /// The home replay
    /// </summary>
    [SerializeField]
    Transform btnReplay;

    /// <summary>
    /// The theme button
    /// </summary>
    [SerializeField]
    Transform btnTheme;

    /// <summary>
    /// The video ads button
    /// </summary>
    [SerializeField]
    Transform btnVideoAds;

    /// <summary>
    /// The best score text
    /// </summary>
    [SerializeField]
    Text txtBestScore;

    /// <summary>
    /// The score text
    /// </summary>
    [SerializeField]
    Text txtScore;

    /// <summary>
    /// The star text
    /// </summary>
    [SerializeField]
    Text txtStar;
    #endregion

    /// <summary>
    /// Show the UI
    /// </summary>
    public override void Show()
    {
        // The label text is shown as written; the stored best score is appended after it.
        txtBestScore.text = "最高分数: " + DataController.Instance.Data.BestScore;

        // Concatenating with an empty string turns the integer score into text.
        txtScore.text = string.Empty + UIController.Instance.StageManager.Score;

        txtStar.text = DataController.Instance.Data.Star.ToString();

        // The video ads button is re-enabled on every show, even if an earlier screen hid it.
        btnVideoAds.gameObject.SetActive(true);

        base.Show();
    }

    /// <summary>
    /// Hide the UI
    /// </summary>
    public override void Hide()
    {
        // Only the base hide runs here; no extra teardown is done on this screen.
        base.Hide();
    }

    /// <summary>
    /// When the star plus is on
    /// </summary>
    public void OnStarPlus()
    {

    }
}
