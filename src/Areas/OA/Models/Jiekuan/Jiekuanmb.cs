/*
 * Describes a loan bill as string properties, stored against OA_Jiekuan, the table the constructor
 * assigns. It derives from ModelObjectBillHead and is itself the base of Jiekuan2mb, which
 * inherits every property here along with the table name. Properties tagged with ModelDBAttribute
 * are marked for the HcUtility.Core data layer, with GID as primary key; display values such as
 * DEPTNAME, SHOWNAME, JKSTATUS_REF and REMAIN, and the references CUSTNO, MBLNO and BILLNO, are
 * untagged. GetBillNoFieldName points at GID, so the key itself serves as the bill number field.
 * Each backing field starts as string.Empty, so unset properties read as empty strings rather than
 * null.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.OA.Models.Jiekuan
{
    /// <summary>
    /// 借款模板
    /// </summary>
    [JsonObjectAttribute]
    public class Jiekuanmb : ModelObjectBillHead
    {
        private string _GID = string.Empty;
        private string _ENTEROPERATOR = string.Empty;
        private string _ENTERDATE = string.Empty;
        private string _COMPANYID = string.Empty;
        private string _DEPTID = string.Empty;
        private string _DEPTNAME = string.Empty;
        private string _AMOUNT = string.Empty;
        private string _ISDELETE = string.Empty;
        private string _DELETEUSER = string.Empty;
        private string _DELETETIME = string.Empty;
        private string _SHOWNAME = string.Empty;
        private string _BSNO = string.Empty;
        private string _CUSTNO = string.Empty;
        private string _MBLNO = string.Empty;
        private string _JKSTATUS = string.Empty;
        private string _JKSTATUS_REF = string.Empty;
        private string _REMAIN = string.Empty;
        private string _BILLNO = string.Empty;
        private string _REMARK = string.Empty;
        /// <summary>
        /// 借款单Id
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.PrimaryKey, IsPrimary = true)]
        public string GID
        {
            // GID is both the primary key and, through GetBillNoFieldName, the bill number field.
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// 制单人
        /// </summary>
        [ModelDBAttribute()]
        public string ENTEROPERATOR
        {
            get { return _ENTEROPERATOR; }
            set { _ENTEROPERATOR = value; }
        }
        /// <summary>
        /// 制单日期
        /// </summary>
        [ModelDBAttribute()]
        public string ENTERDATE
        {
            get { return _ENTERDATE; }
            set { _ENTERDATE = value; }
        }
        /// <summary>
        /// 公司Id
        /// </summary>
        [ModelDBAttribute()]
        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }
        /// <summary>
        /// 部门Id
        /// </summary>
        [ModelDBAttribute()]
        public string DEPTID
        {
            // Only the department id is tagged; DEPTNAME below is untagged, and nothing here
            // derives it from DEPTID.
            get { return _DEPTID; }
            set { _DEPTID = value; }
        }
        /// <summary>
        /// 部门名称
        /// </summary>
        public string DEPTNAME
        {
            get { return _DEPTNAME; }
            set { _DEPTNAME = value; }
        }
        /// <summary>
        /// 应偿金额
        /// </summary>
        [ModelDBAttribute()]
        public string AMOUNT
        {
            // AMOUNT is held as a string, so any arithmetic on it needs parsing by the caller.
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }
        /// <summary>
        /// 是否作废
        /// </summary>
        [ModelDBAttribute()]
        public string ISDELETE
        {
            // Voiding is recorded by ISDELETE together with DELETEUSER and DELETETIME; the three
            // have independent setters, so nothing here keeps them in step.
            get { return _ISDELETE; }
            set { _ISDELETE = value; }
        }
        /// <summary>
        /// 作废人
        /// </summary>
        [ModelDBAttribute()]
        public string DELETEUSER
        {
            get { return _DELETEUSER; }
            set { _DELETEUSER = value; }
        }
        /// <summary>
        /// 作废日期
        /// </summary>
        [ModelDBAttribute()]
        public string DELETETIME
        {
            get { return _DELETETIME; }
            set { _DELETETIME = value; }
        }
        /// <summary>
        /// 显示名称
        /// </summary>
        public string SHOWNAME
        {
            get { return _SHOWNAME; }
            set { _SHOWNAME = value; }
        }
        /// <summary>
        /// 装货单号
        /// </summary>
        [ModelDBAttribute()]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }
        /// <summary>
        /// 客户编号
        /// </summary>
        public string CUSTNO
        {
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }
        /// <summary>
        /// MBl号
        /// </summary>
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }
        /// <summary>
        /// 借款单状态
        /// </summary>
        [ModelDBAttribute()]
        public string JKSTATUS
        {
            // JKSTATUS is the tagged code, while JKSTATUS_REF holds its text and is untagged.
            get { return _JKSTATUS; }
            set { _JKSTATUS = value; }
        }
        /// <summary>
        /// 借款单状态Text
        /// </summary>
        public string JKSTATUS_REF
        {
            get { return _JKSTATUS_REF; }
            set { _JKSTATUS_REF = value; }
        }
        /// <summary>
        /// 剩余额
        /// </summary>
        public string REMAIN
        {
            get { return _REMAIN; }
            set { _REMAIN = value; }
        }
        /// <summary>
        /// 放款申请单号
        /// </summary>
        public string BILLNO
        {
            // Untagged, and not the field named by GetBillNoFieldName, which returns GID instead.
            get { return _BILLNO; }
            set { _BILLNO = value; }
        }

        /// <summary>
        /// REMARK is tagged like the other stored columns.
        /// </summary>
        [ModelDBAttribute()]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        public Jiekuanmb()
		{
			// Runs before any derived constructor body, so Jiekuan2mb also uses OA_Jiekuan.
			TableName = "OA_Jiekuan"; 
		}

        public override string GetBillNoFieldName()
        {
            // The text must stay equal to the GID property name; it is not BILLNO even though a
            // BILLNO property exists.
            return "GID";
        }


        public override string GetTimeMarkFieldName()
        {
            // Jiekuan2mb overrides this to return TimeMark.
            return "";
        }
    }
}
