/*
 * Describes one row of the Info_Client_Company table, linking a customer and a company under a
 * named relationship and holding one field name with its text and numeric values. The constructor
 * sets the table name and GetBillNoFieldName reports INSERTED, both handed to the
 * ModelObjectBillBody base. The properties are marked with ModelDB attributes for that base to
 * read, and CustomerName and CompanyName carry no attribute.
 */
using System.Linq;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.OA.Models.ClientCompany
{
    /// <summary>
    /// Every backing field starts as an empty string, so a getter returns null only after a caller
    /// has assigned null.
    /// </summary>
    [JsonObject]
    public class ClientCompanymb : ModelObjectBillBody
    {
        private string _CustomerGID = string.Empty;
        private string _CompanyID = string.Empty;
        private string _RelationShipName = string.Empty;
        private string _FieldName = string.Empty;
        private string _Value = string.Empty;
        private string _Value1 = string.Empty;
        private string _Value2 = string.Empty;
        private string _NumValue = string.Empty;
        private string _INSERTED = string.Empty;
        private string _CustomerName = string.Empty;
        private string _CompanyName = string.Empty;

        /// <summary>
        /// CustomerGID, CompanyID and RelationShipName are the only properties marked IsPrimary
        /// with the Where operation type, so together the three form the row's composite key.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Where, IsPrimary = true)]
        public string CustomerGID
        {
            get
            {
                return _CustomerGID;
            }
            set
            {
                _CustomerGID = value;
            }
        }

        [ModelDB(MDBType = ModelDBOprationType.Where, IsPrimary = true)]
        public string CompanyID
        {
            get
            {
                return _CompanyID;
            }
            set
            {
                _CompanyID = value;
            }
        }

        [ModelDB(MDBType = ModelDBOprationType.Where, IsPrimary = true)]
        public string RelationShipName
        {
            get
            {
                return _RelationShipName;
            }
            set
            {
                _RelationShipName = value;
            }
        }


        /// <summary>
        /// The ModelDB attributes with no arguments mark ordinary value columns, set apart from the
        /// three key properties above.
        /// </summary>
        [ModelDB()]
        public string FieldName
        {
            get
            {
                return _FieldName;
            }
            set
            {
                _FieldName = value;
            }
        }

        [ModelDB()]
        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
            }
        }

        [ModelDB()]
        public string Value1
        {
            get
            {
                return _Value1;
            }
            set
            {
                _Value1 = value;
            }
        }

        [ModelDB()]
        public string Value2
        {
            get
            {
                return _Value2;
            }
            set
            {
                _Value2 = value;
            }
        }

        [ModelDB()]
        public string NumValue
        {
            get
            {
                return _NumValue;
            }
            set
            {
                _NumValue = value;
            }
        }

        /// <summary>
        /// INSERTED has no ModelDB attribute, yet GetBillNoFieldName names it as the bill number
        /// field.
        /// </summary>
        public string INSERTED
        {
            get
            {
                return _INSERTED;
            }
            set
            {
                _INSERTED = value;
            }
        }

        /// <summary>
        /// CustomerName and CompanyName carry no ModelDB attribute, so they hold display names
        /// beside the key rather than marked columns.
        /// </summary>
        public string CustomerName
        {
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }

        public string CompanyName
        {
            get { return _CompanyName; }
            set { _CompanyName = value; }
        }


        public ClientCompanymb()
        {
            // Sets the table name for the base class when the object is built, so every instance
            // points at Info_Client_Company before any property is set.
            TableName = "Info_Client_Company";
        }

        /// <summary>
        /// Returns the INSERTED column name as the bill number field.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "INSERTED";
        }
    }
}
