// Replacement for MiniJSON, outside code that no registry serves: hands on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Arrays come back as List<object>, objects as Dictionary<string, object>, whole numbers as long.
		public static object Deserialize (string json)
		{
			using (JsonDocument document = JsonDocument.Parse(json))
				return Read(document.RootElement);
		}
		
		static object Read (JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(Read(item));
					return list;
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						dict[p.Name] = Read(p.Value);
					return dict;
				case JsonValueKind.Number:
					return e.TryGetInt64(out long n) ? (object)n : e.GetDouble();
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.True:
				case JsonValueKind.False:
					return e.GetBoolean();
				default:
					return null;
			}
		}
	}
}
