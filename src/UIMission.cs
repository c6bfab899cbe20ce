using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Mission UI instance.
/// </summary>
public class UIMission : UIBaseScreen
{
    #region unity editor variables
    /// <summary>
    /// The avatar.
    /// </summary>
    [SerializeField]
    Image imgAvatar;

    /// <summary>
    /// The text description.
    /// </summary>
    [SerializeField]
    Text txtDesc;

    /// <summary>
    /// The progress text of the mission.
    /// </summary>
    [SerializeField]
    Text txtProgress;

    /// <summary>
    /// The progress icon.
    /// </summary>
    [SerializeField]
    Image progress;

    /// <summary>
    /// The button to go to the mission.
    /// </summary>
    [SerializeField]
    GameObject btnGo;
    #endregion

    #region local members
    /// <summary>
    /// The event to listen when the button pressed.
    /// </summary>
    UnityEvent onMission { get; set; }
    #endregion

    /// <summary>
    /// Presets the up.
    /// </summary>
    /// <param name="avatar">Avatar.</param>
    /// <param name="desc">Desc.</param>
    /// <param name="progressCurrent">Progress current.</param>
    /// <param name="progressTotal">Progress total.</param>
    /// <param name="mission">Mission.</param>
    public void SetUp(Sprite avatar, string desc, int progressCurrent, int progressTotal, UnityEvent mission)
    {
        txtDesc.text = desc;
        imgAvatar.sprite = avatar;
        // A progressTotal of 0 makes this a float division by zero, so the fill becomes NaN or
        // infinity rather than throwing.
        progress.fillAmount = progressCurrent * 1.0f / progressTotal;
        txtProgress.text = progressCurrent + "/" + progressTotal;

        // Listeners are removed from the previous event before it is replaced, so an old event
        // that is reused elsewhere loses them.
        if (onMission != null)
        {
            onMission.RemoveAllListeners();
        }

        onMission = mission;

        /// If mission is <c>null</c> or not been assigned
        if (mission == null || mission.GetPersistentEventCount() == 0)
        {
            // The go button only shows when the event has listeners set in the inspector;
            // listeners added from code are not counted by GetPersistentEventCount.
            btnGo.SetActive(false);
        }
        else
        {
            btnGo.SetActive(true);
        }
    }

    /// <summary>
    /// When the on mission is fired
    /// </summary>
    public void OnMission()
    {
        // The button handler ignores presses when no event has been set.
        if (onMission != null)
        {
            onMission.Invoke();
        }
    }
}
