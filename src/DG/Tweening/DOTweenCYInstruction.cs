namespace DG.Tweening
{
    /// <summary>
    /// Use with Unity coroutines to wait until the tween is complete.
    /// Example usage:
    /// yield return t.WaitForCompletion();
    /// </summary>
    public static class DOTweenCYInstruction
    {
        /// <summary>
        /// Coroutine waits on a tween; each one also stops waiting once the tween is killed, via
        /// t.active.
        /// </summary>
        public class WaitForCompletion : UnityEngine.CustomYieldInstruction
        {
            readonly Tween t;
            public override bool keepWaiting { get { return t.active && !t.IsComplete(); } }
            public WaitForCompletion(Tween tween)
            {
                t = tween;
            }
        }
        /// <summary>
        /// Use with Unity coroutines to wait until the tween is rewinded.
        /// Example usage:
        /// yield return t.WaitForRewind();
        /// </summary>
        public class WaitForRewind : UnityEngine.CustomYieldInstruction
        {
            readonly Tween t;
            /// <summary>
            /// Keeps waiting until the tween has played at least once and its position times loops
            /// is back at zero.
            /// </summary>
            public override bool keepWaiting { get { return t.active && (t.playedOnce == false || t.position * (t.CompletedLoops() + 1) > 0); } }
            public WaitForRewind(Tween tween)
            {
                t = tween;
            }
        }
        /// <summary>
        /// Use with Unity coroutines to wait until the tween is killed.
        /// Example usage:
        /// yield return t.WaitForKill();
        /// </summary>
        public class WaitForKill : UnityEngine.CustomYieldInstruction
        {
            readonly Tween t;
            public override bool keepWaiting { get { return t.active; } }
            public WaitForKill(Tween tween)
            {
                t = tween;
            }
        }
        /// <summary>
        /// Use with Unity coroutines to wait until the tween has gone through the indicated amount of loops.
        /// WARNING: doesn't work in case the tween has infinite loops
        /// Example usage:
        /// yield return t.WaitForElapsedLoops(2);
        /// </summary>
        public class WaitForElapsedLoops : UnityEngine.CustomYieldInstruction
        {
            readonly Tween t;
            readonly int elapsedLoops;
            /// <summary>
            /// Never finishes on an infinite loop unless the tween is killed.
            /// </summary>
            public override bool keepWaiting { get { return t.active && t.CompletedLoops() < elapsedLoops; } }
            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                t = tween;
                this.elapsedLoops = elapsedLoops;
            }
        }
        /// <summary>
        /// Use with Unity coroutines to wait until the tween has reached the indicated position or more.
        /// The indicated position takes into account the entire tween, loops included
        /// (so for example if you have a tween of 1 second with 2 loops, a position of 3 will be reached after 2 full seconds, and 1 second after the second loop starts; position of 4 will never be reached).
        /// Example usage:
        /// yield return t.WaitForPosition(3);
        /// </summary>
        public class WaitForPosition : UnityEngine.CustomYieldInstruction
        {
            readonly Tween t;
            readonly float position;
            /// <summary>
            /// Position is approximated as position × (completed loops + 1).
            /// </summary>
            public override bool keepWaiting { get { return t.active && t.position * (t.CompletedLoops() + 1) < position; } }
            public WaitForPosition(Tween tween, float position)
            {
                t = tween;
                this.position = position;
            }
        }
        /// <summary>
        /// Use with Unity coroutines to wait until the tween is started.
        /// Example usage:
        /// yield return t.WaitForStart();
        /// </summary>
        public class WaitForStart : UnityEngine.CustomYieldInstruction
        {
            readonly Tween t;
            public override bool keepWaiting { get { return t.active && t.playedOnce == false; } }
            public WaitForStart(Tween tween)
            {
                t = tween;
            }
        }
    }
}
