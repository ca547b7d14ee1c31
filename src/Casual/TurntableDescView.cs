using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Casual
{
    /// <summary>
    /// Rules popup for the turntable; closes through its animator when one is present.
    /// </summary>
    public class TurntableDescView : MonoBehaviour
    {
        private Animator animator;

        // Start is called before the first frame update
        void Start()
        {
            animator = GetComponent<Animator>();
            //监听关闭按钮
            transform.Find("Root/ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
            {
                Close();
            });
        }

        public void Close()
        {
            if (animator != null)
            {
                animator.Play("Close");
                // The coroutine waits 0.5 s so the Close animation can play before the object is
                // destroyed.
                StartCoroutine(DestroyPopup());
            }
            else
            {
                Destroy(gameObject);
            }
        }

        IEnumerator DestroyPopup()
        {
            yield return new WaitForSeconds(0.5f);
            Destroy(gameObject);
        }
    }
}
