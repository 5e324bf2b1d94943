/*
 * Maps one row of the Import_Finance_Body table, identified by its own GID and tied to a bill
 * through F_NO. The ModelDB attribute marks the properties bound to columns, and GID is flagged as
 * the primary key for insert. ISFEEREF, OPREF and CUSTNO carry no ModelDB attribute. Several
 * defaults are fixed when the object is constructed: a new GUID, USD as the currency, today's end
 * date and the current entry timestamp.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.Finance
{
     [JsonObject]
    public class  FinanceBodymb: ModelObjectBillHead
    {
         /// <summary>
         /// Each instance gets a fresh GUID string, so two objects built without setting GID never
         /// share a key. A value assigned through the setter, for example by JSON deserialization,
         /// replaces it.
         /// </summary>
         private string _GID = Guid.NewGuid().ToString();
         private string _F_NO = string.Empty;
         private decimal _F_AMOUNT = 0;
         /// <summary>
         /// Currency starts as USD, whereas Financemb leaves its currency empty.
         /// </summary>
         private string _F_CURRENCY = "USD";
         private string _CUSTOMER = string.Empty;
         private string _CUSTOMER_REF = string.Empty;
         private string _BANKID = string.Empty;
         private string _REMARK = string.Empty;
         /// <summary>
         /// Defaults to the local date at construction as yyyy-MM-dd text, so an unset end date is
         /// today rather than empty.
         /// </summary>
         private string _ENDDATE = DateTime.Now.ToString("yyyy-MM-dd");
         private int _DAYS = 0;
         private decimal _INTEREST_RATE = 0;
         private decimal _INTEREST = 0;
         private decimal _INTERESTUSD = 0;
         private decimal _EXCHANGERATE = 0;
         private string _ISFEE = string.Empty;
         /// <summary>
         /// Starts as the text for "not locked". This display value has no ModelDB attribute, while
         /// ISFEE beside it does.
         /// </summary>
         private string _ISFEEREF = "未锁定";
         private string _F_TYPE = string.Empty;
         private decimal _RMBAMOUNT = 0;
         private decimal _HANDFEE = 0;
         private decimal _TELXFEE = 0;
         private decimal _OTFEE = 0;
         private decimal _TTLAMOUNTRMB = 0;
         private decimal _FINEFEE = 0;
         private decimal _RMBVALUE = 0;
         private string _OP = string.Empty;
         private string _OPREF = string.Empty;
         /// <summary>
         /// Stamped in local time at construction, with 24-hour hours in the yyyy-MM-dd HH:mm:ss
         /// pattern.
         /// </summary>
         private string _ENTERDATE = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        private string _CUSTNO = string.Empty;
        private string _BSNO = string.Empty;
        /// <summary>
        /// GID, not F_NO, is the insert primary key for a body row, so F_NO is an ordinary column
        /// here.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert, IsPrimary = true)]
         public string GID { get { return _GID; } set { _GID = value; } }
         [ModelDB]
         public string F_NO { get { return _F_NO; } set { _F_NO = value; } }
         [ModelDB]
         public string F_CURRENCY { get { return _F_CURRENCY; } set { _F_CURRENCY = value; } }
         [ModelDB]
         public decimal F_AMOUNT { get { return _F_AMOUNT; } set { _F_AMOUNT = value; } }
         [ModelDB]
         public string CUSTOMER { get { return _CUSTOMER; } set { _CUSTOMER = value; } }
        [ModelDB]
        public string BANKID { get { return _BANKID; } set { _BANKID = value; } }
        [ModelDB]
        public string ENDDATE { get { return _ENDDATE; } set { _ENDDATE = value; } }
        [ModelDB]
        public int DAYS { get { return _DAYS; } set { _DAYS = value; } }
        [ModelDB]
        public decimal INTEREST_RATE { get { return _INTEREST_RATE; } set { _INTEREST_RATE = value; } }
        [ModelDB]
        public decimal INTEREST { get { return _INTEREST; } set { _INTEREST = value; } }
        [ModelDB]
        public decimal INTERESTUSD { get { return _INTERESTUSD; } set { _INTERESTUSD = value; } }
        [ModelDB]
        public decimal EXCHANGERATE { get { return _EXCHANGERATE; } set { _EXCHANGERATE = value; } }
        [ModelDB]
        public string ISFEE { get { return _ISFEE; } set { _ISFEE = value; } }
        public string ISFEEREF { get { return _ISFEEREF; } set { _ISFEEREF = value; } }
        [ModelDB]
        public string F_TYPE { get { return _F_TYPE; } set { _F_TYPE = value; } }
        [ModelDB]
        public string REMARK { get { return _REMARK; } set { _REMARK = value; } }
        [ModelDB]
        public decimal RMBAMOUNT { get { return _RMBAMOUNT; } set { _RMBAMOUNT = value; } }
        [ModelDB]
        public decimal HANDFEE { get { return _HANDFEE; } set { _HANDFEE = value; } }
        [ModelDB]
        public decimal TELXFEE { get { return _TELXFEE; } set { _TELXFEE = value; } }
        [ModelDB]
        public decimal OTFEE { get { return _OTFEE; } set { _OTFEE = value; } }
        [ModelDB]
        public decimal TTLAMOUNTRMB { get { return _TTLAMOUNTRMB; } set { _TTLAMOUNTRMB = value; } }
        [ModelDB]
        public decimal FINEFEE { get { return _FINEFEE; } set { _FINEFEE = value; } }
        [ModelDB]
        public decimal RMBVALUE { get { return _RMBVALUE; } set { _RMBVALUE = value; } }
        [ModelDB]
        public string OP { get { return _OP; } set { _OP = value; } }
        /// <summary>
        /// OPREF and CUSTNO below carry no ModelDB attribute, unlike OP and BSNO next to them.
        /// </summary>
        public string OPREF { get { return _OPREF; } set { _OPREF = value; } }
        [ModelDB]
        public string ENTERDATE { get { return _ENTERDATE; } set { _ENTERDATE = value; } }
        [ModelDB]
        public string BSNO { get { return _BSNO; } set { _BSNO = value; } }
        public string CUSTNO { get { return _CUSTNO; } set { _CUSTNO = value; } }
        public FinanceBodymb()
        {
            // Binds the model to Import_Finance_Body through TableName, which is inherited from
            // the base class.
            this.TableName = "Import_Finance_Body";
        }
        public override string GetBillNoFieldName()
        {
            // Names F_NO as the bill-number column, the same name Financemb returns.
            return "F_NO";
        }

        public override string GetTimeMarkFieldName()
        {
            // The empty string means no column is named as the time mark.
            return string.Empty;
        }
    }

}
