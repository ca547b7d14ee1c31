using UnityEngine;

/// <summary>
/// A place in the level where an enemy stands. Enemies of a walking slot (isMove) walk in from
/// where the enemy before them stood.
/// </summary>
public class PostionEnemy : MonoBehaviour
{
    public bool isMove;
}
