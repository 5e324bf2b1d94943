/*
 * Models one row of the op_amend table. The constructor sets the table name, and
 * GetBillNoFieldName gives BSNO as the bill number field to the ModelObjectBillHead base. GID,
 * BSNO and PARENTID all carry IsPrimary, with only GID tagged ReadOnly_Insert_Update. FEESTATUSREF
 * is reference text beside FEESTATUS and has no ModelDB tag.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpAmend
{
    [Newtonsoft.Json.JsonObject]
    public class MsOpAmend : ModelObjectBillHead
    {
        /// <summary>
        /// Each new instance draws a fresh Guid in its default text form, 36 characters with
        /// hyphens, so a GID exists before anything is loaded or saved.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly_Insert_Update, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// "*" is the default for both BSNO and PARENTID until a caller sets real values, so
        /// neither starts empty.
        /// </summary>
        private string _BSNO = "*";
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly, IsPrimary = true)]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        private string _PARENTID = "*";
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly, IsPrimary = true)]
        public string PARENTID
        {
            get { return _PARENTID; }
            set { _PARENTID = value; }
        }
        private string _ACCDATE = "";
        [ModelDB()]
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }

        private bool _FEESTATUS = false;
        [ModelDB(MDBType = ModelDBOprationType.ReadOnly)]
        public bool FEESTATUS
        {
            get { return _FEESTATUS; }
            set { _FEESTATUS = value; }
        }

        /// <summary>
        /// Defaults to text meaning not locked, matching FEESTATUS starting false; nothing in this
        /// class keeps the two in step when either one changes.
        /// </summary>
        private string _FEESTATUSREF = "未锁定";
        /// <summary>
        /// 费用锁定参照字段
        /// </summary>
        public string FEESTATUSREF
        {
            get { return _FEESTATUSREF; }
            set { _FEESTATUSREF = value; }
        }
        private string _REASON="";
        [ModelDB()]
        public string REASON
        {
            get { return _REASON; }
            set { _REASON = value; }
        }

        private string _REMARKS="";
        [ModelDB()]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
        private string _CREATETIME="";
        [ModelDB()]
        public string CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }

        private string _CREATEUSER="";
        [ModelDB()]
        public string CREATEUSER
        {
            get { return _CREATEUSER; }
            set { _CREATEUSER = value; }
        }
        
        public MsOpAmend() 
        {
            this.TableName = "op_amend";
        }


        /// <summary>
        /// Returns the literal text "BSNO", the same as the name of the BSNO property above, so
        /// renaming that property leaves this string out of step.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BSNO";
        }
    }
}
