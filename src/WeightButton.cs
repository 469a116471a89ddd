/*
 * A button that takes weights from the local player's hand and counts as solved when the weights
 * on it sum exactly to TargetWeight. Update offers to place a held Weight. AddWeightRPC, run on
 * every client from the sender's view id, attaches the weight at the matching slot and adds it to
 * the total. RemoveWeightRPC only clears the weight's link and takes it off the list and the
 * total. SetTargetWeight lets the target be set on every client.
 */
using Photon.Pun;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class WeightButton : MonoBehaviourPun
{
    public List<Weight> WeightLocations;
    public float TargetWeight;

    private Examinable Examinable;
    private TextMeshProUGUI HelpText;
    private ItemHolder ItemHolder;
    private List<Weight> WeightsAdded = new List<Weight>();
    private PressWeightButton PressWeightButton;
    private float CurrentTotal;

    void Start()
    {
        Examinable = GetComponent<Examinable>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        ItemHolder = FindObjectOfType<ItemHolder>();
        PressWeightButton = GetComponent<PressWeightButton>();
    }

    void Update()
    {
        if (Examinable.IsLooking)
        {
            if (ItemHolder.heldItem != null)
            {
                Weight newWeight = ItemHolder.heldItem.GetComponent<Weight>();
                if (newWeight != null)
                {
                    HelpText.text = "Press [" + GameInputManager.GetKeyName(GameInputManager.USE) + "] to add weight.";
                    if (GameInputManager.GetKeyDown(GameInputManager.USE))
                    {
                        HelpText.text = "";
                        ItemHolder.RemoveFromInv(ItemHolder.heldItem);
                        photonView.RPC("AddWeightRPC", RpcTarget.All, newWeight.photonView.ViewID);
                    }
                    // Returning here skips the PressWeightButton hook and the look-away cleanup
                    // for this frame.
                    return;
                } 
            } else
            {
                HelpText.text = "The button must be triggered somehow";
            }
            // Reached with an empty hand or with a held item that is not a Weight; the latter
            // leaves the help text unchanged.
            if (PressWeightButton != null)
            {
                PressWeightButton.LookingAt();
            }
        }

        if (Examinable.WasLooking)
        {
            HelpText.text = "";
            Examinable.WasLooking = false;
        }
    }

    public bool HasCorrectWeight()
    {
        // A target of 0 or less never counts as solved; the float total must equal it exactly, for
        // example weights 2 and 3 against a target of 5.
        return TargetWeight > 0 && CurrentTotal == TargetWeight;
    }

    public bool HasWeights()
    {
        return WeightsAdded.Count > 0;
    }

    [PunRPC]
    public void AddWeightRPC(int viewId)
    {
        PhotonView view = PhotonNetwork.GetPhotonView(viewId);
        Item item = view.GetComponent<Item>();
        Weight weight = view.GetComponent<Weight>();
        WeightsAdded.Add(weight);
        // The slot is the entry in WeightLocations whose weight value equals the added weight's,
        // so each weight value needs its own slot.
        Weight weightPosition = WeightLocations.Find(weightLocation => weightLocation.weight == weight.weight);
        item.Attach(transform, weightPosition.transform.position, weightPosition.transform.rotation, weightPosition.transform.localScale);
        weight.AttachedTo = this;
        CurrentTotal += weight.weight;
    }

    [PunRPC]
    public void RemoveWeightRPC(int viewId)
    {
        PhotonView view = PhotonNetwork.GetPhotonView(viewId);
        Weight weight = view.GetComponent<Weight>();
        weight.AttachedTo = null;
        WeightsAdded.Remove(weight);
        CurrentTotal -= weight.weight;
    }

    [PunRPC]
    public void SetTargetWeight(float weight)
    {
        this.TargetWeight = weight;
    }
}
