// A stand-in replacement for the Boomlagoon JSON library, written from the game's callers; parsing is handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONValue
    {
        private readonly List<JSONValue> array;

        public JSONValue(string str)
        {
            Type = str == null ? JSONValueType.Null : JSONValueType.String;
            Str = str;
        }

        public JSONValue(double number)
        {
            Type = JSONValueType.Number;
            Number = number;
        }

        public JSONValue(bool boolean)
        {
            Type = JSONValueType.Boolean;
            Boolean = boolean;
        }

        public JSONValue(JSONObject obj)
        {
            Type = obj == null ? JSONValueType.Null : JSONValueType.Object;
            Obj = obj;
        }

        private JSONValue(JSONValueType type, List<JSONValue> array)
        {
            Type = type;
            this.array = array;
        }

        public JSONValueType Type { get; private set; }
        public string Str { get; set; }
        public double Number { get; set; }
        public bool Boolean { get; set; }
        public JSONObject Obj { get; set; }

        public static implicit operator JSONValue(string str)
        {
            return new JSONValue(str);
        }

        public static implicit operator JSONValue(double number)
        {
            return new JSONValue(number);
        }

        public static implicit operator JSONValue(bool boolean)
        {
            return new JSONValue(boolean);
        }

        public static implicit operator JSONValue(JSONObject obj)
        {
            return new JSONValue(obj);
        }

        internal static JSONValue FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.String: return new JSONValue(element.GetString());
                case JsonValueKind.Number: return new JSONValue(element.GetDouble());
                case JsonValueKind.True: return new JSONValue(true);
                case JsonValueKind.False: return new JSONValue(false);
                case JsonValueKind.Object: return new JSONValue(JSONObject.FromElement(element));
                case JsonValueKind.Array:
                    List<JSONValue> items = new List<JSONValue>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        items.Add(FromElement(item));
                    }
                    return new JSONValue(JSONValueType.Array, items);
                default: return new JSONValue(JSONValueType.Null, null);
            }
        }

        internal static void Write(Utf8JsonWriter writer, JSONValue value)
        {
            JSONValueType type = value == null ? JSONValueType.Null : value.Type;
            switch (type)
            {
                case JSONValueType.String: writer.WriteStringValue(value.Str); break;
                case JSONValueType.Boolean: writer.WriteBooleanValue(value.Boolean); break;
                case JSONValueType.Object: value.Obj.Write(writer); break;
                case JSONValueType.Number:
                    if (double.IsFinite(value.Number))
                    {
                        writer.WriteNumberValue(value.Number); // invariant culture, round-trippable
                    }
                    else
                    {
                        writer.WriteNullValue();
                    }
                    break;
                case JSONValueType.Array:
                    writer.WriteStartArray();
                    foreach (JSONValue item in value.array)
                    {
                        Write(writer, item);
                    }
                    writer.WriteEndArray();
                    break;
                default: writer.WriteNullValue(); break;
            }
        }

        // Relaxed escaping keeps accented text (French locale files) readable; output is still valid JSON.
        private static readonly JsonWriterOptions WriterOptions = new JsonWriterOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        internal static string ToJson(System.Action<Utf8JsonWriter> write)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, WriterOptions))
                {
                    write(writer);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public override string ToString()
        {
            return ToJson(writer => Write(writer, this));
        }
    }

    public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
    {
        private static readonly JsonDocumentOptions Options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        // A list keeps insertion order; the game's objects are small, so lookup by scan is fine.
        private readonly List<KeyValuePair<string, JSONValue>> values = new List<KeyValuePair<string, JSONValue>>();

        public JSONValue this[string key]
        {
            get
            {
                int index = IndexOf(key);
                return index < 0 ? null : values[index].Value;
            }
            set
            {
                Add(key, value);
            }
        }

        public void Add(string key, JSONValue value)
        {
            int index = IndexOf(key);
            if (index < 0)
            {
                values.Add(new KeyValuePair<string, JSONValue>(key, value));
            }
            else
            {
                values[index] = new KeyValuePair<string, JSONValue>(key, value);
            }
        }

        public bool ContainsKey(string key)
        {
            return IndexOf(key) >= 0;
        }

        /// <summary>Returns the parsed object, or null if the text is not valid JSON or not an object.</summary>
        public static JSONObject Parse(string jsonString)
        {
            if (string.IsNullOrWhiteSpace(jsonString))
            {
                return null;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(jsonString, Options))
                {
                    return document.RootElement.ValueKind == JsonValueKind.Object ? FromElement(document.RootElement) : null;
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        internal static JSONObject FromElement(JsonElement element)
        {
            JSONObject obj = new JSONObject();
            foreach (JsonProperty property in element.EnumerateObject())
            {
                obj.Add(property.Name, JSONValue.FromElement(property.Value));
            }
            return obj;
        }

        internal void Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (KeyValuePair<string, JSONValue> pair in values)
            {
                writer.WritePropertyName(pair.Key);
                JSONValue.Write(writer, pair.Value);
            }
            writer.WriteEndObject();
        }

        public override string ToString()
        {
            return JSONValue.ToJson(Write);
        }

        public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator()
        {
            return values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private int IndexOf(string key)
        {
            return values.FindIndex(pair => pair.Key == key);
        }
    }
}
