/*
 * On the owning client only, drains the shared stamina bar while sprinting and refills it while
 * grounded, at half rate once exhausted.
 */
using Photon.Pun;
using UnityEngine;

public class PlayerStamina : MonoBehaviourPun
{
    StaminaBar StaminaBar;
    Move Move;

    void Start()
    {
        StaminaBar = FindObjectOfType<StaminaBar>(true);
        Move = GetComponent<Move>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!photonView.IsMine)
        {
            return;
        }

        float deltaTime = Time.deltaTime;

        // Sprinting returns early, so stamina never drains and refills in the same frame.
        if (Move.isSprinting)
        {
            StaminaBar.DrainStamina(deltaTime);
            return;
        }

        if(Move.isGrounded)
        {
            if (StaminaBar.IsExhausted())
                StaminaBar.AddStamina(deltaTime / 2);
            else
                StaminaBar.AddStamina(deltaTime);
        }
    }
}
