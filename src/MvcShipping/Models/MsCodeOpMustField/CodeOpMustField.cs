/*
 * Maps one record of the code_opmustfield table onto a JSON-serializable object: a GUID-keyed row
 * holding BSTYPE, FIELDNAME, CORPID, ISMUST and ISCOLOR, all as strings with no checks or
 * conversion in the setters.
 */
using System; 
using HcUtility;
using HcUtility.Core;
using Newtonsoft.Json;
 
namespace CalbeRo.MvcShipping.Models.MsCodeOpMustField
{ 
    [JsonObject]
    public class CodeOpMustField : ModelObjectBillHead
    {
        public CodeOpMustField()
        {
            TableName = "code_opmustfield";
        }


        /// <summary>
        /// Each new instance gets a fresh lowercase 36-character GUID string, so two objects built
        /// without setting GID never share a key value.
        /// </summary>
        private string _GID = System.Guid.NewGuid().ToString();

        [ModelDBAttribute(MDBType = ModelDBOprationType.InsertEqUpdatePrimaryKey, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }


        /// <summary>
        /// Every field except _GID has no initializer, so BSTYPE, FIELDNAME, CORPID, ISMUST and
        /// ISCOLOR read null, not "", until set.
        /// </summary>
        private string _BSTYPE;

        [ModelDBAttribute()]
        public string BSTYPE
        {
            get { return _BSTYPE; }
            set { _BSTYPE = value; }
        }


        private string _FIELDNAME;

        [ModelDBAttribute()]
        public string FIELDNAME
        {
            get { return _FIELDNAME; }
            set { _FIELDNAME = value; }
        }


        private string _CORPID;

        [ModelDBAttribute()]
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }


        private string _ISMUST;

        [ModelDBAttribute()]
        public string ISMUST
        {
            get { return _ISMUST; }
            set { _ISMUST = value; }
        }

       
        private string _ISCOLOR;

        [ModelDBAttribute()]
        public string ISCOLOR
        {
            get { return _ISCOLOR; }
            set { _ISCOLOR = value; }
        }
    }
} 
