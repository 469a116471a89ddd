// Stand-in for the engine's audio (AudioSource, AudioClip, AudioListener, UnityEngine.Audio.AudioMixer): nothing is played; they keep the values they are given.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
