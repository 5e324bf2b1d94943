/*
 * Targets the OA_Baoxiao table with Baoxiaomb's properties, returning BXGID as the bill-number
 * field name and an empty time-mark name. It adds three unmarked strings.
 */
using HcUtility.Core;


namespace CalbeRo.Areas.OA.Models.Baoxiao
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class BaoxiaoAuditmb : Baoxiaomb
    {
        public BaoxiaoAuditmb()
        {
            this.TableName = "OA_Baoxiao";
        }
        public override string GetBillNoFieldName()
        {
            return "BXGID";
        }
        public override string GetTimeMarkFieldName()
        {
            return "";
        }
        /// <summary>
        /// GROUPID, STEPNO and USINGSTEP lack ModelDBAttribute and default to empty strings.
        /// </summary>
        private string _GROUPID = string.Empty;
        public string GROUPID
        {
            get { return _GROUPID; }
            set { _GROUPID = value; }
        }
        private string _STEPNO = string.Empty;
        public string STEPNO
        {
            get { return _STEPNO; }
            set { _STEPNO = value; }
        }
        private string _USINGSTEP = string.Empty;
        public string USINGSTEP
        {
            get { return _USINGSTEP; }
            set { _USINGSTEP = value; }
        }

    }
}
