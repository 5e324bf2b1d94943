/*
 * Holds one accounting period for the table named Period, keyed by the PERIOD string and marked as
 * a Newtonsoft JsonObject for JSON serialization. Properties carrying ModelDBAttribute are the
 * ones tagged for the table. CLOSEUSERREF, CLOSEDAY and CLOSEPERIOD carry no such mark and only
 * travel with the object. A new instance starts with preset period, year, month and day-range
 * values, CLOSED set to "F", and empty close user, date, date type and company fields.
 */
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.Account.Models.ChMonthClose
{
    [JsonObject]
    public class Period : ModelObjectBillHead
    {

        /// <summary>
        /// PERIOD, FDAY, TDAY and CLOSEDATE are plain strings, not dates, so no format or range is
        /// enforced here.
        /// </summary>
        string _period = "2015-01";
        int _PYEAR = 2015;
        int _PMONTH = 1;
        string _FDAY = "2015-01-01";
        string _TDAY = "2015-01-31";
        string _CLOSED = "F";
        string _CLOSEUSER = "";
        string _CLOSEUSERREF = "";
        string _CLOSEDATE = "";
        string _COMPANYID = "";
        string _CLOSEDATETYPE = "";

        //以下为不是数据表中的字段
        string _closeperiod = "2014-12";
        int _CLOSEDAY = 0;
        #region ModelObjectBill 成员

        public Period()
        {
            // Every new instance names its table here, on the TableName member it inherits from
            // ModelObjectBillHead.
            TableName = "Period";

        }
        /// <summary>
        /// The Key type with IsPrimary marks PERIOD as the row's identifier; the other tagged
        /// properties carry a bare ModelDBAttribute.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Key, IsPrimary = true)]
        public string PERIOD
        {
            get { return _period; }
            set { _period = value; }
        }
        [ModelDBAttribute]
        public int PYEAR
        {
            get { return _PYEAR; }
            set { _PYEAR = value; }
        }
        [ModelDBAttribute]
        public int PMONTH
        {
            get { return _PMONTH; }
            set { _PMONTH = value; }
        }
        [ModelDBAttribute]
        public string FDAY
        {
            get { return _FDAY; }
            set { _FDAY = value; }
        }
        [ModelDBAttribute]
        public string TDAY
        {
            get { return _TDAY; }
            set { _TDAY = value; }
        }
        [ModelDBAttribute]
        public string CLOSED
        {
            get { return _CLOSED; }
            set { _CLOSED = value; }
        }
        [ModelDBAttribute]
        public string CLOSEUSER
        {
            get { return _CLOSEUSER; }
            set { _CLOSEUSER = value; }
        }
        public string CLOSEUSERREF   //管理员审核名称
        {
            get { return _CLOSEUSERREF; }
            set { _CLOSEUSERREF = value; }
        }
        [ModelDBAttribute]
        public string CLOSEDATE
        {
            get { return _CLOSEDATE; }
            set { _CLOSEDATE = value; }
        }
        [ModelDBAttribute]
        public string CLOSEDATETYPE
        {
            get { return _CLOSEDATETYPE; }
            set { _CLOSEDATETYPE = value; }
        }
        [ModelDBAttribute]
        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }
        /// <summary>
        /// CLOSEDAY and CLOSEPERIOD have no ModelDBAttribute and default to 0 and a preset period
        /// string of their own.
        /// </summary>
        public int CLOSEDAY
        {
            get { return _CLOSEDAY; }
            set { _CLOSEDAY = value; }
        }
        public string CLOSEPERIOD
        {
            get { return _closeperiod; }
            set { _closeperiod = value; }
        }

        #endregion
    }

}
