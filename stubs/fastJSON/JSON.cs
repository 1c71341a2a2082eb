// Stand-in for the fastJSON library's JSON class (not served by NuGet): the members the project calls, with
// System.Text.Json doing the parsing and writing.
using System.Collections.Generic;
using System.Text.Json;

namespace fastJSON
{
	public class JSONParameters
	{
	}

	public sealed class JSON
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static JSONParameters Parameters = new JSONParameters();

		public static readonly JSON Instance = new JSON();

		/// <summary>
		/// Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, whole numbers long, other
		/// numbers double, true/false bool, null null.
		/// </summary>
		public static object Parse(string json)
		{
			using (JsonDocument document = JsonDocument.Parse(json))
				return ToValue(document.RootElement);
		}

		public static string ToJSON(object obj)
		{
			return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), options);
		}

		/// <summary>Called through Instance; a static and an instance method can't share one signature, so this
		/// one takes an optional flag for indented output.</summary>
		public string ToJSON(object obj, bool indented = false)
		{
			return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), new JsonSerializerOptions(options) { WriteIndented = indented });
		}

		public T ToObject<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, options);
		}

		static object ToValue(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					var dictionary = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						dictionary[property.Name] = ToValue(property.Value);
					return dictionary;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(ToValue(item));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long whole;
					if (element.TryGetInt64(out whole))
						return whole;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
