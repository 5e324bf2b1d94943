/*
 * Row holding the DUINO and BSNO keys plus CH_ID, fee type and name, customer, three amounts, a
 * currency and a rate. It has the ChFeeDetail members plus DUINO. None is marked ModelDB and no
 * table name is set. Its property names are mixed case, so its JSON keys differ in casing from the
 * upper-case view rows.
 */
using System.Web;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsChDuiView
{
    [JsonObject]
    public class ChDuiDetailView : HcUtility.Core.ModelObjectBillBody
    {
        /// <summary>
        /// 冲减流水
        /// </summary>
        private string _DUINO = "*";
        public string DUINO
        {
            get { return _DUINO; }
            set { _DUINO = value; }
        }
        /// <summary>
        /// 提单号订单号
        /// </summary>
        private string _BSNO = "*";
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
        private string _feeType_Ref=string.Empty;
        /// <summary>
        /// 代付代收类型
        /// </summary>
        public string FeeType_Ref
        {
            get { return _feeType_Ref; }
            set { _feeType_Ref = value; }
        }

        private string _feeName=string.Empty;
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
        /// All three amounts start at 0. No member relates them, so NoTaxAmount and BalAmount are
        /// not derived from Amount here.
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
        /// The defaults pair up, "RMB" with a rate of 1. A caller that sets another currency must
        /// also set the rate, because neither setter touches the other.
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
