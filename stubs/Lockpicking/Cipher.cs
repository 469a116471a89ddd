// Replacement of the lockpicking asset's Cipher, written from the game's calls to it (not the asset's source).
using System;
using UnityEngine;

namespace Lockpicking
{
    /// <summary>
    /// A combination lock of wheels that turn in steps of stepAngle degrees. It opens when every
    /// wheel stands at its unlockAngle; trying it otherwise makes it shake until StopShaking. Once
    /// open it stays open and the wheels no longer turn.
    /// </summary>
    public class Cipher : MonoBehaviour
    {
        /// <summary>
        /// The angle each wheel must stand at, one entry per wheel. Puzzle spawners replace the
        /// whole array through their "SetCipherUnlockRPC"; angles are multiples of stepAngle, for
        /// example -160 to 160 for nine symbols.
        /// </summary>
        public float[] unlockAngle = new float[6];

        /// <summary>
        /// True once TryOpen found every wheel at its unlock angle.
        /// </summary>
        public bool isOpen = false;

        /// <summary>
        /// True while a failed TryOpen shakes the lock.
        /// </summary>
        public bool isShaking = false;

        /// <summary>
        /// The wheel that MoveActiveWheel turns.
        /// </summary>
        public int activeWheelIndex = 0;

        /// <summary>
        /// Degrees between two symbols; 40 gives nine symbols around a wheel.
        /// </summary>
        public float stepAngle = 40f;

        /// <summary>
        /// Degrees per second a wheel turns towards its next step.
        /// </summary>
        public float turnSpeed = 240f;

        /// <summary>
        /// How close, in degrees, a wheel must be to its unlock angle to count as set.
        /// </summary>
        public float tolerance = 1f;

        /// <summary>
        /// The wheel models, optional: they are rotated around wheelAxis by their wheel's angle.
        /// There are as many wheels as the longer of this and unlockAngle.
        /// </summary>
        public Transform[] wheels;
        public Vector3 wheelAxis = Vector3.right;

        /// <summary>
        /// Moved sideways while shaking; the cipher itself when not set.
        /// </summary>
        public Transform shakeTransform;
        public float shakeDistance = 0.01f;
        public float shakeFrequency = 40f;

        private float[] wheelAngles;
        private float[] targetAngles;
        private Quaternion[] wheelRotations;
        private Vector3 shakeStartPosition;
        private bool shakePositionStored;

        /// <summary>
        /// The number of wheels, from the wheel models or, without them, from unlockAngle.
        /// </summary>
        private int WheelCount
        {
            get
            {
                int models = wheels != null ? wheels.Length : 0;
                int angles = unlockAngle != null ? unlockAngle.Length : 0;
                return Math.Max(models, angles);
            }
        }

        /// <summary>
        /// The wheel left of the active one, wrapping round to the last.
        /// </summary>
        public int PrevWheelIndex
        {
            get
            {
                int count = WheelCount;
                return count == 0 ? 0 : (activeWheelIndex - 1 + count) % count;
            }
        }

        /// <summary>
        /// The wheel right of the active one, wrapping round to the first.
        /// </summary>
        public int NextWheelIndex
        {
            get
            {
                int count = WheelCount;
                return count == 0 ? 0 : (activeWheelIndex + 1) % count;
            }
        }

        private void Awake()
        {
            EnsureWheels();
        }

        private void Update()
        {
            EnsureWheels();

            float maxTurn = turnSpeed * Time.deltaTime;
            for (int i = 0; i < wheelAngles.Length; i++)
            {
                float difference = DeltaAngle(wheelAngles[i], targetAngles[i]);
                if (Math.Abs(difference) <= maxTurn)
                {
                    wheelAngles[i] = targetAngles[i];
                }
                else
                {
                    wheelAngles[i] = NormalizeAngle(wheelAngles[i] + Math.Sign(difference) * maxTurn);
                }
            }

            ApplyWheelRotations();
            ApplyShake();
        }

        /// <summary>
        /// A wheel caught mid-turn when the panel closes finishes its step at once.
        /// </summary>
        private void OnDisable()
        {
            if (wheelAngles != null)
            {
                Array.Copy(targetAngles, wheelAngles, wheelAngles.Length);
                ApplyWheelRotations();
            }
            StopShaking();
        }

        /// <summary>
        /// Makes index the active wheel; an index outside the wheels is ignored.
        /// </summary>
        public void SelectWheel(int index)
        {
            if (index >= 0 && index < WheelCount)
            {
                activeWheelIndex = index;
            }
        }

        /// <summary>
        /// Starts turning the active wheel one step, up for a positive direction and down for a
        /// negative one. Calls while the wheel is still turning are ignored, so holding a key turns
        /// it one step after another. Does nothing once the cipher is open.
        /// </summary>
        public void MoveActiveWheel(int direction)
        {
            EnsureWheels();
            if (isOpen || direction == 0 || activeWheelIndex < 0 || activeWheelIndex >= targetAngles.Length)
            {
                return;
            }

            if (Math.Abs(DeltaAngle(wheelAngles[activeWheelIndex], targetAngles[activeWheelIndex])) > 0.001f)
            {
                return;
            }

            targetAngles[activeWheelIndex] = NormalizeAngle(targetAngles[activeWheelIndex] + Math.Sign(direction) * stepAngle);
        }

        /// <summary>
        /// Opens the cipher when every wheel stands at its unlock angle; otherwise the lock shakes.
        /// </summary>
        public void TryOpen()
        {
            if (isOpen)
            {
                return;
            }

            if (IsSolved())
            {
                isOpen = true;
                StopShaking();
            }
            else
            {
                isShaking = true;
            }
        }

        public void StopShaking()
        {
            isShaking = false;
            if (shakePositionStored)
            {
                ShakeTarget.localPosition = shakeStartPosition;
                shakePositionStored = false;
            }
        }

        /// <summary>
        /// True when every unlock angle has a wheel standing at it.
        /// </summary>
        private bool IsSolved()
        {
            EnsureWheels();
            if (unlockAngle == null)
            {
                return false;
            }

            for (int i = 0; i < unlockAngle.Length; i++)
            {
                if (Math.Abs(DeltaAngle(wheelAngles[i], unlockAngle[i])) > tolerance)
                {
                    return false;
                }
            }

            return true;
        }

        private Transform ShakeTarget => shakeTransform != null ? shakeTransform : transform;

        private void ApplyShake()
        {
            if (!isShaking)
            {
                return;
            }

            if (!shakePositionStored)
            {
                shakeStartPosition = ShakeTarget.localPosition;
                shakePositionStored = true;
            }

            float offset = (float)Math.Sin(Time.time * shakeFrequency) * shakeDistance;
            ShakeTarget.localPosition = shakeStartPosition + new Vector3(offset, 0f, 0f);
        }

        private void ApplyWheelRotations()
        {
            if (wheels == null)
            {
                return;
            }

            for (int i = 0; i < wheels.Length; i++)
            {
                if (wheels[i] != null)
                {
                    wheels[i].localRotation = wheelRotations[i] * Quaternion.AngleAxis(wheelAngles[i], wheelAxis);
                }
            }
        }

        /// <summary>
        /// Wheels start at angle 0. The arrays grow when unlockAngle is replaced by a longer one,
        /// keeping the angles already set.
        /// </summary>
        private void EnsureWheels()
        {
            int count = WheelCount;
            if (wheelAngles == null || wheelAngles.Length != count)
            {
                var angles = new float[count];
                var targets = new float[count];
                if (wheelAngles != null)
                {
                    Array.Copy(wheelAngles, angles, Math.Min(count, wheelAngles.Length));
                    Array.Copy(targetAngles, targets, Math.Min(count, targetAngles.Length));
                }
                wheelAngles = angles;
                targetAngles = targets;
            }

            if (wheels != null && (wheelRotations == null || wheelRotations.Length != wheels.Length))
            {
                wheelRotations = new Quaternion[wheels.Length];
                for (int i = 0; i < wheels.Length; i++)
                {
                    wheelRotations[i] = wheels[i] != null ? wheels[i].localRotation : Quaternion.identity;
                }
            }
        }

        /// <summary>
        /// The angle brought into [-180, 180), so 200 is -160.
        /// </summary>
        private static float NormalizeAngle(float angle)
        {
            angle %= 360f;
            if (angle >= 180f)
            {
                angle -= 360f;
            }
            else if (angle < -180f)
            {
                angle += 360f;
            }
            return angle;
        }

        private static float DeltaAngle(float current, float target)
        {
            return NormalizeAngle(target - current);
        }
    }
}
