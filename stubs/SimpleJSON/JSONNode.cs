// Stand-in for the SimpleJSON library: a parsed JSON value. A missing key or index gives an empty node
// (Count 0, null string); string comparison and conversion use the value without quotes.
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		private JsonElement mElement;
		private bool mMissing;

		internal JSONNode(JsonElement element)
		{
			mElement = element;
		}

		private JSONNode()
		{
			mMissing = true;
		}

		public JSONNode this[string key]
		{
			get
			{
				JsonElement child;
				if (!mMissing && mElement.ValueKind == JsonValueKind.Object && mElement.TryGetProperty(key, out child))
					return new JSONNode(child);
				return new JSONNode();
			}
		}

		public JSONNode this[int index]
		{
			get
			{
				if (index >= 0 && index < Count)
					return new JSONNode(mElement[index]);
				return new JSONNode();
			}
		}

		public int Count
		{
			get
			{
				return mMissing ? 0 : mElement.ValueKind == JsonValueKind.Array ? mElement.GetArrayLength() : 0;
			}
		}

		/// <summary>The value as text: a string without its quotes, a number or literal as written, JSON for the rest.</summary>
		public string Value
		{
			get
			{
				if (mMissing)
					return null;
				if (mElement.ValueKind == JsonValueKind.String)
					return mElement.GetString();
				return mElement.GetRawText();
			}
		}

		public static implicit operator string(JSONNode node)
		{
			return node == null ? null : node.Value;
		}

		public static bool operator ==(JSONNode node, object other)
		{
			if (ReferenceEquals(node, null))
				return other == null;
			if (other is string)
				return node.Value == (string)other;
			return ReferenceEquals(node, other);
		}

		public static bool operator !=(JSONNode node, object other)
		{
			return !(node == other);
		}

		public override bool Equals(object other)
		{
			return this == other;
		}

		public override int GetHashCode()
		{
			return Value == null ? 0 : Value.GetHashCode();
		}

		/// <summary>The node as JSON text: strings keep their quotes.</summary>
		public override string ToString()
		{
			return mMissing ? "" : mElement.GetRawText();
		}
	}
}
