/*
 * Describes one detail row of table op_Bulk_detail as a JSON-serializable bill-body model that
 * carries truck, driver, station and weighing data. The constructor hands the table name to the
 * base ModelObjectBillBody, and each stored property is marked with ModelDBAttribute. BSNO,
 * SerialNo and ISTRAIN carry IsPrimary = true with MDBType set to None, so the row's key is marked
 * across these three. The other properties use the attribute's default settings. Unlike the other
 * bill models, this class does not override GetBillNoFieldName, so the base class's version
 * applies.
 */
using HcUtility.Core;  

namespace CalbeRo.MvcShipping.Models.MsOpBulk
{
   /// <summary>
    /// 主单订舱表数据对象（图/老）
    /// </summary>
    [global::Newtonsoft.Json.JsonObject]    
    public class MsOpBulkDetail :HcUtility.Core.ModelObjectBillBody
    {
        #region 自己添加属性
        /// <summary>
        /// Starts as "*" rather than empty, so a detail created without a bill number carries "*"
        /// in this key part until BSNO is assigned.
        /// </summary>
        private string _BsNo = "*";
        [ModelDBAttribute(MDBType = ModelDBOprationType.None, IsPrimary = true)]
        public string BSNO
        {
            get { return _BsNo; }
            set { _BsNo = value; }
        }

        /// <summary>
        /// Second key part, starting at 0. Two new details under one BSNO therefore share the same
        /// key until SerialNo is assigned.
        /// </summary>
        private decimal _serialNo = 0;
        [ModelDBAttribute(MDBType = ModelDBOprationType.None, IsPrimary = true)]
        public decimal SerialNo
        {
            get { return _serialNo; }
            set { _serialNo = value; }
        }

        private bool _accStatus = false;

        [ModelDBAttribute]
        public bool ACCSTATUS
        {
            get { return _accStatus; }
            set { _accStatus = value; }
        }

        /// <summary>
        /// Third key part. It is held as text with a default of "0" rather than as a bool, so
        /// comparisons on it are string comparisons.
        /// </summary>
        private string _isTrain = "0";

        [ModelDBAttribute(MDBType = ModelDBOprationType.None, IsPrimary = true)]
        public string ISTRAIN
        {
            get { return _isTrain; }

            set { _isTrain = value; }
        }

        private string _TruckNo = string.Empty;

        [ModelDBAttribute]
        public string TRUCKNO
        {
            get { return _TruckNo; }
            set { _TruckNo = value; }
        }

        private string _DrvName = string.Empty;

        [ModelDBAttribute]
        public string DRVNAME
        {

            get { return _DrvName; }
            set { _DrvName = value; }
        }

        private string _DrvCust = string.Empty;

        [ModelDBAttribute]
        public string DRVCUST
        {
            get { return _DrvCust; }
            set { _DrvCust = value; }
        }

        private string _ExpDate = string.Empty;

        [ModelDBAttribute]
        public string EXPDATE
        {
            get { return _ExpDate; }
            set { _ExpDate = value; }
        }

        private string _StationNo = string.Empty;


        [ModelDBAttribute]
        public string STATIONNO
        {
            get { return _StationNo; }
            set { _StationNo = value; }
        }

        private decimal _pkgs = 0;

        [ModelDBAttribute]
        public decimal PKGS
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }
        /// <summary>
        /// The weight fields are independent. Nothing here computes KGS from NETKGS and TAREKGS or
        /// checks that they agree, so callers set each one.
        /// </summary>
        private decimal _kgs = 0;

        [ModelDBAttribute]
        public decimal KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }

        private decimal _netkgs = 0;

        [ModelDBAttribute]
        public decimal NETKGS
        {
            get { return _netkgs; }
            set { _netkgs = value; }
        }
        private decimal _tarekgs = 0;

        [ModelDBAttribute]
        public decimal TAREKGS
        {
            get { return _tarekgs; }
            set { _tarekgs = value; }
        }
        private decimal _pkgkgs = 0;

        [ModelDBAttribute]
        public decimal PKGKGS
        {
            get { return _pkgkgs; }
            set { _pkgkgs = value; }
        }
        private decimal _TRANSTOTAL = 0;

        [ModelDBAttribute]
        public decimal TRANSTOTAL
        {
            get { return _TRANSTOTAL; }
            set { _TRANSTOTAL = value; }
        }
        private decimal _TRANSOT = 0;

        [ModelDBAttribute]
        public decimal TRANSOT
        {
            get { return _TRANSOT; }
            set { _TRANSOT = value; }
        }
        private string _poundNo = string.Empty;


        [ModelDBAttribute]
        public string POUNDNO
        {
            get { return _poundNo; }
            set { _poundNo = value; }
        }

        private string _remark = string.Empty;

        [ModelDBAttribute]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }
        #endregion

        /// <summary>
        /// The field initializers above have already run before this body, so a new detail starts
        /// with key ("*", 0, "0") and all amounts at 0.
        /// </summary>
        public MsOpBulkDetail()
        {
            base.TableName = "op_Bulk_detail";
        }
    }
}
