/*
 * Plays the bow-upgrade teleport and glow particles on demand. OpenGift runs the skeleton's open
 * animation once on track 0, then loops open_idle.
 */
using Spine.Unity;
using UnityEngine;

public class EventAnimation : MonoBehaviour
{
    [Header("Upgrade Bow")]
    public ParticleSystem teleport;
    public ParticleSystem glow;

    [Header("DailyMission")]
    public SkeletonGraphic skeleton;

    public void PlayTeleport()
    {
        teleport.Play();
    }

    public void PlayGlow()
    {
        glow.Play();
    }

    public void OpenGift()
    {
        skeleton.AnimationState.SetAnimation(0, "in-time_open", false);
        skeleton.AnimationState.AddAnimation(0, "open_idle", true, 0);
    }
}
