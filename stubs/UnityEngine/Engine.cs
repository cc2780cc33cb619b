// Stand-in for the Unity engine: time, the log, the screen, quitting, and the player loop that runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;

        /// <summary>Nothing is drawn, so there is no screen to set.</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
        }
    }

    public static class Application
    {
        public static bool isQuitting { get; internal set; }

        public static void Quit() => isQuitting = true;
    }

    /// <summary>
    /// Runs the frames in Unity's order: a playOnAwake source starts the first time its object is active,
    /// Start runs once on each enabled behaviour the first frame its object is active in the hierarchy,
    /// then Update on every such behaviour, then LateUpdate; playing sources move on with the frames.
    /// </summary>
    public static class PlayerLoop
    {
        public const float frameRate = 60f;

        internal static readonly List<Component> components = new List<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Empties the scene and sets the clock and the quit back.</summary>
        public static void Reset()
        {
            components.Clear();
            Time.time = 0f;
            Application.isQuitting = false;
        }

        /// <summary>Runs frames at frameRate for the seconds given or until the show quits; false once it has quit.</summary>
        public static bool Run(float seconds)
        {
            double frames = Math.Round(seconds * (double)frameRate);
            for (int frame = 0; frame < frames && !Application.isQuitting; frame++)
                Frame(1f / frameRate);
            return !Application.isQuitting;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Component[] scene = components.ToArray();
            foreach (AudioSource source in scene.OfType<AudioSource>())
            {
                source.Advance(deltaTime);
                if (source.playOnAwake && !source.awoken && source.clip != null && source.gameObject.activeInHierarchy)
                {
                    source.awoken = true;
                    source.Play();
                }
            }
            MonoBehaviour[] behaviours = scene.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && Running(b)))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (string message in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (behaviour.started && Running(behaviour))
                        Call(behaviour, message);
                }
            }
        }

        static bool Running(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        /// <summary>Calls the script's own method of that name, private or not, if it has one.</summary>
        internal static void Call(Component component, string message)
        {
            var key = (component.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
