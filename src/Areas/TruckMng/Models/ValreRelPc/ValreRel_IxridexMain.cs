/*
 * Holds one imported row as text: every mapped value, mileages, prices and amounts included, is a
 * string defaulting to empty, so numeric use needs a parse that handles blanks. GID is the only
 * primary-key property, the time-mark field name is empty, and DrvName is the only property
 * without ModelDBAttribute. No total is computed here; each column holds what the caller assigns.
 */
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelPc
{
    /// <summary>
    /// 对帐报表 （导入文件时使用）
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class ValreRel_IxridexMain : ModelObjectBillHead
    {
        /// <summary>
        /// Maps the imported reconciliation rows to tmswl_IxridexMain, one row per truck and
        /// account date.
        /// </summary>
        public ValreRel_IxridexMain()
        {
            this.TableName = "tmswl_IxridexMain";
        }

        /// <summary>
        /// Returns an empty string, so no time-mark column is named for this table.
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return "";
        }

        #region 变量定义

        private string _GID = string.Empty;
        /// <summary>
        /// GID alone carries the primary-key marking. TruckNo and ACCDATE are ordinary columns, so
        /// uniqueness by truck and date is not enforced in this class.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primarykey, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// ACCDATE is text with no date parsing here, so a value such as an empty string is stored
        /// as given.
        /// </summary>
        private string _ACCDATE = string.Empty;
        [ModelDBAttribute]
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }

        private string _TruckNo = string.Empty;
        [ModelDBAttribute]
        public string TruckNo
        {
            get { return _TruckNo; }
            set { _TruckNo = value; }
        }

        /// <summary>
        /// DrvCode is mapped while DrvName below is not, so a driver name set on the object is not
        /// among the marked columns.
        /// </summary>
        private string _DrvCode = string.Empty;
        [ModelDBAttribute]
        public string DrvCode
        {
            get { return _DrvCode; }
            set { _DrvCode = value; }
        }

        private string _DrvName = string.Empty;
        public string DrvName
        {
            get { return _DrvName; }
            set { _DrvName = value; }
        }


        /// <summary>
        /// TotalMil is text, and an empty string parses to no number, so code summing mileages must
        /// skip or default blanks.
        /// </summary>
        private string _TotalMil = string.Empty;
        [ModelDBAttribute]
        public string TotalMil
        {
            get { return _TotalMil; }
            set { _TotalMil = value; }
        }


        /// <summary>
        /// FuelPrice and FuelAmount are stored independently; FuelAmount is not computed from
        /// FuelPrice and any mileage here.
        /// </summary>
        private string _FuelPrice = string.Empty;
        [ModelDBAttribute]
        public string FuelPrice
        {
            get { return _FuelPrice; }
            set { _FuelPrice = value; }
        }


        private string _FuelAmount = string.Empty;
        [ModelDBAttribute]
        public string FuelAmount
        {
            get { return _FuelAmount; }
            set { _FuelAmount = value; }
        }

        /// <summary>
        /// This and the abbreviated columns after it are mapped strings with empty defaults and no
        /// validation.
        /// </summary>
        private string _XXF = string.Empty;
        [ModelDBAttribute]
        public string XXF
        {
            get { return _XXF; }
            set { _XXF = value; }
        }

        private string _EBF = string.Empty;
        [ModelDBAttribute]
        public string EBF
        {
            get { return _EBF; }
            set { _EBF = value; }
        }

        private string _DZXF = string.Empty;
        [ModelDBAttribute]
        public string DZXF
        {
            get { return _DZXF; }
            set { _DZXF = value; }
        }
        private string _LTSH = string.Empty;
        [ModelDBAttribute]
        public string LTSH
        {
            get { return _LTSH; }
            set { _LTSH = value; }
        }
        private string _LQF = string.Empty;
        [ModelDBAttribute]
        public string LQF
        {
            get { return _LQF; }
            set { _LQF = value; }
        }
        private string _LTKF = string.Empty;
        [ModelDBAttribute]
        public string LTKF
        {
            get { return _LTKF; }
            set { _LTKF = value; }
        }
        private string _RGF = string.Empty;
        [ModelDBAttribute]
        public string RGF
        {
            get { return _RGF; }
            set { _RGF = value; }
        }

        private string _YLS = string.Empty;
        [ModelDBAttribute]
        public string YLS
        {
            get { return _YLS; }
            set { _YLS = value; }
        }

        private string _LCJL = string.Empty;
        [ModelDBAttribute]
        public string LCJL
        {
            get { return _LCJL; }
            set { _LCJL = value; }
        }

        /// <summary>
        /// Amount_1 is stored as given; nothing here sums the columns before it into it.
        /// </summary>
        private string _Amount_1 = string.Empty;
        [ModelDBAttribute]
        public string Amount_1
        {
            get { return _Amount_1; }
            set { _Amount_1 = value; }
        }

        /// <summary>
        /// Tax is a separate string; no tax is derived from Amount_1 or any other value in this
        /// class.
        /// </summary>
        private string _Tax = string.Empty;
        [ModelDBAttribute]
        public string Tax
        {
            get { return _Tax; }
            set { _Tax = value; }
        }


        private string _ZFJL = string.Empty;
        [ModelDBAttribute]
        public string ZFJL
        {
            get { return _ZFJL; }
            set { _ZFJL = value; }
        }

        private string _ZCGL = string.Empty;
        [ModelDBAttribute]
        public string ZCGL
        {
            get { return _ZCGL; }
            set { _ZCGL = value; }
        }

        private string _YXCB = string.Empty;
        [ModelDBAttribute]
        public string YXCB
        {
            get { return _YXCB; }
            set { _YXCB = value; }
        }


        private string _YSSR = string.Empty;
        [ModelDBAttribute]
        public string YSSR
        {
            get { return _YSSR; }
            set { _YSSR = value; }
        }

        private string _CLBX = string.Empty;
        [ModelDBAttribute]
        public string CLBX
        {
            get { return _CLBX; }
            set { _CLBX = value; }
        }

        private string _CLZJ = string.Empty;
        [ModelDBAttribute]
        public string CLZJ
        {
            get { return _CLZJ; }
            set { _CLZJ = value; }
        }  

        /// <summary>
        /// Amount_2, like Amount_1, is assigned directly rather than summed from the columns above
        /// it.
        /// </summary>
        private string _Amount_2 = string.Empty;
        [ModelDBAttribute]
        public string Amount_2
        {
            get { return _Amount_2; }
            set { _Amount_2 = value; }
        }

        private string _CLJL = string.Empty;
        [ModelDBAttribute]
        public string CLJL
        {
            get { return _CLJL; }
            set { _CLJL = value; }
        }

        private string _CLSJ = string.Empty;
        [ModelDBAttribute]
        public string CLSJ
        {
            get { return _CLSJ; }
            set { _CLSJ = value; }
        }

        private string _AQKH = string.Empty;
        [ModelDBAttribute]
        public string AQKH
        {
            get { return _AQKH; }
            set { _AQKH = value; }
        }

        /// <summary>
        /// Amount_3 is likewise assigned directly; the class keeps no relation among the three
        /// amounts.
        /// </summary>
        private string _Amount_3 = string.Empty;
        [ModelDBAttribute]
        public string Amount_3
        {
            get { return _Amount_3; }
            set { _Amount_3 = value; }
        }
        #endregion



    }
}
