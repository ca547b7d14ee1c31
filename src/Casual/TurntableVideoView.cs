/*
 * A video offer popup: Start announces it with turntable_video_startup and wires Root/ButtonClose
 * to Close. OnVideoReward sends CMD_SEND_TURN with type VIDEO and destroys the popup at once,
 * while Close animates first when an Animator exists.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Casual
{
    public class TurntableVideoView : MonoBehaviour
    {
        private Animator animator;

        // Start is called before the first frame update
        void Start()
        {
            AppFacade.Instance.SendNotification("turntable_video_startup", this);
            animator = GetComponent<Animator>();


            //监听关闭按钮
            transform.Find("Root/ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
            {
                Close();
            });
        }

        public void OnVideoReward ()
        {
            AppFacade.Instance.SendNotification("CMD_SEND_TURN", null, "VIDEO");
            // This path skips the close animation.
            Destroy(gameObject);
        }

        public void Close()
        {
            if (animator != null)
            {
                animator.Play("Close");
                StartCoroutine(DestroyPopup());
            }
            else
            {
                Destroy(gameObject);
            }
        }

        void OnDestroy()
        {
            // Whichever way the popup goes, its mediator is removed from the facade here.
            AppFacade.Instance.RemoveMediator(TurntableVideoViewMediator.NAME);
        }

        IEnumerator DestroyPopup()
        {
            yield return new WaitForSeconds(0.5f);
            Destroy(gameObject);
        }
    }
}
