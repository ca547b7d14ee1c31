/*
 * Drives a player-controlled stick man. It turns touch drags (or, in the campaign tutorial, two UI
 * hand objects) into bow draw and fire calls, and handles this player's death. Each frame Update
 * starts a draw when a drag begins, passes the offset from the bow's startPos to ContinueBowDraw
 * while the drag moves, and passes the same offset to FireArrow on release. When GetHit or GetBomb
 * drops curHp to zero, the health bar is recycled, the helmet is released, the opponent may score,
 * and DestroyGameObject runs. A player's side comes from the sign of its x together with
 * GameController.control.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class PlayerController : StickMan
{
	/// <summary>
	/// World point where the touch claimed by this player in PvP began; it is set each time a Began
	/// touch is accepted.
	/// </summary>
	public Vector3 startTouchMode2Player;

	public override IEnumerator DestroyGameObject()
	{
		bow.ClearHintFire();
		effectShield.SetActive(false);
		// Campaign uses only hint set 1. In PvP the side test picks the set: for example, control
		// 0 with x > 0 hides set 2. At x == 0 neither set is hidden.
		if (GameController.instance.modePlay == Mode.Campaign)
		{
			UIManager.instance.lineHintFire1.gameObject.SetActive(false);
			UIManager.instance.endHintFire1.SetActive(false);
			UIManager.instance.startHintFire1.SetActive(false);
		}
		else
		{
			if (transform.position.x > 0 && GameController.instance.control == 0 || transform.position.x < 0 && GameController.instance.control == 1)
			{
				UIManager.instance.lineHintFire2.gameObject.SetActive(false);
				UIManager.instance.endHintFire2.SetActive(false);
				UIManager.instance.startHintFire2.SetActive(false);
			}
			else if (transform.position.x > 0 && GameController.instance.control == 1 || transform.position.x < 0 && GameController.instance.control == 0)
			{
				UIManager.instance.lineHintFire1.gameObject.SetActive(false);
				UIManager.instance.endHintFire1.SetActive(false);
				UIManager.instance.startHintFire1.SetActive(false);
			}
		}
		// The hints are hidden at once, but the revive panel, loss or respawn comes only after
		// this three-second delay, and the object is destroyed last.
		yield return new WaitForSeconds(3f);
		if (GameController.instance.modePlay == Mode.Campaign)
		{
			// The first campaign death (isRevive still false) opens the revive panel and sets
			// isRevive, so a later death goes to the lose screen. If the game has already ended,
			// only the destroy below runs.
			if (!Manager.instance.isEndGame)
			{
				if (!Manager.instance.isRevive)
				{
					UIManager.instance.revivePanel.SetActive(true);
					UIManager.instance.revivePanel.GetComponent<ReviveController>().OnStart();
					// The revive sound plays only when music is 1.
					if (GameController.instance.music == 1)
					{
						UIManager.instance.revivePanel.GetComponent<AudioSource>().Play();
					}
					Manager.instance.isRevive = true;
				}
				else
				{
					UIManager.instance.OnLoseGameModeCampain();
					Manager.instance.OnEndLoseGameCampain();
				}
			}
		}
		else 
		{
			// In PvP the dead side is respawned. The player2 case clears player2's drawingBow and
			// passes false as the first argument; the mirrored case uses player1 and true.
			if (transform.position.x > 0 && GameController.instance.control == 0 || transform.position.x < 0 && GameController.instance.control == 1)
			{
				Manager.instance.player2.bow.drawingBow = false;
				Manager.instance.SpawnStickManPlayer(false, false, true);
			}
			else if (transform.position.x > 0 && GameController.instance.control == 1 || transform.position.x < 0 && GameController.instance.control == 0)
			{
				Manager.instance.player1.bow.drawingBow = false;
				Manager.instance.SpawnStickManPlayer(true, false, true);
			}

		}
		Destroy(gameObject);
	}

	public void Start()
	{
		// tay0 and tay1 are taken from UIManager here, so any Inspector values are replaced.
		// isClick starts false, so the first active frame begins a new draw.
		base.Start();
		isClick = false;
		tay0 = UIManager.instance.tay0;
		tay1 = UIManager.instance.tay1;
	}

	/// <summary>
	/// Index into the touches array of the touch this player claimed in PvP.
	/// </summary>
	[SerializeField]
	private int indexTouch;

	public GameObject tay0;
	public GameObject tay1;
	void Update()
	{
		// Input is read only while the game is running, and not while frozen or while the tutorial
		// item is shown.
		if (GameController.instance.stateGame == StateGame.RunningGame)
		{
			if (isFreeze || Manager.instance.tutorialItem.activeSelf)
				return;
			// While the campaign tutorial is unplayed, an active tay1 stands for a finger down and
			// an active tay0 for a release. base.Update and the pointer checks are skipped on this
			// path.
			if (GameController.instance.isPlayTutorial == 0 && GameController.instance.modePlay == Mode.Campaign)
			{
				if (!isClick)
				{
					
					// The first frame with tay1 active starts the draw at tay1's position, but
					// only if the bow's isInitial is still set.
					if (tay1.activeSelf == true)
					{
					stickManAnimation.stateStickMan = StateStickMan.Shooting;
						stickManAnimation.OnShooting();
						isClick = true;
						Vector3 pos1 = new Vector3 (tay1.transform.position.x, tay1.transform.position.y, 0f);
						if (Manager.instance.player1.bow.isInitial)
						{
							Manager.instance.player1.bow.isInitial = false;
							Manager.instance.player1.bow.drawingBow = true;
							Manager.instance.player1.bow.startPos = pos1;
						}
					}
				}
				else
				{
					if (tay1.activeSelf == true)
					{
						Vector3 pos1 = new Vector3 (tay1.transform.position.x, tay1.transform.position.y, 0f);
						if (Manager.instance.player1.bow.drawingBow)
						{
							Manager.instance.player1.bow.ContinueBowDraw(pos1 - Manager.instance.player1.bow.startPos, false);
						}
					}
				}

				// This check follows the start block. If tay0 and tay1 are both active on the
				// frame a draw starts, the arrow fires in that frame with a zero offset, since
				// startPos was just set to the same point.
				if (isClick && tay0.activeSelf == true)
				{
					isClick = false;

					Vector3 pos1 = new Vector3 (tay1.transform.position.x, tay1.transform.position.y, 0f);
					if (Manager.instance.player1.bow.drawingBow)
					{
						Manager.instance.player1.bow.FireArrow(pos1 - Manager.instance.player1.bow.startPos, false);
					}
				}
			}

			else
			{
				base.Update();
				// Input is ignored while the pointer is over a UI object, after death, or while
				// canFire is false.
				if (!EventSystem.current.IsPointerOverGameObject() && !isDie && canFire)
				{
					if (GameController.instance.modePlay == Mode.Campaign)
					{
						
						if (InputWrapper.Input.touchCount > 0 || InputWrapper.Input.GetMouseButtonDown(0))
						{
							// Campaign follows only the last touch. A new touch clears isClick and
							// re-arms isInitial, so the branch below restarts the draw at this
							// point even if an earlier drag was not released.
							if (InputWrapper.Input.touches[InputWrapper.Input.touchCount - 1].phase == TouchPhase.Began)
							{
								isClick = false;
								Manager.instance.player1.bow.isInitial = true;
							}
							// First frame of a drag: the start hint is shown, the line is
							// collapsed to a point at the touch's world position, and that point
							// becomes startPos.
							if (!isClick)
							{
								stickManAnimation.stateStickMan = StateStickMan.Shooting;
								stickManAnimation.OnShooting();
								isClick = true;
								Vector3 pos1 = Camera.main.ScreenToWorldPoint(InputWrapper.Input.touches[InputWrapper.Input.touchCount - 1].position);
								UIManager.instance.startHintFire1.transform.position = new Vector2(pos1.x, pos1.y);
								UIManager.instance.startHintFire1.SetActive(true);
								UIManager.instance.lineHintFire1.SetPosition(0, new Vector2(pos1.x, pos1.y));
								UIManager.instance.lineHintFire1.SetPosition(1, new Vector2(pos1.x, pos1.y));

								if (Manager.instance.player1.bow.isInitial)
								{
									Manager.instance.player1.bow.isInitial = false;
									Manager.instance.player1.bow.drawingBow = true;
									Manager.instance.player1.bow.startPos = pos1;
								}
							}
							else
							{
								// Later frames move the end hint and line end to the finger and
								// pass the drag vector to ContinueBowDraw; in x and y, start (1,2)
								// and finger (3,1) give (2,-1).
								Vector3 pos1 = Camera.main.ScreenToWorldPoint(InputWrapper.Input.touches[InputWrapper.Input.touchCount - 1].position);
								UIManager.instance.endHintFire1.transform.position = new Vector2(pos1.x, pos1.y);
								UIManager.instance.lineHintFire1.SetPosition(1, new Vector2(pos1.x, pos1.y));
								UIManager.instance.lineHintFire1.gameObject.SetActive(true);
								UIManager.instance.endHintFire1.SetActive(true);
								if (Manager.instance.player1.bow.drawingBow)
								{
									Manager.instance.player1.bow.ContinueBowDraw(pos1 - Manager.instance.player1.bow.startPos, false);
								}
							}
							// On release the hints are hidden and the final drag vector goes to
							// FireArrow. isClick is cleared so the next touch starts fresh.
							if (InputWrapper.Input.touches[InputWrapper.Input.touchCount - 1].phase == TouchPhase.Ended)
							{
								UIManager.instance.lineHintFire1.gameObject.SetActive(false);
								UIManager.instance.endHintFire1.SetActive(false);
								UIManager.instance.startHintFire1.SetActive(false);
								isClick = false;
								Vector3 pos1 = Camera.main.ScreenToWorldPoint(InputWrapper.Input.touches[InputWrapper.Input.touchCount - 1].position);
								if (Manager.instance.player1.bow.drawingBow)
								{
									Manager.instance.player1.bow.FireArrow(pos1 - Manager.instance.player1.bow.startPos, false);
								}
							}
						}
					}
					else
					{
						// Every player instance runs this code, and each claims only touches that
						// begin on its own half.
						if (InputWrapper.Input.touchCount > 0)
						{

							if (InputWrapper.Input.touches[InputWrapper.Input.touchCount - 1].phase == TouchPhase.Began)
							{
								
								Vector3 pos0 = Camera.main.ScreenToWorldPoint(InputWrapper.Input.touches[InputWrapper.Input.touchCount - 1].position);
								// Taken together, the two tests accept a touch whose world x has
								// the same sign as this player's x, with 0 counting as the right
								// side, when control is 0 or 1. Both branches run the same steps.
								if ((pos0.x < 0 && transform.position.x < 0 && GameController.instance.control == 0) || (pos0.x >= 0 && transform.position.x >= 0 && GameController.instance.control == 1))
								{
									isClick = false;
									bow.isInitial = true;
									indexTouch = InputWrapper.Input.touchCount - 1;
									startTouchMode2Player = pos0;
									Vector3 pos1 = Camera.main.ScreenToWorldPoint(InputWrapper.Input.touches[indexTouch].position);
									isClick = true;
									stickManAnimation.stateStickMan = StateStickMan.Shooting;
									stickManAnimation.OnShooting();
									if (bow.isInitial)
									{
										bow.isInitial = false;
										bow.drawingBow = true;
										bow.startPos = pos1;
									}
								}else if ((pos0.x >= 0 && transform.position.x >= 0 && GameController.instance.control == 0) || (pos0.x < 0 && transform.position.x < 0 && GameController.instance.control == 1))
								{
									isClick = false;
									bow.isInitial = true;
									indexTouch = InputWrapper.Input.touchCount - 1;
									startTouchMode2Player = pos0;
									Vector3 pos1 = Camera.main.ScreenToWorldPoint(InputWrapper.Input.touches[indexTouch].position);
									isClick = true;
									stickManAnimation.stateStickMan = StateStickMan.Shooting;
									stickManAnimation.OnShooting();
									if (bow.isInitial)
									{
										bow.isInitial = false;
										bow.drawingBow = true;
										bow.startPos = pos1;
									} 
								}
								
							}

							if (isClick)
							{
								// When the touch count drops so that the stored index equals
								// touchCount, it is one past the end and is lowered by one. For
								// example, index 1 with two fingers becomes 0 once a finger lifts.
								if(indexTouch == InputWrapper.Input.touchCount)
								{
									indexTouch--;
								}
								Vector3 pos1 = Camera.main.ScreenToWorldPoint(InputWrapper.Input.touches[indexTouch].position);
								if (bow.drawingBow)
								{
									bow.ContinueBowDraw(pos1 - bow.startPos, false);
								}
								// The claimed touch ending fires with its offset from startPos and
								// frees this player to claim a new touch.
								if (InputWrapper.Input.touches[indexTouch].phase == TouchPhase.Ended)
								{
									Vector3 pos = Camera.main.ScreenToWorldPoint(InputWrapper.Input.touches[indexTouch].position);
									if (bow.drawingBow)
									{
										bow.FireArrow(pos - bow.startPos, false);
									}
									isClick = false;
								}
							}
						}
					}
				}
			}
		}
	}

	public override void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead, float angle)
	{
		// The bonus and death handling run only after the base class has applied the hit.
		base.GetHit(damage, bodyPart, effectBody, effectHead, angle);
		
		CaculateBonus(bodyPart);
	}
		

	public override void CaculateBonus(string bodyPart)
	{
		base.CaculateBonus(bodyPart);
		// On death the running health bar animation is stopped, the bar's parent object is
		// recycled, and the helmet is dropped before any scoring.
		if (curHp <= 0)
		{
			if (animHeathBar != null)
			{
				StopCoroutine(animHeathBar);
			}
			healthBar.transform.parent.gameObject.Recycle();
			ReleaseOutfit();
			// In PvP a kill scores 1 for the opponent, or 2 when bodyPart is "Head". The side test
			// matches DestroyGameObject: for example, control 0 with x < 0 credits score2.
			if (GameController.instance.modePlay == Mode.PvP)
			{
				
				int fire = 1;
				if (bodyPart.Equals("Head"))
				{
					fire = 2;
				}
				if (transform.position.x < 0 && GameController.instance.control == 0 || transform.position.x > 0 && GameController.instance.control == 1)
				{
					GameController.instance.score2 += fire;
					UIManager.instance.SetScoreTxtPlayer(false);
				}
				else if (transform.position.x < 0 && GameController.instance.control == 1 || transform.position.x > 0 && GameController.instance.control == 0)
				{
					GameController.instance.score1 += fire;
					UIManager.instance.SetScoreTxtPlayer(true);
				}

			}
			StartCoroutine(DestroyGameObject());
		}
	}
	public override void GetBomb(float damage)
	{
		// A shielded player takes no bomb damage, and nothing else in this method runs.
		if (isShield)
		{
			return;
		}
		base.GetBomb(damage);
		if (curHp <= 0)
		{
			if (animHeathBar != null)
			{
				StopCoroutine(animHeathBar);
			}
			healthBar.transform.parent.gameObject.Recycle();
			ReleaseOutfit();
			// A bomb death always scores 1 for the other side, whatever the mode. At x == 0 no score is given.
			int fire = 1;
			if (transform.position.x < 0 && GameController.instance.control == 0 || transform.position.x > 0 && GameController.instance.control == 1)
			{
				GameController.instance.score2 += fire;
				UIManager.instance.SetScoreTxtPlayer(false);
			}
			else if (transform.position.x < 0 && GameController.instance.control == 1 || transform.position.x > 0 && GameController.instance.control == 0)
			{
				GameController.instance.score1 += fire;
				UIManager.instance.SetScoreTxtPlayer(true);
			}
			StartCoroutine(DestroyGameObject());
		}
	}

	/// <summary>
	/// The helmet is reparented to the player, its constraints are cleared, and it gets an impulse
	/// equal to the velocity of the rigidbody two children below armToBowParent. With helmet mass 2
	/// and velocity (4,0), its velocity changes by (2,0).
	/// </summary>
	public void ReleaseOutfit()
	{
		if (helmet != null)
		{
			helmet.transform.parent = transform;
			helmet.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
			helmet.GetComponent<Rigidbody2D>().AddForce(armToBowParent.transform.GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().velocity, ForceMode2D.Impulse);
		}
	}
}
