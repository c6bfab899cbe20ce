using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A toggle that shows its state by swapping sprites; a press flips it.
/// </summary>
public class UIToggleSpriteSwap : UIBaseInteractive
{
    [System.Serializable]
    public class ToggleEvent : UnityEvent<bool> { }

    [SerializeField]
    Image avatar;

    [SerializeField]
    Sprite spriteOn;

    [SerializeField]
    Sprite spriteOff;

    public ToggleEvent OnValueChange;

    private bool isOn;

    /// <summary>
    /// Setting this swaps the sprite without raising OnValueChange.
    /// </summary>
    public bool IsOn
    {
        get { return isOn; }
        set
        {
            isOn = value;
            avatar.sprite = isOn ? spriteOn : spriteOff;
        }
    }

    void Awake()
    {
        onPress.AddListener(() =>
        {
            IsOn = !IsOn;
            OnValueChange.Invoke(IsOn);
        });
    }
}
