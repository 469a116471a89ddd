/*
 * Colours a stamina slider and tracks exhaustion with hysteresis: the bar becomes exhausted at
 * zero and stays exhausted until it refills to ExhaustedPercentage of its maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaminaBar : MonoBehaviour
{
    public Slider StaminaSlider;
    public Image FillImage;
    public float ExhaustedPercentage;
    public Color NormalColour;
    public Color ExhaustedColour;
    
    bool IsExhaused;

    public void Update()
    {
        CheckExhaused();
        if (IsExhaused)
        {
            FillImage.color = ExhaustedColour;
        }
        else
        {
            FillImage.color = NormalColour;
        }
    }

    /// <summary>
    /// Example with max 100 and ExhaustedPercentage 25: at 0 it is exhausted, at 20 it is still
    /// exhausted, and at 25 it is normal again. A bar that drains from 50 to 20 without reaching 0
    /// stays normal.
    /// </summary>
    void CheckExhaused()
    {
        if(StaminaSlider.value <= 0)
        {
            IsExhaused = true;
            return;
        }

        if(IsExhaused && StaminaSlider.value < (StaminaSlider.maxValue * (ExhaustedPercentage / 100)))
        {
            IsExhaused = true;
            return;
        }

        if (StaminaSlider.value >= (StaminaSlider.maxValue * (ExhaustedPercentage / 100)))
        {
            IsExhaused = false;
        }
    }

    public void DrainStamina(float amount)
    {
        // Clamps at 0 so the slider never goes negative.
        if(StaminaSlider.value - amount < 0)
        {
            StaminaSlider.value = 0;
        }
        else
        {
            StaminaSlider.value = StaminaSlider.value - amount;
        }
    }

    public void AddStamina(float amount)
    {
        if (StaminaSlider.value + amount > StaminaSlider.maxValue)
        {
            StaminaSlider.value = StaminaSlider.maxValue;
        }
        else
        {
            StaminaSlider.value = StaminaSlider.value + amount;
        }
    }

    public bool IsExhausted()
    {
        return IsExhaused;
    }
}
