/*
 * Holds report rows as two plain data classes, both marked for Json.NET serialization and both
 * derived from ModelObjectBillHead, whose members are not shown here. RptImportKc carries
 * contract, shipping and container details alongside a decimal inbound count and outbound count.
 * RptImportKc_WMS carries stock movement figures with every value, counts included, kept as text.
 * Each property simply reads or writes its own backing field with no checks, conversion or derived
 * values, so whatever fills an instance decides what the values mean. Neither class holds shared
 * state or needs calls in any particular order.
 */
using HcUtility.Core;
using System.Data.SqlClient;
namespace CalbeRo.Areas.Import.Models.RptImportKc
{
    /// <summary>
    /// The JsonObject attribute without arguments leaves Json.NET at opt-out member serialization,
    /// so every public property below, and any public property inherited from ModelObjectBillHead,
    /// is written unless something marks it otherwise. Under default naming settings, renaming a
    /// property changes the key that clients see.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class RptImportKc : ModelObjectBillHead
    {
        
        /// <summary>
        /// Backing fields here have no initializers, so until set, string fields stay null and
        /// decimal fields stay 0. A freshly built instance therefore serializes null for text
        /// values and 0 for Id, InNum and OutNum.
        /// </summary>
        private decimal _Id;
        
        private string _ContractNo;
        
        private string _HTH;
        
        private string _CZRf;
        
        private string _KFRf;
        
        /// <summary>
        /// Dates in this class are held as strings, so no format is checked or normalized and the
        /// text is passed through exactly as assigned. Sorting or comparing them works on
        /// characters, not calendar order.
        /// </summary>
        private string _CZdate;
        
        private string _text;
        
        private string _seller;
        
        private string _buyer;
        
        private string _Billno;
        
        private string _Vessel;
        
        private string _Voyage;
        
        private string _Sailingdate;
        
        private string _ArrivalDate;
        
        private string _ContainerNo;
        
        private string _SealNo;
        
        private string _goodname;
        
        private string _cargoinfoRf;
        
        private string _cargociqRf;
        
        /// <summary>
        /// Unlike the string-typed weights below, the two counts are decimal, so they serialize as
        /// JSON numbers and cannot be empty. A count that was never set is indistinguishable from a
        /// real 0.
        /// </summary>
        private decimal _InNum;
        
        private decimal _OutNum;
        
        private string _FactoryNo;
        
        /// <summary>
        /// Weight and Weight_Out are strings even though the counts beside them are decimal, so any
        /// arithmetic on them needs parsing first. An empty or null value would fail a decimal
        /// parse.
        /// </summary>
        private string _Weight;
        
        private string _Weight_Out;
        
        private string _CompanyName;
        
        /// <summary>
        /// Id is decimal rather than an integer type, so it accepts fractional values. Nothing here
        /// checks that it is positive or unique.
        /// </summary>
        public decimal Id {
            get {
                return _Id;
            }
            set {
                _Id = value;
            }
        }
        
        /// 
        ///合同号
        /// 
        public string ContractNo {
            get {
                return _ContractNo;
            }
            set {
                _ContractNo = value;
            }
        }
        
        public string HTH {
            get {
                return _HTH;
            }
            set {
                _HTH = value;
            }
        }
        
        public string CZRf {
            get {
                return _CZRf;
            }
            set {
                _CZRf = value;
            }
        }
        
        public string KFRf {
            get {
                return _KFRf;
            }
            set {
                _KFRf = value;
            }
        }
        
        public string CZdate {
            get {
                return _CZdate;
            }
            set {
                _CZdate = value;
            }
        }
        
        /// 
        ///备注
        /// 
        public string text {
            get {
                return _text;
            }
            set {
                _text = value;
            }
        }
        
        /// 
        ///供应商
        /// 
        public string seller {
            get {
                return _seller;
            }
            set {
                _seller = value;
            }
        }
        
        /// 
        ///客户
        /// 
        public string buyer {
            get {
                return _buyer;
            }
            set {
                _buyer = value;
            }
        }
        
        /// 
        ///委托书编号
        /// 
        public string Billno {
            get {
                return _Billno;
            }
            set {
                _Billno = value;
            }
        }
        
        /// 
        ///船名
        /// 
        public string Vessel {
            get {
                return _Vessel;
            }
            set {
                _Vessel = value;
            }
        }
        
        /// 
        ///航次
        /// 
        public string Voyage {
            get {
                return _Voyage;
            }
            set {
                _Voyage = value;
            }
        }
        
        /// 
        ///开船日(预计)
        /// 
        public string Sailingdate {
            get {
                return _Sailingdate;
            }
            set {
                _Sailingdate = value;
            }
        }
        
        /// 
        ///到港日(预计)
        /// 
        public string ArrivalDate {
            get {
                return _ArrivalDate;
            }
            set {
                _ArrivalDate = value;
            }
        }
        
        /// 
        ///柜号
        /// 
        public string ContainerNo {
            get {
                return _ContainerNo;
            }
            set {
                _ContainerNo = value;
            }
        }
        
        /// 
        ///封条
        /// 
        public string SealNo {
            get {
                return _SealNo;
            }
            set {
                _SealNo = value;
            }
        }
        
        /// 
        ///商品编码
        /// 
        public string goodname {
            get {
                return _goodname;
            }
            set {
                _goodname = value;
            }
        }
        
        /// 
        ///货物名称
        /// 
        public string cargoinfoRf {
            get {
                return _cargoinfoRf;
            }
            set {
                _cargoinfoRf = value;
            }
        }
        
        /// 
        ///检验检疫
        /// 
        public string cargociqRf {
            get {
                return _cargociqRf;
            }
            set {
                _cargociqRf = value;
            }
        }
        
        /// 
        ///数量
        /// 
        public decimal InNum {
            // The setter stores any decimal, including negatives. Nothing ties InNum to OutNum, so
            // an outbound figure larger than the inbound one is accepted as is.
            get {
                return _InNum;
            }
            set {
                _InNum = value;
            }
        }
        
        /// 
        ///出库数量
        /// 
        public decimal OutNum {
            get {
                return _OutNum;
            }
            set {
                _OutNum = value;
            }
        }
        
        /// 
        ///批次
        /// 
        public string FactoryNo {
            get {
                return _FactoryNo;
            }
            set {
                _FactoryNo = value;
            }
        }
        
        /// 
        ///数量1
        /// 
        public string Weight {
            get {
                return _Weight;
            }
            set {
                _Weight = value;
            }
        }
        
        /// 
        ///数量1出库
        /// 
        public string Weight_Out {
            get {
                return _Weight_Out;
            }
            set {
                _Weight_Out = value;
            }
        }
        
        /// 
        ///公司名称
        /// 
        public string CompanyName {
            get {
                return _CompanyName;
            }
            set {
                _CompanyName = value;
            }
        }
    }
    
    /// <summary>
    /// Shares several property names with RptImportKc, such as ContractNo, HTH, InNum and OutNum,
    /// but here InNum and OutNum are strings. Code copying values between the two classes must
    /// convert them, for example parsing "12.5" into 12.5m, and must decide what an empty string
    /// becomes.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class RptImportKc_WMS : ModelObjectBillHead
    {
        
        /// 
        ///货品ＩＤ
        /// 
        public string cargo_id {
            // cargo_id exists only in this class. RptImportKc has no matching property, so copying
            // between the two classes cannot carry it over.
            get {
                return _cargo_id;
            }
            set {
                _cargo_id = value;
            }
        }
        
        /// 
        ///合同号
        /// 
        public string ContractNo {
            get {
                return _ContractNo;
            }
            set {
                _ContractNo = value;
            }
        }
        
        public string HTH {
            get {
                return _HTH;
            }
            set {
                _HTH = value;
            }
        }
        
        /// 
        ///柜号
        /// 
        public string ContainerNo {
            get {
                return _ContainerNo;
            }
            set {
                _ContainerNo = value;
            }
        }
        
        /// 
        ///供应商
        /// 
        public string seller {
            get {
                return _seller;
            }
            set {
                _seller = value;
            }
        }
        
        /// 
        ///客户
        /// 
        public string buyer {
            get {
                return _buyer;
            }
            set {
                _buyer = value;
            }
        }
        
        /// 
        ///公司名称
        /// 
        public string CompanyName {
            get {
                return _CompanyName;
            }
            set {
                _CompanyName = value;
            }
        }
        
        /// 
        ///库区
        /// 
        public string KFstate {
            get {
                return _KFstate;
            }
            set {
                _KFstate = value;
            }
        }
        
        /// 
        ///商品编码
        /// 
        public string goodname {
            get {
                return _goodname;
            }
            set {
                _goodname = value;
            }
        }
        
        /// 
        ///入库日期
        /// 
        public string InDate {
            // InDate and OutDate are plain strings, so any date format is accepted and "" stands
            // for an unset date.
            get {
                return _InDate;
            }
            set {
                _InDate = value;
            }
        }
        
        /// 
        ///入库数量
        /// 
        public string InNum {
            // Because the counts here are strings, they serialize as JSON strings, such as "10"
            // rather than 10. Any sum or comparison by a consumer has to parse them first.
            get {
                return _InNum;
            }
            set {
                _InNum = value;
            }
        }
        
        /// 
        ///出库日期
        /// 
        public string OutDate {
            get {
                return _OutDate;
            }
            set {
                _OutDate = value;
            }
        }
        
        /// 
        ///出库数量
        /// 
        public string OutNum {
            get {
                return _OutNum;
            }
            set {
                _OutNum = value;
            }
        }
        
        /// 
        ///在库数量
        /// 
        public string RemainNum {
            // RemainNum is stored independently rather than computed. With InNum "10" and OutNum
            // "4" it still returns whatever was assigned, not "6", so keeping the three values
            // consistent is left to whoever fills the object.
            get {
                return _RemainNum;
            }
            set {
                _RemainNum = value;
            }
        }
        
        /// 
        ///入库计量数量
        /// 
        public string Weight {
            get {
                return _Weight;
            }
            set {
                _Weight = value;
            }
        }
        
        /// 
        ///出库计量数量
        /// 
        public string Weight_Out {
            get {
                return _Weight_Out;
            }
            set {
                _Weight_Out = value;
            }
        }
        
        /// 
        ///在库计量数量
        /// 
        public string RemainWeight {
            // The same holds for RemainWeight against Weight and Weight_Out: no subtraction
            // happens here.
            get {
                return _RemainWeight;
            }
            set {
                _RemainWeight = value;
            }
        }
        
        /// <summary>
        /// Every backing field in this class starts as string.Empty, so an unset property reads and
        /// serializes as "" rather than null. This differs from RptImportKc, where unset strings
        /// are null, so code that tests for null will not detect missing values here.
        /// </summary>
        private string _cargo_id = string.Empty;
        
        private string _ContractNo = string.Empty;
        
        private string _HTH = string.Empty;
        
        private string _ContainerNo = string.Empty;
        
        private string _seller = string.Empty;
        
        private string _buyer = string.Empty;
        
        private string _CompanyName = string.Empty;
        
        private string _KFstate = string.Empty;
        
        private string _goodname = string.Empty;
        
        private string _InDate = string.Empty;
        
        private string _InNum = string.Empty;
        
        private string _OutDate = string.Empty;
        
        private string _OutNum = string.Empty;
        
        private string _RemainNum = string.Empty;
        
        private string _Weight = string.Empty;
        
        private string _Weight_Out = string.Empty;
        
        private string _RemainWeight = string.Empty;
    }
}
