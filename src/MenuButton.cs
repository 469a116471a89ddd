/*
 * On click, loads the scene named the same as this GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuButton : MonoBehaviour
{
    void OnMouseDown()
    {
        SceneManager.LoadScene(name);
    }
}
