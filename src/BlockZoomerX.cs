/*
 * Loops a block's width in and out. After a one-frame wait it builds either a width tween on the
 * block avatar or a relative scale tween on the whole object, and stores it in cachedTween. On
 * every tween update it re-centres the avatar and resizes the avatar's collider to match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BlockZoomerX : BaseTweener
{
    [SerializeField] private float zoomToX;
    [SerializeField] private SpriteRenderer blockAvatar;
    [SerializeField] private BoxCollider2D blockAvatarCol2D;
    [SerializeField] private Vector2 posRatio = new Vector2(0.125f, 0);
    [SerializeField] private Vector2 additionalColliderSize = new Vector2(-0.04f, -0.04f);
    [SerializeField] private Vector2 initialPos = new Vector2(0.125f, 0);
    [SerializeField] private float zoomDirection = 1;

    private Vector2 avatarScale { get; set; }

    private void UpdateAvatar()
    {
        var transf = blockAvatar.transform;
        // The offset grows with width: initialPos (0.125, 0), posRatio (0.125, 0), width 1 and
        // direction 1 give x = 0.125 + 0.125 × 1 / 0.5 = 0.375.
        transf.localPosition = initialPos + (zoomDirection * new Vector2(posRatio.x * blockAvatar.size.x / 0.5f, posRatio.y * blockAvatar.size.x / 0.5f));
        if (blockAvatarCol2D != null)
        {
            // An avatar of 1 × 0.5 with the default adjustment gives a 0.96 × 0.46 collider.
            blockAvatarCol2D.size = blockAvatar.size + additionalColliderSize;
        }
    }

    IEnumerator Start()
    {
        if (blockAvatar == null)
        {
            blockAvatar = GetComponent<Block>().Avatar;
        }
        if (blockAvatarCol2D == null)
        {
            blockAvatarCol2D = GetComponent<Block>().Avatar.GetComponent<BoxCollider2D>();
        }

        var zoomFromX = blockAvatar.size.x;
        avatarScale = blockAvatar.transform.localScale;

        // A fixed-update wait would not finish while time is paused, so a realtime wait is used
        // then.
        if (Time.timeScale == 0)
        {
            yield return new WaitForSecondsRealtime(0.01f);
        }
        else
        {
            yield return new WaitForFixedUpdate();
        }

        if (loopDelay > 0)
        {
            Sequence coreSeq = DOTween.Sequence();
            coreSeq.SetDelay(startDelay).SetUpdate(ignoreTimeScale);
            coreSeq.Append(DOTween.To(() => blockAvatar.size, x => blockAvatar.size = x, new Vector2(zoomToX, blockAvatar.size.y), duration).SetDelay(loopDelay).SetEase(easeType));
            // Yoyo is built as separate out and back legs looped with Restart, so loopDelay
            // applies before each leg.
            if (loopType == LoopType.Yoyo)
            {
                coreSeq.Append(DOTween.To(() => blockAvatar.size, x => blockAvatar.size = x, new Vector2(zoomFromX, blockAvatar.size.y), duration).SetDelay(loopDelay).SetEase(easeType));
                coreSeq.SetLoops(loopCount, LoopType.Restart);
            }
            else
            {
                coreSeq.SetLoops(loopCount, loopType);
            }
            cachedTween = coreSeq;
        }
        else
        {
            // Without a loop delay the whole transform scales to its current scale plus zoomToX.
            cachedTween = transform.DOScale(zoomToX, duration).SetRelative().SetLoops(loopCount, loopType).SetEase(easeType).SetUpdate(ignoreTimeScale);
        }

        cachedTween.OnUpdate(UpdateAvatar);
    }

    public override void Restart()
    {
        UpdateAvatar();
        base.Restart();
    }
}
