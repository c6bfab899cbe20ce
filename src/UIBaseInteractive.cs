using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A UI element that turns pointer events into its three events.
/// </summary>
public class UIBaseInteractive : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public UnityEvent onFingerDown;
    public UnityEvent onFingerUp;
    public UnityEvent onPress;

    public void OnPointerDown(PointerEventData eventData)
    {
        onFingerDown.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onFingerUp.Invoke();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        onPress.Invoke();
    }
}
