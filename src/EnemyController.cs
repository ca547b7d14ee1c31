/*
 * Drives one enemy archer. While the game runs it waits a level-based delay, rolls whether to
 * shoot and takes an aim from the bow. It then turns the bow and builds force frame by frame until
 * it releases the arrow. Update walks the flags isFire, isCountFire and isFiring through this
 * cycle, and RespawnArrow resets them after each shot. On death from GetHit or GetBomb the enemy
 * awards coin, score and exp. DestroyGameObject then spawns the boss once exp reaches expEnough,
 * or another enemy otherwise, and destroys this one.
 */
using ObjectPool;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : StickMan
{
    public PostionEnemy[] postionEnemys;
    /// <summary>
    /// DestroyGameObject reads this from an enemy on the field and passes it as the slot when
    /// respawning or spawning the boss.
    /// </summary>
    public int idPostion;
    public float damage;

    /// <summary>
    /// Fire adds this linearly as degrees per second while turning angleFire toward rdAngleFire.
    /// </summary>
    [SerializeField] public float accelAngle; // gia toc goc
    /// <summary>
    /// Draw force added per second in Fire, only after the angle has reached its target, capped at
    /// rdForceFire.
    /// </summary>
    [SerializeField] public float accelForce; // gia toc luc keo
    float curTime;
    /// <summary>
    /// True from Start and after each release until RespawnArrow clears it; while true, Update
    /// skips all aiming and firing.
    /// </summary>
    bool isFire;
    /// <summary>
    /// Set when a shot attempt starts its wait; clearing it makes the next frame start a fresh
    /// attempt with new timing.
    /// </summary>
    public bool isCountFire;
    /// <summary>
    /// True while the bow is being turned and drawn, so Update calls Fire each frame.
    /// </summary>
    public bool isFiring;
    float timeFire;
    /// <summary>
    /// Target aim in degrees, converted from the bow's radian value so it matches angleFire.
    /// </summary>
    float rdAngleFire;
    float angleFire;
    float rdForceFire;
    float forceFire;
    float waitTime;

    /// <summary>
    /// Death coroutine started by CaculateBonus or GetBomb. It does tutorial bookkeeping, then
    /// after 1 s picks a replacement from the current characters and destroys this enemy 1.5 s
    /// later.
    /// </summary>
    public override IEnumerator DestroyGameObject()
    {
        effectShield.SetActive(false);
        if (GameController.instance.isPlayTutorial == 1)
        {
            // The stored kill count grows only while isPlayTutorial is 1, yet the check below runs
            // regardless. It shows the item tutorial when that count is exactly one and heal is
            // positive.
            PlayerPrefs.SetInt("EnemyCount", PlayerPrefs.GetInt("EnemyCount") + 1);
            UIManager.instance.SetProgressBarLevel(Manager.instance.expEnough);
        }
        if(PlayerPrefs.GetInt("EnemyCount") == 1 && GameController.instance.heal > 0)
        {
            Manager.instance.bgTutorialItem.SetActive(true);
            Manager.instance.tutorialItem.SetActive(true);
            Manager.instance.tutorialItem1.SetActive(true);
        }

        if(UIManager.instance.animTutorial.gameObject.activeSelf)
        {
            UIManager.instance.animTutorial.gameObject.SetActive(false);
            GameController.instance.isSpawnSuperHintFire = 1;
        }

        Vector3 prevPos = default(Vector3);
        yield return new WaitForSeconds(1f);


        if (!Manager.instance.isSpawnBoss)
        {


            // Stores the x, y and idPostion (packed into z) of each child tagged Enemy until one
            // is alive. prevPos ends on the first living enemy, on the last one scanned if all are
            // dead, or stays zero if none is tagged.
            for (int i = 0; i < Manager.instance.characterTF.childCount; i++)
            {
                if (Manager.instance.characterTF.GetChild(i).CompareTag("Enemy"))
                {
                    prevPos = new Vector3(Manager.instance.characterTF.GetChild(i).position.x, Manager.instance.characterTF.GetChild(i).position.y, Manager.instance.characterTF.GetChild(i).GetComponent<EnemyController>().idPostion);
                    if (!Manager.instance.characterTF.GetChild(i).GetComponent<StickMan>().isDie)
                    {
                        break;
                    }
                }
            }

            // With expEnough 10 and exp reaching 10 on this kill, the boss spawns at prevPos's
            // slot instead of a new enemy.
            if (GameController.instance.exp >= Manager.instance.expEnough)
            {
                if (!Manager.instance.isSpawnBoss)
                {
                    // The flag is set before spawning, so another enemy whose coroutine arrives
                    // later takes the outer else branch and only destroys itself.
                    Manager.instance.isSpawnBoss = true;
                    UIManager.instance.OnBossStartAppear();
                    Manager.instance.SpawnStickManBoss((int)prevPos.z, new Vector2(prevPos.x, prevPos.y), isMove);
                }
            }
            else
            {

                Manager.instance.RespawnStickManEnemy((int)prevPos.z, new Vector2(prevPos.x, prevPos.y), isMove);
            }

            StartCoroutine(DestroyEnemy());
        }
        else
        {
            StartCoroutine(DestroyEnemy());
        }
    }

    public IEnumerator DestroyEnemy()
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }


    /// <summary>
    /// The first RespawnArrow passes false, which delays the first aim by 1 s without starting a
    /// new bow draw.
    /// </summary>
    public void Start()
    {
        base.Start();
        isFire = true;
        StartCoroutine(RespawnArrow(false, 1f));
    }

    /// <summary>
    /// Also resets current hp to the new maximum, so calling it mid-fight fully heals.
    /// </summary>
    public void OnStart(float damage, float hp)
    {
        this.damage = damage;
        this.hp = hp;
        curHp = hp;
    }

    public void Update()
    {


        // When not running or when frozen, base.Update is skipped too, not only the firing logic.
        if (GameController.instance.stateGame != StateGame.RunningGame || isFreeze)
            return;
        base.Update();
        if (isFire || isDie)
            return;
        if (!isCountFire)
        {
            isCountFire = true;
            isFiring = false;
            curTime = 0;
            // The delay shrinks with level: level 1 gives 0.6 s and level 100 about 0.285 s. Near
            // level 162 the formula falls below 0.2, and the clamp holds it there.
            waitTime = Mathf.Clamp(0.1f + 0.5f * Mathf.Pow(0.99f, GameController.instance.level - 1), 0.2f, 0.6f);

            Vector3 angleRadAngle = bow.BowShaft.transform.localRotation.eulerAngles;
            // eulerAngles gives 0..360: a bow just below level reads as 355, not -5.
            angleFire = angleRadAngle.z > 180 ? angleRadAngle.z - 360 : angleRadAngle.z;
            forceFire = 0f;
        }
        else
        {
            if (!isFiring)
            {
                curTime += Time.deltaTime;
                if (curTime >= waitTime && !isDie)
                {
                    // Shots are attempted only when isPlayTutorial is 1; otherwise the else branch
                    // resets and the wait repeats endlessly.
                    if (GameController.instance.isPlayTutorial == 1)
                    {
                        int randomNumber = UnityEngine.Random.Range(0, 100);
                        // Shot chance in percent. Level 40 gives 10 + 20 = 30, and the rate
                        // reaches 85 at level 150. Below level 20 it is fixed at 25, and
                        // autoExactly 1 makes it 100.
                        int rateNumber = Mathf.Clamp(10 + (int)(GameController.instance.level / 2), 10, 85);
                        if (GameController.instance.level < 20)
                        {
                            rateNumber = 25;
                        }
                        if (Manager.instance.autoExactly == 1)
                        {
                            rateNumber = 100;
                        }
                        if (randomNumber < rateNumber)
                        {
                            if (Manager.instance.player1 != null && !Manager.instance.player1.isDie)
                            {
                                // The shield chance is rateShield × waitTime percent against an
                                // integer roll. At level 100, 6 × 0.285 ≈ 1.7, so rolls 0 and 1
                                // pass, about 2%. Levels 31 to 50 use a flat rate of 5.
                                if (GameController.instance.level > 50)
                            {
                                float rateShield = Mathf.Clamp(5 + 0.01f * GameController.instance.level, 5f, 30f);
                                if (UnityEngine.Random.Range(0, 100) < rateShield * waitTime)
                                    {
                                        GetShieldItem(1.5f, true);
                                    }
                            }
                            else if (GameController.instance.level > 30)
                            {
                                float rateShield = 5f;
                                if (UnityEngine.Random.Range(0, 100) < rateShield * waitTime)
                                    {
                                        GetShieldItem(1.5f, true);
                                    }
                            }
                            }
                            
                            float random = UnityEngine.Random.Range(0f, 1f);
                            float calculateLevel = 0;

                            // This is the chance of passing false to
                            // CaculateAngleAndForceToTarget. Level 10 gives about 0.043, level 20
                            // switches formula to about 0.137, level 100 gives about 0.242, and
                            // from about level 130 it stays at 0.3.
                            if (GameController.instance.level < 20)
                            {
                            calculateLevel = Mathf.Clamp(0.02f * Mathf.Pow(1.08f, GameController.instance.level), 0.02f, 0.3f);
                            }
                            else
                            {
                            calculateLevel = Mathf.Clamp(0.02f + 0.1f * Mathf.Pow(1.008f, GameController.instance.level), 0.12f, 0.3f);
                            }

                            // A revive halves it, e.g. 0.242 becomes 0.121; autoExactly 1 then
                            // overrides it to 1.
                            if (Manager.instance.isRevive)
                            {
                                calculateLevel /= 2;
                            }
                            if (Manager.instance.autoExactly == 1)
                            {
                                calculateLevel = 1;
                            }
                            if (random < calculateLevel)
                            {
                                bow.CaculateAngleAndForceToTarget(false);
                            }
                            else
                            {
                                bow.CaculateAngleAndForceToTarget(true);
                            }

                            // Moving to 2 consumes the forced mode after one shot, since both
                            // checks above test for exactly 1.
                            if (Manager.instance.autoExactly == 1)
                            {
                                Manager.instance.autoExactly = 2;
                            }

                            rdAngleFire = bow.angleAutoFire * Mathf.Rad2Deg;
                            rdForceFire = bow.forceAutoFire;
                            stickManAnimation.stateStickMan = StateStickMan.Shooting;
                            stickManAnimation.OnShooting();
                            Fire();
                            isFiring = true;
                        }
                        else
                        {
                            // A failed roll clears isCountFire, so next frame picks a new wait and
                            // start angle. At 30% a shot comes after about 3.3 waits on average.
                            isCountFire = false;
                            isFiring = false;
                        }
                    }
                    else
                    {
                        isCountFire = false;
                        isFiring = false;
                    }
                }
            }
            else
            {

                Fire();
            }
        }


        
    }

    /// <summary>
    /// Runs each frame while isFiring. It turns angleFire toward rdAngleFire, then raises forceFire
    /// once aimed, and releases when both reach their targets. For example, from 0° to 30° with
    /// accelAngle 60, aiming takes 0.5 s before any force builds.
    /// </summary>
    public void Fire()
    {
        bow.drawingBow = true;
        float sign = Mathf.Sign(rdAngleFire - angleFire); // dau cua toc do thay doi goc
        angleFire += Time.smoothDeltaTime * accelAngle * sign;
        // Overshoot in either direction snaps to the target. Mathf.Sign returns 1 for zero, so an
        // angle already on target also lands here and force can grow.
        if ((sign > 0 && angleFire > rdAngleFire) || (sign < 0 && angleFire < rdAngleFire))
        {
            angleFire = rdAngleFire;
            forceFire += Time.smoothDeltaTime * accelForce;
            if (forceFire > rdForceFire)
            {
                forceFire = rdForceFire;
            }
        }
        bow.EnemyContinueBowDraw(new Vector3(1, Mathf.Tan(angleFire / Mathf.Rad2Deg), 0), true, forceFire);
        // Exact equality holds because both values were assigned straight from their targets
        // above.
        if (forceFire == rdForceFire && angleFire == rdAngleFire)
        {
            isFire = true;
            // The direction (1, tan θ) has length 1/cos θ, so the vector's magnitude is forceFire
            // / cos θ, about 1.41 × forceFire at 45°.
            bow.FireArrow(new Vector3(1, Mathf.Tan(angleFire / Mathf.Rad2Deg), 0) * forceFire, true);
            bow.drawingBow = false;
            StartCoroutine(RespawnArrow(true, 1f));
        }
    }

    /// <summary>
    /// After the delay, and only if still alive, it clears all three flags so Update starts a new
    /// cycle. With isSpawnArrow true it first begins a new draw and sets the idle animation. A dead
    /// enemy keeps isFire true, which leaves Update blocked.
    /// </summary>
    public IEnumerator RespawnArrow(bool isSpawnArrow, float timeRespawn)
    {
        yield return new WaitForSeconds(timeRespawn);
        if (!isDie)
        {
            if (isSpawnArrow)
            {
                bow.BeginBowDraw(false);
                stickManAnimation.stateStickMan = StateStickMan.Idle;
                stickManAnimation.OnIdle();
            }
            isFire = false;
            isCountFire = false;
            isFiring = false;
        }
    }

    public override void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead, float angle)
    {
        base.GetHit(damage, bodyPart, effectBody, effectHead, angle);
        CaculateBonus(bodyPart);
    }

    /// <summary>
    /// Runs after every hit but acts only once curHp is at or below zero. It grants 1 coin, 1 exp
    /// and a score equal to the level, or double coin, score and exp for a part named exactly
    /// "Head".
    /// </summary>
    public override void CaculateBonus(string bodyPart)
    {
        if (curHp <= 0)
        {
            if (animHeathBar != null)
            {
                StopCoroutine(animHeathBar);
            }
            // Returns the health bar's parent to the pool instead of destroying it.
            ObjectPoolExtensions.Recycle(healthBar.transform.parent.gameObject);
            int coin = 1;
            int score = GameController.instance.level;
            int exp = 1;
            if (bodyPart.Equals("Head"))
            {
                score *= 2;
                coin *= 2;
                GameController.instance.exp += exp * 2;
                PlayerPrefs.SetInt("HeadshotCount", PlayerPrefs.GetInt("HeadshotCount") + 1);
            }
            else
            {
                GameController.instance.exp += exp;
            }
            // Only the first true tier applies, and the int cast truncates. A 1-coin kill gains
            // nothing at any tier, while a 2-coin headshot gains 1 only with master, giving 3.
            if (GameController.instance.isVipAccess == 1)
            {
                coin += (int)(coin * 0.2f);
            }
            else if (GameController.instance.isProAccess == 1)
            {
                coin += (int)(coin * 0.3f);
            }
            else if (GameController.instance.isMasterAccess == 1)
            {
                coin += (int)(coin * 0.5f);
            }
            SpawnCoinEffect(coin);
            UIManager.instance.RunEffectScoreModeCampain(score);
            UIManager.instance.SetShieldTxtModeCampain();
            UIManager.instance.SetHealTxtModeCampain();
            StartCoroutine(DestroyGameObject());
        }
    }

    /// <summary>
    /// Gives the same reward as a body shot in CaculateBonus, without the headshot bonus or the
    /// shield and heal text refresh.
    /// </summary>
    public override void GetBomb(float damage)
    {
        base.GetBomb(damage);
        if (curHp <= 0)
        {
            if (animHeathBar != null)
            {
                StopCoroutine(animHeathBar);
            }
            ObjectPoolExtensions.Recycle(healthBar.transform.parent.gameObject);
            int coin = 1;
            int score = GameController.instance.level;
            int exp = 1;
            if (GameController.instance.isVipAccess == 1)
            {
                coin += (int)(coin * 0.2f);
            }
            else if (GameController.instance.isProAccess == 1)
            {
                coin += (int)(coin * 0.3f);
            }
            else if (GameController.instance.isMasterAccess == 1)
            {
                coin += (int)(coin * 0.5f);
            }
            SpawnCoinEffect(coin);
            GameController.instance.exp += exp;
            UIManager.instance.RunEffectScoreModeCampain(score);
            StartCoroutine(DestroyGameObject());
        }
    }
}
