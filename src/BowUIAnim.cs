/*
 * Alternates an Animator between a moving state and a firing state on timers. Update counts
 * curTime up, and once it passes timeMove or timeFire it switches phase, which resets curTime and
 * sets the IsFire bool. If neither flag is set, nothing advances until OnStartMove or OnStartFire
 * is called.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BowUIAnim : MonoBehaviour
{
    public bool isMove;
    public float timeMove;

    public bool isFire;
    public float timeFire;

    public float curTime;
    public Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if(isMove)
        {
            curTime += Time.deltaTime;
            if(curTime > timeMove)
            {
                isMove = false;
                OnStartFire();
            }
        }
        else if(isFire)
        {
            curTime += Time.deltaTime;
            if(curTime > timeFire)
            {
                isFire = false;
                OnStartMove();
            }
        }
    }

    public void OnStartMove()
    {
        curTime = 0;
        isMove = true;
        isFire = false;
        anim.SetBool("IsFire", false);
    }

    public void OnStartFire()
    {
        curTime = 0;
        isFire = true;
        isMove = false;
        anim.SetBool("IsFire", true);

    }
}
