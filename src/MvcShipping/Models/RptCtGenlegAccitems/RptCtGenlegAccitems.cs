/*
 * A GID-keyed row for ct_genleg_accitems holding 27 decimals: DR, CR and BLC suffixes under the
 * AMT, FCY and QTY prefixes, each in a YEAR, plain and LAST variant, plus date, link and audit
 * fields. Most properties carry a ModelDB attribute. Six use ModelDBOprationType.Add, and LINKCODE
 * through iCR carry none. No property computes a value from another; every figure is stored
 * exactly as assigned. The constructor only sets TableName, and GetBillNoFieldName names GID for
 * the ModelObjectBillHead base.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System;

namespace CalbeRo.MvcShipping.Models.RptCtGenlegAccitems
{
    [JsonObject]
    public class RptCtGenlegAccitems : ModelObjectBillHead
    {
        string _gid = "";
        /// <summary>
        /// GID is the only IsPrimary property and also the name GetBillNoFieldName returns, so the
        /// row key and the bill-number field are the same property.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.WAIL, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// YEAR, MONTH and DAY are strings, so "3" and "03" are different values; nothing here
        /// pads, parses or range-checks them.
        /// </summary>
        string _year = "";
        [ModelDB()]
        public string YEAR
        {
            get { return _year; }
            set { _year = value; }
        }

        string _month = "";
        [ModelDB()]
        public string MONTH
        {
            get { return _month; }
            set { _month = value; }
        }

        string _day = "";
        [ModelDB()]
        public string DAY
        {
            get { return _day; }
            set { _day = value; }
        }

        string _linkgid = "";
        [ModelDB()]
        public string LINKGID
        {
            get { return _linkgid; }
            set { _linkgid = value; }
        }

        string _currency = "";
        [ModelDB()]
        public string CURRENCY
        {
            get { return _currency; }
            set { _currency = value; }
        }

        /// <summary>
        /// AMTYEARBLC is stored, not derived. Setting AMTYEARDR to 100 and AMTYEARCR to 40 leaves
        /// it at 0 until something assigns it, and the same holds for every BLC property in all
        /// three prefixes.
        /// </summary>
        decimal _amtyeardr = 0;
        [ModelDB()]
        public decimal AMTYEARDR
        {
            get { return _amtyeardr; }
            set { _amtyeardr = value; }
        }

        decimal _amtyearcr = 0;
        [ModelDB()]
        public decimal AMTYEARCR
        {
            get { return _amtyearcr; }
            set { _amtyearcr = value; }
        }

        decimal _amtyearblc = 0;
        [ModelDB()]
        public decimal AMTYEARBLC
        {
            get { return _amtyearblc; }
            set { _amtyearblc = value; }
        }

        decimal _amtdr = 0;
        [ModelDB()]
        public decimal AMTDR
        {
            get { return _amtdr; }
            set { _amtdr = value; }
        }

        decimal _amtcr = 0;
        [ModelDB()]
        public decimal AMTCR
        {
            get { return _amtcr; }
            set { _amtcr = value; }
        }

        decimal _amtblc = 0;
        [ModelDB()]
        public decimal AMTBLC
        {
            get { return _amtblc; }
            set { _amtblc = value; }
        }

        decimal _amtlastdr = 0;
        [ModelDB()]
        public decimal AMTLASTDR
        {
            get { return _amtlastdr; }
            set { _amtlastdr = value; }
        }

        decimal _amtlastcr = 0;
        [ModelDB()]
        public decimal AMTLASTCR
        {
            get { return _amtlastcr; }
            set { _amtlastcr = value; }
        }

        decimal _amtlastblc = 0;
        [ModelDB()]
        public decimal AMTLASTBLC
        {
            get { return _amtlastblc; }
            set { _amtlastblc = value; }
        }

        /// <summary>
        /// The FCY group repeats the nine-property AMT layout with the same 0 defaults; nothing
        /// here ties these values to CURRENCY.
        /// </summary>
        decimal _fcyyeardr = 0;
        [ModelDB()]
        public decimal FCYYEARDR
        {
            get { return _fcyyeardr; }
            set { _fcyyeardr = value; }
        }

        decimal _fcyyearcr = 0;
        [ModelDB()]
        public decimal FCYYEARCR
        {
            get { return _fcyyearcr; }
            set { _fcyyearcr = value; }
        }

        decimal _fcyyearblc = 0;
        [ModelDB()]
        public decimal FCYYEARBLC
        {
            get { return _fcyyearblc; }
            set { _fcyyearblc = value; }
        }

        decimal _fcydr = 0;
        [ModelDB()]
        public decimal FCYDR
        {
            get { return _fcydr; }
            set { _fcydr = value; }
        }

        decimal _fcycr = 0;
        [ModelDB()]
        public decimal FCYCR
        {
            get { return _fcycr; }
            set { _fcycr = value; }
        }

        decimal _fcyblc = 0;
        [ModelDB()]
        public decimal FCYBLC
        {
            get { return _fcyblc; }
            set { _fcyblc = value; }
        }

        decimal _fcylastdr = 0;
        [ModelDB()]
        public decimal FCYLASTDR
        {
            get { return _fcylastdr; }
            set { _fcylastdr = value; }
        }

        decimal _fcylastcr = 0;
        [ModelDB()]
        public decimal FCYLASTCR
        {
            get { return _fcylastcr; }
            set { _fcylastcr = value; }
        }

        decimal _fcylastblc = 0;
        [ModelDB()]
        public decimal FCYLASTBLC
        {
            get { return _fcylastblc; }
            set { _fcylastblc = value; }
        }

        /// <summary>
        /// The QTY group repeats the same nine-property layout; because its members are decimals,
        /// they accept fractional quantities such as 2.5.
        /// </summary>
        decimal _qtyyeardr = 0;
        [ModelDB()]
        public decimal QTYYEARDR
        {
            get { return _qtyyeardr; }
            set { _qtyyeardr = value; }
        }

        decimal _qtyyearcr = 0;
        [ModelDB()]
        public decimal QTYYEARCR
        {
            get { return _qtyyearcr; }
            set { _qtyyearcr = value; }
        }

        decimal _qtyyearblc = 0;
        [ModelDB()]
        public decimal QTYYEARBLC
        {
            get { return _qtyyearblc; }
            set { _qtyyearblc = value; }
        }

        decimal _qtydr = 0;
        [ModelDB()]
        public decimal QTYDR
        {
            get { return _qtydr; }
            set { _qtydr = value; }
        }

        decimal _qtycr = 0;
        [ModelDB()]
        public decimal QTYCR
        {
            get { return _qtycr; }
            set { _qtycr = value; }
        }

        decimal _qtyblc = 0;
        [ModelDB()]
        public decimal QTYBLC
        {
            get { return _qtyblc; }
            set { _qtyblc = value; }
        }

        decimal _qtylastdr = 0;
        [ModelDB()]
        public decimal QTYLASTDR
        {
            get { return _qtylastdr; }
            set { _qtylastdr = value; }
        }

        decimal _qtylastcr = 0;
        [ModelDB()]
        public decimal QTYLASTCR
        {
            get { return _qtylastcr; }
            set { _qtylastcr = value; }
        }

        decimal _qtylastblc = 0;
        [ModelDB()]
        public decimal QTYLASTBLC
        {
            get { return _qtylastblc; }
            set { _qtylastblc = value; }
        }

        /// <summary>
        /// IsInitialEntry, CORPID, CREATEUSER, CREATETIME, ACCDATE and STARTGID use
        /// ModelDBOprationType.Add, while MODIFIEDUSER and MODIFIEDTIME keep the default attribute.
        /// The attribute therefore marks these two sets differently for whatever code reads it.
        /// </summary>
        bool _isinitialentry = false;
        [ModelDB(MDBType = ModelDBOprationType.Add)]
        public bool IsInitialEntry
        {
            get { return _isinitialentry; }
            set { _isinitialentry = value; }
        }

        string _corpid = "";
        [ModelDB(MDBType = ModelDBOprationType.Add)]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }

        string _createuser = "";
        [ModelDB(MDBType = ModelDBOprationType.Add)]
        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }

        /// <summary>
        /// CREATETIME and MODIFIEDTIME each take DateTime.Now in their own initialiser. A fresh
        /// object thus already holds a modification time set when it was built, not when anything
        /// was changed.
        /// </summary>
        DateTime _createtime = System.DateTime.Now;
        [ModelDB(MDBType = ModelDBOprationType.Add)]
        public DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        string _modifieduser = "";
        [ModelDB()]
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }

        DateTime _modifiedtime = System.DateTime.Now;
        [ModelDB()]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }

        string _accdate = "";
        [ModelDB(MDBType = ModelDBOprationType.Add)]
        public string ACCDATE
        {
            get { return _accdate; }
            set { _accdate = value; }
        }

        string _startgid = "";
        [ModelDB(MDBType = ModelDBOprationType.Add)]
        public string STARTGID
        {
            get { return _startgid; }
            set { _startgid = value; }
        }



        /// <summary>
        /// LINKCODE, LINKNAME, DC, DC2, iDR and iCR carry no ModelDB attribute, so they are outside
        /// the set of properties the attribute marks, although serialization still includes them as
        /// public properties.
        /// </summary>
        string _LINKCODE = "";
        public string LINKCODE
        {
            get { return _LINKCODE; }
            set { _LINKCODE = value; }
        }
        string _LINKNAME = "";
        public string LINKNAME
        {
            get { return _LINKNAME; }
            set { _LINKNAME = value; }
        }

        string _DC = "";
        public string DC
        {
            get { return _DC; }
            set { _DC = value; }
        }

        string _DC2 = "";
        public string DC2
        {
            get { return _DC2; }
            set { _DC2 = value; }
        }

        /// <summary>
        /// iDR and iCR are strings, unlike the decimal DR and CR properties above, so their values
        /// need parsing before any arithmetic.
        /// </summary>
        string _iDR = "";
        public string iDR
        {
            get { return _iDR; }
            set { _iDR = value; }
        }

        string _iCR = "";
        public string iCR
        {
            get { return _iCR; }
            set { _iCR = value; }
        }

        public RptCtGenlegAccitems()
        {
            this.TableName = "ct_genleg_accitems";
        }
        /// <summary>
        /// Returns the literal GID; renaming the GID property without changing this string leaves
        /// the base class given a name that matches no property here.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }

}
