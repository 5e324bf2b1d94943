/*
 * Holds one record of table op_sub_seaorder, keyed by a GUID string in BSNO. It carries header,
 * party, routing, bill, cargo, dangerous-goods, temperature, audit and agent fields, and has no
 * behavior beyond get/set apart from naming BSNO as its bill-number field. The constructor sets
 * TableName, and field initializers supply every default: a new GUID, DateTime.Now for BSDATE, 1
 * for BILLTYPE and ORTYPE, "9" with a fixed description text for the status pair, fixed texts for
 * BLTYPE, BLFRT and SERVICE, and 0 or false for the numeric and bool fields. Other strings default
 * to "", except ETD, ETA and ISSUEDATE, which start null. COMPANY, ORSTATUSREF, ORREASON,
 * AUDITOPERATOR, AUDITDATE and AGENT carry no ModelDB attribute.
 */
using System;

namespace CalbeRo.MvcShipping.Models.MsOpSubSeaOrder
{
    /// <summary>
    /// The default JsonObject setting serializes every public property, whether or not it has a
    /// ModelDB attribute. COMPANY, AGENT and the status reference text therefore still travel in
    /// JSON even though they are not tagged for the model layer.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsOpSubSeaOrder : HcUtility.Core.ModelObjectBillHead
    {
        public MsOpSubSeaOrder()
        {
            // TableName is inherited from ModelObjectBillHead. Assigning it here ties every
            // instance to op_sub_seaorder from construction.
            TableName = "op_sub_seaorder";
        }
        /// <summary>
        /// Each new object gets its own GUID string here, before the constructor body runs. Because
        /// GetBillNoFieldName returns "BSNO", this one value is both the PKWhere primary key and
        /// the field named as the bill number. An object built from existing data replaces the GUID
        /// through the setter.
        /// </summary>
        private string _bsno = System.Guid.NewGuid().ToString();
        /// <summary>
        /// 提单号
        /// </summary>
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.PKWhere, IsPrimary = true)]
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }

        /// <summary>
        /// ORDNO is tagged Save and starts empty. Nothing in this class generates or checks it, so
        /// it stays "" until a caller assigns it.
        /// </summary>
        private string _ordno = "";
        /// <summary>
        /// 运单号
        /// </summary>
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.Save)]
        public string ORDNO
        {
            get { return _ordno; }
            set { _ordno = value; }
        }

        /// <summary>
        /// The field is declared as System.String, which is the same type as string, so it matches
        /// the property type exactly.
        /// </summary>
        private String _companyid = "";
        /// <summary>
        /// 客户代码
        /// </summary>
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.Save)]
        public string COMPANYID
        {
            get { return _companyid; }
            set { _companyid = value; }
        }

        /// <summary>
        /// COMPANY has no ModelDB attribute, while COMPANYID beside it has Save. The two are
        /// separate fields with nothing linking them, so assigning COMPANYID leaves COMPANY
        /// unchanged, and callers must fill both if both are needed.
        /// </summary>
        private string _company = "";
        /// <summary>
        /// 客户名称
        /// </summary>
        public string COMPANY
        {
            get { return _company; }
            set { _company = value; }
        }

        /// <summary>
        /// BILLTYPE defaults to 1, not the int default of 0. A freshly built object therefore
        /// already holds 1 here and in ORTYPE before any caller sets them.
        /// </summary>
        private int _billtype = 1;
        /// <summary>
        /// 提单类型
        /// </summary>
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.Save)]
        public int BILLTYPE
        {
            get { return _billtype; }
            set { _billtype = value; }
        }


        private int _ortype = 1;
        /// <summary>
        /// 启用状态
        /// </summary>
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.Save)]
        public int ORTYPE
        {
            get { return _ortype; }
            set { _ortype = value; }
        }

        /// <summary>
        /// 订单状态
        /// </summary>
        private string _ORSTATUS = "9";
        /// <summary>
        /// ORSTATUS starts as "9" and ORSTATUSREF as a fixed description text, but they are
        /// independent fields. Changing ORSTATUS does not update ORSTATUSREF, so a caller that sets
        /// one must set the other to keep them matching.
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public String ORSTATUS
        {
            get { return _ORSTATUS; }
            set { _ORSTATUS = value; }
        }
        /// <summary>
        /// 订单状态
        /// </summary>
        private string _ORSTATUSREF = "录入状态";
        /// <summary>
        /// Unlike ORSTATUS, this reference text has no ModelDB attribute. It exists on the object
        /// and in JSON only as whatever a caller last assigned, or its default.
        /// </summary>
        public String ORSTATUSREF
        {
            get { return _ORSTATUSREF; }
            set { _ORSTATUSREF = value; }
        }

        /// <summary>
        /// 订单取消原因
        /// </summary>
        private string _ORREASON = "";
        /// <summary>
        /// ORREASON starts empty and carries no ModelDB attribute. Like the status text, it is held
        /// only on the object, with nothing here requiring it when the status changes.
        /// </summary>
        public String ORREASON
        {
            get { return _ORREASON; }
            set { _ORREASON = value; }
        }
        /// <summary>
        /// DateTime.Now is read once, when the object is created, using the local clock. An object
        /// built and then saved later keeps its creation time unless BSDATE is assigned, and a
        /// deserialized object gets the incoming value in place of this default.
        /// </summary>
        private DateTime _bsdate = DateTime.Now;
        /// <summary>
        /// 制单日期
        /// </summary>
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.Save)]
        public DateTime BSDATE
        {
            get { return _bsdate; }
            set { _bsdate = value; }
        }

        /// <summary>
        /// MBLNO and HBLNO are plain strings with no format or uniqueness check here. Either may be
        /// empty, and both may hold the same value.
        /// </summary>
        private string _mblno = "";
        /// <summary>
        /// MBL号码
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string MBLNO
        {
            get { return _mblno; }
            set { _mblno = value; }
        }

        private string _hblno = "";
        /// <summary>
        /// HBL号码
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string HBLNO
        {
            get { return _hblno; }
            set { _hblno = value; }
        }

        private String _customername = "";
        /// <summary>
        /// 区域(暂存管理系统需要)
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }

        private string _shipper = "";
        /// <summary>
        /// 发货人
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string SHIPPER
        {
            get { return _shipper; }
            set { _shipper = value; }
        }

        private string _consignee = "";
        /// <summary>
        /// 收货人
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string CONSIGNEE
        {
            get { return _consignee; }
            set { _consignee = value; }
        }

        private string _notifyparty = "";
        /// <summary>
        /// 通知人
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string NOTIFYPARTY
        {
            get { return _notifyparty; }
            set { _notifyparty = value; }
        }

        private string _vessel = "";
        /// <summary>
        /// 船名
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string VESSEL
        {
            get { return _vessel; }
            set { _vessel = value; }
        }

        private string _voyno = "";
        /// <summary>
        /// 船次
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string VOYNO
        {
            get { return _voyno; }
            set { _voyno = value; }
        }

        /// <summary>
        /// _etd has no initializer, so ETD starts null rather than "", and the same holds for ETA
        /// and ISSUEDATE. These dates are held as text with no parsing or range check. Code that
        /// concatenates, compares or trims them must handle null, while the neighboring string
        /// fields start as "".
        /// </summary>
        private string _etd;
        /// <summary>
        /// 开航日期
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string ETD
        {
            get { return _etd; }
            set { _etd = value; }
        }

        private string _eta;
        /// <summary>
        /// 到港日期
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string ETA
        {
            get { return _eta; }
            set { _eta = value; }
        }

        /// <summary>
        /// The property name is spelled PlACERECEIPT, with a lowercase l. JSON keys and any
        /// case-sensitive lookup by name must use exactly this spelling.
        /// </summary>
        private string _placereceipt = "";
        /// <summary>
        /// 收货地
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string PlACERECEIPT
        {
            get { return _placereceipt; }
            set { _placereceipt = value; }
        }

        /// <summary>
        /// Each place below comes as an ID and a name pair: port of loading, port of discharge,
        /// place of delivery and destination. Nothing in the class keeps a pair consistent, so
        /// setting an ID leaves its name as it was.
        /// </summary>
        private string _portloadid = "";
        /// <summary>
        /// 装货港代码
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string PORTLOADID
        {
            get { return _portloadid; }
            set { _portloadid = value; }
        }

        private string _portload = "";
        /// <summary>
        /// 装货港
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string PORTLOAD
        {
            get { return _portload; }
            set { _portload = value; }
        }

        private string _portdischargeid = "";
        /// <summary>
        /// 卸货港代码
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string PORTDISCHARGEID
        {
            get { return _portdischargeid; }
            set { _portdischargeid = value; }
        }

        private string _portdischarge = "";
        /// <summary>
        /// 卸货港
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string PORTDISCHARGE
        {
            get { return _portdischarge; }
            set { _portdischarge = value; }
        }

        private string _placedeliveryid = "";
        /// <summary>
        /// 交货地代码
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string PLACEDELIVERYID
        {
            get { return _placedeliveryid; }
            set { _placedeliveryid = value; }
        }

        private string _placedelivery = "";
        /// <summary>
        /// 交货地
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string PLACEDELIVERY
        {
            get { return _placedelivery; }
            set { _placedelivery = value; }
        }

        private string _destinationid = "";
        /// <summary>
        /// 收货地代码
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string DESTINATIONID
        {
            get { return _destinationid; }
            set { _destinationid = value; }
        }

        private string _destination = "";
        /// <summary>
        /// 收货地
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string DESTINATION
        {
            get { return _destination; }
            set { _destination = value; }
        }

        private string _nobill = "";
        /// <summary>
        /// 正本数量
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string NOBILL
        {
            get { return _nobill; }
            set { _nobill = value; }
        }

        private string _issuetype = "";
        /// <summary>
        /// 签发类型
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string ISSUETYPE
        {
            get { return _issuetype; }
            set { _issuetype = value; }
        }

        private string _issuedate;
        /// <summary>
        /// 签发日期
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string ISSUEDATE
        {
            get { return _issuedate; }
            set { _issuedate = value; }
        }

        private string _issueplace = "";
        /// <summary>
        /// 签发地点
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string ISSUEPLACE
        {
            get { return _issueplace; }
            set { _issueplace = value; }
        }
        /// <summary>
        /// BLTYPE starts as a fixed text value, BLFRT as "FREIGHT PREPAID" and SERVICE as "CY-CY".
        /// Every new object carries these literals until a caller replaces them, so an untouched
        /// record is not blank in these fields.
        /// </summary>
        private string _bltype = "整箱";
        /// <summary>
        /// 订舱方式
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string BLTYPE
        {
            get { return _bltype; }
            set { _bltype = value; }
        }


        private string _blfrt = "FREIGHT PREPAID";
        /// <summary>
        /// 运费
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string BLFRT
        {
            get { return _blfrt; }
            set { _blfrt = value; }
        }


        private string _prepardat = "";
        /// <summary>
        /// 预付地点
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string PREPARDAT
        {
            get { return _prepardat; }
            set { _prepardat = value; }
        }

        private string _payableat = "";
        /// <summary>
        /// 到付地点
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string PAYABLEAT
        {
            get { return _payableat; }
            set { _payableat = value; }
        }
        private string _service = "CY-CY";
        /// <summary>
        /// 运输条款
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string SERVICE
        {
            get { return _service; }
            set { _service = value; }
        }

        private string _marks = "";
        /// <summary>
        /// 唛头
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string MARKS
        {
            get { return _marks; }
            set { _marks = value; }
        }

        /// <summary>
        /// NOPKGS, GROSSWEIGHT and MEASUREMENT are free text, while PKGS, KGS and CBM below are
        /// decimals. No code derives one from the other, so a record can hold, for example, NOPKGS
        /// "10 CTNS" alongside PKGS 0.
        /// </summary>
        private string _nopkgs = "";
        /// <summary>
        /// 包装数量
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string NOPKGS
        {
            get { return _nopkgs; }
            set { _nopkgs = value; }
        }

        private string _description = "";
        /// <summary>
        /// 提单货名描述
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string DESCRIPTION
        {
            get { return _description; }
            set { _description = value; }
        }

        private string _grossweight = "";
        /// <summary>
        /// 毛重
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string GROSSWEIGHT
        {
            get { return _grossweight; }
            set { _grossweight = value; }
        }

        private string _measurement = "";
        /// <summary>
        /// 尺码
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string MEASUREMENT
        {
            get { return _measurement; }
            set { _measurement = value; }
        }

        /// <summary>
        /// PKGS, CBM and KGS default to 0. A total that was never set therefore reads as 0, and
        /// cannot be told apart from a real zero by value alone.
        /// </summary>
        private decimal _pkgs = 0;
        /// <summary>
        /// 总件数
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public decimal PKGS
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }

        private string _kindpkgs = "";
        /// <summary>
        /// KINDPKGS
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string KINDPKGS
        {
            get { return _kindpkgs; }
            set { _kindpkgs = value; }
        }

        private decimal _cbm = 0;
        /// <summary>
        /// 总体积
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public decimal CBM
        {
            get { return _cbm; }
            set { _cbm = value; }
        }

        private decimal _kgs = 0;
        /// <summary>
        /// 总毛重
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public decimal KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }

        /// <summary>
        /// TOTALNO and CNTRTOTAL are strings with no numeric form or check. Any text, including an
        /// empty one, is accepted.
        /// </summary>
        private string _totalno = "";
        /// <summary>
        /// 总数量
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string TOTALNO
        {
            get { return _totalno; }
            set { _totalno = value; }
        }

        private string _cntrtotal = "";
        /// <summary>
        /// 总箱量
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string CNTRTOTAL
        {
            get { return _cntrtotal; }
            set { _cntrtotal = value; }
        }

        private string _GOODSNAME = "";
        /// <summary>
        /// 中文名称
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string GOODSNAME
        {
            get { return _GOODSNAME; }
            set { _GOODSNAME = value; }
        }

        private string _inputby = "";
        /// <summary>
        /// 最后更新人员_id
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string INPUTBY
        {
            get { return _inputby; }
            set { _inputby = value; }
        }

        private string _cargoid = "";
        /// <summary>
        /// 品名ID
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string CARGOID
        {
            get { return _cargoid; }
            set { _cargoid = value; }
        }
        /// <summary>
        /// The four dangerous-goods backing fields are declared together, before the region. Each
        /// property inside the region reads and writes exactly one of them, and all four start as
        /// "".
        /// </summary>
        private string _dclass = "";
        private string _dunno = "";
        private string _dpage = "";
        private string _dlabel = "";
        #region 危险品
        /// <summary>
        /// DCLASS   
        ///</summary>
        [HcUtility.Core.ModelDB()]
        public String DCLASS
        {
            get { return _dclass; }
            set { _dclass = value; }
        }

        /// <summary>
        /// DUNNO    
        ///</summary>
        [HcUtility.Core.ModelDB()]
        public String DUNNO
        {
            get { return _dunno; }
            set { _dunno = value; }
        }
        /// <summary>
        /// DPAGE    
        ///</summary>
        [HcUtility.Core.ModelDB()]
        public String DPAGE
        {
            get { return _dpage; }
            set { _dpage = value; }
        }
        /// <summary>
        /// DLABEL   
        ///</summary>
        [HcUtility.Core.ModelDB()]
        public String DLABEL
        {
            get { return _dlabel; }
            set { _dlabel = value; }
        }
        #endregion


        private string _linkman = "";
        /// <summary>
        /// 联系人
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string LINKMAN
        {
            get { return _linkman; }
            set { _linkman = value; }
        }

        /// <summary>
        /// REEFERF and the temperature fields below are plain strings with no numeric parsing.
        /// Nothing checks that TEMPMIN is at most TEMPSET or TEMPMAX, and TEMPID is not applied to
        /// the values here.
        /// </summary>
        private string _reeferf = "";
        /// <summary>
        /// 冷藏
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string REEFERF
        {
            get { return _reeferf; }
            set { _reeferf = value; }
        }

        private string _tempid = "";
        /// <summary>
        /// 温度单位
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string TEMPID
        {
            get { return _tempid; }
            set { _tempid = value; }
        }

        private string _tempset = "";
        /// <summary>
        /// 温度
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string TEMPSET
        {
            get { return _tempset; }
            set { _tempset = value; }
        }

        private string _tempmax = "";
        /// <summary>
        /// 最高温度
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string TEMPMAX
        {
            get { return _tempmax; }
            set { _tempmax = value; }
        }

        private string _tempmin = "";
        /// <summary>
        /// 最低温度
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string TEMPMIN
        {
            get { return _tempmin; }
            set { _tempmin = value; }
        }

        private string _remark = "";
        /// <summary>
        /// 备注
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// AUDITOPERATOR and AUDITDATE carry no ModelDB attribute. AUDITDATE is text defaulting to
        /// "", not a DateTime, so no date validation happens on assignment.
        /// </summary>
        private string _AUDITOPERATOR = "";
        /// <summary>
        /// 审核员
        /// </summary>
        public String AUDITOPERATOR
        {
            get { return _AUDITOPERATOR; }
            set { _AUDITOPERATOR = value; }
        }

        private string _AUDITDATE = "";
        /// <summary>
        /// 审核日期
        /// </summary>
        public String AUDITDATE
        {
            get { return _AUDITDATE; }
            set { _AUDITDATE = value; }
        }

        private string _agentid = "";
        /// <summary>
        /// 代理ID
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public string AGENTID
        {
            get { return _agentid; }
            set { _agentid = value; }
        }

        /// <summary>
        /// AGENT has no ModelDB attribute, while AGENTID above it does. As with COMPANY, the name
        /// is never filled from the ID inside this class.
        /// </summary>
        private string _agent = "";
        /// <summary>
        /// 代理
        /// </summary>
        public string AGENT
        {
            get { return _agent; }
            set { _agent = value; }
        }
        /// <summary>
        /// SPCHARGE is a bool defaulting to false, so an object that never sets it reads as false.
        /// </summary>
        private bool _spcharge = false;
        /// <summary>
        /// 预配特殊计费
        /// </summary>
        [HcUtility.Core.ModelDB()]
        public bool SPCHARGE
        {
            get { return _spcharge; }
            set { _spcharge = value; }
        }
        /// <summary>
        /// 获取获取单据编号的字段
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // The returned text must match the BSNO property name exactly, including case.
            // Renaming the property without changing this string would leave it naming a member
            // the class no longer has.
            return "BSNO";
        }
    }
}
