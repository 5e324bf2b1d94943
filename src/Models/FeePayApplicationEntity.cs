/*
 * Holds one fee payment application, with the applied amounts in RMB and USD, the applied rate,
 * and the settled amounts, rate, user and time recorded at settlement. It carries data only, with
 * no checks.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 付费申请(ch_fee_payapplication)
    /// </summary>
    public class FeePayApplicationEntity
    {
        public FeePayApplicationEntity() { }

        public string GID { get; set; }
        /// <summary>申请单号</summary>
        public string BillNO { get; set; }
        /// <summary>状态：1 已提交，3 审批中，4 已结算，5 部分结算，6 驳回</summary>
        public int BillStatus { get; set; }
        public string CustomerName { get; set; }
        /// <summary>支票抬头</summary>
        public string ChequePayable { get; set; }
        public int SettleType { get; set; }
        /// <summary>付款期限</summary>
        public DateTime PayableTime { get; set; }
        /// <summary>币别（列 CURR）</summary>
        public string CURRENCY { get; set; }
        /// <summary>
        /// The applied amounts are kept per currency, while SettleRMB and SettleUSD hold the
        /// settled side.
        /// </summary>
        public decimal AmountRMB { get; set; }
        public decimal AmountUSD { get; set; }
        public decimal Rate { get; set; }
        public string Applicant { get; set; }
        public DateTime ApplyTime { get; set; }
        public string Remark { get; set; }
        public string CHEQUENUMREMARK { get; set; }
        public string CompanyID { get; set; }
        public decimal SettleRMB { get; set; }
        public decimal SettleUSD { get; set; }
        public decimal SettleRate { get; set; }
        public string SettleUser { get; set; }
        /// <summary>
        /// DateTime fields are non-nullable, so an unset time reads as DateTime.MinValue.
        /// </summary>
        public DateTime SettleTime { get; set; }
    }
}
