/*
 * Picks and plays one footstep sound for the player. Update reads the water, underwater and indoor
 * flags each frame from sibling components and the scene's water object height, and clears the
 * HasPlayed guard. PlayFootsteps, when called, plays at most one clip per frame chosen by those
 * flags. It stays silent if the player is dead, movement is disabled or the player is underwater.
 */
using ProceduralWorlds.WaterSystem;
using UnityEngine;

public class Footsteps : MonoBehaviour
{
    SFB_AudioManager AudioManager;
    PlayerBreathManager playerBreathManager;
    PWS_WaterSystem WaterSystem;
    PlayerStatusHandler PlayerStatusHandler;
    Move Move;
    public string HousesAudio, OutsideAudio, WetAudio;

    public bool InHouse;
    public bool InSpecialBuilding;
    public bool InWater;
    public bool Underwater;

    bool HasPlayed;

    // Start is called before the first frame update
    void Start()
    {
        AudioManager = GetComponent<SFB_AudioManager>();
        playerBreathManager = GetComponentInChildren<PlayerBreathManager>();
        WaterSystem = FindObjectOfType<PWS_WaterSystem>();
        PlayerStatusHandler = GetComponent<PlayerStatusHandler>();
        Move = GetComponent<Move>();
    }

    // Update is called once per frame
    void Update()
    {
        Underwater = playerBreathManager.checkDrowning;
        // The player counts as in water whenever this object is lower than the water system
        // object, so wading counts as well as swimming.
        InWater = (gameObject.transform.position.y < WaterSystem.transform.position.y);
        InHouse = PlayerStatusHandler.InHouse;
        InSpecialBuilding = PlayerStatusHandler.Indoors;
        // Clearing the guard each frame lets PlayFootsteps run again. Further calls in the same
        // frame return early.
        HasPlayed = false;
    }

    public void PlayFootsteps()
    {
        if (HasPlayed)
            return;

        if (PlayerStatusHandler == null)
            return;

        if (!PlayerStatusHandler.Alive)
            return;

        if (Move.IsMoveDisabled())
            return;

        // Indoor clips take precedence over water. Underwater plays nothing but still sets
        // HasPlayed.
        if (InHouse || InSpecialBuilding)
            AudioManager.PlayAudio(HousesAudio);
        else if (InWater && !Underwater)
            AudioManager.PlayAudio(WetAudio);
        else if (!Underwater)
            AudioManager.PlayAudio(OutsideAudio);
        HasPlayed = true;
    }
}
