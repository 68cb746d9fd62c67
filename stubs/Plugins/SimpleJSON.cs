// Stand-in for SimpleJSON's JSON.Parse and JSONNode, handed on to System.Text.Json: a node is read by
// key, and cast to string gives its value (null where the key is missing).
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement? element;
		internal JSONNode(JsonElement? element) { this.element = element; }

		public JSONNode this[string key]
		{
			get
			{
				if (element is JsonElement e && e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out JsonElement child)) return new JSONNode(child);
				return new JSONNode(null);
			}
		}

		public static implicit operator string(JSONNode node)
		{
			if (!(node.element is JsonElement e)) return null;
			return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text) { return new JSONNode(JsonDocument.Parse(text).RootElement); }
	}
}
