// Stand-in for the outside ILLitJson library (the JSON mapper of the host's script runtime),
// which can't be had here. It keeps the two calls the script makes and hands them on to the
// LitJson package, except that null is written "null" where the package refuses a plain value.

namespace ILLitJson
{
    public static class JsonMapper
    {
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "null";
            }
            return LitJson.JsonMapper.ToJson(obj);
        }

        public static T ToObject<T>(string json)
        {
            return LitJson.JsonMapper.ToObject<T>(json);
        }
    }
}
