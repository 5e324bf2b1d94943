/*
 * Holds one fee row as a flat, JSON-serializable set of values: identifiers, fee type and name,
 * customer, several decimal amounts, currency, rates and a remark. Every member is a plain
 * property over a private field, with no validation and no derived logic. Any amount or rate a
 * caller reads is exactly what some other code assigned.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.Account.Models.ChfeeDetail
{
    /// <summary>
    /// 一条费用（ch_fee）的金额、余额与本次处理金额
    /// </summary>
    [JsonObject]
    public class ChFeeDetail : ModelObjectBillBody
    {
        /// <summary>
        /// String fields start as string.Empty. A freshly created object therefore reads and
        /// serializes these as empty strings, not null, until a caller explicitly assigns null.
        /// </summary>
        private string _BSNO = string.Empty;
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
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

        private string _BILLNO = string.Empty;
        public string BILLNO
        {
            get { return _BILLNO; }
            set { _BILLNO = value; }
        }

        private string _CH_ID = string.Empty;
        public string CH_ID
        {
            get { return _CH_ID; }
            set { _CH_ID = value; }
        }

        private string _FEEID = string.Empty;
        public string FEEID
        {
            get { return _FEEID; }
            set { _FEEID = value; }
        }

        /// <summary>
        /// FeeType is an integer defaulting to 0, while FeeType_Ref below is a separate string.
        /// Nothing in this class keeps the two in step, so whoever fills one must fill the other.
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

        private string _CustomerName = string.Empty;
        public string CustomerName
        {
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }

        /// <summary>
        /// The four amounts and Invoice are independent decimals defaulting to 0. No relation among
        /// them is checked here, and negative values are accepted as given.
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
        /// Both rates default to 0 and are only stored; no amount in this class is converted or
        /// taxed with them.
        /// </summary>
        private decimal _ExChangerate = 0;
        public decimal ExChangerate
        {
            get { return _ExChangerate; }
            set { _ExChangerate = value; }
        }

        private decimal _AccTaxRate = 0;
        public decimal AccTaxRate
        {
            get { return _AccTaxRate; }
            set { _AccTaxRate = value; }
        }

        private string _Remark = string.Empty;
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
    }
}
