/*
 * Drives the player ball: Hop replaces its velocity with an alternating sideways impulse, and
 * Unity's trigger and collision callbacks turn contacts into scoring, pickups, tutorial dismissal
 * and death. A basket counts when the ball leaves the top trigger after entering the top and then
 * the bottom trigger. isSwish, swishCount and hopCount are reset by hops, scores and deaths, and
 * they decide the effects and what StageManager.GainScore receives. Pause, Resume and Destroy keep
 * a copy of State in currentState. Die always calls Destroy first, then picks PendDeath or EndGame
 * from canBeRevived, which is recomputed after each score.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Player controller.
/// </summary>
public class PlayerController : MonoBehaviour
{
    //Publics
    public static PlayerController Instance { get; set; }
    /// <summary>
    /// Assigned from outside this class; scoring, pickups, the gravity item and death all call into
    /// it, so it must be set before the ball plays.
    /// </summary>
    public StageManager StageManager { get; set; }
    /// <summary>
    /// Trigger entries are ignored unless this is Active, and Hop does nothing otherwise.
    /// </summary>
    public PlayerState State { get; set; }
    /// <summary>
    /// Read only by the revive rule recomputed after each score; Awake and SelfReset set it back to
    /// 0.
    /// </summary>
    public int RevivedTimes { get; set; }
    
    //Privates
    private int hopSide = -1;

    [SerializeField]
    private SpriteRenderer avatar;
    [SerializeField]
    public Rigidbody2D rigid2D;
    [SerializeField]
    private CircleCollider2D col2D;
    [SerializeField]
    private Animator spinner;
    [SerializeField]
    private ParticleSystem eSmoke;
    [SerializeField]
    private ParticleSystem eFire;
    [SerializeField]
    private AudioClip sfxScore;
    [SerializeField]
    private AudioClip sfxScoreSwish;
    [SerializeField]
    private AudioClip sfxHitBasketEdge;
    [SerializeField]
    private AudioClip sfxHitPlatform;
    [SerializeField]
    private AudioClip sfxHop;
    [SerializeField]
    private AudioClip sfxStar;
    [SerializeField]
    private AudioClip sfxItem;
    [SerializeField]
    private AudioClip sfxDie;

    /// <summary>
    /// Hop scales these by mass and applies them as an impulse, so they act as velocity changes:
    /// with the defaults the first hop leaves the ball moving at (-0.2, 1). gravityScale is
    /// reapplied on each hop because Pause and Destroy set it to 0.
    /// </summary>
    [SerializeField]
    private float hopForceY = 1f;
    [SerializeField]
    private float hopForceX = 0.2f;
    [SerializeField]
    private float gravityScale = 0.6f;

    /// <summary>
    /// Set to 1 only when the top trigger is entered while hitBot is 0, so a ball rising in from
    /// below never records it.
    /// </summary>
    private int hitTop { get; set; }
    private int hitBot { get; set; }
    /// <summary>
    /// True after each hop and score, false after touching a basket edge, so a score is a swish
    /// only when no edge was touched since the last hop or score.
    /// </summary>
    private bool isSwish { get; set; }

    private int hopCount { get; set; }
    /// <summary>
    /// Counts consecutive swish scores; a non-swish score or a death resets it.
    /// </summary>
    private int swishCount { get; set; }

    //Temps
    private PlayerState currentState { get; set; }
    private Vector2 currentVelocity { get; set; }
    private float currentAngularVelocity { get; set; }
    /// <summary>
    /// Copied every physics step, so the border bounce can reflect the speed the ball had before
    /// the contact changed it.
    /// </summary>
    private Vector3 oldVel { get; set; }
    private bool canBeRevived { get; set; }

    private float minScale = 0.075f;
    private float maxScale = 0.3f;

    private void Awake()
    {
        Instance = this;
        isSwish = true;

        RevivedTimes = 0;
        canBeRevived = false;
    }

    public void SetActive()
    {
        UpdateAvatar();
        avatar.enabled = true;
        col2D.enabled = true;
    }

    public void UpdateAvatar()
    {
        // The saved BallID is used directly as an index, so it must be within ListBallData's
        // range.
        avatar.sprite = AssetController.Instance.ListBallData[DataController.Instance.Data.BallID].AvatarSprite;
    }

    /// <summary>
    /// Clears revive eligibility and the swish streak, hops at once unless the tutorial is still
    /// running on the first level, and zooms out to minScale.
    /// </summary>
    public void Activate()
    {
        SetActive();

        State = PlayerState.Active;
        canBeRevived = false;
        isSwish = true;
        swishCount = 0;

        if (GlobalManager.IsTutDone || this.StageManager.LevelsPassed > 0)
        {
            Hop();
        }

        Zoom(false);
    }

    /// <summary>
    /// 0 plays smoke, 1 plays fire and -1 stops both; starting one effect clears the other. Any
    /// other value changes nothing.
    /// </summary>
    public void ShowEffect(int e)
    {
        switch (e)
        {
            //Smoke
            case 0:
                eSmoke.Play();
                eFire.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                break;
            //Fire
            case 1:
                eFire.Play();
                eSmoke.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                break;
            //None
            case -1:
                eFire.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                eSmoke.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                break;
        }
    }

    public void Hop()
    {
        if (State == PlayerState.Active)
        {
            rigid2D.gravityScale = gravityScale;
            // Zeroing velocity first makes every hop identical, however the ball was moving.
            rigid2D.velocity = Vector2.zero;
            // The vertical part turns negative when Physics2D gravity points up, so the hop always
            // opposes gravity.
            rigid2D.AddForce(new Vector2(hopForceX * hopSide, hopForceY * (Physics2D.gravity.y > 0 ? -1 : 1)) * rigid2D.mass, ForceMode2D.Impulse);
            hopSide = -hopSide;
            rigid2D.AddTorque(0.03f, ForceMode2D.Impulse);
            hopCount++;
            isSwish = true;

            SoundController.Instance.PlaySingle(sfxHop);
        }
    }

    /// <summary>
    /// Runs before the physics step resolves contacts, which gives OnCollisionEnter2D the
    /// pre-impact velocity.
    /// </summary>
    void FixedUpdate()
    {
        oldVel = rigid2D.velocity;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (State != PlayerState.Active)
        {
            return;
        }

        if (collision.CompareTag("BasketTop"))
        {
            if (hitBot == 0)
            {
                hitTop = 1;
            }
        }
        else if (collision.CompareTag("BasketBot"))
        {
            hitBot = 1;
        }
        else if (collision.CompareTag("InteractiveBlock"))
        {
            //The ball has hit interactive edges of a trap group
            TrapGroup trap = collision.GetComponentInParent<TrapGroup>();
            // Only trap groups with tutorial colliders are checked; touching one of those exact
            // colliders, matched by instance ID, dismisses that group's tutorial.
            if (trap.TutColliders != null)
            {
                if (trap.TutColliderIDs.Contains(collision.GetInstanceID()))
                {
                    trap.DisableTut();
                }
            }
        }
        else if (collision.CompareTag("ReverseGravity"))
        {
            //Die Pop Effect
            collision.gameObject.SetActive(false);
            Transform ePop = ObjectPool.Spawn<ParticleSystem>("ePop", EffectController.Instance.transform).transform;
            ePop.position = collision.transform.position;
            ParticleSystem.MainModule main = ePop.GetComponent<ParticleSystem>().main;
            main.startColor = Color.white;

            StageManager.ReverseGravity();

            SoundController.Instance.PlaySingle(sfxItem);
        }
        else if (collision.CompareTag("LuckySpin"))
        {
            //Pick star
            collision.gameObject.SetActive(false);
            ParticleSystem eStar = ObjectPool.Spawn<ParticleSystem>("eStar", EffectController.Instance.transform);
            eStar.transform.position = collision.transform.position;

            StageManager.ShowLuckySpin();

            SoundController.Instance.PlaySingle(sfxItem);
        }
        else if (collision.CompareTag("Star"))
        {
            //Pick star
            collision.gameObject.SetActive(false);
            ParticleSystem eStarTiny = ObjectPool.Spawn<ParticleSystem>("eStarTiny", EffectController.Instance.transform);
            eStarTiny.transform.position = collision.transform.position;

            DataController.Instance.Data.Star++;
            UIController.Instance.ShowStarsGain(1);

            SoundController.Instance.PlaySingle(sfxStar);
        }
        else if (collision.CompareTag("Trap"))//Trap triggered
        {
            Die(collision.GetComponentInParent<TrapGroup>());
        }
    }

    /// <summary>
    /// Unlike trigger entry, this runs in any state. It completes the basket check, updates the
    /// streak, the score and the lifetime swish stats, and releases the camera push at the borders.
    /// </summary>
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("BasketTop"))
        {
            // Example: entering the top (hitTop 1), then the bottom (hitBot 1), then leaving the
            // top gives 2 and scores. A ball coming from below keeps hitTop at 0, so leaving gives
            // 1.
            if ((hitBot + hitTop) == 2)
            {
                ///Score++ here
                hitBot = 0;
                hitTop = 0;
                // The Basket is taken from the top trigger's direct parent, so the trigger must
                // sit right under it.
                collision.transform.parent.GetComponent<Basket>().Pop();
                if (isSwish)
                {
                    swishCount++;

                    // A streak of 1 clears both effects.
                    if (swishCount == 2)
                    {
                        eSmoke.Play(); //effect of two swish at once
                        if (GlobalManager.IsVibrationOn)
                            Handheld.Vibrate();
                    }
                    else if (swishCount > 2)
                    {
                        eFire.Play(); //effect of three or more swish at once
                        eSmoke.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                        if (GlobalManager.IsVibrationOn)
                            Handheld.Vibrate();
                    }
                    else
                    {
                        eFire.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                        eSmoke.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                    }

                    //UpdateBallCustomizeSwish
                    DataController.Instance.Stats.SwishCount++;

                    // Ball 26 unlocks when the lifetime swish count reaches 50; below that, only
                    // its unlock progress is updated.
                    if (!DataController.Instance.Data.BallIDs.Contains(26))
                    {
                        if (DataController.Instance.Stats.SwishCount >= 50)
                        {
                            DataController.Instance.Data.BallIDs.Add(26);
                            AssetController.Instance.UnlockBall(26);
                            this.StageManager.UpdateListUnlockedBalls(26);
                        }
                        else
                        {
                            AssetController.Instance.UpdateBallUC(26, DataController.Instance.Stats.SwishCount);
                        }

                        DataController.Instance.SaveStats();
                        DataController.Instance.SaveData();
                    }

                    SoundController.Instance.PlaySingle(sfxScore);
                }
                else
                {
                    swishCount = 0;
                    eFire.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                    eSmoke.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                    SoundController.Instance.PlaySingle(sfxScore);
                }

                // Receives the current streak (0 after a non-swish) and whether the basket took at
                // most one hop.
                this.StageManager.GainScore(swishCount, hopCount <= 1);
                hopCount = 0;
                // The counters reset for the next basket, then revive eligibility is recomputed.
                // It is always allowed before any revive; after one revive, only for a score from
                // 10 below the best up to the best. Example with best 30: scores 20 to 30 allow
                // it, while 19 or 31 do not.
                isSwish = true;

                //Check for using Revive
                canBeRevived = ((RevivedTimes == 0) || 
                    (
                        (RevivedTimes == 1) && 
                        (this.StageManager.Score <= DataController.Instance.Data.BestScore) && 
                        !(this.StageManager.Score < DataController.Instance.Data.BestScore - 10)
                    ));
            }
            else
            {
                // Leaving the top without both flags clears hitTop, so a ball that dips in and
                // rises back out cannot score later.
                hitTop = 0;
            }
        }
        else if (collision.CompareTag("BasketBot"))
        {
            hitBot = 0;
        }
        else if (collision.CompareTag("TopBorder") || collision.CompareTag("BottomBorder"))
        {
            CameraController.Instance.UnPush();
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("BasketEdge"))
        {
            isSwish = false;
            SpriteRenderer renderer = collision.collider.GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                renderer.color = Color.red;
                renderer.DOColor(Color.white, 1f);
            }

            SoundController.Instance.PlaySingle(sfxHitBasketEdge);
        }

        // A ball already destroyed does not die again on a second trap or lock contact.
        if ((collision.collider.CompareTag("Trap") || collision.collider.CompareTag("Lock")) && State != PlayerState.Destroyed)
        {
            Die(collision.collider.GetComponentInParent<TrapGroup>());
        }

        if (collision.collider.CompareTag("Border"))
        {
            // Reflects the stored pre-impact velocity about the first contact normal and keeps 80%
            // of it: (3, -2) off a floor with normal (0, 1) becomes (3, 2), then (2.4, 1.6).
            ContactPoint2D _contact = collision.contacts[0];
            rigid2D.velocity = Vector3.Reflect(oldVel, _contact.normal);
            rigid2D.velocity *= 0.8f;

            SoundController.Instance.PlaySingle(sfxHitPlatform);
        }

        //Hit platform sfx
        if (collision.collider.CompareTag("NormalBlock") || collision.collider.CompareTag("InteractiveBlock"))
        {
            SoundController.Instance.PlaySingle(sfxHitPlatform);

            //The ball has hit interactive edges of a trap group
            if (collision.collider.CompareTag("InteractiveBlock"))
            {
                TrapGroup trap = collision.collider.GetComponentInParent<TrapGroup>();
                if (trap.TutColliders != null)
                {
                    if (trap.TutColliderIDs.Contains(collision.collider.GetInstanceID()))
                    {
                        trap.DisableTut();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stores the current state and freezes the ball with gravity off. A second call before Resume
    /// would store Wait, and Resume would then not hop.
    /// </summary>
    public void Pause()
    {
        currentState = State;
        State = PlayerState.Wait;
        rigid2D.velocity = Vector2.zero;
        rigid2D.angularVelocity = 0f;
        rigid2D.gravityScale = 0;
    }

    /// <summary>
    /// Restores the stored state; an Active ball hops at once, which also turns gravity back on.
    /// </summary>
    public void Resume()
    {
        State = currentState;

        if(State == PlayerState.Active)
        {
            Hop();
        }
    }

    public void StopMoving()
    {
        rigid2D.velocity = Vector2.zero;
    }

    /// <summary>
    /// Order matters: Destroy first marks the ball Destroyed, and canBeRevived is read here before
    /// it is cleared below. A revivable death, or any death during the tutorial, passes the trap
    /// group's revive point to PendDeath; otherwise the game ends.
    /// </summary>
    public void Die(TrapGroup t)
    {
        Destroy();

        if (canBeRevived || !GlobalManager.IsTutDone)
        {
            //Show revive UI
            Vector2 revivePoint = t.GetRevivePoint();
            this.StageManager.PendDeath(revivePoint);
        }
        else
        {
            this.StageManager.EndGame();
        }

        swishCount = hopCount = hitTop = hitBot = 0;
        eFire.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        eSmoke.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        isSwish = false;
        hopSide = -1;
        canBeRevived = false;
        CinemachineCameraController.Instance.Shake();

        SoundController.Instance.PlaySingle(sfxDie);
    }

    private void Destroy()
    {
        avatar.enabled = false;
        col2D.enabled = false;

        // Setting currentState as well keeps a later Resume from bringing back the state from
        // before death.
        State = currentState = PlayerState.Destroyed;
        rigid2D.velocity = Vector3.zero;
        rigid2D.angularVelocity = 0;
        transform.localEulerAngles = Vector3.zero;

        rigid2D.gravityScale = 0; //for stability purposes

        //Die Pop Effect
        ParticleSystem ePop = ObjectPool.Spawn<ParticleSystem>("ePop", EffectController.Instance.transform);
        ePop.transform.position = transform.position;
        ParticleSystem.MainModule main = ePop.main;
        main.startColor = Constants.ColorCode.TrapColor;

        //Vibration
        if (GlobalManager.IsVibrationOn)
            Handheld.Vibrate();
    }

    public void UpdateState(PlayerState state)
    {
        currentState = State = state;
    }

    /// <summary>
    /// Clears revive data, detaches the camera, sets Wait and stops the effects right away. Moving
    /// the ball back is left to CoSelfReset.
    /// </summary>
    public void SelfReset(System.Action callback)
    {
        canBeRevived = false;
        RevivedTimes = 0;

        CinemachineCameraController.Instance.UnfollowTarget();

        StartCoroutine(CoSelfReset(callback));

        State = PlayerState.Wait;
        hopSide = -1;
        eFire.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        eSmoke.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
    }

    /// <summary>
    /// Waits until the end of the frame, then moves the ball to its local origin and shows it. It
    /// then hands that position and the callback to the camera's StopFollowing.
    /// </summary>
    private IEnumerator CoSelfReset(System.Action callback)
    {
        yield return new WaitForEndOfFrame();

        transform.localPosition = Vector3.zero;

        avatar.enabled = true;
        CinemachineCameraController.Instance.StopFollowing(transform.position, callback);
    }

    /// <summary>
    /// Zooming in tweens to maxScale over 0.2 s and starts the spinner. Zooming out stops the
    /// spinner and tweens to outScale, or to minScale when outScale is negative, as with the
    /// default -1.
    /// </summary>
    public void Zoom(bool zoomIn, float outScale = -1f)
    {
        if (zoomIn)
        {
            transform.DOScale(maxScale, 0.2f);
            spinner.enabled = true;
        }
        else
        {
            spinner.enabled = false;

            if (outScale < 0)
            {
                transform.DOScale(minScale, 0.2f);
            }
            else
            {
                transform.DOScale(outScale, 0.2f);
            }
        }
    }
}
