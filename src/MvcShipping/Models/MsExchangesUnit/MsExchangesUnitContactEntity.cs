/*
 * Holds one contact person of a trading partner for the info_client_contact table, tied to its
 * unit through LINKID, with role flags, contact details, personal data and reminder settings. Each
 * property is a stored value whose setter does no checking or derivation. ModelDBAttribute markers
 * sort the properties into a primary field, read-only-retrieve fields and plain fields, and
 * MODIFIEDUSERNAME carries none. The constructor names the table and GetBillNoFieldName names GID
 * as the bill number, both for use by the inherited bill-head type, and under Newtonsoft.Json's
 * opt-out default every public property is serialized.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsExchangesUnit
{
    /// <summary>
    /// 往来单位联系人
    /// </summary>
    [JsonObject]
    public class MsExchangesUnitContactEntity : ModelObjectBillHead
    {
        
        #region 接口

        /// <summary>
        /// Starts as "*" rather than empty, unlike the other string fields, and the setter replaces
        /// it with whatever the caller supplies, without checks.
        /// </summary>
        private string _gid = "*";
        [ModelDBAttribute(MDBType = ModelDBOprationType.PrimaryField, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set
            {
                _gid = value;
            }
        }
        
        /// <summary>
        /// Nothing in this class checks that the value matches an existing unit's GID, and while it
        /// keeps its empty default the contact points at no unit.
        /// </summary>
        private string _linkid = "";
        /// <summary>
        /// 公司ID
        /// </summary>
        [ModelDBAttribute]
        public string LINKID
        {
            get { return _linkid; }
            set { _linkid = value; }
        }
        
        private string _codename = "";
        /// <summary>
        /// 姓名
        /// </summary>
        [ModelDBAttribute]
        public string CODENAME
        {
            get { return _codename; }
            set { _codename = value; }
        }
        
        /// <summary>
        /// Independent of CODENAME, and neither property fills the other, so a caller that never
        /// sets SHOWNAME gets an empty display name.
        /// </summary>
        private string _showname = "";
        /// <summary>
        /// 显示姓名
        /// </summary>
        [ModelDBAttribute]
        public string SHOWNAME
        {
            get { return _showname; }
            set { _showname = value; }
        }
        
        private string _addr = "";
        /// <summary>
        /// 地址
        /// </summary>
        [ModelDBAttribute]
        public string ADDR
        {
            get { return _addr; }
            set { _addr = value; }
        }
        
        private string _email = "";
        /// <summary>
        /// Email
        /// </summary>
        [ModelDBAttribute]
        public string EMAIL
        {
            get { return _email; }
            set { _email = value; }
        }
        
        /// <summary>
        /// TEL, FAX and MOBILE are free text with no format checks, so any spacing, dashes or
        /// prefixes the caller sends are stored as given.
        /// </summary>
        private string _tel = "";
        /// <summary>
        /// 电话
        /// </summary>
        [ModelDBAttribute]
        public string TEL
        {
            get { return _tel; }
            set { _tel = value; }
        }
        
        private string _fax = "";
        /// <summary>
        /// 传真
        /// </summary>
        [ModelDBAttribute]
        public string FAX
        {
            get { return _fax; }
            set { _fax = value; }
        }
        
        private string _mobile = "";
        /// <summary>
        /// 手机
        /// </summary>
        [ModelDBAttribute]
        public string MOBILE
        {
            get { return _mobile; }
            set { _mobile = value; }
        }
        
        /// <summary>
        /// The role flags from here through ISOTHER, and CONTACTTYPE1 to CONTACTTYPE7 below, are
        /// independent booleans that all start false. No rule here makes them exclusive, so one
        /// contact can be both ISFINANCIALSTAFF and ISOPERATOR, and none of them has to be set.
        /// </summary>
        private bool _isfinancialstaff = false;
        /// <summary>
        /// 财务人员
        /// </summary>
        [ModelDBAttribute]
        public bool ISFINANCIALSTAFF
        {
            get { return _isfinancialstaff; }
            set { _isfinancialstaff = value; }
        }
        
        private bool _isoperator = false;
        /// <summary>
        /// 操作人员
        /// </summary>
        [ModelDBAttribute]
        public bool ISOPERATOR
        {
            get { return _isoperator; }
            set { _isoperator = value; }
        }
        
        private bool _issaleman = false;
        /// <summary>
        /// 业务人员
        /// </summary>
        [ModelDBAttribute]
        public bool ISSALEMAN
        {
            get { return _issaleman; }
            set { _issaleman = value; }
        }
        
        private bool _isother = false;
        /// <summary>
        /// 其他
        /// </summary>
        [ModelDBAttribute]
        public bool ISOTHER
        {
            get { return _isother; }
            set { _isother = value; }
        }
        
        private bool _contacttype1 = false;
        /// <summary>
        /// 香港联系人
        /// </summary>
        [ModelDBAttribute]
        public bool CONTACTTYPE1
        {
            get { return _contacttype1; }
            set { _contacttype1 = value; }
        }
        
        private bool _contacttype2 = false;
        /// <summary>
        /// 提货联系人
        /// </summary>
        [ModelDBAttribute]
        public bool CONTACTTYPE2
        {
            get { return _contacttype2; }
            set { _contacttype2 = value; }
        }
        
        private bool _contacttype3 = false;
        /// <summary>
        /// 账单联系人
        /// </summary>
        [ModelDBAttribute]
        public bool CONTACTTYPE3
        {
            get { return _contacttype3; }
            set { _contacttype3 = value; }
        }
        
        private bool _contacttype4 = false;
        /// <summary>
        /// 会计
        /// </summary>
        [ModelDBAttribute]
        public bool CONTACTTYPE4
        {
            get { return _contacttype4; }
            set { _contacttype4 = value; }
        }
        
        private bool _contacttype5 = false;
        /// <summary>
        /// 采购
        /// </summary>
        [ModelDBAttribute]
        public bool CONTACTTYPE5
        {
            get { return _contacttype5; }
            set { _contacttype5 = value; }
        }
        
        private bool _contacttype6 = false;
        /// <summary>
        /// 系统管理员
        /// </summary>
        [ModelDBAttribute]
        public bool CONTACTTYPE6
        {
            get { return _contacttype6; }
            set { _contacttype6 = value; }
        }
        
        private bool _contacttype7 = false;
        /// <summary>
        /// 总经理
        /// </summary>
        [ModelDBAttribute]
        public bool CONTACTTYPE7
        {
            get { return _contacttype7; }
            set { _contacttype7 = value; }
        }
        
        /// <summary>
        /// Uses the ReadOnlyRetrieve kind with IsPrimary set, as do CREATETIME and ISDELETED, which
        /// sets these three apart from the plainly attributed MODIFIEDUSER and MODIFIEDTIME.
        /// </summary>
        private string _createuser = "";
        /// <summary>
        /// 创建人
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadOnlyRetrieve, IsPrimary = true)]
        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }
        
        /// <summary>
        /// Like every DateTime field in this class, starts from DateTime.Now at construction, so a
        /// fresh instance shows its own creation moment until a stored value is assigned.
        /// </summary>
        private DateTime _createtime = DateTime.Now;
        /// <summary>
        /// 创建时间
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadOnlyRetrieve, IsPrimary = true)]
        public DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }
        
        private string _modifieduser = "";
        /// <summary>
        /// 修改人
        /// </summary>
        [ModelDBAttribute]
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }

        /// <summary>
        /// Only a caller changes this. No setter in the class touches it when other properties
        /// change.
        /// </summary>
        private DateTime _modifiedtime = DateTime.Now;
        /// <summary>
        /// 修改时间
        /// </summary>
        [ModelDBAttribute]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }
        
        /// <summary>
        /// ISSTOP and ISDELETED both default to false and are separate, so setting one leaves the
        /// other unchanged.
        /// </summary>
        private bool _isstop = false;
        /// <summary>
        /// 停用
        /// </summary>
        [ModelDBAttribute]
        public bool ISSTOP
        {
            get { return _isstop; }
            set { _isstop = value; }
        }
        
        private bool _isdeleted = false;
        /// <summary>
        /// 系统使用
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadOnlyRetrieve, IsPrimary = true)]
        public bool ISDELETED
        {
            get { return _isdeleted; }
            set { _isdeleted = value; }
        }
        
        private string _remark = "";
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDBAttribute]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }
        
        /// <summary>
        /// Captured at construction like the other dates. An instance made at noon carries that
        /// same noon as this anniversary until it is reassigned, so no date here starts at
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _anniversary2 = DateTime.Now;
        /// <summary>
        /// 结婚纪念日
        /// </summary>
        [ModelDBAttribute]
        public DateTime ANNIVERSARY2
        {
            get { return _anniversary2; }
            set { _anniversary2 = value; }
        }
        
        private string _aremark2 = "";
        /// <summary>
        /// 结婚纪念备注
        /// </summary>
        [ModelDBAttribute]
        public string AREMARK2
        {
            get { return _aremark2; }
            set { _aremark2 = value; }
        }
        
        private DateTime _birthday = DateTime.Now;
        /// <summary>
        /// 生日
        /// </summary>
        [ModelDBAttribute]
        public DateTime BIRTHDAY
        {
            get { return _birthday; }
            set { _birthday = value; }
        }
        
        private DateTime _anniversary1 = DateTime.Now;
        /// <summary>
        /// 自定义纪念日
        /// </summary>
        [ModelDBAttribute]
        public DateTime ANNIVERSARY1
        {
            get { return _anniversary1; }
            set { _anniversary1 = value; }
        }
        
        private string _aremark1 = "";
        /// <summary>
        /// 自定义纪念日备注
        /// </summary>
        [ModelDBAttribute]
        public string AREMARK1
        {
            get { return _aremark1; }
            set { _aremark1 = value; }
        }
        
        /// <summary>
        /// Each notice flag has a day count below: ISBIRTHDAY with BIRTHDAYDAY, ISANNIVERSARY1 with
        /// ANNIVERSARYDAY1, and ISANNIVERSARY2 with ANNIVERSARYDAY2. This class does not link them,
        /// so a flag can be true while its count stays at the default 0.
        /// </summary>
        private bool _isbirthday = false;
        /// <summary>
        /// 生日提前通知
        /// </summary>
        [ModelDBAttribute]
        public bool ISBIRTHDAY
        {
            get { return _isbirthday; }
            set { _isbirthday = value; }
        }
        
        private bool _isanniversary1 = false;
        /// <summary>
        /// 自定义纪念日提前通知
        /// </summary>
        [ModelDBAttribute]
        public bool ISANNIVERSARY1
        {
            get { return _isanniversary1; }
            set { _isanniversary1 = value; }
        }
        
        private bool _isanniversary2 = false;
        /// <summary>
        /// 批量提前纪念日通知
        /// </summary>
        [ModelDBAttribute]
        public bool ISANNIVERSARY2
        {
            get { return _isanniversary2; }
            set { _isanniversary2 = value; }
        }
        
        /// <summary>
        /// A plain int with no range check. Zero is the default, and negative values are stored as
        /// given.
        /// </summary>
        private int _birthdayday = 0;
        /// <summary>
        /// 生日提前提示天数
        /// </summary>
        [ModelDBAttribute]
        public int BIRTHDAYDAY
        {
            get { return _birthdayday; }
            set { _birthdayday = value; }
        }
        
        private int _anniversaryday1 = 0;
        /// <summary>
        /// 自定义纪念日提前提示天数
        /// </summary>
        [ModelDBAttribute]
        public int ANNIVERSARYDAY1
        {
            get { return _anniversaryday1; }
            set { _anniversaryday1 = value; }
        }
        
        private int _anniversaryday2 = 0;
        /// <summary>
        /// 批量提前纪念日提示天数
        /// </summary>
        [ModelDBAttribute]
        public int ANNIVERSARYDAY2
        {
            get { return _anniversaryday2; }
            set { _anniversaryday2 = value; }
        }
        
        private string _job = "";
        /// <summary>
        /// 职业
        /// </summary>
        [ModelDBAttribute]
        public string JOB
        {
            get { return _job; }
            set { _job = value; }
        }
        
        /// <summary>
        /// SEX, AGE, MARRY, CHILDREN and HOBBIES are free strings with empty defaults, and this
        /// class defines no set of allowed values for them.
        /// </summary>
        private string _sex = "";
        /// <summary>
        /// 性别
        /// </summary>
        [ModelDBAttribute]
        public string SEX
        {
            get { return _sex; }
            set { _sex = value; }
        }
        
        /// <summary>
        /// Kept as text, not a number, and not derived from BIRTHDAY, so any arithmetic on an age
        /// needs the caller to parse it first.
        /// </summary>
        private string _age = "";
        /// <summary>
        /// 年龄
        /// </summary>
        [ModelDBAttribute]
        public string AGE
        {
            get { return _age; }
            set { _age = value; }
        }
        
        private string _marry = "";
        /// <summary>
        /// 婚否
        /// </summary>
        [ModelDBAttribute]
        public string MARRY
        {
            get { return _marry; }
            set { _marry = value; }
        }
        
        private string _children = "";
        /// <summary>
        /// 子女
        /// </summary>
        [ModelDBAttribute]
        public string CHILDREN
        {
            get { return _children; }
            set { _children = value; }
        }
        
        private string _hobbies = "";
        /// <summary>
        /// 爱好
        /// </summary>
        [ModelDBAttribute]
        public string HOBBIES
        {
            get { return _hobbies; }
            set { _hobbies = value; }
        }

        /// <summary>
        /// Lacks a ModelDBAttribute, so it is outside the properties marked for the table mapping.
        /// As a public property it is still written by Newtonsoft.Json.
        /// </summary>
        private string _MODIFIEDUSERNAME = "";

        public string MODIFIEDUSERNAME
        {
            get { return _MODIFIEDUSERNAME; }
            set { _MODIFIEDUSERNAME = value; }
        }
        #endregion;

        /// <summary>
        /// Runs after the field initializers, so all defaults, including the DateTime.Now values,
        /// are in place when the inherited TableName is assigned.
        /// </summary>
        public MsExchangesUnitContactEntity()
        {
            TableName = "info_client_contact";
        }

        /// <summary>
        /// Returns the name of the GID property, so the key column also serves as the bill number
        /// for the base type.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
      
    }
}
