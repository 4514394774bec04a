using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SDK.Scripts.Utils
{
	/// <summary>
	/// JSON text into objects: public properties by name in any case; numbers may come as text, and
	/// a string property takes any value as its text.
	/// </summary>
	public static class Json
	{
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions {
			PropertyNameCaseInsensitive = true,
			NumberHandling = JsonNumberHandling.AllowReadingFromString,
			Converters = { new TextConverter () }
		};

		public static T Deserialize<T> (string json)
		{
			return JsonSerializer.Deserialize<T> (json, options);
		}

		private class TextConverter : JsonConverter<string>
		{
			public override string Read (ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions opt)
			{
				if (reader.TokenType == JsonTokenType.String) {
					return reader.GetString ();
				}
				using (JsonDocument doc = JsonDocument.ParseValue (ref reader)) {
					return doc.RootElement.GetRawText ();
				}
			}

			public override void Write (Utf8JsonWriter writer, string value, JsonSerializerOptions opt)
			{
				writer.WriteStringValue (value);
			}
		}
	}
}

namespace ZGJson
{
	/// <summary>
	/// The same reader under the name GameCommon imports.
	/// </summary>
	public static class Json
	{
		public static T Deserialize<T> (string json)
		{
			return SDK.Scripts.Utils.Json.Deserialize<T> (json);
		}
	}
}
