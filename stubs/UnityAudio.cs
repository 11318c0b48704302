// Stand-in for Unity's audio (UnityEngine.AudioClip, AudioSource; UnityEngine.Audio mixers): no
// sound is made. Each play prints the clip's name; a source plays until its clip's length has passed.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A silent placeholder that lasts lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float clipEnd, shotEnd;

        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        public bool isPlaying => Time.time < shotEnd || playing && (loop || Time.time < clipEnd);

        public void Play()
        {
            playing = clip != null;
            if (!playing) return;
            clipEnd = Time.time + clip.length;
            Console.WriteLine("Audio: " + clip.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            shotEnd = Math.Max(shotEnd, Time.time + oneShot.length);
            Console.WriteLine("Audio: " + oneShot.name);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }

    public class AudioMixerGroup : Object { }

    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) => Console.WriteLine("Mixer snapshot: " + name);
    }
}
