// Stand-in for the Unity engine's rendering and animation: it draws nothing. Renderers, lights
// and cameras keep their state; animators print the state they play.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A blank placeholder with a name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;

        /// <summary>The enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        /// <summary>For an orthographic camera looking along +z: 0..1 across the view, z the distance in front.</summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }
    }

    public class Canvas : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void Play(string state) { Engine.Print("[animator] " + name + " plays " + state); }
        public void CrossFade(string state, float duration) { Engine.Print("[animator] " + name + " cross-fades to " + state); }
    }

    public class Animation : Behaviour
    {
        public void Play() { Engine.Print("[animation] " + name + " plays"); }
        public void Play(string clip) { Engine.Print("[animation] " + name + " plays " + clip); }
    }

    public class AnimationClip : Object
    {
        public float length { get; }
        /// <summary>Host call: a clip with a name and a length in seconds.</summary>
        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [System.Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        /// <summary>The number of keys.</summary>
        public int length { get { return keys.Length; } }

        /// <summary>Straight lines between keys, held flat before the first and after the last.</summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (t <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return Mathf.Lerp(a.value, b.value, (t - a.time) / (b.time - a.time));
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity = 1;
        public float pointLightInnerRadius;
        public float pointLightOuterRadius = 1;
    }
}
