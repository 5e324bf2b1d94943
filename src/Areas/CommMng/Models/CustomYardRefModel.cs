/*
 * Maps a slimmer view of the same vMsTruckClient source as CustomRefModel, with key, code, name,
 * combined code-and-name, and ADDR. CustCode is tagged as the primary key with the
 * AntiSQLOpretation operation type. All fields start as empty strings.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using CalbeRo.EntityDA;

namespace CalbeRo.Areas.CommMng.Models
{
    [JsonObject]
    public class CustomYardRefModel : ModelObjectBase
    {
        private string _gid = string.Empty;
        [ModelDB()]
        public string GId
        {
            get { return _gid; }
            set { _gid = value; }
        }

        private string _custCode = string.Empty;
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.AntiSQLOpretation)]
        public string CustCode
        {
            get { return _custCode; }
            set { _custCode = value; }
        }

        private string _custName = string.Empty;
        [ModelDB()]
        public string CustName
        {
            get { return _custName; }
            set { _custName = value; }
        }


        private string _codeAndName = string.Empty;
        [ModelDB()]
        public string CodeAndName
        {
            get { return _codeAndName; }
            set { _codeAndName = value; }
        }


        /// <summary>
        /// ADDR is the only column this model adds beyond the fields it shares with CustomRefModel.
        /// </summary>
        private string _ADDR = string.Empty;
        [ModelDB()]
        public string ADDR
        {
            get { return _ADDR; }
            set { _ADDR = value; }
        }
        public CustomYardRefModel()
            : base()
        {
            // Set after base(), so this view name is the one the instance keeps.
            this.TableName = "vMsTruckClient";
        }
    }
}
