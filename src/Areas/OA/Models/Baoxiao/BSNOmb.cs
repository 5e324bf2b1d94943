/*
 * Carries six plain string values on a bill-head base. It sets no table name and marks no property
 * with ModelDBAttribute, unlike BXPaymb and BaoxiaoAuditmb.
 */
using HcUtility.Core;
using WebSqlHelper;

namespace CalbeRo.Areas.OA.Models.Baoxiao
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class BSNOmb : ModelObjectBillHead
    {
        /// <summary>
        /// Every field starts as string.Empty, so a new or partly filled object returns empty
        /// strings rather than null from its getters.
        /// </summary>
        string _BSNO = string.Empty;
        string _MBLNO = string.Empty;
        string _HBLNO = string.Empty;
        string _CUSTNO = string.Empty;
        string _OPLB = string.Empty;
        string _Remark = string.Empty;


        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }
        public string HBLNO
        {
            get { return _HBLNO; }
            set { _HBLNO = value; }
        }
        public string CUSTNO
        {
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }
        public string OPLB
        {
            get { return _OPLB; }
            set { _OPLB = value; }
        }
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
    }
}
