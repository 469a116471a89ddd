using UnityEngine;

// Just put this script to hide things that we want to see in the editor, but we want to interact with on triggerMessge enter
public class StartInactive : MonoBehaviour
{
    public GameObject objectToStartInactive;

    void Start()
    {
        // Runs once at Start, so the object stays visible only while editing.
        objectToStartInactive.SetActive(false);
    }

    void Update()
    {

    }
}
