/*
 * Holds one system parameter row on table sys_param_set as a bill body keyed by GID, which is also
 * the name GetBillNoFieldName returns. Each new instance draws its own GID from Guid.NewGuid, so
 * two freshly built objects differ until one key is overwritten. PARAMVALUE starts as an empty
 * string, while the other text fields start as null. DISPVALUE is the only property without a
 * ModelDB attribute.
 */
using System;

namespace CalbeRo.MvcShipping.Models.MsSysParamSet
{
    /// <summary>
    /// 系统参数设置
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class SysParamSet : HcUtility.Core.ModelObjectBillBody
    {
        #region 构造函数
        public SysParamSet()
        {
            base.TableName = "sys_param_set";
        }
        #endregion

        #region private parameter

        /// <summary>
        /// GID
        /// </summary>
        private string _GID = System.Guid.NewGuid().ToString();
       /// <summary>
        /// PARAMNAME
       /// </summary>
        private string _PARAMNAME;
        /// <summary>
        /// PARAMDESCRIPTION
        /// </summary>
        private string _PARAMDESCRIPTION;
        /// <summary>
        /// PARAMVALUE
        /// </summary>
        private string _PARAMVALUE = "";
        /// <summary>
        /// MODIFIEDUSER
        /// </summary>
        private string _MODIFIEDUSER;
        /// <summary>
        /// MODIFIEDTIME
        /// </summary>
        private string _MODIFIEDTIME;
        /// <summary>
        /// PARAMTYPE
        /// </summary>
        private string _PARAMTYPE;
/// <summary>
/// DISPVALUE
/// </summary>
        private string _DISPVALUE;
        #endregion
        #region public parameter
        /// <summary>
        /// GID
        /// </summary>
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.UpdateAndWhereFlag, IsPrimary = true)]
        public string GID 
        {
            // Holds the GUID made at construction, in the default 36-character hyphenated form,
            // until an assigned value replaces it.
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// PARAMNAME
        /// </summary>
        [HcUtility.Core.ModelDB]
        public string PARAMNAME
        {
            // PARAMNAME, PARAMTYPE, PARAMDESCRIPTION and the two audit fields start as null, so
            // code reading them from a new object must handle null.
            get { return _PARAMNAME; }
            set { _PARAMNAME = value; }
        }
        /// <summary>
        /// PARAMTYPE
        /// </summary>
        [HcUtility.Core.ModelDB]
        public string PARAMTYPE
        {
            get { return _PARAMTYPE; }
            set { _PARAMTYPE = value; }
        }

        /// <summary>
        /// DISPVALUE
        /// </summary>
        public string DISPVALUE
        {
            // DISPVALUE has no ModelDB attribute here, unlike DISPVALUE on SysParamValue, which
            // carries one.
            get { return _DISPVALUE; }
            set { _DISPVALUE = value; }
        }

        /// <summary>
        /// PARAMDESCRIPTION
        /// </summary>
        [HcUtility.Core.ModelDB]
        public string PARAMDESCRIPTION
        {
            get { return _PARAMDESCRIPTION; }
            set { _PARAMDESCRIPTION = value; }
        }
        /// <summary>
        /// PARAMVALUE
        /// </summary>
        [HcUtility.Core.ModelDB]
        public string PARAMVALUE 
        {
            // PARAMVALUE is the only string here with a non-null default (""), so it is never null
            // on a new object.
            get { return _PARAMVALUE; }
            set { _PARAMVALUE = value; }
        }
        /// <summary>
        /// MODIFIEDUSER
        /// </summary>
        [HcUtility.Core.ModelDB]
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }
        /// <summary>
        /// MODIFIEDTIME
        /// </summary>
        [HcUtility.Core.ModelDB]
        public string MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }
        #endregion
        public override string GetBillNoFieldName()
        {
            // Returns "GID", the same name flagged as the primary key.
            return "GID";
        }
    }
}
