using UnityEngine;

namespace DigitalRuby.RainMaker
{
    /// <summary>
    /// Looping audio source helper
    /// </summary>
    public class LoopingAudioSource
    {
        /// <summary>
        /// Audio source
        /// </summary>
        public AudioSource AudioSource { get; private set; }

        /// <summary>
        /// Target volume
        /// </summary>
        public float TargetVolume { get; private set; }

        public LoopingAudioSource(MonoBehaviour script, AudioClip clip)
        {

        }

        public void Play(float targetVolume)
        {

        }

        /// <summary>
        /// Stop the loop
        /// </summary>
        public void Stop()
        {
            // Stop only sets TargetVolume to zero; it does not touch the AudioSource.
            TargetVolume = 0.0f;
        }

        public void Update()
        {
        }
    }
}
