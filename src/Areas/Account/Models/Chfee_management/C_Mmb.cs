/*
 * Describes the head of a fee bill, kept in the ch_fee_management table, as a ModelObjectBillHead
 * that Newtonsoft.Json serializes. Feeid is both its primary key and the field GetBillNoFieldName
 * reports, the same name the row class C_MBodymb returns, so head and rows share one bill number
 * field. Status, type, amount, dates, people, currency and rate are all held as strings, and
 * TimeMark is the only numeric value. ISVOU, OPERATORSIDE_Ref, TimeMark, FeeStatus_Ref and
 * FeeType_Ref carry no ModelDBAttribute, unlike the properties around them.
 */
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.Account.Models.Chfee_management
{
    [JsonObject]
    public class C_Mmb : ModelObjectBillHead
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public C_Mmb()
            : base()
        {
            // Assigned after base() has finished, so this name replaces whatever table name the
            // base constructor may have set.
            base.TableName = "ch_fee_management";
        }

        /// <summary>
        /// 获得表头单据编号字段
        /// </summary>
        /// <returns>返回单据编号字段</returns>
        public override string GetBillNoFieldName()
        {
            // Returns the key's field name as a literal, which must stay equal to the Feeid
            // property name and to the string C_MBodymb returns.
            return "Feeid";
        }

        #region 模型

        /// <summary>
        /// 唯一流水号ID
        /// </summary>
        private string _Feeid = string.Empty;
        /// <summary>
        /// 唯一流水号ID
        /// </summary>
        [ModelDBAttribute(IsPrimary = true, MDBType = ModelDBOprationType.Prerequisites)]
        public string Feeid
        {
            // Marked as primary key and prerequisite; it starts as an empty string, so a new head
            // has no bill number until one is assigned.
            get { return _Feeid; }
            set { _Feeid = value; }
        }

        /// <summary>
        /// 单据状态
        /// </summary>
        private string _FEESTATUS = string.Empty;
        /// <summary>
        /// 状态
        /// </summary>
        [ModelDBAttribute]
        public string FEESTATUS
        {
            // The stored status code lives here, and FeeStatus_Ref below is a separate, unmarked
            // value beside it.
            get { return _FEESTATUS; }
            set { _FEESTATUS = value; }
        }

        /// <summary>
        /// 费用类型
        /// </summary>
        private string _FEETYPE = "2";
        /// <summary>
        /// 费用类型
        /// </summary>
        [ModelDBAttribute]
        public string FEETYPE
        {
            // _FEETYPE starts as "2" where every other string field in this class starts empty, so
            // a new head already carries that type code before any assignment.
            get { return _FEETYPE; }
            set { _FEETYPE = value; }
        }

        /// <summary>
        /// 填写金额
        /// </summary>
        private string _AMOUNT = string.Empty;
        /// <summary>
        /// 填写金额
        /// </summary>
        [ModelDBAttribute]
        public string AMOUNT
        {
            // Held as text and empty by default, so arithmetic needs a parse, and the empty
            // default will not parse as a number.
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }
        /// <summary>
        /// 创建日期
        /// </summary>
        private string _FEEDATE = string.Empty;
        /// <summary>
        /// 创建日期
        /// </summary>
        [ModelDBAttribute]
        public string FEEDATE
        {
            // The class keeps whatever text is assigned and enforces no date format; the same
            // holds for CREATEDATE, AUDITDATE and ACCDATE.
            get { return _FEEDATE; }
            set { _FEEDATE = value; }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        private string _CREATEDATE = string.Empty;
        /// <summary>
        /// 创建时间
        /// </summary>
        [ModelDBAttribute]
        public string CREATEDATE
        {
            get { return _CREATEDATE; }
            set { _CREATEDATE = value; }
        }

        /// <summary>
        /// 制单人
        /// </summary>
        private string _CREATOR = string.Empty;
        /// <summary>
        /// 制单人
        /// </summary>
        [ModelDBAttribute]
        public string CREATOR
        {
            get { return _CREATOR; }
            set { _CREATOR = value; }
        }

        /// <summary>
        /// 凭证号
        /// </summary>
        private string _VOUCHERNO = string.Empty;
        /// <summary>
        /// 凭证编号
        /// </summary>
        [ModelDBAttribute]
        public string VOUCHERNO
        {
            // Marked with ModelDBAttribute here, while ISVOU next to it is not.
            get { return _VOUCHERNO; }
            set { _VOUCHERNO = value; }
        }

        /// <summary>
        /// 凭证
        /// </summary>
        private string _ISVOU = string.Empty;
        /// <summary>
        /// 凭证
        /// </summary>       
        public string ISVOU
        {
            // Has no ModelDBAttribute and stays empty unless something assigns it.
            get { return _ISVOU; }
            set { _ISVOU = value; }
        }

        /// <summary>
        /// 审核日期
        /// </summary>
        private string _AUDITDATE = string.Empty;
        /// <summary>
        /// 审核日期
        /// </summary>
        [ModelDBAttribute]
        public string AUDITDATE
        {
            // Starts empty like AUDITOR below, so a head nobody has audited shows both as empty
            // strings.
            get { return _AUDITDATE; }
            set { _AUDITDATE = value; }
        }

        /// <summary>
        /// 审核人
        /// </summary>
        private string _AUDITOR = string.Empty;
        /// <summary>
        /// 审核人
        /// </summary>
        [ModelDBAttribute]
        public string AUDITOR
        {
            get { return _AUDITOR; }
            set { _AUDITOR = value; }
        }

        /// <summary>
        /// 操作人
        /// </summary>
        private string _OPERATORSIDE = string.Empty;
        /// <summary>
        /// 操作人
        /// </summary>

        [ModelDBAttribute]
        public string OPERATORSIDE
        {
            get { return _OPERATORSIDE; }
            set { _OPERATORSIDE = value; }
        }

        /// <summary>
        /// 操作人引用
        /// </summary>
        private string _OPERATORSIDE_Ref = string.Empty;
        /// <summary>
        /// 操作人引用
        /// </summary>           
        public string OPERATORSIDE_Ref
        {
            // Companion to OPERATORSIDE with no ModelDBAttribute of its own.
            get { return _OPERATORSIDE_Ref; }
            set { _OPERATORSIDE_Ref = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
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

        /// <summary>
        /// 时间戳
        /// </summary>
        private decimal _TimeMark = 0;
        /// <summary>
        /// 时间戳
        /// </summary>
        public decimal TimeMark
        {
            // The only decimal in this class; it has no ModelDBAttribute and starts at 0.
            get { return _TimeMark; }
            set { _TimeMark = value; }
        }

        /// <summary>
        /// 币别
        /// </summary>
        private string _CURRENCY = string.Empty;
        /// <summary>
        /// 币别
        /// </summary>
        [ModelDBAttribute]
        public string CURRENCY
        {
            get { return _CURRENCY; }
            set { _CURRENCY = value; }
        }

        /// <summary>
        /// 汇率
        /// </summary>
        private string _EXCHANGERATE = string.Empty;
        /// <summary>
        /// 汇率
        /// </summary>
        [ModelDBAttribute]
        public string EXCHANGERATE
        {
            // The rate is a string here, unlike the decimal EXRATE of ChFeeExrate, so moving a
            // value between them needs a parse or a format step, and an empty rate will not parse.
            get { return _EXCHANGERATE; }
            set { _EXCHANGERATE = value; }
        }

        /// <summary>
        /// 记账日期
        /// </summary>
        private string _ACCDATE = string.Empty;
        /// <summary>
        /// 记账日期
        /// </summary>
        [ModelDBAttribute]
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }

        /// <summary>
        /// 单据状态
        /// </summary>     
        private string _FeeStatus_Ref = string.Empty;
        /// <summary>
        /// 状态
        /// </summary>     
        public string FeeStatus_Ref
        {
            // Companion to FEESTATUS with no ModelDBAttribute; it stays empty unless assigned.
            get { return _FeeStatus_Ref; }
            set { _FeeStatus_Ref = value; }
        }

        /// <summary>
        /// 费用类型
        /// </summary>       
        private string _FeeType_Ref = string.Empty;
        /// <summary>
        /// 费用类型
        /// </summary>      
        public string FeeType_Ref
        {
            // Companion to FEETYPE with no ModelDBAttribute; unlike FEETYPE it starts empty rather
            // than "2".
            get { return _FeeType_Ref; }
            set { _FeeType_Ref = value; }
        }

        #endregion 模型
    }
}
