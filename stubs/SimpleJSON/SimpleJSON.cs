// Stand-in for SimpleJSON (JSON, JSONNode); the parsing is done by System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		private static readonly JsonDocumentOptions s_Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
			{
				return null;
			}
			return new JSONNode(JsonDocument.Parse(aJSON, s_Options).RootElement);
		}
	}

	// A missing key or index gives a node whose Value is "", as SimpleJSON's lazy nodes do.
	public class JSONNode
	{
		private readonly JsonElement? m_Element;

		internal JSONNode(JsonElement? element)
		{
			m_Element = element;
		}

		/// <summary>
		/// Read-only here: SimpleJSON's indexers and Value also have setters that add or change
		/// children, which these nodes lack.
		/// </summary>
		public virtual JSONNode this[string aKey]
		{
			get
			{
				JsonElement value;
				return new JSONNode(m_Element is JsonElement e && e.ValueKind == JsonValueKind.Object && e.TryGetProperty(aKey, out value) ? value : (JsonElement?)null);
			}
		}

		public virtual JSONNode this[int aIndex]
		{
			get
			{
				return new JSONNode(m_Element is JsonElement e && e.ValueKind == JsonValueKind.Array && aIndex >= 0 && aIndex < e.GetArrayLength() ? e[aIndex] : (JsonElement?)null);
			}
		}

		public virtual string Value
		{
			get
			{
				if (!(m_Element is JsonElement e))
				{
					return "";
				}
				switch (e.ValueKind)
				{
					case JsonValueKind.String: return e.GetString();
					case JsonValueKind.Number:
					case JsonValueKind.True:
					case JsonValueKind.False: return e.GetRawText();
					default: return "";
				}
			}
		}

		public virtual int Count
		{
			get
			{
				if (!(m_Element is JsonElement e))
				{
					return 0;
				}
				return e.ValueKind == JsonValueKind.Array ? e.GetArrayLength() : e.ValueKind == JsonValueKind.Object ? e.EnumerateObject().Count() : 0;
			}
		}
	}
}
