/*
 * Holds one invoice line as a plain data object: goods identity, spec and unit, package count,
 * prices, tax rate, amount, tax and a remark. The constructor sets the inherited TableName, and
 * every property after it is a bare get/set over a private field with no checks and no derived
 * values. AMOUNT and TAX are therefore never worked out here from price, count or rate. Most
 * properties carry ModelDB, GOODSNAMEREF does not, and GID alone is marked primary.
 */
namespace CalbeRo.Areas.Account.Models.Chfee_Invoiceapplication {
    using HcUtility.Core;
    using Newtonsoft.Json;
    
    /// <summary>
    /// With JsonObject and no member mode given, Newtonsoft serializes every public property,
    /// including those that carry no ModelDB attribute.
    /// </summary>
    [JsonObject]
    public class ChInvoiceDetail : ModelObjectBillBody {        
        public ChInvoiceDetail() {
            // Set in the constructor, so each instance carries the table name before any property
            // is assigned; TableName is inherited from ModelObjectBillBody.
            this.TableName = "ch_fee_invoicedetail";
        }
        
        /// <summary>
        /// String fields in this class start as empty strings rather than null, so a read before
        /// any set returns "".
        /// </summary>
        private string _gid = string.Empty;
        
        /// <summary>
        /// The only property here marked IsPrimary; the operation type 字女 is passed as it stands.
        /// </summary>
        [ModelDB(IsPrimary=true, MDBType=ModelDBOprationType.字女)]
        public string GID {
            get {
                return this._gid;
            }
            set {
                this._gid = value;
            }
        }
        
        private string _pid = string.Empty;
        
        [ModelDB()]
        public string PID {
            get {
                return this._pid;
            }
            set {
                this._pid = value;
            }
        }
        
        /// <summary>
        /// Starts at 0 and is stored as given; nothing here checks that serial numbers are unique
        /// or ordered among lines sharing a PID.
        /// </summary>
        private decimal _serialNo = new decimal(0);
        
        [ModelDB()]
        public decimal SERIALNO {
            get {
                return this._serialNo;
            }
            set {
                this._serialNo = value;
            }
        }
        
        private string _goodsname = string.Empty;
        
        [ModelDB()]
        public string GOODSNAME {
            get {
                return this._goodsname;
            }
            set {
                this._goodsname = value;
            }
        }
        
        private string _goodsnameref = string.Empty;
        
        /// <summary>
        /// Carries no ModelDB attribute, unlike its neighbours, but it is still written to JSON
        /// because of the JsonObject opt-out default.
        /// </summary>
        public string GOODSNAMEREF {
            get {
                return this._goodsnameref;
            }
            set {
                this._goodsnameref = value;
            }
        }
        
        private string _spec = string.Empty;
        
        [ModelDB()]
        public string SPEC {
            get {
                return this._spec;
            }
            set {
                this._spec = value;
            }
        }
        
        private string _unit = string.Empty;
        
        [ModelDB()]
        public string UNIT {
            get {
                return this._unit;
            }
            set {
                this._unit = value;
            }
        }
        
        private decimal _pkgs = new decimal(0);
        
        [ModelDB()]
        public decimal PKGS {
            get {
                return this._pkgs;
            }
            set {
                this._pkgs = value;
            }
        }
        
        /// <summary>
        /// TAXPRICE, PRICE and TAXRATE are independent; setting one never adjusts the others, so
        /// keeping them consistent is up to the caller.
        /// </summary>
        private decimal _taxprice = new decimal(0);
        
        [ModelDB()]
        public decimal TAXPRICE {
            get {
                return this._taxprice;
            }
            set {
                this._taxprice = value;
            }
        }
        
        private decimal _price = new decimal(0);
        
        [ModelDB()]
        public decimal PRICE {
            get {
                return this._price;
            }
            set {
                this._price = value;
            }
        }
        
        private decimal _taxrate = new decimal(0);
        
        [ModelDB()]
        public decimal TAXRATE {
            get {
                return this._taxrate;
            }
            set {
                this._taxrate = value;
            }
        }
        
        /// <summary>
        /// Stored exactly as assigned with no rounding; for example, PRICE 10 and PKGS 3 leave
        /// AMOUNT at 0 until it is set.
        /// </summary>
        private decimal _amount = new decimal(0);
        
        [ModelDB()]
        public decimal AMOUNT {
            get {
                return this._amount;
            }
            set {
                this._amount = value;
            }
        }
        
        private decimal _tax = new decimal(0);
        
        [ModelDB()]
        public decimal TAX {
            get {
                return this._tax;
            }
            set {
                this._tax = value;
            }
        }
        
        private string _remark = string.Empty;
        
        [ModelDB()]
        public string REMARK {
            get {
                return this._remark;
            }
            set {
                this._remark = value;
            }
        }
        
        /// <summary>
        /// Defaults to an empty string like the other text fields of this line.
        /// </summary>
        private string _goodcode = string.Empty;
        
        [ModelDB()]
        public string GOODCODE {
            get {
                return this._goodcode;
            }
            set {
                this._goodcode = value;
            }
        }
    }
}
