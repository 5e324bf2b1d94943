/*
 * Plain month descriptor with a display name, a month number and a field name. It does not derive
 * from ModelObjectBillHead and names no table.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using HcUtility.Core;


namespace CalbeRo.MvcShipping.Models.MonthDataSet
{    /// <summary>
     /// MonthDataSet， 录入费用明细
     /// </summary>
    [JsonObject]
    public class MonthDataSet
    {
        #region ModelProperty
        public string MONTHNAME
        {
            get { return _MONTHNAME; }
            set { _MONTHNAME = value; }
        }
        private string _MONTHNAME = string.Empty;

        /// <summary>
        /// MONTHNO starts at 0 until a caller sets it.
        /// </summary>
        public int MONTHNO
        {
            get { return _MONTHNO; }
            set { _MONTHNO = value; }
        }
        private int _MONTHNO = 0;
        /// <summary>
        /// MONTHFIELDNAME starts empty.
        /// </summary>
        public string MONTHFIELDNAME
        {
            get { return _MONTHFIELDNAME; }
            set { _MONTHFIELDNAME = value; }
        }
        private string _MONTHFIELDNAME = string.Empty;
        #endregion ModelProperty
        public MonthDataSet()
        {

        }
    }
}
