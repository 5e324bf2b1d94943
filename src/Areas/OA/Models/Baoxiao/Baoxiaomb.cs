/*
 * Holds one expense reimbursement bill as an object tied to the OA_Baoxiao table through the base
 * class ModelObjectBillHead. The constructor fixes the table name, and the two overrides name the
 * bill-number field and the time-mark field. The properties marked with ModelDBAttribute are the
 * ones tagged for the database layer, and BXGID is tagged as the primary key. Every value is kept
 * as a string that starts out empty, including amounts, dates, flags and status codes, so callers
 * parse and format them.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.OA.Models.Baoxiao
{
    /// <summary>
    /// 报销单
    /// </summary>
    [JsonObject]
    public class Baoxiaomb : ModelObjectBillHead
    {
        /// <summary>
        /// Starts out empty rather than null, as every backing field here does, so a new bill reads
        /// as empty strings until values are assigned.
        /// </summary>
        private string _BXGID = string.Empty;



        public Baoxiaomb()
        {
            // Sets the inherited TableName on every new instance, so each bill targets OA_Baoxiao
            // without any setup by the caller.
            TableName = "OA_Baoxiao";
        }

        /// <summary>
        /// BXGID serves as both the primary key and the bill-number field, ahead of BXNO and BSNO.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BXGID";
        }

        /// <summary>
        /// No time-mark field is named for this bill.
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return "";
        }

        /// <summary>
        /// This is the only property given MDBType Primary and IsPrimary true; the others use the
        /// attribute's defaults.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string BXGID
        {
            get { return _BXGID; }
            set { _BXGID = value; }
        }

        private string _BSNO = string.Empty;
        /// <summary>
        ///报销编号
        /// </summary>
        [ModelDBAttribute]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        

        private string _COMPANY = string.Empty;
        /// <summary>
        /// 公司
        /// </summary>
        [ModelDBAttribute]
        public string COMPANY
        {
            get { return _COMPANY; }
            set { _COMPANY = value; }
        }

        private string _DEPTNAME = string.Empty;
        /// <summary>
        /// 部门
        /// </summary>
        [ModelDBAttribute]
        public string DEPTNAME
        {
            get { return _DEPTNAME; }
            set { _DEPTNAME = value; }
        }

        private string _CREATEUSER = string.Empty;
        /// <summary>
        /// 申请人
        /// </summary>
        [ModelDBAttribute]
        public string CREATEUSER
        {
            get { return _CREATEUSER; }
            set { _CREATEUSER = value; }
        }

        /// <summary>
        /// The date is text in whatever format the caller assigns; nothing here checks or converts
        /// it.
        /// </summary>
        private string _CREATEDATE = string.Empty;
        /// <summary>
        /// 申请日
        /// </summary>
        [ModelDBAttribute]
        public string CREATEDATE
        {
            get { return _CREATEDATE; }
            set { _CREATEDATE = value; }
        }

        /// <summary>
        /// The deletion flag is a string as well, so its values are compared as text.
        /// </summary>
        private string _ISDELETE = string.Empty;
        /// <summary>
        /// 是否删除
        /// </summary>
        [ModelDBAttribute]
        public string ISDELETE
        {
            get { return _ISDELETE; }
            set { _ISDELETE = value; }
        }

        private string _DELETEUSER = string.Empty;
        /// <summary>
        /// 删除人
        /// </summary>
        [ModelDBAttribute]
        public string DELETEUSER
        {
            get { return _DELETEUSER; }
            set { _DELETEUSER = value; }
        }

        private string _DELETETIME = string.Empty;
        /// <summary>
        /// 删除日
        /// </summary>
        [ModelDBAttribute]
        public string DELETETIME
        {
            get { return _DELETETIME; }
            set { _DELETETIME = value; }
        }

        /// <summary>
        /// Status codes are stored as text, for example "2" rather than 2, so comparisons have to
        /// use the string form.
        /// </summary>
        private string _BXSTATUS = string.Empty;
        /// <summary>
        /// 报销单状态 // 0=未执行 1=报销中 2=已报销 3=已驳回 4=已删除
        /// </summary>
        [ModelDBAttribute]
        public string BXSTATUS
        {
            get { return _BXSTATUS; }
            set { _BXSTATUS = value; }
        }

        private string _BXSTATUS_REF = string.Empty;
        /// <summary>
        /// Carries no ModelDBAttribute, and nothing here links it to BXSTATUS, so whoever loads the
        /// bill has to fill it.
        /// </summary>
        public string BXSTATUS_REF
        {
            get { return _BXSTATUS_REF; }
            set { _BXSTATUS_REF = value; }
        }

        private string _REMARK = string.Empty;
        /// <summary>
        /// 用途备注
        /// </summary>
        [ModelDBAttribute]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        /// <summary>
        /// The amount is text; callers parse it themselves, and it stays an empty string until it
        /// is set.
        /// </summary>
        private string _AMOUNT = string.Empty;
        /// <summary>
        /// 报销金额
        /// </summary>
        [ModelDBAttribute]
        public string AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }

        private string _CHEQUENO = string.Empty;
        /// <summary>
        /// 支票号
        /// </summary>
        [ModelDBAttribute]
        public string CHEQUENO
        {
            get { return _CHEQUENO; }
            set { _CHEQUENO = value; }
        }

        private string _CHEQUEAMOUNT = string.Empty;
        /// <summary>
        /// 支票金额
        /// </summary>
        [ModelDBAttribute]
        public string CHEQUEAMOUNT
        {
            get { return _CHEQUEAMOUNT; }
            set { _CHEQUEAMOUNT = value; }
        }

        /// <summary>
        /// This property and the ones after it carry no ModelDBAttribute, except BXNO.
        /// </summary>
        private string _ISVOU = string.Empty;
        /// <summary>
        /// 是否生成凭证
        /// </summary>
        public string ISVOU
        {
            get { return _ISVOU; }
            set { _ISVOU = value; }
        }

        private string _ISVOU_REF = string.Empty;
        public string ISVOU_REF
        {
            get { return _ISVOU_REF; }
            set { _ISVOU_REF = value; }
        }

        private string _VOUCHERNO = string.Empty;
        /// <summary>
        /// 凭证号
        /// </summary>
        public string VOUCHERNO
        {
            get { return _VOUCHERNO; }
            set { _VOUCHERNO = value; }
        }

        private string _BXNO = string.Empty;
        /// <summary>
        ///报销单号
        /// </summary>
        [ModelDBAttribute]
        public string BXNO
        {
            get { return _BXNO; }
            set { _BXNO = value; }
        }

        private string _ISPAYED = string.Empty;
        /// <summary>
        ///报销单是否已经付款
        /// </summary>
        public string ISPAYED
        {
            get { return _ISPAYED; }
            set { _ISPAYED = value; }
        }
        /// <summary>
        /// The workflow id and its instance GID are plain strings, with no check that they belong
        /// together.
        /// </summary>
        private string _WORKFLOWID = string.Empty;
        /// <summary>
        ///相关流程
        /// </summary>
        
        public string WORKFLOWID
        {
            get { return _WORKFLOWID; }
            set { _WORKFLOWID = value; }
        }

        private string _WORKFLOWUSING_GID = string.Empty;
        /// <summary>
        ///相关流程实例
        /// </summary>
        
        public string WORKFLOWUSING_GID
        {
            get { return _WORKFLOWUSING_GID; }
            set { _WORKFLOWUSING_GID = value; }
        }
    }

}
