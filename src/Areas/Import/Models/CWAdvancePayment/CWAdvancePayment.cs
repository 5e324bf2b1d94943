/*
 * Models the head of one advance-payment fee bill, stored in table ch_fee_advance_payment. Every
 * value is a string starting as string.Empty, including amounts, rates and times, so any
 * arithmetic on AMOUNT, EXCHANGERATE, DOAMOUNT or REMAIN has to parse the text first. Some
 * properties are tagged with ModelDBAttribute and others are not. The untagged ones include
 * DOAMOUNT, REMAIN, the SETTLE fields and the REF and NAME companions. GID is both the property
 * flagged IsPrimary and the name returned by GetBillNoFieldName. CWAdvancePaymentBody is the body
 * type in the same namespace.
 */
using System.Linq;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.CWAdvancePayment
{
    /// <summary>
    /// 费用单
    /// </summary>
    [JsonObject]
    public class CWAdvancePayment : HcUtility.Core.ModelObjectBillHead
    {
        private string _GID = string.Empty;
        /// <summary>
        /// This is the only property flagged IsPrimary, and the only one whose attribute sets
        /// MDBType to ModelDBOprationType.All. Every other tagged property uses the bare attribute.
        /// </summary>
        [HcUtility.Core.ModelDBAttribute(MDBType = HcUtility.Core.ModelDBOprationType.All, IsPrimary = true)]
        public string GID
        {
            get { return this._GID; }
            set { this._GID = value; }
        }

        private string _LINKGID = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string LINKGID
        {
            get { return this._LINKGID; }
            set { this._LINKGID = value; }
        }

        private string _BILLNO = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string BILLNO
        {
            get { return this._BILLNO; }
            set { this._BILLNO = value; }
        }

        private string _FEETYPE = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string FEETYPE
        {
            get { return this._FEETYPE; }
            set { this._FEETYPE = value; }
        }

        private string _CUSTOMERNAME = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string CUSTOMERNAME
        {
            get { return this._CUSTOMERNAME; }
            set { this._CUSTOMERNAME = value; }
        }

        private string _CURRENCY = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string CURRENCY
        {
            get { return this._CURRENCY; }
            set { this._CURRENCY = value; }
        }

        /// <summary>
        /// The amount is kept as text, so "100" and "100.00" are different strings and compare as
        /// unequal.
        /// </summary>
        private string _AMOUNT = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string AMOUNT
        {
            get { return this._AMOUNT; }
            set { this._AMOUNT = value; }
        }

        private string _EXCHANGERATE = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string EXCHANGERATE
        {
            get { return this._EXCHANGERATE; }
            set { this._EXCHANGERATE = value; }
        }

        /// <summary>
        /// Like REMAIN, SETTLEUSER, SETTLETIME and ISFINISH, this has no ModelDBAttribute. Being
        /// public, it is still included when Newtonsoft serializes the [JsonObject] class.
        /// </summary>
        private string _DOAMOUNT = string.Empty;
        public string DOAMOUNT
        {
            get { return this._DOAMOUNT; }
            set { this._DOAMOUNT = value; }
        }

        private string _REMAIN = string.Empty;
        public string REMAIN
        {
            get { return this._REMAIN; }
            set { this._REMAIN = value; }
        }

        private string _CREATEUSER = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string CREATEUSER
        {
            get { return this._CREATEUSER; }
            set { this._CREATEUSER = value; }
        }

        private string _CREATETIME = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string CREATETIME
        {
            get { return this._CREATETIME; }
            set { this._CREATETIME = value; }
        }

        private string _SETTLEUSER = string.Empty;
        public string SETTLEUSER
        {
            get { return this._SETTLEUSER; }
            set { this._SETTLEUSER = value; }
        }

        private string _SETTLETIME = string.Empty;
        public string SETTLETIME
        {
            get { return this._SETTLETIME; }
            set { this._SETTLETIME = value; }
        }

        private string _REMARK = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string REMARK
        {
            get { return this._REMARK; }
            set { this._REMARK = value; }
        }

        private string _ISDELETE = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string ISDELETE
        {
            get { return this._ISDELETE; }
            set { this._ISDELETE = value; }
        }

        private string _DELETEUSER = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string DELETEUSER
        {
            get { return this._DELETEUSER; }
            set { this._DELETEUSER = value; }
        }

        private string _DELETETIME = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string DELETETIME
        {
            get { return this._DELETETIME; }
            set { this._DELETETIME = value; }
        }

        private string _ISFINISH = string.Empty;
        public string ISFINISH
        {
            get { return this._ISFINISH; }
            set { this._ISFINISH = value; }
        }

        private string _COMPANYID = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string COMPANYID
        {
            get { return this._COMPANYID; }
            set { this._COMPANYID = value; }
        }

        private string _VOUCHERNO = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string VOUCHERNO
        {
            get { return this._VOUCHERNO; }
            set { this._VOUCHERNO = value; }
        }

        /// <summary>
        /// Nothing in this class keeps this value in step with CREATEUSER, so setting one leaves
        /// the other unchanged. The same holds for COMPANYREF, FEETYPEREF and ISFINISHREF against
        /// their counterparts.
        /// </summary>
        private string _CREATEUSERREF = string.Empty;
        public string CREATEUSERREF
        {
            get { return this._CREATEUSERREF; }
            set { this._CREATEUSERREF = value; }
        }

        private string _COMPANYREF = string.Empty;
        public string COMPANYREF
        {
            get { return this._COMPANYREF; }
            set { this._COMPANYREF = value; }
        }

        private string _FEETYPEREF = string.Empty;
        public string FEETYPEREF
        {
            get { return this._FEETYPEREF; }
            set { this._FEETYPEREF = value; }
        }

        private string _ISFINISHREF = string.Empty;
        public string ISFINISHREF
        {
            get { return this._ISFINISHREF; }
            set { this._ISFINISHREF = value; }
        }

        private string _BANKACCID = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string BANKACCID
        {
            get { return this._BANKACCID; }
            set { this._BANKACCID = value; }
        }

        /// <summary>
        /// This is also untagged, and it is set independently of BANKACCID.
        /// </summary>
        private string _BANKACCIDNAME = string.Empty;
        public string BANKACCIDNAME
        {
            get { return this._BANKACCIDNAME; }
            set { this._BANKACCIDNAME = value; }
        }

        private string _ISVOU = string.Empty;
        public string ISVOU
        {
            get { return this._ISVOU; }
            set { this._ISVOU = value; }
        }

        private string _REASON = string.Empty;
        [HcUtility.Core.ModelDBAttribute]
        public string REASON
        {
            get { return this._REASON; }
            set { this._REASON = value; }
        }
        /// <summary>
        /// RKAMOUNT and UnRKAMOUNT are separate untagged strings, and nothing here derives either
        /// one from the other or from AMOUNT.
        /// </summary>
        private string _RKAMOUNT = string.Empty;
  
        public string RKAMOUNT
        {
            get { return this._RKAMOUNT; }
            set { this._RKAMOUNT = value; }
        }

        private string _UnRKAMOUNT = string.Empty;
        public string UnRKAMOUNT
        {
            get { return this._UnRKAMOUNT; }
            set { this._UnRKAMOUNT = value; }
        }

        /// <summary>
        /// This names GID, the same property flagged IsPrimary, so on this head the bill-number
        /// field and the key field are the same property.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }

        /// <summary>
        /// Assigns the base TableName each time an instance is created.
        /// </summary>
        public CWAdvancePayment()
        {
            base.TableName = "ch_fee_advance_payment";
        }

        /// <summary>
        /// Overridden to name no field, unlike GetBillNoFieldName, which names GID.
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return "";
        }
    }
}
