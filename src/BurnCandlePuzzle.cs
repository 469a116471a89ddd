/*
 * Candle-height puzzle: an RPC delivers three candle indices, and each frame the puzzle checks
 * whether their shaft z-scales strictly decrease in that order. On the first match it calls the
 * chest's OpenRPC and stops checking.
 */
using NavKeypad;
using Photon.Pun;
using System.Collections.Generic;
using UnityEngine;

public class BurnCandlePuzzle : MonoBehaviourPun
{

    public List<TorchLitCandles> Candles;
    public List<int> Order;

    bool Complete;

    public AutoOpenChest Chest;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // need 3 candles
        if (!Complete && Order.Count > 0)
        {
            // Order needs at least three entries. For example, scales 0.9, 0.6 and 0.3 pass, while
            // any tie fails.
            float first = Candles[Order[0]].candleShaft.transform.localScale.z;
            float second = Candles[Order[1]].candleShaft.transform.localScale.z;
            float third = Candles[Order[2]].candleShaft.transform.localScale.z;

            if (first > second && second > third)
            {
                CompletePuzzle();
                Complete = true;
            }
        }
        
    }
    

    public void CompletePuzzle()
    {
        // unlock/open chest
        Debug.Log("Candle puzzle complete");

        Chest.OpenRPC();
    }

    [PunRPC]
    public void SetOrder(int[] order)
    {
        if (order.Length != 3)
        {
            Debug.LogError("The length of candle order data does not match the length of candles");
        }
        // The list is replaced even after the length error is logged.
        Order = new List<int>(order);
    }

    [PunRPC]
    public void HidePuzzle()
    {
        gameObject.SetActive(false);
    }
}
