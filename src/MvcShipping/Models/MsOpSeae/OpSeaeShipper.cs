/*
 * Holds one customer entry, such as a shipper, consignee or notify party per its summaries, as a
 * JSON-serializable property bag. Each property only reads or writes its private field, and
 * nothing is computed or validated.
 */
using System.Web;

namespace CalbeRo.MvcShipping.Models.MsOpSeae
{
    [Newtonsoft.Json.JsonObject]
    public class OpSeaeShipper
    {
        /// <summary>
        /// The string fields start as empty strings, so an unset property reads as "" rather than
        /// null.
        /// </summary>
        private string _shipperID = "";
        private string _codename = "";
        private string _SHORTNAME = "";
        private string _CodeAndName = "";
        private string _shipperdetail = "";
        /// <summary>
        /// SHIPPERTYPE is 0 until a value is assigned.
        /// </summary>
        private int _shippertype = 0;
        private string _LOADADDRESS = "";
        private string _DELIVERADDRESS = "";
        /// <summary>
        /// ISPUBLIC is a bool, so the 1 and 0 in its summary correspond to true and false. It
        /// defaults to false, the non-public case.
        /// </summary>
        private bool _ISPUBLIC = false;

        public string SHIPPERID
        {
            set { this._shipperID = value; }
            get { return this._shipperID; }
        }
        /// <summary>
        /// 客户名称
        /// </summary>
        public string CODENAME
        {
            set { this._codename = value; }
            get { return this._codename; }
        }
        /// <summary>
        /// 客户简称
        /// </summary>
        public string SHORTNAME
        {
            set { this._SHORTNAME = value; }
            get { return this._SHORTNAME; }
        }
        /// <summary>
        /// 客户编码+客户名称
        /// </summary>
        public string CodeAndName
        {
            // CodeAndName is stored on its own, and nothing here builds it from CODENAME or
            // updates it when CODENAME changes.
            set { this._CodeAndName = value; }
            get { return this._CodeAndName; }
        }

        /// <summary>
        /// 客户详情地址
        /// </summary>
        public string SHIPPERDETAIL
        {
            set { this._shipperdetail = value; }
            get { return this._shipperdetail; }
        }
        /// <summary>
        /// 客户类型，托运人类型、收货人，通知人
        /// </summary>
        public int SHIPPERTYPE
        {
            set { this._shippertype = value; }
            get { return this._shippertype; }
        }

        /// <summary>
        /// 装货地址
        /// </summary>
        public string LOADADDRESS
        {
            set { this._LOADADDRESS = value; }
            get { return this._LOADADDRESS; }
        }
        /// <summary>
        /// 交货地点
        /// </summary>
        public string DELIVERADDRESS
        {
            set { this._DELIVERADDRESS = value; }
            get { return this._DELIVERADDRESS; }
        }
        /// <summary>
        /// 是否是公共客户 1公用，0非公用
        /// </summary>
        public bool ISPUBLIC
        {
            set { this._ISPUBLIC = value; }
            get { return this._ISPUBLIC; }
        }
    }
}
