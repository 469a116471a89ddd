/*
 * On the owning client, leaves four randomly chosen braziers visible when the room's bonus
 * objective is lighting braziers, and hides every brazier for any other objective.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class BrazierSpawner : MonoBehaviourPun
{
	private List<Brazier> Braziers;
	
    // Start is called before the first frame update
    void Start()
    {
		// Removing four entries from this list needs at least four braziers in the scene.
		Braziers = new List<Brazier>(FindObjectsOfType<Brazier>());

		if (photonView.IsMine)
		{
			object bonusObjective;

			if (PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue("bonusObjective", out bonusObjective))
			{
				if ((BonusObjectiveEnum)bonusObjective == BonusObjectiveEnum.LIGHT_BRAZIERS)
				{
					// Select 4 that stay visible
					Braziers.RemoveAt( RandomNumberGenerator.randomInt(0, Braziers.Count) );
					Braziers.RemoveAt( RandomNumberGenerator.randomInt(0, Braziers.Count) );
					Braziers.RemoveAt( RandomNumberGenerator.randomInt(0, Braziers.Count) );
					Braziers.RemoveAt( RandomNumberGenerator.randomInt(0, Braziers.Count) );
				}

				// Runs for every objective value but is skipped when the room has no
				// "bonusObjective" property. With 10 braziers and LIGHT_BRAZIERS, 6 are hidden.
				Braziers.ForEach(brazier => brazier.GetComponent<HideableItem>().Hide());
			}
		}
    }
}
