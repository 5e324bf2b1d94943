/*
 * Holds one business record mapped to the op_zenmerio table, with fields for bills of lading,
 * vessel, ports, containers, cargo, weights, parties and staff. It is a plain data object: each
 * getter returns its field and each setter stores the value as given, with no checks and no
 * derived values. Defaults come from the field initializers, which run before the constructor body
 * sets the table name, so new and deserialized instances start from the same values. Most
 * properties carry ModelDBAttribute; the few that do not are still public and are read and written
 * by Newtonsoft JSON, which this class opts into.
 */
using System;
using System.Linq;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpZenmerio
{
    /// <summary>
    /// 海运进口业务实体类
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class MsOpZenmerio : ModelObjectBillHead
    {
        /// <summary>
        /// The field initializers below run before this body. So a new instance has every string
        /// field at its "" or null default, every number at zero and every flag at false, and
        /// ACCDATE already holds the current month, by the time TableName is assigned.
        /// </summary>
        public MsOpZenmerio()
        {
            // The table name is set in the constructor, so every instance maps to op_zenmerio. This
            // includes instances created by deserialization, because the parameterless constructor
            // runs first.
            base.TableName = "op_zenmerio";
        }

        #region 私有变量
        /// <summary>
        /// Most string fields start as "" rather than null, so their getters return an empty string
        /// on a fresh or partly deserialized instance. Fields declared without an initializer, such
        /// as the date fields and the REF fields, start as null instead, and callers must handle
        /// both.
        /// </summary>
        private string _bsno = "";
        private string _ordertype = "";
        private string _masterno = "";
        private string _custno = "";
        private string _mblno = "";
        private string _hblno = "";
        private bool _bsstatus = false;
        /// <summary>
        /// There is no initializer, so BSSTATUSREF is null until something assigns it, unlike the
        /// "" default of its mapped neighbours.
        /// </summary>
        private string _BSSTATUSREF;
        private bool _feestatus = false;
        private string _FEESTATUSREF;
        /// <summary>
        /// Date-like values such as booking, ETD, ETA and customs dates are held as strings with no
        /// initializer. They stay null until set, and the class never parses or checks their
        /// format.
        /// </summary>
        private string _bsdate;
        /// <summary>
        /// Evaluated once per instance at construction, from the local clock and the current
        /// culture, as a four-digit year, a hyphen and a two-digit month. During deserialization
        /// the constructor runs first, so a JSON payload without ACCDATE keeps this
        /// construction-time month, and one with ACCDATE replaces it.
        /// </summary>
        private string _accdate = DateTime.Now.ToString("yyyy-MM");
        private string _customername = "";
        private string _bssource = "";
        private string _bssourcedetail = "";
        private string _inputby = "";
        private string _op = "";
        private string _custservice = "";
        private string _sale = "";
        private string _ENTERP = "";
        private string _corpid = "";
        private string _saledept = "";
        private string _createtime;
        private string _vessel = "";
        private string _voyno = "";
        private string _etd;
        private string _portloadid = "";
        private string _portload = "";
        private string _portdischargeid = "";
        private string _portdischarge = "";
        private string _cntrno = "";
        /// <summary>
        /// The container count fields CNTR1 to CNTR10 are plain ints that start at 0. Nothing in
        /// this class limits their range, so a negative or very large count is stored exactly as
        /// assigned.
        /// </summary>
        private int _cntr1 = 0;
        private int _cntr2 = 0;
        private int _cntr3 = 0;
        private int _cntr4 = 0;
        private int _cntr5 = 0;
        private int _cntr6 = 0;
        private int _cntr7 = 0;
        private int _cntr8 = 0;
        private int _cntr9 = 0;
        private int _cntr10 = 0;
        /// <summary>
        /// The over-limit container count, TEU and CNTRTOTAL are separate fields. This class never
        /// derives them from the CNTR fields, so keeping them consistent is up to whoever sets
        /// them.
        /// </summary>
        private int _otcntr = 0;
        private int _teu = 0;
        /// <summary>
        /// The container total is a string, not an int. Unlike TEU, it cannot be added or compared
        /// numerically without parsing first.
        /// </summary>
        private string _cntrtotal = "";
        private string _goodsname = "";
        private string _countryoforigin = "";
        private string _numberplate = "";
        private string _contractno = "";
        private string _units = "";
        private string _bales = "";
        /// <summary>
        /// Weight fields are decimals defaulting to 0M. A value of zero cannot be told apart from a
        /// weight that was never entered.
        /// </summary>
        private decimal _kgs = 0M;
        private decimal _netweight = 0M;
        private string _customser = "";
        private string _customno = "";
        private string _customdate;
        private string _inspection = "";
        private string _inspectionno = "";
        private string _inspectiondate;
        private string _transno = "";
        private string _bltype = "";
        private string _shipperid = "";
        private string _consigneeid = "";
        private string _notifypartyid = "";
        private string _shipper = "";
        private string _consignee = "";
        private string _notifyparty = "";
        private string _agentid = "";
        private string _agent = "";
        private string _yard = "";
        private string _closingdate;
        private string _eta;
        private string _placereceipt = "";
        private string _placedeliveryid = "";
        private string _placedelivery = "";
        private string _destinationid = "";
        private string _destination = "";
        private string _nobill = "";
        private string _issuetype = "";
        private string _issuedate;
        private string _issueplace = "";
        private string _blfrt = "";
        private string _prepardat = "";
        private string _payableat = "";
        private string _service = "";
        private string _marks = "";
        private string _cntrsealno = "";
        private string _nopkgs = "";
        private string _description = "";
        private string _grossweight = "";
        private string _measurement = "";
        /// <summary>
        /// Package count and volume are decimals here, while the printed totals NOPKGS, GROSSWEIGHT
        /// and MEASUREMENT are separate string fields. Changing one form never updates the other.
        /// </summary>
        private decimal _pkgs = 0M;
        private string _kindpkgs = "";
        private decimal _cbm = 0M;
        private string _totalno = "";
        private string _lane = "";
        private string _carrier = "";
        private string _forwarder = "";
        private string _trucker = "";
        private string _invno = "";
        private string _cargoid = "";
        private string _dclass = "";
        private string _dunno = "";
        private string _reeferf = "";
        private string _tempid = "";
        private string _tempset = "";
        private string _tempmax = "";
        private string _tempmin = "";
        /// <summary>
        /// Starts at 0 and has no range check, like the other int counters.
        /// </summary>
        private int _customsnum = 0;
        private string _ordtype = "";
        private string _orderno = "";
        private string _insuranceer = "";
        private string _insuranceno = "";
        private decimal _inamout = 0M;
        /// <summary>
        /// Flags are non-nullable bools defaulting to false. A false value therefore means either
        /// "no" or "never set"; the class keeps no third state.
        /// </summary>
        private bool _isvou = false;
        private string _vouno = "";
        private string _remark = "";
        /// <summary>
        /// Five custom status flags with no behaviour attached in this class; each is stored and
        /// returned unchanged.
        /// </summary>
        private bool _status1 = false;
        private bool _status2 = false;
        private bool _status3 = false;
        private bool _status4 = false;
        private bool _status5 = false;
        /// <summary>
        /// Service flags default to false. Each one is independent, and setting one does not touch
        /// any other flag or any related text field.
        /// </summary>
        private bool _isfumigation = false;
        private bool _isstorage = false;
        private bool _island = false;
        private bool _iscustoms = false;
        private bool _isinspection = false;
        private bool _isbooking = false;
        private bool _isagent = false;
        private bool _ishblno = false;
        private bool _service9 = false;
        private bool _service10 = false;
        private string _doc = "";
        private string _packingtype = "";
        private string _warehouse = "";
        /// <summary>
        /// These date strings, like the others, have no initializer and so are null rather than ""
        /// on a new instance.
        /// </summary>
        private string _closedocdate;
        private string _intoportdate;
        private string _mblfrt = "";
        private string _stlname = "";
        private string _stldate;
        private string _operatorcode = "";
        private string _operator = "";
        private string _operatoremail = "";
        private string _operatortel = "";
        private string _operatorfax = "";
        private string _financialstaffcode = "";
        private string _financialstaff = "";
        private string _financialstaffemail = "";
        private string _financialstafftel = "";
        private string _financialstafffax = "";
        private string _placereceiptid = "";
        private string _sourcecode = "";
        private bool _iscontainersoc = false;
        private string _dpage = "";
        private string _dlabel = "";
        private string _linkman = "";
        private string _vesselid = "";
        private string _issueplaceid = "";
        private string _unitofweight = "";
        /// <summary>
        /// An int counter defaulting to 0. The class does not derive it from the CNTR fields.
        /// </summary>
        private int _fbp = 0;
        private string _bmddate;
        private string _mdtdate;
        private decimal _mt = 0M;
        private string _tradingagency = "";
        private string _goodstypename = "";
        private string _tradetype = "";
        private string _showname = "";
        private string _email = "";
        private string _tel = "";
        private string _fax = "";
        /// <summary>
        /// The customs-clearance date field has no initializer, so it reads as null until assigned.
        /// </summary>
        private string _tarrifspaiedtiem;
        private string _approveno = "";
        private string _grade = "";
        /// <summary>
        /// There is no initializer, so NOR is null by default, while the neighbouring GRADE starts
        /// as "".
        /// </summary>
        private string _nor;
        private string _storagename = "";
        private bool _isforcedtodespatch = false;
        /// <summary>
        /// Seven decimal weight fields start at 0M. DIFFERENCEKGS is one of them and is stored, not
        /// calculated from the others.
        /// </summary>
        private decimal _bskgs = 0M;
        private decimal _actualkgs = 0M;
        private decimal _draftkgs = 0M;
        private decimal _wharfskgs = 0M;
        private decimal _wmsinkgs = 0M;
        private decimal _wmsoutkgs = 0M;
        private decimal _differencekgs = 0M;
        private string _watercontent = "";
        private string _waterdensity = "";
        /// <summary>
        /// Total value and unit price are independent decimals. Neither is multiplied or summed
        /// from the other here.
        /// </summary>
        private decimal _importvalue = 0M;
        private decimal _unitprice = 0M;
        private string _currency = "";
        /// <summary>
        /// UPDATETIME has no initializer and stays null until assigned. The class never stamps it
        /// automatically.
        /// </summary>
        private string _UPDATETIME;
        /// <summary>
        /// Starts at 0. Nothing here ties it to PARENTID or BSTYPE.
        /// </summary>
        private int _levels = 0;
        private string _bstype = "";
        /// <summary>
        /// Defaults to the string "0", not "", so a record whose parent is never assigned carries
        /// "0" as its parent id. The type is string, so any comparison with it is a text
        /// comparison.
        /// </summary>
        private string _parentid = "0";
        private string _wmstype = "";
        /// <summary>
        /// OPSTATUS and the three fee and print status fields at the end default to "". Their
        /// properties carry no ModelDBAttribute.
        /// </summary>
        private string _OPSTATUS = "";
        private string _CHANGEDOCDATE;
        private string _tradeterm = "";
        /// <summary>
        /// Defaults to the string "0" rather than a bool. Callers see a text value whose meaning is
        /// set outside this class.
        /// </summary>
        private string _FENPIAO = "0";
        private string _TERMSDELIVERY = "";
        private string _INSPECTSERVICE = "";
        /// <summary>
        /// A plain bool defaulting to false; a multi-name record must set it explicitly.
        /// </summary>
        private bool _ISMOREGOOD = false;
        private string _DRFEESTATUS = "";
        private string _CRFEESTATUS = "";
        private string _ISPRINTPR = "";
        #endregion
        #region 公共属性

        /// <summary>
        /// 订舱单编号
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadWrite, IsPrimary = true)]
        public string BSNO
        {
            // BSNO is the only property marked IsPrimary, which makes it the row key for the
            // op_zenmerio mapping. It defaults to an empty string rather than null, so a new record
            // carries an empty key until one is assigned.
            get { return _bsno; }
            // The setter accepts any value, including null. The "" default protects only instances
            // whose key was never assigned.
            set { _bsno = value; }
        }
        /// <summary>
        /// 订单类型
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.All)]
        public string ORDERTYPE
        {
            // Tagged with ModelDBOprationType.All, while BSNO uses ReadWrite and most other
            // properties use the attribute with no arguments. Change the operation type only
            // knowing how the ModelDBAttribute consumer treats each value.
            get { return _ordertype; }
            set { _ordertype = value; }
        }
        /// <summary>
        /// 业务编号
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.All)]
        public string MASTERNO
        {
            // Like ORDERTYPE, INPUTBY, BSSTATUS and FEESTATUS, this property sets
            // ModelDBOprationType.All explicitly instead of relying on the attribute's default.
            get { return _masterno; }
            set { _masterno = value; }
        }
        /// <summary>
        /// 客户编号
        /// </summary>
        [ModelDBAttribute]
        public string CUSTNO
        {
            // A bare [ModelDBAttribute] leaves MDBType and IsPrimary at whatever defaults the
            // attribute defines; most mapped properties in this class use this form.
            get { return _custno; }
            set { _custno = value; }
        }
        /// <summary>
        /// 主提单号
        /// </summary>
        [ModelDBAttribute]
        public string MBLNO
        {
            get { return _mblno; }
            set { _mblno = value; }
        }
        /// <summary>
        /// 分提单号
        /// </summary>
        [ModelDBAttribute]
        public string HBLNO
        {
            get { return _hblno; }
            set { _hblno = value; }
        }
        /// <summary>
        /// 业务是否完结（true表示已完结）
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.All)]
        public bool BSSTATUS
        {
            // A bool with an explicit All operation type. Its companion BSSTATUSREF is a separate,
            // unmapped string, and setting this flag does not change it.
            get { return _bsstatus; }
            set { _bsstatus = value; }
        }

        /// <summary>
        /// Carries no ModelDBAttribute. It is still public, so JSON serialization writes and reads
        /// it, but it is kept apart from the attributed members.
        /// </summary>
        public string BSSTATUSREF
        {
            get { return _BSSTATUSREF; }
            set { _BSSTATUSREF = value; }
        }

        /// <summary>
        /// 财务核算状态（true表示已核算）
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.All)]
        public bool FEESTATUS
        {
            get { return _feestatus; }
            set { _feestatus = value; }
        }

        /// <summary>
        /// Unattributed, like BSSTATUSREF, and never synchronized with the FEESTATUS bool.
        /// </summary>
        public string FEESTATUSREF
        {
            get { return _FEESTATUSREF; }
            set { _FEESTATUSREF = value; }
        }
        /// <summary>
        /// 订舱日期
        /// </summary>
        [ModelDBAttribute]
        public string BSDATE
        {
            // The setter stores any text, so a value in another date format, or null, is kept as
            // given.
            get { return _bsdate; }
            set { _bsdate = value; }
        }
        /// <summary>
        /// 会计月
        /// </summary>
        [ModelDBAttribute]
        public string ACCDATE
        {
            // Returns the construction-time month until overwritten, so a record built earlier and
            // saved later still carries the earlier month.
            get { return _accdate; }
            set { _accdate = value; }
        }
        /// <summary>
        /// 客户名称
        /// </summary>
        [ModelDBAttribute]
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }
        /// <summary>
        /// 业务来源
        /// </summary>
        [ModelDBAttribute]
        public string BSSOURCE
        {
            get { return _bssource; }
            set { _bssource = value; }
        }
        /// <summary>
        /// 业务来源明细
        /// </summary>
        [ModelDBAttribute]
        public string BSSOURCEDETAIL
        {
            get { return _bssourcedetail; }
            set { _bssourcedetail = value; }
        }
        /// <summary>
        /// 输入人
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.All)]
        public string INPUTBY
        {
            // Uses the explicit All operation type, like the other status and key-adjacent fields
            // near the top.
            get { return _inputby; }
            set { _inputby = value; }
        }
        /// <summary>
        /// 操作员
        /// </summary>
        [ModelDBAttribute]
        public string OP
        {
            get { return _op; }
            set { _op = value; }
        }
        /// <summary>
        /// 客服
        /// </summary>
        [ModelDBAttribute]
        public string CUSTSERVICE
        {
            get { return _custservice; }
            set { _custservice = value; }
        }
        /// <summary>
        /// 业务员
        /// </summary>
        [ModelDBAttribute]
        public string SALE
        {
            get { return _sale; }
            set { _sale = value; }
        }
        /// <summary>
        /// 基本帐套（公司编号）
        /// </summary>
        [ModelDBAttribute]
        public string ENTERP
        {
            // The backing field is upper-case, unlike most fields, but the property behaves the
            // same as the others: a pass-through with a "" default.
            get { return _ENTERP; }
            set { _ENTERP = value; }
        }
        /// <summary>
        /// 客户的法人编号
        /// </summary>
        [ModelDBAttribute]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }
        /// <summary>
        /// 部门名称
        /// </summary>
        [ModelDBAttribute]
        public string SALEDEPT
        {
            get { return _saledept; }
            set { _saledept = value; }
        }
        /// <summary>
        /// 建档时间
        /// </summary>
        [ModelDBAttribute]
        public string CREATETIME
        {
            // Null until set, and never filled in automatically by the constructor.
            get { return _createtime; }
            set { _createtime = value; }
        }
        /// <summary>
        /// 船名
        /// </summary>
        [ModelDBAttribute]
        public string VESSEL
        {
            get { return _vessel; }
            set { _vessel = value; }
        }
        /// <summary>
        /// 航次
        /// </summary>
        [ModelDBAttribute]
        public string VOYNO
        {
            get { return _voyno; }
            set { _voyno = value; }
        }
        /// <summary>
        /// 开船日期
        /// </summary>
        [ModelDBAttribute]
        public string ETD
        {
            // ETD and ETA are both nullable strings; this class sets no ordering rule between
            // them.
            get { return _etd; }
            set { _etd = value; }
        }
        /// <summary>
        /// 装货港编号
        /// </summary>
        [ModelDBAttribute]
        public string PORTLOADID
        {
            // Port id and port name are stored separately. Setting the id does not look up or
            // change the name, so the two can disagree.
            get { return _portloadid; }
            set { _portloadid = value; }
        }
        /// <summary>
        /// 装货港
        /// </summary>
        [ModelDBAttribute]
        public string PORTLOAD
        {
            // Independent of PORTLOADID; see that property.
            get { return _portload; }
            set { _portload = value; }
        }
        /// <summary>
        /// 卸货港编号
        /// </summary>
        [ModelDBAttribute]
        public string PORTDISCHARGEID
        {
            get { return _portdischargeid; }
            set { _portdischargeid = value; }
        }
        /// <summary>
        /// 卸货港
        /// </summary>
        [ModelDBAttribute]
        public string PORTDISCHARGE
        {
            get { return _portdischarge; }
            set { _portdischarge = value; }
        }
        /// <summary>
        /// 柜号
        /// </summary>
        [ModelDBAttribute]
        public string CNTRNO
        {
            get { return _cntrno; }
            set { _cntrno = value; }
        }
        /// <summary>
        /// 20尺货柜数量
        /// </summary>
        [ModelDBAttribute]
        public int CNTR1
        {
            // No check is made here, so zero and negative values are both accepted.
            get { return _cntr1; }
            set { _cntr1 = value; }
        }
        /// <summary>
        /// 2*20尺货柜数量
        /// </summary>
        [ModelDBAttribute]
        public int CNTR2
        {
            get { return _cntr2; }
            set { _cntr2 = value; }
        }
        /// <summary>
        /// 40尺货柜数量
        /// </summary>
        [ModelDBAttribute]
        public int CNTR3
        {
            get { return _cntr3; }
            set { _cntr3 = value; }
        }
        /// <summary>
        /// 2*40尺货柜数量
        /// </summary>
        [ModelDBAttribute]
        public int CNTR4
        {
            get { return _cntr4; }
            set { _cntr4 = value; }
        }
        /// <summary>
        /// 2*40HQ尺货柜数量
        /// </summary>
        [ModelDBAttribute]
        public int CNTR5
        {
            get { return _cntr5; }
            set { _cntr5 = value; }
        }
        /// <summary>
        /// 3*40尺货柜数量
        /// </summary>
        [ModelDBAttribute]
        public int CNTR6
        {
            get { return _cntr6; }
            set { _cntr6 = value; }
        }
        /// <summary>
        /// CNTR7 to CNTR10 behave exactly like CNTR1 to CNTR6; they are mapped ints starting at 0.
        /// </summary>
        [ModelDBAttribute]
        public int CNTR7
        {
            get { return _cntr7; }
            set { _cntr7 = value; }
        }
        [ModelDBAttribute]
        public int CNTR8
        {
            get { return _cntr8; }
            set { _cntr8 = value; }
        }
        [ModelDBAttribute]
        public int CNTR9
        {
            get { return _cntr9; }
            set { _cntr9 = value; }
        }
        [ModelDBAttribute]
        public int CNTR10
        {
            get { return _cntr10; }
            set { _cntr10 = value; }
        }
        /// <summary>
        /// 超限柜数量
        /// </summary>
        [ModelDBAttribute]
        public int OTCNTR
        {
            // Stored independently of the per-size counts; nothing adds it into TEU.
            get { return _otcntr; }
            set { _otcntr = value; }
        }
        /// <summary>
        /// 货柜总标准箱
        /// </summary>
        [ModelDBAttribute]
        public int TEU
        {
            // TEU is an int that callers set. If container counts change, TEU keeps its old value
            // until someone assigns it again.
            get { return _teu; }
            set { _teu = value; }
        }
        /// <summary>
        /// 货柜总数
        /// </summary>
        [ModelDBAttribute]
        public string CNTRTOTAL
        {
            // Being a string, it may hold text that does not match the numeric CNTR fields.
            get { return _cntrtotal; }
            set { _cntrtotal = value; }
        }
        /// <summary>
        /// 品名
        /// </summary>
        [ModelDBAttribute]
        public string GOODSNAME
        {
            get { return _goodsname; }
            set { _goodsname = value; }
        }
        /// <summary>
        /// 货物原产地
        /// </summary>
        [ModelDBAttribute]
        public string COUNTRYOFORIGIN
        {
            get { return _countryoforigin; }
            set { _countryoforigin = value; }
        }
        /// <summary>
        /// 车牌号码
        /// </summary>
        [ModelDBAttribute]
        public string NUMBERPLATE
        {
            get { return _numberplate; }
            set { _numberplate = value; }
        }
        /// <summary>
        /// 外贸合同号
        /// </summary>
        [ModelDBAttribute]
        public string CONTRACTNO
        {
            get { return _contractno; }
            set { _contractno = value; }
        }
        /// <summary>
        /// 包装单位
        /// </summary>
        [ModelDBAttribute]
        public string UNITS
        {
            get { return _units; }
            set { _units = value; }
        }
        /// <summary>
        /// 包装件数
        /// </summary>
        [ModelDBAttribute]
        public string BALES
        {
            // Kept as text, while PKGS keeps the count as a decimal; the two are not linked.
            get { return _bales; }
            set { _bales = value; }
        }
        /// <summary>
        /// 重量
        /// </summary>
        [ModelDBAttribute]
        public decimal KGS
        {
            // A decimal starting at 0M. GROSSWEIGHT holds a separate text form of weight that this
            // property never updates.
            get { return _kgs; }
            set { _kgs = value; }
        }
        /// <summary>
        /// 净重
        /// </summary>
        [ModelDBAttribute]
        public decimal NETWEIGHT
        {
            // Net weight here and MT are separate decimals. No unit conversion between them
            // happens in this class.
            get { return _netweight; }
            set { _netweight = value; }
        }
        /// <summary>
        /// 报关行
        /// </summary>
        [ModelDBAttribute]
        public string CUSTOMSER
        {
            get { return _customser; }
            set { _customser = value; }
        }
        /// <summary>
        /// 报关单号
        /// </summary>
        [ModelDBAttribute]
        public string CUSTOMNO
        {
            get { return _customno; }
            set { _customno = value; }
        }
        /// <summary>
        /// 报关日期
        /// </summary>
        [ModelDBAttribute]
        public string CUSTOMDATE
        {
            // Null until assigned, like the other date strings.
            get { return _customdate; }
            set { _customdate = value; }
        }
        /// <summary>
        /// 商检行
        /// </summary>
        [ModelDBAttribute]
        public string INSPECTION
        {
            get { return _inspection; }
            set { _inspection = value; }
        }
        ///<summary>
        /// 商检号
        /// </summary>
        [ModelDBAttribute]
        public string INSPECTIONNO
        {
            get { return _inspectionno; }
            set { _inspectionno = value; }
        }
        /// <summary>
        /// 商检日期
        /// </summary>
        [ModelDBAttribute]
        public string INSPECTIONDATE
        {
            get { return _inspectiondate; }
            set { _inspectiondate = value; }
        }
        /// <summary>
        /// 运输编号
        /// </summary>
        [ModelDBAttribute]
        public string TRANSNO
        {
            get { return _transno; }
            set { _transno = value; }
        }
        /// <summary>
        /// 单据类型
        /// </summary>
        [ModelDBAttribute]
        public string BLTYPE
        {
            get { return _bltype; }
            set { _bltype = value; }
        }
        /// <summary>
        /// 发货人
        /// </summary>
        [ModelDBAttribute]
        public string SHIPPERID
        {
            // The id and the party text (SHIPPER) are separate fields; setting one leaves the
            // other unchanged. The same holds for the consignee and notify-party pairs.
            get { return _shipperid; }
            set { _shipperid = value; }
        }
        /// <summary>
        /// 收货人
        /// </summary>
        [ModelDBAttribute]
        public string CONSIGNEEID
        {
            get { return _consigneeid; }
            set { _consigneeid = value; }
        }
        /// <summary>
        /// 通知人
        /// </summary>
        [ModelDBAttribute]
        public string NOTIFYPARTYID
        {
            get { return _notifypartyid; }
            set { _notifypartyid = value; }
        }
        /// <summary>
        /// 发货人
        /// </summary>
        [ModelDBAttribute]
        public string SHIPPER
        {
            // Plain text that is independent of SHIPPERID.
            get { return _shipper; }
            set { _shipper = value; }
        }
        /// <summary>
        /// 收货人
        /// </summary>
        [ModelDBAttribute]
        public string CONSIGNEE
        {
            get { return _consignee; }
            set { _consignee = value; }
        }
        /// <summary>
        /// 通知人
        /// </summary>
        [ModelDBAttribute]
        public string NOTIFYPARTY
        {
            get { return _notifyparty; }
            set { _notifyparty = value; }
        }
        /// <summary>
        /// 代理编号
        /// </summary>
        [ModelDBAttribute]
        public string AGENTID
        {
            get { return _agentid; }
            set { _agentid = value; }
        }
        /// <summary>
        /// 委托代理
        /// </summary>
        [ModelDBAttribute]
        public string AGENT
        {
            get { return _agent; }
            set { _agent = value; }
        }
        /// <summary>
        /// 堆场（装柜地址）
        /// </summary>
        [ModelDBAttribute]
        public string YARD
        {
            get { return _yard; }
            set { _yard = value; }
        }
        /// <summary>
        /// 截补料日
        /// </summary>
        [ModelDBAttribute]
        public string CLOSINGDATE
        {
            // CLOSINGDATE and CHANGEDOCDATE are distinct fields that carry the same summary text;
            // each is read and written on its own.
            get { return _closingdate; }
            set { _closingdate = value; }
        }
        /// <summary>
        /// 预计抵达日期
        /// </summary>
        [ModelDBAttribute]
        public string ETA
        {
            get { return _eta; }
            set { _eta = value; }
        }
        /// <summary>
        /// 收货地
        /// </summary>
        [ModelDBAttribute]
        public string PlACERECEIPT
        {
            // The property name is spelled PlACERECEIPT with a lowercase l. Any code that refers
            // to it by name must use that exact spelling.
            get { return _placereceipt; }
            set { _placereceipt = value; }
        }
        /// <summary>
        /// 交货地编号
        /// </summary>
        [ModelDBAttribute]
        public string PLACEDELIVERYID
        {
            get { return _placedeliveryid; }
            set { _placedeliveryid = value; }
        }
        /// <summary>
        /// 交货地
        /// </summary>
        [ModelDBAttribute]
        public string PLACEDELIVERY
        {
            get { return _placedelivery; }
            set { _placedelivery = value; }
        }
        /// <summary>
        /// 目的地编号
        /// </summary>
        [ModelDBAttribute]
        public string DESTINATIONID
        {
            get { return _destinationid; }
            set { _destinationid = value; }
        }
        /// <summary>
        /// 最终目的地
        /// </summary>
        [ModelDBAttribute]
        public string DESTINATION
        {
            get { return _destination; }
            set { _destination = value; }
        }
        /// <summary>
        /// 正本份数
        /// </summary>
        [ModelDBAttribute]
        public string NOBILL
        {
            // The number of originals is held as text, so it is not range-checked and may be
            // empty.
            get { return _nobill; }
            set { _nobill = value; }
        }
        /// <summary>
        /// 签发方式
        /// </summary>
        [ModelDBAttribute]
        public string ISSUETYPE
        {
            get { return _issuetype; }
            set { _issuetype = value; }
        }
        /// <summary>
        /// 签发日期
        /// </summary>
        [ModelDBAttribute]
        public string ISSUEDATE
        {
            get { return _issuedate; }
            set { _issuedate = value; }
        }
        /// <summary>
        /// 签发地（签单地点）
        /// </summary>
        [ModelDBAttribute]
        public string ISSUEPLACE
        {
            get { return _issueplace; }
            set { _issueplace = value; }
        }
        /// <summary>
        /// 运费
        /// </summary>
        [ModelDBAttribute]
        public string BLFRT
        {
            get { return _blfrt; }
            set { _blfrt = value; }
        }
        /// <summary>
        /// 提单有效日
        /// </summary>
        [ModelDBAttribute]
        public string PREPARDAT
        {
            get { return _prepardat; }
            set { _prepardat = value; }
        }
        /// <summary>
        /// 应付地
        /// </summary>
        [ModelDBAttribute]
        public string PAYABLEAT
        {
            get { return _payableat; }
            set { _payableat = value; }
        }
        /// <summary>
        /// 运输条款
        /// </summary>
        [ModelDBAttribute]
        public string SERVICE
        {
            get { return _service; }
            set { _service = value; }
        }
        /// <summary>
        /// 唛头
        /// </summary>
        [ModelDBAttribute]
        public string MARKS
        {
            get { return _marks; }
            set { _marks = value; }
        }
        /// <summary>
        /// 柜封编号
        /// </summary>
        [ModelDBAttribute]
        public string CNTRSEALNO
        {
            get { return _cntrsealno; }
            set { _cntrsealno = value; }
        }
        /// <summary>
        /// 总箱数
        /// </summary>
        [ModelDBAttribute]
        public string NOPKGS
        {
            get { return _nopkgs; }
            set { _nopkgs = value; }
        }
        /// <summary>
        /// 中文品名
        /// </summary>
        [ModelDBAttribute]
        public string DESCRIPTION
        {
            get { return _description; }
            set { _description = value; }
        }
        /// <summary>
        /// 总毛重量
        /// </summary>
        [ModelDBAttribute]
        public string GROSSWEIGHT
        {
            // A text total, separate from the decimal KGS. Either can be set without affecting the
            // other.
            get { return _grossweight; }
            set { _grossweight = value; }
        }
        /// <summary>
        /// 总体积
        /// </summary>
        [ModelDBAttribute]
        public string MEASUREMENT
        {
            // The text volume; the numeric volume lives in CBM.
            get { return _measurement; }
            set { _measurement = value; }
        }
        /// <summary>
        /// 件数（小计件数）
        /// </summary>
        [ModelDBAttribute]
        public decimal PKGS
        {
            // A decimal, so fractional package counts are stored as given.
            get { return _pkgs; }
            set { _pkgs = value; }
        }
        /// <summary>
        /// 件数类型
        /// </summary>
        [ModelDBAttribute]
        public string KINDPKGS
        {
            get { return _kindpkgs; }
            set { _kindpkgs = value; }
        }
        /// <summary>
        /// 总体积
        /// </summary>
        [ModelDBAttribute]
        public decimal CBM
        {
            // Numeric volume at 0M by default, separate from the MEASUREMENT text.
            get { return _cbm; }
            set { _cbm = value; }
        }
        /// <summary>
        /// 合计
        /// </summary>
        [ModelDBAttribute]
        public string TOTALNO
        {
            get { return _totalno; }
            set { _totalno = value; }
        }
        /// <summary>
        /// 航线
        /// </summary>
        [ModelDBAttribute]
        public string LANE
        {
            get { return _lane; }
            set { _lane = value; }
        }
        /// <summary>
        /// 承运船社（船务公司）
        /// </summary>
        [ModelDBAttribute]
        public string CARRIER
        {
            get { return _carrier; }
            set { _carrier = value; }
        }
        /// <summary>
        /// 货代
        /// </summary>
        [ModelDBAttribute]
        public string FORWARDER
        {
            get { return _forwarder; }
            set { _forwarder = value; }
        }
        /// <summary>
        /// 车行
        /// </summary>
        [ModelDBAttribute]
        public string TRUCKER
        {
            get { return _trucker; }
            set { _trucker = value; }
        }
        /// <summary>
        /// 发票编号
        /// </summary>
        [ModelDBAttribute]
        public string INVNO
        {
            get { return _invno; }
            set { _invno = value; }
        }
        /// <summary>
        /// 危险品编号
        /// </summary>
        [ModelDBAttribute]
        public string CARGOID
        {
            get { return _cargoid; }
            set { _cargoid = value; }
        }
        /// <summary>
        /// 危险品类
        /// </summary>
        [ModelDBAttribute]
        public string DCLASS
        {
            get { return _dclass; }
            set { _dclass = value; }
        }
        /// <summary>
        /// 联合国编号
        /// </summary>
        [ModelDBAttribute]
        public string DUNNO
        {
            get { return _dunno; }
            set { _dunno = value; }
        }
        /// <summary>
        /// 冷藏/冷冻
        /// </summary>
        [ModelDBAttribute]
        public string REEFERF
        {
            get { return _reeferf; }
            set { _reeferf = value; }
        }
        /// <summary>
        /// 温度单位
        /// </summary>
        [ModelDBAttribute]
        public string TEMPID
        {
            get { return _tempid; }
            set { _tempid = value; }
        }
        /// <summary>
        /// 货柜温度
        /// </summary>
        [ModelDBAttribute]
        public string TEMPSET
        {
            // All temperature values are strings, so they are never compared or validated against
            // TEMPMAX and TEMPMIN here.
            get { return _tempset; }
            set { _tempset = value; }
        }
        /// <summary>
        /// 货柜最高温度
        /// </summary>
        [ModelDBAttribute]
        public string TEMPMAX
        {
            get { return _tempmax; }
            set { _tempmax = value; }
        }
        /// <summary>
        /// 货柜最低温度
        /// </summary>
        [ModelDBAttribute]
        public string TEMPMIN
        {
            get { return _tempmin; }
            set { _tempmin = value; }
        }
        /// <summary>
        /// 海关款数
        /// </summary>
        [ModelDBAttribute]
        public int CUSTOMSNUM
        {
            // An int at 0 by default, with no range check.
            get { return _customsnum; }
            set { _customsnum = value; }
        }
        /// <summary>
        /// 合同订单类别
        /// </summary>
        [ModelDBAttribute]
        public string ORDTYPE
        {
            get { return _ordtype; }
            set { _ordtype = value; }
        }
        /// <summary>
        /// 合同编号
        /// </summary>
        [ModelDBAttribute]
        public string ORDERNO
        {
            get { return _orderno; }
            set { _orderno = value; }
        }
        /// <summary>
        /// 保险商
        /// </summary>
        [ModelDBAttribute]
        public string INSURANCEER
        {
            get { return _insuranceer; }
            set { _insuranceer = value; }
        }
        /// <summary>
        /// 保单号
        /// </summary>
        [ModelDBAttribute]
        public string INSURANCENO
        {
            get { return _insuranceno; }
            set { _insuranceno = value; }
        }
        /// <summary>
        /// 投保金额
        /// </summary>
        [ModelDBAttribute]
        public decimal INAMOUT
        {
            // A decimal at 0M by default. It is stored even when ISVOU is false, because no rule
            // ties them.
            get { return _inamout; }
            set { _inamout = value; }
        }
        /// <summary>
        /// 是否有保险单
        /// </summary>
        [ModelDBAttribute]
        public bool ISVOU
        {
            // The flag does not require VOUNO to be filled, and clearing it does not empty VOUNO.
            get { return _isvou; }
            set { _isvou = value; }
        }
        /// <summary>
        /// 保险单号
        /// </summary>
        [ModelDBAttribute]
        public string VOUNO
        {
            get { return _vouno; }
            set { _vouno = value; }
        }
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
        /// 自定义状态1
        /// </summary>
        [ModelDBAttribute]
        public bool STATUS1
        {
            // STATUS1 to STATUS5 have no meaning inside this class beyond being stored bools.
            get { return _status1; }
            set { _status1 = value; }
        }
        /// <summary>
        /// 自定义状态2
        /// </summary>
        [ModelDBAttribute]
        public bool STATUS2
        {
            get { return _status2; }
            set { _status2 = value; }
        }
        /// <summary>
        /// 自定义状态3
        /// </summary>
        [ModelDBAttribute]
        public bool STATUS3
        {
            get { return _status3; }
            set { _status3 = value; }
        }
        /// <summary>
        /// 自定义状态4
        /// </summary>
        [ModelDBAttribute]
        public bool STATUS4
        {
            get { return _status4; }
            set { _status4 = value; }
        }
        /// <summary>
        /// 自定义状态5
        /// </summary>
        [ModelDBAttribute]
        public bool STATUS5
        {
            get { return _status5; }
            set { _status5 = value; }
        }
        /// <summary>
        /// This and the following service flags carry no summary text, but they map like the rest
        /// through a bare ModelDBAttribute.
        /// </summary>
        [ModelDBAttribute]
        public bool ISFUMIGATION
        {
            get { return _isfumigation; }
            set { _isfumigation = value; }
        }
        [ModelDBAttribute]
        public bool ISSTORAGE
        {
            get { return _isstorage; }
            set { _isstorage = value; }
        }
        [ModelDBAttribute]
        public bool ISLAND
        {
            get { return _island; }
            set { _island = value; }
        }
        [ModelDBAttribute]
        public bool ISCUSTOMS
        {
            get { return _iscustoms; }
            set { _iscustoms = value; }
        }
        [ModelDBAttribute]
        public bool ISINSPECTION
        {
            get { return _isinspection; }
            set { _isinspection = value; }
        }
        [ModelDBAttribute]
        public bool ISBOOKING
        {
            get { return _isbooking; }
            set { _isbooking = value; }
        }
        /// <summary>
        /// 是否是处理代理
        /// </summary>
        [ModelDBAttribute]
        public bool ISAGENT
        {
            get { return _isagent; }
            set { _isagent = value; }
        }
        /// <summary>
        /// 是否已录入提单号
        /// </summary>
        [ModelDBAttribute]
        public bool ISHBLNO
        {
            // Independent of HBLNO: entering a house bill number does not set this flag.
            get { return _ishblno; }
            set { _ishblno = value; }
        }
        /// <summary>
        /// SERVICE9 and SERVICE10 are bools, whereas SERVICE above is a string; they are unrelated
        /// fields.
        /// </summary>
        [ModelDBAttribute]
        public bool SERVICE9
        {
            get { return _service9; }
            set { _service9 = value; }
        }
        [ModelDBAttribute]
        public bool SERVICE10
        {
            get { return _service10; }
            set { _service10 = value; }
        }
        /// <summary>
        /// 单据传递（邮寄地址）
        /// </summary>
        [ModelDBAttribute]
        public string DOC
        {
            get { return _doc; }
            set { _doc = value; }
        }
        /// <summary>
        /// 箱货标识
        /// </summary>
        [ModelDBAttribute]
        public string PACKINGTYPE
        {
            get { return _packingtype; }
            set { _packingtype = value; }
        }
        /// <summary>
        /// 仓库
        /// </summary>
        [ModelDBAttribute]
        public string WAREHOUSE
        {
            get { return _warehouse; }
            set { _warehouse = value; }
        }
        /// <summary>
        /// 截单时间
        /// </summary>
        [ModelDBAttribute]
        public string CLOSEDOCDATE
        {
            get { return _closedocdate; }
            set { _closedocdate = value; }
        }
        /// <summary>
        /// 预计到港时间
        /// </summary>
        [ModelDBAttribute]
        public string INTOPORTDATE
        {
            get { return _intoportdate; }
            set { _intoportdate = value; }
        }
        /// <summary>
        /// 主单运费
        /// </summary>
        [ModelDBAttribute]
        public string MBLFRT
        {
            get { return _mblfrt; }
            set { _mblfrt = value; }
        }
        /// <summary>
        /// STLNAME and STLDATE are mapped strings without summaries. STLNAME starts as "" and
        /// STLDATE as null.
        /// </summary>
        [ModelDBAttribute]
        public string STLNAME
        {
            get { return _stlname; }
            set { _stlname = value; }
        }
        [ModelDBAttribute]
        public string STLDATE
        {
            get { return _stldate; }
            set { _stldate = value; }
        }
        /// <summary>
        /// 操作员代码
        /// </summary>
        [ModelDBAttribute]
        public string OPERATORCODE
        {
            get { return _operatorcode; }
            set { _operatorcode = value; }
        }
        /// <summary>
        /// 操作员名称
        /// </summary>
        [ModelDBAttribute]
        public string OPERATOR
        {
            get { return _operator; }
            set { _operator = value; }
        }
        /// <summary>
        /// 操作员邮箱
        /// </summary>
        [ModelDBAttribute]
        public string OPERATOREMAIL
        {
            get { return _operatoremail; }
            set { _operatoremail = value; }
        }
        /// <summary>
        /// 操作员电话
        /// </summary>
        [ModelDBAttribute]
        public string OPERATORTEL
        {
            get { return _operatortel; }
            set { _operatortel = value; }
        }
        /// <summary>
        /// 操作员传真
        /// </summary>
        [ModelDBAttribute]
        public string OPERATORFAX
        {
            get { return _operatorfax; }
            set { _operatorfax = value; }
        }
        /// <summary>
        /// 财务员代码
        /// </summary>
        [ModelDBAttribute]
        public string FINANCIALSTAFFCODE
        {
            get { return _financialstaffcode; }
            set { _financialstaffcode = value; }
        }
        /// <summary>
        /// 财务员名称
        /// </summary>
        [ModelDBAttribute]
        public string FINANCIALSTAFF
        {
            get { return _financialstaff; }
            set { _financialstaff = value; }
        }
        /// <summary>
        /// 财务员邮箱
        /// </summary>
        [ModelDBAttribute]
        public string FINANCIALSTAFFEMAIL
        {
            get { return _financialstaffemail; }
            set { _financialstaffemail = value; }
        }
        /// <summary>
        /// 财务员电话
        /// </summary>
        [ModelDBAttribute]
        public string FINANCIALSTAFFTEL
        {
            get { return _financialstafftel; }
            set { _financialstafftel = value; }
        }
        /// <summary>
        /// 财务员传真
        /// </summary>
        [ModelDBAttribute]
        public string FINANCIALSTAFFFAX
        {
            get { return _financialstafffax; }
            set { _financialstafffax = value; }
        }
        /// <summary>
        /// 联运收货地编号
        /// </summary>
        [ModelDBAttribute]
        public string PLACERECEIPTID
        {
            get { return _placereceiptid; }
            set { _placereceiptid = value; }
        }
        /// <summary>
        /// 来源编码
        /// </summary>
        [ModelDBAttribute]
        public string SOURCECODE
        {
            get { return _sourcecode; }
            set { _sourcecode = value; }
        }
        /// <summary>
        /// 是否货主自有箱
        /// </summary>
        [ModelDBAttribute]
        public bool ISCONTAINERSOC
        {
            // A plain bool at false; no container field reads it here.
            get { return _iscontainersoc; }
            set { _iscontainersoc = value; }
        }
        /// <summary>
        /// 打印面
        /// </summary>
        [ModelDBAttribute]
        public string DPAGE
        {
            get { return _dpage; }
            set { _dpage = value; }
        }
        /// <summary>
        /// 打印反面
        /// </summary>
        [ModelDBAttribute]
        public string DLABEL
        {
            get { return _dlabel; }
            set { _dlabel = value; }
        }
        /// <summary>
        /// 联系人
        /// </summary>
        [ModelDBAttribute]
        public string LINKMAN
        {
            get { return _linkman; }
            set { _linkman = value; }
        }
        /// <summary>
        /// 船名编号
        /// </summary>
        [ModelDBAttribute]
        public string VESSELID
        {
            get { return _vesselid; }
            set { _vesselid = value; }
        }
        /// <summary>
        /// 签发地编号
        /// </summary>
        [ModelDBAttribute]
        public string ISSUEPLACEID
        {
            get { return _issueplaceid; }
            set { _issueplaceid = value; }
        }
        /// <summary>
        /// 重量单位
        /// </summary>
        [ModelDBAttribute]
        public string UNITOFWEIGHT
        {
            get { return _unitofweight; }
            set { _unitofweight = value; }
        }
        /// <summary>
        /// 货柜个数（整柜一个各20柜类型为1）
        /// </summary>
        [ModelDBAttribute]
        public int FBP
        {
            // An int count at 0 by default. This class does not compute it from the CNTR fields.
            get { return _fbp; }
            set { _fbp = value; }
        }
        /// <summary>
        /// 熏蒸单日期
        /// </summary>
        [ModelDBAttribute]
        public string BMDDATE
        {
            get { return _bmddate; }
            set { _bmddate = value; }
        }
        /// <summary>
        /// 送信日期
        /// </summary>
        [ModelDBAttribute]
        public string MDTDATE
        {
            get { return _mdtdate; }
            set { _mdtdate = value; }
        }
        /// <summary>
        /// 净重吨
        /// </summary>
        [ModelDBAttribute]
        public decimal MT
        {
            get { return _mt; }
            set { _mt = value; }
        }
        /// <summary>
        /// 外贸合同主体
        /// </summary>
        [ModelDBAttribute]
        public string TRADINGAGENCY
        {
            get { return _tradingagency; }
            set { _tradingagency = value; }
        }
        /// <summary>
        /// 商品类别
        /// </summary>
        [ModelDBAttribute]
        public string GOODSTYPENAME
        {
            get { return _goodstypename; }
            set { _goodstypename = value; }
        }
        /// <summary>
        /// 贸易方式
        /// </summary>
        [ModelDBAttribute]
        public string TRADETYPE
        {
            get { return _tradetype; }
            set { _tradetype = value; }
        }
        /// <summary>
        /// 客户公司简称
        /// </summary>
        [ModelDBAttribute]
        public string SHOWNAME
        {
            get { return _showname; }
            set { _showname = value; }
        }
        /// <summary>
        /// 邮箱
        /// </summary>
        [ModelDBAttribute]
        public string EMAIL
        {
            get { return _email; }
            set { _email = value; }
        }
        /// <summary>
        /// 电话
        /// </summary>
        [ModelDBAttribute]
        public string TEL
        {
            get { return _tel; }
            set { _tel = value; }
        }
        /// <summary>
        /// 传真
        /// </summary>
        [ModelDBAttribute]
        public string FAX
        {
            get { return _fax; }
            set { _fax = value; }
        }
        /// <summary>
        /// 关单日期
        /// </summary>
        [ModelDBAttribute]
        public string TARRIFSPAIEDTIEM
        {
            // The property name TARRIFSPAIEDTIEM is used exactly as spelled; the value is a
            // nullable date string.
            get { return _tarrifspaiedtiem; }
            set { _tarrifspaiedtiem = value; }
        }
        /// <summary>
        /// 业务关证号/许可证号
        /// </summary>
        [ModelDBAttribute]
        public string APPROVENO
        {
            get { return _approveno; }
            set { _approveno = value; }
        }
        [ModelDBAttribute]
        public string GRADE
        {
            get { return _grade; }
            set { _grade = value; }
        }
        /// <summary>
        /// It is null by default, unlike most string properties, so callers reading it must allow
        /// for null.
        /// </summary>
        [ModelDBAttribute]
        public string NOR
        {
            get { return _nor; }
            set { _nor = value; }
        }
        /// <summary>
        /// 港口堆场编号
        /// </summary>
        [ModelDBAttribute]
        public string STORAGENAME
        {
            get { return _storagename; }
            set { _storagename = value; }
        }
        [ModelDBAttribute]
        public bool ISFORCEDTODESPATCH
        {
            get { return _isforcedtodespatch; }
            set { _isforcedtodespatch = value; }
        }
        [ModelDBAttribute]
        public decimal BSKGS
        {
            // The weight properties from BSKGS through WMSOUTKGS are mapped decimals with no
            // summaries. Each is stored independently.
            get { return _bskgs; }
            set { _bskgs = value; }
        }
        [ModelDBAttribute]
        public decimal ACTUALKGS
        {
            get { return _actualkgs; }
            set { _actualkgs = value; }
        }
        [ModelDBAttribute]
        public decimal DRAFTKGS
        {
            get { return _draftkgs; }
            set { _draftkgs = value; }
        }
        [ModelDBAttribute]
        public decimal WHARFSKGS
        {
            get { return _wharfskgs; }
            set { _wharfskgs = value; }
        }
        [ModelDBAttribute]
        public decimal WMSINKGS
        {
            get { return _wmsinkgs; }
            set { _wmsinkgs = value; }
        }
        [ModelDBAttribute]
        public decimal WMSOUTKGS
        {
            get { return _wmsoutkgs; }
            set { _wmsoutkgs = value; }
        }
        /// <summary>
        /// 重量差异
        /// </summary>
        [ModelDBAttribute]
        public decimal DIFFERENCEKGS
        {
            // Stored as assigned. It is not recomputed from the actual, draft, wharf or warehouse
            // weights when they change.
            get { return _differencekgs; }
            set { _differencekgs = value; }
        }
        /// <summary>
        /// 水含量
        /// </summary>
        [ModelDBAttribute]
        public string WATERCONTENT
        {
            get { return _watercontent; }
            set { _watercontent = value; }
        }
        /// <summary>
        /// 密度
        /// </summary>
        [ModelDBAttribute]
        public string WATERDENSITY
        {
            get { return _waterdensity; }
            set { _waterdensity = value; }
        }
        /// <summary>
        /// 货物总价
        /// </summary>
        [ModelDBAttribute]
        public decimal IMPORTVALUE
        {
            // Not calculated from UNITPRICE or any quantity; both values are set by callers.
            get { return _importvalue; }
            set { _importvalue = value; }
        }
        /// <summary>
        /// 货物第一个价格(品名和第一个价格)
        /// </summary>
        [ModelDBAttribute]
        public decimal UNITPRICE
        {
            get { return _unitprice; }
            set { _unitprice = value; }
        }
        /// <summary>
        /// 币种
        /// </summary>
        [ModelDBAttribute]
        public string CURRENCY
        {
            get { return _currency; }
            set { _currency = value; }
        }
        /// <summary>
        /// 操作时间
        /// </summary>
        [ModelDBAttribute]
        public string UPDATETIME
        {
            // Not updated by the setters of other properties, so it reflects only what was last
            // assigned to it.
            get { return _UPDATETIME; }
            set { _UPDATETIME = value; }
        }
        /// <summary>
        /// 拆单阶次
        /// </summary>
        [ModelDBAttribute]
        public int LEVELS
        {
            // An int at 0 by default. It is stored alongside PARENTID and BSTYPE, but not derived
            // from them.
            get { return _levels; }
            set { _levels = value; }
        }
        /// <summary>
        /// 拆单类型
        /// </summary>
        [ModelDBAttribute]
        public string BSTYPE
        {
            get { return _bstype; }
            set { _bstype = value; }
        }
        /// <summary>
        /// 上级ID，0为单箱业务
        /// </summary>
        [ModelDBAttribute]
        public string PARENTID
        {
            // Returns "0" for any record whose parent was never set, because of the field's
            // initializer.
            get { return _parentid; }
            set { _parentid = value; }
        }
        /// <summary>
        /// 仓库业务类型
        /// </summary>
        [ModelDBAttribute]
        public string WMSTYPE
        {
            get { return _wmstype; }
            set { _wmstype = value; }
        }
        /// <summary>
        /// 操作状态
        /// </summary>
        public string OPSTATUS
        {
            // Has no ModelDBAttribute, so it sits outside the attributed set even though it is
            // public and JSON-serialized.
            get { return _OPSTATUS; }
            set { _OPSTATUS = value; }
        }

        /// <summary>
        /// 截补料日
        /// </summary>
        [ModelDBAttribute]
        public string CHANGEDOCDATE
        {
            get { return _CHANGEDOCDATE; }
            set { _CHANGEDOCDATE = value; }
        }

        /// <summary>
        /// 贸易条款
        /// </summary>
        [ModelDBAttribute]
        public string TRADETERM
        {
            get { return _tradeterm; }
            set { _tradeterm = value; }
        }
        /// <summary>
        /// 是否打开船公司提单进行拆分
        /// </summary>
        public string FENPIAO
        {
            // Unattributed and string-typed, defaulting to "0" rather than false.
            get { return _FENPIAO; }
            set { _FENPIAO = value; }
        }
        /// <summary>
        /// 交货条款
        /// </summary>
        [ModelDBAttribute]
        public string TERMSDELIVERY
        {
            get { return _TERMSDELIVERY; }
            set { _TERMSDELIVERY = value; }
        }
        /// <summary>
        /// 商检服务内容
        /// </summary>
        [ModelDBAttribute]
        public string INSPECTSERVICE
        {
            get { return _INSPECTSERVICE; }
            set { _INSPECTSERVICE = value; }
        }
        /// <summary>
        /// 是否多品名
        /// </summary>
        [ModelDBAttribute]
        public bool ISMOREGOOD
        {
            // A mapped bool; nothing in this class sets it from GOODSNAME or DESCRIPTION.
            get { return _ISMOREGOOD; }
            set { _ISMOREGOOD = value; }
        }

        public string DRFEESTATUS
        {
            // DRFEESTATUS and CRFEESTATUS are unattributed strings at "". They are not linked to
            // the FEESTATUS bool.
            get { return _DRFEESTATUS; }
            set { _DRFEESTATUS = value; }
        }

        public string CRFEESTATUS
        {
            get { return _CRFEESTATUS; }
            set { _CRFEESTATUS = value; }
        }

        public string ISPRINTPR
        {
            // Unattributed and string-typed, defaulting to "", even though the name reads like a
            // flag.
            get { return _ISPRINTPR; }
            set { _ISPRINTPR = value; }
        }
        #endregion

        /// <summary>
        /// 获得单证号字段名称
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // The returned text matches the name of the BSNO property, the one marked IsPrimary.
            // Renaming that property without changing this string would make the two disagree.
            return "BSNO";
        }
    }
}
