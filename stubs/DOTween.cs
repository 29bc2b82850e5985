// Stand-in for DOTween (DG.Tweening): a small working replacement of the one tween the game calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Unlike DOTween, DOAnchorPosY here returns no tween.
    /// </summary>
    public static class DOTweenModuleUI
    {
        // frame by frame in scaled time, eased as DOTween's default (OutQuad)
        public static void DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            float startValue = target.anchoredPosition.y, t = 0;
            void Step()
            {
                t = Math.Min(t + Time.deltaTime / duration, 1);
                target.anchoredPosition.y = startValue + (endValue - startValue) * t * (2 - t);
                if (t < 1)
                    Host.Later(0, target, Step);
            }
            Host.Later(0, target, Step);
        }
    }
}
