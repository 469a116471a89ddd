/*
 * Wraps a UI slider as a health bar and keeps its value within 0 to 1 when adding or subtracting.
 */
using UnityEngine.UI;
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public Slider HealthSlider;

    public void Subtract(float amount)
    {
        // A subtraction that would go below zero pins the value at 0. For example, 0.2 minus 0.5
        // gives 0.
        if (HealthSlider.value - amount < 0f)
        {
            HealthSlider.value = 0;
            return;
        }
        HealthSlider.value -= amount;
    }
    public void Add(float amount)
    {
        if (HealthSlider.value + amount > 1f)
        {
            HealthSlider.value = 1f;
            return;
        }
        HealthSlider.value += amount;
    }
    public bool IsEmpty()
    {
        if (HealthSlider.value <= 0f)
            return true;
        
        return false;
    }
    public bool IsFull()
    {
        // Exact equality matches after over-filling, because Add assigns exactly 1f when it would
        // overshoot.
        if (HealthSlider.value == 1f)
            return true;
        
        return false;
    }


}
