/*
 * Holds one contract-transport carrier fee row mapped to table tValreRel_HH_ZY, keyed by GID.
 * GetBillNoFieldName returns that same column name. Almost every value, including quantities,
 * prices, amounts and tax, is a string. Nothing here parses or computes anything, so all
 * arithmetic and checks happen wherever these strings are read. JsonObject makes Newtonsoft
 * serialise every public property under its exact name. The mixed _REF, REF and _Ref suffixes and
 * the lower-case agio prefix therefore become JSON keys as written.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRel_HH_ZY
{
    /// <summary>
    /// 合同运输（承运单）费用
    /// </summary>
    [JsonObject]
    public class ValreRel_HH_ZYmb : ModelObjectBillBody
    {
        /// <summary>
        /// _GID backs the only IsPrimary property and starts as an empty string, so an unsaved row
        /// has no key value.
        /// </summary>
        private string _GID = string.Empty;
        private string _orgCode = string.Empty;
        private string _destination = string.Empty;
        private string _expDate = string.Empty;
        private string _truckNo = string.Empty;
        private string _contractNo = string.Empty;
        private string _MBLNO = string.Empty;
        /// <summary>
        /// Cargo quantity, tons, distances, prices and amounts are strings, so a value such as 12.5
        /// arrives as text. An empty string, not zero, marks one that was never set.
        /// </summary>
        private string _cargoQty = string.Empty;
        private string _tons = string.Empty;
        private string _distance = string.Empty;
        private string _pay_Distance = string.Empty;
        private string _price_1 = string.Empty;
        private string _price_2 = string.Empty;
        private string _amount_1 = string.Empty;
        private string _amount_2 = string.Empty;
        private string _in_Province = string.Empty;
        private string _remark = string.Empty;
        private string _paid_Amount_1 = string.Empty;
        private string _paid_Amount_2 = string.Empty;
        /// <summary>
        /// _remain_Amount_1 and _remain_Amount_2 are stored, not computed. Nothing here subtracts
        /// the paid amounts from the amounts, and their properties have no ModelDB attribute, so
        /// they reach only JSON.
        /// </summary>
        private string _remain_Amount_1 = string.Empty;
        private string _remain_Amount_2 = string.Empty;
        /// <summary>
        /// _in_Province_REF, _HZSTATUS_REF and _billingTypeREF sit beside mapped code fields. Their
        /// properties lack ModelDB, and nothing here derives them from those codes.
        /// </summary>
        private string _in_Province_REF = string.Empty;
        private string _HZSTATUS = string.Empty;
        private string _HZSTATUS_REF = string.Empty;
        private string _billingType = string.Empty;
        private string _billingTypeREF = string.Empty;
        private string _tax = string.Empty;
        /// <summary>
        /// _pay_Amount_2 has no numbered partner, unlike the price, amount, tax and agio fields,
        /// which come in _1, _2 and sometimes _3 sets.
        /// </summary>
        private string _pay_Amount_2 = string.Empty;
        /// <summary>
        /// _property backs a property with no ModelDB attribute, so it is carried in JSON but is
        /// not a mapped column.
        /// </summary>
        private string _property = string.Empty;
        private string _taxAmount_1 = string.Empty;
        private string _taxAmount_2 = string.Empty;
        /// <summary>
        /// The three agio fields are mapped columns stored as strings. Their properties are named
        /// with a lower-case agio, and that exact spelling becomes the JSON key.
        /// </summary>
        private string _agio_Amount_1 = string.Empty;
        private string _agio_Amount_2 = string.Empty;
        /// <summary>
        /// _amountPaid_1 and _amountPaid_2 are mapped, but their _Ref partners are not. Like every
        /// other field here, they start as empty strings.
        /// </summary>
        private string _amountPaid_1 = string.Empty;
        private string _amountPaid_2 = string.Empty;
        private string _amountPaid_1_Ref = string.Empty;
        private string _amountPaid_2_Ref = string.Empty;
        private string _price_3 = string.Empty;
        private string _amount_3 = string.Empty;
        private string _agio_Amount_3 = string.Empty;
        private string _bizProperty_REF = string.Empty;
        private string _OWNER_REF = string.Empty;

        public ValreRel_HH_ZYmb()
        {
            // The table name omits the mb suffix of the class name. Every instance gets it on
            // construction.
            this.TableName = "tValreRel_HH_ZY";
        }

        /// <summary>
        /// Overrides the base method so that the bill-number field is the key property itself.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            // The string must match the GID property name exactly. Renaming that property without
            // changing this literal would make the two disagree.
            return "GID";
        }

        [ModelDB(MDBType = ModelDBOprationType.AllAble, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDB]
        public string OrgCode
        {
            get { return _orgCode; }
            set { _orgCode = value; }
        }

        [ModelDB]
        public string Destination
        {
            get { return _destination; }
            set { _destination = value; }
        }

        [ModelDB]
        public string ExpDate
        {
            get { return _expDate; }
            set { _expDate = value; }
        }

        [ModelDB]
        public string TruckNo
        {
            get { return _truckNo; }
            set { _truckNo = value; }
        }

        [ModelDB]
        public string ContractNo
        {
            get { return _contractNo; }
            set { _contractNo = value; }
        }

        [ModelDB]
        public string MBLNO
        {
            get { return _MBLNO; }
            set { _MBLNO = value; }
        }

        [ModelDB]
        public string CargoQty
        {
            get { return _cargoQty; }
            set { _cargoQty = value; }
        }

        [ModelDB]
        public string Tons
        {
            get { return _tons; }
            set { _tons = value; }
        }

        [ModelDB]
        public string Distance
        {
            get { return _distance; }
            set { _distance = value; }
        }

        [ModelDB]
        public string Pay_Distance
        {
            get { return _pay_Distance; }
            set { _pay_Distance = value; }
        }

        [ModelDB]
        public string Price_1
        {
            get { return _price_1; }
            set { _price_1 = value; }
        }

        [ModelDB]
        public string Price_2
        {
            get { return _price_2; }
            set { _price_2 = value; }
        }

        [ModelDB]
        public string Amount_1
        {
            get { return _amount_1; }
            set { _amount_1 = value; }
        }

        [ModelDB]
        public string Amount_2
        {
            get { return _amount_2; }
            set { _amount_2 = value; }
        }

        [ModelDB]
        public string In_Province
        {
            get { return _in_Province; }
            set { _in_Province = value; }
        }

        [ModelDB]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        [ModelDB]
        public string Paid_Amount_1
        {
            get { return _paid_Amount_1; }
            set { _paid_Amount_1 = value; }
        }

        [ModelDB]
        public string Paid_Amount_2
        {
            get { return _paid_Amount_2; }
            set { _paid_Amount_2 = value; }
        }

        /// <summary>
        /// The remaining-amount properties have no ModelDB attribute, so their values live only in
        /// JSON and must be filled by callers.
        /// </summary>
        public string Remain_Amount_1
        {
            get { return _remain_Amount_1; }
            set { _remain_Amount_1 = value; }
        }

        public string Remain_Amount_2
        {
            get { return _remain_Amount_2; }
            set { _remain_Amount_2 = value; }
        }

        public string In_Province_REF
        {
            get { return _in_Province_REF; }
            set { _in_Province_REF = value; }
        }

        [ModelDB]
        public string HZSTATUS
        {
            get { return _HZSTATUS; }
            set { _HZSTATUS = value; }
        }

        public string HZSTATUS_REF
        {
            get { return _HZSTATUS_REF; }
            set { _HZSTATUS_REF = value; }
        }

        [ModelDB]
        public string BillingType
        {
            get { return _billingType; }
            set { _billingType = value; }
        }

        public string BillingTypeREF
        {
            get { return _billingTypeREF; }
            set { _billingTypeREF = value; }
        }

        [ModelDB]
        public string Tax
        {
            get { return _tax; }
            set { _tax = value; }
        }

        [ModelDB]
        public string Pay_Amount_2
        {
            get { return _pay_Amount_2; }
            set { _pay_Amount_2 = value; }
        }

        /// <summary>
        /// Property is a plain string without ModelDB and is unrelated in code to BizProperty_REF,
        /// which is also unmapped.
        /// </summary>
        public string Property
        {
            get { return _property; }
            set { _property = value; }
        }

        [ModelDB]
        public string TaxAmount_1
        {
            get { return _taxAmount_1; }
            set { _taxAmount_1 = value; }
        }

        [ModelDB]
        public string TaxAmount_2
        {
            get { return _taxAmount_2; }
            set { _taxAmount_2 = value; }
        }

        [ModelDB]
        public string agio_Amount_1
        {
            get { return _agio_Amount_1; }
            set { _agio_Amount_1 = value; }
        }

        [ModelDB]
        public string agio_Amount_2
        {
            get { return _agio_Amount_2; }
            set { _agio_Amount_2 = value; }
        }

        [ModelDB]
        public string AmountPaid_1
        {
            get { return _amountPaid_1; }
            set { _amountPaid_1 = value; }
        }

        [ModelDB]
        public string AmountPaid_2
        {
            get { return _amountPaid_2; }
            set { _amountPaid_2 = value; }
        }

        public string AmountPaid_1_Ref
        {
            get { return _amountPaid_1_Ref; }
            set { _amountPaid_1_Ref = value; }
        }

        public string AmountPaid_2_Ref
        {
            get { return _amountPaid_2_Ref; }
            set { _amountPaid_2_Ref = value; }
        }

        [ModelDB]
        public string Price_3
        {
            get { return _price_3; }
            set { _price_3 = value; }
        }

        [ModelDB]
        public string Amount_3
        {
            get { return _amount_3; }
            set { _amount_3 = value; }
        }

        [ModelDB]
        public string agio_Amount_3
        {
            get { return _agio_Amount_3; }
            set { _agio_Amount_3 = value; }
        }

        /// <summary>
        /// BizProperty_REF and OWNER_REF have no ModelDB attribute and no matching mapped field in
        /// this class, so they stay empty unless a caller sets them.
        /// </summary>
        public string BizProperty_REF
        {
            get { return _bizProperty_REF; }
            set { _bizProperty_REF = value; }
        }

        public string OWNER_REF
        {
            get { return _OWNER_REF; }
            set { _OWNER_REF = value; }
        }
    }
}
