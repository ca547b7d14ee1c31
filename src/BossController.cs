using System.Collections;
using UnityEngine;

/// <summary>
/// The level's last enemy. An arrow passing its CheckTeleport zone may make it teleport to the
/// next enemy slot; its death wins the level.
/// </summary>
public class BossController : EnemyController
{
    // Chance in percent that an arrow passing the zone makes the boss teleport.
    public int rateTeleport;
    public ParticleSystem effectTeleport;

    public void Teleport()
    {
        if (isDie || Random.Range(0, 100) >= rateTeleport)
            return;
        effectTeleport.Play();
        idPostion = (idPostion + 1) % postionEnemys.Length;
        targetPos = postionEnemys[idPostion].transform.position;
        transform.position = targetPos;
    }

    public override IEnumerator DestroyGameObject()
    {
        effectShield.SetActive(false);
        yield return new WaitForSeconds(1f);
        Manager.instance.OnEndWinGameCampain();
        StartCoroutine(DestroyEnemy());
    }
}
