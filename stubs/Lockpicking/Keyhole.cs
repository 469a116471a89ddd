// Replacement of the lockpicking asset's Keyhole, written from the game's calls to it (not the asset's source).
using System;
using UnityEngine;

namespace Lockpicking
{
    /// <summary>
    /// A keyhole picked by turning a lockpick to an angle and then turning the keyhole. The keyhole
    /// turns all the way, and the lock opens, only when the lockpick is within openTolerance of
    /// LockAngle; further off it turns less and less and then sticks, shaking. The controls set
    /// lockpickPressure and openPressure every frame.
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
        /// The lockpick angle that opens the lock, between -maxLockpickAngle and maxLockpickAngle;
        /// each Lock sets its own before showing the keyhole.
        /// </summary>
        public float LockAngle = 0f;

        /// <summary>
        /// The lock being picked. Its Open is called once when the keyhole turns all the way.
        /// </summary>
        public Lock OpeningLock;

        /// <summary>
        /// The lockpick's angle now; 0 when the keyhole is shown.
        /// </summary>
        public float lockpickAngle = 0f;

        /// <summary>
        /// How far the keyhole is turned now, from 0 to maxKeyholeTurn.
        /// </summary>
        public float keyholeTurn = 0f;

        public bool isOpen = false;
        public bool isShaking = false;

        public float maxLockpickAngle = 90f;
        public float lockpickSpeed = 60f;
        public float maxKeyholeTurn = 90f;
        public float keyholeTurnSpeed = 90f;
        public float keyholeReturnSpeed = 180f;

        /// <summary>
        /// Degrees either side of LockAngle within which the keyhole turns all the way.
        /// </summary>
        public float openTolerance = 5f;

        /// <summary>
        /// Degrees past openTolerance over which the keyhole's possible turn falls to nothing.
        /// </summary>
        public float turnFalloff = 45f;

        /// <summary>
        /// The models, optional: both are rotated around rotationAxis.
        /// </summary>
        public Transform lockpick;
        public Transform keyhole;
        public Vector3 rotationAxis = Vector3.forward;
        public float shakeAngle = 2f;
        public float shakeFrequency = 40f;

        private Quaternion lockpickRotation = Quaternion.identity;
        private Quaternion keyholeRotation = Quaternion.identity;
        private bool rotationsStored;

        private void Awake()
        {
            StoreRotations();
        }

        /// <summary>
        /// The same keyhole serves every lock, so each showing starts with the lockpick straight and
        /// the keyhole unturned.
        /// </summary>
        private void OnEnable()
        {
            StoreRotations();
            isOpen = false;
            isShaking = false;
            lockpickAngle = 0f;
            keyholeTurn = 0f;
            ApplyRotations();
        }

        private void Update()
        {
            if (isOpen)
            {
                return;
            }

            if (openPressure > 0f)
            {
                // The lockpick is held still while the keyhole is under pressure.
                float possibleTurn = PossibleTurn();
                if (keyholeTurn < possibleTurn)
                {
                    keyholeTurn = Math.Min(possibleTurn, keyholeTurn + keyholeTurnSpeed * openPressure * Time.deltaTime);
                    isShaking = false;
                }
                else
                {
                    isShaking = possibleTurn < maxKeyholeTurn;
                }

                if (keyholeTurn >= maxKeyholeTurn)
                {
                    Open();
                }
            }
            else
            {
                isShaking = false;
                keyholeTurn = Math.Max(0f, keyholeTurn - keyholeReturnSpeed * Time.deltaTime);
                lockpickAngle = Mathf.Clamp(lockpickAngle + lockpickPressure * lockpickSpeed * Time.deltaTime,
                    -maxLockpickAngle, maxLockpickAngle);
            }

            ApplyRotations();
        }

        /// <summary>
        /// How far the keyhole can turn with the lockpick where it is: all the way within
        /// openTolerance of LockAngle, then less the further off, down to 0 at openTolerance +
        /// turnFalloff.
        /// </summary>
        private float PossibleTurn()
        {
            float distance = Math.Abs(lockpickAngle - LockAngle);
            if (distance <= openTolerance)
            {
                return maxKeyholeTurn;
            }

            float falloff = turnFalloff > 0f ? (distance - openTolerance) / turnFalloff : 1f;
            return maxKeyholeTurn * Mathf.Clamp01(1f - falloff);
        }

        private void Open()
        {
            isOpen = true;
            isShaking = false;
            keyholeTurn = maxKeyholeTurn;
            if (OpeningLock != null)
            {
                OpeningLock.Open();
            }
        }

        private void StoreRotations()
        {
            if (rotationsStored)
            {
                return;
            }

            if (lockpick != null)
            {
                lockpickRotation = lockpick.localRotation;
            }
            if (keyhole != null)
            {
                keyholeRotation = keyhole.localRotation;
            }
            rotationsStored = true;
        }

        private void ApplyRotations()
        {
            if (keyhole != null)
            {
                keyhole.localRotation = keyholeRotation * Quaternion.AngleAxis(keyholeTurn, rotationAxis);
            }

            if (lockpick != null)
            {
                float shake = isShaking ? (float)Math.Sin(Time.time * shakeFrequency) * shakeAngle : 0f;
                lockpick.localRotation = lockpickRotation * Quaternion.AngleAxis(lockpickAngle + shake, rotationAxis);
            }
        }
    }
}
