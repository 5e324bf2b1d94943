/*
 * Describes one row of the crm_key_code table as a key type and key value under a string ID
 * primary key. ModelDB attributes mark each persisted property, ID is also skipped when values are
 * read from a form, and the constructor binds the model to its table.
 */
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.MvcShipping.Models.MsCrmKeyCodeSet
{
    // 数据模型
    [JsonObject]
    public class MsCrmKeyCodeSet : ModelObjectBillHead
    {
        /// <summary>
        /// Backing fields start as empty strings, so unset values read back as empty rather than
        /// null.
        /// </summary>
        private string _id = "";
        // 主键
        [ModelDB(MDBType = ModelDBOprationType.IgnoreInGetFromForm | ModelDBOprationType.Both, IsPrimary = true)]
        public string ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        private string _keytype = "";
        [ModelDB]
        public string KEYTYPE
        {
            get
            {
                return _keytype;
            }
            set
            {
                _keytype = value;
            }
        }

        private string _keyvalue = "";
        [ModelDB]
        public string KEYVALUE
        {
            get
            {
                return _keyvalue;
            }
            set
            {
                _keyvalue = value;
            }
        }

        public MsCrmKeyCodeSet()
        {
            this.TableName = "crm_key_code";
        }

        /// <summary>
        /// The bill-number column is the primary key, so ID doubles as the bill number.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "ID";
        }
    }
}
