using System;
using UnityEngine;

/// <summary>
/// An arrow in flight. It turns along its velocity until it hits something, then sticks there.
/// Hitting a living stick man's body part (a collider named after BodyPart_StickMan) calls
/// GetHit; a bomb arrow instead calls GetBomb on every living stick man within radiusBomb.
/// The shooter's own colliders are passed through. Passing a boss's CheckTeleport zone makes
/// the boss teleport.
/// </summary>
public class ArrowScript : MonoBehaviour
{
    public StickMan owner;
    public float damage;
    public bool isBomb;
    public float radiusBomb;
    public ParticleSystem effectBody;
    public ParticleSystem effectHead;
    public ParticleSystem effectBomb;
    // Seconds the arrow stays after it hit.
    public float timeDestroy;
    Rigidbody2D rigid;
    bool isHit;

    void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
    }

    public void OnFire(StickMan owner, float damage, Vector2 velocity)
    {
        this.owner = owner;
        this.damage = damage;
        rigid.velocity = velocity;
        Turn();
    }

    void Update()
    {
        if (!isHit)
        {
            Turn();
        }
    }

    void Turn()
    {
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(rigid.velocity.y, rigid.velocity.x) * Mathf.Rad2Deg);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        StickMan stickMan = collision.gameObject.GetComponentInParent<StickMan>();
        if (isHit || (stickMan != null && stickMan == owner))
            return;
        isHit = true;
        rigid.velocity = Vector2.zero;
        rigid.simulated = false;
        transform.SetParent(collision.transform);
        if (isBomb)
        {
            effectBomb.Play();
            foreach (StickMan target in FindObjectsOfType<StickMan>())
            {
                if (target != owner && !target.isDie && Vector2.Distance(target.transform.position, transform.position) <= radiusBomb)
                {
                    target.GetBomb(damage);
                }
            }
        }
        else if (stickMan != null && !stickMan.isDie && Enum.IsDefined(typeof(BodyPart_StickMan), collision.gameObject.name))
        {
            stickMan.GetHit(damage, collision.gameObject.name, effectBody, effectHead, transform.eulerAngles.z);
        }
        Destroy(gameObject, timeDestroy);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        CheckTeleport checkTeleport = other.GetComponent<CheckTeleport>();
        if (!isHit && checkTeleport != null && checkTeleport.boss != owner)
        {
            checkTeleport.boss.Teleport();
        }
    }
}
