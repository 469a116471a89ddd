/*
 * Turns a character's head toward the main camera during the animator's IK pass.
 */
using UnityEngine;

public class LookAtPlayer : MonoBehaviour
{
	Camera playerCamera;
    Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        playerCamera = Camera.main;
        anim = GetComponent<Animator>();
    }

    private void OnAnimatorIK(int layerIndex)
    {
        // Full weight, body 0.05, head and eyes 1, clamp 0.5, so mostly the head and eyes move.
        anim.SetLookAtWeight(1, 0.05f, 1.0f, 1, 0.5f);
        anim.SetLookAtPosition(playerCamera.transform.position);
    }
}
