// Replacement for the Procedural Worlds water system (ProceduralWorlds.WaterSystem): the sea level, which is the height of the water object's transform; no rendering.
using UnityEngine;

namespace ProceduralWorlds.WaterSystem
{
    public class PWS_WaterSystem : MonoBehaviour
    {
        // The game compares heights against transform.position.y, so the sea level is that height.
        public float SeaLevel
        {
            get => transform.position.y;
            set { Vector3 p = transform.position; p.y = value; transform.position = p; }
        }

        // The flag (whether the asset refreshes its other settings too) changes nothing here.
        public void UpdateSeaLevel(float seaLevel, bool updateSettings)
        {
            SeaLevel = seaLevel;
        }
    }
}
