/*
 * Holds one user's contact details as a row of the USER_BASEINFO table, which the constructor sets
 * as TableName, and as a JSON object through Newtonsoft's [JsonObject]. It derives from
 * ModelObjectBillBody and overrides two of that base class's hooks. One names USERID as the
 * bill-number field, and the other returns an empty string as the time-mark field name. Every
 * public property wraps a string field initialised to string.Empty and carries ModelDBAttribute,
 * with GID alone flagged as the primary key, so a freshly built object holds no null in any of
 * them.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.SysMng.Models.USERINFO
{
    /// <summary>
    /// USERINFOmb
    /// </summary>
    [JsonObject]
    public class USERINFOmb : ModelObjectBillBody
    {
        /// <summary>
        /// The table name is assigned here rather than in a field initialiser, so every instance
        /// targets USER_BASEINFO, including one that Newtonsoft creates through this parameterless
        /// constructor during deserialisation.
        /// </summary>
        public USERINFOmb()
        {
            this.TableName = "USER_BASEINFO";
        }

        /// <summary>
        /// The bill-number field is USERID, not GID, so the primary key and the number the base
        /// class asks for are different columns in this model.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "USERID";
        }

        public override string GetTimeMarkFieldName()
        {
            return "";
        }

        /// <summary>
        /// 主键
        /// </summary>
        private string _GID = string.Empty;
        /// <summary>
        /// 主键
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary , IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// 用户代码
        /// </summary>
        private string _USERID =  string.Empty;
        /// <summary>
        /// USERID and all the contact properties below use ModelDBAttribute with no arguments, so
        /// they take the attribute's default operation type. Only GID sets MDBType and IsPrimary
        /// explicitly.
        /// </summary>
        [ModelDBAttribute]
        public string USERID
        {
            get { return _USERID; }
            set { _USERID = value; }
        }

        /// <summary>
        /// 办公室电话
        /// </summary>
        private string _OFFICEPHONE =  string.Empty;
        [ModelDBAttribute]
        public string OFFICEPHONE
        {
            get { return _OFFICEPHONE; }
            set { _OFFICEPHONE = value; }
        }

        /// <summary>
        /// 家庭电话
        /// </summary>
        private string _HOMEPHONE =  string.Empty;
        [ModelDBAttribute]
        public string HOMEPHONE
        {
            get { return _HOMEPHONE; }
            set { _HOMEPHONE = value; }
        }

        /// <summary>
        /// 手机
        /// </summary>
        private string _MOBILE =  string.Empty;
        [ModelDBAttribute]
        public string MOBILE
        {
            get { return _MOBILE; }
            set { _MOBILE = value; }
        }

        /// <summary>
        /// 传真
        /// </summary>
        private string _FAX =  string.Empty;
        [ModelDBAttribute]
        public string FAX
        {
            get { return _FAX; }
            set { _FAX = value; }
        }

        /// <summary>
        /// 电邮1
        /// </summary>
        private string _EMAIL1 =  string.Empty;
        [ModelDBAttribute]
        public string EMAIL1
        {
            get { return _EMAIL1; }
            set { _EMAIL1 = value; }
        }

        /// <summary>
        /// 电邮2
        /// </summary>
        private string _EMAIL2 =  string.Empty;
        [ModelDBAttribute]
        public string EMAIL2
        {
            get { return _EMAIL2; }
            set { _EMAIL2 = value; }
        }

        /// <summary>
        /// 家庭住址
        /// </summary>
        private string _HOMEADDRESS =  string.Empty;
        [ModelDBAttribute]
        public string HOMEADDRESS
        {
            get { return _HOMEADDRESS; }
            set { _HOMEADDRESS = value; }
        }

        /// <summary>
        /// QQ
        /// </summary>
        private string _QQ =  string.Empty;
        [ModelDBAttribute]
        public string QQ
        {
            get { return _QQ; }
            set { _QQ = value; }
        }
    }
}
