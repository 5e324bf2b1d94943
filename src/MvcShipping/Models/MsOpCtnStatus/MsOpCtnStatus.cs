/*
 * Defines MsCtn, a record whose constructor gives the inherited TableName the string
 * "container_info". Its properties are plain get/set pairs over private fields, and most of them
 * carry HcUtility's ModelDBAttribute. On cntrno, that attribute sets IsPrimary along with MDBType
 * All. A few properties carry no attribute. A second small class holds a single BSNO string and
 * has no base type.
 */
using System.Linq;

namespace CalbeRo.MvcShipping.Models.MsOpCtnStatus
{
    [Newtonsoft.Json.JsonObject]
    public class MsCtn : HcUtility.Core.ModelObjectBillHead
    {
        /// <summary>
        /// Only sets the inherited TableName. Unlike the voucher model, MsCtn does not override
        /// GetBillNoFieldName here, so whatever the base class defines for it applies.
        /// </summary>
        public MsCtn()
        {
            this.TableName = "container_info";
        }
        /// <summary>
        /// Like statusref, positioncname and beginpostionref, this property has no
        /// ModelDBAttribute, so it is left out of whatever set of members that attribute marks. It
        /// starts at 0.
        /// </summary>
        public int cntrid
        {
            get { return _cntrid; }
            set { _cntrid = value; }
        }
        /// <summary>
        /// This is the only attribute in the class that sets IsPrimary, marking cntrno rather than
        /// the int cntrid as the primary member. Its backing field starts empty, not null.
        /// </summary>
        [HcUtility.Core.ModelDBAttribute(MDBType = HcUtility.Core.ModelDBOprationType.All,IsPrimary=true)]
        public string cntrno
        {
            get { return _cntrno; }
            set { _cntrno = value; }
        }
        [HcUtility.Core.ModelDBAttribute]
        public string cntrowner
        {
            get { return _cntrowner; }
            set { _cntrowner = value; }
        }
         [HcUtility.Core.ModelDBAttribute]
        public string cntype
        {
            get { return _cntype; }
            set { _cntype = value; }
        }
          [HcUtility.Core.ModelDBAttribute]
        public string cnsource
        {
            get { return _cnsource; }
            set { _cnsource = value; }
        }
        /// <summary>
        /// This field and the two rent fields below are declared beside their properties without
        /// initializers, so they start null. The other string fields start empty.
        /// </summary>
        private string _buytime;
          [HcUtility.Core.ModelDBAttribute]
        public string buytime
        {
            get { return _buytime; }
            set { _buytime = value; }
        }
          private string _rent_begintime;
          [HcUtility.Core.ModelDBAttribute]
        public string rent_begintime
        {
            get { return _rent_begintime; }
            set { _rent_begintime = value; }
        }
          private string _rent_endtime;
          [HcUtility.Core.ModelDBAttribute]
        public string rent_endtime
        {
            get { return _rent_endtime; }
            set { _rent_endtime = value; }
        }
          /// <summary>
          /// An int that starts at 0. statusref, the string beside it, has no attribute and is not
          /// derived from status anywhere in this class.
          /// </summary>
          [HcUtility.Core.ModelDBAttribute]
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }
        public string statusref
        {
            get { return _statusref; }
            set { _statusref = value; }
        }
          [HcUtility.Core.ModelDBAttribute]
        public string position
        {
            get { return _position; }
            set { _position = value; }
        }
        public string positioncname
        {
            get { return _positioncname; }
            set { _positioncname = value; }
        }
          [HcUtility.Core.ModelDBAttribute]
        public string positionname
        {
            get { return _positionname; }
            set { _positionname = value; }
        }
          [HcUtility.Core.ModelDBAttribute]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }
          [HcUtility.Core.ModelDBAttribute]
        public string vessel
        {
            get { return _vessel; }
            set { _vessel = value; }
        }
          [HcUtility.Core.ModelDBAttribute]
        public string voyage
        {
            get { return _voyage; }
            set { _voyage = value; }
        }
          [HcUtility.Core.ModelDBAttribute]
        public string beginpostion
        {
            get { return _beginpostion; }
            set { _beginpostion = value; }
        }
        public string beginpostionref
        {
            get { return _beginpostionref; }
            set { _beginpostionref = value; }
        }

        private int _cntrid = 0;
        private string _cntrno = "";
        private string _cntrowner = "";
        private string _cntype = "";
        private string _cnsource = "";
        private int _status = 0;
        private string _statusref = "";
        private string _position = "";
        private string _positioncname = "";
        private string _positionname = "";
        private string _remark = "";
        private string _vessel = "";
        private string _voyage = "";
        private string _beginpostion = "";
        private string _beginpostionref = "";

    }
    /// <summary>
    /// A standalone class with no base type and no Json attribute. BSNO uses expression-bodied
    /// accessors over a field that has no initializer, so it reads null until set.
    /// </summary>
    public class MsOpZenmerioDetailRefMsOpZenmerio
    {
        public string BSNO { get => _BSNO; set => _BSNO = value; }
        private string _BSNO;
    }
}
