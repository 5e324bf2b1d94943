/*
 * Defines two models. DeptFundsLimitmb holds a department's three limit values for the
 * OA_DeptFundsLimit table. It is keyed by a GID marked with the Guid operation type, and
 * department name, company id and INSERTED are carried unmarked beside the marked columns. BLNOmb
 * carries a single BLNO text value as a bill head.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.OA.Models.DeptFundsLimit
{
    [JsonObject]
    public class DeptFundsLimitmb : ModelObjectBillBody
    {
        public DeptFundsLimitmb()
            : base()
        {
            TableName = "OA_DeptFundsLimit";
        }

        #region 构造函数
        #endregion
        #region 成员变量
        private string _GID = string.Empty;
        private string _DEPTID = string.Empty;
        private string _DEPTNAME = string.Empty;
        private string _COMPANYID = string.Empty;
        /// <summary>
        /// The three limits are kept as text, not numbers, so comparing or summing them needs
        /// parsing by the caller. Each starts empty.
        /// </summary>
        private string _Limit_1 = string.Empty;
        private string _Limit_2 = string.Empty;
        private string _Limit_3 = string.Empty;
        private string _INSERTED = string.Empty;
        #endregion
        #region 属性定义
        /// <summary>
        /// GID uses the Guid operation type, so the key is text rather than a number.
        /// </summary>
        [ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.Guid, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDB]
        public string DEPTID
        {
            get { return _DEPTID; }
            set { _DEPTID = value; }
        }

        public string DEPTNAME
        {
            get { return _DEPTNAME; }
            set { _DEPTNAME = value; }
        }

        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }
        [ModelDB]
        public string Limit_1
        {
            get { return _Limit_1; }
            set { _Limit_1 = value; }
        }
        [ModelDB]
        public string Limit_2
        {
            get { return _Limit_2; }
            set { _Limit_2 = value; }
        }
        [ModelDB]
        public string Limit_3
        {
            get { return _Limit_3; }
            set { _Limit_3 = value; }
        }
        public string INSERTED
        {
            get { return _INSERTED; }
            set { _INSERTED = value; }
        }
        #endregion
        #region 方法定义
        #endregion
        #region ModelObjectBillBody 成员
        /// <summary>
        /// The bill number field is INSERTED, an unmarked property, rather than the GID key. The
        /// returned literal must match that property name.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "INSERTED";
        }
        #endregion
    }


    /// <summary>
    /// 当前后台最新票号
    /// </summary>
    [JsonObject]
    public class BLNOmb : ModelObjectBillHead
    {
        /// <summary>
        /// The empty constructor body leaves TableName as the base constructor set it.
        /// </summary>
        public BLNOmb()
            : base()
        { }
        #region 成员变量
        private string _BLNO = string.Empty;
        #endregion
        #region 属性定义
        public string BLNO
        {
            get { return _BLNO; }
            set { _BLNO = value; }
        }
        #endregion
    }
}
