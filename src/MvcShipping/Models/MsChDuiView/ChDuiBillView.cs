/*
 * Flat row pairing DUINO and BSNO with order-level text (bill numbers, customer, vessel, ports,
 * staff) and the same decimal amounts found on the ChDui head. No member carries a ModelDB mark
 * and no table name is set, so nothing here ties the row to a stored table. It is a carrier filled
 * by a caller and serialized to JSON through the class attribute. Every accessor is a plain get
 * and set with no checks.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsChDuiView
{
    [JsonObject]
    public class ChDuiBillView : ModelObjectBillBody
    {
        /// <summary>
        /// Keeps the "*" default used by the ChDui keys, while the other text fields here start
        /// empty. An unfilled row therefore shows "*" in DUINO and BSNO and "" elsewhere.
        /// </summary>
        private string _DUINO = "*";
        /// <summary>
        /// 流水号
        /// </summary>
        public string DUINO
        {
            get { return _DUINO; }
            set { _DUINO = value; }
        }

        private string _BSNO = "*";
        /// <summary>
        /// 订单号或提单号
        /// </summary>
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        /// <summary>
        /// Held as text rather than a bool and empty by default, so an unset row has no true or
        /// false value to test.
        /// </summary>
        private string _ISDEBIT = "";
        public string ISDEBIT
        {
            get { return _ISDEBIT; }
            set { _ISDEBIT = value; }
        }

        /// <summary>
        /// This field and the other text fields default to an empty string, so an unfilled row
        /// serializes them as "" rather than null.
        /// </summary>
        private string _MBLNO = "";
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }
        /// <summary>
        /// 客户代码
        /// </summary>
        private string _CUSTNO = "";
        public string CUSTNO
        {
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }
        private string _ORDERNO = "";
        public string ORDERNO
        {
            get { return _ORDERNO; }
            set { _ORDERNO = value; }
        }
        /// <summary>
        /// 客户名称
        /// </summary>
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
        /// 下单日期
        /// </summary>
        private string _BSDATE = "";
        /// <summary>
        /// Dates here are strings, so this class does no parsing or format check; the text is kept
        /// exactly as assigned.
        /// </summary>
        public string BSDATE
        {
            get { return _BSDATE; }
            set { _BSDATE = value; }
        }

        /// <summary>
        /// 对账日期
        /// </summary>
        private string _ACCDATE = "";
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }

        /// <summary>
        /// The only text field in this class with no initializer. It stays null when unset and
        /// serializes as null, unlike the empty-string fields around it.
        /// </summary>
        private string _ETD;
        /// <summary>
        /// 船开时间
        /// </summary>
        public string ETD
        {
            get { return _ETD; }
            set { _ETD = value; }
        }
        /// <summary>
        /// A count held as text, so any arithmetic on it needs the caller to parse it first.
        /// </summary>
        private string _CNTRTOTAL = "";
        /// <summary>
        /// 箱数
        /// </summary>
        public string CNTRTOTAL
        {
            get { return _CNTRTOTAL; }
            set { _CNTRTOTAL = value; }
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
        private string _SALE = "";
        public string SALE
        {
            get { return _SALE; }
            set { _SALE = value; }
        }
        private string _OP = "";
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }

        /// <summary>
        /// This amount block matches the ChDui head name for name, and every amount starts at 0.
        /// Nothing here sums or balances them, so totals and BAL values must already be set by
        /// whoever fills the row.
        /// </summary>
        private decimal _RMBDR = 0;
        public decimal RMBDR
        {
            get { return _RMBDR; }
            set { _RMBDR = value; }
        }

        private decimal _RMBCR = 0;
        public decimal RMBCR
        {
            get { return _RMBCR; }
            set { _RMBCR = value; }
        }

        private decimal _BALRMBDR = 0;
        public decimal BALRMBDR
        {
            get { return _BALRMBDR; }
            set { _BALRMBDR = value; }
        }

        private decimal _BALRMBCR = 0;
        public decimal BALRMBCR
        {
            get { return _BALRMBCR; }
            set { _BALRMBCR = value; }
        }

        private decimal _USDDR = 0;
        public decimal USDDR
        {
            get { return _USDDR; }
            set { _USDDR = value; }
        }

        private decimal _USDCR = 0;
        public decimal USDCR
        {
            get { return _USDCR; }
            set { _USDCR = value; }
        }

        private decimal _BALUSDDR = 0;
        public decimal BALUSDDR
        {
            get { return _BALUSDDR; }
            set { _BALUSDDR = value; }
        }

        private decimal _BALUSDCR = 0;
        public decimal BALUSDCR
        {
            get { return _BALUSDCR; }
            set { _BALUSDCR = value; }
        }
        private decimal _OTDR = 0;
        public decimal OTDR
        {
            get { return _OTDR; }
            set { _OTDR = value; }
        }
        private decimal _BALOTDR = 0;
        public decimal BALOTDR
        { 
            get { return _BALOTDR; }
            set { _BALOTDR = value; }
        }

        private decimal _OTCR = 0;
        public decimal OTCR
        {
            get { return _OTCR; }
            set { _OTCR = value; }
        }

        private decimal _BALOTCR = 0;
        public decimal BALOTCR
        {
            get { return _BALOTCR; }
            set { _BALOTCR = value; }
        }

        private decimal _TTLDR = 0;
        public decimal TTLDR
        {
            get { return _TTLDR; }
            set { _TTLDR = value; }
        }

        private decimal _BALTTLDR = 0;
        public decimal BALTTLDR
        {
            get { return _BALTTLDR; }
            set { _BALTTLDR = value; }
        }

        private decimal _TTLCR = 0;
        public decimal TTLCR
        {
            get { return _TTLCR; }
            set { _TTLCR = value; }
        }

        private decimal _BALTTLCR = 0;
        public decimal BALTTLCR
        {
            get { return _BALTTLCR; }
            set { _BALTTLCR = value; }
        }

        private string _DOC = "";
        public string DOC
        {
            get { return _DOC; }
            set { _DOC = value; }
        }

        private string _CUSTSERVICE = "";
        public string CUSTSERVICE
        {
            get { return _CUSTSERVICE; }
            set { _CUSTSERVICE = value; }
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

        /// <summary>
        /// 冲减帐代码
        /// </summary>
        private string _OPLB = "";
        /// <summary>
        /// The code and its name are separate plain fields; setting one neither looks up nor
        /// changes the other.
        /// </summary>
        public string OPLB
        {
            get { return _OPLB; }
            set { _OPLB = value; }
        }
        /// <summary>
        /// 客户名称【客户】（对财务：冲减帐代码)=》（对港口代码：操作类别）3种方式
        /// </summary>
        private string _OPLBNAME = "";
        public string OPLBNAME
        {
            get { return _OPLBNAME; }
            set { _OPLBNAME = value; }
        }

        /// <summary>
        /// The field name is mixed case but the property is FEEOBJNAME, and Newtonsoft names the
        /// JSON key after the property, so clients see FEEOBJNAME.
        /// </summary>
        private string _FeeObjName = "";
        public string FEEOBJNAME
        {
            get { return _FeeObjName; }
            set { _FeeObjName = value; }
        }

        /// <summary>
        /// Another empty-default text value, held separately from CUSTNO above.
        /// </summary>
        private string _CUSTOMNO = "";
        public string CUSTOMNO
        {
            get { return _CUSTOMNO; }
            set { _CUSTOMNO = value; }
        }
    }
}
