/*
 * Represents one opening-balance row of ct_initial_balance, keyed by GID and carrying ACCGID,
 * CURRENCY and STARTGID, for both the database mapping and JSON transfer. Its decimal properties
 * fall into two parallel groups, one suffixed _D and one suffixed _B. Each group has a BLC, DR, CR
 * and BLC_H value, and the _D group also has AMTYEARBLC_D. Creation audit fields are tagged
 * InsertNoUpdate and modification fields use the plain tag. ACCID, ACCNAME, VOUDATE and
 * MODIFIEDUSERNAME are untagged, so they exist on the object and in JSON only.
 */
using System;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsCtInitialBalance
{
    /// <summary>
    /// MsCtInitialBalance
    /// </summary>
    [JsonObject]
    public class MsCtInitialBalance : ModelObjectBillHead
    {
        /// <summary>
        /// GID defaults to the literal "*", so an unset key on this class is not an empty string.
        /// </summary>
        private string _gid = "*";
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        private string _accgid = "";
        [ModelDBAttribute]
        public string ACCGID
        {
            get { return _accgid; }
            set { _accgid = value; }
        }

        private string _CURRENCY = "";
        [ModelDBAttribute]
        public string CURRENCY
        {
            get { return _CURRENCY; }
            set { _CURRENCY = value; }
        }

        private string _startgid = "";
        [ModelDBAttribute]
        public string STARTGID
        {
            get { return _startgid; }
            set { _startgid = value; }
        }

        /// <summary>
        /// Every decimal below starts at 0, so an omitted value reads as a zero figure. Nothing
        /// here tells apart a value that was never entered from one entered as 0.
        /// </summary>
        private decimal _qtyyearblc_d = 0;

        /// <summary>
        /// 借方期初(不含汇总)
        /// </summary>
        [ModelDBAttribute]
        public decimal QTYYEARBLC_D
        {
            get { return _qtyyearblc_d; }
            set { _qtyyearblc_d = value; }
        }
        private decimal _amtyearblc_d = 0;


        /// <summary>
        /// 借方期初金额(不含汇总)
        /// </summary>
        [ModelDBAttribute]
        public decimal AMTYEARBLC_D
        {
            get { return _amtyearblc_d; }
            set { _amtyearblc_d = value; }
        }


        /// <summary>
        /// The debit and credit figures are stored independently of the opening figures. No
        /// property computes QTYYEARBLC_DH from QTYYEARBLC_D, QTYYEARDR_D and QTYYEARCR_D, so any
        /// consistency between them is up to the code that fills the object.
        /// </summary>
        private decimal _qtyyearcr_d = 0;

        /// <summary>
        /// 贷方(不含汇总)
        /// </summary>
        [ModelDBAttribute]
        public decimal QTYYEARCR_D
        {
            get { return _qtyyearcr_d; }
            set { _qtyyearcr_d = value; }
        }
        private decimal _qtyyeardr_d = 0;

        /// <summary>
        /// 借方(不含汇总)
        /// </summary>
        [ModelDBAttribute]
        public decimal QTYYEARDR_D
        {
            get { return _qtyyeardr_d; }
            set { _qtyyeardr_d = value; }
        }

        private decimal _qtyyearblc_dh = 0;

        /// <summary>
        /// 借方本期期初余额(不含汇总)
        /// </summary>
        [ModelDBAttribute]
        public decimal QTYYEARBLC_DH
        {
            get { return _qtyyearblc_dh; }
            set { _qtyyearblc_dh = value; }
        }


        /// <summary>
        /// The _B group mirrors the _D group field for field, except that it has no amount
        /// counterpart to AMTYEARBLC_D.
        /// </summary>
        private decimal _qtyyearblc_b = 0;

        /// <summary>
        /// 贷方年初(含汇总)
        /// </summary>
        [ModelDBAttribute]
        public decimal QTYYEARBLC_B
        {
            get { return _qtyyearblc_b; }
            set { _qtyyearblc_b = value; }
        }


        private decimal _qtyyeardr_b = 0;

        /// <summary>
        /// 贷方累计借方(含汇总)
        /// </summary>
        [ModelDBAttribute]
        public decimal QTYYEARDR_B
        {
            get { return _qtyyeardr_b; }
            set { _qtyyeardr_b = value; }
        }


        private decimal _qtyyearcr_b = 0;

        /// <summary>
        /// 贷方累计贷方(含汇总)
        /// </summary>
        [ModelDBAttribute]
        public decimal QTYYEARCR_B
        {
            get { return _qtyyearcr_b; }
            set { _qtyyearcr_b = value; }
        }


        private decimal _qtyyearblc_bh = 0;

        /// <summary>
        /// 贷方本期期初余额(含汇总)
        /// </summary>
        [ModelDBAttribute]
        public decimal QTYYEARBLC_BH
        {
            get { return _qtyyearblc_bh; }
            set { _qtyyearblc_bh = value; }
        }



        /// <summary>
        /// CORPID, CREATEUSER and CREATETIME are tagged InsertNoUpdate, while MODIFIEDUSER and
        /// MODIFIEDTIME use the default tag. Both timestamps start at the local DateTime.Now when
        /// the object is built.
        /// </summary>
        private string _corpid = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.InsertNoUpdate)]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }

        private string _createuser = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.InsertNoUpdate)]
        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }

        private DateTime _createtime = System.DateTime.Now;
        [ModelDBAttribute(MDBType = ModelDBOprationType.InsertNoUpdate)]
        public DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        private string _modifieduser = "";
        [ModelDBAttribute]
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }

        private DateTime _modifiedtime = System.DateTime.Now;
        [ModelDBAttribute]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }

        private string _MODIFIEDUSERNAME = "";

        public string MODIFIEDUSERNAME
        {
            get { return _MODIFIEDUSERNAME; }
            set { _MODIFIEDUSERNAME = value; }
        }

        /// <summary>
        /// ACCID, ACCNAME and VOUDATE carry no ModelDBAttribute, but Newtonsoft still serialises
        /// them because [JsonObject] opts every public property in by default.
        /// </summary>
        private string _ACCID = "";

        public string ACCID
        {
            get { return _ACCID; }
            set { _ACCID = value; }
        }
        private string _ACCNAME = "";

        public string ACCNAME
        {
            get { return _ACCNAME; }
            set { _ACCNAME = value; }
        }

        private string _VOUDATE = "";

        public string VOUDATE
        {
            get { return _VOUDATE; }
            set { _VOUDATE = value; }
        }

        public MsCtInitialBalance()
        {
            this.TableName = "ct_initial_balance";
        }

        /// <summary>
        /// Naming GID as the bill-number field makes the primary key double as the bill number for
        /// this model.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}
