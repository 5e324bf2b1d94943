/*
 * Defines the head record of a delivery bill as a ModelObjectBillHead whose constructor sets
 * TableName to Import_Delivery. Like the line type DeliveryDetailmb, it names DELIVERYNO as its
 * bill number field, and both types carry a DELIVERYNO property. All values are strings
 * initialised to String.Empty. The properties from GID through SFCM, plus DeliveryType, carry
 * ModelDBAttribute. TIMEMARK, the four Ref properties, DeliveryInfo and DeliveryType_REF carry
 * none, but the [JsonObject] marking still lets Json.NET serialize every one of them.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.ImportTrade
{
    [JsonObject]
    public class Deliverymb : ModelObjectBillHead
    {
        public Deliverymb()
        {
            this.TableName = "Import_Delivery";
        }

        private String _GID = String.Empty;
        /// <summary>
        /// GID is flagged IsPrimary and given the OnlyInsert operation type, the same way as GID on
        /// DeliveryDetailmb.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.OnlyInsert, IsPrimary = true)]
        public String GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// SALESNO carries ModelDBAttribute on this head type, while the SALESNO property on the
        /// line type carries none.
        /// </summary>
        private String _SALESNO = String.Empty;
        [ModelDBAttribute]
        public String SALESNO
        {
            get { return _SALESNO; }
            set { _SALESNO = value; }
        }

        private String _DELIVERYNO = String.Empty;
        [ModelDBAttribute]
        public String DELIVERYNO
        {
            get { return _DELIVERYNO; }
            set { _DELIVERYNO = value; }
        }

        /// <summary>
        /// DELIVERYDATE is a plain string, so its date format is whatever the caller stores; this
        /// class does no parsing or validation.
        /// </summary>
        private String _DELIVERYDATE = String.Empty;
        [ModelDBAttribute]
        public String DELIVERYDATE
        {
            get { return _DELIVERYDATE; }
            set { _DELIVERYDATE = value; }
        }

        private String _CUSTOMERNAME = String.Empty;
        [ModelDBAttribute]
        public String CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }

        /// <summary>
        /// CORPID, DEPTGID, OP and SALER each have an untagged counterpart further down (CORPRef,
        /// DEPTRef, OPRef, SALERRef). The counterparts are set independently, and nothing here
        /// keeps a pair in step.
        /// </summary>
        private String _CORPID = String.Empty;
        [ModelDBAttribute]
        public String CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }

        private String _DEPTGID = String.Empty;
        [ModelDBAttribute]
        public String DEPTGID
        {
            get { return _DEPTGID; }
            set { _DEPTGID = value; }
        }

        private String _OP = String.Empty;
        [ModelDBAttribute]
        public String OP
        {
            get { return _OP; }
            set { _OP = value; }
        }

        private String _SALER = String.Empty;
        [ModelDBAttribute]
        public String SALER
        {
            get { return _SALER; }
            set { _SALER = value; }
        }

        private String _CONTACT = String.Empty;
        [ModelDBAttribute]
        public String CONTACT
        {
            get { return _CONTACT; }
            set { _CONTACT = value; }
        }

        private String _TEL = String.Empty;
        [ModelDBAttribute]
        public String TEL
        {
            get { return _TEL; }
            set { _TEL = value; }
        }

        private String _TRUCKNO = String.Empty;
        [ModelDBAttribute]
        public String TRUCKNO
        {
            get { return _TRUCKNO; }
            set { _TRUCKNO = value; }
        }

        private String _WAREHOUSE = String.Empty;
        [ModelDBAttribute]
        public String WAREHOUSE
        {
            get { return _WAREHOUSE; }
            set { _WAREHOUSE = value; }
        }

        private String _REMARK = String.Empty;
        [ModelDBAttribute]
        public String REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        
        
        
        private String _BSSTATUS = String.Empty;
        [ModelDBAttribute]
        public String BSSTATUS
        {
            get { return _BSSTATUS; }
            set { _BSSTATUS = value; }
        }

        private String _OUTRECEIPT = String.Empty;
        [ModelDBAttribute]
        public String OUTRECEIPT
        {
            get { return _OUTRECEIPT; }
            set { _OUTRECEIPT = value; }
        }

        private String _SFKC = String.Empty;
        [ModelDBAttribute]
        public String SFKC
        {
            get { return _SFKC; }
            set { _SFKC = value; }
        }

        private String _SFCM = String.Empty;
        [ModelDBAttribute]
        public String SFCM
        {
            get { return _SFCM; }
            set { _SFCM = value; }
        }


        /// <summary>
        /// TIMEMARK carries no ModelDBAttribute, yet GetTimeMarkFieldName names it, so the
        /// attribute and the time-mark name are two separate markings.
        /// </summary>
        private String _TIMEMARK = String.Empty;
        public String TIMEMARK
        {
            get { return _TIMEMARK; }
            set { _TIMEMARK = value; }
        }

        private String _CORPRef = String.Empty;
        public String CORPRef
        {
            get { return _CORPRef; }
            set { _CORPRef = value; }
        }

        private String _DEPTRef = String.Empty;
        public String DEPTRef
        {
            get { return _DEPTRef; }
            set { _DEPTRef = value; }
        }

        private String _OPRef = String.Empty;
        public String OPRef
        {
            get { return _OPRef; }
            set { _OPRef = value; }
        }

        private String _SALERRef = String.Empty;
        public String SALERRef
        {
            get { return _SALERRef; }
            set { _SALERRef = value; }
        }

        private String _DeliveryInfo = String.Empty;
        public String DeliveryInfo
        {
            get { return _DeliveryInfo; }
            set { _DeliveryInfo = value; }
        }

        /// <summary>
        /// DeliveryType is tagged while DeliveryType_REF below is not; as with the other Ref pairs,
        /// the two values are stored independently of each other.
        /// </summary>
        private String _DeliveryType = string.Empty;
        [ModelDBAttribute]
        public string DeliveryType
        {
            get { return _DeliveryType; }
            set { _DeliveryType = value; }
        }

        private String _DeliveryType_REF = string.Empty;


        public string DeliveryType_REF
        {
            get { return _DeliveryType_REF; }
            set { _DeliveryType_REF = value; }
        }







        /// <summary>
        /// Returns the same name as DeliveryDetailmb.GetBillNoFieldName, so the head and its lines
        /// both report DELIVERYNO.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "DELIVERYNO";
        }
        /// <summary>
        /// Returns the TIMEMARK property's name as a string literal. If that property is renamed
        /// without changing this literal, the two no longer match.
        /// </summary>
        public override string GetTimeMarkFieldName()
        {
            return "TIMEMARK";
        }
    }
}
