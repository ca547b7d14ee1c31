// Stand-in for the DOTween package (DG.Tweening core): a small working replacement written from
// the calls in src. Tweens and sequences advance in the engine stand-in's frame loop
// (EngineHost.Updating, by Time.deltaTime) and are all killed on EngineHost.Reset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        OutQuad
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        // Shortest way to the end angle.
        Fast,
        // Turns by the whole difference, full turns included.
        FastBeyond360
    }

    /// <summary>
    /// A tween or sequence. position is the time inside the current loop; loops -1 is infinite.
    /// </summary>
    public abstract class Tween
    {
        public bool active = true;
        public bool playedOnce;
        public float position;

        internal object target;
        internal object id;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool isPlaying = true;
        internal bool isSequenced;
        internal bool started;

        bool isComplete;
        int completedLoops;
        float elapsed;

        internal Tween()
        {
            TweenManager.Add(this);
        }

        public bool IsComplete()
        {
            return isComplete;
        }

        public int CompletedLoops()
        {
            return completedLoops;
        }

        /// <summary>
        /// Stops the tween for good; with complete it first jumps to the end and runs OnComplete.
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (!active)
                return;
            if (complete)
                Complete();
            active = false;
        }

        // Length inside a sequence: all loops, an infinite one counted once.
        internal float FullDuration
        {
            get { return loops < 0 ? duration : duration * loops; }
        }

        internal virtual bool TargetGone()
        {
            UnityEngine.Object obj = target as UnityEngine.Object;
            return (object)obj != null && obj == null;
        }

        internal void Update(float deltaTime)
        {
            if (!active || !isPlaying || isComplete)
                return;
            if (TargetGone())
            {
                active = false;
                return;
            }
            playedOnce = true;
            elapsed += deltaTime;
            if (loops >= 0 && elapsed >= duration * loops)
            {
                Complete();
                active = false;
                return;
            }
            completedLoops = duration > 0 ? (int)(elapsed / duration) : 0;
            position = elapsed - completedLoops * duration;
            Render(position, completedLoops);
        }

        internal void Complete()
        {
            if (isComplete)
                return;
            isComplete = true;
            if (loops >= 0)
                completedLoops = loops;
            position = duration;
            int lastLoop = loops > 0 ? loops - 1 : completedLoops;
            if (!TargetGone())
                Render(duration, lastLoop);
            if (onComplete != null)
                onComplete();
        }

        // Renders one loop at time t (0..duration); Yoyo plays odd loops backwards.
        internal void Render(float t, int loop)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                t = duration - t;
            started = true;
            float fraction = duration > 0 ? EaseCurve.Evaluate(ease, t / duration) : 1f;
            Apply(fraction, loop);
        }

        // Renders a tween nested in a sequence at its own time (all its loops).
        internal void RenderNested(float time)
        {
            float full = FullDuration;
            time = Math.Clamp(time, 0, full);
            playedOnce = true;
            if (time >= full)
            {
                Render(duration, Math.Max(loops, 1) - 1);
                if (!isComplete)
                {
                    isComplete = true;
                    if (onComplete != null)
                        onComplete();
                }
                return;
            }
            isComplete = false;
            int loop = (int)(time / duration);
            position = time - loop * duration;
            Render(position, loop);
        }

        protected abstract void Apply(float fraction, int loop);
    }

    /// <summary>
    /// Tweens one value of its target. The start value is read when the tween first renders.
    /// </summary>
    public class Tweener : Tween
    {
        readonly Func<Action<float>> startup;
        Action<float> setter;

        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
        }

        protected override void Apply(float fraction, int loop)
        {
            if (setter == null)
                setter = startup();
            setter(fraction);
        }
    }

    /// <summary>
    /// Plays its tweens at their start times. Only the tweens whose span the time crosses are
    /// rendered, in order (backwards in reverse order), so a later tween of the same value wins.
    /// </summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();
        readonly List<float> starts = new List<float>();
        float lastStart;
        float lastTime;
        int lastLoop;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastStart, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.isSequenced = true;
            TweenManager.Remove(t);
            tweens.Add(t);
            starts.Add(atPosition);
            lastStart = atPosition;
            duration = Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            lastStart = duration;
            duration += interval;
            return this;
        }

        internal override bool TargetGone()
        {
            foreach (Tween t in tweens)
            {
                if (t.TargetGone())
                    return true;
            }
            return false;
        }

        protected override void Apply(float fraction, int loop)
        {
            float time = fraction * duration;
            if (loop != lastLoop)
            {
                // Finish the previous loop; a restart then rewinds everything to the start.
                float end = loopType == LoopType.Yoyo && lastLoop % 2 == 1 ? 0 : duration;
                RenderSpan(lastTime, end);
                lastTime = end;
                if (loopType == LoopType.Restart)
                {
                    RenderSpan(duration, 0);
                    lastTime = 0;
                }
                lastLoop = loop;
            }
            RenderSpan(lastTime, time);
            lastTime = time;
        }

        void RenderSpan(float from, float to)
        {
            if (to >= from)
            {
                for (int i = 0; i < tweens.Count; i++)
                {
                    if (starts[i] <= to && starts[i] + tweens[i].FullDuration >= from)
                        tweens[i].RenderNested(to - starts[i]);
                }
            }
            else
            {
                for (int i = tweens.Count - 1; i >= 0; i--)
                {
                    if (tweens[i].started && starts[i] <= from && starts[i] + tweens[i].FullDuration >= to)
                        tweens[i].RenderNested(to - starts[i]);
                }
            }
        }
    }

    /// <summary>
    /// Global tween calls: by target or id (SetId).
    /// </summary>
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static int Pause(object targetOrId)
        {
            int count = 0;
            foreach (Tween t in TweenManager.Find(targetOrId))
            {
                t.isPlaying = false;
                count++;
            }
            return count;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in TweenManager.Find(targetOrId))
            {
                t.Kill(complete);
                count++;
            }
            return count;
        }
    }

    static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            EngineHost.Updating += Update;
            EngineHost.Resetting += KillAll;
        }

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        internal static List<Tween> Find(object targetOrId)
        {
            return tweens.FindAll(t => t.active && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)));
        }

        // Tweens made during this frame's Update already advance in this frame.
        static void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
                t.Update(deltaTime);
            tweens.RemoveAll(t => !t.active);
        }

        static void KillAll()
        {
            foreach (Tween t in tweens)
                t.active = false;
            tweens.Clear();
        }
    }

    static class EaseCurve
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine:
                    return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.OutQuad:
                    return -t * (t - 2);
                default:
                    return t;
            }
        }
    }
}
