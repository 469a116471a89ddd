using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class CopyCode : MonoBehaviour
{
    public TextMeshProUGUI Code;
    public TextMeshProUGUI Text;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// TextEditor is used only as a way to put Code.text on the system clipboard.
    /// </summary>
    public void Copy(){
        TextEditor textEditor = new TextEditor{
            text = Code.text
        };
        textEditor.SelectAll();
        textEditor.Copy();

        // Each call starts its own coroutine, so an earlier one can hide the message before five
        // seconds have passed since a repeated copy.
        StartCoroutine(ShowCopiedText());
    }

    IEnumerator ShowCopiedText(){
        Text.gameObject.SetActive(true);
        yield return new WaitForSeconds(5f);
        Text.gameObject.SetActive(false);
    }
}
