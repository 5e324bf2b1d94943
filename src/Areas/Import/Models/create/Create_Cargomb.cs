using System.Data.Common;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.create
{
    [JsonObject]
    public class Create_Cargomb : ModelObjectBillBody
    {
        private decimal _id = 0;
        private decimal _cgid = 0;
        private string _name = string.Empty;
        private string _ContractNo = string.Empty;
       [ModelDBAttribute(MDBType = ModelDBOprationType.DB_PrimaryKey, IsPrimary = true)]
        public decimal id
        {
            get { return _id; }
            set { _id = value; }
        }
        public decimal cgid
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
        public override string GetBillNoFieldName()
        {
            return "ContractNo";

        }
    }
}
