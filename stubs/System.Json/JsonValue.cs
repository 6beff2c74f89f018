// Stand-in for System.Json's JsonValue, on System.Text.Json: Parse, this[key] and ToString() in System.Json's form.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace System.Json
{
    public class JsonValue
    {
        internal JsonElement mElement;

        internal JsonValue(JsonElement element)
        {
            mElement = element;
        }

        public static JsonValue Parse(string jsonString)
        {
            return Create(JsonDocument.Parse(jsonString).RootElement);
        }

        // JSON null 은 null, 배열은 JsonArray
        internal static JsonValue Create(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.Array:
                    return new JsonArray(element);
                default:
                    return new JsonValue(element);
            }
        }

        public JsonValue this[string key]
        {
            get
            {
                JsonElement value;
                // A missing key throws KeyNotFoundException, as in System.Json. A non-object
                // throws it too here, where System.Json throws InvalidOperationException.
                if (mElement.ValueKind != JsonValueKind.Object || !mElement.TryGetProperty(key, out value))
                    throw new KeyNotFoundException(key);
                return Create(value);
            }
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            Write(text, mElement);
            return text.ToString();
        }

        // 문자열은 따옴표, 객체 키는 서수 순서, ':' 와 ',' 뒤에 공백 하나
        static void Write(StringBuilder text, JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    text.Append('{');
                    string separator = "";
                    foreach (JsonProperty property in element.EnumerateObject().OrderBy(x => x.Name, StringComparer.Ordinal))
                    {
                        text.Append(separator);
                        WriteString(text, property.Name);
                        text.Append(": ");
                        Write(text, property.Value);
                        separator = ", ";
                    }
                    text.Append('}');
                    break;
                case JsonValueKind.Array:
                    text.Append('[');
                    separator = "";
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        text.Append(separator);
                        Write(text, item);
                        separator = ", ";
                    }
                    text.Append(']');
                    break;
                case JsonValueKind.String:
                    WriteString(text, element.GetString());
                    break;
                default:
                    text.Append(element.GetRawText());
                    break;
            }
        }

        static void WriteString(StringBuilder text, string value)
        {
            text.Append('"');
            foreach (char c in value)
            {
                if (c == '"' || c == '\\')
                    text.Append('\\').Append(c);
                else if (c < ' ')
                    text.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    text.Append(c);
            }
            text.Append('"');
        }
    }
}
