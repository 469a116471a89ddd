/*
 * Toggles the pause canvas with Escape, showing and freeing the cursor while it is open and hiding
 * and locking it on close; play begins with the canvas hidden.
 */
using UnityEngine;

public class MenuListener : MonoBehaviour
{

    public GameObject canvasObj;
    private bool isOpen = false;
    // Start is called before the first frame update
    void Start()
    {
        canvasObj.SetActive(false);
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // isOpen is tracked only here, so the toggle follows Escape presses alone.
            isOpen = !isOpen;
            if(isOpen)
            {
                canvasObj.SetActive(true);
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            } 
            else
            { 
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
                canvasObj.SetActive(false);
            }
        }
    }
}
