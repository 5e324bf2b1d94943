/*
 * Holds one cargo row of the OP_AIRN_CARGO table as a bill-body model that Newtonsoft.Json can
 * serialise through JsonObjectAttribute. Every property is a string that starts empty, including
 * the weight, volume, price and amount fields. Parsing and formatting those numbers is therefore
 * left to callers. The constructor binds the instance to its table name. GetBillNoFieldName names
 * BSNO as the field that ties rows to their bill, so both string literals must keep matching the
 * table and the property.
 */
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpAirn
{
    /// <summary>
    /// 用于MVC的mb类。用于View的Model的一部分展示主表详细资料内容.mb为Model_data_part的缩写。
    /// </summary>

    /// <summary>
    /// MS DAL Class for 'OP_AIRN_CARGO'
    /// 工单代码产生:57002
    /// </summary>
    [JsonObjectAttribute]
    public class MsOpAirn_Cargomb : ModelObjectBillBody
    {
        #region MsOpAirn_Cargomb | 属性
        
        /// <summary>
        /// Primary key by its ModelDBAttribute, which sets both MDBType to IsPrimaryKey and
        /// IsPrimary to true. It starts as an empty string, so a new row has no key until one is
        /// assigned.
        /// </summary>
        private string _GID = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute(MDBType = ModelDBOprationType.IsPrimaryKey, IsPrimary = true)]
        public string GID
        {
            get { return this._GID; }
            // The setter stores whatever it is given, null included, so the empty-string default
            // holds only until a null is assigned. The same plain setter is used by every property
            // below.
            set { this._GID = value; }
        }

        /// <summary>
        /// Bill-number field: GetBillNoFieldName returns this property's name as the literal
        /// "BSNO", so renaming the property means changing that return value too.
        /// </summary>
        private string _BSNO = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string BSNO
        {
            get { return this._BSNO; }
            set { this._BSNO = value; }
        }

        private string _SEQUENCE = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string SEQUENCE
        {
            get { return this._SEQUENCE; }
            set { this._SEQUENCE = value; }
        }

        private string _CARGOGID = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string CARGOGID
        {
            get { return this._CARGOGID; }
            set { this._CARGOGID = value; }
        }

        /// <summary>
        /// The only property in this class without a ModelDBAttribute. Any code that selects fields
        /// by that attribute passes over it, so treat it as a carried value rather than one of the
        /// marked fields.
        /// </summary>
        private string _CARGO_CODE = string.Empty;
        /// <summary>
        /// 
        /// </summary>
        public string CARGO_CODE
        {
            get { return this._CARGO_CODE; }
            set { this._CARGO_CODE = value; }
        }

        private string _CARGONAME = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string CARGONAME
        {
            get { return this._CARGONAME; }
            set { this._CARGONAME = value; }
        }

        private string _BOXCOUNT = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string BOXCOUNT
        {
            get { return this._BOXCOUNT; }
            set { this._BOXCOUNT = value; }
        }

        /// <summary>
        /// Held as text like every field here. A value such as "12.5" stays the string "12.5" until
        /// some caller converts it, and an unset weight is an empty string rather than zero.
        /// </summary>
        private string _M_WEIGHT = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string M_WEIGHT
        {
            get { return this._M_WEIGHT; }
            set { this._M_WEIGHT = value; }
        }

        private string _WEIGHT = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string WEIGHT
        {
            get { return this._WEIGHT; }
            set { this._WEIGHT = value; }
        }

        private string _CBM = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string CBM
        {
            get { return this._CBM; }
            set { this._CBM = value; }
        }

        private string _CBM_REMARK = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string CBM_REMARK
        {
            get { return this._CBM_REMARK; }
            set { this._CBM_REMARK = value; }
        }

        private string _PRICETYPE = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string PRICETYPE
        {
            get { return this._PRICETYPE; }
            set { this._PRICETYPE = value; }
        }

        /// <summary>
        /// PRICE and AMOUNT have a second pair, PRICE_2 and AMOUNT_2. This class neither computes
        /// an amount from a price nor keeps the pairs in step, so each of the four holds only what
        /// was last assigned.
        /// </summary>
        private string _PRICE = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string PRICE
        {
            get { return this._PRICE; }
            set { this._PRICE = value; }
        }

        private string _AMOUNT = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string AMOUNT
        {
            get { return this._AMOUNT; }
            set { this._AMOUNT = value; }
        }

        private string _PRICE_2 = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string PRICE_2
        {
            get { return this._PRICE_2; }
            set { this._PRICE_2 = value; }
        }

        private string _AMOUNT_2 = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string AMOUNT_2
        {
            get { return this._AMOUNT_2; }
            set { this._AMOUNT_2 = value; }
        }

        private string _PACKAGE = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string PACKAGE
        {
            get { return this._PACKAGE; }
            set { this._PACKAGE = value; }
        }

        private string _TH1 = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string TH1
        {
            get { return this._TH1; }
            set { this._TH1 = value; }
        }

        private string _TH2 = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string TH2
        {
            get { return this._TH2; }
            set { this._TH2 = value; }
        }

        #endregion
        #region MsOpAirn_Cargomb | 函数
        
        /// <summary>
        /// 设置此Class对应的TableName
        /// 工单代码产生:57002
        /// </summary>
        public MsOpAirn_Cargomb()
        {
            // TableName comes from the base class; setting it here means each new instance names
            // OP_AIRN_CARGO without the caller doing so.
            TableName = "OP_AIRN_CARGO";
        }

        /// <summary>
        /// 得到BillNoFieldName的值
        /// 工单代码产生:57002
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // Must match the BSNO property name character for character, because it is a plain
            // string that the compiler does not tie to the property.
            return "BSNO";
        }

        #endregion
    }
}
