/*
 * Carries one row of the ct_bank_deploy table both as an object mapped through ModelDBAttribute
 * and as a JSON object. ACCNAME2 and MODIFIEDUSERNAME have no ModelDBAttribute, yet they still
 * travel in JSON, because [JsonObject] lets Newtonsoft serialise every public property by default.
 * The creation fields are tagged InsertNoUpdate and the modification fields use the plain tag. GID
 * is the primary key and, through GetBillNoFieldName, also the bill-number field.
 */
using System;
using Newtonsoft.Json;
using HcUtility.Core;
namespace CalbeRo.MvcShipping.Models.MsCtBankDeploy
{
    /// <summary>
    /// MsCtBankDeploy
    /// </summary>
    [JsonObject]
    public class MsCtBankDeploy : ModelObjectBillHead
    {
        /// <summary>
        /// GID starts as the literal "*", not an empty string, so a test for an unassigned key on
        /// this class cannot rely on string.IsNullOrEmpty.
        /// </summary>
        private string _gid = "*";
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        private string _STARTROW = "";
        [ModelDBAttribute]
        public string STARTROW
        {
            get { return _STARTROW; }
            set { _STARTROW = value; }
        }

        private string _ACCGID = "";
        [ModelDBAttribute]
        public string ACCGID
        {
            get { return _ACCGID; }
            set { _ACCGID = value; }
        }

        private string _FCYNO = "";
        [ModelDBAttribute]
        public string FCYNO
        {
            get { return _FCYNO; }
            set { _FCYNO = value; }
        }

        private string _ACCNAME2 = "";
        public string ACCNAME2
        {
            get { return _ACCNAME2; }
            set { _ACCNAME2 = value; }
        }

        /// <summary>
        /// _voudate and _VOUTIME have no initialiser, so unlike the other string fields they are
        /// null on a new object. Code that concatenates, trims or compares VOUDATE or VOUTIME has
        /// to allow for null.
        /// </summary>
        private string _voudate;
        [ModelDBAttribute]
        public string VOUDATE
        {
            get { return _voudate; }
            set { _voudate = value; }
        }

        private string _VOUTIME;
        [ModelDBAttribute]
        public string VOUTIME
        {
            get { return _VOUTIME; }
            set { _VOUTIME = value; }
        }

        private string _explan = "";
        [ModelDBAttribute]
        public string EXPLAN
        {
            get { return _explan; }
            set { _explan = value; }
        }

        /// <summary>
        /// DR, CR and BLC are strings here, not decimals, so any arithmetic between them needs
        /// parsing first. Nothing in this class derives BLC from DR and CR.
        /// </summary>
        private string _dr = "";
        [ModelDBAttribute]
        public string DR
        {
            get { return _dr; }
            set { _dr = value; }
        }

        private string _cr = "";
        [ModelDBAttribute]
        public string CR
        {
            get { return _cr; }
            set { _cr = value; }
        }

        private string _blc = "";
        [ModelDBAttribute]
        public string BLC
        {
            get { return _blc; }
            set { _blc = value; }
        }

        /// <summary>
        /// STARTGID, CORPID, CREATEUSER and CREATETIME share ModelDBOprationType.InsertNoUpdate,
        /// which sets them apart from plainly tagged fields such as MODIFIEDUSER and MODIFIEDTIME.
        /// </summary>
        private string _STARTGID = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.InsertNoUpdate)]
        public string STARTGID
        {
            get { return _STARTGID; }
            set { _STARTGID = value; }
        }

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

        /// <summary>
        /// Both timestamps default to the local DateTime.Now at construction. An object
        /// deserialised from JSON that lacks these keys therefore keeps the time it was built, not
        /// a missing value.
        /// </summary>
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
        /// The constructor only sets TableName; every field default above has already been applied
        /// by its initialiser before this body runs.
        /// </summary>
        public MsCtBankDeploy()
        {
            this.TableName = "ct_bank_deploy";
        }

        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }

}
