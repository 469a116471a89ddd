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
        // Only the owning player's stamina is simulated.
        if(!photonView.IsMine)
        {
            return;
        }

        float DeltaSpeed = Time.deltaTime;

        // Sprinting drains stamina and skips recovery that frame.
        if (Move.isSprinting)
        {
            StaminaBar.DrainStamina(DeltaSpeed);
            return;
        }

        // Recovers only when grounded, at half rate while exhausted.
        if(Move.isGrounded)
        {
            if (StaminaBar.IsExhausted())
                StaminaBar.AddStamina(DeltaSpeed / 2);
            else
                StaminaBar.AddStamina(DeltaSpeed);
        }
    }
}
