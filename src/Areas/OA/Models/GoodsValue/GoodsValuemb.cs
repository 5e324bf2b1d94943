/*
 * Holds one goods-value row as plain strings: a customer's goods in a warehouse, with stock, book
 * and market values, and unit prices. Each property only reads and writes its private field, and
 * no property has a [ModelDB] attribute. The class does no parsing or arithmetic, so dates, stock
 * and money values stay in whatever text form the caller supplies.
 */
using System;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.OA.Models.GoodsValue
{
    /// <summary>
    /// 货值主表实体类
    /// </summary>
    [JsonObject]
    public class GoodsValuemb : ModelObjectBillBody
    {
        public GoodsValuemb()
        {
            base.TableName = "";
        }

        public override string GetBillNoFieldName()
        {
            return "";
        }

        #region === 私有变量 ==========

        /// <summary>
        /// Backing fields start as String.Empty, so a new instance reads and serializes "" for each
        /// property instead of null.
        /// </summary>
        private string _NID = String.Empty;
        private string _WMSDATE = String.Empty;
        private string _CUSTOMERNAME = String.Empty;
        private string _BLNO = String.Empty;
        private string _CUSTNO = String.Empty;
        private string _INPUTBY = String.Empty;
        private string _USERID = String.Empty;
        private string _COMPANYID = String.Empty;
        private string _DEPTID = String.Empty;
        private string _STORAGENAME = String.Empty;
        private string _GOODSNAME = String.Empty;
        private string _GOODSSTOCK = String.Empty;
        /// <summary>
        /// The value and price fields are separate pieces of text, and nothing here keeps BANKVALUE
        /// equal to GOODSSTOCK times BANKPRICE, or MARKETVALUE equal to stock times MARKETPRICE.
        /// </summary>
        private string _BANKVALUE = String.Empty;
        /// <summary>
        /// OPTIME_1 and OPTIME_2 share one description, but the class treats them as two unrelated
        /// strings with no order between them.
        /// </summary>
        private string _OPTIME_1 = String.Empty;
        private string _MARKETVALUE = String.Empty;
        private string _OPTIME_2 = String.Empty;
        private string _BANKPRICE = String.Empty;
        private string _MARKETPRICE = String.Empty;

        #endregion

        #region === 公共属性 ==========

        /// <summary>
        /// ID
        /// </summary>
        public string NID
        {
            get { return _NID; }
            set { _NID = value; }
        }

        /// <summary>
        /// 日期
        /// </summary>
        public string WMSDATE
        {
            // WMSDATE is never parsed, so an invalid or empty date passes through unchanged.
            get { return _WMSDATE; }
            set { _WMSDATE = value; }
        }

        /// <summary>
        /// 客户名
        /// </summary>
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }

        /// <summary>
        /// 提单号
        /// </summary>
        public string BLNO
        {
            get { return _BLNO; }
            set { _BLNO = value; }
        }

        /// <summary>
        /// 客户编码
        /// </summary>
        public string CUSTNO
        {
            // CUSTNO and CUSTOMERNAME are set separately, and the class does not check that the
            // code matches the name.
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }

        /// <summary>
        /// 录入人
        /// </summary>
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        public string USERID
        {
            get { return _USERID; }
            set { _USERID = value; }
        }

        /// <summary>
        /// 公司ID
        /// </summary>
        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }

        /// <summary>
        /// 部门ID
        /// </summary>
        public string DEPTID
        {
            get { return _DEPTID; }
            set { _DEPTID = value; }
        }

        /// <summary>
        /// 仓库名称
        /// </summary>
        public string STORAGENAME
        {
            get { return _STORAGENAME; }
            set { _STORAGENAME = value; }
        }

        /// <summary>
        /// 货物名称
        /// </summary>
        public string GOODSNAME
        {
            get { return _GOODSNAME; }
            set { _GOODSNAME = value; }
        }

        /// <summary>
        /// 货物库存
        /// </summary>
        public string GOODSSTOCK
        {
            // GOODSSTOCK is text, so a quantity keeps any unit or formatting the caller includes
            // and is never checked as a number.
            get { return _GOODSSTOCK; }
            set { _GOODSSTOCK = value; }
        }

        /// <summary>
        /// 账面价值
        /// </summary>
        public string BANKVALUE
        {
            get { return _BANKVALUE; }
            set { _BANKVALUE = value; }
        }

        /// <summary>
        /// 操作时间
        /// </summary>
        public string OPTIME_1
        {
            get { return _OPTIME_1; }
            set { _OPTIME_1 = value; }
        }

        /// <summary>
        /// 市场价值
        /// </summary>
        public string MARKETVALUE
        {
            get { return _MARKETVALUE; }
            set { _MARKETVALUE = value; }
        }

        /// <summary>
        /// 操作时间
        /// </summary>
        public string OPTIME_2
        {
            get { return _OPTIME_2; }
            set { _OPTIME_2 = value; }
        }

        /// <summary>
        /// 单价账面价值
        /// </summary>
        public string BANKPRICE
        {
            // BANKPRICE is the per-unit book value, and working it out from BANKVALUE and
            // GOODSSTOCK is left to the caller.
            get { return _BANKPRICE; }
            set { _BANKPRICE = value; }
        }

        /// <summary>
        /// 单价市场价值
        /// </summary>
        public string MARKETPRICE
        {
            // The setter accepts null, which is then returned and serialized in place of the empty
            // default.
            get { return _MARKETPRICE; }
            set { _MARKETPRICE = value; }
        }

        #endregion

    }
}
