// Stand-in for Prime31 (P31RestKit): Json decodes JSON text, or an already decoded object, into a class's public
// fields and properties (System.Text.Json does the work).
using System.Text.Json;

namespace Prime31
{
	public static class Json
	{
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T decode<T>(string json)
		{
			if (string.IsNullOrEmpty(json))
				return default(T);
			try
			{
				return JsonSerializer.Deserialize<T>(json, options);
			}
			catch (JsonException)
			{
				return default(T);
			}
		}

		/// <summary>Maps a decoded object (or JSON text) to T; with rootElement, the member of that name is mapped.</summary>
		public static T decodeObject<T>(object jsonObject, string rootElement)
		{
			if (jsonObject == null)
				return default(T);
			string json = jsonObject as string ?? JsonSerializer.Serialize(jsonObject, options);
			if (string.IsNullOrEmpty(rootElement))
				return decode<T>(json);
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					JsonElement root;
					if (doc.RootElement.ValueKind != JsonValueKind.Object || !doc.RootElement.TryGetProperty(rootElement, out root))
						return default(T);
					return root.Deserialize<T>(options);
				}
			}
			catch (JsonException)
			{
				return default(T);
			}
		}
	}
}
