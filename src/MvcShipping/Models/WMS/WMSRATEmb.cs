/*
 * Maps one row of WMS_RATE as a bill-body record whose bill-number column is BSNO, the same name
 * WMSOUTmb reports. Each persisted column is a string property over a private field with ModelDB,
 * and GID alone is flagged IsPrimary with MDBType ALL. FEETYPEREF is the exception: it carries no
 * ModelDB attribute, so it travels on the object and in JSON without being marked as a column.
 */
using System.Data.SqlClient;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.WMS
{
    [JsonObject]
    public class WMSRATEmb : ModelObjectBillBody
    {
        /// <summary>
        /// Runs on deserialization as well as on direct construction, so every instance targets
        /// WMS_RATE.
        /// </summary>
        public WMSRATEmb()
        {
            TableName = "WMS_RATE";
        }
        /// <summary>
        /// BSNO is the bill-number column here, as in WMSOUTmb. The literal is not checked against
        /// the property name by the compiler.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BSNO";
        }

        /// <summary>
        /// Backing fields default to string.Empty, and GID is the only property marked as primary.
        /// </summary>
        private string _GID = string.Empty;
        [ModelDB(MDBType = ModelDBOprationType.ALL, IsPrimary = true)]
        public string GID
        {
            set
            {
                this._GID = value;
            }
            get
            {
                return this._GID;
            }
        }
        private string _CUSTOMERNAME = string.Empty;
        [ModelDB]
        public string CUSTOMERNAME
        {
            set
            {
                this._CUSTOMERNAME = value;
            }
            get
            {
                return this._CUSTOMERNAME;
            }
        }
        private string _FEETYPE = string.Empty;
        [ModelDB]
        public string FEETYPE
        {
            set
            {
                this._FEETYPE = value;
            }
            get
            {
                return this._FEETYPE;
            }
        }
        /// <summary>
        /// This field has no access modifier, so C# makes it private like the others. Its property
        /// has no ModelDB attribute, so only JSON carries it.
        /// </summary>
        string _FEETYPEREF = string.Empty;
        public string FEETYPEREF { set { _FEETYPEREF = value; } get { return _FEETYPEREF; } }
        private string _FEEGRADE = string.Empty;
        [ModelDB]
        public string FEEGRADE
        {
            set
            {
                this._FEEGRADE = value;
            }
            get
            {
                return this._FEEGRADE;
            }
        }
        /// <summary>
        /// FEESCALE, FEEPRICE and FEEUNIT are text, so a rate calculation must parse them first;
        /// for example, "12.5" has to become 12.5 before it is multiplied. The empty default does
        /// not parse.
        /// </summary>
        private string _FEESCALE = string.Empty;
        [ModelDB]
        public string FEESCALE
        {
            set
            {
                this._FEESCALE = value;
            }
            get
            {
                return this._FEESCALE;
            }
        }
        private string _FEEPRICE = string.Empty;
        [ModelDB]
        public string FEEPRICE
        {
            set
            {
                this._FEEPRICE = value;
            }
            get
            {
                return this._FEEPRICE;
            }
        }
        private string _FEEUNIT = string.Empty;
        [ModelDB]
        public string FEEUNIT
        {
            set
            {
                this._FEEUNIT = value;
            }
            get
            {
                return this._FEEUNIT;
            }
        }
        private string _CREATEUSER = string.Empty;
        [ModelDB]
        public string CREATEUSER
        {
            set
            {
                this._CREATEUSER = value;
            }
            get
            {
                return this._CREATEUSER;
            }
        }
        private string _CREATETIME = string.Empty;
        [ModelDB]
        public string CREATETIME
        {
            set
            {
                this._CREATETIME = value;
            }
            get
            {
                return this._CREATETIME;
            }
        }
        private string _MODIFIEDUSER = string.Empty;
        [ModelDB]
        public string MODIFIEDUSER
        {
            set
            {
                this._MODIFIEDUSER = value;
            }
            get
            {
                return this._MODIFIEDUSER;
            }
        }
        private string _MODIFIEDTIME = string.Empty;
        [ModelDB]
        public string MODIFIEDTIME
        {
            set
            {
                this._MODIFIEDTIME = value;
            }
            get
            {
                return this._MODIFIEDTIME;
            }
        }
        private string _REMARK = string.Empty;
        [ModelDB]
        public string REMARK
        {
            set
            {
                this._REMARK = value;
            }
            get
            {
                return this._REMARK;
            }
        }
        private string _BSNO = string.Empty;
        [ModelDB]
        public string BSNO
        {
            set
            {
                this._BSNO = value;
            }
            get
            {
                return this._BSNO;
            }
        }
        /// <summary>
        /// ADDPRICE and CAPPRICE below are strings that are not applied to FEEPRICE anywhere in
        /// this class.
        /// </summary>
        private string _ADDPRICE = string.Empty;
        [ModelDB]
        public string ADDPRICE
        {
            set
            {
                this._ADDPRICE = value;
            }
            get
            {
                return this._ADDPRICE;
            }
        }
        /// <summary>
        /// ENDBILLINGDATE is a date kept as text and is not compared against any other date here.
        /// </summary>
        private string _ENDBILLINGDATE = string.Empty;
        [ModelDB]
        public string ENDBILLINGDATE
        {
            set
            {
                this._ENDBILLINGDATE = value;
            }
            get
            {
                return this._ENDBILLINGDATE;
            }
        }
        /// <summary>
        /// RATETYPE and FEENAME are free text with no allowed values defined.
        /// </summary>
        private string _RATETYPE = string.Empty;
        [ModelDB]
        public string RATETYPE
        {
            set
            {
                this._RATETYPE = value;
            }
            get
            {
                return this._RATETYPE;
            }
        }
        private string _FEENAME = string.Empty;
        [ModelDB]
        public string FEENAME
        {
            set
            {
                this._FEENAME = value;
            }
            get
            {
                return this._FEENAME;
            }
        }
        private string _ISCHANGE = string.Empty;
        [ModelDB]
        public string ISCHANGE
        {
            set
            {
                this._ISCHANGE = value;
            }
            get
            {
                return this._ISCHANGE;
            }
        }

        /// <summary>
        /// CAPPRICE is independent of FEEPRICE; no limit is enforced between them in this class.
        /// </summary>
        private string _CAPPRICE = string.Empty;
        [ModelDB]
        public string CAPPRICE
        {
            set
            {
                this._CAPPRICE = value;
            }
            get
            {
                return this._CAPPRICE;
            }
        }







    }
}
