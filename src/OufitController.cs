using UnityEngine;

/// <summary>
/// On an outfit prefab: the model the menus show for it, its name and its archive description.
/// </summary>
public class OufitController : MonoBehaviour
{
    public GameObject outfitUI;
    public string nameOutfit;
    public string infoOutfit;
}
