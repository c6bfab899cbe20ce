using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Pause UI controller.
/// </summary>
public class UIPause : UIBaseScreen
{
    #region unity editor variables
    /// <summary>
    /// Show the UI
    /// </summary>
    public override void Show()
    {
        // The pause screen only uses the base show behaviour.
        base.Show();
    }

    /// <summary>
    /// Hide the UI
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }
    #endregion
}
