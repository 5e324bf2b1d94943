/*
 * Holds two JSON-serializable shapes. MsOpSeaeBill maps one row of op_seae_billmanage, keyed by
 * AS_ID, with bill numbers, parties, vessel and voyage, ports and places, issue details and cargo
 * figures. Its constructor gives the ModelObjectBillHead base the table name, and
 * GetBillNoFieldName reports AS_ID as the bill-number field. Most string fields start as "", the
 * four date-like fields start as null, and each party or place is stored as an independent ID/text
 * pair. MsOpSeaeCustomStatus is a separate plain object with no table or database attributes,
 * pairing five boolean flags with five strings.
 */
using System;
using System.Linq;
using HcUtility;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpSeaeBill
{
    [JsonObject]
    public class MsOpSeaeBill : ModelObjectBillHead
    {
        /// <summary>
        /// The table name is assigned in the constructor, so every instance targets
        /// op_seae_billmanage from the moment it is built.
        /// </summary>
        public MsOpSeaeBill()
        {
            TableName = "op_seae_billmanage";
        }

        /// <summary>
        /// AS_ID is flagged IsPrimary with MDBType InsertEqUpdatePrimaryKey, but nothing in this
        /// class generates a value for it, so it stays "" until a caller sets it.
        /// </summary>
        private string _as_id = "";

        [ModelDBAttribute(MDBType = ModelDBOprationType.InsertEqUpdatePrimaryKey, IsPrimary = true)]
        public string AS_ID
        {
            get { return _as_id; }
            set { _as_id = value; }
        }

        /// <summary>
        /// BSNO defaults to "topseae" followed by a lowercase hyphenated GUID, 7 + 36 = 43
        /// characters, as in "topseae" + "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx"; each new instance
        /// gets a different value unless the setter overwrites it.
        /// </summary>
        private string _bsno = string.Concat("topseae", System.Guid.NewGuid().ToString());

        /// <summary>
        /// BSNO is the only property in this class whose attribute sets MDBType to InsertNoUpdate;
        /// the class itself still lets callers change it at any time through the setter.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.InsertNoUpdate)]
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }

        private string _custno = "";

        [ModelDBAttribute()]
        public string CUSTNO
        {
            get { return _custno; }
            set { _custno = value; }
        }

        private string _mblno = "";

        [ModelDBAttribute()]
        public string MBLNO
        {
            get { return _mblno; }
            set { _mblno = value; }
        }

        private string _hblno = "";

        [ModelDBAttribute()]
        public string HBLNO
        {
            get { return _hblno; }
            set { _hblno = value; }
        }

        private string _ORDERCONTENT = "";

        [ModelDBAttribute()]
        public string ORDERCONTENT
        {
            get { return _ORDERCONTENT; }
            set { _ORDERCONTENT = value; }
        }

        private string _ORDERCORP = "";

        [ModelDBAttribute()]
        public string ORDERCORP
        {
            get { return _ORDERCORP; }
            set { _ORDERCORP = value; }
        }

        private string _template = "";

        [ModelDBAttribute()]
        public string TEMPLATE
        {
            get { return _template; }
            set { _template = value; }
        }

        private string _billtype = "";

        [ModelDBAttribute()]
        public string BILLTYPE
        {
            get { return _billtype; }
            set { _billtype = value; }
        }

        private string _inputby = "";

        [ModelDBAttribute()]
        public string INPUTBY
        {
            get { return _inputby; }
            set { _inputby = value; }
        }

        /// <summary>
        /// Each party appears twice, as an ID (SHIPPERID, CONSIGNEEID, NOTIFYPARTYID) and as text
        /// (SHIPPER, CONSIGNEE, NOTIFYPARTY); the setters copy nothing between them, so updating
        /// one leaves its partner unchanged.
        /// </summary>
        private string _shipperid = "";

        [ModelDBAttribute()]
        public string SHIPPERID
        {
            get { return _shipperid; }
            set { _shipperid = value; }
        }

        private string _consigneeid = "";

        [ModelDBAttribute()]
        public string CONSIGNEEID
        {
            get { return _consigneeid; }
            set { _consigneeid = value; }
        }

        private string _notifypartyid = "";

        [ModelDBAttribute()]
        public string NOTIFYPARTYID
        {
            get { return _notifypartyid; }
            set { _notifypartyid = value; }
        }

        private string _shipper = "";

        [ModelDBAttribute()]
        public string SHIPPER
        {
            get { return _shipper; }
            set { _shipper = value; }
        }

        private string _consignee = "";

        [ModelDBAttribute()]
        public string CONSIGNEE
        {
            get { return _consignee; }
            set { _consignee = value; }
        }

        private string _notifyparty = "";

        [ModelDBAttribute()]
        public string NOTIFYPARTY
        {
            get { return _notifyparty; }
            set { _notifyparty = value; }
        }

        /// <summary>
        /// AGENTID and AGENT follow the same ID/text pattern; both default to "" and neither is
        /// checked against the other.
        /// </summary>
        private string _agentid = "";

        [ModelDBAttribute()]
        public string AGENTID
        {
            get { return _agentid; }
            set { _agentid = value; }
        }

        private string _agent = "";

        [ModelDBAttribute()]
        public string AGENT
        {
            get { return _agent; }
            set { _agent = value; }
        }

        private string _yard = "";

        [ModelDBAttribute()]
        public string YARD
        {
            get { return _yard; }
            set { _yard = value; }
        }

        private string _vessel = "";

        [ModelDBAttribute()]
        public string VESSEL
        {
            get { return _vessel; }
            set { _vessel = value; }
        }

        private string _voyno = "";

        [ModelDBAttribute()]
        public string VOYNO
        {
            get { return _voyno; }
            set { _voyno = value; }
        }

        /// <summary>
        /// ETD, CLOSINGDATE and ETA have no initializer, so unlike the surrounding strings they
        /// read null, not "", on a new instance; code that calls string methods on them must allow
        /// for null, and no date format is parsed or checked here.
        /// </summary>
        private string _etd;

        [ModelDBAttribute()]
        public string ETD
        {
            get { return _etd; }
            set { _etd = value; }
        }

        private string _closingdate;

        [ModelDBAttribute()]
        public string CLOSINGDATE
        {
            get { return _closingdate; }
            set { _closingdate = value; }
        }

        private string _eta;

        [ModelDBAttribute()]
        public string ETA
        {
            get { return _eta; }
            set { _eta = value; }
        }

        private string _placereceipt = "";

        [ModelDBAttribute()]
        public string PLACERECEIPT
        {
            get { return _placereceipt; }
            set { _placereceipt = value; }
        }

        /// <summary>
        /// PORTLOADID and PORTLOAD, and the discharge, delivery and destination pairs after them,
        /// are stored independently, so nothing here checks that an ID matches its text.
        /// </summary>
        private string _portloadid = "";

        [ModelDBAttribute()]
        public string PORTLOADID
        {
            get { return _portloadid; }
            set { _portloadid = value; }
        }

        private string _portload = "";

        [ModelDBAttribute()]
        public string PORTLOAD
        {
            get { return _portload; }
            set { _portload = value; }
        }

        private string _portdischargeid = "";

        [ModelDBAttribute()]
        public string PORTDISCHARGEID
        {
            get { return _portdischargeid; }
            set { _portdischargeid = value; }
        }

        private string _portdischarge = "";

        [ModelDBAttribute()]
        public string PORTDISCHARGE
        {
            get { return _portdischarge; }
            set { _portdischarge = value; }
        }

        private string _placedeliveryid = "";

        [ModelDBAttribute()]
        public string PLACEDELIVERYID
        {
            get { return _placedeliveryid; }
            set { _placedeliveryid = value; }
        }

        private string _placedelivery = "";

        [ModelDBAttribute()]
        public string PLACEDELIVERY
        {
            get { return _placedelivery; }
            set { _placedelivery = value; }
        }

        private string _destinationid = "";

        [ModelDBAttribute()]
        public string DESTINATIONID
        {
            get { return _destinationid; }
            set { _destinationid = value; }
        }

        private string _destination = "";

        [ModelDBAttribute()]
        public string DESTINATION
        {
            get { return _destination; }
            set { _destination = value; }
        }

        private string _nobill = "";

        [ModelDBAttribute()]
        public string NOBILL
        {
            get { return _nobill; }
            set { _nobill = value; }
        }

        private string _issuetype = "";

        [ModelDBAttribute()]
        public string ISSUETYPE
        {
            get { return _issuetype; }
            set { _issuetype = value; }
        }

        /// <summary>
        /// ISSUEDATE is the fourth date-like string left null by default, alongside ETD,
        /// CLOSINGDATE and ETA.
        /// </summary>
        private string _issuedate;

        [ModelDBAttribute()]
        public string ISSUEDATE
        {
            get { return _issuedate; }
            set { _issuedate = value; }
        }

        private string _issueplace = "";

        [ModelDBAttribute()]
        public string ISSUEPLACE
        {
            get { return _issueplace; }
            set { _issueplace = value; }
        }

        private string _blfrt = "";

        [ModelDBAttribute()]
        public string BLFRT
        {
            get { return _blfrt; }
            set { _blfrt = value; }
        }

        private string _prepardat = "";

        [ModelDBAttribute()]
        public string PREPARDAT
        {
            get { return _prepardat; }
            set { _prepardat = value; }
        }

        private string _payableat = "";

        [ModelDBAttribute()]
        public string PAYABLEAT
        {
            get { return _payableat; }
            set { _payableat = value; }
        }

        /// <summary>
        /// Besides BSNO, SERVICE is the only field with a non-empty literal default, "CY-CY", so a
        /// new bill carries that value until a caller replaces it.
        /// </summary>
        private string _service = "CY-CY";

        [ModelDBAttribute()]
        public string SERVICE
        {
            get { return _service; }
            set { _service = value; }
        }

        private string _marks = "";

        [ModelDBAttribute()]
        public string MARKS
        {
            get { return _marks; }
            set { _marks = value; }
        }

        private string _cntrsealno = "";

        [ModelDBAttribute()]
        public string CNTRSEALNO
        {
            get { return _cntrsealno; }
            set { _cntrsealno = value; }
        }

        /// <summary>
        /// NOPKGS, GROSSWEIGHT and MEASUREMENT are strings, whereas PKGS, KGS and CBM are numeric;
        /// no property here converts or copies between the string and numeric fields, so each side
        /// must be set on its own.
        /// </summary>
        private string _nopkgs = "";

        [ModelDBAttribute()]
        public string NOPKGS
        {
            get { return _nopkgs; }
            set { _nopkgs = value; }
        }

        private string _description = "";

        [ModelDBAttribute()]
        public string DESCRIPTION
        {
            get { return _description; }
            set { _description = value; }
        }

        private string _grossweight = "";

        [ModelDBAttribute()]
        public string GROSSWEIGHT
        {
            get { return _grossweight; }
            set { _grossweight = value; }
        }

        private string _measurement = "";

        [ModelDBAttribute()]
        public string MEASUREMENT
        {
            get { return _measurement; }
            set { _measurement = value; }
        }

        /// <summary>
        /// PKGS is an int starting at 0, so a new bill reads zero rather than null; the setter
        /// accepts any int, including negatives.
        /// </summary>
        private int _pkgs = 0;

        [ModelDBAttribute()]
        public int PKGS
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }

        private string _kindpkgs = "";

        [ModelDBAttribute()]
        public string KINDPKGS
        {
            get { return _kindpkgs; }
            set { _kindpkgs = value; }
        }

        /// <summary>
        /// CBM and KGS are decimals defaulting to 0.00M; no range or precision rule is enforced in
        /// their setters.
        /// </summary>
        private decimal _cbm = 0.00M;

        [ModelDBAttribute()]
        public decimal CBM
        {
            get { return _cbm; }
            set { _cbm = value; }
        }

        private string _totalno = "";

        [ModelDBAttribute()]
        public string TOTALNO
        {
            get { return _totalno; }
            set { _totalno = value; }
        }

        private string _cntrno = "";

        [ModelDBAttribute()]
        public string CNTRNO
        {
            get { return _cntrno; }
            set { _cntrno = value; }
        }

        private string _cntrtotal = "";

        [ModelDBAttribute()]
        public string CNTRTOTAL
        {
            get { return _cntrtotal; }
            set { _cntrtotal = value; }
        }

        private string _goodsname = "";

        [ModelDBAttribute()]
        public string GOODSNAME
        {
            get { return _goodsname; }
            set { _goodsname = value; }
        }

        private decimal _kgs = 0.00M;

        [ModelDBAttribute()]
        public decimal KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }

        /// <summary>
        /// PLACERECEIPTID sits apart from PLACERECEIPT at the end of the class, but the two form
        /// the same ID/text pair as the other places and both default to "".
        /// </summary>
        private string _placereceiptid = "";

        [ModelDBAttribute()]
        public string PLACERECEIPTID
        {
            get { return _placereceiptid; }
            set { _placereceiptid = value; }
        }

        /// <summary>
        /// Answers the base class with the literal "AS_ID", the same property that carries
        /// IsPrimary, rather than BSNO.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "AS_ID";
        }
    }

    /// <summary>
    /// Does not derive from ModelObjectBillHead and has no TableName or ModelDBAttribute, so it is
    /// only a JSON-serializable carrier; every flag starts false and every string starts as "".
    /// </summary>
    [JsonObject]
    public class MsOpSeaeCustomStatus
    {
        /// <summary>
        /// Each flag and its string are separate fields; setting ISPREPARED does not touch
        /// PREPAREDSTR, so a caller that wants them to agree must set both.
        /// </summary>
        private bool _isprepared = false;

        public bool ISPREPARED
        {
            get { return _isprepared; }
            set { _isprepared = value; }
        }

        private string _PREPAREDSTR = "";

        public string PREPAREDSTR
        {
            get { return _PREPAREDSTR; }
            set { _PREPAREDSTR = value; }
        }

        private bool _isarrival = false;

        public bool ISARRIVAL
        {
            get { return _isarrival; }
            set { _isarrival = value; }
        }

        private string _ARRIVALSTR = "";

        public string ARRIVALSTR
        {
            get { return _ARRIVALSTR; }
            set { _ARRIVALSTR = value; }
        }

        /// <summary>
        /// ISCUSTOMCLEAR/CUSTOMCLEARSTR, ISBILLCLEAR/BILLCLEARSTR and ISLOADCLEAR/LOADCLEARSTR
        /// follow the same independent flag-and-string pattern as the two pairs above.
        /// </summary>
        private bool _ISCUSTOMCLEAR = false;

        public bool ISCUSTOMCLEAR
        {
            get { return _ISCUSTOMCLEAR; }
            set { _ISCUSTOMCLEAR = value; }
        }

        private string _CUSTOMCLEARSTR = "";

        public string CUSTOMCLEARSTR
        {
            get { return _CUSTOMCLEARSTR; }
            set { _CUSTOMCLEARSTR = value; }
        }

        private bool _ISBILLCLEAR = false;

        public bool ISBILLCLEAR
        {
            get { return _ISBILLCLEAR; }
            set { _ISBILLCLEAR = value; }
        }

        private string _BILLCLEARSTR = "";

        public string BILLCLEARSTR
        {
            get { return _BILLCLEARSTR; }
            set { _BILLCLEARSTR = value; }
        }

        private bool _ISLOADCLEAR = false;

        public bool ISLOADCLEAR
        {
            get { return _ISLOADCLEAR; }
            set { _ISLOADCLEAR = value; }
        }

        private string _LOADCLEARSTR = "";

        public string LOADCLEARSTR
        {
            get { return _LOADCLEARSTR; }
            set { _LOADCLEARSTR = value; }
        }

    }
}
