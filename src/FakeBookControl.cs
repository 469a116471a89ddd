/*
 * Turns the pages of the held fake book with the primary and secondary item keys and keeps the
 * book's position in step with the current page.
 */
using UnityEngine;

public class FakeBookControl : MonoBehaviour
{
    public bool controlWithKeys;
    public bool controlWithSwipe;
    public bool isVertical;


	FakeBookLocationSetter FakeBookLocationSetter;
    PuzzleHolder PuzzleHolder;
    GameMenuManager GameMenuManager;

    LookingAtItem LookingAtItem;

    void Start()
    {
        FakeBookLocationSetter = GetComponentInParent<FakeBookLocationSetter>();
        GameMenuManager = FindObjectOfType<GameMenuManager>();
        PuzzleHolder = FindObjectOfType<PuzzleHolder>();
        LookingAtItem = FindObjectOfType<LookingAtItem>();
    }

    // Update is called once per frame
    void Update()
    {
        // Ignores keys while a dialog or puzzle is open or an item is being moved, so those inputs
        // don't also turn pages.
        if (GameMenuManager.IsDialogShowing() || PuzzleHolder.IsPuzzleOpen() || LookingAtItem.IsMovingItem)
        {
            return;
        }
        

        if (GameInputManager.GetKeyDown(GameInputManager.ITEM_PRIMARY))
        {
            // SendMessageUpwards reaches TurnPage on this object and its parents. The position
            // update comes afterwards so it reads the new page number.
            SendMessageUpwards("TurnPage", -1);

			FakeBookLocationSetter.UpdatePosition();
        }

        else if (GameInputManager.GetKeyDown(GameInputManager.ITEM_SECONDARY))
        {
            SendMessageUpwards("TurnPage", 1);

			FakeBookLocationSetter.UpdatePosition();
        }
    }

    /// <summary>
    /// Each time the fake book is shown it starts closed. On the first enable Start hasn't cached
    /// the setter yet, hence the null check.
    /// </summary>
    void OnEnable()
    {
        Debug.Log("Book Enabled");
        SendMessageUpwards("CloseBook");
        if (FakeBookLocationSetter != null)
        {
            FakeBookLocationSetter.UpdatePosition();
        }
    }
}
