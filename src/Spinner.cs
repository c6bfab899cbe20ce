/*
 * Rotates the object about its local Z axis with DOTween, using timing, loop and easing settings
 * from BaseTweener, and starts on Start. With no loopDelay it is a single looping rotation by
 * spinAngle. With a loopDelay it builds a Sequence so the delay repeats on every loop, and it
 * emulates Yoyo by appending the return leg and restarting. overrideStart first spins once by
 * spinAngle over overrideStartDuration, then loops between spinAngle and overrideStartAngle. In
 * that case cachedTween is set only after the first spin completes.
 */
using DG.Tweening;
using DG.Tweening.Plugins;

using UnityEngine;

public class Spinner : BaseTweener
{
    [SerializeField]
    private float spinAngle = 360;
    [SerializeField]
    private RotateMode rotateMode = RotateMode.FastBeyond360;
    [SerializeField]
    private bool isClockWise = false;
    [SerializeField]
    private bool overrideStart = false;
    [SerializeField]
    private float overrideStartAngle = 0;
    [SerializeField]
    private float overrideStartDuration = 0;

    private float startAngle { get; set; }
    private float endAngle { get; set; }

    private void Start()
    {
        StartTween();
    }

    private void AnimateSequence(float startAngle, float endAngle)
    {
        var sequence = DOTween.Sequence();
        // The forward leg is always linear; only the Yoyo return leg uses easeType. The leg's own
        // delay sits inside the sequence, so it recurs each loop.
        sequence = sequence.Append(transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, endAngle), duration, rotateMode).SetDelay(loopDelay).SetEase(Ease.Linear)).SetUpdate(ignoreTimeScale);
        if (loopType == LoopType.Yoyo)
        {
            sequence.Append(transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, startAngle), duration, rotateMode).SetDelay(loopDelay).SetEase(easeType));
            // Both legs are in the sequence, so restarting it produces the back-and-forth motion.
            sequence.SetLoops(loopCount, LoopType.Restart);
        }
        else
        {
            sequence.SetLoops(loopCount, loopType);
        }
        // startDelay comes once, before the first loop; after the override spin it has already
        // passed.
        sequence.SetDelay(overrideStart ? 0 : startDelay);
        cachedTween = sequence;
    }

    protected override void StartTween()
    {
        base.StartTween();
        if (loopDelay > 0)
        {
            if (overrideStart)
            {
                // Clockwise negates the angle: the default spinAngle 360 becomes -360, and
                // FastBeyond360 makes it a full turn rather than no movement.
                transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, !isClockWise ? spinAngle : -spinAngle), overrideStartDuration, rotateMode).SetEase(easeType).SetDelay(startDelay).SetUpdate(ignoreTimeScale).OnComplete(() =>
                {
                    AnimateSequence(!isClockWise ? spinAngle : -spinAngle, overrideStartAngle);
                });
            }
            else
            {
                AnimateSequence(transform.localEulerAngles.z, !isClockWise ? spinAngle : -spinAngle);
            }
            return;
        }
        // Without a loop delay a plain tween suffices, because startDelay set here applies only
        // once.
        cachedTween = transform.DOLocalRotate(new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, !isClockWise ? spinAngle : -spinAngle), duration, rotateMode).SetLoops(loopCount, loopType).SetDelay(startDelay).SetEase(easeType).SetUpdate(ignoreTimeScale);
    }
}
