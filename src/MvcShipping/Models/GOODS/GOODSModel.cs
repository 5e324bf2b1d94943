/*
 * Holds one goods entry as a JSON-serializable model with a code, a name and a combined
 * code-and-name text. Its constructor sets TableName to code_goods on ModelObjectBase, and all
 * three strings start empty rather than null.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.GOODS
{
    [JsonObject]
    public class GOODSModel : ModelObjectBase
    {

        public GOODSModel()
        {
            this.TableName = "code_goods";
        }

        private string _GOODCODE= string.Empty;
        public string GOODCODE
        {
            get { return _GOODCODE; }
            set { _GOODCODE = value; }
        }
        private string _GOODNAME = string.Empty;
        public string GOODNAME
        {
            get { return _GOODNAME; }
            set { _GOODNAME = value; }
        }
        private string _CODEANDNAME = string.Empty;
        public string CODEANDNAME
        {

	
            get { return _CODEANDNAME; }
            set { _CODEANDNAME = value; }
        }
    }
}
