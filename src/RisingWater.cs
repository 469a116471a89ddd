/*
 * Raises the shared water by one unit at a fixed interval, picked in Start from three inspector
 * values by difficulty, and announces each rise. Each client runs its own timer, with no network
 * call.
 */
using UnityEngine;
using ProceduralWorlds.WaterSystem;
using UnityEngine.Localization;

public class RisingWater : MonoBehaviour
{
    public LocalizedString RisingWaterString;
    public float EasyFrequency;
    public float NormalFrequency;
    public float HardFrequency;
    private PWS_WaterSystem Water;
    private float TimeSinceRise;
    private float Interval;
    private EventTextHandler EventTextHandler;

    void Start()
    {
        Water = FindObjectOfType<PWS_WaterSystem>();
        EventTextHandler = FindObjectOfType<EventTextHandler>();
        if (GameController.Difficulty == Difficulty.EASY)
        {
            Interval = EasyFrequency;
        } else if (GameController.Difficulty == Difficulty.MEDIUM)
        {
            Interval = NormalFrequency;
        } else
        {
            Interval = HardFrequency;
        }
    }

    void Update()
    {
        TimeSinceRise += Time.deltaTime;
        if (TimeSinceRise > Interval)
        {
            // Resetting to zero drops the overshoot: with a 30-second interval and a frame ending
            // at 30.02, the next rise comes 30 seconds after that frame.
            TimeSinceRise = 0;
            Water.UpdateSeaLevel(Water.SeaLevel + 1, false);
            EventTextHandler.SetText(RisingWaterString.GetLocalizedString());
        }
    }
}
