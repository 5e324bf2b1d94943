/*
 * Holds one string, Match, on top of the inherited bill-head model, and Newtonsoft serializes it
 * as a JSON object.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    [JsonObject]
    public class AppCargomb : ModelObjectBillHead
    {
        public AppCargomb()
        {
        }
        private string _match;
        public string Match
        {
            get { return _match; }
            set { _match = value; }
        }
    }
}
