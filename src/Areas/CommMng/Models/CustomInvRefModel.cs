/*
 * Carries one reference row with two parallel invoice sets: an RMB group (header, bank, account)
 * and a USD group (header, bank, account), alongside customer code and name, tax number, address
 * and telephone. It derives from ModelObjectBase, but unlike CustomRefModel and CustomYardRefModel
 * it marks no property with ModelDB and sets no TableName. All strings start empty, so a new
 * instance serializes empty strings rather than nulls.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// 发票抬头参照对象
    /// </summary>
    [JsonObject]
    public class CustomInvRefModel : ModelObjectBase
    {
        private string _gid = string.Empty;
        public string GId
        {
            get { return _gid; }
            set { _gid = value; }
        }

        private string _custCode = string.Empty;
        public string CustCode
        {
            get { return _custCode; }
            set { _custCode = value; }
        }

        private string _custName = string.Empty;
        public string CustName
        {
            get { return _custName; }
            set { _custName = value; }
        }


        /// <summary>
        /// Stored as given; nothing here builds it from CustCode and CustName, so whoever fills the
        /// object must set it.
        /// </summary>
        private string _codeAndName = string.Empty;
        public string CodeAndName
        {
            get { return _codeAndName; }
            set { _codeAndName = value; }
        }

        private string _billRises1 = string.Empty;
        public string BillRises1
        {
            get { return _billRises1; }
            set { _billRises1 = value; }
        }
        /// <summary>
        /// The RMB fields form one group and should be filled together with RMBBank and RMBAccount.
        /// </summary>
        private string _rmbbillRises = string.Empty;
        public string RMBBillRises
        {
            get { return _rmbbillRises; }
            set { _rmbbillRises = value; }
        }
        private string _rmbbank = string.Empty;
        public string RMBBank
        {
            get { return _rmbbank; }
            set { _rmbbank = value; }
        }
        private string _rmbaccount = string.Empty;
        public string RMBAccount
        {
            get { return _rmbaccount; }
            set { _rmbaccount = value; }
        }

        /// <summary>
        /// The USD fields mirror the RMB group above, so a customer can have separate headers and
        /// accounts per currency.
        /// </summary>
        private string _usdbillRises = string.Empty;
        public string USDBillRises
        {
            get { return _usdbillRises; }
            set { _usdbillRises = value; }
        }
        private string _usdbank = string.Empty;
        public string USDBank
        {
            get { return _usdbank; }
            set { _usdbank = value; }
        }
        private string _usdaccount = string.Empty;
        public string USDAccount
        {
            get { return _usdaccount; }
            set { _usdaccount = value; }
        }
        /// <summary>
        /// Kept as a string, so any leading zeros in the tax number are preserved.
        /// </summary>
        private string _taxno = string.Empty;
        public string TaxNo
        {
            get { return _taxno; }
            set { _taxno = value; }
        }
        private string _addr = string.Empty;
        public string Addr
        {
            get { return _addr; }
            set { _addr = value; }
        }
        private string _tel = string.Empty;
        public string Tel
        {
            get { return _tel; }
            set { _tel = value; }
        }

        private string _KFCodename = string.Empty;
        /// <summary>
        /// 客服人员名称
        /// </summary>
        public string KFCodename
        {
            get { return _KFCodename; }
            set { _KFCodename = value; }
        }
    }
}
