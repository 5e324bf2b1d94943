/*
 * Defines two data classes for a price record: OpPrice, a head object bound to the table name
 * "op_price", and OpPriceItems, a body object bound to "op_price_items". Neither class has logic
 * beyond storing property values. Each sets TableName in its constructor and gives itself a fresh
 * GUID string as GID when it is created. Most properties carry a ModelDB attribute, while the
 * *REF, audit and FEESTATUS_REF properties carry none. Both classes are marked JsonObject, so
 * Newtonsoft.Json serializes every public property, attributed or not, and uses the setters when
 * reading JSON back.
 */
using System;
using HcUtility.Core;

namespace CalbeRo.MvcContainer.Models.MsOpPrice
{
    /// <summary>
    /// Every property here except CHANGERATE is a plain string, so values such as PRICEDATE,
    /// WEEKETD or VALIDETD are kept in whatever text form the caller supplies, with no parsing,
    /// trimming or validation.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class OpPrice : ModelObjectBillHead
    {
        public OpPrice()
        {
            // TableName is assigned in the constructor body, which runs after the
            // ModelObjectBillHead constructor, so any value the base class gives it is replaced
            // with "op_price".
            this.TableName = "op_price";
        }

        /// <summary>
        /// Each instance gets its own Guid.NewGuid().ToString() value, a 36-character lowercase
        /// hyphenated string, so new objects do not share a key in practice. The setter lets a
        /// loader or JSON deserialization replace it with a stored key.
        /// </summary>
        private string _GID = System.Guid.NewGuid().ToString();
        /// <summary>
        /// ID
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Nothing, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        private string _PRICETYPE;
        [ModelDB()]
        public string PRICETYPE
        {
            get { return _PRICETYPE; }
            set { _PRICETYPE = value; }
        }

        private string _LINE;
        /// <summary>
        /// 航线
        /// </summary>
        [ModelDB()]
        public string LINE
        {
            get { return _LINE; }
            set { _LINE = value; }
        }

        private string _COUNTRY;
        /// <summary>
        /// 国家
        /// </summary>
        [ModelDB()]
        public string COUNTRY
        {
            get { return _COUNTRY; }
            set { _COUNTRY = value; }
        }

        private string _PORTLOAD;
        /// <summary>
        /// 起运港
        /// </summary>
        [ModelDB()]
        public string PORTLOAD
        {
            get { return _PORTLOAD; }
            set { _PORTLOAD = value; }
        }

        private string _PORTDISCHARGE;
        /// <summary>
        /// 卸货港
        /// </summary>
        [ModelDB()]
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }

        private string _TRANSPORT;
        /// <summary>
        /// 运输方式
        /// </summary>
        [ModelDB()]
        public string TRANSPORT
        {
            get { return _TRANSPORT; }
            set { _TRANSPORT = value; }
        }

        private string _CARRIER;
        /// <summary>
        /// 承运人
        /// </summary>
        [ModelDB()]
        public string CARRIER
        {
            get { return _CARRIER; }
            set { _CARRIER = value; }
        }

        private string _WEEKETD;
        /// <summary>
        /// 船期
        /// </summary>
        [ModelDB()]
        public string WEEKETD
        {
            get { return _WEEKETD; }
            set { _WEEKETD = value; }
        }

        private string _VOYAGE;
        /// <summary>
        /// 航次
        /// </summary>
        [ModelDB()]
        public string VOYAGE
        {
            get { return _VOYAGE; }
            set { _VOYAGE = value; }
        }

        /// <summary>
        /// This is a string like PRICEDATE and INPUTTIME, so ordering or expiry checks depend on
        /// the caller parsing it. An empty or null value is accepted as is.
        /// </summary>
        private string _VALIDETD;
        /// <summary>
        /// 有效期
        /// </summary>
        [ModelDB()]
        public string VALIDETD
        {
            get { return _VALIDETD; }
            set { _VALIDETD = value; }
        }

        private string _SERVICE;
        /// <summary>
        /// 装运类型
        /// </summary>
        [ModelDB()]
        public string SERVICE
        {
            get { return _SERVICE; }
            set { _SERVICE = value; }
        }

        private string _GOODTYPE;
        /// <summary>
        /// 货物类型
        /// </summary>
        [ModelDB()]
        public string GOODTYPE
        {
            get { return _GOODTYPE; }
            set { _GOODTYPE = value; }
        }

        private string _CTNSTATUS;
        /// <summary>
        /// 集装箱状态
        /// </summary>
        [ModelDB()]
        public string CTNSTATUS
        {
            get { return _CTNSTATUS; }
            set { _CTNSTATUS = value; }
        }

        /// <summary>
        /// AGENTNAME, AGENTATTN and AGENTADDR are independent strings. Setting one neither fills
        /// nor clears the others.
        /// </summary>
        private string _AGENTNAME;
        /// <summary>
        /// 下堆场
        /// </summary>
        [ModelDB()]
        public string AGENTNAME
        {
            get { return _AGENTNAME; }
            set { _AGENTNAME = value; }
        }

        private string _AGENTATTN;
        /// <summary>
        /// 下堆场联系人
        /// </summary>
        [ModelDB()]
        public string AGENTATTN
        {
            get { return _AGENTATTN; }
            set { _AGENTATTN = value; }
        }

        private string _AGENTADDR;
        /// <summary>
        /// 下堆场地址
        /// </summary>
        [ModelDB()]
        public string AGENTADDR
        {
            get { return _AGENTADDR; }
            set { _AGENTADDR = value; }
        }

        private string _DEBITCORPNAME;
        /// <summary>
        /// 付款对象
        /// </summary>
        [ModelDB()]
        public string DEBITCORPNAME
        {
            get { return _DEBITCORPNAME; }
            set { _DEBITCORPNAME = value; }
        }

        private string _PRICEDATE;
        /// <summary>
        /// 日期
        /// </summary>
        [ModelDB()]
        public string PRICEDATE
        {
            get { return _PRICEDATE; }
            set { _PRICEDATE = value; }
        }

        private string _FEETYPE;
        [ModelDB()]
        public string FEETYPE
        {
            get { return _FEETYPE; }
            set { _FEETYPE = value; }
        }

        private string _YARD;
        /// <summary>
        /// 上堆场
        /// </summary>
        [ModelDB()]
        public string YARD
        {
            get { return _YARD; }
            set { _YARD = value; }
        }

        private string _REMARKS;
        [ModelDB()]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
        /// <summary>
        /// INPUTBY, INPUTTIME and COMPANYID are marked with ModelDBOprationType.CreateTimeOnly,
        /// unlike the plain ModelDB() used on OP and most other fields.
        /// </summary>
        private string _INPUTBY;
        /// <summary>
        /// 录入人
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.CreateTimeOnly)]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }

        /// <summary>
        /// Unlike INPUTBY, this has no ModelDB attribute. Nothing in this class derives it from
        /// INPUTBY, so it stays null until a caller sets it.
        /// </summary>
        private string _INPUTBYREF;
        /// <summary>
        /// 录入人（ref）
        /// </summary>
        public string INPUTBYREF
        {
            get { return _INPUTBYREF; }
            set { _INPUTBYREF = value; }
        }

        private string _OP;
        [ModelDB()]
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }

        /// <summary>
        /// This pairs with OP but is not attributed or filled from it, so it is null on a new
        /// object.
        /// </summary>
        private string _OPREF;
        /// <summary>
        /// 操作员（ref）
        /// </summary>
        public string OPREF
        {
            get { return _OPREF; }
            set { _OPREF = value; }
        }

        private string _INPUTTIME;
        /// <summary>
        /// 录入时间
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.CreateTimeOnly)]
        public string INPUTTIME
        {
            get { return _INPUTTIME; }
            set { _INPUTTIME = value; }
        }
        private string _COMPANYID;
        [ModelDB(MDBType = ModelDBOprationType.CreateTimeOnly)]  
        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }
        /// <summary>
        /// This is the only non-string property on the head and starts at 0. A decimal 0 prints as
        /// "0", whereas the item's CHANGERATE starts as 0.0000M and prints as "0.0000", because
        /// decimal keeps the scale of its literal.
        /// </summary>
        private decimal _CHANGERATE = 0;
        /// <summary>
        /// 汇率
        /// </summary>
        [ModelDB()]
        public decimal CHANGERATE
        {
            get { return _CHANGERATE; }
            set { _CHANGERATE = value; }
        }
    }

    /// <summary>
    /// Most string properties on a row default to "" rather than null. A new item therefore
    /// serializes FEENAME as "", while a new OpPrice serializes LINE as null.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class OpPriceItems : ModelObjectBillBody
    {
        public OpPriceItems()
        {
            // As in OpPrice, the constructor body runs after the ModelObjectBillBody constructor,
            // so "op_price_items" overrides any base value.
            this.TableName = "op_price_items";
        }

        /// <summary>
        /// Each row gets its own GUID string, independent of any head's GID.
        /// </summary>
        private string _GID = System.Guid.NewGuid().ToString();
        /// <summary>
        /// ID
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Nothing, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// This starts as the literal "*" rather than null or empty, so an item never given a link
        /// value still holds a non-empty marker. Nothing in this class sets it to a head's GID.
        /// </summary>
        private string _LINKGID = "*";
        [ModelDB(MDBType = ModelDBOprationType.CreateTimeOnly)]
        public string LINKGID
        {
            get { return _LINKGID; }
            set { _LINKGID = value; }
        }

        /// <summary>
        /// Every new item starts at 0 and this class does not number rows. Two new items in one
        /// list both have ITEMSNO 0 until a caller assigns positions.
        /// </summary>
        private int _ITEMSNO = 0;
        [ModelDB()]
        public int ITEMSNO
        {
            get { return _ITEMSNO; }
            set { _ITEMSNO = value; }
        }

        private string _FEENAME = "";
        /// <summary>
        /// 费用名称
        /// </summary>
        [ModelDB()]
        public string FEENAME
        {
            get { return _FEENAME; }
            set { _FEENAME = value; }
        }

        private string _UNIT = "";
        /// <summary>
        /// 单位
        /// </summary>
        [ModelDB()]
        public string UNIT
        {
            get { return _UNIT; }
            set { _UNIT = value; }
        }

        /// <summary>
        /// No amount is derived here. UNITPRICE, CHANGERATE and CURRENCY are stored side by side,
        /// and nothing in this class multiplies or converts them.
        /// </summary>
        private decimal _UNITPRICE = 0;
        /// <summary>
        /// 单价
        /// </summary>
        [ModelDB()]
        public decimal UNITPRICE
        {
            get { return _UNITPRICE; }
            set { _UNITPRICE = value; }
        }

        /// <summary>
        /// The four-decimal literal keeps scale 4, so an unset rate serializes as 0.0000 rather
        /// than 0. The value still compares equal to 0.
        /// </summary>
        private decimal _CHANGERATE = 0.0000M;
        [ModelDB]
        public decimal CHANGERATE
        {
            get { return _CHANGERATE; }
            set { _CHANGERATE = value; }
        }


        /// <summary>
        /// This has no summary and defaults to "". A row that never sets it still holds an empty
        /// string, not null.
        /// </summary>
        private string _GOODSNAME = "";
        [ModelDB()]
        public string GOODSNAME
        {
            get { return _GOODSNAME; }
            set { _GOODSNAME = value; }
        }


        private string _CURRENCY = "";
        /// <summary>
        /// 币种
        /// </summary>
        [ModelDB()]
        public string CURRENCY
        {
            get { return _CURRENCY; }
            set { _CURRENCY = value; }
        }
        /// <summary>
        /// Unlike FEENAME and UNIT, this has no initializer and starts as null.
        /// </summary>
        private string _REMARKS;
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB()]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
        private string _INPUTBY;
        /// <summary>
        /// 录入人
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.CreateTimeOnly)]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }

        private string _INPUTBYREF;
        /// <summary>
        /// 录入人（ref）
        /// </summary>
        public string INPUTBYREF
        {
            get { return _INPUTBYREF; }
            set { _INPUTBYREF = value; }
        }
        private string _INPUTTIME;
        /// <summary>
        /// 录入时间
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.CreateTimeOnly)]
        public string INPUTTIME
        {
            get { return _INPUTTIME; }
            set { _INPUTTIME = value; }
        }
        /// <summary>
        /// This is stored as an integer starting at 0. FEESTATUS_REF has no ModelDB attribute and
        /// is not updated when this value changes, so the two can disagree until a caller sets
        /// both.
        /// </summary>
        private int _FEESTATUS =0;
        /// <summary>
        /// 费用状态
        /// </summary>
        [ModelDB()]
        public int FEESTATUS
        {
            get { return _FEESTATUS; }
            set { _FEESTATUS = value; }
        }

        private string _FEESTATUS_REF = string.Empty;
        public string FEESTATUS_REF
        {
            get { return _FEESTATUS_REF; }
            set { _FEESTATUS_REF = value; }
        }

        /// <summary>
        /// [ModelDB] without parentheses is the same attribute usage as [ModelDB()]. Serialization
        /// uses the property name CUSTOMERNAME, not the lowercase backing field name.
        /// </summary>
        private string _customerName = string.Empty;
        [ModelDB]
        public string CUSTOMERNAME
        {
            get { return _customerName; }
            set { _customerName = value; }
        }


       

        /// <summary>
        /// AUDITOPERATOR, AUDITNAME and AUDITDATE have no ModelDB attribute. The first two start as
        /// empty strings but AUDITDATE starts as null, so a new item serializes them as "", "" and
        /// null.
        /// </summary>
        private string _auditoperator = string.Empty;
        public string AUDITOPERATOR
        {
            get { return _auditoperator; }
            set { _auditoperator = value; }
        }

        private string _auditname = string.Empty;
        public string AUDITNAME
        {
            get { return _auditname; }
            set { _auditname = value; }
        }

        private string _auditDate = null;
        public string AUDITDATE
        {
            get { return _auditDate; }
            set { _auditDate = value; }
        }

        /// <summary>
        /// VALIDETD and CTNSTATUS on an item are separate from the head properties of the same
        /// names. Nothing here copies head values down, so both stay null on an item until set.
        /// </summary>
        private string _VALIDETD;
        /// <summary>
        /// 有效期
        /// </summary>
        [ModelDB()]
        public string VALIDETD
        {
            get { return _VALIDETD; }
            set { _VALIDETD = value; }
        }

        private string _CTNSTATUS;
        /// <summary>
        /// 集装箱状态
        /// </summary>
        [ModelDB()]
        public string CTNSTATUS
        {
            get { return _CTNSTATUS; }
            set { _CTNSTATUS = value; }
        }


        /// <summary>
        /// FREEDAY is a non-nullable int starting at 0, so an unset value cannot be told apart from
        /// an explicit zero.
        /// </summary>
        private int _FREEDAY = 0;
        /// <summary>
        /// 免用天数
        /// </summary>
        [ModelDB()]
        public int FREEDAY
        {
            get { return _FREEDAY; }
            set { _FREEDAY = value; }
        }
    }
}
