/*
 * Maps one row of WMS_OUT as a bill-head record; WMSINmb and WMSRATEmb derive from the bill-body
 * base instead. The constructor sets the table, one override reports BSNO as the bill-number
 * column, and another returns an empty time-mark column name. Each persisted column is a string
 * property over a private field marked with ModelDB, and GID alone adds IsPrimary with MDBType
 * ALL. MBLNO is the one property without ModelDB, yet the class-level JsonObject attribute still
 * serializes it along with the rest.
 */
using System.Data.SqlClient;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.WMS
{
    /// <summary>
    /// Opt-out serialization means every public property below, including MBLNO, goes into the JSON
    /// unless it is marked JsonIgnore.
    /// </summary>
    [JsonObject]
    public class WMSOUTmb : ModelObjectBillHead
    {

        /// <summary>
        /// Newtonsoft.Json also runs this constructor when deserializing, so objects built from
        /// JSON carry the WMS_OUT table name as well.
        /// </summary>
        public WMSOUTmb()
        {
            TableName = "WMS_OUT";
        }
        /// <summary>
        /// Reports BSNO as the bill number, the reverse of WMSINmb, which reports ASSOCIATEDNO.
        /// This class declares both columns.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BSNO";
        }
        /// <summary>
        /// Of the three classes, only this one overrides GetTimeMarkFieldName. It returns an empty
        /// name rather than a column such as MODIFIEDTIME.
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return "";
        }



        /// <summary>
        /// Backing fields start as string.Empty, so unset columns read back as empty strings. A
        /// null assigned through a setter is still stored as null.
        /// </summary>
        private string _GID = string.Empty;
        /// <summary>
        /// GID is the only property here with IsPrimary and MDBType ALL, which makes it the single
        /// flagged key.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.ALL, IsPrimary = true)]
        public string GID
        {
            set
            {
                this._GID = value;
            }
            get
            {
                return this._GID;
            }
        }
        /// <summary>
        /// ASSOCIATEDNO is kept as an ordinary column. Unlike in WMSINmb, it is not the bill-number
        /// field in this class.
        /// </summary>
        private string _ASSOCIATEDNO = string.Empty;
        [ModelDB]
        public string ASSOCIATEDNO
        {
            set
            {
                this._ASSOCIATEDNO = value;
            }
            get
            {
                return this._ASSOCIATEDNO;
            }
        }
        /// <summary>
        /// This is the column that GetBillNoFieldName above names.
        /// </summary>
        private string _BSNO = string.Empty;
        [ModelDB]
        public string BSNO
        {
            set
            {
                this._BSNO = value;
            }
            get
            {
                return this._BSNO;
            }
        }
        /// <summary>
        /// CLIENTGID, CLIENTCODE and CUSTOMERNAME are three independent columns. This class does no
        /// lookup that keeps them consistent.
        /// </summary>
        private string _CLIENTGID = string.Empty;
        [ModelDB]
        public string CLIENTGID
        {
            set
            {
                this._CLIENTGID = value;
            }
            get
            {
                return this._CLIENTGID;
            }
        }
        private string _CLIENTCODE = string.Empty;
        [ModelDB]
        public string CLIENTCODE
        {
            set
            {
                this._CLIENTCODE = value;
            }
            get
            {
                return this._CLIENTCODE;
            }
        }
        /// <summary>
        /// This class stores the client name as CUSTOMERNAME, whereas WMSINmb uses CLIENTNAME. Code
        /// that copies between the two must map these property names by hand.
        /// </summary>
        private string _CUSTOMERNAME = string.Empty;
        [ModelDB]
        public string CUSTOMERNAME
        {
            set
            {
                this._CUSTOMERNAME = value;
            }
            get
            {
                return this._CUSTOMERNAME;
            }
        }
        /// <summary>
        /// DODATE is a string, stored and serialized exactly as assigned. Date parsing happens
        /// outside this class.
        /// </summary>
        private string _DODATE = string.Empty;
        [ModelDB]
        public string DODATE
        {
            set
            {
                this._DODATE = value;
            }
            get
            {
                return this._DODATE;
            }
        }
        /// <summary>
        /// STORAGECODE/STORAGENAME and AREACODE/AREANAME are code-and-name pairs that are set
        /// independently.
        /// </summary>
        private string _STORAGECODE = string.Empty;
        [ModelDB]
        public string STORAGECODE
        {
            set
            {
                this._STORAGECODE = value;
            }
            get
            {
                return this._STORAGECODE;
            }
        }
        private string _STORAGENAME = string.Empty;
        [ModelDB]
        public string STORAGENAME
        {
            set
            {
                this._STORAGENAME = value;
            }
            get
            {
                return this._STORAGENAME;
            }
        }
        private string _AREACODE = string.Empty;
        [ModelDB]
        public string AREACODE
        {
            set
            {
                this._AREACODE = value;
            }
            get
            {
                return this._AREACODE;
            }
        }
        private string _AREANAME = string.Empty;
        [ModelDB]
        public string AREANAME
        {
            set
            {
                this._AREANAME = value;
            }
            get
            {
                return this._AREANAME;
            }
        }
        /// <summary>
        /// The GOODS* descriptors mirror those in WMSINmb by name. No copying between the two
        /// classes happens here.
        /// </summary>
        private string _GOODSCODE = string.Empty;
        [ModelDB]
        public string GOODSCODE
        {
            set
            {
                this._GOODSCODE = value;
            }
            get
            {
                return this._GOODSCODE;
            }
        }
        private string _GOODSNAME = string.Empty;
        [ModelDB]
        public string GOODSNAME
        {
            set
            {
                this._GOODSNAME = value;
            }
            get
            {
                return this._GOODSNAME;
            }
        }
        private string _GOODSTYPE = string.Empty;
        [ModelDB]
        public string GOODSTYPE
        {
            set
            {
                this._GOODSTYPE = value;
            }
            get
            {
                return this._GOODSTYPE;
            }
        }
        private string _GOODSMODEL = string.Empty;
        [ModelDB]
        public string GOODSMODEL
        {
            set
            {
                this._GOODSMODEL = value;
            }
            get
            {
                return this._GOODSMODEL;
            }
        }
        private string _GOODSSTANDARD = string.Empty;
        [ModelDB]
        public string GOODSSTANDARD
        {
            set
            {
                this._GOODSSTANDARD = value;
            }
            get
            {
                return this._GOODSSTANDARD;
            }
        }
        private string _GOODSPACK = string.Empty;
        [ModelDB]
        public string GOODSPACK
        {
            set
            {
                this._GOODSPACK = value;
            }
            get
            {
                return this._GOODSPACK;
            }
        }
        /// <summary>
        /// CHARGEUNIT is free text with no allowed units defined.
        /// </summary>
        private string _CHARGEUNIT = string.Empty;
        [ModelDB]
        public string CHARGEUNIT
        {
            set
            {
                this._CHARGEUNIT = value;
            }
            get
            {
                return this._CHARGEUNIT;
            }
        }
        /// <summary>
        /// GOODSPFSL is held as text. Subtracting it from a stock figure needs both sides parsed,
        /// and the empty default does not parse.
        /// </summary>
        private string _GOODSPFSL = string.Empty;
        [ModelDB]
        public string GOODSPFSL
        {
            set
            {
                this._GOODSPFSL = value;
            }
            get
            {
                return this._GOODSPFSL;
            }
        }
        /// <summary>
        /// GOODSOUTFEE and GOODSOUTFEEAP are separate text columns. Neither is computed from the
        /// other or from ARFEE and APFEE below.
        /// </summary>
        private string _GOODSOUTFEE = string.Empty;
        [ModelDB]
        public string GOODSOUTFEE
        {
            set
            {
                this._GOODSOUTFEE = value;
            }
            get
            {
                return this._GOODSOUTFEE;
            }
        }
        private string _GOODSOUTFEEAP = string.Empty;
        [ModelDB]
        public string GOODSOUTFEEAP
        {
            set
            {
                this._GOODSOUTFEEAP = value;
            }
            get
            {
                return this._GOODSOUTFEEAP;
            }
        }
        /// <summary>
        /// TRUCKNO is independent of TRUCKNAME further down; assigning one does not fill the other.
        /// </summary>
        private string _TRUCKNO = string.Empty;
        [ModelDB]
        public string TRUCKNO
        {
            set
            {
                this._TRUCKNO = value;
            }
            get
            {
                return this._TRUCKNO;
            }
        }
        /// <summary>
        /// REMARK is free text. REMARK2 below is a separate column.
        /// </summary>
        private string _REMARK = string.Empty;
        [ModelDB]
        public string REMARK
        {
            set
            {
                this._REMARK = value;
            }
            get
            {
                return this._REMARK;
            }
        }
        /// <summary>
        /// The delete flag, time and user are separate columns. Nothing here stamps the time or
        /// user when ISDELETE changes.
        /// </summary>
        private string _ISDELETE = string.Empty;
        [ModelDB]
        public string ISDELETE
        {
            set
            {
                this._ISDELETE = value;
            }
            get
            {
                return this._ISDELETE;
            }
        }
        private string _DELETETIME = string.Empty;
        [ModelDB]
        public string DELETETIME
        {
            set
            {
                this._DELETETIME = value;
            }
            get
            {
                return this._DELETETIME;
            }
        }
        private string _DELETEUSER = string.Empty;
        [ModelDB]
        public string DELETEUSER
        {
            set
            {
                this._DELETEUSER = value;
            }
            get
            {
                return this._DELETEUSER;
            }
        }
        /// <summary>
        /// The audit columns are not filled automatically; CREATETIME and MODIFIEDTIME stay empty
        /// unless assigned.
        /// </summary>
        private string _CREATEUSER = string.Empty;
        [ModelDB]
        public string CREATEUSER
        {
            set
            {
                this._CREATEUSER = value;
            }
            get
            {
                return this._CREATEUSER;
            }
        }
        private string _CREATETIME = string.Empty;
        [ModelDB]
        public string CREATETIME
        {
            set
            {
                this._CREATETIME = value;
            }
            get
            {
                return this._CREATETIME;
            }
        }
        private string _MODIFIEDUSER = string.Empty;
        [ModelDB]
        public string MODIFIEDUSER
        {
            set
            {
                this._MODIFIEDUSER = value;
            }
            get
            {
                return this._MODIFIEDUSER;
            }
        }
        private string _MODIFIEDTIME = string.Empty;
        [ModelDB]
        public string MODIFIEDTIME
        {
            set
            {
                this._MODIFIEDTIME = value;
            }
            get
            {
                return this._MODIFIEDTIME;
            }
        }
        /// <summary>
        /// GOODSPACKPFSL is text like GOODSPFSL, and the two are not reconciled in this class.
        /// </summary>
        private string _GOODSPACKPFSL = string.Empty;
        [ModelDB]
        public string GOODSPACKPFSL
        {
            set
            {
                this._GOODSPACKPFSL = value;
            }
            get
            {
                return this._GOODSPACKPFSL;
            }
        }
        private string _TRUCKNAME = string.Empty;
        [ModelDB]
        public string TRUCKNAME
        {
            set
            {
                this._TRUCKNAME = value;
            }
            get
            {
                return this._TRUCKNAME;
            }
        }
        /// <summary>
        /// WMSOP and STOREMAN are plain text columns with no user lookup here.
        /// </summary>
        private string _WMSOP = string.Empty;
        [ModelDB]
        public string WMSOP
        {
            set
            {
                this._WMSOP = value;
            }
            get
            {
                return this._WMSOP;
            }
        }
        private string _STOREMAN = string.Empty;
        [ModelDB]
        public string STOREMAN
        {
            set
            {
                this._STOREMAN = value;
            }
            get
            {
                return this._STOREMAN;
            }
        }
        /// <summary>
        /// ISLOCK, LOCKTIME and LOCKUSER are independent, so locking a record means assigning all
        /// three.
        /// </summary>
        private string _ISLOCK = string.Empty;
        [ModelDB]
        public string ISLOCK
        {
            set
            {
                this._ISLOCK = value;
            }
            get
            {
                return this._ISLOCK;
            }
        }
        private string _LOCKTIME = string.Empty;
        [ModelDB]
        public string LOCKTIME
        {
            set
            {
                this._LOCKTIME = value;
            }
            get
            {
                return this._LOCKTIME;
            }
        }
        private string _LOCKUSER = string.Empty;
        [ModelDB]
        public string LOCKUSER
        {
            set
            {
                this._LOCKUSER = value;
            }
            get
            {
                return this._LOCKUSER;
            }
        }
        /// <summary>
        /// ARFEE and APFEE are strings. Totals need parsing, and an empty value is not treated as
        /// zero.
        /// </summary>
        private string _ARFEE = string.Empty;
        [ModelDB]
        public string ARFEE
        {
            set
            {
                this._ARFEE = value;
            }
            get
            {
                return this._ARFEE;
            }
        }
        private string _APFEE = string.Empty;
        [ModelDB]
        public string APFEE
        {
            set
            {
                this._APFEE = value;
            }
            get
            {
                return this._APFEE;
            }
        }
        /// <summary>
        /// INSPECTIONNO and CUSTOMNO are free-form text with no format check.
        /// </summary>
        private string _INSPECTIONNO = string.Empty;
        [ModelDB]
        public string INSPECTIONNO
        {
            set
            {
                this._INSPECTIONNO = value;
            }
            get
            {
                return this._INSPECTIONNO;
            }
        }
        private string _CUSTOMNO = string.Empty;
        [ModelDB]
        public string CUSTOMNO
        {
            set
            {
                this._CUSTOMNO = value;
            }
            get
            {
                return this._CUSTOMNO;
            }
        }
        /// <summary>
        /// CORPID is stored as given.
        /// </summary>
        private string _CORPID = string.Empty;
        [ModelDB]
        public string CORPID
        {
            set
            {
                this._CORPID = value;
            }
            get
            {
                return this._CORPID;
            }
        }
        /// <summary>
        /// This class has CLIENTNAMEOLD but no CLIENTCODEOLD, while WMSINmb has both.
        /// </summary>
        private string _CLIENTNAMEOLD = string.Empty;
        [ModelDB]
        public string CLIENTNAMEOLD
        {
            set
            {
                this._CLIENTNAMEOLD = value;
            }
            get
            {
                return this._CLIENTNAMEOLD;
            }
        }
        /// <summary>
        /// OLDCUSTFEEDATE is a date kept as text, like DODATE and VALIDDATE below.
        /// </summary>
        private string _OLDCUSTFEEDATE = string.Empty;
        [ModelDB]
        public string OLDCUSTFEEDATE
        {
            set
            {
                this._OLDCUSTFEEDATE = value;
            }
            get
            {
                return this._OLDCUSTFEEDATE;
            }
        }
        /// <summary>
        /// CLIENTBSNO is a column separate from BSNO and plays no part in GetBillNoFieldName.
        /// </summary>
        private string _CLIENTBSNO = string.Empty;
        [ModelDB]
        public string CLIENTBSNO
        {
            set
            {
                this._CLIENTBSNO = value;
            }
            get
            {
                return this._CLIENTBSNO;
            }
        }
        /// <summary>
        /// ARCLIENT and ARCLIENTWMSOUT are two independent columns; setting one leaves the other
        /// unchanged.
        /// </summary>
        private string _ARCLIENT = string.Empty;
        [ModelDB]
        public string ARCLIENT
        {
            set
            {
                this._ARCLIENT = value;
            }
            get
            {
                return this._ARCLIENT;
            }
        }
        /// <summary>
        /// INGIDNEW is held as plain text. This class performs no lookup or check on it.
        /// </summary>
        private string _INGIDNEW = string.Empty;
        [ModelDB]
        public string INGIDNEW
        {
            set
            {
                this._INGIDNEW = value;
            }
            get
            {
                return this._INGIDNEW;
            }
        }
        /// <summary>
        /// VALIDDATE is text, so comparing two dates as strings orders them correctly only when
        /// both use the same fixed-width format.
        /// </summary>
        private string _VALIDDATE = string.Empty;
        [ModelDB]
        public string VALIDDATE
        {
            set
            {
                this._VALIDDATE = value;
            }
            get
            {
                return this._VALIDDATE;
            }
        }
        /// <summary>
        /// TOTALNO is a free-form string.
        /// </summary>
        private string _TOTALNO = string.Empty;
        [ModelDB]
        public string TOTALNO
        {
            set
            {
                this._TOTALNO = value;
            }
            get
            {
                return this._TOTALNO;
            }
        }
        /// <summary>
        /// REMARK2 is a second free-text column, independent of REMARK.
        /// </summary>
        private string _REMARK2 = string.Empty;
        [ModelDB]
        public string REMARK2
        {
            set
            {
                this._REMARK2 = value;
            }
            get
            {
                return this._REMARK2;
            }
        }
        /// <summary>
        /// MBLNONEW carries ModelDB. The similarly named MBLNO at the end of the class does not.
        /// </summary>
        private string _MBLNONEW = string.Empty;
        [ModelDB]
        public string MBLNONEW
        {
            set
            {
                this._MBLNONEW = value;
            }
            get
            {
                return this._MBLNONEW;
            }
        }
        /// <summary>
        /// ISCHANGE is a flag-like text column with no allowed values defined here.
        /// </summary>
        private string _ISCHANGE = string.Empty;
        [ModelDB]
        public string ISCHANGE
        {
            set
            {
                this._ISCHANGE = value;
            }
            get
            {
                return this._ISCHANGE;
            }
        }
        private string _ARCLIENTWMSOUT = string.Empty;
        [ModelDB]
        public string ARCLIENTWMSOUT
        {
            set
            {
                this._ARCLIENTWMSOUT = value;
            }
            get
            {
                return this._ARCLIENTWMSOUT;
            }
        }
        /// <summary>
        /// BZTCHNO and ISCOLLECTING are text columns stored exactly as assigned.
        /// </summary>
        private string _BZTCHNO = string.Empty;
        [ModelDB]
        public string BZTCHNO
        {
            set
            {
                this._BZTCHNO = value;
            }
            get
            {
                return this._BZTCHNO;
            }
        }
        private string _ISCOLLECTING = string.Empty;
        [ModelDB]
        public string ISCOLLECTING
        {
            set
            {
                this._ISCOLLECTING = value;
            }
            get
            {
                return this._ISCOLLECTING;
            }
        }
        /// <summary>
        /// This is the one property in the class without a ModelDB attribute, so it is not marked
        /// as a WMS_OUT column. It is still serialized to JSON by the class-level attribute.
        /// </summary>
        private string _MBLNO = string.Empty;
        public string MBLNO { set { _MBLNO = value; } get { return _MBLNO; } }


    }
}
