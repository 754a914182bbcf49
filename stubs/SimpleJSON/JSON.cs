// Stand-in for the SimpleJSON library: JSON.Parse, handing the parsing to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return new JSONNode(doc.RootElement.Clone());
			}
		}
	}
}
