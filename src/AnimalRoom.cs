using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

/// <summary>
/// Hides its animals when the instantiation flag says they are missing.
/// </summary>
public class AnimalRoom : MonoBehaviour, IPunInstantiateMagicCallback
{
    public List<HideableItem> Animals;

    private bool AnimalsMissing;

    // Start is called before the first frame update
    void Start()
    {
        // Relies on OnPhotonInstantiate having run before Start, which sets the flag.
        if (AnimalsMissing)
        {
            Animals.ForEach(animal => { animal.Hide(); });
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        AnimalsMissing = (bool)info.photonView.InstantiationData[0];
    }
}
