/*
 * Extends the loan bill Jiekuanmb with a loan type, requested and settled amounts per currency, a
 * cheque number, a repayment date and audit details. Because the empty constructor runs the base
 * constructor first, instances keep TableName set to OA_Jiekuan. Of the added properties, only
 * JKTYPE, CHEQUENO and EXREPAYDATE carry ModelDBAttribute. Unlike its base, it overrides
 * GetTimeMarkFieldName to name its own TimeMark property.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.OA.Models.Jiekuan
{
    /// <summary>
    /// 借款模板
    /// </summary>
    [JsonObjectAttribute]
    public class Jiekuan2mb : Jiekuanmb
    {
        private string _JKTYPE = string.Empty;
        private string _JKTYPE_REF = string.Empty;
        private decimal _TimeMark = 0;
        private string _RMBAMOUNT = string.Empty;
        private string _USDAMOUNT = string.Empty;
        private string _OTHERAMOUNT = string.Empty;
        private string _CHEQUENO = string.Empty;
        private string _JKNAME = string.Empty;
        private string _JKDATE = string.Empty;
        private string _RMBAMOUNT_SETTLEMENT = string.Empty;
        private string _USDAMOUNT_SETTLEMENT = string.Empty;
        private string _OTHERAMOUNT_SETTLEMENT = string.Empty;
        private string _EXREPAYDATE = string.Empty;
        private string _SETTINFO = string.Empty;
        private string _AUDITOR = "";
        private string _AUDITTIME = "";
        /// <summary>
        /// 借款单类型 0 财务借款 -- 1 垫付借款
        /// </summary>
        [ModelDBAttribute()]
        public string JKTYPE
        {
            // Held as a string code; JKTYPE_REF beside it holds the display text and is untagged,
            // so only the code is marked for storage.
            get { return _JKTYPE; }
            set { _JKTYPE = value; }
        }
        /// <summary>
        /// 借款单类型Text
        /// </summary>
        public string JKTYPE_REF
        {
            get { return _JKTYPE_REF; }
            set { _JKTYPE_REF = value; }
        }
        /// <summary>
        /// 时间戳
        /// </summary>
        public decimal TimeMark
        {
            // TimeMark is a decimal that starts at 0, unlike the string fields around it, and
            // GetTimeMarkFieldName returns its name.
            get { return _TimeMark; }
            set { _TimeMark = value; }
        }
        //以下根据CHEQUENO拆分出来，在数据库中不存在
        /// <summary>
        /// 借款金额（人民币）
        /// </summary>
        public string RMBAMOUNT
        {
            get { return _RMBAMOUNT; }
            set { _RMBAMOUNT = value; }
        }
        /// <summary>
        /// 借款金额（美元）
        /// </summary>
        public string USDAMOUNT
        {
            get { return _USDAMOUNT; }
            set { _USDAMOUNT = value; }
        }
        /// <summary>
        /// 借款金额（其他币种）
        /// </summary>
        public string OTHERAMOUNT
        {
            get { return _OTHERAMOUNT; }
            set { _OTHERAMOUNT = value; }
        }
        /// <summary>
        /// CHEQUENO is tagged for storage, while the amount properties above it are not.
        /// </summary>
        [ModelDBAttribute()]
        public string CHEQUENO
        {
            get { return _CHEQUENO; }
            set { _CHEQUENO = value; }
        }
        /// <summary>
        /// 实际借款金额（人民币）
        /// </summary>
        public string RMBAMOUNT_SETTLEMENT
        {
            // Settled amounts are kept apart from the requested RMBAMOUNT, USDAMOUNT and
            // OTHERAMOUNT, so one bill can carry both the requested and the actual figures per
            // currency.
            get { return _RMBAMOUNT_SETTLEMENT; }
            set { _RMBAMOUNT_SETTLEMENT = value; }
        }
        /// <summary>
        /// 实际借款金额（美元）
        /// </summary>
        public string USDAMOUNT_SETTLEMENT
        {
            get { return _USDAMOUNT_SETTLEMENT; }
            set { _USDAMOUNT_SETTLEMENT = value; }
        }
        /// <summary>
        /// 实际借款金额（其他币种）
        /// </summary>
        public string OTHERAMOUNT_SETTLEMENT
        {
            get { return _OTHERAMOUNT_SETTLEMENT; }
            set { _OTHERAMOUNT_SETTLEMENT = value; }
        }
        /// <summary>
        /// 要求归还日期
        /// </summary>
        [ModelDBAttribute()]
        public string EXREPAYDATE
        {
            // EXREPAYDATE is a tagged string, so no date format is checked when it is set.
            get { return _EXREPAYDATE; }
            set { _EXREPAYDATE = value; }
        }
        /// <summary>
        /// 结算信息
        /// </summary>
        public string SETTINFO
        {
            get { return _SETTINFO; }
            set { _SETTINFO = value; }
        }
        /// <summary>
        /// 财务审核人
        /// </summary>
        public string AUDITOR
        {
            get { return _AUDITOR; }
            set { _AUDITOR = value; }
        }
        /// <summary>
        /// 财务审核时间
        /// </summary>
        public string AUDITTIME
        {
            get { return _AUDITTIME; }
            set { _AUDITTIME = value; }
        }
        /// <summary>
        /// The body is empty, but the base Jiekuanmb constructor still runs first and sets
        /// TableName.
        /// </summary>
        public Jiekuan2mb()
        {
            
        }

        public override string GetTimeMarkFieldName()
        {
            // The text must match the TimeMark property name exactly; the base version returns an
            // empty string instead.
            return "TimeMark";
        }
    }
}
