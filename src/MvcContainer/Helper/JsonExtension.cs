/*
 * Adds Deserialize and Serialize extension methods on strings and on any object, so callers can
 * write json.Deserialize<T>() or obj.Serialize(); both forward to the MvcShipping JsonConvert.
 */
namespace CalbeRo.MvcContainer
{
    /// <summary>
    /// Json序列化与反序列化的扩展方法（由MvcShipping的JsonConvert完成）
    /// </summary>
    public static class JsonExtension
    {
        public static T Deserialize<T>(this string json)
        {
            return CalbeRo.MvcShipping.Helper.JsonConvert.Deserialize<T>(json);
        }

        public static string Serialize<T>(this T obj)
        {
            return CalbeRo.MvcShipping.Helper.JsonConvert.Serialize<T>(obj);
        }
    }
}
