/*
 * Describes one fee line attached to a company: fee name, unit, unit price, currency, exchange
 * rate, sort order and an agent-fee value, with the inherited TableName set to company_orderfee.
 * It is a ModelObjectBillBody but, unlike CodeFeeTemplateDetail, does not override
 * GetBillNoFieldName. Every field starts non-null, with the numbers at 0.
 */
using System.Security.Cryptography;
using HcUtility.Core;
using Newtonsoft.Json;


namespace CalbeRo.MvcShipping.Models.MsOpSubSeaOrder
{
    /// <summary>
    /// 实体类
    /// 
    /// </summary>
    [JsonObject]
    public class MsCompanyOrderFee : ModelObjectBillBody
    {
                 
        /// <summary>
        /// The key starts empty rather than as a new GUID, so each new row needs GID assigned
        /// before rows can be told apart.
        /// </summary>
        private string _gid = "";
        [ModelDB(MDBType = ModelDBOprationType.InsertUpdateSelect, IsPrimary = true)]
        public string GID
        {
            get { return this._gid; }
            set { this._gid = value; }
        }

        private string _COMPANYID = "";
        /// <summary>
        /// COMPANYID is also flagged IsPrimary, with the Insert operation type, so this row has two
        /// primary-flagged properties, GID and COMPANYID.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert, IsPrimary = true)]
        public string COMPANYID
        {
            get { return this._COMPANYID; }
            set { this._COMPANYID = value; }
        }

        private string _FEENAME = "";
        [ModelDB]
        public string FEENAME
        {
            get { return this._FEENAME; }
            set { this._FEENAME = value; }
        }

        private string _UNIT = string.Empty;
        [ModelDB]
        public string UNIT
        {
            get { return this._UNIT; }
            set { this._UNIT = value; }
        }

        private decimal _UNITPRICE = 0;
        [ModelDB]
        public decimal UNITPRICE
        {
            get { return this._UNITPRICE; }
            set { this._UNITPRICE = value; }
        }

        /// <summary>
        /// Defaults to empty, whereas CodeFeeTemplateDetail defaults to RMB, so a fee copied field
        /// by field from a template detail ends up with RMB only if CURRENCY is copied too.
        /// </summary>
        private string _CURRENCY = "";
        [ModelDB]
        public string CURRENCY
        {
            get { return this._CURRENCY; }
            set { this._CURRENCY = value; }
        }

        private decimal _EXCHANGERATE = 0;
        [ModelDB]
        public decimal EXCHANGERATE
        {
            get { return this._EXCHANGERATE; }
            set { this._EXCHANGERATE = value; }
        }

        private int _SORT = 0;
        [ModelDB]
        public int SORT
        {
            get { return this._SORT; }
            set { this._SORT = value; }
        }

        /// <summary>
        /// AGENTFEE is an int defaulting to 0, not a decimal amount like UNITPRICE.
        /// </summary>
        private int _AGENTFEE = 0;
        [ModelDB]
        public int AGENTFEE
        {
            get { return this._AGENTFEE; }
            set { this._AGENTFEE = value; }
        }

        #region 继承类
        /// <summary>
        /// 实例化时设置表名
        /// </summary>
        public MsCompanyOrderFee()
        {
            this.TableName = "company_orderfee";
        }
        #endregion

    }
}
