// Stand-in for LitJson's JsonMapper.ToObject<T>, handing on to Newtonsoft.Json: public fields and properties
// are filled from the members of the JSON object.
namespace LitJson
{
    public static class JsonMapper
    {
        public static T ToObject<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
    }
}
