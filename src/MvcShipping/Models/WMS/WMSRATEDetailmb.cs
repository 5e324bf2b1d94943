/*
 * Describes one rate line stored in WMS_RATE_Detail, as a ModelObjectBillBody. GID is the primary
 * key, and WMSOUTGID is the name reported as the bill-number field. Each stored column is a string
 * property tagged with ModelDBAttribute. FEETYPEREF is the one untagged property, declared with
 * its own field in the middle of the class. Price, quantity and fee are kept as separate strings,
 * and nothing here multiplies FEEPRICE by GOODSPFSL or checks the result against OUTFEE.
 */
using System.Web;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.WMS
{
    using Newtonsoft.Json;

    /// <summary>
    ///RATEDetailmb 的摘要说明
    /// </summary>

    [JsonObject()]
    public class WMSRATEDetailmb : ModelObjectBillBody
    {
        /// <summary>
        /// Primary-key backing field; it starts empty and nothing in this class assigns it.
        /// </summary>
        private string _GID = string.Empty;
        private string _ASSOCIATEDNO = string.Empty;
        private string _CUSTOMERNAME = string.Empty;
        private string _FEETYPE = string.Empty;
        private string _FEEGRADE = string.Empty;
        /// <summary>
        /// Billing dates are text, and nothing checks that the end date falls after the start date.
        /// </summary>
        private string _STARTBILLINGDATE = string.Empty;
        private string _ENDBILLINGDATE = string.Empty;
        private string _FEESCALE = string.Empty;
        private string _FEEUNIT = string.Empty;
        /// <summary>
        /// _FEEPRICE, _GOODSPFSL and _OUTFEE are stored independently. With a price of "2" and a
        /// quantity of "5", _OUTFEE still holds whatever was assigned, not "10".
        /// </summary>
        private string _FEEPRICE = string.Empty;
        private string _GOODSPFSL = string.Empty;
        private string _OUTFEE = string.Empty;
        private string _REMARK = string.Empty;
        private string _CREATEUSER = string.Empty;
        private string _CREATETIME = string.Empty;
        private string _MODIFIEDUSER = string.Empty;
        private string _MODIFIEDTIME = string.Empty;
        /// <summary>
        /// _WMSOUTGID backs the property that GetBillNoFieldName names.
        /// </summary>
        private string _WMSOUTGID = string.Empty;
        public WMSRATEDetailmb()
        {
            base.TableName = "WMS_RATE_Detail";
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.DbOpr_Primary_key, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        [ModelDBAttribute]
        public string ASSOCIATEDNO
        {
            get { return _ASSOCIATEDNO; }
            set { _ASSOCIATEDNO = value; }
        }
        [ModelDBAttribute]
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }
        [ModelDBAttribute]
        public string FEETYPE
        {
            get { return _FEETYPE; }
            set { _FEETYPE = value; }
        }
        
        /// <summary>
        /// Declared mid-class and without ModelDBAttribute, unlike its FEETYPE neighbour. Setting
        /// FEETYPE does not change FEETYPEREF, nor the reverse.
        /// </summary>
        private string _FEETYPEREF = string.Empty;
        public string FEETYPEREF
        {
            get { return _FEETYPEREF; }
            set { _FEETYPEREF = value; }
        }

        [ModelDBAttribute]
        public string FEEGRADE
        {
            get { return _FEEGRADE; }
            set { _FEEGRADE = value; }
        }
        [ModelDBAttribute]
        public string STARTBILLINGDATE
        {
            get { return _STARTBILLINGDATE; }
            set { _STARTBILLINGDATE = value; }
        }

        [ModelDBAttribute]
        public string ENDBILLINGDATE
        {
            get { return _ENDBILLINGDATE; }
            set { _ENDBILLINGDATE = value; }
        }
        [ModelDBAttribute]
        public string FEESCALE
        {
            get { return _FEESCALE; }
            set { _FEESCALE = value; }
        }
        [ModelDBAttribute]
        public string FEEUNIT
        {
            get { return _FEEUNIT; }
            set { _FEEUNIT = value; }
        }
        [ModelDBAttribute]
        public string FEEPRICE
        {
            get { return _FEEPRICE; }
            set { _FEEPRICE = value; }
        }
        [ModelDBAttribute]
        public string GOODSPFSL
        {
            get { return _GOODSPFSL; }
            set { _GOODSPFSL = value; }
        }
        [ModelDBAttribute]
        public string OUTFEE
        {
            get { return _OUTFEE; }
            set { _OUTFEE = value; }
        }
        [ModelDBAttribute]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }
        [ModelDBAttribute]
        public string CREATEUSER
        {
            get { return _CREATEUSER; }
            set { _CREATEUSER = value; }
        }
        [ModelDBAttribute]
        public string CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }
        [ModelDBAttribute]
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }
        [ModelDBAttribute]
        public string MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }
        [ModelDBAttribute]
        public string WMSOUTGID
        {
            get { return _WMSOUTGID; }
            set { _WMSOUTGID = value; }
        }

        /// <summary>
        /// Names WMSOUTGID rather than the GID key as the bill-number field. The string must be
        /// kept in step with the property name by hand.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "WMSOUTGID";
        }
      
    }
}
