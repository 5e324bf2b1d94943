/*
 * Describes one fee record as a ModelObjectBillBody whose constructor sets TableName to ch_fee_do.
 * Every property, GID included, carries ModelDBAttribute with default settings, and each holds a
 * string that starts as String.Empty. GetBillNoFieldName names BILLNO, the same bill number field
 * that the settlement head MsChFeeSettlement reports. Amounts, rates and times are all kept as
 * text, so this class does no arithmetic and no format checks.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.ImportTrade
{
    [JsonObject]
    public class MsChFeeDo : ModelObjectBillBody
    {
        public MsChFeeDo()
        {
            this.TableName = "ch_fee_do";
        }

        private String _GID = String.Empty;
        /// <summary>
        /// Unlike GID on the head types, this attribute sets neither IsPrimary nor OnlyInsert, so
        /// GID is tagged exactly like every other property here.
        /// </summary>
        [ModelDBAttribute]
        public String GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// BILLNO is the property that GetBillNoFieldName returns; BSNO is a separate property and
        /// is not linked to it.
        /// </summary>
        private String _BILLNO = String.Empty;
        [ModelDBAttribute]
        public String BILLNO
        {
            get { return _BILLNO; }
            set { _BILLNO = value; }
        }

        private String _BSNO = String.Empty;
        [ModelDBAttribute]
        public String BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        private String _CUSTOMERNAME = String.Empty;
        [ModelDBAttribute]
        public String CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }

        private String _BSTYPE = String.Empty;
        [ModelDBAttribute]
        public String BSTYPE
        {
            get { return _BSTYPE; }
            set { _BSTYPE = value; }
        }

        private String _FEEID = String.Empty;
        [ModelDBAttribute]
        public String FEEID
        {
            get { return _FEEID; }
            set { _FEEID = value; }
        }

        private String _FEENAME = String.Empty;
        [ModelDBAttribute]
        public String FEENAME
        {
            get { return _FEENAME; }
            set { _FEENAME = value; }
        }

        private String _CURRENCY = String.Empty;
        [ModelDBAttribute]
        public String CURRENCY
        {
            get { return _CURRENCY; }
            set { _CURRENCY = value; }
        }

        /// <summary>
        /// AMOUNT, DOAMOUNT, ORIGAMOUNT and EXCHANGERATE are independent strings. Nothing here
        /// derives one from another, so changing EXCHANGERATE does not update any amount.
        /// </summary>
        private String _AMOUNT = String.Empty;
        [ModelDBAttribute]
        public String AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }

        private String _DOAMOUNT = String.Empty;
        [ModelDBAttribute]
        public String DOAMOUNT
        {
            get { return _DOAMOUNT; }
            set { _DOAMOUNT = value; }
        }


        private String _FEETYPE = String.Empty;
        [ModelDBAttribute]
        public String FEETYPE
        {
            get { return _FEETYPE; }
            set { _FEETYPE = value; }
        }


        private String _CATEGORY = String.Empty;
        [ModelDBAttribute]
        public String CATEGORY
        {
            get { return _CATEGORY; }
            set { _CATEGORY = value; }
        }

        private String _BILLSTATUS = String.Empty;
        [ModelDBAttribute]
        public String BILLSTATUS
        {
            get { return _BILLSTATUS; }
            set { _BILLSTATUS = value; }
        }

        private String _CREATETIME = String.Empty;
        [ModelDBAttribute]
        public String CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }


        private String _EXCHANGERATE = String.Empty;
        [ModelDBAttribute]
        public String EXCHANGERATE
        {
            get { return _EXCHANGERATE; }
            set { _EXCHANGERATE = value; }
        }

        private String _ORIGAMOUNT = String.Empty;
        [ModelDBAttribute]
        public String ORIGAMOUNT
        {
            get { return _ORIGAMOUNT; }
            set { _ORIGAMOUNT = value; }
        }


        private String _COMPANYID = String.Empty;
        [ModelDBAttribute]
        public String COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }

 

        /// <summary>
        /// Returns the BILLNO property's name as a literal, so this string must match the property
        /// if either one is renamed.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BILLNO";
        }

       
       
    }
}
