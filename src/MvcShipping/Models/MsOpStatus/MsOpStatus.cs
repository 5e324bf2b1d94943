/*
 * Maps one row of op_status, keyed by ST_ID, recording a STATUS against a BSNO together with
 * ISCOMP, COMPTIME and COMPOP, entry details, an integer ORDNO, REMARK and STATUS_OPSEAE. The
 * constructor sets TableName on the ModelObjectBillHead base, and GetBillNoFieldName names the
 * field the base treats as the bill number.
 */
using HcUtility;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpStatus
{
    [JsonObject]
    public class MsOpStatus : ModelObjectBillHead
    {
        public MsOpStatus()
        {
            TableName = "op_status";
        }

        private string _ST_ID = "";

        [ModelDBAttribute(MDBType = ModelDBOprationType.InsertEqUpdatePrimaryKey, IsPrimary = true)]
        public string ST_ID
        {
            get { return _ST_ID; }
            set { _ST_ID = value; }
        }

        /// <summary>
        /// BSNO defaults to "*" rather than "", so a status built without a BSNO carries that
        /// literal value into whatever reads or stores it.
        /// </summary>
        private string _BSNO = "*";

        [ModelDBAttribute()]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        private string _STATUS = "";

        [ModelDBAttribute()]
        public string STATUS
        {
            get { return _STATUS; }
            set { _STATUS = value; }
        }

        /// <summary>
        /// ISCOMP is a bool while COMPTIME is a string, so no time format is enforced, and nothing
        /// links the flag to COMPTIME or COMPOP.
        /// </summary>
        private bool _ISCOMP = false;

        [ModelDBAttribute()]
        public bool ISCOMP
        {
            get { return _ISCOMP; }
            set { _ISCOMP = value; }
        }

        private string _COMPTIME = "";

        [ModelDBAttribute()]
        public string COMPTIME
        {
            get { return _COMPTIME; }
            set { _COMPTIME = value; }
        }

        private string _COMPOP = "";

        [ModelDBAttribute()]
        public string COMPOP
        {
            get { return _COMPOP; }
            set { _COMPOP = value; }
        }

        private string _INPUTBY = "";

        [ModelDBAttribute()]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }

        private string _INPUTTIME = "";

        [ModelDBAttribute()]
        public string INPUTTIME
        {
            get { return _INPUTTIME; }
            set { _INPUTTIME = value; }
        }

        /// <summary>
        /// ORDNO starts at 0 for a new instance and accepts any int.
        /// </summary>
        private int _ORDNO = 0;

        [ModelDBAttribute()]
        public int ORDNO
        {
            get { return _ORDNO; }
            set { _ORDNO = value; }
        }

        private string _REMARK = "";

        [ModelDBAttribute()]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        private string _STATUS_OPSEAE = "";

        [ModelDBAttribute()]
        public string STATUS_OPSEAE
        {
            get { return _STATUS_OPSEAE; }
            set { _STATUS_OPSEAE = value; }
        }

        /// <summary>
        /// Returns the literal "BsNo" as the bill-number field name, rather than the key ST_ID.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }

    }
}
