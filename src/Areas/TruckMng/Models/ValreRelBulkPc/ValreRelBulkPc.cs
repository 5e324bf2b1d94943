/*
 * Describes the header of a bill stored under tValreRelPcHead, derived from ModelObjectBillHead.
 * It holds entry and settlement dates, operator and department, truck and driver, destination and
 * contact data, rated and real mileage and fuel, tonnage, dispatcher, status codes, a bill-type
 * code and an oil ticket number. The constructor sets the table name and generates a fresh GId;
 * after that, each property only stores into its private field. ModelDBAttribute tags most
 * properties, with BillNo as the sole primary key and several tagged ULAdd; the _Ref members,
 * JzDate, FuelQty and TimeMark are untagged. A second, attribute-free class holds a driver code, a
 * name and a combined text.
 */
using System;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Data.Common;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelBulkPc
{
    #region 业务数据实体
    /// <summary>
    /// 业务数据实体 - 散户运输单-表头 
    /// </summary>
    [JsonObject]
    public class ValreRelPcHead : ModelObjectBillHead
    {
        public ValreRelPcHead()
        {
            this.TableName = "tValreRelPcHead";
            // Each construction builds a new GId: "TMSBL" followed by the Guid in "N" format,
            // which is 32 hex digits with no hyphens, upper-cased, so the generated value is 5 +
            // 32 = 37 characters. Newtonsoft constructs the object before setting properties, so a
            // GId read from JSON replaces this generated one, and a header that never has GId
            // assigned keeps it.
            this.GId = "TMSBL" + Guid.NewGuid().ToString("N").ToUpper();
        }
        #region Model
        //主键字段，必须为返回值为 返回的行集中只有一列的 方法
        [ModelDBAttribute(MDBType = ModelDBOprationType.QueryAndUpdate, IsPrimary = true)]
        public string BillNo
        {
            // Only BillNo is tagged IsPrimary here, while the body classes pair BillNo with
            // SerialNo.
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// 录单日期
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ULAdd)]
        public Nullable<DateTime> LrDate
        {
            // Null until assigned; a new header has no entry date of its own.
            get { return _lrDate; }
            set { _lrDate = value; }
        }
        /// <summary>
        /// 结帐日期
        /// </summary>
        public Nullable<DateTime> JzDate
        {
            // Has no ModelDBAttribute, unlike LrDate, and also stays null until assigned.
            get { return _jzDate; }
            set { _jzDate = value; }
        }
        /// <summary>
        /// 操作员代码
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ULAdd)]
        public string UserCode
        {
            get { return _userCode; }
            set { _userCode = value; }
        }

        /// <summary>
        /// 操作员姓名
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ULAdd)]
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        /// <summary>
        /// 部门代码
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ULAdd)]
        public string OrgCode
        {
            get { return _orgCode; }
            set { _orgCode = value; }
        }
        /// <summary>
        /// 部门姓名
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ULAdd)]
        public string OrgName
        {
            get { return _orgName; }
            set { _orgName = value; }
        }


        /// <summary>
        /// 车号
        /// </summary>
        [ModelDBAttribute]
        public string TruckNo
        {
            get { return _truckNo; }
            set { _truckNo = value; }
        }
        /// <summary>
        /// 车号
        /// </summary>
        public string TruckNo_Ref
        {
            // Holds its own value. Setting TruckNo does not update it, and the same holds for
            // DrvName_Ref and DdCode_Ref.
            get { return _truckNo_Ref; }
            set { _truckNo_Ref = value; }
        }

        /// <summary>
        /// 司机代码
        /// </summary>
        [ModelDBAttribute]
        public string DrvCode
        {
            get { return _drvCode; }
            set { _drvCode = value; }
        }
        /// <summary>
        /// 司机姓名
        /// </summary>
        [ModelDBAttribute]
        public string DrvName
        {
            get { return _drvName; }
            set { _drvName = value; }
        }

        /// <summary>
        /// 司机姓名
        /// </summary>
        public string DrvName_Ref
        {
            get { return _drvName_Ref; }
            set { _drvName_Ref = value; }
        }

        /// <summary>
        /// 手机
        /// </summary>
        [ModelDBAttribute]
        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }


        /// <summary>
        /// 制卡日期
        /// </summary>
        [ModelDBAttribute]
        public string ExpDate
        {
            // A string, like ArriveDate and ReturnDate, so any text is kept as given with no date
            // parsing or range check. LrDate and JzDate, by contrast, are nullable DateTime.
            get { return _expDate; }
            set { _expDate = value; }
        }
        /// <summary>
        /// 目的地区
        /// </summary>
        [ModelDBAttribute]
        public string DstArea
        {
            get { return _dstArea; }
            set { _dstArea = value; }
        }
        /// <summary>
        /// 目的地区
        /// </summary>
        [ModelDBAttribute]
        public string DetiNation
        {
            get { return _detiNation; }
            set { _detiNation = value; }
        }
        /// <summary>
        /// 工厂地址
        /// </summary>
        [ModelDBAttribute]
        public string FactoryAddr
        {
            get { return _factoryAddr; }
            set { _factoryAddr = value; }
        }
        /// <summary>
        /// 联系电话
        /// </summary>
        [ModelDBAttribute]
        public string LinkTel
        {
            get { return _linkTel; }
            set { _linkTel = value; }
        }
        /// <summary>
        /// 联系人
        /// </summary>
        [ModelDBAttribute]
        public string LinkMan
        {
            get { return _linkMan; }
            set { _linkMan = value; }
        }

        /// <summary>
        /// 标准公里数
        /// </summary>
        [ModelDBAttribute]
        public decimal RatedMil
        {
            get { return _ratedMil; }
            set { _ratedMil = value; }
        }

        /// <summary>
        /// 定额油量
        /// </summary>
        [ModelDBAttribute]
        public decimal RatedFuel
        {
            get { return _ratedFuel; }
            set { _ratedFuel = value; }
        }
        /// <summary>
        /// Has no summary and no ModelDBAttribute, unlike RatedFuel and RealFuel around it. It only
        /// holds a value, and because it is public, JSON output includes it.
        /// </summary>
        public decimal FuelQty
        {
            get { return _fuelQty; }
            set { _fuelQty = value; }
        }

        /// <summary>
        /// 实际公里数
        /// </summary>
        [ModelDBAttribute]
        public decimal RealMil
        {
            get { return _realMil; }
            set { _realMil = value; }
        }
        /// <summary>
        /// 实际油量
        /// </summary>
        [ModelDBAttribute]
        public decimal RealFuel
        {
            get { return _realFuel; }
            set { _realFuel = value; }
        }
        /// <summary>
        /// 空驶公里
        /// </summary>
        [ModelDBAttribute]
        public decimal NoLoadMil
        {
            // Mileage, fuel and tonnage figures are independent decimals starting at 0, and no
            // setter derives one from another. If RealMil or TotalMil should be, say, NoLoadMil 30
            // plus OverLoadMil 70 = 100, the caller must assign that.
            get { return _noLoadMil; }
            set { _noLoadMil = value; }
        }
        /// <summary>
        /// 重载公里
        /// </summary>
        [ModelDBAttribute]
        public decimal OverLoadMil
        {
            get { return _overLoadMil; }
            set { _overLoadMil = value; }
        }
        /// <summary>
        /// 运输吨数
        /// </summary>
        [ModelDBAttribute]
        public decimal Ton
        {
            get { return _ton; }
            set { _ton = value; }
        }
        /// <summary>
        /// 加盟吨数
        /// </summary>
        [ModelDBAttribute]
        public decimal AroundTon
        {
            get { return _aroundTon; }
            set { _aroundTon = value; }
        }
        /// <summary>
        /// 件数
        /// </summary>
        [ModelDBAttribute]
        public decimal LoadCount
        {
            get { return _loadCount; }
            set { _loadCount = value; }
        }
        /// <summary>
        /// 到货日期
        /// </summary>
        [ModelDBAttribute]
        public string ArriveDate
        {
            get { return _arriveDate; }
            set { _arriveDate = value; }
        }

        /// <summary>
        /// 调度代码
        /// </summary>
        [ModelDBAttribute]
        public string DdCode
        {
            get { return _ddCode; }
            set { _ddCode = value; }
        }
        /// <summary>
        /// 调度代码
        /// </summary>
        public string DdCode_Ref
        {
            get { return _ddCode_Ref; }
            set { _ddCode_Ref = value; }
        }
        /// <summary>
        /// 调度姓名
        /// </summary>
        [ModelDBAttribute]
        public string DdName
        {
            get { return _ddName; }
            set { _ddName = value; }
        }
        /// <summary>
        /// 回执日期
        /// </summary>
        [ModelDBAttribute]
        public string ReturnDate
        {
            get { return _returnDate; }
            set { _returnDate = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDBAttribute]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// 单证状态：0--保存；1--已确认；
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ULAdd)]
        public string BillStatus
        {
            // Starts as "0", the saved state in the summary. The setter accepts any string, so
            // keeping to "0" and "1" is up to callers.
            get { return _billStatus; }
            set { _billStatus = value; }
        }
        /// <summary>
        /// 单证状态：0--保存；1--已确认；
        /// </summary>
        public string BillStatus_Ref
        {
            // Like FeeStatus_Ref, this starts as "0" instead of empty as the other _Ref fields do.
            // It is not updated when BillStatus changes.
            get { return _billStatus_Ref; }
            set { _billStatus_Ref = value; }
        }

        /// <summary>
        /// 费用状态 0未计费 1已计费
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ULAdd)]
        public string FeeStatus
        {
            // Uses "0"/"1" strings, while ValreRelBulkDetail.FeeStatus uses the decimals 0/1.
            get { return _feeStatus; }
            set { _feeStatus = value; }
        }
        /// <summary>
        /// 费用状态 0未计费 1已计费
        /// </summary>
        public string FeeStatus_Ref
        {
            get { return _feeStatus_Ref; }
            set { _feeStatus_Ref = value; }
        }

        /// <summary>
        /// gid,数据业务逻辑确定后，程序产生的唯一编码
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ULAdd)]
        public string GId
        {
            get { return _gId; }
            set { _gId = value; }
        }

        /// <summary>
        /// 账单总里程
        /// </summary>
        [ModelDBAttribute]
        public decimal TotalMil
        {
            // Stored as given; it is not summed from RealMil, NoLoadMil or OverLoadMil.
            get { return _totalMil; }
            set { _totalMil = value; }
        }

        /// <summary>
        /// Has no summary and no ModelDBAttribute. It starts at 0 and only holds what a caller
        /// sets.
        /// </summary>
        public decimal TimeMark
        {
            get { return _timeMark; }
            set { _timeMark = value; }
        }

        /// <summary>
        /// 业务类型：个位数是否区分运费和油费
        /// 0|运费统一；1|运费单独录入；
        /// 十位数是否区分，0不区分，1需要区分；
        /// 百位数是否区分，  0不区分，1需要区分；
        /// 千位数是否区分，  0不区分，1需要区分；
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ULAdd)]
        public string PcBillType
        {
            // Read digit by digit per the summary above. The default "1" has a units digit of 1,
            // which the summary gives as freight entered separately, and it has no tens, hundreds
            // or thousands digit. The setter accepts any string, so the digit layout depends on
            // callers.
            get { return _pcBillType; }
            set { _pcBillType = value; }

        }
        /// <summary>
        /// 滴滴油票号
        /// </summary>
        [ModelDBAttribute]
        public string OilticketNO
        {
            get { return _oilticketno; }
            set { _oilticketno = value; }
        }
        #endregion
        #region Private Member
        /// <summary>
        /// BillNo starts as "*", the same as in ValreRelBulkDetail.
        /// </summary>
        private string _billNo = "*";
        private Nullable<DateTime> _lrDate = null;
        private Nullable<DateTime> _jzDate = null;
        private string _userCode = string.Empty;
        private string _userName = string.Empty;
        private string _orgCode = string.Empty;
        private string _orgName = string.Empty;
        private string _truckNo = string.Empty;
        private string _truckNo_Ref = string.Empty;
        private string _drvCode = string.Empty;
        private string _drvName = string.Empty;
        private string _drvName_Ref = string.Empty;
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
        private string _remark = string.Empty;
        /// <summary>
        /// Both status fields and their _Ref copies start as the string "0", the saved and
        /// not-yet-charged values from the summaries.
        /// </summary>
        private string _billStatus = "0";
        private string _billStatus_Ref = "0";
        private string _feeStatus = "0";
        private string _feeStatus_Ref = "0";
        /// <summary>
        /// Field initializers run before the constructor body, so this empty value is replaced at
        /// once by the generated GId, and a new header never shows an empty GId unless one is
        /// assigned.
        /// </summary>
        private string _gId = string.Empty;
        private decimal _totalMil = 0;
        private decimal _timeMark = 0;
        /// <summary>
        /// Gives every new header the bill type "1" until a caller changes it.
        /// </summary>
        private string _pcBillType = "1";
        private string _oilticketno = string.Empty;
        #endregion

    }
    #endregion

    /// <summary>
    /// A plain holder with no base class, table name or attributes. Its fields have no
    /// initializers, so each getter returns null until set, unlike the entity above, whose strings
    /// start empty. CodeAndName is stored separately and is not built from DrvCode and DrvName.
    /// </summary>
    public class ValreRelPcHeadRefValreRelDriver
    {
        private string drvCode;
        private string drvName;
        private string codeAndName;

        public string DrvCode
        {
            get { return drvCode; }
            set { drvCode = value; }
        }

        public string DrvName
        {
            get { return drvName; }
            set { drvName = value; }
        }

        public string CodeAndName
        {
            get { return codeAndName; }
            set { codeAndName = value; }
        }

        /// <summary>
        /// Leaves all three fields null.
        /// </summary>
        public ValreRelPcHeadRefValreRelDriver()
        {
        }
    }
}
