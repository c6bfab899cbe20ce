/*
 * Tweens the object's scale from scaleFrom to scaleTo. The target X scale can be computed so the
 * collider stretches to another block or to a world X. Start waits one step, skips objects that
 * carry their own Block, and stores the tween in the inherited cachedTween. Restart puts the scale
 * back to scaleFrom before restarting.
 */
using Cinemachine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Zoomer : BaseTweener
{
    [SerializeField]
    private Vector2 scaleFrom;

    [SerializeField]
    private Vector2 scaleTo;

    [SerializeField]
    private Block reachTargetX;

    [SerializeField]
    private float reachPosX;

    [SerializeField]
    private Block thisBlock;

    private float worldToScaleRatio;

    private IEnumerator Start()
    {
        Block parentBlock = GetComponent<Block>();

        // WaitForFixedUpdate never resumes while timeScale is 0, so a realtime wait is used then.
        if (Time.timeScale == 0)
            yield return new WaitForSecondsRealtime(0.01f);
        else
            yield return new WaitForFixedUpdate();

        if (parentBlock != null)
        {
            yield break;
        }
        else
        {
            transform.localScale = scaleFrom;

            if (reachTargetX != null)
            {
                // The ratio is world width per unit of scale. Example: a 4-wide collider at scale
                // 2 gives 2. A target 6 away and 2 wide gives zoomX (6+2)/2 = 4. If the target is
                // rotated 180 on z, its width is subtracted: (6-2)/2 = 2.
                worldToScaleRatio = thisBlock.Col2D.bounds.size.x / transform.localScale.x;
                float distance = Mathf.Abs(transform.position.x - reachTargetX.transform.position.x);
                float sizeX = reachTargetX.transform.localEulerAngles.z == 180 ? -reachTargetX.Col2D.bounds.size.x : reachTargetX.Col2D.bounds.size.x;
                float zoomX = (distance + sizeX) / worldToScaleRatio;
                scaleTo = new Vector2(zoomX, transform.localScale.y);
            }
            else if (scaleTo.x < 0)
            {
                worldToScaleRatio = thisBlock.Col2D.bounds.size.x / transform.localScale.x;
                float zoomX = Mathf.Abs(transform.position.x - reachPosX) / worldToScaleRatio;
                scaleTo = new Vector2(zoomX, transform.localScale.y);
            }

            // With loopDelay set, a Sequence is built. Yoyo is made by hand as a forward and a
            // backward step looped with Restart, so each direction waits loopDelay.
            if (loopDelay > 0)
            {
                Sequence seq = DOTween.Sequence();
                seq.SetDelay(startDelay).SetUpdate(ignoreTimeScale);
                seq.Append(transform.DOScale(scaleTo, duration).SetDelay(loopDelay).SetEase(easeType));
                if (loopType == LoopType.Yoyo)
                {
                    seq.Append(transform.DOScale(scaleFrom, duration).SetDelay(loopDelay).SetEase(easeType));
                    seq.SetLoops(loopCount, LoopType.Restart);
                }
                else
                    seq.SetLoops(loopCount, loopType);

                cachedTween = seq;
            }
            else
                cachedTween = transform.DOScale(scaleTo, duration).SetLoops(loopCount, loopType).SetEase(easeType).SetUpdate(ignoreTimeScale);
        }
    }

    public override void Restart()
    {
        transform.localScale = scaleFrom;
        base.Restart();
    }
}
