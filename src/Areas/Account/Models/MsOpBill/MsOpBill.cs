/*
 * Holds one op_bill record as a property bag for Json.NET and for its base type
 * ModelObjectBillBody. The constructor fixes TableName. Every public property simply reads or
 * writes its private backing field, with no validation or conversion. The single override names
 * the field that carries the bill number. No member depends on another, so properties can be set
 * in any order after construction.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Account.Models.MsOpBill
{
    /// <summary>
    /// With no arguments, Json.NET's JsonObject uses opt-out member serialization, so each public
    /// property below, including inherited ones, is written and read by name unless marked
    /// otherwise.
    /// </summary>
    [JsonObject]
    public class MsOpBill : ModelObjectBillBody
    {
        public MsOpBill()
        {
            // TableName is inherited, and setting it in the constructor means each new instance
            // carries "op_bill" without callers having to set it, including instances Json.NET
            // creates while deserializing.
            this.TableName = "op_bill";
        }

        /// <summary>
        /// Most string fields start as an empty string, so an unset property reads and serializes
        /// as "" instead of null; assigning null later is still accepted, since the setters do not
        /// check.
        /// </summary>
        private string _BSNO = "";
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        /// <summary>
        /// BSSTATUS and FEESTATUS default to false, so a new bill shows both flags off until
        /// something sets them; the matching REF strings are separate fields and this class does
        /// not keep them in step.
        /// </summary>
        private bool _BSSTATUS = false;
        public bool BSSTATUS
        {
            get { return _BSSTATUS; }
            set { _BSSTATUS = value; }
        }

        private bool _FEESTATUS = false;
        public bool FEESTATUS
        {
            get { return _FEESTATUS; }
            set { _FEESTATUS = value; }
        }

        private string _BSSTATUSREF = "";
        public string BSSTATUSREF
        {
            get { return _BSSTATUSREF; }
            set { _BSSTATUSREF = value; }
        }

        private string _FEESTATUSREF = "";
        public string FEESTATUSREF
        {
            get { return _FEESTATUSREF; }
            set { _FEESTATUSREF = value; }
        }

        private string _OPSTATUS = "";
        public string OPSTATUS
        {
            get { return _OPSTATUS; }
            set { _OPSTATUS = value; }
        }

        private string _ACCDATE = "";
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }

        private string _OPLB = "";
        public string OPLB
        {
            get { return _OPLB; }
            set { _OPLB = value; }
        }

        private string _OPLBNAME = "";
        public string OPLBNAME
        {
            get { return _OPLBNAME; }
            set { _OPLBNAME = value; }
        }

        private string _BSTYPE = "";
        public string BSTYPE
        {
            get { return _BSTYPE; }
            set { _BSTYPE = value; }
        }

        private string _OPTYPE = "";
        public string OPTYPE
        {
            get { return _OPTYPE; }
            set { _OPTYPE = value; }
        }

        private string _MBLNO = "";
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }

        private string _HBLNO = "";
        public string HBLNO
        {
            get { return _HBLNO; }
            set { _HBLNO = value; }
        }

        private string _CUSTNO = "";
        public string CUSTNO
        {
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }

        private string _CUSTOMNO = "";
        public string CUSTOMNO
        {
            get { return _CUSTOMNO; }
            set { _CUSTOMNO = value; }
        }

        private string _ORDERNO = "";
        public string ORDERNO
        {
            get { return _ORDERNO; }
            set { _ORDERNO = value; }
        }

        private string _CUSTOMERNAME = "";
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }

        private string _VESSEL = "";
        public string VESSEL
        {
            get { return _VESSEL; }
            set { _VESSEL = value; }
        }

        private string _VOYNO = "";
        public string VOYNO
        {
            get { return _VOYNO; }
            set { _VOYNO = value; }
        }

        /// <summary>
        /// Unlike its neighbours, _ETD has no initializer and starts as null, so an unset ETD is
        /// serialized as null while the other unset strings come out empty.
        /// </summary>
        private string _ETD;
        public string ETD
        {
            get { return _ETD; }
            set { _ETD = value; }
        }

        private string _PORTLOAD = "";
        public string PORTLOAD
        {
            get { return _PORTLOAD; }
            set { _PORTLOAD = value; }
        }

        private string _PORTDISCHARGE = "";
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }

        private string _INPUTBY = "";
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }

        private string _OP = "";
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }

        private string _CUSTSERVICE = "";
        public string CUSTSERVICE
        {
            get { return _CUSTSERVICE; }
            set { _CUSTSERVICE = value; }
        }

        private string _DOC = "";
        public string DOC
        {
            get { return _DOC; }
            set { _DOC = value; }
        }

        private string _SALE = "";
        public string SALE
        {
            get { return _SALE; }
            set { _SALE = value; }
        }

        private string _BSSOURCE = "";
        public string BSSOURCE
        {
            get { return _BSSOURCE; }
            set { _BSSOURCE = value; }
        }

        private string _BSSOURCEDETAIL = "";
        public string BSSOURCEDETAIL
        {
            get { return _BSSOURCEDETAIL; }
            set { _BSSOURCEDETAIL = value; }
        }

        private string _ENTERP = "";
        public string ENTERP
        {
            get { return _ENTERP; }
            set { _ENTERP = value; }
        }

        private string _CORPID = "";
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }

        /// <summary>
        /// This is the only integer field, and it starts at 0, so an unset value cannot be told
        /// apart from an explicit zero.
        /// </summary>
        private int _CUSTOMSNUM = 0;
        public int CUSTOMSNUM
        {
            get { return _CUSTOMSNUM; }
            set { _CUSTOMSNUM = value; }
        }

        private string _DRFEESTATUS = "";
        public string DRFEESTATUS
        {
            get { return _DRFEESTATUS; }
            set { _DRFEESTATUS = value; }
        }

        private string _CRFEESTATUS = "";
        public string CRFEESTATUS
        {
            get { return _CRFEESTATUS; }
            set { _CRFEESTATUS = value; }
        }

        /// <summary>
        /// The value is stored as text rather than a number, so this class does no arithmetic or
        /// format check on it.
        /// </summary>
        private string _CNTRTOTAL = "";
        public string CNTRTOTAL
        {
            get { return _CNTRTOTAL; }
            set { _CNTRTOTAL = value; }
        }

        /// <summary>
        /// Returns the fixed name "BsNo" for callers working through the base type; its casing
        /// differs from the BSNO property name, which matters only where names are compared
        /// case-sensitively.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }
    }

    
}
