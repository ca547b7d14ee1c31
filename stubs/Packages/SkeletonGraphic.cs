// Stand-in for the Spine runtime's UI component (Spine.Unity.SkeletonGraphic and its
// Spine.AnimationState): nothing is drawn; the animation calls are recorded in order.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        // E.g. "SetAnimation(0, idle, true)", "AddAnimation(0, open_idle, true, 0)".
        public readonly List<string> Calls = new List<string>();

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Calls.Add(string.Format("SetAnimation({0}, {1}, {2})", trackIndex, animationName, loop ? "true" : "false"));
        }

        public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Calls.Add(string.Format("AddAnimation({0}, {1}, {2}, {3})", trackIndex, animationName, loop ? "true" : "false", delay));
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        [System.NonSerialized]
        Spine.AnimationState animationState;

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (animationState == null)
                    animationState = new Spine.AnimationState();
                return animationState;
            }
        }
    }
}
