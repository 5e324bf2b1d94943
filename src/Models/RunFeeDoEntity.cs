/*
 * Holds one fee line being processed in local currency. It covers the statement and bill numbers,
 * customer, fee code and name, currency, the full amount and the amount being settled, plus status
 * codes, original-fee details, exchange rate, unsettled amount and audit fields. Each property is
 * a direct get/set on a private field, with no validation or calculation. Any relation between the
 * amounts, or between a code and its meaning, depends on the callers that fill the object.
 */
using System;

namespace CalbeRo.Models
{
    public class RunFeeDoEntity //本币(核销、解绑、删除)
    {
        #region 私有成员
        /// <summary>
        /// Until set, strings read null, ints and decimals 0, and CreateTime reads
        /// DateTime.MinValue.
        /// </summary>
        private string _gid;
        private string _bsno;
        private string _mbl_no;
        private string _hbl_no;
        private string _customer_name;
        /// <summary>
        /// BSType accepts any int, not only the documented codes. Because the default is 0, an
        /// instance whose BSType was never set reads as the first code.
        /// </summary>
        private int _bs_type;
        private string _fee_id;
        private string _fee_name;
        private string _currency;
        /// <summary>
        /// Amount, DoAmount and UnsettleAmount are independent decimals. Nothing here keeps
        /// UnsettleAmount equal to Amount minus DoAmount: Amount 500 with DoAmount 200 suggests 300
        /// unsettled, but UnsettleAmount holds only what was assigned.
        /// </summary>
        private decimal _amount;
        private decimal _do_amount;
        /// <summary>
        /// An int field can never be null, so an unset FeeType reads 0, and a plain non-null check
        /// cannot tell it apart from a real code 0.
        /// </summary>
        private int _fee_type;//费用类型(分析条件) 前台字段为非空
        private int _category;
        /// <summary>
        /// BillStatus behaves the same way: it is always non-null and reads 0 until set.
        /// </summary>
        private int _bill_status;//前台字段为非空
        private string _remark;
        /// <summary>
        /// Orig is an int while OrigCurrency is a string. They are set separately, and nothing ties
        /// one to the other.
        /// </summary>
        private int _orig;
        /// <summary>
        /// This class does not enforce the non-null note. The name string stays null and the cost
        /// decimal reads 0 until a caller sets them.
        /// </summary>
        private string _original_fee_name;//前台字段为非空
        private decimal _original_fee_cstl;//前台字段为非空
        private string _orig_currency;
        /// <summary>
        /// ExchangeRate defaults to 0. No property here uses it to convert between Amount and the
        /// original currency.
        /// </summary>
        private decimal _exchange_rate;
        private decimal _unsettle_amount;
        /// <summary>
        /// InvoiceSettleNO and RunSettleID are free strings. Neither is parsed or checked against
        /// another field.
        /// </summary>
        private string _invoice_settle_no;
        private string _create_user;
        /// <summary>
        /// CreateTime is not stamped automatically. It reads DateTime.MinValue unless a caller
        /// assigns a time.
        /// </summary>
        private DateTime _create_time;
        private string _runsettle_id;
        /// <summary>
        /// Since there is no matching column, CompanyID stays null unless code sets it after the
        /// object is created.
        /// </summary>
        private string _company_id;//数据库中无此字段

        #endregion
        #region 公共属性
        /// <summary>
        /// GID
        /// </summary>		
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        /// <summary>
        /// 对帐单号
        /// </summary>		
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }
        /// <summary>
        /// 提单号
        /// </summary>		
        public string MBLNO
        {
            get { return _mbl_no; }
            set { _mbl_no = value; }
        }
        /// <summary>
        /// 分单号
        /// </summary>		
        public string HBLNO
        {
            get { return _hbl_no; }
            set { _hbl_no = value; }
        }
        /// <summary>
        /// 客户名称
        /// </summary>		
        public string CustomerName
        {
            get { return _customer_name; }
            set { _customer_name = value; }
        }
        /// <summary>
        /// 0-对帐 1-代垫 2-代收
        /// </summary>		
        public int BSType
        {
            get { return _bs_type; }
            set { _bs_type = value; }
        }
        /// <summary>
        /// 费用代码
        /// </summary>		
        public string FeeID
        {
            get { return _fee_id; }
            set { _fee_id = value; }
        }
        /// <summary>
        /// 费用
        /// </summary>		
        public string FeeName
        {
            get { return _fee_name; }
            set { _fee_name = value; }
        }
        /// <summary>
        /// 币种
        /// </summary>		
        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }
        /// <summary>
        /// 金额
        /// </summary>		
        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        /// <summary>
        /// 核销金额
        /// </summary>		
        public decimal DoAmount
        {
            get { return _do_amount; }
            set { _do_amount = value; }
        }
        /// <summary>
        /// 费用类型
        /// </summary>		
        public int FeeType
        {
            get { return _fee_type; }
            set { _fee_type = value; }
        }
        /// <summary>
        /// 业务类型(进出口)
        /// </summary>		
        public int Category
        {
            get { return _category; }
            set { _category = value; }
        }
        /// <summary>
        /// 费用结算状态
        /// </summary>		
        public int BillStatus
        {
            get { return _bill_status; }
            set { _bill_status = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>		
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// 本位币
        /// </summary>		
        public int Orig
        {
            get { return _orig; }
            set { _orig = value; }
        }
        /// <summary>
        /// 原费用
        /// </summary>		
        public string OriginalFeeName
        {
            get { return _original_fee_name; }
            set { _original_fee_name = value; }
        }
        /// <summary>
        /// 原费用成本
        /// </summary>		
        public decimal OriginalFeeCSTL
        {
            get { return _original_fee_cstl; }
            set { _original_fee_cstl = value; }
        }
        /// <summary>
        /// 原始币种
        /// </summary>		
        public string OrigCurrency
        {
            get { return _orig_currency; }
            set { _orig_currency = value; }
        }
        /// <summary>
        /// 汇率
        /// </summary>		
        public decimal ExchangeRate
        {
            get { return _exchange_rate; }
            set { _exchange_rate = value; }
        }
        /// <summary>
        /// 未核销金额
        /// </summary>		
        public decimal UnsettleAmount
        {
            get { return _unsettle_amount; }
            set { _unsettle_amount = value; }
        }
        /// <summary>
        /// 收款公司自编号
        /// </summary>		
        public string InvoiceSettleNO
        {
            get { return _invoice_settle_no; }
            set { _invoice_settle_no = value; }
        }
        /// <summary>
        /// 电脑核销操作方式下的费用核销(关联)输入内容
        /// </summary>
        public string RunSettleID
        {
            get { return _runsettle_id; }
            set { _runsettle_id = value; }
        }
        /// <summary>
        /// 创建人
        /// </summary>		
        public string CreateUser
        {
            get { return _create_user; }
            set { _create_user = value; }
        }
        /// <summary>
        /// 创建日期
        /// </summary>		
        public DateTime CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }
        /// <summary>
        /// 公司代码
        /// </summary>		
        public string CompanyID
        {
            // The expanded accessor blocks behave like the compact ones: they return or replace
            // _company_id and do nothing else.
            get
            {
                return _company_id;
            }
            set
            {
                _company_id = value;
            }
        }
        #endregion
    }
}
