/*
 * Holds one fixed fee line of a bill for the tValreRelPcFixed table. It derives from
 * ModelObjectBillBody and is marked for Newtonsoft JSON serialization. A line is keyed by BillNo
 * and SerialNo together, since both are flagged IsPrimary. Codes such as CreditDebit, FeeTypeCode
 * and FeeStatus each have a _Ref string beside them that carries no ModelDB attribute, and the
 * setters never copy one into the other. The submit and audit properties at the end have no
 * ModelDB attribute at all.
 */
using System;
using System.Web;

using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelDjPc
{
    /// <summary>
    /// ValreRelPcFixed 的摘要说明
    /// </summary>
    [JsonObject]
    public class ValreRelPcFixed : ModelObjectBillBody
    {
        /// <summary>
        /// A new line starts with "*" as its bill number, not an empty string.
        /// </summary>
        private string _billNo = "*";
        private decimal _serialNo = 0;
        /// <summary>
        /// CreditDebit starts as "1" and its display text as "应收" (receivable), so a new line's
        /// pair agrees. Setting either one later leaves the other unchanged.
        /// </summary>
        private string _creditDebit = "1";
        private string _creditDebit_Ref = "应收";
        private string _feeTypeCode = string.Empty;
        private string _feeTypeCode_Ref = string.Empty;
        private string _feeTypeName = string.Empty;
        private decimal _distCount = 0;
        private decimal _price = 0;
        private decimal _fsTotal = 0;
        private decimal _jsTotal = 0;
        private string _remark = string.Empty;
        private string _gId = string.Empty;
        private decimal _feeStatus = 0;
        private string _feeStatus_Ref = string.Empty;
        private DateTime? _submitDate = null;
        private string _auditoperator = string.Empty;
        private DateTime? _auditDate = null;
        private decimal _auditStatus = 0;

        /// <summary>
        /// Sets TableName after base() has run, so this value is the one the instance keeps.
        /// </summary>
        public ValreRelPcFixed()
            : base()
        {
            TableName = "tValreRelPcFixed";
        }

        [ModelDB(MDBType = ModelDBOprationType.OnlyQueryOrSelect, IsPrimary = true)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// This is the second IsPrimary column, so BillNo alone does not identify a line. It starts
        /// at 0.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.OnlyQueryOrSelect, IsPrimary = true)]
        public decimal SerialNo
        {
            get { return _serialNo; }
            set { _serialNo = value; }
        }
        [ModelDB()]
        public string CreditDebit
        {
            get { return _creditDebit; }
            set { _creditDebit = value; }
        }
        public string CreditDebit_Ref
        {
            get { return _creditDebit_Ref; }
            set { _creditDebit_Ref = value; }
        }
        [ModelDB()]
        public string FeeTypeCode
        {
            get { return _feeTypeCode; }
            set { _feeTypeCode = value; }
        }
        public string FeeTypeCode_Ref
        {
            get { return _feeTypeCode_Ref; }
            set { _feeTypeCode_Ref = value; }
        }
        [ModelDB()]
        public string FeeTypeName
        {
            get { return _feeTypeName; }
            set { _feeTypeName = value; }
        }
        [ModelDB()]
        public decimal DistCount
        {
            get { return _distCount; }
            set { _distCount = value; }
        }
        [ModelDB()]
        public decimal Price
        {
            get { return _price; }
            set { _price = value; }
        }
        [ModelDB()]
        public decimal FsTotal
        {
            get { return _fsTotal; }
            set { _fsTotal = value; }
        }
        [ModelDB()]
        public decimal JsTotal
        {
            get { return _jsTotal; }
            set { _jsTotal = value; }
        }
        [ModelDB()]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// GId and FeeStatus are marked OnlyNotInsertAndUpdate, unlike the plain ModelDB() columns
        /// before them.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.OnlyNotInsertAndUpdate)]
        public string GId
        {
            get { return _gId; }
            set { _gId = value; }
        }
        [ModelDB(MDBType = ModelDBOprationType.OnlyNotInsertAndUpdate)]
        public decimal FeeStatus
        {
            get { return _feeStatus; }
            set { _feeStatus = value; }
        }
        public string FeeStatus_Ref
        {
            get { return _feeStatus_Ref; }
            set { _feeStatus_Ref = value; }
        }
        /// <summary>
        /// SubmitDate, Auditoperator, AuditDate and AuditStatus carry no ModelDB attribute. Both
        /// dates are nullable and start as null, so readers must handle the unset case.
        /// </summary>
        public DateTime? SubmitDate
        {
            get { return _submitDate; }
            set { _submitDate = value; }
        }
        public string Auditoperator
        {
            get { return _auditoperator; }
            set { _auditoperator = value; }
        }
        public DateTime? AuditDate
        {
            get { return _auditDate; }
            set { _auditDate = value; }
        }
        public decimal AuditStatus
        {
            get { return _auditStatus; }
            set { _auditStatus = value; }
        }
    }
}
