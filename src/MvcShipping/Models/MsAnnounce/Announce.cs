using System;
using System.Linq;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsAnnounce
{
    /// <summary>
    /// Record for the sys_announce table. Properties marked with ModelDBAttribute map to columns,
    /// and unmarked ones such as CREATEUSERREF and TYPEREF are display-only values that are not
    /// written to the table.
    /// </summary>
    [JsonObject]
    public class Announce : ModelObjectBillHead
    {
        /// <summary>
        /// Every new instance gets a fresh GUID string as its primary key, so a record loaded for
        /// update must have GID overwritten with the stored value.
        /// </summary>
        private string _GID = System.Guid.NewGuid().ToString();
        /// <summary>
        /// 公告名称
        /// </summary>
        private string _NAME = string.Empty;
        /// <summary>
        /// 公告描述
        /// </summary>
        private string _DESCRIPTION = string.Empty;
        /// <summary>
        /// 公告内容
        /// </summary>
        private string _ANNOUNCECONTENT = string.Empty;
        /// <summary>
        /// 发布时间
        /// </summary>
        private DateTime _CREATETIME = DateTime.Now;
        /// <summary>
        /// 公告录入人
        /// </summary>
        private string _CREATEUSER = string.Empty;
        /// <summary>
        /// 公告录入人名称
        /// </summary>
        private string _CREATEUSERREF = string.Empty;
        /// <summary>
        /// 修改人
        /// </summary>
        private string _MODIFIEDUSER = string.Empty;
        /// <summary>
        /// 修改时间
        /// </summary>
        private DateTime _MODIFIEDTIME = DateTime.Now;
        /// <summary>
        /// 生效时间
        /// </summary>
        private string _BEGINTIME = string.Empty;
        /// <summary>
        /// 失效时间
        /// </summary>
        private string _ENDTIME = string.Empty;
        /// <summary>
        /// 企业ID
        /// </summary>
        private string _COMPANYID = string.Empty;
        /// <summary>
        /// 公告发布时显示的间隔时间
        /// </summary>
        private int _INTERVAL = 0;
        /// <summary>
        /// 公告类别（1实单-2草稿）
        /// </summary>
        private int _TYPE = 1;
        /// <summary>
        /// TYPEREF holds the display name of TYPE and has no ModelDBAttribute, so it is never
        /// persisted.
        /// </summary>
        private string _TYPEREF = string.Empty;
        /// <summary>
        /// 是否发布状态
        /// </summary>
        private bool _ISISSUE = false;
        /// <summary>
        /// The TableName set here is the only table binding for this class.
        /// </summary>
        public Announce()
        {
            // Changing this name redirects every read and write of announcements.
            this.TableName = "sys_announce";
        }
        /// <summary>
        /// 公告GID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public string GID { get { return _GID; } set { _GID = value; } }
        /// <summary>
        /// 公告描述
        /// </summary>
        [ModelDBAttribute()]
        public string DESCRIPTION { get { return _DESCRIPTION; } set { _DESCRIPTION = value; } }
        /// <summary>
        /// 公告内容
        /// </summary>
        [ModelDBAttribute()]
        public string ANNOUNCECONTENT { get { return _ANNOUNCECONTENT; } set { _ANNOUNCECONTENT = value; } }
        /// <summary>
        /// 发布人（默认为当前登录人）
        /// </summary>
        [ModelDBAttribute()]
        public string CREATEUSER { get { return _CREATEUSER; } set { _CREATEUSER = value; } }
        /// <summary>
        /// 发布人姓名（默认为当前登录人姓名）
        /// </summary>
        public string CREATEUSERREF { get { return _CREATEUSERREF; } set { _CREATEUSERREF = value; } }
        /// <summary>
        /// 发布时间（默认为当前时间）
        /// </summary>
        [ModelDBAttribute()]
        public DateTime CREATETIME { get { return _CREATETIME; } set { _CREATETIME = value; } }
        /// <summary>
        /// 修改人
        /// </summary>
        [ModelDBAttribute()]
        public string MODIFIEDUSER { get { return _MODIFIEDUSER; } set { _MODIFIEDUSER = value; } }
        /// <summary>
        /// 修改时间
        /// </summary>
        [ModelDBAttribute()]
        public DateTime MODIFIEDTIME { get { return _MODIFIEDTIME; } set { _MODIFIEDTIME = value; } }
        /// <summary>
        /// 生效时间
        /// </summary>
        [ModelDBAttribute()]
        public string BEGINTIME { get { return _BEGINTIME; } set { _BEGINTIME = value; } }
        /// <summary>
        /// 失效时间
        /// </summary>
        [ModelDBAttribute()]
        public string ENDTIME { get { return _ENDTIME; } set { _ENDTIME = value; } }
        /// <summary>
        /// 公告类别（1实单-2草稿）
        /// </summary>
        [ModelDBAttribute()]
        public int TYPE { get { return _TYPE; } set { _TYPE = value; } }
        /// <summary>
        /// 公告类别名称
        /// </summary>
        public string TYPEREF { get { return _TYPEREF; } set { _TYPEREF = value; } }
        /// <summary>
        /// 是否发布状态
        /// </summary>
        [ModelDBAttribute()]
        public bool ISISSUE { get { return _ISISSUE; } set { _ISISSUE = value; } }
        /// <summary>
        /// 所属公司ID(企业ID)
        /// </summary>
        [ModelDBAttribute()]
        public string COMPANYID { get { return _COMPANYID; } set { _COMPANYID = value; } }
    }
}
