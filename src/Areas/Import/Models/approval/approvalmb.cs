/*
 * Holds one approval record for the Import_approval table named in its constructor and derives
 * from ModelObjectBillHead. Its properties fall into two groups: those carrying the ModelDB
 * attribute, such as the ids, weights, validity date and deletion text, and unmarked companions
 * such as code, name, Country and companyname. All strings start as string.Empty, and JsonObject
 * sends every public property through Newtonsoft.Json, whether marked or not.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.approval
{
    [JsonObject]
    public class approvalmb : ModelObjectBillHead
    {
        private string _id = string.Empty;
        /// <summary>
        /// id is the only member marked IsPrimary here, and it uses MDBType CurrentTime_Double,
        /// where AuditStatusmb uses Identity and auditmb uses PrimaryKey; unlike auditmb's decimal
        /// id, this id is a string.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.CurrentTime_Double, IsPrimary = true)]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// gid reads and writes the _gid field, which is declared further down beside _usedweight;
        /// C# allows a property to use a field that is declared later in the class.
        /// </summary>
        [ModelDB]
        public string gid
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private string _SQDH = string.Empty;
        [ModelDB]
        public string SQDH
        {
            get { return _SQDH; }
            set { _SQDH = value; }
        }
        private string _SLJG = string.Empty;
        [ModelDB]
        public string SLJG
        {
            get { return _SLJG; }
            set { _SLJG = value; }
        }
        private string _APPNO = string.Empty;
        [ModelDB]
        public string APPNO
        {
            get { return _APPNO; }
            set { _APPNO = value; }
        }
        private string _cargoinfo_id = string.Empty;
        [ModelDB]
        public string cargoinfo_id
        {
            get { return _cargoinfo_id; }
            set { _cargoinfo_id = value; }
        }
        private string _cargociq_id = string.Empty;
        [ModelDB]
        public string cargociq_id
        {
            get { return _cargociq_id; }
            set { _cargociq_id = value; }
        }
        private string _AppName = string.Empty;
        [ModelDB]
        public string AppName
        {
            get { return _AppName; }
            set { _AppName = value; }
        }
        private string _Countryid = string.Empty;
        [ModelDB]
        public string Countryid
        {
            get { return _Countryid; }
            set { _Countryid = value; }
        }
        private string _Weight = string.Empty;
        [ModelDB]
        public string Weight
        {
            get { return _Weight; }
            set { _Weight = value; }
        }
        /// <summary>
        /// remain is unmarked, and nothing here derives it from Weight or usedweight; it holds only
        /// what a caller assigns.
        /// </summary>
        private string _remain = string.Empty;
        public string remain
        {
            get { return _remain; }
            set { _remain = value; }
        }
        private string _ValidDate = string.Empty;
        [ModelDB]
        public string ValidDate
        {
            get { return _ValidDate; }
            set { _ValidDate = value; }
        }
        private string _code = string.Empty;
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _name = string.Empty;
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _ciqcode = string.Empty;
        public string ciqcode
        {
            get { return _ciqcode; }
            set { _ciqcode = value; }
        }
        private string _ciqname = string.Empty;
        public string ciqname
        {
            get { return _ciqname; }
            set { _ciqname = value; }
        }
        private string _Country = string.Empty;
        public string Country
        {
            get { return _Country; }
            set { _Country = value; }
        }

        /// <summary>
        /// used, portRef, selected and canbeused are unmarked strings, so any yes/no meaning they
        /// carry depends on a string comparison, and the case and spelling of the stored text
        /// matter.
        /// </summary>
        private string _used = string.Empty;
        public string used
        {
            get { return _used; }
            set { _used = value; }
        }
        private string _portRef = string.Empty;
        public string portRef
        {
            get { return _portRef; }
            set { _portRef = value; }
        }
        private string _selected = string.Empty;
        public string selected
        {
            get { return _selected; }
            set { _selected = value; }
        }
        private string _canbeused = string.Empty;
        public string canbeused
        {
            get { return _canbeused; }
            set { _canbeused = value; }
        }
        /// <summary>
        /// isdeleted is a marked string rather than a bool, and the isdeletedRef beside it is
        /// unmarked; the class keeps no link between the two.
        /// </summary>
        private string _isdeleted = string.Empty;
        [ModelDB]
        public string isdeleted
        {
            get { return _isdeleted; }
            set { _isdeleted = value; }
        }
        private string _isdeletedRef = string.Empty;
        public string isdeletedRef
        {
            get { return _isdeletedRef; }
            set { _isdeletedRef = value; }
        }
        /// <summary>
        /// company is marked while companyname is not, and Countryid and Country follow the same
        /// split.
        /// </summary>
        private string _company = string.Empty;
        [ModelDB]
        public string company
        {
            get { return _company; }
            set { _company = value; }
        }
        private string _companyname = string.Empty;
        public string companyname
        {
            get { return _companyname; }
            set { _companyname = value; }
        }
        private string _depot = string.Empty;
        [ModelDB]
        public string depot
        {
            get { return _depot; }
            set { _depot = value; }
        }
        private string _gid = string.Empty;
        private string _usedweight = string.Empty;
        [ModelDB]
        public string usedweight
        {
            get { return _usedweight; }
            set { _usedweight = value; }
        }
        private string _JustWriteoffs = string.Empty;
        [ModelDB]
        public string JustWriteoffs
        {
            get { return _JustWriteoffs; }
            set { _JustWriteoffs = value; }
        }
        private string _REMARK = string.Empty;
        [ModelDB]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }
        private string _SPECIFICATIONS = string.Empty;
        [ModelDB]
        public string SPECIFICATIONS
        {
            get { return _SPECIFICATIONS; }
            set { _SPECIFICATIONS = value; }
        }
        /// <summary>
        /// Because TableName is set in the constructor, every instance names Import_approval before
        /// any property is filled, including instances Newtonsoft.Json creates while reading JSON.
        /// </summary>
        public approvalmb()
        {
            TableName = "Import_approval";
        }
    }
}
