/*
 * Describes one fee line of a fee template: fee name, sort order, client code and name, unit,
 * currency, unit price, exchange rate and three flags, with TableName code_fee_templatedetail. As
 * a ModelObjectBillBody it overrides GetBillNoFieldName to return TEMPLATEID, so the base class is
 * given TEMPLATEID rather than GID as the bill-number field. Fields start with non-null defaults
 * (empty string, 0, false, or RMB for the currency), so a freshly built row can be read without
 * null checks.
 */
using System.Security.Cryptography;
using HcUtility.Core;
using Newtonsoft.Json;


namespace CalbeRo.MvcShipping.Models.MsCodeFeeTemplate
{
    /// <summary>
    /// 实体类
    /// 
    /// </summary>
    [JsonObject]
    public class CodeFeeTemplateDetail : ModelObjectBillBody
    {

        /// <summary>
        /// Unlike CodeFeeTemplate, the key starts empty rather than as a new GUID, so two newly
        /// built rows share the same empty GID until one is assigned.
        /// </summary>
        private string _GID = string.Empty;
        [ModelDB(MDBType = ModelDBOprationType.InsertUpdateSelect, IsPrimary = true)]
        public string GID
        {
            get { return this._GID; }
            set { this._GID = value; }
        }

        private string _TEMPLATEID = string.Empty;
        [ModelDB]
        public string TEMPLATEID
        {
            get { return this._TEMPLATEID; }
            set { this._TEMPLATEID = value; }
        }

        private string _FEENAME = string.Empty;
        [ModelDB]
        public string FEENAME
        {
            get { return this._FEENAME; }
            set { this._FEENAME = value; }
        }

        private int _SORT = 0;
        [ModelDB]
        public int SORT
        {
            get { return this._SORT; }
            set { this._SORT = value; }
        }

        /// <summary>
        /// CLIENT is an int code defaulting to 0; the untagged CLIENTREF string beside it is kept
        /// separately and is not derived from it here.
        /// </summary>
        private int _CLIENT = 0;
        [ModelDB]
        public int CLIENT
        {
            get { return this._CLIENT; }
            set { this._CLIENT = value; }
        }

        private string _CLIENTREF = string.Empty;
        public string CLIENTREF
        {
            get { return this._CLIENTREF; }
            set { this._CLIENTREF = value; }
        }

        private string _CUSTOMERNAME = string.Empty;
        [ModelDB]
        public string CUSTOMERNAME
        {
            get { return this._CUSTOMERNAME; }
            set { this._CUSTOMERNAME = value; }
        }

        private string _UNIT = string.Empty;
        [ModelDB]
        public string UNIT
        {
            get { return this._UNIT; }
            set { this._UNIT = value; }
        }

        /// <summary>
        /// Defaults to the literal RMB, so a row whose currency is never set reads as RMB, not as
        /// empty.
        /// </summary>
        private string _CURRENCY = "RMB";
        [ModelDB]
        public string CURRENCY
        {
            get { return this._CURRENCY; }
            set { this._CURRENCY = value; }
        }

        private decimal _UNITPRICE = 0;
        [ModelDB]
        public decimal UNITPRICE
        {
            get { return this._UNITPRICE; }
            set { this._UNITPRICE = value; }
        }

        /// <summary>
        /// Starts at 0 regardless of CURRENCY, so a row left at its defaults reads as RMB with an
        /// exchange rate of 0, not 1.
        /// </summary>
        private decimal _EXCHANGERATE = 0;
        [ModelDB]
        public decimal EXCHANGERATE
        {
            get { return this._EXCHANGERATE; }
            set { this._EXCHANGERATE = value; }
        }

        private string _CREATEUSER = string.Empty;
        [ModelDB]
        public string CREATEUSER
        {
            get { return this._CREATEUSER; }
            set { this._CREATEUSER = value; }
        }

        /// <summary>
        /// CREATETIME here is a string defaulting to empty, unlike the DateTime CREATETIME on
        /// CodeFeeTemplate, so no timestamp is filled in at construction.
        /// </summary>
        private string _CREATETIME = string.Empty;
        [ModelDB]
        public string CREATETIME
        {
            get { return this._CREATETIME; }
            set { this._CREATETIME = value; }
        }

        private string _REMARK = string.Empty;
        [ModelDB]
        public string REMARK
        {
            get { return this._REMARK; }
            set { this._REMARK = value; }
        }

        /// <summary>
        /// ISCTN, ISINVOICE and ISADVANCEDPAY are bools defaulting to false; ISCTNREF is an
        /// untagged string kept next to ISCTN and is not derived from it.
        /// </summary>
        private bool _ISCTN = false;
        [ModelDB]
        public bool ISCTN
        {
            get { return this._ISCTN; }
            set { this._ISCTN = value; }
        }
        private string _ISCTNREF = string.Empty;
        public string ISCTNREF
        {
            get { return this._ISCTNREF; }
            set { this._ISCTNREF = value; }
        }

        private bool _ISINVOICE = false;
         [ModelDB]
        public bool ISINVOICE
        {
            get { return this._ISINVOICE; }
            set { this._ISINVOICE = value; }
        }

        private bool _ISADVANCEDPAY = false;
         [ModelDB]
        public bool ISADVANCEDPAY
        {
            get { return this._ISADVANCEDPAY; }
            set { this._ISADVANCEDPAY = value; }
        }


         /// <summary>
         /// Sets the inherited TableName to code_fee_templatedetail for every instance.
         /// </summary>
         public CodeFeeTemplateDetail()
        {
            this.TableName = "code_fee_templatedetail";
        }

         #region 继承类
         /// <summary> 
         /// 获取单据单号字段名称
         /// </summary>
         public override string GetBillNoFieldName()
         {
             // Returned as this row type's bill-number field name, so any base-class logic that
             // asks for it gets TEMPLATEID rather than GID.
             return "TEMPLATEID";
         }
         
         #endregion

    }
}
