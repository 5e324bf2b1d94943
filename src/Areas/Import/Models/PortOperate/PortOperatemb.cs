/*
 * Holds one import bill head as a flat set of string and decimal properties. Each property is
 * backed by a private field, and its get and set store and return the value unchanged, with no
 * parsing, trimming or checks. The class inherits from ModelObjectBillHead. Its constructor points
 * TableName at Import_main, and GetBillNoFieldName tells the base class which property holds the
 * bill number. Some properties carry the ModelDB attribute and others, such as country, company,
 * creator and port, do not, so any code that reads that attribute can tell the two groups apart.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.Import.Models.PortOperate
{


    /// <summary>
    /// JsonObject with no arguments keeps Newtonsoft.Json's opt-out member serialization. Every
    /// public property below appears in JSON whether or not it carries ModelDB. The date fields
    /// that start as null serialize as null, not as an empty string.
    /// </summary>
    [JsonObject]
    public class PortOperatemb : ModelObjectBillHead
    {
        #region 扩展字段
        /// <summary>
        /// 原产国或者运抵国
        /// </summary>
        private string _country = string.Empty;
        /// <summary>
        /// 供应商类型：seller,buyer
        /// </summary>
        private string _cgid = string.Empty;
        /// <summary>
        /// 供应商类型：供应商
        /// </summary>
        private string _name = string.Empty;
        /// <summary>
        /// 商检编号
        /// </summary>
        private string _AppNo = string.Empty;
        /// <summary>
        /// 扩展字段：登录证有效期
        /// </summary>
        private string _ValidDate = string.Empty;
        /// <summary>
        /// 毛重
        /// </summary>
        private string _weight = string.Empty;
        /// <summary>
        /// 主表，import_main
        /// CheckObject_main
        /// EXPORT_MAIN
        /// EXPIN_MAIN
        /// sw_expemp_main
        /// SW_Export_Main
        /// SW_Main
        /// </summary>
        private string _ywtype = "import_main";
        #endregion
        #region 字段
        /// <summary>
        /// Starts at zero, so a new instance has no real key until id is assigned. Its property is
        /// the only one marked as an Increment primary key.
        /// </summary>
        private decimal _id = new decimal(0);
        private string _ContractNo = string.Empty;
        private string _HTH = string.Empty;
        private string _seller = string.Empty;
        private string _company = string.Empty;
        private string _companyname = string.Empty;
        private string _buyer = string.Empty;
        private string _STT = string.Empty;
        private string _countryid = string.Empty;
        private string _creator = string.Empty;
        private string _Auditor = string.Empty;
        private string _Mainstate = string.Empty;
        /// <summary>
        /// Kept next to _Mainstate, but its property has no ModelDB attribute, while Mainstate has
        /// one.
        /// </summary>
        private string _MainstateRef = string.Empty;
        private string _ShipCompany_id = string.Empty;
        private string _BillNo = string.Empty;
        private string _BillType = string.Empty;
        private string _BillTime = string.Empty;
        private string _Vessel = string.Empty;
        private string _Voyage = string.Empty;
        private string _Ex_sailingdate = string.Empty;
        private string _Sailingdate = string.Empty;
        /// <summary>
        /// _ArrivalDate starts as null instead of string.Empty, and so do _CustomsReleaseDate, both
        /// sampling dates, _inspection_Signup_date and _inspection_date. Code that reads these
        /// before they are assigned must handle null. The other date strings start empty.
        /// </summary>
        private string _ArrivalDate = null;
        private string _ContainerNo = string.Empty;
        private string _SealNo = string.Empty;
        private string _TransactionMethod = string.Empty;
        private string _PaymentMethods = string.Empty;
        private string _SecurityDeposit = string.Empty;
        private string _CustomsReleaseDate = null;
        private string _SamplingDate_Plan = null;
        private string _SamplingDate_Act = null;
        private string _inspection_Signup_date = null;
        private string _inspection_no = string.Empty;
        private string _inspection_date = null;
        /// <summary>
        /// Decimal like _id and also zero by default, but its property carries no ModelDB
        /// attribute.
        /// </summary>
        private decimal _TimeMark = new decimal(0);
        private string _cicode = string.Empty;
        private string _ciname = string.Empty;
        private string _creattime = string.Empty;
        private string _Audittime = string.Empty;
        private string _CIQ_licence = string.Empty;
        private string _CIQ_canbesearch = string.Empty;
        private string _tax_date = string.Empty;
        private string _tax_paydate = string.Empty;
        private string _port = string.Empty;
        private string _remark = string.Empty;
        private string _portRef = string.Empty;
        private string _Freetime = string.Empty;
        private string _LOCK_EXCHANGERATE = string.Empty;
        private string _EXCHANGERATE = string.Empty;
        private string _Unsealdate = string.Empty;
        /// <summary>
        /// _Paydate and _Prepaydate are a start and end pair according to their property summaries.
        /// Both are plain strings, and nothing here checks that the start comes before the end.
        /// </summary>
        private string _Paydate = string.Empty;
        private string _Prepaydate = string.Empty;
        private string _MODIFIEDUSER = string.Empty;
        private string _MODIFIEDTIME = string.Empty;
        #endregion
        /// <summary>
        /// Only sets TableName, because every field already holds its initializer. A new instance
        /// therefore has zero id and TimeMark, null in the six nullable dates, import_main in
        /// ywtype and empty strings everywhere else.
        /// </summary>
        public PortOperatemb()
        {
            // Uses Import_main with a capital I, while _ywtype defaults to import_main in lower
            // case. The two are separate values, so assigning ywtype leaves TableName as set here.
            this.TableName = "Import_main";
        }
        #region 扩展属性
        /// <summary>
        /// 原产国或者运抵国
        /// </summary>
        public string country
        {
            get { return this._country; }
            // The setter stores any string, including null, as given. The same holds for every
            // other setter in the class.
            set { this._country = value; }
        }
        /// <summary>
        /// 供应商类型：seller,buyer
        /// </summary>
        public string cgid
        {
            get { return this._cgid; }
            // Nothing limits cgid to the seller or buyer values named in its summary; any string
            // is kept.
            set { this._cgid = value; }
        }
        /// <summary>
        /// 供应商类型：供应商
        /// </summary>
        public string name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        /// <summary>
        /// 商检编号
        /// </summary>
        public string AppNo
        {
            get { return this._AppNo; }
            set { this._AppNo = value; }
        }
        /// <summary>
        /// 扩展字段：登录证有效期
        /// </summary>
        public string ValidDate
        {
            get { return this._ValidDate; }
            set { this._ValidDate = value; }
        }
        /// <summary>
        /// 毛重
        /// </summary>
        public string weight
        {
            get { return this._weight; }
            // Gross weight is kept as text, so code that does arithmetic with it must parse it
            // first. An empty string is the default, not zero.
            set { this._weight = value; }
        }
        /// <summary>
        /// 主表
        /// </summary>
        public string ywtype
        {
            // Returns import_main until a caller sets ywtype to one of the other main-table names
            // listed on the field. The class itself never reads this value.
            get { return this._ywtype; }
            set { this._ywtype = value; }
        }
        #endregion
        #region 格式化数据库获取值的数据类型，set get 中格式化
        /// <summary>
        /// The only property marked with Increment and IsPrimary. All other tagged properties use
        /// the plain ModelDB attribute.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Increment, IsPrimary = true)]
        public Decimal id
        {
            get { return this._id; }
            set { this._id = value; }
        }
        /// <summary>
        /// ContractNo is the property named by GetBillNoFieldName, so the base class finds the bill
        /// number here rather than in HTH or BillNo.
        /// </summary>
        [ModelDB]
        public string ContractNo
        {
            get { return this._ContractNo; }
            set { this._ContractNo = value; }
        }
        /// <summary>
        /// 合同号，进口出口通用
        /// </summary>
        [ModelDB]
        public string HTH
        {
            // Also documented as the contract number and also tagged with ModelDB. It is not the
            // field returned by GetBillNoFieldName, so setting only HTH leaves ContractNo empty.
            get { return this._HTH; }
            set { this._HTH = value; }
        }
        /// <summary>
        /// 供货商
        /// </summary>
        [ModelDB]
        public string seller
        {
            get { return this._seller; }
            set { this._seller = value; }
        }
        /// <summary>
        /// 采购商
        /// </summary>
        [ModelDB]
        public string buyer
        {
            get { return this._buyer; }
            set { this._buyer = value; }
        }
        /// <summary>
        /// 出口单位
        /// </summary>
        [ModelDB]
        public string STT
        {
            get { return this._STT; }
            set { this._STT = value; }
        }
        /// <summary>
        /// 国家ID
        /// </summary>
        [ModelDB]
        public string countryid
        {
            get { return this._countryid; }
            set { this._countryid = value; }
        }
        /// <summary>
        /// 经营单位
        /// </summary>
        public string company
        {
            // Unlike seller, buyer and STT just above, company and companyname carry no ModelDB
            // attribute.
            get { return this._company; }
            set { this._company = value; }
        }
        /// <summary>
        /// 经营单位名称
        /// </summary>
        public string companyname
        {
            get { return this._companyname; }
            set { this._companyname = value; }
        }
        /// <summary>
        /// 业务员账户
        /// </summary>
        public string creator
        {
            // creator and Auditor have no ModelDB attribute, while the matching creattime and
            // Audittime properties below do.
            get { return this._creator; }
            set { this._creator = value; }
        }
        /// <summary>
        /// 审核人账户
        /// </summary>
        public string Auditor
        {
            get { return this._Auditor; }
            set { this._Auditor = value; }
        }
        /// <summary>
        /// 主状态
        /// </summary>
        [ModelDB]
        public string Mainstate
        {
            get { return this._Mainstate; }
            // Mainstate is tagged with ModelDB. The MainstateRef property that follows holds a
            // separate status string without the attribute, and the two are never synchronized
            // here.
            set { this._Mainstate = value; }
        }
        /// <summary>
        /// 新状态
        /// </summary>
        public string MainstateRef
        {
            get { return this._MainstateRef; }
            set { this._MainstateRef = value; }
        }
        /// <summary>
        /// 船公司
        /// </summary>
        [ModelDB]
        public string ShipCompany_id
        {
            get { return this._ShipCompany_id; }
            set { this._ShipCompany_id = value; }
        }
        /// <summary>
        /// 提单号
        /// </summary>
        [ModelDB]
        public string BillNo
        {
            get { return this._BillNo; }
            set { this._BillNo = value; }
        }
        /// <summary>
        /// 票据类型
        /// </summary>
        [ModelDB]
        public string BillType
        {
            get { return this._BillType; }
            set { this._BillType = value; }
        }
        /// <summary>
        /// 提单时间
        /// </summary>
        [ModelDB]
        public string BillTime
        {
            get { return this._BillTime; }
            set { this._BillTime = value; }
        }
        /// <summary>
        /// 船名
        /// </summary>
        [ModelDB]
        public string Vessel
        {
            get { return this._Vessel; }
            set { this._Vessel = value; }
        }
        /// <summary>
        /// 航次
        /// </summary>
        [ModelDB]
        public string Voyage
        {
            get { return this._Voyage; }
            set { this._Voyage = value; }
        }
        /// <summary>
        /// 预计开船时间
        /// </summary>
        [ModelDB]
        public string Ex_sailingdate
        {
            get { return this._Ex_sailingdate; }
            set { this._Ex_sailingdate = value; }
        }
        /// <summary>
        /// 实际开船时间
        /// </summary>
        [ModelDB]
        public string Sailingdate
        {
            get { return this._Sailingdate; }
            set { this._Sailingdate = value; }
        }
        /// <summary>
        /// 预计到达时间
        /// </summary>
        [ModelDB]
        public string ArrivalDate
        {
            // Returns null on a new instance, unlike Sailingdate and Ex_sailingdate just above,
            // which return an empty string.
            get { return this._ArrivalDate; }
            set { this._ArrivalDate = value; }
        }
        /// <summary>
        /// 集装箱号
        /// </summary>
        [ModelDB]
        public string ContainerNo
        {
            get { return this._ContainerNo; }
            set { this._ContainerNo = value; }
        }
        /// <summary>
        /// 封条号
        /// </summary>
        [ModelDB]
        public string SealNo
        {
            get { return this._SealNo; }
            set { this._SealNo = value; }
        }
        /// <summary>
        /// 进口方式
        /// </summary>
        [ModelDB]
        public string TransactionMethod
        {
            get { return this._TransactionMethod; }
            set { this._TransactionMethod = value; }
        }
        /// <summary>
        /// 支付方式
        /// </summary>
        [ModelDB]
        public string PaymentMethods
        {
            get { return this._PaymentMethods; }
            set { this._PaymentMethods = value; }
        }
        /// <summary>
        /// 履约保证金
        /// </summary>
        [ModelDB]
        public string SecurityDeposit
        {
            get { return this._SecurityDeposit; }
            // The security deposit is text, so an amount such as 1000.50 stays the string
            // "1000.50" until a caller converts it.
            set { this._SecurityDeposit = value; }
        }
        /// <summary>
        /// 放行日期
        /// </summary>
        [ModelDB]
        public string CustomsReleaseDate
        {
            get { return this._CustomsReleaseDate; }
            // CustomsReleaseDate, SamplingDate_Plan, SamplingDate_Act, inspection_Signup_date and
            // inspection_date all start as null and are not normalized to empty on get.
            set { this._CustomsReleaseDate = value; }
        }
        /// <summary>
        /// 计划抽样日期
        /// </summary>
        [ModelDB]
        public string SamplingDate_Plan
        {
            get { return this._SamplingDate_Plan; }
            set { this._SamplingDate_Plan = value; }
        }
        /// <summary>
        /// 实际抽样日期
        /// </summary>
        [ModelDB]
        public string SamplingDate_Act
        {
            get { return this._SamplingDate_Act; }
            set { this._SamplingDate_Act = value; }
        }
        /// <summary>
        /// 报检申请时间
        /// </summary>
        [ModelDB]
        public string inspection_Signup_date
        {
            get { return this._inspection_Signup_date; }
            set { this._inspection_Signup_date = value; }
        }
        /// <summary>
        /// 编号
        /// </summary>
        [ModelDB]
        public string inspection_no
        {
            get { return this._inspection_no; }
            // inspection_no starts empty, while the two inspection dates around it start as null.
            set { this._inspection_no = value; }
        }
        /// <summary>
        /// 实际报检时间
        /// </summary>
        [ModelDB]
        public string inspection_date
        {
            get { return this._inspection_date; }
            set { this._inspection_date = value; }
        }

        /// <summary>
        /// 减时操作
        /// </summary>
        public Decimal TimeMark
        {
            // The decimal is returned as stored and is never changed anywhere in the class.
            get { return this._TimeMark; }
            set { this._TimeMark = value; }
        }
        /// <summary>
        /// 检验类型行业码
        /// </summary>
        public string cicode
        {
            get { return this._cicode; }
            // cicode and ciname form a code and name pair with no ModelDB attribute, and nothing
            // here keeps them consistent with each other.
            set { this._cicode = value; }
        }
        /// <summary>
        /// 行业名称
        /// </summary>
        public string ciname
        {
            get { return this._ciname; }
            set { this._ciname = value; }
        }
        /// <summary>
        /// 创建日期
        /// </summary>
        [ModelDB]
        public string creattime
        {
            get { return this._creattime; }
            set { this._creattime = value; }
        }
        /// <summary>
        /// 流程单审核日期
        /// </summary>
        [ModelDB]
        public string Audittime
        {
            get { return this._Audittime; }
            set { this._Audittime = value; }
        }
        /// <summary>
        /// 滞期费
        /// </summary>
        [ModelDB]
        public string Freetime
        {
            get { return this._Freetime; }
            // Held as a string like the other monetary and date values, with empty as its default.
            set { this._Freetime = value; }
        }
        /// <summary>
        /// 许可证号
        /// </summary>
        [ModelDB]
        public string CIQ_licence
        {
            get { return this._CIQ_licence; }
            set { this._CIQ_licence = value; }
        }
        /// <summary>
        /// 是否可核查
        /// </summary>
        [ModelDB]
        public string CIQ_canbesearch
        {
            get { return this._CIQ_canbesearch; }
            set { this._CIQ_canbesearch = value; }
        }
        /// <summary>
        /// 税单开出日期
        /// </summary>
        [ModelDB]
        public string tax_date
        {
            get { return this._tax_date; }
            set { this._tax_date = value; }
        }
        /// <summary>
        /// 税费支付日期
        /// </summary>
        [ModelDB]
        public string tax_paydate
        {
            get { return this._tax_paydate; }
            set { this._tax_paydate = value; }
        }

        /// <summary>
        /// 口岸id
        /// </summary>
        public string port
        {
            // port and portRef are separate untagged strings, and setting one does not change the
            // other.
            get { return this._port; }
            set { this._port = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string remark
        {
            get { return this._remark; }
            set { this._remark = value; }
        }
        /// <summary>
        /// 口岸
        /// </summary>
        public string portRef
        {
            get { return this._portRef; }
            set { this._portRef = value; }
        }
         /// <summary>
        /// 锁息汇率
        /// </summary>
        [ModelDB]
        public string LOCK_EXCHANGERATE
        {
            get { return this._LOCK_EXCHANGERATE; }
            // LOCK_EXCHANGERATE and EXCHANGERATE are stored as text. A rate such as 6.85 stays
            // "6.85", and no decimal conversion or range check happens here.
            set { this._LOCK_EXCHANGERATE = value; }
        }
        /// <summary>
        /// 汇率
        /// </summary>
        [ModelDB]
        public string EXCHANGERATE
        {
            get { return this._EXCHANGERATE; }
            set { this._EXCHANGERATE = value; }
        }
        /// <summary>
        /// 提柜日期
        /// </summary>
        [ModelDB]
        public string Unsealdate
        {
            get { return this._Unsealdate; }
            // Unsealdate is tagged with ModelDB and starts as an empty string, unlike the
            // null-initialized dates.
            set { this._Unsealdate = value; }
        }
        /// <summary>
        /// 缴费时间开始日期
        /// </summary>
        public string Paydate
        {
            get { return this._Paydate; }
            // Paydate and Prepaydate have no ModelDB attribute.
            set { this._Paydate = value; }
        }
        /// <summary>
        /// 缴费时间结束日期
        /// </summary>
        public string Prepaydate
        {
            get { return this._Prepaydate; }
            set { this._Prepaydate = value; }
        }
        /// <summary>
        /// 修改人账户
        /// </summary>
        [ModelDB]
        public string MODIFIEDUSER
        {
            get { return this._MODIFIEDUSER; }
            // MODIFIEDUSER and MODIFIEDTIME are tagged with ModelDB and start empty. Nothing in
            // this class fills them automatically when another property is set.
            set { this._MODIFIEDUSER = value; }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        [ModelDB]
        public string MODIFIEDTIME
        {
            get { return this._MODIFIEDTIME; }
            set { this._MODIFIEDTIME = value; }
        }
        #endregion
        /// <summary>
        /// Overrides the base hook that names the bill-number property.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            // Returns the property name as a literal, so renaming ContractNo without updating this
            // string would point the base class at a property that no longer exists.
            return "ContractNo";
        }
    }
}
