/*
 * Holds import-trade records as plain data objects. Each constructor sets base.TableName, and each
 * property only stores text (or, in two classes, a decimal id) in its own private field. Cargomb2
 * extends Cargomb and ImportSyncmb extends ImportUploadmb, so the base constructor runs first and
 * some members are declared again, hiding the inherited ones. Properties are split into those
 * marked with the ModelDB attribute and plain holders without it. Because of [JsonObject] with
 * default settings, Json.NET serializes every public property whether or not it carries ModelDB.
 * Every field declared here starts as string.Empty or 0, so an unset value reads as empty rather
 * than null until a caller assigns null.
 */
using HcUtility.Core;
using System.Data.Common;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    /// <summary>
    /// Import_Cargo Model实体
    /// </summary>
    [JsonObject]
    public class Cargomb : ModelObjectBillBody
    {
         /// <summary>
        /// 构造函数
        /// </summary>
        public Cargomb()
        { base.TableName = "Import_Cargo"; }

        /// <summary>
        /// 获取实体Bill单号属性名称
        /// </summary>
        public override string GetBillNoFieldName()
        {
            // The returned text must match the ContractNo property name exactly, including case,
            // because it names a property rather than holding a value; renaming ContractNo without
            // changing this literal leaves the two out of step.
            return "ContractNo";
        }

        /// <summary>
        /// 【私有变量】id
        /// </summary>
        private string _id=string.Empty;
        /// <summary>
        /// The only property in Cargomb whose ModelDB attribute sets IsPrimary, and it is paired
        /// with the ReadOnly operation type; every other attributed property in this class uses the
        /// attribute with no arguments.
        /// </summary>
        [ModelDB(IsPrimary=true,MDBType=ModelDBOprationType.ReadOnly)]
        public string id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// 【私有变量】cgid
        /// </summary>
        private string _cgid = string.Empty;
        /// <summary>
        /// Unlike GID just below, cgid has no ModelDB attribute, so any code that picks properties
        /// by that attribute passes over it, while JSON serialization still includes it.
        /// </summary>
        public string cgid
        {
            get { return this._cgid; }
            set { this._cgid = value; }
        }

        /// <summary>
        /// 【私有变量】GID
        /// </summary>
        private string _GID=string.Empty;
        /// <summary>
        /// A plain ModelDB property here, whereas DocSyncmb and FeeSyncmb make their own GID the
        /// primary key with the Insert operation type.
        /// </summary>
        [ModelDB]
        public string GID
        {
            get { return this._GID; }
            set { this._GID = value; }
        }

        /// <summary>
        /// 【私有变量】ContractNo
        /// </summary>
        private string _ContractNo=string.Empty;
        /// <summary>
        /// This is the property whose name GetBillNoFieldName returns. Cargomb2 inherits it and
        /// returns the same name, so both classes point at this one property.
        /// </summary>
        [ModelDB]
        public string ContractNo
        {
            get { return this._ContractNo; }
            set { this._ContractNo = value; }
        }

        /// <summary>
        /// 【私有变量】cargoinfo_id
        /// </summary>
        private string _cargoinfo_id=string.Empty;
        /// <summary>
        /// Stored as text like the other identifiers; the empty-string default is what a freshly
        /// constructed object carries until a caller assigns a value.
        /// </summary>
        [ModelDB]
        public string cargoinfo_id
        {
            get { return this._cargoinfo_id; }
            set { this._cargoinfo_id = value; }
        }

        /// <summary>
        /// 【私有变量】cargociq_id
        /// </summary>
        private string _cargociq_id = string.Empty;
        [ModelDB]
        public string cargociq_id
        {
            get { return this._cargociq_id; }
            set { this._cargociq_id = value; }
        }

        /// <summary>
        /// 【私有变量】name
        /// </summary>
        private string _name=string.Empty;
        /// <summary>
        /// name is the attributed value, while NAME_REF further down is a separate unattributed
        /// holder; setting one never changes the other.
        /// </summary>
        [ModelDB]
        public string name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        /// <summary>
        /// 【私有变量】Unit
        /// </summary>
        private string _Unit=string.Empty;
        /// <summary>
        /// Unit carries ModelDB while UnitRate just below and UnitRef further down do not, so only
        /// Unit is tagged by the attribute.
        /// </summary>
        [ModelDB]
        public string Unit
        {
            get { return this._Unit; }
            set { this._Unit = value; }
        }

        /// <summary>
        /// 【私有变量】UnitRate
        /// </summary>
        private string _UnitRate = string.Empty;
        /// <summary>
        /// UnitRate has no ModelDB attribute and is never derived from Unit here; whatever a caller
        /// sets is what it returns.
        /// </summary>
        public string UnitRate
        {
            get { return this._UnitRate; }
            set { this._UnitRate = value; }
        }

        /// <summary>
        /// 【私有变量】U_PRICE
        /// </summary>
        private string _U_PRICE=string.Empty;
        /// <summary>
        /// Prices are kept as strings, so nothing here checks that the text is numeric.
        /// decimal.Parse on the empty default throws FormatException, so arithmetic callers must
        /// check for empty text or use TryParse first.
        /// </summary>
        [ModelDB]
        public string U_PRICE
        {
            get { return this._U_PRICE; }
            set { this._U_PRICE = value; }
        }

        /// <summary>
        /// 【私有变量】U_weight
        /// </summary>
        private string _U_weight=string.Empty;
        /// <summary>
        /// U_weight, weight and m_weight are three independent text values; nothing here derives
        /// one from another, so a caller that changes one must update the others itself.
        /// </summary>
        [ModelDB]
        public string U_weight
        {
            get { return this._U_weight; }
            set { this._U_weight = value; }
        }

        /// <summary>
        /// 【私有变量】weight
        /// </summary>
        private string _weight=string.Empty;
        [ModelDB]
        public string weight
        {
            get { return this._weight; }
            set { this._weight = value; }
        }

        /// <summary>
        /// 【私有变量】m_weight
        /// </summary>
        private string _m_weight=string.Empty;
        [ModelDB]
        public string m_weight
        {
            get { return this._m_weight; }
            set { this._m_weight = value; }
        }

        /// <summary>
        /// 【私有变量】price
        /// </summary>
        private string _price=string.Empty;
        /// <summary>
        /// price, price_agio and price_limit are set independently; no setter compares price
        /// against price_limit.
        /// </summary>
        [ModelDB]
        public string price
        {
            get { return this._price; }
            set { this._price = value; }
        }

        /// <summary>
        /// 【私有变量】price_agio
        /// </summary>
        private string _price_agio=string.Empty;
        [ModelDB]
        public string price_agio
        {
            get { return this._price_agio; }
            set { this._price_agio = value; }
        }

        /// <summary>
        /// 【私有变量】price_limit
        /// </summary>
        private string _price_limit=string.Empty;
        [ModelDB]
        public string price_limit
        {
            get { return this._price_limit; }
            set { this._price_limit = value; }
        }

        /// <summary>
        /// 【私有变量】Amount
        /// </summary>
        private string _Amount=string.Empty;
        /// <summary>
        /// Amount is not computed from price and weight; the setter stores whatever text it is
        /// given, so a stale Amount stays stale until a caller reassigns it.
        /// </summary>
        [ModelDB]
        public string Amount
        {
            get { return this._Amount; }
            set { this._Amount = value; }
        }

        /// <summary>
        /// 【私有变量】tax_Amount
        /// </summary>
        private string _tax_Amount=string.Empty;
        /// <summary>
        /// tax_Amount carries ModelDB, while tax_Amount_RMB below does not; nothing here converts
        /// one into the other through any exchange-rate property.
        /// </summary>
        [ModelDB]
        public string tax_Amount
        {
            get { return this._tax_Amount; }
            set { this._tax_Amount = value; }
        }

        /// <summary>
        /// 【私有变量】tax_Amount_RMB
        /// </summary>
        private string _tax_Amount_RMB = string.Empty;
        /// <summary>
        /// Plain holder without ModelDB. Its value is independent of tax_Amount and of every rate
        /// field in this class.
        /// </summary>
        public string tax_Amount_RMB
        {
            get { return this._tax_Amount_RMB; }
            set { this._tax_Amount_RMB = value; }
        }

        /// <summary>
        /// 【私有变量】pay_Amount
        /// </summary>
        private string _pay_Amount=string.Empty;
        /// <summary>
        /// pay_Amount is another independent text amount; no code links it to Amount or to
        /// AMOUNT_WRITEOFFS.
        /// </summary>
        [ModelDB]
        public string pay_Amount
        {
            get { return this._pay_Amount; }
            set { this._pay_Amount = value; }
        }

        /// <summary>
        /// 【私有变量】BoxCount
        /// </summary>
        private string _BoxCount=string.Empty;
        /// <summary>
        /// BoxCount is text, so counts such as "12" are not validated as whole numbers; Cargomb2
        /// adds BOXCOUNT_ACT and BOXCOUNT_HT as further separate counts.
        /// </summary>
        [ModelDB]
        public string BoxCount
        {
            get { return this._BoxCount; }
            set { this._BoxCount = value; }
        }

        /// <summary>
        /// 【私有变量】BoxWeight
        /// </summary>
        private string _BoxWeight=string.Empty;
        [ModelDB]
        public string BoxWeight
        {
            get { return this._BoxWeight; }
            set { this._BoxWeight = value; }
        }

        /// <summary>
        /// 【私有变量】Exporter
        /// </summary>
        private string _Exporter=string.Empty;
        /// <summary>
        /// 生成厂家
        /// </summary>
        [ModelDB]
        public string Exporter
        {
            // The getter returns the stored text unchanged; Exporter sits next to FactoryNo but
            // neither property reads the other.
            get { return this._Exporter; }
            set { this._Exporter = value; }
        }

        /// <summary>
        /// 【私有变量】FactoryNo
        /// </summary>
        private string _FactoryNo=string.Empty;
        [ModelDB]
        public string FactoryNo
        {
            get { return this._FactoryNo; }
            set { this._FactoryNo = value; }
        }

        /// <summary>
        /// 【私有变量】Productiondate
        /// </summary>
        private string _Productiondate=string.Empty;
        /// <summary>
        /// Kept as a single text value here; Cargomb2 adds Productiondate_min and
        /// Productiondate_max as separate properties rather than deriving them from this one.
        /// </summary>
        [ModelDB]
        public string Productiondate
        {
            get { return this._Productiondate; }
            set { this._Productiondate = value; }
        }

        /// <summary>
        /// 【私有变量】currid
        /// </summary>
        private string _currid=string.Empty;
        /// <summary>
        /// currid is text identifying the currency of the amounts, but nothing in this class uses
        /// it to convert any amount.
        /// </summary>
        [ModelDB]
        public string currid
        {
            get { return this._currid; }
            set { this._currid = value; }
        }

        /// <summary>
        /// 【私有变量】prepayments
        /// </summary>
        private string _prepayments=string.Empty;
        /// <summary>
        /// prepayments, balance, pay_prepayments and pay_balance are four independent values; no
        /// code keeps prepayments plus balance equal to Amount.
        /// </summary>
        [ModelDB]
        public string prepayments
        {
            get { return this._prepayments; }
            set { this._prepayments = value; }
        }

        /// <summary>
        /// 【私有变量】balance
        /// </summary>
        private string _balance=string.Empty;
        [ModelDB]
        public string balance
        {
            get { return this._balance; }
            set { this._balance = value; }
        }

        /// <summary>
        /// 【私有变量】pay_prepayments
        /// </summary>
        private string _pay_prepayments=string.Empty;
        [ModelDB]
        public string pay_prepayments
        {
            get { return this._pay_prepayments; }
            set { this._pay_prepayments = value; }
        }

        /// <summary>
        /// 【私有变量】pay_balance
        /// </summary>
        private string _pay_balance=string.Empty;
        [ModelDB]
        public string pay_balance
        {
            get { return this._pay_balance; }
            set { this._pay_balance = value; }
        }

        /// <summary>
        /// 【私有变量】Paypart
        /// </summary>
        private string _Paypart=string.Empty;
        /// <summary>
        /// Paypart is the attributed value; paypartRef further down is a separate unattributed
        /// holder that is never filled from this one.
        /// </summary>
        [ModelDB]
        public string Paypart
        {
            get { return this._Paypart; }
            set { this._Paypart = value; }
        }

        /// <summary>
        /// 【私有变量】baolv
        /// </summary>
        private string _baolv=string.Empty;
        /// <summary>
        /// 报关汇率
        /// </summary>
        [ModelDB]
        public string baolv
        {
            // baolv is one of several rate fields here, alongside Exchangerate,
            // Exchangerate_Customs and defaultrate. Each has its own field, so setting one never
            // updates another.
            get { return this._baolv; }
            set { this._baolv = value; }
        }

        /// <summary>
        /// 【私有变量】tariff
        /// </summary>
        private string _tariff=string.Empty;
        /// <summary>
        /// 关税
        /// </summary>
        [ModelDB]
        public string tariff
        {
            // The amounts tariff, tax and tax_zz and the rates tax_1, tax_2, tax_zz_1 and tax_zz_2
            // are stored side by side, but no code here pairs a rate with an amount; which rate
            // feeds which amount is decided by callers.
            get { return this._tariff; }
            set { this._tariff = value; }
        }

        /// <summary>
        /// 【私有变量】tax
        /// </summary>
        private string _tax=string.Empty;
        /// <summary>
        /// 增值税
        /// </summary>
        [ModelDB]
        public string tax
        {
            get { return this._tax; }
            set { this._tax = value; }
        }

        /// <summary>
        /// 【私有变量】tax_zz
        /// </summary>
        private string _tax_zz=string.Empty;
        /// <summary>
        /// 消费税
        /// </summary>
        [ModelDB]
        public string tax_zz
        {
            get { return this._tax_zz; }
            set { this._tax_zz = value; }
        }

        /// <summary>
        /// 【私有变量】Declarenumber
        /// </summary>
        private string _Declarenumber=string.Empty;
        /// <summary>
        /// 报关编号
        /// </summary>
        [ModelDB]
        public string Declarenumber
        {
            // Declarenumber is stored as text, so leading zeros are kept exactly as supplied.
            get { return this._Declarenumber; }
            set { this._Declarenumber = value; }
        }


        /// <summary>
        /// 【私有变量】Exchangerate
        /// </summary>
        private string _Exchangerate=string.Empty;
        /// <summary>
        /// 财务兑汇率
        /// </summary>
        [ModelDB]
        public string Exchangerate
        {
            // Exchangerate and Exchangerate_Customs below are separate values; reading one never
            // falls back to the other when it is empty.
            get { return this._Exchangerate; }
            set { this._Exchangerate = value; }
        }

        /// <summary>
        /// 【私有变量】Exchangerate_Customs
        /// </summary>
        private string _Exchangerate_Customs=string.Empty;
        /// <summary>
        /// 海关关税汇率
        /// </summary>
        [ModelDB]
        public string Exchangerate_Customs
        {
            get { return this._Exchangerate_Customs; }
            set { this._Exchangerate_Customs = value; }
        }

        /// <summary>
        /// 【私有变量】tax_1
        /// </summary>
        private string _tax_1=string.Empty;
        /// <summary>
        /// 消费税率%
        /// </summary>
        [ModelDB]
        public string tax_1
        {
            // Rates are strings like the amounts, so a caller must parse them before use, and the
            // same empty-default caution as for prices applies.
            get { return this._tax_1; }
            set { this._tax_1 = value; }
        }

        /// <summary>
        /// 【私有变量】tax_2
        /// </summary>
        private string _tax_2=string.Empty;
        /// <summary>
        /// 增值税率%
        /// </summary>
        [ModelDB]
        public string tax_2
        {
            get { return this._tax_2; }
            set { this._tax_2 = value; }
        }

        /// <summary>
        /// 【私有变量】tax_zz_1
        /// </summary>
        private string _tax_zz_1=string.Empty;
        /// <summary>
        /// 进口关税率%
        /// </summary>
        [ModelDB]
        public string tax_zz_1
        {
            get { return this._tax_zz_1; }
            set { this._tax_zz_1 = value; }
        }

        /// <summary>
        /// 【私有变量】tax_zz_2
        /// </summary>
        private string _tax_zz_2=string.Empty;
        /// <summary>
        /// 增值税率依
        /// </summary>
        [ModelDB]
        public string tax_zz_2
        {
            // The last of the four rate fields; like the others it has a ModelDB attribute and no
            // validation in its setter.
            get { return this._tax_zz_2; }
            set { this._tax_zz_2 = value; }
        }

        /// <summary>
        /// 【私有变量】PreProportion
        /// </summary>
        private string _PreProportion=string.Empty;
        [ModelDB]
        public string PreProportion
        {
            // PreProportion is independent text; nothing here applies it to Amount to produce
            // prepayments.
            get { return this._PreProportion; }
            set { this._PreProportion = value; }
        }

        /// <summary>
        /// 【私有变量】AMOUNT_WRITEOFFS
        /// </summary>
        private string _AMOUNT_WRITEOFFS=string.Empty;
        /// <summary>
        /// 核销金额
        /// </summary>
        [ModelDB]
        public string AMOUNT_WRITEOFFS
        {
            // Stored independently of Amount and pay_Amount; the setter does not check it against
            // either.
            get { return this._AMOUNT_WRITEOFFS; }
            set { this._AMOUNT_WRITEOFFS = value; }
        }

        /// <summary>
        /// 【私有变量】项目号（序号）
        /// </summary>
        private string _SEQUENCE=string.Empty;
        [ModelDB]
        public string SEQUENCE
        {
            // SEQUENCE is text, so ordinal ordering differs from numeric ordering: "10" sorts
            // before "2" because '1' precedes '2'. Callers that order rows by this value must
            // parse it first.
            get { return this._SEQUENCE; }
            set { this._SEQUENCE = value; }
        }

        /// <summary>
        /// 【私有变量】商品名称
        /// </summary>
        private string _NAME_REF = string.Empty;
        /// <summary>
        /// NAME_REF has no ModelDB attribute and is a separate value from name and Ename, so none
        /// of the three is filled from the others.
        /// </summary>
        public string NAME_REF
        {
            get { return this._NAME_REF; }
            set { this._NAME_REF = value; }
        }

        /// <summary>
        /// 【私有变量】商品名称英文名称
        /// </summary>
        private string _Ename=string.Empty;
        /// <summary>
        /// 商品名称英文名称
        /// </summary>
        [ModelDB]
        public string Ename
        {
            get { return this._Ename; }
            set { this._Ename = value; }
        }

        /// <summary>
        /// 【私有变量】申报要素
        /// </summary>
        private string _SBYS=string.Empty;
        [ModelDB]
        public string SBYS
        {
            // SBYS is stored as one text value with no parsing or splitting here.
            get { return this._SBYS; }
            set { this._SBYS = value; }
        }

        /// <summary>
        /// 【私有变量】标准通告送费
        /// </summary>
        private string _BZTCHNO=string.Empty;
        [ModelDB]
        public string BZTCHNO
        {
            get { return this._BZTCHNO; }
            set { this._BZTCHNO = value; }
        }

        /// <summary>
        /// 【私有变量】贸易类型
        /// </summary>
        private string _CargoType=string.Empty;
        [ModelDB]
        public string CargoType
        {
            // Cargomb2 declares its own CargoType with a separate field, so a value set through a
            // Cargomb2 reference is not visible through this property and vice versa.
            get { return this._CargoType; }
            set { this._CargoType = value; }
        }

        /// <summary>
        /// 【私有变量】备注
        /// </summary>
        private string _REMARK=string.Empty;
        /// <summary>
        /// REMARK has no length check here; any limit must be enforced elsewhere.
        /// </summary>
        [ModelDB]
        public string REMARK
        {
            get { return this._REMARK; }
            set { this._REMARK = value; }
        }


        /// <summary>
        /// 【私有变量】集团编码
        /// </summary>
        private string _cicode = string.Empty;
        /// <summary>
        /// cicode, ciname and cicodeandname carry no ModelDB attribute. Nothing here builds
        /// cicodeandname from the other two, so all three must be set separately.
        /// </summary>
        public string cicode
        {
            get { return this._cicode; }
            set { this._cicode = value; }
        }

        /// <summary>
        /// 【私有变量】集团名称
        /// </summary>
        private string _ciname = string.Empty;
        public string ciname
        {
            get { return this._ciname; }
            set { this._ciname = value; }
        }
        /// <summary>
        /// 【私有变量】集团编码集合
        /// </summary>
        private string _cicodeandname = string.Empty;
        public string cicodeandname
        {
            get { return this._cicodeandname; }
            set { this._cicodeandname = value; }
        }

        /// <summary>
        /// 【私有变量】法人主体编码
        /// </summary>
        private string _ciqcode = string.Empty;
        /// <summary>
        /// The ciq trio mirrors the ci trio above with its own three fields; neither trio reads
        /// from the other.
        /// </summary>
        public string ciqcode
        {
            get { return this._ciqcode; }
            set { this._ciqcode = value; }
        }

        /// <summary>
        /// 【私有变量】法人主体名
        /// </summary>
        private string _ciqname = string.Empty;
        public string ciqname
        {
            get { return this._ciqname; }
            set { this._ciqname = value; }
        }
        /// <summary>
        /// 【私有变量】法人主体编码集合
        /// </summary>
        private string _ciqcodeandname = string.Empty;
        public string ciqcodeandname
        {
            get { return this._ciqcodeandname; }
            set { this._ciqcodeandname = value; }
        }

        /// <summary>
        /// 【私有变量】计量单位
        /// </summary>
        private string _UnitRef=string.Empty;
        /// <summary>
        /// UnitRef is an unattributed companion to Unit and is never derived from it here.
        /// </summary>
        public string UnitRef
        {
            get { return this._UnitRef; }
            set { this._UnitRef = value; }
        }
        /// <summary>
        /// 【私有变量】支付条件
        /// </summary>
        private string _paypartRef = string.Empty;
        public string paypartRef
        {
            get { return this._paypartRef; }
            set { this._paypartRef = value; }
        }
        /// <summary>
        /// 【私有变量】codename
        /// </summary>
        private string _codename = string.Empty;
        /// <summary>
        /// codename has no ModelDB attribute and is not referenced by any other member of this
        /// class.
        /// </summary>
        public string codename
        {
            get { return this._codename; }
            set { this._codename = value; }
        }

        /// <summary>
        /// 【私有变量】默认报关汇率
        /// </summary>
        private string _defaultrate = string.Empty;
        /// <summary>
        /// 默认报关汇率
        /// </summary>
        public string defaultrate
        {
            // defaultrate is not copied into baolv or any other rate; a caller that wants it used
            // must assign it explicitly.
            get { return this._defaultrate; }
            set { this._defaultrate = value; }
        }

        /// <summary>
        /// 【私有变量】规格型号不能为空，申报时替换
        /// </summary>
        private string _SPECIFICATIONS = string.Empty;
        /// <summary>
        /// Nothing in this property rejects an empty value, and its default is string.Empty, so a
        /// new object starts with no specification until a caller sets one.
        /// </summary>
        [ModelDB]
        public string SPECIFICATIONS
        {
            get { return this._SPECIFICATIONS; }
            set { this._SPECIFICATIONS = value; }
        }

    }
}

//---------------------------------------------------------------------
namespace CalbeRo.Areas.Import.Models.ImportTrade { 
    /// <summary>
    /// Import_Cargo Model实体
    /// </summary>
    [JsonObject]
    public class Cargomb2 : GARTADOR.Cargomb
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Cargomb2()
        { base.TableName = "Import_Cargo"; }
    
        /// <summary>
        /// 获取实体Bill单号属性名称
        /// </summary>
        public override string GetBillNoFieldName()
        {
            // Returns the same literal as Cargomb's override, so both classes name the same
            // bill-number property; if ContractNo is renamed, both literals must change.
            return "ContractNo";
        }

        /// <summary>
        /// 【私有变量】贸易类型
        /// </summary>
        private string _CargoType=string.Empty;
        /// <summary>
        /// This CargoType hides Cargomb.CargoType with its own backing field. Code holding the
        /// object as a Cargomb reads and writes the base field, while code holding it as a Cargomb2
        /// uses this one, so a value set one way is not seen the other way.
        /// </summary>
        [ModelDB]
        public string CargoType
        {
            get { return this._CargoType; }
            set { this._CargoType = value; }
        }

        /// <summary>
        /// 【私有变量】申请包装
        /// </summary>
        private string _KINDPKGS = string.Empty;
        [ModelDB]
        public string KINDPKGS
        {
            // KINDPKGS is plain text with a ModelDB attribute and is not related to BoxCount or
            // BoxWeight in the base class.
            get { return this._KINDPKGS; }
            set { this._KINDPKGS = value; }
        }

        /// <summary>
        /// 【私有变量】实际重量_吨
        /// </summary>
        private string _WEIGHT_ACT=string.Empty;
        [ModelDB]
        public string WEIGHT_ACT
        {
            // WEIGHT_ACT, WEIGHT_HT and WEIGHT_REMAIN are three separate strings; nothing here
            // computes the remainder from the contract and actual weights.
            get { return this._WEIGHT_ACT; }
            set { this._WEIGHT_ACT = value; }
        }

        /// <summary>
        /// 【私有变量】实际数量_箱
        /// </summary>
        private string _BOXCOUNT_ACT=string.Empty;
        [ModelDB]
        public string BOXCOUNT_ACT
        {
            get { return this._BOXCOUNT_ACT; }
            set { this._BOXCOUNT_ACT = value; }
        }

        /// <summary>
        /// 【私有变量】余量_吨
        /// </summary>
        private string _WEIGHT_REMAIN = string.Empty;
        /// <summary>
        /// 余量_吨
        /// </summary>
        public string WEIGHT_REMAIN
        {
            // Without a ModelDB attribute this holder is never tagged like WEIGHT_ACT, and its
            // value changes only when a caller assigns it.
            get { return this._WEIGHT_REMAIN; }
            set { this._WEIGHT_REMAIN = value; }
        }

        /// <summary>
        /// 【私有变量】余量_箱
        /// </summary>
        private string _BOXCOUNT_REMAIN = string.Empty;
        /// <summary>
        /// 余量_箱
        /// </summary>
        public string BOXCOUNT_REMAIN
        {
            // As with WEIGHT_REMAIN, BOXCOUNT_REMAIN is not derived from BOXCOUNT_HT and
            // BOXCOUNT_ACT inside this class.
            get { return this._BOXCOUNT_REMAIN; }
            set { this._BOXCOUNT_REMAIN = value; }
        }

        /// <summary>
        /// 【私有变量】包管状态
        /// </summary>
        private string _ISLOCKED = string.Empty;
        /// <summary>
        /// 包关状态
        /// </summary>
        public string ISLOCKED
        {
            // ISLOCKED is text rather than bool, so any test of the locked state is a string
            // comparison whose expected values are chosen by callers.
            get { return this._ISLOCKED; }
            set { this._ISLOCKED = value; }
        }

        /// <summary>
        /// 【私有变量】生产日期_YYYY_MM
        /// </summary>
        private string _Productiondate_min=string.Empty;
        [ModelDB]
        public string Productiondate_min
        {
            // Productiondate_min and Productiondate_max are independent; no setter checks that the
            // minimum does not exceed the maximum.
            get { return this._Productiondate_min; }
            set { this._Productiondate_min = value; }
        }

        /// <summary>
        /// 【私有变量】生产日期_YYYY_MM
        /// </summary>
        private string _Productiondate_max=string.Empty;
        [ModelDB]
        public string Productiondate_max
        {
            get { return this._Productiondate_max; }
            set { this._Productiondate_max = value; }
        }

        /// <summary>
        /// 【私有变量】有效期至_年限_月_天
        /// </summary>
        private string _ExpirationDate=string.Empty;
        [ModelDB]
        public string ExpirationDate
        {
            // ExpirationDate is free text with no parsing, so its format is fixed only by whatever
            // callers write into it.
            get { return this._ExpirationDate; }
            set { this._ExpirationDate = value; }
        }

        /// <summary>
        /// 【私有变量】酬金率
        /// </summary>
        private string _AGENCRATE=string.Empty;
        [ModelDB]
        public string AGENCRATE
        {
            // AGENCRATE and AGENCRATE_Cust below are separate rates; neither defaults to the other
            // when empty.
            get { return this._AGENCRATE; }
            set { this._AGENCRATE = value; }
        }

        /// <summary>
        /// 【私有变量】溢装上下限
        /// </summary>
        private string _MOREORLESS=string.Empty;
        [ModelDB]
        public string MOREORLESS
        {
            // MOREORLESS is held as a single string, so the two limits it describes are not split
            // or validated here.
            get { return this._MOREORLESS; }
            set { this._MOREORLESS = value; }
        }

        /// <summary>
        /// 【私有变量】合同重量_吨
        /// </summary>
        private string _WEIGHT_HT=string.Empty;
        [ModelDB]
        public string WEIGHT_HT
        {
            get { return this._WEIGHT_HT; }
            set { this._WEIGHT_HT = value; }
        }

        /// <summary>
        /// 【私有变量】合同数量_箱
        /// </summary>
        private string _BOXCOUNT_HT=string.Empty;
        [ModelDB]
        public string BOXCOUNT_HT
        {
            // BOXCOUNT_HT pairs with WEIGHT_HT, but neither is computed from the other or from the
            // base BoxCount.
            get { return this._BOXCOUNT_HT; }
            set { this._BOXCOUNT_HT = value; }
        }

        /// <summary>
        /// 【私有变量】客户报关汇率
        /// </summary>
        private string _Exchangerate_Cust = string.Empty;
        /// <summary>
        /// 客户报关汇率
        /// </summary>
        [ModelDB]
        public string Exchangerate_Cust
        {
            // A fourth rate field beside baolv, Exchangerate and Exchangerate_Customs in the base
            // class, again with its own independent field.
            get { return this._Exchangerate_Cust; }
            set { this._Exchangerate_Cust = value; }
        }

        /// <summary>
        /// 【私有变量】Agency_Rate_Cust
        /// </summary>
        private string _AGENCRATE_Cust = string.Empty;
        /// <summary>
        /// 酬劳率（客户）
        /// </summary>
        [ModelDB]
        public string AGENCRATE_Cust
        {
            get { return this._AGENCRATE_Cust; }
            set { this._AGENCRATE_Cust = value; }
        }
        /// <summary>
        /// 【私有变量】论证日期
        /// </summary>
        private string _STOCKDATE_1 = string.Empty;
        /// <summary>
        /// 论证日期1
        /// </summary>
        [ModelDB]
        public string STOCKDATE_1
        {
            // STOCKDATE_1 and STOCKDATE_2 are separate text values with no ordering check between
            // them.
            get { return this._STOCKDATE_1; }
            set { this._STOCKDATE_1 = value; }
        }

        /// <summary>
        /// 【私有变量】论证日期2
        /// </summary>
        private string _STOCKDATE_2 = string.Empty;
        /// <summary>
        /// 论证日期2
        /// </summary>        
        [ModelDB]
        public string STOCKDATE_2
        {
            get { return this._STOCKDATE_2; }
            set { this._STOCKDATE_2 = value; }
        }
    }  
    //----------------------------------------------------------------------
    /// <summary>
    /// Import_main_public Model实体
    /// </summary>
    [JsonObject]
    public class ImportUploadmb : GARTADOR.XXHmb
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ImportUploadmb()
        { base.TableName = "Import_main_public"; }
        
        /// <summary>
        /// 【私有变量】id
        /// </summary>
        private decimal _id=0;
        /// <summary>
        /// id here is a decimal starting at 0 with a plain ModelDB attribute; the primary-key flag
        /// sits on ContractNo below instead, which is the reverse of Cargomb, where the string id
        /// is the key.
        /// </summary>
        [ModelDB]
        public decimal id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// 【私有变量】hz
        /// </summary>
        [ModelDB(IsPrimary=true,MDBType=ModelDBOprationType.Insert)]
        public string ContractNo
        {
            // ContractNo has no backing field of its own: both accessors go straight to the
            // inherited hz member, so a write through either name changes the same value. Its
            // attribute flags it as the primary key with the Insert operation type.
            get { return this.hz; }
            set { this.hz = value; }
        }

        /// <summary>
        /// 【私有变量】工贸公司合同号
        /// </summary>
        private string _Local_ContractNo=string.Empty;
        /// <summary>
        /// Local_ContractNo is stored separately from ContractNo; setting one never copies into the
        /// other.
        /// </summary>
        [ModelDB]
        public string Local_ContractNo
        {
            get { return this._Local_ContractNo; }
            set { this._Local_ContractNo = value; }
        }

        /// <summary>
        /// 【私有变量】进口合同号
        /// </summary>
        private string _received=string.Empty;
        /// <summary>
        /// 合同号
        /// </summary>
        [ModelDB]
        public string received
        {
            // Names are case-sensitive in C#, so this lowercase received and ImportSyncmb's
            // Received are two distinct properties with separate fields.
            get { return this._received; }
            set { this._received = value; }
        }

        /// <summary>
        /// 【私有变量】countryid
        /// </summary>
        private string _countryid=string.Empty;
        /// <summary>
        /// 国家英文简称
        /// </summary>
        [ModelDB]
        public string countryid
        {
            // countryid is plain text with no lookup or validation in this class.
            get { return this._countryid; }
            set { this._countryid = value; }
        }
    }
    /// <summary>
    /// Import_main_public Model实体
    /// </summary>
    [JsonObject]
    public class ImportUploadmb2 : GARTADOR.XXHmb
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ImportUploadmb2()
        { base.TableName = "Import_main_public"; }

        /// <summary>
        /// 【私有变量】id
        /// </summary>
        private decimal _id = 0;
        /// <summary>
        /// ImportUploadmb2 repeats ImportUploadmb's members instead of inheriting them, so a change
        /// to id, ContractNo, received or countryid in one class must be mirrored in the other by
        /// hand.
        /// </summary>
        [ModelDB]
        public decimal id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// 【私有变量】hz
        /// </summary>
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.Insert)]
        public string ContractNo
        {
            // As in ImportUploadmb, this property routes to the inherited hz member and holds no
            // value of its own.
            get { return this.hz; }
            set { this.hz = value; }
        }

        /// <summary>
        /// 【私有变量】工贸公司合同号
        /// </summary>
        private string _Local_ContractNo = string.Empty;
        
        /// <summary>
        /// 【私有变量】进口合同号
        /// </summary>
        private string _received = string.Empty;
        /// <summary>
        /// 合同号
        /// </summary>
        [ModelDB]
        public string received
        {
            // A separate declaration from ImportUploadmb.received; the two classes share no
            // storage.
            get { return this._received; }
            set { this._received = value; }
        }

        /// <summary>
        /// 【私有变量】countryid
        /// </summary>
        private string _countryid = string.Empty;
        /// <summary>
        /// 国家英文简称
        /// </summary>
        [ModelDB]
        public string countryid
        {
            get { return this._countryid; }
            set { this._countryid = value; }
        }

        /// <summary>
        /// 【私有变量】买卖双方公司
        /// </summary>
        private string _company=string.Empty;
        /// <summary>
        /// company and buyer exist only in ImportUploadmb2, so ImportUploadmb and ImportSyncmb
        /// objects do not carry them.
        /// </summary>
        [ModelDB]
        public string company
        {
            get { return this._company; }
            set { this._company = value; }
        }

        /// <summary>
        /// 【私有变量】买卖双方客户
        /// </summary>
        private string _buyer=string.Empty;
        [ModelDB]
        public string buyer
        {
            get { return this._buyer; }
            set { this._buyer = value; }
        }
    }
    //----------------------------------------------------------------------
    /// <summary>
    /// Import_main Model Sync实体
    /// </summary>
    [JsonObject]
    public class ImportSyncmb : ImportUploadmb
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ImportSyncmb() { }

        /// <summary>
        /// 【私有变量】ContractNo
        /// </summary>
        private string _ContractNo=string.Empty;
        /// <summary>
        /// Declares ContractNo again with its own _ContractNo field, hiding
        /// ImportUploadmb.ContractNo: through an ImportSyncmb reference the value lives here,
        /// through an ImportUploadmb reference it lives in hz, and the two never sync. This
        /// attribute also drops the IsPrimary flag. The empty constructor changes no TableName, so
        /// the value set by ImportUploadmb's constructor stays in place.
        /// </summary>
        [ModelDB]
        public string ContractNo
        {
            get { return this._ContractNo; }
            set { this._ContractNo = value; }
        }

        /// <summary>
        /// 【私有变量】ReceiveDate
        /// </summary>
        private string _ReceiveDate=string.Empty;
        [ModelDB]
        public string ReceiveDate
        {
            // ReceiveDate is kept as text, so no date parsing or range check happens on
            // assignment.
            get { return this._ReceiveDate; }
            set { this._ReceiveDate = value; }
        }

        /// <summary>
        /// 【私有变量】Received
        /// </summary>
        private string _Received=string.Empty;
        [ModelDB]
        public string Received
        {
            // Distinct from the inherited lowercase received; setting Received leaves received
            // unchanged.
            get { return this._Received; }
            set { this._Received = value; }
        }

        /// <summary>
        /// 【私有变量】HTHRef
        /// </summary>
        private string _HTHRef = string.Empty;
        /// <summary>
        /// HTHRef and ReceivedRef have no ModelDB attribute and are not filled from HTH-related or
        /// Received values here.
        /// </summary>
        public string HTHRef
        {
            get { return this._HTHRef; }
            set { this._HTHRef = value; }
        }

        /// <summary>
        /// 【私有变量】ReceivedRef
        /// </summary>
        private string _ReceivedRef = string.Empty;
        public string ReceivedRef
        {
            get { return this._ReceivedRef; }
            set { this._ReceivedRef = value; }
        }

    }
    
    
    /// <summary>
    /// Receipt_HT_public Model Sync实体
    /// </summary>
    [JsonObject]
    public class HTHmb : ModelObjectBillBody
    {
        /// <summary>
        /// 【私有变量】ContractNo
        /// </summary>
        private string _ContractNo=string.Empty;
        /// <summary>
        /// HTHmb declares no constructor, so it never assigns TableName, and neither of its two
        /// properties carries ModelDB.
        /// </summary>
        public string ContractNo
        {
            get { return this._ContractNo; }
            set { this._ContractNo = value; }
        }

        /// <summary>
        /// 【私有变量】HTH
        /// </summary>
        private string _HTH=string.Empty;
        /// <summary>
        /// HTH is set independently of ContractNo; nothing in the class links the two.
        /// </summary>
        public string HTH
        {
            get { return this._HTH; }
            set { this._HTH = value; }
        }

    }
    
    
    /// <summary>
    /// Receipt_Doc_public Model Sync实体
    /// </summary>
    [JsonObject]
    public class DocSyncmb : ModelObjectBillBody
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DocSyncmb()
        { base.TableName = "Receipt_Doc_public"; }

        /// <summary>
        /// 【私有变量】GID
        /// </summary>
        private string _GID=string.Empty;
        /// <summary>
        /// GID is this class's key, flagged IsPrimary with the Insert operation type, unlike
        /// Cargomb.id, which uses ReadOnly.
        /// </summary>
        [ModelDB(IsPrimary=true,MDBType=ModelDBOprationType.Insert)]
        public string GID
        {
            get { return this._GID; }
            set { this._GID = value; }
        }

        /// <summary>
        /// 【私有变量】RECEIPTTYPE
        /// </summary>
        private string _RECEIPTTYPE=string.Empty;
        /// <summary>
        /// RECEIPTTYPE is free text; no set of allowed values is checked here.
        /// </summary>
        [ModelDB]
        public string RECEIPTTYPE
        {
            get { return this._RECEIPTTYPE; }
            set { this._RECEIPTTYPE = value; }
        }

        /// <summary>
        /// 【私有变量】BSNO
        /// </summary>
        private string _BSNO=string.Empty;
        [ModelDB]
        public string BSNO
        {
            get { return this._BSNO; }
            set { this._BSNO = value; }
        }

        /// <summary>
        /// 【私有变量】Local_BSNO
        /// </summary>
        private string _LOCAL_BSNO=string.Empty;
        /// <summary>
        /// Spelled LOCAL_BSNO here but Local_BSNO in FeeSyncmb, so JSON property names for the two
        /// classes differ in case.
        /// </summary>
        [ModelDB]
        public string LOCAL_BSNO
        {
            get { return this._LOCAL_BSNO; }
            set { this._LOCAL_BSNO = value; }
        }

        /// <summary>
        /// 【私有变量】URL
        /// </summary>
        private string _URL=string.Empty;
        /// <summary>
        /// URL and Driect_URL are separate strings; the name Driect_URL is used as it stands, and
        /// renaming it changes the JSON key Json.NET writes.
        /// </summary>
        [ModelDB]
        public string URL
        {
            get { return this._URL; }
            set { this._URL = value; }
        }

        /// <summary>
        /// 【私有变量】Driect_URL
        /// </summary>
        private string _Driect_URL=string.Empty;
        [ModelDB]
        public string Driect_URL
        {
            get { return this._Driect_URL; }
            set { this._Driect_URL = value; }
        }
    }
    
       
    /// <summary>
    /// ch_fee_public Model Sync实体
    /// </summary>
    [JsonObject]
    public class FeeSyncmb : ModelObjectBillBody
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public FeeSyncmb()
        { base.TableName = "ch_fee_public"; }
	
        /// <summary>
        /// 【私有变量】GID
        /// </summary>
        private string _GID=string.Empty;
        /// <summary>
        /// FeeSyncmb also keys on GID with the Insert operation type; Local_GID below is a
        /// separate, non-key value.
        /// </summary>
        [ModelDB(IsPrimary=true,MDBType=ModelDBOprationType.Insert)]
        public string GID
        {
            get { return this._GID; }
            set { this._GID = value; }
        }

        /// <summary>
        /// 【私有变量】Local_GID
        /// </summary>
        private string _Local_GID=string.Empty;
        [ModelDB]
        public string Local_GID
        {
            get { return this._Local_GID; }
            set { this._Local_GID = value; }
        }

        /// <summary>
        /// 【私有变量】BSNO
        /// </summary>
        private string _BSNO=string.Empty;
        /// <summary>
        /// BSNO and Local_BSNO are kept side by side with no mapping between them here.
        /// </summary>
        [ModelDB]
        public string BSNO
        {
            get { return this._BSNO; }
            set { this._BSNO = value; }
        }

        /// <summary>
        /// 【私有变量】FEETYPE
        /// </summary>
        private string _FEETYPE=string.Empty;
        [ModelDB]
        public string FEETYPE
        {
            get { return this._FEETYPE; }
            set { this._FEETYPE = value; }
        }

        /// <summary>
        /// 【私有变量】FEETYPERef
        /// </summary>
        private string _FEETYPERef = string.Empty;
        /// <summary>
        /// FEETYPERef has no ModelDB attribute and is never derived from FEETYPE inside this class.
        /// </summary>
        public string FEETYPERef
        {
            get { return this._FEETYPERef; }
            set { this._FEETYPERef = value; }
        }

        /// <summary>
        /// 【私有变量】HTH
        /// </summary>
        private string _HTH = string.Empty;
        /// <summary>
        /// HTH is an unattributed holder, so it is included in JSON output but not tagged by
        /// ModelDB.
        /// </summary>
        public string HTH
        {
            get { return this._HTH; }
            set { this._HTH = value; }
        }

        /// <summary>
        /// 【私有变量】Local_BSNO
        /// </summary>
        private string _Local_BSNO=string.Empty;
        [ModelDB]
        public string Local_BSNO
        {
            get { return this._Local_BSNO; }
            set { this._Local_BSNO = value; }
        }

        /// <summary>
        /// 【私有变量】CUSTOMERNAME
        /// </summary>
        private string _CUSTOMERNAME=string.Empty;
        [ModelDB]
        public string CUSTOMERNAME
        {
            get { return this._CUSTOMERNAME; }
            set { this._CUSTOMERNAME = value; }
        }

        /// <summary>
        /// 【私有变量】FEENAME
        /// </summary>
        private string _FEENAME=string.Empty;
        [ModelDB]
        public string FEENAME
        {
            get { return this._FEENAME; }
            set { this._FEENAME = value; }
        }

        /// <summary>
        /// 【私有变量】UNITPRICE
        /// </summary>
        private string _UNITPRICE=string.Empty;
        /// <summary>
        /// UNITPRICE, QUANTITY and AMOUNT are independent strings: setting UNITPRICE to "2.5" and
        /// QUANTITY to "4" leaves AMOUNT at its previous text, for example string.Empty, until a
        /// caller sets it to "10".
        /// </summary>
        [ModelDB]
        public string UNITPRICE
        {
            get { return this._UNITPRICE; }
            set { this._UNITPRICE = value; }
        }

        /// <summary>
        /// 【私有变量】QUANTITY
        /// </summary>
        private string _QUANTITY=string.Empty;
        [ModelDB]
        public string QUANTITY
        {
            get { return this._QUANTITY; }
            set { this._QUANTITY = value; }
        }

        /// <summary>
        /// 【私有变量】AMOUNT
        /// </summary>
        private string _AMOUNT=string.Empty;
        [ModelDB]
        public string AMOUNT
        {
            get { return this._AMOUNT; }
            set { this._AMOUNT = value; }
        }

        /// <summary>
        /// 【私有变量】CURRENCY
        /// </summary>
        private string _CURRENCY=string.Empty;
        /// <summary>
        /// CURRENCY and EXCHANGERATE are stored as given; no conversion of AMOUNT happens in this
        /// class.
        /// </summary>
        [ModelDB]
        public string CURRENCY
        {
            get { return this._CURRENCY; }
            set { this._CURRENCY = value; }
        }

        /// <summary>
        /// 【私有变量】EXCHANGERATE
        /// </summary>
        private string _EXCHANGERATE=string.Empty;
        [ModelDB]
        public string EXCHANGERATE
        {
            get { return this._EXCHANGERATE; }
            set { this._EXCHANGERATE = value; }
        }

        /// <summary>
        /// 【私有变量】SETTLEDATE
        /// </summary>
        private string _SETTLEDATE=string.Empty;
        /// <summary>
        /// SETTLEDATE is text, so callers must parse it before any date comparison.
        /// </summary>
        [ModelDB]
        public string SETTLEDATE
        {
            get { return this._SETTLEDATE; }
            set { this._SETTLEDATE = value; }
        }

        /// <summary>
        /// 【私有变量】SETTLEMENT
        /// </summary>
        private string _SETTLEMENT=string.Empty;
        [ModelDB]
        public string SETTLEMENT
        {
            get { return this._SETTLEMENT; }
            set { this._SETTLEMENT = value; }
        }

        /// <summary>
        /// 【私有变量】REMARK
        /// </summary>
        private string _REMARK=string.Empty;
        [ModelDB]
        public string REMARK
        {
            get { return this._REMARK; }
            set { this._REMARK = value; }
        }

        /// <summary>
        /// 【私有变量】FEESTATUS
        /// </summary>
        private string _FEESTATUS = string.Empty;
        /// <summary>
        /// FEESTATUS has no ModelDB attribute, unlike most fields in this class.
        /// </summary>
        public string FEESTATUS
        {
            get { return this._FEESTATUS; }
            set { this._FEESTATUS = value; }
        }
        /// <summary>
        /// 【私有变量】FEESTATUS
        /// </summary>
        private string _FEESTATUS_REF = string.Empty;
        /// <summary>
        /// FEESTATUS_REF is a separate field from FEESTATUS; setting one leaves the other
        /// unchanged.
        /// </summary>
        public string FEESTATUS_REF
        {
            get { return this._FEESTATUS_REF; }
            set { this._FEESTATUS_REF = value; }
        }
    }
}
