/*
 * Clicking relays a page request to ancestor components: a jump for contents entries, otherwise a
 * one-page turn.
 */
using UnityEngine;

public class PageTurn : MonoBehaviour
{
    public int direction; // 0 = contents, -1 = left, 1 = right

    void OnMouseDown()
    {
        if (direction == 0)
        {
            // The page number is read from the fourth and fifth characters of the object name, so
            // the name must be at least five characters long.
            SendMessageUpwards("TurnToPage", int.Parse(name.Substring(3, 2)));
        }
        else
        {
            SendMessageUpwards("TurnPage", direction);
        }
    }
}
