/*
 * Keeps the install attribution string. The static constructor loads it from PlayerPrefs once, and
 * each new non-empty value is saved back. When Mixpanel is ready, SetAttribution registers an
 * attributed flag with RegisterOnce. If the string parses as a JSON object with a network_id key,
 * that id is registered the same way. ConvertToValue maps boxed primitives to Mixpanel values for
 * these calls.
 */
using System;
using System.Collections.Generic;
using GaltaNo.Analytics;
using MoPubInternal.ThirdParty.MiniJSON;
using UnityEngine;

namespace GaltaNo
{
    public static class ApplicationValues
    {
        private const string KEY_ATTRIBUTION = "attribution";

        static ApplicationValues()
        {
            attribution = PlayerPrefs.GetString(KEY_ATTRIBUTION, string.Empty);
        }

        public static string attribution { get; private set; }

        public static void SetAttribution(string attributionData)
        {
            // Empty or null input leaves the stored attribution unchanged.
            if (string.IsNullOrEmpty(attributionData))
            {
                return;
            }
            attribution = attributionData;
            PlayerPrefs.SetString(KEY_ATTRIBUTION, attribution);
            if (!string.IsNullOrEmpty(attribution) && ASMixpanel.isReady)
            {
                // Any stored string other than the literal false counts as attributed.
                mixpanel.Mixpanel.RegisterOnce("attributed", ConvertToValue(attribution != "false"));
            }
            // Any exception from parsing or from the key lookup is logged here, so the flag
            // registered above stays in place.
            try
            {
                var dict = Json.Deserialize(attribution) as Dictionary<string, object>;
                if (ASMixpanel.isReady && dict.ContainsKey("network_id"))
                {
                    mixpanel.Mixpanel.RegisterOnce("attribution_network_id", ConvertToValue(dict["network_id"]));
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }

        public static mixpanel.Value ConvertToValue(object obj)
        {
            // Types are tested in a fixed order; any type not listed is logged and yields null.
            if (obj is string)
            {
                return new mixpanel.Value((string)obj);
            }
            if (obj is int)
            {
                return new mixpanel.Value((int)obj);
            }
            if (obj is long)
            {
                return new mixpanel.Value((long)obj);
            }
            if (obj is float)
            {
                return new mixpanel.Value((float)obj);
            }
            if (obj is double)
            {
                return new mixpanel.Value((double)obj);
            }
            if (obj is bool)
            {
                return new mixpanel.Value((bool)obj);
            }
            Debug.LogError("Can't convert to Value: " + obj.GetType());
            return null;
        }
    }
}
