/*
 * Switches between two reticle objects by deactivating one and activating the other. Each setter
 * returns early when its target is already active, so it can be called every frame.
 */
using UnityEngine;

public class RecticleController : MonoBehaviour
{
    public GameObject RegularRecticle;
    public GameObject MoveItemRecticle;

    public void SetMoveItemRecticle()
    {
        if (!MoveItemRecticle.activeSelf)
        {
            RegularRecticle.SetActive(false);
            MoveItemRecticle.SetActive(true);
        }
    }

    public void SetRegularRecticle()
    {
        if (!RegularRecticle.activeSelf)
        {
            MoveItemRecticle.SetActive(false);
            RegularRecticle.SetActive(true);
        }
    }
}
