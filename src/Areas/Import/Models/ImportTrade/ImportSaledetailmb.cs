/*
 * Describes one line of a sales bill for the Import_Saledetail table as a set of string
 * properties, with no computation of its own. Properties tagged with ModelDBAttribute sit beside
 * untagged ones, which hold extra values such as remaining, delivered or actual quantities. The
 * class fits the ModelObjectBillBody base by overriding two hooks: the bill number field is
 * SALESNO, the same name the head class ImportSalesmb reports, and the time-mark field name is
 * empty. The constructor sets TableName, so every instance carries that table name from creation.
 */
using HcUtility;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.ImportTrade
{
    /// <summary>
    /// Newtonsoft's JsonObject attribute in its default opt-out mode serializes every public
    /// property here, whether or not it carries ModelDBAttribute.
    /// </summary>
    [JsonObjectAttribute]
    public class ImportSaledetailmb : ModelObjectBillBody
    {
        /// <summary>
        /// Backing field for the primary key; like every field in this class it starts as an empty
        /// string rather than null, though the setter stores whatever it is given, null included.
        /// </summary>
        private string _GID = string.Empty;

        /// <summary>
        /// GID
        /// </summary>
         [ModelDBAttribute(MDBType = ModelDBOprationType.AllOprationType, IsPrimary = true)]
         public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// Bill number that the GetBillNoFieldName override names by the literal SALESNO, so
        /// renaming this property means changing that string too.
        /// </summary>
        private string _SALESNO = string.Empty;
        /// <summary>
        /// 销售单号
        /// </summary>
         [ModelDBAttribute]
         public string SALESNO
        {
            get { return _SALESNO; }
            set { _SALESNO = value; }
        }

        private string _CARGO_GID = string.Empty;
        /// <summary>
        /// 货品编码
        /// </summary>
         [ModelDBAttribute]
         public string CARGO_GID
        {
            get { return _CARGO_GID; }
            set { _CARGO_GID = value; }
        }

        private string _BSNO = string.Empty;
        /// <summary>
        /// 业务编号
        /// </summary>
         [ModelDBAttribute]
         public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        /// <summary>
        /// Quantities, money values and rates are all kept as strings, so nothing in this class
        /// parses, validates or cross-checks them; AMOUNT, AMOUNTRMB and PRICERMB are not derived
        /// from PRICE and EXCHANGERATE here.
        /// </summary>
        private string _WEIGHT = string.Empty;
        /// <summary>
        /// 重量
        /// </summary>
         [ModelDBAttribute]
         public string WEIGHT
        {
            get { return _WEIGHT; }
            set { _WEIGHT = value; }
        }

        private string _BOXCOUNT = string.Empty;
        /// <summary>
        /// 箱数
        /// </summary>
         [ModelDBAttribute]
         public string BOXCOUNT
        {
            get { return _BOXCOUNT; }
            set { _BOXCOUNT = value; }
        }

        private string _CURRENCY = string.Empty;
        /// <summary>
        /// 币种
        /// </summary>
         [ModelDBAttribute]
         public string CURRENCY
        {
            get { return _CURRENCY; }
            set { _CURRENCY = value; }
        }

        private string _PRICE = string.Empty;
        /// <summary>
        /// 单价
        /// </summary>
         [ModelDBAttribute]
         public string PRICE
        {
            get { return _PRICE; }
            set { _PRICE = value; }
        }

        private string _AMOUNT = string.Empty;
        /// <summary>
        /// 金额
        /// </summary>
         [ModelDBAttribute]
         public string AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }

        private string _PREPAYMENT = string.Empty;
        /// <summary>
        /// 预付款金额
        /// </summary>
         [ModelDBAttribute]
         public string PREPAYMENT
        {
            get { return _PREPAYMENT; }
            set { _PREPAYMENT = value; }
        }

        private string _PREPAYMENT_ACT = string.Empty;
        /// <summary>
        /// 预付款实结金额
        /// </summary>
         [ModelDBAttribute]
         public string PREPAYMENT_ACT
        {
            get { return _PREPAYMENT_ACT; }
            set { _PREPAYMENT_ACT = value; }
        }

        private string _EXCHANGERATE = string.Empty;
        /// <summary>
        /// 汇率
        /// </summary>
         [ModelDBAttribute]
         public string EXCHANGERATE
        {
            get { return _EXCHANGERATE; }
            set { _EXCHANGERATE = value; }
        }

        private string _AMOUNTRMB = string.Empty;
        /// <summary>
        /// 人民币金额
        /// </summary>
         [ModelDBAttribute]
         public string AMOUNTRMB
        {
            get { return _AMOUNTRMB; }
            set { _AMOUNTRMB = value; }
        }

        private string _PRICERMB = string.Empty;
        /// <summary>
        /// 人民币单价
        /// </summary>
         [ModelDBAttribute]
         public string PRICERMB
        {
            get { return _PRICERMB; }
            set { _PRICERMB = value; }
        }

        private string _REMARK = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
         [ModelDBAttribute]
         public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        /// <summary>
        /// From here down to CUSTOMERNAME the properties have no ModelDBAttribute, unlike the
        /// tagged columns above.
        /// </summary>
        private string _HTH = string.Empty;
        /// <summary>
        /// 货品号
        /// </summary>
        public string HTH
        {
            get { return _HTH; }
            set { _HTH = value; }
        }

        private string _NAME = string.Empty;
        /// <summary>
        /// 货品名
        /// </summary>
        public string NAME
        {
            get { return _NAME; }
            set { _NAME = value; }
        }

        private string _WEIGHT_ACT = string.Empty;
        /// <summary>
        /// 实际重量
        /// </summary>
        public string WEIGHT_ACT
        {
            get { return _WEIGHT_ACT; }
            set { _WEIGHT_ACT = value; }
        }

        /// <summary>
        /// Remaining weight and box count are plain stored strings; no code here subtracts
        /// WEIGHT_ACT from WEIGHT, so they stay empty until a caller sets them.
        /// </summary>
        private string _WEIGHT_REMAIN = string.Empty;
        /// <summary>
        /// 剩余重量
        /// </summary>
        public string WEIGHT_REMAIN
        {
            get { return _WEIGHT_REMAIN; }
            set { _WEIGHT_REMAIN = value; }
        }
        private string _BOXCOUNT_REMAIN = string.Empty;
        /// <summary>
        /// 剩余箱数
        /// </summary>
        public string BOXCOUNT_REMAIN
        {
            get { return _BOXCOUNT_REMAIN; }
            set { _BOXCOUNT_REMAIN = value; }
        }


        private string _COSTPRICE = string.Empty;
        /// <summary>
        /// 额定值
        /// </summary>
        public string COSTPRICE
        {
            get { return _COSTPRICE; }
            set { _COSTPRICE = value; }
        }
        private string _CUSTOMERNAME = string.Empty;
        /// <summary>
        /// 客户名称
        /// </summary>
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }
        /// <summary>
        /// PRICEREMARK carries ModelDBAttribute, although it sits among untagged properties.
        /// </summary>
        private string _PRICEREMARK = string.Empty;
        /// <summary>
        /// 额定值
        /// </summary>
         [ModelDBAttribute]
         public string PRICEREMARK
        {
            get { return _PRICEREMARK; }
            set { _PRICEREMARK = value; }
        }

        /// <summary>
        /// The two delivery values are untagged, like the other values in the middle of the class.
        /// </summary>
        private string _Delivery_Weight = string.Empty;
        /// <summary>
        /// 送货重量
        /// </summary>
        public string Delivery_Weight
        {
            get { return _Delivery_Weight; }
            set { _Delivery_Weight = value; }
        }

        private string _Delivery_Boxcount = string.Empty;
        /// <summary>
        /// 送货箱数量
        /// </summary>
        public string Delivery_Boxcount
        {
            get { return _Delivery_Boxcount; }
            set { _Delivery_Boxcount = value; }
        }

        /// <summary>
        /// DirectPrice and DirectShop have no doc comments; both carry ModelDBAttribute, as the
        /// tagged columns above do.
        /// </summary>
        private string _DirectPrice = string.Empty;
        [ModelDBAttribute]
        public string DirectPrice
        {
            get { return _DirectPrice; }
            set { _DirectPrice = value; }
        }
        private string _DirectShop = string.Empty;
        [ModelDBAttribute]
        public string DirectShop
        {
            get { return _DirectShop; }
            set { _DirectShop = value; }
        }

        /// <summary>
        /// The only constructor, so every instance carries the Import_Saledetail table name from
        /// the start.
        /// </summary>
        public ImportSaledetailmb()
        {
            this.TableName = "Import_Saledetail";
        }

        /// <summary>
        /// Reports SALESNO as the bill number field by name; ImportSalesmb returns the same name,
        /// so head and lines share one bill-number field name.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "SALESNO";
        }
        /// <summary>
        /// Returns an empty string as the time-mark field name, and the class declares no
        /// time-stamp property, whereas ImportSalesmb returns TimeMark.
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return "";
        }
    }
}
