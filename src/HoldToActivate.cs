/*
 * Tracks how long a key is held and shows the progress on a shared slider, returning true once the
 * hold reaches TimeToHold. Start finds the slider, even when inactive, and hides it.
 * CheckKeyHolding adds Time.deltaTime on each call, so it must be called once per frame.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HoldToActivate : MonoBehaviourPun
{
    Slider HoldForActionSlider;
    TextMeshProUGUI HoldForActionValue;
    public float TimeToHold;
    float CurrentHoldTime;
    void Awake()
    {
        
    }
    // Start is called before the first frame update
    void Start()
    {
        GameObject HoldSlider = GameObject.FindObjectOfType<HoldForActionSlider>(true).gameObject;
        HoldForActionSlider = HoldSlider.GetComponent<Slider>();
        HoldForActionValue = HoldSlider.transform.Find("Value").GetComponent<TextMeshProUGUI>();
        HoldForActionSlider.gameObject.SetActive(false);
    }

    public bool CheckKeyHolding(bool wasLooking, string key)
    {
        if (GameInputManager.GetKeyHeld(key))
        {
            HoldForActionSlider.gameObject.SetActive(true); 
            CurrentHoldTime += Time.deltaTime;
            // With TimeToHold 2, holding for 0.5 s sets the slider to 0.25.
            HoldForActionSlider.value = CurrentHoldTime / TimeToHold;
            if (CurrentHoldTime >= TimeToHold)
            {
                Reset();
                return true;
            }
        }
        else if (wasLooking)
        {
            // Progress is cleared on release only when wasLooking is true; otherwise the
            // accumulated time carries over to the next hold.
            Reset();
        }
        return false;
    }

    public void Reset()
    {
        CurrentHoldTime = 0;
        HoldForActionSlider.value = 0;
        HoldForActionSlider.gameObject.SetActive(false);
    }
}
