/*
 * Holds one currency with four decimal amounts, each starting at 0, serialized through Newtonsoft
 * JSON. No member adds the amounts together or checks their signs.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsChDuiView
{
    [JsonObject]
    public class SelectSum : ModelObjectBillBody
    {
        /// <summary>
        /// Defaults to "RMB", so an unset row reports that currency with zero in every amount.
        /// </summary>
        private string _currency = "RMB";
        public string CURRENCY
        {
            get { return _currency; }
            set { _currency = value; }
        }

        private decimal _dr = 0;
        public decimal DR
        {
            get { return _dr; }
            set { _dr = value; }
        }

        private decimal _nodr = 0;
        public decimal NODR
        {
            get { return _nodr; }
            set { _nodr = value; }
        }

        private decimal _cr = 0;
        public decimal CR
        {
            get { return _cr; }
            set { _cr = value; }
        }

        private decimal _nocr = 0;
        public decimal NOCR
        {
            get { return _nocr; }
            set { _nocr = value; }
        }
    }
}
