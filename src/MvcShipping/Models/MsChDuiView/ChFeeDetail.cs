/*
 * Row for a fee line keyed by BSNO and CH_ID, carrying fee type and name, customer, three amounts,
 * a currency and a rate. Its members are those of ChDuiDetailView without DUINO, so a row holds no
 * head key. None is marked ModelDB and no table name is set.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsChDuiView
{
    [JsonObject]
    public class ChFeeDetail:ModelObjectBillBody
    {
        /// <summary>
        /// 订单号或提单号
        /// </summary>
        private string _BSNO = "*";
        /// <summary>
        /// Defaults to "*" while CH_ID below defaults to empty, so the two keys differ on an
        /// unfilled row.
        /// </summary>
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        private string _CH_ID = string.Empty;
        /// <summary>
        /// 代收代付流水号
        /// </summary>
        public string CH_ID
        {
            get { return _CH_ID; }
            set { _CH_ID = value; }
        }
        private string _feeType_Ref = string.Empty;
        /// <summary>
        /// 代付代收类型
        /// </summary>
        public string FeeType_Ref
        {
            get { return _feeType_Ref; }
            set { _feeType_Ref = value; }
        }

        private string _feeName = string.Empty;
        /// <summary>
        /// 费用名称
        /// </summary>
        public string FeeName
        {
            get { return _feeName; }
            set { _feeName = value; }
        }
        private string _customerName = string.Empty;
        /// <summary>
        /// 客户名称
        /// </summary>
        public string CustomerName
        {
            get { return _customerName; }
            set { _customerName = value; }
        }
        /// <summary>
        /// Each amount starts at 0, and none is computed from another here.
        /// </summary>
        private decimal _amount = 0;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        private decimal _notaxamount = 0;
        /// <summary>
        /// 未税金额
        /// </summary>
        public decimal NoTaxAmount
        {
            get { return _notaxamount; }
            set { _notaxamount = value; }
        }

        private decimal _balamount = 0;
        /// <summary>
        /// 冲消金额
        /// </summary>
        public decimal BalAmount
        {
            get { return _balamount; }
            set { _balamount = value; }
        }
        /// <summary>
        /// Uses the same default pair as ChDuiDetailView, "RMB" with rate 1. The two setters are
        /// independent, so a change of currency needs its own rate.
        /// </summary>
        private string _currency = "RMB";
        /// <summary>
        /// 币制
        /// </summary>
        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        private decimal _exChangerate = 1;
        /// <summary>
        /// 汇率
        /// </summary>
        public decimal ExChangerate
        {
            get { return _exChangerate; }
            set { _exChangerate = value; }
        }
    }
}
