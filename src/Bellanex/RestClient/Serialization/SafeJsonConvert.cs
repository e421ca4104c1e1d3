using Newtonsoft.Json;

namespace Bellanex.RestClient.Serialization
{
    /// <summary>
    /// JSON text through Json.NET; null settings mean Json.NET's defaults.
    /// </summary>
    public static class SafeJsonConvert
    {
        public static string SerializeObject(object objectToSerialize, JsonSerializerSettings settings)
        {
            return JsonConvert.SerializeObject(objectToSerialize, settings);
        }
    }

}
