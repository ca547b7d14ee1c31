/*
 * Keeps this object 0.48 units along the target's rotated up direction plus 1.5 world units above
 * the target, with no rotation. At 90° it sits 0.48 units to the left.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CrownController : MonoBehaviour
{
    public Transform target;
    private void LateUpdate() {
        float angle = target.eulerAngles.z;

        float x = -0.48f * Mathf.Sin(angle * Mathf.Deg2Rad) + target.position.x; 
        float y = 0.48f * Mathf.Cos(angle * Mathf.Deg2Rad) + target.position.y + 1.5f;
        Vector3 newPos = new Vector3(x, y , 0);
        transform.position = newPos;
        transform.rotation = Quaternion.identity;
    }

    
}
