/*
 * A flat record made only of get/set properties, with no logic beyond defaults, read against
 * VW_ch_fee_invoice_duty_free as set in the constructor. None of its properties carries a ModelDB
 * attribute, and GetBillNoFieldName names GID as the bill-number field for the ModelObjectBillHead
 * base. The suffixes _d and _i separate values that would otherwise share a name, as with
 * CUSTOMERNAME_d, CUSTOMERNAME and CUSTOMERNAME_i. Strings default to empty, numbers to zero and
 * DateTime values to the moment the object is built.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System;

namespace CalbeRo.MvcShipping.Models.RptChFeeInvoiceDutyFree
{
    [JsonObject]
    public class RptChFeeInvoiceDutyFree : ModelObjectBillHead
    {

        /// <summary>
        /// GID starts as an empty string and is only carried here; nothing in this class generates
        /// or checks it.
        /// </summary>
        string _gid = "";
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        string _billno = "";
        public string BILLNO
        {
            get { return _billno; }
            set { _billno = value; }
        }

        /// <summary>
        /// CUSTOMERNAME_d, CUSTOMERNAME and CUSTOMERNAME_i are three separate values. The suffix is
        /// part of the serialized member name, so a client reading CUSTOMERNAME gets only the
        /// unsuffixed one.
        /// </summary>
        string _customername_d = "";
        public string CUSTOMERNAME_d
        {
            get { return _customername_d; }
            set { _customername_d = value; }
        }

        /// <summary>
        /// BSTYPE, FEETYPE, CATEGORY and BILLSTATUS_d are ints defaulting to 0, so an unset code
        /// and a code of 0 look the same to anything reading this object.
        /// </summary>
        int _bstype = 0;
        public int BSTYPE
        {
            get { return _bstype; }
            set { _bstype = value; }
        }

        string _feeid = "";
        public string FEEID
        {
            get { return _feeid; }
            set { _feeid = value; }
        }

        string _feename = "";
        public string FEENAME
        {
            get { return _feename; }
            set { _feename = value; }
        }

        string _currency_d = "";
        public string CURRENCY_d
        {
            get { return _currency_d; }
            set { _currency_d = value; }
        }

        /// <summary>
        /// AMOUNT_d and DOAMOUNT are independent decimals; nothing here derives one from the other
        /// or relates their values.
        /// </summary>
        decimal _amount_d = 0;
        public decimal AMOUNT_d
        {
            get { return _amount_d; }
            set { _amount_d = value; }
        }

        decimal _doamount = 0;
        public decimal DOAMOUNT
        {
            get { return _doamount; }
            set { _doamount = value; }
        }

        int _feetype = 0;
        public int FEETYPE
        {
            get { return _feetype; }
            set { _feetype = value; }
        }

        int _category = 0;
        public int CATEGORY
        {
            get { return _category; }
            set { _category = value; }
        }

        int _billstatus_d = 0;
        public int BILLSTATUS_d
        {
            get { return _billstatus_d; }
            set { _billstatus_d = value; }
        }

        string _remark_d = "";
        public string REMARK_d
        {
            get { return _remark_d; }
            set { _remark_d = value; }
        }

        /// <summary>
        /// ISDELETED defaults to false. The object neither filters nor hides itself when it is
        /// true, so what a deleted row means is left to the caller.
        /// </summary>
        bool _isdeleted = false;
        public bool ISDELETED
        {
            get { return _isdeleted; }
            set { _isdeleted = value; }
        }

        /// <summary>
        /// Defaults to 0, so any product with this rate on an unset object is 0 rather than the
        /// unconverted amount; for example, an ORIGAMOUNT of 100 times a rate of 0 gives 0.
        /// </summary>
        decimal _exchangerate_d = 0;
        public decimal EXCHANGERATE_d
        {
            get { return _exchangerate_d; }
            set { _exchangerate_d = value; }
        }

        /// <summary>
        /// ORIGCURRENCY, ORIGAMOUNT and ORIGSTLAMOUNT form a second currency-and-amount set
        /// alongside CURRENCY_d and AMOUNT_d, and no conversion between the two sets happens in
        /// this class.
        /// </summary>
        string _origcurrency = "";
        public string ORIGCURRENCY
        {
            get { return _origcurrency; }
            set { _origcurrency = value; }
        }

        decimal _origamount = 0;
        public decimal ORIGAMOUNT
        {
            get { return _origamount; }
            set { _origamount = value; }
        }

        /// <summary>
        /// After construction, an empty string rather than null marks "no value"; null appears only
        /// if something assigns it.
        /// </summary>
        string _invoicesettleno = "";
        public string INVOICESETTLENO
        {
            get { return _invoicesettleno; }
            set { _invoicesettleno = value; }
        }

        decimal _origstlamount = 0;
        public decimal ORIGSTLAMOUNT
        {
            get { return _origstlamount; }
            set { _origstlamount = value; }
        }

        string _bsno = "";
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }

        string _optype = "";
        public string OPTYPE
        {
            get { return _optype; }
            set { _optype = value; }
        }

        string _oplb = "";
        public string OPLB
        {
            get { return _oplb; }
            set { _oplb = value; }
        }

        string _oplbname = "";
        public string OPLBNAME
        {
            get { return _oplbname; }
            set { _oplbname = value; }
        }

        string _customername = "";
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }

        string _custno = "";
        public string CUSTNO
        {
            get { return _custno; }
            set { _custno = value; }
        }

        string _orderno = "";
        public string ORDERNO
        {
            get { return _orderno; }
            set { _orderno = value; }
        }

        string _mblno = "";
        public string MBLNO
        {
            get { return _mblno; }
            set { _mblno = value; }
        }

        string _hblno = "";
        public string HBLNO
        {
            get { return _hblno; }
            set { _hblno = value; }
        }

        /// <summary>
        /// ETD and ACCDATE are strings, not DateTime, so their format is whatever the source
        /// supplies, and they are never parsed or compared here.
        /// </summary>
        string _etd = "";
        public string ETD
        {
            get { return _etd; }
            set { _etd = value; }
        }

        string _vessel = "";
        public string VESSEL
        {
            get { return _vessel; }
            set { _vessel = value; }
        }

        string _voyno = "";
        public string VOYNO
        {
            get { return _voyno; }
            set { _voyno = value; }
        }

        string _inputby = "";
        public string INPUTBY
        {
            get { return _inputby; }
            set { _inputby = value; }
        }

        /// <summary>
        /// Initialised from DateTime.Now (local time) when the object is built. An instance that is
        /// filled without a value therefore keeps its construction time rather than
        /// DateTime.MinValue.
        /// </summary>
        DateTime _createtime = System.DateTime.Now;
        public DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        int _bsstatus = 0;
        public int BSSTATUS
        {
            get { return _bsstatus; }
            set { _bsstatus = value; }
        }

        string _sale = "";
        public string SALE
        {
            get { return _sale; }
            set { _sale = value; }
        }

        string _op = "";
        public string OP
        {
            get { return _op; }
            set { _op = value; }
        }

        string _doc = "";
        public string DOC
        {
            get { return _doc; }
            set { _doc = value; }
        }

        string _custservice = "";
        public string CUSTSERVICE
        {
            get { return _custservice; }
            set { _custservice = value; }
        }

        string _portload = "";
        public string PORTLOAD
        {
            get { return _portload; }
            set { _portload = value; }
        }

        string _portdischarge = "";
        public string PORTDISCHARGE
        {
            get { return _portdischarge; }
            set { _portdischarge = value; }
        }

        string _customno = "";
        public string CUSTOMNO
        {
            get { return _customno; }
            set { _customno = value; }
        }

        string _accdate = "";
        public string ACCDATE
        {
            get { return _accdate; }
            set { _accdate = value; }
        }

        string _carrier = "";
        public string CARRIER
        {
            get { return _carrier; }
            set { _carrier = value; }
        }

        string _bssource = "";
        public string BSSOURCE
        {
            get { return _bssource; }
            set { _bssource = value; }
        }

        string _bssourcedetail = "";
        public string BSSOURCEDETAIL
        {
            get { return _bssourcedetail; }
            set { _bssourcedetail = value; }
        }

        string _lane = "";
        public string LANE
        {
            get { return _lane; }
            set { _lane = value; }
        }

        string _forwarder = "";
        public string FORWARDER
        {
            get { return _forwarder; }
            set { _forwarder = value; }
        }

        /// <summary>
        /// NETWEIGHT is an int while KGS is a decimal, so a fractional weight fits only in KGS.
        /// Putting 12.5m into NETWEIGHT needs an explicit cast, which truncates it to 12.
        /// </summary>
        int _netweight = 0;
        public int NETWEIGHT
        {
            get { return _netweight; }
            set { _netweight = value; }
        }

        decimal _kgs = 0;
        public decimal KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }

        /// <summary>
        /// TEU is an int and CNTRTOTAL is a string; nothing here keeps them consistent with each
        /// other or with CNTR1 to CNTR10.
        /// </summary>
        int _teu = 0;
        public int TEU
        {
            get { return _teu; }
            set { _teu = value; }
        }

        string _cntrtotal = "";
        public string CNTRTOTAL
        {
            get { return _cntrtotal; }
            set { _cntrtotal = value; }
        }

        string _corpid = "";
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }

        /// <summary>
        /// CNTR1 to CNTR10 and OTCNTR are independent int counters defaulting to 0. There is no
        /// array or total, so any further slot would have to be a new property.
        /// </summary>
        int _cntr1 = 0;
        public int CNTR1
        {
            get { return _cntr1; }
            set { _cntr1 = value; }
        }

        int _cntr2 = 0;
        public int CNTR2
        {
            get { return _cntr2; }
            set { _cntr2 = value; }
        }

        int _cntr3 = 0;
        public int CNTR3
        {
            get { return _cntr3; }
            set { _cntr3 = value; }
        }

        int _cntr4 = 0;
        public int CNTR4
        {
            get { return _cntr4; }
            set { _cntr4 = value; }
        }

        int _cntr5 = 0;
        public int CNTR5
        {
            get { return _cntr5; }
            set { _cntr5 = value; }
        }

        int _cntr6 = 0;
        public int CNTR6
        {
            get { return _cntr6; }
            set { _cntr6 = value; }
        }

        int _cntr7 = 0;
        public int CNTR7
        {
            get { return _cntr7; }
            set { _cntr7 = value; }
        }

        int _cntr8 = 0;
        public int CNTR8
        {
            get { return _cntr8; }
            set { _cntr8 = value; }
        }

        int _cntr9 = 0;
        public int CNTR9
        {
            get { return _cntr9; }
            set { _cntr9 = value; }
        }

        int _cntr10 = 0;
        public int CNTR10
        {
            get { return _cntr10; }
            set { _cntr10 = value; }
        }

        int _otcntr = 0;
        public int OTCNTR
        {
            get { return _otcntr; }
            set { _otcntr = value; }
        }

        string _tradetype = "";
        public string TRADETYPE
        {
            get { return _tradetype; }
            set { _tradetype = value; }
        }

        string _goodsname = "";
        public string GOODSNAME
        {
            get { return _goodsname; }
            set { _goodsname = value; }
        }

        int _feestatus = 0;
        public int FEESTATUS
        {
            get { return _feestatus; }
            set { _feestatus = value; }
        }

        /// <summary>
        /// OPDATE, CUSTOMDATE and INVOICEMAKETIME each call DateTime.Now in their own initialiser.
        /// On a fresh object they can therefore differ by a few ticks instead of being one shared
        /// instant.
        /// </summary>
        DateTime _opdate = System.DateTime.Now;
        public DateTime OPDATE
        {
            get { return _opdate; }
            set { _opdate = value; }
        }

        DateTime _customdate = System.DateTime.Now;
        public DateTime CUSTOMDATE
        {
            get { return _customdate; }
            set { _customdate = value; }
        }

        string _enterp = "";
        public string ENTERP
        {
            get { return _enterp; }
            set { _enterp = value; }
        }

        /// <summary>
        /// GID_i is a separate value from GID; GetBillNoFieldName returns GID, not this one.
        /// </summary>
        string _GID_i = "";
        public string GID_i
        {
            get { return _GID_i; }
            set { _GID_i = value; }
        }

        string _invoiceno = "";
        public string INVOICENO
        {
            get { return _invoiceno; }
            set { _invoiceno = value; }
        }

        string _customername_i = "";
        public string CUSTOMERNAME_i
        {
            get { return _customername_i; }
            set { _customername_i = value; }
        }

        string _invoicecustname = "";
        public string INVOICECUSTNAME
        {
            get { return _invoicecustname; }
            set { _invoicecustname = value; }
        }

        /// <summary>
        /// Like the other DateTime fields, this defaults to construction time, so an unset invoice
        /// time reads as "now at build" rather than as empty.
        /// </summary>
        DateTime _invoicemaketime = System.DateTime.Now;
        public DateTime INVOICEMAKETIME
        {
            get { return _invoicemaketime; }
            set { _invoicemaketime = value; }
        }

        string _bank = "";
        public string BANK
        {
            get { return _bank; }
            set { _bank = value; }
        }

        string _account = "";
        public string ACCOUNT
        {
            get { return _account; }
            set { _account = value; }
        }

        decimal _amount = 0;
        public decimal AMOUNT
        {
            get { return _amount; }
            set { _amount = value; }
        }

        /// <summary>
        /// AMOUNTCAPITAL is a string with no tie to AMOUNT; setting AMOUNT does not change it, so
        /// the two stay in step only if both are assigned.
        /// </summary>
        string _amountcapital = "";
        public string AMOUNTCAPITAL
        {
            get { return _amountcapital; }
            set { _amountcapital = value; }
        }

        string _currency = "";
        public string CURRENCY
        {
            get { return _currency; }
            set { _currency = value; }
        }

        string _remark = "";
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

        string _companyid = "";
        public string COMPANYID
        {
            get { return _companyid; }
            set { _companyid = value; }
        }

        /// <summary>
        /// KEYVALUE_k1 and KEYVALUE_k2 are two plain string slots that default to empty; the
        /// lowercase suffix stays in their serialized names as written.
        /// </summary>
        string _keyvalue_k1 = "";
        public string KEYVALUE_k1
        {
            get { return _keyvalue_k1; }
            set { _keyvalue_k1 = value; }
        }

        string _keyvalue_k2 = "";
        public string KEYVALUE_k2
        {
            get { return _keyvalue_k2; }
            set { _keyvalue_k2 = value; }
        }

        /// <summary>
        /// gjUSD, gjRMB, gkRMB and qtRMB break the all-caps pattern of the other names. Since
        /// serialized names come from the properties, clients see these exact mixed-case keys.
        /// </summary>
        decimal _gjusd = 0;
        public decimal gjUSD
        {
            get { return _gjusd; }
            set { _gjusd = value; }
        }

        decimal _gjrmb = 0;
        public decimal gjRMB
        {
            get { return _gjrmb; }
            set { _gjrmb = value; }
        }

        decimal _gkrmb = 0;
        public decimal gkRMB
        {
            get { return _gkrmb; }
            set { _gkrmb = value; }
        }

        decimal _qtrmb = 0;
        public decimal qtRMB
        {
            get { return _qtrmb; }
            set { _qtrmb = value; }
        }

        /// <summary>
        /// Sets only the TableName inherited from ModelObjectBillHead; every other value comes from
        /// the field initialisers, which have already run when this body executes.
        /// </summary>
        public RptChFeeInvoiceDutyFree()
        {
            this.TableName = "VW_ch_fee_invoice_duty_free";
        }
        /// <summary>
        /// Returns the property name GID as a string literal. Renaming the GID property leaves this
        /// literal naming a property that no longer exists unless it is changed in step, and the
        /// compiler does not flag the mismatch.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }

}
