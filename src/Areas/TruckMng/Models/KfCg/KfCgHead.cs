/*
 * Holds one purchase bill head for table tKfCgHead as a JSON-serializable object derived from
 * ModelObjectBillHead. Each field starts as an empty string or zero, so an unset property reads as
 * empty rather than null. Every property is a plain get/set pair with no checks. The ModelDB
 * attributes carry per-column settings: BillNo is the primary key, the maker fields use the Insert
 * setting and most others use plain ModelDB. TimeMark and the _Ref display fields carry none.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.KfCg
{
    /// <summary>
    /// 采购单表头
    /// </summary>
    [JsonObject]
    public class KfCgHead : ModelObjectBillHead
    {
        private string _billNo = string.Empty;
        /// <summary>
        /// Dates and times are kept as strings, so their format is whatever callers write; nothing
        /// here parses or checks them.
        /// </summary>
        private string _lrDate = string.Empty;
        private string _lrTime = string.Empty;
        private string _rzDate = string.Empty;
        private string _rzTime = string.Empty;
        private string _jzDate = string.Empty;
        private string _userCode = string.Empty;
        private string _userName = string.Empty;
        /// <summary>
        /// Counts and amounts default to 0, which looks the same as an explicitly entered zero.
        /// </summary>
        private decimal _timeMark = 0;
        private string _orgCode = string.Empty;
        private string _orgName = string.Empty;
        private string _ckCode = string.Empty;
        private string _ckName = string.Empty;
        private string _pluType = string.Empty;
        private string _pluType_Ref = string.Empty;
        private string _cgDate = string.Empty;
        private string _cgyCode = string.Empty;
        private string _cgyCode_Ref = string.Empty;
        private string _cgyName = string.Empty;
        private decimal _cgCount = 0;
        private decimal _cgTotal = 0;
        private decimal _sdCount = 0;
        private string _zxFlag = string.Empty;
        private string _zxFlag_Ref = string.Empty;
        private string _remark = string.Empty;

        public KfCgHead()
        {
            // Setting the inherited TableName here means every instance starts tied to tKfCgHead.
            this.TableName = "tKfCgHead";
        }

        /// <summary>
        /// 单据编号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.AllAble, IsPrimary = true)]
        public string BillNo
        {
            // Setters accept null too, which replaces the empty-string default.
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// 制单日期
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string LrDate
        {
            // LrDate, LrTime, UserCode, UserName, OrgCode and OrgName form one group with the
            // Insert setting. RzDate, RzTime and JzDate use plain ModelDB instead.
            get { return _lrDate; }
            set { _lrDate = value; }
        }

        /// <summary>
        /// 制单时间
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string LrTime
        {
            get { return _lrTime; }
            set { _lrTime = value; }
        }

        /// <summary>
        /// 入账日期
        /// </summary>
        [ModelDB]
        public string RzDate
        {
            get { return _rzDate; }
            set { _rzDate = value; }
        }

        /// <summary>
        /// 入账时间
        /// </summary>
        [ModelDB]
        public string RzTime
        {
            get { return _rzTime; }
            set { _rzTime = value; }
        }

        /// <summary>
        /// 记账日期
        /// </summary>
        [ModelDB]
        public string JzDate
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
            // Unlike the columns around it, TimeMark has no ModelDB attribute.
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
        /// 物资类型
        /// </summary>
        [ModelDB]
        public string PluType
        {
            get { return _pluType; }
            set { _pluType = value; }
        }

        public string PluType_Ref
        {
            // Holds display text for PluType. Nothing here keeps it in step with PluType, so
            // changing PluType leaves the old text until a caller sets it again.
            get { return _pluType_Ref; }
            set { _pluType_Ref = value; }
        }

        /// <summary>
        /// 采购日期
        /// </summary>
        [ModelDB]
        public string CgDate
        {
            get { return _cgDate; }
            set { _cgDate = value; }
        }

        /// <summary>
        /// 采购员编码
        /// </summary>
        [ModelDB]
        public string CgyCode
        {
            get { return _cgyCode; }
            set { _cgyCode = value; }
        }

        public string CgyCode_Ref
        {
            // CgyCode_Ref follows the same pattern for CgyCode. CgyName is a separate stored field
            // and is not derived from CgyCode either.
            get { return _cgyCode_Ref; }
            set { _cgyCode_Ref = value; }
        }

        /// <summary>
        /// 采购员姓名
        /// </summary>
        [ModelDB]
        public string CgyName
        {
            get { return _cgyName; }
            set { _cgyName = value; }
        }

        /// <summary>
        /// 采购数量
        /// </summary>
        [ModelDB]
        public decimal CgCount
        {
            // CgCount, CgTotal and SdCount are independent. Setting CgCount does not update
            // CgTotal, and SdCount is never compared with CgCount here.
            get { return _cgCount; }
            set { _cgCount = value; }
        }

        /// <summary>
        /// 采购金额
        /// </summary>
        [ModelDB]
        public decimal CgTotal
        {
            get { return _cgTotal; }
            set { _cgTotal = value; }
        }

        /// <summary>
        /// 收到数量
        /// </summary>
        [ModelDB]
        public decimal SdCount
        {
            get { return _sdCount; }
            set { _sdCount = value; }
        }

        /// <summary>
        /// 执行标志
        /// </summary>
        [ModelDB]
        public string ZxFlag
        {
            get { return _zxFlag; }
            set { _zxFlag = value; }
        }

        public string ZxFlag_Ref
        {
            // Display text for ZxFlag, set separately like the other _Ref fields.
            get { return _zxFlag_Ref; }
            set { _zxFlag_Ref = value; }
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
