/*
 * Holds one yard letter record from op_letter_yard. It carries shipment identifiers (MBLNO,
 * VESSELVOYNO, PORTDISCHARGE, ETD), PKC, CNTR and DESCRIPTION, and two yard blocks, each with a
 * name, address and phone. It also carries customs fields, DOC contact fields and several CLOSE*
 * dates. Every property is a string defaulting to "" and tagged with ModelDBAttribute, with LE_ID
 * as the primary key. Property names mix upper case (MBLNO) and Pascal case (Address,
 * ExportCustoms), and Newtonsoft writes them unchanged as JSON keys by default, so serialised
 * output keeps that exact casing.
 */
using HcUtility.Core;

using Newtonsoft.Json;


namespace CalbeRo.MvcShipping.Models.MsOpLetter
{
    /// <summary>
    /// MsOpLetterYard
    /// </summary>
    [JsonObject]
    public class MsOpLetterYard : ModelObjectBillHead
    {
        public MsOpLetterYard()
        {
            this.TableName = "op_letter_yard";
        }


        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }

        /// <summary>
        /// LE_ID defaults to "" rather than a generated value, so a new object has no key of its
        /// own until one is assigned.
        /// </summary>
        private string _LE_ID = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary,IsPrimary = true)]
        public string LE_ID
        {
            get { return _LE_ID; }
            set { _LE_ID = value; }
        }

        private string _MBLNO = "";
        [ModelDBAttribute]
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }

        private string _PORTDISCHARGE = "";
        [ModelDBAttribute]
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }

        private string _VESSELVOYNO = "";
        [ModelDBAttribute]
        public string VESSELVOYNO
        {
            get { return _VESSELVOYNO; }
            set { _VESSELVOYNO = value; }
        }

        private string _ETD = "";
        [ModelDBAttribute]
        public string ETD
        {
            get { return _ETD; }
            set { _ETD = value; }
        }

        private string _PKC = "";
        [ModelDBAttribute]
        public string PKC
        {
            get { return _PKC; }
            set { _PKC = value; }
        }

        private string _CNTR = "";
        [ModelDBAttribute]
        public string CNTR
        {
            get { return _CNTR; }
            set { _CNTR = value; }
        }

        private string _DESCRIPTION = "";
        [ModelDBAttribute]
        public string DESCRIPTION
        {
            get { return _DESCRIPTION; }
            set { _DESCRIPTION = value; }
        }

        /// <summary>
        /// YARD, Address and Tel form the first yard block, and YARD2, Address2 and Tel2 form a
        /// second block of the same shape. Nothing ties the two blocks together, so either can be
        /// filled without the other.
        /// </summary>
        private string _YARD = "";
        [ModelDBAttribute]
        public string YARD
        {
            get { return _YARD; }
            set { _YARD = value; }
        }

        private string _Address = "";
        [ModelDBAttribute]
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }

        private string _Tel = "";
        [ModelDBAttribute]
        public string Tel
        {
            get { return _Tel; }
            set { _Tel = value; }
        }

        private string _YARD2 = "";
        [ModelDBAttribute]
        public string YARD2
        {
            get { return _YARD2; }
            set { _YARD2 = value; }
        }

        private string _Address2 = "";
        [ModelDBAttribute]
        public string Address2
        {
            get { return _Address2; }
            set { _Address2 = value; }
        }

        private string _Tel2 = "";
        [ModelDBAttribute]
        public string Tel2
        {
            get { return _Tel2; }
            set { _Tel2 = value; }
        }

        /// <summary>
        /// DRQ and the CLOSE* fields are plain strings, so ordering or comparing them as dates
        /// needs parsing, and their format is whatever the caller stores.
        /// </summary>
        private string _DRQ = "";
        [ModelDBAttribute]
        public string DRQ
        {
            get { return _DRQ; }
            set { _DRQ = value; }
        }

        private string _CLOSEDOCDATE = "";
        [ModelDBAttribute]
        public string CLOSEDOCDATE
        {
            get { return _CLOSEDOCDATE; }
            set { _CLOSEDOCDATE = value; }
        }

        private string _ExportCustoms = "";
        [ModelDBAttribute]
        public string ExportCustoms
        {
            get { return _ExportCustoms; }
            set { _ExportCustoms = value; }
        }

        private string _CustomsCode = "";
        [ModelDBAttribute]
        public string CustomsCode
        {
            get { return _CustomsCode; }
            set { _CustomsCode = value; }
        }

        private string _DeclarationCode = "";
        [ModelDBAttribute]
        public string DeclarationCode
        {
            get { return _DeclarationCode; }
            set { _DeclarationCode = value; }
        }

        private string _CLOSINGDATE = "";
        [ModelDBAttribute]
        public string CLOSINGDATE
        {
            get { return _CLOSINGDATE; }
            set { _CLOSINGDATE = value; }
        }

        private string _DOC = "";
        [ModelDBAttribute]
        public string DOC
        {
            get { return _DOC; }
            set { _DOC = value; }
        }

        /// <summary>
        /// CHIEF and CHIEF2 come as a numbered pair like the yard blocks, while DOCTEL, DOCFAX and
        /// DOCEMAIL each hold a single value beside them.
        /// </summary>
        private string _CHIEF = "";
        [ModelDBAttribute]
        public string CHIEF
        {
            get { return _CHIEF; }
            set { _CHIEF = value; }
        }

        private string _CHIEF2 = "";
        [ModelDBAttribute]
        public string CHIEF2
        {
            get { return _CHIEF2; }
            set { _CHIEF2 = value; }
        }

        private string _DOCTEL = "";
        [ModelDBAttribute]
        public string DOCTEL
        {
            get { return _DOCTEL; }
            set { _DOCTEL = value; }
        }

        private string _DOCFAX = "";
        [ModelDBAttribute]
        public string DOCFAX
        {
            get { return _DOCFAX; }
            set { _DOCFAX = value; }
        }

        private string _DOCEMAIL = "";
        [ModelDBAttribute]
        public string DOCEMAIL
        {
            get { return _DOCEMAIL; }
            set { _DOCEMAIL = value; }
        }

        private string _REMARK = "";
        [ModelDBAttribute]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        private string _CLOSEVGMDATE = "";
        [ModelDBAttribute]
        public string CLOSEVGMDATE
        {
            get { return _CLOSEVGMDATE; }
            set { _CLOSEVGMDATE = value; }
        }
    }
}
