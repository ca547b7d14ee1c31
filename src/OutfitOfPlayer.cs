using UnityEngine;

/// <summary>
/// One outfit (or boss look): the prefab that carries its OufitController.
/// </summary>
[System.Serializable]
public class OutfitOfPlayer
{
    public GameObject outfit;
}
