/*
 * Fuel record head (ModelObjectBillHead) bound to table tValreRel_FuelDateInput's sibling table
 * tValreRel_ZALDERENFuel through its constructor. GID is both the primary key in every operation
 * and the bill-number field returned by GetBillNoFieldName. Truck, driver code, validity range,
 * quantity, price, discount, amount and remark carry ModelDB. DRVNAME, RATEDFUEL and the remaining
 * figures do not, and they are held only on the object and in JSON.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRel_Port
{
    /// <summary>
    /// Opt-out member serialization puts every public property into JSON, including the
    /// unattributed figures.
    /// </summary>
    [JsonObject]
    public class ValreRel_ZALDERENFuelmb : ModelObjectBillHead
    {

        /// <summary>
        /// 主键[非帐套相关]
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.ALL, IsPrimary = true)]
        public string GID { get { return _GID; } set { _GID = value; } }


        /// <summary>
        /// 车牌号
        /// </summary>
        [ModelDB]
        public string TRUCKNO { get { return _TRUCKNO; } set { _TRUCKNO = value; } }

        /// <summary>
        /// 司机编号，客户编号
        /// </summary>
        [ModelDB]
        public string DRVCODE { get { return _DRVCODE; } set { _DRVCODE = value; } }

        /// <summary>
        /// 司机
        /// </summary>
        public string DRVNAME { get { return _DRVNAME; } set { _DRVNAME = value; } }

        /// <summary>
        /// 起始日期时间
        /// </summary>
        [ModelDB]
        public string EXPDATE_BGN { get { return _EXPDATE_BGN; } set { _EXPDATE_BGN = value; } }

        /// <summary>
        /// 终止日期时间
        /// </summary>
        [ModelDB]
        public string EXPDATE_END { get { return _EXPDATE_END; } set { _EXPDATE_END = value; } }

        /// <summary>
        /// 加油量
        /// </summary>
        [ModelDB]
        public string REALFUEL { get { return _REALFUEL; } set { _REALFUEL = value; } }

        /// <summary>
        /// 单价
        /// </summary>
        [ModelDB]
        public string FUELPRICE { get { return _FUELPRICE; } set { _FUELPRICE = value; } }


        /// <summary>
        /// 油费折扣
        /// </summary>
        [ModelDB]
        public string FUELPRICE_AGIO { get { return _FUELPRICE_AGIO; } set { _FUELPRICE_AGIO = value; } }

        /// <summary>
        /// 加油金额
        /// </summary>
        [ModelDB]
        public string AMOUNT { get { return _AMOUNT; } set { _AMOUNT = value; } }

        /// <summary>
        /// 操作说明
        /// </summary>
        [ModelDB]
        public string REMARK { get { return _REMARK; } set { _REMARK = value; } }

        /// <summary>
        /// 行驶额定油量
        /// </summary>
        public string RATEDFUEL { get { return _RATEDFUEL; } set { _RATEDFUEL = value; } }
        /// <summary>
        /// OVERLOADMIL, FUELRATE, SAVEAMOUNT, RatedFuelAmount and FuelRemain are unattributed
        /// strings; nothing in this class computes them from the stored columns.
        /// </summary>
        public string OVERLOADMIL { get { return _OVERLOADMIL; } set { _OVERLOADMIL = value; } }
        public string FUELRATE { get { return _FUELRATE; } set { _FUELRATE = value; } }
        public string SAVEAMOUNT { get { return _SAVEAMOUNT; } set { _SAVEAMOUNT = value; } }
        /// <summary>
        /// TimeMark is the only decimal property here. It starts at 0 and carries no ModelDB
        /// attribute.
        /// </summary>
        public decimal TimeMark { get { return _TimeMark; } set { _TimeMark = value; } }
        public string RatedFuelAmount { get { return _RatedFuelAmount; } set { _RatedFuelAmount = value; } }
        public string FuelRemain { get { return _FuelRemain; } set { _FuelRemain = value; } }

        /// <summary>
        /// String fields start empty, so fuel amounts and prices read as "" until set and must be
        /// parsed before any calculation.
        /// </summary>
        private string _GID = string.Empty;

        private string _TRUCKNO = string.Empty;
        private string _DRVCODE = string.Empty;
        private string _DRVNAME = string.Empty;
        /// <summary>
        /// The validity start and end are strings, and nothing here checks that the start comes
        /// before the end.
        /// </summary>
        private string _EXPDATE_BGN = string.Empty;
        private string _EXPDATE_END = string.Empty;
        private string _REALFUEL = string.Empty;
        private string _FUELPRICE = string.Empty;
        private string _FUELPRICE_AGIO = string.Empty;
        private string _AMOUNT = string.Empty;
        private string _REMARK = string.Empty;
        private string _RATEDFUEL = string.Empty;
        private string _OVERLOADMIL = string.Empty;
        private string _FUELRATE = string.Empty;
        private string _SAVEAMOUNT = string.Empty;
        private decimal _TimeMark = 0;
        private string _RatedFuelAmount = string.Empty;
        private string _FuelRemain = string.Empty;
        /// <summary>
        /// The constructor sets the inherited TableName, so every instance refers to
        /// tValreRel_ZALDERENFuel.
        /// </summary>
        public ValreRel_ZALDERENFuelmb()
        {
            TableName = "tValreRel_ZALDERENFuel";
        }
        /// <summary>
        /// 返回单号用来设置id为这个字段的value
        /// </summary>
        /// <returns>主表单号字段名称</returns>
        public override string GetBillNoFieldName()
        {
            // Returning "GID" makes the primary key double as the bill number; the string must
            // match the GID property name exactly.
            return "GID";
        }
    }
}
