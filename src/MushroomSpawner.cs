/*
 * On the owning client, keeps three random mushrooms visible for the MUSHROOM bonus objective and
 * hides the rest of the inspector list.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class MushroomSpawner : MonoBehaviourPunCallbacks
{
	public List<HideableItem> Mushrooms;


	// Start is called before the first frame update
	void Start()
	{
		if (photonView.IsMine)
		{
			object bonusObjective;

			if (PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue("bonusObjective", out bonusObjective))
			{
				if ((BonusObjectiveEnum)bonusObjective == BonusObjectiveEnum.MUSHROOM)
				{
					SpawnMushrooms();
				}
			}
		
			// Runs even without a "bonusObjective" property, hiding every listed mushroom. With 8
			// mushrooms under MUSHROOM, 5 are hidden.
			HideRemainingMushrooms();
		}
	}

	/// <summary>
	/// Removes three random entries, which exempts them from hiding; the list needs at least three.
	/// </summary>
	private void SpawnMushrooms()
	{
		Mushrooms.RemoveAt( RandomNumberGenerator.randomInt(0, Mushrooms.Count) );
		Mushrooms.RemoveAt( RandomNumberGenerator.randomInt(0, Mushrooms.Count) );
		Mushrooms.RemoveAt( RandomNumberGenerator.randomInt(0, Mushrooms.Count) );
	}

	private void HideRemainingMushrooms()
	{
		Mushrooms.ForEach(mushroom => mushroom.Hide());
	}
}
