// Stand-in for DOTween (DG.Tweening): a small tween engine driven by the Host frame loop. These are
// the shortcuts that tween Unity components; each tween's target is the component it animates, so
// DOKill and DOTween.Kill find it. The engine itself is in DOTween.cs.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform ----

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Vector3To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        /// <summary>Tweens localPosition.y only; x and z are left as they are.</summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.FloatTo(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.RotationTo(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, mode);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.RotationTo(target, () => target.rotation, q => target.rotation = q, endValue, duration, mode);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return DOTween.FloatTo(target, () => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
        }

        // ---- colours and fades (a fade tweens alpha only) ----

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.FloatTo(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.FloatTo(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.FloatTo(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.ColorTo(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.ColorTo(target, () => target.color, c => target.color = c, endValue, duration);
        }

        /// <summary>Tweens the camera's backgroundColor.</summary>
        public static Tweener DOColor(this Camera target, Color endValue, float duration)
        {
            return DOTween.ColorTo(target, () => target.backgroundColor, c => target.backgroundColor = c, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.FloatTo(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration);
        }

        /// <summary>Kills every tween whose target is this component, completing each first when complete is true.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        static Color WithAlpha(Color c, float a)
        {
            c.a = a;
            return c;
        }
    }
}
