/*
 * Instantiates the assigned arrow prefab as a child of the given transform.
 */
using UnityEngine;

public class BowScriptUI : MonoBehaviour {
    
    public GameObject arrow; 
    public void SpawnArrow(Transform  tf)
    {
        GameObject newArrow = Instantiate(arrow, tf);
    }

}
