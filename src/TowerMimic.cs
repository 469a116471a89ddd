/*
 * Chest-like mimic that attacks whoever opens it. While the mimic is looked at, it shows a help
 * prompt. The use key broadcasts AttackRPC so every client plays the attack animation, but only
 * the client that pressed the key sets TriggeredByMe. Attack then hits the local player on that
 * client alone and sets shut again.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;

public class TowerMimic : MonoBehaviourPun
{

    Animator Animator;

    Examinable Examinable;

    private TextMeshProUGUI HelpText;

    PlayerStatusHandler attackingPlayer;

    bool TriggeredByMe;

    // Start is called before the first frame update
    void Start()
    {
        Examinable = GetComponent<Examinable>();
        Animator = GetComponent<Animator>();
        Animator.SetBool("shut", true);

        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Examinable.IsLooking)
        {
            HelpText.text = "Press [" + GameInputManager.GetKeyName(GameInputManager.USE) + "] to open";

            if (GameInputManager.GetKeyDown(GameInputManager.USE))
            {
                photonView.RPC("AttackRPC", RpcTarget.All);
                TriggeredByMe = true;
            }

        } else
        {
            if (Examinable.WasLooking)
            {
                HelpText.text = "";
                // Clearing WasLooking means the prompt is erased once per look-away instead of
                // every frame.
                Examinable.WasLooking = false;
            }
        }
    }

    public void Attack()
    {
        if (TriggeredByMe)
        {
            PhotonPlayerManager.LocalPlayerInstance.GetComponent<PlayerStatusHandler>().HitByMimic();
            TriggeredByMe = false;
        }

       Animator.SetBool("shut", true);
    }

    [PunRPC]
    public void AttackRPC()
    {
        Animator.SetBool("attack1", true);
    }
}
