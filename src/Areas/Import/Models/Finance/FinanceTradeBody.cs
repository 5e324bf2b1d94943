/*
 * Holds one trade line linked to a finance bill by F_NO, with its contract, parties, arrival date,
 * currency and three amounts. It is serialized through JSON. No property has a ModelDB attribute
 * and no table name is set, so this class names no table of its own.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.Finance
{
    [JsonObject]
    public class FinanceTradeBody : ModelObjectBillHead
    {
        private string _GID = string.Empty;
        private string _F_NO = string.Empty;
        /// <summary>
        /// ID is a decimal, not an integer, and starts at 0.
        /// </summary>
        private decimal _ID = 0;
        /// <summary>
        /// This field is protected rather than private, so a derived class can read or set the
        /// contract number without going through the property.
        /// </summary>
        protected string _CONTRACTNO = string.Empty;
        private string _HTH = string.Empty;
        private string _SELLER = string.Empty;
        private string _CUSTOMER = string.Empty;
        private string _COMPANY = string.Empty;
        private string _COMPANYNAME = string.Empty;
        private string _BUYER = string.Empty;
        private string _PORTREF = string.Empty;
        private string _BILLNO = string.Empty;
        /// <summary>
        /// ARRIVALDATE and CURR start as null, while every other string here starts empty, so code
        /// reading them must allow for null.
        /// </summary>
        private string _ARRIVALDATE = null;
        private string _CURR = null;
        /// <summary>
        /// W_AMOUNT, S_AMOUNT and R_AMOUNT default to 0, and this class computes no relation
        /// between them.
        /// </summary>
        private decimal _W_AMOUNT = 0;
        private decimal _S_AMOUNT = 0;
        private decimal _R_AMOUNT = 0;

        public string GID { get { return _GID; } set { _GID = value; } }
        public string F_NO { get { return _F_NO; } set { _F_NO = value; } }
        public string CUSTOMER { get { return _CUSTOMER; } set { _CUSTOMER = value; } }
        public decimal ID { get { return _ID; } set { _ID = value; } }
        public string CONTRACTNO { get { return _CONTRACTNO; } set { _CONTRACTNO = value; } }
        public string HTH { get { return _HTH; } set { _HTH = value; } }
        public string COMPANY { get { return _COMPANY; } set { _COMPANY = value; } }
        public string COMPANYNAME { get { return _COMPANYNAME; } set { _COMPANYNAME = value; } }
        public string SELLER { get { return _SELLER; } set { _SELLER = value; } }
        public string BUYER { get { return _BUYER; } set { _BUYER = value; } }
        public string BILLNO { get { return _BILLNO; } set { _BILLNO = value; } }
        public string ARRIVALDATE { get { return _ARRIVALDATE; } set { _ARRIVALDATE = value; } }
        public string PORTREF { get { return _PORTREF; } set { _PORTREF = value; } }
        public string CURR { get { return _CURR; } set { _CURR = value; } }
        public decimal W_AMOUNT { get { return _W_AMOUNT; } set { _W_AMOUNT = value; } }
        public decimal S_AMOUNT { get { return _S_AMOUNT; } set { _S_AMOUNT = value; } }
        public decimal R_AMOUNT { get { return _R_AMOUNT; } set { _R_AMOUNT = value; } }
    }
}
