/*
 * Two row models for warehouse data, both built on ModelObjectBillHead and marked for JSON: a
 * stock summary row keyed by GID, and a detail row keyed by NID. Every value is carried as a
 * string, including quantities, fees and dates, so any caller that sums, compares or orders them
 * must parse them first. The summary class uses auto-properties that start as null. The detail
 * class backs each property with a private field that starts as string.Empty. Each key member
 * carries a ModelDB attribute, with ModelDBOprationType.GREATER on the summary key and SPLIT on
 * the detail key.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.OA.Models.RptVwWmsStocktakeEntity
{
    /// <summary>
    /// [JsonObject] with no arguments leaves Newtonsoft.Json on opt-out member serialization, so by
    /// default each public property declared below is written and read under its exact name, casing
    /// included (for example hj_GOODSSTOCK). None of these auto-properties has an initializer, so a
    /// property that is never set stays null and, under default settings, is written as a JSON
    /// null. The hj_ quantity properties are plain stored strings; nothing in this class computes
    /// them from other values or keeps them consistent with each other.
    /// </summary>
    [JsonObject]
    public class RptVwWmsStocktakeEntity : ModelObjectBillHead
    {
        ///<summary>
        ///网仓-进出存基本数据ID
        ///</summary>
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.GREATER)]
        public string GID { get; set; }

        ///<summary>
        ///业务日期
        ///</summary>
        public string WMSDATE { get; set; }

        ///<summary>
        ///客户名称
        ///</summary>
        public string CUSTOMERNAME { get; set; }

        ///<summary>
        ///仓储合同号
        ///</summary>
        public string BLNO { get; set; }

        ///<summary>
        ///存储地
        ///</summary>
        public string STORAGENAME { get; set; }

        ///<summary>
        ///品名
        ///</summary>
        public string GOODSNAME { get; set; }

        ///<summary>
        ///规格
        ///</summary>
        public string GOODSMODEL { get; set; }

        ///<summary>
        ///货物件数
        ///</summary>
        public string hj_GOODSRKSL { get; set; }

        ///<summary>
        ///出库数量
        ///</summary>
        public string hj_GOODSPFSL_OUT { get; set; }

        ///<summary>
        ///本月出库数量
        ///</summary>
        public string hj_GOODSPFSL_MONTH { get; set; }

        ///<summary>
        ///本月结存
        ///</summary>
        public string hj_GOODSSTOCK { get; set; }

        ///<summary>
        ///货物总件数
        ///</summary>
        public string hj_GOODSPACK { get; set; }

        ///<summary>
        ///出货总件数
        ///</summary>
        public string hj_GOODSPACKPFSL { get; set; }

        ///<summary>
        ///出货总件数本月
        ///</summary>
        public string hj_GOODSPACKPFSL_MONTH { get; set; }

        ///<summary>
        ///结存总件数
        ///</summary>
        public string hj_GOODSPACKSTOCK { get; set; }

        ///<summary>
        ///入库通知单号
        ///</summary>
        public string ASSOCIATEDNO { get; set; }
        
        ///<summary>
        ///客户合同号
        ///</summary>
        public string CONTRACTNO { get; set; }

        ///<summary>
        ///单位
        ///</summary>
        public string CHARGEUNIT { get; set; }

        ///<summary>
        ///货号
        ///</summary>
        public string CUSTOMNO { get; set; }

        ///<summary>
        ///等级
        ///</summary>
        public string GOODSGRADE { get; set; }

        ///<summary>
        ///批号
        ///</summary>
        public string GOODSSLICE { get; set; }

        ///<summary>
        ///标准
        ///</summary>
        public string GOODSSTANDARD { get; set; }

        ///<summary>
        ///备注
        ///</summary>
        public string REMARK { get; set; }

        ///<summary>
        ///货物中原始件数
        ///</summary>
        public string hj_GOODSPACKACTUAL { get; set; }

        ///<summary>
        ///本月入库数量
        ///</summary>
        public string hj_GOODSRKSLACTUAL { get; set; }

        ///<summary>
        ///库区
        ///</summary>
        public string AREANAME { get; set; }
    }

    /// <summary>
    /// Each property reads and writes its own private field with no checks or conversion. The
    /// string.Empty start value only holds until something assigns null, for example a JSON
    /// document that sends "GOODSNAME": null; after that the getter returns null, so callers cannot
    /// rely on these properties never being null.
    /// </summary>
    [JsonObject]
    public class WMSDetailmb : ModelObjectBillHead
    {
        /// <summary>
        /// The ModelDB key attribute is attached to the private _NID field, not to the NID
        /// property. Code that reads attributes through reflection over fields can see it, but code
        /// that reflects over properties cannot. Newtonsoft.Json skips private fields under opt-out
        /// serialization, so JSON carries the key only through NID.
        /// </summary>
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.SPLIT)]
        private string _NID = string.Empty;

        /// <summary>
        /// A new instance reports an empty NID until a value is assigned.
        /// </summary>
        public string NID
        {
            get { return _NID; }
            set { _NID = value; }
        }

        private string _BLNO = string.Empty;

        /// <summary>
        ///业务单号【入库通知单】
        /// </summary>
        public string BLNO
        {
            get { return _BLNO; }
            set { _BLNO = value; }
        }
        private string _CUSTOMNO = string.Empty;
        /// <summary>
        ///货号
        /// </summary>
        public string CUSTOMNO
        {
            get { return _CUSTOMNO; }
            set { _CUSTOMNO = value; }
        }
        private string _CUSTOMERNAME = string.Empty;
        /// <summary>
        ///客户
        /// </summary>
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }
        private string _STORAGENAME = string.Empty;
        /// <summary>
        ///存储地 
        /// </summary>
        public string STORAGENAME
        {
            get { return _STORAGENAME; }
            set { _STORAGENAME = value; }
        }
        private string _GOODSNAME = string.Empty;
        /// <summary>
        ///品名
        /// </summary>
        public string GOODSNAME
        {
            get { return _GOODSNAME; }
            set { _GOODSNAME = value; }
        }
        private string _GOODSSTANDARD = string.Empty;
        /// <summary>
        ///标准 
        /// </summary>
        public string GOODSSTANDARD
        {
            get { return _GOODSSTANDARD; }
            set { _GOODSSTANDARD = value; }
        }
        private string _GOODSMODEL = string.Empty;
        /// <summary>
        ///规格 
        /// </summary>
        public string GOODSMODEL
        {
            get { return _GOODSMODEL; }
            set { _GOODSMODEL = value; }
        }
        /// <summary>
        /// WMSNO is held separately from BLNO, and the class never fills or checks one from the
        /// other.
        /// </summary>
        private string _WMSNO = string.Empty;
        /// <summary>
        ///入库单号
        /// </summary>
        public string WMSNO
        {
            get { return _WMSNO; }
            set { _WMSNO = value; }
        }
        private string _OUTBSNO_OUT = string.Empty;
        /// <summary>
        ///出库委托单号 
        /// </summary>
        public string OUTBSNO_OUT
        {
            get { return _OUTBSNO_OUT; }
            set { _OUTBSNO_OUT = value; }
        }
        private string _BSNO_OUT = string.Empty;
        /// <summary>
        ///出库通知单号 
        /// </summary>
        public string BSNO_OUT
        {
            get { return _BSNO_OUT; }
            set { _BSNO_OUT = value; }
        }
        /// <summary>
        /// WMSDATE and DODATE_OUT are independent text fields. The class does not require the
        /// outbound date to be set, or to fall on or after the business date.
        /// </summary>
        private string _WMSDATE = string.Empty;
        /// <summary>
        ///业务日期
        /// </summary>
        public string WMSDATE
        {
            get { return _WMSDATE; }
            set { _WMSDATE = value; }
        }
        private string _DODATE_OUT = string.Empty;
        /// <summary>
        ///实际出库日期
        /// </summary>
        public string DODATE_OUT
        {
            get { return _DODATE_OUT; }
            set { _DODATE_OUT = value; }
        }
        /// <summary>
        /// The original inbound quantity and the actually received quantity are stored side by side
        /// as text. To get a shortfall, for example "100" and "98" giving 2, a caller must parse
        /// both values. A field that was never set is still "", and decimal.Parse rejects that with
        /// a FormatException, so use TryParse or check for empty text first.
        /// </summary>
        private string _GOODSRKSL = string.Empty;
        /// <summary>
        ///入库原数量
        /// </summary>
        public string GOODSRKSL
        {
            get { return _GOODSRKSL; }
            set { _GOODSRKSL = value; }
        }
        private string _GOODSRKSLACTUAL = string.Empty;
        /// <summary>
        ///实收数量
        /// </summary>
        public string GOODSRKSLACTUAL
        {
            get { return _GOODSRKSLACTUAL; }
            set { _GOODSRKSLACTUAL = value; }
        }
        private string _GOODSPFSL_OUT = string.Empty;
        /// <summary>
        ///出库数量
        /// </summary>
        public string GOODSPFSL_OUT
        {
            get { return _GOODSPFSL_OUT; }
            set { _GOODSPFSL_OUT = value; }
        }
        /// <summary>
        /// The balance is a stored value, not a computed one. Nothing here keeps GOODSSTOCK equal
        /// to GOODSRKSLACTUAL minus GOODSPFSL_OUT, so after changing either quantity the caller
        /// must set the balance as well.
        /// </summary>
        private string _GOODSSTOCK = string.Empty;
        /// <summary>
        ///结存
        /// </summary>
        public string GOODSSTOCK
        {
            get { return _GOODSSTOCK; }
            set { _GOODSSTOCK = value; }
        }
        private string _CHARGEUNIT = string.Empty;
        /// <summary>
        ///单位 
        /// </summary>
        public string CHARGEUNIT
        {
            get { return _CHARGEUNIT; }
            set { _CHARGEUNIT = value; }
        }
        /// <summary>
        /// Fee values are free text with no format enforced. "12.50" and "12.5" are therefore
        /// unequal as strings even though they are the same amount, so compare or total fees only
        /// after parsing them to numbers.
        /// </summary>
        private string _GOODSOUTFEE_OUT = string.Empty;
        /// <summary>
        ///出库费-CRMS
        /// </summary>
        public string GOODSOUTFEE_OUT
        {
            get { return _GOODSOUTFEE_OUT; }
            set { _GOODSOUTFEE_OUT = value; }
        }
        private string _GOODSOUTFEEAP_OUT = string.Empty;
        /// <summary>
        ///换单费用-倒柜费
        /// </summary>
        public string GOODSOUTFEEAP_OUT
        {
            get { return _GOODSOUTFEEAP_OUT; }
            set { _GOODSOUTFEEAP_OUT = value; }
        }

        /// <summary>
        /// ARFEE and ARFEE_OUT, and likewise APFEE and APFEE_OUT, are four separate fields. The
        /// class never derives one from another, so each must be filled by whoever builds the row.
        /// </summary>
        private string _ARFEE = string.Empty;
        /// <summary>
        ///应收（自然月）
        /// </summary>
        public string ARFEE
        {
            get { return _ARFEE; }
            set { _ARFEE = value; }
        }
        private string _APFEE = string.Empty;
        /// <summary>
        ///应付（自然月）
        /// </summary>
        public string APFEE
        {
            get { return _APFEE; }
            set { _APFEE = value; }
        }
        private string _ARFEE_OUT = string.Empty;
        /// <summary>
        ///应收（出库日期）
        /// </summary>
        public string ARFEE_OUT
        {
            get { return _ARFEE_OUT; }
            set { _ARFEE_OUT = value; }
        }
        private string _APFEE_OUT = string.Empty;
        /// <summary>
        ///应付-叉车-验软费-出库日期
        /// </summary>
        public string APFEE_OUT
        {
            get { return _APFEE_OUT; }
            set { _APFEE_OUT = value; }
        }
        private string _FREESTORAGEPERIOD = string.Empty;
        /// <summary>
        ///免堆存期
        /// </summary>
        public string FREESTORAGEPERIOD
        {
            get { return _FREESTORAGEPERIOD; }
            set { _FREESTORAGEPERIOD = value; }
        }
        private string _CONTRACTNO = string.Empty;
        /// <summary>
        ///合同号
        /// </summary>
        public string CONTRACTNO
        {
            get { return _CONTRACTNO; }
            set { _CONTRACTNO = value; }
        }
        /// <summary>
        /// GOODSPACK is kept apart from the quantity fields above it, and nothing here relates a
        /// count of packages to GOODSRKSL or GOODSSTOCK.
        /// </summary>
        private string _GOODSPACK = string.Empty;
        /// <summary>
        ///件数
        /// </summary>
        public string GOODSPACK
        {
            get { return _GOODSPACK; }
            set { _GOODSPACK = value; }
        }
        private string _TRUCKNO_OUT = string.Empty;
        /// <summary>
        ///出库车牌号
        /// </summary>
        public string TRUCKNO_OUT
        {
            get { return _TRUCKNO_OUT; }
            set { _TRUCKNO_OUT = value; }
        }
        private string _REMARK_OUT = string.Empty;
        /// <summary>
        ///备注 
        /// </summary>
        public string REMARK_OUT
        {
            get { return _REMARK_OUT; }
            set { _REMARK_OUT = value; }
        }
        /// <summary>
        /// MODIFIEDUSER and MODIFIEDTIME are plain values set by the caller. No setter in this
        /// class updates them when another property changes.
        /// </summary>
        private string _MODIFIEDUSER = string.Empty;
        /// <summary>
        ///修改人 
        /// </summary>
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }
        /// <summary>
        /// Timestamps are stored as text in whatever format the setter supplies. Sorting them as
        /// strings follows time order only when every value uses the same fixed-width,
        /// largest-unit-first layout. For example, "2024-01-05 09:00" sorts correctly against
        /// "2024-01-12 08:00", but the same dates in a day-first layout would not.
        /// </summary>
        private string _MODIFIEDTIME = string.Empty;
        /// <summary>
        ///修改时间
        /// </summary>
        public string MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }
        private string _CREATEUSER_OUT = string.Empty;
        /// <summary>
        ///出库创建人
        /// </summary>
        public string CREATEUSER_OUT
        {
            get { return _CREATEUSER_OUT; }
            set { _CREATEUSER_OUT = value; }
        }
        /// <summary>
        /// CREATETIME_OUT follows the same rules as MODIFIEDTIME: it is text, starts empty, and can
        /// be set to null.
        /// </summary>
        private string _CREATETIME_OUT = string.Empty;
        /// <summary>
        ///出库创建时间
        /// </summary>
        public string CREATETIME_OUT
        {
            get { return _CREATETIME_OUT; }
            set { _CREATETIME_OUT = value; }
        }
    }
}
