using Newtonsoft.Json;

namespace PocoCore
{
    public partial class PocoJson
    {
        /// <summary>
        /// JSON text of a reply: dictionaries become objects, lists and arrays become arrays, and
        /// strings, numbers, bools and null keep their JSON forms.
        /// </summary>
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
