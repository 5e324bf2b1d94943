/*
 * A data model for one order record, mapped to the table "crm_seaeorder" through the
 * HcUtility.Core bill-head base class. Most properties wrap a private backing field and carry
 * ModelDBAttribute, which marks them for that table. ORDNO is tagged as the primary key, and BSNO
 * is returned as the bill-number field. Each new instance starts with a generated BSNO, a
 * construction-time BSDATE, a status code with matching text, and a few preset shipping defaults.
 * The class does no validation and has no logic between fields, so keeping related values
 * consistent is up to the callers.
 */
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsSeaeOrder
{
    /// <summary>
    /// With no arguments, JsonObject uses Newtonsoft's opt-out mode, so every public property is
    /// serialized under its exact name. This includes the properties that carry no
    /// ModelDBAttribute, such as ORSTATUSREF, CUSTNO and the audit and AMS fields.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsSeaeOrder : HcUtility.Core.ModelObjectBillHead
    {
        /// <summary>
        /// The primary-key value starts empty, and nothing in this class fills it in, so it must be
        /// set before the record is used by key.
        /// </summary>
        private string _ordno = "";
        /// <summary>
        /// Evaluated once per instance, before the base constructor runs: the prefix plus a GUID in
        /// its default 36-character hyphenated form, giving a 43-character value. An instance that
        /// is later loaded or deserialized gets a GUID generated here and then overwritten through
        /// the setter.
        /// </summary>
        private string _bsno = "topseae" + System.Guid.NewGuid().ToString();
        /// <summary>
        /// The code "9" and the text in _ORSTATUSREF are separate defaults. Setting ORSTATUS does
        /// not change ORSTATUSREF, so callers must update both together.
        /// </summary>
        private string _ORSTATUS = "9";
        private string _ORSTATUSREF = "录入状态";
        private string _ORREASON = "";
        /// <summary>
        /// Local time (DateTime.Now, not UTC), captured when the object is constructed rather than
        /// when it is saved.
        /// </summary>
        private System.DateTime _bsdate = System.DateTime.Now;
        private string _mblno = "";
        private string _custno = "";
        private string _customername = "";
        private string _ordtype = "";
        private string _shipperid = "";
        private string _consigneeid = "";
        private string _notifypartyid = "";
        private string _shipper = "";
        private string _consignee = "";
        private string _notifyparty = "";
        private string _vessel = "";
        private string _voyno = "";
        /// <summary>
        /// Has no initializer, so ETD is null until set, unlike most string fields, which start as
        /// "". _issuedate and _stldate behave the same way. All three hold dates as strings, so no
        /// date parsing or format checks happen here.
        /// </summary>
        private string _etd;
        private string _placereceipt = "";
        private string _portloadid = "";
        private string _portload = "";
        private string _portdischargeid = "";
        private string _portdischarge = "";
        private string _placedeliveryid = "";
        private string _placedelivery = "";
        private string _destinationid = "";
        private string _destination = "";
        private string _nobill = "";
        private string _issuetype = "";
        private string _issuedate;
        private string _issueplace = "";
        /// <summary>
        /// A preset bill type text. It is kept as a literal string, not a code, so comparisons
        /// elsewhere must match it exactly.
        /// </summary>
        private string _bltype = "整箱";
        /// <summary>
        /// The default freight clause text used when a caller does not supply one.
        /// </summary>
        private string _blfrt = "FREIGHT PREPAID";
        private string _prepardat = "";
        private string _payableat = "";
        /// <summary>
        /// The default service term. Like the other presets, it is plain text with no check against
        /// a list of allowed values.
        /// </summary>
        private string _service = "CY-CY";
        private string _marks = "";
        private string _nopkgs = "";
        private string _description = "";
        private string _grossweight = "";
        private string _measurement = "";
        /// <summary>
        /// The numeric package count, volume (_cbm) and weight (_kgs) start at 0. They sit beside
        /// the free-text NOPKGS, GROSSWEIGHT and MEASUREMENT, and nothing here keeps the numbers
        /// and the texts in step.
        /// </summary>
        private decimal _pkgs = 0M;
        private string _kindpkgs = "";
        private decimal _cbm = 0M;
        private decimal _kgs = 0M;
        private string _totalno = "";
        private string _cntrtotal = "";
        private string _GOODSNAME = "";
        private string _inputby = "";
        private string _invno = "";
        private string _cargoid = "";
        private string _dclass = "";
        private string _hscode = "";
        private string _dunno = "";
        private string _dpage = "";
        private string _dlabel = "";
        private string _linkman = "";
        private string _reeferf = "";
        private string _tempid = "";
        private string _tempset = "";
        private string _tempmax = "";
        private string _tempmin = "";
        /// <summary>
        /// An integer count that defaults to 0. This is the only int field in the class.
        /// </summary>
        private int _customsnum = 0;
        private string _remark = "";
        /// <summary>
        /// These boolean flags, and the service flags that follow, all default to false. A freshly
        /// built order therefore has no optional service selected.
        /// </summary>
        private bool _status1 = false;
        private bool _status2 = false;
        private bool _status3 = false;
        private bool _status4 = false;
        private bool _status5 = false;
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
        private string _stlname = "";
        private string _stldate;
        /// <summary>
        /// The amount starts at 0. The currency is indicated only by the separate _ISUSD flag, and
        /// no conversion or rounding is applied in this class.
        /// </summary>
        private decimal _OCEANFEE = 0M;
        private bool _ISUSD = false;
        private bool _ISCOMMISSIONBACK = false;
        private string _sale = "";
        private string _carrier = "";
        private string _CARRIERATTN = "";
        private string _CARRIERTEL = "";
        private string _CARRIEREMAIL = "";
        private string _forwarder = "";
        private string _forwarderattn = "";
        private string _forwardertel = "";
        private string _forwarderemail = "";
        private string _packingtype = "";
        private string _op = "";
        private string _custservice = "";
        private string _doc = "";
        /// <summary>
        /// The audit operator and audit date, the operator contact fields, the contract number and
        /// the AMS party texts all start as "". Their properties carry no ModelDBAttribute.
        /// </summary>
        private string _AUDITOPERATOR = "";
        private string _AUDITDATE = "";
        private string _OPERATORTEL = "";
        private string _OPERATOREMAIL = "";
        private string _contractno = "";
        private string _amsshipper = "";
        private string _amsconsignee = "";
        private string _amsnotifyparty = "";



        /// <summary>
        /// Tagged as the primary key (MDBType Key, IsPrimary true). This is the only property with
        /// that tagging.
        /// </summary>
        [ModelDBAttribute(MDBType=ModelDBOprationType.Key, IsPrimary=true)]
        public string ORDNO { get { return _ordno; } set { _ordno = value;} }
        /// <summary>
        /// Tagged with the New operation type, like BSDATE below. GetBillNoFieldName returns this
        /// property's name as a string, so renaming the property requires updating that method too.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.New)]
		public string BSNO { get { return _bsno; } set { _bsno = value;} }
        /// <summary>
        /// The status code and the reason of a rejection are stored in the table; the matching text
        /// ORSTATUSREF is not tagged, so it is lost unless filled in again after a load.
        /// </summary>
        [ModelDBAttribute]
        public string ORSTATUS { get { return _ORSTATUS; } set { _ORSTATUS = value; } }
        public string ORSTATUSREF { get { return _ORSTATUSREF; } set { _ORSTATUSREF = value; } }
        [ModelDBAttribute]
        public string ORREASON { get { return _ORREASON; } set { _ORREASON = value; } }
        /// <summary>
        /// Tagged New, like BSNO, and defaults to the construction time captured in _bsdate.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.New)]
		public System.DateTime BSDATE { get { return _bsdate; } set { _bsdate = value;} }
        [ModelDBAttribute]
        public string MBLNO { get { return _mblno; } set { _mblno = value; } }
        /// <summary>
        /// Carries no ModelDBAttribute, unlike CUSTOMERNAME next to it, even though both hold
        /// customer data.
        /// </summary>
        public string CUSTNO { get { return _custno; } set { _custno = value; } }
        [ModelDBAttribute]
        public string CUSTOMERNAME { get { return _customername; } set { _customername = value; } }
        [ModelDBAttribute]
        public string ORDTYPE { get { return _ordtype; } set { _ordtype = value; } }
        [ModelDBAttribute]
        public string SHIPPERID { get { return _shipperid; } set { _shipperid = value; } }
        [ModelDBAttribute]
        public string CONSIGNEEID { get { return _consigneeid; } set { _consigneeid = value; } }
        [ModelDBAttribute]
        public string NOTIFYPARTYID { get { return _notifypartyid; } set { _notifypartyid = value; } }
        [ModelDBAttribute]
        public string SHIPPER { get { return _shipper; } set { _shipper = value; } }
        [ModelDBAttribute]
        public string CONSIGNEE { get { return _consignee; } set { _consignee = value; } }
        [ModelDBAttribute]
        public string NOTIFYPARTY { get { return _notifyparty; } set { _notifyparty = value; } }
        [ModelDBAttribute]
        public string VESSEL { get { return _vessel; } set { _vessel = value; } } 
        [ModelDBAttribute] 
        public string VOYNO { get { return _voyno; } set { _voyno = value; } }
        /// <summary>
        /// Returns null on a new instance because _etd has no initializer. Callers that concatenate
        /// or trim it must handle null.
        /// </summary>
        [ModelDBAttribute]
        public string ETD { get { return _etd; } set { _etd = value; } }
        /// <summary>
        /// The mixed-case name is used as it stands. Newtonsoft emits exactly this spelling as the
        /// JSON key, so renaming it changes the serialized output.
        /// </summary>
        [ModelDBAttribute]
        public string PlACERECEIPT { get { return _placereceipt; } set { _placereceipt = value; } }
        [ModelDBAttribute]
        public string PORTLOADID { get { return _portloadid; } set { _portloadid = value; } }
        [ModelDBAttribute]
        public string PORTLOAD { get { return _portload; } set { _portload = value; } }
        [ModelDBAttribute]
        public string PORTDISCHARGEID { get { return _portdischargeid; } set { _portdischargeid = value; } }
        [ModelDBAttribute]
        public string PORTDISCHARGE { get { return _portdischarge; } set { _portdischarge = value; } }
        [ModelDBAttribute]
        public string PLACEDELIVERYID { get { return _placedeliveryid; } set { _placedeliveryid = value; } }
        [ModelDBAttribute]
        public string PLACEDELIVERY { get { return _placedelivery; } set { _placedelivery = value; } }
        [ModelDBAttribute]
        public string DESTINATIONID { get { return _destinationid; } set { _destinationid = value; } }
        [ModelDBAttribute]
        public string DESTINATION { get { return _destination; } set { _destination = value; } }
        [ModelDBAttribute]
        public string NOBILL { get { return _nobill; } set { _nobill = value; } }
        [ModelDBAttribute]
        public string ISSUETYPE { get { return _issuetype; } set { _issuetype = value; } }
        /// <summary>
        /// Null until set, like ETD, because _issuedate has no initializer.
        /// </summary>
        [ModelDBAttribute]
        public string ISSUEDATE { get { return _issuedate; } set { _issuedate = value; } }
        [ModelDBAttribute]
        public string ISSUEPLACE { get { return _issueplace; } set { _issueplace = value; } }
        [ModelDBAttribute]
        public string BLTYPE { get { return _bltype; } set { _bltype = value; } }
        [ModelDBAttribute]
        public string BLFRT { get { return _blfrt; } set { _blfrt = value; } }
        [ModelDBAttribute]
        public string PREPARDAT { get { return _prepardat; } set { _prepardat = value; } }
        [ModelDBAttribute]
        public string PAYABLEAT { get { return _payableat; } set { _payableat = value; } }
        [ModelDBAttribute]
        public string SERVICE { get { return _service; } set { _service = value; } }
        [ModelDBAttribute]
        public string MARKS { get { return _marks; } set { _marks = value; } }
        [ModelDBAttribute]
        public string NOPKGS { get { return _nopkgs; } set { _nopkgs = value; } }
        [ModelDBAttribute]
        public string DESCRIPTION { get { return _description; } set { _description = value; } }
        [ModelDBAttribute]
        public string GROSSWEIGHT { get { return _grossweight; } set { _grossweight = value; } }
        [ModelDBAttribute]
        public string MEASUREMENT { get { return _measurement; } set { _measurement = value; } }
        /// <summary>
        /// A decimal, not an integer, so fractional values are accepted here without complaint.
        /// </summary>
        [ModelDBAttribute]
        public decimal PKGS { get { return _pkgs; } set { _pkgs = value; } }
        [ModelDBAttribute]
        public string KINDPKGS { get { return _kindpkgs; } set { _kindpkgs = value; } }
        [ModelDBAttribute]
        public decimal CBM { get { return _cbm; } set { _cbm = value; } }
        [ModelDBAttribute]
        public decimal KGS { get { return _kgs; } set { _kgs = value; } }
        [ModelDBAttribute]
        public string TOTALNO { get { return _totalno; } set { _totalno = value; } }
        [ModelDBAttribute]
        public string CNTRTOTAL { get { return _cntrtotal; } set { _cntrtotal = value; } }
        [ModelDBAttribute]
        public string GOODSNAME { get { return _GOODSNAME; } set { _GOODSNAME = value;} }
        [ModelDBAttribute]
        public string INPUTBY { get { return _inputby; } set { _inputby = value; } }
        [ModelDBAttribute]
        public string INVNO { get { return _invno; } set { _invno = value; } }
        [ModelDBAttribute]
        public string CARGOID { get { return _cargoid; } set { _cargoid = value; } }
        [ModelDBAttribute]
        public string DCLASS { get { return _dclass; } set { _dclass = value; } }
        [ModelDBAttribute]
        public string HSCODE { get { return _hscode; } set { _hscode = value; } }
        [ModelDBAttribute]
        public string DUNNO { get { return _dunno; } set { _dunno = value; } }
        [ModelDBAttribute]
        public string DPAGE { get { return _dpage; } set { _dpage = value; } }
        [ModelDBAttribute]
        public string DLABEL { get { return _dlabel; } set { _dlabel = value; } }
        [ModelDBAttribute]
        public string LINKMAN { get { return _linkman; } set { _linkman = value; } }
        [ModelDBAttribute]
        public string REEFERF { get { return _reeferf; } set { _reeferf = value; } }
        [ModelDBAttribute]
        public string TEMPID { get { return _tempid; } set { _tempid = value; } }
        [ModelDBAttribute]
        public string TEMPSET { get { return _tempset; } set { _tempset = value; } }
        [ModelDBAttribute]
        public string TEMPMAX { get { return _tempmax; } set { _tempmax = value; } }
        [ModelDBAttribute]
        public string TEMPMIN { get { return _tempmin; } set { _tempmin = value; } }
        /// <summary>
        /// A plain int; a negative or oversized count is stored as given, with no range check.
        /// </summary>
        [ModelDBAttribute]
        public int CUSTOMSNUM { get { return _customsnum; } set { _customsnum = value; } }
        [ModelDBAttribute]
        public string REMARK { get { return _remark; } set { _remark = value; } }

        /// <summary>
        /// Five generic flags that this class treats the same way. Their meaning is not defined
        /// anywhere in this code.
        /// </summary>
        [ModelDBAttribute]
        public bool STATUS1 { get { return _status1; } set { _status1 = value; } }
        [ModelDBAttribute]
        public bool STATUS2 { get { return _status2; } set { _status2 = value; } }
        [ModelDBAttribute]
        public bool STATUS3 { get { return _status3; } set { _status3 = value; } }
        [ModelDBAttribute]
        public bool STATUS4 { get { return _status4; } set { _status4 = value; } }
        [ModelDBAttribute]
        public bool STATUS5 { get { return _status5; } set { _status5 = value; } }
        [ModelDBAttribute]
        public bool ISFUMIGATION { get { return _isfumigation; } set { _isfumigation = value; } }
        [ModelDBAttribute]
        public bool ISSTORAGE { get { return _isstorage; } set { _isstorage = value; } }
        [ModelDBAttribute]
        public bool ISLAND { get { return _island; } set { _island = value; } }
        [ModelDBAttribute]
        public bool ISCUSTOMS { get { return _iscustoms; } set { _iscustoms = value; } }
        [ModelDBAttribute]
        public bool ISINSPECTION { get { return _isinspection; } set { _isinspection = value; } }
        [ModelDBAttribute]
        public bool ISBOOKING { get { return _isbooking; } set { _isbooking = value; } }
        [ModelDBAttribute]
        public bool ISAGENT { get { return _isagent; } set { _isagent = value; } }
        [ModelDBAttribute]
        public bool ISHBLNO { get { return _ishblno; } set { _ishblno = value; } }
        [ModelDBAttribute]
        public bool SERVICE9 { get { return _service9; } set { _service9 = value; } }
        [ModelDBAttribute]
        public bool SERVICE10 { get { return _service10; } set { _service10 = value; } }
        [ModelDBAttribute]
        public string STLNAME { get { return _stlname; } set { _stlname = value; } }
        /// <summary>
        /// Null until set, because _stldate has no initializer.
        /// </summary>
        [ModelDBAttribute]
        public string STLDATE { get { return _stldate; } set { _stldate = value; } }
        /// <summary>
        /// Paired with ISUSD just below; the amount itself carries no currency.
        /// </summary>
        [ModelDBAttribute]
        public decimal OCEANFEE { get { return _OCEANFEE; } set { _OCEANFEE = value; } }
        [ModelDBAttribute]
        public bool ISUSD { get { return _ISUSD; } set { _ISUSD = value; } }
        [ModelDBAttribute]
        public bool ISCOMMISSIONBACK { get { return _ISCOMMISSIONBACK; } set { _ISCOMMISSIONBACK = value; } }
        [ModelDBAttribute]
        public string SALE { get { return _sale; } set { _sale = value; } }
        [ModelDBAttribute]
        public string CARRIER { get { return _carrier; } set { _carrier = value; } }
        [ModelDBAttribute]
        public string CARRIERATTN { get { return _CARRIERATTN; } set { _CARRIERATTN = value; } }
        [ModelDBAttribute]
        public string CARRIERTEL { get { return _CARRIERTEL; } set { _CARRIERTEL = value; } }
        [ModelDBAttribute]
        public string CARRIEREMAIL { get { return _CARRIEREMAIL; } set { _CARRIEREMAIL = value; } }
        [ModelDBAttribute]
        public string FORWARDER { get { return _forwarder; } set { _forwarder = value; } }
        [ModelDBAttribute]
        public string FORWARDERATTN { get { return _forwarderattn; } set { _forwarderattn = value; } }
        [ModelDBAttribute]
        public string FORWARDERTEL { get { return _forwardertel; } set { _forwardertel = value; } }
        [ModelDBAttribute]
        public string FORWARDEREMAIL { get { return _forwarderemail; } set { _forwarderemail = value; } }
        [ModelDBAttribute]
        public string PACKINGTYPE { get { return _packingtype; } set { _packingtype = value; } }
        [ModelDBAttribute]
        public string OP { get { return _op; } set { _op = value; } }
        [ModelDBAttribute]
        public string CUSTSERVICE { get { return _custservice; } set { _custservice = value; } }
        [ModelDBAttribute]
        public string DOC { get { return _doc; } set { _doc = value; } }
        /// <summary>
        /// From here to the end of the property list, none of the properties carry
        /// ModelDBAttribute. They are still serialized to JSON because of the JsonObject opt-out
        /// mode.
        /// </summary>
        public string AUDITOPERATOR { get { return _AUDITOPERATOR; } set { _AUDITOPERATOR = value; } }
        public string AUDITDATE { get { return _AUDITDATE; } set { _AUDITDATE = value; } }
        public string OPERATORTEL { get { return _OPERATORTEL; } set { _OPERATORTEL = value; } }
        public string OPERATOREMAIL { get { return _OPERATOREMAIL; } set { _OPERATOREMAIL = value; } }
        /// <summary>
        /// The PascalCase names here differ from the upper-case style used above. The JSON keys
        /// follow these exact spellings.
        /// </summary>
        public string ContractNo { get { return _contractno; } set { _contractno = value; } }
        public string AMSShipper { get { return _amsshipper; } set { _amsshipper = value; } }
        public string AMSConsignee { get { return _amsconsignee; } set { _amsconsignee = value; } }
        public string AMSNotifyparty { get { return _amsnotifyparty; } set { _amsnotifyparty = value; } }

        /// <summary>
        /// In C#, field initializers run before the base() call, so the defaults (including the
        /// generated BSNO) are already set when the base constructor runs.
        /// </summary>
        public MsSeaeOrder()
            : base()
        {
            // Assigned after the base constructor, so it replaces any table name the base class
            // may have set.
            this.TableName = "crm_seaeorder";
        }

        /// <summary>
        /// Returns the property name as a plain string literal rather than using nameof. The
        /// literal must match the BSNO property exactly, or anything that looks the field up by
        /// this name will miss it.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BSNO";
        }
    }    
}
