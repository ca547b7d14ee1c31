/*
 * A self-closing toast: SetText fills its text, and each frame Update reads the Animator's layer-0
 * state and destroys the toast once normalizedTime passes 0.9, logging the state along the way.
 * When Unity reports the pause ending (false), the toast is closed too.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Casual
{
    public class CommonToast : MonoBehaviour
    {
        [SerializeField] public Text content;

        private Animator animator;

        private bool isClose;

        void Awake()
        {

        }

        void Start()
        {
            // The Animator is fetched in Start, so Update needs one on the same GameObject.
            animator = GetComponent<Animator>();
            isClose = false;
        }

        // Update is called once per frame
        void Update()
        {
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            Debug.Log(info);
            Debug.Log(info.normalizedTime);
            if (info.normalizedTime > 0.9f && !isClose)
            {
                Close();
                Debug.Log("Toast Close");
                // isClose keeps Close and its log from running again on later frames before the
                // destroy takes effect.
                isClose = true;
            }
        }

        public void SetText(string text)
        {
            content.text = text;
        }

        public void Close()
        {
            Destroy(this.gameObject);
        }


        void OnApplicationPause(bool focus)
        {
            if (focus == true)
            { //前台转后台
                Debug.Log("进入后台");
            }
            else
            { 		//后台转前台
                Debug.Log("进入前台");
                Close();
            }
        }
    }
}
