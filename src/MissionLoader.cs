using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scene index 2 from the build list asynchronously.
/// </summary>
public class MissionLoader : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadMission()
    {
        SceneManager.LoadSceneAsync(2);
    }
}
