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
            AudioSource = script.gameObject.AddComponent<AudioSource>();
            AudioSource.loop = true;
            AudioSource.clip = clip;
            AudioSource.playOnAwake = false;
            AudioSource.volume = 0.0f;
            TargetVolume = 1.0f;
        }

        /// <summary>
        /// Start the loop (from silence if it was stopped) and fade toward targetVolume
        /// </summary>
        public void Play(float targetVolume)
        {
            if (!AudioSource.isPlaying)
            {
                AudioSource.volume = 0.0f;
                AudioSource.Play();
            }
            TargetVolume = targetVolume;
        }

        /// <summary>
        /// Stop the loop
        /// </summary>
        public void Stop()
        {
            // Stop only sets TargetVolume to zero; it does not touch the AudioSource.
            TargetVolume = 0.0f;
        }

        /// <summary>
        /// Move the volume toward the target, one unit per second; at zero after Stop the source stops
        /// </summary>
        public void Update()
        {
            float step = Time.deltaTime;
            if (AudioSource.volume < TargetVolume)
            {
                AudioSource.volume = (AudioSource.volume + step > TargetVolume ? TargetVolume : AudioSource.volume + step);
            }
            else if (AudioSource.volume > TargetVolume)
            {
                AudioSource.volume = (AudioSource.volume - step < TargetVolume ? TargetVolume : AudioSource.volume - step);
            }
            if (TargetVolume == 0.0f && AudioSource.volume == 0.0f && AudioSource.isPlaying)
            {
                AudioSource.Stop();
            }
        }
    }
}
