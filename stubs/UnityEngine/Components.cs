// Stand-in for the Unity engine: the built-in components and assets the scripts use. Nothing is drawn,
// heard or simulated; each keeps the state the scripts set so that others, and tests, can read it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class AudioClip : Object
    {
        public int samples { get; private set; }

        public int frequency { get; private set; }

        /// <summary>In seconds.</summary>
        public float length => (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    /// <summary>A silent player: a playing source moves on with the frames and stops at its clip's end.</summary>
    public class AudioSource : Behaviour
    {
        internal bool awoken;

        public AudioClip clip;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        /// <summary>The play position in seconds.</summary>
        public float time { get; set; }

        public int timeSamples => (int)(time * clip.frequency);

        public void Play()
        {
            isPlaying = clip != null;
        }

        internal void Advance(float deltaTime)
        {
            if (!isPlaying)
                return;
            time += deltaTime;
            if (time >= clip.length)
            {
                time = clip.length;
                isPlaying = false;
            }
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class ParticleSystem : Component
    {
        float gravity;

        public bool isPlaying { get; private set; }

        public float startSpeed { get; set; }

        public MainModule main => new MainModule(this);

        public void Play()
        {
            isPlaying = true;
        }

        /// <summary>Writes through to its particle system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float gravityModifier
            {
                get => system.gravity;
                set => system.gravity = value;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Texture : Object
    {
    }

    /// <summary>Holds the shader properties set on it; one never set reads as its default.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        T Get<T>(string name) => properties.TryGetValue(name, out object value) ? (T)value : default;

        public void SetTexture(string name, Texture value) => properties[name] = value;

        public Texture GetTexture(string name) => Get<Texture>(name);

        public void SetInt(string name, int value) => properties[name] = value;

        public int GetInt(string name) => Get<int>(name);

        public void SetFloat(string name, float value) => properties[name] = value;

        public float GetFloat(string name) => Get<float>(name);

        public void SetColor(string name, Color value) => properties[name] = value;

        public Color GetColor(string name) => Get<Color>(name);
    }

    /// <summary>No physics runs; the velocity is only kept.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponentAttribute : Attribute
    {
        public readonly Type type;

        public RequireComponentAttribute(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }

    public class AddComponentMenuAttribute : Attribute
    {
        public AddComponentMenuAttribute(string menuName)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public Material material = new Material();
        public Color color = Color.white;
    }
}
