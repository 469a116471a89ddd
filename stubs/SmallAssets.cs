// Replacement for the small asset-store packages the game uses: Lean Pool, Fog of War (FogOfWarUWE), NavKeypad, PW.Input, the RFX4 effects, the SFB audio manager, Quick Outline and the Torchelight torch; only what the game calls, no rendering or sound.
using System;
using System.Collections.Generic;
using UnityEngine;

// ---- Lean Pool (Lean.Pool), Fog of War (FogOfWarUWE), NavKeypad, PW.Input ----
// The game only imports these namespaces and uses none of their types. A namespace with no type is
// not written to the assembly, so each holds an empty internal marker to keep the imports valid.
namespace Lean.Pool { internal static class Marker { } }
namespace FogOfWarUWE { internal static class Marker { } }
namespace NavKeypad { internal static class Marker { } }
namespace PW.Input { internal static class Marker { } }

// ---- RFX4 effects ----

public class RFX4_PhysicsMotion : MonoBehaviour
{
    public class RFX4_CollisionInfo : EventArgs
    {
        public Vector3 HitPoint;
        public Vector3 HitNormal;
        public Collider HitCollider;
        public GameObject HitGameObject;
    }
}

// Casts a ray along the object's forward axis each frame and raises CollisionEnter when the ray
// starts hitting a collider (hits come from the physics stand-in, Physics.PlaceHit).
public class RFX4_RaycastCollision : MonoBehaviour
{
    public float RaycastDistance = 100f;
    public event EventHandler<RFX4_PhysicsMotion.RFX4_CollisionInfo> CollisionEnter;

    Collider lastHit;

    void Update()
    {
        Collider hitNow = null;
        if (Physics.Raycast(transform.position, transform.forward, out RaycastHit hit, RaycastDistance))
        {
            hitNow = hit.collider;
            if (hitNow != lastHit)
                Raise(new RFX4_PhysicsMotion.RFX4_CollisionInfo { HitPoint = hit.point, HitNormal = hit.normal, HitCollider = hit.collider, HitGameObject = hit.collider.gameObject });
        }
        lastHit = hitNow;
    }

    // Stand-in only: raises CollisionEnter as if the ray had hit this object.
    public void SimulateHit(GameObject target) =>
        Raise(new RFX4_PhysicsMotion.RFX4_CollisionInfo { HitPoint = target.transform.position, HitCollider = target.GetComponent<Collider>(), HitGameObject = target });

    void Raise(RFX4_PhysicsMotion.RFX4_CollisionInfo info) => CollisionEnter?.Invoke(this, info);
}

// Shakes for Duration seconds after it is enabled; the stand-in only tracks whether it is shaking.
public class RFX4_CameraShake : MonoBehaviour
{
    public float Duration = 1f;
    float elapsed;

    // Stand-in only.
    public bool IsShaking => isActiveAndEnabled && elapsed < Duration;

    void OnEnable() { elapsed = 0f; }
    void Update() { elapsed += Time.deltaTime; }
}

// ---- SFB audio manager ----
// Plays a named sound; the stand-in records the names played, in order.
public class SFB_AudioManager : MonoBehaviour
{
    // Stand-in only.
    public readonly List<string> PlayedAudio = new List<string>();

    public void PlayAudio(string audioName) => PlayedAudio.Add(audioName);
}

// ---- Quick Outline ----
public class Outline : MonoBehaviour
{
    public enum Mode { OutlineVisible }

    public Mode OutlineMode { get; set; }
    public Color OutlineColor { get; set; } = Color.white;
    public float OutlineWidth { get; set; } = 2f;
}

// ---- Torchelight (torch with flame and light) ----
// IntensityLight is the light and flame strength; 0 is out.
public class Torchelight : MonoBehaviour
{
    public float IntensityLight = 1f;
}
