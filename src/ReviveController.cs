using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The revive offer shown once per campaign when player 1 dies: watch a video to come back with
/// a short shield, or give up (or let the countdown run out) and lose.
/// </summary>
public class ReviveController : MonoBehaviour
{
    public Text timeTxt;
    public float timeRevive;
    public Casual.AdVideoButton scAdVideoButton;
    float curTime;
    bool isCounting;

    public void OnStart()
    {
        curTime = timeRevive;
        isCounting = true;
    }

    void Update()
    {
        if (!isCounting)
            return;
        curTime -= Time.deltaTime;
        timeTxt.text = string.Empty + Mathf.CeilToInt(Mathf.Max(curTime, 0));
        if (curTime <= 0)
        {
            OnPressedNoThanksBtn();
        }
    }

    /// <summary>
    /// The countdown stops while the video plays; its reward event calls OnRevive.
    /// </summary>
    public void OnPressedReviveBtn()
    {
        isCounting = false;
        scAdVideoButton.Press();
    }

    public void OnRevive()
    {
        isCounting = false;
        gameObject.SetActive(false);
        Manager.instance.SpawnStickManPlayer(true, true, true);
    }

    public void OnPressedNoThanksBtn()
    {
        isCounting = false;
        gameObject.SetActive(false);
        UIManager.instance.OnLoseGameModeCampain();
        Manager.instance.OnEndLoseGameCampain();
    }
}
