/*
 * Describes one outbound warehouse detail row stored in WMS_OUT_Detail, as a ModelObjectBillBody.
 * GID is the primary key, while OUTBSNO is the name reported as the bill-number field. Each stored
 * column is a string property tagged with ModelDBAttribute. A trailing group of i_-prefixed
 * properties carries no tag and so is not marked for the database. Every backing field starts as
 * string.Empty. The billing start, end and day-count fields appear twice, plain and with an AP
 * suffix. No method here computes days, fees or stock from the other fields.
 */
using System.Web;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.WMS
{
    using Newtonsoft.Json;
    /// <summary>
    ///OUTDetailmb 的摘要说明
    /// </summary>

    [JsonObject()]
    public class WMSOUTDetailmb : ModelObjectBillBody
    {
        /// <summary>
        /// Primary-key backing field; nothing in this class generates a value for it, so it stays
        /// empty unless a caller assigns one.
        /// </summary>
        private string _GID = string.Empty;
        /// <summary>
        /// _INBSNO, _OUTBSNO and _BSNO are three separate values; only OUTBSNO is named by
        /// GetBillNoFieldName, and _i_INBSNO further down is yet another independent field.
        /// </summary>
        private string _INBSNO = string.Empty;
        private string _OUTBSNO = string.Empty;
        private string _BSNO = string.Empty;
        private string _CLIENTGID = string.Empty;
        private string _CLIENTCODE = string.Empty;
        private string _CUSTOMERNAME = string.Empty;
        private string _DODATE = string.Empty;
        private string _STORAGECODE = string.Empty;
        private string _STORAGENAME = string.Empty;
        private string _AREACODE = string.Empty;
        private string _AREANAME = string.Empty;
        private string _GOODSCODE = string.Empty;
        private string _GOODSNAME = string.Empty;
        private string _GOODSTYPE = string.Empty;
        private string _GOODSMODEL = string.Empty;
        private string _GOODSSTANDARD = string.Empty;
        private string _GOODSPACK = string.Empty;
        private string _CHARGEUNIT = string.Empty;

        /// <summary>
        /// _GOODSPFSL and _GOODSPACKPFSL are independent strings; neither is derived from the other
        /// or checked against the i_ stock fields.
        /// </summary>
        private string _GOODSPFSL = string.Empty;
        private string _GOODSPACKPFSL = string.Empty;
        private string _GOODSOUTFEE = string.Empty;
        private string _GOODSOUTFEEAP = string.Empty;
        private string _TRUCKNO = string.Empty;
        private string _REMARK = string.Empty;
        private string _CREATEUSER = string.Empty;
        private string _CREATETIME = string.Empty;
        private string _ASSOCIATEDNO = string.Empty;
        private string _ARFEE = string.Empty;
        private string _APFEE = string.Empty;
        /// <summary>
        /// _ISLOCK is text rather than a bool, so the class puts no limit on which flag values
        /// callers store.
        /// </summary>
        private string _ISLOCK = string.Empty;
        private string _LOCKTIME = string.Empty;
        private string _LOCKUSER = string.Empty;
        private string _CORPID = string.Empty;
        private string _CLIENTNAMEOLD = string.Empty;
        private string _OLDCUSTFEEDATE = string.Empty;
        /// <summary>
        /// The start date, end date and day count are stored as given. Assigning new start and end
        /// dates leaves _FEEDAYS holding its previous text until a caller sets it too.
        /// </summary>
        private string _STARTBILLINGDATE = string.Empty;
        private string _ENDBILLINGDATE = string.Empty;
        private string _FEEDAYS = string.Empty;
        private string _GOODSSLICE = string.Empty;
        private string _GOODSGRADE = string.Empty;

        /// <summary>
        /// The AP-suffixed trio mirrors the three fields above in separate storage, so the two sets
        /// can hold different values for the same row.
        /// </summary>
        private string _STARTBILLINGDATEAP = string.Empty;
        private string _ENDBILLINGDATEAP = string.Empty;
        private string _FEEDAYSAP = string.Empty;
        private string _ISCHANGE = string.Empty;
        private string _MARKETVALUE = string.Empty;
        private string _BZTCHNO = string.Empty;

        /// <summary>
        /// The i_ fields start a group with no ModelDBAttribute. Several repeat a mapped column's
        /// name with a prefix, such as i_CUSTOMERNAME beside CUSTOMERNAME. They are separate
        /// fields, so setting one never updates the other.
        /// </summary>
        private string _i_WMSDATE = string.Empty;
        private string _i_CUSTOMERNAME = string.Empty;
        private string _i_GOODSNAME = string.Empty;
        private string _i_GOODSMODEL = string.Empty;
        private string _i_GOODSPACKSTOCK = string.Empty;
        private string _i_GOODSSTOCK = string.Empty;
        private string _i_BLNO = string.Empty;

        private string _i_STARTBILLINGDATE = string.Empty;
        private string _i_STARTBILLINGDATEAP = string.Empty;

        /// <summary>
        /// _i_MARKETVALUE is distinct from the mapped _MARKETVALUE, and _i_BANKVALUE has no mapped
        /// counterpart in this class.
        /// </summary>
        private string _i_MARKETVALUE = string.Empty;
        private string _i_BANKVALUE = string.Empty;
        
        private string _i_ISDELETE = string.Empty;
        private string _i_INBSNO = string.Empty;
        /// <summary>
        /// Sets the table name once per instance, before any mapped property can be read through
        /// it.
        /// </summary>
        public WMSOUTDetailmb()
        {
            base.TableName = "WMS_OUT_Detail";
        }
        /// <summary>
        /// GID carries the primary-key form of the attribute, yet GetBillNoFieldName names OUTBSNO,
        /// so in this model the key and the bill-number field are different properties.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.DbOpr_Primary_key, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// Plain [ModelDBAttribute] with default settings, unlike the primary-key form on GID;
        /// every mapped property from here through BZTCHNO uses this same form.
        /// </summary>
        [ModelDBAttribute]
        public string INBSNO
        {
            get { return _INBSNO; }
            set { _INBSNO = value; }
        }
        [ModelDBAttribute]
        public string OUTBSNO
        {
            get { return _OUTBSNO; }
            set { _OUTBSNO = value; }
        }
        [ModelDBAttribute]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }
        [ModelDBAttribute]
        public string CLIENTGID
        {
            get { return _CLIENTGID; }
            set { _CLIENTGID = value; }
        }
        [ModelDBAttribute]
        public string CLIENTCODE
        {
            get { return _CLIENTCODE; }
            set { _CLIENTCODE = value; }
        }
        [ModelDBAttribute]
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }
        /// <summary>
        /// DODATE is text, so comparing it with other dates or counting days from it needs parsing
        /// first.
        /// </summary>
        [ModelDBAttribute]
        public string DODATE
        {
            get { return _DODATE; }
            set { _DODATE = value; }
        }
        [ModelDBAttribute]
        public string STORAGECODE
        {
            get { return _STORAGECODE; }
            set { _STORAGECODE = value; }
        }
        [ModelDBAttribute]
        public string STORAGENAME
        {
            get { return _STORAGENAME; }
            set { _STORAGENAME = value; }
        }
        [ModelDBAttribute]
        public string AREACODE
        {
            get { return _AREACODE; }
            set { _AREACODE = value; }
        }
        [ModelDBAttribute]
        public string AREANAME
        {
            get { return _AREANAME; }
            set { _AREANAME = value; }
        }
        [ModelDBAttribute]
        public string GOODSCODE
        {
            get { return _GOODSCODE; }
            set { _GOODSCODE = value; }
        }
        [ModelDBAttribute]
        public string GOODSNAME
        {
            get { return _GOODSNAME; }
            set { _GOODSNAME = value; }
        }
        [ModelDBAttribute]
        public string GOODSTYPE
        {
            get { return _GOODSTYPE; }
            set { _GOODSTYPE = value; }
        }
        [ModelDBAttribute]
        public string GOODSMODEL
        {
            get { return _GOODSMODEL; }
            set { _GOODSMODEL = value; }
        }
        [ModelDBAttribute]
        public string GOODSSTANDARD
        {
            get { return _GOODSSTANDARD; }
            set { _GOODSSTANDARD = value; }
        }
        [ModelDBAttribute]
        public string GOODSPACK
        {
            get { return _GOODSPACK; }
            set { _GOODSPACK = value; }
        }
        [ModelDBAttribute]
        public string CHARGEUNIT
        {
            get { return _CHARGEUNIT; }
            set { _CHARGEUNIT = value; }
        }
        [ModelDBAttribute]
        public string GOODSPFSL
        {
            get { return _GOODSPFSL; }
            set { _GOODSPFSL = value; }
        }
        [ModelDBAttribute]
        public string GOODSPACKPFSL
        {
            get { return _GOODSPACKPFSL; }
            set { _GOODSPACKPFSL = value; }
        }
        /// <summary>
        /// GOODSOUTFEE and GOODSOUTFEEAP are separate fee strings, and ARFEE and APFEE below are
        /// separate again; no property here sums or cross-checks them.
        /// </summary>
        [ModelDBAttribute]
        public string GOODSOUTFEE
        {
            get { return _GOODSOUTFEE; }
            set { _GOODSOUTFEE = value; }
        }
        [ModelDBAttribute]
        public string GOODSOUTFEEAP
        {
            get { return _GOODSOUTFEEAP; }
            set { _GOODSOUTFEEAP = value; }
        }
        [ModelDBAttribute]
        public string TRUCKNO
        {
            get { return _TRUCKNO; }
            set { _TRUCKNO = value; }
        }
        [ModelDBAttribute]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }
        [ModelDBAttribute]
        public string CREATEUSER
        {
            get { return _CREATEUSER; }
            set { _CREATEUSER = value; }
        }
        [ModelDBAttribute]
        public string CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }
        [ModelDBAttribute]
        public string ASSOCIATEDNO
        {
            get { return _ASSOCIATEDNO; }
            set { _ASSOCIATEDNO = value; }
        }
        [ModelDBAttribute]
        public string ARFEE
        {
            get { return _ARFEE; }
            set { _ARFEE = value; }
        }
        [ModelDBAttribute]
        public string APFEE
        {
            get { return _APFEE; }
            set { _APFEE = value; }
        }
        [ModelDBAttribute]
        public string ISLOCK
        {
            get { return _ISLOCK; }
            set { _ISLOCK = value; }
        }
        [ModelDBAttribute]
        public string LOCKTIME
        {
            get { return _LOCKTIME; }
            set { _LOCKTIME = value; }
        }
        [ModelDBAttribute]
        public string LOCKUSER
        {
            get { return _LOCKUSER; }
            set { _LOCKUSER = value; }
        }
        [ModelDBAttribute]
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }
        [ModelDBAttribute]
        public string CLIENTNAMEOLD
        {
            get { return _CLIENTNAMEOLD; }
            set { _CLIENTNAMEOLD = value; }
        }
        [ModelDBAttribute]
        public string OLDCUSTFEEDATE
        {
            get { return _OLDCUSTFEEDATE; }
            set { _OLDCUSTFEEDATE = value; }
        }
        /// <summary>
        /// The counterpart of STARTBILLINGDATE is STARTBILLINGDATEAP. Code that updates one side's
        /// billing dates must set the other itself if both should move.
        /// </summary>
        [ModelDBAttribute]
        public string STARTBILLINGDATE
        {
            get { return _STARTBILLINGDATE; }
            set { _STARTBILLINGDATE = value; }
        }

        [ModelDBAttribute]
        public string ENDBILLINGDATE
        {
            get { return _ENDBILLINGDATE; }
            set { _ENDBILLINGDATE = value; }
        }
        /// <summary>
        /// FEEDAYS is a string, so "0" and an empty value are distinct states here; callers decide
        /// how to treat each.
        /// </summary>
        [ModelDBAttribute]
        public string FEEDAYS
        {
            get { return _FEEDAYS; }
            set { _FEEDAYS = value; }
        }
        [ModelDBAttribute]
        public string GOODSSLICE
        {
            get { return _GOODSSLICE; }
            set { _GOODSSLICE = value; }
        }
        [ModelDBAttribute]
        public string GOODSGRADE
        {
            get { return _GOODSGRADE; }
            set { _GOODSGRADE = value; }
        }

        [ModelDBAttribute]
        public string STARTBILLINGDATEAP
        {
            get { return _STARTBILLINGDATEAP; }
            set { _STARTBILLINGDATEAP = value; }
        }
        [ModelDBAttribute]
        public string ENDBILLINGDATEAP
        {
            get { return _ENDBILLINGDATEAP; }
            set { _ENDBILLINGDATEAP = value; }
        }
        [ModelDBAttribute]
        public string FEEDAYSAP
        {
            get { return _FEEDAYSAP; }
            set { _FEEDAYSAP = value; }
        }
        /// <summary>
        /// ISCHANGE is a text flag, and nothing in the class sets it when other properties change.
        /// </summary>
        [ModelDBAttribute]
        public string ISCHANGE
        {
            get { return _ISCHANGE; }
            set { _ISCHANGE = value; }
        }
        [ModelDBAttribute]
        public string MARKETVALUE
        {
            get { return _MARKETVALUE; }
            set { _MARKETVALUE = value; }
        }
        [ModelDBAttribute]
        public string BZTCHNO
        {
            get { return _BZTCHNO; }
            set { _BZTCHNO = value; }
        }


        /// <summary>
        /// Untagged, like every i_ property below, and stored apart from the mapped date fields.
        /// </summary>
        public string i_WMSDATE
        {
            get { return _i_WMSDATE; }
            set { _i_WMSDATE = value; }
        }

        public string i_CUSTOMERNAME
        {
            get { return _i_CUSTOMERNAME; }
            set { _i_CUSTOMERNAME = value; }
        }

        public string i_GOODSNAME
        {
            get { return _i_GOODSNAME; }
            set { _i_GOODSNAME = value; }
        }

        public string i_GOODSMODEL
        {
            get { return _i_GOODSMODEL; }
            set { _i_GOODSMODEL = value; }
        }

        public string i_GOODSPACKSTOCK
        {
            get { return _i_GOODSPACKSTOCK; }
            set { _i_GOODSPACKSTOCK = value; }
        }

        public string i_GOODSSTOCK
        {
            get { return _i_GOODSSTOCK; }
            set { _i_GOODSSTOCK = value; }
        }
        public string i_BLNO
        {
            get { return _i_BLNO; }
            set { _i_BLNO = value; }
        }

        public string i_STARTBILLINGDATE
        {
            get { return _i_STARTBILLINGDATE; }
            set { _i_STARTBILLINGDATE = value; }
        }

        public string i_STARTBILLINGDATEAP
        {
            get { return _i_STARTBILLINGDATEAP; }
            set { _i_STARTBILLINGDATEAP = value; }
        }

        public string i_MARKETVALUE
        {
            get { return _i_MARKETVALUE; }
            set { _i_MARKETVALUE = value; }
        }

        public string i_BANKVALUE
        {
            get { return _i_BANKVALUE; }
            set { _i_BANKVALUE = value; }
        }
        
        /// <summary>
        /// i_ISDELETE has no ModelDBAttribute and no behavior in this class; setting it neither
        /// removes the row nor filters anything here.
        /// </summary>
        public string i_ISDELETE
        {
            get { return _i_ISDELETE; }
            set { _i_ISDELETE = value; }
        }

        public string i_INBSNO
        {
            get { return _i_INBSNO; }
            set { _i_INBSNO = value; }
        }

        /// <summary>
        /// Reports OUTBSNO, not the GID key, as the bill-number field, and the literal must match
        /// the property name by hand. Unlike the head models, this class gives no
        /// GetTimeMarkFieldName override.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "OUTBSNO";
        }
    }
}
