/*
 * Holds one payment record for the Import_payment table, serialized with Newtonsoft.Json through
 * the JsonObject attribute. It extends ModelObjectBillBody: the constructor sets the table name,
 * and GetBillNoFieldName reports GID, the same property flagged IsPrimary with the Insert
 * operation type. Nine properties carry a ModelDB marker (GID, REMARK, PAYTIME, EXCHANGERATE, DHF,
 * SXF, ReceiveAgio, TotalAmount, CZDATE); the rest have none. Text fields start as empty strings
 * and numeric fields start at zero, except the exchange rate, which starts at 1.
 */
using Newtonsoft.Json;

using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.Comm
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class Import_Paymentmb : ModelObjectBillBody
    {
        /// <summary>
        /// Starts empty, so a new instance has no key until one is assigned; the property name must
        /// stay in step with the string GetBillNoFieldName returns.
        /// </summary>
        private string _GID = string.Empty;
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.Insert)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        
        private string _COMPANY = string.Empty;
        public string COMPANY
        {
            get { return _COMPANY; }
            set { _COMPANY = value; }
        }

        private string _HTH = string.Empty;
        public string HTH
        {
            get { return _HTH; }
            set { _HTH = value; }
        }

        private string _CURRENCY = string.Empty;
        public string CURRENCY
        {
            get { return _CURRENCY; }
            set { _CURRENCY = value; }
        }

        /// <summary>
        /// Kept as text, unlike the decimal fee and total fields below, so any conversion to a
        /// number happens outside this class.
        /// </summary>
        private string _AMOUNT = string.Empty;
        public string AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }

        private string _OP = string.Empty;
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }

        private string _BUYER = string.Empty;
        public string BUYER
        {
            get { return _BUYER; }
            set { _BUYER = value; }
        }

        private string _SELLER = string.Empty;
        public string SELLER
        {
            get { return _SELLER; }
            set { _SELLER = value; }
        }

        private string _REMARK = string.Empty;
        [ModelDB]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        private string _CREATETIME = string.Empty;
        public string CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }

        private string _PAYTIME = string.Empty;
        [ModelDB]
        public string PAYTIME
        {
            get { return _PAYTIME; }
            set { _PAYTIME = value; }
        }

        private string _CR_DR = string.Empty;
        public string CR_DR
        {
            get { return _CR_DR; }
            set { _CR_DR = value; }
        }

        private string _SETTLEMENT = string.Empty;
        public string SETTLEMENT
        {
            get { return _SETTLEMENT; }
            set { _SETTLEMENT = value; }
        }

        private string _CF_CURRENCY = string.Empty;
        public string CF_CURRENCY
        {
            get { return _CF_CURRENCY; }
            set { _CF_CURRENCY = value; }
        }
        
        /// <summary>
        /// Starts at 1 rather than 0, so a value multiplied by an unset rate stays the same, for
        /// example 100 × 1 = 100 rather than 0.
        /// </summary>
        private decimal _EXCHANGERATE = 1;
        [ModelDB]
        public decimal EXCHANGERATE
        {
            get { return _EXCHANGERATE; }
            set { _EXCHANGERATE = value; }
        }

        private decimal _DHF = 0;
        [ModelDB]
        public decimal DHF
        {
            get { return _DHF; }
            set { _DHF = value; }
        }

        private decimal _SXF = 0;
        [ModelDB]
        public decimal SXF
        {
            get { return _SXF; }
            set { _SXF = value; }
        }

        /// <summary>
        /// Has no ModelDB marker, unlike ReceiveAgio and TotalAmount next to it.
        /// </summary>
        private decimal _ReceiveAmount = 0;
        public decimal ReceiveAmount
        {
            get { return _ReceiveAmount; }
            set { _ReceiveAmount = value; }
        }

        private decimal _ReceiveAgio = 0;
        [ModelDB]
        public decimal ReceiveAgio
        {
            get { return _ReceiveAgio; }
            set { _ReceiveAgio = value; }
        }

        private decimal _TotalAmount = 0;
        [ModelDB]
        public decimal TotalAmount
        {
            get { return _TotalAmount; }
            set { _TotalAmount = value; }
        }

        /// <summary>
        /// A decimal with no ModelDB marker; the primary flag sits on GID, not on this field.
        /// </summary>
        private decimal _id = 0;
        public decimal id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _COMPANYNAME = string.Empty;
        public string COMPANYNAME
        {
            get { return _COMPANYNAME; }
            set { _COMPANYNAME = value; }
        }

        private string _CZDATE = string.Empty;
        [ModelDB]
        public string CZDATE
        {
            get { return _CZDATE; }
            set { _CZDATE = value; }
        }

        private string _AMOUNT_DID = string.Empty;
        public string AMOUNT_DID
        {
            get { return _AMOUNT_DID; }
            set { _AMOUNT_DID = value; }
        }
        
        /// <summary>
        /// TableName is assigned after the base constructor has run, so this value replaces any the
        /// base set.
        /// </summary>
        public Import_Paymentmb() : base()
        {
            this.TableName = "Import_payment";
        }

        /// <summary>
        /// Returns the literal "GID"; rename it together with the GID property so the two keep
        /// matching.
        /// </summary>
        public override string GetBillNoFieldName(){

            return "GID";
        }
    }
}
