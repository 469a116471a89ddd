using UnityEngine;

/// <summary>
/// The fixed catalogue of monsters. The order matters: index 0 is the tutorial monster.
/// </summary>
public class MonsterList : MonoBehaviour
{

    public static IMonster[] Monsters = { new Orc(), new Sasquatch(), new Goblin(), new Changeling(), new Roc(), new Witch(), new LambtonWorm(), new BlackDog(), new Skeleton(), new Mandrake(), new Spirit(), new Troll(), new Satyr(), new Dryad() };
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
