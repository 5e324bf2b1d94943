/*
 * Two serializable row types carry report data between the data layer and JSON output.
 * RptWmsSettlementListViewEntity holds one list row: identifying numbers, party, voyage and date
 * text, and a set of decimal amounts. ChDuiDetailView holds a single fee line with amount,
 * balance, currency and rate. Both inherit from ModelObjectBillBody, and every property is a plain
 * get/set over a private backing field. So the initializer on each field is the value a caller or
 * serializer sees until something assigns it.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.RptWmsSettlementListViewEntity
{
    /// <summary>
    /// Under Newtonsoft's default opt-out mode, every public property below is written to and read
    /// from JSON, and the private backing fields are not. When a JSON object leaves a property out,
    /// deserialization keeps that field's initializer value, for example "*" for DUINO.
    /// </summary>
    [JsonObject]
    public class RptWmsSettlementListViewEntity : ModelObjectBillBody
    {
        /// <summary>
        /// Unlike the other text fields here, this one starts as "*" rather than an empty string. A
        /// row that is never assigned a DUINO therefore serializes with "*" and not "". The setter
        /// performs no check, so null or "" can replace it.
        /// </summary>
        private string _DUINO = "*";
        public string DUINO
        {
            get {
                return _DUINO;
            }

            set {
                _DUINO = value;
            }
        }

        /// <summary>
        /// Shares the "*" default with DUINO. Code that tests for an unset BSNO has to compare
        /// against "*", not against empty.
        /// </summary>
        private string _BSNO = "*";
        public string BSNO
        {
            get {
                return _BSNO;
            }

            set {
                _BSNO = value;
            }
        }

        /// <summary>
        /// The plain text fields from here on default to "", so reading them on a new row yields an
        /// empty string rather than null.
        /// </summary>
        private string _MBLNO = "";
        public string MBLNO
        {
            get {
                return _MBLNO;
            }

            set {
                _MBLNO = value;
            }
        }

        private string _CUSTNO = "";
        public string CUSTNO
        {
            get {
                return _CUSTNO;
            }

            set {
                _CUSTNO = value;
            }
        }

        private string _CUSTOMERNAME = "";
        public string CUSTOMERNAME
        {
            get {
                return _CUSTOMERNAME;
            }

            set {
                _CUSTOMERNAME = value;
            }
        }

        private string _VESSEL = "";
        public string VESSEL
        {
            get {
                return _VESSEL;
            }

            set {
                _VESSEL = value;
            }
        }

        private string _VOYNO = "";
        public string VOYNO
        {
            get {
                return _VOYNO;
            }

            set {
                _VOYNO = value;
            }
        }

        /// <summary>
        /// The dates are kept as strings with no parsing or format check, so any text a caller
        /// assigns is stored and serialized exactly as given.
        /// </summary>
        private string _BSDATE = "";
        public string BSDATE
        {
            get {
                return _BSDATE;
            }

            set {
                _BSDATE = value;
            }
        }

        private string _ACCDATE = "";
        public string ACCDATE
        {
            get {
                return _ACCDATE;
            }

            set {
                _ACCDATE = value;
            }
        }

        /// <summary>
        /// ETD is the only string property in this class without an initializer. It stays null
        /// until it is assigned, and it serializes as null rather than "".
        /// </summary>
        private string _ETD;
        public string ETD
        {
            get {
                return _ETD;
            }

            set {
                _ETD = value;
            }
        }

        /// <summary>
        /// The decimal amounts come in three prefixes (RMB, USD, OT). Each prefix has a DR and a CR
        /// value, and each of those has a BAL-prefixed counterpart, for twelve fields in all. Every
        /// one starts at 0 and accepts any decimal, including negative values.
        /// </summary>
        private decimal _RMBDR = 0;
        public decimal RMBDR
        {
            get {
                return _RMBDR;
            }

            set {
                _RMBDR = value;
            }
        }

        /// <summary>
        /// Nothing in this class derives or keeps this value in step with RMBDR. Both are set
        /// independently by whoever fills the row.
        /// </summary>
        private decimal _BALRMBDR = 0;
        public decimal BALRMBDR
        {
            get {
                return _BALRMBDR;
            }

            set {
                _BALRMBDR = value;
            }
        }

        private decimal _RMBCR = 0;
        public decimal RMBCR
        {
            get {
                return _RMBCR;
            }

            set {
                _RMBCR = value;
            }
        }

        private decimal _BALRMBCR = 0;
        public decimal BALRMBCR
        {
            get {
                return _BALRMBCR;
            }

            set {
                _BALRMBCR = value;
            }
        }

        /// <summary>
        /// The USD group follows the same pattern as the RMB group above, with no conversion
        /// between currencies done in this class.
        /// </summary>
        private decimal _USDDR = 0;
         
        public decimal USDDR
        {
            get {
                return _USDDR;
            }

            set {
                _USDDR = value;
            }
        }

        private decimal _BALUSDDR = 0;
        
        public decimal BALUSDDR
        {
            get {
                return _BALUSDDR;
            }

            set {
                _BALUSDDR = value;
            }
        }

        private decimal _USDCR = 0;

        public decimal USDCR
        {
            get {
                return _USDCR;
            }

            set {
                _USDCR = value;
            }
        }

        private decimal _BALUSDCR = 0;
        
        public decimal BALUSDCR
        {
            get {
                return _BALUSDCR;
            }

            set {
                _BALUSDCR = value;
            }
        }

        /// <summary>
        /// The OT group completes the set of amounts and, like the others, is stored exactly as
        /// assigned.
        /// </summary>
        private decimal _OTDR = 0;

        public decimal OTDR
        {
            get {
                return _OTDR;
            }

            set {
                _OTDR = value;
            }
        }

        private decimal _BALOTDR = 0;
        
        public decimal BALOTDR
        {
            get {
                return _BALOTDR;
            }

            set {
                _BALOTDR = value;
            }
        }

        private decimal _OTCR = 0;

        public decimal OTCR
        {
            get {
                return _OTCR;
            }

            set {
                _OTCR = value;
            }
        }

        private decimal _BALOTCR = 0;
        
        public decimal BALOTCR
        {
            get {
                return _BALOTCR;
            }

            set {
                _BALOTCR = value;
            }
        }

        private string _SALE = "";
        public string SALE
        {
            get {
                return _SALE;
            }

            set {
                _SALE = value;
            }
        }

        /// <summary>
        /// CNTRTOTAL is held as text, not as a number. Callers that need to sum or compare it must
        /// parse it themselves.
        /// </summary>
        private string _CNTRTOTAL = "";
        public string CNTRTOTAL
        {
            get {
                return _CNTRTOTAL;
            }

            set {
                _CNTRTOTAL = value;
            }
        }

        private string _BSSOURCE = "";
        public string BSSOURCE
        {
            get {
                return _BSSOURCE;
            }

            set {
                _BSSOURCE = value;
            }
        }

        private string _BSSOURCEDETAIL = "";
        public string BSSOURCEDETAIL
        {
            get {
                return _BSSOURCEDETAIL;
            }

            set {
                _BSSOURCEDETAIL = value;
            }
        }
    }

    /// <summary>
    /// ChDuiDetailView stands on its own and does not inherit from RptWmsSettlementListViewEntity.
    /// It repeats DUINO and BSNO with the same "*" defaults, and each of its rows carries its own
    /// currency and rate.
    /// </summary>
    [JsonObject]
    public class ChDuiDetailView : ModelObjectBillBody
    {
        private string _DUINO = "*";
        public string DUINO
        {
            get {
                return _DUINO;
            }

            set {
                _DUINO = value;
            }
        }

        private string _BSNO = "*";
        public string BSNO
        {
            get {
                return _BSNO;
            }

            set {
                _BSNO = value;
            }
        }

        /// <summary>
        /// Unlike the first class, the text fields here start as string.Empty, which has the same
        /// value as "". This gives a new instance empty strings rather than nulls.
        /// </summary>
        private string _CH_ID = string.Empty;
        public string CH_ID
        {
            get {
                return _CH_ID;
            }

            set {
                _CH_ID = value;
            }
        }

        private string _feeType_Ref = string.Empty;
        public string FeeType_Ref
        {
            get {
                return _feeType_Ref;
            }

            set {
                _feeType_Ref = value;
            }
        }

        private string _feeName = string.Empty;
        public string FeeName
        {
            get {
                return _feeName;
            }

            set {
                _feeName = value;
            }
        }

        private string _customerName = string.Empty;
        public string CustomerName
        {
            get {
                return _customerName;
            }

            set {
                _customerName = value;
            }
        }

        /// <summary>
        /// Amount and BalAmount are independent decimals starting at 0. This class does not tie
        /// either of them to Currency or ExChangerate.
        /// </summary>
        private decimal _amount = 0;
        public decimal Amount
        {
            get {
                return _amount;
            }

            set {
                _amount = value;
            }
        }

        private decimal _balamount = 0;
        public decimal BalAmount
        {
            get
            {
                return _balamount;
            }

            set
            {
                _balamount = value;
            }
        }

        /// <summary>
        /// A new fee line defaults to currency "RMB". Deserialized rows that omit Currency also
        /// keep "RMB".
        /// </summary>
        private string _currency = "RMB";
        public string Currency
        {
            get {
                return _currency;
            }

            set {
                _currency = value;
            }
        }

        /// <summary>
        /// The rate starts at 1, pairing with the "RMB" currency default, so a line whose Currency
        /// and ExChangerate are never set carries rate 1.
        /// </summary>
        private decimal _exChangerate=1;
        public decimal ExChangerate
        {
            get {
                return _exChangerate;
            }

            set {
                _exChangerate = value;
            }
        }
    }
}
