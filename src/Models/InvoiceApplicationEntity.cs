/*
 * Carries one invoice application: its bill number, status, customers, the fee summary XML and the
 * amounts, plus shipment details such as the vessel, ports and ETD. IsApply chooses between
 * submitting the application and only saving it.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 发票申请(ch_fee_invoiceapplication)
    /// </summary>
    public class InvoiceApplicationEntity
    {
        /// <summary>
        /// The empty constructor leaves strings null, numbers zero and both flags false until they
        /// are set.
        /// </summary>
        public InvoiceApplicationEntity() { }

        /// <summary>GID</summary>
        public string GID { get; set; }
        /// <summary>申请单号：IV+年月+顺序号</summary>
        public string BillNO { get; set; }
        /// <summary>状态：1 未提交，2 已提交（过账），3 已开出，4 已驳回（保存时2 表示从财务清单拿取）</summary>
        public int BillStatus { get; set; }
        /// <summary>结算客户</summary>
        public string CustomerName { get; set; }
        /// <summary>开票客户</summary>
        public string InvoiceCustomer { get; set; }
        /// <summary>制单币种</summary>
        public string Currency { get; set; }
        /// <summary>发票号</summary>
        public string InvoiceNO { get; set; }
        /// <summary>费用和金额汇总（XML）</summary>
        public string FeeItem { get; set; }
        public string AmountList { get; set; }
        /// <summary>大写金额</summary>
        public string AmountCapital { get; set; }
        /// <summary>申请总金额</summary>
        public decimal ApplyAmount { get; set; }
        public decimal Rate { get; set; }
        public string Applicant { get; set; }
        public DateTime ApplyTime { get; set; }
        public string CompanyID { get; set; }
        public string Remark { get; set; }
        /// <summary>提单号或委托编号</summary>
        public string BSNO { get; set; }
        public string MBLNO { get; set; }
        public string VesselVoyage { get; set; }
        /// <summary>
        /// ETD, like ApplyTime, is a non-nullable DateTime, so an unset value reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime ETD { get; set; }
        public string POL { get; set; }
        public string POD { get; set; }
        /// <summary>提交（true）或仅保存</summary>
        public bool IsApply { get; set; }
        /// <summary>
        /// IsDelete defaults to false on a new instance, because the constructor sets nothing.
        /// </summary>
        public bool IsDelete { get; set; }
    }
}
