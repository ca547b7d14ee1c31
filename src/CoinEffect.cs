/*
 * Animates a gold coin from the play field to the UI gold counter. OnStartInGame lets it move
 * under physics for 2 seconds, then freezes it. After another 0.25 s it shrinks the coin and
 * starts homing in Update. On arrival the coin credits coinAdded through UIManager, plays the
 * panel effect and recycles itself.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CoinEffect : MonoBehaviour
{
    public float minSpeed;
    public float maxSpeed;
    private float speed;
    public Transform targetCoinIngame;
    [HideInInspector]public SpriteRenderer spriteRenderer;
    public int coinAdded;
    Rigidbody2D rigid;
    [SerializeField]private bool isRun = false;
    bool isDecreaseSpeed = false;

    private void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        rigid = GetComponent<Rigidbody2D>();
    }
 
    /// <summary>
    /// Resets the flags and re-enables physics so a recycled coin starts over; speed is rolled
    /// again on every launch.
    /// </summary>
    public void OnStartInGame(int coinAdded)
    {
        isRun = false;
        isDecreaseSpeed = false;
        rigid.simulated = true;
        this.coinAdded = coinAdded;
        speed = Random.Range(minSpeed, maxSpeed);
        StartCoroutine(EndTween());
    }

    public IEnumerator EndTween()
    {
        yield return new WaitForSeconds(2f);
        rigid.simulated = false;
        yield return new WaitForSeconds(0.25f);

        transform.DOScale(new Vector3(0.2f,0.2f, 1f), 1.5f).SetEase(Ease.Linear) ;
        isRun = true;
        
    }

    void Start()
    {
        targetCoinIngame = UIManager.instance.goldMainPanel;
    }
    void Update()
    {
            if(isRun)
            {
                float dis = Vector2.Distance(transform.position, targetCoinIngame.position);
                if(dis <= 0.1f)
                {
                    UIManager.instance.RunEffectGold(coinAdded, false);
                    // Scale is restored before recycling because the shrink tween left it at 0.2.
                    transform.localScale = Vector3.one;
                    UIManager.instance.goldEffectMainPanel.gameObject.SetActive(true);
                    UIManager.instance.goldEffectMainPanel.Play();
                    transform.DOKill();
                    gameObject.Recycle();
                }
                else
                {
                    // A factor of deltaTime*speed/dis moves the coin about speed units per second
                    // at any distance. Example: speed 5 at 50 fps steps 0.1 units per frame.
                    transform.position = Vector2.Lerp(transform.position, targetCoinIngame.position, Time.deltaTime * speed / dis);
                }
            }
    }
}
