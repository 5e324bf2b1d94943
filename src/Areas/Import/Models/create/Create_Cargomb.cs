/*
 * Describes a cargo row bound to the Import_cargo table through the ModelObjectBillBody base, with
 * id as the primary key. Only id and name carry ModelDBAttribute; cgid and ContractNo are plain
 * properties without the tag.
 */
using System.Data.Common;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.create
{
    [JsonObject]
    public class Create_Cargomb : ModelObjectBillBody
    {
        private string _id = string.Empty;
        private string _cgid = string.Empty;
        private string _name = string.Empty;
        private string _ContractNo = string.Empty;
       [ModelDBAttribute(MDBType = ModelDBOprationType.DB_PrimaryKey, IsPrimary = true)]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        public string cgid
        {
            get { return _cgid; }
            set { _cgid = value; }
        }
        [ModelDBAttribute()]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string ContractNo
        {
            get { return _ContractNo; }
            set { _ContractNo = value; }
        }


        public Create_Cargomb()
        {
            this.TableName = "Import_cargo";
        }
        /// <summary>
        /// Returns the property name ContractNo as the bill-number field. The head model createmb
        /// returns the same name.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "ContractNo";

        }
    }
}
