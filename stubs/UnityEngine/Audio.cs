// Stand-in for Unity's audio (AudioSource, AudioClip, UnityEngine.Audio): nothing is heard; what was played is recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        // Stand-in reader: each Play (the clip) and PlayOneShot (its clip), in order.
        public List<AudioClip> played => playedList ??= new List<AudioClip>();
        [NonSerialized] List<AudioClip> playedList;

        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { played.Add(clip); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
