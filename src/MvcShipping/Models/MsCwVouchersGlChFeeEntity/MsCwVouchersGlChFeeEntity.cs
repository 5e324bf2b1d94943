/*
 * Describes one fee row as a flat data object. The constructor binds it to the table name VW_FEE,
 * and it inherits from ModelObjectBillHead. Every property is a string backed by a field that
 * starts as the empty string. Each property carries a [ModelDB] attribute; only GID's attribute
 * adds KeyHasValue and IsPrimary. GetBillNoFieldName reports "GID", so the bill-number field name
 * and the primary-key property are the same member, and the two must be renamed together.
 */
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsCwVouchersGlChFeeEntity
{
    /// <summary>
    /// JsonObject applies Newtonsoft.Json's default opt-out member serialization, so the public
    /// properties declared here are written out unless a member is explicitly excluded.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsCwVouchersGlChFeeEntity : ModelObjectBillHead
    {
        public MsCwVouchersGlChFeeEntity()
        {
            // The constructor assigns a fixed literal to the inherited TableName. Every instance
            // therefore reports VW_FEE until other code overwrites TableName after construction.
            TableName = "VW_FEE";
        }


        /// <summary>
        /// Every backing field in this class starts as "", so a freshly built object returns the
        /// empty string, not null, from every getter. A getter returns null only after null is
        /// passed through its setter.
        /// </summary>
        private string _bsno = "";

        [ModelDB]
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }

        private string _oplb = "";

        [ModelDB]
        public string OPLB
        {
            get { return _oplb; }
            set { _oplb = value; }
        }

        private string _oplbname = "";

        [ModelDB]
        public string OPLBNAME
        {
            get { return _oplbname; }
            set { _oplbname = value; }
        }

        private string _mblno = "";

        [ModelDB]
        public string MBLNO
        {
            get { return _mblno; }
            set { _mblno = value; }
        }

        private string _contractno = "";

        [ModelDB]
        public string CONTRACTNO
        {
            get { return _contractno; }
            set { _contractno = value; }
        }

        /// <summary>
        /// The accounting date is kept as free text. The setter checks no format, so whatever
        /// string a caller supplies is stored and returned unchanged.
        /// </summary>
        private string _accdate = "";

        [ModelDB]
        public string ACCDATE
        {
            get { return _accdate; }
            set { _accdate = value; }
        }

        private string _customername = "";

        [ModelDB]
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }

        private string _corpid = "";

        [ModelDB]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }

        /// <summary>
        /// ETD is a string like the other dates here, so it is compared or sorted as text unless a
        /// caller parses it first.
        /// </summary>
        private string _etd = "";

        [ModelDB]
        public string ETD
        {
            get { return _etd; }
            set { _etd = value; }
        }

        private string _gid = "";

        /// <summary>
        /// GID is the only property whose ModelDB attribute sets IsPrimary and KeyHasValue.
        /// GetBillNoFieldName at the end of the class returns this same name, so the two must stay
        /// in step.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.KeyHasValue, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        private string _feetype = "";

        [ModelDB]
        public string FEETYPE
        {
            get { return _feetype; }
            set { _feetype = value; }
        }

        private string _feename = "";

        [ModelDB]
        public string FEENAME
        {
            get { return _feename; }
            set { _feename = value; }
        }

        private string _settlementname = "";

        [ModelDB]
        public string SETTLEMENTNAME
        {
            get { return _settlementname; }
            set { _settlementname = value; }
        }

        private string _unit = "";

        [ModelDB]
        public string UNIT
        {
            get { return _unit; }
            set { _unit = value; }
        }

        /// <summary>
        /// Unit price, quantity and the amount fields below hold numbers as text. Any arithmetic
        /// needs the caller to parse them, and an unset value is "" rather than 0.
        /// </summary>
        private string _unitprice = "";

        [ModelDB]
        public string UNITPRICE
        {
            get { return _unitprice; }
            set { _unitprice = value; }
        }

        private string _quantity = "";

        [ModelDB]
        public string QUANTITY
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        /// <summary>
        /// AMOUNTRMB, AMOUNTUSD, AMOUNT and TOTALRMB are independent strings. No setter derives one
        /// from another: setting AMOUNTUSD to "100" and EXCHANGERATE to "7" leaves TOTALRMB at ""
        /// until it is assigned itself.
        /// </summary>
        private string _amountrmb = "";

        [ModelDB]
        public string AMOUNTRMB
        {
            get { return _amountrmb; }
            set { _amountrmb = value; }
        }

        private string _amountusd = "";

        [ModelDB]
        public string AMOUNTUSD
        {
            get { return _amountusd; }
            set { _amountusd = value; }
        }

        private string _currency = "";

        [ModelDB]
        public string CURRENCY
        {
            get { return _currency; }
            set { _currency = value; }
        }

        /// <summary>
        /// The exchange rate is text as well, so a rate of 1 must be stored as a string such as
        /// "1". The default "" is not a numeric rate at all.
        /// </summary>
        private string _exchangerate = "";

        [ModelDB]
        public string EXCHANGERATE
        {
            get { return _exchangerate; }
            set { _exchangerate = value; }
        }

        private string _totalrmb = "";

        [ModelDB]
        public string TOTALRMB
        {
            get { return _totalrmb; }
            set { _totalrmb = value; }
        }

        private string _remark = "";

        [ModelDB]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

        private string _settlement = "";

        [ModelDB]
        public string SETTLEMENT
        {
            get { return _settlement; }
            set { _settlement = value; }
        }

        private string _invoice = "";

        [ModelDB]
        public string INVOICE
        {
            get { return _invoice; }
            set { _invoice = value; }
        }

        private string _invoicenum = "";

        [ModelDB]
        public string INVOICENUM
        {
            get { return _invoicenum; }
            set { _invoicenum = value; }
        }

        private string _chequenum = "";

        [ModelDB]
        public string CHEQUENUM
        {
            get { return _chequenum; }
            set { _chequenum = value; }
        }

        private string _linenum = "";

        [ModelDB]
        public string LINENUM
        {
            get { return _linenum; }
            set { _linenum = value; }
        }

        private string _enteroperator = "";

        [ModelDB]
        public string ENTEROPERATOR
        {
            get { return _enteroperator; }
            set { _enteroperator = value; }
        }

        private string _enterdate = "";

        [ModelDB]
        public string ENTERDATE
        {
            get { return _enterdate; }
            set { _enterdate = value; }
        }

        /// <summary>
        /// FEESTATUS takes any string. No value is validated or mapped to a meaning inside this
        /// class.
        /// </summary>
        private string _feestatus = "";

        [ModelDB]
        public string FEESTATUS
        {
            get { return _feestatus; }
            set { _feestatus = value; }
        }

        private string _vouallno = "";

        [ModelDB]
        public string VOUALLNO
        {
            get { return _vouallno; }
            set { _vouallno = value; }
        }

        /// <summary>
        /// TAXRATE, TAXUNITPRICE, NOTAXAMOUNT and ACCTAXRATE are separate text fields. None is
        /// computed from the others or from AMOUNT here.
        /// </summary>
        private string _taxrate = "";

        [ModelDB]
        public string TAXRATE
        {
            get { return _taxrate; }
            set { _taxrate = value; }
        }

        private string _taxunitprice = "";

        [ModelDB]
        public string TAXUNITPRICE
        {
            get { return _taxunitprice; }
            set { _taxunitprice = value; }
        }

        private string _notaxamount = "";

        [ModelDB]
        public string NOTAXAMOUNT
        {
            get { return _notaxamount; }
            set { _notaxamount = value; }
        }

        private string _acctaxrate = "";

        [ModelDB]
        public string ACCTAXRATE
        {
            get { return _acctaxrate; }
            set { _acctaxrate = value; }
        }

        private string _amount = "";

        [ModelDB]
        public string AMOUNT
        {
            get { return _amount; }
            set { _amount = value; }
        }

        /// <summary>
        /// CUSTNO, CUSTOMNO and CUSTOMNO2 are three distinct properties with their own backing
        /// fields. Writing one never changes the others.
        /// </summary>
        private string _custno = "";

        [ModelDB]
        public string CUSTNO
        {
            get { return _custno; }
            set { _custno = value; }
        }

        private string _hblno = "";

        [ModelDB]
        public string HBLNO
        {
            get { return _hblno; }
            set { _hblno = value; }
        }

        private string _vessel = "";

        [ModelDB]
        public string VESSEL
        {
            get { return _vessel; }
            set { _vessel = value; }
        }

        private string _voyno = "";

        [ModelDB]
        public string VOYNO
        {
            get { return _voyno; }
            set { _voyno = value; }
        }

        private string _inputby = "";

        [ModelDB]
        public string INPUTBY
        {
            get { return _inputby; }
            set { _inputby = value; }
        }

        /// <summary>
        /// CREATETIME and ENTERDATE are both plain strings with no link between them, so each must
        /// be set on its own.
        /// </summary>
        private string _createtime = "";

        [ModelDB]
        public string CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        private string _bsstatus = "";

        [ModelDB]
        public string BSSTATUS
        {
            get { return _bsstatus; }
            set { _bsstatus = value; }
        }

        private string _sale = "";

        [ModelDB]
        public string SALE
        {
            get { return _sale; }
            set { _sale = value; }
        }

        private string _op = "";

        [ModelDB]
        public string OP
        {
            get { return _op; }
            set { _op = value; }
        }

        private string _doc = "";

        [ModelDB]
        public string DOC
        {
            get { return _doc; }
            set { _doc = value; }
        }

        private string _custservice = "";

        [ModelDB]
        public string CUSTSERVICE
        {
            get { return _custservice; }
            set { _custservice = value; }
        }

        private string _portload = "";

        [ModelDB]
        public string PORTLOAD
        {
            get { return _portload; }
            set { _portload = value; }
        }

        private string _portdischarge = "";

        [ModelDB]
        public string PORTDISCHARGE
        {
            get { return _portdischarge; }
            set { _portdischarge = value; }
        }

        private string _customno = "";

        [ModelDB]
        public string CUSTOMNO
        {
            get { return _customno; }
            set { _customno = value; }
        }

        private string _customno2 = "";

        [ModelDB]
        public string CUSTOMNO2
        {
            get { return _customno2; }
            set { _customno2 = value; }
        }

        /// <summary>
        /// This backing field is spelled in upper case, unlike the lower-case fields above. The
        /// mapping attribute sits on the property, not on the field.
        /// </summary>
        private string _BSSOURCE = "";

        [ModelDB]
        public string BSSOURCE
        {
            get { return _BSSOURCE; }
            set { _BSSOURCE = value; }
        }
        /// <summary>
        /// Returns the literal "GID", matching the property flagged IsPrimary above. If that
        /// property is renamed, this string must change with it.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}
