/*
 * Extends the truck-management fee model for the OA area with tax, cheque and extra-key fields,
 * all stored as strings that default to empty. It reuses the base class's ch_fee table name and
 * changes only the bill-number field, which becomes BXGID instead of BsNo. Reason, IsOpen and
 * IsAdvancedpay redeclare base properties of the same name, so they hide the base members rather
 * than override them.
 */
using System;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.OA.Models.Comm
{
    [JsonObject]
    public class MsChFee : CalbeRo.Areas.TruckMng.Models.Comm.MsChFee
    {
        private string _BXGID = String.Empty;
        private string _MBLNO = String.Empty;
        private string _CUSTNO = String.Empty;
        private string _TAXRATE = String.Empty;
        private string _TAX = String.Empty;
        private string _NOTAXAMOUNT = String.Empty;
        /// <summary>
        /// Hides the base Reason property, which has no ModelDBAttribute; this one carries the
        /// attribute and keeps its own field, separate from the base one.
        /// </summary>
        private string _reason = String.Empty;
        private string _CHEQUENUM = String.Empty;

        /// <summary>
        /// Hides the base IsOpen, which defaults to "0" where this one defaults to empty. Code that
        /// holds the object through a base-class reference reads and writes the base field instead,
        /// so the two values can differ.
        /// </summary>
        private string _isOpen = String.Empty;

        private string _isOpen_ref = String.Empty;

        /// <summary>
        /// Same hiding applies to IsAdvancedpay: the base field defaults to "0" and this one to
        /// empty.
        /// </summary>
        private string _IsAdvancedpay = String.Empty;


        //"BXGID"
        [ModelDBAttribute]
        public string BXGID
        {
            get { return _BXGID; }
            set { _BXGID = value; }
        }

        //"MBLNO"
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }


        //"CUSTNO"
        public string CUSTNO
        {
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }
        //TAXRATE
        [ModelDBAttribute]
        public string TAXRATE
        {
            get { return _TAXRATE; }
            set { _TAXRATE = value; }
        }

        //TAX
        [ModelDBAttribute]
        public string TAX
        {
            get { return _TAX; }
            set { _TAX = value; }
        }

        //NOTAXAMOUNT
        [ModelDBAttribute]
        public string NOTAXAMOUNT
        {
            get { return _NOTAXAMOUNT; }
            set { _NOTAXAMOUNT = value; }
        }

        //Reason
        [ModelDBAttribute]
        public string Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }

        //CHEQUENUM
        [ModelDBAttribute]
        public string CHEQUENUM
        {
            get { return _CHEQUENUM; }
            set { _CHEQUENUM = value; }
        }

        [ModelDBAttribute]
        public string IsOpen
        {
            get { return _isOpen; }
            set { _isOpen = value; }
        }

        public string IsOpen_REF
        {
            get { return _isOpen_ref; }
            set { _isOpen_ref = value; }
        }

        [ModelDBAttribute]
        public string IsAdvancedpay
        {
            get { return _IsAdvancedpay; }
            set { _IsAdvancedpay = value; }
        }
        /// <summary>
        /// The base constructor has already set the same table name before this body runs, so both
        /// levels agree on ch_fee.
        /// </summary>
        public MsChFee()
        {
            TableName = "ch_fee";
        }

        /// <summary>
        /// Returns the name of this class's BXGID property, so this model's bill number comes from
        /// BXGID rather than the base BsNo.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BXGID";
        }
    }
}
