/*
 * Holds a customer's opening balances from OA_CustomerBalance together with values the table does
 * not store. The five opening figures Balance_1 to Balance_5 are mapped columns, dated by
 * StartTime. C_Balance_1 to C_Balance_5 hold the current figure with the same number.
 * CustomerName, CodeName and DeptName carry names beside the stored CustomerGID and DeptGID. All
 * amounts are strings, so callers parse and format them. Persistence goes through the
 * ModelObjectBillBody base using TableName and the [ModelDB] marks.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.OA.Models.CustomerBalance
{
    /// <summary>
    /// 客户余额：期初余额（OA_CustomerBalance）与按出入仓、收付款算出的当前余额
    /// </summary>
    [JsonObject]
    public class CustomerBalancemb : ModelObjectBillBody
    {
        /// <summary>
        /// Only OA_CustomerBalance is named here; this class does not compute the C_Balance values,
        /// so they stay empty until something sets them.
        /// </summary>
        public CustomerBalancemb()
            : base()
        {
            TableName = "OA_CustomerBalance";
        }

        #region 成员变量
        /// <summary>
        /// All fields start as empty strings, so an unset amount reads "" rather than "0";
        /// decimal.Parse("") throws FormatException, so code summing balances must treat "" as zero
        /// or skip it.
        /// </summary>
        private string _GID = string.Empty;
        private string _CustomerGID = string.Empty;
        private string _CustomerName = string.Empty;
        private string _CodeName = string.Empty;
        private string _StartTime = string.Empty;
        private string _DeptGID = string.Empty;
        private string _DeptName = string.Empty;
        /// <summary>
        /// Each _Balance_n pairs with _C_Balance_n of the same number, e.g. Balance_3 with
        /// C_Balance_3; only the first group is stored.
        /// </summary>
        private string _Balance_1 = string.Empty;
        private string _Balance_2 = string.Empty;
        private string _Balance_3 = string.Empty;
        private string _Balance_4 = string.Empty;
        private string _Balance_5 = string.Empty;
        /// <summary>
        /// The current figures have no [ModelDB] mark on their properties and no calculation in
        /// this class.
        /// </summary>
        private string _C_Balance_1 = string.Empty;
        private string _C_Balance_2 = string.Empty;
        private string _C_Balance_3 = string.Empty;
        private string _C_Balance_4 = string.Empty;
        private string _C_Balance_5 = string.Empty;
        /// <summary>
        /// _INSERTED backs the INSERTED property, which GetBillNoFieldName names as the bill-no
        /// field although it is not a mapped column.
        /// </summary>
        private string _INSERTED = string.Empty;
        #endregion
        #region 属性定义
        /// <summary>
        /// 客户余额记录
        /// </summary>
        [ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.Guid, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// 客户
        /// </summary>
        [ModelDB]
        public string CustomerGID
        {
            get { return _CustomerGID; }
            set { _CustomerGID = value; }
        }

        /// <summary>
        /// 客户名称
        /// </summary>
        public string CustomerName
        {
            // CustomerName has no [ModelDB] mark; only CustomerGID is stored, so the name stays
            // empty unless a query fills it.
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }

        /// <summary>
        /// 客户代码
        /// </summary>
        public string CodeName
        {
            // CodeName is likewise unmapped and is not derived from CustomerGID in this class.
            get { return _CodeName; }
            set { _CodeName = value; }
        }

        /// <summary>
        /// 期初日期
        /// </summary>
        [ModelDB]
        public string StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }

        /// <summary>
        /// 部门
        /// </summary>
        [ModelDB]
        public string DeptGID
        {
            get { return _DeptGID; }
            set { _DeptGID = value; }
        }

        /// <summary>
        /// 部门名称
        /// </summary>
        public string DeptName
        {
            // DeptName is unmapped beside the stored DeptGID and is set only by whoever loads the
            // model.
            get { return _DeptName; }
            set { _DeptName = value; }
        }

        /// <summary>
        /// 期初：预存
        /// </summary>
        [ModelDB]
        public string Balance_1
        {
            get { return _Balance_1; }
            set { _Balance_1 = value; }
        }

        /// <summary>
        /// 期初：已提货未进仓、店发未结算、预存未付款
        /// </summary>
        [ModelDB]
        public string Balance_2
        {
            get { return _Balance_2; }
            set { _Balance_2 = value; }
        }

        /// <summary>
        /// 期初：已进仓未配送、已进仓未出仓、已发货未结算
        /// </summary>
        [ModelDB]
        public string Balance_3
        {
            get { return _Balance_3; }
            set { _Balance_3 = value; }
        }

        /// <summary>
        /// 期初：已完结未回签、出入仓未结费
        /// </summary>
        [ModelDB]
        public string Balance_4
        {
            get { return _Balance_4; }
            set { _Balance_4 = value; }
        }

        /// <summary>
        /// 期初：已出仓未配送、已开票未收款
        /// </summary>
        [ModelDB]
        public string Balance_5
        {
            get { return _Balance_5; }
            set { _Balance_5 = value; }
        }

        /// <summary>
        /// 当前：预存
        /// </summary>
        public string C_Balance_1
        {
            get { return _C_Balance_1; }
            set { _C_Balance_1 = value; }
        }

        /// <summary>
        /// 当前：已提货未进仓、店发未结算、预存未付款
        /// </summary>
        public string C_Balance_2
        {
            get { return _C_Balance_2; }
            set { _C_Balance_2 = value; }
        }

        /// <summary>
        /// 当前：已进仓未配送、已进仓未出仓、已发货未结算
        /// </summary>
        public string C_Balance_3
        {
            get { return _C_Balance_3; }
            set { _C_Balance_3 = value; }
        }

        /// <summary>
        /// 当前：已完结未回签、出入仓未结费
        /// </summary>
        public string C_Balance_4
        {
            get { return _C_Balance_4; }
            set { _C_Balance_4 = value; }
        }

        /// <summary>
        /// 当前：已出仓未配送、已开票未收款
        /// </summary>
        public string C_Balance_5
        {
            get { return _C_Balance_5; }
            set { _C_Balance_5 = value; }
        }

        public string INSERTED
        {
            get { return _INSERTED; }
            set { _INSERTED = value; }
        }
        #endregion
        #region ModelObjectBillBody 成员
        public override string GetBillNoFieldName()
        {
            // The bill-no field is INSERTED, a property with no [ModelDB] mark and no value set
            // here, rather than CustomerGID or GID.
            return "INSERTED";
        }
        #endregion
    }
}
