// Replacement for MiniJSON, outside code that no registry serves: hands on to System.Text.Json.
using System.Linq;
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
				case JsonValueKind.Array: return e.EnumerateArray().Select(Read).ToList();
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value));
				case JsonValueKind.Number: return e.TryGetInt64(out long n) ? (object)n : e.GetDouble();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Null: return null;
				default: return e.GetBoolean();
			}
		}
	}
}
