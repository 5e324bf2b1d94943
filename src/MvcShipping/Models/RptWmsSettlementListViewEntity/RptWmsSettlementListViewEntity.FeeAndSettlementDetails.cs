/*
 * Defines two Json-serializable ModelObjectBillBody rows: ChFeeDetail, a fee line with amounts,
 * tax, currency, audit and billing fields, and RptWmsSettlementDetailEntity, a warehouse
 * settlement line for table wms_settlement_detail. Both are pass-through properties over private
 * fields whose initializers give every string an empty value and every number zero, so a fresh
 * object returns no null text. ChFeeDetail sets no table name and has no bill-number override. The
 * settlement entity sets its table in its constructor and reports GID as its bill-number field.
 * Neither class computes one field from another.
 */
using System;
using Newtonsoft.Json;

using HcUtility;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.RptWmsSettlementListViewEntity
{
    /// <summary>
    /// 费用明细
    /// </summary>
    [JsonObject]
    public class ChFeeDetail : ModelObjectBillBody
    {

        /// <summary>
        /// GID
        /// </summary>
        public string GID
        {
            // Starts empty; unlike MsOpSeae's BSNO, no GUID is generated here, so a new fee line
            // has no key until one is assigned.
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// 提单号
        /// </summary>
        public string BSNO
        { get { return _bsno; } set { _bsno = value; } }

        /// <summary>
        /// 费用类型
        /// </summary>
        public string FEETYPE
        { get { return _feetype; } set { _feetype = value; } }

        /// <summary>
        /// 费用名称
        /// </summary>
        public string FEENAME
        { get { return _feename; } set { _feename = value; } }

        /// <summary>
        /// 费用描述
        /// </summary>
        public string FEEDESCRIPTION
        { get { return _feedescription; } set { _feedescription = value; } }

        /// <summary>
        /// 客户类型
        /// </summary>
        public string CUSTOMERTYPE
        { get { return _customertype; } set { _customertype = value; } }

        /// <summary>
        /// 客户名称
        /// </summary>
        public string CUSTOMERNAME
        { get { return _customername; } set { _customername = value; } }

        /// <summary>
        /// 单位
        /// </summary>
        public string UNIT
        { get { return _unit; } set { _unit = value; } }

        /// <summary>
        /// 单价
        /// </summary>
        public decimal UNITPRICE
        { get { return _unitprice; } set { _unitprice = value; } }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal QUANTITY
        { get { return _quantity; } set { _quantity = value; } }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal AMOUNT
        { get { return _amount; } set { _amount = value; } }

        /// <summary>
        /// 币种
        /// </summary>
        public string CURRENCY
        { get { return _currency; } set { _currency = value; } }

        /// <summary>
        /// 汇率
        /// </summary>
        public decimal EXCHANGERATE
        { get { return _exchangerate; } set { _exchangerate = value; } }

        /// <summary>
        /// 附加条件
        /// </summary>
        public string REASON
        { get { return _reason; } set { _reason = value; } }

        /// <summary>
        /// 备注
        /// </summary>
        public string REMARK
        { get { return _remark; } set { _remark = value; } }

        /// <summary>
        /// 提成点
        /// </summary>
        public decimal COMMISSIONRATE
        { get { return _commissionrate; } set { _commissionrate = value; } }

        /// <summary>
        /// 结算金额
        /// </summary>
        public decimal SETTLEMENT
        { get { return _settlement; } set { _settlement = value; } }

        /// <summary>
        /// 开票金额
        /// </summary>
        public decimal INVOICE
        { get { return _invoice; } set { _invoice = value; } }

        /// <summary>
        /// 费用金额（订舱时的金额）
        /// </summary>
        public decimal ORDERAMOUNT
        { get { return _orderamount; } set { _orderamount = value; } }

        /// <summary>
        /// 费用开票（订舱时的开票）
        /// </summary>
        public decimal ORDERINVOICE
        { get { return _orderinvoice; } set { _orderinvoice = value; } }

        /// <summary>
        /// 录入日期
        /// </summary>
        public DateTime SUBMITDATE
        {
            // No initializer, so an unset SUBMITDATE reads as DateTime.MinValue, while ENTERDATE
            // is stamped with the construction time.
            get { return _submitdate; }
            set { _submitdate = value; }
        }

        /// <summary>
        /// 审核人
        /// </summary>
        public string AUDITOPERATOR
        { get { return _auditoperator; } set { _auditoperator = value; } }

        /// <summary>
        /// 审核日期
        /// </summary>
        public DateTime AUDITDATE
        {
            // AUDITDATE also starts at DateTime.MinValue, so a line that was never given an audit
            // date shows 0001-01-01 rather than null.
            get { return _auditdate; }
            set { _auditdate = value; }
        }

        /// <summary>
        /// 录入人
        /// </summary>
        public string ENTEROPERATOR
        { get { return _enteroperator; } set { _enteroperator = value; } }

        /// <summary>
        /// 录入日期
        /// </summary>
        public DateTime ENTERDATE
        { get { return _enterdate; } set { _enterdate = value; } }


        /// <summary>
        /// 请款单号
        /// </summary>
        public string DEBITNO
        { get { return _debitno; } set { _debitno = value; } }

        /// <summary>
        /// 是否请款
        /// </summary>
        public bool ISDEBIT
        { get { return _isdebit; } set { _isdebit = value; } }

        /// <summary>
        /// 开放费用
        /// </summary>
        public bool ISOPEN
        { get { return _isopen; } set { _isopen = value; } }

        /// <summary>
        /// 是否预借款
        /// </summary>
        public bool ISADVANCEDPAY
        { get { return _isadvancedpay; } set { _isadvancedpay = value; } }

        /// <summary>
        /// A plain int starting at 0, with no range check.
        /// </summary>
        public int SORT
        { get { return _sort; } set { _sort = value; } }

        /// <summary>
        /// ISINVOICE is independent of INVOICE and INVOICENUM; setting the flag changes neither of
        /// them.
        /// </summary>
        public bool ISINVOICE
        { get { return _isinvoice; } set { _isinvoice = value; } }

        /// <summary>
        /// A string here, unlike the bool FEESTATUS on MsOpSeae, so a value cannot pass between the
        /// two classes without conversion.
        /// </summary>
        public string FEESTATUS
        { get { return _feestatus; } set { _feestatus = value; } }

        public string FEEFRT
        { get { return _feefrt; } set { _feefrt = value; } }

        public bool ISCRMORDERFEE
        { get { return _iscrmorderfee; } set { _iscrmorderfee = value; } }

        /// <summary>
        /// An int starting at 0; this class gives its values no meaning and checks no range.
        /// </summary>
        public int AUDITSTATUS
        { get { return _auditstatus; } set { _auditstatus = value; } }

        public string INVOICENUM
        { get { return _invoicenum; } set { _invoicenum = value; } }

        public string CHEQUENUM
        { get { return _chequenum; } set { _chequenum = value; } }

        /// <summary>
        /// 操作LOG编号
        /// </summary>
        public string WMSOUTBSNO
        { get { return _wmsoutbsno; } set { _wmsoutbsno = value; } }

        /// <summary>
        /// 行号
        /// </summary>
        public int LINENUM
        {
            // Starts at 0 and is not assigned anywhere in this class, so fresh lines all share
            // line number 0 until numbered.
            get { return _linenum; }
            set { _linenum = value; }
        }


        /// <summary>
        /// 费用税率
        /// </summary>
        public decimal TAXRATE
        {
            // Stored as given; nothing here checks whether the rate is a fraction such as 0.06 or
            // a percentage such as 6.
            get { return _taxrate; }
            set { _taxrate = value; }
        }

        /// <summary>
        /// 不含/已含税金额
        /// </summary>
        public decimal NOTAXAMOUNT
        {
            // Not derived from AMOUNT and TAXRATE here. For example, with AMOUNT 106 and TAXRATE
            // 0.06, NOTAXAMOUNT still reads 0.00 until it is assigned.
            get { return _notaxamount; }
            set { _notaxamount = value; }
        }

        /// <summary>
        /// 核算税率
        /// </summary>
        public decimal ACCTAXRATE
        {
            // Kept apart from TAXRATE, so the accounting rate and the fee rate can differ on the
            // same line.
            get { return _acctaxrate; }
            set { _acctaxrate = value; }
        }

        /// <summary>
        /// Independent of VOUCHERNO; nothing in this class keeps the flag and the number in step.
        /// </summary>
        public bool ISVOU
        {
            get { return _isvou; }
            set { _isvou = value; }
        }
        
        /// <summary>
        /// 凭证号
        /// </summary>
        public string VOUCHERNO
        {
            get { return _voucherno; }
            set { _voucherno = value; }
        }

        /// <summary>
        /// 核算账期
        /// </summary>
        public string ACCDATE
        {
            // A text period, not a DateTime, so no format is checked.
            get { return _accdate; }
            set { _accdate = value; }
        }

        /// <summary>
        /// 报销单GID
        /// </summary>
        public string BXGID
        {
            // Stored as given; it starts empty and is not checked against any record.
            get { return _bxgid; }
            set { _bxgid = value; }
        }

        /// <summary>
        /// 费用的实付增值税
        /// </summary>
        public decimal TAX
        {
            // The getter and setter do no rounding or validation. TAX stays 0 until set and is not
            // computed from AMOUNT or TAXRATE.
            get
            {
                return _tax;
            }
            set
            {
                _tax = value;
            }
        }

        #region Private Members
        /// <summary>
        /// _tax starts as 0, while the other decimals in this class start as 0.00M. The values
        /// compare equal, but decimal keeps its scale, so ToString gives "0" for this field and
        /// "0.00" for the others.
        /// </summary>
        private decimal _tax = 0;
        private string _gid = "";
        private string _bsno = "";
        private string _feetype = "";
        private string _feename = "";
        private string _feedescription = "";
        private string _customertype = "";
        private string _customername = "";
        private string _unit = "";
        /// <summary>
        /// Unit price, quantity and amount are separate fields. For example, 2.50 times 4 is never
        /// written into AMOUNT by this class.
        /// </summary>
        private decimal _unitprice = 0.00M;
        private decimal _quantity = 0.00M;
        private decimal _amount = 0.00M;
        private string _currency = "";
        /// <summary>
        /// An unset rate is 0.00, so any product with it is zero, and dividing a decimal by it
        /// throws DivideByZeroException.
        /// </summary>
        private decimal _exchangerate = 0.00M;
        private string _reason = "";
        private string _remark = "";
        private decimal _commissionrate = 0.00M;
        private decimal _settlement = 0.00M;
        private decimal _invoice = 0.00M;
        private decimal _orderamount = 0.00M;
        private decimal _orderinvoice = 0.00M;
        /// <summary>
        /// _submitdate and _auditdate have no initializer and hold DateTime.MinValue.
        /// </summary>
        private DateTime _submitdate;
        private string _auditoperator = "";
        private DateTime _auditdate;
        private string _enteroperator = "";
        /// <summary>
        /// Stamped with DateTime.Now when the object is built. When Json.NET fills the object, a
        /// value in the payload replaces it; otherwise the construction time stays.
        /// </summary>
        private DateTime _enterdate = DateTime.Now;
        private string _debitno = "";
        /// <summary>
        /// The request, open and advance-payment flags start false and are independent of DEBITNO
        /// and the amounts.
        /// </summary>
        private bool _isdebit = false;
        private bool _isopen = false;
        private bool _isadvancedpay = false;
        private int _sort = 0;
        private bool _isinvoice = false;
        private string _feestatus = "";
        private string _feefrt = "";
        private bool _iscrmorderfee = false;
        /// <summary>
        /// Starts at 0, which is also the value of any line whose status was never set.
        /// </summary>
        private int _auditstatus = 0;
        private string _invoicenum = "";
        private string _chequenum = "";
        private string _wmsoutbsno = "";
        private int _linenum = 0;
        private decimal _taxrate = 0.00M;
        private decimal _notaxamount = 0.00M;
        private decimal _acctaxrate = 0.00M;
        /// <summary>
        /// Starts false even when a VOUCHERNO is later assigned, unless the flag is set as well.
        /// </summary>
        private bool _isvou = false;
        private string _voucherno = "";
        private string _accdate = "";
        private string _bxgid = "";
        #endregion

    }

    /// <summary>
    /// Warehouse settlement row; its billing dates are strings, so day counts such as WMSDAYS and
    /// FEEDAYS are stored as given rather than computed from those dates.
    /// </summary>
    [JsonObject]
    public class RptWmsSettlementDetailEntity : ModelObjectBillBody
    {
        #region Public Properties
        /// <summary>
        /// Starts empty; this is the field GetBillNoFieldName reports, and no value is generated
        /// for it.
        /// </summary>
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// 倉單號
        /// </summary>
        public string BLNO
        {
            get { return _blno; }
            set { _blno = value; }
        }

        /// <summary>
        /// Backed by _CUSTOMNO, which starts empty; no check links it to CUSTOMERNAME.
        /// </summary>
        public string CUSTOMNO
        {
            get { return _CUSTOMNO; }
            set { _CUSTOMNO = value; }
        }

        /// <summary>
        /// 憑證號
        /// </summary>
        public string CONTRACTNO
        {
            get { return _contractno; }
            set { _contractno = value; }
        }

        /// <summary>
        ///WMS料號
        /// </summary>
        public string WMSNO
        {
            get { return _wmsno; }
            set { _wmsno = value; }
        }

        public string OUTBSNO
        {
            get { return _outbsno; }
            set { _outbsno = value; }
        }

        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }

        /// <summary>
        /// 客戶料號
        /// </summary>
        public string STORAGENAME
        {
            get { return _storagename; }
            set { _storagename = value; }
        }

        public string GOODSNAME
        {
            get { return _goodsname; }
            set { _goodsname = value; }
        }

        public string GOODSMODEL
        {
            get { return _goodsmodel; }
            set { _goodsmodel = value; }
        }

        /// <summary>
        /// 預留欄位
        /// </summary>
        public string GOODSSTANDARD
        {
            get { return _goodsstandard; }
            set { _goodsstandard = value; }
        }

        public string GOODSGRADE
        {
            get { return _goodsgrade; }
            set { _goodsgrade = value; }
        }

        /// <summary>
        /// 入庫日期
        /// </summary>
        public string WMSDATE
        {
            // A string, so no date parsing or format check happens here; the same holds for DODATE
            // and the billing-date fields.
            get { return _wmsdate; }
            set { _wmsdate = value; }
        }

        /// <summary>
        /// 出庫日期
        /// </summary>
        public string DODATE
        {
            get { return _dodate; }
            set { _dodate = value; }
        }

        /// <summary>
        /// 不含出庫日及表頭暫存日
        /// </summary>
        public int WMSDAYS
        {
            // Not computed from WMSDATE or DODATE in this class; it reads 0 until a caller stores
            // a count.
            get { return _wmsdays; }
            set { _wmsdays = value; }
        }

        /// <summary>
        /// 起始日期
        /// </summary>
        public string STARTBILLINGDATE_OUT
        {
            // The _OUT pair sits beside STARTBILLINGDATE and ENDBILLINGDATE as separate strings;
            // nothing copies one pair into the other.
            get { return _startbillingdate_out; }
            set { _startbillingdate_out = value; }
        }

        /// <summary>
        /// 結束日期
        /// </summary>
        public string ENDBILLINGDATE_OUT
        {
            get { return _endbillingdate_out; }
            set { _endbillingdate_out = value; }
        }

        /// <summary>
        /// A separate decimal from OUTFEE and ARFEE; none of the three is derived from the others
        /// here.
        /// </summary>
        public decimal GOODSOUTFEE
        {
            get { return _goodsoutfee; }
            set { _goodsoutfee = value; }
        }

        /// <summary>
        /// 發貨件數
        /// </summary>
        public decimal GOODSPACK
        {
            // The planned and actual counts (GOODSPACK and GOODSPACKACTUAL, GOODSRKSL and
            // GOODSRKSLACTUAL) are independent, and a difference between them is not checked.
            get { return _goodspack; }
            set { _goodspack = value; }
        }

        /// <summary>
        /// 實際發貨件數
        /// </summary>
        public decimal GOODSPACKACTUAL
        {
            get { return _goodspackactual; }
            set { _goodspackactual = value; }
        }

        /// <summary>
        /// 出庫件數
        /// </summary>
        public decimal GOODSPACKPFSL
        {
            get { return _goodspackpfsl; }
            set { _goodspackpfsl = value; }
        }

        /// <summary>
        /// A plain decimal starting at 0, unrelated in code to GOODSSTOCK.
        /// </summary>
        public decimal GOODSPACKSTOCK
        {
            get { return _goodspackstock; }
            set { _goodspackstock = value; }
        }

        /// <summary>
        ///入庫件數 
        /// </summary>
        public decimal GOODSRKSL
        {
            get { return _goodsrksl; }
            set { _goodsrksl = value; }
        }

        /// <summary>
        /// 實際入庫件數
        /// </summary>
        public decimal GOODSRKSLACTUAL
        {
            get { return _goodsrkslactual; }
            set { _goodsrkslactual = value; }
        }

        /// <summary>
        /// 出庫數量
        /// </summary>
        public decimal GOODSPFSL
        {
            get { return _goodspfsl; }
            set { _goodspfsl = value; }
        }

        /// <summary>
        /// WMS出庫
        /// </summary>
        public decimal GOODSSTOCK
        {
            get { return _goodsstock; }
            set { _goodsstock = value; }
        }

        /// <summary>
        /// 計費單位
        /// </summary>
        public string CHARGEUNIT
        {
            // Free text; no list of allowed units is checked.
            get { return _chargeunit; }
            set { _chargeunit = value; }
        }

        public string REMARK_OUT
        {
            get { return _remark_out; }
            set { _remark_out = value; }
        }

        /// <summary>
        /// 1:倉租;2:超期;3:裝卸;4:堆存費
        /// </summary>
        public int FEETYPE
        {
            // Stored as an int with no range check. Its default 0 matches none of the codes 1 to 4
            // listed above, so an unset row is distinguishable from every listed fee type.
            get { return _feetype; }
            set { _feetype = value; }
        }

        /// <summary>
        /// 0:普貨;1:危貨
        /// </summary>
        public int FEEGRADE
        {
            // Defaults to 0, the first listed grade, so an unset row reads as general cargo rather
            // than as unknown.
            get { return _feegrade; }
            set { _feegrade = value; }
        }

        /// <summary>
        /// 每個明細的梯度
        /// </summary>
        public int FEESCALE
        {
            // A plain int starting at 0; no tier table is consulted here.
            get { return _feescale; }
            set { _feescale = value; }
        }

        /// <summary>
        /// Not multiplied into OUTFEE here. For example, FEEPRICE 3 with FEEDAYS 10 leaves OUTFEE
        /// at 0 until a caller sets it.
        /// </summary>
        public decimal FEEPRICE
        {
            get { return _feeprice; }
            set { _feeprice = value; }
        }

        /// <summary>
        /// 起始日期
        /// </summary>
        public string STARTBILLINGDATE
        {
            get { return _startbillingdate; }
            set { _startbillingdate = value; }
        }

        /// <summary>
        /// 結束日期
        /// </summary>
        public string ENDBILLINGDATE
        {
            get { return _endbillingdate; }
            set { _endbillingdate = value; }
        }

        /// <summary>
        /// Starts at 0 and is not derived from STARTBILLINGDATE and ENDBILLINGDATE.
        /// </summary>
        public int FEEDAYS
        {
            get { return _feedays; }
            set { _feedays = value; }
        }

        /// <summary>
        /// 倉儲費
        /// </summary>
        public decimal OUTFEE
        {
            get { return _outfee; }
            set { _outfee = value; }
        }

        /// <summary>
        /// 核算匯入用 金額字段
        /// </summary>
        public decimal ARFEE
        { get { return _arfee; } set { _arfee = value; } }

        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }

        /// <summary>
        /// Reads _createtime, which holds the construction time unless it is overwritten.
        /// </summary>
        public DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        /// <summary>
        /// 是否生成帳單：True：已生成帳單；False：未生成帳單
        /// </summary>
        public bool ISMAKEOUT
        {
            // Set independently of MAKEOUTUSER and MAKEOUTTIME; a fresh row already has a
            // MAKEOUTTIME even though this flag is still false.
            get { return _ismakeout; }
            set { _ismakeout = value; }
        }

        public string MAKEOUTUSER
        {
            get { return _makeoutuser; }
            set { _makeoutuser = value; }
        }

        public DateTime MAKEOUTTIME
        {
            get { return _makeouttime; }
            set { _makeouttime = value; }
        }

        /// <summary>
        /// Starts empty and is not filled from any context in this class.
        /// </summary>
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }

        /// <summary>
        /// Starts at 0 and is never assigned automatically, so fresh rows share line number 0.
        /// </summary>
        public int LINENUM
        {
            get { return _linenum; }
            set { _linenum = value; }
        }

        /// <summary>
        /// Stored as given and starts empty; DUINO is a separate string with no link enforced.
        /// </summary>
        public string DUIGID
        {
            get { return _duigid; }
            set { _duigid = value; }
        }

        public string DUINO
        {
            get { return _duino; }
            set { _duino = value; }
        }

        /// <summary>
        /// 匯入EXCEL自動匯入的GID
        /// </summary>
        public string GID_LINK
        {
            // Starts empty; nothing here checks it against GID.
            get { return _gid_link; }
            set { _gid_link = value; }
        }

        #endregion variable

        #region Memory Variable
        private string _gid = "";

        ///<summary>
        ///倉單號
        ///</summary>
        private string _blno = "";

        ///<summary>
        ///客戶編號
        ///</summary>
        private string _CUSTOMNO = "";

        ///<summary>
        ///憑證號
        ///</summary>
        private string _contractno = "";

        ///<summary>
        ///WMS料號
        ///</summary>
        private string _wmsno = "";

        ///<summary>
        ///出貨單號
        ///</summary>
        private string _outbsno = "";

        private string _customername = "";

        ///<summary>
        ///客戶料號
        ///</summary>
        private string _storagename = "";

        private string _goodsname = "";

        private string _goodsmodel = "";

        ///<summary>
        ///預留欄位
        ///</summary>
        private string _goodsstandard = "";

        private string _goodsgrade = "";

        ///<summary>
        ///入庫日期
        ///</summary>
        private string _wmsdate = "";

        ///<summary>
        ///出庫日期
        ///</summary>
        private string _dodate = "";

        ///<summary>
        ///不含出庫日及表頭暫存日
        ///</summary>
        private int _wmsdays = 0;

        ///<summary>
        ///起始日期
        ///</summary>
        private string _startbillingdate_out = "";

        ///<summary>
        ///結束日期
        ///</summary>
        private string _endbillingdate_out = "";

        private decimal _goodsoutfee = 0;

        ///<summary>
        ///發貨件數
        ///</summary>
        private decimal _goodspack = 0;

        ///<summary>
        ///實際發貨件數
        ///</summary>
        private decimal _goodspackactual = 0;

        ///<summary>
        ///出庫件數
        ///</summary>
        private decimal _goodspackpfsl = 0;

        private decimal _goodspackstock = 0;

        ///<summary>
        ///入庫件數
        ///</summary>
        private decimal _goodsrksl = 0;

        ///<summary>
        ///實際入庫件數
        ///</summary>
        private decimal _goodsrkslactual = 0;

        ///<summary>
        ///出庫數量
        ///</summary>
        private decimal _goodspfsl = 0;

        ///<summary>
        ///WMS出庫
        ///</summary>
        private decimal _goodsstock = 0;

        ///<summary>
        ///計費單位
        ///</summary>
        private string _chargeunit = "";

        private string _remark_out = "";

        ///<summary>
        ///1:倉租;2:超期;3:裝卸;4:堆存費
        ///</summary>
        private int _feetype = 0;

        ///<summary>
        ///0:普貨;1:危貨
        ///</summary>
        private int _feegrade = 0;

        ///<summary>
        ///每個明細的梯度
        ///</summary>
        private int _feescale = 0;

        private decimal _feeprice = 0;

        ///<summary>
        ///起始日期
        ///</summary>
        private string _startbillingdate = "";

        ///<summary>
        ///結束日期
        ///</summary>
        private string _endbillingdate = "";

        private int _feedays = 0;

        ///<summary>
        ///倉儲費
        ///</summary>
        private decimal _outfee = 0;
        /// <summary>
        /// 核算匯入用 金額字段
        /// </summary>
        private decimal _arfee = 0;

        private string _createuser = "";

        /// <summary>
        /// DateTime.Now at construction, in local time with time of day.
        /// </summary>
        private DateTime _createtime = DateTime.Now;

        ///<summary>
        ///是否生成帳單：True：已生成帳單；False：未生成帳單
        ///</summary>
        private bool _ismakeout = false;

        private string _makeoutuser = "";

        /// <summary>
        /// Also DateTime.Now, so the make-out time holds a real-looking value before any make-out
        /// happens.
        /// </summary>
        private DateTime _makeouttime = DateTime.Now;

        private string _corpid = "";

        private int _linenum = 0;

        private string _duigid = "";

        private string _duino = "";

        private string _gid_link = "";

        #endregion variables

        /// <summary>
        /// Runs the base constructor first, so the table name assigned next replaces any set there.
        /// </summary>
        public RptWmsSettlementDetailEntity(): base()
        {
            TableName = "wms_settlement_detail";
        }

        #region Overridden Methods
        /// <summary>
        /// Returns "GID", unlike MsOpSeae and MsFeeUnit, which return "BsNo", so this row reports
        /// its own GID field rather than a BsNo field.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }

        #endregion Methods

    }//end class
}
