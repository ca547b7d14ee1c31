using UnityEngine;

/// <summary>
/// Info popup of a store item: follows the item it was opened on (parent) while the page scrolls.
/// </summary>
public class InfoCharStoreUI : MonoBehaviour
{
    public Transform parent;

    private void LateUpdate()
    {
        if (parent != null)
        {
            transform.position = parent.position;
        }
    }
}
