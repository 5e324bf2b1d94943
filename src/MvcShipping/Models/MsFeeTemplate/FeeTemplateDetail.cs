/*
 * Holds one fee row of an accrual template for code_fee_templatedetail. Each row covers the fee,
 * its supplier, unit, currency, unit price and exchange rate, plus sort order, audit fields and
 * box, invoice and advance-pay flags. None of its properties carries ModelDB and none is marked as
 * a primary key, unlike the other table models. Most fields have no initializer, so a fresh
 * instance holds the type defaults, and every property passes its value through unchanged.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.MvcShipping.Models.MsFeeTemplate
{
    /// <summary>
    /// 预提/计提需求模板的详情
    /// </summary>
    [JsonObject]
    public class FeeTemplateDetail : ModelObjectBase
    {
        public FeeTemplateDetail()
            : base()
        {
            TableName = "code_fee_templatedetail";
        }
        #region 成员变量
        /// <summary>
        /// Without initializers, the string fields start null, not empty. Callers reading GID,
        /// TemplateID, fee, customer, unit, currency, remark or user fields from a new instance
        /// must allow for null.
        /// </summary>
        private string _gid;
        private string _template_id;
        private string _fee_code;
        private string _fee_name;
        private string _customer_name;
        /// <summary>
        /// Client is an int that starts at 0, held separately from the text CustomerName. Nothing
        /// here keeps the two consistent.
        /// </summary>
        private int _client ;
        private string _customer_type;
        private string _unit;
        private string _currency;
        private decimal _unit_price;
        private string _remark;
        /// <summary>
        /// Set to 0 explicitly, the same as the int default, so rows whose sort is never set all
        /// share position 0.
        /// </summary>
        private int _sort = 0;
        private string _create_user;
        /// <summary>
        /// Both times start as DateTime.MinValue until set, because DateTime is a value type with
        /// no initializer here.
        /// </summary>
        private DateTime _create_time;
        private string _modified_user;
        private DateTime _modified_time;
        private int _fee_type;
        /// <summary>
        /// ExchangeRate starts at 0, and so does UnitPrice, so a row built without setting them
        /// carries zero for both.
        /// </summary>
        private decimal _exchange_rate;
        /// <summary>
        /// ISCTN starts false. ISCTNREF is separate text that starts null and is not derived from
        /// the flag.
        /// </summary>
        private bool _ISCTN;
        private string _ISCTNREF;
        /// <summary>
        /// These two initializers spell out false, the value a bool field has anyway.
        /// </summary>
        private bool _ISINVOICE = false;
        private bool _ISADVANCEDPAY = false;
        #endregion

        #region 属性定义
        /// <summary>
        /// 唯一标识符
        /// </summary>
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// 模板ID
        /// </summary>
        public string TemplateID
        {
            get { return _template_id; }
            set { _template_id = value; }
        }

        /// <summary>
        /// 费用代码
        /// </summary>
        public string FeeCode
        {
            get { return _fee_code; }
            set { _fee_code = value; }
        }

        /// <summary>
        /// 费用名称
        /// </summary>
        public string FeeName
        {
            get { return _fee_name; }
            set { _fee_name = value; }
        }

        /// <summary>
        /// 供应商名称
        /// </summary>
        public string CustomerName
        {
            get { return _customer_name; }
            set { _customer_name = value; }
        }

        /// <summary>
        /// 供应商代码
        /// </summary>
        public int Client
        {
            get { return _client; }
            set { _client = value; }
        }

        /// <summary>
        /// 供应商类型
        /// </summary>
        public string CustomerType
        {
            get { return _customer_type; }
            set { _customer_type = value; }
        }

        /// <summary>
        /// 计价单位
        /// </summary>
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        /// <summary>
        /// 费用币种
        /// </summary>
        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        /// <summary>
        /// 费用金额
        /// </summary>
        public decimal UnitPrice
        {
            get { return _unit_price; }
            set { _unit_price = value; }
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
        /// 排序
        /// </summary>
        public int Sort
        {
            get { return _sort; }
            set { _sort = value; }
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
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            // Returns DateTime.MinValue, not null, if never set, because the type is not nullable.
            get { return _create_time; }
            set { _create_time = value; }
        }

        /// <summary>
        /// 操作人
        /// </summary>
        public string ModifiedUser
        {
            get { return _modified_user; }
            set { _modified_user = value; }
        }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime ModifiedTime
        {
            get { return _modified_time; }
            set { _modified_time = value; }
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
        /// 汇率
        /// </summary>
        public decimal ExchangeRate
        {
            get { return _exchange_rate; }
            set { _exchange_rate = value; }
        }
        /// <summary>
        /// 是否箱费
        /// </summary>
        public bool ISCTN
        {
            get { return _ISCTN; }
            set { _ISCTN = value; }
        }
        /// <summary>
        /// 箱指定
        /// </summary>
        public string ISCTNREF
        {
            get { return _ISCTNREF; }
            set { _ISCTNREF = value; }
        }
        /// <summary>
        /// 是否开票
        /// </summary>
        public bool ISINVOICE
        {
            get { return _ISINVOICE; }
            set { _ISINVOICE = value; }
        }

        /// <summary>
        /// 是否预付
        /// </summary>
        public bool ISADVANCEDPAY
        {
            get { return _ISADVANCEDPAY; }
            set { _ISADVANCEDPAY = value; }
        }
        #endregion

    }
}
