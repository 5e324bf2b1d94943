/*
 * Defines plain property bags that Json.NET serializes through [JsonObject]: countries, receipt
 * names, cargo and inspection codes, companies, apps, enumerations, currencies, traders, banks,
 * account items, and a few small lookups that derive from ModelObjectBillHead. No class has
 * behaviour. Every property is a get/set pass-through, so whatever a caller writes is exactly what
 * serializers and consumers read back. Every explicit string backing field starts as an empty
 * string, so a new object serializes "" rather than null. The auto-properties on the
 * ModelObjectBillHead classes have no initializer and start as null. Which properties carry the
 * ModelDB attribute differs from class to class, so check the neighbouring class before adding a
 * property.
 */
using System;
using System.Web;
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// [JsonObject] in its default opt-out mode serializes public members only, so the private
    /// backing fields never appear in the JSON themselves; only the properties do.
    /// </summary>
    [JsonObject]
    public class CountryModel
    {

        private string _id = string.Empty;
        /// <summary>
        /// countryid is the one public property in this class that has no ModelDB attribute;
        /// country and country_idandname both carry it.
        /// </summary>
        public string countryid
        {
            get { return _countryid; }
            set { _countryid = value; }
        }
        private string _countryid = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string country
        {
            get { return _country; }
            set { _country = value; }
        }
        private string _country = string.Empty;


        /// <summary>
        /// Nothing in this class combines countryid and country into this value. Whoever fills the
        /// model must set it, otherwise it serializes as an empty string.
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string country_idandname
        {
            get { return _country_idandname; }
            set { _country_idandname = value; }
        }
        private string _country_idandname = string.Empty;

    }

    [JsonObject]
    public class ReceiptnameModel
    {
        /// <summary>
        /// The single name starts empty rather than null, so a consumer reading an unset instance
        /// sees "".
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _name = string.Empty;

    }
    /// <summary>
    /// None of the seven properties here carries ModelDB. Every value is kept as a string,
    /// including the rate-like tariff, tax and tax_zz.
    /// </summary>
    [JsonObject]
    public class CargoModel
    {

        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _id = string.Empty;
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _code = string.Empty;
        /// <summary>
        /// 中文名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _name = string.Empty;
        /// <summary>
        /// Like the other combined fields in this file, codeandname is stored as is; setting code
        /// or name never updates it.
        /// </summary>
        public string codeandname
        {
            get { return _codeandname; }
            set { _codeandname = value; }
        }
        private string _codeandname = string.Empty;
        /// <summary>
        /// Stored as text with no numeric parsing or range check, so an empty or non-numeric value
        /// passes straight through and any consumer must convert and validate it itself.
        /// </summary>
        public string tariff
        {
            get { return _tariff; }
            set { _tariff = value; }
        }
        private string _tariff = string.Empty;
        public string tax
        {
            get { return _tax; }
            set { _tax = value; }
        }
        private string _tax = string.Empty;
        public string tax_zz
        {
            get { return _tax_zz; }
            set { _tax_zz = value; }
        }
        private string _tax_zz = string.Empty;

    }
    [JsonObject]
    public class CargociqModel
    {

        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _id = string.Empty;

        /// <summary>
        /// Nothing here checks that cargoinfoid refers to an existing record; it is accepted as any
        /// string, including empty.
        /// </summary>
        public string cargoinfoid
        {
            get { return _cargoinfoid; }
            set { _cargoinfoid = value; }
        }
        private string _cargoinfoid = string.Empty;

        public string ciqcode
        {
            get { return _ciqcode; }
            set { _ciqcode = value; }
        }
        private string _ciqcode = string.Empty;

        public string ciqname
        {
            get { return _ciqname; }
            set { _ciqname = value; }
        }
        private string _ciqname = string.Empty;
        /// <summary>
        /// Not derived from ciqcode and ciqname; the caller must fill it or it stays empty.
        /// </summary>
        public string codeandname
        {
            get { return _codeandname; }
            set { _codeandname = value; }
        }
        private string _codeandname = string.Empty;

    }
    [JsonObject]
    public class companyModel
    {

        /// <summary>
        /// 公司ID,作为关联cmm_company的桥梁
        /// </summary>
        public string gid
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private string _gid = string.Empty;

        /// <summary>
        /// 公司代码
        /// </summary>
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _code = string.Empty;

        /// <summary>
        /// 公司名称
        /// </summary>

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _name = string.Empty;
        /// <summary>
        /// 是否停用
        /// </summary>
        public string isdisable
        {
            get { return _isdisable; }
            set { _isdisable = value; }
        }
        /// <summary>
        /// The disabled flag is a string, not a bool, so its encoding is whatever text the source
        /// supplies, and an unset value is an empty string rather than false.
        /// </summary>
        private string _isdisable = string.Empty;
    }

    /// <summary>
    /// Every property in this class carries ModelDB, and each backing field is declared immediately
    /// above its property.
    /// </summary>
    [JsonObject]
    public class AppModel
    {
        private string _id = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _code = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _name = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// Set independently of _code and _name; changing either of those leaves this combined
        /// value as it was.
        /// </summary>
        private string _codeandname = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string codeandname
        {
            get { return _codeandname; }
            set { _codeandname = value; }
        }
    }

    [JsonObject]
    public class EnumModel
    {
        private string _id = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _name = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }


        /// <summary>
        /// idandname is a stored string, not computed from id and name, so the three can drift
        /// apart if only some are updated.
        /// </summary>
        private string _idandname = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string idandname
        {
            get { return _idandname; }
            set { _idandname = value; }
        }
    }
    [JsonObject]
    public class currModel
    {
        private string _gid = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string gid
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private string _codename = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string codename
        {
            get { return _codename; }
            set { _codename = value; }
        }
        /// <summary>
        /// The rate is text here, while CodeCurrencyModel holds DEFAULTRATE as a decimal. Moving a
        /// value between them needs an explicit parse, which fails on empty or non-numeric text.
        /// </summary>
        private string _defaultrate = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string defaultrate
        {
            get { return _defaultrate; }
            set { _defaultrate = value; }
        }

    }

    [JsonObject]
    public class TraderModel
    {
        private string _gid = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string gid
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private string _name = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// In this class gid, name, codename, description and EnFullName carry ModelDB; code,
        /// codeEnName, ADDR and ISSTOP do not.
        /// </summary>
        private string _code = string.Empty;
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _codename = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string codename
        {
            get { return _codename; }
            set { _codename = value; }
        }
        private string _description = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        private string _EnFullName = string.Empty;
        [HcUtility.Core.ModelDB()]
        public string EnFullName
        {
            get { return _EnFullName; }
            set { _EnFullName = value; }
        }

        private string _codeEnName = string.Empty;
        public string codeEnName
        {
            get { return _codeEnName; }
            set { _codeEnName = value; }
        }

        private string _ADDR = string.Empty;
        public string ADDR
        {
            get { return _ADDR; }
            set { _ADDR = value; }
        }

        /// <summary>
        /// The stop flag is a string rather than a bool, and an unset trader reports "" rather than
        /// a false value.
        /// </summary>
        private string _ISSTOP = string.Empty;
        public string ISSTOP
        {
            get { return _ISSTOP; }
            set { _ISSTOP = value; }
        }
    }
    /// <summary>
    /// None of the four bank properties carries ModelDB, and every one starts as an empty string.
    /// </summary>
    [JsonObject]
    public class BankModel
    {
        private string _gid = string.Empty;
        public string gid
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private string _bankname = string.Empty;
        public string bankname
        {
            get { return _bankname; }
            set { _bankname = value; }
        }
        private string _FINANCESOFTCODE = string.Empty;
        public string FINANCESOFTCODE
        {
            get { return _FINANCESOFTCODE; }
            set { _FINANCESOFTCODE = value; }
        }
        private string _codename = string.Empty;
        public string codename
        {
            get { return _codename; }
            set { _codename = value; }
        }
    }
    [JsonObject]
    public class AccitemsModel
    {

        private string _GID = string.Empty;
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        private string _ACCID = string.Empty;
        public string ACCID
        {
            get { return _ACCID; }
            set { _ACCID = value; }
        }
        private string _ACCNAME = string.Empty;
        public string ACCNAME
        {
            get { return _ACCNAME; }
            set { _ACCNAME = value; }
        }
        private string _ACCIDNAME = string.Empty;
        public string ACCIDNAME
        {
            get { return _ACCIDNAME; }
            set { _ACCIDNAME = value; }
        }
        private string _DC = string.Empty;
        public string DC
        {
            get { return _DC; }
            set { _DC = value; }
        }
        private string _REMARKS = string.Empty;
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
        private string _DETAILED = string.Empty;
        public string DETAILED
        {
            get { return _DETAILED; }
            set { _DETAILED = value; }
        }


        /// <summary>
        /// These five flags are real bools defaulting to false. A JSON payload that omits one
        /// leaves it false instead of failing deserialization.
        /// </summary>
        private bool _isfcy = false;
        public bool ISFCY
        {
            get { return _isfcy; }
            set { _isfcy = value; }
        }

        private bool _isdeptacc = false;
        public bool ISDEPTACC
        {
            get { return _isdeptacc; }
            set { _isdeptacc = value; }
        }

        private bool _isemplacc = false;
        public bool ISEMPLACC
        {
            get { return _isemplacc; }
            set { _isemplacc = value; }
        }

        private bool _iscorpacc = false;
        public bool ISCORPACC
        {
            get { return _iscorpacc; }
            set { _iscorpacc = value; }
        }

        private bool _isitemacc = false;
        public bool ISITEMACC
        {
            get { return _isitemacc; }
            set { _isitemacc = value; }
        }

    }

    /// <summary>
    /// Unlike the classes above, the auto-properties in this and the following ModelObjectBillHead
    /// classes have no initializer, so an unset value is null and serializes as null.
    /// </summary>
    [JsonObject]
    public class AuthorityRangemb : HcUtility.Core.ModelObjectBillHead
    {
        //可视范围 业务范围
        public string GID { get; set; }
        /// <summary>
        /// Both ranges are free-form strings; nothing here restricts which values are allowed or
        /// checks them against each other.
        /// </summary>
        public string VISIBLERANGE { get; set; }
        public string OPERATERANGE { get; set; }
    }

    [JsonObject]
    public class CHFEEOP : HcUtility.Core.ModelObjectBillHead
    {
        //直接取操作员、公司、部门的ID  与 权限无关
        public string GID { get; set; }
        public string COMPANYID { get; set; }
        public string DEPTID { get; set; }
        /// <summary>
        /// The operator, company and department IDs are independent strings; nothing in this class
        /// checks that they belong together.
        /// </summary>
        public string ENTEROPERATOR { get; set; }
    }
    [JsonObject]
    public class CHFEECANEDIT : HcUtility.Core.ModelObjectBillHead
    {
   
        /// <summary>
        /// Editability is reported as a string rather than a bool, so callers must interpret the
        /// text, and an unset value is null.
        /// </summary>
        public string canedit { get; set; }
    }

    /// <summary>
    /// 根据账号代码 取账号的 最新支票号码  比如账号的支票号码前缀为 AD  那么返回该账号为AD开头的最大起始支票号码  
    /// </summary>
    [JsonObject]
    public class CHEQUENUMmb : HcUtility.Core.ModelObjectBillHead
    {
        //支票前缀
        public string CHEQUENUM { get; set; }
    }

    /// <summary>
    /// A generic identifier and value pair; both start as empty strings, and GVALUE has no type
    /// beyond text.
    /// </summary>
    [JsonObject]
    public class GeneralModel
    {
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        private string _GID = string.Empty;

        public string GVALUE
        {
            get { return _GVALUE; }
            set { _GVALUE = value; }
        }
        private string _GVALUE = string.Empty;
    }

    [JsonObject]
    public class CodeCurrencyModel 
    {
        private string _gid = "";
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        private string _codename = "";

        public string CODENAME
        {
            get { return _codename; }
            set { _codename = value; }
        }

        private string _name = "";
        public string NAME
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _description = "";
        public string DESCRIPTION
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// A decimal defaulting to 0, so an unset currency reports a rate of 0 rather than an empty
        /// value.
        /// </summary>
        private decimal _defaultrate = 0;
        public decimal DEFAULTRATE
        {
            get { return _defaultrate; }
            set { _defaultrate = value; }
        }

        private string _createuser = "";
        /// <summary>
        /// 创建用户
        /// </summary>
        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }

        /// <summary>
        /// Each new instance stamps the local time at construction. Json.NET builds the object with
        /// this default constructor before applying JSON, so a payload without CREATETIME keeps the
        /// moment of deserialization instead of a real creation time.
        /// </summary>
        private DateTime _createtime = DateTime.Now;
        /// <summary>
        /// 创建时间
        /// </summary>
        
        public DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        private string _modifieduser = "";
        /// <summary>
        /// 修改用户
        /// </summary>
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }

        /// <summary>
        /// Initialized separately from _createtime, so on a freshly built object the two stamps can
        /// differ by a few ticks.
        /// </summary>
        private DateTime _modifiedtime = DateTime.Now;
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }

        private string _financesoftcode = "";
        /// <summary>
        /// 第三方财务系统返回代码
        /// </summary>
        
        public string FINANCESOFTCODE
        {
            get { return _financesoftcode; }
            set { _financesoftcode = value; }
        }
    }


}
