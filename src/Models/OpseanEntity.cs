/*
 * Defines two plain data holders whose properties each read and write their own private backing
 * field, with no validation, conversion or change tracking. OpseanEntity carries one record's
 * parties, vessel and port names, weights, addresses and audit fields, while
 * ImportReceiptListEntity carries a receipt row with contract and receipt numbers, dates and audit
 * fields. The two classes share only the BSNO and CORPID property names, and nothing here links an
 * instance of one to the other.
 */
using System;
using System.Web;

namespace CalbeRo.Models
{
    /// <summary>
    /// None of the backing fields has an initializer, so each string starts as null, each bool as
    /// false, each decimal as 0 and each DateTime as DateTime.MinValue until a caller assigns it.
    /// </summary>
    public class OpseanEntity
    {
        /// <summary>
        /// Stored exactly as assigned; no trimming or case folding happens, so values that differ
        /// only in spaces or case stay distinct.
        /// </summary>
        private string _bsno;
        /// <summary>
        /// Bsno
        /// </summary>		
        public string BSNO
        {
            get { return this._bsno; }
            set { this._bsno = value; }
        }
        private string _ordertype;
        /// <summary>
        /// Ordertype
        /// </summary>		
        public string ORDERTYPE
        {
            get { return this._ordertype; }
            set { this._ordertype = value; }
        }
        /// <summary>
        /// Plain bool, so an unset status reads as false and cannot be told apart from one set to
        /// false; FEESTATUS behaves the same way.
        /// </summary>
        private bool _bsstatus;
        /// <summary>
        /// Bsstatus
        /// </summary>		
        public bool BSSTATUS
        {
            get { return this._bsstatus; }
            set { this._bsstatus = value; }
        }
        private bool _feestatus;
        /// <summary>
        /// Feestatus
        /// </summary>		
        public bool FEESTATUS
        {
            get { return this._feestatus; }
            set { this._feestatus = value; }
        }
        private string _accdate;
        /// <summary>
        /// Accdate
        /// </summary>		
        public string ACCDATE
        {
            get { return this._accdate; }
            set { this._accdate = value; }
        }
        private string _mblno;
        /// <summary>
        /// Mblno
        /// </summary>		
        public string MBLNO
        {
            get { return this._mblno; }
            set { this._mblno = value; }
        }
        private string _custno;
        /// <summary>
        /// Custno
        /// </summary>		
        public string CUSTNO
        {
            get { return this._custno; }
            set { this._custno = value; }
        }
        private string _customername;
        /// <summary>
        /// Customername
        /// </summary>		
        public string CUSTOMERNAME
        {
            get { return this._customername; }
            set { this._customername = value; }
        }
        private string _shipper;
        /// <summary>
        /// Shipper
        /// </summary>		
        public string SHIPPER
        {
            get { return this._shipper; }
            set { this._shipper = value; }
        }
        private string _consignee;
        /// <summary>
        /// Consignee
        /// </summary>		
        public string CONSIGNEE
        {
            get { return this._consignee; }
            set { this._consignee = value; }
        }
        private string _vessel;
        /// <summary>
        /// Vessel
        /// </summary>		
        public string VESSEL
        {
            get { return this._vessel; }
            set { this._vessel = value; }
        }
        private string _voyno;
        /// <summary>
        /// Voyno
        /// </summary>		
        public string VOYNO
        {
            get { return this._voyno; }
            set { this._voyno = value; }
        }
        /// <summary>
        /// Non-nullable DateTime, so an unknown ETD can only show as DateTime.MinValue, and the
        /// setters accept an ETA earlier than ETD.
        /// </summary>
        private DateTime _etd;
        /// <summary>
        /// Etd
        /// </summary>		
        public DateTime ETD
        {
            get { return this._etd; }
            set { this._etd = value; }
        }
        private DateTime _eta;
        /// <summary>
        /// Eta
        /// </summary>		
        public DateTime ETA
        {
            get { return this._eta; }
            set { this._eta = value; }
        }
        private string _portload;
        /// <summary>
        /// Portload
        /// </summary>		
        public string PORTLOAD
        {
            get { return this._portload; }
            set { this._portload = value; }
        }
        private string _portdischarge;
        /// <summary>
        /// Portdischarge
        /// </summary>		
        public string PORTDISCHARGE
        {
            get { return this._portdischarge; }
            set { this._portdischarge = value; }
        }
        private string _goodsname;
        /// <summary>
        /// Goodsname
        /// </summary>		
        public string GOODSNAME
        {
            get { return this._goodsname; }
            set { this._goodsname = value; }
        }
        /// <summary>
        /// The number carries no unit of its own and is read together with Grossweightunit; nothing
        /// converts between units, so weights stored under different unit strings cannot be
        /// compared directly.
        /// </summary>
        private decimal _grossweight;
        /// <summary>
        /// Grossweight
        /// </summary>		
        public decimal GROSSWEIGHT
        {
            get { return this._grossweight; }
            set { this._grossweight = value; }
        }
        private decimal _measurement;
        /// <summary>
        /// Measurement
        /// </summary>		
        public decimal MEASUREMENT
        {
            get { return this._measurement; }
            set { this._measurement = value; }
        }
        private string _inputby;
        /// <summary>
        /// Inputby
        /// </summary>		
        public string INPUTBY
        {
            get { return this._inputby; }
            set { this._inputby = value; }
        }
        /// <summary>
        /// Unlike CREATETIME in ImportReceiptListEntity, this field has no DateTime.Now default, so
        /// a new instance reports DateTime.MinValue until it is filled.
        /// </summary>
        private DateTime _inputtime;
        /// <summary>
        /// Inputtime
        /// </summary>		
        public DateTime INPUTTIME
        {
            get { return this._inputtime; }
            set { this._inputtime = value; }
        }
        private string _corpid;
        /// <summary>
        /// Corpid
        /// </summary>		
        public string CORPID
        {
            get { return this._corpid; }
            set { this._corpid = value; }
        }
        private string _op;
        /// <summary>
        /// Op
        /// </summary>		
        public string OP
        {
            get { return this._op; }
            set { this._op = value; }
        }
        private string _sale;
        /// <summary>
        /// Sale
        /// </summary>		
        public string SALE
        {
            get { return this._sale; }
            set { this._sale = value; }
        }
        private string _carrier;
        /// <summary>
        /// Carrier
        /// </summary>		
        public string CARRIER
        {
            get { return this._carrier; }
            set { this._carrier = value; }
        }
        /// <summary>
        /// Mixed-case name, unlike the upper-case properties above; serializers that use member
        /// names as written emit it as Updatepper, so renaming it changes that key.
        /// </summary>
        private string _updatepper;
        /// <summary>
        /// Updatepper
        /// </summary>		
        public string Updatepper
        {
            get { return this._updatepper; }
            set { this._updatepper = value; }
        }
        private DateTime _updatetime;
        /// <summary>
        /// Updatetime
        /// </summary>		
        public DateTime Updatetime
        {
            get { return this._updatetime; }
            set { this._updatetime = value; }
        }
        /// <summary>
        /// Free text that is not checked against any list; Measurementunit pairs with MEASUREMENT
        /// in the same way.
        /// </summary>
        private string _grossweightunit;
        /// <summary>
        /// Grossweightunit
        /// </summary>		
        public string Grossweightunit
        {
            get { return this._grossweightunit; }
            set { this._grossweightunit = value; }
        }
        private string _measurementunit;
        /// <summary>
        /// Measurementunit
        /// </summary>		
        public string Measurementunit
        {
            get { return this._measurementunit; }
            set { this._measurementunit = value; }
        }
        private string _loadaddress;
        /// <summary>
        /// Loadaddress
        /// </summary>		
        public string LOADADDRESS
        {
            get { return this._loadaddress; }
            set { this._loadaddress = value; }
        }
        private string _deliveraddress;
        /// <summary>
        /// Deliveraddress
        /// </summary>		
        public string DELIVERADDRESS
        {
            get { return this._deliveraddress; }
            set { this._deliveraddress = value; }
        }
    }

    /// <summary>
    /// Unlike OpseanEntity, every string field here starts as an empty string and both audit times
    /// start at construction, while the int fields start at 0 and the other dates at
    /// DateTime.MinValue.
    /// </summary>
    public class ImportReceiptListEntity
    {
        /// <summary>
        /// An unset id reads as 0, the same as an explicit 0; Receiptid and state behave alike.
        /// </summary>
        private int _id;
        public int id
        {
            get { return this._id; }
            set { this._id = value; }
        }
        /// <summary>
        /// The empty default lets callers concatenate or compare without a null check, but the
        /// setter does not coerce, so assigning null still stores null.
        /// </summary>
        private string _contractno = "";
        public string ContractNo
        {
            get { return this._contractno; }
            set { this._contractno = value; }
        }
        private int _receiptid;
        public int Receiptid
        {
            get { return this._receiptid; }
            set { this._receiptid = value; }
        }
        private string _receiptno = "";
        public string ReceiptNo
        {
            get { return this._receiptno; }
            set { this._receiptno = value; }
        }
        /// <summary>
        /// Numeric state kept separately from the string RECEIPTSTATE; neither is derived from the
        /// other.
        /// </summary>
        private int _state;
        public int state
        {
            get { return this._state; }
            set { this._state = value; }
        }
        /// <summary>
        /// Send_date, receive_date and repeat_date have no initializer, so they start at
        /// DateTime.MinValue, unlike CREATETIME and MODIFIEDTIME.
        /// </summary>
        private DateTime _send_date;
        public DateTime Send_date
        {
            get { return this._send_date; }
            set { this._send_date = value; }
        }
        private DateTime _receive_date;
        public DateTime receive_date
        {
            get { return this._receive_date; }
            set { this._receive_date = value; }
        }
        private DateTime _repeat_date;
        public DateTime repeat_date
        {
            get { return this._repeat_date; }
            set { this._repeat_date = value; }
        }
        private string _trancer = "";
        public string trancer
        {
            get { return this._trancer; }
            set { this._trancer = value; }
        }
        private string _trancno = "";
        public string trancNo
        {
            get { return this._trancno; }
            set { this._trancno = value; }
        }
        private string _remark = "";
        public string remark
        {
            get { return this._remark; }
            set { this._remark = value; }
        }
        private string _receipttype = "";
        public string RECEIPTTYPE
        {
            get { return this._receipttype; }
            set { this._receipttype = value; }
        }
        private string _receiptstate = "";
        public string RECEIPTSTATE
        {
            get { return this._receiptstate; }
            set { this._receiptstate = value; }
        }
        /// <summary>
        /// Shares its name with OpseanEntity.BSNO, but this one defaults to an empty string where
        /// that one defaults to null, so comparisons between the two must allow for both.
        /// </summary>
        private string _bsno = "";
        public string BSNO
        {
            get { return this._bsno; }
            set { this._bsno = value; }
        }
        private string _corpid = "";
        public string CORPID
        {
            get { return this._corpid; }
            set { this._corpid = value; }
        }
        private string _createuser = "";
        public string CREATEUSER
        {
            get { return this._createuser; }
            set { this._createuser = value; }
        }
        /// <summary>
        /// Set once in local time when the object is constructed; an instance filled from stored
        /// data gets it overwritten by the setter, while one never assigned keeps its construction
        /// time.
        /// </summary>
        private DateTime _createtime = DateTime.Now;
        public DateTime CREATETIME
        {
            get { return this._createtime; }
            set { this._createtime = value; }
        }
        private string _modifieduser = "";
        public string MODIFIEDUSER
        {
            get { return this._modifieduser; }
            set { this._modifieduser = value; }
        }
        /// <summary>
        /// Also read from DateTime.Now during construction, separately from CREATETIME, so the two
        /// can differ slightly on a new object; nothing here refreshes it when other properties
        /// change.
        /// </summary>
        private DateTime _modifiedtime = DateTime.Now;
        public DateTime MODIFIEDTIME
        {
            get { return this._modifiedtime; }
            set { this._modifiedtime = value; }
        }

    }
}
