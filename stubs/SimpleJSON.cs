// Stand-in for the SimpleJSON library: only the members the game's scripts call. Parsing is handed
// to System.Text.Json; a missing key or index gives a node that == null and reads 0, false and "".
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement);
    }

    public class JSONNode
    {
        readonly JsonElement? element;

        internal JSONNode(JsonElement? element)
        {
            this.element = element;
        }

        JsonValueKind Kind => element?.ValueKind ?? JsonValueKind.Undefined;

        public JSONNode this[string key] => new JSONNode(Kind == JsonValueKind.Object && element.Value.TryGetProperty(key, out JsonElement e) ? e : null);

        public JSONNode this[int index] => new JSONNode(index >= 0 && index < Count && Kind == JsonValueKind.Array ? element.Value[index] : null);

        public int Count => Kind == JsonValueKind.Array ? element.Value.GetArrayLength() : 0;

        public string Value => Kind switch
        {
            JsonValueKind.String => element.Value.GetString(),
            JsonValueKind.Undefined or JsonValueKind.Null => "",
            _ => element.Value.GetRawText(),
        };

        public int AsInt => (int)AsFloat;
        public float AsFloat => float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
        /// <summary>
        /// Only the exact text true reads as true here, while SimpleJSON's own AsBool also accepts
        /// other casings through bool.TryParse and treats other non-empty values as true.
        /// </summary>
        public bool AsBool => Value == "true";
        public JSONNode AsObject => this;

        public static implicit operator string(JSONNode node) => node?.Value;

        public static bool operator ==(JSONNode node, object other) => other == null ? node is null || node.element == null : ReferenceEquals(node, other);
        public static bool operator !=(JSONNode node, object other) => !(node == other);
        public override bool Equals(object other) => this == other;
        public override int GetHashCode() => element.GetHashCode();
    }
}
