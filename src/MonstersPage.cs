using UnityEngine;

public class MonstersPage : MonoBehaviour
{
    public GameObject ListParent;
    public GameObject MonsterPrefab;

    // Start is called before the first frame update
    void Start()
    {
        // One listing per catalogue entry, in catalogue order, parented under ListParent so the
        // list layout places them.
        for (int i = 0; i < MonsterList.Monsters.Length; i++)
        {
            IMonster monster = MonsterList.Monsters[i];

            // instantiate the MonsterPrefab 
            GameObject item = GameObject.Instantiate(MonsterPrefab, ListParent.transform);
            
            // Update component using monster data
            item.GetComponent<MonsterListing>().DisplayForMonster(monster);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
