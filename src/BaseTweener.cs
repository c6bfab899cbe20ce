/*
 * Base for looping DOTween components, holding shared duration, loop, ease and delay settings;
 * subclasses build the tween and store it in cachedTween, which Stop and Restart act on.
 */
using UnityEngine;
using DG.Tweening;

public class BaseTweener : MonoBehaviour
{
    [SerializeField] protected float duration = 4;
    [Tooltip("As set in DOTween. -1 for infinite loop."), SerializeField] protected int loopCount = -1;
    [SerializeField] protected LoopType loopType = LoopType.Yoyo;
    [SerializeField] protected float loopDelay = 0.01f;
    [SerializeField] protected Ease easeType = Ease.InOutQuad;
    [SerializeField] protected float startDelay = 0;
    [SerializeField] protected bool ignoreTimeScale = false;

    protected Tween cachedTween { get; set; }

    protected virtual void StartTween()
    {
    }
    public virtual void Stop()
    {
        // Completes the tween and runs its callbacks; cachedTween must already be set by the
        // subclass.
        cachedTween.Complete(true);
    }

    public virtual void Restart()
    {
        cachedTween.Restart();
    }
}
