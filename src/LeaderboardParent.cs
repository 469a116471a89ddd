using TMPro;
using UnityEngine;

public class LeaderboardParent : MonoBehaviour
{
    private LeaderboardTable[] Tables;
    // Start is called before the first frame update
    void Start()
    {
        // Tables are gathered once here; tables added later are not refreshed, and Refresh before
        // Start finds no array.
        Tables = GetComponentsInChildren<LeaderboardTable>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Refresh() {
    
        foreach(LeaderboardTable table in Tables)
        {
            table.Refresh();
        }
        
    }
}
