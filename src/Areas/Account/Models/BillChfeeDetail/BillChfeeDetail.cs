/*
 * Holds one fee row together with the header data of the business it belongs to, as a plain
 * property bag that the caller fills and Newtonsoft.Json serializes. Every property is a private
 * field behind a get/set pair with no logic. So no value is validated, converted or derived here,
 * and any mix of values can be stored. No JsonProperty names are given, so each JSON key is the
 * property name itself, and renaming a property changes the wire format.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.Account.Models.BillChfeeDetail
{
    /// <summary>
    /// 费用明细：业务（v_op_bill）信息与一条费用（ch_fee）的金额、余额与本次处理金额
    /// </summary>
    [JsonObject]
    public class BillChfeeDetail : ModelObjectBillBody
    {
        /// <summary>
        /// String fields start as string.Empty rather than null, so an object serialized without
        /// setting them emits empty strings. The setter still accepts null, and after that null is
        /// what the getter returns and what is serialized.
        /// </summary>
        private string _BSNO = string.Empty;
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        private string _OPLB = string.Empty;
        public string OPLB
        {
            get { return _OPLB; }
            set { _OPLB = value; }
        }

        private string _OPLBNAME = string.Empty;
        public string OPLBNAME
        {
            get { return _OPLBNAME; }
            set { _OPLBNAME = value; }
        }

        /// <summary>
        /// Starts false, so a row whose status was never set reads the same as one explicitly set
        /// to false.
        /// </summary>
        private bool _BSSTATUS = false;
        public bool BSSTATUS
        {
            get { return _BSSTATUS; }
            set { _BSSTATUS = value; }
        }

        /// <summary>
        /// Dates such as ACCDATE and ETD are kept as text, so no format is checked and any
        /// comparison or sort on them is by string, not by date.
        /// </summary>
        private string _ACCDATE = string.Empty;
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }

        private string _MBLNO = string.Empty;
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }

        private string _HBLNO = string.Empty;
        public string HBLNO
        {
            get { return _HBLNO; }
            set { _HBLNO = value; }
        }

        private string _CUSTNO = string.Empty;
        public string CUSTNO
        {
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }

        private string _CUSTOMERNAME = string.Empty;
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }

        private string _CUSTOMNO = string.Empty;
        public string CUSTOMNO
        {
            get { return _CUSTOMNO; }
            set { _CUSTOMNO = value; }
        }

        private string _ENTERP = string.Empty;
        public string ENTERP
        {
            get { return _ENTERP; }
            set { _ENTERP = value; }
        }

        private string _VESSEL = string.Empty;
        public string VESSEL
        {
            get { return _VESSEL; }
            set { _VESSEL = value; }
        }

        private string _VOYNO = string.Empty;
        public string VOYNO
        {
            get { return _VOYNO; }
            set { _VOYNO = value; }
        }

        private string _ETD = string.Empty;
        public string ETD
        {
            get { return _ETD; }
            set { _ETD = value; }
        }

        private string _PORTLOAD = string.Empty;
        public string PORTLOAD
        {
            get { return _PORTLOAD; }
            set { _PORTLOAD = value; }
        }

        private string _PORTDISCHARGE = string.Empty;
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }

        private string _INPUTBY = string.Empty;
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }

        private string _OP = string.Empty;
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }

        private string _CUSTSERVICE = string.Empty;
        public string CUSTSERVICE
        {
            get { return _CUSTSERVICE; }
            set { _CUSTSERVICE = value; }
        }

        private string _DOC = string.Empty;
        public string DOC
        {
            get { return _DOC; }
            set { _DOC = value; }
        }

        private string _SALE = string.Empty;
        public string SALE
        {
            get { return _SALE; }
            set { _SALE = value; }
        }

        /// <summary>
        /// CH_ID is a plain string like the header keys, and nothing ties it to BSNO, so pairing a
        /// fee with its business is left to whoever fills the object.
        /// </summary>
        private string _CH_ID = string.Empty;
        public string CH_ID
        {
            get { return _CH_ID; }
            set { _CH_ID = value; }
        }

        /// <summary>
        /// FeeType defaults to 0 and is independent of FeeType_Ref; setting one never updates the
        /// other.
        /// </summary>
        private int _FeeType = 0;
        public int FeeType
        {
            get { return _FeeType; }
            set { _FeeType = value; }
        }

        private string _FeeType_Ref = string.Empty;
        public string FeeType_Ref
        {
            get { return _FeeType_Ref; }
            set { _FeeType_Ref = value; }
        }

        private string _FeeName = string.Empty;
        public string FeeName
        {
            get { return _FeeName; }
            set { _FeeName = value; }
        }

        private string _FeeObjName = string.Empty;
        public string FeeObjName
        {
            get { return _FeeObjName; }
            set { _FeeObjName = value; }
        }

        /// <summary>
        /// Amount, BalAmount, StlAmount, DoAmount and Invoice are stored separately, and none is
        /// computed from the rest. With Amount 1000 and StlAmount 400, BalAmount stays 0 until the
        /// caller sets it, because no code here subtracts.
        /// </summary>
        private decimal _Amount = 0;
        public decimal Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }

        private decimal _BalAmount = 0;
        public decimal BalAmount
        {
            get { return _BalAmount; }
            set { _BalAmount = value; }
        }

        private decimal _StlAmount = 0;
        public decimal StlAmount
        {
            get { return _StlAmount; }
            set { _StlAmount = value; }
        }

        /// <summary>
        /// No check relates DoAmount to BalAmount or Amount, and decimal allows negatives, so any
        /// value set here is kept as is.
        /// </summary>
        private decimal _DoAmount = 0;
        public decimal DoAmount
        {
            get { return _DoAmount; }
            set { _DoAmount = value; }
        }

        private decimal _Invoice = 0;
        public decimal Invoice
        {
            get { return _Invoice; }
            set { _Invoice = value; }
        }

        private string _Currency = string.Empty;
        public string Currency
        {
            get { return _Currency; }
            set { _Currency = value; }
        }

        /// <summary>
        /// ExChangerate and EXRATE are two unrelated decimals that both start at 0. A consumer that
        /// multiplies by an unset one gets 0 rather than an error.
        /// </summary>
        private decimal _ExChangerate = 0;
        public decimal ExChangerate
        {
            get { return _ExChangerate; }
            set { _ExChangerate = value; }
        }

        private decimal _EXRATE = 0;
        public decimal EXRATE
        {
            get { return _EXRATE; }
            set { _EXRATE = value; }
        }

        /// <summary>
        /// AccTaxRate is stored exactly as given and starts at 0; nothing here fixes whether it is
        /// a fraction or a percentage.
        /// </summary>
        private decimal _AccTaxRate = 0;
        public decimal AccTaxRate
        {
            get { return _AccTaxRate; }
            set { _AccTaxRate = value; }
        }
    }
}
