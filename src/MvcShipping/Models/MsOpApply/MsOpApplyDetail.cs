/*
 * Represents one detail row of the export B table, stored in op_apply_detail, as a bill-body model
 * whose persisted columns are marked with ModelDBAttribute. BsNo and SerialNo are both flagged as
 * primary keys, so a row is identified by that pair. The class holds no logic beyond field-backed
 * properties, and the JsonObject attribute lets Newtonsoft.Json serialize its public properties as
 * a JSON object.
 */
using HcUtility.Core;

using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpApply
{
    /// <summary>
    /// 出口B表-明细
    /// </summary>
    [JsonObject]
    public class MsOpApplyDetail : HcUtility.Core.ModelObjectBillBody
    {
        #region 构造函数
        public MsOpApplyDetail()
        {
            // Setting the inherited TableName here means every new instance names op_apply_detail
            // without the caller supplying it.
            base.TableName = "op_apply_detail";
        }
        #endregion

        #region 属性

        #region BSNO
        /// <summary>
        /// BsNo starts as "*" rather than empty, so an unset key still holds a non-empty value; it
        /// is one half of the composite key with SerialNo.
        /// </summary>
        private string _BsNo = "*";
        /// <summary>
        /// Model Property
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.PrimaryKey, IsPrimary = true)]
        public string BsNo
        {
            get
            {
                return _BsNo;
            }
            set
            {
                _BsNo = value;
            }
        }
        #endregion

        #region SERIALNO
        /// <summary>
        /// SerialNo defaults to 0 and, together with BsNo, forms the row key, so two details under
        /// the same BsNo need distinct serial numbers to be told apart.
        /// </summary>
        private decimal _serialNo = 0;
        /// <summary>
        /// 序号
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.PrimaryKey, IsPrimary = true)]
        public decimal SerialNo
        {
            get
            {
                return _serialNo;
            }
            set
            {
                _serialNo = value;
            }
        }
        #endregion

        #region GOODSCODE
        /// <summary>
        /// String columns start as empty strings rather than null, so a fresh detail serializes
        /// them as "" instead of null.
        /// </summary>
        private string _goodscode = string.Empty;
        /// <summary>
        /// 商品编码
        /// </summary>
        [ModelDBAttribute()]
        public string GoodsCode
        {
            get
            {
                return _goodscode;
            }
            set
            {
                _goodscode = value;
            }
        }
        #endregion

        #region GOODSNAME
        private string _goodsname = string.Empty;
        /// <summary>
        /// 商品名称
        /// </summary>
        [ModelDBAttribute()]
        public string GoodsName
        {
            get
            {
                return _goodsname;
            }
            set
            {
                _goodsname = value;
            }
        }
        #endregion

        #region PKGS
        private decimal _pkgs = 0;
        /// <summary>
        /// 数量
        /// </summary>
        [ModelDBAttribute()]
        public decimal Pkgs
        {
            get
            {
                return _pkgs;
            }
            set
            {
                _pkgs = value;
            }
        }
        #endregion

        #region PRICE
        private decimal _price = 0;
        /// <summary>
        /// 单价
        /// </summary>
        [ModelDBAttribute()]
        public decimal Price
        {
            get
            {
                return _price;
            }
            set
            {
                _price = value;
            }
        }
        #endregion

        #region TOTAL
        /// <summary>
        /// Total is stored exactly as assigned and is not computed from Pkgs and Price in this
        /// class; for example Pkgs 10 and Price 2.5 leave Total at 0 until it is set to 25.
        /// </summary>
        private decimal _total = 0;
        /// <summary>
        /// 总价
        /// </summary>
        [ModelDBAttribute()]
        public decimal Total
        {
            get
            {
                return _total;
            }
            set
            {
                _total = value;
            }
        }
        #endregion

        #region CURRENCY
        /// <summary>
        /// Currency is free text; nothing here checks it against Price or Total.
        /// </summary>
        private string _currency = string.Empty;
        /// <summary>
        /// 币别
        /// </summary>
        [ModelDBAttribute()]
        public string Currency
        {
            get
            {
                return _currency;
            }
            set
            {
                _currency = value;
            }
        }
        #endregion

        #region REMARK
        private string _remark = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDBAttribute()]
        public string Remark
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
            }
        }
        #endregion

        #endregion
    }
}
