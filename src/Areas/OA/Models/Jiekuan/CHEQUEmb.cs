/*
 * Holds one cheque record as a set of string properties, stored against the table ch_fee_cheque
 * that the constructor assigns. Properties tagged with ModelDBAttribute are marked for the
 * HcUtility.Core data layer, with GID as the primary key; MBLNO carries no tag. The two overrides
 * give the base class ModelObjectBillBody the field names it asks for: BILLNO for the bill number
 * and an empty string for the time mark. Every backing field starts as string.Empty, so a new
 * object reads as empty strings rather than null until a setter runs.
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
    /// 支票对应的模板
    /// </summary>

    [JsonObjectAttribute]
    public class CHEQUEmb : ModelObjectBillBody
    {
        private string _GID = string.Empty;
        private string _BILLNO = string.Empty;
        private string _CHEQUENO = string.Empty;
        private string _CHEQUEAMOUNTUPPER = string.Empty;
        private string _MAKETIMEUPPER = string.Empty;
        private string _CHEQUEAMOUNT = string.Empty;
        private string _PASSWORD = string.Empty;
        private string _CHEQUEMAKETIME = string.Empty;
        private string _PRINTTIME = string.Empty;
        private string _PRINTUSER = string.Empty;
        private string _PURPOSE = string.Empty;
        private string _CHEQUECUSTNAME = string.Empty;
        private string _MBLNO = string.Empty;
        private string _CUSTOMERNAME = string.Empty;
        private string _ModifiedTime = string.Empty;
        /// <summary>
        /// 借款单Id
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.PrimaryKey, IsPrimary = true)]
        public string GID
        {
            // GID is the only property tagged as primary key; the link to the application bill is
            // held separately in BILLNO.
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// 申请单单号
        /// </summary>
        [ModelDBAttribute()]
        public string BILLNO
        {
            get { return _BILLNO; }
            set { _BILLNO = value; }
        }
        /// <summary>
        /// 支票MAKETIMEUPPER
        /// </summary>
        [ModelDBAttribute()]
        public string MAKETIMEUPPER
        {
            get { return _MAKETIMEUPPER; }
            set { _MAKETIMEUPPER = value; }
        }
        /// <summary>
        /// 冠名
        /// </summary>
        [ModelDBAttribute()]
        public string CHEQUECUSTNAME
        {
            // CHEQUECUSTNAME and CUSTOMERNAME carry the same description but are two separate
            // tagged columns, and setting one leaves the other unchanged.
            get { return _CHEQUECUSTNAME; }
            set { _CHEQUECUSTNAME = value; }
        }
        /// <summary>
        /// 提单号
        /// </summary>
        public string MBLNO
        {
            // Unlike its neighbours, MBLNO has no ModelDBAttribute, so it is not among the tagged
            // columns.
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }
        /// <summary>
        /// 支票编号
        /// </summary>
        [ModelDBAttribute()]
        public string CHEQUENO
        {
            get { return _CHEQUENO; }
            set { _CHEQUENO = value; }
        }
        /// <summary>
        /// 支票大写金额
        /// </summary>
        [ModelDBAttribute()]
        public string CHEQUEAMOUNTUPPER
        {
            // The upper-case amount is stored as its own string and nothing here derives it from
            // CHEQUEAMOUNT, so the two stay consistent only if callers set both.
            get { return _CHEQUEAMOUNTUPPER; }
            set { _CHEQUEAMOUNTUPPER = value; }
        }
        /// <summary>
        /// 支票金额
        /// </summary>
        [ModelDBAttribute()]
        public string CHEQUEAMOUNT
        {
            get { return _CHEQUEAMOUNT; }
            set { _CHEQUEAMOUNT = value; }
        }
        /// <summary>
        /// 密码
        /// </summary>
        [ModelDBAttribute()]
        public string PASSWORD
        {
            get { return _PASSWORD; }
            set { _PASSWORD = value; }
        }
        /// <summary>
        /// 支票出带日期
        /// </summary>
        [ModelDBAttribute()]
        public string CHEQUEMAKETIME
        {
            get { return _CHEQUEMAKETIME; }
            set { _CHEQUEMAKETIME = value; }
        }
        /// <summary>
        /// 打印时间
        /// </summary>
        [ModelDBAttribute()]
        public string PRINTTIME
        {
            get { return _PRINTTIME; }
            set { _PRINTTIME = value; }
        }
        /// <summary>
        /// 打印人
        /// </summary>
        [ModelDBAttribute()]
        public string PRINTUSER
        {
            get { return _PRINTUSER; }
            set { _PRINTUSER = value; }
        }
        /// <summary>
        /// 用 途
        /// </summary>
        [ModelDBAttribute()]
        public string PURPOSE
        {
            get { return _PURPOSE; }
            set { _PURPOSE = value; }
        }
        /// <summary>
        /// 冠名
        /// </summary>
        [ModelDBAttribute()]
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        [ModelDBAttribute()]
        public string ModifiedTime
        {
            get { return _ModifiedTime; }
            set { _ModifiedTime = value; }
        }

        public CHEQUEmb()
		{
            // TableName is inherited, and setting it here ties every instance to ch_fee_cheque
            // from the moment it is built.
            this.TableName = "ch_fee_cheque";
		}

        public override string GetBillNoFieldName()
        {
            // The returned text must stay equal to the BILLNO property name, since it is handed
            // back as a plain string and renaming the property would not update it.
            return "BILLNO";
        }
       

        public override string GetTimeMarkFieldName()
        {
            // Returns an empty name; unlike Jiekuan2mb, this class has no TimeMark property to
            // point at.
            return "";
        }
    }
}
