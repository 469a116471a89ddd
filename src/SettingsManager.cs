using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateSensitivity()
    {
        Move[] playerMovements = FindObjectsOfType<Move>();
        foreach(Move playerMovement in playerMovements) { playerMovement.UpdateSensitivity(); }   
    }

    public void UpdatedKeybind()
    {
        // hacky way to know if we are in game to protect against crashes in main menu
        if (FindObjectOfType<GameInputManager>() != null)
        {
            GameInputManager.InitializeDictionary();
        }
    }

    public void UpdateUnistormVolum()
    {
        UnistormVolume unistormVolume = FindObjectOfType<UnistormVolume>();
        if (unistormVolume != null)
        {
            // Clearing the flag makes UnistormVolume reapply the saved volumes on its next Update.
            unistormVolume.volumeSet = false;
        }
    }
}
