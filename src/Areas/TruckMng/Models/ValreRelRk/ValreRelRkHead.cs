/*
 * Holds the header of a bill for the tValreRelRkHead table. It derives from ModelObjectBillHead
 * and is marked for Newtonsoft JSON serialization. BillNo is the only IsPrimary column and starts
 * as "*". LrDate, JzDate, UserCode, UserName, EtpName and OrgName are marked
 * OnlyNotInsertAndUpdate. YwBillNo, YwType, EtpCode, OrgCode, RkCount and Remark are plain
 * ModelDB() columns.
 */
using System;
using System.Web;

using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelRk
{
    /// <summary>
    /// ValreRelRkHead 的摘要说明
    /// </summary>
    [JsonObject]
    public class ValreRelRkHead : ModelObjectBillHead
    {
        private string _billNo = "*";
        private DateTime? _lrDate = null;
        private DateTime? _jzDate = null;
        private string _userCode = string.Empty;
        private string _userName = string.Empty;
        /// <summary>
        /// TimeMark starts at 0 and has no ModelDB attribute, unlike the other stored values around
        /// it.
        /// </summary>
        private decimal _timeMark = 0;
        private string _ywBillNo = string.Empty;
        private string _ywType = string.Empty;
        /// <summary>
        /// YwType_Ref carries no ModelDB attribute. It is a second string beside YwType, and each
        /// is set on its own.
        /// </summary>
        private string _ywType_Ref = string.Empty;
        private string _etpCode = string.Empty;
        private string _etpName = string.Empty;
        private string _orgCode = string.Empty;
        private string _orgName = string.Empty;
        private decimal _rkCount = 0;
        private string _remark = string.Empty;

        /// <summary>
        /// Sets TableName after base() runs. Every field keeps the default declared above.
        /// </summary>
        public ValreRelRkHead()
            : base()
        {
            TableName = "tValreRelRkHead";
        }

        [ModelDB(MDBType = ModelDBOprationType.OnlyQueryOrSelect, IsPrimary = true)]
        public string BillNo
        {
            set { _billNo = value; }
            get { return _billNo; }
        }
        /// <summary>
        /// LrDate and JzDate are nullable and start as null, so code reading them must handle the
        /// unset case.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.OnlyNotInsertAndUpdate)]
        public DateTime? LrDate
        {
            set { _lrDate = value; }
            get { return _lrDate; }
        }
        [ModelDB(MDBType = ModelDBOprationType.OnlyNotInsertAndUpdate)]
        public DateTime? JzDate
        {
            set { _jzDate = value; }
            get { return _jzDate; }
        }
        [ModelDB(MDBType = ModelDBOprationType.OnlyNotInsertAndUpdate)]
        public string UserCode
        {
            set { _userCode = value; }
            get { return _userCode; }
        }
        [ModelDB(MDBType = ModelDBOprationType.OnlyNotInsertAndUpdate)]
        public string UserName
        {
            set { _userName = value; }
            get { return _userName; }
        }
        public decimal TimeMark
        {
            set { _timeMark = value; }
            get { return _timeMark; }
        }
        [ModelDB()]
        public string YwBillNo
        {
            set { _ywBillNo = value; }
            get { return _ywBillNo; }
        }
        [ModelDB()]
        public string YwType
        {
            set { _ywType = value; }
            get { return _ywType; }
        }
        public string YwType_Ref
        {
            set { _ywType_Ref = value; }
            get { return _ywType_Ref; }
        }
        [ModelDB()]
        public string EtpCode
        {
            set { _etpCode = value; }
            get { return _etpCode; }
        }
        /// <summary>
        /// EtpName and OrgName are OnlyNotInsertAndUpdate while EtpCode and OrgCode are plain
        /// ModelDB(), so each name is marked differently from its code.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.OnlyNotInsertAndUpdate)]
        public string EtpName
        {
            set { _etpName = value; }
            get { return _etpName; }
        }
        [ModelDB()]
        public string OrgCode
        {
            set { _orgCode = value; }
            get { return _orgCode; }
        }
        [ModelDB(MDBType = ModelDBOprationType.OnlyNotInsertAndUpdate)]
        public string OrgName
        {
            set { _orgName = value; }
            get { return _orgName; }
        }
        [ModelDB()]
        public decimal RkCount
        {
            set { _rkCount = value; }
            get { return _rkCount; }
        }
        [ModelDB()]
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
    }
}
