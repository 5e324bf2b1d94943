/*
 * A bill-head model bound to the Import_KC table that carries a date and a state, both kept as
 * unparsed strings.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    [JsonObject]
    public class CZmb : ModelObjectBillHead
    {
        public CZmb()
        {
            // Set in the constructor so that every new instance targets Import_KC through the
            // inherited TableName.
            this.TableName = "Import_KC";
        }
        private string _czDate;
        public string CZDate
        {
            get { return _czDate; }
            set { _czDate = value; }
        }
        private string _czState;
        public string CZstate
        {
            get { return _czState; }
            set { _czState = value; }
        } 
    }
}
