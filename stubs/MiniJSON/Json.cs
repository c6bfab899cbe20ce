// Stand-in for MiniJSON as Fabric ships it (Fabric.Internal.ThirdParty.MiniJSON), with the member the
// game's scripts call. It hands on to System.Text.Json and gives back MiniJSON's plain objects.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace Fabric.Internal.ThirdParty.MiniJSON
{
    public static class Json
    {
        /// <summary>Parses JSON into Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long
        /// (integers), double, bool or null. Invalid JSON or null gives null.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return ToObject(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var dictionary = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject()) dictionary[property.Name] = ToObject(property.Value);
                    return dictionary;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray()) list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long integer;
                    if (element.TryGetInt64(out integer)) return integer;
                    // Past double's range (as 1e400) this gives infinity, where GetDouble would throw.
                    return double.Parse(element.GetRawText(), CultureInfo.InvariantCulture);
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
