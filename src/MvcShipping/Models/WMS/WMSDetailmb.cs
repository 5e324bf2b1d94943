/*
 * Holds one warehouse detail row as a flat set of string properties. Every backing field starts as
 * string.Empty, so an untouched instance carries empty text rather than null. The constructor sets
 * base.TableName to VW_WMS_DETAIL. The two overrides tell ModelObjectBillHead that NID is the
 * bill-number field and give an empty time-mark name. Only NID carries a ModelDBAttribute, marked
 * as the primary key. The other models beside it (WMSOUTDetailmb, WMSPricemb, WMSRATEDetailmb) tag
 * each stored column. Dates, quantities and fees are all kept as strings, and no setter parses,
 * validates or converts them.
 */
using System.Web;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.WMS
{
    using Newtonsoft.Json;

    /// <summary>
    ///WMS_Detailmb 仓库进出的摘要说明
    /// </summary>
    [JsonObject()]
    public class WMSDetailmb : ModelObjectBillHead
    {
        /// <summary>
        /// Backing field of the primary key; it stays empty until a caller assigns it, and nothing
        /// in this class rejects an empty or repeated key.
        /// </summary>
        private string _NID = string.Empty;
        private string _BLNO = string.Empty;
        private string _CUSTOMNO = string.Empty;
        private string _CUSTOMERNAME = string.Empty;
        private string _STORAGENAME = string.Empty;
        private string _GOODSNAME = string.Empty;
        private string _GOODSSTANDARD = string.Empty;
        private string _GOODSMODEL = string.Empty;
        private string _WMSNO = string.Empty;
        private string _OUTBSNO_OUT = string.Empty;
        private string _BSNO_OUT = string.Empty;
        /// <summary>
        /// _WMSDATE, like every date field in this class, is plain text. Date arithmetic needs
        /// parsing by the caller. A plain string comparison of two dates orders them correctly only
        /// if both use the same fixed-width format.
        /// </summary>
        private string _WMSDATE = string.Empty;
        private string _DODATE_OUT = string.Empty;
        /// <summary>
        /// The quantity fields are separate strings, and nothing here keeps _GOODSSTOCK consistent
        /// with _GOODSRKSL or _GOODSRKSLACTUAL; each holds exactly what was last assigned.
        /// </summary>
        private string _GOODSRKSL = string.Empty;
        private string _GOODSRKSLACTUAL = string.Empty;
        private string _GOODSPFSL_OUT = string.Empty;
        private string _GOODSSTOCK = string.Empty;
        private string _CHARGEUNIT = string.Empty;
        /// <summary>
        /// Fee amounts are text, so "12.50" and "12.5" are different values here, and summing fees
        /// across rows needs decimal parsing first.
        /// </summary>
        private string _GOODSOUTFEE_OUT = string.Empty;
        private string _GOODSOUTFEEAP_OUT = string.Empty;
        private string _ARFEE = string.Empty;
        private string _APFEE = string.Empty;
        private string _ARFEE_OUT = string.Empty;
        private string _APFEE_OUT = string.Empty;
        private string _FREESTORAGEPERIOD = string.Empty;
        private string _CONTRACTNO = string.Empty;
        private string _GOODSPACK = string.Empty;
        private string _TRUCKNO_OUT = string.Empty;
        private string _REMARK_OUT = string.Empty;
        private string _MODIFIEDUSER = string.Empty;
        private string _MODIFIEDTIME = string.Empty;
        private string _CREATEUSER_OUT = string.Empty;
        private string _CREATETIME_OUT = string.Empty;
        private string _CNTRNO = string.Empty;
        /// <summary>
        /// Sets the table name once per instance. WMSImportDetailmb runs this constructor as its
        /// implicit base call, so changing the name here also changes it for that subclass.
        /// </summary>
        public WMSDetailmb()
        {
            base.TableName = "VW_WMS_DETAIL";
        }
        /// <summary>
        /// NID is the only property in this class tagged for database mapping, tagged as the
        /// primary key; it is also the name GetBillNoFieldName returns.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.DbOpr_Primary_key, IsPrimary = true)]
        public string NID
        {
            get { return _NID; }
            set { _NID = value; }
        }


        /// <summary>
        /// From here on no property carries a ModelDBAttribute. Each getter returns its field
        /// unchanged, and each setter stores the value as given, including null, which replaces the
        /// empty-string default.
        /// </summary>
        public string BLNO
        {
            get { return _BLNO; }
            set { _BLNO = value; }
        }
     
        public string CUSTOMNO
        {
            get { return _CUSTOMNO; }
            set { _CUSTOMNO = value; }
        }

        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }

        public string STORAGENAME
        {
            get { return _STORAGENAME; }
            set { _STORAGENAME = value; }
        }

        public string GOODSNAME
        {
            get { return _GOODSNAME; }
            set { _GOODSNAME = value; }
        }
        public string GOODSSTANDARD
        {
            get { return _GOODSSTANDARD; }
            set { _GOODSSTANDARD = value; }
        }

        public string GOODSMODEL
        {
            get { return _GOODSMODEL; }
            set { _GOODSMODEL = value; }
        }

        public string WMSNO
        {
            get { return _WMSNO; }
            set { _WMSNO = value; }
        }

        public string OUTBSNO_OUT
        {
            get { return _OUTBSNO_OUT; }
            set { _OUTBSNO_OUT = value; }
        }
        public string BSNO_OUT
        {
            get { return _BSNO_OUT; }
            set { _BSNO_OUT = value; }
        }

        public string WMSDATE
        {
            get { return _WMSDATE; }
            set { _WMSDATE = value; }
        }

        public string DODATE_OUT
        {
            get { return _DODATE_OUT; }
            set { _DODATE_OUT = value; }
        }
        public string GOODSRKSL
        {
            get { return _GOODSRKSL; }
            set { _GOODSRKSL = value; }
        }

        public string GOODSRKSLACTUAL
        {
            get { return _GOODSRKSLACTUAL; }
            set { _GOODSRKSLACTUAL = value; }
        }
        public string GOODSPFSL_OUT
        {
            get { return _GOODSPFSL_OUT; }
            set { _GOODSPFSL_OUT = value; }
        }
        public string GOODSSTOCK
        {
            get { return _GOODSSTOCK; }
            set { _GOODSSTOCK = value; }
        }

        public string CHARGEUNIT
        {
            get { return _CHARGEUNIT; }
            set { _CHARGEUNIT = value; }
        }
        public string GOODSOUTFEE_OUT
        {
            get { return _GOODSOUTFEE_OUT; }
            set { _GOODSOUTFEE_OUT = value; }
        }

        public string GOODSOUTFEEAP_OUT
        {
            get { return _GOODSOUTFEEAP_OUT; }
            set { _GOODSOUTFEEAP_OUT = value; }
        }
        public string ARFEE
        {
            get { return _ARFEE; }
            set { _ARFEE = value; }
        }

        public string APFEE
        {
            get { return _APFEE; }
            set { _APFEE = value; }
        }
        public string ARFEE_OUT
        {
            get { return _ARFEE_OUT; }
            set { _ARFEE_OUT = value; }
        }

        public string APFEE_OUT
        {
            get { return _APFEE_OUT; }
            set { _APFEE_OUT = value; }
        }
        public string FREESTORAGEPERIOD
        {
            get { return _FREESTORAGEPERIOD; }
            set { _FREESTORAGEPERIOD = value; }
        }

        public string CONTRACTNO
        {
            get { return _CONTRACTNO; }
            set { _CONTRACTNO = value; }
        }

        public string GOODSPACK
        {
            get { return _GOODSPACK; }
            set { _GOODSPACK = value; }
        }

        public string TRUCKNO_OUT
        {
            get { return _TRUCKNO_OUT; }
            set { _TRUCKNO_OUT = value; }
        }
        public string REMARK_OUT
        {
            get { return _REMARK_OUT; }
            set { _REMARK_OUT = value; }
        }

        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }

        public string MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }

        public string CREATEUSER_OUT
        {
            get { return _CREATEUSER_OUT; }
            set { _CREATEUSER_OUT = value; }
        }

        public string CREATETIME_OUT
        {
            get { return _CREATETIME_OUT; }
            set { _CREATETIME_OUT = value; }
        }

        public string CNTRNO
        {
            get { return _CNTRNO; }
            set { _CNTRNO = value; }
        }
        
        /// <summary>
        /// Returns the property name as a string literal, so renaming the NID property must be
        /// matched here by hand; the compiler will not catch a mismatch.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "NID";
        }
        /// <summary>
        /// Returns an empty name instead of a property name, so no property of this class is
        /// offered as the time mark.
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return "";
        }
       
    }
}
