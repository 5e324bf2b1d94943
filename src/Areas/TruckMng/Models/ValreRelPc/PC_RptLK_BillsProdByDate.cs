/*
 * Two JSON-marked shapes nest cargo lines under a point. Each CW_POINT holds client and state text
 * plus an Items array of CW_CARGO, and each CW_CARGO holds one product with its delivery and
 * sign-in quantities. Every string starts empty, while Items starts null. Neither class sets a
 * table name or tags a property with ModelDBAttribute, unlike the table-backed models beside them.
 */
using System;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelPc
{
    [JsonObject]
    public class CW_POINT : HcUtility.Core.ModelObjectBillBody
    {
        //点对象
        private string _ID = string.Empty;
        /// <summary>
        /// 点编码
        /// </summary>
        public string ID
        {
            set { this._ID = value; }
            get { return this._ID; }
        }
        private string _SheetCode = string.Empty;
        public string SheetCode
        {
            set { this._SheetCode = value; }
            get { return this._SheetCode; }
        }
        private string _Client = string.Empty;
        /// <summary>
        /// 点编码
        /// </summary>
        public string Client
        {
            set { this._Client = value; }
            get { return this._Client; }
        }
        private string _ClientName = string.Empty;
        /// <summary>
        /// 客户名
        /// </summary>
        public string ClientName
        {
            set { this._ClientName = value; }
            get { return this._ClientName; }
        }
        private string _StateName = string.Empty;
        public string StateName
        {
            set { this._StateName = value; }
            get { return this._StateName; }
        }
        /// <summary>
        /// Starts null rather than as an empty array, so a point with no lines assigned has no
        /// Items to loop over; check for null before reading Length or iterating.
        /// </summary>
        private CW_CARGO[] _Items = null;
        public CW_CARGO[] Items
        {
            set { this._Items = value; }
            get { return this._Items; }
        }
    }
    /// <summary>
    /// 单品和数量汇总
    /// </summary>
    [JsonObject]
    public class CW_CARGO : HcUtility.Core.ModelObjectBillBody
    {

        private string _DetailID = string.Empty;
        public string DetailID
        {
            set { this._DetailID = value; }
            get { return this._DetailID; }
        }
        private string _Product = string.Empty;
        public string Product
        {
            set { this._Product = value; }
            get { return this._Product; }
        }
        private string _ProductName = String.Empty;
        public string ProductName // 产品
        {
            get { return _ProductName; }
            set { _ProductName = value; }
        }
        /// <summary>
        /// Both quantities are text, so adding DeliveryQuantity to SignInQuantity concatenates: "3"
        /// + "2" gives "32", not 5. Parse them first, and treat an unset value as an empty string,
        /// not zero.
        /// </summary>
        private string _DeliveryQuantity = string.Empty;
        public string DeliveryQuantity
        {
            set { this._DeliveryQuantity = value; }
            get { return this._DeliveryQuantity; }
        }
        private string _SignInQuantity = string.Empty;
        public string SignInQuantity
        {
            set { this._SignInQuantity = value; }
            get { return this._SignInQuantity; }
        }
    }
}
