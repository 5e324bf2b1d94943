/*
 * Defines two JSON-serializable bill-body records tied to a BSNO. MsOpSubSeaOrderFee maps
 * op_seaorder_fee, with FEEID and BSNO both flagged IsPrimary, and carries a fee's name, unit,
 * price, quantity, amount, currency, rate, FeeFrt, remark, SORT and AGENTFEE. MsOpOrderCtnStatus
 * names op_seaorder_ctn and holds container data plus vessel, voyage, dates, ports and service;
 * only its properties from VESSEL onward carry ModelDBAttribute. Both constructors set TableName
 * on the ModelObjectBillBody base, and neither class computes any value from another.
 */
using System; 
using HcUtility;
using HcUtility.Core;
using Newtonsoft.Json;
 
namespace CalbeRo.MvcShipping.Models.MsOpSubSeaOrder
{ 
    [JsonObject]
    public class MsOpSubSeaOrderFee : ModelObjectBillBody
    {
        public MsOpSubSeaOrderFee()
        {
            TableName = "op_seaorder_fee";
        }

        private string _fee_id = "";

        [ModelDBAttribute(MDBType = ModelDBOprationType.InsertEqUpdatePrimaryKey, IsPrimary = true)]
        public string FEEID
        {
            get { return _fee_id; }
            set { _fee_id = value; }
        }

        /// <summary>
        /// BSNO is the second IsPrimary property, so the fee's key spans FEEID and BSNO together;
        /// both start as "" and nothing here fills them.
        /// </summary>
        private string _BSNO = "";

        [ModelDBAttribute(MDBType = ModelDBOprationType.InsertEqUpdatePrimaryKey, IsPrimary = true)]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        private string _feeName = "";

        [ModelDBAttribute()]
        public string FeeName
        {
            get { return _feeName; }
            set { _feeName = value; }
        }

        private string _unit = string.Empty;

        [ModelDBAttribute()]
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        private decimal _unitPrice = 0.00M;

        [ModelDBAttribute()]
        public decimal UnitPrice
        {
            get { return _unitPrice; }
            set { _unitPrice = value; }
        }

        /// <summary>
        /// Quantity defaults to 1.00M, so a new line with only UnitPrice set has a quantity of one;
        /// UnitPrice itself starts at 0.00M.
        /// </summary>
        private decimal _quantity = 1.00M;

        [ModelDBAttribute()]
        public decimal Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        /// <summary>
        /// Amount is stored, not computed: nothing here multiplies UnitPrice by Quantity or applies
        /// ExChangerate, so a caller that sets price 12.50 and quantity 4 still reads Amount 0.00
        /// until it assigns 50.00 itself.
        /// </summary>
        private decimal _amount = 0.00M;

        [ModelDBAttribute()]
        public decimal Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        private string _currency = "";

        [ModelDBAttribute()]
        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        /// <summary>
        /// ExChangerate defaults to 0.00M, not 1, so any product taken with it before it is set
        /// comes out as zero.
        /// </summary>
        private decimal _exChangerate = 0.00M;

        [ModelDBAttribute()]
        public decimal ExChangerate
        {
            get { return _exChangerate; }
            set { _exChangerate = value; }
        }

        private string _feeFrt = "";

        [ModelDBAttribute()]
        public string FeeFrt
        {
            get { return _feeFrt; }
            set { _feeFrt = value; }
        }

        private string _remark = "";

        [ModelDBAttribute()]
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

        private int _sort = 0;

        [ModelDBAttribute()]
        public int SORT
        {
            get { return _sort; }
            set { _sort = value; }
        }

       
        /// <summary>
        /// AGENTFEE is an int defaulting to 0, and the setter accepts any int value.
        /// </summary>
        private int _agentfee = 0;

        [ModelDBAttribute()]
        public int AGENTFEE
        {
            get { return _agentfee; }
            set { _agentfee = value; }
        }
     
    }

    /// <summary>
    /// The constructor names op_seaorder_ctn, but CTN_ID through MBLNO carry no ModelDBAttribute
    /// while VESSEL through CARGOID do, and no property here is flagged IsPrimary.
    /// </summary>
    [JsonObject]
    public class MsOpOrderCtnStatus : ModelObjectBillBody
    {
        public MsOpOrderCtnStatus()
        {
            TableName = "op_seaorder_ctn";
        }

        private string _ctn_id = "";
        public string CTN_ID
        {
            get { return _ctn_id; }
            set { _ctn_id = value; }
        }
        
        private string _BSNO = "";
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }
        
        private string _ctncode = "";
        public string CTNCODE
        {
            get { return _ctncode; }
            set { _ctncode = value; }
        }
        
        private string _ctnall = "";
        public string CTNALL
        {
            get { return _ctnall; }
            set { _ctnall = value; }
        }

        private string _cntrno = "";
        public string CNTRNO
        {
            get { return _cntrno; }
            set { _cntrno = value; }
        }
                
        private string _status = "";
        public string STATUS
        {
            get { return _status; }
            set { _status = value; }
        }
        
        private string _sealno = "";
        public string SEALNO
        {
            get { return _sealno; }
            set { _sealno = value; }
        }
        
        private int _pkgs = 0;
        public int PKGS
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }
        
        private decimal _kgs = 0.00M;
        public decimal KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }
        
        private decimal _cbm = 0.00M;
        public decimal CBM
        {
            get { return _cbm; }
            set { _cbm = value; }
        }
        
        private string _remark = "";
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }
        
        private string _ctnstatus = "";
        public string CTNSTATUS
        {
            get { return _ctnstatus; }
            set { _ctnstatus = value; }
        }
        
        /// <summary>
        /// CTNSTATUSDATE is a string, so no date format is checked.
        /// </summary>
        private string _ctnstatusdate = "";
        public string CTNSTATUSDATE
        {
            get { return _ctnstatusdate; }
            set { _ctnstatusdate = value; }
        }

        /// <summary>
        /// Among the string fields, only ORSTATUS ("9") and SERVICE ("CY-CY") have non-empty
        /// defaults, so a new record carries these values until a caller replaces them.
        /// </summary>
        private string _ORSTATUS = "9";
        public string ORSTATUS
        {
            get { return _ORSTATUS; }
            set { _ORSTATUS = value; }
        }

        /// <summary>
        /// BSDATE takes the local clock time when the object is constructed, including objects
        /// built during JSON deserialization before any incoming BSDATE overwrites it; no UTC
        /// conversion is applied.
        /// </summary>
        private DateTime _bsdate = DateTime.Now;
        public DateTime BSDATE
        {
            get { return _bsdate; }
            set { _bsdate = value; }
        }
        
        private string _mblno = "";
        public string MBLNO
        {
            get { return _mblno; }
            set { _mblno = value; }
        }
        
        private string _vessel = "";
        [ModelDBAttribute()]
        public string VESSEL
        {
            get { return _vessel; }
            set { _vessel = value; }
        }
        
        private string _voyno = "";
        [ModelDBAttribute()]
        public string VOYNO
        {
            get { return _voyno; }
            set { _voyno = value; }
        }

        /// <summary>
        /// ETD and ETA have no initializer and read null, unlike the other strings in this class,
        /// which start as "".
        /// </summary>
        private string _etd;

        [ModelDBAttribute()]
        public string ETD
        {
            get { return _etd; }
            set { _etd = value; }
        }
        
        private string _eta;

        [ModelDBAttribute()]
        public string ETA
        {
            get { return _eta; }
            set { _eta = value; }
        }
                
        private string _portloadid = "";

        [ModelDBAttribute()]
        public string PORTLOADID
        {
            get { return _portloadid; }
            set { _portloadid = value; }
        }

        private string _portload = "";

        [ModelDBAttribute()]
        public string PORTLOAD
        {
            get { return _portload; }
            set { _portload = value; }
        }
        
        private string _portdischargeid = "";

        [ModelDBAttribute()]
        public string PORTDISCHARGEID
        {
            get { return _portdischargeid; }
            set { _portdischargeid = value; }
        }
                
        private string _portdischarge = "";

        [ModelDBAttribute()]
        public string PORTDISCHARGE
        {
            get { return _portdischarge; }
            set { _portdischarge = value; }
        }

        private string _placedeliveryid = "";

        [ModelDBAttribute()]
        public string PLACEDELIVERYID
        {
            get { return _placedeliveryid; }
            set { _placedeliveryid = value; }
        }

        private string _placedelivery = "";

        [ModelDBAttribute()]
        public string PLACEDELIVERY
        {
            get { return _placedelivery; }
            set { _placedelivery = value; }
        }

        private string _destinationid = "";

        [ModelDBAttribute()]
        public string DESTINATIONID
        {
            get { return _destinationid; }
            set { _destinationid = value; }
        }

        private string _destination = "";

        [ModelDBAttribute()]
        public string DESTINATION
        {
            get { return _destination; }
            set { _destination = value; }
        }

        /// <summary>
        /// SERVICE starts as "CY-CY", the same default MsOpSeaeBill uses.
        /// </summary>
        private string _service = "CY-CY";

        [ModelDBAttribute()]
        public string SERVICE
        {
            get { return _service; }
            set { _service = value; }
        }
                
        private string _cntrtotal = "";

        [ModelDBAttribute()]
        public string CNTRTOTAL
        {
            get { return _cntrtotal; }
            set { _cntrtotal = value; }
        }
        
        private string _cargoid = "";

        [ModelDBAttribute()]
        public string CARGOID
        {
            get { return _cargoid; }
            set { _cargoid = value; }
        }
    }
} 
