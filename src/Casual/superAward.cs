/*
 * A SuperAward entry button that hides its GameObject on Start while NativeDataManager reports
 * review mode, and otherwise opens the super award popup through CasualOpenPop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Casual
{
    public class SuperAward : MonoBehaviour
    {
        public void Start()
        {      
                if (NativeDataManager.GetInstance().getIsInReview())
                {
                    this.gameObject.SetActive(false);
                } 
        }

        public void openSuperAward()
        {
            CasualOpenPop.OpenSuperAward();
        }
    }
}
