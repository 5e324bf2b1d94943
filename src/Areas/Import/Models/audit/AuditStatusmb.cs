/*
 * Holds one status row for the Import_AuditStatus table and derives from ModelObjectBillBody;
 * every property is a string marked with ModelDB and starts as string.Empty.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.audit
{
    [JsonObject]
    public class AuditStatusmb : ModelObjectBillBody
    {
        private string _GID = string.Empty;
        /// <summary>
        /// GID is the one IsPrimary member and uses MDBType Identity, whereas approvalmb uses
        /// CurrentTime_Double and auditmb uses PrimaryKey.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Identity, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        private string _BSNO = string.Empty;
        [ModelDB]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }
        private string _RECEIPTNAME = string.Empty;
        [ModelDB]
        public string RECEIPTNAME
        {
            get { return _RECEIPTNAME; }
            set { _RECEIPTNAME = value; }
        }
        /// <summary>
        /// MODIFIEDTIME is a string here, unlike CwDesign's DateTime, so it keeps whatever text a
        /// caller writes without any format check.
        /// </summary>
        private string _MODIFIEDTIME = string.Empty;
        [ModelDB]
        public string MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }
        private string _MODIFIEDUSER = string.Empty;
        [ModelDB]
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }

        }
        private string _AUDITSTATUS = string.Empty;
        [ModelDB]
        public string AUDITSTATUS
        {
            get { return _AUDITSTATUS; }
            set { _AUDITSTATUS = value; }
        }
        private string _CZSTATUS = string.Empty;
        [ModelDB]
        public string CZSTATUS
        {
            get { return _CZSTATUS; }
            set { _CZSTATUS = value; }
        }
        public AuditStatusmb()
        {
            TableName = "Import_AuditStatus";
        }

        /// <summary>
        /// Returns the literal BSNO, which must stay identical to the BSNO property's name;
        /// renaming that property without changing this string breaks the match.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BSNO";
        }

    }
}
