/*
 * Keeps a list of running animations, each holding an object's start and target position, scale
 * and Euler rotation. Update advances each one by a frame-based tick and sets the transform from
 * the easing function. Once Elapsed reaches the Duration it snaps to the target, drops the
 * animation and calls its callback. Duration and Elapsed count ticks, not seconds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Eases objects' position, scale and rotation to a target over a number of game ticks, then runs
/// the animation's callback. Animations of destroyed objects are dropped.
/// </summary>
public class AnimationManager : Manager<AnimationManager>
{
    public delegate void AnimationCallback();

    public enum AnimationType { Linear, ElasticEaseO, BounceEaseO, BackEaseI }

    public class AnimationData
    {
        public GameObject Object;
        public Vector3 StartPosition, TargetPosition;
        public Vector3 StartScale, TargetScale;
        public Vector3 StartRotation, TargetRotation;
        public float Duration;
        public float Elapsed;
        public AnimationType Type;
        public AnimationCallback Callback;
    }

    private List<AnimationData> m_animations = new List<AnimationData>();

    public AnimationData StartAnimation(GameObject obj, Vector3 pos, Vector3 scale, Quaternion rot, float duration,
                                        AnimationType type, AnimationCallback callback = null)
    {
        Transform t = obj.transform;
        AnimationData data = new AnimationData
        {
            Object = obj,
            StartPosition = t.position, TargetPosition = pos,
            StartScale = t.localScale, TargetScale = scale,
            StartRotation = t.rotation.eulerAngles, TargetRotation = rot.eulerAngles,
            Duration = duration, Type = type, Callback = callback
        };
        m_animations.Add(data);
        return data;
    }

    public AnimationData StartAnimation(GameObject obj, Vector3 pos, float duration)
    {
        return StartAnimation(obj, pos, obj.transform.localScale, obj.transform.rotation, duration, AnimationType.Linear);
    }

    public void Update()
    {
        // One tick is a frame at 60 fps: a 0.0167 s frame gives 1 and 120 fps gives 0.5. Clamp01
        // caps a tick at 1, so at 30 fps a frame still counts only 1 and animations run slower.
        float tick = Mathf.Clamp01(Time.smoothDeltaTime * 60);
        // A copy is iterated because entries are removed inside the loop and a callback may add a
        // new animation.
        foreach (AnimationData data in new List<AnimationData>(m_animations))
        {
            if (data.Object == null)
            {
                m_animations.Remove(data);
                continue;
            }
            data.Elapsed += tick;
            // A Duration of 0 or less finishes on the first frame, before Tween would divide by
            // it.
            bool done = data.Elapsed >= data.Duration;
            Transform t = data.Object.transform;
            t.position = done ? data.TargetPosition : Tween(data, data.StartPosition, data.TargetPosition);
            t.localScale = done ? data.TargetScale : Tween(data, data.StartScale, data.TargetScale);
            // Rotation is eased per Euler angle in the 0 to 360 range, so going from 350 to 10
            // degrees turns back through 180 rather than 20 degrees forward.
            t.rotation = Quaternion.Euler(done ? data.TargetRotation : Tween(data, data.StartRotation, data.TargetRotation));
            if (done)
            {
                // The animation is removed before its callback runs, so any animation the callback
                // starts is kept.
                m_animations.Remove(data);
                if (data.Callback != null) data.Callback();
            }
        }
    }

    private static Vector3 Tween(AnimationData d, Vector3 from, Vector3 to)
    {
        return new Vector3(Tween(d.Elapsed, from.x, to.x - from.x, d.Duration, d.Type),
                           Tween(d.Elapsed, from.y, to.y - from.y, d.Duration, d.Type),
                           Tween(d.Elapsed, from.z, to.z - from.z, d.Duration, d.Type));
    }

    /// <summary>
    /// Penner's easing equations: value at time t of a move from start by change over duration.
    /// </summary>
    public static float Tween(float t, float start, float change, float duration, AnimationType type)
    {
        t /= duration;
        switch (type)
        {
            case AnimationType.ElasticEaseO:
                if (t <= 0) return start;
                if (t >= 1) return start + change;
                float p = duration * 0.3f;
                float s = p / 4;
                return change * Mathf.Pow(2, -10 * t) * Mathf.Sin((t * duration - s) * (2 * Mathf.PI) / p) + change + start;
            case AnimationType.BounceEaseO:
                // Bounce is four parabolic arcs. At t = 1 the last arc gives 7.5625 × 0.04545² +
                // 0.984375 = 1, the full change.
                if (t < 1 / 2.75f) return change * (7.5625f * t * t) + start;
                if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return change * (7.5625f * t * t + 0.75f) + start; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return change * (7.5625f * t * t + 0.9375f) + start; }
                t -= 2.625f / 2.75f;
                return change * (7.5625f * t * t + 0.984375f) + start;
            case AnimationType.BackEaseI:
                const float back = 1.70158f;
                // At t = 0.5 this gives -0.088 of the change, a pull back before the full change
                // is reached at t = 1.
                return change * t * t * ((back + 1) * t - back) + start;
            default:
                return change * t + start;
        }
    }
}
