/*
 * Sends analytics events through the mixpanel library and drops them silently until
 * ASMixpanel.Init has marked the client ready. Each property value is converted by
 * ApplicationValues.ConvertToValue; the priority argument does not affect what is sent.
 */
using System.Collections.Generic;

namespace GaltaNo.Analytics
{
    public enum EnumPriority
    {
        Low,
        Medium,
        High
    }

    public static class ASMixpanel
    {
        public static bool isReady { get; private set; }

        public static void Init()
        {
            isReady = true;
        }
    }

    public static class Analytics
    {
        public static void SendEvent(string eventName, EnumPriority priority)
        {
            SendEvent(eventName, null, priority);
        }

        public static void SendEvent(string eventName, Dictionary<string, object> properties, EnumPriority priority = EnumPriority.Low)
        {
            if (!ASMixpanel.isReady)
            {
                return;
            }

            // An event without properties is still tracked, with an empty value object.
            var value = new mixpanel.Value();
            if (properties != null)
            {
                foreach (var property in properties)
                {
                    value[property.Key] = ApplicationValues.ConvertToValue(property.Value);
                }
            }
            mixpanel.Mixpanel.Track(eventName, value);
        }
    }
}
