using System.Collections;
using ObjectPool;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of PlayerController and EnemyController: hp and its health bar, the shield and heal
/// items, arrow hits and bomb damage, coins for a kill, and the death coroutine the controllers
/// write.
/// </summary>
public class StickMan : MonoBehaviour
{
    public float hp;
    public float curHp;
    public BowScript bow;
    public StickManAnimation stickManAnimation;
    // The arm holding the bow; its first grandchild carries the arm's rigidbody.
    public GameObject armToBowParent;
    public Transform head;
    public GameObject helmet;

    [Header("Health bar")]
    // Pooled bar; its child "Fill" image shows curHp / hp.
    public GameObject healthBarPrefab;
    public Vector3 healthBarOffset;
    public Image healthBar;
    public Coroutine animHeathBar;

    [Header("Items")]
    public GameObject effectShield;
    public ParticleSystem effectHeal;
    public GameObject coinPrefab;
    Coroutine shieldTime;

    public bool isDie;
    public bool isFreeze;
    public bool isShield;
    public bool isClick;
    // Cleared while the bow has no arrow; BowScript.BeginBowDraw sets it again.
    public bool canFire = true;
    // A walking stick man goes to targetPos at speedMove units per second.
    public bool isMove;
    public Vector3 targetPos;
    public float speedMove;

    public void Start()
    {
        curHp = hp;
        healthBar = healthBarPrefab.Spawn(null, transform.position + healthBarOffset).transform.Find("Fill").GetComponent<Image>();
        healthBar.fillAmount = 1;
    }

    public void Update()
    {
        if (isMove && !isDie)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, speedMove * Time.deltaTime);
        }
        if (!isDie)
        {
            healthBar.transform.parent.position = transform.position + healthBarOffset;
        }
    }

    /// <summary>
    /// Puts an outfit on the head. It keeps its rigidbody frozen until ReleaseOutfit lets it fly.
    /// </summary>
    public void SetOutfit(GameObject outfit)
    {
        helmet = Instantiate(outfit, head);
        helmet.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
    }

    /// <summary>
    /// A head hit counts double. A shield takes the whole hit. The arrow's blood effect for the
    /// part is turned along the arrow's angle.
    /// </summary>
    public virtual void GetHit(float damage, string bodyPart, ParticleSystem effectBody, ParticleSystem effectHead, float angle)
    {
        if (isShield)
            return;
        ParticleSystem effect = effectBody;
        if (bodyPart.Equals("Head"))
        {
            damage *= 2;
            effect = effectHead;
        }
        effect.transform.rotation = Quaternion.Euler(0, 0, angle);
        effect.Play();
        TakeDamage(damage);
    }

    /// <summary>
    /// The controllers pay out a kill here.
    /// </summary>
    public virtual void CaculateBonus(string bodyPart)
    {
    }

    public virtual void GetBomb(float damage)
    {
        TakeDamage(damage);
    }

    void TakeDamage(float damage)
    {
        curHp -= damage;
        if (animHeathBar != null)
        {
            StopCoroutine(animHeathBar);
        }
        animHeathBar = StartCoroutine(AnimHealthBar());
        if (curHp <= 0)
        {
            isDie = true;
            bow.drawingBow = false;
            stickManAnimation.stateStickMan = StateStickMan.Die;
            stickManAnimation.OnDie();
        }
    }

    /// <summary>
    /// The bar runs to curHp / hp at one full bar per second.
    /// </summary>
    IEnumerator AnimHealthBar()
    {
        float target = Mathf.Clamp01(curHp / hp);
        while (healthBar.fillAmount != target)
        {
            healthBar.fillAmount = Mathf.MoveTowards(healthBar.fillAmount, target, Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Shields the stick man for time seconds. A player's own item (not free) is taken from the
    /// stock and counted for the missions; enemies and revives get it free.
    /// </summary>
    public void GetShieldItem(float time, bool isFree)
    {
        if (!isFree)
        {
            GameController.instance.shield--;
            PlayerPrefs.SetInt("Shield", GameController.instance.shield);
            PlayerPrefs.SetInt("UseNShield", PlayerPrefs.GetInt("UseNShield") + 1);
            UIManager.instance.SetShieldTxtModeCampain();
        }
        isShield = true;
        effectShield.SetActive(true);
        if (shieldTime != null)
        {
            StopCoroutine(shieldTime);
        }
        shieldTime = StartCoroutine(EndShield(time));
    }

    IEnumerator EndShield(float time)
    {
        yield return new WaitForSeconds(time);
        isShield = false;
        effectShield.SetActive(false);
    }

    /// <summary>
    /// Restores full hp; the player's own item is taken from the stock like the shield.
    /// </summary>
    public void GetHealItem(bool isFree)
    {
        if (!isFree)
        {
            GameController.instance.heal--;
            PlayerPrefs.SetInt("Heal", GameController.instance.heal);
            PlayerPrefs.SetInt("UseNHeal", PlayerPrefs.GetInt("UseNHeal") + 1);
            UIManager.instance.SetHealTxtModeCampain();
        }
        curHp = hp;
        effectHeal.Play();
        if (animHeathBar != null)
        {
            StopCoroutine(animHeathBar);
        }
        animHeathBar = StartCoroutine(AnimHealthBar());
    }

    /// <summary>
    /// One coin per gold; each flies up from the body and then to the gold counter (CoinEffect).
    /// </summary>
    public void SpawnCoinEffect(int coin)
    {
        for (int i = 0; i < coin; i++)
        {
            GameObject newCoin = coinPrefab.Spawn(null, transform.position);
            newCoin.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-2f, 2f), Random.Range(4f, 6f));
            newCoin.GetComponent<CoinEffect>().OnStartInGame(1);
        }
    }

    public virtual IEnumerator DestroyGameObject()
    {
        yield break;
    }
}
