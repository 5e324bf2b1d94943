/*
 * Holds one info_client_contact row for JSON exchange, with the same string fields as
 * CustomContactRefModel: GID, LINKID, display name, contact numbers, email and job.
 */
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// 往来单位联系人（info_client_contact）
    /// </summary>
    [JsonObject]
    public class InfoClientContactModel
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
