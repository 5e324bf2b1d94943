/*
 * Carries one fee row as plain data: identifiers that tie it to a bill and a business number, the
 * fee's name, type and status codes, amounts in the current and original currency, and settlement,
 * company and deletion markers. Each property reads and writes one backing field with no checks or
 * conversions. Any rule between values, such as how Amount, OriginalFeeCSTL and ExchangeRate
 * relate, has to be kept by whoever fills the object.
 */
namespace CalbeRo.Models
{
    /// <summary> 
    /// Description:FeeDoEntity
    /// </summary> 
    public class FeeDoEntity
    {
        #region fields

        /// <summary>
        /// No field has an initializer, so a new instance holds null in every string, 0 in every
        /// int and decimal, and false in the deleted flag until a setter runs.
        /// </summary>
        private string _gid;
        private string _bill_no;
        private string _bsno;
        private string _mbl_no;
        private string _hbl_no;
        private string _customer_name;
        /// <summary>
        /// The int fields hold numeric codes, and the class accepts any int, negatives included,
        /// without checking it against a list.
        /// </summary>
        private int _bs_type;
        private string _fee_id;
        private string _fee_name;
        private string _currency;
        /// <summary>
        /// Amount, DoAmount and UnsettleAmount are kept separately and none is derived from another
        /// here. Setting Amount to 100 leaves DoAmount and UnsettleAmount at whatever they held
        /// before.
        /// </summary>
        private decimal _amount;
        private decimal _do_amount;
        private int _fee_type;
        private int _category;
        private int _bill_status;
        private string _remark;
        private bool _is_deleted;
        private int _orig;
        private string _original_fee_name;
        private decimal _original_fee_cstl;
        private string _orig_currency;
        /// <summary>
        /// Any decimal is accepted, 0 included, and nothing divides by it within this class.
        /// </summary>
        private decimal _exchange_rate;
        private decimal _unsettle_amount;
        private string _invoice_settle_no;
        private string _company_id;

        #endregion

        #region construct functions

        /// <summary>
        /// Empty constructor: all state is set afterwards through the properties.
        /// </summary>
        public FeeDoEntity()
        {
        }

        #endregion

        #region Properties

        public string GID
        {
            get
            {
                return this._gid;
            }
            set
            {
                this._gid = value;
            }
        }

        public string BillNO
        {
            get
            {
                return this._bill_no;
            }
            set
            {
                this._bill_no = value;
            }
        }

        public string BSNO
        {
            get
            {
                return this._bsno;
            }
            set
            {
                this._bsno = value;
            }
        }

        public string MBLNO
        {
            get
            {
                return this._mbl_no;
            }
            set
            {
                this._mbl_no = value;
            }
        }

        public string HBLNO
        {
            get
            {
                return this._hbl_no;
            }
            set
            {
                this._hbl_no = value;
            }
        }

        public string CustomerName
        {
            get
            {
                return this._customer_name;
            }
            set
            {
                this._customer_name = value;
            }
        }

        public int BSType
        {
            get
            {
                return this._bs_type;
            }
            set
            {
                this._bs_type = value;
            }
        }

        /// <summary>
        /// FeeID and FeeName are independent strings, so changing one does not update the other,
        /// and OriginalFeeName is a third separate value.
        /// </summary>
        public string FeeID
        {
            get
            {
                return this._fee_id;
            }
            set
            {
                this._fee_id = value;
            }
        }

        public string FeeName
        {
            get
            {
                return this._fee_name;
            }
            set
            {
                this._fee_name = value;
            }
        }

        public string Currency
        {
            get
            {
                return this._currency;
            }
            set
            {
                this._currency = value;
            }
        }

        public decimal Amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                this._amount = value;
            }
        }

        public decimal DoAmount
        {
            get
            {
                return this._do_amount;
            }
            set
            {
                this._do_amount = value;
            }
        }

        public int FeeType
        {
            get
            {
                return this._fee_type;
            }
            set
            {
                this._fee_type = value;
            }
        }

        public int Category
        {
            get
            {
                return this._category;
            }
            set
            {
                this._category = value;
            }
        }

        /// <summary>
        /// BillStatus is an int code that is independent of IsDeleted, and the class lets each one
        /// change without the other.
        /// </summary>
        public int BillStatus
        {
            get
            {
                return this._bill_status;
            }
            set
            {
                this._bill_status = value;
            }
        }

        public string Remark
        {
            get
            {
                return this._remark;
            }
            set
            {
                this._remark = value;
            }
        }

        /// <summary>
        /// Setting IsDeleted only flips the flag and leaves the object and its other values intact,
        /// so any filtering on it happens outside this class.
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                return this._is_deleted;
            }
            set
            {
                this._is_deleted = value;
            }
        }

        public int Orig
        {
            get
            {
                return this._orig;
            }
            set
            {
                this._orig = value;
            }
        }

        public string OriginalFeeName
        {
            get
            {
                return this._original_fee_name;
            }
            set
            {
                this._original_fee_name = value;
            }
        }

        /// <summary>
        /// This is a decimal like the other amounts, so values keep exact decimal digits instead of
        /// being rounded in binary.
        /// </summary>
        public decimal OriginalFeeCSTL
        {
            get
            {
                return this._original_fee_cstl;
            }
            set
            {
                this._original_fee_cstl = value;
            }
        }

        /// <summary>
        /// OrigCurrency and Currency are separate strings, and the class does not require them to
        /// match or differ. Converting between them is left to the code that sets ExchangeRate.
        /// </summary>
        public string OrigCurrency
        {
            get
            {
                return this._orig_currency;
            }
            set
            {
                this._orig_currency = value;
            }
        }

        public decimal ExchangeRate
        {
            get
            {
                return this._exchange_rate;
            }
            set
            {
                this._exchange_rate = value;
            }
        }

        public decimal UnsettleAmount
        {
            get
            {
                return this._unsettle_amount;
            }
            set
            {
                this._unsettle_amount = value;
            }
        }

        public string InvoiceSettleNO
        {
            get
            {
                return this._invoice_settle_no;
            }
            set
            {
                this._invoice_settle_no = value;
            }
        }

        /// <summary>
        /// CompanyID is a plain string with no format check, and both an empty string and null are
        /// accepted.
        /// </summary>
        public string CompanyID
        {
            get
            {
                return this._company_id;
            }
            set
            {
                this._company_id = value;
            }
        }

        #endregion
    }
}
