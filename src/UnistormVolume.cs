/*
 * Applies the saved Music, SFX and Weather volumes, each defaulting to 0.5, to UniStorm once its
 * manager exists.
 */
using UnityEngine;

public class UnistormVolume : MonoBehaviour
{
    /// <summary>
    /// SettingsManager clears this after a settings change so the next Update reapplies the saved
    /// values.
    /// </summary>
    public bool volumeSet;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!volumeSet && UniStorm.UniStormManager.Instance != null)
        {
            var savedMusic = PlayerPrefs.GetFloat("Music", 0.5f);
            var savedSFX = PlayerPrefs.GetFloat("SFX", 0.5f);
            var savedWeather = PlayerPrefs.GetFloat("Weather", 0.5f);
            UniStorm.UniStormManager.Instance.SetMusicVolume(savedMusic);
            UniStorm.UniStormManager.Instance.SetAmbienceVolume(savedSFX);
            UniStorm.UniStormManager.Instance.SetWeatherVolume(savedWeather);
            volumeSet = true;
        }
    }
}
