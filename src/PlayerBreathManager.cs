/*
 * Tracks the local player's breath under water and kills the player when it runs out. On the
 * owning client, it counts time spent below the water object's height each frame. After half a
 * second it sets checkDrowning, which Footsteps reads as underwater, shows the breath slider and
 * warning, and drains breath at one per second. Out of the water, breath refills at four per
 * second. Copies owned by other clients do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using ProceduralWorlds.WaterSystem;

public class PlayerBreathManager : MonoBehaviourPun
{
    /// <summary>
    /// Gives 20 seconds of air under water. Refilling from empty takes 5 seconds at four per
    /// second.
    /// </summary>
    float maximumBreath = 20f;
    string drowningText = "You are drowning!";
    public bool checkDrowning;
    public bool checkSuffocating;
    PWS_WaterSystem WaterSystem;
    Slider PlayerBreathSlider;
    float currentBreath;
    float timeSubmerged;
    EventTextHandler EventTextHandler;
    public PlayerStatusHandler DrowningPlayer;

    void Start()
    {
        currentBreath = maximumBreath;
        WaterSystem = FindObjectOfType<PWS_WaterSystem>();
        // The slider is found even when inactive, and stays hidden until drowning starts.
        var BreathObject = FindObjectOfType<PlayerBreathSlider>(true).gameObject;
        PlayerBreathSlider = BreathObject.GetComponent<Slider>();
        PlayerBreathSlider.gameObject.SetActive(false);
        DrowningPlayer = GetComponentInParent<PlayerStatusHandler>();

        EventTextHandler = FindObjectOfType<EventTextHandler>(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (photonView.IsMine && WaterSystem != null)
        {
            PlayerBreathSlider.value = currentBreath;

            // Any height of this object below the water object counts as submerged. Surfacing
            // resets the timer at once.
            if (gameObject.transform.position.y < WaterSystem.transform.position.y)
            {
                timeSubmerged += Time.deltaTime;
            }
            else
            {
                timeSubmerged = 0f;
            }

            checkDrowning = ((timeSubmerged >= 0.5f) ? true : false);

            if (checkDrowning && DrowningPlayer.Alive && timeSubmerged >= 0.5)
            {
                EventTextHandler.SetText(drowningText);
                PlayerBreathSlider.gameObject.SetActive(true);
                currentBreath -= Time.deltaTime;
            }
            else if (!checkDrowning && currentBreath < maximumBreath && DrowningPlayer.Alive)
            {
                currentBreath += Time.deltaTime * 4;
            }
            else
            {
                // This branch is reached when the player is dead, or out of water with full
                // breath. It clears the warning only if it is still the drowning message, so other
                // event text is left alone.
                if (EventTextHandler.GetText() == drowningText)
                    EventTextHandler.SetText("");
                
                PlayerBreathSlider.gameObject.SetActive(false);
            }


            // Breath at or below zero kills a player who is still alive.
            if (currentBreath <= 0f && DrowningPlayer.Alive)
            {
                DrowningPlayer.Kill();
            }
        }
    }
}
