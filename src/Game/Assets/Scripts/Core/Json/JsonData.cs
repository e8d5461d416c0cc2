/*
 * A read-only wrapper over a parsed JSON object, tagged with a key. GetNode walks nested objects
 * along a path split at a separator, and GetFloat reads numbers.
 */
using System.Collections.Generic;

namespace Game.Assets.Scripts.Core.Json
{
    public class JsonData
    {
        private readonly Dictionary<string, object> node;

        public string Key { get; private set; }

        public JsonData(string key, string json)
            : this(key, (Dictionary<string, object>)MoPubInternal.ThirdParty.MiniJSON.Json.Deserialize(json))
        {
        }

        private JsonData(string key, Dictionary<string, object> node)
        {
            Key = key;
            this.node = node;
        }

        public JsonData GetNode(string path, char separator)
        {
            var current = node;
            var key = Key;
            foreach (var part in path.Split(separator))
            {
                // Each part of the path must name a nested object; a missing key or a value that
                // is not an object throws.
                current = (Dictionary<string, object>)current[part];
                key = part;
            }
            return new JsonData(key, current);
        }

        public float GetFloat(string key)
        {
            var value = node[key];
            // The parser yields whole numbers as long and other numbers as double; both are turned
            // into float.
            return value is long ? (long)value : (float)(double)value;
        }
    }
}
