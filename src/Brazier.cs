/*
 * Lets a player light a brazier by holding the use key while looking at it with a switched-on
 * torch, and counts lit braziers in a shared room property. Update drives the help prompt and the
 * hold timer from Examinable's looking flags. The lighting itself runs as an RPC on every client,
 * so each client swaps the fire visuals, while only the master client bumps the "bonusItems" room
 * property.
 */
using Photon.Pun;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.Localization;
using TMPro;

public class Brazier : MonoBehaviourPun
{
    public GameObject LitFire;
    public GameObject UnlitFire;

    private Examinable Examinable;
    private ItemHolder ItemHolder;
    private TextMeshProUGUI HelpText;
    private HoldToActivate HoldToActivate;
    /// <summary>
    /// Set only by LightBrazierRPC; once it is true the prompt clears and this client sends no
    /// further RPC.
    /// </summary>
    bool Lit = false;

    public LocalizedString LightBrazierString;
    public LocalizedString LitBrazierString;

    // Start is called before the first frame update
    void Start()
    {
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        Examinable = GetComponent<Examinable>();
        ItemHolder = FindObjectOfType<ItemHolder>();
        HoldToActivate = GetComponent<HoldToActivate>();

        LitFire.SetActive(false);
        UnlitFire.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (Examinable.IsLooking)
        {
            // A held torch that is switched off leaves the help text untouched. With no torch, an
            // unlit brazier shows LitBrazierString instead.
            if ( (ItemHolder.heldTorch != null) && !Lit)
            {

                if (ItemHolder.heldTorch.GetComponent<LightControls>().turnedOn)
                {
                    HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, LightBrazierString);
                    if (HoldToActivate.CheckKeyHolding(Examinable.WasLooking, GameInputManager.USE))
                    {
                        photonView.RPC("LightBrazierRPC", RpcTarget.All);
                    }
                }
            } 
            else
            {
                if (Lit)
                {
                    HelpText.text = "";
                }
                else
                {
                    HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, LitBrazierString);
                }
            }
        }
        else if (Examinable.WasLooking)
        {
            // Runs once when the gaze leaves: it clears the prompt, restarts the hold progress and
            // drops WasLooking so this branch doesn't repeat.
            HelpText.text = "";
            HoldToActivate.Reset();
            Examinable.WasLooking = false;
        }
    }

    [PunRPC]
    public void LightBrazierRPC()
    {
        Lit = true;
        UnlitFire.SetActive(false);
        LitFire.SetActive(true);
        
        // Only the master client writes the count, so one lighting adds one rather than one per
        // player. A stored 2 becomes 3, and a missing property starts from 0 and becomes 1.
        if (PhotonNetwork.IsMasterClient)
        {
            int bonusItems = 0;

            object roomBonusItems;
            if (PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue("bonusItems", out roomBonusItems))
            {
                {
                    bonusItems = (int)roomBonusItems;
                }
            }

            Hashtable roomProps = new Hashtable();
            roomProps.Add("bonusItems", bonusItems + 1);

            PhotonNetwork.CurrentRoom.SetCustomProperties(roomProps);
        }
    }
}
