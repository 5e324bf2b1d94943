/*
 * Carries one info_client_contact row as a reference through JSON: GID and LINKID strings, a
 * display name, and phone, mobile, email, fax and job text.
 */
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// 客户联系人参照（info_client_contact）
    /// </summary>
    [JsonObject]
    public class CustomContactRefModel
    {
        public string GID { get; set; }
        public string LINKID { get; set; }
        public string SHOWNAME { get; set; }
        public string TEL { get; set; }
        public string MOBILE { get; set; }
        public string EMAIL { get; set; }
        public string FAX { get; set; }
        public string JOB { get; set; }
    }
}
