// Stand-in for the Mixpanel analytics client (not Mixpanel's code): nothing is sent; each tracked event is kept in
// Tracked, with its properties, the super properties registered once and the duration of a timed event, and printed.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace mixpanel
{
    public class Value
    {
        private readonly object plain;
        private readonly Dictionary<string, Value> properties = new Dictionary<string, Value>();

        public Value()
        {
        }

        public Value(string value) { plain = value; }
        public Value(int value) { plain = value; }
        public Value(long value) { plain = value; }
        public Value(float value) { plain = value; }
        public Value(double value) { plain = value; }
        public Value(bool value) { plain = value; }

        public Value this[string key]
        {
            get { return properties.TryGetValue(key, out var v) ? v : null; }
            set { properties[key] = value; }
        }

        public bool ContainsKey(string key)
        {
            return properties.ContainsKey(key);
        }

        public override string ToString()
        {
            if (plain != null)
            {
                return plain is bool b ? (b ? "true" : "false") : string.Format(CultureInfo.InvariantCulture, "{0}", plain);
            }
            return "{" + string.Join(", ", properties.Select(p => p.Key + ": " + p.Value)) + "}";
        }
    }

    public sealed class TrackedEvent
    {
        public string Name;
        public Value Properties;
    }

    public static class Mixpanel
    {
        public static readonly List<TrackedEvent> Tracked = new List<TrackedEvent>();
        private static readonly Dictionary<string, Value> SuperProperties = new Dictionary<string, Value>();
        private static readonly Dictionary<string, float> TimedEvents = new Dictionary<string, float>();

        public static void StartTimedEvent(string eventName)
        {
            TimedEvents[eventName] = Time.realtimeSinceStartup;
        }

        public static void RegisterOnce(string key, Value value)
        {
            if (!SuperProperties.ContainsKey(key))
            {
                SuperProperties[key] = value;
                Host.Print("Mixpanel: register " + key + " = " + value);
            }
        }

        public static void Track(string eventName, Value properties)
        {
            var sent = properties ?? new Value();
            foreach (var p in SuperProperties.Where(p => !sent.ContainsKey(p.Key)))
            {
                sent[p.Key] = p.Value;
            }
            if (TimedEvents.TryGetValue(eventName, out var start))
            {
                sent["$duration"] = new Value(Time.realtimeSinceStartup - start);
                TimedEvents.Remove(eventName);
            }
            Tracked.Add(new TrackedEvent { Name = eventName, Properties = sent });
            Host.Print("Mixpanel: " + eventName + " " + sent);
        }
    }
}
