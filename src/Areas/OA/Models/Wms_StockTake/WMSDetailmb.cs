/*
 * Holds one warehouse detail row as a flat set of text values. Each value is kept in a private
 * field that starts as an empty string and is exposed through a plain get/set property with no
 * checks. A new object therefore serializes every property as "" until a caller assigns a value,
 * though a caller can still assign null explicitly. Dates, quantities and fees are all strings, so
 * any arithmetic or date logic belongs to the caller, which must parse them first.
 */
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.OA.Models.Wms_StockTake
{
    /// <summary>
    /// [JsonObject] in its default opt-out mode makes Json.NET serialize every public property
    /// listed here; the private backing fields themselves are not written.
    /// </summary>
    [JsonObject]
    public class WMSDetailmb : ModelObjectBillHead
    {
        /// <summary>
        /// The primary-key marker is attached to the _NID field rather than to the property, and it
        /// is the only ModelDB attribute in the class.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.ReadWrite, IsPrimary = true)]
        private string _NID = string.Empty;
        /// <summary>
        /// Because _NID starts as an empty string, two new rows compare equal on this key until NID
        /// is assigned.
        /// </summary>
        public string NID
        {
            get { return _NID; }
            set { _NID = value; }
        }
        private string _BLNO = string.Empty;
        public string BLNO
        {
            get { return _BLNO; }
            set { _BLNO = value; }
        }

        private string _CUSTOMNO = string.Empty;
        public string CUSTOMNO
        {
            get { return _CUSTOMNO; }
            set { _CUSTOMNO = value; }
        }
        private string _CUSTOMERNAME = string.Empty;
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }
        private string _STORAGENAME = string.Empty;
        public string STORAGENAME
        {
            get { return _STORAGENAME; }
            set { _STORAGENAME = value; }
        }
        private string _GOODSNAME = string.Empty;
        public string GOODSNAME
        {
            get { return _GOODSNAME; }
            set { _GOODSNAME = value; }
        }
        private string _GOODSSTANDARD = string.Empty;
        public string GOODSSTANDARD
        {
            get { return _GOODSSTANDARD; }
            set { _GOODSSTANDARD = value; }
        }
        private string _GOODSMODEL = string.Empty;
        public string GOODSMODEL
        {
            get { return _GOODSMODEL; }
            set { _GOODSMODEL = value; }
        }
        private string _WMSNO = string.Empty;
        public string WMSNO
        {
            get { return _WMSNO; }
            set { _WMSNO = value; }
        }
        /// <summary>
        /// Properties with the _OUT suffix sit beside unsuffixed ones of similar stem, such as
        /// ARFEE and ARFEE_OUT. Each is an independent field, and setting one never changes the
        /// other.
        /// </summary>
        private string _OUTBSNO_OUT = string.Empty;
        public string OUTBSNO_OUT
        {
            get { return _OUTBSNO_OUT; }
            set { _OUTBSNO_OUT = value; }
        }
        private string _BSNO_OUT = string.Empty;
        public string BSNO_OUT
        {
            get { return _BSNO_OUT; }
            set { _BSNO_OUT = value; }
        }
        
        /// <summary>
        /// WMSDATE, DODATE_OUT, MODIFIEDTIME and CREATETIME_OUT are plain strings, so no date
        /// format is enforced here. Whatever text a caller stores is serialized back unchanged.
        /// </summary>
        private string _WMSDATE = string.Empty;
        public string WMSDATE
        {
            get { return _WMSDATE; }
            set { _WMSDATE = value; }
        }
        private string _DODATE_OUT = string.Empty;
        public string DODATE_OUT
        {
            get { return _DODATE_OUT; }
            set { _DODATE_OUT = value; }
        }
        /// <summary>
        /// Quantities such as GOODSRKSL, GOODSRKSLACTUAL, GOODSPFSL_OUT and GOODSSTOCK are text.
        /// Nothing here keeps GOODSSTOCK consistent with the other counts, so a caller that changes
        /// one must update any related value itself.
        /// </summary>
        private string _GOODSRKSL = string.Empty;
        public string GOODSRKSL
        {
            get { return _GOODSRKSL; }
            set { _GOODSRKSL = value; }
        }
        private string _GOODSRKSLACTUAL = string.Empty;
        public string GOODSRKSLACTUAL
        {
            get { return _GOODSRKSLACTUAL; }
            set { _GOODSRKSLACTUAL = value; }
        }
        private string _GOODSPFSL_OUT = string.Empty;
        public string GOODSPFSL_OUT
        {
            get { return _GOODSPFSL_OUT; }
            set { _GOODSPFSL_OUT = value; }
        }
        private string _GOODSSTOCK = string.Empty;
        public string GOODSSTOCK
        {
            get { return _GOODSSTOCK; }
            set { _GOODSSTOCK = value; }
        }
        private string _CHARGEUNIT = string.Empty;
        public string CHARGEUNIT
        {
            get { return _CHARGEUNIT; }
            set { _CHARGEUNIT = value; }
        }
        /// <summary>
        /// Fee values are strings as well. A caller summing them must parse each one, and the
        /// empty-string default makes decimal.Parse throw a FormatException, so "" has to be
        /// handled before parsing.
        /// </summary>
        private string _GOODSOUTFEE_OUT = string.Empty;
        public string GOODSOUTFEE_OUT
        {
            get { return _GOODSOUTFEE_OUT; }
            set { _GOODSOUTFEE_OUT = value; }
        }
        private string _GOODSOUTFEEAP_OUT = string.Empty;
        public string GOODSOUTFEEAP_OUT
        {
            get { return _GOODSOUTFEEAP_OUT; }
            set { _GOODSOUTFEEAP_OUT = value; }
        }
        private string _ARFEE = string.Empty;
        public string ARFEE
        {
            get { return _ARFEE; }
            set { _ARFEE = value; }
        }
        private string _APFEE = string.Empty;
        public string APFEE
        {
            get { return _APFEE; }
            set { _APFEE = value; }
        }
        private string _ARFEE_OUT = string.Empty;
        public string ARFEE_OUT
        {
            get { return _ARFEE_OUT; }
            set { _ARFEE_OUT = value; }
        }
        private string _APFEE_OUT = string.Empty;
        public string APFEE_OUT
        {
            get { return _APFEE_OUT; }
            set { _APFEE_OUT = value; }
        }
        /// <summary>
        /// FREESTORAGEPERIOD is stored as text with no unit or range check applied here.
        /// </summary>
        private string _FREESTORAGEPERIOD = string.Empty;
        public string FREESTORAGEPERIOD
        {
            get { return _FREESTORAGEPERIOD; }
            set { _FREESTORAGEPERIOD = value; }
        }
        private string _CONTRACTNO = string.Empty;
        public string CONTRACTNO
        {
            get { return _CONTRACTNO; }
            set { _CONTRACTNO = value; }
        }
        private string _GOODSPACK = string.Empty;
        public string GOODSPACK
        {
            get { return _GOODSPACK; }
            set { _GOODSPACK = value; }
        }
        private string _TRUCKNO_OUT = string.Empty;
        public string TRUCKNO_OUT
        {
            get { return _TRUCKNO_OUT; }
            set { _TRUCKNO_OUT = value; }
        }
        private string _REMARK_OUT = string.Empty;
        public string REMARK_OUT
        {
            get { return _REMARK_OUT; }
            set { _REMARK_OUT = value; }
        }  
        /// <summary>
        /// MODIFIEDUSER and MODIFIEDTIME are never set by this class itself; they change only when
        /// a caller assigns them.
        /// </summary>
        private string _MODIFIEDUSER = string.Empty;
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }         
        private string _MODIFIEDTIME = string.Empty;
        public string MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }
        /// <summary>
        /// CREATEUSER_OUT and CREATETIME_OUT are likewise caller-filled strings whose only default
        /// is empty.
        /// </summary>
        private string _CREATEUSER_OUT = string.Empty;
        public string CREATEUSER_OUT
        {
            get { return _CREATEUSER_OUT; }
            set { _CREATEUSER_OUT = value; }
        }
        private string _CREATETIME_OUT = string.Empty;
        public string CREATETIME_OUT
        {
            get { return _CREATETIME_OUT; }
            set { _CREATETIME_OUT = value; }
        }
    }
}
