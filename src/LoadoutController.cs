using Michsky.UI.Dark;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the saved renown and gold in the shop. Item handlers call UpdateUI after each purchase.
/// </summary>
public class LoadoutController : MonoBehaviour
{
    public TextMeshProUGUI Renown, Gold;

    // Start is called before the first frame update
    void Start()
    {
        UpdateUI();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void UpdateUI()
    {
        Renown.text = SaveLoad.SaveFile.Renown.ToString();
        Gold.text = SaveLoad.SaveFile.Gold.ToString();
    }
}
