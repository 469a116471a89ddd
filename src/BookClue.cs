using System.Collections.Generic;

/// <summary>
/// The text of a book clue: ten page sides, front and rear of five pages, each a key in the
/// "Game" table (or plain text). An empty string is a blank side. The spawners pass the ten sides,
/// then optionally localizationData, as the instantiation data that BookTextHandler reads.
/// </summary>
public class BookClue : ClueType
{
    public string Page0Front = "";
    public string Page0Rear = "";
    public string Page1Front = "";
    public string Page1Rear = "";
    public string Page2Front = "";
    public string Page2Rear = "";
    public string Page3Front = "";
    public string Page3Rear = "";
    public string Page4Front = "";
    public string Page4Rear = "";

    /// <summary>
    /// The decoy animal of an eats book, which also gets the fake food clue.
    /// </summary>
    public AnimalEnum FakeAnimal;

    /// <summary>
    /// One parameter dictionary per page side, in the same order as the sides (ten entries), or
    /// null when no side has parameters.
    /// </summary>
    public Dictionary<string, string>[] localizationData;

    /// <summary>
    /// A book is an item, so a chest can hold it.
    /// </summary>
    /// <returns>Always true</returns>
    public override bool CanBeInChest()
    {
        return true;
    }
}
