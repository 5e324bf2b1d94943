/*
 * Describes the head of a sales bill for the Import_Sales table, holding customer, staff, company,
 * currency, dates, delivery details, amounts and several status values as string properties.
 * Properties tagged with ModelDBAttribute sit beside untagged ones, such as the Ref companions,
 * the advance-receipt and settlement figures, and the decimal TimeMark. The class fits the
 * ModelObjectBillHead base through two overrides: SALESNO is the bill number field, shared by name
 * with the detail class ImportSaledetailmb, and TimeMark is the time-mark field. Nothing here
 * computes or checks any value; callers set and read every property directly, and any relation
 * between figures is kept outside this class.
 */
using HcUtility;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.ImportTrade
{
    /// <summary>
    /// With Newtonsoft's default opt-out mode, JsonObject makes every public property part of the
    /// JSON form, tagged or not, including TimeMark and the Ref strings.
    /// </summary>
    [JsonObjectAttribute]
    public class ImportSalesmb : ModelObjectBillHead
    {
        /// <summary>
        /// Primary key backing field; every string field in this class starts empty rather than
        /// null, and no setter rejects null.
        /// </summary>
        private string _GID = string.Empty;
        
        /// <summary>
        /// GID
        /// </summary>
         [ModelDBAttribute(MDBType = ModelDBOprationType.AllOprationType, IsPrimary = true)]
         public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// Bill number whose column name GetBillNoFieldName returns as the literal SALESNO, so
        /// renaming this property means changing that string too.
        /// </summary>
        private string _SALESNO = string.Empty;
        /// <summary>
        /// 销售单号
        /// </summary>
         [ModelDBAttribute]
         public string SALESNO
        {
            get { return _SALESNO; }
            set { _SALESNO = value; }
        }

        private string _CUSTOMERNAME = string.Empty;
        /// <summary>
        /// 客户名称
        /// </summary>
         [ModelDBAttribute]
         public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }

        /// <summary>
        /// OP and SALER each have an untagged companion, OPRef and SALERRef, further down; the
        /// class does not fill those companions from these values.
        /// </summary>
        private string _OP = string.Empty;
        /// <summary>
        /// 操作员
        /// </summary>
         [ModelDBAttribute]
         public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }

        private string _SALER = string.Empty;
        /// <summary>
        /// 销售
        /// </summary>
         [ModelDBAttribute]
         public string SALER
        {
            get { return _SALER; }
            set { _SALER = value; }
        }

        /// <summary>
        /// Company and department identifiers are stored as given; no lookup or format rule is
        /// applied here.
        /// </summary>
        private string _CORPID = string.Empty;
        /// <summary>
        /// 公司
        /// </summary>
         [ModelDBAttribute]
         public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }

        private string _DEPTGID = string.Empty;
        /// <summary>
        /// 部门
        /// </summary>
         [ModelDBAttribute]
         public string DEPTGID
        {
            get { return _DEPTGID; }
            set { _DEPTGID = value; }
        }

        /// <summary>
        /// A single goods name at head level; it is not built from the detail lines' NAME values in
        /// this class.
        /// </summary>
        private string _CARGONAME = string.Empty;
        /// <summary>
        /// 货品名称
        /// </summary>
         [ModelDBAttribute]
         public string CARGONAME
        {
            get { return _CARGONAME; }
            set { _CARGONAME = value; }
        }

        private string _REMARK = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
         [ModelDBAttribute]
         public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        private string _CURRENCY = string.Empty;
        /// <summary>
        /// 币种
        /// </summary>
         [ModelDBAttribute]
         public string CURRENCY
        {
            get { return _CURRENCY; }
            set { _CURRENCY = value; }
        }

        /// <summary>
        /// Exchange rate and both totals are strings with no link in code; AMOUNTRMB is not
        /// computed from AMOUNT and EXCHANGERATE here, so a caller that changes one has to update
        /// the other itself.
        /// </summary>
        private string _EXCHANGERATE = string.Empty;
        /// <summary>
        /// 汇率
        /// </summary>
         [ModelDBAttribute]
         public string EXCHANGERATE
        {
            get { return _EXCHANGERATE; }
            set { _EXCHANGERATE = value; }
        }

        private string _AMOUNT = string.Empty;
        /// <summary>
        /// 总额
        /// </summary>
         [ModelDBAttribute]
         public string AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }

        private string _AMOUNTRMB = string.Empty;
        /// <summary>
        /// 人民币金额
        /// </summary>
         [ModelDBAttribute]
         public string AMOUNTRMB
        {
            get { return _AMOUNTRMB; }
            set { _AMOUNTRMB = value; }
        }

        /// <summary>
        /// Dates are held as strings, not DateTime, so their format is whatever the caller writes
        /// and no ordering between SALESDATE and DELIVERYDATE is enforced.
        /// </summary>
        private string _SALESDATE = string.Empty;
        /// <summary>
        /// 销售日期
        /// </summary>
         [ModelDBAttribute]
         public string SALESDATE
        {
            get { return _SALESDATE; }
            set { _SALESDATE = value; }
        }

        private string _DELIVERYDATE = string.Empty;
        /// <summary>
        /// 交货日期
        /// </summary>
         [ModelDBAttribute]
         public string DELIVERYDATE
        {
            get { return _DELIVERYDATE; }
            set { _DELIVERYDATE = value; }
        }

        private string _DELIVERYADDRESS = string.Empty;
        /// <summary>
        /// 交货地址
        /// </summary>
         [ModelDBAttribute]
         public string DELIVERYADDRESS
        {
            get { return _DELIVERYADDRESS; }
            set { _DELIVERYADDRESS = value; }
        }

        /// <summary>
        /// Delivery contact and phone are free text; no format check is applied to the phone value.
        /// </summary>
        private string _DELIVERYCONTACTS = string.Empty;
        /// <summary>
        /// 交货联系人
        /// </summary>
         [ModelDBAttribute]
         public string DELIVERYCONTACTS
        {
            get { return _DELIVERYCONTACTS; }
            set { _DELIVERYCONTACTS = value; }
        }

        private string _DELIVERYTEL = string.Empty;
        /// <summary>
        /// 交货联系电话
        /// </summary>
         [ModelDBAttribute]
         public string DELIVERYTEL
        {
            get { return _DELIVERYTEL; }
            set { _DELIVERYTEL = value; }
        }

        /// <summary>
        /// Status values are stored as strings; each has a same-named Ref property further down
        /// that is separate and untagged.
        /// </summary>
        private string _BSSTATUS = string.Empty;
        /// <summary>
        /// 业务状态
        /// </summary>
         [ModelDBAttribute]
         public string BSSTATUS
        {
            get { return _BSSTATUS; }
            set { _BSSTATUS = value; }
        }

        private string _FEESTATUS = string.Empty;
        /// <summary>
        /// 费用状态
        /// </summary>
         [ModelDBAttribute]
         public string FEESTATUS
        {
            get { return _FEESTATUS; }
            set { _FEESTATUS = value; }
        }
        
        /// <summary>
        /// The only non-string value, starting at zero; its property name is the string
        /// GetTimeMarkFieldName returns, so the two must change together. It carries no
        /// ModelDBAttribute.
        /// </summary>
        private decimal _TimeMark = 0;	
        /// <summary>
        /// 时戳
        /// </summary>
        public decimal TimeMark
        {
            get { return _TimeMark; }
            set { _TimeMark = value; }
        }
        
        /// <summary>
        /// OPRef, SALERRef, BSSTATUSRef and FEESTATUSRef have no doc comment or attribute; each
        /// only stores what a caller assigns and is never set from its base property in this class.
        /// </summary>
        private string _OPRef = string.Empty;
        public string OPRef
        {
            get { return _OPRef; }
            set { _OPRef = value; }
        }

        private string _SALERRef = string.Empty;
        public string SALERRef
        {
            get { return _SALERRef; }
            set { _SALERRef = value; }
        }
        private string _BSSTATUSRef = string.Empty;
        public string BSSTATUSRef
        {
            get { return _BSSTATUSRef; }
            set { _BSSTATUSRef = value; }
        }
        private string _FEESTATUSRef = string.Empty;
        public string FEESTATUSRef
        {
            get { return _FEESTATUSRef; }
            set { _FEESTATUSRef = value; }
        }
        
        /// <summary>
        /// Untagged; nothing here sums the detail lines' delivery weights into it.
        /// </summary>
        private string _DELIVERYWEIGHT = string.Empty;
        
        /// <summary>
        /// 送货重量
        /// </summary>
        public string DELIVERYWEIGHT
        {
            get { return _DELIVERYWEIGHT; }
            set { _DELIVERYWEIGHT = value; }
        }

        /// <summary>
        /// MAINSTATE and SALESTATUS are tagged, and their Ref companions below are not.
        /// </summary>
        private string _MAINSTATE = string.Empty;
        /// <summary>
        /// 主业务状态
        /// </summary>
         [ModelDBAttribute]
         public string MAINSTATE
        {
            get { return _MAINSTATE; }
            set { _MAINSTATE = value; }
        }

        private string _SALESTATUS = string.Empty;
        /// <summary>
        /// 销售合同状态
        /// </summary>
         [ModelDBAttribute]
         public string SALESTATUS
        {
            get { return _SALESTATUS; }
            set { _SALESTATUS = value; }
        }


        private string _MAINSTATERef = string.Empty;
        public string MAINSTATERef
        {
            get { return _MAINSTATERef; }
            set { _MAINSTATERef = value; }
        }
        private string _SALESTATUSRef = string.Empty;
        public string SALESTATUSRef
        {
            get { return _SALESTATUSRef; }
            set { _SALESTATUSRef = value; }
        }

        /// <summary>
        /// Forecast_Amount and Forecast_Remain, with WHX_YS, KERENKUAN and DAIRENKUAN below, are
        /// untagged strings that the class never computes; the remainder is not derived from any
        /// amount here.
        /// </summary>
        private string _Forecast_Amount = string.Empty;
        /// <summary>
        /// 预收款比例   
        /// </summary>
        public string Forecast_Amount
        {
            get { return _Forecast_Amount; }
            set { _Forecast_Amount = value; }
        }

        private string _Forecast_Remain = string.Empty;
        /// <summary>
        /// 预收款余额  
        /// </summary>
        public string Forecast_Remain
        {
            get { return _Forecast_Remain; }
            set { _Forecast_Remain = value; }
        }

        private string _WHX_YS = string.Empty;
        /// <summary>
        /// 外汇险比例
        /// </summary>
        public string WHX_YS
        {
            get { return _WHX_YS; }
            set { _WHX_YS = value; }
        }

        private string _KERENKUAN = string.Empty;
        /// <summary>
        /// 可认款
        /// </summary>
        public string KERENKUAN
        {
            get { return _KERENKUAN; }
            set { _KERENKUAN = value; }
        }
        private string _DAIRENKUAN = string.Empty;
        /// <summary>
        /// 待认款
        /// </summary>
        public string DAIRENKUAN
        {
            get { return _DAIRENKUAN; }
            set { _DAIRENKUAN = value; }
        }

        /// <summary>
        /// REPLY and ISMAKED are tagged columns; ISMAKED has no doc comment and no fixed set of
        /// values in this class.
        /// </summary>
        private string _REPLY = string.Empty;
        /// <summary>
        /// 回复方式
        /// </summary>
         [ModelDBAttribute]
         public string REPLY
        {
            get { return _REPLY; }
            set { _REPLY = value; }
        }
        
        private string _ISMAKED = string.Empty;
        [ModelDBAttribute]
        public string ISMAKED
        {
            get { return _ISMAKED; }
            set { _ISMAKED = value; }
        }

        /// <summary>
        /// PREPAYMENT and FUNDRATE are tagged, while Forecast_Amount and WHX_YS above carry the
        /// same doc comments but no attribute, and no code here keeps either pair in step.
        /// </summary>
        private string _PREPAYMENT = string.Empty;
        /// <summary>
        /// 预收款比例
        /// </summary>
        [ModelDBAttribute]
        public string PREPAYMENT
        {
            get { return _PREPAYMENT; }
            set { _PREPAYMENT = value; }
        }

        private string _FUNDRATE = string.Empty;
        /// <summary>
        /// 外汇险比例
        /// </summary>
        [ModelDBAttribute]
        public string FUNDRATE
        {
            get { return _FUNDRATE; }
            set { _FUNDRATE = value; }
        }


        /// <summary>
        /// SALES_AMOUNT, SALES_SETTLEMENT, SALEINFO and DeliveryInfo are untagged strings with no
        /// logic; SALEINFO is not assembled from the two figures above it.
        /// </summary>
        private string _SALES_AMOUNT = string.Empty;
        /// <summary>
        /// 实际项销售额  
        /// </summary>
        public string SALES_AMOUNT
        {
            get { return _SALES_AMOUNT; }
            set { _SALES_AMOUNT = value; }
        }


          private string _SALES_SETTLEMENT = string.Empty;
        /// <summary>
        /// 实际项结算额
        /// </summary>
        public string SALES_SETTLEMENT
        {
            get { return _SALES_SETTLEMENT; }
            set { _SALES_SETTLEMENT = value; }
        }


        private string _SALEINFO = string.Empty;
        /// <summary>
        /// 实际结算信息
        /// </summary>
        public string SALEINFO
        {
            get { return _SALEINFO; }
            set { _SALEINFO = value; }
        }

        private string _DeliveryInfo = string.Empty;
        /// <summary>
        /// 交货信息
        /// </summary>
        public string DeliveryInfo
        {
            get { return _DeliveryInfo; }
            set { _DeliveryInfo = value; }
        }


        /// <summary>
        /// PAYCOMPANY, AMOUNTRMB_ACT, AMOUNTRMB_REMAIN and ArrivalDate are untagged;
        /// AMOUNTRMB_REMAIN is not computed as AMOUNTRMB minus AMOUNTRMB_ACT here, so any such
        /// relation is kept by the caller.
        /// </summary>
        private string _PAYCOMPANY = string.Empty;
        /// <summary>
        /// 付款单位
        /// </summary>
        public string PAYCOMPANY
        {
            get { return _PAYCOMPANY; }
            set { _PAYCOMPANY = value; }
        }
        private string _AMOUNTRMB_ACT = string.Empty;
        /// <summary>
        /// 到账人民币金额
        /// </summary>
        public string AMOUNTRMB_ACT
        {
            get { return _AMOUNTRMB_ACT; }
            set { _AMOUNTRMB_ACT = value; }
        }
        private string _AMOUNTRMB_REMAIN = string.Empty;
        /// <summary>
        /// 剩余人民币金额
        /// </summary>
        public string AMOUNTRMB_REMAIN
        {
            get { return _AMOUNTRMB_REMAIN; }
            set { _AMOUNTRMB_REMAIN = value; }
        }

        private string _ArrivalDate = string.Empty;
        /// <summary>
        /// 到账日期
        /// </summary>
        public string ArrivalDate
        {
            get { return _ArrivalDate; }
            set { _ArrivalDate = value; }
        }

        /// <summary>
        /// Tagged invoice value, paired with the untagged ISINVOICE_REF below, which the class
        /// never fills from it.
        /// </summary>
        private string _ISINVOICE = string.Empty;
        /// <summary>
        /// 发票
        /// </summary>
         [ModelDBAttribute]
         public string ISINVOICE
        {
            get { return _ISINVOICE; }
            set { _ISINVOICE = value; }
        }

        private string _ISINVOICE_REF = string.Empty;
        public string ISINVOICE_REF
        {
            get { return _ISINVOICE_REF; }
            set { _ISINVOICE_REF = value; }
        }
        /// <summary>
        /// Lower-case property without ModelDBAttribute, serialized to JSON under the name port.
        /// </summary>
        private string _port = string.Empty;
        ///
        /// 贸易方式
        public string port
        {
            get { return _port; }
            set { _port = value; }
        }

        /// <summary>
        /// The only constructor, so every instance carries the Import_Sales table name from
        /// creation.
        /// </summary>
        public ImportSalesmb()
        {
            this.TableName = "Import_Sales";
        }

        /// <summary>
        /// Returns the bill number field name as a literal; it matches the name ImportSaledetailmb
        /// returns.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "SALESNO";
        }
        /// <summary>
        /// Names TimeMark as the time-mark field, matching the decimal property above; the detail
        /// class returns an empty name instead.
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return "TimeMark";
        }
    }
}
