/*
 * Holds one sea-export operation record as a flat set of properties, each backed by a private
 * field with a starting value, and ties it to the op_seae table through the ModelObjectBillHead
 * base class. Most properties carry ModelDBAttribute. BSNO is the one marked IsPrimary, and
 * GetBillNoFieldName hands that same name to the base class. A few status and display properties
 * carry no attribute at all. Because the class is a Newtonsoft JsonObject with default opt-out
 * member serialization, every public property, attributed or not, takes part in JSON. No property
 * checks its value or links it to another, so callers must keep related fields consistent
 * themselves.
 */
using System;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpSeae
{
    /// <summary>
    /// 实体类 MsOpSeae
    /// </summary>
    [JsonObject]
    public class MsOpSeae : ModelObjectBillHead
    {
        /// <summary>
        /// Instance field initializers run before this body and before the base constructor. By the
        /// time TableName is assigned, every default below is already in place, including the
        /// generated BSNO and the timestamps. Each new object therefore gets its own key and its
        /// own creation time.
        /// </summary>
        public MsOpSeae()
        {
            // This body runs after the base constructor, so the assignment replaces any TableName
            // the base may have set. The string has to match the database table name, and it is
            // the only place this class names its table.
            this.TableName = "op_seae";
        }

        /// <summary>
        /// 业务号
        /// </summary>		
		private string _bsno= "topseae" + System.Guid.NewGuid().ToString();
		/// <summary>
		/// The key is built once per instance from the literal prefix and a new GUID in its default
		/// hyphenated form: 7 prefix characters plus 36 GUID characters give a 43-character value.
		/// It is the only property marked IsPrimary and the only one using ModelDBOprationType.All.
		/// Assigning through the setter, as when loading an existing row, discards the generated
		/// value.
		/// </summary>
		[ModelDBAttribute(MDBType = ModelDBOprationType.All, IsPrimary = true)]        
		public string BSNO
		{
			get{return _bsno;}
			set{_bsno=value;}
		}
		/// <summary>
		/// 订单类型
		/// </summary>		
		private string _ordertype = "操作录入";
        /// <summary>
        /// Starts as a fixed literal rather than empty. Like MASTERNO, BSSTATUS, FEESTATUS, BSDATE
        /// and CORPID, it sets MDBType to String explicitly, while most properties below use the
        /// attribute with no arguments.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.String)]        
		public string ORDERTYPE
		{
			get{return _ordertype;}
			set{_ordertype=value;}
		}
		/// <summary>
		/// 主订单编号
		/// </summary>		
		private string _masterno ="";
        /// <summary>
        /// Defaults to empty, never null, so a fresh object reads as having no master order until a
        /// caller assigns one.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.String)]        
		public string MASTERNO
		{
			get{return _masterno;}
			set{_masterno=value;}
		}
		/// <summary>
		/// 客户编号
		/// </summary>		
		private string _custno ="";
        [ModelDBAttribute()]        
		public string CUSTNO
		{
			get{return _custno;}
			set{_custno=value;}
		}
		/// <summary>
		/// 主提单号（MBL NO.）
		/// </summary>		
		private string _mblno ="";
        /// <summary>
        /// MBLNO and HBLNO are separate free strings. Nothing here checks that an HBL number is
        /// present only when ISHBLNO is true, or that the two differ.
        /// </summary>
        [ModelDBAttribute()]        
		public string MBLNO
		{
			get{return _mblno;}
			set{_mblno=value;}
		}
		/// <summary>
		/// 分提单号（HBL NO.）
		/// </summary>		
		private string _hblno ="";
        [ModelDBAttribute()]        
		public string HBLNO
		{
			get{return _hblno;}
			set{_hblno=value;}
		}
		/// <summary>
		/// 业务确认状态
		/// </summary>		
		private bool _bsstatus = false;
        /// <summary>
        /// A bool mapped with ModelDBOprationType.String, the same explicit option used on string
        /// fields such as MASTERNO; what that option means for a bool is decided outside this
        /// class. Its display text is kept in BSSTATUSREF, which is not updated when this flag
        /// changes.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.String)]        
		public bool BSSTATUS
		{
			get{return _bsstatus;}
			set{_bsstatus=value;}
		}
		/// <summary>
		/// Has no ModelDBAttribute, yet still appears in JSON because the class serializes every
		/// public property. Its starting literal is independent of BSSTATUS, so setting either one
		/// leaves the other unchanged.
		/// </summary>
		private string _BSSTATUSREF = "未锁定";
        		public string BSSTATUSREF
		{
			get{return _BSSTATUSREF;}
			set{_BSSTATUSREF=value;}
		}
		/// <summary>
		/// An attribute-free string with a fixed starting literal. No setter in this class moves it
		/// to another stage, so code that advances the operation must assign it directly.
		/// </summary>
		private string _OPSTATUS = "接受委托";
        		public string OPSTATUS
		{
			get{return _OPSTATUS;}
			set{_OPSTATUS=value;}
		}
		/// <summary>
		/// MANIFESTSTATUS, TRANSTATUS and STATUS3 are three separate fields with different types
		/// and defaults, and no code here keeps them in agreement.
		/// </summary>
		private string _MANIFESTSTATUS = "无状态";
        		public string MANIFESTSTATUS
		{
			get{return _MANIFESTSTATUS;}
			set{_MANIFESTSTATUS=value;}
		}
		/// <summary>
		/// Mapped like BSSTATUS, as a bool with ModelDBOprationType.String. It is paired with the
		/// text in FEESTATUSREF, which this class does not keep in step.
		/// </summary>
		private bool _feestatus = false;
        [ModelDBAttribute(MDBType = ModelDBOprationType.String)]        
		public bool FEESTATUS
		{
			get{return _feestatus;}
			set{_feestatus=value;}
		}
		private string _FEESTATUSREF = "未锁定";
        		public string FEESTATUSREF
		{
			get{return _FEESTATUSREF;}
			set{_FEESTATUSREF=value;}
		}
		/// <summary>
		/// Like the REF fields above it has no ModelDBAttribute. It defaults to empty rather than
		/// null, so a fresh object can be read as a string without a null check.
		/// </summary>
		private string _FENPIAO = "";
        		public string FENPIAO
		{
			get{return _FENPIAO;}
			set{_FENPIAO=value;}
		}
		/// <summary>
		/// 订单日期
		/// </summary>		
		private DateTime _bsdate = DateTime.Now;
        /// <summary>
        /// The only DateTime property. It is stamped with local DateTime.Now when the object is
        /// built, so an object created and saved later carries its construction time, not its save
        /// time. ACCDATE and CREATETIME come from separate DateTime.Now reads, so across a month or
        /// day boundary the three can disagree.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.String)]        
		public DateTime BSDATE
		{
			get{return _bsdate;}
			set{_bsdate=value;}
		}
		/// <summary>
		/// 会计年月
		/// </summary>		
		private string _accdate = DateTime.Now.ToString("yyyy-MM");
        /// <summary>
        /// Holds four year digits, a literal hyphen and two month digits: seven characters.
        /// DateTime.ToString uses the current thread culture's calendar, so under a culture whose
        /// default calendar is not Gregorian the year digits differ.
        /// </summary>
        [ModelDBAttribute()]        
		public string ACCDATE
		{
			get{return _accdate;}
			set{_accdate=value;}
		}
		/// <summary>
		/// 客户简称
		/// </summary>		
		private string _customername ="";
        [ModelDBAttribute()]        
		public string CUSTOMERNAME
		{
			get{return _customername;}
			set{_customername=value;}
		}
		/// <summary>
		/// 接单来源
		/// </summary>		
		private string _bssource ="";
        [ModelDBAttribute()]        
		public string BSSOURCE
		{
			get{return _bssource;}
			set{_bssource=value;}
		}
		/// <summary>
		/// 来源详细
		/// </summary>		
		private string _bssourcedetail ="";
        [ModelDBAttribute()]        
		public string BSSOURCEDETAIL
		{
			get{return _bssourcedetail;}
			set{_bssourcedetail=value;}
		}
		/// <summary>
		/// 订舱人
		/// </summary>		
		private string _inputby ="";
        [ModelDBAttribute()]        
		public string INPUTBY
		{
			get{return _inputby;}
			set{_inputby=value;}
		}
		/// <summary>
		/// 客服
		/// </summary>		
		private string _op ="";
        [ModelDBAttribute()]        
		public string OP
		{
			get{return _op;}
			set{_op=value;}
		}
		/// <summary>
		/// 售前客服
		/// </summary>		
		private string _custservice ="";
        [ModelDBAttribute()]        
		public string CUSTSERVICE
		{
			get{return _custservice;}
			set{_custservice=value;}
		}
		/// <summary>
		/// 销售
		/// </summary>		
		private string _sale ="";
        [ModelDBAttribute()]        
		public string SALE
		{
			get{return _sale;}
			set{_sale=value;}
		}
		/// <summary>
		/// 子公司
		/// </summary>		
		private string _corpid = "";
        /// <summary>
        /// Set explicitly to ModelDBOprationType.String like ORDERTYPE. It starts empty, so a new
        /// record belongs to no subsidiary until a caller assigns one.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.String)]        
		public string CORPID
		{
			get{return _corpid;}
			set{_corpid=value;}
		}
		/// <summary>
		/// 销售所属部门
		/// </summary>		
		private string _saledept ="";
        [ModelDBAttribute()]        
		public string SALEDEPT
		{
			get{return _saledept;}
			set{_saledept=value;}
		}
		/// <summary>
		/// 订单录入时间
		/// </summary>		
		private string _createtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        /// <summary>
        /// Kept as text rather than DateTime, fixed at construction as a 19-character value. In a
        /// custom format string the colon stands for the culture's time separator and the calendar
        /// also comes from the thread culture, so the exact text depends on the culture in force
        /// when the object is built.
        /// </summary>
        [ModelDBAttribute()]        
		public string CREATETIME
		{
			get{return _createtime;}
			set{_createtime=value;}
		}
		/// <summary>
		/// 航程号
		/// </summary>		
		private string _transno ="";
        [ModelDBAttribute()]        
		public string TRANSNO
		{
			get{return _transno;}
			set{_transno=value;}
		}
		/// <summary>
		/// 船名
		/// </summary>		
		private string _vessel ="";
        [ModelDBAttribute()]        
		public string VESSEL
		{
			get{return _vessel;}
			set{_vessel=value;}
		}
		/// <summary>
		/// 船次
		/// </summary>		
		private string _voyno ="";
        [ModelDBAttribute()]        
		public string VOYNO
		{
			get{return _voyno;}
			set{_voyno=value;}
		}
		/// <summary>
		/// 船期
		/// </summary>		
		private string _etd ;
        /// <summary>
        /// Unlike most strings here, ETD, CLOSINGDATE and ETA have no initializer and start null,
        /// so code reading them on a new object must allow for null. The dates are held as strings,
        /// and no format is enforced by this class.
        /// </summary>
        [ModelDBAttribute()]        
		public string ETD
		{
			get{return _etd;}
			set{_etd=value;}
		}
		/// <summary>
		/// 截重日
		/// </summary>		
		private string _closingdate ;
        [ModelDBAttribute()]        
		public string CLOSINGDATE
		{
			get{return _closingdate;}
			set{_closingdate=value;}
		}
		/// <summary>
		/// 到达日
		/// </summary>		
		private string _eta ;
        [ModelDBAttribute()]        
		public string ETA
		{
			get{return _eta;}
			set{_eta=value;}
		}
		/// <summary>
		/// 收货地
		/// </summary>		
		private string _placereceipt ="";
        [ModelDBAttribute()]        
		public string PLACERECEIPT
		{
			get{return _placereceipt;}
			set{_placereceipt=value;}
		}
		/// <summary>
		/// 装货港ID
		/// </summary>		
		private string _portloadid ="";
        /// <summary>
        /// Each ID field here sits beside its display name: PORTLOADID with PORTLOAD,
        /// PORTDISCHARGEID with PORTDISCHARGE, PLACEDELIVERYID with PLACEDELIVERY, DESTINATIONID
        /// with DESTINATION. The two halves are set separately, and this class never checks that
        /// they match.
        /// </summary>
        [ModelDBAttribute()]        
		public string PORTLOADID
		{
			get{return _portloadid;}
			set{_portloadid=value;}
		}
		/// <summary>
		/// 装货港
		/// </summary>		
		private string _portload ="";
        [ModelDBAttribute()]        
		public string PORTLOAD
		{
			get{return _portload;}
			set{_portload=value;}
		}
		/// <summary>
		/// 卸货港ID
		/// </summary>		
		private string _portdischargeid ="";
        [ModelDBAttribute()]        
		public string PORTDISCHARGEID
		{
			get{return _portdischargeid;}
			set{_portdischargeid=value;}
		}
		/// <summary>
		/// 卸货港
		/// </summary>		
		private string _portdischarge ="";
        [ModelDBAttribute()]        
		public string PORTDISCHARGE
		{
			get{return _portdischarge;}
			set{_portdischarge=value;}
		}
		/// <summary>
		/// 交货地ID
		/// </summary>		
		private string _placedeliveryid ="";
        [ModelDBAttribute()]        
		public string PLACEDELIVERYID
		{
			get{return _placedeliveryid;}
			set{_placedeliveryid=value;}
		}
		/// <summary>
		/// 交货地
		/// </summary>		
		private string _placedelivery ="";
        [ModelDBAttribute()]        
		public string PLACEDELIVERY
		{
			get{return _placedelivery;}
			set{_placedelivery=value;}
		}
		/// <summary>
		/// 目的地ID
		/// </summary>		
		private string _destinationid ="";
        [ModelDBAttribute()]        
		public string DESTINATIONID
		{
			get{return _destinationid;}
			set{_destinationid=value;}
		}
		/// <summary>
		/// 目的地
		/// </summary>		
		private string _destination ="";
        [ModelDBAttribute()]        
		public string DESTINATION
		{
			get{return _destination;}
			set{_destination=value;}
		}
		/// <summary>
		/// 正本提单份数
		/// </summary>		
		private string _nobill ="";
        [ModelDBAttribute()]        
		public string NOBILL
		{
			get{return _nobill;}
			set{_nobill=value;}
		}
		/// <summary>
		/// 提单类型
		/// </summary>		
		private string _issuetype ="";
        [ModelDBAttribute()]        
		public string ISSUETYPE
		{
			get{return _issuetype;}
			set{_issuetype=value;}
		}
		/// <summary>
		/// 签单日期
		/// </summary>		
		private string _issuedate ;
        /// <summary>
        /// Starts null like ETD, while ISSUEPLACE beside it starts empty. A caller serializing or
        /// comparing a fresh object sees null here and an empty string there.
        /// </summary>
        [ModelDBAttribute()]        
		public string ISSUEDATE
		{
			get{return _issuedate;}
			set{_issuedate=value;}
		}
		/// <summary>
		/// 签单地点
		/// </summary>		
		private string _issueplace ="";
        [ModelDBAttribute()]        
		public string ISSUEPLACE
		{
			get{return _issueplace;}
			set{_issueplace=value;}
		}
		/// <summary>
		/// 提单类别
		/// </summary>		
		private string _bltype = "整箱";
        /// <summary>
        /// Starts as a fixed literal instead of empty, so a record carries that bill category
        /// unless a caller overwrites it.
        /// </summary>
        [ModelDBAttribute()]        
		public string BLTYPE
		{
			get{return _bltype;}
			set{_bltype=value;}
		}
		/// <summary>
		/// 托运人ID
		/// </summary>		
		private string _shipperid ="";
        /// <summary>
        /// SHIPPERID, CONSIGNEEID and NOTIFYPARTYID are stored apart from the SHIPPER, CONSIGNEE
        /// and NOTIFYPARTY text below. Changing an ID does not refresh the name.
        /// </summary>
        [ModelDBAttribute()]        
		public string SHIPPERID
		{
			get{return _shipperid;}
			set{_shipperid=value;}
		}
		/// <summary>
		/// 收货人ID
		/// </summary>		
		private string _consigneeid ="";
        [ModelDBAttribute()]        
		public string CONSIGNEEID
		{
			get{return _consigneeid;}
			set{_consigneeid=value;}
		}
		/// <summary>
		/// 通知人ID
		/// </summary>		
		private string _notifypartyid ="";
        [ModelDBAttribute()]        
		public string NOTIFYPARTYID
		{
			get{return _notifypartyid;}
			set{_notifypartyid=value;}
		}
		/// <summary>
		/// 发货人
		/// </summary>		
		private string _shipper ="";
        [ModelDBAttribute()]        
		public string SHIPPER
		{
			get{return _shipper;}
			set{_shipper=value;}
		}
		/// <summary>
		/// 收货人
		/// </summary>		
		private string _consignee ="";
        [ModelDBAttribute()]        
		public string CONSIGNEE
		{
			get{return _consignee;}
			set{_consignee=value;}
		}
		/// <summary>
		/// 通知人
		/// </summary>		
		private string _notifyparty ="";
        [ModelDBAttribute()]        
		public string NOTIFYPARTY
		{
			get{return _notifyparty;}
			set{_notifyparty=value;}
		}
		/// <summary>
		/// 代理ID
		/// </summary>		
		private string _agentid ="";
        [ModelDBAttribute()]        
		public string AGENTID
		{
			get{return _agentid;}
			set{_agentid=value;}
		}
		/// <summary>
		/// 代理
		/// </summary>		
		private string _agent ="";
        [ModelDBAttribute()]        
		public string AGENT
		{
			get{return _agent;}
			set{_agent=value;}
		}
		/// <summary>
		/// 场站
		/// </summary>		
		private string _yard ="";
        [ModelDBAttribute()]        
		public string YARD
		{
			get{return _yard;}
			set{_yard=value;}
		}
		/// <summary>
		/// 运费条款
		/// </summary>		
		private string _blfrt = "FREIGHT PREPAID";
        /// <summary>
        /// Defaults to the literal FREIGHT PREPAID. PREPARDAT and PAYABLEAT are not filled or
        /// cleared from it, and MBLFRT further down starts empty, so the two freight-term fields
        /// begin with different values.
        /// </summary>
        [ModelDBAttribute()]        
		public string BLFRT
		{
			get{return _blfrt;}
			set{_blfrt=value;}
		}
		/// <summary>
		/// 预付地
		/// </summary>		
		private string _prepardat ="";
        [ModelDBAttribute()]        
		public string PREPARDAT
		{
			get{return _prepardat;}
			set{_prepardat=value;}
		}
		/// <summary>
		/// 到付地
		/// </summary>		
		private string _payableat ="";
        [ModelDBAttribute()]        
		public string PAYABLEAT
		{
			get{return _payableat;}
			set{_payableat=value;}
		}
		/// <summary>
		/// 服务条款(交接地点)
		/// </summary>		
		private string _service = "CY-CY";
        /// <summary>
        /// Starts as the literal CY-CY, so a new record already has a service term even if none is
        /// chosen.
        /// </summary>
        [ModelDBAttribute()]        
		public string SERVICE
		{
			get{return _service;}
			set{_service=value;}
		}
		/// <summary>
		/// 唛头
		/// </summary>		
		private string _marks ="";
        [ModelDBAttribute()]        
		public string MARKS
		{
			get{return _marks;}
			set{_marks=value;}
		}
		/// <summary>
		/// 封条号
		/// </summary>		
		private string _cntrsealno = "";
        [ModelDBAttribute()]        
		public string CNTRSEALNO
		{
			get{return _cntrsealno;}
			set{_cntrsealno=value;}
		}
		/// <summary>
		/// 总件数
		/// </summary>		
		private string _nopkgs ="";
        [ModelDBAttribute()]        
		public string NOPKGS
		{
			get{return _nopkgs;}
			set{_nopkgs=value;}
		}
		/// <summary>
		/// 货物描述
		/// </summary>		
		private string _description ="";
        [ModelDBAttribute()]        
		public string DESCRIPTION
		{
			get{return _description;}
			set{_description=value;}
		}
		/// <summary>
		/// 总毛重
		/// </summary>		
		private string _grossweight ="";
        [ModelDBAttribute()]        
		public string GROSSWEIGHT
		{
			get{return _grossweight;}
			set{_grossweight=value;}
		}
		/// <summary>
		/// 总体积
		/// </summary>		
		private string _measurement ="";
        [ModelDBAttribute()]        
		public string MEASUREMENT
		{
			get{return _measurement;}
			set{_measurement=value;}
		}
		/// <summary>
		/// 件数UI
		/// </summary>		
		private decimal _pkgs = 0;
        /// <summary>
        /// PKGS, CBM and KGS are decimal counterparts of the strings NOPKGS, MEASUREMENT and
        /// GROSSWEIGHT. Each pair is stored separately and nothing converts between them, so
        /// updating one does not change the other. All three decimals start at 0.
        /// </summary>
        [ModelDBAttribute()]        
		public decimal PKGS
		{
			get{return _pkgs;}
			set{_pkgs=value;}
		}
		/// <summary>
		/// 包装种类
		/// </summary>		
		private string _kindpkgs ="";
        [ModelDBAttribute()]        
		public string KINDPKGS
		{
			get{return _kindpkgs;}
			set{_kindpkgs=value;}
		}
		/// <summary>
		/// 总体积UI（CBM）
		/// </summary>		
		private decimal _cbm = 0;
        [ModelDBAttribute()]        
		public decimal CBM
		{
			get{return _cbm;}
			set{_cbm=value;}
		}
		/// <summary>
		/// 总箱数
		/// </summary>		
		private string _totalno ="";
        [ModelDBAttribute()]        
		public string TOTALNO
		{
			get{return _totalno;}
			set{_totalno=value;}
		}
		/// <summary>
		/// 箱号
		/// </summary>		
		private string _cntrno ="";
        [ModelDBAttribute()]        
		public string CNTRNO
		{
			get{return _cntrno;}
			set{_cntrno=value;}
		}
		/// <summary>
		/// 20'RF
		/// </summary>		
		private int _cntr1 = 0;
        /// <summary>
        /// CNTR1 through CNTR10 and OTCNTR are per-type container counts, all starting at 0. This
        /// class neither sums them nor derives TEU, TOTALNO or CNTRTOTAL from them, so a caller
        /// that changes a count must update those totals too.
        /// </summary>
        [ModelDBAttribute()]        
		public int CNTR1
		{
			get{return _cntr1;}
			set{_cntr1=value;}
		}
		/// <summary>
		/// 20'GP
		/// </summary>		
		private int _cntr2 = 0;
        [ModelDBAttribute()]        
		public int CNTR2
		{
			get{return _cntr2;}
			set{_cntr2=value;}
		}
		/// <summary>
		/// 40'RF
		/// </summary>		
		private int _cntr3 = 0;
        [ModelDBAttribute()]        
		public int CNTR3
		{
			get{return _cntr3;}
			set{_cntr3=value;}
		}
		/// <summary>
		/// 40'GP
		/// </summary>		
		private int _cntr4 = 0;
        [ModelDBAttribute()]        
		public int CNTR4
		{
			get{return _cntr4;}
			set{_cntr4=value;}
		}
		/// <summary>
		/// 40'HQ
		/// </summary>		
		private int _cntr5 = 0;
        [ModelDBAttribute()]        
		public int CNTR5
		{
			get{return _cntr5;}
			set{_cntr5=value;}
		}
		/// <summary>
		/// 45'HQ
		/// </summary>		
		private int _cntr6 = 0;
        [ModelDBAttribute()]        
		public int CNTR6
		{
			get{return _cntr6;}
			set{_cntr6=value;}
		}
		/// <summary>
		/// 20'OT
		/// </summary>		
		private int _cntr7 = 0;
        [ModelDBAttribute()]        
		public int CNTR7
		{
			get{return _cntr7;}
			set{_cntr7=value;}
		}
		/// <summary>
		/// 40'OT
		/// </summary>		
		private int _cntr8 = 0;
        [ModelDBAttribute()]        
		public int CNTR8
		{
			get{return _cntr8;}
			set{_cntr8=value;}
		}
		/// <summary>
		/// 20'FR
		/// </summary>		
		private int _cntr9 = 0;
        [ModelDBAttribute()]        
		public int CNTR9
		{
			get{return _cntr9;}
			set{_cntr9=value;}
		}
		/// <summary>
		/// 40'FR
		/// </summary>		
		private int _cntr10 = 0;
        [ModelDBAttribute()]        
		public int CNTR10
		{
			get{return _cntr10;}
			set{_cntr10=value;}
		}
		/// <summary>
		/// OTCNTR
		/// </summary>		
		private int _otcntr = 0;
        [ModelDBAttribute()]        
		public int OTCNTR
		{
			get{return _otcntr;}
			set{_otcntr=value;}
		}
		/// <summary>
		/// 实际箱数
		/// </summary>		
		private int _teu = 0;
        /// <summary>
        /// Changes only through its setter; no getter derives it from the CNTR counts. It holds
        /// whatever was last stored, and 0 on a new object.
        /// </summary>
        [ModelDBAttribute()]        
		public int TEU
		{
			get{return _teu;}
			set{_teu=value;}
		}
		/// <summary>
		/// 实际箱数描述
		/// </summary>		
		private string _cntrtotal ="";
        [ModelDBAttribute()]        
		public string CNTRTOTAL
		{
			get{return _cntrtotal;}
			set{_cntrtotal=value;}
		}
		/// <summary>
		/// 货物名称
		/// </summary>		
		private string _goodsname ="";
        [ModelDBAttribute()]        
		public string GOODSNAME
		{
			get{return _goodsname;}
			set{_goodsname=value;}
		}
		/// <summary>
		/// 合同编号
		/// </summary>		
		private string _contractno ="";
        [ModelDBAttribute()]        
		public string CONTRACTNO
		{
			get{return _contractno;}
			set{_contractno=value;}
		}
		/// <summary>
		/// 总毛重UI
		/// </summary>		
		private decimal _kgs = 0;
        [ModelDBAttribute()]        
		public decimal KGS
		{
			get{return _kgs;}
			set{_kgs=value;}
		}
		/// <summary>
		/// 报关公司
		/// </summary>		
		private string _customser ="";
        [ModelDBAttribute()]        
		public string CUSTOMSER
		{
			get{return _customser;}
			set{_customser=value;}
		}
		/// <summary>
		/// 航线
		/// </summary>		
		private string _lane ="";
        [ModelDBAttribute()]        
		public string LANE
		{
			get{return _lane;}
			set{_lane=value;}
		}
		/// <summary>
		/// 船公司
		/// </summary>		
		private string _carrier ="";
        [ModelDBAttribute()]        
		public string CARRIER
		{
			get{return _carrier;}
			set{_carrier=value;}
		}
		/// <summary>
		/// 货代公司
		/// </summary>		
		private string _forwarder ="";
        [ModelDBAttribute()]        
		public string FORWARDER
		{
			get{return _forwarder;}
			set{_forwarder=value;}
		}
		/// <summary>
		/// 卡车公司
		/// </summary>		
		private string _trucker ="";
        [ModelDBAttribute()]        
		public string TRUCKER
		{
			get{return _trucker;}
			set{_trucker=value;}
		}
		/// <summary>
		/// 货物发票号
		/// </summary>		
		private string _invno ="";
        [ModelDBAttribute()]        
		public string INVNO
		{
			get{return _invno;}
			set{_invno=value;}
		}
		/// <summary>
		/// 货物种类
		/// </summary>		
		private string _cargoid ="";
        [ModelDBAttribute()]        
		public string CARGOID
		{
			get{return _cargoid;}
			set{_cargoid=value;}
		}
		/// <summary>
		/// 危险货物等级
		/// </summary>		
		private string _dclass ="";
        /// <summary>
        /// The dangerous-goods fields DCLASS, DUNNO, DPAGE and DLABEL are plain strings that start
        /// empty. Nothing requires or clears them based on CARGOID.
        /// </summary>
        [ModelDBAttribute()]        
		public string DCLASS
		{
			get{return _dclass;}
			set{_dclass=value;}
		}
		/// <summary>
		/// UN编号
		/// </summary>		
		private string _dunno ="";
        [ModelDBAttribute()]        
		public string DUNNO
		{
			get{return _dunno;}
			set{_dunno=value;}
		}
		/// <summary>
		/// 危运页码
		/// </summary>		
		private string _dpage ="";
        [ModelDBAttribute()]        
		public string DPAGE
		{
			get{return _dpage;}
			set{_dpage=value;}
		}
		/// <summary>
		/// 标签序号
		/// </summary>		
		private string _dlabel ="";
        [ModelDBAttribute()]        
		public string DLABEL
		{
			get{return _dlabel;}
			set{_dlabel=value;}
		}
		/// <summary>
		/// 联络人
		/// </summary>		
		private string _linkman ="";
        [ModelDBAttribute()]        
		public string LINKMAN
		{
			get{return _linkman;}
			set{_linkman=value;}
		}
		/// <summary>
		/// 冷冻货物状态
		/// </summary>		
		private string _reeferf ="";
        [ModelDBAttribute()]        
		public string REEFERF
		{
			get{return _reeferf;}
			set{_reeferf=value;}
		}
		/// <summary>
		/// 温度单位(F/C)
		/// </summary>		
		private string _tempid ="";
        /// <summary>
        /// TEMPID, TEMPSET, TEMPMAX and TEMPMIN are all text, so no numeric check that the lower
        /// limit sits below the set point and upper limit happens here. Values are stored as given,
        /// units included.
        /// </summary>
        [ModelDBAttribute()]        
		public string TEMPID
		{
			get{return _tempid;}
			set{_tempid=value;}
		}
		/// <summary>
		/// 设定温度
		/// </summary>		
		private string _tempset ="";
        [ModelDBAttribute()]        
		public string TEMPSET
		{
			get{return _tempset;}
			set{_tempset=value;}
		}
		/// <summary>
		/// 温度范围上限
		/// </summary>		
		private string _tempmax ="";
        [ModelDBAttribute()]        
		public string TEMPMAX
		{
			get{return _tempmax;}
			set{_tempmax=value;}
		}
		/// <summary>
		/// 温度范围下限
		/// </summary>		
		private string _tempmin ="";
        [ModelDBAttribute()]        
		public string TEMPMIN
		{
			get{return _tempmin;}
			set{_tempmin=value;}
		}
		/// <summary>
		/// 报关商品项数
		/// </summary>		
		private int _customsnum = 0;
        /// <summary>
        /// An int starting at 0. It is not tied to HSCODE or ISMOREGOOD, so the count of declared
        /// goods items is whatever a caller sets.
        /// </summary>
        [ModelDBAttribute()]        
		public int CUSTOMSNUM
		{
			get{return _customsnum;}
			set{_customsnum=value;}
		}
		/// <summary>
		/// 客户订单类型
		/// </summary>		
		private string _ordtype ="";
        [ModelDBAttribute()]        
		public string ORDTYPE
		{
			get{return _ordtype;}
			set{_ordtype=value;}
		}
		/// <summary>
		/// 客户订单号
		/// </summary>		
		private string _orderno ="";
        [ModelDBAttribute()]        
		public string ORDERNO
		{
			get{return _orderno;}
			set{_orderno=value;}
		}
		/// <summary>
		/// 保险公司
		/// </summary>		
		private string _insuranceer ="";
        [ModelDBAttribute()]        
		public string INSURANCEER
		{
			get{return _insuranceer;}
			set{_insuranceer=value;}
		}
		/// <summary>
		/// 保险单号
		/// </summary>		
		private string _insuranceno ="";
        [ModelDBAttribute()]        
		public string INSURANCENO
		{
			get{return _insuranceno;}
			set{_insuranceno=value;}
		}
		/// <summary>
		/// 保险金额
		/// </summary>		
		private decimal _inamout = 0;
        /// <summary>
        /// A decimal starting at 0. It is held apart from INSURANCEER and INSURANCENO, so an amount
        /// can exist with no insurer and the reverse.
        /// </summary>
        [ModelDBAttribute()]        
		public decimal INAMOUT
		{
			get{return _inamout;}
			set{_inamout=value;}
		}
		/// <summary>
		/// 是否手动指定凭证
		/// </summary>		
		private bool _isvou = false;
        /// <summary>
        /// ISVOU and VOUNO are independent. Setting the flag neither requires nor clears a voucher
        /// number in this class.
        /// </summary>
        [ModelDBAttribute()]        
		public bool ISVOU
		{
			get{return _isvou;}
			set{_isvou=value;}
		}
		/// <summary>
		/// 凭证号
		/// </summary>		
		private string _vouno ="";
        [ModelDBAttribute()]        
		public string VOUNO
		{
			get{return _vouno;}
			set{_vouno=value;}
		}
		/// <summary>
		/// 备注
		/// </summary>		
		private string _remark ="";
        [ModelDBAttribute()]        
		public string REMARK
		{
			get{return _remark;}
			set{_remark=value;}
		}
		/// <summary>
		/// 已安排电放
		/// </summary>		
		private bool _status1 = false;
        /// <summary>
        /// STATUS1 through STATUS5 are separate bools, all false on a new object, with no ordering
        /// between them. Any of them can be set without the others.
        /// </summary>
        [ModelDBAttribute()]        
		public bool STATUS1
		{
			get{return _status1;}
			set{_status1=value;}
		}
		/// <summary>
		/// 已做EDI
		/// </summary>		
		private bool _status2 = false;
        [ModelDBAttribute()]        
		public bool STATUS2
		{
			get{return _status2;}
			set{_status2=value;}
		}
		/// <summary>
		/// 已发送舱单
		/// </summary>		
		private bool _status3 = false;
        [ModelDBAttribute()]        
		public bool STATUS3
		{
			get{return _status3;}
			set{_status3=value;}
		}
		/// <summary>
		/// 未知状态
		/// </summary>		
		private bool _status4 = false;
        [ModelDBAttribute()]        
		public bool STATUS4
		{
			get{return _status4;}
			set{_status4=value;}
		}
		/// <summary>
		/// 未知状态
		/// </summary>		
		private bool _status5 = false;
        [ModelDBAttribute()]        
		public bool STATUS5
		{
			get{return _status5;}
			set{_status5=value;}
		}
		/// <summary>
		/// 需要熏蒸
		/// </summary>		
		private bool _isfumigation = false;
        /// <summary>
        /// The service flags from ISFUMIGATION through ISHBLNO, plus SERVICE9 and SERVICE10, all
        /// start false and carry the parameterless attribute. None of them changes any other field
        /// when set.
        /// </summary>
        [ModelDBAttribute()]        
		public bool ISFUMIGATION
		{
			get{return _isfumigation;}
			set{_isfumigation=value;}
		}
		/// <summary>
		/// 能放
		/// </summary>		
		private bool _isstorage = false;
        [ModelDBAttribute()]        
		public bool ISSTORAGE
		{
			get{return _isstorage;}
			set{_isstorage=value;}
		}
		/// <summary>
		/// 离岛
		/// </summary>		
		private bool _island = false;
        [ModelDBAttribute()]        
		public bool ISLAND
		{
			get{return _island;}
			set{_island=value;}
		}
		/// <summary>
		/// 清关
		/// </summary>		
		private bool _iscustoms = false;
        [ModelDBAttribute()]        
		public bool ISCUSTOMS
		{
			get{return _iscustoms;}
			set{_iscustoms=value;}
		}
		/// <summary>
		/// 验货
		/// </summary>		
		private bool _isinspection = false;
        [ModelDBAttribute()]        
		public bool ISINSPECTION
		{
			get{return _isinspection;}
			set{_isinspection=value;}
		}
		/// <summary>
		/// 订舱
		/// </summary>		
		private bool _isbooking = false;
        [ModelDBAttribute()]        
		public bool ISBOOKING
		{
			get{return _isbooking;}
			set{_isbooking=value;}
		}
		/// <summary>
		/// 代理出单
		/// </summary>		
		private bool _isagent = false;
        [ModelDBAttribute()]        
		public bool ISAGENT
		{
			get{return _isagent;}
			set{_isagent=value;}
		}
		/// <summary>
		/// 是否分单
		/// </summary>		
		private bool _ishblno = false;
        [ModelDBAttribute()]        
		public bool ISHBLNO
		{
			get{return _ishblno;}
			set{_ishblno=value;}
		}
		/// <summary>
		/// No meaning is given for SERVICE9 or SERVICE10 in this class. Like the flags above, they
		/// default to false and are stored as given.
		/// </summary>
		private bool _service9 = false;
        [ModelDBAttribute()]        
		public bool SERVICE9
		{
			get{return _service9;}
			set{_service9=value;}
		}
		private bool _service10 = false;
        [ModelDBAttribute()]        
		public bool SERVICE10
		{
			get{return _service10;}
			set{_service10=value;}
		}
		/// <summary>
		/// 文件备注
		/// </summary>		
		private string _doc ="";
        [ModelDBAttribute()]        
		public string DOC
		{
			get{return _doc;}
			set{_doc=value;}
		}
		/// <summary>
		/// 包装种类
		/// </summary>		
		private string _packingtype = "";
        [ModelDBAttribute()]        
		public string PACKINGTYPE
		{
			get{return _packingtype;}
			set{_packingtype=value;}
		}
		/// <summary>
		/// 仓库
		/// </summary>		
		private string _warehouse = "";
        [ModelDBAttribute()]        
		public string WAREHOUSE
		{
			get{return _warehouse;}
			set{_warehouse=value;}
		}
		/// <summary>
		/// 截单日期+时间
		/// </summary>		
		private string _closedocdate ;
        /// <summary>
        /// Starts null, as do INTOPORTDATE and STLDATE. Each holds date and time together in one
        /// string with no format check.
        /// </summary>
        [ModelDBAttribute()]        
		public string CLOSEDOCDATE
		{
			get{return _closedocdate;}
			set{_closedocdate=value;}
		}
		/// <summary>
		/// 截关日期+时间（UTC）
		/// </summary>		
		private string _intoportdate ;
        /// <summary>
        /// The setter stores any string as given, so a caller must convert to UTC before assigning;
        /// nothing here checks the zone or the layout.
        /// </summary>
        [ModelDBAttribute()]        
		public string INTOPORTDATE
		{
			get{return _intoportdate;}
			set{_intoportdate=value;}
		}
		/// <summary>
		/// 主单运费条款
		/// </summary>		
		private string _mblfrt = "";
        [ModelDBAttribute()]        
		public string MBLFRT
		{
			get{return _mblfrt;}
			set{_mblfrt=value;}
		}
		/// <summary>
		/// 船东
		/// </summary>		
		private string _stlname = "";
        [ModelDBAttribute()]        
		public string STLNAME
		{
			get{return _stlname;}
			set{_stlname=value;}
		}
		/// <summary>
		/// 放单日期+时间
		/// </summary>		
		private string _stldate ;
        [ModelDBAttribute()]        
		public string STLDATE
		{
			get{return _stldate;}
			set{_stldate=value;}
		}
		/// <summary>
		/// 操作员代码
		/// </summary>		
		private string _operatorcode = "";
        /// <summary>
        /// OPERATORCODE through FINANCIALSTAFFFAX are ten independent strings defaulting to empty.
        /// Setting a code does not look up or fill in the matching name, email, telephone or fax.
        /// </summary>
        [ModelDBAttribute()]        
		public string OPERATORCODE
		{
			get{return _operatorcode;}
			set{_operatorcode=value;}
		}
		/// <summary>
		/// 操作员
		/// </summary>		
		private string _operator = "";
        [ModelDBAttribute()]        
		public string OPERATOR
		{
			get{return _operator;}
			set{_operator=value;}
		}
		/// <summary>
		/// 操作员邮件
		/// </summary>		
		private string _operatoremail = "";
        [ModelDBAttribute()]        
		public string OPERATOREMAIL
		{
			get{return _operatoremail;}
			set{_operatoremail=value;}
		}
		/// <summary>
		/// 操作员电话
		/// </summary>		
		private string _operatortel = "";
        [ModelDBAttribute()]        
		public string OPERATORTEL
		{
			get{return _operatortel;}
			set{_operatortel=value;}
		}
		/// <summary>
		/// 操作员传真
		/// </summary>		
		private string _operatorfax = "";
        [ModelDBAttribute()]        
		public string OPERATORFAX
		{
			get{return _operatorfax;}
			set{_operatorfax=value;}
		}
		/// <summary>
		/// 财务代码
		/// </summary>		
		private string _financialstaffcode = "";
        [ModelDBAttribute()]        
		public string FINANCIALSTAFFCODE
		{
			get{return _financialstaffcode;}
			set{_financialstaffcode=value;}
		}
		/// <summary>
		/// 财务人员
		/// </summary>		
		private string _financialstaff = "";
        [ModelDBAttribute()]        
		public string FINANCIALSTAFF
		{
			get{return _financialstaff;}
			set{_financialstaff=value;}
		}
		/// <summary>
		/// 财务邮件
		/// </summary>		
		private string _financialstaffemail = "";
        [ModelDBAttribute()]        
		public string FINANCIALSTAFFEMAIL
		{
			get{return _financialstaffemail;}
			set{_financialstaffemail=value;}
		}
		/// <summary>
		/// 财务电话
		/// </summary>		
		private string _financialstafftel = "";
        [ModelDBAttribute()]        
		public string FINANCIALSTAFFTEL
		{
			get{return _financialstafftel;}
			set{_financialstafftel=value;}
		}
		/// <summary>
		/// 财务传真
		/// </summary>		
		private string _financialstafffax = "";
        [ModelDBAttribute()]        
		public string FINANCIALSTAFFFAX
		{
			get{return _financialstafffax;}
			set{_financialstafffax=value;}
		}
		/// <summary>
		/// 收货地点ID
		/// </summary>		
		private string _placereceiptid = "";
        /// <summary>
        /// Pairs with PLACERECEIPT, which is declared far earlier in the class. As with the port ID
        /// fields, the ID and the text are set separately and never compared here.
        /// </summary>
        [ModelDBAttribute()]        
		public string PLACERECEIPTID
		{
			get{return _placereceiptid;}
			set{_placereceiptid=value;}
		}
		/// <summary>
		/// 来源代码
		/// </summary>		
		private string _sourcecode = "";
        [ModelDBAttribute()]        
		public string SOURCECODE
		{
			get{return _sourcecode;}
			set{_sourcecode=value;}
		}
		/// <summary>
		/// ES码头费
		/// </summary>		
		private bool _iscontainersoc = false;
        [ModelDBAttribute()]        
		public bool ISCONTAINERSOC
		{
			get{return _iscontainersoc;}
			set{_iscontainersoc=value;}
		}
		/// <summary>
		/// 船名ID
		/// </summary>		
		private string _vesselid = "";
        [ModelDBAttribute()]        
		public string VESSELID
		{
			get{return _vesselid;}
			set{_vesselid=value;}
		}
		/// <summary>
		/// 签单地点ID
		/// </summary>		
		private string _issueplaceid = "";
        [ModelDBAttribute()]        
		public string ISSUEPLACEID
		{
			get{return _issueplaceid;}
			set{_issueplaceid=value;}
		}
		/// <summary>
		/// 海关编码
		/// </summary>		
		private string _hscode = "";
        [ModelDBAttribute()]        
		public string HSCODE
		{
			get{return _hscode;}
			set{_hscode=value;}
		}
		/// <summary>
		/// 舱单状态
		/// </summary>		
		private string _transtatus = "";
        [ModelDBAttribute()]        
		public string TRANSTATUS
		{
			get{return _transtatus;}
			set{_transtatus=value;}
		}
		/// <summary>
		/// EDI备注
		/// </summary>		
		private string _ediremark = "";
        [ModelDBAttribute()]        
		public string EDIREMARK
		{
			get{return _ediremark;}
			set{_ediremark=value;}
		}
		/// <summary>
		/// 服务合同号
		/// </summary>		
		private string _SERVICECONTRACTNO = "";
        [ModelDBAttribute()]
        		public string SERVICECONTRACTNO
		{
			get{return _SERVICECONTRACTNO;}
			set{_SERVICECONTRACTNO=value;}
		}
		/// <summary>
		/// 报关单号
		/// </summary>		
		private string _CUSTOMNO = "";
        [ModelDBAttribute()]
        		public string CUSTOMNO
		{
			get{return _CUSTOMNO;}
			set{_CUSTOMNO=value;}
		}
		/// <summary>
		/// 报关日期
		/// </summary>		
		private string _CUSTOMDATE = null;
        /// <summary>
        /// Initialized to null explicitly, as are INSPECTIONDATE and CLEARCUSTOMDATE, while date
        /// strings such as ETD get null implicitly. Both groups read as null on a new object,
        /// unlike CUSTOMNO and INSPECTIONNO, which start empty.
        /// </summary>
        [ModelDBAttribute()]
        		public string CUSTOMDATE
		{
			get{return _CUSTOMDATE;}
			set{_CUSTOMDATE=value;}
		}
		/// <summary>
		/// 检验号
		/// </summary>		
		private string _INSPECTIONNO = "";
        [ModelDBAttribute()]
        		public string INSPECTIONNO
		{
			get{return _INSPECTIONNO;}
			set{_INSPECTIONNO=value;}
		}
		/// <summary>
		/// 检验日期
		/// </summary>		
		private string _INSPECTIONDATE = null;
        [ModelDBAttribute()]
        		public string INSPECTIONDATE
		{
			get{return _INSPECTIONDATE;}
			set{_INSPECTIONDATE=value;}
		}
		/// <summary>
		/// 企业名称
		/// </summary>		
		private string _ENTERP = "";
        [ModelDBAttribute()]
        		public string ENTERP
		{
			get{return _ENTERP;}
			set{_ENTERP=value;}
		}
		/// <summary>
		/// 企业代码
		/// </summary>		
		private string _ENTERPID = "";
        [ModelDBAttribute()]
        		public string ENTERPID
		{
			get{return _ENTERPID;}
			set{_ENTERPID=value;}
		}
		/// <summary>
		/// 通关日期
		/// </summary>		
		private string _CLEARCUSTOMDATE = null;
        [ModelDBAttribute()]
        		public string CLEARCUSTOMDATE
		{
			get{return _CLEARCUSTOMDATE;}
			set{_CLEARCUSTOMDATE=value;}
		}
		/// <summary>
		/// 交货条款
		/// </summary>		
		private string _TERMSDELIVERY = "";
        [ModelDBAttribute()]
        		public string TERMSDELIVERY
		{
			get{return _TERMSDELIVERY;}
			set{_TERMSDELIVERY=value;}
		}
		/// <summary>
		/// 检验模式
		/// </summary>		
		private string _INSPECTSERVICE = "";
        [ModelDBAttribute()]
        		public string INSPECTSERVICE
		{
			get{return _INSPECTSERVICE;}
			set{_INSPECTSERVICE=value;}
		}
		/// <summary>
		/// 是否多货物
		/// </summary>		
		private bool _ISMOREGOOD = false;
        /// <summary>
        /// Starts false and is stored apart from GOODSNAME, HSCODE and CUSTOMSNUM. Marking a record
        /// as multi-goods changes none of them.
        /// </summary>
        [ModelDBAttribute()]
        		public bool ISMOREGOOD
		{
			get{return _ISMOREGOOD;}
			set{_ISMOREGOOD=value;}
		}
		/// <summary>
		/// 贸易条款
		/// </summary>		
		private string _tradeterm = "";
        [ModelDBAttribute()]        
		public string TRADETERM
		{
			get{return _tradeterm;}
			set{_tradeterm=value;}
		}
        /// <summary>
        /// DRFEESTATUS and CRFEESTATUS have no ModelDBAttribute and start empty. They are
        /// independent of FEESTATUS and FEESTATUSREF, and nothing in this class sets them.
        /// </summary>
        private string _DRFEESTATUS = "";
        public string DRFEESTATUS
        {
            get { return _DRFEESTATUS; }
            set { _DRFEESTATUS = value; }
        }
        private string _CRFEESTATUS = "";
        public string CRFEESTATUS
        {
            get { return _CRFEESTATUS; }
            set { _CRFEESTATUS = value; }
        }

        /// <summary>
        /// 代理(船东) 如果没有选择代理，船东订单制单自动带出到此处
        /// </summary>		
        private string _SHIPAGENCY = "";
        /// <summary>
        /// The setter stores the value as given and reads neither AGENT nor AGENTID, so this class
        /// itself fills nothing in. The property starts empty.
        /// </summary>
        [ModelDBAttribute()]
        public string SHIPAGENCY
        {
            get { return _SHIPAGENCY; }
            set { _SHIPAGENCY = value; }
        }
        /// <summary>
        /// Despite the IS prefix this is a string, not a bool, and it has no ModelDBAttribute. It
        /// starts empty, so callers compare text here rather than testing true or false.
        /// </summary>
        private string _ISPRINTPR = "";
        public string ISPRINTPR
        {
            get { return _ISPRINTPR; }
            set { _ISPRINTPR = value; }
        }
        /// <summary>
        /// Returns a property name, not a value. It must stay equal to the name of the primary-key
        /// property BSNO; the string is not checked against the property at compile time, so a
        /// rename of BSNO has to be mirrored here by hand.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BSNO";
        }
    }
}
