/*
 * Holds two text values, CURR and FCYEXRATE, as ModelDB-marked get/set properties on the
 * ModelObjectBillHead base. The class is serialized as a JSON object through Newtonsoft.Json, and
 * the setters store values unchecked.
 */
namespace CalbeRo.Areas.Account.Models.MsCwVouchersGl3
{
    using HcUtility.Core;
    using Newtonsoft.Json;

    [JsonObject]
    public class MsCwVouchersGl4 : ModelObjectBillHead
    {
        /// <summary>
        /// Both fields start as empty strings, so the getters return "" rather than null until a
        /// value is assigned.
        /// </summary>
        private string _FCYEXRATE = "";
        private string _CURR = "";

        public MsCwVouchersGl4()
        {            
        }


        [ModelDB]
        public string CURR
        {
            get
            {
                return this._CURR;
            }
            set
            {
                this._CURR = value;
            }
        }

        [ModelDB]
        public string FCYEXRATE
        {
            get
            {
                return this._FCYEXRATE;
            }
            set
            {
                this._FCYEXRATE = value;
            }
        }
    }
}
