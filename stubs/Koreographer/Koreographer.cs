// Stand-in for the Koreographer plug-in: loads a koreography file and, following the song's AudioSource,
// calls the callbacks registered for each track's events. The file's format is in README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace SonicBloom.Koreo
{
    public delegate void KoreographyEventCallback(KoreographyEvent koreoEvent);

    public delegate void KoreographyEventCallbackWithTime(KoreographyEvent koreoEvent, int sampleTime, int sampleDelta, DeltaSlice deltaSlice);

    /// <summary>Carries nothing: every callback gets the frame's whole slice.</summary>
    public struct DeltaSlice
    {
    }

    /// <summary>Marks a field that holds a track's id.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EventIDAttribute : Attribute
    {
    }

    /// <summary>An event from startSample to endSample (the same sample for a point) with an int, float or curve payload.</summary>
    public class KoreographyEvent
    {
        public readonly int startSample;
        public readonly int endSample;
        readonly string payload;
        readonly float[] values;

        public KoreographyEvent(int startSample, int endSample, string payload, float[] values)
        {
            this.startSample = startSample;
            this.endSample = endSample;
            this.payload = payload;
            this.values = values;
        }

        public bool HasIntPayload() => payload == "int";

        public int GetIntValue() => (int)values[0];

        public bool HasFloatPayload() => payload == "float";

        public float GetFloatValue() => values[0];

        public bool HasCurvePayload() => payload == "curve";

        /// <summary>Linear between the curve's values, which are spread evenly over the event.</summary>
        public float GetValueOfCurveAtTime(int sampleTime)
        {
            float along = endSample > startSample ? Mathf.Clamp01((float)(sampleTime - startSample) / (endSample - startSample)) : 0f;
            along *= values.Length - 1;
            int index = Math.Min((int)along, Math.Max(0, values.Length - 2));
            return values.Length == 1 ? values[0] : Mathf.Lerp(values[index], values[index + 1], along - index);
        }
    }

    /// <summary>
    /// Sits on the object with the song's AudioSource. Each frame it calls the callbacks of every event the
    /// song has reached since the last frame; a span event's callbacks run each frame the song is inside it.
    /// </summary>
    public class Koreographer : MonoBehaviour
    {
        public static Koreographer Instance { get; private set; }

        /// <summary>The song's samples per second and its length in samples.</summary>
        public int rate;
        public int length;

        readonly List<(string track, KoreographyEvent koreoEvent)> events = new List<(string, KoreographyEvent)>();
        readonly List<(string track, Delegate callback)> callbacks = new List<(string, Delegate)>();
        AudioSource music;
        int lastSample = -1;

        public Koreographer()
        {
            Instance = this;
        }

        /// <summary>Reads a koreography: rate, length, then one event a line; # starts a comment.</summary>
        public void Load(string koreography)
        {
            foreach (string line in koreography.Split('\n'))
            {
                string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "rate")
                    rate = int.Parse(words[1], CultureInfo.InvariantCulture);
                else if (words[0] == "length")
                    length = int.Parse(words[1], CultureInfo.InvariantCulture);
                else
                    events.Add((words[0], new KoreographyEvent(int.Parse(words[1], CultureInfo.InvariantCulture), int.Parse(words[2], CultureInfo.InvariantCulture), words[3],
                        words.Skip(4).Select(word => float.Parse(word, CultureInfo.InvariantCulture)).ToArray())));
            }
        }

        public void RegisterForEvents(string eventID, KoreographyEventCallback callback) => callbacks.Add((eventID, callback));

        public void RegisterForEventsWithTime(string eventID, KoreographyEventCallbackWithTime callback) => callbacks.Add((eventID, callback));

        /// <summary>Drops every callback of that object.</summary>
        public void UnregisterForAllEvents(object obj) => callbacks.RemoveAll(entry => entry.callback.Target == obj);

        void Start()
        {
            music = GetComponent<AudioSource>();
        }

        void Update()
        {
            int sample = music.timeSamples;
            foreach ((string track, KoreographyEvent koreoEvent) in events)
            {
                if (koreoEvent.startSample > sample || koreoEvent.endSample <= lastSample)
                    continue;
                foreach ((string eventID, Delegate callback) in callbacks.ToArray())
                {
                    if (eventID != track)
                        continue;
                    if (callback is KoreographyEventCallback plain)
                        plain(koreoEvent);
                    else
                        ((KoreographyEventCallbackWithTime)callback)(koreoEvent, sample, sample - lastSample, new DeltaSlice());
                }
            }
            lastSample = sample;
        }
    }
}
