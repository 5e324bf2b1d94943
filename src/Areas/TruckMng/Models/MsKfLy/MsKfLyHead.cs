using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.MsKfLy
{
    /// <summary>
    /// 领用单表头
    /// </summary>
    [JsonObject]
    public class MsKfLyHead : ModelObjectBillHead
    {
        /// <summary>
        /// A new requisition starts with "*" as its bill number.
        /// </summary>
        private string _billNo = "*";
        private DateTime? _lrDate = null;
        private DateTime? _jzDate = null;
        private string _userCode = string.Empty;
        private string _userCode_Ref = string.Empty;
        private string _userName = string.Empty;
        private decimal _timeMark = 0;
        private string _billType = "0";
        private string _billType_Ref = "0";
        private string _orgCode = string.Empty;
        private string _orgCode_Ref = string.Empty;
        private string _orgName = string.Empty;
        /// <summary>
        /// The warehouse code and its display copy both start as "*", not empty.
        /// </summary>
        private string _ckCode = "*";
        private string _ckCode_Ref = "*";
        private string _ckName = string.Empty;
        private string _lyDate = string.Empty;
        private string _lyrCode = string.Empty;
        private string _lyrCode_Ref = string.Empty;
        private string _lyrName = string.Empty;
        private decimal _lyCount = 0;
        private string _truckNo = string.Empty;
        private string _truckNo_Ref = string.Empty;
        private string _remark = string.Empty;
        private string _pluType = "0";
        private string _pluType_Ref = "0";
        /// <summary>
        /// Starts as an empty string, so a requisition with no linked repair order saves an empty
        /// value rather than null.
        /// </summary>
        private string _WxBillNo = "";//维修工单

        /// <summary>
        /// Only the table is set here. BillNo stays "*" until assigned.
        /// </summary>
        public MsKfLyHead()
        {
            this.TableName = "tMsKfLyHead";
        }

        /// <summary>
        /// 单据编号	BillNo	nvarchar(20)	20	0	False	False	False	False	False
        /// </summary> 
        [ModelDB(MDBType = ModelDBOprationType.AllAble, IsPrimary = true)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// 制单日期	LrDate	datetime			True	False	False	False	False
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public DateTime? LrDate
        {
            get { return _lrDate; }
            set { _lrDate = value; }
        }

        /// <summary>
        /// 记账日期	JzDate	datetime			True	False	False	False	False
        /// </summary>
        [ModelDB]
        public DateTime? JzDate
        {
            get { return _jzDate; }
            set { _jzDate = value; }
        }

        /// <summary>
        /// 制单人编码	UserCode	nvarchar(20)	20		False	False	False	False
        /// </summary> 
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string UserCode
        {
            get { return _userCode; }
            set { _userCode = value; }
        }
        /// <summary>
        /// 制单人
        /// </summary>
        public string UserCode_Ref
        {
            get { return _userCode_Ref; }
            set { _userCode_Ref = value; }
        }
        /// <summary>
        /// 制单人姓名	UserName	nvarchar(20)	20		False	False	False	False
        /// </summary> 
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }
        /// <summary>
        /// 时间截	TimeMark	decimal	18	0	False	False	False	False	False
        /// </summary>
        public decimal TimeMark
        {
            get { return _timeMark; }
            set { _timeMark = value; }
        }
        /// <summary>
        /// 单据类型	BillType	nvarchar(20)	20	"0"	False	False	False	False	False
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string BillType
        {
            get { return _billType; }
            set { _billType = value; }
        }
        public string BillType_Ref
        {
            get { return _billType_Ref; }
            set { _billType_Ref = value; }
        }
        /// <summary>
        /// 制单人机构编码	OrgCode	nvarchar(20)	20		False	False	False	False	False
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
        /// 制单人机构名称	OrgName	nvarchar(20)	20		False	False		False	False
        /// </summary> 
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string OrgName
        {
            get { return _orgName; }
            set { _orgName = value; }
        }

        /// <summary>
        /// 仓库编码	CkCode	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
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
        /// 仓库名称	CkName	nvarchar(250)	250		True	False	False	False	False
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string CkName
        {
            get { return _ckName; }
            set { _ckName = value; }
        }

        /// <summary>
        /// 领用日期	LyDate	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string LyDate
        {
            get { return _lyDate; }
            set { _lyDate = value; }
        }

        /// <summary>
        /// 联接字段	LyrCode	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string LyrCode
        {
            get { return _lyrCode; }
            set { _lyrCode = value; }
        }
        public string LyrCode_Ref
        {
            get { return _lyrCode_Ref; }
            set { _lyrCode_Ref = value; }
        }
        /// <summary>
        /// 联接字段	LyrName	nvarchar(250)	250		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string LyrName
        {
            get { return _lyrName; }
            set { _lyrName = value; }
        }


        /// <summary>
        /// 领用部门数量	LyCount	decimal	18	0	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal LyCount
        {
            get { return _lyCount; }
            set { _lyCount = value; }
        }
        /// <summary>
        /// 车牌号	TruckNo	nvarchar(20)	20		True	False	False	False	False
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
        /// 备注	Remark	nvarchar(255)	255		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// 出库类型	PluType	nvarchar(20)	20	"0"	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string PluType
        {
            get { return _pluType; }
            set { _pluType = value; }
        }
        /// <summary>
        /// 出库类型	PluType_ref	nvarchar(160)	160		True	False	False	False	False
        /// </summary>
        public string PluType_Ref
        {
            get { return _pluType_Ref; }
            set { _pluType_Ref = value; }
        }
        /// <summary>
        /// 维修工单BillNo	
        /// </summary>
        [ ModelDB (MDBType =ModelDBOprationType.Insert)]
        public string WxBillNo
        {
            set { _WxBillNo = value; }
            get { return _WxBillNo; }
        }

    }
    /// <summary>
    /// A lookup row for organisations with no table mapping. All three fields start null, and
    /// nothing here derives CodeAndName from the other two.
    /// </summary>
    public class MsKfLyHeadRefMsTruckOrg
    {
        private string _OrgCode;
        private string _OrgName;
        private string _CodeAndName;

        public string OrgCode
        {
            get { return _OrgCode; }
            set { _OrgCode = value; }
        }
        public string OrgName
        {
            get { return _OrgName; }
            set { _OrgName = value; }
        }
        public string CodeAndName
        {
            get { return _CodeAndName; }
            set { _CodeAndName = value; }
        }
    }

    /// <summary>
    /// A lookup row for trucks, shaped like the organisation lookup. All fields start null, and
    /// CodeAndName is set independently.
    /// </summary>
    public class MsKfLyHeadRefValreRelTruck
    {
        private string _TruckNo;
        private string _TruckSpec;
        private string _CodeAndName;

        public string TruckNo
        {
            get { return _TruckNo; }
            set { _TruckNo = value; }
        }
        public string TruckSpec
        {
            get { return _TruckSpec; }
            set { _TruckSpec = value; }
        }
        public string CodeAndName
        {
            get { return _CodeAndName; }
            set { _CodeAndName = value; }
        }
    }

    /// <summary>
    /// A lookup row pairing a goods code with a price and a count. PriceAndJxCount is a separate
    /// settable string and is not computed from Price or JxCount.
    /// </summary>
    public class MsKfLyPriceJxCount
    {
        private string _PluCode;
        private decimal _Price;
        private decimal _JxCount;
        private string _PriceAndJxCount;

        public string PluCode
        {
            get { return _PluCode; }
            set { _PluCode = value; }
        }
        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }
        public decimal JxCount
        {
            get { return _JxCount; }
            set { _JxCount = value; }
        }
        public string PriceAndJxCount
        {
            get { return _PriceAndJxCount; }
            set { _PriceAndJxCount = value; }
        }
    }
}
