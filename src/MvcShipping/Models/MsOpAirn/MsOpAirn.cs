/*
 * Holds one air-freight order record, with TableName set to "op_airn", as a flat set of
 * properties. Almost every property is backed by a private field with a plain get and set, and
 * there is no validation or cross-field logic. Most properties carry ModelDBAttribute, which marks
 * them as columns for the ModelObjectBillHead base. BSNO is the only one flagged as primary and
 * listed for select, update and insert, while ORDERTYPE, MASTERNO, BSSTATUS, FEESTATUS, BSDATE and
 * CORPID are listed for select mode only. Defaults come from field initializers at construction: a
 * fresh GUID key, clock-based dates, "PP" freight terms, "0" service flags and empty strings for
 * most text.
 */
using System;
using System.Web;
using System.Xml.Serialization;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpAirn
{
    /// <summary>
    /// Newtonsoft's JsonObject uses opt-out member serialization by default, so every public
    /// property here goes into JSON output. That includes the properties without ModelDBAttribute,
    /// such as the REF status texts, SERVICE1 to SERVICE10 and TimeMark.
    /// </summary>
    [JsonObject]
    public class MsOpAirn : ModelObjectBillHead
    {
        #region
        /// <summary>
        /// These three backing fields have no initializer, so ETD, ETA and STLDATE read null on a
        /// new instance. Most other text fields in this class start as "", so code reading these
        /// three must handle null separately.
        /// </summary>
        string _etd;
        string _eta;
        string _stldate;
        /// <summary>
        /// All field initializers run before this body, including the GUID, the DateTime.Now values
        /// and the FLYTIME field declared near the end. The body only fixes the table name, so
        /// every instance, however it is populated later, names the same table.
        /// </summary>
        public MsOpAirn()
        {           
            // TableName belongs to the base class. Setting it here means base-class logic that
            // reads it sees "op_airn" for this model.
            this.TableName = "op_airn";
        }
        /// <summary>
        /// 委托编号
        /// </summary>
        string _bsno = System.Guid.NewGuid().ToString();
        /// <summary>
        /// BSNO is the only property marked IsPrimary and the only one listing all three of select,
        /// update and insert. Its field is filled with Guid.NewGuid().ToString(), a 36-character
        /// hyphenated string that differs per instance. An instance meant to represent an existing
        /// record must have this overwritten, or it keeps an unrelated new key.
        /// </summary>
        [ModelDBAttribute(IsPrimary = true, MDBType = ModelDBOprationType.ModelMode_Select| ModelDBOprationType.ModelMode_Update | ModelDBOprationType.ModelMode_Insert)]
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }
        /// <summary>
        /// A new instance starts with the first of the three order types named in the summary
        /// below. The attribute lists only select mode for ORDERTYPE, so the tagged modes for this
        /// column differ from BSNO's.
        /// </summary>
        string _ordertype = "操作录入";
        /// <summary>
        /// 委托类型`（操作录入|客户委托|客服录入）
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ModelMode_Select)]
        public string ORDERTYPE
        {
            get { return _ordertype; }
            set { _ordertype = value; }
        }
        /// <summary>
        /// MASTERNO starts as "" rather than null, so a new instance with no related order carries
        /// an empty string in this select-only column.
        /// </summary>
        string _masterno = "";
        /// <summary>
        /// 关联（禁销，冲）委托
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ModelMode_Select)]
        public string MASTERNO
        {
            get { return _masterno; }
            set { _masterno = value; }
        }
        /// <summary>
        /// CUSTNO, MBLNO and HBLNO are independent text fields that all start empty. Nothing in
        /// this class checks them for uniqueness or derives one from another.
        /// </summary>
        string _custno = "";
        /// <summary>
        /// 客户内部委托編號
        /// </summary>
        [ModelDBAttribute]
        public string CUSTNO
        {
            get { return _custno; }
            set { _custno = value; }
        }
        /// <summary>
        /// 客户单号
        /// </summary>
        string _mblno = "";
        [ModelDBAttribute]
        public string MBLNO
        {
            get { return _mblno; }
            set { _mblno = value; }
        }
        /// <summary>
        /// 分单号
        /// </summary>
        string _hblno = "";
        [ModelDBAttribute]
        public string HBLNO
        {
            get { return _hblno; }
            set { _hblno = value; }
        }
        /// <summary>
        /// 表示委托书锁定/解锁状态true为锁定
        /// </summary>
        bool _bsstatus = false;
        /// <summary>
        /// BSSTATUS and its text companion BSSTATUSREF are separate fields, and setting one never
        /// changes the other. A caller that locks or unlocks the order must set both to keep them
        /// agreeing; the defaults agree, false here and the unlocked text below.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ModelMode_Select)]
        public bool BSSTATUS
        {
            get { return _bsstatus; }
            set { _bsstatus = value; }
        }
        /// <summary>
        /// 表示委托书锁定/解锁状态Ref
        /// </summary>
        string _BSSTATUSREF = "未锁定";
        /// <summary>
        /// BSSTATUSREF has no ModelDBAttribute, so this display text is not among the tagged
        /// columns. It still appears in JSON output through the class-level JsonObject.
        /// </summary>
        public string BSSTATUSREF
        {
            get { return _BSSTATUSREF; }
            set { _BSSTATUSREF = value; }
        }
        /// <summary>
        /// 当前委托书状态也跟委托类型有关
        /// </summary>
        string _OPSTATUS = "接受委托";
        /// <summary>
        /// OPSTATUS starts as 接受委托 and carries no ModelDBAttribute. Nothing in this class updates
        /// it when ORDERTYPE changes, so any link between the two lives in calling code.
        /// </summary>
        public string OPSTATUS
        {
            get { return _OPSTATUS; }
            set { _OPSTATUS = value; }
        }
        /// <summary>
        /// 表示账单锁定/解锁状态true为锁定
        /// </summary>
        bool _feestatus = false;
        /// <summary>
        /// FEESTATUS follows the same pairing as BSSTATUS: a select-only bool with an independent
        /// FEESTATUSREF text. Both default to the unlocked state.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ModelMode_Select)]
        public bool FEESTATUS
        {
            get { return _feestatus; }
            set { _feestatus = value; }
        }
        /// <summary>
        /// 表示账单锁定/解锁状态Ref
        /// </summary>
        string _FEESTATUSREF = "未锁定";
        public string FEESTATUSREF
        {
            get { return _FEESTATUSREF; }
            set { _FEESTATUSREF = value; }
        }

        /// <summary>
        /// BSDATE is captured from DateTime.Now at construction, so it is local time including the
        /// time of day. It is select-only, unlike ACCDATE and CREATETIME, which are plain tagged
        /// strings.
        /// </summary>
        DateTime _bsdate = System.DateTime.Now;
        /// <summary>
        /// 下单日期
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ModelMode_Select)]
        public DateTime BSDATE
        {
            get { return _bsdate; }
            set { _bsdate = value; }
        }
        /// <summary>
        /// ACCDATE calls DateTime.Now separately from BSDATE and formats the result as "yyyy-MM":
        /// four-digit year, dash, two-digit month, seven characters in all. Because the two calls
        /// are separate, an instance built exactly at a month boundary can get an ACCDATE month one
        /// step after BSDATE's.
        /// </summary>
        string _accdate = System.DateTime.Now.ToString("yyyy-MM");
        /// <summary>
        /// 年份 用于统计报表
        /// </summary>
        [ModelDBAttribute]
        public string ACCDATE
        {
            get { return _accdate; }
            set { _accdate = value; }
        }
        /// <summary>
        /// CUSTOMERNAME is stored as its own text and is not filled from FORWARDER, SHIPPER or any
        /// other party field in this class.
        /// </summary>
        string _customername = "";
        /// <summary>
        /// 客户名称 用于统计查询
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
        string _bssource = "";
        [ModelDBAttribute]
        public string BSSOURCE
        {
            get { return _bssource; }
            set { _bssource = value; }
        }
        /// <summary>
        /// 业务来源细节
        /// </summary>
        string _bssourcedetail = "";
        [ModelDBAttribute]
        public string BSSOURCEDETAIL
        {
            get { return _bssourcedetail; }
            set { _bssourcedetail = value; }
        }
        /// <summary>
        /// 录入员--业务员
        /// </summary>
        string _inputby = "";
        /// <summary>
        /// INPUTBY, OP, CUSTSERVICE and SALE are four separate text fields, all starting empty.
        /// This class does not fill any of them from the current user or from one another.
        /// </summary>
        [ModelDBAttribute]
        public string INPUTBY
        {
            get { return _inputby; }
            set { _inputby = value; }
        }
        /// <summary>
        /// OP
        /// </summary>
        string _op = "";
        [ModelDBAttribute]
        public string OP
        {
            get { return _op; }
            set { _op = value; }
        }
        /// <summary>
        /// 客服
        /// </summary>
        string _custservice = "";
        [ModelDBAttribute]
        public string CUSTSERVICE
        {
            get { return _custservice; }
            set { _custservice = value; }
        }
        /// <summary>
        /// 营业员
        /// </summary>
        string _sale = "";
        [ModelDBAttribute]
        public string SALE
        {
            get { return _sale; }
            set { _sale = value; }
        }
        /// <summary>
        /// 录入员所属公司
        /// </summary>
        string _corpid = "";
        /// <summary>
        /// CORPID is select-only, like BSDATE and ORDERTYPE, and starts empty. This class never
        /// derives it from INPUTBY or SALEDEPT.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ModelMode_Select)]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }
        /// <summary>
        /// 下单人所属部门
        /// </summary>
        string _saledept = "";
        [ModelDBAttribute]
        public string SALEDEPT
        {
            get { return _saledept; }
            set { _saledept = value; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        string _createtime = System.DateTime.Now.ToString("yyyy-MM-dd");
        /// <summary>
        /// CREATETIME is text in "yyyy-MM-dd" form: ten characters, date only, no time. Comparisons
        /// on it are string comparisons, and that fixed-width format sorts in the same order as the
        /// dates it holds.
        /// </summary>
        [ModelDBAttribute]
        public string CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }
        /// <summary>
        /// 运单号
        /// </summary>
        string _transno = "";
        /// <summary>
        /// TRANSNO and VESSEL are plain text with empty defaults; VESSEL keeps its summary wording
        /// even though BLTYPE defaults to an air waybill type.
        /// </summary>
        [ModelDBAttribute]
        public string TRANSNO
        {
            get { return _transno; }
            set { _transno = value; }
        }
        string _vessel = "";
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
        /// ETD and ETA are text, not DateTime, and their backing fields start null because they are
        /// declared without initializers at the top of the class.
        /// </summary>
        [ModelDBAttribute]
        public string ETD { get { return _etd; } set { _etd = value; } }
	    
        [ModelDBAttribute]
        public string ETA { get { return _eta; } set { _eta = value; } }
	    
        /// <summary>
        /// 起运港代码
        /// </summary>
        string _portloadid = "";
        /// <summary>
        /// Each port is stored as a code and a name pair: PORTLOADID with PORTLOAD, and
        /// PORTDISCHARGEID with PORTDISCHARGE. Both start empty, and nothing here fills the name
        /// from the code or the reverse.
        /// </summary>
        [ModelDBAttribute]
        public string PORTLOADID
        {
            get { return _portloadid; }
            set { _portloadid = value; }
        }
        /// <summary>
        /// 起运港
        /// </summary>
        string _portload = "";
        [ModelDBAttribute]
        public string PORTLOAD
        {
            get { return _portload; }
            set { _portload = value; }
        }
        /// <summary>
        /// 目的港代码
        /// </summary>
        string _portdischargeid = "";
        [ModelDBAttribute]
        public string PORTDISCHARGEID
        {
            get { return _portdischargeid; }
            set { _portdischargeid = value; }
        }
        /// <summary>
        /// 目的港
        /// </summary>
        string _portdischarge = "";
        [ModelDBAttribute]
        public string PORTDISCHARGE
        {
            get { return _portdischarge; }
            set { _portdischarge = value; }
        }

        /// <summary>
        /// 格式化代码
        /// </summary>
        string _bltype = "空运单票";
        /// <summary>
        /// BLTYPE starts as 空运单票 rather than empty, so a new instance already carries that value in
        /// a tagged column.
        /// </summary>
        [ModelDBAttribute]
        public string BLTYPE
        {
            get { return _bltype; }
            set { _bltype = value; }
        }
        /// <summary>
        /// 托运人代码(公司代码)
        /// </summary>
        string _shipperid = "";
        /// <summary>
        /// The shipper, consignee and notify-party fields each come as a code property and a
        /// separate name property, all starting empty. Setting a code leaves the matching name
        /// unchanged.
        /// </summary>
        [ModelDBAttribute]
        public string SHIPPERID
        {
            get { return _shipperid; }
            set { _shipperid = value; }
        }
        /// <summary>
        /// 收货人代码(公司代码)
        /// </summary>
        string _consigneeid = "";
        [ModelDBAttribute]
        public string CONSIGNEEID
        {
            get { return _consigneeid; }
            set { _consigneeid = value; }
        }
        /// <summary>
        /// 通知人代码(公司代码)
        /// </summary>
        string _notifypartyid = "";
        [ModelDBAttribute]
        public string NOTIFYPARTYID
        {
            get { return _notifypartyid; }
            set { _notifypartyid = value; }
        }
        /// <summary>
        /// 托运人
        /// </summary>
        string _shipper = "";
        [ModelDBAttribute]
        public string SHIPPER
        {
            get { return _shipper; }
            set { _shipper = value; }
        }
        /// <summary>
        /// 收货人
        /// </summary>
        string _consignee = "";
        [ModelDBAttribute]
        public string CONSIGNEE
        {
            get { return _consignee; }
            set { _consignee = value; }
        }
        /// <summary>
        /// 通知人
        /// </summary>
        string _notifyparty = "";
        [ModelDBAttribute]
        public string NOTIFYPARTY
        {
            get { return _notifyparty; }
            set { _notifyparty = value; }
        }

        /// <summary>
        /// 代理代码
        /// </summary>
        string _agentid = "";
        /// <summary>
        /// AGENTID and AGENT follow the same code and name pattern as the parties above, with no
        /// link between the two.
        /// </summary>
        [ModelDBAttribute]
        public string AGENTID
        {
            get { return _agentid; }
            set { _agentid = value; }
        }
        /// <summary>
        /// 代理
        /// </summary>
        string _agent = "";
        [ModelDBAttribute]
        public string AGENT
        {
            get { return _agent; }
            set { _agent = value; }
        }


        /// <summary>
        /// 主提单运费
        /// </summary>
        string _blfrt = "PP";
        /// <summary>
        /// The four freight-term fields are independent and all default to "PP": BLFRT, OTFRT,
        /// HBLBLFRT and HBLOTFRT. Changing a master-bill term leaves the house-bill terms at their
        /// own values.
        /// </summary>
        [ModelDBAttribute]
        public string BLFRT
        {
            get { return _blfrt; }
            set { _blfrt = value; }
        }
        /// <summary>
        /// 主提单杂费
        /// </summary>
        string _otfrt = "PP";
        [ModelDBAttribute]
        public string OTFRT
        {
            get { return _otfrt; }
            set { _otfrt = value; }
        }
        /// <summary>
        /// 分提单运费
        /// </summary>
        string _hblblfrt = "PP";
        [ModelDBAttribute]
        public string HBLBLFRT
        {
            get { return _hblblfrt; }
            set { _hblblfrt = value; }
        }
        /// <summary>
        /// 分提单杂费
        /// </summary>
        string _hblotfrt = "PP";
        [ModelDBAttribute]
        public string HBLOTFRT
        {
            get { return _hblotfrt; }
            set { _hblotfrt = value; }
        }
        /// <summary>
        /// 唛头
        /// </summary>
        string _marks = "";
        [ModelDBAttribute]
        public string MARKS
        {
            get { return _marks; }
            set { _marks = value; }
        }
        /// <summary>
        /// 品名
        /// </summary>
        string _description = "";
        [ModelDBAttribute]
        public string DESCRIPTION
        {
            get { return _description; }
            set { _description = value; }
        }
        /// <summary>
        /// 件数
        /// </summary>
        int _pkgs = 0;
        /// <summary>
        /// PKGS is an int, so package counts are whole numbers. CBM, KGS and FEEKGS are decimal and
        /// can carry fractions. All four start at 0.
        /// </summary>
        [ModelDBAttribute]
        public int PKGS
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }
        /// <summary>
        /// 件数类型
        /// </summary>
        string _kindpkgs = "";
        [ModelDBAttribute]
        public string KINDPKGS
        {
            get { return _kindpkgs; }
            set { _kindpkgs = value; }
        }
        /// <summary>
        /// 单位
        /// </summary>
        string _unit = "";
        [ModelDBAttribute]
        public string UNIT
        {
            get { return _unit; }
            set { _unit = value; }
        }
        /// <summary>
        /// 体积
        /// </summary>
        decimal _cbm = 0;
        [ModelDBAttribute]
        public decimal CBM
        {
            get { return _cbm; }
            set { _cbm = value; }
        }
        /// <summary>
        /// 货物名
        /// </summary>
        string _goodsname = "";
        [ModelDBAttribute]
        public string GOODSNAME
        {
            get { return _goodsname; }
            set { _goodsname = value; }
        }
        /// <summary>
        /// 货物重量
        /// </summary>
        decimal _kgs = 0;
        [ModelDBAttribute]
        public decimal KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }
        /// <summary>
        /// 代理员 （承运人和客户的中间人的简称）
        /// </summary>
        string _customser = "";
        /// <summary>
        /// CUSTOMSER, AIRLINES, FORWARDER and TRUCKER are free text with empty defaults. None of
        /// them has a separate code field like the shipper or agent.
        /// </summary>
        [ModelDBAttribute]
        public string CUSTOMSER
        {
            get { return _customser; }
            set { _customser = value; }
        }
        /// <summary>
        /// 承运人（航空公司）
        /// </summary>
        string _airlines = "";
        [ModelDBAttribute]
        public string AIRLINES
        {
            get { return _airlines; }
            set { _airlines = value; }
        }
        /// <summary>
        /// 客户（无物理地址的中间人代号 可以为实体客户，比如物流公司）
        /// </summary>
        string _forwarder = "";
        [ModelDBAttribute]
        public string FORWARDER
        {
            get { return _forwarder; }
            set { _forwarder = value; }
        }
        /// <summary>
        /// 从国外运至我国港口交货的货运代理人
        /// </summary>
        string _trucker = "";
        [ModelDBAttribute]
        public string TRUCKER
        {
            get { return _trucker; }
            set { _trucker = value; }
        }
        /// <summary>
        /// 发票号
        /// </summary>
        string _invno = "";
        [ModelDBAttribute]
        public string INVNO
        {
            get { return _invno; }
            set { _invno = value; }
        }
        /// <summary>
        /// 进出口
        /// </summary>
        string _cargoid = "";
        /// <summary>
        /// CARGOID and CLASS are plain text starting empty. This class puts no limit on which
        /// values they may hold.
        /// </summary>
        [ModelDBAttribute]
        public string CARGOID
        {
            get { return _cargoid; }
            set { _cargoid = value; }
        }
        /// <summary>
        /// 货类
        /// </summary>
        string _class = "";
        [ModelDBAttribute]
        public string CLASS
        {
            get { return _class; }
            set { _class = value; }
        }
        /// <summary>
        /// 报关币制
        /// </summary>
        string _curr = "";
        /// <summary>
        /// CURR is free text starting empty, and nothing here checks it against the amount fields
        /// CUSTVALUE and CUSTOMVALUE.
        /// </summary>
        [ModelDBAttribute]
        public string CURR
        {
            get { return _curr; }
            set { _curr = value; }
        }
        /// <summary>
        /// 货品金额
        /// </summary>
        string _custvalue = "";
        /// <summary>
        /// CUSTVALUE and CUSTOMVALUE hold amounts as strings starting "", not as decimals. Any
        /// arithmetic on them must parse them first and handle the empty default.
        /// </summary>
        [ModelDBAttribute]
        public string CUSTVALUE
        {
            get { return _custvalue; }
            set { _custvalue = value; }
        }
        /// <summary>
        /// 报关金额
        /// </summary>
        string _customvalue = "";
        [ModelDBAttribute]
        public string CUSTOMVALUE
        {
            get { return _customvalue; }
            set { _customvalue = value; }
        }
        /// <summary>
        /// 计费重量
        /// </summary>
        decimal _feekgs = 0;
        /// <summary>
        /// FEEKGS, PRICE and TTLFREIGHT are stored separately, and this class never computes
        /// TTLFREIGHT from the other two. For example, FEEKGS 100 and PRICE 2.5 leave TTLFREIGHT at
        /// whatever was assigned, which is 0 on a new instance.
        /// </summary>
        [ModelDBAttribute]
        public decimal FEEKGS
        {
            get { return _feekgs; }
            set { _feekgs = value; }
        }
        /// <summary>
        /// 单价
        /// </summary>
        decimal _price = 0;
        [ModelDBAttribute]
        public decimal PRICE
        {
            get { return _price; }
            set { _price = value; }
        }
        /// <summary>
        /// 主提单运费合计
        /// </summary>
        decimal _ttlfreight = 0;
        [ModelDBAttribute]
        public decimal TTLFREIGHT
        {
            get { return _ttlfreight; }
            set { _ttlfreight = value; }
        }
        /// <summary>
        /// 主提单杂费合计
        /// </summary>
        string _otfee = "";
        /// <summary>
        /// OTFEE is text while TTLFREIGHT is decimal, so the two totals cannot be added without
        /// first parsing OTFEE.
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE
        {
            get { return _otfee; }
            set { _otfee = value; }
        }
        /// <summary>
        /// The backing field name differs from the property name HANDINGINFO. The ModelDBAttribute
        /// sits on the property, not on the field.
        /// </summary>
        string _handing = "";
        [ModelDBAttribute]
        public string HANDINGINFO
        {
            get { return _handing; }
            set { _handing = value; }
        }
        /// <summary>
        /// 列账信息
        /// </summary>
        string _accountinfo = "";
        [ModelDBAttribute]
        public string ACCOUNTINFO
        {
            get { return _accountinfo; }
            set { _accountinfo = value; }
        }
        /// <summary>
        /// 订单类型 
        /// </summary>
        string _ordtype = "";
        /// <summary>
        /// ORDTYPE is a separate text column from ORDERTYPE above. It starts empty and has none of
        /// ORDERTYPE's select-only mode or default value.
        /// </summary>
        [ModelDBAttribute]
        public string ORDTYPE
        {
            get { return _ordtype; }
            set { _ordtype = value; }
        }
        /// <summary>
        /// 订舱单号
        /// </summary>
        string _orderno = "";
        [ModelDBAttribute]
        public string ORDERNO
        {
            get { return _orderno; }
            set { _orderno = value; }
        }
        /// <summary>
        /// 保险单位
        /// </summary>
        string _insuranceer = "";
        /// <summary>
        /// INSURANCEER, INSURANCENO and INAMOUT are all text with empty defaults. INAMOUT in
        /// particular holds an amount as a string, like CUSTVALUE.
        /// </summary>
        [ModelDBAttribute]
        public string INSURANCEER
        {
            get { return _insuranceer; }
            set { _insuranceer = value; }
        }
        /// <summary>
        /// 保险单号
        /// </summary>
        string _insuranceno = "";
        [ModelDBAttribute]
        public string INSURANCENO
        {
            get { return _insuranceno; }
            set { _insuranceno = value; }
        }
        /// <summary>
        /// 投保总金额
        /// </summary>
        string _inamout = "";
        [ModelDBAttribute]
        public string INAMOUT
        {
            get { return _inamout; }
            set { _inamout = value; }
        }
        /// <summary>
        /// 凭证是否生成
        /// </summary>
        bool _isvou = false;
        /// <summary>
        /// ISVOU and VOUNO are set independently. Nothing here clears VOUNO when ISVOU is false or
        /// requires a number when it is true.
        /// </summary>
        [ModelDBAttribute]
        public bool ISVOU
        {
            get { return _isvou; }
            set { _isvou = value; }
        }
        /// <summary>
        /// 凭证号
        /// </summary>
        string _vouno = "";
        [ModelDBAttribute]
        public string VOUNO
        {
            get { return _vouno; }
            set { _vouno = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        string _remark = "";
        [ModelDBAttribute]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// 结算单位名称
        /// </summary>
        string _stlname = "";
        /// <summary>
        /// STLNAME is text starting empty. Its date partner STLDATE below starts null instead.
        /// </summary>
        [ModelDBAttribute]
        public string STLNAME
        {
            get { return _stlname; }
            set { _stlname = value; }
        }
        /// <summary>
        /// 结算日期
        /// </summary>
        [ModelDBAttribute]
        public string STLDATE
        {
            // STLDATE's field is one of the three declared without an initializer at the top of
            // the class, so it reads null until set.
            get { return _stldate; }
            set { _stldate = value; }
        }
        /// <summary>
        /// 操作员--客服员工代号
        /// </summary>
        string _operatorcode = "";
        /// <summary>
        /// The operator contact block (code, name, email, tel, fax) and the financial staff block
        /// below are five plain strings each, all starting empty. Nothing here checks formats or
        /// looks one up from another.
        /// </summary>
        [ModelDBAttribute]
        public string OPERATORCODE
        {
            get { return _operatorcode; }
            set { _operatorcode = value; }
        }
        /// <summary>
        /// 操作员--客服名称
        /// </summary>
        string _operator = "";
        [ModelDBAttribute]
        public string OPERATOR
        {
            get { return _operator; }
            set { _operator = value; }
        }
        /// <summary>
        /// 操作员--客服员工email
        /// </summary>
        string _operatoremail = "";
        [ModelDBAttribute]
        public string OPERATOREMAIL
        {
            get { return _operatoremail; }
            set { _operatoremail = value; }
        }
        /// <summary>
        /// 操作员--客服员工电话
        /// </summary>
        string _operatortel = "";
        [ModelDBAttribute]
        public string OPERATORTEL
        {
            get { return _operatortel; }
            set { _operatortel = value; }
        }
        /// <summary>
        /// 操作员--客服员工传真
        /// </summary>
        string _operatorfax = "";
        [ModelDBAttribute]
        public string OPERATORFAX
        {
            get { return _operatorfax; }
            set { _operatorfax = value; }
        }

        /// <summary>
        /// 财务员工代号
        /// </summary>
        string _financialstaffcode = "";
        [ModelDBAttribute]
        public string FINANCIALSTAFFCODE
        {
            get { return _financialstaffcode; }
            set { _financialstaffcode = value; }
        }
        /// <summary>
        /// 财务姓名
        /// </summary>
        string _financialstaff = "";
        [ModelDBAttribute]
        public string FINANCIALSTAFF
        {
            get { return _financialstaff; }
            set { _financialstaff = value; }
        }
        /// <summary>
        /// 财务Email
        /// </summary>
        string _financialstaffemail = "";
        [ModelDBAttribute]
        public string FINANCIALSTAFFEMAIL
        {
            get { return _financialstaffemail; }
            set { _financialstaffemail = value; }
        }
        /// <summary>
        /// 财务电话
        /// </summary>
        string _financialstafftel = "";
        [ModelDBAttribute]
        public string FINANCIALSTAFFTEL
        {
            get { return _financialstafftel; }
            set { _financialstafftel = value; }
        }
        /// <summary>
        /// 财务传真
        /// </summary>
        string _financialstafffax = "";
        [ModelDBAttribute]
        public string FINANCIALSTAFFFAX
        {
            get { return _financialstafffax; }
            set { _financialstafffax = value; }
        }

        #region 账单信息
        /// <summary>
        /// Billing fields come in P and C pairs: PFREIGHT/CFREIGHT, PSTATEMENT/CSTATEMENT,
        /// PTAX/CTAX, POTFREIGHT/COTFREIGHT, PCARRIEROT/CCARRIEROT and PTOTAL/CTOTAL. All are text
        /// defaulting to "", and PTOTAL and CTOTAL are not summed from the others in this class.
        /// </summary>
        string _pfreight = "";
        [ModelDBAttribute]
        public string PFREIGHT
        {
            get { return _pfreight; }
            set { _pfreight = value; }
        }

        string _cfreight = "";
        [ModelDBAttribute]
        public string CFREIGHT
        {
            get { return _cfreight; }
            set { _cfreight = value; }
        }

        string _pstatement = "";
        [ModelDBAttribute]
        public string PSTATEMENT
        {
            get { return _pstatement; }
            set { _pstatement = value; }
        }

        string _cstatement = "";
        [ModelDBAttribute]
        public string CSTATEMENT
        {
            get { return _cstatement; }
            set { _cstatement = value; }
        }
        string _ptax = "";
        [ModelDBAttribute]
        public string PTAX
        {
            get { return _ptax; }
            set { _ptax = value; }
        }

        string _ctax = "";
        [ModelDBAttribute]
        public string CTAX
        {
            get { return _ctax; }
            set { _ctax = value; }
        }

        string _pOTFREIGHT = "";
        [ModelDBAttribute]
        public string POTFREIGHT
        {
            get { return _pOTFREIGHT; }
            set { _pOTFREIGHT = value; }
        }

        string _cOTFREIGHT = "";
        [ModelDBAttribute]
        public string COTFREIGHT
        {
            get { return _cOTFREIGHT; }
            set { _cOTFREIGHT = value; }
        }

        string _pCARRIEROT = "";
        [ModelDBAttribute]
        public string PCARRIEROT
        {
            get { return _pCARRIEROT; }
            set { _pCARRIEROT = value; }
        }

        string _cCARRIEROT = "";
        [ModelDBAttribute]
        public string CCARRIEROT
        {
            get { return _cCARRIEROT; }
            set { _cCARRIEROT = value; }
        }

        string _pTOTAL = "";
        [ModelDBAttribute]
        public string PTOTAL
        {
            get { return _pTOTAL; }
            set { _pTOTAL = value; }
        }

        string _cTOTAL = "";
        [ModelDBAttribute]
        public string CTOTAL
        {
            get { return _cTOTAL; }
            set { _cTOTAL = value; }
        }

        /// <summary>
        /// OTFEE1 to OTFEE8 are eight fixed slots, each a text name OTFEEn paired with a decimal
        /// OTFEEnAMOUNT. There is no collection, so an unused slot reads as "" and 0, and a ninth
        /// fee needs another field pair and column.
        /// </summary>
        string _otfee1 = "";
        [ModelDBAttribute]
        public string OTFEE1
        {
            get { return _otfee1; }
            set { _otfee1 = value; }
        }

        decimal _otfee1amount = 0;
        [ModelDBAttribute]
        public decimal OTFEE1AMOUNT
        {
            get { return _otfee1amount; }
            set { _otfee1amount = value; }
        }

        string _otfee2 = "";
        [ModelDBAttribute]
        public string OTFEE2
        {
            get { return _otfee2; }
            set { _otfee2 = value; }
        }

        decimal _otfee2amount = 0;
        [ModelDBAttribute]
        public decimal OTFEE2AMOUNT
        {
            get { return _otfee2amount; }
            set { _otfee2amount = value; }
        }

        string _otfee3 = "";
        [ModelDBAttribute]
        public string OTFEE3
        {
            get { return _otfee3; }
            set { _otfee3 = value; }
        }

        decimal _otfee3amount = 0;
        [ModelDBAttribute]
        public decimal OTFEE3AMOUNT
        {
            get { return _otfee3amount; }
            set { _otfee3amount = value; }
        }

        string _otfee4 = "";
        [ModelDBAttribute]
        public string OTFEE4
        {
            get { return _otfee4; }
            set { _otfee4 = value; }
        }

        decimal _otfee4amount = 0;
        [ModelDBAttribute]
        public decimal OTFEE4AMOUNT
        {
            get { return _otfee4amount; }
            set { _otfee4amount = value; }
        }

        string _otfee5 = "";
        [ModelDBAttribute]
        public string OTFEE5
        {
            get { return _otfee5; }
            set { _otfee5 = value; }
        }

        decimal _otfee5amount = 0;
        [ModelDBAttribute]
        public decimal OTFEE5AMOUNT
        {
            get { return _otfee5amount; }
            set { _otfee5amount = value; }
        }

        string _otfee6 = "";
        [ModelDBAttribute]
        public string OTFEE6
        {
            get { return _otfee6; }
            set { _otfee6 = value; }
        }

        decimal _otfee6amount = 0;
        [ModelDBAttribute]
        public decimal OTFEE6AMOUNT
        {
            get { return _otfee6amount; }
            set { _otfee6amount = value; }
        }

        string _otfee7 = "";
        [ModelDBAttribute]
        public string OTFEE7
        {
            get { return _otfee7; }
            set { _otfee7 = value; }
        }

        decimal _otfee7amount = 0;
        [ModelDBAttribute]
        public decimal OTFEE7AMOUNT
        {
            get { return _otfee7amount; }
            set { _otfee7amount = value; }
        }

        string _otfee8 = "";
        [ModelDBAttribute]
        public string OTFEE8
        {
            get { return _otfee8; }
            set { _otfee8 = value; }
        }

        decimal _otfee8amount = 0;
        [ModelDBAttribute]
        public decimal OTFEE8AMOUNT
        {
            get { return _otfee8amount; }
            set { _otfee8amount = value; }
        }
        #endregion

        #region 报关报检
        /// <summary>
        /// CUSTOMNO starts as "", while the CUSTOMDATE that follows starts as null.
        /// </summary>
        string _CUSTOMNO = "";
        /// <summary> 报关单号 </summary>
        [ModelDBAttribute]
        public string CUSTOMNO
        {
            get { return _CUSTOMNO; }
            set { _CUSTOMNO = value; }
        }
        /// <summary>
        /// CUSTOMDATE and INSPECTIONDATE are explicitly initialized to null, unlike the number
        /// fields beside them that start as "". Readers must tell null apart from empty.
        /// </summary>
        string _CUSTOMDATE = null;
        /// <summary> 报关日期 </summary>
        [ModelDBAttribute]
        public string CUSTOMDATE
        {
            get { return _CUSTOMDATE; }
            set { _CUSTOMDATE = value; }
        }
        string _INSPECTIONNO = "";
        /// <summary> 报检单号 </summary>
        [ModelDBAttribute]
        public string INSPECTIONNO
        {
            get { return _INSPECTIONNO; }
            set { _INSPECTIONNO = value; }
        }
        string _INSPECTIONDATE = null;
        /// <summary> 报检日期 </summary>
        [ModelDBAttribute]
        public string INSPECTIONDATE
        {
            get { return _INSPECTIONDATE; }
            set { _INSPECTIONDATE = value; }
        }
        /// <summary>
        /// ENTERP and ENTERPID are another name and code pair with empty defaults and no link
        /// between them.
        /// </summary>
        string _ENTERP = "";
        /// <summary> 企业名 </summary>
        [ModelDBAttribute]
        public string ENTERP
        {
            get { return _ENTERP; }
            set { _ENTERP = value; }
        }
        string _ENTERPID = "";
        /// <summary> 企业编码 </summary>
        [ModelDBAttribute]
        public string ENTERPID
        {
            get { return _ENTERPID; }
            set { _ENTERPID = value; }
        }
        /// <summary>
        /// The ten IsSERVICE flags are strings defaulting to "0", not bools. Code that tests them
        /// compares text, and this class accepts any string, not only "0" or another fixed value.
        /// </summary>
        string _IsSERVICE1 = "0";
        /// <summary> 是否换单和提货 </summary>
        [ModelDBAttribute]
        public string IsSERVICE1
        {
            get { return _IsSERVICE1; }
            set { _IsSERVICE1 = value; }
        }
        string _IsSERVICE2 = "0";
        /// <summary> 是否配送落货 </summary>
        [ModelDBAttribute]
        public string IsSERVICE2
        {
            get { return _IsSERVICE2; }
            set { _IsSERVICE2 = value; }
        }
        string _IsSERVICE3 = "0";
        /// <summary> 是否转化检单并报关 </summary>
        [ModelDBAttribute]
        public string IsSERVICE3
        {
            get { return _IsSERVICE3; }
            set { _IsSERVICE3 = value; }
        }
        string _IsSERVICE4 = "0";
        /// <summary> 是否SI文件 </summary>
        [ModelDBAttribute]
        public string IsSERVICE4
        {
            get { return _IsSERVICE4; }
            set { _IsSERVICE4 = value; }
        }
        string _IsSERVICE5 = "0";
        /// <summary> 是否发Email发票文件 </summary>
        [ModelDBAttribute]
        public string IsSERVICE5
        {
            get { return _IsSERVICE5; }
            set { _IsSERVICE5 = value; }
        }
        string _IsSERVICE6 = "0";
        /// <summary> 是否高丽运箱 </summary>
        [ModelDBAttribute]
        public string IsSERVICE6
        {
            get { return _IsSERVICE6; }
            set { _IsSERVICE6 = value; }
        }
        string _IsSERVICE7 = "0";
        /// <summary> 是否换单处理 </summary>
        [ModelDBAttribute]
        public string IsSERVICE7
        {
            get { return _IsSERVICE7; }
            set { _IsSERVICE7 = value; }
        }
        string _IsSERVICE8 = "0";
        /// <summary> 是否全程重包案 </summary>
        [ModelDBAttribute]
        public string IsSERVICE8
        {
            get { return _IsSERVICE8; }
            set { _IsSERVICE8 = value; }
        }
        string _IsSERVICE9 = "0";
        /// <summary> 是否打单服务 </summary>
        [ModelDBAttribute]
        public string IsSERVICE9
        {
            get { return _IsSERVICE9; }
            set { _IsSERVICE9 = value; }
        }
        string _IsSERVICE10 = "0";
        /// <summary> 是否自行取得提单报关 </summary>
        [ModelDBAttribute]
        public string IsSERVICE10
        {
            get { return _IsSERVICE10; }
            set { _IsSERVICE10 = value; }
        }
        /// <summary>
        /// SERVICE1 to SERVICE10 share the numbering of IsSERVICE1 to IsSERVICE10 but have no
        /// ModelDBAttribute and start empty. Nothing in this class ties a SERVICEn value to its
        /// flag.
        /// </summary>
        string _SERVICE1 = "";
        public string SERVICE1
        {
            get { return _SERVICE1; }
            set { _SERVICE1 = value; }
        }
        string _SERVICE2 = "";
        public string SERVICE2
        {
            get { return _SERVICE2; }
            set { _SERVICE2 = value; }
        }
        string _SERVICE3 = "";
        public string SERVICE3
        {
            get { return _SERVICE3; }
            set { _SERVICE3 = value; }
        }
        string _SERVICE4 = "";
        public string SERVICE4
        {
            get { return _SERVICE4; }
            set { _SERVICE4 = value; }
        }
        string _SERVICE5 = "";
        public string SERVICE5
        {
            get { return _SERVICE5; }
            set { _SERVICE5 = value; }
        }
        string _SERVICE6 = "";
        public string SERVICE6
        {
            get { return _SERVICE6; }
            set { _SERVICE6 = value; }
        }
        string _SERVICE7 = "";
        public string SERVICE7
        {
            get { return _SERVICE7; }
            set { _SERVICE7 = value; }
        }
        string _SERVICE8 = "";
        public string SERVICE8
        {
            get { return _SERVICE8; }
            set { _SERVICE8 = value; }
        }
        string _SERVICE9 = "";
        public string SERVICE9
        {
            get { return _SERVICE9; }
            set { _SERVICE9 = value; }
        }
        string _SERVICE10 = "";
        public string SERVICE10
        {
            get { return _SERVICE10; }
            set { _SERVICE10 = value; }
        }
        /// <summary>
        /// TRADETYPE and TRADETERM are free text starting empty, with no fixed list of allowed
        /// values here.
        /// </summary>
        string _tradetype = "";
        /// <summary> 贸易类型 </summary>
        [ModelDBAttribute]
        public string TRADETYPE
        {
            get { return _tradetype; }
            set { _tradetype = value; }
        }
        string _tradeterm = "";
        /// <summary> 贸易条款 </summary>
        [ModelDBAttribute]
        public string TRADETERM
        {
            get { return _tradeterm; }
            set { _tradeterm = value; }
        }
        string _ISSUEBY = "";
        /// <summary> 签发人 </summary>
        [ModelDBAttribute]
        public string ISSUEBY
        {
            get { return _ISSUEBY; }
            set { _ISSUEBY = value; }
        }
        /// <summary>
        /// ISSUEDATE is text starting "", whereas CUSTOMDATE and INSPECTIONDATE start null.
        /// Date-like strings in this class therefore do not share one empty value.
        /// </summary>
        string _ISSUEDATE = "";
        /// <summary> 签发日期 </summary>
        [ModelDBAttribute]
        public string ISSUEDATE
        {
            get { return _ISSUEDATE; }
            set { _ISSUEDATE = value; }
        }
        string _ISSUEPLACE = "";
        /// <summary> 签发地 </summary>
        [ModelDBAttribute]
        public string ISSUEPLACE
        {
            get { return _ISSUEPLACE; }
            set { _ISSUEPLACE = value; }
        }

        /// <summary> 运费近期账单状态 </summary>
        string _DRFEESTATUS = "";
        /// <summary>
        /// DRFEESTATUS, CRFEESTATUS and ISPRINTPR carry no ModelDBAttribute. They are text holders
        /// starting empty and still appear in JSON output.
        /// </summary>
        public string DRFEESTATUS
        {
            get { return _DRFEESTATUS; }
            set { _DRFEESTATUS = value; }
        }
        /// <summary> 杂费近期账单状态 </summary>
        string _CRFEESTATUS = "";
        public string CRFEESTATUS
        {
            get { return _CRFEESTATUS; }
            set { _CRFEESTATUS = value; }
        }
        /// <summary> 代理帐单是否已经出现过草稿 </summary>
        string _ISPRINTPR = "";
        public string ISPRINTPR
        {
            get { return _ISPRINTPR; }
            set { _ISPRINTPR = value; }
        }
        #endregion

        /// <summary> 预约
        /// </summary>
        [ModelDBAttribute]
        public string FLYTIME
        {
            // FLYTIME's backing field is declared near the end of the class. Declaration order
            // does not matter here; its string.Empty initializer runs at construction, so the
            // property reads "" on a new instance.
            get { return _FLYTIME; }
            set { _FLYTIME = value; }
        }
        #endregion

        #region
        /// <summary>
        /// The fields in this region are tagged columns that all start as string.Empty. CY1 to CY3
        /// and PORT1 to PORT3 are fixed numbered slots, like the OTFEE ones, so an unused slot
        /// reads "".
        /// </summary>
        string _CY1 = string.Empty;
        [ModelDBAttribute]
        public string CY1
        {
            get { return _CY1; }
            set { _CY1 = value; }
        }
        string _CY2 = string.Empty;
        [ModelDBAttribute]
        public string CY2
        {
            get { return _CY2; }
            set { _CY2 = value; }
        }
        string _CY3 = string.Empty;
        [ModelDBAttribute]
        public string CY3
        {
            get { return _CY3; }
            set { _CY3 = value; }
        }
        string _PORT1 = string.Empty;
        [ModelDBAttribute]
        public string PORT1
        {
            get { return _PORT1; }
            set { _PORT1 = value; }
        }
        string _PORT2 = string.Empty;
        [ModelDBAttribute]
        public string PORT2
        {
            get { return _PORT2; }
            set { _PORT2 = value; }
        }
        string _PORT3 = string.Empty;
        [ModelDBAttribute]
        public string PORT3
        {
            get { return _PORT3; }
            set { _PORT3 = value; }
        }
        /// <summary>
        /// SUPERVISE, TRANSFER and TRANSFER_REMARK are independent text fields; setting TRANSFER
        /// does not require or clear TRANSFER_REMARK.
        /// </summary>
        string _SUPERVISE = string.Empty;
        [ModelDBAttribute]
        public string SUPERVISE
        {
            get { return _SUPERVISE; }
            set { _SUPERVISE = value; }
        }
        string _TRANSFER = string.Empty;
        [ModelDBAttribute]
        public string TRANSFER
        {
            get { return _TRANSFER; }
            set { _TRANSFER = value; }
        }
        string _TRANSFER_REMARK = string.Empty;
        [ModelDBAttribute]
        public string TRANSFER_REMARK
        {
            get { return _TRANSFER_REMARK; }
            set { _TRANSFER_REMARK = value; }
        }
        /// <summary>
        /// PVALUEFEE and CVALUEFEE follow the P and C pairing of the billing region but are
        /// declared here, as text starting empty.
        /// </summary>
        string _PVALUEFEE = string.Empty;
        [ModelDBAttribute]
        public string PVALUEFEE
        {
            get { return _PVALUEFEE; }
            set { _PVALUEFEE = value; }
        }
        string _CVALUEFEE = string.Empty;
        [ModelDBAttribute]
        public string CVALUEFEE
        {
            get { return _CVALUEFEE; }
            set { _CVALUEFEE = value; }
        }
        /// <summary>
        /// STREMARK and TRANSREMARK are separate from REMARK above. Each of the three holds its own
        /// text, and nothing copies between them.
        /// </summary>
        string _STREMARK = string.Empty;
        [ModelDBAttribute]
        public string STREMARK
        {
            get { return _STREMARK; }
            set { _STREMARK = value; }
        }
        string _TRANSREMARK = string.Empty;
        [ModelDBAttribute]
        public string TRANSREMARK
        {
            get { return _TRANSREMARK; }
            set { _TRANSREMARK = value; }
        }
        #endregion
        /// <summary>
        /// Overrides the base-class hook for the bill number field by returning the literal "BSNO",
        /// which matches the primary-key property. The compiler does not check that string, so
        /// renaming BSNO requires editing it too.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BSNO";
        }
        /// <summary>
        /// This field backs FLYTIME, whose property is declared earlier. Its string.Empty start
        /// value equals the "" used elsewhere.
        /// </summary>
        string _FLYTIME = string.Empty;

        /// <summary>
        /// TimeMark is a decimal starting at 0 with no ModelDBAttribute. This class only stores it
        /// through the accessors and never reads or sets it otherwise.
        /// </summary>
        decimal _TimeMark = 0;

        public decimal TimeMark
        {
            get { return _TimeMark; }
            set { _TimeMark = value; }
        }
    }
}
