using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A screen shown and hidden as a whole; onHidden runs once after the next Hide.
/// </summary>
public class UIBaseScreen : MonoBehaviour
{
    [SerializeField]
    protected CanvasGroup content;

    protected UnityAction onHidden;

    public virtual void Show()
    {
        gameObject.SetActive(true);
        content.alpha = 1;
        content.blocksRaycasts = true;
    }

    public virtual void Hide()
    {
        content.blocksRaycasts = false;
        gameObject.SetActive(false);

        // Cleared before it runs, so a handler that hides this screen again ends there.
        UnityAction hidden = onHidden;
        onHidden = null;
        if (hidden != null)
        {
            hidden();
        }
    }
}
