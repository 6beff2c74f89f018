// Stand-in for System.Json's JsonArray: the array's values, in order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace System.Json
{
    public class JsonArray : JsonValue, IEnumerable<JsonValue>
    {
        internal JsonArray(JsonElement element) : base(element)
        {
        }

        public IEnumerator<JsonValue> GetEnumerator()
        {
            return mElement.EnumerateArray().Select(Create).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
