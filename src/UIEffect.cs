using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handlers for button presses and animation events. They scale pressed buttons, close panels
/// unless a random gift is in progress, and end the main tutorial by saving its flag and resetting
/// player1's bow and idle animation. The item-tutorial steps each wait 0.3 seconds before setting
/// Manager.autoExactly, swapping tutorial objects and granting shield or heal items.
/// </summary>
public class UIEffect : MonoBehaviour
{
#region Animation button
    public void EffectClickDownButton (Transform obj) {
		SoundAndAudioManager.instance.SetAudioOther (SoundAndAudioManager.instance.clickButton);
		// Pressed buttons shrink to 0.9 with z at 1. The two mode buttons set z to 0.
		// EffectClickUpButton restores the full scale of 1, 1, 1.
		obj.localScale = new Vector3 (0.9f , 0.9f , 1);
    }

	public void EffectClickDownModeCampain(Transform obj) {
		obj.localScale = new Vector3 (0.9f , 0.9f , 0);
	}

	public void EffectClickDownMode2Player(Transform obj) {
		obj.localScale = new Vector3 (0.9f , 0.9f , 0);
	}

	public void EffectClickUpButton(Transform obj) {
		obj.localScale = new Vector3 (1 , 1 , 1);
	}
#endregion

#region Animation panel

	public void SetDeactivePanel(GameObject panel) {
		// The panel stays active while a random gift is in progress.
		if ( !UIManager.instance.isRandomGift ) {
			panel.SetActive (false);
		}
	}
#endregion

#region Animation Tutorial

	public void EndTutorial ()
	{
		UIManager.instance.animTutorial.SetBool ("End", true);
		GameController.instance.isPlayTutorial = 1;
		GameController.instance.isSpawnSuperHintFire = 0;
		// Saving isPlayTutorial as 1 under IsPlayTutorial keeps the tutorial marked finished
		// across sessions.
		PlayerPrefs.SetInt ("IsPlayTutorial", GameController.instance.isPlayTutorial);
		Manager.instance.player1.isClick = false;
		Manager.instance.player1.bow.isInitial = true;

		// Hint arrows are cleared and firing is reset before player1 is forced back to Idle, so
		// nothing from the tutorial shot remains.
		Manager.instance.player1.bow.ClearHintFire ();
		Manager.instance.player1.bow.SetBeginFire(false, false);
		Manager.instance.player1.stickManAnimation.stateStickMan = StateStickMan.Idle;
		Manager.instance.player1.stickManAnimation.OnIdle ();
	}
#endregion

#region Random gift


    public void EndCompleteBlackListAnim()
    {
        StartCoroutine(UIManager.instance.RandomGiftCompleteBlackList(0.25f));
    }
	public void EndAnimation() {
		// Turning the Animator off stops it from driving the object after the clip's final frame.
		GetComponent<Animator> ().enabled = false;
	}
	#endregion

    #region Animation completeBlacklist
    public void OnEndTutorialItem1()
    {
        StartCoroutine(EndTutorialItem1());
    }

    public void OnEndTutorialItem2()
    {
        StartCoroutine(EndTutorialItem2());
    }

    public void OnEndTutorialItem3()
    {
        StartCoroutine(EndTutorialItem3());
    }

    public IEnumerator EndTutorialItem1()
    {
        yield return new WaitForSeconds(0.3f);
        Manager.instance.autoExactly = 1;
    }

    public IEnumerator EndTutorialItem2()
    {
        yield return new WaitForSeconds(0.3f);
        Manager.instance.autoExactly = 2;
        Manager.instance.tutorialItem1.SetActive(false);
        Manager.instance.tutorialItem2.SetActive(true);
        // The item tutorial's second step grants a shield with the arguments 5 and false before
        // the third step hides the tutorial objects.
        Manager.instance.player1.GetShieldItem(5, false);
    }

    public IEnumerator EndTutorialItem3()
    {
        yield return new WaitForSeconds(0.3f);
        Manager.instance.bgTutorialItem.SetActive(false);
        Manager.instance.tutorialItem.SetActive(false);
        Manager.instance.player1.GetHealItem(false);
    }
    #endregion
}
