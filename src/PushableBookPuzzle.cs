/*
 * Tracks on each client the order in which PushableBooks are pushed, and opens the chest when the
 * right set is pushed without a mistake.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PushableBookPuzzle : MonoBehaviour
{
    public AutoOpenChest Chest;

    private List<PushableBook> Books;    
    private bool Complete;
    private int NumberPushed;
    private bool AlreadyWrong;

    private void Start()
    {        
        Books = new List<PushableBook>(FindObjectsOfType<PushableBook>());
    }

    private void Update()
    {
    }

    public void BookUpdated(int order)
    {
        // Example: orders 1, 2 and then a decoy of 100 set AlreadyWrong at count 3; once five
        // updates are counted, the next ordered press resets every book instead of being counted.
        if (AlreadyWrong && NumberPushed == 5 && order != -1)
        {
            NumberPushed = 0;
            AlreadyWrong = false;
            Books.ForEach(book => book.Reset());
            return;
        }

        NumberPushed++;
        if (order != -1 && order != NumberPushed)
        {
            AlreadyWrong = true;
            return;
        }

        if (Books.All(book => book.IsCorrect ? book.IsPushed : !book.IsPushed) && !Complete && !AlreadyWrong)
        {
            Complete = true;            
            Chest.OpenRPC();
        }
    }

}
