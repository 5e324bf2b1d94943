/*
 * Describes one row of the vehicle adjustment table tValreRelTruckFuel through the
 * ModelObjectBillBody base. TruckNo and SerialNo both carry IsPrimary with OnlyKey, and the
 * tonnage, fuel, price and remark fields are plain ModelDB columns. Condition1, Condition2 and
 * LoadType_Ref carry no ModelDB attribute. GetBillNoFieldName tells the base class which property
 * stands in for the bill number.
 */
using HcUtility;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models
{
    /// <summary>
    /// 车辆校正表
    /// </summary>
    [JsonObject]
    public class ValreRelTruckFuel : ModelObjectBillBody
    {
        /// <summary>
        /// 构造
        /// </summary>
        public ValreRelTruckFuel()
        {
            this.TableName = "tValreRelTruckFuel";
        }

        /// <summary>
        /// 车辆编号
        /// </summary>
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.OnlyKey)]
        public string TruckNo
        {
            get { return _truckNo; }
            set { _truckNo = value; }
        }

        /// <summary>
        /// 枞向查询号(不要界面替换)
        /// </summary>
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.OnlyKey)]
        public decimal SerialNo
        {
            get { return _serialNo; }
            set { _serialNo = value; }
        }

        /// <summary>
        /// 载重分类
        /// </summary>
        [ModelDB]
        public string LoadType
        {
            get { return _loadType; }
            set { _loadType = value; }
        }

        /// <summary>
        /// LoadType_Ref starts as "1", the same as LoadType, so the two agree on a new instance
        /// until one of them is set.
        /// </summary>
        public string LoadType_Ref
        {
            get { return _loadType_Ref; }
            set { _loadType_Ref = value; }
        }

        /// <summary>
        /// 满足运力表;条件1
        /// </summary>
        public string Condition1
        {
            // Condition1 starts as ">=" and Condition2 as "<"; the class only stores these texts
            // and never evaluates them against Ton1 or Ton2.
            get { return _condition1; }
            set { _condition1 = value; }
        }

        /// <summary>
        /// 吨数1
        /// </summary>
        [ModelDB]
        public decimal Ton1
        {
            get { return _ton1; }
            set { _ton1 = value; }
        }

        /// <summary>
        /// 满足运力表条件2
        /// </summary>
        public string Condition2
        {
            get { return _condition2; }
            set { _condition2 = value; }
        }

        /// <summary>
        /// 吨数2
        /// </summary>
        [ModelDB]
        public decimal Ton2
        {
            get { return _ton2; }
            set { _ton2 = value; }
        }

        /// <summary>
        /// 油耗
        /// </summary>
        [ModelDB]
        public decimal FuelTotal
        {
            get { return _fuelTotal; }
            set { _fuelTotal = value; }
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

        /// <summary>
        /// 油价
        /// </summary>
        [ModelDB]
        public decimal FuelPrice
        {
            get { return _fuelPrice; }
            set { _fuelPrice = value; }
        }
        #region Model

        #region variable define
        private string _truckNo = string.Empty;
        private decimal _serialNo = 0;
        /// <summary>
        /// _truckNo starts empty rather than as a placeholder, and every decimal starts at 0, so a
        /// new row has no key value until TruckNo is assigned.
        /// </summary>
        private string _loadType = "1";
        private string _loadType_Ref = "1";
        private string _condition1 = ">=";
        private decimal _ton1 = 0;
        private string _condition2 = "<";
        private decimal _ton2 = 0;
        private decimal _fuelTotal = 0;
        private string _remark = string.Empty;
        private decimal _fuelPrice = 0;
        #endregion

        /// <summary>
        /// Returns the literal property name "TruckNo" because this class has no BillNo property;
        /// renaming TruckNo requires changing this string to match.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "TruckNo";
        }
        #endregion
    }
}
