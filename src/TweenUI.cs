/*
 * Reusable UI tween component whose public flags pick its behaviour. A scale object starts at zero
 * on enable, OnStart grows it while rising 0.5 units, then hands it to Recycle after timeWait.
 * Looping pulses run until an end call kills the transform tweens. A ping-pong object swings its
 * local x from Start, and OnStartTweenColor flashes an Image and leaves it white.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TweenUI : MonoBehaviour
{
    public bool isScale;
    public bool isScaleUpdate;
    public bool isMove;
    public bool isPingPongRotate;
    public bool isTweenAlpha;
    public bool isPingPongMove;
    public bool isLeft;


    [Header("EffectTxt")]
    public float timeTweenY;
    public float timeEndTween;

    private void OnEnable()
    {
        if (isScale)
        {
            transform.localScale = Vector3.zero;
        }else if (isPingPongMove)
        {
            transform.localPosition = Vector3.zero;
        }
    }

    public void OnStart(float timeWait)
    {
        if (isScale)
        {
            transform.DOScale(Vector3.one, timeTweenY).SetEase(Ease.Linear);
            transform.DOMoveY(transform.position.y + 0.5f, timeTweenY).SetEase(Ease.Linear);

            StartCoroutine(EndTween(timeWait));
        }
    }

    public void OnStartScaleUpdate()
    {
        transform.localScale = Vector3.one;
        // Endless yoyo between scale 1 and 1.5, half a second each way, until OnEndScaleUpdate.
        transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }
    
    public void OnStartScaleUpdateWatchAds()
    {
        transform.localScale = Vector3.one;
        transform.DOScale(new Vector3(1.1f, 1.1f, 1f),
            0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    public void OnEndScaleUpdate()
    {
        transform.DOKill();
        transform.localScale = Vector3.one;
    }
    public void OnEndScaleUpdateWatchAds()
    {
        transform.DOKill();
        transform.localScale = Vector3.one;
    }
    private void Start()
    {
        if (isPingPongMove)
        {
            if (isLeft)
            {
                // Swings between the current local x and -10, or 5 when not isLeft, every 2 s;
                // OnEnable resets position to zero first.
                transform.DOLocalMoveX(-10, 2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            }
            else
            {
                transform.DOLocalMoveX(5, 2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            }
        }
    }

    public void OnStartTweenColor()
    {
        transform.GetComponent<Image>().DOKill();
        // Twelve 0.1 s half-loops toward alpha 0.3, ending back at the start color before it is
        // set to white.
        transform.GetComponent<Image>().DOColor(new Color(1, 1, 1, 0.3f), 0.1f).SetLoops(12, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(OnCompleteTweenColor);
    }

    public void OnCompleteTweenColor()
    {
        transform.GetComponent<Image>().color = Color.white;
    }

    public IEnumerator EndTween(float timeWait)
    {
        yield return new WaitForSeconds(timeWait);

        this.gameObject.Recycle();
    }
}
