// Stand-in for the single-file SimpleJSON library: the few members GameManager uses, on System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>Bad, empty or null text gives an empty node, whose lookups give empty nodes.</summary>
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return new JSONNode(null);
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text))
                    return new JSONNode(doc.RootElement.Clone());
            }
            catch (JsonException)
            {
                return new JSONNode(null);
            }
        }
    }

    public class JSONNode
    {
        protected readonly JsonElement? element;

        public JSONNode(JsonElement? element) { this.element = element; }

        /// <summary>A missing key, or a lookup on a non-object, gives an empty node.</summary>
        public JSONNode this[string key]
        {
            get
            {
                if (element is JsonElement e && e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out JsonElement child))
                    return new JSONNode(child);
                return new JSONNode(null);
            }
        }

        /// <summary>Not an array gives an empty array.</summary>
        public JSONArray AsArray
        {
            get { return new JSONArray(element is JsonElement e && e.ValueKind == JsonValueKind.Array ? e : (JsonElement?)null); }
        }

        /// <summary>A string's value, another value's JSON text, or "" for a missing node or JSON null.</summary>
        public string Value
        {
            get
            {
                if (!(element is JsonElement e) || e.ValueKind == JsonValueKind.Null) return "";
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            }
        }

        public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }

        public override string ToString() { return Value; }
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        public JSONArray(JsonElement? element) : base(element) { }

        public IEnumerator<JSONNode> GetEnumerator()
        {
            if (element is JsonElement e)
                foreach (JsonElement item in e.EnumerateArray()) yield return new JSONNode(item);
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
