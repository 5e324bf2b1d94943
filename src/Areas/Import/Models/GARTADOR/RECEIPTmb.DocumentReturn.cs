/*
 * Models a document-return record in the OP_Receipt table. Each record is keyed by GID and tied to
 * a bill through BSNO, which GetBillNoFieldName returns. Each column is a string property over a
 * private field that starts as string.Empty. Every property carries ModelDBAttribute, and only GID
 * is flagged IsPrimary. The fields form send, receive, repeat-receipt and return groups, each with
 * a person and a date or contact, plus creator and modifier audit fields. No accessor validates or
 * links values, so flags such as ISREPEAT and ISRECEIVE hold whatever text the caller assigns.
 */
using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    // 1. 家具退证单
    [Newtonsoft.Json.JsonObject]
    public class RECEIPTmb : ModelObjectBillBody
    {
        /// <summary>
        /// The base constructor runs before TableName is set, so OP_Receipt replaces any value the
        /// base constructor assigned.
        /// </summary>
        public RECEIPTmb() : base()
        {
            this.TableName = "OP_Receipt";
        }

        /// <summary>
        /// Unlike Appstatemb and KCmb, this model keeps its bill number in BSNO rather than
        /// ContractNo. This string must match that property's name.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BSNO";
        }

        /// <summary>
        /// GID is the only property flagged IsPrimary and the only one that uses the Condition
        /// type.
        /// </summary>
        private string _GID = string.Empty;
        /// <summary>
        /// 资源ID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        private string _BSNO = string.Empty;
        /// <summary>
        /// 提单号
        /// </summary>
        [ModelDBAttribute()]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        private string _RECEIPTNO = string.Empty;
        /// <summary>
        /// 退证单号
        /// </summary>
        [ModelDBAttribute()]
        public string RECEIPTNO
        {
            get { return _RECEIPTNO; }
            set { _RECEIPTNO = value; }
        }

        private string _RECEIPTTYPE = string.Empty;
        /// <summary>
        /// 退证类型
        /// </summary>
        [ModelDBAttribute()]
        public string RECEIPTTYPE
        {
            get { return _RECEIPTTYPE; }
            set { _RECEIPTTYPE = value; }
        }

        /// <summary>
        /// Each person field has a matching date field. Setting the person does not stamp the date.
        /// </summary>
        private string _RECEIVE_MAN = string.Empty;
        /// <summary>
        /// 接收人
        /// </summary>
        [ModelDBAttribute()]
        public string RECEIVE_MAN
        {
            get { return _RECEIVE_MAN; }
            set { _RECEIVE_MAN = value; }
        }

        private string _RECEIVE_DATE = string.Empty;
        /// <summary>
        /// 接收时间
        /// </summary>
        [ModelDBAttribute()]
        public string RECEIVE_DATE
        {
            get { return _RECEIVE_DATE; }
            set { _RECEIVE_DATE = value; }
        }

        private string _SEND_MAN = string.Empty;
        /// <summary>
        /// 送场人
        /// </summary>
        [ModelDBAttribute()]
        public string SEND_MAN
        {
            get { return _SEND_MAN; }
            set { _SEND_MAN = value; }
        }

        private string _SEND_DATE = string.Empty;
        /// <summary>
        /// 送场时间
        /// </summary>
        [ModelDBAttribute()]
        public string SEND_DATE
        {
            get { return _SEND_DATE; }
            set { _SEND_DATE = value; }
        }

        /// <summary>
        /// TRANCER and TRANCNO describe the outbound carrier. RETURN_TRANCER and RETURN_TRANCNO
        /// further down hold the return carrier separately.
        /// </summary>
        private string _TRANCER = string.Empty;
        /// <summary>
        /// 运送人
        /// </summary>
        [ModelDBAttribute()]
        public string TRANCER
        {
            get { return _TRANCER; }
            set { _TRANCER = value; }
        }

        private string _TRANCNO = string.Empty;
        /// <summary>
        /// 运送人联系电话
        /// </summary>
        [ModelDBAttribute()]
        public string TRANCNO
        {
            get { return _TRANCNO; }
            set { _TRANCNO = value; }
        }

        /// <summary>
        /// ISREPEAT is a text flag. Changing it leaves REPEAT_MAN and REPEAT_DATE as they were.
        /// </summary>
        private string _ISREPEAT = string.Empty;
        /// <summary>
        /// 是否复证
        /// </summary>
        [ModelDBAttribute()]
        public string ISREPEAT
        {
            get { return _ISREPEAT; }
            set { _ISREPEAT = value; }
        }

        private string _REPEAT_MAN = string.Empty;
        /// <summary>
        /// 复证接收人
        /// </summary>
        [ModelDBAttribute()]
        public string REPEAT_MAN
        {
            get { return _REPEAT_MAN; }
            set { _REPEAT_MAN = value; }
        }

        private string _REPEAT_DATE = string.Empty;
        /// <summary>
        /// 复证接收时间
        /// </summary>
        [ModelDBAttribute()]
        public string REPEAT_DATE
        {
            get { return _REPEAT_DATE; }
            set { _REPEAT_DATE = value; }
        }

        /// <summary>
        /// ISRECEIVE is independent of RECEIVE_MAN and RECEIVE_DATE, and no property sets one from
        /// another.
        /// </summary>
        private string _ISRECEIVE = string.Empty;
        /// <summary>
        /// 是否已收到提单
        /// </summary>
        [ModelDBAttribute()]
        public string ISRECEIVE
        {
            get { return _ISRECEIVE; }
            set { _ISRECEIVE = value; }
        }

        private string _RETURN_MAN = string.Empty;
        /// <summary>
        /// 退提单人
        /// </summary>
        [ModelDBAttribute()]
        public string RETURN_MAN
        {
            get { return _RETURN_MAN; }
            set { _RETURN_MAN = value; }
        }

        /// <summary>
        /// All dates here, RETURN_DATE included, are strings with no format enforced. Comparing two
        /// of them is a text comparison unless the caller parses them first.
        /// </summary>
        private string _RETURN_DATE = string.Empty;
        /// <summary>
        /// 退证单日期
        /// </summary>
        [ModelDBAttribute()]
        public string RETURN_DATE
        {
            get { return _RETURN_DATE; }
            set { _RETURN_DATE = value; }
        }

        private string _RETURN_TRANCER = string.Empty;
        /// <summary>
        /// 退运送人
        /// </summary>
        [ModelDBAttribute()]
        public string RETURN_TRANCER
        {
            get { return _RETURN_TRANCER; }
            set { _RETURN_TRANCER = value; }
        }

        private string _RETURN_TRANCNO = string.Empty;
        /// <summary>
        /// 退运送人联系方式
        /// </summary>
        [ModelDBAttribute()]
        public string RETURN_TRANCNO
        {
            get { return _RETURN_TRANCNO; }
            set { _RETURN_TRANCNO = value; }
        }

        private string _REMARK = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDBAttribute()]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        /// <summary>
        /// In this class CORPID holds a company ID, while KCmb uses the same name for the carrier.
        /// Only the name is shared.
        /// </summary>
        private string _CORPID = string.Empty;
        /// <summary>
        /// 公司ID
        /// </summary>
        [ModelDBAttribute()]
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }

        /// <summary>
        /// CREATEUSER, CREATETIME, MODIFIEDUSER and MODIFIEDTIME are filled by the caller. No
        /// accessor stamps the current user or time.
        /// </summary>
        private string _CREATEUSER = string.Empty;
        /// <summary>
        /// 创建人
        /// </summary>
        [ModelDBAttribute]
        public string CREATEUSER
        {
            get { return _CREATEUSER; }
            set { _CREATEUSER = value; }
        }

        private string _CREATETIME = string.Empty;
        /// <summary>
        /// 创建时间
        /// </summary>
        [ModelDBAttribute]
        public string CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }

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
}
