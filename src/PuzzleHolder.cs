/*
 * Holds the cipher and keyhole puzzle views, which are hidden at Start; ShowKeyhole also hands
 * over the lock to open, and IsPuzzleOpen reports whether either view is active.
 */
using Lockpicking;
using UnityEngine;

public class PuzzleHolder : MonoBehaviour
{
    public Cipher Cipher;
    public Keyhole Keyhole;

    private void Start()
    {
        Cipher.gameObject.SetActive(false);
        Keyhole.gameObject.SetActive(false);
    }

    private void Update()
    {
        
    }

    public void ShowCipher()
    {
        Cipher.gameObject.SetActive(true);        
    }

    public void ShowKeyhole(Lock openingLock)
    {
        Keyhole.gameObject.SetActive(true);
        Keyhole.OpeningLock = openingLock;
    }

    public bool IsPuzzleOpen()
    {
        return Cipher.gameObject.activeSelf || Keyhole.gameObject.activeSelf;
    }
}
