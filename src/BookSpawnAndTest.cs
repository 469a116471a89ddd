/*
 * At startup, spawns one networked room object from the Book prefab at the Inspector-set location,
 * passing the cover and page texts as instantiation data.
 */
using UnityEngine;
using Photon.Pun;

public class BookSpawnAndTest : MonoBehaviour
{
    [TextArea]
    public string cover;
    [TextArea]
    public string page0;
    [TextArea]
    public string page1;
    [TextArea]
    public string page2;
    [TextArea]
    public string page3;
    [TextArea]
    public string page4;
    [TextArea]
    public string page5;
    [TextArea]
    public string page6;
    [TextArea]
    public string page7;
    [TextArea]
    public string page8;

    public Vector3 location;
    void Start()
    {
        // Array position is the page index, so the cover is at 0, page0 is at 1, and so on up to
        // page8 at 9.
        string[] pages = { cover, page0, page1, page2, page3, page4, page5, page6, page7, page8 };
        
        PhotonNetwork.InstantiateRoomObject(
            "prefabs/items/books/Book",
            new Vector3(location.x, location.y, location.z),
            Quaternion.identity,
            0,
            pages);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
