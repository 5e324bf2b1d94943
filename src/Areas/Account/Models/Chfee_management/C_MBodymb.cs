/*
 * Describes one row of a fee bill, kept in the ch_fee_mbody table, as a ModelObjectBillBody that
 * Newtonsoft.Json serializes. The constructor sets the table name once the base constructor has
 * run. GetBillNoFieldName reports Feeid, the same name the head model C_Mmb returns and uses as
 * its primary key, so head and rows agree on the bill number field. The row's own primary key is
 * gid, marked as a prerequisite. Most properties carry ModelDBAttribute; FEENAMEREF, DEPTNAME and
 * VOUCHERNO carry none.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Account.Models.Chfee_management
{
    [JsonObject]
    public class C_MBodymb : ModelObjectBillBody
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public C_MBodymb()
            : base()
        {
            // Assigned after base() has finished, so this name replaces whatever table name the
            // base constructor may have set.
            base.TableName = "ch_fee_mbody";
        }

        /// <summary>
        /// 获得表头单据编号字段
        /// </summary>
        /// <returns>返回单据编号字段</returns>
        public override string GetBillNoFieldName()
        {
            // Returns the field's name as a literal string, not its value; renaming the Feeid
            // property without changing this string leaves the two out of step.
            return "Feeid";
        }

        #region 模型

        /// <summary>
        /// 唯一流水号ID
        /// </summary>
        private string _gid = string.Empty;
        /// <summary>
        /// 唯一流水号ID
        /// </summary>
        [ModelDBAttribute(IsPrimary = true, MDBType = ModelDBOprationType.Prerequisites)]
        public string gid
        {
            // Here gid is the primary key and Feeid an ordinary marked field, the reverse of
            // C_Mmb, where Feeid is the key; gid starts empty, so a new row has no key until one
            // is assigned.
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// 流水号ID
        /// </summary>
        private string _Feeid = string.Empty;
        /// <summary>
        /// 流水号ID
        /// </summary>
        [ModelDBAttribute]
        public string Feeid
        {
            // Carries the bill number under the name that GetBillNoFieldName returns, matching the
            // Feeid key of the head.
            get { return _Feeid; }
            set { _Feeid = value; }
        }

        /// <summary>
        /// 客户对方
        /// </summary>
        private string _CUSTOMERSIDE = string.Empty;
        /// <summary>
        /// 供应商
        /// </summary>
        [ModelDBAttribute]
        public string CUSTOMERSIDE
        {
            get { return _CUSTOMERSIDE; }
            set { _CUSTOMERSIDE = value; }
        }

        /// <summary>
        /// 费用类型
        /// </summary>
        private string _FEENAME = string.Empty;
        /// <summary>
        /// 费用类型
        /// </summary>     
        [ModelDBAttribute]
        public string FEENAME
        {
            get { return _FEENAME; }
            set { _FEENAME = value; }
        }

        /// <summary>
        /// 费用类型FEENAMEref
        /// </summary>
        private string _FEENAMEREF = string.Empty;
        /// <summary>
        /// 费用类型
        /// </summary>     
        public string FEENAMEREF
        {
            // Unlike FEENAME above, this companion value has no ModelDBAttribute and stays empty
            // unless something assigns it.
            get { return _FEENAMEREF; }
            set { _FEENAMEREF = value; }
        }
        /// <summary>
        /// 金额
        /// </summary>
        private string _AMOUNT = string.Empty;
        /// <summary>
        /// 金额
        /// </summary>    
        [ModelDBAttribute]
        public string AMOUNT
        {
            // The amount is kept as text and starts empty, so any sum or comparison needs a parse
            // first, and the empty default will not parse as a number.
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string _REMARK = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDBAttribute]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        /// <summary>
        /// 部门
        /// </summary>
        private string _DEPTGID = string.Empty;
        /// <summary>
        /// 部门
        /// </summary>
        [ModelDBAttribute]
        public string DEPTGID
        {
            get { return _DEPTGID; }
            set { _DEPTGID = value; }
        }

        /// <summary>
        /// 客户银行
        /// </summary>
        private string _CUSTBANK = string.Empty;
        /// <summary>
        /// 供应商银行
        /// </summary>
        [ModelDBAttribute]
        public string CUSTBANK
        {
            get { return _CUSTBANK; }
            set { _CUSTBANK = value; }
        }

        /// <summary>
        /// 客户账号
        /// </summary>
        private string _CUSTACCOUNT = string.Empty;
        /// <summary>
        /// 供应商账号
        /// </summary>
        [ModelDBAttribute]
        public string CUSTACCOUNT
        {
            get { return _CUSTACCOUNT; }
            set { _CUSTACCOUNT = value; }
        }

        /// <summary>
        /// 部门
        /// </summary>
        private string _DEPTNAME = string.Empty;
        /// <summary>
        /// 部门
        /// </summary>
        public string DEPTNAME
        {
            // Pairs with the marked DEPTGID field but carries no ModelDBAttribute itself.
            get { return _DEPTNAME; }
            set { _DEPTNAME = value; }
        }
        /// <summary>
        /// 凭证编号
        /// </summary>
        private string _VOUCHERNO = string.Empty;
        /// <summary>
        /// 凭证编号
        /// </summary>
        public string VOUCHERNO
        {
            // In this row class VOUCHERNO has no ModelDBAttribute, whereas the VOUCHERNO on the
            // head C_Mmb is marked.
            get { return _VOUCHERNO; }
            set { _VOUCHERNO = value; }
        }

        #endregion 模型
    }
}
