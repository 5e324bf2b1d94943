/*
 * A bill-head model with ten string properties in three groups: RMB-prefixed, USD-prefixed, and ML
 * with three PROFIT values. None has ModelDB or a default, and no TableName is set.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    [JsonObject]
    public class MLmb : ModelObjectBillHead
    {
        public MLmb()
        {
        }
        /// <summary>
        /// These three RMB fields match the three USD fields below by suffix (YS, YF, ML), but the
        /// class never computes one from another.
        /// </summary>
        private string _rmbYs;

        public string RMBYS
        {
            get { return _rmbYs; }
            set { _rmbYs = value; }
        }
        private string _rmbYf;

        public string RMBYF
        {
            get { return _rmbYf; }
            set { _rmbYf = value; }
        }
        private string _rmbMl;

        public string RMBML
        {
            get { return _rmbMl; }
            set { _rmbMl = value; }
        }
        private string _usdYs;

        public string USDYS
        {
            get { return _usdYs; }
            set { _usdYs = value; }
        }
        private string _usdYf;

        public string USDYF
        {
            get { return _usdYf; }
            set { _usdYf = value; }
        }
        private string _usdMl;

        public string USDML
        {
            get { return _usdMl; }
            set { _usdMl = value; }
        }
        /// <summary>
        /// ML stands apart from RMBML and USDML, and nothing here derives it from them.
        /// </summary>
        private string _ml;

        public string ML
        {
            get { return _ml; }
            set { _ml = value; }
        }

        /// <summary>
        /// The three PROFIT values are independent strings that start as null, and the class
        /// neither sums nor validates them.
        /// </summary>
        private string _fhProfit;

        public string FHPROFIT
        {
            get { return _fhProfit; }
            set { _fhProfit = value; }
        }
        private string _lcProfit;

        public string LCPROFIT
        {
            get { return _lcProfit; }
            set { _lcProfit = value; }
        }
        private string _otProfit;

        public string OTPROFIT
        {
            get { return _otProfit; }
            set { _otProfit = value; }
        }
    }
}
