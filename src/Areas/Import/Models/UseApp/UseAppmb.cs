/*
 * Holds one row of the Import_main table as a bill head. The constructor sets the table name,
 * private fields keep each value, and plain get/set properties expose them with no checks or
 * conversion. Properties carrying ModelDB are set apart from the unmarked ones, such as name,
 * companyname, port, TimeMark and CTN. id is the only property marked as the primary key.
 * GetBillNoFieldName names the property that holds the bill number. Dates, weight and counts are
 * all kept as text, so any parsing is left to the caller.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.UseApp
{
    /// <summary>
    /// 需求书表
    /// </summary>
    [JsonObject]
    public class UseAppmb : ModelObjectBillHead
    {
        public UseAppmb()
            : base()
        {
            // This assignment runs after the base constructor, so it replaces any value the base
            // gave TableName for every new instance.
            TableName = "Import_main";
        }
        #region 构造函数
        #endregion
        #region 成员变量
        /// <summary>
        /// Text fields start as empty strings, so a fresh instance reads as blank rather than null.
        /// ArrivalDate, Printed and AutoAPP further down are the exceptions.
        /// </summary>
        private string _cgid = string.Empty;
        private string _name = string.Empty;
        private string _country = string.Empty;
        private string _AppNo = string.Empty;
        private string _ValidDate = string.Empty;
        private string _weight =string.Empty;

        /// <summary>
        /// Starts at 0 on a new instance and stays 0 until a key value is assigned.
        /// </summary>
        private decimal _id = 0;
        private string _ContractNo = string.Empty;
        private string _HTH = string.Empty;
        private string _company = string.Empty;
        private string _companyname = string.Empty;
        private string _countryid = string.Empty;
        private string _creator = string.Empty;
        private string _Mainstate = string.Empty;
        private string _MainstateRef = string.Empty;
        private string _Ex_sailingdate = string.Empty;
        private string _Sailingdate = string.Empty;
        /// <summary>
        /// These three start null, not empty, so code that reads ArrivalDate, Printed or AutoAPP
        /// from a fresh instance must allow for null.
        /// </summary>
        private string _ArrivalDate = null;
        private string _Printed = null;
        private string _AutoAPP = null;
        /// <summary>
        /// A decimal that starts at 0. Its TimeMark property carries no ModelDB attribute.
        /// </summary>
        private decimal _TimeMark = 0;
        private string _creattime = string.Empty;
        private string _port = string.Empty;
        private string _remark = string.Empty;
        private string _portRef = string.Empty;
        private string _Writeoffs = string.Empty;
        private string _OwnApp = string.Empty;
        private string _CTN = string.Empty;
        /// <summary>
        /// Every new instance starts with import_main as its business type. The setter can replace
        /// it, and the ywtype property carries no ModelDB attribute.
        /// </summary>
        private string _ywtype = "import_main";//业务类型

        private string _MODIFIEDUSER = string.Empty;
        private string _MODIFIEDTIME = string.Empty;
        #endregion

        #region 属性定义

        /// <summary>
        /// country, cgid and name carry no ModelDB attribute, unlike countryid and the other marked
        /// columns below.
        /// </summary>
        public string country
        {
            get { return _country; }
            set { _country = value; }
        }

        public string cgid
        {
            get { return _cgid; }
            set { _cgid = value; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// 数量
        /// </summary>
        public string AppNo
        {
            get { return _AppNo; }
            set { _AppNo = value; }
        }
        /// <summary>
        /// 有效日期
        /// </summary>
        public string ValidDate
        {
            get { return _ValidDate; }
            set { _ValidDate = value; }
        }
        /// <summary>
        /// 重量
        /// </summary>
        public string weight
        {
            get { return _weight; }
            set { _weight = value; }
        }
        /// <summary>
        /// 业务类型
        /// </summary>
        public string ywtype
        {
            get { return _ywtype; }
            set { _ywtype = value; }
        }
        /// <summary>
        /// 操作号
        /// </summary>
        [ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.Auto, IsPrimary = true)]
        public decimal id
        {
            // id is marked as the primary key with the Auto operation type, the only key marking
            // in this class. It is a decimal and starts at 0.
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// 主合同号
        /// </summary>
        [ModelDB]
        public string ContractNo
        {
            get { return _ContractNo; }
            set { _ContractNo = value; }
        }

        /// <summary>
        /// 合同号
        /// </summary>
        [ModelDB]
        public string HTH
        {
            get { return _HTH; }
            set { _HTH = value; }
        }

        /// <summary>
        /// 货主代码
        /// </summary>
        [ModelDB]
        public string company
        {
            get { return _company; }
            set { _company = value; }
        }

        /// <summary>
        /// 货主名称
        /// </summary>
        public string companyname
        {
            // companyname is unmarked and is set independently of the marked company code. Nothing
            // here keeps the code and the name consistent.
            get { return _companyname; }
            set { _companyname = value; }
        }

        /// <summary>
        /// 对象国别
        /// </summary>
        [ModelDB]
        public string countryid
        {
            get { return _countryid; }
            set { _countryid = value; }
        }

        /// <summary>
        /// creator is unmarked and starts empty, while the modifier and modify time further down
        /// are ModelDB-marked.
        /// </summary>
        public string creator
        {
            get { return _creator; }
            set { _creator = value; }
        }
        /// <summary>
        /// 需求状态
        /// </summary>
        [ModelDB]
        public string Mainstate
        {
            get { return _Mainstate; }
            set { _Mainstate = value; }
        }

        /// <summary>
        /// 需求状态
        /// </summary>
        public string MainstateRef
        {
            // Kept beside the ModelDB-marked Mainstate but carries no marking itself. The two
            // values are set independently, and nothing here keeps them in step.
            get { return _MainstateRef; }
            set { _MainstateRef = value; }
        }

        /// <summary>
        /// Writeoffs is marked text that starts empty, and any value is accepted on set.
        /// </summary>
        [ModelDB]
        public string Writeoffs
        {
            get { return _Writeoffs; }
            set { _Writeoffs = value; }
        }

        /// <summary>
        /// 需求书打印状态
        /// </summary>
        [ModelDB]
        public string Printed
        {
            get { return _Printed; }
            set { _Printed = value; }
        }

        /// <summary>
        /// 自动审核标记
        /// </summary>
        [ModelDB]
        public string AutoAPP
        {
            get { return _AutoAPP; }
            set { _AutoAPP = value; }
        }

        /// <summary>
        /// 预开船日期
        /// </summary>
        [ModelDB]
        public string Ex_sailingdate
        {
            get { return _Ex_sailingdate; }
            set { _Ex_sailingdate = value; }
        }

        /// <summary>
        /// 开船日期
        /// </summary>
        [ModelDB]
        public string Sailingdate
        {
            get { return _Sailingdate; }
            set { _Sailingdate = value; }
        }

        /// <summary>
        /// 到达日期
        /// </summary>
        [ModelDB]
        public string ArrivalDate
        {
            // Returns null until a value is set, because the backing field starts null.
            get { return _ArrivalDate; }
            set { _ArrivalDate = value; }
        }

        /// <summary>
        /// 创建日期
        /// </summary>
        [ModelDB]
        public string creattime
        {
            get { return _creattime; }
            set { _creattime = value; }
        }

        /// <summary>
        /// 目的港
        /// </summary>
        public string port
        {
            // port is unmarked even though its label names the destination port.
            get { return _port; }
            set { _port = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// 模板指定
        /// </summary>
        [ModelDB]
        public string OwnApp
        {
            get { return _OwnApp; }
            set { _OwnApp = value; }
        }

        /// <summary>
        /// portRef is also unmarked and is set apart from port. Neither one is derived from the
        /// other here.
        /// </summary>
        public string portRef
        {
            get { return _portRef; }
            set { _portRef = value; }
        }

        /// <summary>
        /// Unmarked decimal, so it holds a number, unlike the date and count fields, which hold
        /// text.
        /// </summary>
        public decimal TimeMark
        {
            get { return _TimeMark; }
            set { _TimeMark = value; }
        }

        /// <summary>
        /// CTN is unmarked text that starts empty.
        /// </summary>
        public string CTN
        {
            get { return _CTN; }
            set { _CTN = value; }
        }

        /// <summary>
        /// 修改人
        /// </summary>
        [ModelDB]
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        [ModelDB]
        public string MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }
        #endregion

        #region ModelObjectBillBody 成员
        /// <summary>
        /// Returns the property name as a string literal, so renaming ContractNo without changing
        /// this literal would break the link. The bill number is the main contract number, not id.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "ContractNo";
        }
        #endregion
    }

}
