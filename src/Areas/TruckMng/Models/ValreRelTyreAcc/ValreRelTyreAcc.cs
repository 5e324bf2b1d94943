/*
 * Holds one tyre record for the tValreRelTyreAcc table. It derives from ModelObjectBase and is
 * marked for Newtonsoft JSON serialization. SerialNo is the only IsPrimary column. TruckNo,
 * PluCode, TyreType and TyrePos each pair with a _Ref string that has no ModelDB attribute. The
 * mileage values are decimals starting at 0, while UseDate, RoofDate and ScrapDate are strings
 * starting empty.
 */
using System.Web;

using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelTyreAcc
{
    /// <summary>
    /// ValreRelTyreAcc 的摘要说明
    /// </summary>
    [JsonObject]
    public class ValreRelTyreAcc : ModelObjectBase
    {
        private decimal _serialNo = 0;
        private string _truckNo = string.Empty;
        private string _truckNo_Ref = string.Empty;
        private string _pluCode = string.Empty;
        private string _pluCode_Ref = string.Empty;
        private string _Spec = string.Empty;
        /// <summary>
        /// The tyre type and its display text both default to "0", as in ValreRelTyreScrap.
        /// </summary>
        private string _tyreType = "0";
        private string _tyreType_Ref = "0";
        private string _tyrePos = string.Empty;
        private string _tyrePos_Ref = string.Empty;
        private string _pcNo = string.Empty;
        /// <summary>
        /// PlanMil, RealMil, ScrapMil and YkMil are four independent decimals. None of them is
        /// computed from the others in this class.
        /// </summary>
        private decimal _planMil = 0;
        /// <summary>
        /// Dates are kept as strings, so an empty string stands for no date. Whatever text the
        /// caller supplies is stored without parsing or range checks.
        /// </summary>
        private string _useDate = string.Empty;
        private string _roofDate = string.Empty;
        private decimal _realMil = 0;
        private string _scrapDate = string.Empty;
        private decimal _scrapMil = 0;
        private decimal _ykMil = 0;
        private string _orgCode = string.Empty;
        private string _remark = string.Empty;

        /// <summary>
        /// Only sets TableName. The parameterless base constructor still runs implicitly before
        /// this.
        /// </summary>
        public ValreRelTyreAcc()
        {
            TableName = "tValreRelTyreAcc";
        }

        [ModelDB(MDBType = ModelDBOprationType.OnlyQueryOrSelect, IsPrimary = true)]
        public decimal SerialNo
        {
            set { _serialNo = value; }
            get { return _serialNo; }
        }
        [ModelDB()]
        public string TruckNo
        {
            set { _truckNo = value; }
            get { return _truckNo; }
        }
        public string TruckNo_Ref
        {
            set { _truckNo_Ref = value; }
            get { return _truckNo_Ref; }
        }
        [ModelDB()]
        public string PluCode
        {
            set { _pluCode = value; }
            get { return _pluCode; }
        }
        public string PluCode_Ref
        {
            set { _pluCode_Ref = value; }
            get { return _pluCode_Ref; }
        }
        /// <summary>
        /// Unlike ValreRelTyreScrap, Spec is written on insert and update in this model.
        /// </summary>
        [ModelDB()]
        public string Spec
        {
            set { _Spec = value; }
            get { return _Spec; }
        }
        [ModelDB()]
        public string TyreType
        {
            set { _tyreType = value; }
            get { return _tyreType; }
        }
        public string TyreType_Ref
        {
            set { _tyreType_Ref = value; }
            get { return _tyreType_Ref; }
        }
        [ModelDB()]
        public string TyrePos
        {
            set { _tyrePos = value; }
            get { return _tyrePos; }
        }
        public string TyrePos_Ref
        {
            set { _tyrePos_Ref = value; }
            get { return _tyrePos_Ref; }
        }
        [ModelDB()]
        public string PcNo
        {
            set { _pcNo = value; }
            get { return _pcNo; }
        }
        [ModelDB()]
        public decimal PlanMil
        {
            set { _planMil = value; }
            get { return _planMil; }
        }
        [ModelDB()]
        public string UseDate
        {
            set { _useDate = value; }
            get { return _useDate; }
        }
        [ModelDB()]
        public string RoofDate
        {
            set { _roofDate = value; }
            get { return _roofDate; }
        }
        [ModelDB()]
        public decimal RealMil
        {
            set { _realMil = value; }
            get { return _realMil; }
        }
        [ModelDB()]
        public string ScrapDate
        {
            set { _scrapDate = value; }
            get { return _scrapDate; }
        }
        [ModelDB()]
        public decimal ScrapMil
        {
            set { _scrapMil = value; }
            get { return _scrapMil; }
        }
        [ModelDB()]
        public decimal YkMil
        {
            set { _ykMil = value; }
            get { return _ykMil; }
        }
        /// <summary>
        /// OrgCode is OnlyNotInsertAndUpdate here. Apart from the IsPrimary SerialNo, every other
        /// column of this class uses plain ModelDB().
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.OnlyNotInsertAndUpdate)]
        public string OrgCode
        {
            set { _orgCode = value; }
            get { return _orgCode; }
        }
        [ModelDB()]
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
    }
}
