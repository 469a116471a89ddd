/*
 * Builds one round of a networked weight puzzle. SpawnWeightPuzzle gives each of three buttons a
 * random target weight by RPC, then fills the cheese, jar and sack areas with room objects whose
 * counts follow those targets, and finally places notes and loose weights according to difficulty.
 * Every placement draws a random marker from an inspector list, removes it so it can't be reused,
 * instantiates a prefab at the marker's pose and hides the marker. The markers left over are
 * hidden afterwards. The number lists and marker lists are consumed and never refilled, so setup
 * relies on starting from the inspector-filled lists.
 */
using UnityEngine;
using Photon.Pun;
using System.Collections.Generic;

public class WeightPuzzleSpawner : MonoBehaviourPun
{
    public AutoOpenChest Chest;
    public WeightPuzzle EasyWeightPuzzle;
    
    /// <summary>
    /// Marker lists whose entries are placeholder positions. The spawn methods remove each entry
    /// they use, so after spawning a list holds only the unused markers, which are then hidden.
    /// </summary>
    public List<HideableItem> WholeCheeseSpawns;
    public List<HideableItem> HalfCheeseSpawns;
    public List<HideableItem> JarSpawns;
    public List<HideableItem> SackSpawns;
    /// <summary>
    /// Normal weights stay in place below difficulty 2. Otherwise they are hidden, and the six
    /// weight prefabs are spawned at random HardWeights markers.
    /// </summary>
    public List<HideableItem> NormalWeights;
    public List<HideableItem> HardWeights;
    public NoteTextHandler EasyNote;
    public List<NoteTextHandler> SingleNotes;

    private string WholeCheese = "prefabs/puzzles/Cheese";
    private string HalfCheese= "prefabs/puzzles/HalfCheese";

    private string FullJar= "prefabs/puzzles/FullJar";
    private string HalfJar= "prefabs/puzzles/HalfJar";
    
    private string FullSack= "prefabs/puzzles/FullSack";
    private string HalfSack="prefabs/puzzles/HalfSack";
    private string QuarterSack="prefabs/puzzles/QuarterSack";

    private string Weight1Prefab = "prefabs/items/weights/WeightType1";
    private string Weight2Prefab = "prefabs/items/weights/WeightType2";
    private string Weight3Prefab = "prefabs/items/weights/WeightType3";
    private string Weight4Prefab = "prefabs/items/weights/WeightType4";
    private string Weight5Prefab = "prefabs/items/weights/WeightType5";
    private string Weight6Prefab = "prefabs/items/weights/WeightType6";

    /// <summary>
    /// Each button draws one value from each list without replacement. The three targets therefore
    /// pair the small values with the big ones and range from 5 to 9.
    /// </summary>
    private List<float> BigNumbers = new List<float> { 4,5,6 };
    private List<float> SmallNumbers = new List<float> { 1,2,3 };

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SpawnWeightPuzzle(string clueName)
    {
        Chest.Contains.GetComponent<ButtonClue>().SetupClue(clueName);

        // Targets must be drawn before spawning, because the item counts come from them. Buttons
        // 0, 1 and 2 feed the cheese, jar and sack spawners.
        int cheeseWeightTarget = SetupButton(EasyWeightPuzzle.WeightButtons[0]);
        int jarWeightTarget = SetupButton(EasyWeightPuzzle.WeightButtons[1]);
        int sackWeightTarget = SetupButton(EasyWeightPuzzle.WeightButtons[2]);

        SpawnCheeseItems(cheeseWeightTarget);
        SpawnJarItems(jarWeightTarget);
        SpawnSackItems(sackWeightTarget);
        SetupNote();
        SetupWeights();
    }


    void SetupWeights() 
    {
        // The six draws below need at least six HardWeights markers.
        if (GameController.Difficulty < 2)
        {
            HardWeights.ForEach(weight => weight.Hide());
            return;
        }
        NormalWeights.ForEach(weight => weight.Hide());
        SpawnWeight(Weight1Prefab);
        SpawnWeight(Weight2Prefab);
        SpawnWeight(Weight3Prefab);
        SpawnWeight(Weight4Prefab);
        SpawnWeight(Weight5Prefab);
        SpawnWeight(Weight6Prefab);
        // Hides the hard markers left after the six draws.
        HardWeights.ForEach(weight => weight.Hide());
    
    }

    void SpawnWeight(string prefab)
    {
        int rndInt = RandomNumberGenerator.randomInt(0, HardWeights.Count);
        HideableItem spawn = HardWeights[rndInt];
        HardWeights.RemoveAt(rndInt);

        // InstantiateRoomObject creates a room-owned object on every client, and Photon expects it
        // to be called on the master client.
        PhotonNetwork.InstantiateRoomObject(prefab, spawn.transform.position, spawn.transform.rotation);
        spawn.Hide();
    }

    void SetupNote()
    {
        
        // On easy, one note gets the combined text. Otherwise three distinct random single notes
        // each get one clue and the easy note is hidden.
        if(GameController.Difficulty == Difficulty.EASY)
        {
            var text = "weights_all_in";
            // AllBuffered runs the RPC on every client and keeps it in the room buffer, so players
            // who join later see the same text.
            EasyNote.photonView.RPC("SetupTextRPC", RpcTarget.AllBuffered, text);
        }
        else
        {
            SpawnRandomNote("cheese_weight");
            SpawnRandomNote("jug_weight");
            SpawnRandomNote("sack_weight");
            EasyNote.GetComponent<HideableItem>().Hide();
        }
        // Chosen notes were removed from SingleNotes, so this hides only the unused ones. On easy
        // nothing was removed, so every single note is hidden.
        SingleNotes.ForEach(note => note.GetComponent<HideableItem>().Hide());
    }

    void SpawnRandomNote(string text)
    {
        int rndInt = RandomNumberGenerator.randomInt(0, SingleNotes.Count);
        NoteTextHandler spawn = SingleNotes[rndInt];
        SingleNotes.RemoveAt(rndInt);

        spawn.photonView.RPC("SetupTextRPC", RpcTarget.AllBuffered, text);
    }


    /// <summary>
    /// Example: drawing 2 and 5 sends 7 to the button and removes both values, so the next button
    /// picks from {1,3} and {4,6}.
    /// </summary>
    int SetupButton(WeightButton button) 
    {
        float rndSmallNumber = SmallNumbers[RandomNumberGenerator.randomInt(0, SmallNumbers.Count)];
        float rndBigNumber = BigNumbers[RandomNumberGenerator.randomInt(0, BigNumbers.Count)];
        float combinedNumber = rndSmallNumber + rndBigNumber;

        SmallNumbers.Remove(rndSmallNumber);
        BigNumbers.Remove(rndBigNumber);

        button.photonView.RPC("SetTargetWeight", RpcTarget.AllBuffered, combinedNumber);

        // The cast loses nothing, since every drawn value is a whole number.
        return (int)combinedNumber;
    }




    void SpawnCheeseItems(int targetWeight) 
    {
        if(GameController.Difficulty == Difficulty.EASY) 
        {
            // On easy the number of whole cheeses equals the target, e.g. a target of 7 spawns
            // seven.
            for (int j = 0; j < targetWeight; j++)
            {
                SpawnWholeCheeseItem();
            }
            
        }
        else 
        {
            // targetWeight / 2 is already integer division. A target of 7 gives 3 whole cheeses
            // and 1 half; a target of 8 gives 4 and 0.
            int wholeItems = Mathf.FloorToInt(targetWeight / 2);
            int halfItems = (targetWeight % 2 == 0)? 0 : 1;

            for (int i = 0; i < wholeItems; i++)
            {
                SpawnWholeCheeseItem();
            }
            
            for (int i = 0; i < halfItems; i++)
            {
                SpawnHalfCheeseItem();
            }
        }

        // On easy no half markers were used, so all of them are hidden here.
        hideUnusedItems(WholeCheeseSpawns);
        hideUnusedItems(HalfCheeseSpawns);
    }

    void SpawnWholeCheeseItem() 
    {
        // Each call removes one marker, so WholeCheeseSpawns must hold at least as many markers as
        // cheeses requested, which is up to 9 on easy.
        int rndInt = RandomNumberGenerator.randomInt(0, WholeCheeseSpawns.Count);
        HideableItem spawn = WholeCheeseSpawns[rndInt];
        WholeCheeseSpawns.RemoveAt(rndInt);

        PhotonNetwork.InstantiateRoomObject(WholeCheese, spawn.transform.position, spawn.transform.rotation);
        spawn.Hide();
    }

    void SpawnHalfCheeseItem() 
    {
        int rndInt = RandomNumberGenerator.randomInt(0, HalfCheeseSpawns.Count);
        HideableItem spawn = HalfCheeseSpawns[rndInt];
        HalfCheeseSpawns.RemoveAt(rndInt);
        PhotonNetwork.InstantiateRoomObject(HalfCheese, spawn.transform.position, spawn.transform.rotation);
        spawn.Hide();
    }



    /// <summary>
    /// Uses the same split as non-easy cheese, at every difficulty. A target of 9 gives 4 full jars
    /// and 1 half jar.
    /// </summary>
    void SpawnJarItems(int targetWeight) 
    {
       int wholeItems = Mathf.FloorToInt(targetWeight / 2);
       int halfItems = (targetWeight % 2 == 0)? 0 : 1;

        for (int i = 0; i < wholeItems; i++)
        {   
            SpawnJarItem(FullJar);
        }
        
        for (int i = 0; i < halfItems; i++)
        {
            SpawnJarItem(HalfJar);
        }

        hideUnusedItems(JarSpawns);
    }

    

    /// <summary>
    /// Splits the target into full sacks of 4, half sacks of 2 and quarter sacks of 1. A target of
    /// 7 gives 1 full sack, leftover 3, then 1 half and 1 quarter. A target of 9 gives 2 full,
    /// leftover 1, 0 half and 1 quarter.
    /// </summary>
    void SpawnSackItems(int targetWeight) 
    {

        int fullItems = Mathf.FloorToInt(targetWeight / 4);
        int halfItems;
        int quarterItems;

        for (int i = 0; i < fullItems; i++)
        {
            SpawnSackItem(FullSack);
        }
        int leftOverWeight = targetWeight - fullItems * 4;
        halfItems = Mathf.FloorToInt(leftOverWeight/2);
        if(leftOverWeight >= 2) 
        {
            for (int i = 0; i < halfItems ; i++)
            {
                SpawnSackItem(HalfSack);
            }
        }

        // Equals the leftover minus twice halfItems, so it is 0 or 1.
        quarterItems = targetWeight - fullItems * 4 - halfItems * 2;
        if(leftOverWeight > 0) 
        {
            for (int i = 0; i < quarterItems; i++)
            {
                SpawnSackItem(QuarterSack);
            }
        }
        hideUnusedItems(SackSpawns);
    }

    void SpawnJarItem(string prefab) 
    {
        int rndInt = RandomNumberGenerator.randomInt(0, JarSpawns.Count);
        HideableItem spawn = JarSpawns[rndInt];
        JarSpawns.RemoveAt(rndInt);

        PhotonNetwork.InstantiateRoomObject(prefab, spawn.transform.position, spawn.transform.rotation);
        spawn.Hide();
    }

   void SpawnSackItem(string prefab) 
    {
        int rndInt = RandomNumberGenerator.randomInt(0, SackSpawns.Count);
        HideableItem spawn = SackSpawns[rndInt];
        SackSpawns.RemoveAt(rndInt);

        PhotonNetwork.InstantiateRoomObject(prefab, spawn.transform.position, spawn.transform.rotation);
        spawn.Hide();
    }



     /// <summary>
     /// Hides every marker still in the list. It is called after spawning, when only unused markers
     /// remain.
     /// </summary>
     void hideUnusedItems(List<HideableItem> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].Hide();
        }
    }
}
