/*
 * Defines three JSON-serializable data holders: an application bill head bound to the table
 * op_apply, a row of integer counters, and a pair of strings. MsOpApply gives every field a
 * starting value when it is built: a fresh GUID key, dates taken from the local clock, fixed
 * status texts and empty strings, with four date-like strings left null. Many of its properties
 * carry a ModelDBAttribute, sometimes with a ModelDBOprationType; the rest carry none. Apart from
 * the constructor and the bill-number override, members only get and set, so keeping related
 * fields consistent is up to the code that uses them.
 */
using System;
using System.Web;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpApply
{
    /// <summary>
    /// With Newtonsoft.Json, JsonObject with no arguments uses opt-out member serialization. Every
    /// public property, including those inherited from ModelObjectBillHead, is written unless it is
    /// marked to be ignored.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsOpApply : ModelObjectBillHead
    {
        #region 构造方法
        /// <summary>
        /// Field initializers run before this body, so by the time TableName is set to "op_apply",
        /// the GUID key and the clock-based dates below already hold their values.
        /// </summary>
        public MsOpApply()
        {
            TableName = "op_apply";
        }
        #endregion 构造方法

        #region 属性
        /// <summary>
        /// Each new instance gets its own key from Guid.NewGuid in the default "D" format: 36
        /// characters, 32 hex digits in five hyphen-separated groups. Loading or deserializing an
        /// existing bill must overwrite it through the setter, or the object keeps the freshly made
        /// key.
        /// </summary>
        private string _BSNO = Guid.NewGuid().ToString();
        /// <summary>
        /// This is the only property marked IsPrimary and the only one tagged SearchPrimary; every
        /// other tagged property uses Parameter or the attribute's defaults.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.SearchPrimary, IsPrimary = true)]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }
        /// <summary>
        /// Unlike most string fields here it has no initializer, so it starts as null rather than
        /// "".
        /// </summary>
        private string _MASTERNO;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Parameter)]
        public string MASTERNO
        {
            get { return _MASTERNO; }
            set { _MASTERNO = value; }
        }
        /// <summary>
        /// This field has no ModelDBAttribute, unlike the tagged columns around it, and it starts
        /// at decimal zero.
        /// </summary>
        private decimal _timeMark = 0;
        public decimal TimeMark
        {
            get { return _timeMark; }
            set { _timeMark = value; }
        }
        /// <summary>
        /// This text field and the BSSTATUS flag are independent fields. Nothing in this class
        /// rewrites the text when the flag changes, so a new object has BSSTATUS false and
        /// BSSTATUSREF "未锁定" only because of the two defaults.
        /// </summary>
        private string _BSSTATUSREF = "未锁定";
        /// <summary>
        /// The field starts as false, the bool default, with no initializer. This property is
        /// tagged Parameter, like MASTERNO, INPUTBY and the other status and date fields.
        /// </summary>
        private bool _BSSTATUS;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Parameter)]
        public bool BSSTATUS
        {
            get { return _BSSTATUS; }
            set { _BSSTATUS = value; }
        }
        /// <summary>
        /// This property has no ModelDBAttribute, while its flag BSSTATUS is tagged Parameter.
        /// </summary>
        public string BSSTATUSREF
        {
            get { return _BSSTATUSREF; }
            set { _BSSTATUSREF = value; }
        }
        /// <summary>
        /// This mirrors the BSSTATUS pair: a Parameter-tagged bool flag plus an untagged text field
        /// that starts as "未锁定" and is not tied to the flag by any code here.
        /// </summary>
        private string _FEESTATUSREF = "未锁定";
        private bool _FEESTATUS;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Parameter)]
        public bool FEESTATUS
        {
            get { return _FEESTATUS; }
            set { _FEESTATUS = value; }
        }
        public string FEESTATUSREF
        {
            get { return _FEESTATUSREF; }
            set { _FEESTATUSREF = value; }
        }
        /// <summary>
        /// This property and CRFEESTATUS start as empty strings and carry no ModelDBAttribute.
        /// </summary>
        private string _DRFEESTATUS = "";
        public string DRFEESTATUS
        {
            get { return _DRFEESTATUS; }
            set { _DRFEESTATUS = value; }
        }
        private string _CRFEESTATUS = "";
        public string CRFEESTATUS
        {
            get { return _CRFEESTATUS; }
            set { _CRFEESTATUS = value; }
        }
        /// <summary>
        /// The field starts with the fixed text "无状态" instead of an empty string, so checks for ""
        /// will not match a new object.
        /// </summary>
        private string _MANIFESTSTATUS = "无状态";
        public string MANIFESTSTATUS
        {
            get { return _MANIFESTSTATUS; }
            set { _MANIFESTSTATUS = value; }
        }
        /// <summary>
        /// This holds the full local date and time, including the time of day, at the moment the
        /// object is built. It is captured again for every instance, so two objects built at
        /// different times start with different values.
        /// </summary>
        private DateTime _BSDATE = System.DateTime.Now;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Parameter)]
        public DateTime BSDATE
        {
            get { return _BSDATE; }
            set { _BSDATE = value; }
        }
        /// <summary>
        /// This is a text value, not a DateTime, formatted as "yyyy-MM": a four-digit year, a
        /// hyphen and a two-digit month, seven characters in all. ToString uses the current thread
        /// culture, so the year comes from that culture's calendar.
        /// </summary>
        private string _ACCDATE = System.DateTime.Now.ToString("yyyy-MM");
        [ModelDBAttribute]
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }
        /// <summary>
        /// This is the local date at construction as "yyyy-MM-dd", ten characters, with no time
        /// part. CUSTOMDATE starts the same way.
        /// </summary>
        private string _OPDATE = System.DateTime.Now.ToString("yyyy-MM-dd");
        [ModelDBAttribute]
        public string OPDATE
        {
            get { return _OPDATE; }
            set { _OPDATE = value; }
        }
        private string _MBLNO = "";
        [ModelDBAttribute]
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }
        private string _HBLNO = "";
        [ModelDBAttribute]
        public string HBLNO
        {
            get { return _HBLNO; }
            set { _HBLNO = value; }
        }
        /// <summary>
        /// CUSTNO carries ModelDBAttribute while BSCUSTNO below does not. Only the tagged one is
        /// described to the attribute's readers.
        /// </summary>
        private string _CUSTNO = "";
        [ModelDBAttribute]
        public string CUSTNO
        {
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }
        private string _BSCUSTNO = "";
        public string BSCUSTNO
        {
            get { return _BSCUSTNO; }
            set { _BSCUSTNO = value; }
        }

        private string _CUSTOMERNAME = "";
        [ModelDBAttribute]
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }
        private string _BSTYPE = "";
        [ModelDBAttribute]
        public string BSTYPE
        {
            get { return _BSTYPE; }
            set { _BSTYPE = value; }
        }
        /// <summary>
        /// This is an untagged companion to the tagged BSTYPE. Nothing here derives it from BSTYPE,
        /// so it stays "" unless set.
        /// </summary>
        private string _BSTYPEREF = "";
        public string BSTYPEREF
        {
            get { return _BSTYPEREF; }
            set { _BSTYPEREF = value; }
        }
        private string _VESSEL = "";
        [ModelDBAttribute]
        public string VESSEL
        {
            get { return _VESSEL; }
            set { _VESSEL = value; }
        }
        private string _VOYNO = "";
        [ModelDBAttribute]
        public string VOYNO
        {
            get { return _VOYNO; }
            set { _VOYNO = value; }
        }
        /// <summary>
        /// The four schedule and clearance date strings (ETD, ETA, INSPECTIONDATE, CLEARCUSTOMDATE)
        /// start as null, while the other date strings start with today's date. Code reading them
        /// must handle null, not just "".
        /// </summary>
        private string _ETD = null;
        [ModelDBAttribute]
        public string ETD
        {
            get { return _ETD; }
            set { _ETD = value; }
        }
        private string _ETA = null;
        [ModelDBAttribute]
        public string ETA
        {
            get { return _ETA; }
            set { _ETA = value; }
        }
        private string _PORTLOAD = "";
        [ModelDBAttribute]
        public string PORTLOAD
        {
            get { return _PORTLOAD; }
            set { _PORTLOAD = value; }
        }
        private string _PORTDISCHARGE = "";
        [ModelDBAttribute]
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }
        /// <summary>
        /// This is one of the few strings tagged Parameter instead of the default attribute. It
        /// starts as "" and nothing here fills it in.
        /// </summary>
        private string _INPUTBY = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.Parameter)]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }
        private string _OP = "";
        [ModelDBAttribute]
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }
        private string _SALE = "";
        [ModelDBAttribute]
        public string SALE
        {
            get { return _SALE; }
            set { _SALE = value; }
        }
        private string _CUSTOMSER = "";
        [ModelDBAttribute]
        public string CUSTOMSER
        {
            get { return _CUSTOMSER; }
            set { _CUSTOMSER = value; }
        }
        private string _BSSOURCE = "";
        [ModelDBAttribute]
        public string BSSOURCE
        {
            get { return _BSSOURCE; }
            set { _BSSOURCE = value; }
        }
        private string _BSSOURCEDETAIL = "";
        [ModelDBAttribute]
        public string BSSOURCEDETAIL
        {
            get { return _BSSOURCEDETAIL; }
            set { _BSSOURCEDETAIL = value; }
        }
        private string _CORPID = "";
        [ModelDBAttribute]
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }
        private string _SALEDEPT = "";
        [ModelDBAttribute]
        public string SALEDEPT
        {
            get { return _SALEDEPT; }
            set { _SALEDEPT = value; }
        }
        /// <summary>
        /// The quantity fields PKGS, KGS, NETWEIGHT and CBM are decimals that start at 0. The
        /// explicit "= 0" is the same as the decimal default.
        /// </summary>
        private decimal _PKGS = 0;
        [ModelDBAttribute]
        public decimal PKGS
        {
            get { return _PKGS; }
            set { _PKGS = value; }
        }
        private decimal _KGS = 0;
        [ModelDBAttribute]
        public decimal KGS
        {
            get { return _KGS; }
            set { _KGS = value; }
        }
        private decimal _NETWEIGHT = 0;
        [ModelDBAttribute]
        public decimal NETWEIGHT
        {
            get { return _NETWEIGHT; }
            set { _NETWEIGHT = value; }
        }
        private decimal _CBM = 0;
        [ModelDBAttribute]
        public decimal CBM
        {
            get { return _CBM; }
            set { _CBM = value; }
        }
        private string _CUSTOMNO = "";
        [ModelDBAttribute]
        public string CUSTOMNO
        {
            get { return _CUSTOMNO; }
            set { _CUSTOMNO = value; }
        }
        /// <summary>
        /// Unlike BSCUSTNO, this "BS"-prefixed field is tagged with ModelDBAttribute.
        /// </summary>
        private string _BSCUSTOMNO = "";
        [ModelDBAttribute]
        public string BSCUSTOMNO
        {
            get { return _BSCUSTOMNO; }
            set { _BSCUSTOMNO = value; }
        }
        /// <summary>
        /// This starts as today's local date in "yyyy-MM-dd" form, using the same culture-dependent
        /// formatting as OPDATE.
        /// </summary>
        private string _CUSTOMDATE = System.DateTime.Now.ToString("yyyy-MM-dd");
        [ModelDBAttribute]
        public string CUSTOMDATE
        {
            get { return _CUSTOMDATE; }
            set { _CUSTOMDATE = value; }
        }
        private string _INSPECTIONNO = "";
        [ModelDBAttribute]
        public string INSPECTIONNO
        {
            get { return _INSPECTIONNO; }
            set { _INSPECTIONNO = value; }
        }
        /// <summary>
        /// This starts as null, like ETD, ETA and CLEARCUSTOMDATE, instead of a date string.
        /// </summary>
        private string _INSPECTIONDATE = null;
        [ModelDBAttribute]
        public string INSPECTIONDATE
        {
            get { return _INSPECTIONDATE; }
            set { _INSPECTIONDATE = value; }
        }
        private string _INVNO = "";
        [ModelDBAttribute]
        public string INVNO
        {
            get { return _INVNO; }
            set { _INVNO = value; }
        }
        private string _CONTRACTNO = "";
        [ModelDBAttribute]
        public string CONTRACTNO
        {
            get { return _CONTRACTNO; }
            set { _CONTRACTNO = value; }
        }
        private string _ARCOUNTRY = "";
        [ModelDBAttribute]
        public string ARCOUNTRY
        {
            get { return _ARCOUNTRY; }
            set { _ARCOUNTRY = value; }
        }
        private string _GOODSOURCE = "";
        [ModelDBAttribute]
        public string GOODSOURCE
        {
            get { return _GOODSOURCE; }
            set { _GOODSOURCE = value; }
        }
        private string _DOCNO = "";
        [ModelDBAttribute]
        public string DOCNO
        {
            get { return _DOCNO; }
            set { _DOCNO = value; }
        }
        private string _TRADETYPE = "";
        [ModelDBAttribute]
        public string TRADETYPE
        {
            get { return _TRADETYPE; }
            set { _TRADETYPE = value; }
        }
        private string _REMARK = "";
        [ModelDBAttribute]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }
        private string _BOOKNO = "";
        [ModelDBAttribute]
        public string BOOKNO
        {
            get { return _BOOKNO; }
            set { _BOOKNO = value; }
        }
        private string _BYCUSTOM = "";
        [ModelDBAttribute]
        public string BYCUSTOM
        {
            get { return _BYCUSTOM; }
            set { _BYCUSTOM = value; }
        }
        private string _ENTERP = "";
        [ModelDBAttribute]
        public string ENTERP
        {
            get { return _ENTERP; }
            set { _ENTERP = value; }
        }
        private string _ENTERPID = "";
        [ModelDBAttribute]
        public string ENTERPID
        {
            get { return _ENTERPID; }
            set { _ENTERPID = value; }
        }
        private string _CLEARCUSTOMDATE = null;
        [ModelDBAttribute]
        public string CLEARCUSTOMDATE
        {
            get { return _CLEARCUSTOMDATE; }
            set { _CLEARCUSTOMDATE = value; }
        }
        private string _INSPECTSERVICE = "";
        [ModelDBAttribute]
        public string INSPECTSERVICE
        {
            get { return _INSPECTSERVICE; }
            set { _INSPECTSERVICE = value; }
        }
        /// <summary>
        /// This bool is tagged with the default ModelDBAttribute, unlike BSSTATUS and FEESTATUS,
        /// which use Parameter.
        /// </summary>
        private bool _ISMOREGOOD = false;
        [ModelDBAttribute]
        public bool ISMOREGOOD
        {
            get { return _ISMOREGOOD; }
            set { _ISMOREGOOD = value; }
        }
        //报关票数
        private int _customsnum = 1;
        /// <summary>
        /// This int starts at 1 here, while the property of the same name in MsOpApplySum starts at
        /// 0.
        /// </summary>
        [ModelDBAttribute]
        public int CUSTOMSNUM
        {
            get { return _customsnum; }
            set { _customsnum = value; }
        }
        /// <summary>
        /// Sixteen numbered slots, IsSERVICE1 to IsSERVICE16, are strings that start as the text
        /// "0", not bools or ints, and each carries ModelDBAttribute. Code that tests them compares
        /// text, so a value like "1" or "0" is matched as a string.
        /// </summary>
        private string _IsSERVICE1 = "0";
        [ModelDBAttribute]
        public string IsSERVICE1
        {
            get { return _IsSERVICE1; }
            set { _IsSERVICE1 = value; }
        }
        private string _IsSERVICE2 = "0";
        [ModelDBAttribute]
        public string IsSERVICE2
        {
            get { return _IsSERVICE2; }
            set { _IsSERVICE2 = value; }
        }
        private string _IsSERVICE3 = "0";
        [ModelDBAttribute]
        public string IsSERVICE3
        {
            get { return _IsSERVICE3; }
            set { _IsSERVICE3 = value; }
        }
        private string _IsSERVICE4 = "0";
        [ModelDBAttribute]
        public string IsSERVICE4
        {
            get { return _IsSERVICE4; }
            set { _IsSERVICE4 = value; }
        }
        private string _IsSERVICE5 = "0";
        [ModelDBAttribute]
        public string IsSERVICE5
        {
            get { return _IsSERVICE5; }
            set { _IsSERVICE5 = value; }
        }
        private string _IsSERVICE6 = "0";
        [ModelDBAttribute]
        public string IsSERVICE6
        {
            get { return _IsSERVICE6; }
            set { _IsSERVICE6 = value; }
        }
        private string _IsSERVICE7 = "0";
        [ModelDBAttribute]
        public string IsSERVICE7
        {
            get { return _IsSERVICE7; }
            set { _IsSERVICE7 = value; }
        }
        private string _IsSERVICE8 = "0";
        [ModelDBAttribute]
        public string IsSERVICE8
        {
            get { return _IsSERVICE8; }
            set { _IsSERVICE8 = value; }
        }
        private string _IsSERVICE9 = "0";
        [ModelDBAttribute]
        public string IsSERVICE9
        {
            get { return _IsSERVICE9; }
            set { _IsSERVICE9 = value; }
        }
        private string _IsSERVICE10 = "0";
        [ModelDBAttribute]
        public string IsSERVICE10
        {
            get { return _IsSERVICE10; }
            set { _IsSERVICE10 = value; }
        }
        private string _IsSERVICE11 = "0";
        [ModelDBAttribute]
        public string IsSERVICE11
        {
            get { return _IsSERVICE11; }
            set { _IsSERVICE11 = value; }
        }
        private string _IsSERVICE12 = "0";
        [ModelDBAttribute]
        public string IsSERVICE12
        {
            get { return _IsSERVICE12; }
            set { _IsSERVICE12 = value; }
        }
        private string _IsSERVICE13 = "0";
        [ModelDBAttribute]
        public string IsSERVICE13
        {
            get { return _IsSERVICE13; }
            set { _IsSERVICE13 = value; }
        }
        private string _IsSERVICE14 = "0";
        [ModelDBAttribute]
        public string IsSERVICE14
        {
            get { return _IsSERVICE14; }
            set { _IsSERVICE14 = value; }
        }
        private string _IsSERVICE15 = "0";
        [ModelDBAttribute]
        public string IsSERVICE15
        {
            get { return _IsSERVICE15; }
            set { _IsSERVICE15 = value; }
        }
        private string _IsSERVICE16 = "0";
        [ModelDBAttribute]
        public string IsSERVICE16
        {
            get { return _IsSERVICE16; }
            set { _IsSERVICE16 = value; }
        }

        /// <summary>
        /// Sixteen untagged strings, SERVICE1 to SERVICE16, start as "". They share their numbering
        /// with the IsSERVICE slots, but no code here links a slot to its string.
        /// </summary>
        private string _SERVICE1 = "";
        public string SERVICE1
        {
            get { return _SERVICE1; }
            set { _SERVICE1 = value; }
        }
        private string _SERVICE2 = "";
        public string SERVICE2
        {
            get { return _SERVICE2; }
            set { _SERVICE2 = value; }
        }
        private string _SERVICE3 = "";
        public string SERVICE3
        {
            get { return _SERVICE3; }
            set { _SERVICE3 = value; }
        }
        private string _SERVICE4 = "";
        public string SERVICE4
        {
            get { return _SERVICE4; }
            set { _SERVICE4 = value; }
        }
        private string _SERVICE5 = "";
        public string SERVICE5
        {
            get { return _SERVICE5; }
            set { _SERVICE5 = value; }
        }
        private string _SERVICE6 = "";
        public string SERVICE6
        {
            get { return _SERVICE6; }
            set { _SERVICE6 = value; }
        }
        private string _SERVICE7 = "";
        public string SERVICE7
        {
            get { return _SERVICE7; }
            set { _SERVICE7 = value; }
        }
        private string _SERVICE8 = "";
        public string SERVICE8
        {
            get { return _SERVICE8; }
            set { _SERVICE8 = value; }
        }
        private string _SERVICE9 = "";
        public string SERVICE9
        {
            get { return _SERVICE9; }
            set { _SERVICE9 = value; }
        }
        private string _SERVICE10 = "";
        public string SERVICE10
        {
            get { return _SERVICE10; }
            set { _SERVICE10 = value; }
        }
        private string _SERVICE11 = "";
        public string SERVICE11
        {
            get { return _SERVICE11; }
            set { _SERVICE11 = value; }
        }
        private string _SERVICE12 = "";
        public string SERVICE12
        {
            get { return _SERVICE12; }
            set { _SERVICE12 = value; }
        }
        private string _SERVICE13 = "";
        public string SERVICE13
        {
            get { return _SERVICE13; }
            set { _SERVICE13 = value; }
        }
        private string _SERVICE14 = "";
        public string SERVICE14
        {
            get { return _SERVICE14; }
            set { _SERVICE14 = value; }
        }
        private string _SERVICE15 = "";
        public string SERVICE15
        {
            get { return _SERVICE15; }
            set { _SERVICE15 = value; }
        }
        private string _SERVICE16 = "";
        public string SERVICE16
        {
            get { return _SERVICE16; }
            set { _SERVICE16 = value; }
        }
        /// <summary>
        /// The backing field is lower-case, unlike most fields in this class, but it is exposed as
        /// the tagged property TRADETERM like the others.
        /// </summary>
        private string _tradeterm = "";
        [ModelDBAttribute]
        public string TRADETERM
        {
            get { return _tradeterm; }
            set { _tradeterm = value; }
        }
        /// <summary>
        /// This untagged string starts as "". It is a plain carrier with no link to any other field
        /// here.
        /// </summary>
        private string _ISPRINTPR = "";

        public string ISPRINTPR
        {
            get { return _ISPRINTPR; }
            set { _ISPRINTPR = value; }
        }

        #endregion 属性

        /// <summary>
        /// This overrides the ModelObjectBillHead member to report the bill-number field name. The
        /// returned text "BsNo" matches the key property BSNO only when letter case is ignored.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }
    }

    /// <summary>
    /// This class has the same JSON setup and base class as MsOpApply, but it sets no TableName and
    /// none of its properties carry ModelDBAttribute. It holds plain counters.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsOpApplySum : ModelObjectBillHead
    {
        #region 属性
        /// <summary>
        /// This int counter starts at 0. Nothing in this class computes or increments it; callers
        /// set it directly.
        /// </summary>
        private int _nobill = 0;
        public int NOBILL
        {
            get { return _nobill; }
            set { _nobill = value; }
        }
        /// <summary>
        /// This has the same name as the MsOpApply property but starts at 0 instead of 1, so a new
        /// summary reports zero.
        /// </summary>
        private int _customsnum = 0;
        public int CUSTOMSNUM
        {
            get { return _customsnum; }
            set { _customsnum = value; }
        }
        /// <summary>
        /// SERVICE1 to SERVICE16 here are ints starting at 0, while the same names in MsOpApply are
        /// strings. Copying between the two classes by property name needs a conversion.
        /// </summary>
        private int _SERVICE1 = 0;
        public int SERVICE1
        {
            get { return _SERVICE1; }
            set { _SERVICE1 = value; }
        }
        private int _SERVICE2 = 0;
        public int SERVICE2
        {
            get { return _SERVICE2; }
            set { _SERVICE2 = value; }
        }
        private int _SERVICE3 = 0;
        public int SERVICE3
        {
            get { return _SERVICE3; }
            set { _SERVICE3 = value; }
        }
        private int _SERVICE4 = 0;
        public int SERVICE4
        {
            get { return _SERVICE4; }
            set { _SERVICE4 = value; }
        }
        private int _SERVICE5 = 0;
        public int SERVICE5
        {
            get { return _SERVICE5; }
            set { _SERVICE5 = value; }
        }
        private int _SERVICE6 = 0;
        public int SERVICE6
        {
            get { return _SERVICE6; }
            set { _SERVICE6 = value; }
        }
        private int _SERVICE7 = 0;
        public int SERVICE7
        {
            get { return _SERVICE7; }
            set { _SERVICE7 = value; }
        }
        private int _SERVICE8 = 0;
        public int SERVICE8
        {
            get { return _SERVICE8; }
            set { _SERVICE8 = value; }
        }
        private int _SERVICE9 = 0;
        public int SERVICE9
        {
            get { return _SERVICE9; }
            set { _SERVICE9 = value; }
        }
        private int _SERVICE10 = 0;
        public int SERVICE10
        {
            get { return _SERVICE10; }
            set { _SERVICE10 = value; }
        }
        private int _SERVICE11 = 0;
        public int SERVICE11
        {
            get { return _SERVICE11; }
            set { _SERVICE11 = value; }
        }
        private int _SERVICE12 = 0;
        public int SERVICE12
        {
            get { return _SERVICE12; }
            set { _SERVICE12 = value; }
        }
        private int _SERVICE13 = 0;
        public int SERVICE13
        {
            get { return _SERVICE13; }
            set { _SERVICE13 = value; }
        }
        private int _SERVICE14 = 0;
        public int SERVICE14
        {
            get { return _SERVICE14; }
            set { _SERVICE14 = value; }
        }
        private int _SERVICE15 = 0;
        public int SERVICE15
        {
            get { return _SERVICE15; }
            set { _SERVICE15 = value; }
        }
        private int _SERVICE16 = 0;
        public int SERVICE16
        {
            get { return _SERVICE16; }
            set { _SERVICE16 = value; }
        }
        #endregion 属性
    }

    /// <summary>
    /// This class derives from ModelObjectBase rather than ModelObjectBillHead, so it has no
    /// bill-number override and sets no table name. Its two strings are plain carriers without
    /// attributes.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class ENTERP : ModelObjectBase
    {
        #region 属性

        /// <summary>
        /// Both fields start as string.Empty, so a fresh object serializes empty strings, not
        /// nulls.
        /// </summary>
        private string _CUSTOMER = string.Empty;
        public string CUSTOMER
        {
            get { return _CUSTOMER; }
            set { _CUSTOMER = value; }
        }


        /// <summary>
        /// This has the same name as the tagged ENTERPID property in MsOpApply. It is a separate,
        /// untagged property with no link to that one.
        /// </summary>
        private string _ENTERPID = string.Empty;
        public string ENTERPID
        {
            get { return _ENTERPID; }
            set { _ENTERPID = value; }
        }
        #endregion 属性
    }

}
