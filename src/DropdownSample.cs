using TMPro;
using UnityEngine;

// This script shows how to retrieve TMP_Dropdown selections.
// This script also shows how to do an if else statement in 1 line
public class DropdownSample : MonoBehaviour
{   
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        // A value of -1 counts as no selection; zero or above prints both dropdowns' indices.
        text.text = dropdownWithPlaceholder.value > (-1) ? "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value : "Error: Please make a selection";
    }
}
