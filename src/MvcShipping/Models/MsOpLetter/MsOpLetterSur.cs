/*
 * Models one row of the op_letter_sur table as a ModelObjectBillHead subclass. Seven string
 * properties, each starting as "", are marked with ModelDBAttribute. LE_ID is flagged IsPrimary
 * with the All operation type. GetBillNoFieldName returns the fixed text "BsNo", which is not one
 * of this class's property names.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpLetter
{
    // table:op_letter_sur
    // class:MsOpLetterSur
    [JsonObject]
    public class MsOpLetterSur : ModelObjectBillHead
    {

        /// <summary>
        /// Only sets TableName. All fields come from their "" initializers.
        /// </summary>
        public MsOpLetterSur()
        {

            this.TableName = "op_letter_sur";


        }

        /// <summary>
        /// Every field starts as "", so no property returns null until null is assigned.
        /// </summary>
        private string _LE_ID = "";
        private string _MBLNO = "";
        private string _PORTLOAD = "";
        private string _PORTDISCHARGE = "";
        private string _VESSELVOYNO = "";
        private string _CONSIGNEE = "";
        private string _REMARK = "";

        /// <summary>
        /// 单号(理解为:担保换单信提唯一号)
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public string LE_ID
        {
            // LE_ID is the primary-key property. Its getter and setter pass straight through to
            // _LE_ID.
            get
            {
                return this._LE_ID;
            }
            set
            {
                this._LE_ID = value;
            }
        }

        /// <summary>
        /// MBLNO
        /// </summary>
        [ModelDBAttribute()]
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }

        /// <summary>
        /// PORTLOAD
        /// </summary>
        [ModelDBAttribute()]
        public string PORTLOAD
        {
            get { return _PORTLOAD; }
            set { _PORTLOAD = value; }
        }

        /// <summary>
        /// PORTDISCHARGE
        /// </summary>
        [ModelDBAttribute()]
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }

        /// <summary>
        /// VESSELVOYNO
        /// </summary>
        [ModelDBAttribute()]
        public string VESSELVOYNO
        {
            get { return _VESSELVOYNO; }
            set { _VESSELVOYNO = value; }
        }

        /// <summary>
        /// CONSIGNEE
        /// </summary>
        [ModelDBAttribute()]
        public string CONSIGNEE
        {
            get { return _CONSIGNEE; }
            set { _CONSIGNEE = value; }
        }

        /// <summary>
        /// REMARK
        /// </summary>
        [ModelDBAttribute()]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        /// <summary>
        /// Returns a literal rather than a property name from this class, so renaming LE_ID does
        /// not change what this method reports.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }

    }
}
