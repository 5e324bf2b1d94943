/*
 * Holds one record for the container_business table as a bag of properties on ModelObjectBillHead.
 * The constructor sets the inherited TableName, and b_id is flagged IsPrimary. Six properties lack
 * ModelDBAttribute: stateref, positionname, fobportname, ONEWAY, cnsource and cntrsize. All of
 * them are still serialized by Newtonsoft because of [JsonObject]. Time values are kept as raw
 * strings, and no setter validates its input.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpCtnStatus
{
    [JsonObject]
    public class MsCtnStatus : ModelObjectBillHead
    {
        public MsCtnStatus()
        {
            TableName = "container_business";
        }
        /// <summary>
        /// b_id defaults to 0 and has IsPrimary with no MDBType. A new instance therefore carries
        /// key 0 until a caller or loader sets it, because nothing in this class assigns one.
        /// </summary>
        private int _b_id=0;
        [ModelDBAttribute(IsPrimary = true)]
        public int b_id
        {
            get { return _b_id; }
            set { _b_id = value; }
        }
        private string _box_no = "";
        [ModelDBAttribute]
        public string box_no
        {
            get { return _box_no; }
            set { _box_no = value; }
        }
        private string _blno = "";
        [ModelDBAttribute]
        public string blno
        {
            get { return _blno; }
            set { _blno = value; }
        }
        private string _vessel = "";
        [ModelDBAttribute]
        public string vessel
        {
            get { return _vessel; }
            set { _vessel = value; }
        }
        private string _voyage = "";
        [ModelDBAttribute]
        public string voyage
        {
            get { return _voyage; }
            set { _voyage = value; }
        }
        /// <summary>
        /// etd, reachtime and opertime default to null, while every other string field here starts
        /// as "". Their setters do no date parsing or format checks, so any text is stored as
        /// given.
        /// </summary>
        private string _etd;
        [ModelDBAttribute]
        public string etd
        {
            get { return _etd; }
            set { _etd = value; }
        }
        private string _reachtime;
        [ModelDBAttribute]
        public string reachtime
        {
            get { return _reachtime; }
            set { _reachtime = value; }
        }
        private string _opertime;
        [ModelDBAttribute]
        public string opertime
        {
            get { return _opertime; }
            set { _opertime = value; }
        }
        /// <summary>
        /// state is an int defaulting to 0. stateref, which follows it without the attribute, is a
        /// separate string and is not derived from state in this class.
        /// </summary>
        private int _state = 0;
        [ModelDBAttribute]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        private string _stateref = "";
        public string stateref
        {
            get { return _stateref; }
            set { _stateref = value; }
        }
       /// <summary>
       /// position carries the attribute while positionname does not. Neither is filled from the
       /// other here, and fobport and fobportname follow the same arrangement.
       /// </summary>
       private string _position = "";
        [ModelDBAttribute]
        public string position
        {
            get { return _position; }
            set { _position = value; }
        }
        private string _positionname = "";
        public string positionname
        {
            get { return _positionname; }
            set { _positionname = value; }
        }
        private string _operman = "";
        [ModelDBAttribute]
        public string operman
        {
            get { return _operman; }
            set { _operman = value; }
        }
        private string _fobport = "";
        [ModelDBAttribute]
        public string fobport
        {
            get { return _fobport; }
            set { _fobport = value; }
        }
        private string _fobportname = "";
        public string fobportname
        {
            get { return _fobportname; }
            set { _fobportname = value; }
        }
        /// <summary>
        /// The property is named Remarks while its field is _remark, and it is capitalized unlike
        /// its neighbours. JSON therefore reads and writes the key "Remarks".
        /// </summary>
        private string _remark = "";
        [ModelDBAttribute]
        public string Remarks
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// ONEWAY, cnsource and cntrsize have no ModelDBAttribute and default to "". They still
        /// appear in JSON because [JsonObject] includes every public property.
        /// </summary>
        private string _ONEWAY = "";

        public string ONEWAY { get => _ONEWAY; set => _ONEWAY = value; }

        private string _cnsource = "";

        public string cnsource
        {
            get { return _cnsource; }
            set { _cnsource = value; }
        }
        private string _cntrsize = "";

        public string cntrsize
        {
            get { return _cntrsize; }
            set { _cntrsize = value; }
        }
    }
}
