/*
 * Describes one weighing detail row of a dispatch record, stored in table tValreRelDjPound through
 * the HcUtility model base ModelObjectBillBody. Each public property wraps a private field from
 * the Model region, and the ModelDB attributes mark how each one maps. BillNo and SerialNo are
 * both flagged IsPrimary with OnlyKey, plain [ModelDB] marks ordinary stored columns,
 * RefNameString marks the name fields, and CustCode_Ref carries no attribute. The class only holds
 * data, and no member computes one value from another. The small class at the end carries just a
 * BillNo.
 */
using HcUtility;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelDjPc
{
    /// <summary>
    /// 派车称重明细表实体类
    /// </summary>
    [JsonObject]
    public class ValreRelDjPound : ModelObjectBillBody
    {
        /// <summary>
        /// 构造
        /// </summary>
        public ValreRelDjPound()
        {
            // Set in the constructor, so every instance carries its table name from creation on;
            // renaming the table means changing this string.
            this.TableName = "tValreRelDjPound";
        }

        /// <summary>
        /// 表单编号
        /// </summary>
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.OnlyKey)]
        public string BillNo
        {
            // A new row returns "*" here until a real bill number is assigned, because _billNo
            // starts as "*" rather than empty.
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// 集装箱编号(不显示)
        /// </summary>
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.OnlyKey)]
        public decimal SerialNo
        {
            // SerialNo is a decimal starting at 0, so a fresh instance holds the key pair ("*", 0)
            // until both are set.
            get { return _serialNo; }
            set { _serialNo = value; }
        }

        /// <summary>
        /// 单据编号
        /// </summary>
        [ModelDB]
        public string DjBillNo
        {
            // DjBillNo is a separate stored column from BillNo; nothing in this class links or
            // copies one to the other.
            get { return _djBillNo; }
            set { _djBillNo = value; }
        }

        /// <summary>
        /// 车牌号
        /// </summary>
        [ModelDB]
        public string GId
        {
            // GId is kept as free text and starts empty; no format is checked here.
            get { return _gId; }
            set { _gId = value; }
        }
        /// <summary>
        /// 客户代码
        /// </summary>
        [ModelDB]
        public string CustCode
        {
            get { return _custCode; }
            set { _custCode = value; }
        }

        /// <summary>
        /// Starts empty and is only stored; nothing in this class copies CustCode into it or reads
        /// it back.
        /// </summary>
        public string CustCode_Ref
        {
            get { return _custCode_Ref; }
            set { _custCode_Ref = value; }
        }

        /// <summary>
        /// 客户名称
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.RefNameString)]
        public string CustName
        {
            // These reference-name values default to empty strings, and no code here fills them
            // from CustCode or any other code value.
            get { return _custName; }
            set { _custName = value; }
        }

        /// <summary>
        /// 用车类型
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.RefNameString)]
        public string ClsName
        {
            get { return _clsName; }
            set { _clsName = value; }
        }

        /// <summary>
        /// 出发日期
        /// </summary>
        [ModelDB]
        public string DepartureDate
        {
            // The date is held as a string, so no parsing or validation happens in this class.
            get { return _departureDate; }
            set { _departureDate = value; }
        }

        /// <summary>
        /// 装货地点
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.RefNameString)]
        public string LoadPlace
        {
            get { return _loadPlace; }
            set { _loadPlace = value; }
        }

        /// <summary>
        /// 卸货地点
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.RefNameString)]
        public string UnLoadPlace
        {
            get { return _unLoadPlace; }
            set { _unLoadPlace = value; }
        }

        /// <summary>
        /// 计划重返吨公里
        /// </summary>
        [ModelDB]
        public decimal PlanOverLoadMil
        {
            // The three plan fields and the three actual fields (OverLoadMil, NoLoadMil,
            // LoadCount) are independent values; setting one never changes its counterpart.
            get { return _planOverLoadMil; }
            set { _planOverLoadMil = value; }
        }

        /// <summary>
        /// 计划空返吨公里
        /// </summary>
        [ModelDB]
        public decimal PlanNoLoadMil
        {
            get { return _planNoLoadMil; }
            set { _planNoLoadMil = value; }
        }

        /// <summary>
        /// 计划报酬
        /// </summary>
        [ModelDB]
        public decimal PlanLoadCount
        {
            get { return _planLoadCount; }
            set { _planLoadCount = value; }
        }



        /// <summary>
        /// 实际重返吨公里
        /// </summary>
        [ModelDB]
        public decimal OverLoadMil
        {
            get { return _overLoadMil; }
            set { _overLoadMil = value; }
        }

        /// <summary>
        /// 实际空返吨公里
        /// </summary>
        [ModelDB]
        public decimal NoLoadMil
        {
            get { return _noLoadMil; }
            set { _noLoadMil = value; }
        }

        /// <summary>
        /// 实际报酬
        /// </summary>
        [ModelDB]
        public decimal LoadCount
        {
            get { return _loadCount; }
            set { _loadCount = value; }
        }



        /// <summary>
        /// 件数
        /// </summary>
        [ModelDB]
        public decimal PNum
        {
            get { return _pnum; }
            set { _pnum = value; }
        }

        /// <summary>
        /// 一皮重（KG）
        /// </summary>
        [ModelDB]
        public decimal PKgs
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }

        /// <summary>
        /// 进出磅净重
        /// </summary>
        [ModelDB]
        public decimal Weight
        {
            // Weight is stored as given and is never derived from PNum or PKgs in this class.
            get { return _weight; }
            set { _weight = value; }
        }

        /// <summary>
        /// 定额油耗
        /// </summary>
        [ModelDB]
        public decimal RatedFuel
        {
            get { return _ratedfuel; }
            set { _ratedfuel = value; }
        }

        /// <summary>
        /// 实际油耗
        /// </summary>
        [ModelDB]
        public decimal RealFuel
        {
            get { return _realfuel; }
            set { _realfuel = value; }
        }

        /// <summary>
        /// 单车每公里油耗
        /// </summary>
        [ModelDB]
        public decimal TonMil
        {
            get { return _tonmil; }
            set { _tonmil = value; }
        }

        /// <summary>
        /// 工时
        /// </summary>
        [ModelDB]
        public string WorkTime
        {
            // WorkTime is a string like DepartureDate, so any duration format is left to the
            // callers.
            get { return _workTime; }
            set { _workTime = value; }
        }


        #region Model

        #region variable define
        /// <summary>
        /// _billNo starts as "*", every other string starts empty and every decimal starts at 0, so
        /// a getter returns null only after a caller has assigned null.
        /// </summary>
        private string _billNo = "*";
        private decimal _serialNo = 0;
        private string _djBillNo = string.Empty;
        private string _gId = string.Empty;
        private string _custCode = string.Empty;
        private string _custCode_Ref = string.Empty;
        private string _custName = string.Empty;
        private string _clsName = string.Empty;
        private string _departureDate = string.Empty;
        private string _loadPlace = string.Empty;
        private string _unLoadPlace = string.Empty;
        private decimal _planOverLoadMil = 0;
        private decimal _planNoLoadMil = 0;
        private decimal _planLoadCount = 0;
        private decimal _overLoadMil = 0;
        private decimal _noLoadMil = 0;
        private decimal _loadCount = 0;
        private decimal _pnum = 0;
        private decimal _pkgs = 0;
        private decimal _weight = 0;
        private decimal _ratedfuel = 0;
        private decimal _realfuel = 0;
        private decimal _tonmil = 0;
        private string _workTime = string.Empty;
        #endregion

        #endregion

    }

    /// <summary>
    /// Holds only a BillNo auto-property, with no attributes and no table name, unlike the entity
    /// above.
    /// </summary>
    public class ValreRelDjPoundRefValreRelDjHead
    {
        /// <summary>
        /// 表单编号
        /// </summary>
        public string BillNo { get; set; }
    }
}
