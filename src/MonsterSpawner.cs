/*
 * Picks the round's monster and publishes it. The tutorial forces the first list entry; otherwise
 * a random index is drawn. The name key is then written to the room's "monster" custom property.
 */
using Photon.Pun;
using System.Collections;
using UnityEngine;

public class MonsterSpawner : MonoBehaviourPunCallbacks
{

    public static IMonster currentMonster;
    

    public void SpawnMonster()
    {
        TutorialController TutorialController = FindObjectOfType<TutorialController>();

        if (TutorialController != null && TutorialController.TutorialEnabled)
        {
            Debug.Log("Tutorial enabled - Spawning Orc");
            currentMonster = MonsterList.Monsters[0];
        } else
        {
            // randomInt wraps the int version of Random.Range, so the upper bound is exclusive and
            // every index can be drawn.
            currentMonster = MonsterList.Monsters[RandomNumberGenerator.randomInt(0, MonsterList.Monsters.Length)];

        }

        Debug.Log("The monster is: " + currentMonster);

        ExitGames.Client.Photon.Hashtable CustomValue = new ExitGames.Client.Photon.Hashtable();
        CustomValue.Add("monster", currentMonster.GetName());

        PhotonNetwork.CurrentRoom.SetCustomProperties(CustomValue);
    }
}
