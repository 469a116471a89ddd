/*
 * PhotonTransformView whose position, rotation and scale syncing switch together; while off, its
 * own flag also skips the base Update.
 */
using Photon.Pun;



    public class MyPUNTransformView : PhotonTransformView {
        /// <summary>
        /// This field hides the component's enabled property, so setting it does not turn the Unity
        /// component off.
        /// </summary>
        public bool enabled = true;

        public void enable() {
            m_SynchronizePosition = true;
            m_SynchronizeRotation = true;
            m_SynchronizeScale = true;
            this.enabled = true;
        }

        public void disable() {
            m_SynchronizePosition = false;
            m_SynchronizeRotation = false;
            m_SynchronizeScale = false;
            this.enabled = false;
        }

        private void Update() {
            if (enabled) {
                base.Update();
            }
        }
}
