/*
 * Holds one arrival-fee line of a sea order, a bill-body record on table
 * op_sub_seaorder_arrivalfee. Unlike the string-only models, its price, quantity, rate and amounts
 * are decimals and SORT is an int, so these values are typed numbers rather than text. FEEID and
 * ORDNO both carry UpdateAndWhereFlag with IsPrimary. No GetBillNoFieldName override appears in
 * the class.
 */
namespace CalbeRo.MvcShipping.Models.MsOpSubSeaOrder
{
    /// <summary>
    /// MsOpSubSeaArrivalFeemb的摘要说明
    /// </summary>

    [Newtonsoft.Json.JsonObjectAttribute]
    public class MsOpSubSeaArrivalFee : HcUtility.Core.ModelObjectBillBody
    {
        #region 变量

        private string _fee_id = "";				        //费用明细
        private string _ORDNO = "";				        //提单号
        private string _feeName = "";			        //费用名
        private string _unit = string.Empty;         //费用科目中的费用单位
        private decimal _unitPrice = 0.0M;           //单价
        /// <summary>
        /// Quantity starts at 1 rather than 0, so a line given only a price already counts one
        /// unit.
        /// </summary>
        private decimal _quantity = 1.0M;           //数量
        /// <summary>
        /// The rate and both amounts start at 0 and are never computed here. For example, a line
        /// with UnitPrice 50 and the default Quantity 1 still reports AmountJpy 0 and AmountUsd 0
        /// until they are assigned.
        /// </summary>
        private decimal _EXCHANGERATE = 0.0M;         //汇率
        private decimal _amountjpy =0.0M;         //金额jpy
        private decimal _amountusd = 0.0M;         //金额usd
        private string _currency = "";         //货值币别
        private string _remark = "";			    //备注
        /// <summary>
        /// SORT defaults to 0, so lines that are never given an order all share position 0.
        /// </summary>
        private int _sort = 0;// 顺序

        #endregion
        #region 属性
        /// <summary>
        /// 明细ID
        /// </summary>
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.UpdateAndWhereFlag, IsPrimary = true)]
        public string FEEID
        {
            // FEEID and ORDNO are both flagged as primary with UpdateAndWhereFlag, so neither one
            // alone is the key property of this class.
            get { return _fee_id; }
            set { _fee_id = value; }
        }
        /// <summary>
        /// 提单ID
        /// </summary>
        [HcUtility.Core.ModelDB(MDBType = HcUtility.Core.ModelDBOprationType.UpdateAndWhereFlag, IsPrimary = true)]
        public string ORDNO
        {
            get { return _ORDNO; }
            set { _ORDNO= value; }
        }
        /// <summary>
        /// 费用名
        /// </summary>
        [HcUtility.Core.ModelDB]
        public string FeeName
        {
            get { return _feeName; }
            set { _feeName = value; }
        }
        /// <summary>
        /// 单价单位
        /// </summary>
        [HcUtility.Core.ModelDB]
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
       /// <summary>
        /// 单价
       /// </summary>
        [HcUtility.Core.ModelDB]
        public decimal  UnitPrice
        {
            get { return _unitPrice; }
            set { _unitPrice = value; }
        }

        /// <summary>
        /// 数量
        /// </summary>
        [HcUtility.Core.ModelDB]
        public decimal  Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
         /// <summary>
        /// 汇率
       /// </summary>
        [HcUtility.Core.ModelDB]
        public decimal   EXCHANGERATE 
        {
            get { return _EXCHANGERATE ; }
            set { _EXCHANGERATE = value; }
        }
            /// <summary>
        /// 金额jpy
        /// </summary>
        [HcUtility.Core.ModelDB]
        public decimal   AmountJpy
        {
            // AmountJpy and AmountUsd are independent stored values; no code here converts one
            // into the other through EXCHANGERATE.
            get { return _amountjpy; }
            set { _amountjpy = value; }
        }
         /// <summary>
        /// 金额usd
        /// </summary>
        [HcUtility.Core.ModelDB]
        public decimal   AmountUsd
        {
            get { return _amountusd; }
            set { _amountusd = value; }
        }
        /// <summary>
        /// 货值币别(原币)
        /// </summary>
        [HcUtility.Core.ModelDB]
        public string Currency
        {
            // Currency starts as "", and no list of allowed codes is enforced.
            get { return _currency; }
            set { _currency = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [HcUtility.Core.ModelDB]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

                /// <summary>
        /// sort
        /// </summary>
        [HcUtility.Core.ModelDB]
        public int SORT
        {
            get { return _sort; }
            set { _sort = value; }
        }
               #endregion

        #region 构造方法
        public MsOpSubSeaArrivalFee()
        {
            // The constructor does nothing but set the table name on the base class.
            base.TableName = "op_sub_seaorder_arrivalfee";
        }
        #endregion
    }
}
