using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Plays a two-page intro cartoon until the PlayerPrefs flag IsPlayCartoonEnd is 1. The first Next
/// click plays page one's exit, swaps to page two and plays its enter. The second click marks the
/// cartoon done, returns control to the main panel's campaign mode, plays the base and page-two
/// exit animations, then deactivates the panel. While an animation started through Play is running,
/// isRuning makes clicks do nothing.
/// </summary>
public class UICartoonPanel : MonoBehaviour
{
    public GameObject objCartoonBase;
    public GameObject objCartoonOne;
    public GameObject objCartoonTwo;
    /// <summary>
    /// Set only after page two's enter animation finishes, and it selects which branch the next
    /// click takes.
    /// </summary>
    private bool isEnterGame = false;
    private bool isRuning = false;
    private Animator sAnimator;

    public void Init()
    {
        if (IsCompleted() == false)
        {
            Show();
            return;
        }
    }

    private void Show()
    {
        gameObject.SetActive(true);
        UIManager.instance.SetGoleActive(false);
        objCartoonOne.SetActive(true);
        objCartoonTwo.SetActive(false);
        sAnimator = objCartoonOne.GetComponent<Animator>();
        Play(sAnimator, "Cartoon_01_Enter", () =>
        {
        });
    }

    private void Hide()
    {
        // The completion flag is saved before the exit animation plays, so later Init calls skip
        // the cartoon even if the exit is cut short.
        PlayerPrefs.SetInt("IsPlayCartoonEnd",1);
        UIManager.instance.SetGoleActive(true);
        UIManager.instance.PressedModeCampainBtnMainPanel();
    }

    public void OnBtnClickNext()
    {
        if (isRuning)
        {
            return;
        }
        if (isEnterGame)
        {
            Hide();
            PlayBaseEff();
            Play(sAnimator, "Cartoon_02_Exit", () =>
            {
                gameObject.SetActive(false);
            });
        }else
        {
            // The nested callbacks keep the order exit, swap pages, take page two's Animator, then
            // enter, with isRuning staying true across both animations.
            Play(sAnimator, "Cartoon_01_Exit", () =>
            {
                objCartoonOne.SetActive(false);
                objCartoonTwo.SetActive(true);
                sAnimator = objCartoonTwo.GetComponent<Animator>();
                Play(sAnimator, "Cartoon_02_Enter", () =>
                {
                    isEnterGame = true;
                });
            });
        }
    }
    


    public bool IsCompleted()
    {
        return PlayerPrefs.GetInt("IsPlayCartoonEnd") == 1;
    }

    //播自己的动画返回海报
    private void PlayBaseEff()
    {
        Animator animator = objCartoonBase.GetComponent<Animator>();
        animator.Play("Cartoon_Base");
        StartCoroutine(YieldAniFinish(animator, "Cartoon_Base", () =>
        {

        }));
    }

    // 动画播放
    private void Play(Animator ani, string aniName, UnityAction action)
    {
        // A call made while another animation runs is dropped along with its callback.
        if (isRuning)
        {
            return;
        }
        isRuning = true;
        ani.Play(aniName);
        // Only the animation started here ends the running state; the base effect's does not.
        StartCoroutine(YieldAniFinish(ani, aniName, () =>
        {
            isRuning = false;
            action.Invoke();
        }));
    }

    /// <summary>
    /// Checks once per frame by starting a new coroutine each time, until layer 0 is in the named
    /// state and normalizedTime passes 1, meaning one full play has finished.
    /// </summary>
    IEnumerator YieldAniFinish(Animator ani, string aniName, UnityAction action)
    {
        yield return null;
        AnimatorStateInfo animatorStateInfo = ani.GetCurrentAnimatorStateInfo(0);
        if (animatorStateInfo.IsName(aniName) && animatorStateInfo.normalizedTime > 1)
        {
            action.Invoke();
        }
        else
        {
            StartCoroutine(YieldAniFinish(ani, aniName, action));
        }
    }
}
