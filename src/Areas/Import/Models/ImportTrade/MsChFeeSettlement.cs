/*
 * Describes a fee settlement bill as a ModelObjectBillHead whose constructor sets TableName to
 * Ch_Fee_Settlement. Every property carries ModelDBAttribute, with GID alone flagged IsPrimary and
 * given the OnlyInsert type, and each value is a string that starts as String.Empty. Besides
 * paired RMB and USD amount and account fields with a RATE, it holds five groups of currency, rate
 * and money fields for ACCOUNTS, PREPAY, AHSR, FINANCIAL and ADVANCE, plus CURR.
 * GetBillNoFieldName names BILLNO, matching the fee records in MsChFeeDo. No value in this class
 * is computed from another.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.ImportTrade
{
    [JsonObject]
    public class MsChFeeSettlement : ModelObjectBillHead
    {
        /// <summary>
        /// TableName is set in the constructor, so the name is in place on every instance before
        /// any property is assigned.
        /// </summary>
        public MsChFeeSettlement()
        {
            this.TableName = "Ch_Fee_Settlement";
        }

        private String _GID = String.Empty;
        /// <summary>
        /// GID is the only property on this type flagged IsPrimary and given the OnlyInsert
        /// operation type; every other property uses the attribute without arguments.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.OnlyInsert, IsPrimary = true)]
        public String GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        private String _BILLNO = String.Empty;
        [ModelDBAttribute]
        public String BILLNO
        {
            get { return _BILLNO; }
            set { _BILLNO = value; }
        }

        /// <summary>
        /// BILLDATE and SETTLETIME are strings, so their format is set only by whoever writes them;
        /// nothing here parses or orders them.
        /// </summary>
        private String _BILLDATE = String.Empty;
        [ModelDBAttribute]
        public String BILLDATE
        {
            get { return _BILLDATE; }
            set { _BILLDATE = value; }
        }

        private String _SETTLEMODE = String.Empty;
        [ModelDBAttribute]
        public String SETTLEMODE
        {
            get { return _SETTLEMODE; }
            set { _SETTLEMODE = value; }
        }

        private String _CUSTOMERNAME = String.Empty;
        [ModelDBAttribute]
        public String CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }

        private String _SETTLETYPE = String.Empty;
        [ModelDBAttribute]
        public String SETTLETYPE
        {
            get { return _SETTLETYPE; }
            set { _SETTLETYPE = value; }
        }

        /// <summary>
        /// AMOUNTRMB, ACCOUNTRMB, RATE, AMOUNTUSD and ACCOUNTUSD are each set on their own. For
        /// example, storing a new RATE leaves AMOUNTUSD unchanged, so any consistency between them
        /// must be kept by the code that assigns them.
        /// </summary>
        private String _AMOUNTRMB = String.Empty;
        [ModelDBAttribute]
        public String AMOUNTRMB
        {
            get { return _AMOUNTRMB; }
            set { _AMOUNTRMB = value; }
        }

        private String _ACCOUNTRMB = String.Empty;
        [ModelDBAttribute]
        public String ACCOUNTRMB
        {
            get { return _ACCOUNTRMB; }
            set { _ACCOUNTRMB = value; }
        }

        private String _RATE = String.Empty;
        [ModelDBAttribute]
        public String RATE
        {
            get { return _RATE; }
            set { _RATE = value; }
        }

        private String _AMOUNTUSD = String.Empty;
        [ModelDBAttribute]
        public String AMOUNTUSD
        {
            get { return _AMOUNTUSD; }
            set { _AMOUNTUSD = value; }
        }

        private String _ACCOUNTUSD = String.Empty;
        [ModelDBAttribute]
        public String ACCOUNTUSD
        {
            get { return _ACCOUNTUSD; }
            set { _ACCOUNTUSD = value; }
        }

        private String _BILLTYPE = String.Empty;
        [ModelDBAttribute]
        public String BILLTYPE
        {
            get { return _BILLTYPE; }
            set { _BILLTYPE = value; }
        }

        private String _SETTLEUSER = String.Empty;
        [ModelDBAttribute]
        public String SETTLEUSER
        {
            get { return _SETTLEUSER; }
            set { _SETTLEUSER = value; }
        }

        private String _SETTLETIME = String.Empty;
        [ModelDBAttribute]
        public String SETTLETIME
        {
            get { return _SETTLETIME; }
            set { _SETTLETIME = value; }
        }

        /// <summary>
        /// ISEXPORT is a string like every other property, not a bool, so it holds whatever text
        /// the caller stores.
        /// </summary>
        private String _ISEXPORT = String.Empty;
        [ModelDBAttribute]
        public String ISEXPORT
        {
            get { return _ISEXPORT; }
            set { _ISEXPORT = value; }
        }

        private String _BILLSTATUS = String.Empty;
        [ModelDBAttribute]
        public String BILLSTATUS
        {
            get { return _BILLSTATUS; }
            set { _BILLSTATUS = value; }
        }


        private String _COMPANYID = String.Empty;
        [ModelDBAttribute]
        public String COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }


        /// <summary>
        /// Each of the five groups from ACCOUNTS to ADVANCE repeats the same currency, rate and
        /// money triple. Adding another group means adding all three properties in the same tagged
        /// pattern.
        /// </summary>
        private String _ACCOUNTS_CURRENCY = String.Empty;
        [ModelDBAttribute]
        public String ACCOUNTS_CURRENCY
        {
            get { return _ACCOUNTS_CURRENCY; }
            set { _ACCOUNTS_CURRENCY = value; }
        }

        private String _ACCOUNTS_RATE = String.Empty;
        [ModelDBAttribute]
        public String ACCOUNTS_RATE
        {
            get { return _ACCOUNTS_RATE; }
            set { _ACCOUNTS_RATE = value; }
        }


        private String _ACCOUNTS_MONEY = String.Empty;
        [ModelDBAttribute]
        public String ACCOUNTS_MONEY
        {
            get { return _ACCOUNTS_MONEY; }
            set { _ACCOUNTS_MONEY = value; }
        }

        private String _PREPAY_CURRENCY = String.Empty;
        [ModelDBAttribute]
        public String PREPAY_CURRENCY
        {
            get { return _PREPAY_CURRENCY; }
            set { _PREPAY_CURRENCY = value; }
        }
        private String _PREPAY_RATE = String.Empty;
        [ModelDBAttribute]
        public String PREPAY_RATE
        {
            get { return _PREPAY_RATE; }
            set { _PREPAY_RATE = value; }
        }


        private String _PREPAY_MONEY = String.Empty;
        [ModelDBAttribute]
        public String PREPAY_MONEY
        {
            get { return _PREPAY_MONEY; }
            set { _PREPAY_MONEY = value; }
        }


        private String _AHSR_CURRENCY = String.Empty;
        [ModelDBAttribute]
        public String AHSR_CURRENCY
        {
            get { return _AHSR_CURRENCY; }
            set { _AHSR_CURRENCY = value; }
        }

        private String _AHSR_RATE = String.Empty;
        [ModelDBAttribute]
        public String AHSR_RATE
        {
            get { return _AHSR_RATE; }
            set { _AHSR_RATE = value; }
        }


        private String _AHSR_MONEY = String.Empty;
        [ModelDBAttribute]
        public String AHSR_MONEY
        {
            get { return _AHSR_MONEY; }
            set { _AHSR_MONEY = value; }
        }


        private String _FINANCIAL_CURRENCY = String.Empty;
        [ModelDBAttribute]
        public String FINANCIAL_CURRENCY
        {
            get { return _FINANCIAL_CURRENCY; }
            set { _FINANCIAL_CURRENCY = value; }
        }

        private String _FINANCIAL_RATE = String.Empty;
        [ModelDBAttribute]
        public String FINANCIAL_RATE
        {
            get { return _FINANCIAL_RATE; }
            set { _FINANCIAL_RATE = value; }
        }


        private String _FINANCIAL_MONEY = String.Empty;
        [ModelDBAttribute]
        public String FINANCIAL_MONEY
        {
            get { return _FINANCIAL_MONEY; }
            set { _FINANCIAL_MONEY = value; }
        }

        private String _ADVANCE_CURRENCY = String.Empty;
        [ModelDBAttribute]
        public String ADVANCE_CURRENCY
        {
            get { return _ADVANCE_CURRENCY; }
            set { _ADVANCE_CURRENCY = value; }
        }
        private String _ADVANCE_RATE = String.Empty;
        [ModelDBAttribute]
        public String ADVANCE_RATE
        {
            get { return _ADVANCE_RATE; }
            set { _ADVANCE_RATE = value; }
        }



        private String _ADVANCE_MONEY = String.Empty;
        [ModelDBAttribute]
        public String ADVANCE_MONEY
        {
            get { return _ADVANCE_MONEY; }
            set { _ADVANCE_MONEY = value; }
        }


        /// <summary>
        /// CURR is separate from each group's currency field and from RATE, and nothing in this
        /// class links them.
        /// </summary>
        private String _CURR = String.Empty;
        [ModelDBAttribute]
        public String CURR
        {
            get { return _CURR; }
            set { _CURR = value; }
        }
        /// <summary>
        /// Returns the BILLNO property's name as a literal, so renaming the property needs the same
        /// change here.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BILLNO";
        }

    }
}
