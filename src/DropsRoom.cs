/*
 * Prepares a room whose book texts, cipher symbols and chest contents depend on a list of pictures
 * and on the current monster. Setup draws one random clue per picture from BookClues. It sends the
 * chosen strings to every client through a buffered RPC, so players who join later get the same
 * books. It then hides the leave-behind items that do not match the monster and sets the chest
 * description. SetupRPC fills symbols from ChestPuzzleSpawner's dictionary keys and books from the
 * texts, both by index.
 */
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using UnityEngine;

public class DropsRoom : MonoBehaviourPun
{
    /// <summary>
    /// Pairs one picture with the clue strings that may be shown for it.
    /// </summary>
    [System.Serializable]
    public class BookClue
    {
        public PictureEnum picture;
        public List<string> Clues;
    }

    public DescriptionOnlyChest Chest;

    public HideableItem Dirt;
    public HideableItem Bone;
    public HideableItem Horn;

    public List<CipherSymbol> Symbols;
    public List<LookToRead> Books;

    public List<BookClue> BookClues;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Setup(List<PictureEnum> pictures)
    {
        List<string> bookTexts = new List<string>();

        pictures.ForEach(picture =>
        {
            // Find returns null when no entry matches, so every picture passed in needs a
            // BookClues entry.
            BookClue bookClue = BookClues.Find(clues => clues.picture == picture);

            // One clue is added per picture in list order, so bookTexts[i] belongs to pictures[i].
            bookTexts.Add(bookClue.Clues[RandomNumberGenerator.randomInt(0, bookClue.Clues.Count)]);
        });

        // The array is wrapped in an object[] so Photon passes it as the single string[] argument
        // instead of spreading it into separate parameters.
        photonView.RPC("SetupRPC", RpcTarget.AllBuffered, new object[] { bookTexts.ToArray() });
        // SetupChest runs only on the caller; it is not sent as an RPC.
        SetupChest();
    }

    public void SetupChest()
    {
        string lootDescription = "";
        // Each case hides the leave-behind items that do not match, so only the matching one stays
        // visible. NONE hides all three, and a value outside these cases leaves the description
        // empty and hides nothing.
        switch (MonsterSpawner.currentMonster.GetLeavesBehind())
        {
            case LeaveBehindEnum.BONE:
                lootDescription = "chest_bones";
                Dirt.Hide();
                Horn.Hide();
                break;
            case LeaveBehindEnum.DIRT:
                lootDescription = "chest_dirt";
                Bone.Hide();
                Horn.Hide();
                break;
            case LeaveBehindEnum.HORN:
                lootDescription = "chest_horn";
                Bone.Hide();
                Dirt.Hide();
                break;
            case LeaveBehindEnum.NONE:
                lootDescription = "chest_empty";
                Bone.Hide();
                Dirt.Hide();
                Horn.Hide();
                break;
        }

        Chest.SetDescription(lootDescription);
        Chest.SetCipher();
    }

    [PunRPC]
    public void SetupRPC(string[] bookTexts)
    {
        for (var i = 0; i < Symbols.Count; i++)
        {
            // ElementAt(i) walks the keys in enumeration order, so symbol i gets the i-th key; the
            // dictionary needs at least Symbols.Count keys.
            Symbols[i].SetupClue(ChestPuzzleSpawner.SymbolsDictionary.Keys.ElementAt(i));
        }

        for (var i = 0; i < bookTexts.Length; i++)
        {
            Books[i].SetText(bookTexts[i]);
        }
    }
}
