// Plain stand-in for the Unity engine: assets, components and yield instructions, keeping the state
// that the scripts read back. Nothing is drawn, played or simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color;

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
        public override string ToString() => name + " " + string.Join(" ", floats.Select(f => f.Key + " " + f.Value.ToString("F4"))) + " " + color;
    }

    public class Renderer : Component
    {
        public Material[] materials = new Material[0];
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public static Camera[] allCameras => GameObject.all.Where(g => g.inScene && g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray();
    }

    public class Collider : Component { }

    public class Canvas : Behaviour { }

    /// <summary>
    /// Every animation lasts one second.
    /// </summary>
    public class Animation : Behaviour
    {
        float endTime = -1;
        public bool isPlaying => Time.time < endTime;
        public void Play() => endTime = Time.time + 1;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>
    /// Plays for the clip's length, or for as long as it loops.
    /// </summary>
    public class AudioSource : Behaviour
    {
        float playTime = float.NaN, level = 1;
        public AudioClip clip;
        public bool loop;

        public float volume { get => level; set => level = Math.Clamp(value, 0, 1); }
        public bool isPlaying => clip && (loop ? !float.IsNaN(playTime) : Time.time < playTime + clip.length);
        public void Play() => playTime = Time.time;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate { }
    public class WaitForEndOfFrame { }
}
