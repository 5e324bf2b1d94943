using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using HcUtility.Core;


namespace CalbeRo.Areas.TruckMng.Models.ValreRelDjPc
{
    /// <summary>
    /// 车辆派车单表头
    /// </summary>
    [JsonObject]
    public class ValreRelPcHead : ModelObjectBillHead
    {

        /// <summary>
        /// A new header starts with "*" as its bill number. Any code that treats "*" as "not yet
        /// numbered" relies on this value.
        /// </summary>
        private string _billNo = "*";
        private DateTime? _lrDate = null;
        private DateTime? _jzDate = null;
        private string _userCode = string.Empty;
        private string _userName = string.Empty;
        private string _orgCode = string.Empty;
        private string _orgName = string.Empty;
        private string _truckNo = string.Empty;
        private string _truckNo_Ref = string.Empty;
        private string _drvCode = string.Empty;
        private string _drvCode_Ref = string.Empty;
        private string _drvName = string.Empty;
        private string _mobile = string.Empty;
        private string _expDate = string.Empty;
        private string _dstArea = string.Empty;
        private string _detiNation = string.Empty;
        private string _factoryAddr = string.Empty;
        private string _linkTel = string.Empty;
        private string _linkMan = string.Empty;
        private decimal _ratedMil = 0;
        private decimal _ratedFuel = 0;
        private decimal _fuelQty = 0;
        private decimal _realMil = 0;
        private decimal _realFuel = 0;
        private decimal _noLoadMil = 0;
        private decimal _overLoadMil = 0;
        private decimal _ton = 0;
        private decimal _aroundTon = 0;
        private decimal _loadCount = 0;
        private string _arriveDate = string.Empty;
        private string _ddCode = string.Empty;
        private string _ddCode_Ref = string.Empty;
        private string _ddName = string.Empty;
        private string _returnDate = string.Empty;
        private string _refBillNo = string.Empty;
        private string _remark = string.Empty;
        /// <summary>
        /// Both status fields and their display counterparts start at "0". The "_Ref" copies are
        /// not tagged ModelDB, so only the codes are mapped to columns.
        /// </summary>
        private string _billStatus = "0";
        private string _billStatus_Ref = "0";
        private string _feeStatus = "0";
        private string _feeStatus_Ref = "0";
        private string _gId = string.Empty;
        private decimal _totalMil = 0;
        private decimal _timeMark = 0;
        private string _loadPlace = string.Empty;
        private decimal _loadFuel = 0;
        private decimal _noLoadFuel = 0;
        /// <summary>
        /// BsType starts at "0", matching the column default in its summary. Its "_Ref" text starts
        /// empty, unlike the other "_Ref" fields here.
        /// </summary>
        private string _bsType = "0";
        private string _bsType_Ref = string.Empty;
        private string _feeOpStatus = "0";
        /// <summary>
        /// The display text starts as "未提交", while the code starts at "0". Neither FeeOpStatus
        /// property carries ModelDB, so both stay off the column mapping.
        /// </summary>
        private string _feeOpStatus_Ref = "未提交";
        /// <summary>
        /// A new dispatch counts as one run until it is set otherwise.
        /// </summary>
        private decimal _runTimes = 1;
        private string _arriveTime = string.Empty;
        private string _returnTime = string.Empty;
        private string _billRises1 = string.Empty;
        private decimal _changedMil = 0;
        private decimal _changedFuel = 0;
        private string _changedReson = string.Empty;
        /// <summary>
        /// YwType has a fixed default and no ModelDB tag. It travels with the object but is not
        /// mapped.
        /// </summary>
        private string _ywType = "0111";
        /// <summary>
        /// Defaults to "2" (non-plan). A plan dispatch must set "1" explicitly.
        /// </summary>
        private string _pcBillType = "2";    // 2-非计划单   1-计划单
        private string _PcBillTypeREF = string.Empty;



        /// <summary>
        /// Sets the target table and gives every new instance a fresh GId.
        /// </summary>
        public ValreRelPcHead()
        {
            this.TableName = "tValreRelPcHead";
            // Produces "TMSPC" plus 32 uppercase hex digits, 37 characters in all, which fits the
            // nvarchar(80) column. Each call yields a new value, so loading an existing row must
            // overwrite it.
            this.GId = "TMSPC" + Guid.NewGuid().ToString("N").ToUpper();
        }

        /// <summary>
        /// Reports GId, not BillNo, as the bill number field to the base class. GId is set in the
        /// constructor, while BillNo still holds "*".
        /// </summary>
        public override string GetBillNoFieldName() { return "GId"; }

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
        public DateTime? JzDate
        {
            get { return _jzDate; }
            set { _jzDate = value; }
        }

        /// <summary>
        /// 制单人编码	UserId	nvarchar(20)	20		False	False	False	False
        /// </summary> 
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string UserCode
        {
            get { return _userCode; }
            set { _userCode = value; }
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
        /// 制单人机构编码	OrgId	nvarchar(20)	20		True	False	False	False	False
        /// </summary> 
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string OrgCode
        {
            get { return _orgCode; }
            set { _orgCode = value; }
        }

        /// <summary>
        /// 制单人机构名称	OrgName	nvarchar(20)	20		True	False	False	False	False
        /// </summary> 
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string OrgName
        {
            get { return _orgName; }
            set { _orgName = value; }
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
        /// <summary>
        /// 车种需要	CharIsrise1	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        public string TruckNo_Ref
        {
            get { return _truckNo_Ref; }
            set { _truckNo_Ref = value; }
        }

        /// <summary>
        /// 司机编码	DrvCode	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string DrvCode
        {
            get { return _drvCode; }
            set { _drvCode = value; }
        }
        /// <summary>
        /// 司机姓名	DrvName	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string DrvName
        {
            get { return _drvName; }
            set { _drvName = value; }
        }
        /// <summary>
        /// 车种需要	CharIsrise1	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        public string DrvCode_Ref
        {
            get { return _drvCode_Ref; }
            set { _drvCode_Ref = value; }
        }
        /// <summary>
        /// 司机电话	Mobile	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }
        /// <summary>
        /// 有效日期	ExpDate	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string ExpDate
        {
            get { return _expDate; }
            set { _expDate = value; }
        }
        /// <summary>
        /// 目的地	DstArea	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string DstArea
        {
            get { return _dstArea; }
            set { _dstArea = value; }
        }
        /// <summary>
        /// 目的客户	DetiNation	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string DetiNation
        {
            get { return _detiNation; }
            set { _detiNation = value; }
        }
        /// <summary>
        /// 工厂地址	FactoryAddr	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string FactoryAddr
        {
            get { return _factoryAddr; }
            set { _factoryAddr = value; }
        }
        /// <summary>
        /// 联系电话	LinkTel	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string LinkTel
        {
            get { return _linkTel; }
            set { _linkTel = value; }
        }
        /// <summary>
        /// 联系人	LinkMan	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string LinkMan
        {
            get { return _linkMan; }
            set { _linkMan = value; }
        }
        /// <summary>
        /// 预计行程	RatedMil	decimal	18	2	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal RatedMil
        {
            get { return _ratedMil; }
            set { _ratedMil = value; }
        }
        /// <summary>
        /// 预计油耗	RatedFuel	decimal	18	2	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal RatedFuel
        {
            get { return _ratedFuel; }
            set { _ratedFuel = value; }
        }
        /// <summary>
        /// 预计加油	FuelQty	decimal	18	2	True	False	False	False	False
        /// </summary>
        public decimal FuelQty
        {
            get { return _fuelQty; }
            set { _fuelQty = value; }
        }
        /// <summary>
        /// 实际行程	RealMil	decimal	18	2	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal RealMil
        {
            get { return _realMil; }
            set { _realMil = value; }
        }
        /// <summary>
        /// 实际油耗	RealFuel	decimal	18	2	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal RealFuel
        {
            get { return _realFuel; }
            set { _realFuel = value; }
        }
        /// <summary>
        /// 空载行程	NoLoadMil	decimal	18	2	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal NoLoadMil
        {
            get { return _noLoadMil; }
            set { _noLoadMil = value; }
        }
        /// <summary>
        /// 超载行程	OverLoadMil	decimal	18	2	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal OverLoadMil
        {
            get { return _overLoadMil; }
            set { _overLoadMil = value; }
        }
        /// <summary>
        /// 吨位	Ton	decimal	18	2	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal Ton
        {
            get { return _ton; }
            set { _ton = value; }
        }
        /// <summary>
        /// 装载顿数	AroundTon	decimal	18	2	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal AroundTon
        {
            get { return _aroundTon; }
            set { _aroundTon = value; }
        }
        /// <summary>
        /// 装载件数	LoadCount	decimal	18	0	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal LoadCount
        {
            get { return _loadCount; }
            set { _loadCount = value; }
        }
        /// <summary>
        /// 要求到达日	ArriveDate	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string ArriveDate
        {
            get { return _arriveDate; }
            set { _arriveDate = value; }
        }
        /// <summary>
        /// 交货地编码	DdCode	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string DdCode
        {
            get { return _ddCode; }
            set { _ddCode = value; }
        }
        /// <summary>
        /// 联接字段	CharIsrise1	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        public string DdCode_Ref
        {
            get { return _ddCode_Ref; }
            set { _ddCode_Ref = value; }
        }

        /// <summary>
        /// 交货地名称	DdName	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        public string DdName
        {
            get { return _ddName; }
            set { _ddName = value; }
        }
        /// <summary>
        /// 要求返回日	ReturnDate	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string ReturnDate
        {
            get { return _returnDate; }
            set { _returnDate = value; }
        }
        /// <summary>
        /// 引用单单号	RefBillNo	nvarchar(136)	136		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string RefBillNo
        {
            get { return _refBillNo; }
            set { _refBillNo = value; }
        }
        /// <summary>
        /// 备注	Remark	nvarchar(500)	500		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// 状态	BillStatus	nvarchar(20)	20	0	False	False	False	False	False
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string BillStatus
        {
            get { return _billStatus; }
            set { _billStatus = value; }
        }
        /// <summary>
        /// 状态	BillStatus_ref	nvarchar(160)	160		True	False	False	False	False
        /// </summary>
        public string BillStatus_Ref
        {
            get { return _billStatus_Ref; }
            set { _billStatus_Ref = value; }
        }
        /// <summary>
        /// 费用状态	FeeStatus	nvarchar(20)	20	0	False	False	False	False	False
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string FeeStatus
        {
            get { return _feeStatus; }
            set { _feeStatus = value; }
        }
        /// <summary>
        /// 费用状态	FeeStatus_ref	nvarchar(160)	160		True	False	False	False	False
        /// </summary>
        public string FeeStatus_Ref
        {
            get { return _feeStatus_Ref; }
            set { _feeStatus_Ref = value; }
        }
        /// <summary>
        /// 唯一标识	GId	nvarchar(80)	80		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string GId
        {
            get { return _gId; }
            set { _gId = value; }
        }
        /// <summary>
        /// 总里程	TotalMil	decimal	18	2	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal TotalMil
        {
            get { return _totalMil; }
            set { _totalMil = value; }
        }
        /// <summary>
        /// 派车完整时间	TimeMark	decimal	18	0	False	False	False	False	False
        /// </summary>
        public decimal TimeMark
        {
            get { return _timeMark; }
            set { _timeMark = value; }
        }
        /// <summary>
        /// 起运地方	LoadPlace	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string LoadPlace
        {
            get { return _loadPlace; }
            set { _loadPlace = value; }
        }
        /// <summary>
        /// 起运地油耗	LoadFuel	decimal	18	2	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal LoadFuel
        {
            get { return _loadFuel; }
            set { _loadFuel = value; }
        }
        /// <summary>
        /// 非起运地油耗	NoLoadFuel	decimal	18	2	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal NoLoadFuel
        {
            get { return _noLoadFuel; }
            set { _noLoadFuel = value; }
        }
        /// <summary>
        /// 往返地类型	BsType	nvarchar(20)	20	"0"	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string BsType
        {
            get { return _bsType; }
            set { _bsType = value; }
        }
        /// <summary>
        /// 往返地类型	BsType_ref	nvarchar(80)	80		True	False	False	False	False
        /// </summary>
        public string BsType_Ref
        {
            get { return _bsType_Ref; }
            set { _bsType_Ref = value; }
        }
        /// <summary>
        /// 备份栏位1	BillRises1	nvarchar(250)	250		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string BillRises1
        {
            get { return _billRises1; }
            set { _billRises1 = value; }
        }
        /// <summary>
        /// 调整行程	ChangedMil	decimal	18	2	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal ChangedMil
        {
            get { return _changedMil; }
            set { _changedMil = value; }
        }
        /// <summary>
        /// 调整油耗	ChangedFuel	decimal	18	2	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal ChangedFuel
        {
            get { return _changedFuel; }
            set { _changedFuel = value; }
        }
        /// <summary>
        /// 调整原因	ChangedReson	nvarchar(250)	250		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string ChangedReson
        {
            get { return _changedReson; }
            set { _changedReson = value; }
        }
        public string YwType
        { set { _ywType = value; } get { return _ywType; } }
        public string FeeOpStatus { set { _feeOpStatus = value; } get { return _feeOpStatus; } }
        public string FeeOpStatus_Ref { set { _feeOpStatus_Ref = value; } get { return _feeOpStatus_Ref; } }
        /// <summary>
        /// 派出次数	RunTimes	decimal	18	0	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal RunTimes
        {
            get { return _runTimes; }
            set { _runTimes = value; }
        }
        /// <summary>
        /// 到达时间	ArriveTime	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string ArriveTime
        {
            get { return _arriveTime; }
            set { _arriveTime = value; }
        }
        /// <summary>
        /// 返回时间	ReturnTime	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string ReturnTime
        {
            get { return _returnTime; }
            set { _returnTime = value; }
        }
        /// <summary>
        /// 派车类型	PcBillType	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string PcBillType
        {
            set { _pcBillType = value; }
            get { return _pcBillType; }
        }
        /// <summary>
        /// This display text has no ModelDB tag and starts empty.
        /// </summary>
        public string PcBillTypeREF
        {
            set { _PcBillTypeREF = value; }
            get { return _PcBillTypeREF; }
        }
    }
}
