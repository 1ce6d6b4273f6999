// Stand-in for the Unity engine's audio: it plays no sound, but prints a line for each sound
// that starts, naming its object and the clip; the mixer keeps what is set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }
        /// <summary>Host call: a silent clip with a name and a length in seconds.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        float vol = 1;
        public AudioClip clip;
        public float pitch = 1;
        public bool mute;
        public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }

        void Sound(AudioClip c, float scale)
        {
            Engine.Print("[audio] " + name + " plays " + (c ? c.name : "nothing") + " at volume " + (vol * scale).ToString("0.##") + (mute ? " (muted)" : ""));
        }

        public void Play() { Sound(clip, 1); }

        public void PlayOneShot(AudioClip c) { Sound(c, 1); }
        public void PlayOneShot(AudioClip c, float volumeScale) { Sound(c, volumeScale); }
        public void Stop() { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
