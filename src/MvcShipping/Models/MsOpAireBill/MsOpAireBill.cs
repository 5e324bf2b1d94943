/*
 * Holds one air bill record as a flat set of string properties that map onto the op_aire_bill
 * table through ModelDBAttribute markers. AS_ID is the primary key and BSNO is the join key. The
 * constructor names the table, and GetBillNoFieldName names the bill number field; both feed the
 * ModelObjectBillHead base. No property has logic: every getter returns its backing field and
 * every setter stores the value as given. Quantities, prices and dates therefore all travel as
 * text, and any parsing or arithmetic happens outside this class.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpAireBill
{
    /// <summary>
    /// With no arguments, [JsonObject] leaves Newtonsoft in opt-out mode, so every public property
    /// below is serialized under its property name unless marked otherwise.
    /// </summary>
    [JsonObject]
    public class MsOpAireBill : ModelObjectBillHead
    {
        /// <summary>
        /// The table name is set here and nowhere else in the class, so it must match the database
        /// table exactly for the base class to address the right table.
        /// </summary>
        public MsOpAireBill()
        {
            this.TableName = "op_aire_bill";
        }

        /// <summary>
        /// Returns the literal property name AS_ID, so the record's own primary key doubles as its
        /// bill number. Renaming AS_ID without changing this string would leave the two out of
        /// step.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "AS_ID";
        }

        /// <summary>
        /// Each new instance gets a fresh GUID string in the 36-character hyphenated 8-4-4-4-12
        /// form, so a bill built in code has a unique key before saving. A deserializer or caller
        /// that assigns AS_ID replaces it.
        /// </summary>
        private string _as_id = System.Guid.NewGuid().ToString();
        /// <summary> AS_ID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.PrimaryAuto | ModelDBOprationType.PrimaryWhere, IsPrimary = true)]
        public string AS_ID
        {
            get { return _as_id; }
            set { _as_id = value; }
        }
        /// <summary>
        /// Marked with the JoinKey operation type rather than as primary. Unlike AS_ID it has no
        /// generated default and starts as an empty string.
        /// </summary>
        private string _bsno = "";
        /// <summary> Jobnumber
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.JoinKey)]
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }
        /// <summary>
        /// Plain string columns like this start as empty strings rather than null, so a freshly
        /// built bill serializes such fields as "" until they are set.
        /// </summary>
        private string _mblno = "";
        /// <summary> MBLNO
        /// </summary>
        [ModelDBAttribute]
        public string MBLNO
        {
            get { return _mblno; }
            set { _mblno = value; }
        }
        private string _hblno = "";
        /// <summary> HBLNO
        /// </summary>
        [ModelDBAttribute]
        public string HBLNO
        {
            get { return _hblno; }
            set { _hblno = value; }
        }
        private string _template = "";
        [ModelDBAttribute]
        public string TEMPLATE
        {
            get { return _template; }
            set { _template = value; }
        }
        private string _billtype = "";
        [ModelDBAttribute]
        public string BILLTYPE
        {
            get { return _billtype; }
            set { _billtype = value; }
        }
        private string _inputby = "";
        [ModelDBAttribute]
        public string INPUTBY
        {
            get { return _inputby; }
            set { _inputby = value; }
        }
        /// <summary>
        /// The parties come in pairs of an ID column and a text column, such as SHIPPERID with
        /// SHIPPER. The class keeps each pair independent, so changing one never updates the other.
        /// </summary>
        private string _shipperid = "";
        [ModelDBAttribute]
        public string SHIPPERID
        {
            get { return _shipperid; }
            set { _shipperid = value; }
        }
        private string _consigneeid = "";
        [ModelDBAttribute]
        public string CONSIGNEEID
        {
            get { return _consigneeid; }
            set { _consigneeid = value; }
        }
        private string _notifypartyid = "";
        [ModelDBAttribute]
        public string NOTIFYPARTYID
        {
            get { return _notifypartyid; }
            set { _notifypartyid = value; }
        }
        private string _shipper = "";
        [ModelDBAttribute]
        public string SHIPPER
        {
            get { return _shipper; }
            set { _shipper = value; }
        }
        private string _consignee = "";
        [ModelDBAttribute]
        public string CONSIGNEE
        {
            get { return _consignee; }
            set { _consignee = value; }
        }
        private string _notifyparty = "";
        [ModelDBAttribute]
        public string NOTIFYPARTY
        {
            get { return _notifyparty; }
            set { _notifyparty = value; }
        }
        /// <summary>
        /// AGENTID and AGENT follow the same ID-plus-text pairing as the parties, with nothing
        /// keeping them in step.
        /// </summary>
        private string _agentid = "";
        /// <summary> AGENTID
        /// </summary>
        [ModelDBAttribute]
        public string AGENTID
        {
            get { return _agentid; }
            set { _agentid = value; }
        }
        private string _agent = "";
        [ModelDBAttribute]
        public string AGENT
        {
            get { return _agent; }
            set { _agent = value; }
        }
        private string _vessel = "";
        [ModelDBAttribute]
        public string VESSEL
        {
            get { return _vessel; }
            set { _vessel = value; }
        }
        /// <summary>
        /// ETD, ETA and ISSUEDATE are the only fields here without an initializer, so they start as
        /// null rather than empty. Code reading them from a new bill must allow for null, and no
        /// date format is enforced on the text.
        /// </summary>
        private string _etd;
        [ModelDBAttribute]
        public string ETD
        {
            get { return _etd; }
            set { _etd = value; }
        }
        private string _eta;
        [ModelDBAttribute]
        public string ETA
        {
            get { return _eta; }
            set { _eta = value; }
        }
        /// <summary>
        /// Ports use the same pairing of an ID column with a name column, both empty by default.
        /// </summary>
        private string _portloadid = "";
        [ModelDBAttribute]
        public string PORTLOADID
        {
            get { return _portloadid; }
            set { _portloadid = value; }
        }
        private string _portload = "";
        [ModelDBAttribute]
        public string PORTLOAD
        {
            get { return _portload; }
            set { _portload = value; }
        }
        private string _portdischargeid = "";
        [ModelDBAttribute]
        public string PORTDISCHARGEID
        {
            get { return _portdischargeid; }
            set { _portdischargeid = value; }
        }
        private string _portdischarge = "";
        [ModelDBAttribute]
        public string PORTDISCHARGE
        {
            get { return _portdischarge; }
            set { _portdischarge = value; }
        }
        private string _issueby = "";
        [ModelDBAttribute]
        public string ISSUEBY
        {
            get { return _issueby; }
            set { _issueby = value; }
        }
        /// <summary>
        /// Starts as null, like ETD and ETA.
        /// </summary>
        private string _issuedate;
        [ModelDBAttribute]
        public string ISSUEDATE
        {
            get { return _issuedate; }
            set { _issuedate = value; }
        }
        private string _issueplace = "";
        [ModelDBAttribute]
        public string ISSUEPLACE
        {
            get { return _issueplace; }
            set { _issueplace = value; }
        }
        /// <summary>
        /// Defaults to "PP", as does OTFRT, so a new bill carries that value in both unless a
        /// caller overrides it. No check limits either to a fixed set of values.
        /// </summary>
        private string _blfrt = "PP";
        [ModelDBAttribute]
        public string BLFRT
        {
            get { return _blfrt; }
            set { _blfrt = value; }
        }
        private string _otfrt = "PP";
        [ModelDBAttribute]
        public string OTFRT
        {
            get { return _otfrt; }
            set { _otfrt = value; }
        }
        private string _airlines = "";
        /// <summary> AIRLINES
        /// </summary>
        [ModelDBAttribute]
        public string AIRLINES
        {
            get { return _airlines; }
            set { _airlines = value; }
        }
        private string _iatano = "";
        /// <summary> IATANO
        /// </summary>
        [ModelDBAttribute]
        public string IATANO
        {
            get { return _iatano; }
            set { _iatano = value; }
        }
        private string _accountcode = "";
        /// <summary> ACCOUNTCODE
        /// </summary>
        [ModelDBAttribute]
        public string ACCOUNTCODE
        {
            get { return _accountcode; }
            set { _accountcode = value; }
        }
        private string _accountinfo = "";
        /// <summary> ACCOUNTINFO
        /// </summary>
        [ModelDBAttribute]
        public string ACCOUNTINFO
        {
            get { return _accountinfo; }
            set { _accountinfo = value; }
        }
        private string _handinginfo = "";
        /// <summary> HANDINGINFO
        /// </summary>
        [ModelDBAttribute]
        public string HANDINGINFO
        {
            get { return _handinginfo; }
            set { _handinginfo = value; }
        }
        /// <summary>
        /// Currency is a free string with an empty default, and none of the amount properties below
        /// refers to it.
        /// </summary>
        private string _curr = "";

        [ModelDBAttribute]
        public string CURR
        {
            get { return _curr; }
            set { _curr = value; }
        }
        private string _transtatement = "";
        /// <summary> TRANSTATEMENT
        /// </summary>
        [ModelDBAttribute]
        public string TRANSTATEMENT
        {
            get { return _transtatement; }
            set { _transtatement = value; }
        }
        private string _customstatement = "";
        /// <summary> CUSTOMSTATEMENT
        /// </summary>
        [ModelDBAttribute]
        public string CUSTOMSTATEMENT
        {
            get { return _customstatement; }
            set { _customstatement = value; }
        }



        /// <summary>
        /// INAMOUNT is backed by a field named _insuranceer; Newtonsoft writes the property name
        /// INAMOUNT, never the field name.
        /// </summary>
        private string _insuranceer = "";

        [ModelDBAttribute]
        public string INAMOUNT
        {
            get { return _insuranceer; }
            set { _insuranceer = value; }
        }
        private string _class = "";

        [ModelDBAttribute]
        public string CLASS
        {
            get { return _class; }
            set { _class = value; }
        }
        /// <summary>
        /// FEEKGS, PRICE, TTLFREIGHT and TOTALAMOUNT default to the text "0", and nothing in this
        /// class derives one from another. For example, setting FEEKGS to "100" and PRICE to "2.5"
        /// leaves TTLFREIGHT at "0" until a caller sets it.
        /// </summary>
        private string _feekgs = "0";

        [ModelDBAttribute]
        public string FEEKGS
        {
            get { return _feekgs; }
            set { _feekgs = value; }
        }
        private string _price = "0";

        [ModelDBAttribute]
        public string PRICE
        {
            get { return _price; }
            set { _price = value; }
        }
        private string _ttlfreight = "0";

        [ModelDBAttribute]
        public string TTLFREIGHT
        {
            get { return _ttlfreight; }
            set { _ttlfreight = value; }
        }
        private string _totalamount = "0";

        [ModelDBAttribute]
        public string TOTALAMOUNT
        {
            get { return _totalamount; }
            set { _totalamount = value; }
        }
        /// <summary>
        /// OTFEE is a single text column separate from the eight numbered fee slots further down;
        /// nothing here keeps it in step with them.
        /// </summary>
        private string _otfee = "";

        [ModelDBAttribute]
        public string OTFEE
        {
            get { return _otfee; }
            set { _otfee = value; }
        }
        private string _marks = "";

        [ModelDBAttribute]
        public string MARKS
        {
            get { return _marks; }
            set { _marks = value; }
        }
        private string _description = "";

        [ModelDBAttribute]
        public string DESCRIPTION
        {
            get { return _description; }
            set { _description = value; }
        }
        /// <summary>
        /// PKGS, CBM and KGS also hold numbers as strings defaulting to "0", while KINDPKGS, UNIT
        /// and GOODSNAME default to empty. A value such as "12.5" is stored verbatim, with no
        /// parsing or range check.
        /// </summary>
        private string _pkgs = "0";

        [ModelDBAttribute]
        public string PKGS
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }
        private string _kindpkgs = "";

        [ModelDBAttribute]
        public string KINDPKGS
        {
            get { return _kindpkgs; }
            set { _kindpkgs = value; }
        }
        private string _unit = "";

        [ModelDBAttribute]
        public string UNIT
        {
            get { return _unit; }
            set { _unit = value; }
        }
        private string _cbm = "0";

        [ModelDBAttribute]
        public string CBM
        {
            get { return _cbm; }
            set { _cbm = value; }
        }
        private string _goodsname = "";

        [ModelDBAttribute]
        public string GOODSNAME
        {
            get { return _goodsname; }
            set { _goodsname = value; }
        }
        private string _kgs = "0";

        [ModelDBAttribute]
        public string KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }
        /// <summary>
        /// The charge columns come as P and C pairs, from PFREIGHT and CFREIGHT through PTOTAL and
        /// CTOTAL. All of them default to empty rather than "0", so parsing them as numbers on a
        /// new bill meets an empty string.
        /// </summary>
        private string _pfreight = "";

        [ModelDBAttribute]
        public string PFREIGHT
        {
            get { return _pfreight; }
            set { _pfreight = value; }
        }
        private string _cfreight = "";

        [ModelDBAttribute]
        public string CFREIGHT
        {
            get { return _cfreight; }
            set { _cfreight = value; }
        }
        private string _pstatement = "";

        [ModelDBAttribute]
        public string PSTATEMENT
        {
            get { return _pstatement; }
            set { _pstatement = value; }
        }
        private string _cstatement = "";

        [ModelDBAttribute]
        public string CSTATEMENT
        {
            get { return _cstatement; }
            set { _cstatement = value; }
        }
        private string _ptax = "";

        [ModelDBAttribute]
        public string PTAX
        {
            get { return _ptax; }
            set { _ptax = value; }
        }
        private string _ctax = "";

        [ModelDBAttribute]
        public string CTAX
        {
            get { return _ctax; }
            set { _ctax = value; }
        }
        private string _pOTFREIGHT = "";

        [ModelDBAttribute]
        public string POTFREIGHT
        {
            get { return _pOTFREIGHT; }
            set { _pOTFREIGHT = value; }
        }
        private string _cOTFREIGHT = "";

        [ModelDBAttribute]
        public string COTFREIGHT
        {
            get { return _cOTFREIGHT; }
            set { _cOTFREIGHT = value; }
        }
        private string _pCARRIEROT = "";

        [ModelDBAttribute]
        public string PCARRIEROT
        {
            get { return _pCARRIEROT; }
            set { _pCARRIEROT = value; }
        }
        private string _cCARRIEROT = "";

        [ModelDBAttribute]
        public string CCARRIEROT
        {
            get { return _cCARRIEROT; }
            set { _cCARRIEROT = value; }
        }
        /// <summary>
        /// PTOTAL and CTOTAL are stored values, not sums: setting the other P or C columns does not
        /// change them.
        /// </summary>
        private string _pTOTAL = "";

        [ModelDBAttribute]
        public string PTOTAL
        {
            get { return _pTOTAL; }
            set { _pTOTAL = value; }
        }
        private string _cTOTAL = "";

        [ModelDBAttribute]
        public string CTOTAL
        {
            get { return _cTOTAL; }
            set { _cTOTAL = value; }
        }




        /// <summary>
        /// OTFEE1 to OTFEE8 each pair a text column, empty by default, with an OTFEEnAMOUNT column
        /// defaulting to "0". The slots are fixed at eight, so a ninth entry needs a new property
        /// pair here.
        /// </summary>
        private string _otfee1 = "";
        /// <summary> OTFEE1
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE1
        {
            get { return _otfee1; }
            set { _otfee1 = value; }
        }
        /// <summary>
        /// The amount defaults to "0" while the matching OTFEE1 label defaults to empty, so an
        /// unused slot reads as an empty name with a zero amount.
        /// </summary>
        private string _otfee1amount = "0";
        /// <summary> OTFEE1AMOUNT
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE1AMOUNT
        {
            get { return _otfee1amount; }
            set { _otfee1amount = value; }
        }
        private string _otfee2 = "";
        /// <summary> OTFEE2
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE2
        {
            get { return _otfee2; }
            set { _otfee2 = value; }
        }
        private string _otfee2amount = "0";
        /// <summary> OTFEE2AMOUNT
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE2AMOUNT
        {
            get { return _otfee2amount; }
            set { _otfee2amount = value; }
        }
        private string _otfee3 = "";
        /// <summary> OTFEE3
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE3
        {
            get { return _otfee3; }
            set { _otfee3 = value; }
        }
        private string _otfee3amount = "0";
        /// <summary> OTFEE3AMOUNT
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE3AMOUNT
        {
            get { return _otfee3amount; }
            set { _otfee3amount = value; }
        }
        private string _otfee4 = "";
        /// <summary> OTFEE4
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE4
        {
            get { return _otfee4; }
            set { _otfee4 = value; }
        }
        private string _otfee4amount = "0";
        /// <summary> OTFEE4AMOUNT
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE4AMOUNT
        {
            get { return _otfee4amount; }
            set { _otfee4amount = value; }
        }
        private string _otfee5 = "";
        /// <summary> OTFEE5
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE5
        {
            get { return _otfee5; }
            set { _otfee5 = value; }
        }
        private string _otfee5amount = "0";
        /// <summary> OTFEE5AMOUNT
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE5AMOUNT
        {
            get { return _otfee5amount; }
            set { _otfee5amount = value; }
        }
        private string _otfee6 = "";
        /// <summary> OTFEE6
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE6
        {
            get { return _otfee6; }
            set { _otfee6 = value; }
        }
        private string _otfee6amount = "0";
        /// <summary> OTFEE6AMOUNT
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE6AMOUNT
        {
            get { return _otfee6amount; }
            set { _otfee6amount = value; }
        }
        private string _otfee7 = "";
        /// <summary> OTFEE7
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE7
        {
            get { return _otfee7; }
            set { _otfee7 = value; }
        }
        private string _otfee7amount = "0";
        /// <summary> OTFEE7AMOUNT
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE7AMOUNT
        {
            get { return _otfee7amount; }
            set { _otfee7amount = value; }
        }
        private string _otfee8 = "";
        /// <summary> OTFEE8
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE8
        {
            get { return _otfee8; }
            set { _otfee8 = value; }
        }
        /// <summary>
        /// Last of the eight slots; nothing in this class adds any slot's amount into TOTALAMOUNT
        /// or the P and C totals.
        /// </summary>
        private string _otfee8amount = "0";
        /// <summary> OTFEE8AMOUNT
        /// </summary>
        [ModelDBAttribute]
        public string OTFEE8AMOUNT
        {
            get { return _otfee8amount; }
            set { _otfee8amount = value; }
        }


    }
}
