/*
 * A bill-head model carrying APPNO and USEDWEIGHT as strings. USEDWEIGHT stays text with no
 * numeric check, so callers must parse it before doing arithmetic.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    [JsonObject]
    public class HTStatemb : ModelObjectBillHead
    {
        public HTStatemb()
        {
           
        }
        private string _appNo;

        public string APPNO
        {
            get { return _appNo; }
            set { _appNo = value; }
        }
        private string _usedWeight;

        public string USEDWEIGHT
        {
            get { return _usedWeight; }
            set { _usedWeight = value; }
        }
    }
}
