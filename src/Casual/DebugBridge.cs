/*
 * Persistent host object: when its debug callback fires and the native project is "fruitSwipe", it
 * loads a debug panel prefab from Resources and adds it as a UI child of itself.
 */
using UnityEngine;

namespace Casual
{
    public class DebugBridge : MonoBehaviour
    {
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void OnDebugCallback()
        {
            Debug.Log("DebugBridge OnDebugCallback");
            if (NativeDataManager.GetInstance().getProject() == "fruitSwipe")
            {
                OpenChildUI("DebugBridge/DebugUI/FruitSwipeDebug");
            }
        }
        public GameObject OpenChildUI(string path)
        {
            GameObject debugUi = Instantiate(Resources.Load(path, typeof(GameObject))) as GameObject;
            // The false argument keeps the panel's local layout values instead of preserving its
            // world position when it is re-parented.
            debugUi.GetComponent<RectTransform>().SetParent(gameObject.transform, false);
            return debugUi;
        }
    }
}
