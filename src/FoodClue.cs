using UnityEngine;
using Photon.Pun;
using TMPro;
using UnityEngine.Localization;
using System.Collections.Generic;

/// <summary>
/// Clue that is instantiated when a player uses an Animal ID Potion on a food. Allows for jump scares to be fakes.
/// </summary>
public class FoodClue : MonoBehaviourPunCallbacks, IPunInstantiateMagicCallback
{
    /// <summary>
    /// The renderer for the food
    /// </summary>
    public Renderer FoodRenderer;

    /// <summary>
    /// The animal that the food contains
    /// </summary>
    public AnimalEnum AnimalInFood;

    /// <summary>
    /// Help text
    /// </summary>
    private TextMeshProUGUI HelpText;

    /// <summary>
    /// The player's item holder
    /// </summary>
    private ItemHolder ItemHolder;

    /// <summary>
    /// If the puzzle piece has finished
    /// </summary>
    private bool Done;

    /// <summary>
    /// The examinable component
    /// </summary>
    private Examinable Examinable;

    /// <summary>
    /// If the player was looking at the food for the last frame
    /// </summary>
    private bool WasLooking;

    /// <summary>
    /// The colour of the animal
    /// </summary>
    private string colour;

    /// <summary>
    /// Completing the clue adds to this score on every client that runs CompleteRPC.
    /// </summary>
    private GameScoreManager GameScoreManager;

    /// <summary>
    /// These are built in Start, so Update and CompleteRPC can run only after Start has finished.
    /// </summary>
    private LocalizedString useString,
        unusedString,
        usedString,
        noneString,
        RedString,
        GreenString,
        YellowString,
        BlackString;
                
    void Start()
    {
        // The search includes inactive objects, so it still finds a help text that starts
        // disabled; with none in the scene yet, Update looks for it by name.
        HelpText = FindObjectOfType<HelpText>(true)?.GetComponent<TextMeshProUGUI>();
        ItemHolder = FindObjectOfType<ItemHolder>();
        Examinable = GetComponent<Examinable>();
        GameScoreManager = FindObjectOfType<GameScoreManager>();
        useString = new LocalizedString();
        useString.SetReference("Game", "food_clue_use");

        unusedString = new LocalizedString();
        unusedString.SetReference("Game", "food_clue_unused");

        usedString = new LocalizedString();
        usedString.SetReference("Game", "food_clue_used");

        noneString = new LocalizedString();
        noneString.SetReference("Game", "food_clue_none");

        RedString = new LocalizedString();
        RedString.SetReference("Game", "red");

        GreenString = new LocalizedString();
        GreenString.SetReference("Game", "green");


        YellowString = new LocalizedString();
        YellowString.SetReference("Game", "yellow");

        BlackString = new LocalizedString();
        BlackString.SetReference("Game", "black");


    }

    // Update is called once per frame
    void Update()
    {
        // When no help text exists yet, this searches by name every frame until one turns up.
        if (HelpText == null) 
        { 
            GameObject helpTextObject = GameObject.Find("HelpText");
            if (helpTextObject == null)
            {
                return;
            }
            HelpText = helpTextObject.GetComponent<TextMeshProUGUI>();
        }

        // If we blur, turn us off so we don't still clear text later
        if (!Examinable.IsLooking && !WasLooking)
        {
            // While not looking, and having not looked on the last frame, the clue leaves the text
            // alone so another object's help text is not cleared.
            return;
        }

        if (!Examinable.IsLooking && WasLooking)
        {
            // Clears the text once on the frame when the gaze leaves.
            HelpText.text = "";
            WasLooking = false;
            return;
        }

        if (Examinable.IsLooking)
        {
            WasLooking = true;
            if (!Done)
            {
                // If we have a an ID potion in our hand, we can use that
                if (ItemHolder.heldItem != null)
                {
                    var animalIDPotionAction = ItemHolder.heldItem.GetComponent<AnimalIDPotionAction>();
                    // Only an unused potion offers the prompt. A used one falls through to the
                    // "unused" text.
                    if (animalIDPotionAction != null && !animalIDPotionAction.Used)
                    {
                        if (GameInputManager.GetKeyDown(GameInputManager.USE))
                        {
                            // Use comes before Complete, and Complete is always sent, even when an
                            // override skips consuming the potion.
                            Use(animalIDPotionAction);
                            Complete();
                        }
                        else
                        {
                            HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, useString);
                            // Returning here keeps the "unused" text on the line below from
                            // overwriting the prompt.
                            return;
                        }
                    }
                }

                HelpText.text = unusedString.GetLocalizedString();
            }
            else
            {
                // colour stays null when the food holds NONE or another animal with no colour
                // branch, and then the "none" text is shown.
                if (colour != null)
                {
                    Dictionary<string, string> colourtxt = new Dictionary<string, string>() { { "colour", colour } };

                    HelpText.text = usedString.GetLocalizedString(colourtxt);
                }
                else
                {
                    HelpText.text = noneString.GetLocalizedString();
                }
            }
        }
    }

    /// <summary>
    /// Uses the potion.
    /// Used so that FoodClues that are a jumpscare can't be used by potions
    /// Override in a child class to change that.
    /// </summary>
    /// <param name="action">The AnimalIDAction used</param>
    public virtual void Use(AnimalIDPotionAction action)
    {
        action.Use();
    }

    /// <summary>
    /// Removes the clue as it is no longer needed to be displayed
    /// </summary>
    public void Complete()
    {
        // This is sent unbuffered, so players who join later do not receive the completion.
        photonView.RPC("CompleteRPC", RpcTarget.All);
    }

    /// <summary>
    /// The Complete method to be called by all players
    /// </summary>
    [PunRPC]
    public void CompleteRPC()
    {
        // The guard makes repeat calls harmless, so the score is added only once per client.
        if (Done)
        {
            return;
        }
        Done = true;

        // Each animal is paired with a colour: chicken is green, cow is black, pig is red and
        // sheep is yellow.
        if (AnimalInFood == AnimalEnum.CHICKEN)
        {
            colour = GreenString.GetLocalizedString();
            // Renderer.material creates a separate copy for this renderer, so other foods that
            // share the material keep their colour.
            FoodRenderer.material.SetColor("_Color", Color.green);
        }
        else if (AnimalInFood == AnimalEnum.COW)
        {
            colour = BlackString.GetLocalizedString();
            FoodRenderer.material.SetColor("_Color", Color.black);
        }
        else if (AnimalInFood == AnimalEnum.PIG)
        {
            colour = RedString.GetLocalizedString();
            FoodRenderer.material.SetColor("_Color", Color.red);
        }
        else if (AnimalInFood == AnimalEnum.SHEEP)
        {
            colour = YellowString.GetLocalizedString();
            FoodRenderer.material.SetColor("_Color", Color.yellow);
        }
        GameScoreManager.AddPuzzleScore();
    }

    /// <summary>
    /// Changes the animal stored in the food.
    /// </summary>
    /// <param name="animal">The new animal the food contains</param>
    public void SetContains(AnimalEnum animal)
    {
        // This is buffered so that late joiners also get the right animal.
        photonView.RPC("SetContainsRPC", RpcTarget.AllBuffered, animal);
    }

    /// <summary>
    /// The SetContains method to be called by all players
    /// </summary>
    /// <param name="animal">The new animal the food contains</param>
    [PunRPC]
    public void SetContainsRPC(AnimalEnum animal)
    {
        AnimalInFood = animal;
    }

    /// <summary>
    /// Used when a remote client instantiates this and gets the instantiationData that was passed.
    /// </summary>
    /// <param name="info">The PhotonMessageInfo to get the InstantiationData</param>
    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // InstantiationData[0] must hold a boxed byte. Any other boxed type throws on the cast.
        byte animalInFood = (byte)info.photonView.InstantiationData[0];
        AnimalInFood = (AnimalEnum)animalInFood;
    }
}
