using UnityEngine;
using Photon.Pun;

public class SimpleButtonClueSpawner : MonoBehaviour
{
    public ButtonClue ButtonClue;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Forwards straight to ButtonClue.SetupClue.
    /// </summary>
    public void SpawnButtonClue(string clueName)
    {
        ButtonClue.SetupClue(clueName);
    }
}
