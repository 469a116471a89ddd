using UnityEngine;

public class AntiDemonField : MonoBehaviour
{
    public TorchLitCandles TorchLitCandles;

    /// <summary>
    /// One flag for the whole field, not per player: set once a player stood in the lit field, it
    /// lets every player still inside be cleared once the candles are out.
    /// </summary>
    bool WasInField;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnTriggerStay(Collider other)
    {
        // Re-applied every physics step while lit, so lighting the candles affects players already
        // inside.
        if (TorchLitCandles.on)
        {
            PlayerStatusHandler psh = other.GetComponent<PlayerStatusHandler>();
            if (psh != null)
            {
                psh.InAntiDemonField = true;
                WasInField = true;
            }
        }
        else
        {
            if (WasInField)
            {
                PlayerStatusHandler psh = other.GetComponent<PlayerStatusHandler>();
                if (psh != null)
                {
                    psh.InAntiDemonField = false;
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        PlayerStatusHandler psh = other.GetComponent<PlayerStatusHandler>();
        
        if (psh != null)
        {
            WasInField = false;
            psh.InAntiDemonField = false;
        }
    }
}
