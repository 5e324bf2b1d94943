/*
 * Holds the header of a tyre retreading bill, tied to table tValreRelTyreRepHead. BillNo is the
 * AllAble primary key, and the creator's code, name and organisation fields carry the Insert type.
 * The posting date, warehouse, truck, retreading date, handler and remark use a bare ModelDB. Each
 * _Ref property and TimeMark lacks ModelDB and travels only through JSON, because JsonObject makes
 * Newtonsoft serialise every public property.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelTyreRep
{
    /// <summary>
    /// 轮胎翻新单表头
    /// </summary>
    [JsonObject]
    public class ValreRelTyreRepHead : ModelObjectBillHead
    {
        /// <summary>
        /// _billNo starts as an empty string, never null, and backs the only IsPrimary property.
        /// </summary>
        private string _billNo = string.Empty;
        private DateTime? _lrDate = null;
        /// <summary>
        /// Both dates start as null. _jzDate is mapped with a bare ModelDB, unlike _lrDate's
        /// Insert-tagged property.
        /// </summary>
        private DateTime? _jzDate = null;
        private string _userCode = string.Empty;
        /// <summary>
        /// _userCode_Ref and _orgCode_Ref sit beside creator fields that are tagged Insert. They
        /// carry no ModelDB themselves, and nothing here fills them.
        /// </summary>
        private string _userCode_Ref = string.Empty;
        private string _userName = string.Empty;
        /// <summary>
        /// _timeMark starts at zero and backs a property without ModelDB, so it is not one of the
        /// mapped columns.
        /// </summary>
        private decimal _timeMark = 0;
        private string _orgCode = string.Empty;
        private string _orgCode_Ref = string.Empty;
        private string _orgName = string.Empty;
        /// <summary>
        /// Each code has a separate name field, for example _ckCode and _ckName. Nothing in this
        /// class looks one up from the other, so callers must keep each pair consistent.
        /// </summary>
        private string _ckCode = string.Empty;
        private string _ckCode_Ref = string.Empty;
        private string _ckName = string.Empty;
        private string _truckNo = string.Empty;
        private string _truckNo_Ref = string.Empty;
        /// <summary>
        /// _repDate is a string, unlike the nullable DateTime creation and posting dates, so it is
        /// neither parsed nor validated here.
        /// </summary>
        private string _repDate = string.Empty;
        private string _repCode = string.Empty;
        private string _repCode_Ref = string.Empty;
        private string _repName = string.Empty;
        private string _remark = string.Empty;

        public ValreRelTyreRepHead()
        {
            // Set on every construction, so each header carries its table name before any field is
            // assigned.
            this.TableName = "tValreRelTyreRepHead";
        }

        /// <summary>
        /// 单据编号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.AllAble, IsPrimary = true)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// 制单日期
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public DateTime? LrDate
        {
            get { return _lrDate; }
            set { _lrDate = value; }
        }

        /// <summary>
        /// 记账日期
        /// </summary>
        [ModelDB]
        public DateTime? JzDate
        {
            get { return _jzDate; }
            set { _jzDate = value; }
        }

        /// <summary>
        /// 制单人编码
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string UserCode
        {
            get { return _userCode; }
            set { _userCode = value; }
        }

        public string UserCode_Ref
        {
            get { return _userCode_Ref; }
            set { _userCode_Ref = value; }
        }

        /// <summary>
        /// 制单人姓名
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        /// <summary>
        /// 时间戳
        /// </summary>
        public decimal TimeMark
        {
            get { return _timeMark; }
            set { _timeMark = value; }
        }

        /// <summary>
        /// 制单人机构编码
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string OrgCode
        {
            get { return _orgCode; }
            set { _orgCode = value; }
        }

        public string OrgCode_Ref
        {
            get { return _orgCode_Ref; }
            set { _orgCode_Ref = value; }
        }

        /// <summary>
        /// 制单人机构名称
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string OrgName
        {
            get { return _orgName; }
            set { _orgName = value; }
        }

        /// <summary>
        /// 仓库编码
        /// </summary>
        [ModelDB]
        public string CkCode
        {
            get { return _ckCode; }
            set { _ckCode = value; }
        }

        public string CkCode_Ref
        {
            get { return _ckCode_Ref; }
            set { _ckCode_Ref = value; }
        }

        /// <summary>
        /// 仓库名称
        /// </summary>
        [ModelDB]
        public string CkName
        {
            get { return _ckName; }
            set { _ckName = value; }
        }

        /// <summary>
        /// 车牌号
        /// </summary>
        [ModelDB]
        public string TruckNo
        {
            get { return _truckNo; }
            set { _truckNo = value; }
        }

        public string TruckNo_Ref
        {
            get { return _truckNo_Ref; }
            set { _truckNo_Ref = value; }
        }

        /// <summary>
        /// 翻新日期
        /// </summary>
        [ModelDB]
        public string RepDate
        {
            get { return _repDate; }
            set { _repDate = value; }
        }

        /// <summary>
        /// 经办人编码
        /// </summary>
        [ModelDB]
        public string RepCode
        {
            get { return _repCode; }
            set { _repCode = value; }
        }

        public string RepCode_Ref
        {
            get { return _repCode_Ref; }
            set { _repCode_Ref = value; }
        }

        /// <summary>
        /// 经办人姓名
        /// </summary>
        [ModelDB]
        public string RepName
        {
            get { return _repName; }
            set { _repName = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
    }
}
