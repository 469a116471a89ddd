/*
 * Applies the saved brightness as post-exposure on the volume's color grading, once at start and
 * again whenever SetBrightness is called.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class BrightnessSetter : MonoBehaviour
{

    public PostProcessVolume Volume;

    ColorGrading colorGradingLayer;
    private void Start()
    {
        float brightness = PlayerPrefs.GetFloat("Brightness");
        SetBrightness(brightness);
    }

    public void SetBrightness(float brightness)
    {
        // Zero leaves exposure unchanged; PlayerPrefs also returns zero when no brightness is
        // stored.
        if (brightness != 0)
        {
            Volume.profile.TryGetSettings(out colorGradingLayer);
            colorGradingLayer.postExposure.value = brightness;
        }
    }


    // Update is called once per frame
    void Update()
    {

    }
}
