/*
 * Sends the play button to campaign mode, either at once or through the ad video button when the
 * level is 6 or more; OnVideoClose also enters campaign mode.
 */
using UnityEngine;
using DG.Tweening;

public class UIMainPanel : MonoBehaviour
{
    public Casual.AdVideoButton scAdVideoButton;
    // Start is called before the first frame update
    private void Start()
    {

    }

    public void OnBtnClickPlay()
    {
       if (GameController.instance.level < 6)
       {
           EnterGame();
       }
       else
       {
           if (IsSkipVideo())
           {
               EnterGame();
           }
           else
           {
               // With no ad video button assigned, play goes ahead without a video.
               if (scAdVideoButton == null)
               {
                   EnterGame();
               }
               else
               {
                   scAdVideoButton.Press();
               }
           }
       }
    }

    private bool IsSkipVideo()
    {
        // The integer Range excludes its maximum, so draws run 1 to 99; adding one makes the 50
        // odd draws even, a 50 in 99 chance to skip.
        int randomNum = Random.Range(1, 100);
        randomNum = randomNum + 1;
        return randomNum % 2 == 0;
    }

    private void EnterGame()
    {
        UIManager.instance.PressedModeCampainBtnMainPanel();
    }

    public void OnVideoClose()
    {
       UIManager.instance.PressedModeCampainBtnMainPanel();
    }
}
