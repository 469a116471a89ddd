// Replacement of the lockpicking asset's Keyhole, written from the game's calls to it (not the asset's source).
using System;
using UnityEngine;

namespace Lockpicking
{
    /// <summary>
    /// A keyhole picked by turning a lockpick to an angle and then turning the keyhole. The keyhole
    /// turns all the way, and the lock opens, only when the lockpick is within 5 degrees of
    /// LockAngle; further off it turns less and less, down to nothing 50 degrees off. The controls
    /// set lockpickPressure and openPressure every frame.
    /// </summary>
    public class Keyhole : MonoBehaviour
    {
        /// <summary>
        /// Above 0 turns the keyhole; the controls set 1 while USE is held and 0 otherwise.
        /// </summary>
        public float openPressure = 0f;

        /// <summary>
        /// Turns the lockpick: -1 left, 1 right, 0 still.
        /// </summary>
        public float lockpickPressure = 0f;

        /// <summary>
        /// The lockpick angle that opens the lock, between -90 and 90; each Lock sets its own before
        /// showing the keyhole.
        /// </summary>
        public float LockAngle = 0f;

        /// <summary>
        /// The lock being picked. Its Open is called once when the keyhole turns all the way.
        /// </summary>
        public Lock OpeningLock;

        private const float MaxLockpickAngle = 90f;
        private const float LockpickSpeed = 60f;
        private const float MaxKeyholeTurn = 90f;
        private const float KeyholeTurnSpeed = 90f;
        private const float KeyholeReturnSpeed = 180f;
        private const float OpenTolerance = 5f;
        private const float TurnFalloff = 45f;

        private float lockpickAngle;
        private float keyholeTurn;
        private bool isOpen;

        /// <summary>
        /// The same keyhole serves every lock, so each showing starts with the lockpick straight and
        /// the keyhole unturned.
        /// </summary>
        private void OnEnable()
        {
            isOpen = false;
            lockpickAngle = 0f;
            keyholeTurn = 0f;
        }

        private void Update()
        {
            if (isOpen)
            {
                return;
            }

            if (openPressure > 0f)
            {
                // The lockpick is held still while the keyhole is under pressure; the keyhole
                // sticks where the lockpick's position lets it go no further.
                keyholeTurn = Math.Min(PossibleTurn(), keyholeTurn + KeyholeTurnSpeed * openPressure * Time.deltaTime);
                if (keyholeTurn >= MaxKeyholeTurn)
                {
                    isOpen = true;
                    if (OpeningLock != null)
                    {
                        OpeningLock.Open();
                    }
                }
            }
            else
            {
                keyholeTurn = Math.Max(0f, keyholeTurn - KeyholeReturnSpeed * Time.deltaTime);
                lockpickAngle = Mathf.Clamp(lockpickAngle + lockpickPressure * LockpickSpeed * Time.deltaTime,
                    -MaxLockpickAngle, MaxLockpickAngle);
            }
        }

        /// <summary>
        /// How far the keyhole can turn with the lockpick where it is.
        /// </summary>
        private float PossibleTurn()
        {
            float distance = Math.Abs(lockpickAngle - LockAngle);
            if (distance <= OpenTolerance)
            {
                return MaxKeyholeTurn;
            }
            return MaxKeyholeTurn * Mathf.Clamp01(1f - (distance - OpenTolerance) / TurnFalloff);
        }
    }
}
