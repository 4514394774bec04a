// Stand-in for the SimpleJson library (SimpleJson.SimpleJson, JsonObject, JsonArray), built on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJson
{
    /// <summary>A JSON object: keys in insertion order; ToString gives its JSON text.</summary>
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString() => SimpleJson.SerializeObject(this);
    }

    /// <summary>A JSON array; ToString gives its JSON text.</summary>
    public class JsonArray : List<object>
    {
        public override string ToString() => SimpleJson.SerializeObject(this);
    }

    public static class SimpleJson
    {
        static readonly JsonWriterOptions writerOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>Objects become JsonObject, arrays JsonArray, numbers long (whole) or double.</summary>
        public static object DeserializeObject(string json)
        {
            // Malformed text throws System.Text.Json's JsonException here, whereas SimpleJson's
            // DeserializeObject throws a SerializationException.
            using (JsonDocument doc = JsonDocument.Parse(json))
                return FromElement(doc.RootElement);
        }

        public static bool TryDeserializeObject(string json, out object result)
        {
            try
            {
                result = DeserializeObject(json);
                return true;
            }
            catch (JsonException)
            {
                result = null;
                return false;
            }
        }

        static object FromElement(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject obj = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = FromElement(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    JsonArray arr = new JsonArray();
                    foreach (JsonElement item in e.EnumerateArray()) arr.Add(FromElement(item));
                    return arr;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        /// <summary>Writes dictionaries as objects, other collections as arrays, and any other object by its public fields and properties.</summary>
        public static string SerializeObject(object json)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, writerOptions))
                    Write(writer, json);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            switch (value)
            {
                case null: w.WriteNullValue(); break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case float f: w.WriteNumberValue(f); break;
                case double d: w.WriteNumberValue(d); break;
                // This case takes only type codes SByte through Int64. A ulong or a decimal falls
                // through to the reflection branch and is written as a JSON object, whereas
                // SimpleJson writes both as numbers.
                case IConvertible c when c.GetTypeCode() >= TypeCode.SByte && c.GetTypeCode() <= TypeCode.Int64: w.WriteNumberValue(c.ToInt64(null)); break;
                case IDictionary<string, object> dict:
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, object> pair in dict) { w.WritePropertyName(pair.Key); Write(w, pair.Value); }
                    w.WriteEndObject();
                    break;
                case IDictionary dict:
                    w.WriteStartObject();
                    foreach (DictionaryEntry pair in dict) { w.WritePropertyName(pair.Key.ToString()); Write(w, pair.Value); }
                    w.WriteEndObject();
                    break;
                case IEnumerable list:
                    w.WriteStartArray();
                    foreach (object item in list) Write(w, item);
                    w.WriteEndArray();
                    break;
                default:
                    w.WriteStartObject();
                    foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) { w.WritePropertyName(f.Name); Write(w, f.GetValue(value)); }
                    foreach (PropertyInfo p in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                        if (p.CanRead && p.GetIndexParameters().Length == 0) { w.WritePropertyName(p.Name); Write(w, p.GetValue(value)); }
                    w.WriteEndObject();
                    break;
            }
        }
    }
}
