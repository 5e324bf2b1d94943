/*
 * Describes one warehouse bill row of the "WMS" table as a ModelObjectBillHead, exposing each
 * column as a string property over a private field that starts as string.Empty. Properties marked
 * with ModelDB are the ones declared to the HcUtility mapping, with GID flagged as the required
 * primary key; ISLOCK and CARGO_GID carry no such attribute. The constructor sets TableName after
 * the base constructor has run, and the two overrides report GID as the bill number field and give
 * no time-mark field name. Dates, quantities, fees and flags are all held as text, and nothing in
 * this class parses or checks them.
 */
using HcUtility;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.WMS
{
    /// 对象
    [Newtonsoft.Json.JsonObject]
    public class WMSmb : ModelObjectBillHead
    {
        /// <summary>
        /// base() runs first, so any TableName it sets is replaced here by "WMS"; WMSmb_ImportTrade
        /// assigns the same value again after this runs.
        /// </summary>
        public WMSmb()
            : base()
        {
            this.TableName = "WMS";
        }
        /// <summary>
        /// The bill number reported to the base class is the primary key column GID, not WMSNO, so
        /// the two are not tied together by this class.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }

        /// <summary>
        /// Returns an empty string instead of a column name, even though CREATETIME and
        /// MODIFIEDTIME exist below.
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return "";
        }
        #region  /*ModelDB字段属性*/

        /// <summary>
        /// Unlike CodeBltype, the key starts empty here and nothing in this class generates one, so
        /// a GID must be assigned from outside before the row has a usable key.
        /// </summary>
        private string _GID = string.Empty;
        /// <summary>
        /// 主键
        /// </summary>
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.Required)]
        public string GID { get { return _GID; } set { _GID = value; } }

        private string _WMSNO = string.Empty;
        /// <summary>
        /// 单号
        /// </summary>
        [ModelDB()]
        public string WMSNO { get { return _WMSNO; } set { _WMSNO = value; } }

        /// <summary>
        /// Held as free text; any date format, or none, is accepted by the setter.
        /// </summary>
        private string _WMSDATE = string.Empty;
        /// <summary>
        /// 日期
        /// </summary>
        [ModelDB()]
        public string WMSDATE { get { return _WMSDATE; } set { _WMSDATE = value; } }

        private string _CUSTOMERNAME = string.Empty;
        [ModelDB()]
        public string CUSTOMERNAME { get { return _CUSTOMERNAME; } set { _CUSTOMERNAME = value; } }

        private string _WMSOP = string.Empty;
        [ModelDB()]
        public string WMSOP { get { return _WMSOP; } set { _WMSOP = value; } }

        private string _STOREMAN = string.Empty;
        [ModelDB()]
        public string STOREMAN { get { return _STOREMAN; } set { _STOREMAN = value; } }

        private string _CREATEUSER = string.Empty;
        /// <summary>
        /// 创建人
        /// </summary>
        [ModelDB()]
        public string CREATEUSER { get { return _CREATEUSER; } set { _CREATEUSER = value; } }

        private string _CREATETIME = string.Empty;
        /// <summary>
        /// 创建时间
        /// </summary>
        [ModelDB()]
        public string CREATETIME { get { return _CREATETIME; } set { _CREATETIME = value; } }

        private string _MODIFIEDUSER = string.Empty;
        /// <summary>
        /// 修改人
        /// </summary>
        [ModelDB()]
        public string MODIFIEDUSER { get { return _MODIFIEDUSER; } set { _MODIFIEDUSER = value; } }

        private string _MODIFIEDTIME = string.Empty;
        /// <summary>
        /// 修改时间
        /// </summary>
        [ModelDB()]
        public string MODIFIEDTIME { get { return _MODIFIEDTIME; } set { _MODIFIEDTIME = value; } }

        /// <summary>
        /// ISDELETE, DELETEUSER and DELETETIME together record a deletion as a flag plus who and
        /// when; all three are plain strings with no enforced values.
        /// </summary>
        private string _ISDELETE = string.Empty;
        /// <summary>
        /// 是否删除
        /// </summary>
        [ModelDB()]
        public string ISDELETE { get { return _ISDELETE; } set { _ISDELETE = value; } }

        private string _DELETEUSER = string.Empty;
        /// <summary>
        /// 删除人
        /// </summary>
        [ModelDB()]
        public string DELETEUSER { get { return _DELETEUSER; } set { _DELETEUSER = value; } }

        private string _DELETETIME = string.Empty;
        [ModelDB()]
        public string DELETETIME { get { return _DELETETIME; } set { _DELETETIME = value; } }

        private string _ARCLIENT = string.Empty;
        [ModelDB()]
        public string ARCLIENT { get { return _ARCLIENT; } set { _ARCLIENT = value; } }

        private string _TRUCKNAME = string.Empty;
        /// <summary>
        /// 车次
        /// </summary>
        [ModelDB()]
        public string TRUCKNAME { get { return _TRUCKNAME; } set { _TRUCKNAME = value; } }

        /// <summary>
        /// The documented values are "0" and "1", but the setter accepts any string and the default
        /// is empty, which is neither. It has no ModelDB attribute, unlike LOCKTIME and LOCKUSER
        /// below.
        /// </summary>
        private string _ISLOCK = string.Empty;
        /// <summary>
        /// 是否锁单 0 否 1 是
        /// </summary>
        public string ISLOCK { get { return _ISLOCK; } set { _ISLOCK = value; } }

        private string _LOCKTIME = string.Empty;
        /// <summary>
        /// 锁单时间
        /// </summary>
        [ModelDB()]
        public string LOCKTIME { get { return _LOCKTIME; } set { _LOCKTIME = value; } }

        private string _LOCKUSER = string.Empty;
        /// <summary>
        /// 锁单人
        /// </summary>
        [ModelDB()]
        public string LOCKUSER { get { return _LOCKUSER; } set { _LOCKUSER = value; } }

        private string _GOODSNAME = string.Empty;
        [ModelDB()]
        public string GOODSNAME { get { return _GOODSNAME; } set { _GOODSNAME = value; } }

        private string _GOODSMODEL = string.Empty;
        [ModelDB()]
        public string GOODSMODEL { get { return _GOODSMODEL; } set { _GOODSMODEL = value; } }

        private string _CHARGEUNIT = string.Empty;
        /// <summary>
        /// 计费单位
        /// </summary>
        [ModelDB()]
        public string CHARGEUNIT { get { return _CHARGEUNIT; } set { _CHARGEUNIT = value; } }

        private string _GOODSPACK = string.Empty;
        /// <summary>
        /// 包装状态
        /// </summary>
        [ModelDB()]
        public string GOODSPACK { get { return _GOODSPACK; } set { _GOODSPACK = value; } }

        private string _GOODSPACKSTOCK = string.Empty;
        /// <summary>
        /// 包装类型
        /// </summary>
        [ModelDB()]
        public string GOODSPACKSTOCK { get { return _GOODSPACKSTOCK; } set { _GOODSPACKSTOCK = value; } }

        /// <summary>
        /// GOODSRKSL, GOODSSTOCK and GOODSRKSLACTUAL are quantities stored as text, so comparing
        /// them without parsing orders them lexically: "10" sorts before "9".
        /// </summary>
        private string _GOODSRKSL = string.Empty;
        /// <summary>
        /// 入库数量
        /// </summary>
        [ModelDB()]
        public string GOODSRKSL { get { return _GOODSRKSL; } set { _GOODSRKSL = value; } }

        private string _GOODSSTOCK = string.Empty;
        /// <summary>
        /// 库存数量
        /// </summary>
        [ModelDB()]
        public string GOODSSTOCK { get { return _GOODSSTOCK; } set { _GOODSSTOCK = value; } }

        /// <summary>
        /// ARFEE and APFEE are amounts kept as text with no arithmetic or rounding here; callers
        /// have to convert them before summing.
        /// </summary>
        private string _ARFEE = string.Empty;
        [ModelDB()]
        public string ARFEE { get { return _ARFEE; } set { _ARFEE = value; } }

        private string _APFEE = string.Empty;
        [ModelDB()]
        public string APFEE { get { return _APFEE; } set { _APFEE = value; } }

        /// <summary>
        /// Pairs with FREESTORAGEPERIODAP further down, which carries the same documented meaning;
        /// the two, like STARTBILLINGDATE and STARTBILLINGDATEAP, are independent fields and
        /// nothing here copies one to the other.
        /// </summary>
        private string _FREESTORAGEPERIOD = string.Empty;
        /// <summary>
        /// 免仓期限
        /// </summary>
        [ModelDB()]
        public string FREESTORAGEPERIOD { get { return _FREESTORAGEPERIOD; } set { _FREESTORAGEPERIOD = value; } }

        private string _ASSOCIATEDNO = string.Empty;
        /// <summary>
        /// 关联单号
        /// </summary>
        [ModelDB()]
        public string ASSOCIATEDNO { get { return _ASSOCIATEDNO; } set { _ASSOCIATEDNO = value; } }

        private string _BLNO = string.Empty;
        /// <summary>
        /// 提单号
        /// </summary>
        [ModelDB()]
        public string BLNO { get { return _BLNO; } set { _BLNO = value; } }

        private string _CONTRACTNO = string.Empty;
        /// <summary>
        /// 合同号
        /// </summary>
        [ModelDB()]
        public string CONTRACTNO { get { return _CONTRACTNO; } set { _CONTRACTNO = value; } }

        /// <summary>
        /// The old client code and name sit beside CUSTOMERNAME and ARCLIENT, and this class keeps
        /// no link between them.
        /// </summary>
        private string _CLIENTCODEOLD = string.Empty;
        /// <summary>
        /// 老客户ID
        /// </summary>
        [ModelDB()]
        public string CLIENTCODEOLD { get { return _CLIENTCODEOLD; } set { _CLIENTCODEOLD = value; } }

        private string _CLIENTNAMEOLD = string.Empty;
        /// <summary>
        /// 老客户名
        /// </summary>
        [ModelDB()]
        public string CLIENTNAMEOLD { get { return _CLIENTNAMEOLD; } set { _CLIENTNAMEOLD = value; } }

        private string _STORAGENAME = string.Empty;
        /// <summary>
        /// 仓库名称
        /// </summary>
        [ModelDB()]
        public string STORAGENAME { get { return _STORAGENAME; } set { _STORAGENAME = value; } }

        private string _CORPID = string.Empty;
        /// <summary>
        /// 公司ID
        /// </summary>
        [ModelDB()]
        public string CORPID { get { return _CORPID; } set { _CORPID = value; } }

        private string _STARTBILLINGDATE = string.Empty;
        /// <summary>
        /// 开始计费时间
        /// </summary>
        [ModelDB()]
        public string STARTBILLINGDATE { get { return _STARTBILLINGDATE; } set { _STARTBILLINGDATE = value; } }

        private string _CUSTOMNO = string.Empty;
        /// <summary>
        /// 报关单号
        /// </summary>
        [ModelDB()]
        public string CUSTOMNO { get { return _CUSTOMNO; } set { _CUSTOMNO = value; } }

        private string _CUSTNO = string.Empty;
        /// <summary>
        /// 报检单号
        /// </summary>
        [ModelDB()]
        public string CUSTNO { get { return _CUSTNO; } set { _CUSTNO = value; } }

        private string _GOODSSTANDARD = string.Empty;
        /// <summary>
        /// 规格型号
        /// </summary>
        [ModelDB()]
        public string GOODSSTANDARD { get { return _GOODSSTANDARD; } set { _GOODSSTANDARD = value; } }

        /// <summary>
        /// GOODSPACKACTUAL sits beside GOODSPACK and GOODSPACKSTOCK in the same way GOODSRKSLACTUAL
        /// sits beside GOODSRKSL; the values are stored separately and never derived from each
        /// other.
        /// </summary>
        private string _GOODSPACKACTUAL = string.Empty;
        [ModelDB()]
        public string GOODSPACKACTUAL { get { return _GOODSPACKACTUAL; } set { _GOODSPACKACTUAL = value; } }

        private string _GOODSRKSLACTUAL = string.Empty;
        /// <summary>
        /// 实际入库
        /// </summary>
        [ModelDB()]
        public string GOODSRKSLACTUAL { get { return _GOODSRKSLACTUAL; } set { _GOODSRKSLACTUAL = value; } }

        private string _FREESTORAGEPERIODAP = string.Empty;
        /// <summary>
        /// 免仓期限
        /// </summary>
        [ModelDB()]
        public string FREESTORAGEPERIODAP { get { return _FREESTORAGEPERIODAP; } set { _FREESTORAGEPERIODAP = value; } }

        private string _STARTBILLINGDATEAP = string.Empty;
        /// <summary>
        /// 开始计费日期
        /// </summary>
        [ModelDB()]
        public string STARTBILLINGDATEAP { get { return _STARTBILLINGDATEAP; } set { _STARTBILLINGDATEAP = value; } }

        private string _ISCHANGE = string.Empty;
        [ModelDB()]
        public string ISCHANGE { get { return _ISCHANGE; } set { _ISCHANGE = value; } }

        private string _AREANAME = string.Empty;
        /// <summary>
        /// 库区
        /// </summary>
        [ModelDB()]
        public string AREANAME { get { return _AREANAME; } set { _AREANAME = value; } }

        /// <summary>
        /// MARKETVALUE and BANKVALUE are monetary figures held as text, the same as the fee fields.
        /// </summary>
        private string _MARKETVALUE = string.Empty;
        /// <summary>
        /// 市场价值
        /// </summary>
        [ModelDB()]
        public string MARKETVALUE { get { return _MARKETVALUE; } set { _MARKETVALUE = value; } }

        private string _BANKVALUE = string.Empty;
        /// <summary>
        /// 银行价值
        /// </summary>
        [ModelDB()]
        public string BANKVALUE { get { return _BANKVALUE; } set { _BANKVALUE = value; } }

        private string _BZTCHNO = string.Empty;
        [ModelDB()]
        public string BZTCHNO { get { return _BZTCHNO; } set { _BZTCHNO = value; } }

        private string _CLIENTBSNO = string.Empty;
        /// <summary>
        /// 客户单号
        /// </summary>
        [ModelDB()]
        public string CLIENTBSNO { get { return _CLIENTBSNO; } set { _CLIENTBSNO = value; } }

        /// <summary>
        /// No ModelDB attribute here. WMSmb_ImportTrade hides this property with new and its own
        /// backing field, so the two values are separate: setting CARGO_GID to "A" through a
        /// WMSmb-typed reference leaves the derived property empty, and reading through a
        /// WMSmb_ImportTrade reference returns the derived field.
        /// </summary>
        private string _CARGO_GID = string.Empty;
        /// <summary>
        /// 批次号
        /// </summary>
        public string CARGO_GID { get { return _CARGO_GID; } set { _CARGO_GID = value; } }
        #endregion
    }
}
