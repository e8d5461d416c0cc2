using System.Globalization;
using System.Text.Json;

namespace Game.Assets.Scripts.Core.Json
{
    // A node of JSON data: its key, its child nodes by path and its numbers.
    public class JsonData
    {
        private readonly JsonElement element;

        public string Key { get; private set; }

        public JsonData(string key, string json)
        {
            Key = key;
            using (var document = JsonDocument.Parse(json))
            {
                element = document.RootElement.Clone();
            }
        }

        private JsonData(string key, JsonElement element)
        {
            Key = key;
            this.element = element;
        }

        public JsonData GetNode(string path, char separator)
        {
            var node = element;
            var key = Key;
            foreach (var part in path.Split(separator))
            {
                node = node.GetProperty(part);
                key = part;
            }
            return new JsonData(key, node);
        }

        public float GetFloat(string key)
        {
            var value = element.GetProperty(key);
            return value.ValueKind == JsonValueKind.String
                ? float.Parse(value.GetString(), CultureInfo.InvariantCulture)
                : value.GetSingle();
        }
    }
}
