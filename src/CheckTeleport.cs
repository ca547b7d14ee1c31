/*
 * Holds a reference to a BossController and has no behaviour of its own.
 */
using UnityEngine;
using DG.Tweening;

public class CheckTeleport : MonoBehaviour
{
    public BossController boss;
}
