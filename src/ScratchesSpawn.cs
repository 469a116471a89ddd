using UnityEngine;
using Photon.Pun;

/// <summary>
/// Represents a mesh renderer that be swapped with scratches material.
/// </summary>
public class ScratchesSpawn : MonoBehaviourPunCallbacks
{
    // The renderer that is being changed
    public Renderer Renderer;

    // The new material
    public Material ScratchesMaterial;

    // Awake is called before the first frame update
    void Awake()
    {
        if (Renderer == null)
        {
            // Falls back to this object's own renderer when none was assigned in the inspector.
            Renderer = GetComponent<Renderer>();
        }
        if (ScratchesMaterial == null)
        {
            // Uses the shared scratches material from the BehaviourPuzzle in the scene. This
            // throws if that object is absent.
            ScratchesMaterial = FindObjectOfType<BehaviourPuzzle>().ScratchesMaterial;
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Swaps the materials
    /// </summary>
    public void SetScratches()
    {
        // AllBuffered also replays the swap to players who join later, so their doors show the
        // scratches too.
        photonView.RPC("SetScratchesRPC", RpcTarget.AllBuffered);
    }

    /// <summary>
    /// RPC method that swaps material of all clients
    /// </summary>
    [PunRPC]
    public void SetScratchesRPC()
    {
        // Renderer.materials hands back an array rather than the live slots, so the edited array
        // has to be assigned back for the change to show.
        var materials = Renderer.materials;
        // Only slot 0 is replaced, and any other material slots on the renderer are kept.
        materials[0] = ScratchesMaterial;
        Renderer.materials = materials;
    }
}
