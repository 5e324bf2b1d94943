/*
 * Holds one fixed fee line of a bill, bound to table tValreRelBsFixed through the base class.
 * Properties with the ModelDB attribute are tagged as table columns. BillNo and SerialNo are
 * together marked as the primary key, and GId and FeeStatus carry the Insert operation type only.
 * The *_Ref properties and the others without the attribute are not tagged. Every field starts
 * from a non-null default, so a new instance already has a value for each of its columns.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelBs
{
    /// <summary>
    /// 费用
    /// </summary>
    [JsonObject]
    public class ValreRelBsFixed : ModelObjectBillBody
    {
        /// <summary>
        /// Binds every instance to tValreRelBsFixed through the base TableName property.
        /// </summary>
        public ValreRelBsFixed()
        {
            base.TableName = "tValreRelBsFixed";
        }
        /// <summary>
        /// BillNo starts as "*" rather than empty, so a new line has a non-empty key part until a
        /// real bill number is assigned.
        /// </summary>
        private string _billNo = "*";
        [ModelDB(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }
        private decimal _serialNo = 0;
        /// <summary>
        /// 序号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public decimal SerialNo
        {
            get { return _serialNo; }
            set { _serialNo = value; }
        }
        /// <summary>
        /// CreditDebit defaults to "1", and its display text CreditDebit_Ref defaults to 应收
        /// (receivable). The two are separate fields, so changing one does not update the other.
        /// </summary>
        private string _creditDebit = "1";
        /// <summary>
        /// 借贷
        /// </summary>
        [ModelDB]
        public string CreditDebit
        {
            get { return _creditDebit; }
            set { _creditDebit = value; }
        }
        private string _creditDebit_Ref = "应收";
        /// <summary>
        /// 借贷
        /// </summary>
        public string CreditDebit_Ref
        {
            get { return _creditDebit_Ref; }
            set { _creditDebit_Ref = value; }
        }
        private string _feeTypeCode = string.Empty;
        /// <summary>
        /// 费用类型代码
        /// </summary>
        [ModelDB]
        public string FeeTypeCode
        {
            get { return _feeTypeCode; }
            set { _feeTypeCode = value; }
        }
        private string _feeTypeCode_Ref = string.Empty;
        /// <summary>
        /// 费用类型名称
        /// </summary>
        public string FeeTypeCode_Ref
        {
            get { return _feeTypeCode_Ref; }
            set { _feeTypeCode_Ref = value; }
        }
        private string _feeTypeName = string.Empty;
        /// <summary>
        /// 费用类型名称
        /// </summary>
        [ModelDB]
        public string FeeTypeName
        {
            get { return _feeTypeName; }
            set { _feeTypeName = value; }
        }
        /// <summary>
        /// DistCount, Price and JsTotal have no ModelDB attribute, so unlike FsTotal they are not
        /// tagged as columns. Nothing in this type computes FsTotal from Price and DistCount.
        /// </summary>
        private decimal _distCount = 0;
        public decimal DistCount
        {
            get { return _distCount; }
            set { _distCount = value; }
        }
        private decimal _price = 0;
        /// <summary>
        /// 单价
        /// </summary>
        public decimal Price
        {
            get { return _price; }
            set { _price = value; }
        }
        private decimal _fsTotal = 0;
        /// <summary>
        /// 费用
        /// </summary>
        [ModelDB]
        public decimal FsTotal
        {
            get { return _fsTotal; }
            set { _fsTotal = value; }
        }
        private decimal _jsTotal = 0;
        /// <summary>
        /// 结算费
        /// </summary>
        public decimal JsTotal
        {
            get { return _jsTotal; }
            set { _jsTotal = value; }
        }
        private string _remark = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        private string _gId = string.Empty;
        /// <summary>
        /// 主键
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string GId
        {
            get { return _gId; }
            set { _gId = value; }
        }
        /// <summary>
        /// GId and FeeStatus are tagged with the Insert operation type only, unlike Remark and
        /// FeeTypeName, which use the attribute's defaults.
        /// </summary>
        private decimal _feeStatus = 0;
        /// <summary>
        /// 状态
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public decimal FeeStatus
        {
            get { return _feeStatus; }
            set { _feeStatus = value; }
        }
        private string _feeStatus_Ref = string.Empty;
        /// <summary>
        /// 费用状态
        /// </summary>
        public string FeeStatus_Ref
        {
            get { return _feeStatus_Ref; }
            set { _feeStatus_Ref = value; }
        }
        /// <summary>
        /// SubmitDate and AuditDate are nullable and start as null until a date is assigned. They
        /// and AuditStatus carry no ModelDB attribute.
        /// </summary>
        private DateTime? _submitDate = null;
        /// <summary>
        /// 提交日期
        /// </summary>
        public DateTime? SubmitDate
        {
            get { return _submitDate; }
            set { _submitDate = value; }
        }
        private string _auditoperator = string.Empty;
        /// <summary>
        /// 审核人
        /// </summary>
        public string Auditoperator
        {
            get { return _auditoperator; }
            set { _auditoperator = value; }
        }
        private DateTime? _auditDate = null;
        /// <summary>
        /// 审核日期
        /// </summary>
        public DateTime? AuditDate
        {
            get { return _auditDate; }
            set { _auditDate = value; }
        }
        private decimal _auditStatus = 0;
        /// <summary>
        /// 审核状态
        /// </summary>
        public decimal AuditStatus
        {
            get { return _auditStatus; }
            set { _auditStatus = value; }
        }
    }
}
