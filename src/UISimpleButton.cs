using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Represents a simple button with animation only
/// </summary>
public class UISimpleButton : UIBaseInteractive
{
    #region editor variables
    /// <summary>
    /// The sound on/off
    /// </summary>
    [SerializeField]
    bool soundOn = true;

    /// <summary>
    /// The avatar
    /// </summary>
    [SerializeField]
    Image avatar;

    /// <summary>
    /// The sprite when pressed
    /// </summary>
    [SerializeField]
    Sprite spritePressed;
    #endregion

    /// <summary>
    /// The sprite normal
    /// </summary>
    private Sprite spriteNormal;

    /// <summary>
    /// Y value at rest, which the release returns the avatar to
    /// </summary>
    float restY {
        get;
        set; }

    /// <summary>
    /// Gets or sets the color of the start avatar
    /// </summary>
    /// <value>The color of the start avatar</value>
    public Color StartColor { get; set; }

    /// <summary>
    /// Value of Pressed Color
    /// </summary>
    /// <value>The color when pressed</value>
    Color pressedColor
    {
        get
        {
            // The pressed colour is the start colour at half brightness with alpha kept, e.g. (1,
            // 0.8, 0.6, 1) becomes (0.5, 0.4, 0.3, 1).
            return new Color(StartColor.r * 0.5f, StartColor.g * 0.5f, 
                StartColor.b * 0.5f, StartColor.a);
        }
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        if (avatar == null)
        {
            // When no avatar is assigned, the Image on the same object is used.
            avatar = GetComponent<Image>();
        }

        spriteNormal = avatar.sprite;
        StartColor = avatar.color;

        if (spritePressed == null)
        {
            // With no pressed sprite set, the normal sprite is reused so the sprite swap has no
            // visible effect.
            spritePressed = spriteNormal;
        }

        restY = avatar.transform.localPosition.y;

        onFingerDown.AddListener(OnFingerDown);
        onFingerUp.AddListener(OnFingerUp);
    }

    /// <summary>
    /// When the initial action is fired
    /// </summary>
    void OnFingerDown()
    {
        avatar.sprite = spritePressed;

        if (avatar.rectTransform != null && avatar.transform != null)
        {
            // Passing true completes any running tweens, so the avatar snaps to its end state
            // before the next tween reads its position.
            avatar.rectTransform.DOKill(true);
            avatar.transform.DOKill(true);
            avatar.DOKill(true);
        }

        // The rest Y is re-read after the release tween has been completed, so repeated presses
        // cannot make the button drift down.
        restY = avatar.transform.localPosition.y;

        avatar.DOColor(pressedColor, 0.1f)
            .SetUpdate(true);

        // The press sinks the avatar 5 units relative to the rest Y and shrinks it to 98%.
        avatar.transform.DOLocalMoveY(-5.0f, 0.1f)
            .SetRelative()
            .SetEase(Ease.Linear)
            .SetUpdate(true);

        avatar.transform.DOScale(0.98f, 0.1f)
            .SetEase(Ease.Linear)
            .SetUpdate(true);

        if (soundOn)
        {
            SoundController.Instance.PlaySingle(UIController.Instance.SfxButton);
        }
    }

    /// <summary>
    /// When the final action is fired
    /// </summary>
    void OnFingerUp()
    {
        avatar.sprite = spriteNormal;

        if (avatar.rectTransform != null && avatar.transform != null)
        {
            // Killing with completion makes the press tweens finish first, so the release tweens
            // start from the fully pressed state.
            avatar.rectTransform.DOKill(true);
            avatar.transform.DOKill(true);
            avatar.DOKill(true);
        }

        avatar.DOColor(StartColor, 0.1f)
            .SetUpdate(true);

        // The release moves to an absolute Y, the stored rest position, rather than a relative
        // offset.
        avatar.transform.DOLocalMoveY(restY, 0.1f)
            .SetEase(Ease.Linear)
            .SetUpdate(true);

        avatar.transform.DOScale(1f, 0.1f)
            .SetEase(Ease.Linear)
            .SetUpdate(true);
    }

    /// <summary>
    /// Resets the state of the button
    /// </summary>
    public void ResetState()
    {
        if (avatar != null)
        {
            // Passing false stops the tweens where they are; the fields below then snap every
            // property back to rest.
            avatar.DOKill(false);
            avatar.transform.DOKill(false);

            avatar.sprite = spriteNormal;
            avatar.color = StartColor;
            // The two-argument Vector3 sets Z to 0.
            avatar.transform.localPosition =
                new Vector3(avatar.transform.localPosition.x, restY);
            avatar.transform.localScale = Vector3.one;
        }
    }
}
