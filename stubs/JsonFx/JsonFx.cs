// Stand-in for the JsonFx 1.4 library as extended for Unity (JsonFx.Json): a reader that maps JSON onto the public fields
// and properties of a type (of a JsonOptIn type, those marked JsonMember), with type converters; parsing is handed to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace JsonFx.Json
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public sealed class JsonOptInAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class JsonMemberAttribute : Attribute
	{
	}

	public abstract class JsonConverter
	{
		public abstract bool CanConvert(Type type);
		public abstract object ReadJson(Type type, Dictionary<string, object> value);
		public abstract Dictionary<string, object> WriteJson(Type type, object value);

		protected float CastFloat(object value) { return Convert.ToSingle(value, CultureInfo.InvariantCulture); }
	}

	public class JsonReaderSettings
	{
		internal readonly List<JsonConverter> converters = new List<JsonConverter>();

		public void AddTypeConverter(JsonConverter converter) { converters.Add(converter); }
	}

	public class JsonReader
	{
		readonly string json;
		readonly JsonReaderSettings settings;

		public JsonReader(string json, JsonReaderSettings settings)
		{
			this.json = json;
			this.settings = settings;
		}

		public static T Deserialize<T>(string json) { return new JsonReader(json, new JsonReaderSettings()).Deserialize<T>(); }

		public T Deserialize<T>()
		{
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				return (T)Read(typeof(T), doc.RootElement);
		}

		object Read(Type type, JsonElement e)
		{
			if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			JsonConverter converter = settings.converters.FirstOrDefault(c => c.CanConvert(type));
			if (converter != null && e.ValueKind == JsonValueKind.Object) return converter.ReadJson(type, (Dictionary<string, object>)Plain(e));
			if (type == typeof(object)) return Plain(e);
			if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (type == typeof(bool)) return e.ValueKind == JsonValueKind.String ? bool.Parse(e.GetString()) : e.GetBoolean();
			if (type.IsEnum) return e.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, e.GetInt32()) : Enum.Parse(type, e.GetString(), true);
			if (type.IsPrimitive || type == typeof(decimal))
				return Convert.ChangeType(e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText(), type, CultureInfo.InvariantCulture);
			if (type.IsArray)
			{
				JsonElement[] items = e.EnumerateArray().ToArray();
				Array a = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(Read(type.GetElementType(), items[i]), i);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(type.GetGenericArguments()[0], item));
				return list;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary d = (IDictionary)Activator.CreateInstance(type);
				foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Read(type.GetGenericArguments()[1], p.Value);
				return d;
			}
			object o = Activator.CreateInstance(type, true);
			foreach (JsonProperty p in e.EnumerateObject())
			{
				FieldInfo f = type.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
				PropertyInfo prop = f == null ? type.GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) : null;
				// An opt-in type fills only the members marked JsonMember.
				MemberInfo member = (MemberInfo)f ?? prop;
				if (member != null && type.IsDefined(typeof(JsonOptInAttribute), false) && !member.IsDefined(typeof(JsonMemberAttribute), false)) continue;
				if (f != null) f.SetValue(o, Read(f.FieldType, p.Value));
				else if (prop != null && prop.CanWrite) prop.SetValue(o, Read(prop.PropertyType, p.Value));
			}
			return o;
		}

		/// <summary>JSON as JsonFx hands it to converters: objects as dictionaries, arrays as object arrays, numbers as double.</summary>
		static object Plain(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Plain(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Plain).ToArray();
				case JsonValueKind.Number: return e.GetDouble();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
