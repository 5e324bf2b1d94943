/*
 * Pairs a right's name with a flag saying whether a user holds it.
 */
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// 用户是否拥有某一权限
    /// </summary>
    [JsonObject]
    public class UserRightRange
    {
        public string RightName { get; set; }
        public bool HasRight { get; set; }
    }
}
