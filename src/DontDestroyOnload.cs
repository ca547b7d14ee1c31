/*
 * Keeps this GameObject alive across scene loads by marking it in Awake.
 */
using UnityEngine;

public class DontDestroyOnload : MonoBehaviour
{
    void Awake()
    {

        DontDestroyOnLoad(gameObject);
    }
}
