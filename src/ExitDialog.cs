using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Michsky.UI.Dark;

public class ExitDialog : MonoBehaviour
{
    /// <summary>
    /// Tick and Cross are the objective result icons; this class holds references but assigns none.
    /// </summary>
    public GameObject Tick;
    public GameObject Cross;
    public TextMeshProUGUI BonusObjectiveText;
    public GameObject BonusObjectiveTitle;

    public CustomDropdown MonsterSelectDropdown;
    public DropdownManager JournalMonsterDropdowns;


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
