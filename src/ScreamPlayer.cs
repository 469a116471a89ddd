/*
 * Plays a scream and shows a localized event text while the local player is inside this trigger,
 * at most once every TimeBetweenScreams seconds. Only the local player's object sets InCollider,
 * so each client screams for its own player.
 */
using UnityEngine;
using UnityEngine.Localization;


public class ScreamPlayer: Photon.Pun.MonoBehaviourPunCallbacks
{
    private AudioSource AudioSource;
    public AudioClip AudioClip;
    public float TimeBetweenScreams;
    private float CurrentPlayTime;
    private EventTextHandler EventTextHandler;
    private bool InCollider;
    private string ScreamText;

    private void Start()
    {
        AudioSource = GetComponent<AudioSource>();
        EventTextHandler = FindObjectOfType<EventTextHandler>(true);
        // Starting the timer full makes the first scream play on the first frame the player is
        // inside.
        CurrentPlayTime = TimeBetweenScreams;
        LocalizedString screamsText = new LocalizedString();
        screamsText.SetReference("Game", "screams");
        ScreamText = screamsText.GetLocalizedString();
    }

    private void Update()
    {
        // The timer keeps counting after a scream whether or not the player stays inside, so a
        // quick re-entry waits out the rest of the interval.
        if (CurrentPlayTime < TimeBetweenScreams)
        {
            CurrentPlayTime += Time.deltaTime;
            return;
        }
        
        if (InCollider && CurrentPlayTime >= TimeBetweenScreams)
        {
            CurrentPlayTime = 0;
            AudioSource.PlayOneShot(AudioClip);
            EventTextHandler.SetText(ScreamText);
        }
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == PhotonPlayerManager.LocalPlayerInstance)
        {
            InCollider = true;
        }
    }
    
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == PhotonPlayerManager.LocalPlayerInstance)
        {
            InCollider = false;
        }
    }
}
