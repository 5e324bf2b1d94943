/*
 * Holds one system parameter value on table sys_parameter_value as a bill head. It has the same
 * name, description, value and display fields as SysParamSet but no type or audit fields. GID
 * comes from Guid.NewGuid for each instance, and PARAMVALUE starts as "否" rather than empty. All
 * five properties carry ModelDB, and no GetBillNoFieldName override appears in the class.
 */
using System;

namespace CalbeRo.MvcShipping.Models.MsSysParamSet
{
    /// <summary>
    /// 系统参数值
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class SysParamValue : HcUtility.Core.ModelObjectBillHead
    {
        #region 构造函数
        public SysParamValue()
        {
            base.TableName = "sys_parameter_value";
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
        private string _PARAMVALUE = "否";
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
            // A new object already holds a fresh GUID string, so it has a key before any value is
            // assigned.
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// PARAMNAME
        /// </summary>
        [HcUtility.Core.ModelDB]
        public string PARAMNAME
        {
            // PARAMNAME, PARAMDESCRIPTION and DISPVALUE start as null, so readers of a new object
            // must handle null.
            get { return _PARAMNAME; }
            set { _PARAMNAME = value; }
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
            // Defaults to "否", so an object built without a value reports that text, not the ""
            // that SysParamSet starts with.
            get { return _PARAMVALUE; }
            set { _PARAMVALUE = value; }
        }
        /// <summary>
        /// DISPVALUE
        /// </summary>
        [HcUtility.Core.ModelDB]
        public string DISPVALUE
        {
            get { return _DISPVALUE; }
            set { _DISPVALUE = value; }
        }
        #endregion
    }
}
