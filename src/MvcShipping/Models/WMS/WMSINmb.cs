/*
 * Maps one row of the WMS_IN table as a bill-body record. The constructor fixes the table name,
 * and the override reports ASSOCIATEDNO as the bill-number column. Every column is a string
 * property over a private field and carries ModelDB; GID alone adds IsPrimary with MDBType ALL.
 * The class-level JsonObject attribute lets Newtonsoft.Json serialize all public properties, so
 * one object is both the JSON shape and the row shape. No setter validates, trims or converts its
 * value: whatever a caller or deserializer assigns is stored as is.
 */
using System.Data.SqlClient;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.WMS
{
    /// <summary>
    /// JsonObject without arguments uses opt-out member serialization, so any public property added
    /// to this class also appears in the JSON unless it is marked JsonIgnore.
    /// </summary>
    [JsonObject]
    public class WMSINmb : ModelObjectBillBody
    {

        /// <summary>
        /// Newtonsoft.Json uses a public parameterless constructor when one exists, so objects
        /// built from JSON also run this and get the same table name as objects built in code.
        /// </summary>
        public WMSINmb()
        {
            // The table name is a fixed literal that does not depend on the class name, so
            // renaming the class leaves the mapped table unchanged.
            TableName = "WMS_IN";
        }
        /// <summary>
        /// Names ASSOCIATEDNO, not BSNO, as the bill-number column, although both are declared
        /// below. The literal is not checked by the compiler, so renaming the ASSOCIATEDNO property
        /// does not change this string.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "ASSOCIATEDNO";
        }



        /// <summary>
        /// Every backing field in this class starts as string.Empty, so a new object, or one
        /// deserialized from JSON that lacks a key, reads back empty strings rather than null. The
        /// setters still store null if null is assigned.
        /// </summary>
        private string _GID = string.Empty;
        /// <summary>
        /// Of all the properties in this class, only GID carries MDBType ALL and IsPrimary. The
        /// rest use the bare ModelDB attribute, so GID is the single column flagged as the key.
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
        /// This is the column that GetBillNoFieldName above reports as the bill number for WMS_IN
        /// rows.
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
        /// BLNO, CONTRACTNO, CNTRNO and SEALNO are free-form text. This class checks no format,
        /// length or uniqueness on any of them.
        /// </summary>
        private string _BLNO = string.Empty;
        [ModelDB]
        public string BLNO
        {
            set
            {
                this._BLNO = value;
            }
            get
            {
                return this._BLNO;
            }
        }
        private string _CONTRACTNO = string.Empty;
        [ModelDB]
        public string CONTRACTNO
        {
            set
            {
                this._CONTRACTNO = value;
            }
            get
            {
                return this._CONTRACTNO;
            }
        }
        private string _CNTRNO = string.Empty;
        [ModelDB]
        public string CNTRNO
        {
            set
            {
                this._CNTRNO = value;
            }
            get
            {
                return this._CNTRNO;
            }
        }
        private string _SEALNO = string.Empty;
        [ModelDB]
        public string SEALNO
        {
            set
            {
                this._SEALNO = value;
            }
            get
            {
                return this._SEALNO;
            }
        }
        /// <summary>
        /// BSNO is an ordinary column in this class. WMSOUTmb and WMSRATEmb return BSNO from
        /// GetBillNoFieldName, but this class returns ASSOCIATEDNO instead.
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
        /// Client code and client name are separate columns that are set independently. Nothing in
        /// this class keeps CLIENTNAME in step with CLIENTCODE.
        /// </summary>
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
        private string _CLIENTNAME = string.Empty;
        [ModelDB]
        public string CLIENTNAME
        {
            set
            {
                this._CLIENTNAME = value;
            }
            get
            {
                return this._CLIENTNAME;
            }
        }
        /// <summary>
        /// DODATE is a string, not a DateTime, so the text is stored and serialized exactly as
        /// assigned. Any parsing, comparing or formatting of the date happens outside this class.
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
        /// As with the client pair, STORAGENAME is not derived from STORAGECODE. A caller that
        /// changes the code must assign the name as well.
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
        /// <summary>
        /// AREACODE and AREANAME follow the same pattern: two independent columns with no lookup
        /// between them.
        /// </summary>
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
        /// The GOODS* descriptors from GOODSCODE through GOODSPACK are separate text columns.
        /// Setting one never fills or checks another.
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
        /// CHARGEUNIT is free text. No set of allowed units is defined here.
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
        /// GOODSRKSL and GOODSSTOCK are strings, so any arithmetic on them needs explicit parsing.
        /// The empty default makes decimal.Parse throw, and it makes decimal.TryParse return false.
        /// </summary>
        private string _GOODSRKSL = string.Empty;
        [ModelDB]
        public string GOODSRKSL
        {
            set
            {
                this._GOODSRKSL = value;
            }
            get
            {
                return this._GOODSRKSL;
            }
        }
        private string _GOODSSTOCK = string.Empty;
        [ModelDB]
        public string GOODSSTOCK
        {
            set
            {
                this._GOODSSTOCK = value;
            }
            get
            {
                return this._GOODSSTOCK;
            }
        }
        /// <summary>
        /// FREESTORAGEPERIOD is text with no unit or range enforced, so a value such as "30" only
        /// becomes a number once a caller parses it.
        /// </summary>
        private string _FREESTORAGEPERIOD = string.Empty;
        [ModelDB]
        public string FREESTORAGEPERIOD
        {
            set
            {
                this._FREESTORAGEPERIOD = value;
            }
            get
            {
                return this._FREESTORAGEPERIOD;
            }
        }
        /// <summary>
        /// The lock flag, lock time and lock user are three independent columns. Assigning ISLOCK
        /// does not stamp LOCKTIME or LOCKUSER, so each one has to be assigned on its own.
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
        /// ISDELETE, DELETETIME and DELETEUSER are likewise independent. The class removes nothing
        /// itself; it only carries the values it is given.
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
        /// The audit columns are not stamped automatically here. CREATETIME and MODIFIEDTIME stay
        /// empty unless a caller assigns them.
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
        /// Free-text remark. Its length is not limited in this class.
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
        /// GOODSPACKSTOCK, KINDPKGS and GOODSKGS use the same text-only storage. Their relationship
        /// to GOODSPACK and GOODSSTOCK is not enforced.
        /// </summary>
        private string _GOODSPACKSTOCK = string.Empty;
        [ModelDB]
        public string GOODSPACKSTOCK
        {
            set
            {
                this._GOODSPACKSTOCK = value;
            }
            get
            {
                return this._GOODSPACKSTOCK;
            }
        }
        private string _KINDPKGS = string.Empty;
        [ModelDB]
        public string KINDPKGS
        {
            set
            {
                this._KINDPKGS = value;
            }
            get
            {
                return this._KINDPKGS;
            }
        }
        private string _GOODSKGS = string.Empty;
        [ModelDB]
        public string GOODSKGS
        {
            set
            {
                this._GOODSKGS = value;
            }
            get
            {
                return this._GOODSKGS;
            }
        }
        /// <summary>
        /// CLIENTCODEOLD and CLIENTNAMEOLD are columns separate from CLIENTCODE and CLIENTNAME.
        /// Assigning a new client does not copy the previous client into them.
        /// </summary>
        private string _CLIENTCODEOLD = string.Empty;
        [ModelDB]
        public string CLIENTCODEOLD
        {
            set
            {
                this._CLIENTCODEOLD = value;
            }
            get
            {
                return this._CLIENTCODEOLD;
            }
        }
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
        /// ARFEE and APFEE are strings. Summing them needs parsing first, and an empty value is not
        /// read as zero by a numeric parser.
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
        /// CORPID is stored as given; this class does not filter or check it.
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
        /// CTNALL is text with no relation enforced to CNTRNO above.
        /// </summary>
        private string _CTNALL = string.Empty;
        [ModelDB]
        public string CTNALL
        {
            set
            {
                this._CTNALL = value;
            }
            get
            {
                return this._CTNALL;
            }
        }
        /// <summary>
        /// GOODSTHICKNESS, GOODSWIDTH and GOODSLENGTH are independent text columns. No unit is
        /// attached, and none of them is derived from the others.
        /// </summary>
        private string _GOODSTHICKNESS = string.Empty;
        [ModelDB]
        public string GOODSTHICKNESS
        {
            set
            {
                this._GOODSTHICKNESS = value;
            }
            get
            {
                return this._GOODSTHICKNESS;
            }
        }
        private string _GOODSWIDTH = string.Empty;
        [ModelDB]
        public string GOODSWIDTH
        {
            set
            {
                this._GOODSWIDTH = value;
            }
            get
            {
                return this._GOODSWIDTH;
            }
        }
        private string _GOODSLENGTH = string.Empty;
        [ModelDB]
        public string GOODSLENGTH
        {
            set
            {
                this._GOODSLENGTH = value;
            }
            get
            {
                return this._GOODSLENGTH;
            }
        }
        /// <summary>
        /// GOODSSLICE and GOODSGRADE are free text with no allowed values defined here.
        /// </summary>
        private string _GOODSSLICE = string.Empty;
        [ModelDB]
        public string GOODSSLICE
        {
            set
            {
                this._GOODSSLICE = value;
            }
            get
            {
                return this._GOODSSLICE;
            }
        }
        private string _GOODSGRADE = string.Empty;
        [ModelDB]
        public string GOODSGRADE
        {
            set
            {
                this._GOODSGRADE = value;
            }
            get
            {
                return this._GOODSGRADE;
            }
        }
        /// <summary>
        /// STACKLOCATION is not tied by this class to STORAGECODE or AREACODE, so the three can
        /// disagree.
        /// </summary>
        private string _STACKLOCATION = string.Empty;
        [ModelDB]
        public string STACKLOCATION
        {
            set
            {
                this._STACKLOCATION = value;
            }
            get
            {
                return this._STACKLOCATION;
            }
        }
        /// <summary>
        /// GOODSPACKACTUAL and GOODSRKSLACTUAL sit beside GOODSPACK and GOODSRKSL as separate
        /// columns. Neither pair is reconciled here, so the values may differ.
        /// </summary>
        private string _GOODSPACKACTUAL = string.Empty;
        [ModelDB]
        public string GOODSPACKACTUAL
        {
            set
            {
                this._GOODSPACKACTUAL = value;
            }
            get
            {
                return this._GOODSPACKACTUAL;
            }
        }
        private string _GOODSRKSLACTUAL = string.Empty;
        [ModelDB]
        public string GOODSRKSLACTUAL
        {
            set
            {
                this._GOODSRKSLACTUAL = value;
            }
            get
            {
                return this._GOODSRKSLACTUAL;
            }
        }
        /// <summary>
        /// ISCHANGE holds a flag-like value as text. The class defines no allowed values for it.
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
        /// <summary>
        /// MARKETVALUE and BANKVALUE are strings. Comparing or totalling them needs parsing, since
        /// a string comparison ranks "900" above "1000".
        /// </summary>
        private string _MARKETVALUE = string.Empty;
        [ModelDB]
        public string MARKETVALUE
        {
            set
            {
                this._MARKETVALUE = value;
            }
            get
            {
                return this._MARKETVALUE;
            }
        }
        private string _BANKVALUE = string.Empty;
        [ModelDB]
        public string BANKVALUE
        {
            set
            {
                this._BANKVALUE = value;
            }
            get
            {
                return this._BANKVALUE;
            }
        }
        /// <summary>
        /// LINENUM is text, so sorting records by it orders "10" before "2". Numeric order needs
        /// the values parsed first.
        /// </summary>
        private string _LINENUM = string.Empty;
        [ModelDB]
        public string LINENUM
        {
            set
            {
                this._LINENUM = value;
            }
            get
            {
                return this._LINENUM;
            }
        }







    }
}
