// Stand-in for DOTween: tweens play once made and move linearly over their duration on the
// engine stand-in's frame loop; a sequence runs its steps in order.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal Tween()
        {
            PlayLoop.Tweens.Add(this);
        }

        // Moves on by dt: the time left over once finished, or a negative number while playing.
        internal abstract float advance(float dt);
    }

    public class Tweener : Tween
    {
        private RectTransform mTarget;
        private Vector2 mFrom;
        private Vector2 mTo;
        private float mDuration;
        private float mElapsed = -1f;

        internal Tweener(RectTransform target, Vector2 to, float duration)
        {
            mTarget = target;
            mTo = to;
            mDuration = duration;
        }

        internal override float advance(float dt)
        {
            if (mElapsed < 0)
            {
                mFrom = mTarget.anchoredPosition;
                mElapsed = 0;
            }
            mElapsed += dt;
            // Moves linearly in this stub, whereas DOTween's default ease is OutQuad, so positions
            // between the two ends differ from the library's.
            mTarget.anchoredPosition = mFrom + (mTo - mFrom) * Math.Min(1f, mElapsed / mDuration);
            return mElapsed >= mDuration ? mElapsed - mDuration : -1f;
        }
    }

    public sealed class Sequence : Tween
    {
        private List<object> mSteps = new List<object>();
        private int mIndex;

        public Sequence Append(Tween tween)
        {
            PlayLoop.Tweens.Remove(tween);
            mSteps.Add(tween);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            mSteps.Add(callback);
            return this;
        }

        public Sequence Play() => this;

        internal override float advance(float dt)
        {
            for (; mIndex < mSteps.Count; mIndex++)
            {
                if (mSteps[mIndex] is TweenCallback callback)
                {
                    callback();
                }
                else if ((dt = ((Tween)mSteps[mIndex]).advance(dt)) < 0)
                {
                    return -1f;
                }
            }
            return dt;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) => new Tweener(target, endValue, duration);
    }
}
