/*
 * Holds one air-shipment business record, plus a second model built from a subset of its fields,
 * as plain property bags that carry default values but no behaviour. MsOpAiri names op_airi as its
 * table in its constructor and reports BSNO as its bill-number field. Its [ModelDB] attributes,
 * some with an MDBType of BothDIU or Insert, tag the properties that belong to that record, while
 * untagged properties exist only as object state. Every accessor is a bare field wrapper with no
 * checks, so any value, including null, is stored as given. Defaults come from field initializers
 * that run at construction, so a new or JSON-deserialized object already holds a fresh key and
 * clock-based dates before any caller sets them.
 */
using System;
using HcUtility.Core;
namespace CalbeRo.MvcShipping.Models.MsOpAiri
{
    /// <summary>
    /// JsonObject marks the class for Newtonsoft.Json object serialization. With its default
    /// opt-out member handling, every public property is read and written by its name, so renaming
    /// a property changes the JSON shape.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsOpAiri : ModelObjectBillHead
    {
        /// <summary>
        /// Each new instance gets a fresh Guid in the default hyphenated 36-character form, so two
        /// unsaved records never share a key. During Newtonsoft deserialization this initializer
        /// runs first, and its value is kept only when the incoming JSON has no BSNO.
        /// </summary>
        private string _bsno = System.Guid.NewGuid().ToString();
        /// <summary>
        /// This is the only property flagged IsPrimary and the only one typed BothDIU.
        /// GetBillNoFieldName returns its name as a literal, so the two must be renamed together.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.BothDIU, IsPrimary = true)]
        public string BSNO
        {
            set { _bsno = value; }
            get { return _bsno; }
        }
        /// <summary>
        /// Starts as a fixed Chinese label rather than an empty string. Its Insert MDBType, which
        /// MASTERNO, BSSTATUS, FEESTATUS, BSDATE and CORPID also carry, sets it apart from the
        /// plain [ModelDB] properties.
        /// </summary>
        private string _ordertype = "操作录入";
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string ORDERTYPE
        {
            set { _ordertype = value; }
            get { return _ordertype; }
        }
        private string _masterno = "";
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string MASTERNO
        {
            set { _masterno = value; }
            get { return _masterno; }
        }
        private string _custno = "";
        [ModelDB]
        public string CUSTNO
        {
            set { _custno = value; }
            get { return _custno; }
        }
        private string _mblno = "";
        [ModelDB]
        public string MBLNO
        {
            set { _mblno = value; }
            get { return _mblno; }
        }
        private string _hblno = "";
        [ModelDB]
        public string HBLNO
        {
            set { _hblno = value; }
            get { return _hblno; }
        }

        /// <summary>
        /// BSSTATUS and its text partner BSSTATUSREF are separate fields. Nothing in the class
        /// keeps the bool and the label in step, so a caller that changes one has to update the
        /// other itself.
        /// </summary>
        private bool _bsstatus = false;
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public bool BSSTATUS
        {
            set { _bsstatus = value; }
            get { return _bsstatus; }
        }
        /// <summary>
        /// Untagged, as are OPSTATUS and FEESTATUSREF, so this label lives only on the object. It
        /// starts as the same fixed Chinese text that FEESTATUSREF starts with.
        /// </summary>
        private string _BSSTATUSREF = "未锁定";
        public string BSSTATUSREF
        {
            set { _BSSTATUSREF = value; }
            get { return _BSSTATUSREF; }
        }

        /// <summary>
        /// Untagged status text with a fixed Chinese default. No other member reads or updates it.
        /// </summary>
        private string _OPSTATUS = "接受委托";
        public string OPSTATUS
        {
            set { _OPSTATUS = value; }
            get { return _OPSTATUS; }
        }

        /// <summary>
        /// Same pattern as BSSTATUS: an Insert-typed bool starting false, with a separate untagged
        /// label in FEESTATUSREF that this class never syncs.
        /// </summary>
        private bool _feestatus = false;
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public bool FEESTATUS
        {
            set { _feestatus = value; }
            get { return _feestatus; }
        }

        private string _FEESTATUSREF = "未锁定";
        public string FEESTATUSREF
        {
            set { _FEESTATUSREF = value; }
            get { return _FEESTATUSREF; }
        }

        /// <summary>
        /// Taken from the local clock when the object is constructed, not when it is saved. An
        /// object built early and persisted later therefore carries its construction moment unless
        /// a caller overwrites it.
        /// </summary>
        private DateTime _bsdate = System.DateTime.Now;
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public DateTime BSDATE
        {
            set { _bsdate = value; }
            get { return _bsdate; }
        }
        /// <summary>
        /// Month stamp taken from the local clock at construction, four year digits, a hyphen and a
        /// two-digit month. For example, a clock in the third month yields a value ending in -03.
        /// Custom format strings use the current culture's calendar, so a thread running under a
        /// non-Gregorian culture writes a different year.
        /// </summary>
        private string _accdate = System.DateTime.Now.ToString("yyyy-MM");
        [ModelDB]
        public string ACCDATE
        {
            set { _accdate = value; }
            get { return _accdate; }
        }
        
        private string _customername = "";
        [ModelDB]
        public string CUSTOMERNAME
        {
            set { _customername = value; }
            get { return _customername; }
        }
        private string _bssource = "";
        [ModelDB]
        public string BSSOURCE
        {
            set { _bssource = value; }
            get { return _bssource; }
        }
        private string _bssourcedetail = "";
        [ModelDB]
        public string BSSOURCEDETAIL
        {
            set { _bssourcedetail = value; }
            get { return _bssourcedetail; }
        }

        private string _inputby = "";
        [ModelDB]
        public string INPUTBY
        {
            set { _inputby = value; }
            get { return _inputby; }
        }
        private string _op = "";
        [ModelDB]
        public string OP
        {
            set { _op = value; }
            get { return _op; }
        }

        private string _custservice = "";
        [ModelDB]
        public string CUSTSERVICE
        {
            set { _custservice = value; }
            get { return _custservice; }
        }
        private string _sale = "";
        [ModelDB]
        public string SALE
        {
            set { _sale = value; }
            get { return _sale; }
        }

        private string _corpid = "";
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string CORPID
        {
            set { _corpid = value; }
            get { return _corpid; }
        }
        private string _saledept = "";
        [ModelDB]
        public string SALEDEPT
        {
            set { _saledept = value; }
            get { return _saledept; }
        }

        /// <summary>
        /// Kept as a yyyy-MM-dd string rather than a DateTime, so any ordering on it is textual.
        /// The zero-padded fields keep text order equal to date order for four-digit years, and the
        /// value is fixed at construction like BSDATE.
        /// </summary>
        private string _createtime = System.DateTime.Now.ToString("yyyy-MM-dd");
        [ModelDB]
        public string CREATETIME
        {
            set { _createtime = value; }
            get { return _createtime; }
        }

        private string _transno = "";
        [ModelDB]
        public string TRANSNO
        {
            get { return _transno; }
            set { _transno = value; }
        }
        private string _vessel = "";
        [ModelDB]
        public string VESSEL
        {
            get { return _vessel; }
            set { _vessel = value; }
        }
        /// <summary>
        /// ETD and ETA have no initializer and start as null, unlike the neighbouring strings that
        /// start empty. Code that reads them must handle null.
        /// </summary>
        private string _etd;
        [ModelDB]
        public string ETD
        {
            get { return _etd; }
            set { _etd = value; }
        }
        private string _eta;
        [ModelDB]
        public string ETA
        {
            get { return _eta; }
            set { _eta = value; }
        }
        /// <summary>
        /// Each port is held as an id property and a separate name property. The class never links
        /// the two, so setting one leaves the other as it was.
        /// </summary>
        private string _portloadid = "";
        [ModelDB]
        public string PORTLOADID
        {
            set { _portloadid = value; }
            get { return _portloadid; }
        }
        private string _portload = "";
        [ModelDB]
        public string PORTLOAD
        {
            set { _portload = value; }
            get { return _portload; }
        }
        private string _portdischargeid = "";
        [ModelDB]
        public string PORTDISCHARGEID
        {
            set { _portdischargeid = value; }
            get { return _portdischargeid; }
        }
        private string _portdischarge = "";
        [ModelDB]
        public string PORTDISCHARGE
        {
            set { _portdischarge = value; }
            get { return _portdischarge; }
        }

        /// <summary>
        /// Starts as a fixed Chinese label and accepts any replacement text.
        /// </summary>
        private string _bltype = "空运单票";
        [ModelDB]
        public string BLTYPE
        {
            set { _bltype = value; }
            get { return _bltype; }
        }

        /// <summary>
        /// Shipper, consignee and notify party each come as an id property and a text property.
        /// Both start empty and are filled independently, so matching them is up to the caller.
        /// </summary>
        private string _shipperid = "";
        [ModelDB]
        public string SHIPPERID
        {
            get { return _shipperid; }
            set { _shipperid = value; }
        }
        private string _consigneeid = "";
        [ModelDB]
        public string CONSIGNEEID
        {
            get { return _consigneeid; }
            set { _consigneeid = value; }
        }
        private string _notifypartyid = "";
        [ModelDB]
        public string NOTIFYPARTYID
        {
            get { return _notifypartyid; }
            set { _notifypartyid = value; }
        }

        private string _shipper = "";
        [ModelDB]
        public string SHIPPER
        {
            get { return _shipper; }
            set { _shipper = value; }
        }
        private string _consignee = "";
        [ModelDB]
        public string CONSIGNEE
        {
            get { return _consignee; }
            set { _consignee = value; }
        }
        private string _notifyparty = "";
        [ModelDB]
        public string NOTIFYPARTY
        {
            get { return _notifyparty; }
            set { _notifyparty = value; }
        }
        private string _agentid = "";
        [ModelDB]
        public string AGENTID
        {
            set { _agentid = value; }
            get { return _agentid; }
        }
        private string _agent = "";
        [ModelDB]
        public string AGENT
        {
            set { _agent = value; }
            get { return _agent; }
        }

        /// <summary>
        /// Both freight terms start as PP and take any string. No check limits them to a set of
        /// codes.
        /// </summary>
        private string _blfrt = "PP";
        [ModelDB]
        public string BLFRT
        {
            set { _blfrt = value; }
            get { return _blfrt; }
        }
        private string _otfrt = "PP";
        [ModelDB]
        public string OTFRT
        {
            set { _otfrt = value; }
            get { return _otfrt; }
        }

        private string _marks = "";
        [ModelDB]
        public string MARKS
        {
            get { return _marks; }
            set { _marks = value; }
        }
        private string _description = "";
        [ModelDB]
        public string DESCRIPTION
        {
            set { _description = value; }
            get { return _description; }
        }
        /// <summary>
        /// PKGS is an int, while CBM, KGS and FEEKGS are decimals starting at 0M. These types match
        /// the same-named properties of MsOpAiriSum.
        /// </summary>
        private int _pkgs = 0;
        [ModelDB]
        public int PKGS
        {
            set { _pkgs = value; }
            get { return _pkgs; }
        }
        private string _kindpkgs = "";
        [ModelDB]
        public string KINDPKGS
        {
            set { _kindpkgs = value; }
            get { return _kindpkgs; }
        }
        private string _unit = "";
        [ModelDB]
        public string UNIT
        {
            set { _unit = value; }
            get { return _unit; }
        }
        private decimal _cbm = 0M;
        [ModelDB]
        public decimal CBM
        {
            set { _cbm = value; }
            get { return _cbm; }
        }
        private string _goodsname = "";
        [ModelDB]
        public string GOODSNAME
        {
            set { _goodsname = value; }
            get { return _goodsname; }
        }
        private decimal _kgs = 0M;
        [ModelDB]
        public decimal KGS
        {
            set { _kgs = value; }
            get { return _kgs; }
        }

        private string _customser = "";
        [ModelDB]
        public string CUSTOMSER
        {
            set { _customser = value; }
            get { return _customser; }
        }

        private string _airlines = "";
        [ModelDB]
        public string AIRLINES
        {
            set { _airlines = value; }
            get { return _airlines; }
        }
        private string _forwarder = "";
        [ModelDB]
        public string FORWARDER
        {
            set { _forwarder = value; }
            get { return _forwarder; }
        }
        private string _trucker = "";
        [ModelDB]
        public string TRUCKER
        {
            set { _trucker = value; }
            get { return _trucker; }
        }
        private string _invno = "";
        [ModelDB]
        public string INVNO
        {
            set { _invno = value; }
            get { return _invno; }
        }
        private string _cargoid = "";
        [ModelDB]
        public string CARGOID
        {
            set { _cargoid = value; }
            get { return _cargoid; }
        }
        /// <summary>
        /// FEEKGS is stored alongside KGS, but neither is derived from the other. Both start at 0M
        /// and change only when set.
        /// </summary>
        private decimal _feekgs = 0M;
        [ModelDB]
        public decimal FEEKGS
        {
            set { _feekgs = value; }
            get { return _feekgs; }
        }
        private string _ordtype = "";
        [ModelDB]
        public string ORDTYPE
        {
            set { _ordtype = value; }
            get { return _ordtype; }
        }
        private string _orderno = "";
        [ModelDB]
        public string ORDERNO
        {
            set { _orderno = value; }
            get { return _orderno; }
        }

        /// <summary>
        /// ISVOU and VOUNO are independent: setting the flag does not require or produce a number,
        /// and the reverse is also true.
        /// </summary>
        private bool _isvou = false;
        [ModelDB]
        public bool ISVOU
        {
            set { _isvou = value; }
            get { return _isvou; }
        }
        private string _vouno = "";
        [ModelDB]
        public string VOUNO
        {
            set { _vouno = value; }
            get { return _vouno; }
        }


        private string _remark = "";
        [ModelDB]
        public string REMARK
        {
            set { _remark = value; }
            get { return _remark; }
        }


        private string _stlname = "";
        [ModelDB]
        public string STLNAME
        {
            set { _stlname = value; }
            get { return _stlname; }
        }
        /// <summary>
        /// Has no initializer, so it starts as null while STLNAME above starts empty.
        /// </summary>
        private string _stldate;
        [ModelDB]
        public string STLDATE
        {
            set { _stldate = value; }
            get { return _stldate; }
        }

        /// <summary>
        /// Operator and financial-staff contact details are flat strings starting empty, with no
        /// format check on the email, phone or fax values.
        /// </summary>
        private string _operatorcode = "";
        [ModelDB]
        public string OPERATORCODE
        {
            get { return _operatorcode; }
            set { _operatorcode = value; }
        }
        private string _operator = "";
        [ModelDB]
        public string OPERATOR
        {
            get { return _operator; }
            set { _operator = value; }
        }
        private string _operatoremail = "";
        [ModelDB]
        public string OPERATOREMAIL
        {
            get { return _operatoremail; }
            set { _operatoremail = value; }
        }
        private string _operatortel = "";
        [ModelDB]
        public string OPERATORTEL
        {
            get { return _operatortel; }
            set { _operatortel = value; }
        }
        private string _operatorfax = "";
        [ModelDB]
        public string OPERATORFAX
        {
            get { return _operatorfax; }
            set { _operatorfax = value; }
        }
        private string _financialstaffcode = "";
        [ModelDB]
        public string FINANCIALSTAFFCODE
        {
            get { return _financialstaffcode; }
            set { _financialstaffcode = value; }
        }
        private string _financialstaff = "";
        [ModelDB]
        public string FINANCIALSTAFF
        {
            get { return _financialstaff; }
            set { _financialstaff = value; }
        }
        private string _financialstaffemail = "";
        [ModelDB]
        public string FINANCIALSTAFFEMAIL
        {
            get { return _financialstaffemail; }
            set { _financialstaffemail = value; }
        }
        private string _financialstafftel = "";
        [ModelDB]
        public string FINANCIALSTAFFTEL
        {
            get { return _financialstafftel; }
            set { _financialstafftel = value; }
        }
        private string _financialstafffax = "";
        [ModelDB]
        public string FINANCIALSTAFFFAX
        {
            get { return _financialstafffax; }
            set { _financialstafffax = value; }
        }

        private string _CUSTOMNO = "";
        [ModelDB]
           public string CUSTOMNO
        {
            get { return _CUSTOMNO; }
            set { _CUSTOMNO = value; }
        }
        /// <summary>
        /// CUSTOMDATE, INSPECTIONDATE and CHANGEDOCDATE are set to null on purpose, while the
        /// matching number and text fields start empty. A date left unset stays null rather than
        /// becoming an empty string.
        /// </summary>
        private string _CUSTOMDATE = null;
        [ModelDB]
           public string CUSTOMDATE
        {
            get { return _CUSTOMDATE; }
            set { _CUSTOMDATE = value; }
        }
        private string _INSPECTIONNO = "";
        [ModelDB]
           public string INSPECTIONNO
        {
            get { return _INSPECTIONNO; }
            set { _INSPECTIONNO = value; }
        }
        private string _INSPECTIONDATE = null;
        [ModelDB]
           public string INSPECTIONDATE
        {
            get { return _INSPECTIONDATE; }
            set { _INSPECTIONDATE = value; }
        }
        private string _ENTERP = "";
        [ModelDB]
           public string ENTERP
        {
            get { return _ENTERP; }
            set { _ENTERP = value; }
        }
        private string _ENTERPID = "";
        [ModelDB]
           public string ENTERPID
        {
            get { return _ENTERPID; }
            set { _ENTERPID = value; }
        }
        private string _CHANGEDOCDATE = null;
        [ModelDB]
           public string CHANGEDOCDATE
        {
            get { return _CHANGEDOCDATE; }
            set { _CHANGEDOCDATE = value; }
        }
        private string _SERVICE = "";
        [ModelDB]
           public string SERVICE
        {
            get { return _SERVICE; }
            set { _SERVICE = value; }
        }
        /// <summary>
        /// Held as a string, not a number, so any arithmetic on it needs a parse that the caller
        /// handles.
        /// </summary>
        private string _CUSTOMVALUE = "";
        [ModelDB]
           public string CUSTOMVALUE
        {
            get { return _CUSTOMVALUE; }
            set { _CUSTOMVALUE = value; }
        }
        private string _CLASS = "";
        [ModelDB]
        public string CLASS
        {
            get { return _CLASS; }
            set { _CLASS = value; }
        }
        /// <summary>
        /// The ten IsSERVICE flags are strings defaulting to "0", not bools, and carry [ModelDB].
        /// Code that tests one compares text, so a value such as "1" or "true" is only meaningful
        /// to whoever reads it.
        /// </summary>
        private string _IsSERVICE1 = "0";
        [ModelDB]
        public string IsSERVICE1
        {
            get { return _IsSERVICE1; }
            set { _IsSERVICE1 = value; }
        }
        private string _IsSERVICE2 = "0";
        [ModelDB]
        public string IsSERVICE2
        {
            get { return _IsSERVICE2; }
            set { _IsSERVICE2 = value; }
        }
        private string _IsSERVICE3 = "0";
        [ModelDB]
        public string IsSERVICE3
        {
            get { return _IsSERVICE3; }
            set { _IsSERVICE3 = value; }
        }
        private string _IsSERVICE4 = "0";
        [ModelDB]
        public string IsSERVICE4
        {
            get { return _IsSERVICE4; }
            set { _IsSERVICE4 = value; }
        }
        private string _IsSERVICE5 = "0";
        [ModelDB]
        public string IsSERVICE5
        {
            get { return _IsSERVICE5; }
            set { _IsSERVICE5 = value; }
        }
        private string _IsSERVICE6 = "0";
        [ModelDB]
        public string IsSERVICE6
        {
            get { return _IsSERVICE6; }
            set { _IsSERVICE6 = value; }
        }
        private string _IsSERVICE7 = "0";
        [ModelDB]
        public string IsSERVICE7
        {
            get { return _IsSERVICE7; }
            set { _IsSERVICE7 = value; }
        }
        private string _IsSERVICE8 = "0";
        [ModelDB]
        public string IsSERVICE8
        {
            get { return _IsSERVICE8; }
            set { _IsSERVICE8 = value; }
        }
        private string _IsSERVICE9 = "0";
        [ModelDB]
        public string IsSERVICE9
        {
            get { return _IsSERVICE9; }
            set { _IsSERVICE9 = value; }
        }
        private string _IsSERVICE10 = "0";
        [ModelDB]
        public string IsSERVICE10
        {
            get { return _IsSERVICE10; }
            set { _IsSERVICE10 = value; }
        }
        /// <summary>
        /// SERVICE1 to SERVICE10 are untagged strings starting empty. They line up with IsSERVICE1
        /// to IsSERVICE10 only by number, since nothing in the class ties a text to its flag.
        /// </summary>
        private string _SERVICE1 = "";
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
        /// <summary>
        /// Untagged string starting empty; it exists only on the object.
        /// </summary>
        private string _FENPIAO = "";
        public string FENPIAO
        {
            get { return _FENPIAO; }
            set { _FENPIAO = value; }
        }
        /// <summary>
        /// TRADETYPE and TRADETERM are tagged free-text fields with no allowed-value check.
        /// </summary>
        private string _tradetype = "";
        [ModelDB]
        public string TRADETYPE
        {
            set { _tradetype = value; }
            get { return _tradetype; }
        }
        private string _tradeterm = "";
        [ModelDB]
        public string TRADETERM
        {
            set { _tradeterm = value; }
            get { return _tradeterm; }
        }

        /// <summary>
        /// DRFEESTATUS, CRFEESTATUS and ISPRINTPR are untagged strings starting empty, unlike
        /// FEESTATUS, which is a tagged bool.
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
        private string _ISPRINTPR = "";
        public string ISPRINTPR
        {
            get { return _ISPRINTPR; }
            set { _ISPRINTPR = value; }
        }
        /// <summary>
        /// The only constructor, run after all field initializers. Every instance, including those
        /// the JSON deserializer builds through this parameterless constructor, gets TableName
        /// op_airi.
        /// </summary>
        public MsOpAiri()
        {
            TableName = "op_airi";
        }

        /// <summary>
        /// Returns the literal BSNO, the name of the IsPrimary property. The string is not derived
        /// from the property, so renaming BSNO without editing it breaks the link.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BSNO";
        }
    }

    /// <summary>
    /// A second ModelObjectBillHead model. Its NOBILL, PKGS, KGS, CBM and FEEKGS properties are
    /// untagged, while CHANGEDOCDATE, SERVICE, CUSTOMVALUE and CLASS carry [ModelDB]. It has no
    /// constructor, so it never sets TableName itself.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsOpAiriSum : ModelObjectBillHead
    {
        /// <summary>
        /// NOBILL starts at 0. PKGS is an int and KGS, CBM and FEEKGS are decimals starting at 0M,
        /// the same types MsOpAiri uses, so values copy across without conversion.
        /// </summary>
        private int _nobill = 0;
        public int NOBILL
        {
            set { _nobill = value; }
            get { return _nobill; }
        }
        private int _pkgs = 0;
        public int PKGS
        {
            set { _pkgs = value; }
            get { return _pkgs; }
        }
        private decimal _kgs = 0M;
        public decimal KGS
        {
            set { _kgs = value; }
            get { return _kgs; }
        }
        private decimal _cbm = 0M;
        public decimal CBM
        {
            set { _cbm = value; }
            get { return _cbm; }
        }
        private decimal _FEEKGS = 0M;
        public decimal FEEKGS
        {
            set { _FEEKGS = value; }
            get { return _FEEKGS; }
        }
        /// <summary>
        /// Has no initializer and starts as null, as it does in MsOpAiri. SERVICE, CUSTOMVALUE and
        /// CLASS below start as empty strings.
        /// </summary>
        private string _CHANGEDOCDATE;
        [ModelDB]
        public string CHANGEDOCDATE
        {
            get { return _CHANGEDOCDATE; }
            set { _CHANGEDOCDATE = value; }
        }
        private string _service = "";
        [ModelDB]
        public string SERVICE
        {
            get { return _service; }
            set { _service = value; }
        }
        private string _customvalue = "";
        [ModelDB]
        public string CUSTOMVALUE
        {
            get { return _customvalue; }
            set { _customvalue = value; }
        }
        /// <summary>
        /// Tagged string starting empty, mirroring CLASS on MsOpAiri.
        /// </summary>
        private string _class = "";
        [ModelDB]
        public string CLASS
        {
            get { return _class; }
            set { _class = value; }
        }
    }
}
