// A plain stand-in for Unity, not the engine: no sound is made; the speaker writes one line for
// each sound that starts.
using System;

namespace UnityEngine
{
    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string theName, int theLengthSamples, int theChannels, int theFrequency, bool theStream)
        {
            return new AudioClip { name = theName };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound: " + clip.name + (loop ? " (looping)" : ""));
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip theClip, float theVolumeScale)
        {
            Console.WriteLine("sound: " + theClip.name);
        }
    }
}
