// Stand-in for LitJSON: the JsonWriter, JsonReader and JsonToken members that Global.sj, sjplus and
// sjread use for the card config. Writing and tokenising are handed on to System.Text.Json.
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace LitJson
{
    public enum JsonToken { None, ObjectStart, PropertyName, ObjectEnd, ArrayStart, ArrayEnd, Int, Long, Double, String, Boolean, Null }

    public class JsonWriter
    {
        readonly StringBuilder sb;
        bool first = true;
        public JsonWriter(StringBuilder sb) { this.sb = sb; }
        public void WriteObjectStart() { sb.Append('{'); first = true; }
        public void WriteObjectEnd() { sb.Append('}'); }
        public void WritePropertyName(string name)
        {
            if (!first) sb.Append(',');
            first = false;
            sb.Append(JsonSerializer.Serialize(name)).Append(':');
        }
        public void Write(string value) => sb.Append(value == null ? "null" : JsonSerializer.Serialize(value));
    }

    public class JsonReader
    {
        readonly List<(JsonToken, object)> tokens = new List<(JsonToken, object)>();
        int pos = -1;

        public JsonReader(string json)
        {
            var r = new Utf8JsonReader(Encoding.UTF8.GetBytes(json));
            while (r.Read())
            {
                switch (r.TokenType)
                {
                    case JsonTokenType.StartObject: tokens.Add((JsonToken.ObjectStart, null)); break;
                    case JsonTokenType.EndObject: tokens.Add((JsonToken.ObjectEnd, null)); break;
                    case JsonTokenType.StartArray: tokens.Add((JsonToken.ArrayStart, null)); break;
                    case JsonTokenType.EndArray: tokens.Add((JsonToken.ArrayEnd, null)); break;
                    case JsonTokenType.PropertyName: tokens.Add((JsonToken.PropertyName, r.GetString())); break;
                    case JsonTokenType.String: tokens.Add((JsonToken.String, r.GetString())); break;
                    case JsonTokenType.Number:
                        // Integers outside the int range come out as Double here, whereas LitJSON
                        // gives Long for them, so JsonToken.Long never appears.
                        if (r.TryGetInt32(out int i)) tokens.Add((JsonToken.Int, i)); else tokens.Add((JsonToken.Double, r.GetDouble()));
                        break;
                    case JsonTokenType.True: tokens.Add((JsonToken.Boolean, true)); break;
                    case JsonTokenType.False: tokens.Add((JsonToken.Boolean, false)); break;
                    case JsonTokenType.Null: tokens.Add((JsonToken.Null, null)); break;
                }
            }
        }

        public bool Read() => ++pos < tokens.Count;
        public JsonToken Token => pos < tokens.Count ? tokens[pos].Item1 : JsonToken.None;
        public object Value => pos < tokens.Count ? tokens[pos].Item2 : null;
    }
}
