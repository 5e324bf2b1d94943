/*
 * Represents one shipping order row. The constructor points the ModelObjectBillHead base at the
 * op_aire table, and GetBillNoFieldName names BSNO, the only property tagged IsPrimary, as the
 * bill-number field. Every other member is a public property over a private field that has a
 * default. The properties fall into status, business, finance, customs and service, trade, and
 * issue sections. Most carry a plain [ModelDB] tag, and six use the AllOrOnlyInsert type. The lock
 * texts, order status, service names and some fee and print flags carry no tag at all.
 */
using System;
using System.Linq;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpAire
{
    /// <summary>
    /// Json.NET serializes the public properties of this class. When it deserializes, it runs the
    /// constructor and all field initializers first, then overwrites only the properties present in
    /// the JSON. Any property absent from the input keeps the default declared here, such as a
    /// fresh GUID key, clock-based dates, or the PP freight codes.
    /// </summary>
    [JsonObject]
    public class MsOpAire : ModelObjectBillHead
    {
        /// <summary>
        /// Sets the base TableName to op_aire. The constructor body runs after every field
        /// initializer below, so when it finishes the generated key and the time-based strings are
        /// already in place.
        /// </summary>
        public MsOpAire()
        {
            base.TableName = "op_aire";
        }

        /// <summary>
        /// Returns the literal property name BSNO, which matches the property tagged IsPrimary.
        /// Nothing here ties the string to the property at compile time, so renaming BSNO means
        /// changing this literal as well.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BSNO";
        }
        #region 基本信息，订单状态
        /// <summary>
        /// Each new instance gets its own key from Guid.NewGuid. The default ToString renders it as
        /// 36 characters: 32 hex digits in five hyphen-separated groups. Code that loads an
        /// existing row must assign BSNO afterwards, or the object keeps this new, unrelated key.
        /// </summary>
        private string _bsno = System.Guid.NewGuid().ToString();
        /// <summary>
        /// 主键，订单编号
        /// </summary>
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.All)]
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }

        /// <summary>
        /// Defaults to a fixed label. It is one of the six AllOrOnlyInsert properties, with
        /// MASTERNO, BSSTATUS, FEESTATUS, BSDATE and CORPID. ORDTYPE further down is a separate
        /// property with an empty default.
        /// </summary>
        private string _ordertype = "操作录入";
        /// <summary>
        /// 订单类型
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.AllOrOnlyInsert)]
        public string ORDERTYPE
        {
            get { return _ordertype; }
            set { _ordertype = value; }
        }
        private string _masterno = string.Empty;
        /// <summary>
        /// 所属主订单号
        /// </summary>
         [ModelDB(MDBType = ModelDBOprationType.AllOrOnlyInsert)]
        public string MASTERNO
        {
            get { return _masterno; }
            set { _masterno = value; }
        }

        private string _custno = string.Empty;
        //订单号
        [ModelDB]
        public string CUSTNO
        {
            get { return _custno; }
            set { _custno = value; }
        }
          private string _mblno = string.Empty;
        /// <summary>
        /// 船公司主提单号
        /// </summary>
        [ModelDB]
        public string MBLNO
        {
            get { return _mblno; }
            set { _mblno = value; }
        }

        private string _hblno = string.Empty;
        /// <summary>
        /// 船公司分单提单号
        /// </summary>
        [ModelDB]
        public string HBLNO
        {
            get { return _hblno; }
            set { _hblno = value; }
        }


        /// <summary>
        /// The lock flag and its display text BSSTATUSREF live in separate fields. Setting BSSTATUS
        /// to true leaves BSSTATUSREF at its unlocked default, so both must be assigned if they are
        /// to agree.
        /// </summary>
        private bool _bsstatus = false;
        /// <summary>
        /// 锁定状态，不可更改
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.AllOrOnlyInsert)]
        public bool BSSTATUS
        {
            get { return _bsstatus; }
            set { _bsstatus = value; }
        }

        /// <summary>
        /// Carries no [ModelDB] tag, unlike BSSTATUS, so any handling keyed on that attribute
        /// passes over it. It keeps its unlocked label whatever BSSTATUS holds.
        /// </summary>
        private string _BSSTATUSREF = "未锁定";
        /// <summary>
        /// 锁定状态 ，锁定后数据不可修改
        /// </summary>
        public string BSSTATUSREF
        {
            get { return _BSSTATUSREF; }
            set { _BSSTATUSREF = value; }
        }

        /// <summary>
        /// Free-text status with a fixed default and no [ModelDB] tag. Nothing in this class
        /// restricts which status strings may be assigned.
        /// </summary>
        private string _OPSTATUS = "接受委托";
        /// <summary>
        /// 订单状态
        /// </summary>
        public string OPSTATUS
        {
            get { return _OPSTATUS; }
            set { _OPSTATUS = value; }
        }


       
        /// <summary>
        /// Follows the same pattern as BSSTATUS: a false default and an AllOrOnlyInsert tag. Its
        /// text lives in FEESTATUSREF, which this class never updates from the flag.
        /// </summary>
        private bool _feestatus = false;
        /// <summary>
        /// 财务锁定状态，不可更改
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.AllOrOnlyInsert)]
        public bool FEESTATUS
        {
            get { return _feestatus; }
            set { _feestatus = value; }
        }

        /// <summary>
        /// Untagged companion text for FEESTATUS. It defaults to the unlocked label regardless of
        /// the flag's value.
        /// </summary>
        private string _FEESTATUSREF = "未锁定";
        /// <summary>
        /// 财务锁定状态 锁定后不能修改
        /// </summary>
        public string FEESTATUSREF
        {
            get { return _FEESTATUSREF; }
            set { _FEESTATUSREF = value; }
        }


        /// <summary>
        /// Captured from DateTime.Now, in local time, when the instance is built. ACCDATE and
        /// CREATETIME each read the clock again in their own initializers. An object created just
        /// as the day or month rolls over can therefore hold a BSDATE that disagrees with them.
        /// </summary>
        private DateTime _bsdate = DateTime.Now;
        /// <summary>
        /// 订单时间，又称入库时间
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.AllOrOnlyInsert)]
        public DateTime BSDATE
        {
            get { return _bsdate; }
            set { _bsdate = value; }
        }
        /// <summary>
        /// Stored as text in the custom format yyyy-MM, which gives seven characters: a four-digit
        /// year, a hyphen and a zero-padded month, so month 3 becomes 03. Because the width is
        /// fixed, an ordinal string comparison of two such values orders them by period.
        /// </summary>
        private string _accdate = DateTime.Now.ToString("yyyy-MM");
        /// <summary>
        /// 归属年-月  用于业绩统计
        /// </summary>
        [ModelDB()]
        public string ACCDATE
        {
            get { return _accdate; }
            set { _accdate = value; }
        }
        #endregion

        #region  业务信息
        private string _customername = string.Empty;

        [ModelDB()]
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }

        private string _bssource = string.Empty;
        /// <summary>
        /// 订舱来源标识
        /// </summary>
        [ModelDB()]
        public string BSSOURCE
        {
            get { return _bssource; }
            set { _bssource = value; }
        }

        private string _bssourcedetail = string.Empty; 
        /// <summary>
        /// 订舱来源名称
        /// </summary>
        [ModelDB()]
        public string BSSOURCEDETAIL
        {
            get { return _bssourcedetail; }
            set { _bssourcedetail = value; }
        }

        private string _inputby = string.Empty;
        /// <summary>
        /// 录入人：所属员工的登录账号，由服务端强制写入
        /// </summary>
        [ModelDB()]
        public string INPUTBY
        {
            get { return _inputby; }
            set { _inputby = value; }
        }
        /// <summary>
        /// 所属员工的编码
        /// </summary>
        private string _op = string.Empty;
        /// <summary>
        /// 操作人标识
        /// </summary>
        [ModelDB()]
        public string OP
        {
            get { return _op; }
            set { _op = value; }
        }

        private string _custservice = string.Empty;
         /// <summary>
         /// 客服标识
         /// </summary>
        [ModelDB()]
        public string CUSTSERVICE
        {
            get { return _custservice; }
            set { _custservice = value; }
        }

        private string _sale = string.Empty;
         /// <summary>
         /// 业务员标识
         /// </summary>
        [ModelDB()]
        public string SALE
        {
            get { return _sale; }
            set { _sale = value; }
        }
        
        private string _corpid = string.Empty;
         /// <summary>
         /// 公司主键
         /// </summary>
        [ModelDB( MDBType = ModelDBOprationType.AllOrOnlyInsert)]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }
        /// <summary>
        /// 归属部门
        /// </summary>
        private string _saledept = string.Empty;
        [ModelDB()]
        public string SALEDEPT
        {
            get { return _saledept; }
            set { _saledept = value; }
        }

        /// <summary>
        /// Date-only text in yyyy-MM-dd format, ten characters long, taken from a separate
        /// DateTime.Now read. Unlike BSDATE it is a string, so it carries no time of day.
        /// </summary>
        private string _createtime = DateTime.Now.ToString("yyyy-MM-dd");
        [ModelDB()]
        public string CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        private string _transno = string.Empty;
        /// <summary>
        /// 航班号
        /// </summary>
        [ModelDB()]
        public string TRANSNO
        {
            get { return _transno; }
            set { _transno = value; }
        }

        private string _vessel = string.Empty;
        /// <summary>
        /// 船名
        /// </summary>
        [ModelDB()]
        public string VESSEL
        {
            get { return _vessel; }
            set { _vessel = value; }
        }
        /// <summary>
        /// ETD and ETA start as null rather than empty, unlike most string fields here. Code
        /// reading them should expect null, and an object that never had them assigned still holds
        /// null when serialized.
        /// </summary>
        private string _etd;
        [ModelDB()]
        public string ETD
        {
            get { return _etd; }
            set { _etd = value; }
        }

        private string _eta;
        [ModelDB()]
        public string ETA
        {
            get { return _eta; }
            set { _eta = value; }
        }

        private string _portloadid = string.Empty;
        /// <summary>
        /// 装货港标识
        /// </summary>
        [ModelDB()]
        public string PORTLOADID
        {
            get { return _portloadid; }
            set { _portloadid = value; }
        }
        
        private string _portload = string.Empty;
         /// <summary>
        /// 装货港名称
         /// </summary>
        [ModelDB()]
        public string PORTLOAD
        {
            get { return _portload; }
            set { _portload = value; }
        }

        private string _portdischargeid = string.Empty;
        /// <summary>
        /// 卸货港标识
        /// </summary>
        [ModelDB()]
        public string PORTDISCHARGEID
        {
            get { return _portdischargeid; }
            set { _portdischargeid = value; }
        }

        private string _portdischarge = string.Empty;/// <summary>
        /// 卸货港名称
        /// </summary>
        [ModelDB()]
        public string PORTDISCHARGE
        {
            get { return _portdischarge; }
            set { _portdischarge = value; }
        }

        private string _bltype = "空运单票";
        /// <summary>
        /// 提单票类型
        /// </summary>
        [ModelDB()]
        public string BLTYPE
        {
            get { return _bltype; }
            set { _bltype = value; }
        }

        private string _shipperid = string.Empty;
        /// <summary>
        /// 发货人标识
        /// </summary>
        [ModelDB()]
        public string SHIPPERID
        {
            get { return _shipperid; }
            set { _shipperid = value; }
        }

        private string _consigneeid = string.Empty;
        /// <summary>
        /// 收货人标识
        /// </summary>
        [ModelDB()]
        public string CONSIGNEEID
        {
            get { return _consigneeid; }
            set { _consigneeid = value; }
        }
        
        private string _notifypartyid = string.Empty;
        /// <summary>
        /// 被通知人标识
        /// </summary>
        [ModelDB()]
        public string NOTIFYPARTYID
        {
            get { return _notifypartyid; }
            set { _notifypartyid = value; }
        }

        private string _shipper = string.Empty;
        /// <summary>
        /// 发货人
        /// </summary>
        [ModelDB()]
        public string SHIPPER
        {
            get { return _shipper; }
            set { _shipper = value; }
        }

         private string _consignee = string.Empty;
        /// <summary>
        /// 收货人
        /// </summary>
        [ModelDB()]
        public string CONSIGNEE
        {
            get { return _consignee; }
            set { _consignee = value; }
        }

        private string _notifyparty = string.Empty;
        /// <summary>
        /// 被通知人
        /// </summary>
        [ModelDB()]
        public string NOTIFYPARTY
        {
            get { return _notifyparty; }
            set { _notifyparty = value; }
        }
        
        private string _agentid = string.Empty;
        /// <summary>
        /// 代理供应商标识
        /// </summary>
        [ModelDB()]
        public string AGENTID
        {
            get { return _agentid; }
            set { _agentid = value; }
        }
        
        private string _agent = string.Empty;
        /// <summary>
        /// 代理供应商
        /// </summary>
        [ModelDB()]
        public string AGENT
        {
            get { return _agent; }
            set { _agent = value; }
        }

        /// <summary>
        /// BLFRT, OTFRT, HBLBLFRT and HBLOTFRT all default to the code PP and are independent
        /// strings. Changing one does not change the others, and no set of allowed codes is
        /// enforced in this class.
        /// </summary>
        private string _blfrt = "PP";
        /// <summary>
        /// 提单运费预付意图
        /// </summary>
        [ModelDB()]
        public string BLFRT
        {
            get { return _blfrt; }
            set { _blfrt = value; }
        }
         private string _otfrt = "PP";
        /// <summary>
        /// 提单杂费预付意图
        /// </summary>
        [ModelDB()]
        public string OTFRT
        {
            get { return _otfrt; }
            set { _otfrt = value; }
        }

        private string _hblblfrt = "PP";
        /// <summary>
        /// 放单运费预付意图
        /// </summary>
        [ModelDB()]
        public string HBLBLFRT
        {
            get { return _hblblfrt; }
            set { _hblblfrt = value; }
        }

        private string _hblotfrt = "PP";
        /// <summary>
        /// 放单杂费预付意图
        /// </summary>
        [ModelDB()]
        public string HBLOTFRT
        {
            get { return _hblotfrt; }
            set { _hblotfrt = value; }
        }

        private string _marks = string.Empty;
        /// <summary>
        /// 唛头
        /// </summary>
        [ModelDB()]
        public string MARKS
        {
            get { return _marks; }
            set { _marks = value; }
        }
        

        private string _description = string.Empty;
        /// <summary>
        /// 产品名称及货物描述 用于放单
        /// </summary>
        [ModelDB()]
        public string DESCRIPTION
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Quantities such as PKGS, KINDPKGS, CBM, KGS and FEEKGS are strings that start empty, not
        /// numbers that start at zero. This class does no parsing, so an empty or non-numeric value
        /// passes through unchanged to whatever reads it.
        /// </summary>
        private string _pkgs=string.Empty;
        /// <summary>
        /// 总件数
        /// </summary>
        [ModelDB()]
        public string PKGS
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }

        private string _kindpkgs = string.Empty;
        /// <summary>
        /// 包装种类
        /// </summary>
        [ModelDB()]
        public string KINDPKGS
        {
            get { return _kindpkgs; }
            set { _kindpkgs = value; }
        }

        private string _unit = string.Empty;
        /// <summary>
        /// 单位标识
        /// </summary>
        [ModelDB()]
        public string UNIT
        {
            get { return _unit; }
            set { _unit = value; }
        }

        private string _cbm = string.Empty;
        /// <summary>
        /// 体积
        /// </summary>
        [ModelDB()]
        public string CBM
        {
            get { return _cbm; }
            set { _cbm = value; }
        }

        private string _goodsname = string.Empty;
        /// <summary>
        /// 品名
        /// </summary>
        [ModelDB()]
        public string GOODSNAME
        {
            get { return _goodsname; }
            set { _goodsname = value; }
        }

        private string _kgs = string.Empty;
        /// <summary>
        /// 总重量
        /// </summary>
        [ModelDB()]
        public string KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }

        private string _customser = string.Empty;
        /// <summary>
        /// 客户服务单位
        /// </summary>
        [ModelDB()]
        public string CUSTOMSER
        {
            get { return _customser; }
            set { _customser = value; }
        }

        private string _airlines = string.Empty;
        /// <summary>
        /// 船运公司标识
        /// </summary>
        [ModelDB()]
        public string AIRLINES
        {
            get { return _airlines; }
            set { _airlines = value; }
        }

        private string _forwarder = string.Empty;/// <summary>
        /// 货运代理标识
        /// </summary>
        [ModelDB()]
        public string FORWARDER
        {
            get { return _forwarder; }
            set { _forwarder = value; }
        }

        private string _trucker = string.Empty;
        /// <summary>
        /// 集卡车队标识
        /// </summary>
        [ModelDB()]
        public string TRUCKER
        {
            get { return _trucker; }
            set { _trucker = value; }
        }

        private string _invno = string.Empty;
        /// <summary>
        /// 发货人发票号
        /// </summary>
        [ModelDB()]
        public string INVNO
        {
            get { return _invno; }
            set { _invno = value; }
        }


        private string _cargoid = string.Empty;
        /// <summary>
        /// 危险品标识
        /// </summary>
        [ModelDB()]
        public string CARGOID
        {
            get { return _cargoid; }
            set { _cargoid = value; }
        }

        private string _class = string.Empty;
        /// <summary>
        /// 危险品等级
        /// </summary>
        [ModelDB()]
        public string CLASS
        {
            get { return _class; }
            set { _class = value; }
        }

        private string _curr = string.Empty;
        /// <summary>
        /// 申报货币类型 ： 币别标识
        /// </summary>
        [ModelDB()]
        public string CURR
        {
            get { return _curr; }
            set { _curr = value; }
        }

        private string _custvalue = string.Empty;
        /// <summary>
        /// 报关价格
        /// </summary>
        [ModelDB()]
        public string CUSTVALUE
        {
            get { return _custvalue; }
            set { _custvalue = value; }
        }

        private string _customvalue = string.Empty;
        /// <summary>
        /// 保值
        /// </summary>
        [ModelDB()]
        public string CUSTOMVALUE
        {
            get { return _customvalue; }
            set { _customvalue = value; }
        }

         private string _feekgs = string.Empty;
        /// <summary>
        /// 计费重量
        /// </summary>
        [ModelDB()]
        public string FEEKGS
        {
            get { return _feekgs; }
            set { _feekgs = value; }
        }

        /// <summary>
        /// PRICE is stored as a string, as is TTLFREIGHT below. TTLFREIGHT is not computed from
        /// PRICE and FEEKGS here, so if it should reflect them, the caller has to assign it.
        /// </summary>
        private string _price = string.Empty;
        /// <summary>
        /// 货重运价
        /// </summary>
         [ModelDB()]
        public string PRICE
        {
            get { return _price; }
            set { _price = value; }
        }

        private string _ttlfreight = string.Empty;
        /// <summary>
        /// 总运费
        /// </summary>
         [ModelDB()]
        public string TTLFREIGHT
        {
            get { return _ttlfreight; }
            set { _ttlfreight = value; }
        }

        private string _otfee = string.Empty;
        /// <summary>
        /// 杂费
        /// </summary>
        [ModelDB()]
        public string OTFEE
        {
            get { return _otfee; }
            set { _otfee = value; }
        }

        private string _handing = string.Empty;
         /// <summary>
        /// 操作要求
         /// </summary>
        [ModelDB()]
        public string HANDINGINFO
        {
            get { return _handing; }
            set { _handing = value; }
        }

        private string _accountinfo = string.Empty;
         /// <summary>
        /// 收费说明
         /// </summary>
        [ModelDB()]
        public string ACCOUNTINFO
        {
            get { return _accountinfo; }
            set { _accountinfo = value; }
        }

        /// <summary>
        /// Distinct from ORDERTYPE near the top despite the similar name. It has an empty default
        /// and a plain [ModelDB] tag, and the class never copies one value into the other.
        /// </summary>
        private string _ordtype = string.Empty;
        [ModelDB()]
        public string ORDTYPE
        {
            get { return _ordtype; }
            set { _ordtype = value; }
        }

         private string _orderno = string.Empty;
         [ModelDB()]
        public string ORDERNO
        {
            get { return _orderno; }
            set { _orderno = value; }
        }
    
         /// <summary>
        /// 保险公司
         /// </summary>
        private string _insuranceer = string.Empty;
        [ModelDB()]
        public string INSURANCEER
        {
            get { return _insuranceer; }
            set { _insuranceer = value; }
        }
        private string _insuranceno = string.Empty;
        [ModelDB()]
        public string INSURANCENO
        {
            get { return _insuranceno; }
            set { _insuranceno = value; }
        }

         private string _inamout = string.Empty;
         [ModelDB()]
        public string INAMOUT
        {
            get { return _inamout; }
            set { _inamout = value; }
        }
   
         
        /// <summary>
        /// 是/否 已凭证  
        /// </summary>
        private bool _isvou = false;
        /// <summary>
        /// The flag and VOUNO below are separate fields. Setting ISVOU to true does not fill VOUNO,
        /// and nothing here changes one when the other is set.
        /// </summary>
        [ModelDB()]
        public bool ISVOU
        {
            get { return _isvou; }
            set { _isvou = value; }
        }

        private string _vouno = string.Empty;
        [ModelDB()]
        public string VOUNO
        {
            get { return _vouno; }
            set { _vouno = value; }
        }

        private string _remark = "";
        [ModelDB()]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

        private string _stlname = string.Empty;
        /// <summary>
        /// 账号
        /// </summary>
        [ModelDB()]
        public string STLNAME
        {
            get { return _stlname; }
            set { _stlname = value; }
        }

        /// <summary>
        /// Starts as null, like ETD and ETA, while STLNAME above starts empty.
        /// </summary>
        private string _stldate;
        /// <summary>
        /// 对账时间
        /// </summary>
        [ModelDB()]
        public string STLDATE
        {
            get { return _stldate; }
            set { _stldate = value; }
        }
        /// <summary>
        /// The operator block (code, name, email, phone, fax) and the financial-staff block below
        /// are stored directly on the order. Each field starts empty, and this class never looks
        /// them up or refreshes them.
        /// </summary>
        private string _operatorcode = string.Empty;
        [ModelDB()]
        public string OPERATORCODE
        {
            get { return _operatorcode; }
            set { _operatorcode = value; }
        }

        private string _operator = string.Empty;
        [ModelDB()]
        public string OPERATOR
        {
            get { return _operator; }
            set { _operator = value; }
        }
        
      
        private string _operatoremail = string.Empty;
        [ModelDB()]
        public string OPERATOREMAIL
        {
            get { return _operatoremail; }
            set { _operatoremail = value; }
        }

        private string _operatortel = string.Empty;
        [ModelDB()]
        public string OPERATORTEL
        {
            get { return _operatortel; }
            set { _operatortel = value; }
        }
        private string _operatorfax = string.Empty;
        [ModelDB()]
        public string OPERATORFAX
        {
            get { return _operatorfax; }
            set { _operatorfax = value; }
        }
        private string _financialstaffcode = string.Empty;
        [ModelDB()]
        public string FINANCIALSTAFFCODE
        {
            get { return _financialstaffcode; }
            set { _financialstaffcode = value; }
        }

        private string _financialstaff = string.Empty;
        [ModelDB()]
        public string FINANCIALSTAFF
        {
            get { return _financialstaff; }
            set { _financialstaff = value; }
        }
        private string _financialstaffemail = string.Empty;
        [ModelDB()]
        public string FINANCIALSTAFFEMAIL
        {
            get { return _financialstaffemail; }
            set { _financialstaffemail = value; }
        }

        private string _financialstafftel = string.Empty;
        [ModelDB()]
        public string FINANCIALSTAFFTEL
        {
            get { return _financialstafftel; }
            set { _financialstafftel = value; }
        }
        private string _financialstafffax = string.Empty;
        [ModelDB()]
        public string FINANCIALSTAFFFAX
        {
            get { return _financialstafffax; }
            set { _financialstafffax = value; }
        }
        #endregion
        #region 财务信息
        /// <summary>
        /// The finance section holds P- and C-prefixed pairs, from PFREIGHT/CFREIGHT through
        /// PTOTAL/CTOTAL, all as strings that start empty. PTOTAL and CTOTAL are plain stored
        /// values, not sums of the other fields, so they change only when assigned.
        /// </summary>
        private string _pfreight = string.Empty;
        [ModelDB()]
        public string PFREIGHT
        {
            get { return _pfreight; }
            set { _pfreight = value; }
        }
         private string _cfreight = string.Empty;
         [ModelDB()]
        public string CFREIGHT
        {
            get { return _cfreight; }
            set { _cfreight = value; }
        }
         private string _pstatement = string.Empty;
         [ModelDB()]
        public string PSTATEMENT
        {
            get { return _pstatement; }
            set { _pstatement = value; }
        }

         private string _cstatement = string.Empty;
         [ModelDB()]
        public string CSTATEMENT
        {
            get { return _cstatement; }
            set { _cstatement = value; }
        }

          private string _ptax = string.Empty;
          [ModelDB()]
        public string PTAX
        {
            get { return _ptax; }
            set { _ptax = value; }
        }
         private string _ctax = string.Empty;
         [ModelDB()]
        public string CTAX
        {
            get { return _ctax; }
            set { _ctax = value; }
        }

         private string _pOTFREIGHT  = string.Empty;
         [ModelDB()]
         public string POTFREIGHT
        {
            get { return _pOTFREIGHT; }
            set { _pOTFREIGHT = value; }
        }
        private string _cOTFREIGHT = string.Empty;
        [ModelDB()]
        public string COTFREIGHT
        {
            get { return _cOTFREIGHT; }
            set { _cOTFREIGHT = value; }
        }
        private string _pCARRIEROT = string.Empty;
        [ModelDB()]
        public string PCARRIEROT
        {
            get { return _pCARRIEROT; }
            set { _pCARRIEROT = value; }
        }
        private string _cCARRIEROT = string.Empty;
        [ModelDB()]
        public string CCARRIEROT
        {
            get { return _cCARRIEROT; }
            set { _cCARRIEROT = value; }
        }

        private string _pTOTAL = string.Empty;
        [ModelDB()]
        public string PTOTAL
        {
            get { return _pTOTAL; }
            set { _pTOTAL = value; }
        }
         private string _cTOTAL = string.Empty;
         [ModelDB()]
         public string CTOTAL
        {
            get { return _cTOTAL; }
            set { _cTOTAL = value; }
        }

         /// <summary>
         /// OTFEE1 to OTFEE8 are eight fixed slots, each paired with a matching AMOUNT string.
         /// There is no ninth slot, so another charge would need both a name property and an amount
         /// property added in the same pattern.
         /// </summary>
         private string _otfee1 = string.Empty;
         [ModelDB()]
         public string OTFEE1
        {
            get { return _otfee1; }
            set { _otfee1 = value; }
        }

        private string _otfee1amount = string.Empty;
        [ModelDB()]
         public string OTFEE1AMOUNT
        {
            get { return _otfee1amount; }
            set { _otfee1amount = value; }
        }

         private string _otfee2 = string.Empty;
         [ModelDB()]
         public string OTFEE2
        {
            get { return _otfee2; }
            set { _otfee2 = value; }
        }

        private string _otfee2amount = string.Empty;
        [ModelDB()]
         public string OTFEE2AMOUNT
        {
            get { return _otfee2amount; }
            set { _otfee2amount = value; }
        }

        private string _otfee3 = string.Empty;
        [ModelDB()]
         public string OTFEE3
        {
            get { return _otfee3; }
            set { _otfee3 = value; }
        }

        private string _otfee3amount = string.Empty;
        [ModelDB()]
         public string OTFEE3AMOUNT
        {
            get { return _otfee3amount; }
            set { _otfee3amount = value; }
        }

         private string _otfee4 = string.Empty;
         [ModelDB()]
         public string OTFEE4
        {
            get { return _otfee4; }
            set { _otfee4 = value; }
        }

        private string _otfee4amount = string.Empty;
        [ModelDB()]
         public string OTFEE4AMOUNT
        {
            get { return _otfee4amount; }
            set { _otfee4amount = value; }
        }

         private string _otfee5 = string.Empty;
         [ModelDB()]
         public string OTFEE5
        {
            get { return _otfee5; }
            set { _otfee5 = value; }
        }

        private string _otfee5amount = string.Empty;
        [ModelDB()]
         public string OTFEE5AMOUNT
        {
            get { return _otfee5amount; }
            set { _otfee5amount = value; }
        }

        private string _otfee6 = string.Empty;
        [ModelDB()]
         public string OTFEE6
        {
            get { return _otfee6; }
            set { _otfee6 = value; }
        }

        private string _otfee6amount = string.Empty;
        [ModelDB()]
         public string OTFEE6AMOUNT
        {
            get { return _otfee6amount; }
            set { _otfee6amount = value; }
        }

        private string _otfee7 = string.Empty;
        [ModelDB()]
         public string OTFEE7
        {
            get { return _otfee7; }
            set { _otfee7 = value; }
        }

        private string _otfee7amount = string.Empty;
        [ModelDB()]
         public string OTFEE7AMOUNT
        {
            get { return _otfee7amount; }
            set { _otfee7amount = value; }
        }

         private string _otfee8 = string.Empty;
         [ModelDB()]
         public string OTFEE8
        {
            get { return _otfee8; }
            set { _otfee8 = value; }
        }

        private string _otfee8amount = string.Empty;
        [ModelDB()]
         public string OTFEE8AMOUNT
        {
            get { return _otfee8amount; }
            set { _otfee8amount = value; }
        }
        #endregion

        #region 报关报检及增值服务
        /// <summary>
        /// CUSTOMNO and INSPECTIONNO default to empty, while CUSTOMDATE and INSPECTIONDATE default
        /// to null. A freshly built record therefore holds both kinds of missing value in this
        /// section.
        /// </summary>
        private string _CUSTOMNO = "";
        /// <summary>
        /// 报关报检合同号
        /// </summary>
        [ModelDB()]
        public string CUSTOMNO
        {
            get { return _CUSTOMNO; }
            set { _CUSTOMNO = value; }
        }
        private string _CUSTOMDATE = null;
        [ModelDB()]
        public string CUSTOMDATE
        {
            get { return _CUSTOMDATE; }
            set { _CUSTOMDATE = value; }
        }
        private string _INSPECTIONNO = "";
        [ModelDB()]
        public string INSPECTIONNO
        {
            get { return _INSPECTIONNO; }
            set { _INSPECTIONNO = value; }
        }

        private string _INSPECTIONDATE = null;
        [ModelDB()]
        public string INSPECTIONDATE
        {
            get { return _INSPECTIONDATE; }
            set { _INSPECTIONDATE = value; }
        }

        private string _ENTERP = "";
        /// <summary>
        /// 报关企业
        /// </summary>
        [ModelDB()]
        public string ENTERP
        {
            get { return _ENTERP; }
            set { _ENTERP = value; }
        }
        private string _ENTERPID="";
        [ModelDB()]
        public string ENTERPID
        {
            get { return _ENTERPID; }
            set { _ENTERPID = value; }
        }
        /// <summary>
        /// 增值服务
        /// </summary>
        private string _IsSERVICE1 = "0";
        /// <summary>
        /// IsSERVICE1 to IsSERVICE10 are strings defaulting to "0" rather than bools, so any text
        /// can be assigned. They are numbered like SERVICE1 to SERVICE10 below, though this class
        /// does not link the two sets.
        /// </summary>
        [ModelDB()]
        public string IsSERVICE1
        {
            get { return _IsSERVICE1; }
            set { _IsSERVICE1 = value; }
        }
        private string _IsSERVICE2 = "0";
        [ModelDB()]
        public string IsSERVICE2
        {
            get { return _IsSERVICE2; }
            set { _IsSERVICE2 = value; }
        }
        private string _IsSERVICE3 = "0";
        [ModelDB()]
        public string IsSERVICE3
        {
            get { return _IsSERVICE3; }
            set { _IsSERVICE3 = value; }
        }
        private string _IsSERVICE4 = "0";
        [ModelDB()]
        public string IsSERVICE4
        {
            get { return _IsSERVICE4; }
            set { _IsSERVICE4 = value; }
        }
        private string _IsSERVICE5 = "0";
        [ModelDB()]
        public string IsSERVICE5
        {
            get { return _IsSERVICE5; }
            set { _IsSERVICE5 = value; }
        }
        private string _IsSERVICE6 = "0";
        [ModelDB()]
        public string IsSERVICE6
        {
            get { return _IsSERVICE6; }
            set { _IsSERVICE6 = value; }
        }
        private string _IsSERVICE7 = "0";
        [ModelDB()]
        public string IsSERVICE7
        {
            get { return _IsSERVICE7; }
            set { _IsSERVICE7 = value; }
        }
        private string _IsSERVICE8 = "0";
        [ModelDB()]
        public string IsSERVICE8
        {
            get { return _IsSERVICE8; }
            set { _IsSERVICE8 = value; }
        }
        private string _IsSERVICE9 = "0";
        [ModelDB()]
        public string IsSERVICE9
        {
            get { return _IsSERVICE9; }
            set { _IsSERVICE9 = value; }
        }
        private string _IsSERVICE10 = "0";
        [ModelDB()]
        public string IsSERVICE10
        {
            get { return _IsSERVICE10; }
            set { _IsSERVICE10 = value; }
        }
        /// <summary>
        /// SERVICE1 to SERVICE10 have no [ModelDB] tag, unlike the IsSERVICE flags, so handling
        /// keyed on that attribute skips them. As public properties they still appear in Json.NET
        /// output.
        /// </summary>
        private string _SERVICE1="";
        public string SERVICE1
        {
            get { return _SERVICE1; }
            set { _SERVICE1 = value; }
        }
        private string _SERVICE2 = "";
        public string SERVICE2
        {
            get { return _SERVICE2; }
            set { _SERVICE2 = value; }
        }
        private string _SERVICE3 = "";
        public string SERVICE3
        {
            get { return _SERVICE3; }
            set { _SERVICE3 = value; }
        }
        private string _SERVICE4 = "";
        public string SERVICE4
        {
            get { return _SERVICE4; }
            set { _SERVICE4 = value; }
        }
        private string _SERVICE5 = "";
        public string SERVICE5
        {
            get { return _SERVICE5; }
            set { _SERVICE5 = value; }
        }
        private string _SERVICE6 = "";
        public string SERVICE6
        {
            get { return _SERVICE6; }
            set { _SERVICE6 = value; }
        }
        private string _SERVICE7 = "";
        public string SERVICE7
        {
            get { return _SERVICE7; }
            set { _SERVICE7 = value; }
        }
        private string _SERVICE8 = "";
        public string SERVICE8
        {
            get { return _SERVICE8; }
            set { _SERVICE8 = value; }
        }
        private string _SERVICE9 = "";
        public string SERVICE9
        {
            get { return _SERVICE9; }
            set { _SERVICE9 = value; }
        }
        private string _SERVICE10 = "";
        public string SERVICE10
        {
            get { return _SERVICE10; }
            set { _SERVICE10 = value; }
        }
        #endregion

        #region 贸易信息
        private string _tradetype = string.Empty;
        /// <summary>
        /// 交易类型，比如三方直接交易
        /// </summary>
        [ModelDB()]
        public string TRADETYPE
        {
            get { return _tradetype; }
            set { _tradetype = value; }
        }

        private string _tradeterm = string.Empty;
        /// <summary>
        /// 交易条件，比如：CIF上海
        /// </summary>
        [ModelDB()]
        public string TRADETERM
        {
            get { return _tradeterm; }
            set { _tradeterm = value; }
        }

        #endregion
        #region 签发信息
        private string _ISSUEBY = string.Empty;
        /// <summary>
        /// 抬头签发人：由操作录入
        /// </summary>
        [ModelDB()]
        public string ISSUEBY
        {
            get { return _ISSUEBY; }
            set { _ISSUEBY = value; }
        }

        /// <summary>
        /// Starts empty, not null as ETD, ETA, STLDATE, CUSTOMDATE and INSPECTIONDATE do. A check
        /// for an unset date must therefore test differently depending on the field.
        /// </summary>
        private string _ISSUEDATE = string.Empty;
        /// <summary>
        /// 签发日期
        /// </summary>
        [ModelDB()]
        public string ISSUEDATE
        {
            get { return _ISSUEDATE; }
            set { _ISSUEDATE = value; }
        }

        private string _ISSUEPLACE = string.Empty;
        /// <summary>
        /// 签发地
        /// </summary>
        [ModelDB()]
        public string ISSUEPLACE
        {
            get { return _ISSUEPLACE; }
            set { _ISSUEPLACE = value; }
        }
        /// <summary>
        /// Untagged, like CRFEESTATUS and ISPRINTPR below. It starts empty, which is none of the
        /// three letters its comment lists, and nothing here restricts what can be assigned.
        /// </summary>
        private string _DRFEESTATUS = string.Empty;
        /// <summary>
        /// Y/N/O
        /// </summary>
        public string DRFEESTATUS
        {
            get { return _DRFEESTATUS; }
            set { _DRFEESTATUS = value; }
        }
        private string _CRFEESTATUS = string.Empty;
        public string CRFEESTATUS
        {
            get { return _CRFEESTATUS; }
            set { _CRFEESTATUS = value; }
        }

        /// <summary>
        /// Starts empty rather than Y or N. Like the two fee-status strings above, it has no
        /// [ModelDB] tag.
        /// </summary>
        private string _ISPRINTPR = string.Empty;
        /// <summary>
        /// 打印预付 Y/N
        /// </summary>
        public string ISPRINTPR
        {
            get { return _ISPRINTPR; }
            set { _ISPRINTPR = value; }
        }
    #endregion
    }
}
