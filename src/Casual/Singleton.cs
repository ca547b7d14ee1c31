/*
 * Gives each MonoBehaviour subclass a shared instance that is found or created lazily on first
 * access.
 */
using UnityEngine;

namespace Casual
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;
        public static T GetInstance()
        {
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));
                // When the scene holds more than one instance, the first one found is cached and
                // returned as is.
                if (FindObjectsOfType(typeof(T)).Length > 1)
                    return _instance;

                if (_instance == null)
                {
                    GameObject obj = new GameObject();
                    _instance = obj.AddComponent<T>();
                    // For Dot the name becomes "(Singleton) Casual.Dot", and the object survives
                    // scene loads.
                    obj.name = "(Singleton) " + typeof(T).ToString();
                    DontDestroyOnLoad(obj);
                }
            }
            return _instance;
        }
    }
}
