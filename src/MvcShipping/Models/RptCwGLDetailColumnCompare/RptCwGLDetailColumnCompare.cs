/*
 * Holds one month's figure for a report row: a month name, a month number and a decimal amount.
 * The constructor sets no TableName on the ModelObjectBillHead base.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.RptCwGLDetailColumnCompare
{
    [JsonObject]
    public class RptCwGLDetailColumnCompare:ModelObjectBillHead
    {
        public RptCwGLDetailColumnCompare()
        { 
        
        }
        #region public properties

        private string _MONTHNAME = string.Empty;
        public string MONTHNAME
        {
            get { return _MONTHNAME; }
            set { _MONTHNAME = value; }
        }

        private int _MONTHNO = 0;
        public int MONTHNO
        {
            get { return _MONTHNO; }
            set { _MONTHNO = value; }
        }

        /// <summary>
        /// Uses decimal rather than double, so amounts keep exact decimal fractions.
        /// </summary>
        private decimal _MONTHNUM = 0;
        public decimal MONTHNUM
        {
            get { return _MONTHNUM; }
            set { _MONTHNUM = value; }
        }
        #endregion
    }
}
