/*
 * Listens for raycast hits of the laser effect it sits on. One second after a hit lands on any
 * part of a player, it calls HitByRockMonster on that player's status handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RockMonsterPlayerHit : MonoBehaviour
{
    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable keeps a re-enabled effect from adding
    /// the handler twice, and the search includes inactive children.
    /// </summary>
    private void OnEnable()
    {
        RFX4_RaycastCollision RaycastCollision = GetComponentInChildren<RFX4_RaycastCollision>(true);
        if(RaycastCollision != null)
        {
            RaycastCollision.CollisionEnter += PlayerHit;
        }
    }

    private void OnDisable()
    {
        RFX4_RaycastCollision RaycastCollision = GetComponentInChildren<RFX4_RaycastCollision>(true);
        if(RaycastCollision != null)
        {
            RaycastCollision.CollisionEnter -= PlayerHit;
        }
    }

    void Update()
    {

    }

    private void PlayerHit(object sender, RFX4_PhysicsMotion.RFX4_CollisionInfo e)
    {
        GameObject hit = e.HitGameObject;
        Debug.Log("HIT:" + hit.name);
        PlayerStatusHandler player = hit.GetComponentInParent<PlayerStatusHandler>();
        if (player != null)
        {
            StartCoroutine(WaitToKill(player));
        }
    }

    IEnumerator WaitToKill(PlayerStatusHandler player)
    {
        yield return new WaitForSeconds(1f);
        player.HitByRockMonster();
    }
}
