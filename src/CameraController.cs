/*
 * Moves the camera vertically after the player and provides screen effects. LateUpdate follows
 * only while the active player is outside a band that runs from transformPosY up to a third of the
 * screen height above it. The player must also be moving away from the camera. The camera then
 * shifts by the player's last-frame movement, with an easing factor that grows each frame. Other
 * methods shake, blur and lighten the view, and test whether objects are off-screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;

public class CameraController : MonoBehaviour
{
    [SerializeField] private Transform stage;
    [SerializeField] private Animator cam;
    [SerializeField] private Blur blurEffect;
    [SerializeField] private SpriteRenderer staticBg;
    [SerializeField] private bool isFollowingTarget;
    [SerializeField] private bool isLongFollowed;

    public PlayerController target;

    private Vector3 velocity = Vector3.zero;
    private float lastTargetY { get; set; }
    private float fixedTransformPosY { get; set; }
    private float transformPosY { get; set; }
    private float longFollowTimeTrigger = 0.2f;
    private float moveSpeedY = 0;
    private float gapY { get; set; }
    private float followTime;
    [SerializeField] private float ease = 1;
    private float initEase = 0.1f;
    private Vector3 updatedPosition;
    private float pushDirection;
    [SerializeField] private float forceY = 1;
    private Vector3 movement { get; set; }

    private float bottomLimit { get; set; }
    private float topLimit { get; set; }

    public static CameraController Instance { get; set; }

    void Awake()
    {
        Instance = this;
        if (target != null)
        {
            lastTargetY = target.transform.localPosition.y;
        }
    }

    public void SetViewStats(bool isUpsideDown)
    {
        // A bottomLimit of 0 means following starts as soon as the player drops below
        // transformPosY.
        topLimit = GlobalManager.ScreenSize.y / 3;
        bottomLimit = 0;
    }

    #region Controls 

    public void PushUp()
    {
        pushDirection = 1;
    }

    public void PushDown()
    {
        pushDirection = -1;
    }

    public void UnPush()
    {
        pushDirection = 0;
    }

    #endregion

    #region Controls - Debug

    public void StopFollowing()
    {
        lastTargetY = target.transform.position.y;
        transformPosY = lastTargetY;
        transform.position = new Vector3(0, transformPosY);
    }

    #endregion

    void LateUpdate()
    {
        if (WillFollowTarget())
        {
            // Follows only when the player is above the camera and rising, or below it and
            // falling.
            if ((transform.position.y - target.transform.position.y < 0 && target.rigid2D.velocity.y > 0) || (transform.position.y - target.transform.position.y > 0 && target.rigid2D.velocity.y < 0))
            {
                // lastTargetY holds the previous frame's player y, so gapY is the player's
                // movement over one frame.
                gapY = target.transform.position.y - lastTargetY;

                transformPosY = transform.position.y + gapY;
                transform.position = Vector3.Slerp(transform.position, new Vector3(0, transformPosY), ease);
                // Slerp clamps its factor at 1. From the reset value 0.1, thirteen frames of ×1.2
                // reach about 1.07, after which the camera moves the full gap each frame.
                ease *= 1.2f;
            }
        }
        else
        {
            ease = initEase;
        }
        if (target != null)
            lastTargetY = target.transform.position.y;
    }

    private bool WillFollowTarget()
    {
        // transformPosY changes only while following or in StopFollowing, so the band stays fixed
        // while the camera is still.
        if (target == null || PlayerController.Instance.State != PlayerState.Active) return false;
        return target.transform.position.y < transformPosY - bottomLimit || target.transform.position.y > transformPosY + topLimit;
    }

    #region Effect

    public void Shake()
    {
        cam.Play("Shake", 0, 0f);
    }

    public void DoBlur(bool on)
    {
        // Turning on enables the blur at once and tweens its iteration count up to 2 over 0.3
        // seconds; turning off is immediate.
        if (on)
        {
            blurEffect.enabled = on;
            DOTween.To(() => blurEffect.iterations, x => blurEffect.iterations = x, 2, 0.3f);
        }
        else
        {
            blurEffect.iterations = 0;
            blurEffect.enabled = false;
        }
    }

    public void DoLight(bool lighter)
    {
        if (lighter)
        {
            GlobalManager.Instance.StageCamera.DOColor(new Color(54 / 255f, 54 / 255f, 54 / 255f, 0), 0.2f);
            staticBg.gameObject.SetActive(true);
            staticBg.DOFade(1f, 0.2f);
        }
        else
        {
            // The static background is deactivated only after its fade-out finishes.
            staticBg.DOFade(0, 0.2f).OnComplete(() =>
            {
                staticBg.gameObject.SetActive(false);
            });
            GlobalManager.Instance.StageCamera.DOColor(new Color(20 / 255f, 20 / 255f, 20 / 255f, 0), 0.2f);
        }
    }

    public bool IsObjectOutOfView(Transform t)
    {
        // True when the object is more than half a screen height above or below the camera centre.
        return Mathf.Abs(t.position.y - transform.position.y) > GlobalManager.ScreenSize.y / 2;
    }

    #endregion

    public void ResetEase()
    {
    }

    public Vector2 GetCameraPos()
    {
        return transform.position;
    }
}
