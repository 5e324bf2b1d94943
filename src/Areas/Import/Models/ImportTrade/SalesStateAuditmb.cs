/*
 * Holds one record that its constructor binds to the SalesAdvancePay_state table through the
 * ModelObjectBillBody base from HcUtility.Core, and it names AD_BILLNO as the bill-number field.
 * Nine properties carry [ModelDB], and GID alone is marked as the key and primary. The remaining
 * properties carry no such attribute and are plain read-write values. Every property, amounts and
 * times included, is a string backed by a field that starts out empty.
 */
using HcUtility.Core;



namespace CalbeRo.Areas.Import.Models.ImportTrade
{
    /// <summary>
    /// With Newtonsoft's default opt-out member serialization, every public property is written to
    /// JSON, including those without [ModelDB] such as CUSTOMERNAME and the Ref properties.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class SalesStateAuditmb: ModelObjectBillBody
    {
        /// <summary>
        /// The base constructor runs before TableName is assigned, so this assignment overrides any
        /// value the base constructor set.
        /// </summary>
        public SalesStateAuditmb() : base()
        {
            TableName = "SalesAdvancePay_state";
        }
        
        /// <summary>
        /// This returns a literal string rather than nameof(AD_BILLNO), so renaming the AD_BILLNO
        /// property alone would leave this string pointing at the old name.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "AD_BILLNO";
        }

        #region 数据表结构
        /// <summary>
        /// Every backing field in this class starts as string.Empty, so a fresh instance reports
        /// empty strings, not null, until a setter assigns null.
        /// </summary>
        private string _GID = string.Empty;
        /// <summary>
        /// GID is an ordinary string with no value generated here, so a new instance holds an empty
        /// GID until one is assigned.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Key, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        private string _SALESNO = string.Empty;
        [ModelDB]
        public string SALESNO
        {
            get { return _SALESNO; }
            set { _SALESNO = value; }
        }

        /// <summary>
        /// DOAMOUNT is kept as text, so a value such as 1200.50 is not parsed or range-checked by
        /// this class.
        /// </summary>
        private string _DOAMOUNT = string.Empty;
        [ModelDB]
        public string DOAMOUNT
        {
            get { return _DOAMOUNT; }
            set { _DOAMOUNT = value; }
        }

        private string _AD_BILLNO = string.Empty;
        [ModelDB]
        public string AD_BILLNO
        {
            get { return _AD_BILLNO; }
            set { _AD_BILLNO = value; }
        }

        /// <summary>
        /// PASSED carries [ModelDB] while PASSED_REF below does not; the same holds for CREATEUSER
        /// and AUDITOR against their _REF properties. Each of these is a separate field, and
        /// setting one never changes the other.
        /// </summary>
        private string _PASSED = string.Empty;
        [ModelDB]
        public string PASSED
        {
            get { return _PASSED; }
            set { _PASSED = value; }
        }

        private string _PASSED_REF = string.Empty;
        public string PASSED_REF
        {
            get { return _PASSED_REF; }
            set { _PASSED_REF = value; }
        }

        private string _CREATEUSER = string.Empty;
        [ModelDB]
        public string CREATEUSER
        {
            get { return _CREATEUSER; }
            set { _CREATEUSER = value; }
        }

        private string _CREATEUSER_REF = string.Empty;
        public string CREATEUSER_REF
        {
            get { return _CREATEUSER_REF; }
            set { _CREATEUSER_REF = value; }
        }

        private string _CREATETIME = string.Empty;
        [ModelDB]
        public string CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }

        private string _AUDITOR_REF = string.Empty;
        public string AUDITOR_REF
        {
            get { return _AUDITOR_REF; }
            set { _AUDITOR_REF = value; }
        }

        private string _AUDITOR = string.Empty;
        [ModelDB]
        public string AUDITOR
        {
            get { return _AUDITOR; }
            set { _AUDITOR = value; }
        }

        private string _AUDITTIME = string.Empty;
        [ModelDB]
        public string AUDITTIME
        {
            get { return _AUDITTIME; }
            set { _AUDITTIME = value; }
        }

        /// <summary>
        /// From here to the end no property carries [ModelDB]. These properties still appear in
        /// JSON output.
        /// </summary>
        private string _CUSTOMERNAME = string.Empty;
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }

        private string _OP = string.Empty;
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }

        private string _SALER = string.Empty;
        public string SALER
        {
            get { return _SALER; }
            set { _SALER = value; }
        }

        private string _CORPID = string.Empty;
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }

        private string _DEPTGID = string.Empty;
        public string DEPTGID
        {
            get { return _DEPTGID; }
            set { _DEPTGID = value; }
        }

        private string _CARGONAME = string.Empty;
        public string CARGONAME
        {
            get { return _CARGONAME; }
            set { _CARGONAME = value; }
        }

        private string _REMARK = string.Empty;
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        private string _CURRENCY = string.Empty;
        public string CURRENCY
        {
            get { return _CURRENCY; }
            set { _CURRENCY = value; }
        }

        private string _EXCHANGERATE = string.Empty;
        public string EXCHANGERATE
        {
            get { return _EXCHANGERATE; }
            set { _EXCHANGERATE = value; }
        }

        private string _AMOUNT = string.Empty;
        public string AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }

        /// <summary>
        /// AMOUNT, EXCHANGERATE and AMOUNTRMB are independent strings. With AMOUNT 100 and
        /// EXCHANGERATE 7, AMOUNTRMB is not set to 700 here and keeps whatever was assigned.
        /// </summary>
        private string _AMOUNTRMB = string.Empty;
        public string AMOUNTRMB
        {
            get { return _AMOUNTRMB; }
            set { _AMOUNTRMB = value; }
        }

        private string _SALESDATE = string.Empty;
        public string SALESDATE
        {
            get { return _SALESDATE; }
            set { _SALESDATE = value; }
        }

        private string _DELIVERYDATE = string.Empty;
        public string DELIVERYDATE
        {
            get { return _DELIVERYDATE; }
            set { _DELIVERYDATE = value; }
        }

        private string _DELIVERYADDRESS = string.Empty;
        public string DELIVERYADDRESS
        {
            get { return _DELIVERYADDRESS; }
            set { _DELIVERYADDRESS = value; }
        }

        private string _DELIVERYCONTACTS = string.Empty;
        public string DELIVERYCONTACTS
        {
            get { return _DELIVERYCONTACTS; }
            set { _DELIVERYCONTACTS = value; }
        }

        private string _DELIVERYTEL = string.Empty;
        public string DELIVERYTEL
        {
            get { return _DELIVERYTEL; }
            set { _DELIVERYTEL = value; }
        }

        private string _BSSTATUS = string.Empty;
        public string BSSTATUS
        {
            get { return _BSSTATUS; }
            set { _BSSTATUS = value; }
        }

        private string _FEESTATUS = string.Empty;
        public string FEESTATUS
        {
            get { return _FEESTATUS; }
            set { _FEESTATUS = value; }
        }

        private string _TIMEMARK = string.Empty;
        public string TIMEMARK
        {
            get { return _TIMEMARK; }
            set { _TIMEMARK = value; }
        }

        /// <summary>
        /// OPRef, SALERRef, BSSTATUSRef and FEESTATUSRef share a stem with OP, SALER, BSSTATUS and
        /// FEESTATUS above, and MAINSTATERef and SALESTATUSRef do the same further down. Nothing in
        /// this class keeps any such pair consistent.
        /// </summary>
        private string _OPRef = string.Empty;
        public string OPRef
        {
            get { return _OPRef; }
            set { _OPRef = value; }
        }

        private string _SALERRef = string.Empty;
        public string SALERRef
        {
            get { return _SALERRef; }
            set { _SALERRef = value; }
        }

        private string _BSSTATUSRef = string.Empty;
        public string BSSTATUSRef
        {
            get { return _BSSTATUSRef; }
            set { _BSSTATUSRef = value; }
        }

        private string _FEESTATUSRef = string.Empty;
        public string FEESTATUSRef
        {
            get { return _FEESTATUSRef; }
            set { _FEESTATUSRef = value; }
        }

        private string _DELIVERYWEIGHT = string.Empty;
        public string DELIVERYWEIGHT
        {
            get { return _DELIVERYWEIGHT; }
            set { _DELIVERYWEIGHT = value; }
        }

        private string _MAINSTATE = string.Empty;
        public string MAINSTATE
        {
            get { return _MAINSTATE; }
            set { _MAINSTATE = value; }
        }

        private string _SALESTATUS = string.Empty;
        public string SALESTATUS
        {
            get { return _SALESTATUS; }
            set { _SALESTATUS = value; }
        }

        private string _MAINSTATERef = string.Empty;
        public string MAINSTATERef
        {
            get { return _MAINSTATERef; }
            set { _MAINSTATERef = value; }
        }

        private string _SALESTATUSRef = string.Empty;
        public string SALESTATUSRef
        {
            get { return _SALESTATUSRef; }
            set { _SALESTATUSRef = value; }
        }

        private string _Forecast_Amount = string.Empty;
        public string Forecast_Amount
        {
            get { return _Forecast_Amount; }
            set { _Forecast_Amount = value; }
        }

        /// <summary>
        /// Forecast_Remain is not derived from Forecast_Amount; each is set on its own.
        /// </summary>
        private string _Forecast_Remain = string.Empty;
        public string Forecast_Remain
        {
            get { return _Forecast_Remain; }
            set { _Forecast_Remain = value; }
        }
        #endregion
    }
}
