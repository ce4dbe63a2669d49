// Stand-in for fastJSON's JSON class (the singleton API of fastJSON 2.0.x); the rest of fastJSON is in src. Parsing is handed to System.Text.Json.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace fastJSON
{
	public class JSON
	{
		public static readonly JSON Instance = new JSON();

		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			PropertyNameCaseInsensitive = true,
			NumberHandling = JsonNumberHandling.AllowReadingFromString,
		};

		public T ToObject<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}
}
