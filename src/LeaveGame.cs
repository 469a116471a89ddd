using UnityEngine;
using UnityEngine.UI;

public class LeaveGame : MonoBehaviour
{
    public GameNetworkManager gameNetworkManager;
    private Button closeButton;
    // Start is called before the first frame update
    void Start()
    {
        // Expects a Button on the same object; a click leaves the room through gameNetworkManager.
        closeButton = GetComponent<Button>();
        closeButton.onClick.AddListener(OnClick);

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
        Debug.Log("Leave Game Pressed");
        gameNetworkManager.LeaveRoom();
    }

}
