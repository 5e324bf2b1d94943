/*
 * Holds one import trade record as a flat set of string properties, most of them backed by a
 * private field that starts as an empty string. The class extends XXHmb and fixes two inherited
 * settings: the constructor names the table Import_main, and the override reports ContractNo as
 * the bill-number field name. Get and set accessors only pass values through, so amounts, rates,
 * dates and codes are kept as text with no parsing, range checks or derived totals. Some
 * properties carry ModelDBAttribute and others do not; BSNO forwards to hz, and OPLBNAME has only
 * a getter that returns a constant. Because the class is marked JsonObject, Json.NET serializes
 * its public properties.
 */
using System.ComponentModel.DataAnnotations;
using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.ImportTrade
{
    /// <summary>
    /// 数据模型
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class ImportTrademb : CalbeRo.Areas.Import.Models.GARTADOR.XXHmb
    {
        /// <summary>
        /// The constructor runs on every construction, so each new instance names Import_main as
        /// its table before any caller touches it; the base constructor runs first, so anything it
        /// put in TableName is overwritten here.
        /// </summary>
        public ImportTrademb()
        {
            this.TableName = "Import_main";
        }

        /// <summary>
        /// Overrides the base member with a fixed literal, so every call returns ContractNo no
        /// matter what the instance holds; the result is a field name, not a contract number, and
        /// no property value in this class affects it.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "ContractNo";
        }
        private string _MainstateRef = string.Empty;
        /// <summary>
        /// Selled_Ref and its backing field _Selled_Ref below form a plain pair with no
        /// ModelDBAttribute; the field can be declared after the property because C# resolves
        /// members regardless of their order in the class.
        /// </summary>
        public string Selled_Ref
        {
            get
            {
                return _Selled_Ref;
            }
            set
            {
                _Selled_Ref = value;
            }
        }
        /*合同*/
        private string _Selled_Ref = string.Empty;
        /// <summary>
        /// 供应商编号
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string Supplier_Billno
        {
            // Like every accessor in this class, the getter returns the field unchanged and the
            // setter stores the value as given; assigning null replaces the empty-string default,
            // so code reading these properties cannot rely on a non-null value once anything has
            // been assigned.
            get
            {
                return _Supplier_Billno;
            }
            set
            {
                _Supplier_Billno = value;
            }
        } private string _Supplier_Billno = string.Empty;

        /// <summary>
        /// 业务编号
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string Other_Billno
        {
            get
            {
                return _Other_Billno;
            }
            set
            {
                _Other_Billno = value;
            }
        } 
        private string _Other_Billno = string.Empty;

        /// <summary>
        /// 签约人
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string Agent
        {
            // Agent carries ModelDBAttribute while Owner_Ref below does not; any code that selects
            // properties by that attribute sees Agent and skips Owner_Ref, so adding or removing
            // the attribute on either changes that selection.
            get
            {
                return _Agent;
            }
            set
            {
                _Agent = value;
            }
        } 
        private string _Agent = string.Empty;

        /// <summary>
        /// 业务员
        /// </summary>
        public string Owner_Ref
        {
            get
            {
                return _Owner_Ref;
            }
            set
            {
                _Owner_Ref = value;
            }
        } private string _Owner_Ref = string.Empty;

        /// <summary>
        /// 贸易方式(系统代码)
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string Buy_Type
        {
            // Holds a system code as text; the setter does not check it against any code list, so
            // an unknown code is stored as readily as a known one and any validation has to happen
            // before assignment.
            get
            {
                return _Buy_Type;
            }
            set
            {
                _Buy_Type = value;
            }
        } 
        private string _Buy_Type = string.Empty;

        /// <summary>
        /// 采购类型(0|合同采购,1|临时采购)
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string Buy_Op
        {
            // The doc comment lists "0" for contract purchase and "1" for temporary purchase, but
            // the setter accepts any text: assigning "2" or an empty string stores it unchanged,
            // so code that branches on this value has to handle strings other than those two.
            get
            {
                return _Buy_Op;
            }
            set
            {
                _Buy_Op = value;
            }
        } 
        private string _Buy_Op = string.Empty;

        /// <summary>
        /// 买家
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string buyer
        {
            get
            {
                return _buyer;
            }
            set
            {
                _buyer = value;
            }
        } 
        private string _buyer = string.Empty;

        /// <summary>
        /// 货物来源地
        /// </summary>
        public string Country_Ref
        {
            // Country_Ref has no link to countryid further down; setting one leaves the other as
            // it was, so the two can disagree for the same record.
            get
            {
                return _Country_Ref;
            }
            set
            {
                _Country_Ref = value;
            }
        } private string _Country_Ref = string.Empty;

        /// <summary>
        /// 船公司
        /// </summary>
        public string shipcompany_Ref
        {
            get
            {
                return _shipcompany_Ref;
            }
            set
            {
                _shipcompany_Ref = value;
            }
        } private string _shipcompany_Ref = string.Empty;


        /// <summary>
        /// 提单/快递编号
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string Bill_ExpressNo
        {
            // A single field holds either a bill of lading number or a courier number; nothing in
            // the class records which of the two kinds it contains.
            get
            {
                return _Bill_ExpressNo;
            }
            set
            {
                _Bill_ExpressNo = value;
            }
        }
        private string _Bill_ExpressNo = string.Empty;


        /// <summary>
        /// paydate_ref and paydate_b_ref carry no ModelDBAttribute and are not tied to
        /// Agents_paydate or Agents_b_paydate; a value written here is not copied anywhere else in
        /// the record.
        /// </summary>
        public string paydate_ref
        {
            get
            {
                return _paydate_ref;
            }
            set
            {
                _paydate_ref = value;
            }
        } private string _paydate_ref = string.Empty;

        public string paydate_b_ref
        {
            get
            {
                return _paydate_b_ref;
            }
            set
            {
                _paydate_b_ref = value;
            }
        } private string _paydate_b_ref = string.Empty;

        /// <summary>
        /// 预付款付款时间提前方式
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string Agents_paydate
        {
            // Stores the advance mode for the prepayment date as text; nothing here applies it to
            // Prepaydate_Agent, so changing this value leaves the stored prepayment date
            // untouched.
            get
            {
                return _Agents_paydate;
            }
            set
            {
                _Agents_paydate = value;
            }
        }
        private string _Agents_paydate = string.Empty;


        /// <summary>
        /// 尾款付款时间提前方式
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string Agents_b_paydate
        {
            // The balance counterpart of Agents_paydate; it is likewise not applied to
            // Balancepaydate or Balancepaydate_Agent, so each date has to be set on its own.
            get
            {
                return _Agents_b_paydate;
            }
            set
            {
                _Agents_b_paydate = value;
            }
        }
        private string _Agents_b_paydate = string.Empty;

        /// <summary>
        /// 商品类型
        /// </summary>
        public string CargoType
        {
            get
            {
                return _CargoType;
            }
            set
            {
                _CargoType = value;
            }
        } private string _CargoType = string.Empty;

        /// <summary>
        /// Sits beside CargoType without any link between them; assigning CargoType does not
        /// refresh CargoType_Ref, and the reverse holds too.
        /// </summary>
        public string CargoType_Ref
        {
            get
            {
                return _CargoType_Ref;
            }
            set
            {
                _CargoType_Ref = value;
            }
        } private string _CargoType_Ref = string.Empty;

        public string CargoName
        {
            get
            {
                return _CargoName;
            }
            set
            {
                _CargoName = value;
            }
        } private string _CargoName = string.Empty;

        public string Ename
        {
            get
            {
                return _Ename;
            }
            set
            {
                _Ename = value;
            }
        } private string _Ename = string.Empty;

        /// <summary>
        /// 箱数/数量
        /// </summary>
        public string BoxCount
        {
            // The quantity is kept as a string, so "10" and "10.0" are distinct values here and
            // any arithmetic must parse first; the initial empty string means unset, not zero.
            get
            {
                return _BoxCount;
            }
            set
            {
                _BoxCount = value;
            }
        } 
        private string _BoxCount = string.Empty;

        /// <summary>
        /// 数/重量单位
        /// </summary>
        public string KINDPKGS
        {
            // Nothing in the class ties this unit to BoxCount or Weight; each of the three is set
            // and read on its own, so changing the unit does not convert either quantity.
            get
            {
                return _KINDPKGS;
            }
            set
            {
                _KINDPKGS = value;
            }
        } 
        private string _KINDPKGS = string.Empty;


        /// <summary>
        /// 合同重量
        /// </summary>
        public string Weight
        {
            get
            {
                return _Weight;
            }
            set
            {
                _Weight = value;
            }
        } 
        private string _Weight = string.Empty;

        /// <summary>
        /// Weight, weight_Ref, WEIGHT_HT and WEIGHT_ACT are four separate strings; none of them is
        /// derived from another, so updating Weight leaves the other three as they were.
        /// </summary>
        public string weight_Ref
        {
            get
            {
                return _weight_Ref;
            }
            set
            {
                _weight_Ref = value;
            }
        } private string _weight_Ref = string.Empty;

        private string _Exporter = string.Empty;

        /// <summary>
        /// 工厂编号
        /// </summary>
        public string factoryno
        {
            get
            {
                return _factoryno;
            }
            set
            {
                _factoryno = value;
            }
        } private string _factoryno = string.Empty;

        /// <summary>
        /// productiondate_min and productiondate_max are not checked for order; a minimum later
        /// than the maximum is stored as given, and both are text, so comparing them as dates needs
        /// parsing first.
        /// </summary>
        public string productiondate_min
        {
            get
            {
                return _productiondate_min;
            }
            set
            {
                _productiondate_min = value;
            }
        } private string _productiondate_min = string.Empty;

        public string productiondate_max
        {
            get
            {
                return _productiondate_max;
            }
            set
            {
                _productiondate_max = value;
            }
        } private string _productiondate_max = string.Empty;

        private string _TransactionMethod = string.Empty;

        public string price_limit
        {
            get
            {
                return _price_limit;
            }
            set
            {
                _price_limit = value;
            }
        } private string _price_limit = string.Empty;


        /// <summary>
        /// 进口数量
        /// </summary>
        public string amount
        {
            // amount and pay_amount below are separate fields; the settled quantity is never
            // computed from the imported one, so for an import of "100" pay_amount stays empty
            // until something assigns it.
            get
            {
                return _amount;
            }
            set
            {
                _amount = value;
            }
        } 
        private string _amount = string.Empty;

        /// <summary>
        /// 结算数量
        /// </summary>
        public string pay_amount
        {
            get
            {
                return _pay_amount;
            }
            set
            {
                _pay_amount = value;
            }
        } private string _pay_amount = string.Empty;

        /// <summary>
        /// Like price_RMBes and prepayments_RMBes, this field sits beside a base amount with no
        /// computed link; writing pay_amount does not change pay_amount_RMBes.
        /// </summary>
        public string pay_amount_RMBes
        {
            get
            {
                return _pay_amount_RMBes;
            }
            set
            {
                _pay_amount_RMBes = value;
            }
        } private string _pay_amount_RMBes = string.Empty;

        /// <summary>
        /// 联合货币编号
        /// </summary>
        public string Currency
        {
            // The currency is stored apart from every amount property; nothing here converts
            // amounts when it changes, so setting a new code leaves Price, Prepayments and Balance
            // exactly as they were.
            get
            {
                return _Currency;
            }
            set
            {
                _Currency = value;
            }
        } 
        private string _Currency = string.Empty;

        /// <summary>
        /// 合同单价
        /// </summary>
        public string Price
        {
            get
            {
                return _Price;
            }
            set
            {
                _Price = value;
            }
        } 
        private string _Price = string.Empty;

        public string price_RMBes
        {
            get
            {
                return _price_RMBes;
            }
            set
            {
                _price_RMBes = value;
            }
        } private string _price_RMBes = string.Empty;

        public string STORAGENAME
        {
            get
            {
                return _STORAGENAME;
            }
            set
            {
                _STORAGENAME = value;
            }
        } private string _STORAGENAME = string.Empty;

        /// <summary>
        /// 仓储包装
        /// </summary>
        public string GOODSPACK
        {
            get
            {
                return _GOODSPACK;
            }
            set
            {
                _GOODSPACK = value;
            }
        } 
        private string _GOODSPACK = string.Empty;

        private string _Overfilled = string.Empty;

        /// <summary>
        /// 包装类型
        /// </summary>
        public string GOODSPACKSTOCK_Ref
        {
            get
            {
                return _GOODSPACKSTOCK_Ref;
            }
            set
            {
                _GOODSPACKSTOCK_Ref = value;
            }
        } private string _GOODSPACKSTOCK_Ref = string.Empty;

        /// <summary>
        /// 合同商品
        /// </summary>
        public string GOODSSTOCK_Ref
        {
            get
            {
                return _GOODSSTOCK_Ref;
            }
            set
            {
                _GOODSSTOCK_Ref = value;
            }
        } private string _GOODSSTOCK_Ref = string.Empty;


        /// <summary>
        /// 超期仓
        /// </summary>
        public string StoreDays
        {
            // Day counts are held as strings, so "30" and " 30" are different values, and an empty
            // string means unset rather than zero days; the same holds for CargoDays below.
            get
            {
                return _StoreDays;
            }
            set
            {
                _StoreDays = value;
            }
        } 
        private string _StoreDays = string.Empty;

        public string CargoDays
        {
            get
            {
                return _CargoDays;
            }
            set
            {
                _CargoDays = value;
            }
        } private string _CargoDays = string.Empty;

        /// <summary>
        /// The prepayment ratio is text and is not applied anywhere in the class: with BasePrice
        /// "10000" and a ratio of "30", Prepayments is not set to 3000, so whoever fills the record
        /// has to supply each figure.
        /// </summary>
        public string PreProportion
        {
            get
            {
                return _PreProportion;
            }
            set
            {
                _PreProportion = value;
            }
        } 
        private string _PreProportion = string.Empty;

        /// <summary>
        /// 预付款
        /// </summary>
        public string Prepayments
        {
            get
            {
                return _Prepayments;
            }
            set
            {
                _Prepayments = value;
            }
        } 
        private string _Prepayments = string.Empty;

        public string prepayments_RMBes
        {
            get
            {
                return _prepayments_RMBes;
            }
            set
            {
                _prepayments_RMBes = value;
            }
        } private string _prepayments_RMBes = string.Empty;

        /// <summary>
        /// 预付款(RMB)
        /// </summary>
        public string prepayments_RMB
        {
            // Not derived from Prepayments and Exchange_Pre: with Prepayments "1000" and
            // Exchange_Pre "7", this field still holds whatever was last assigned rather than
            // "7000", so the three must be written together to stay consistent.
            get
            {
                return _prepayments_RMB;
            }
            set
            {
                _prepayments_RMB = value;
            }
        } 
        private string _prepayments_RMB = string.Empty;


        /// <summary>
        /// 预付汇率
        /// </summary>
        public string Exchange_Pre
        {
            get
            {
                return _Exchange_Pre;
            }
            set
            {
                _Exchange_Pre = value;
            }
        }
        private string _Exchange_Pre = string.Empty;
   
        private string _Prepaydate = string.Empty;
        /// <summary>
        /// 预付款付款时间
        /// </summary>
        public string Prepaydate_Agent
        {
            get
            {
                return _Prepaydate_Agent;
            }
            set
            {
                _Prepaydate_Agent = value;
            }
        } private string _Prepaydate_Agent = string.Empty;

        /// <summary>
        /// 尾款
        /// </summary>
        public string Balance
        {
            // Balance works like Prepayments: Balance_RMB and Exchange_Balance below are not
            // computed from it, so with Balance "2000" and a rate of "7" Balance_RMB stays as last
            // set instead of becoming "14000".
            get
            {
                return _Balance;
            }
            set
            {
                _Balance = value;
            }
        } 
        private string _Balance = string.Empty;

        public string Balance_RMBes
        {
            get
            {
                return _Balance_RMBes;
            }
            set
            {
                _Balance_RMBes = value;
            }
        } private string _Balance_RMBes = string.Empty;

        /// <summary>
        /// 尾款（￥）
        /// </summary>
        public string Balance_RMB
        {
            get
            {
                return _Balance_RMB;
            }
            set
            {
                _Balance_RMB = value;
            }
        } 
        private string _Balance_RMB = string.Empty;

        /// <summary>
        /// 尾款汇率
        /// </summary>
        public string Exchange_Balance
        {
            get
            {
                return _Exchange_Balance;
            }
            set
            {
                _Exchange_Balance = value;
            }
        } 
        private string _Exchange_Balance = string.Empty;

        /// <summary>
        /// 尾款付款时间
        /// </summary>
        public string Balancepaydate
        {
            get
            {
                return _Balancepaydate;
            }
            set
            {
                _Balancepaydate = value;
            }
        } 
        private string _Balancepaydate = string.Empty;

        public string Balancepaydate_Agent
        {
            get
            {
                return _Balancepaydate_Agent;
            }
            set
            {
                _Balancepaydate_Agent = value;
            }
        } private string _Balancepaydate_Agent = string.Empty;

        /// <summary>
        /// Prepaydate_sett is separate from Prepaydate_Agent, and Balancepaydate_sett from
        /// Balancepaydate_Agent; writing one date of a pair never fills the other.
        /// </summary>
        public string Prepaydate_sett
        {
            get
            {
                return _Prepaydate_sett;
            }
            set
            {
                _Prepaydate_sett = value;
            }
        } private string _Prepaydate_sett = string.Empty;

        public string Balancepaydate_sett
        {
            get
            {
                return _Balancepaydate_sett;
            }
            set
            {
                _Balancepaydate_sett = value;
            }
        } private string _Balancepaydate_sett = string.Empty;

        /// <summary>
        /// AllCostes and BasePricees sit beside AllCost and BasePrice with no code keeping each
        /// pair in step, so reading one does not tell you the other.
        /// </summary>
        public string AllCostes
        {
            get
            {
                return _AllCostes;
            }
            set
            {
                _AllCostes = value;
            }
        } private string _AllCostes = string.Empty;

        public string BasePricees
        {
            get
            {
                return _BasePricees;
            }
            set
            {
                _BasePricees = value;
            }
        } private string _BasePricees = string.Empty;

        /// <summary>
        /// 总费用合计(RMB)
        /// </summary>
        public string AllCost
        {
            // The fee total is a stored string, not a sum; it is not built from tax or any other
            // field, so a later change to tax leaves AllCost unchanged until it is reassigned.
            get
            {
                return _AllCost;
            }
            set
            {
                _AllCost = value;
            }
        } 
        private string _AllCost = string.Empty;

        /// <summary>
        /// 总货值
        /// </summary>
        public string BasePrice
        {
            get
            {
                return _BasePrice;
            }
            set
            {
                _BasePrice = value;
            }
        } 
        private string _BasePrice = string.Empty;

        /// <summary>
        /// 货款总计(RMB)
        /// </summary>
        public string AllPayment
        {
            // AllPayment is not computed from prepayments_RMB plus Balance_RMB; with "7000" and
            // "14000" in those fields, AllPayment holds whatever was assigned, not "21000".
            get
            {
                return _AllPayment;
            }
            set
            {
                _AllPayment = value;
            }
        } 
        private string _AllPayment = string.Empty;

        /// <summary>
        /// 授信使用额度(RMB)
        /// </summary>
        public string FundsUsed
        {
            get
            {
                return _FundsUsed;
            }
            set
            {
                _FundsUsed = value;
            }
        } 
        private string _FundsUsed = string.Empty;

        /// <summary>
        /// This is the only backing field that starts as "0" rather than an empty string, so a new
        /// instance reports "0" until assigned; code that tests for an unset value has to compare
        /// with "0" here but with an empty string for the other fields.
        /// </summary>
        public string FEESTATUS
        {
            get
            {
                return _FEESTATUS;
            }
            set
            {
                _FEESTATUS = value;
            }
        } private string _FEESTATUS = "0";

        /// <summary>
        /// The six tax properties from here to tax_bt are independent strings; none is computed
        /// from another or from Price, so each must be assigned explicitly.
        /// </summary>
        public string tax_1
        {
            get
            {
                return _tax_1;
            }
            set
            {
                _tax_1 = value;
            }
        } private string _tax_1 = string.Empty;

        public string tax_zz_1
        {
            get
            {
                return _tax_zz_1;
            }
            set
            {
                _tax_zz_1 = value;
            }
        } private string _tax_zz_1 = string.Empty;

        public string tax_1_es
        {
            get
            {
                return _tax_1_es;
            }
            set
            {
                _tax_1_es = value;
            }
        } private string _tax_1_es = string.Empty;

        public string tax_zz_1_es
        {
            get
            {
                return _tax_zz_1_es;
            }
            set
            {
                _tax_zz_1_es = value;
            }
        } private string _tax_zz_1_es = string.Empty;

        public string tax
        {
            get
            {
                return _tax;
            }
            set
            {
                _tax = value;
            }
        } 
        private string _tax = string.Empty;

        public string tax_bt
        {
            get
            {
                return _tax_bt;
            }
            set
            {
                _tax_bt = value;
            }
        } 
        private string _tax_bt = string.Empty;


        #region Doc03
        /// <summary>
        /// BSNO has no backing field of its own: both accessors read and write hz directly, so
        /// setting BSNO changes hz and every other member that reads it.
        /// </summary>
        public string BSNO
        {
            get
            {
                return hz;
            }
            set
            {
                hz = value;
            }
        }

        /// <summary>
        /// Getter-only and constant, so every instance returns "ImportTrade"; Json.NET writes it
        /// when serializing but has no setter to call when deserializing, so a different value in
        /// incoming JSON is ignored.
        /// </summary>
        public string OPLBNAME
        {
            get
            {
                return "ImportTrade";
            }
        }
        /// <summary>
        /// 操作类型
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string OP
        {
            get
            {
                return _OP;
            }
            set
            {
                _OP = value;
            }
        }
        private string _OP = string.Empty;

        /// <summary>
        /// 公司账套ID
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string CORPID
        {
            // The company ledger id is kept as text with ModelDBAttribute; the setter does not
            // compare it with anything, so whatever is assigned is kept, including an empty
            // string.
            get
            {
                return _CORPID;
            }
            set
            {
                _CORPID = value;
            }
        }
        private string _CORPID = string.Empty;


        public string GID
        {
            get
            {
                return _GID;
            }
            set
            {
                _GID = value;
            }
        } private string _GID = string.Empty;

        /// <summary>
        /// 片区
        /// </summary>
        public string SEQUENCE
        {
            get
            {
                return _SEQUENCE;
            }
            set
            {
                _SEQUENCE = value;
            }
        } private string _SEQUENCE = string.Empty;

        /// <summary>
        /// 对方贸易国币制进口数量
        /// </summary>
        public string PUBLIC_AMOUNT
        {
            // The three PUBLIC_ fields are set independently: with PUBLIC_AMOUNT "100" and
            // PUBLIC_SETTLEMENT "40", PUBLIC_REMAIN is not computed as "60" and stays empty until
            // assigned.
            get
            {
                return _PUBLIC_AMOUNT;
            }
            set
            {
                _PUBLIC_AMOUNT = value;
            }
        } private string _PUBLIC_AMOUNT = string.Empty;

        /// <summary>
        /// 对方贸易国币制结算数量
        /// </summary>
        public string PUBLIC_SETTLEMENT
        {
            get
            {
                return _PUBLIC_SETTLEMENT;
            }
            set
            {
                _PUBLIC_SETTLEMENT = value;
            }
        } private string _PUBLIC_SETTLEMENT = string.Empty;

        /// <summary>
        /// 对方贸易国币制结余数量
        /// </summary>
        public string PUBLIC_REMAIN
        {
            get
            {
                return _PUBLIC_REMAIN;
            }
            set
            {
                _PUBLIC_REMAIN = value;
            }
        } private string _PUBLIC_REMAIN = string.Empty;

        /// <summary>
        /// 返回进口币制进口数量
        /// </summary>
        public string LOCAL_AMOUNT
        {
            // The LOCAL_ trio follows the same pattern as the PUBLIC_ trio and is not converted
            // from it; changing a PUBLIC_ value leaves the matching LOCAL_ value unchanged.
            get
            {
                return _LOCAL_AMOUNT;
            }
            set
            {
                _LOCAL_AMOUNT = value;
            }
        } private string _LOCAL_AMOUNT = string.Empty;

        /// <summary>
        /// 返回进口币制结算数量
        /// </summary>
        public string LOCAL_SETTLEMENT
        {
            get
            {
                return _LOCAL_SETTLEMENT;
            }
            set
            {
                _LOCAL_SETTLEMENT = value;
            }
        } private string _LOCAL_SETTLEMENT = string.Empty;

        /// <summary>
        /// 返回进口币制结余数量
        /// </summary>
        public string LOCAL_REMAIN
        {
            get
            {
                return _LOCAL_REMAIN;
            }
            set
            {
                _LOCAL_REMAIN = value;
            }
        } private string _LOCAL_REMAIN = string.Empty;

        /// <summary>
        /// 重量数量
        /// </summary>
        public string WEIGHT_ACT
        {
            // WEIGHT_ACT and WEIGHT_REMAIN are not linked to Weight or to each other; the
            // remaining weight is never computed as contract weight minus the actual weight.
            get
            {
                return _WEIGHT_ACT;
            }
            set
            {
                _WEIGHT_ACT = value;
            }
        } private string _WEIGHT_ACT = string.Empty;

        /// <summary>
        /// 重量结余
        /// </summary>
        public string WEIGHT_REMAIN
        {
            get
            {
                return _WEIGHT_REMAIN;
            }
            set
            {
                _WEIGHT_REMAIN = value;
            }
        } private string _WEIGHT_REMAIN = string.Empty;

        /// <summary>
        /// 箱量数量
        /// </summary>
        public string BOXCOUNT_ACT
        {
            // BOXCOUNT_ACT and BOXCOUNT_REMAIN follow the same rule as the weight pair: each is
            // stored as given, and the remainder is never derived from BoxCount.
            get
            {
                return _BOXCOUNT_ACT;
            }
            set
            {
                _BOXCOUNT_ACT = value;
            }
        } 
        private string _BOXCOUNT_ACT = string.Empty;

        /// <summary>
        /// 箱量结余
        /// </summary>
        public string BOXCOUNT_REMAIN
        {
            get
            {
                return _BOXCOUNT_REMAIN;
            }
            set
            {
                _BOXCOUNT_REMAIN = value;
            }
        } 
        private string _BOXCOUNT_REMAIN = string.Empty;

        /// <summary>
        /// WEIGHT_HT and BOXCOUNT_HT are separate from Weight and BoxCount above; a value set in
        /// one pair does not appear in the other.
        /// </summary>
        public string WEIGHT_HT
        {
            get
            {
                return _WEIGHT_HT;
            }
            set
            {
                _WEIGHT_HT = value;
            }
        } private string _WEIGHT_HT = string.Empty;

        public string BOXCOUNT_HT
        {
            get
            {
                return _BOXCOUNT_HT;
            }
            set
            {
                _BOXCOUNT_HT = value;
            }
        } private string _BOXCOUNT_HT = string.Empty;

        /// <summary>
        /// 大宗出口:加权数量
        /// </summary>
        public string DZCE
        {
            get
            {
                return _DZCE;
            }
            set
            {
                _DZCE = value;
            }
        } private string _DZCE = string.Empty;

        /// <summary>
        /// 到期时间
        /// </summary>
        public string ExpirationDate
        {
            // The expiration date is kept as text with no format check; comparing it with the
            // current date means parsing it first, and an empty string means no date was set.
            get
            {
                return _ExpirationDate;
            }
            set
            {
                _ExpirationDate = value;
            }
        } private string _ExpirationDate = string.Empty;

        /// <summary>
        /// 原产国
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string countryid
        {
            get
            {
                return _countryid;
            }
            set
            {
                _countryid = value;
            }
        } 
        private string _countryid = string.Empty;


        /// <summary>
        /// 锁汇率
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string LOCK_EXCHANGERATE
        {
            // The locked rate and EXCHANGERATE below are stored side by side; the class never
            // chooses one over the other, and neither feeds Exchange_Pre or Exchange_Balance.
            get
            {
                return _LOCK_EXCHANGERATE;
            }
            set
            {
                _LOCK_EXCHANGERATE = value;
            }
        }
        private string _LOCK_EXCHANGERATE = string.Empty;


        /// <summary>
        /// 基准汇率
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string EXCHANGERATE
        {
            get
            {
                return _EXCHANGERATE;
            }
            set
            {
                _EXCHANGERATE = value;
            }
        }
        private string _EXCHANGERATE = string.Empty;


        public string SALEINFO
        {
            get
            {
                return _SALEINFO;
            }
            set
            {
                _SALEINFO = value;
            }
        } private string _SALEINFO = string.Empty;

        public string SPECIFICATIONS
        {
            get
            {
                return _SPECIFICATIONS;
            }
            set
            {
                _SPECIFICATIONS = value;
            }
        } private string _SPECIFICATIONS = string.Empty;

        /// <summary>
        /// 备注5
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string remark_5
        {
            get
            {
                return _remark_5;
            }
            set
            {
                _remark_5 = value;
            }
        }
        private string _remark_5 = string.Empty;

        /// <summary>
        /// 备注6
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string remark_6
        {
            get
            {
                return _remark_6;
            }
            set
            {
                _remark_6 = value;
            }
        }
        private string _remark_6 = string.Empty;

        public string WMSDATE
        {
            get
            {
                return _WMSDATE;
            }
            set
            {
                _WMSDATE = value;
            }
        } private string _WMSDATE = string.Empty;

        public string DeliveryInfo
        {
            get
            {
                return _DeliveryInfo;
            }
            set
            {
                _DeliveryInfo = value;
            }
        } private string _DeliveryInfo = string.Empty;

        /// <summary>
        /// 入库日期(起)
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string STOCKDATE_1
        {
            // STOCKDATE_1 and STOCKDATE_2 are a start and an end that the class does not check: an
            // end before the start, or only one bound set, is stored as given.
            get
            {
                return _STOCKDATE_1;
            }
            set
            {
                _STOCKDATE_1 = value;
            }
        }
        private string _STOCKDATE_1 = string.Empty;

        /// <summary>
        /// 入库日期(止)
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string STOCKDATE_2
        {
            get
            {
                return _STOCKDATE_2;
            }
            set
            {
                _STOCKDATE_2 = value;
            }
        }
        private string _STOCKDATE_2 = string.Empty;

        /// <summary>
        /// 打款日期(起)
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string FUNDDATE_1
        {
            // FUNDDATE_1 and FUNDDATE_2 follow the same unchecked range rule as the stock-in
            // dates, so the order of the two bounds is up to the code that assigns them.
            get
            {
                return _FUNDDATE_1;
            }
            set
            {
                _FUNDDATE_1 = value;
            }
        }
        private string _FUNDDATE_1 = string.Empty;

        /// <summary>
        /// 打款日期(止)
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string FUNDDATE_2
        {
            get
            {
                return _FUNDDATE_2;
            }
            set
            {
                _FUNDDATE_2 = value;
            }
        }
        private string _FUNDDATE_2 = string.Empty;        

        public string PAYCOMPANY
        {
            get
            {
                return _PAYCOMPANY;
            }
            set
            {
                _PAYCOMPANY = value;
            }
        } private string _PAYCOMPANY = string.Empty;

        /// <summary>
        /// 签约人2
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string Agent2
        {
            // Agent, Agent2 and Agent3 are three independent slots; filling Agent2 does not
            // require Agent to be set, and none of them is copied into another.
            get
            {
                return _Agent2;
            }
            set
            {
                _Agent2 = value;
            }
        }
        private string _Agent2 = string.Empty;

        /// <summary>
        /// 签约人3
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string Agent3
        {
            get
            {
                return _Agent3;
            }
            set
            {
                _Agent3 = value;
            }
        }
        private string _Agent3 = string.Empty;

        /// <summary>
        /// 币制附加字段预付比例[预付 %]($)
        /// </summary>
        public string MOREORLESS
        {
            get
            {
                return _MOREORLESS;
            }
            set
            {
                _MOREORLESS = value;
            }
        } private string _MOREORLESS = string.Empty;


        /// <summary>
        /// 数量溢短装%
        /// </summary>
        public string MOREORLESSCOUNT
        {
            // The percentage is text with no range check, so "5", "105" and "-5" are all accepted;
            // any limit must be applied before assignment.
            get
            {
                return _MOREORLESSCOUNT;
            }
            set
            {
                _MOREORLESSCOUNT = value;
            }
        } private string _MOREORLESSCOUNT = string.Empty;

        /// <summary>
        /// 口岸
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string port
        {
            get
            {
                return _port;
            }
            set
            {
                _port = value;
            }
        } 
        private string _port = string.Empty;


        /// <summary>
        /// 创建人
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string creator
        {
            get
            {
                return _creator;
            }
            set
            {
                _creator = value;
            }
        }
        private string _creator = string.Empty;
    

        /// <summary>
        /// 审核人
        /// </summary>
        [HcUtility.Core.ModelDBAttribute()]
        public string Auditor
        {
            // creator and Auditor are plain strings with no rule between them; the class does not
            // stop the same value from being stored in both.
            get
            {
                return _Auditor;
            }
            set
            {
                _Auditor = value;
            }
        }
        private string _Auditor = string.Empty;

        private string _Sailingdate = string.Empty;

        private string _SealNo = string.Empty;

        private string _Audittime = string.Empty;

        private string _Receiptremark = string.Empty;
        #endregion
    }
}
