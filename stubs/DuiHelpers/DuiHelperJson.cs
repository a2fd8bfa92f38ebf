// Stand-in for the JSON helper of the outside helper library DuiHelpers (not available),
// handing on to Newtonsoft.Json. Text that does not parse gives null (and a log line).
using Newtonsoft.Json;

namespace DuiHelpers
{
    public static class DuiHelperJson
    {
        public static T JsonToObject<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                return default(T);
            }
        }

        public static string ObjectToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, Formatting.Indented);
        }
    }
}
