/*
 * Models one detail row of the advance-payment fee bill, stored in table
 * ch_fee_advance_payment_detail. Every property is a string starting as string.Empty. Unlike the
 * head class CWAdvancePayment, none of them carries ModelDBAttribute. GetBillNoFieldName returns
 * LINKGID rather than GID, so a detail row's bill-number field is its LINKGID. Beyond the head's
 * fields, this class adds SETTLELINKGID, SETTLEBILLNO and SETTLEUSERREF. It carries DOAMOUNT but
 * has no AMOUNT or EXCHANGERATE.
 */
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.CWAdvancePayment
{
    /// <summary>
    /// 费用单
    /// </summary>
    [JsonObject]
    public class CWAdvancePaymentBody : HcUtility.Core.ModelObjectBillBody
    {
        /// <summary>
        /// Here GID is an ordinary property, with no IsPrimary flag as it has on the head.
        /// </summary>
        private string _GID = string.Empty;
        public string GID
        {
            get { return this._GID; }
            set { this._GID = value; }
        }

        private string _LINKGID = string.Empty;
        public string LINKGID
        {
            get { return this._LINKGID; }
            set { this._LINKGID = value; }
        }

        private string _BILLNO = string.Empty;
        public string BILLNO
        {
            get { return this._BILLNO; }
            set { this._BILLNO = value; }
        }

        /// <summary>
        /// SETTLELINKGID and SETTLEBILLNO form a second id and bill-number pair beside LINKGID and
        /// BILLNO, and nothing in this class ties the two pairs together.
        /// </summary>
        private string _SETTLELINKGID = string.Empty;
        public string SETTLELINKGID
        {
            get { return this._SETTLELINKGID; }
            set { this._SETTLELINKGID = value; }
        }

        private string _SETTLEBILLNO = string.Empty;
        public string SETTLEBILLNO
        {
            get { return this._SETTLEBILLNO; }
            set { this._SETTLEBILLNO = value; }
        }

        private string _FEETYPE = string.Empty;
        public string FEETYPE
        {
            get { return this._FEETYPE; }
            set { this._FEETYPE = value; }
        }

        private string _CUSTOMERNAME = string.Empty;
        public string CUSTOMERNAME
        {
            get { return this._CUSTOMERNAME; }
            set { this._CUSTOMERNAME = value; }
        }

        private string _CURRENCY = string.Empty;
        public string CURRENCY
        {
            get { return this._CURRENCY; }
            set { this._CURRENCY = value; }
        }

        /// <summary>
        /// The amount is text, so "50" and "50.0" are unequal strings, and the value must be parsed
        /// before any arithmetic.
        /// </summary>
        private string _DOAMOUNT = string.Empty;
        public string DOAMOUNT
        {
            get { return this._DOAMOUNT; }
            set { this._DOAMOUNT = value; }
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
        public string REMARK
        {
            get { return this._REMARK; }
            set { this._REMARK = value; }
        }

        private string _ISDELETE = string.Empty;
        public string ISDELETE
        {
            get { return this._ISDELETE; }
            set { this._ISDELETE = value; }
        }

        private string _DELETEUSER = string.Empty;
        public string DELETEUSER
        {
            get { return this._DELETEUSER; }
            set { this._DELETEUSER = value; }
        }

        private string _DELETETIME = string.Empty;
        public string DELETETIME
        {
            get { return this._DELETETIME; }
            set { this._DELETETIME = value; }
        }

        private string _COMPANYID = string.Empty;
        public string COMPANYID
        {
            get { return this._COMPANYID; }
            set { this._COMPANYID = value; }
        }

        private string _VOUCHERNO = string.Empty;
        public string VOUCHERNO
        {
            get { return this._VOUCHERNO; }
            set { this._VOUCHERNO = value; }
        }

        /// <summary>
        /// This is set independently of SETTLEUSER, and COMPANYREF is likewise set independently of
        /// COMPANYID. Nothing here keeps either pair in step.
        /// </summary>
        private string _SETTLEUSERREF = string.Empty;
        public string SETTLEUSERREF
        {
            get { return this._SETTLEUSERREF; }
            set { this._SETTLEUSERREF = value; }
        }

        private string _COMPANYREF = string.Empty;
        public string COMPANYREF
        {
            get { return this._COMPANYREF; }
            set { this._COMPANYREF = value; }
        }

        /// <summary>
        /// This returns LINKGID, not GID, so the bill-number field name on this body differs from
        /// the one on the head.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "LINKGID";
        }

        /// <summary>
        /// Sets the base TableName each time an instance is created, so it is present before any
        /// property is filled.
        /// </summary>
        public CWAdvancePaymentBody()
        {
            base.TableName = "ch_fee_advance_payment_detail";
        }
    }
}
