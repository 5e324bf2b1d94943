/*
 * Holds one record for the table op_ctnapply as a flat set of values: goods and port details,
 * container counts, customer and factory data, goods attributes, day and rate figures, cost totals
 * and three separate groups of audit fields. The class derives from ModelObjectBillHead, fixes
 * TableName in its constructor, and marks a subset of its properties with ModelDB, one of them as
 * primary key. The three item classes beside it derive from ModelObjectBillBody and each carry a
 * LINKGID and ITEMSNO. No property does anything beyond storing its value, so callers own every
 * check and every figure that depends on another.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcContainer.Models.MsOpCtnApply
{
    /// <summary>
    /// Newtonsoft's [JsonObject] with default member serialization is opt-out, so every public
    /// property below is read and written by the JSON serializer, including those without ModelDB;
    /// the ModelDB-flagged set and the JSON shape are independent lists.
    /// </summary>
    [JsonObject]
    public class OpCtnApply : ModelObjectBillHead
    {
        #region 字段定义：

        /// <summary>
        /// Each new instance gets a fresh GUID string in the 36-character hyphenated form;
        /// deserialization or the setter replaces it afterwards, so two objects read from the same
        /// JSON share a GID while two built with new() differ barring a GUID collision.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        private string _BSNO;
        /// <summary>
        /// Dates and times in this class (BSDATE, PLANCTNDATE, INPUTTIME and the audit times) are
        /// plain strings, so no format is parsed or enforced and an empty or malformed value is
        /// kept as given.
        /// </summary>
        private string _BSDATE;
        private string _SALE;
        private string _BSSTATUS;
        private string _OP;
        private string _GOODSNAME;
        private string _GOODTYPE;
        private string _PORTLOAD;
        private string _PORTDISCHARGE;
        private string _CTNALL;
        /// <summary>
        /// CTNNUM is an int that defaults to 0, while CTNNUMS further down is a separate string
        /// with no ModelDB attribute; nothing in the class links the two.
        /// </summary>
        private int _CTNNUM;
        /// <summary>
        /// Booleans here default to false, and a JSON payload that omits them leaves them false, so
        /// an unset flag cannot be told apart from an explicit false.
        /// </summary>
        private bool _ISOWNERBOOKING;
        private string _CUSTOMERNAME;
        private string _FACTORYNAME;
        private string _FACTORYADDR;
        private string _PLANCTNDATE;
        private string _REMARKS;
        private string _INPUTBY;
        private string _INPUTBYREF;
        private string _CTNNUMS;
        private string _INPUTTIME;
        private bool _ISGOODSNAMESAME;
        private string _PREGOODSNAME;
        private string _CURGOODSNAME;
        private string _PRODUCTGOODSNAME;
        private string _PH;
        private string _DENSITY;
        private string _UNNO;
        private string _DCLASS;
        private string _SDCLASS;
        private string _PACKINGGROUP;
        private bool _ISPOLLUTEOCEAN;
        private string _MELTINGPOINT;
        private string _BOILINGPOINT;
        private string _FLASHPOINT;
        private string _IMDG;
        /// <summary>
        /// AUDITSTATUS, COSTAUDITSTATUS and MNGAUDITSTATUS all start as "未提交" on a new instance
        /// while their matching BY, BYREF and TIME fields start null; code testing for the initial
        /// state must compare against that exact literal.
        /// </summary>
        private string _AUDITSTATUS = "未提交";
        private string _AUDITBY;
        private string _AUDITBYREF;
        private string _AUDITTIME; 
        private string _AUDITRESULT;
        private string _AGENTINPUTBY;
        /// <summary>
        /// These decimals start at the default 0 with scale 0, whereas COSTRMB, COSTUSD and COSTTTL
        /// are set to 0.00m, which keeps two decimal places: under the invariant culture
        /// COSTRMB.ToString() on a fresh object yields "0.00" but CYCLEDAYS.ToString() yields "0".
        /// </summary>
        private decimal _CYCLEDAYS;
        private decimal _CHANGERATE;
        private decimal _FULL_CTN_FREE_STORAGE_DAY;
        private decimal _FULL_CTN_OVER_STORAGE_RATE;
        private decimal _CLEAR_CTN_FREE_STORAGE_DAY;
        private decimal _CLEAR_CTN_OVER_STORAGE_RATE;
        private decimal _NO_CLEAR_CTN_FREE_STORAGE_DAY;
        private decimal _NO_CLEAR_CTN_OVER_STORAGE_RATE;
        private decimal _CTN_PRICE;
        private decimal _CTN_INCOME;
        private decimal _LOAD_FREE_USECTNE_DAY;
        private decimal _LOAD_OVER_USECTNE_RATE;
        private decimal _DEST_FREE_USECTNE_DAY;
        private decimal _DEST_OVER_USECTNE_RATE;
        private decimal _SLOAD_FREE_USECTNE_DAY;
        private decimal _SLOAD_OVER_USECTNE_RATE;
        private decimal _SDEST_FREE_USECTNE_DAY;
        private decimal _SDEST_OVER_USECTNE_RATE;
        private decimal _COSTRMB = 0.00m;
        private decimal _COSTUSD = 0.00m;
        private decimal _COSTTTL = 0.00m;
        private string _COSTAUDITSTATUS = "未提交";
        private string _COSTAUDITBY;
        private string _COSTAUDITBYREF;
        private string _COSTAUDITTIME;
        private string _COSTAUDITRESULT;
        private string _COMPANYID;
        private string _MNGAUDITSTATUS = "未提交";
        private string _MNGAUDITBY;
        private string _MNGAUDITBYREF;
        private string _MNGAUDITTIME;
        private string _AGENTNAME;
        private string _MNGAUDITRESULT = "";
        #endregion

        #region 属性定义：

        /// <summary>
        /// GID is the only property with IsPrimary = true and the only one with MDBType = All; the
        /// bare [ModelDB] entries leave MDBType at its default, and INPUTBY, INPUTTIME and
        /// COMPANYID use ForInput instead.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            // The setter accepts any string, null included, so the generated GID can be replaced
            // and nothing in this class prevents two instances from holding the same one.
            set { _GID = value; }
        }
        [ModelDB]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }
        [ModelDB]
        public string BSDATE
        {
            get { return _BSDATE; }
            set { _BSDATE = value; }
        }
        [ModelDB]
        public string SALE
        {
            get { return _SALE; }
            set { _SALE = value; }
        }

        /// <summary>
        /// BSSTATUS carries no ModelDB attribute, unlike its neighbours SALE and OP, yet it is
        /// still serialized to JSON.
        /// </summary>
        public string BSSTATUS
        {
            get { return _BSSTATUS; }
            set { _BSSTATUS = value; }
        }
        [ModelDB]
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }
        [ModelDB]
        public string GOODSNAME
        {
            get { return _GOODSNAME; }
            set { _GOODSNAME = value; }
        }
        [ModelDB]
        public string GOODTYPE
        {
            get { return _GOODTYPE; }
            set { _GOODTYPE = value; }
        }
        [ModelDB]
        public string PORTLOAD
        {
            get { return _PORTLOAD; }
            set { _PORTLOAD = value; }
        }
        [ModelDB]
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }
        [ModelDB]
        public string CTNALL
        {
            get { return _CTNALL; }
            set { _CTNALL = value; }
        }

        [ModelDB]
        public int CTNNUM
        {
            get { return _CTNNUM; }
            set { _CTNNUM = value; }
        }

        [ModelDB]
        public bool ISOWNERBOOKING
        {
            get { return _ISOWNERBOOKING; }
            set { _ISOWNERBOOKING = value; }
        }
        [ModelDB]
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }
        [ModelDB]
        public string FACTORYNAME
        {
            get { return _FACTORYNAME; }
            set { _FACTORYNAME = value; }
        }
        [ModelDB]
        public string FACTORYADDR
        {
            get { return _FACTORYADDR; }
            set { _FACTORYADDR = value; }
        }
        [ModelDB]
        public string PLANCTNDATE
        {
            get { return _PLANCTNDATE; }
            set { _PLANCTNDATE = value; }
        }
        [ModelDB]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
        /// <summary>
        /// INPUTBY and INPUTTIME carry the ForInput flag, while INPUTBYREF right after has no
        /// ModelDB attribute at all.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.ForInput)]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }

        public string INPUTBYREF
        {
            get { return _INPUTBYREF; }
            set { _INPUTBYREF = value; }
        }

        public string CTNNUMS
        {
            get { return _CTNNUMS; }
            set { _CTNNUMS = value; }
        }

        [ModelDB(MDBType = ModelDBOprationType.ForInput)]
        public string INPUTTIME
        {
            get { return _INPUTTIME; }
            set { _INPUTTIME = value; }
        }

        /// <summary>
        /// From here through MNGAUDITRESULT, only the four S-prefixed day and rate properties and
        /// COMPANYID carry ModelDB; the goods attributes, audit groups, cost figures and the LOAD_
        /// and DEST_ counterparts of the S-prefixed properties have none.
        /// </summary>
        public bool ISGOODSNAMESAME
        {
            get { return _ISGOODSNAMESAME; }
            set { _ISGOODSNAMESAME = value; }
        }
        public string PREGOODSNAME
        {
            get { return _PREGOODSNAME; }
            set { _PREGOODSNAME = value; }
        }
        public string CURGOODSNAME
        {
            get { return _CURGOODSNAME; }
            set { _CURGOODSNAME = value; }
        }
        public string PRODUCTGOODSNAME
        {
            get { return _PRODUCTGOODSNAME; }
            set { _PRODUCTGOODSNAME = value; }
        }
        /// <summary>
        /// PH, DENSITY, MELTINGPOINT, BOILINGPOINT and FLASHPOINT are strings rather than numbers,
        /// so no range or unit is checked and any comparison on them is textual.
        /// </summary>
        public string PH
        {
            get { return _PH; }
            set { _PH = value; }
        }
        public string DENSITY
        {
            get { return _DENSITY; }
            set { _DENSITY = value; }
        }
        public string UNNO
        {
            get { return _UNNO; }
            set { _UNNO = value; }
        }
        public string DCLASS
        {
            get { return _DCLASS; }
            set { _DCLASS = value; }
        }
        public string SDCLASS
        {
            get { return _SDCLASS; }
            set { _SDCLASS = value; }
        }
        public string PACKINGGROUP
        {
            get { return _PACKINGGROUP; }
            set { _PACKINGGROUP = value; }
        }
        public bool ISPOLLUTEOCEAN
        {
            get { return _ISPOLLUTEOCEAN; }
            set { _ISPOLLUTEOCEAN = value; }
        }
        public string MELTINGPOINT
        {
            get { return _MELTINGPOINT; }
            set { _MELTINGPOINT = value; }
        }
        public string BOILINGPOINT
        {
            get { return _BOILINGPOINT; }
            set { _BOILINGPOINT = value; }
        }
        public string FLASHPOINT
        {
            get { return _FLASHPOINT; }
            set { _FLASHPOINT = value; }
        }
        public string IMDG
        {
            get { return _IMDG; }
            set { _IMDG = value; }
        }
        public string AUDITSTATUS
        {
            get { return _AUDITSTATUS; }
            set { _AUDITSTATUS = value; }
        }
        public string AUDITBY
        {
            get { return _AUDITBY; }
            set { _AUDITBY = value; }
        }
        public string AUDITBYREF
        {
            get { return _AUDITBYREF; }
            set { _AUDITBYREF = value; }
        }

        public string AUDITTIME
        {
            get { return _AUDITTIME; }
            set { _AUDITTIME = value; }
        }

        public string AUDITRESULT
        {
            get { return _AUDITRESULT; }
            set { _AUDITRESULT = value; }
        }

        public string AGENTINPUTBY
        {
            get { return _AGENTINPUTBY; }
            set { _AGENTINPUTBY = value; }
        }
        /// <summary>
        /// CYCLEDAYS and CHANGERATE accept any decimal, zero and negative values included, with no
        /// range check.
        /// </summary>
        public decimal CYCLEDAYS
        {
            get { return _CYCLEDAYS; }
            set { _CYCLEDAYS = value; }
        }
        public decimal CHANGERATE
        {
            get { return _CHANGERATE; }
            set { _CHANGERATE = value; }
        }
        /// <summary>
        /// The day values in these pairs are decimal rather than int, so fractional values such as
        /// 2.5 are accepted; each day and rate value is independent, with no computation tying them
        /// together.
        /// </summary>
        public decimal FULL_CTN_FREE_STORAGE_DAY
        {
            get { return _FULL_CTN_FREE_STORAGE_DAY; }
            set { _FULL_CTN_FREE_STORAGE_DAY = value; }
        }
        public decimal FULL_CTN_OVER_STORAGE_RATE
        {
            get { return _FULL_CTN_OVER_STORAGE_RATE; }
            set { _FULL_CTN_OVER_STORAGE_RATE = value; }
        }

        public decimal CLEAR_CTN_FREE_STORAGE_DAY
        {
            get { return _CLEAR_CTN_FREE_STORAGE_DAY; }
            set { _CLEAR_CTN_FREE_STORAGE_DAY = value; }
        }

        public decimal CLEAR_CTN_OVER_STORAGE_RATE
        {
            get { return _CLEAR_CTN_OVER_STORAGE_RATE; }
            set { _CLEAR_CTN_OVER_STORAGE_RATE = value; }
        }

        public decimal NO_CLEAR_CTN_FREE_STORAGE_DAY
        {
            get { return _NO_CLEAR_CTN_FREE_STORAGE_DAY; }
            set { _NO_CLEAR_CTN_FREE_STORAGE_DAY = value; }
        }

        public decimal NO_CLEAR_CTN_OVER_STORAGE_RATE
        {
            get { return _NO_CLEAR_CTN_OVER_STORAGE_RATE; }
            set { _NO_CLEAR_CTN_OVER_STORAGE_RATE = value; }
        }

        public decimal CTN_PRICE
        {
            get { return _CTN_PRICE; }
            set { _CTN_PRICE = value; }
        }

        public decimal CTN_INCOME
        {
            get { return _CTN_INCOME; }
            set { _CTN_INCOME = value; }
        }
        public decimal LOAD_FREE_USECTNE_DAY
        {
            get { return _LOAD_FREE_USECTNE_DAY; }
            set { _LOAD_FREE_USECTNE_DAY = value; }
        }
        public decimal LOAD_OVER_USECTNE_RATE
        {
            get { return _LOAD_OVER_USECTNE_RATE; }
            set { _LOAD_OVER_USECTNE_RATE = value; }
        }
        public decimal DEST_FREE_USECTNE_DAY
        {
            get { return _DEST_FREE_USECTNE_DAY; }
            set { _DEST_FREE_USECTNE_DAY = value; }
        }
        public decimal DEST_OVER_USECTNE_RATE
        {
            get { return _DEST_OVER_USECTNE_RATE; }
            set { _DEST_OVER_USECTNE_RATE = value; }
        }

        /// <summary>
        /// These four S-prefixed properties carry [ModelDB] while the LOAD_ and DEST_ ones above do
        /// not, so the two groups are flagged differently even though both appear in the JSON.
        /// </summary>
        [ModelDB]
        public decimal SLOAD_FREE_USECTNE_DAY
        {
            get { return _SLOAD_FREE_USECTNE_DAY; }
            set { _SLOAD_FREE_USECTNE_DAY = value; }
        }

        [ModelDB]
        public decimal SLOAD_OVER_USECTNE_RATE
        {
            get { return _SLOAD_OVER_USECTNE_RATE; }
            set { _SLOAD_OVER_USECTNE_RATE = value; }
        }

        [ModelDB]
        public decimal SDEST_FREE_USECTNE_DAY
        {
            get { return _SDEST_FREE_USECTNE_DAY; }
            set { _SDEST_FREE_USECTNE_DAY = value; }
        }

        [ModelDB]
        public decimal SDEST_OVER_USECTNE_RATE
        {
            get { return _SDEST_OVER_USECTNE_RATE; }
            set { _SDEST_OVER_USECTNE_RATE = value; }
        }

        public decimal COSTRMB
        {
            get { return _COSTRMB; }
            set { _COSTRMB = value; }
        }

        public decimal COSTUSD
        {
            get { return _COSTUSD; }
            set { _COSTUSD = value; }
        }

        /// <summary>
        /// COSTTTL is not derived from COSTRMB, COSTUSD or CHANGERATE anywhere in this class; each
        /// of them holds whatever a caller last assigned.
        /// </summary>
        public decimal COSTTTL
        {
            get { return _COSTTTL; }
            set { _COSTTTL = value; }
        }

        public string COSTAUDITSTATUS
        {
            get { return _COSTAUDITSTATUS; }
            set { _COSTAUDITSTATUS = value; }
        }

        public string COSTAUDITBY
        {
            get { return _COSTAUDITBY; }
            set { _COSTAUDITBY = value; }
        }
        public string COSTAUDITBYREF
        {
            get { return _COSTAUDITBYREF; }
            set { _COSTAUDITBYREF = value; }
        }
        public string COSTAUDITTIME
        {
            get { return _COSTAUDITTIME; }
            set { _COSTAUDITTIME = value; }
        }
        public string COSTAUDITRESULT
        {
            get { return _COSTAUDITRESULT; }
            set { _COSTAUDITRESULT = value; }
        }

        /// <summary>
        /// COMPANYID is the third ForInput property and the only one among the audit and cost
        /// fields to carry ModelDB.
        /// </summary>
        [ModelDB(MDBType=ModelDBOprationType.ForInput)]
        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }

        public string MNGAUDITSTATUS
        {
            get { return _MNGAUDITSTATUS; }
            set { _MNGAUDITSTATUS = value; }
        }

        public string MNGAUDITBY
        {
            get { return _MNGAUDITBY; }
            set { _MNGAUDITBY = value; }
        }

        public string MNGAUDITBYREF
        {
            get { return _MNGAUDITBYREF; }
            set { _MNGAUDITBYREF = value; }
        }

        public string MNGAUDITTIME
        {
            get { return _MNGAUDITTIME; }
            set { _MNGAUDITTIME = value; }
        }

        public string AGENTNAME
        {
            get { return _AGENTNAME; }
            set { _AGENTNAME = value; }
        }

        /// <summary>
        /// Unlike the other audit results, which start null, this one starts as an empty string, so
        /// a null check alone does not detect an unset value on a new instance.
        /// </summary>
        public string MNGAUDITRESULT
        {
            get { return _MNGAUDITRESULT; }
            set { _MNGAUDITRESULT = value; }
        }
        #endregion

        /// <summary>
        /// 指定该类的数据库表名
        /// </summary>
        public OpCtnApply()
        {
            // The constructor body runs after the field initializers and after the base
            // constructor, so this assignment overrides any TableName value the base class may
            // have set.
            this.TableName = "op_ctnapply";
        }
    }
}
