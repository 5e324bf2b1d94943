/*
 * Holds two JSON shapes. SetFeeresult is a pair of public string fields carrying a fee total and a
 * day count. WMSPricemb is a price row in the WMSPrice table, keyed and billed by GID, with no
 * time-mark field. Its prices, date and remark are strings that default to empty and are stored
 * exactly as assigned.
 */
using System.Web;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.WMS
{
    using Newtonsoft.Json;

    /// <summary>
    /// These are public fields, not properties. Newtonsoft.Json serializes public fields by
    /// default, so both appear in the output, as null when unassigned, since neither has an
    /// initializer.
    /// </summary>
    [JsonObject()]
    public class SetFeeresult
    {
        //总金额
        public string sumfee;
        //堆放天数
        public string feedays;
    }
    /// <summary>
    ///Pricemb 的摘要说明
    /// </summary>
    [JsonObject()]
    public class WMSPricemb : ModelObjectBillHead
    {
        private string _GID = string.Empty;
        private string _CUSTOMERNAME = string.Empty;
        private string _PRICEDATE = string.Empty;
        /// <summary>
        /// _PRICE_PAY and _PRICE_RECV are independent text values; nothing here checks that either
        /// is numeric or non-negative.
        /// </summary>
        private string _PRICE_PAY = string.Empty;
        private string _PRICE_RECV = string.Empty;
        private string _remark = string.Empty;
        public WMSPricemb()
        {
            base.TableName = "WMSPrice";
        }



        [ModelDBAttribute(MDBType = ModelDBOprationType.DbOpr_Primary_key, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDBAttribute]
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }

        [ModelDBAttribute]
        public string PRICEDATE
        {
            get { return _PRICEDATE; }
            set { _PRICEDATE = value; }
        }
        [ModelDBAttribute]
        public string PRICE_PAY
        {
            get { return _PRICE_PAY; }
            set { _PRICE_PAY = value; }
        }
        [ModelDBAttribute]
        public string PRICE_RECV
        {
            get { return _PRICE_RECV; }
            set { _PRICE_RECV = value; }
        }

        [ModelDBAttribute]
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// GID serves as both the primary key and the bill-number field in this model; the literal
        /// must be changed by hand if the property is renamed.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
        public override string GetTimeMarkFieldName()
        {
            return "";
        }
    }
}
