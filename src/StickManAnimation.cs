using UnityEngine;

/// <summary>
/// Plays the stick man's animator state that matches stateStickMan.
/// </summary>
public class StickManAnimation : MonoBehaviour
{
    public StateStickMan stateStickMan;
    public Animator animator;

    public void OnIdle()
    {
        animator.Play("Idle");
    }

    public void OnShooting()
    {
        animator.Play("Shooting");
    }

    public void OnDie()
    {
        animator.Play("Die");
    }
}
