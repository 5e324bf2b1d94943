/*
 * Holds one charge-detail row flattened together with its shipment header fields, as a plain
 * object that Newtonsoft.Json reads and writes. It has no logic beyond getters and setters. Every
 * field has a default, so a freshly created row already has values for most keys when it is
 * serialized.
 */
using Newtonsoft.Json;
using HcUtility.Core;
namespace CalbeRo.Areas.Account.Models.Chfee_do_detail
{
    /// <summary>
    /// With Newtonsoft.Json's default opt-out handling, every public property is serialized under
    /// its declared name. The private backing fields are not serialized themselves.
    /// </summary>
    [JsonObject]
    public class Chfee_do_detail
    {

        /// <summary>
        /// String backing fields start as "" so an untouched row serializes empty strings rather
        /// than nulls. Every string field here follows this except _ETD, which starts as null, and
        /// _billno, which starts as "*".
        /// </summary>
        private string _BSNO = "";          // 提单号
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        /// <summary>
        /// An unset or absent status reads as false, which looks the same as an explicit false.
        /// </summary>
        private bool _BSSTATUS;         // 提单状态
        public bool BSSTATUS
        {
            get { return _BSSTATUS; }
            set { _BSSTATUS = value; }
        }

        /// <summary>
        /// ACCDATE, ETD and OPDATE are plain strings. No date parsing or format check happens here,
        /// so whatever text is assigned or deserialized is kept as it is.
        /// </summary>
        private string _ACCDATE = "";
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }



        private string _OPLBNAME = "";
        public string OPLBNAME
        {
            get { return _OPLBNAME; }
            set { _OPLBNAME = value; }
        }

        private string _MBLNO = "";
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }

        private string _HBLNO = "";
        public string HBLNO
        {
            get { return _HBLNO; }
            set { _HBLNO = value; }
        }


        private string _CUSTNO = "";
        public string CUSTNO
        {
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }


        private string _CUSTOMNO = "";
        public string CUSTOMNO
        {
            get { return _CUSTOMNO; }
            set { _CUSTOMNO = value; }
        }



        private string _CUSTOMERNAME = "";
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }

        private string _VESSEL = "";
        public string VESSEL
        {
            get { return _VESSEL; }
            set { _VESSEL = value; }
        }

        private string _VOYNO = "";
        public string VOYNO
        {
            get { return _VOYNO; }
            set { _VOYNO = value; }
        }
        /// <summary>
        /// With no initializer this starts as null. Under default settings it serializes as null,
        /// unlike the neighbouring string fields.
        /// </summary>
        private string _ETD;
        public string ETD
        {
            get { return _ETD; }
            set { _ETD = value; }
        }
        private string _PORTLOAD = "";
        public string PORTLOAD
        {
            get { return _PORTLOAD; }
            set { _PORTLOAD = value; }
        }
        private string _PORTDISCHARGE = "";
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }

        private string _INPUTBY = "";
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }



        /// <summary>
        /// OP, CUSTSERVICE, DOC and SALE are free strings with no check tying them to any list of
        /// users.
        /// </summary>
        private string _OP = "";
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }
        private string _CUSTSERVICE = "";
        public string CUSTSERVICE
        {
            get { return _CUSTSERVICE; }
            set { _CUSTSERVICE = value; }
        }

        private string _DOC = "";
        public string DOC
        {
            get { return _DOC; }
            set { _DOC = value; }
        }

        private string _SALE = "";
        public string SALE
        {
            get { return _SALE; }
            set { _SALE = value; }
        }


        private string _BSSOURCE = "";
        public string BSSOURCE
        {
            get { return _BSSOURCE; }
            set { _BSSOURCE = value; }
        }

        private string _BSSOURCEDETAIL = "";
        public string BSSOURCEDETAIL
        {
            get { return _BSSOURCEDETAIL; }
            set { _BSSOURCEDETAIL = value; }
        }

        private string _ENTERP = "";
        public string ENTERP
        {
            get { return _ENTERP; }
            set { _ENTERP = value; }
        }

        private string _CORPID = "";
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }
        private string _COMPANYNAME = "";
        public string COMPANYNAME
        {
            get { return _COMPANYNAME; }
            set { _COMPANYNAME = value; }
        }

        private string _OPDATE = "";
        public string OPDATE
        {
            get { return _OPDATE; }
            set { _OPDATE = value; }
        }
        /// <summary>
        /// A new row reports "*" here instead of an empty string until a bill number is assigned.
        /// So a check for an empty BILLNO does not match an unassigned row.
        /// </summary>
        private string _billno = "*"; // 账单号
        public string BILLNO
        {
            get { return _billno; }
            set { _billno = value; }
        }

        /// <summary>
        /// Fee detail keys are strings, not numbers, so ordering or comparing them follows text
        /// rules. For example, "10" sorts before "9".
        /// </summary>
        private string _feedoid = ""; // 费用明细序号
        public string FEEDOID
        {
            get { return _feedoid; }
            set { _feedoid = value; }
        }

        private string _feeid = "";
        /// <summary>
        /// The one-line properties behave the same as the expanded ones above. They only read and
        /// write their backing field.
        /// </summary>
        public string FEEID { get { return _feeid; } set { _feeid = value; } }

        /// <summary>
        /// The int default of 0 means an unset fee type cannot be told apart from an explicit type
        /// 0.
        /// </summary>
        private int _feetype = 0;  // 费用类型
        public int FEETYPE { get { return _feetype; } set { _feetype = value; } }

        private string _feetyperef = ""; // 费用类型,可能为空
        public string FEETYPEREF { get { return _feetyperef; } set { _feetyperef = value; } }

        private string _feename = "";
        public string FEENAME { get { return _feename; } set { _feename = value; } }

        private string _feeobjname = "";
        public string FEEOBJNAME { get { return _feeobjname; } set { _feeobjname = value; } }

        private string _currency = "";  // 币种
        public string CURRENCY { get { return _currency; } set { _currency = value; } }


        /// <summary>
        /// Every amount uses decimal, so base-10 values such as 0.10 are held exactly, with no
        /// binary floating-point rounding. Every amount defaults to 0.
        /// </summary>
        private decimal _amount = 0;
        public decimal AMOUNT { get { return _amount; } set { _amount = value; } }

        private decimal _doamount = 0; // 实际账单币种金额
        public decimal DOAMOUNT
        {
            get { return _doamount; }
            set { _doamount = value; }
        }

        private string _origcurrency = ""; // 原发生币种
        public string ORIGCURRENCY
        {
            get { return _origcurrency; }
            set { _origcurrency = value; }
        }

        private decimal _origamount = 0; //实际发生频结算金额
        public decimal ORIGAMOUNT
        {
            get { return _origamount; }
            set { _origamount = value; }
        }

        private decimal _origstlamount = 0;//结算单位转出后的金额
        public decimal ORIGSTLAMOUNT
        {
            get { return _origstlamount; }
            set { _origstlamount = value; }
        }

        /// <summary>
        /// An unset rate reads as 0. Dividing a decimal amount by it throws DivideByZeroException
        /// rather than yielding infinity.
        /// </summary>
        private decimal _exchangerate = 0; // 汇率
        public decimal EXCHANGERATE
        {
            get { return _exchangerate; }
            set { _exchangerate = value; }
        }
        /// <summary>
        /// The link to the other fee row is only a string key. Nothing here checks that a row with
        /// that FEEDOID exists.
        /// </summary>
        private string _payfeedoid = "";//对应应收费用明细序号（应付费用时，表示对应的应该费用明细序号）
        public string PAYFEEDOID
        {
            get { return _payfeedoid; }
            set { _payfeedoid = value; }
        }

        /// <summary>
        /// This amount is independent of DOAMOUNT. Setting one does not update the other.
        /// </summary>
        private decimal _paydoamount = 0;
        public decimal PAYDOAMOUNT
        {
            get { return _paydoamount; }
            set { _paydoamount = value; }
        }
        private string _invoiceno = "";
        public string INVOICENO
        {
            get { return _invoiceno; }
            set { _invoiceno = value; }
        }

        private string _LOCK_EXCHANGERATE = "";
        private string _ORDERNO = "";
        public string ORDERNO
        {
            get { return _ORDERNO; }
            set { _ORDERNO = value; }
        }

        /// <summary>
        /// Under default naming, this is written with the JSON key "Remark" in mixed case, unlike
        /// the all-uppercase keys of the other properties.
        /// </summary>
        private string _Remark = "";
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
    }
}
