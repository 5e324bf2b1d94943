/*
 * Holds one record for the tValreRelTyreScrap table. It derives from ModelObjectBase, is marked
 * for Newtonsoft JSON serialization and is keyed by SerialNo alone. OrgCode, TruckNo, PluCode,
 * TyreType and TyrePos each pair with a _Ref string that has no ModelDB attribute. OrgCode and
 * Spec are OnlyNotInsertAndUpdate, PluName has no attribute, and the other columns are plain
 * ModelDB(). RealMil is the only mileage value, and ScrapDate is kept as a string.
 */
using System.Web;

using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelTyreScrap
{
    /// <summary>
    /// ValreRelTyreScrap 的摘要说明
    /// </summary>
    [JsonObject]
    public class ValreRelTyreScrap : ModelObjectBase
    {
        private decimal _serialNo = 0;
        private string _orgCode = string.Empty;
        private string _orgCode_Ref = string.Empty;
        private string _truckNo = string.Empty;
        private string _truckNo_Ref = string.Empty;
        private string _pcNo = string.Empty;
        private string _pluCode = string.Empty;
        private string _pluCode_Ref = string.Empty;
        private string _pluName = string.Empty;
        private string _spec = string.Empty;
        /// <summary>
        /// TyreType and its _Ref both start as "0", so a new record's pair matches. Setting either
        /// one later leaves the other unchanged.
        /// </summary>
        private string _tyreType = "0";
        private string _tyreType_Ref = "0";
        private string _tyrePos = string.Empty;
        private string _tyrePos_Ref = string.Empty;
        private decimal _realMil = 0;
        /// <summary>
        /// ScrapDate is a string starting empty, so this class does no date parsing or checking.
        /// </summary>
        private string _scrapDate = string.Empty;
        private string _scrapReason = string.Empty;
        private string _remark = string.Empty;

        /// <summary>
        /// Only sets TableName. The implicit base constructor runs first.
        /// </summary>
        public ValreRelTyreScrap()
        {
            TableName = "tValreRelTyreScrap";
        }

        [ModelDB(MDBType = ModelDBOprationType.OnlyQueryOrSelect, IsPrimary = true)]
        public decimal SerialNo
        {
            set { _serialNo = value; }
            get { return _serialNo; }
        }
        /// <summary>
        /// OrgCode is OnlyNotInsertAndUpdate here, whereas TruckNo, PcNo and PluCode are plain
        /// ModelDB() columns.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.OnlyNotInsertAndUpdate)]
        public string OrgCode
        {
            set { _orgCode = value; }
            get { return _orgCode; }
        }
        public string OrgCode_Ref
        {
            set { _orgCode_Ref = value; }
            get { return _orgCode_Ref; }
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
        public string PcNo
        {
            set { _pcNo = value; }
            get { return _pcNo; }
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
        /// PluName carries no ModelDB attribute, although the PluCode beside it does.
        /// </summary>
        public string PluName
        {
            set { _pluName = value; }
            get { return _pluName; }
        }
        /// <summary>
        /// Spec is read only here; in ValreRelTyreAcc the same column is also written.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.OnlyNotInsertAndUpdate)]
        public string Spec
        {
            set { _spec = value; }
            get { return _spec; }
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
        public string ScrapReason
        {
            set { _scrapReason = value; }
            get { return _scrapReason; }
        }
        [ModelDB()]
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
    }
}
