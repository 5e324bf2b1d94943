/*
 * Maps one line of OA_Baoxiao_Pay as a bill body. GID is its primary key, and GetBillNoFieldName
 * returns BXGID as the bill-number field name. Because GID, not BXGID, is the key, many lines can
 * share one BXGID. GetTimeMarkFieldName returns an empty string, naming no time-mark column.
 */
using HcUtility.Core;

namespace CalbeRo.Areas.OA.Models.Baoxiao
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class BXPaymb : ModelObjectBillBody
    {
        public BXPaymb()
        {
            // Set in the constructor so every instance, including one Json.NET builds through this
            // parameterless constructor, targets OA_Baoxiao_Pay.
            this.TableName = "OA_Baoxiao_Pay";

        }
        public override string GetBillNoFieldName()
        {
            return "BXGID";
        }
        public override string GetTimeMarkFieldName()
        {
            return "";
        }
        private string _GID = string.Empty;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primarykey, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        private string _BXGID = string.Empty;
        [ModelDBAttribute]
        public string BXGID
        {
            get { return _BXGID; }
            set { _BXGID = value; }
        }

        private string _SETTLEMENTTYPE = string.Empty;
        [ModelDBAttribute]
        public string SETTLEMENTTYPE
        {
            get { return _SETTLEMENTTYPE; }
            set { _SETTLEMENTTYPE = value; }
        }
        private string _TICKETNO = string.Empty;
        [ModelDBAttribute]
        public string TICKETNO
        {
            get { return _TICKETNO; }
            set { _TICKETNO = value; }
        }

        /// <summary>
        /// AMOUNT is text defaulting to empty, so numeric use needs a parse that handles an empty
        /// value.
        /// </summary>
        private string _AMOUNT = string.Empty;
        [ModelDBAttribute]
        public string AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }

        private string _REMARK = string.Empty;
        [ModelDBAttribute]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        /// <summary>
        /// Has no ModelDBAttribute, unlike SETTLEMENTTYPE beside it, so it is not among the columns
        /// marked for the table.
        /// </summary>
        private string _SETTLEMENTTYPE_REF = string.Empty;
        public string SETTLEMENTTYPE_REF
        {
            get { return _SETTLEMENTTYPE_REF; }
            set { _SETTLEMENTTYPE_REF = value; }
        }


        private string _FINANCIALCODE = string.Empty;
        [ModelDBAttribute]
        public string FINANCIALCODE
        {
            get { return _FINANCIALCODE; }
            set { _FINANCIALCODE = value; }
        }
    }
}
