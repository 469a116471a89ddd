/*
 * Lets the local player light a held torch by looking at this object and pressing use. Each frame
 * it checks ItemHolder for a held torch. An unlit torch gets a light prompt, and the key turns it
 * on over the network and copies its intensity to the held display copy. A lit torch gets a
 * burning message, and help text is cleared once after looking away.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using TMPro;
using UnityEngine.Localization;

public class TorchLighter : MonoBehaviour
{
    private TextMeshProUGUI helpText;
    private ItemHolder itemHolder;
    private bool holdingATorch = false;
    private Examinable Examinable;
    private LightControls lc;
    private LocalizedString LightTorchString;
    private LocalizedString TorchBurningString;

    // Start is called before the first frame update
    void Start()
    {
        helpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        Examinable = GetComponent<Examinable>();
        itemHolder = FindObjectOfType<ItemHolder>();
        LightTorchString = new LocalizedString("Game", "light_torch");
        TorchBurningString = new LocalizedString("Game", "torch_burning");
    }

    // Update is called once per frame
    void Update()
    {
        if (itemHolder.heldTorch != null)
        {
            holdingATorch = true;
        } else
        {
            holdingATorch = false;
        }

        if (holdingATorch && Examinable.IsLooking && !itemHolder.heldTorch.GetComponent<LightControls>().turnedOn)
        {
            helpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, LightTorchString);

            if (GameInputManager.GetKeyDown(GameInputManager.USE) && Examinable.IsLooking && holdingATorch && !itemHolder.heldTorch.GetComponent<LightControls>().turnedOn)
            {
                itemHolder.heldTorch.GetComponent<LightControls>().TurnOn();
                // An RPC to all runs TurnOnRPC on this client immediately, so the intensity copied
                // here is already 1.
                itemHolder.heldTorch.GetComponent<LightControls>().SetupFakeTorch();
            }
        }
        // Checked after the key press, so the burning message replaces the prompt in the same
        // frame the torch is lit.
        if (holdingATorch && Examinable.IsLooking && itemHolder.heldTorch.GetComponent<LightControls>().turnedOn)
        {
            helpText.text = TorchBurningString.GetLocalizedString();
        } else if (!Examinable.IsLooking && Examinable.WasLooking)
        {
            helpText.text = "";
            Examinable.WasLooking = false;
        }
    }
}
