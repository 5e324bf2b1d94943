/*
 * Holds a company GID together with a GPS login name and password, bound to the company table by
 * the constructor.
 */
using System.Web.Mvc;

namespace CalbeRo.MvcShipping.Models.CompanyGPS
{
    /// <summary>
    /// 公司GPS账号
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class CompanyGPSModel : HcUtility.Core.ModelObjectBase 
    {
        #region 构造函数
        public CompanyGPSModel()
        {
            // Unlike the bill classes, this derives from ModelObjectBase and does not override
            // GetBillNoFieldName.
            base.TableName = "company";
        }
        #endregion
        #region private parameter
        /// <summary>
        /// GID
        /// </summary>
        private string _gid = string.Empty;
        private string _GPSUser = string.Empty;

        private string _GPSPassWord = string.Empty;
        #endregion

        #region private parameter

        /// <summary>
        /// Only GID carries a ModelDB attribute, and without IsPrimary; GPSUser and GPSPassWord
        /// have none, yet JsonObjectAttribute's opt-out default still serializes them.
        /// </summary>
        [HcUtility.Core.ModelDB]
        public string GID
        {
            get { return this._gid; }
            set { this._gid = value; }
        }

        public string GPSUser 
        {
            get { return this._GPSUser; }
            set { this._GPSUser = value; }
        }

        public string GPSPassWord 
        {
            get { return this._GPSPassWord; }
            set { this._GPSPassWord = value; }
        }

        #endregion
    }

  
}
