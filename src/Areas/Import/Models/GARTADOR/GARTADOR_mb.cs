/*
 * Holds three JsonObject-serialized string models. GARTADOR_singlemb is a bill record with
 * factory, amount, broker, agent and timestamp fields. GARTADOR_ALLmb is a flat set of price, tax,
 * exchange-rate and delivery fields. GARTADOR_ALLEditmb derives from GARTADOR_ALLmb, adds RCVMode,
 * KCClear and CTN, and redeclares every GARTADOR_ALLmb property with its own field. All values are
 * strings defaulting to string.Empty, and no accessor parses or checks them, so numbers and dates
 * are stored exactly as given. ModelDBAttribute appears only on some GARTADOR_singlemb members and
 * on the three GARTADOR_ALLEditmb additions.
 */
using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    /// <summary>
    /// 添加XXMB_Body对象
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class GARTADOR_singlemb : XXHmb
    {
        /// <summary>
        /// 工厂号
        /// </summary>
        private string _factoryno = string.Empty;
        /// <summary>
        /// The property name is FactoryNo while its field is the lower-case _factoryno. FactoryNo
        /// carries no ModelDBAttribute, but it is still serialized to JSON.
        /// </summary>
        public string FactoryNo
        {
            get { return _factoryno; }
            set { _factoryno = value; }
        }

        /// <summary>
        /// The box count is text, so a count that was never chosen reads as an empty string rather
        /// than zero.
        /// </summary>
        private string _boxcount = string.Empty;
        /// <summary>
        /// 放盘时箱数是选择的。
        /// </summary>
        public string boxcount
        {
            get { return _boxcount; }
            set { _boxcount = value; }
        }

        /// <summary>
        /// amount, weight and price are independent strings. Nothing here computes amount from
        /// price and weight, so the caller sets each one.
        /// </summary>
        private string _amount = string.Empty;
        /// <summary>
        /// 金额
        /// </summary>
        public string amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        private string _weight = string.Empty;
        /// <summary>
        /// 总重量
        /// </summary>
        public string weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        private string _price = string.Empty;
        /// <summary>
        /// 单价
        /// </summary>
        public string price
        {
            get { return _price; }
            set { _price = value; }
        }
        /// <summary>
        /// This field backs the CreateTime_2 property further down, which is declared after
        /// ResendTime.
        /// </summary>
        private string _CreateTime_2 = string.Empty;
        /// <summary>
        /// ResendTime and CreateTime_2 are both marked ModelDBAttribute and keep separate values.
        /// Neither setter touches the other.
        /// </summary>
        private string _ResendTime = string.Empty;
        /// <summary>
        /// 2次创建时间
        /// </summary>
        [ModelDBAttribute()]
        public string ResendTime
        {
            get { return _ResendTime; }
            set { _ResendTime = value; }
        }

        /// <summary>
        /// 2次创建时间
        /// </summary>
        [ModelDBAttribute()]
        public string CreateTime_2
        {
            get { return _CreateTime_2; }
            set { _CreateTime_2 = value; }
        }

        /// <summary>
        /// The type ID is held as text, and nothing in this class resolves it against another
        /// table.
        /// </summary>
        private string _BilltypeREF = string.Empty;
        /// <summary>
        /// 单据类型ID[Sys_Typedef]
        /// </summary>
        public string BilltypeREF
        {
            get { return _BilltypeREF; }
            set { _BilltypeREF = value; }
        }

        /// <summary>
        /// OPBillTime stores whatever string is assigned. The model does not stamp the time itself.
        /// </summary>
        private string _OPBillTime = string.Empty;
        /// <summary>
        /// 放盘时间(财务总监点击财务审核的时候按钮时的时间)
        /// </summary>
        [ModelDBAttribute()]
        public string OPBillTime
        {
            get { return _OPBillTime; }
            set { _OPBillTime = value; }
        }

        /// <summary>
        /// Dock, Customs_broker and inspection_broker are the marked members in this group. The
        /// time fields that follow, from Shuidan_Time through Prepaydate, carry no
        /// ModelDBAttribute.
        /// </summary>
        private string _Dock = string.Empty;
        /// <summary>
        /// 码头
        /// </summary>
        [ModelDBAttribute()]
        public string Dock
        {
            get { return _Dock; }
            set { _Dock = value; }
        }

        private string _Customs_broker = string.Empty;
        /// <summary>
        /// 报关行
        /// </summary>
        [ModelDBAttribute()]
        public string Customs_broker
        {
            get { return _Customs_broker; }
            set { _Customs_broker = value; }
        }

        private string _inspection_broker = string.Empty;
        /// <summary>
        /// 查验行
        /// </summary>
        [ModelDBAttribute()]
        public string inspection_broker
        {
            get { return _inspection_broker; }
            set { _inspection_broker = value; }
        }

        private string _Shuidan_Time = string.Empty;
        /// <summary>
        /// 税单时间
        /// </summary>
        public string Shuidan_Time
        {
            get { return _Shuidan_Time; }
            set { _Shuidan_Time = value; }
        }

        private string _Jianyizheng_Time = string.Empty;
        /// <summary>
        /// 检疫证时间
        /// </summary>
        public string Jianyizheng_Time
        {
            get { return _Jianyizheng_Time; }
            set { _Jianyizheng_Time=value; }
        }

        /// <summary>
        /// The setter only stores the string. Any change to other records must be made by the
        /// caller.
        /// </summary>
        private string _AutoAPP_Time = string.Empty;
        /// <summary>
        /// 自动申报-当报文生成的时候在原BillHead的提单创建时间，清空，写入当前时间。
        /// </summary>
        public string AutoAPP_Time
        {
            get { return _AutoAPP_Time; }
            set { _AutoAPP_Time = value; }
        }
       

        private string _HXD_Time = string.Empty;
        /// <summary>
        /// 核销单时间
        /// </summary>
        public string HXD_Time
        {
            get { return _HXD_Time; }
            set { _HXD_Time = value; }
        }

        /// <summary>
        /// Paydate and Prepaydate are two independent fields, so a record can hold both, either or
        /// neither.
        /// </summary>
        private string _Paydate = string.Empty;
        /// <summary>
        /// 标记为后付时间，注意：不管是后付还是后付+前付的申请，只要勾选后付，就把那个时间传给wms。
        /// </summary>
        public string Paydate
        {
            get { return _Paydate; }
            set { _Paydate = value; }
        }

        private string _Prepaydate = string.Empty;
        /// <summary>
        /// 标记为前付时间
        /// </summary>
        public string Prepaydate
        {
            get { return _Prepaydate; }
            set { _Prepaydate = value; }
        }

        /// <summary>
        /// Agent, Agent2 and Agent3 are three separate marked columns. Nothing orders or
        /// deduplicates them, so the same abbreviation may appear in more than one.
        /// </summary>
        private string _Agent = string.Empty;
        /// <summary>
        /// 代理1缩写
        /// </summary>
        [ModelDBAttribute()]
        public string Agent
        {
            get { return _Agent; }
            set { _Agent = value; }
        }
        private string _Agent2 = string.Empty;
        /// <summary>
        /// 代理2缩写
        /// </summary>
        [ModelDBAttribute()]
        public string Agent2
        {
            get { return _Agent2; }
            set { _Agent2 = value; }
        }
        private string _Agent3 = string.Empty;
        /// <summary>
        /// 代理3缩写
        /// </summary>
        [ModelDBAttribute()]
        public string Agent3
        {
            get { return _Agent3; }
            set { _Agent3 = value; }
        }

        /// <summary>
        /// [ModelDBAttribute] without parentheses is the same as ModelDBAttribute(). The caller
        /// fills the user and time, because no accessor sets either.
        /// </summary>
        private string _MODIFIEDUSER = string.Empty;
        /// <summary>
        /// 修改人
        /// </summary>
        [ModelDBAttribute]
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }

        private string _MODIFIEDTIME = string.Empty;
        /// <summary>
        /// 修改时间
        /// </summary>
        [ModelDBAttribute]
        public string MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }
    }
    //家具提单数据，新确认
    [Newtonsoft.Json.JsonObject]
    public class GARTADOR_ALLmb : XXHmb
    {
        /// <summary>
        /// Each property in GARTADOR_ALLmb is a plain pass-through to its own field with no
        /// ModelDBAttribute. A value reads back exactly as it was set, including null.
        /// </summary>
        public string m_weight
        {
            get
            { return _m_weight; }
            set
            { _m_weight = value; }
        }
        private string _m_weight = string.Empty;

        /// <summary>
        /// price, price_agio and price_limit are stored side by side with no rule linking them.
        /// This class applies no discount or cap.
        /// </summary>
        public string price
        {
            get
            { return _price; }
            set
            { _price = value; }
        }
        private string _price = string.Empty;

        public string price_agio
        {
            get
            { return _price_agio; }
            set
            { _price_agio = value; }
        }
        private string _price_agio = string.Empty;

        public string price_limit
        {
            get
            { return _price_limit; }
            set
            { _price_limit = value; }
        }
        private string _price_limit = string.Empty;

        /// <summary>
        /// amount, tax_amount, tax_amount_RMB and pay_amount are separate strings. No accessor
        /// totals them or converts between currencies.
        /// </summary>
        public string amount
        {
            get
            { return _amount; }
            set
            { _amount = value; }
        }
        private string _amount = string.Empty;

        public string tax_amount
        {
            get
            { return _tax_amount; }
            set
            { _tax_amount = value; }
        }

        // 列表里显示关税完税价格，保险费
        private string _tax_amount = string.Empty;

        /// <summary>
        /// The RMB figure is not derived here from tax_amount and exchangerate. It holds whatever
        /// was assigned.
        /// </summary>
        public string tax_amount_RMB
        {
            get
            {
                return _tax_amount_RMB;
            }
            set
            {
                _tax_amount_RMB = value;
            }
        }
        private string _tax_amount_RMB = string.Empty;

        public string pay_amount
        {
            get
            { return _pay_amount; }
            set
            { _pay_amount = value; }
        }

        private string _pay_amount = string.Empty;


        public string codename
        {
            get
            { return _codename; }
            set
            { _codename = value; }
        }
        private string _codename = string.Empty;

        /// <summary>
        /// boxcount and boxweight are stored independently, and no total weight is computed from
        /// them.
        /// </summary>
        public string boxcount
        {
            get
            { return _boxcount; }
            set
            { _boxcount = value; }
        }
        private string _boxcount = string.Empty;

        public string boxweight
        {
            get
            { return _boxweight; }
            set
            { _boxweight = value; }
        }
        private string _boxweight = string.Empty;

        public string exporter
        {
            get
            { return _exporter; }
            set
            { _exporter = value; }
        }
        private string _exporter = string.Empty;

        public string FactoryNo
        {
            get
            { return _FactoryNo; }
            set
            { _FactoryNo = value; }
        }
        private string _FactoryNo = string.Empty;

        public string productiondate
        {
            get
            { return _productiondate; }
            set
            { _productiondate = value; }
        }
        private string _productiondate = string.Empty;

        /// <summary>
        /// prepayments and balance have no enforced relation. For example, amount "100" with
        /// prepayments "30" does not set balance to "70"; each field is set on its own.
        /// </summary>
        public string prepayments
        {
            get
            { return _prepayments; }
            set
            { _prepayments = value; }
        }
        private string _prepayments = string.Empty;

        public string balance
        {
            get
            { return _balance; }
            set
            { _balance = value; }
        }
        private string _balance = string.Empty;

        public string baolv
        {
            get
            { return _baolv; }
            set
            { _baolv = value; }
        }
        private string _baolv = string.Empty;

        /// <summary>
        /// tariff, tax and tax_zz hold separate tax figures as text. The numbered variants further
        /// down repeat tax and tax_zz for two more cases.
        /// </summary>
        public string tariff
        {
            get
            { return _tariff; }
            set
            { _tariff = value; }
        }
        private string _tariff = string.Empty;

        public string tax
        {
            get
            { return _tax; }
            set
            { _tax = value; }
        }
        private string _tax = string.Empty;

        public string tax_zz
        {
            get
            {
                return _tax_zz;
            }
            set
            {
                _tax_zz = value;
            }
        }
        private string _tax_zz = string.Empty;

        /// <summary>
        /// Two rates are kept, exchangerate and exchangerate_customs. Nothing here chooses between
        /// them or applies either.
        /// </summary>
        public string exchangerate
        {
            get
            { return _exchangerate; }
            set
            { _exchangerate = value; }
        }
        private string _exchangerate = string.Empty;

        public string exchangerate_customs
        {
            get
            { return _exchangerate_customs; }
            set
            { _exchangerate_customs = value; }
        }
        private string _exchangerate_customs = string.Empty;

        // 磁带查验税金
        public string tax_1
        {
            get
            { return _tax_1; }
            set
            { _tax_1 = value; }
        }
        private string _tax_1 = string.Empty;

        /// <summary>
        /// tax_zz_1 pairs with tax_1 the way tax_zz pairs with tax, but only by name. No code ties
        /// their values together.
        /// </summary>
        public string tax_zz_1
        {
            get
            { return _tax_zz_1; }
            set
            { _tax_zz_1 = value; }
        }
        private string _tax_zz_1 = string.Empty;

        // 磁带商检税金
        public string tax_2
        {
            get
            { return _tax_2; }
            set
            { _tax_2 = value; }
        }
        private string _tax_2 = string.Empty;

        public string tax_zz_2
        {
            get
            { return _tax_zz_2; }
            set
            { _tax_zz_2 = value; }
        }
        private string _tax_zz_2 = string.Empty;

        /// <summary>
        /// RMBAmount is distinct from amount and tax_amount_RMB, and none of them is computed from
        /// another.
        /// </summary>
        public string RMBAmount
        {
            get
            {
                return _RMBAmount;
            }
            set
            {
                _RMBAmount = value;
            }
        }
        private string _RMBAmount = string.Empty;

        /// <summary>
        /// 单据类型
        /// </summary>
        public string BilltypeREF
        {
            get { return _BilltypeREF; }
            set { _BilltypeREF = value; }
        }
        private string _BilltypeREF = string.Empty;

        /// <summary>
        /// DeliveryDate and DeliveryAddress are free text with no format check.
        /// </summary>
        public string DeliveryDate
        {
            get { return _DeliveryDate; }
            set { _DeliveryDate = value; }
        }
        private string _DeliveryDate = string.Empty;

        public string DeliveryAddress
        {
            get { return _DeliveryAddress; }
            set { _DeliveryAddress = value; }
        }
        private string _DeliveryAddress = string.Empty;

        /// <summary>
        /// IsRongZi is a flag stored as a string, so an unset value is empty text rather than
        /// false.
        /// </summary>
        public string IsRongZi
        {
            get { return _IsRongZi; }
            set { _IsRongZi = value; }
        }
        private string _IsRongZi = string.Empty;

        /// <summary>
        /// 标记为后付
        /// </summary>
        public string Paydate
        {
            // These Paydate and Prepaydate properties belong to this class alone. Values on a
            // GARTADOR_singlemb or CWLockmb instance are not carried over.
            get { return _Paydate; }
            set { _Paydate = value; }
        }
        private string _Paydate = string.Empty;

        /// <summary>
        /// 标记为前付
        /// </summary>
        public string Prepaydate
        {
            get { return _Prepaydate; }
            set { _Prepaydate = value; }
        }
        private string _Prepaydate = string.Empty;
    }

    //家具提单编辑数据
    [Newtonsoft.Json.JsonObject]
    public class GARTADOR_ALLEditmb : GARTADOR_ALLmb
    {
        /// <summary>
        /// RCVMode, KCClear and CTN are the only members of this class with ModelDBAttribute, each
        /// with MDBType Show, and they exist only on the edit model.
        /// </summary>
        private string _RCVMode = string.Empty;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Show)]
        public string RCVMode
        {
            get { return _RCVMode; }
            set { _RCVMode = value; }
        }

        private string _KCClear = string.Empty;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Show)]
        public string KCClear
        {
            get { return _KCClear; }
            set { _KCClear = value; }
        }

        private string _CTN = string.Empty;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Show)]
        public string CTN
        {
            get { return _CTN; }
            set { _CTN = value; }
        }

        /// <summary>
        /// From here on, each property repeats one from GARTADOR_ALLmb with its own field, which
        /// hides the inherited member. For example, setting price to "10" on an edit object held in
        /// a GARTADOR_ALLmb variable writes the base field. Reading price through a
        /// GARTADOR_ALLmbEdit reference still returns an empty string, and the reverse also holds.
        /// Adding or renaming a field in one class therefore needs the same change in the other.
        /// </summary>
        public string m_weight
        {
            get
            { return _m_weight; }
            set
            { _m_weight = value; }
        }
        private string _m_weight = string.Empty;

        public string price
        {
            get
            { return _price; }
            set
            { _price = value; }
        }
        private string _price = string.Empty;

        public string price_agio
        {
            get
            { return _price_agio; }
            set
            { _price_agio = value; }
        }
        private string _price_agio = string.Empty;

        public string price_limit
        {
            get
            { return _price_limit; }
            set
            { _price_limit = value; }
        }
        private string _price_limit = string.Empty;

        public string amount
        {
            get
            { return _amount; }
            set
            { _amount = value; }
        }
        private string _amount = string.Empty;

        public string tax_amount
        {
            get
            { return _tax_amount; }
            set
            { _tax_amount = value; }
        }

        // 列表里显示关税完税价格，保险费
        private string _tax_amount = string.Empty;

        public string tax_amount_RMB
        {
            get
            {
                return _tax_amount_RMB;
            }
            set
            {
                _tax_amount_RMB = value;
            }
        }
        private string _tax_amount_RMB = string.Empty;

        public string pay_amount
        {
            get
            { return _pay_amount; }
            set
            { _pay_amount = value; }
        }

        private string _pay_amount = string.Empty;


        public string codename
        {
            get
            { return _codename; }
            set
            { _codename = value; }
        }
        private string _codename = string.Empty;

        public string boxcount
        {
            get
            { return _boxcount; }
            set
            { _boxcount = value; }
        }
        private string _boxcount = string.Empty;

        public string boxweight
        {
            get
            { return _boxweight; }
            set
            { _boxweight = value; }
        }
        private string _boxweight = string.Empty;

        public string exporter
        {
            get
            { return _exporter; }
            set
            { _exporter = value; }
        }
        private string _exporter = string.Empty;

        /// <summary>
        /// This hidden FactoryNo, like every copy here, starts as string.Empty whatever the base
        /// field holds.
        /// </summary>
        public string FactoryNo
        {
            get
            { return _FactoryNo; }
            set
            { _FactoryNo = value; }
        }
        private string _FactoryNo = string.Empty;

        public string productiondate
        {
            get
            { return _productiondate; }
            set
            { _productiondate = value; }
        }
        private string _productiondate = string.Empty;

        public string prepayments
        {
            get
            { return _prepayments; }
            set
            { _prepayments = value; }
        }
        private string _prepayments = string.Empty;

        public string balance
        {
            get
            { return _balance; }
            set
            { _balance = value; }
        }
        private string _balance = string.Empty;

        public string baolv
        {
            get
            { return _baolv; }
            set
            { _baolv = value; }
        }
        private string _baolv = string.Empty;

        public string tariff
        {
            get
            { return _tariff; }
            set
            { _tariff = value; }
        }
        private string _tariff = string.Empty;

        public string tax
        {
            get
            { return _tax; }
            set
            { _tax = value; }
        }
        private string _tax = string.Empty;

        public string tax_zz
        {
            get
            {
                return _tax_zz;
            }
            set
            {
                _tax_zz = value;
            }
        }
        private string _tax_zz = string.Empty;

        public string exchangerate
        {
            get
            { return _exchangerate; }
            set
            { _exchangerate = value; }
        }
        private string _exchangerate = string.Empty;

        public string exchangerate_customs
        {
            get
            { return _exchangerate_customs; }
            set
            { _exchangerate_customs = value; }
        }
        private string _exchangerate_customs = string.Empty;

        // 磁带查验税金
        public string tax_1
        {
            get
            { return _tax_1; }
            set
            { _tax_1 = value; }
        }
        private string _tax_1 = string.Empty;

        public string tax_zz_1
        {
            get
            { return _tax_zz_1; }
            set
            { _tax_zz_1 = value; }
        }
        private string _tax_zz_1 = string.Empty;

        // 磁带商检税金
        public string tax_2
        {
            get
            { return _tax_2; }
            set
            { _tax_2 = value; }
        }
        private string _tax_2 = string.Empty;

        public string tax_zz_2
        {
            get
            { return _tax_zz_2; }
            set
            { _tax_zz_2 = value; }
        }
        private string _tax_zz_2 = string.Empty;

        /// <summary>
        /// As in the base class, each hidden copy is a plain pass-through. None of them reads or
        /// writes the inherited field.
        /// </summary>
        public string RMBAmount
        {
            get
            {
                return _RMBAmount;
            }
            set
            {
                _RMBAmount = value;
            }
        }
        private string _RMBAmount = string.Empty;

        /// <summary>
        /// 单据类型
        /// </summary>
        public string BilltypeREF
        {
            get { return _BilltypeREF; }
            set { _BilltypeREF = value; }
        }
        private string _BilltypeREF = string.Empty;

        public string DeliveryDate
        {
            get { return _DeliveryDate; }
            set { _DeliveryDate = value; }
        }
        private string _DeliveryDate = string.Empty;

        public string DeliveryAddress
        {
            get { return _DeliveryAddress; }
            set { _DeliveryAddress = value; }
        }
        private string _DeliveryAddress = string.Empty;

        public string IsRongZi
        {
            get { return _IsRongZi; }
            set { _IsRongZi = value; }
        }
        private string _IsRongZi = string.Empty;

        /// <summary>
        /// 标记为后付
        /// </summary>
        public string Paydate
        {
            // Paydate and Prepaydate are hidden copies too, so every edit instance holds each of
            // them twice, in separate storage.
            get { return _Paydate; }
            set { _Paydate = value; }
        }
        private string _Paydate = string.Empty;

        /// <summary>
        /// 标记为前付
        /// </summary>
        public string Prepaydate
        {
            get { return _Prepaydate; }
            set { _Prepaydate = value; }
        }
        private string _Prepaydate = string.Empty;
    }
}
