/*
 * Holds one exchange-rate record tied to the currency_exchange table, with every value, rates and
 * times included, kept as a string. The constructor only names the table. Property defaults give
 * each new instance its own key and creation time. The HcUtility attributes on most properties,
 * together with the ModelObjectBillHead base, are what the rest of the code works with.
 */
using System;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.CurrencyExchange
{
    /// <summary>
    /// 汇率
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class CurrencyExchange : HcUtility.Core.ModelObjectBillHead
    {
        /// <summary>
        /// TableName is set before any property is touched, so every instance starts out bound to
        /// currency_exchange.
        /// </summary>
        public CurrencyExchange()
        {
            this.TableName = "currency_exchange";
        }
        /// <summary>
        /// Each new object gets a fresh GUID string, so two instances share a key only if one is
        /// assigned; this is the only property marked as primary.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        /// <summary>
        /// GID
        /// </summary>
        [HcUtility.Core.ModelDBAttribute(MDBType = HcUtility.Core.ModelDBOprationType.CONDITION, IsPrimary = true)]
        public string GID
        {
            set { _GID = value; }
            get { return _GID; }
        }

        private string _CURRENCYID = string.Empty;
        /// <summary>
        /// 二级币种编码
        /// </summary>
        [HcUtility.Core.ModelDBAttribute]
        public string CURRENCYID
        {
            set { _CURRENCYID = value; }
            get { return _CURRENCYID; }
        }
        /// <summary>
        /// CURRENCY carries no ModelDBAttribute, unlike the properties around it.
        /// </summary>
        private string _CURRENCY = string.Empty;
        /// <summary>
        /// 交易币种
        /// </summary>
        public string CURRENCY
        {
            set { _CURRENCY = value; }
            get { return _CURRENCY; }
        }
        /// <summary>
        /// Rates are strings with an empty default, so any arithmetic needs the caller to parse
        /// them first.
        /// </summary>
        private string _VALUE = string.Empty;
        /// <summary>
        /// vlaue值
        /// </summary>
        [HcUtility.Core.ModelDBAttribute]
        public string VALUE
        {
            set { _VALUE = value; }
            get { return _VALUE; }
        }
        private string _CRVALUE = string.Empty;
        /// <summary>
        /// 反向值
        /// </summary>
        [HcUtility.Core.ModelDBAttribute]
        public string CRVALUE
        {
            set { _CRVALUE = value; }
            get { return _CRVALUE; }
        }
        private string _TYPE = string.Empty;
        /// <summary>
        /// 类型
        /// </summary>
        [HcUtility.Core.ModelDBAttribute]
        public string TYPE
        {
            set { _TYPE = value; }
            get { return _TYPE; }
        }
        /// <summary>
        /// Start and end times are plain strings; nothing here checks their format or that the
        /// start comes before the end.
        /// </summary>
        private string _STARTTIME = string.Empty;
        /// <summary>
        /// 起始时间
        /// </summary>
        [HcUtility.Core.ModelDBAttribute]
        public string STARTTIME
        {
            set { _STARTTIME = value; }
            get { return _STARTTIME; }
        }
        private string _ENDTIME = string.Empty;
        /// <summary>
        /// 结束时间
        /// </summary>
        [HcUtility.Core.ModelDBAttribute]
        public string ENDTIME
        {
            set { _ENDTIME = value; }
            get { return _ENDTIME; }
        }

        private string _COMPANYID = string.Empty;
        /// <summary>
        /// 代码表公司代码
        /// </summary>
        [HcUtility.Core.ModelDBAttribute(MDBType = HcUtility.Core.ModelDBOprationType.EQ)]
        public string COMPANYID
        {
            set { _COMPANYID = value; }
            get { return _COMPANYID; }
        }

        /// <summary>
        /// 制单人
        /// </summary>
        private string _CREATEUSER;
        [HcUtility.Core.ModelDBAttribute(MDBType = HcUtility.Core.ModelDBOprationType.EQ)]
        public string CREATEUSER
        {
            get { return _CREATEUSER; }
            set { _CREATEUSER = value; }
        }

        /// <summary>
        /// CREATEUSERREF, like CURRENCY, has no ModelDBAttribute, and it has no default, so it
        /// stays null until set.
        /// </summary>
        private string _CREATEUSERREF;
        public string CREATEUSERREF
        {
            get { return _CREATEUSERREF; }
            set { _CREATEUSERREF = value; }
        }

        /// <summary>
        /// 制单时间
        /// </summary>
        private string _CREATETIME = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        /// <summary>
        /// The backing field above records local time at construction as yyyy-MM-dd HH:mm:ss, so an
        /// object kept around reports when it was built, not any later moment.
        /// </summary>
        [HcUtility.Core.ModelDBAttribute(MDBType = HcUtility.Core.ModelDBOprationType.EQ)]
        public string CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }
    }
}
