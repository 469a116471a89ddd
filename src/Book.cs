using UnityEngine;

/// <summary>
/// A book of totalPages leaves that PageTurn and FakeBookControl turn by sending TurnPage,
/// TurnToPage and CloseBook upwards. page is the last leaf turned over: -1 is closed on the front
/// cover and totalPages - 1 is closed on the back cover, as FakeBookLocationSetter reads it.
/// </summary>
public class Book : MonoBehaviour
{
    public int page = -1;
    public int totalPages;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Turns one leaf forward (1) or back (-1); the book stops at its covers.
    /// </summary>
    public void TurnPage(int direction)
    {
        TurnToPage(page + direction);
    }

    /// <summary>
    /// Opens the book at a leaf, as the contents do.
    /// </summary>
    public void TurnToPage(int newPage)
    {
        page = Mathf.Clamp(newPage, -1, totalPages - 1);
    }

    public void CloseBook()
    {
        page = -1;
    }
}
