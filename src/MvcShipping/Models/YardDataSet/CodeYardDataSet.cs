/*
 * Holds one yard record on table code_yarddata_set: a company id, a yard code and its reference
 * text, a yard, a login name and a password. GID is generated for each instance from Guid.NewGuid
 * and flagged as the primary update key, while COMPANYID's attribute names
 * ModelDBOprationType.Insert. YARDCODEREF is the only property without a ModelDB attribute. Every
 * other field starts as string.Empty.
 */
using System;

namespace CalbeRo.MvcShipping.Models.YardDataSet
{
    /// <summary>
    /// 结存网站默认编码
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class CodeYardDataSet : HcUtility.Core.ModelObjectBillHead
    {
        #region 构造函数
        public CodeYardDataSet()
        {
            base.TableName = "code_yarddata_set";
        }
        #endregion

        #region private parameter

        /// <summary>
        /// Each construction draws a new GUID, so GID holds a value before any data is assigned.
        /// </summary>
        private string _GID = System.Guid.NewGuid().ToString();
        private string _COMPANYID = string.Empty;

        #endregion

        #region public parameter

        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.UpdateAndWhereFlag, IsPrimary = true)]
        public string GID
        {
            get { return this._GID; }
            set { this._GID = value; }
        }

        /// <summary>
        /// COMPANYID is the only property whose attribute names Insert; GID uses
        /// UpdateAndWhereFlag, and the other marked properties use the plain ModelDB default.
        /// </summary>
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.Insert)]
        public string COMPANYID
        {
            get { return this._COMPANYID; }
            set { this._COMPANYID = value; }
        }

        /// <summary>
        /// YARDCODE
        /// </summary>
        private string _YARDCODE = string.Empty;

        [HcUtility.Core.ModelDB]
		public string YARDCODE
		{
            get { return this._YARDCODE; }
            set { this._YARDCODE = value; }
		}

        /// <summary>
        /// YARDCODEREF
        /// </summary>
        private string _YARDCODEREF = string.Empty;

        /// <summary>
        /// YARDCODEREF is stored apart from YARDCODE; setting one leaves the other as it was.
        /// </summary>
        public string YARDCODEREF
        {
            get { return this._YARDCODEREF; }
            set { this._YARDCODEREF = value; }
        }


        /// <summary>
        /// YARD
        /// </summary>
        private string _YARD = string.Empty;

        [HcUtility.Core.ModelDB]
        public string YARD
        {
            get { return this._YARD; }
            set { this._YARD = value; }
        }

        /// <summary>
        /// LOGINNAME
        /// </summary>
        private string _LOGINNAME = string.Empty;

        [HcUtility.Core.ModelDB]
        public string LOGINNAME
        {
            get { return this._LOGINNAME; }
            set { this._LOGINNAME = value; }
        }

        /// <summary>
        /// PASSWORD
        /// </summary>
        private string _PASSWORD = string.Empty;

        /// <summary>
        /// LOGINNAME and PASSWORD are plain strings with no checks in this class.
        /// </summary>
        [HcUtility.Core.ModelDB]
        public string PASSWORD
        {
            get { return this._PASSWORD; }
            set { this._PASSWORD = value; }
        }

        #endregion
    }
}
