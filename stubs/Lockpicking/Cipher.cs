// Replacement of the lockpicking asset's Cipher, written from the game's calls to it (not the asset's source).
using System;
using UnityEngine;

namespace Lockpicking
{
    /// <summary>
    /// A combination lock of wheels, one per entry of unlockAngle, that turn in steps of 40 degrees
    /// (nine symbols round). It opens when every wheel stands at its unlock angle; trying it
    /// otherwise makes it shake until StopShaking. Once open it stays open and the wheels no longer
    /// turn.
    /// </summary>
    public class Cipher : MonoBehaviour
    {
        /// <summary>
        /// The angle each wheel must stand at. Puzzle spawners replace the whole array through their
        /// "SetCipherUnlockRPC", with angles from -160 to 160.
        /// </summary>
        public float[] unlockAngle = new float[6];

        public bool isOpen = false;

        private const float StepAngle = 40f;
        private const float TurnSpeed = 240f;
        private const float ShakeDistance = 0.01f;

        private int activeWheel;
        private float[] wheelAngles = new float[0];
        private float[] targetAngles = new float[0];
        private bool shaking;
        private Vector3 restPosition;

        private int WheelCount => unlockAngle.Length;

        /// <summary>
        /// The wheel left of the active one, wrapping round to the last.
        /// </summary>
        public int PrevWheelIndex => (activeWheel - 1 + WheelCount) % WheelCount;

        /// <summary>
        /// The wheel right of the active one, wrapping round to the first.
        /// </summary>
        public int NextWheelIndex => (activeWheel + 1) % WheelCount;

        private void Update()
        {
            EnsureWheels();
            float maxTurn = TurnSpeed * Time.deltaTime;
            for (int i = 0; i < wheelAngles.Length; i++)
            {
                float difference = DeltaAngle(wheelAngles[i], targetAngles[i]);
                wheelAngles[i] = Math.Abs(difference) <= maxTurn ? targetAngles[i] : Normalize(wheelAngles[i] + Math.Sign(difference) * maxTurn);
            }

            if (shaking)
            {
                transform.localPosition = restPosition + new Vector3((float)Math.Sin(Time.time * 40f) * ShakeDistance, 0f, 0f);
            }
        }

        /// <summary>
        /// A wheel caught mid-turn when the panel closes finishes its step at once.
        /// </summary>
        private void OnDisable()
        {
            Array.Copy(targetAngles, wheelAngles, wheelAngles.Length);
            StopShaking();
        }

        public void SelectWheel(int index)
        {
            activeWheel = index;
        }

        /// <summary>
        /// Starts turning the active wheel one step, up for a positive direction and down for a
        /// negative one. Calls while the wheel is still turning are ignored, so holding a key turns
        /// it one step after another.
        /// </summary>
        public void MoveActiveWheel(int direction)
        {
            EnsureWheels();
            if (isOpen || wheelAngles[activeWheel] != targetAngles[activeWheel])
            {
                return;
            }
            targetAngles[activeWheel] = Normalize(targetAngles[activeWheel] + Math.Sign(direction) * StepAngle);
        }

        /// <summary>
        /// Opens the cipher when every wheel stands at its unlock angle; otherwise the lock shakes.
        /// </summary>
        public void TryOpen()
        {
            EnsureWheels();
            if (isOpen)
            {
                return;
            }
            bool solved = true;
            for (int i = 0; i < WheelCount; i++)
            {
                solved &= Math.Abs(DeltaAngle(wheelAngles[i], unlockAngle[i])) < 0.5f;
            }
            if (solved)
            {
                isOpen = true;
                StopShaking();
            }
            else if (!shaking)
            {
                shaking = true;
                restPosition = transform.localPosition;
            }
        }

        public void StopShaking()
        {
            if (shaking)
            {
                shaking = false;
                transform.localPosition = restPosition;
            }
        }

        /// <summary>
        /// Wheels start at angle 0; a longer unlockAngle from a spawner adds wheels.
        /// </summary>
        private void EnsureWheels()
        {
            if (wheelAngles.Length != WheelCount)
            {
                Array.Resize(ref wheelAngles, WheelCount);
                Array.Resize(ref targetAngles, WheelCount);
            }
        }

        /// <summary>
        /// The angle brought into [-180, 180), so 200 is -160.
        /// </summary>
        private static float Normalize(float angle)
        {
            angle %= 360f;
            return angle >= 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
        }

        private static float DeltaAngle(float current, float target)
        {
            return Normalize(target - current);
        }
    }
}
