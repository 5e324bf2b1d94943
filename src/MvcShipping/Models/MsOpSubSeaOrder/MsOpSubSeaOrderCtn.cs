/*
 * Models one container row of a sea order as a bill-body record that its constructor binds to the
 * op_seaorder_ctn table. CTN_ID and BSNO are both tagged primary with FilterString, so a row is
 * keyed by the pair. Strings default to empty and the count, weight and volume to zero.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpSubSeaOrder
{
    [JsonObject]
    public class MsOpSubSeaOrderCtn : ModelObjectBillBody
    {
        public MsOpSubSeaOrderCtn() : base() { base.TableName = "op_seaorder_ctn"; }

        [ModelDB(MDBType = ModelDBOprationType.FilterString, IsPrimary = true)]
        public string CTN_ID { get { return _ctn_id; } set { _ctn_id = value; } }
        [ModelDB(MDBType = ModelDBOprationType.FilterString, IsPrimary = true)]
        public string BSNO { get { return _BSNO; } set { _BSNO = value; } }
        [ModelDB]
        public string CTNCODE { get { return _ctncode; } set { _ctncode = value; } }
        [ModelDB]
        public string CTNALL { get { return _ctnall; } set { _ctnall = value; } }
        [ModelDB]
        public string STATUS { get { return _status; } set { _status = value; } }
        [ModelDB]
        public string CNTRNO { get { return _cntrno; } set { _cntrno = value; } }
        [ModelDB]
        public string SEALNO { get { return _sealno; } set { _sealno = value; } }
        /// <summary>
        /// Package count is an int while weight and volume are decimals, unlike the railway bill's
        /// text quantities.
        /// </summary>
        [ModelDB]
        public int PKGS { get { return _pkgs; } set { _pkgs = value; } }
        [ModelDB]
        public decimal KGS { get { return _kgs; } set { _kgs = value; } }
        [ModelDB]
        public decimal CBM { get { return _cbm; } set { _cbm = value; } }
        [ModelDB]
        public string REMARK { get { return _remark; } set { _remark = value; } }




        string _ctn_id = "";
        string _BSNO = "";
        string _ctncode = "";
        string _ctnall = "";
        string _status = "";
        string _cntrno = "";
        string _sealno = "";
        int _pkgs = 0;
        decimal _kgs = 0;
        decimal _cbm = 0;
        string _remark = "";

        /// <summary>
        /// These three status fields carry no ModelDB attribute, unlike the properties above.
        /// </summary>
        private string _ctnstatus = "";
        private string _ctnstatusdate = "";
        private string _ctnsource = "";
        public string CTNSTATUS { get { return _ctnstatus; } set { _ctnstatus = value; } }
        public string CTNSTATUSDATE { get { return _ctnstatusdate; } set { _ctnstatusdate = value; } }
        public string CTNSOURCE { get { return _ctnsource; } set { _ctnsource = value; } }

    }

    /// <summary>
    /// The BSNO backing field has no initializer, so it is null until set, unlike the empty-string
    /// defaults elsewhere in this file.
    /// </summary>
    public class MsOpZenmerioDetailRefMsOpZenmerio
    {
        private string _BSNO;
        public string BSNO { get { return _BSNO; } set { _BSNO = value; } }
    }
}
