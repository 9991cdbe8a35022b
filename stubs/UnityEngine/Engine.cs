// Stand-in for the Unity engine: time, keyboard, coroutine waits, animation, rendering, sound,
// particles, GUI and the UI texts and images. Nothing is drawn and no sound is played: each keeps
// the state that the scripts set and read.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts 0.02 s here, so Update and FixedUpdate share one step and Time.time is
        /// the frame count times 0.02. In Unity, deltaTime varies with each rendered frame.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
        public static float fixedDeltaTime => 0.02f;
        public static float time => Host.frame * deltaTime;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these eleven keys exist in this stub, unlike Unity's full KeyCode list, so any
        /// other key name fails to parse.
        /// </summary>
        Space, LeftControl, LeftShift, W, S, A, D, Q, E, R, F
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Host.held.Contains(key);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly List<(float Time, string Method)> events = new List<(float, string)>();
        private float played; // seconds this Animator has been enabled

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        /// <summary>
        /// Host call: an event of the clip, sent with SendMessage once the Animator has been
        /// enabled for that long.
        /// </summary>
        public void AddEvent(float time, string methodName) => events.Add((time, methodName));

        internal void Play(float deltaTime)
        {
            float before = played;
            played += deltaTime;
            foreach ((float time, string method) in events)
            {
                if (before < time && time <= played)
                {
                    gameObject.SendMessage(method);
                }
            }
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader shader))
            {
                shaders[name] = shader = new Shader { name = name };
            }
            return shader;
        }
    }

    public class Material : Object
    {
        public Shader shader;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material ownMaterial;

        public Material material => ownMaterial ??= new Material(); // its own, made on first read
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public float emissionRate; // particles per second
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This stub returns a fixed 1920 by 1080, whereas Unity reports the real window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;

        public static void DrawTexture(Rect position, Texture2D image)
        {
        }
    }

    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}
