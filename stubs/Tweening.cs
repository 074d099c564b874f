// Stand-in for the tween add-on (namespace DG.Tweening): a plain replacement, not the add-on.
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal bool unscaled;
    }

    public static class ShortcutExtensions
    {
        // Scales the transform from its scale now to endValue over duration seconds.
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            var tween = new Tweener();
            Vector3 from = target.localScale, to = Vector3.one * endValue;
            float elapsed = 0;
            Engine.tweens.Add(() =>
            {
                if (!target) return false;
                elapsed += tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                float t = duration <= 0 ? 1 : Mathf.Min(elapsed / duration, 1);
                target.localScale = from + (to - from) * t;
                return t < 1;
            });
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        // true: runs on unscaled time, so it plays while the game is paused.
        public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tweener
        {
            tween.unscaled = isIndependentUpdate;
            return tween;
        }
    }
}
