/*
 * Extends Baoxiaomb with three currency amounts, audit details and ISJK, all as plain strings with
 * no ModelDBAttribute.
 */
namespace CalbeRo.Areas.OA.Models.Baoxiao
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class Baoxiao2mb : Baoxiaomb
    {
        public Baoxiao2mb() { }

        /// <summary>
        /// The amounts default to the text "0" rather than empty, so decimal.Parse on an untouched
        /// object yields 0 instead of throwing. The audit fields and ISJK start empty.
        /// </summary>
        string _RMBAMOUNT = "0";
        public string RMBAMOUNT
        {
            get { return _RMBAMOUNT; }
            set { _RMBAMOUNT = value; }
        }

        string _USDAMOUNT = "0";
        public string USDAMOUNT
        {
            get { return _USDAMOUNT; }
            set { _USDAMOUNT = value; }
        }

        string _OTHERAMOUNT = "0";
        public string OTHERAMOUNT
        {
            get { return _OTHERAMOUNT; }
            set { _OTHERAMOUNT = value; }
        }

        string _AUDITOR = "";
        public string AUDITOR
        {
            get { return _AUDITOR; }
            set { _AUDITOR = value; }
        }

        string _AUDITTIME = "";
        public string AUDITTIME
        {
            get { return _AUDITTIME; }
            set { _AUDITTIME = value; }
        }
        string _ISJK = "";
        public string ISJK
        {
            get { return _ISJK; }
            set { _ISJK = value; }
        }
    }
}
