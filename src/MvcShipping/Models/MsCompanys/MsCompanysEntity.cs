/*
 * Holds one company record as plain properties over private fields, most of which start as empty
 * strings, false flags or the construction time instead of null. It derives from
 * ModelObjectBillHead, sets TableName to "company" in its constructor, and GetBillNoFieldName
 * reports "GID", the name of the property flagged IsPrimary. Most properties carry
 * ModelDBAttribute with default settings. GID and ISDISABLE use MDBType Both; CREATEUSER,
 * CREATETIME and ISDELETED use Select; MODIFIEDUSERNAME, LOGOURL and DBNAME carry no attribute.
 * Every accessor only reads or writes its field, so no value is checked, trimmed or derived here.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsCompanys
{
    /// <summary>
    /// JsonObject lets Newtonsoft.Json write every public property, including the unattributed
    /// ones, and it writes the byte array LOGO as a Base64 string.
    /// </summary>
    [JsonObject]
    public class MsCompanysEntity : HcUtility.Core.ModelObjectBillHead
    {
        /// <summary>
        /// The base constructor runs before this body, so the TableName assigned below replaces any
        /// value the base set.
        /// </summary>
        public MsCompanysEntity()
            : base()
        {
            // This string must match the stored table name exactly, because it is the only place
            // the class names it.
            TableName = "company";
        }

        /// <summary>
        /// GID starts as the single character "*" instead of a generated Guid, so every fresh
        /// instance has the same key until a caller assigns a real one.
        /// </summary>
        private string _gid = "*";
        /// <summary>
        /// 机构码
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Both, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// String fields default to "" so a new instance reads as empty text, not null, but the
        /// setters accept null and keep it.
        /// </summary>
        private string _codename = "";
        /// <summary>
        /// 机构代码
        /// </summary>
        [ModelDBAttribute()]
        public string CODENAME
        {
            get { return _codename; }
            set { _codename = value; }
        }

        private string _name = "";
        /// <summary>
        /// 机构简称
        /// </summary>
        [ModelDBAttribute()]
        public string NAME
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _fullname = "";
        /// <summary>
        /// 机构全称
        /// </summary>
        [ModelDBAttribute()]
        public string FULLNAME
        {
            get { return _fullname; }
            set { _fullname = value; }
        }

        /// <summary>
        /// ENNAME is a separate free string with the same empty default; nothing copies or derives
        /// it from NAME or FULLNAME.
        /// </summary>
        private string _enname = "";
        /// <summary>
        /// 机构中文扩展
        /// </summary>
        [ModelDBAttribute()]
        public string ENNAME
        {
            get { return _enname; }
            set { _enname = value; }
        }

        private string _address = "";
        /// <summary>
        /// 地址
        /// </summary>
        [ModelDBAttribute()]
        public string ADDRESS
        {
            get { return _address; }
            set { _address = value; }
        }

        private string _enaddress = "";
        /// <summary>
        /// 扩展地址
        /// </summary>
        [ModelDBAttribute()]
        public string ENADDRESS
        {
            get { return _enaddress; }
            set { _enaddress = value; }
        }

        private string _postcode = "";
        /// <summary>
        /// 邮编
        /// </summary>
        [ModelDBAttribute()]
        public string POSTCODE
        {
            get { return _postcode; }
            set { _postcode = value; }
        }

        private string _officephone = "";
        /// <summary>
        /// 办公电话
        /// </summary>
        [ModelDBAttribute()]
        public string OFFICEPHONE
        {
            get { return _officephone; }
            set { _officephone = value; }
        }

        private string _fax = "";
        /// <summary>
        /// 传真
        /// </summary>
        [ModelDBAttribute()]
        public string FAX
        {
            get { return _fax; }
            set { _fax = value; }
        }

        private string _email = "";
        /// <summary>
        /// 电子邮件
        /// </summary>
        [ModelDBAttribute()]
        public string EMAIL
        {
            get { return _email; }
            set { _email = value; }
        }

        private string _websiteurl = "";
        /// <summary>
        /// 网址
        /// </summary>
        [ModelDBAttribute()]
        public string WEBSITEURL
        {
            get { return _websiteurl; }
            set { _websiteurl = value; }
        }

        private string _licensecode = "";
        /// <summary>
        /// 执照号
        /// </summary>
        [ModelDBAttribute()]
        public string LICENSECODE
        {
            get { return _licensecode; }
            set { _licensecode = value; }
        }

        private string _taxcode = "";
        /// <summary>
        /// 税号
        /// </summary>
        [ModelDBAttribute()]
        public string TAXCODE
        {
            get { return _taxcode; }
            set { _taxcode = value; }
        }

        /// <summary>
        /// _logo has no initialiser, so LOGO is null on a new instance, unlike the string fields,
        /// and code reading its Length must check for null first.
        /// </summary>
        private byte[] _logo;
        /// <summary>
        /// logo标志
        /// </summary>
        [ModelDBAttribute()]
        public byte[] LOGO
        {
            get { return _logo; }
            set { _logo = value; }
        }

        /// <summary>
        /// CREATEUSER uses MDBType Select, as do CREATETIME and ISDELETED, while MODIFIEDUSER and
        /// MODIFIEDTIME below use the default attribute.
        /// </summary>
        private string _createuser = "";
        /// <summary>
        /// 创建人
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Select)]
        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }

        /// <summary>
        /// DateTime.Now is read when each instance is built, in local time, so an object that is
        /// never loaded or assigned reports its own construction moment here.
        /// </summary>
        private DateTime _createtime = DateTime.Now;
        /// <summary>
        /// 创建时间
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Select)]
        public DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        private string _modifieduser = "";
        /// <summary>
        /// 修改人
        /// </summary>
        [ModelDBAttribute()]
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }

        /// <summary>
        /// MODIFIEDTIME gets the same construction-time default, so on a fresh object it can be a
        /// few ticks apart from CREATETIME but is never set by the setter of anything else.
        /// </summary>
        private DateTime _modifiedtime = DateTime.Now;
        /// <summary>
        /// 修改时间
        /// </summary>
        [ModelDBAttribute()]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }

        /// <summary>
        /// ISDELETED and ISDISABLE both start false and are independent flags; setting one does not
        /// change the other.
        /// </summary>
        private bool _isdeleted = false;
        /// <summary>
        /// 是否删除
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Select)]
        public bool ISDELETED
        {
            get { return _isdeleted; }
            set { _isdeleted = value; }
        }

        /// <summary>
        /// ISDISABLE uses MDBType Both, the same setting as the key GID, unlike ISDELETED above,
        /// which uses Select.
        /// </summary>
        private bool _isdisable = false;
        /// <summary>
        /// 是否停用
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Both)]
        public bool ISDISABLE
        {
            get { return _isdisable; }
            set { _isdisable = value; }
        }

        /// <summary>
        /// PARENTID is a plain string with no link to another instance here; an empty value is the
        /// default, and nothing checks that it names an existing GID.
        /// </summary>
        private string _parentid = "";
        /// <summary>
        /// 上级机构
        /// </summary>
        [ModelDBAttribute()]
        public string PARENTID
        {
            get { return _parentid; }
            set { _parentid = value; }
        }

        private string _billrises = "";
        /// <summary>
        /// 发票抬头
        /// </summary>
        [ModelDBAttribute()]
        public string BILLRISES
        {
            get { return _billrises; }
            set { _billrises = value; }
        }

        private string _chequepayable = "";
        /// <summary>
        /// 支票抬头
        /// </summary>
        [ModelDBAttribute()]
        public string CHEQUEPAYABLE
        {
            get { return _chequepayable; }
            set { _chequepayable = value; }
        }

        /// <summary>
        /// The five PRTHEADXML fields are independent slots with empty defaults; nothing here
        /// parses their content or requires them to be filled in order.
        /// </summary>
        private string _prtheadxml1 = "";
        /// <summary>
        /// 打印头1
        /// </summary>
        [ModelDBAttribute()]
        public string PRTHEADXML1
        {
            get { return _prtheadxml1; }
            set { _prtheadxml1 = value; }
        }

        private string _prtheadxml2 = "";
        /// <summary>
        /// 打印头2
        /// </summary>
        [ModelDBAttribute()]
        public string PRTHEADXML2
        {
            get { return _prtheadxml2; }
            set { _prtheadxml2 = value; }
        }

        private string _prtheadxml3 = "";
        /// <summary>
        /// 打印头3
        /// </summary>
        [ModelDBAttribute()]
        public string PRTHEADXML3
        {
            get { return _prtheadxml3; }
            set { _prtheadxml3 = value; }
        }

        private string _prtheadxml4 = "";
        /// <summary>
        /// 打印头4
        /// </summary>
        [ModelDBAttribute()]
        public string PRTHEADXML4
        {
            get { return _prtheadxml4; }
            set { _prtheadxml4 = value; }
        }

        private string _prtheadxml5 = "";
        /// <summary>
        /// 打印头5
        /// </summary>
        [ModelDBAttribute()]
        public string PRTHEADXML5
        {
            get { return _prtheadxml5; }
            set { _prtheadxml5 = value; }
        }

        private string _bankshead = "";
        /// <summary>
        /// 公司银行信息
        /// </summary>
        [ModelDBAttribute()]
        public string BANKSHEAD
        {
            get { return _bankshead; }
            set { _bankshead = value; }
        }

        private string _gpsuser = "";
        /// <summary>
        /// GPS帐号
        /// </summary>
        [ModelDBAttribute()]
        public string GPSUser
        {
            get { return _gpsuser; }
            set { _gpsuser = value; }
        }

        private string _gpspassword = "";
        /// <summary>
        /// GPS密码
        /// </summary>
        [ModelDBAttribute()]
        public string GPSPassWord
        {
            get { return _gpspassword; }
            set { _gpspassword = value; }
        }

        private string _ORGANIZATIONCODE = "";
        /// <summary>
        /// 关联组织机构代码
        /// </summary>
        [ModelDBAttribute()]
        public string ORGANIZATIONCODE
        {
            get { return _ORGANIZATIONCODE; }
            set { _ORGANIZATIONCODE = value; }
        }

        /// <summary>
        /// MODIFIEDUSERNAME has no ModelDBAttribute, unlike MODIFIEDUSER, and defaults to empty.
        /// </summary>
        private string _MODIFIEDUSERNAME = "";
        public string MODIFIEDUSERNAME
        {
            get { return _MODIFIEDUSERNAME; }
            set { _MODIFIEDUSERNAME = value; }
        }

        /// <summary>
        /// _LOGOURL and _dbname have no initialiser, so LOGOURL and DBNAME are null until assigned,
        /// and neither property carries ModelDBAttribute.
        /// </summary>
        private string _LOGOURL;
        /// <summary>
        /// logo地址
        /// </summary>
        public string LOGOURL
        {
            get { return _LOGOURL; }
            set { _LOGOURL = value; }
        }

        private string _dbname;
        /// <summary>
        /// 数据库名称
        /// </summary>
        public string DBNAME { get { return _dbname; } set { _dbname = value; } }

        /// <summary>
        /// Returns the literal "GID", which must match the key property's name; renaming GID
        /// without changing this string breaks that match.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}
