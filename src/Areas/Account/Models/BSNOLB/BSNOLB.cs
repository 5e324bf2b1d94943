/*
 * Holds two strings, BSNO and OPLB, marked for Newtonsoft JSON serialization, and both start as
 * empty strings.
 */
using System.Web;

namespace CalbeRo.Areas.Account.Models.BSNOLB
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class BSNOLB
    {
        private string _BSNO = "";
        public string BSNO
        {
            get { return _BSNO; }
            // The setter stores the value unchanged, so assigning null replaces the empty default.
            set { _BSNO = value; }
        }
        private string _OPLB = "";
        public string OPLB
        {
            get { return _OPLB; }
            set { _OPLB = value; }
        }
    }
}
