/*
 * Maps one row of Import_CargoName for a client: English and Chinese cargo names with HS and CIQ
 * codes and related fields, serialized with Json.NET. Persistence goes through the
 * ModelObjectBillBody base, which is given the TableName, the [ModelDB] marks and the bill-no
 * field name. As a bill body, each row belongs to the client in CLIENTGID. HSREF, CIQREF and
 * CODEandNAME carry no [ModelDB] mark and sit beside the mapped columns. Import_CargoName2 maps
 * the same table, owned by a factory address instead of a client.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.CargoName
{
    /// <summary>
    /// 客户的货物中文名
    /// </summary>
    [JsonObject]
    public class Import_CargoName : ModelObjectBillBody
    {
        /// <summary>
        /// Every backing field starts as an empty string, so a fresh model reads "" rather than
        /// null for each property.
        /// </summary>
        private string _GID = string.Empty;
        private string _CLIENTGID = string.Empty;
        private string _ENNAME = string.Empty;
        private string _CNNAME = string.Empty;
        private string _HS_ID = string.Empty;
        private string _CIQ_ID = string.Empty;
        private string _MODIFIEDUSER = string.Empty;
        private string _MODIFIEDTIME = string.Empty;
        private string _HSREF = string.Empty;
        private string _CIQREF = string.Empty;
        private string _SBYS = string.Empty;
        private string _CARGOTYPE = string.Empty;
        private string _CODENAME = string.Empty;
        private string _AREA = string.Empty;
        private string _CODEandNAME = string.Empty;

        public Import_CargoName()
        {
            // TableName set here ties this model to its table; Import_CargoName2 sets the same
            // name.
            this.TableName = "Import_CargoName";
        }

        /// <summary>A new row has no client yet: the save gives it the one it was entered under.</summary>
        public override string GetBillNoFieldName() { return "CLIENTGID"; }

        /// <summary>
        /// GID is the only key and is marked AllAble, whereas Import_CargoName2 marks the same key
        /// column Primary.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.AllAble, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// 客户
        /// </summary>
        [ModelDB]
        public string CLIENTGID
        {
            get { return _CLIENTGID; }
            set { _CLIENTGID = value; }
        }

        [ModelDB]
        public string ENNAME
        {
            get { return _ENNAME; }
            set { _ENNAME = value; }
        }

        [ModelDB]
        public string CNNAME
        {
            get { return _CNNAME; }
            set { _CNNAME = value; }
        }

        [ModelDB]
        public string HS_ID
        {
            get { return _HS_ID; }
            set { _HS_ID = value; }
        }

        [ModelDB]
        public string CIQ_ID
        {
            get { return _CIQ_ID; }
            set { _CIQ_ID = value; }
        }

        [ModelDB]
        public string MODIFIEDUSER
        {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }

        [ModelDB]
        public string MODIFIEDTIME
        {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }

        /// <summary>
        /// No [ModelDB] attribute here, unlike HS_ID beside it, so HSREF is not one of the mapped
        /// columns.
        /// </summary>
        public string HSREF
        {
            get { return _HSREF; }
            set { _HSREF = value; }
        }

        /// <summary>
        /// CIQREF likewise stands beside the mapped CIQ_ID without being a column.
        /// </summary>
        public string CIQREF
        {
            get { return _CIQREF; }
            set { _CIQREF = value; }
        }

        [ModelDB]
        public string SBYS
        {
            get { return _SBYS; }
            set { _SBYS = value; }
        }

        [ModelDB]
        public string CARGOTYPE
        {
            get { return _CARGOTYPE; }
            set { _CARGOTYPE = value; }
        }

        [ModelDB]
        public string CODENAME
        {
            get { return _CODENAME; }
            set { _CODENAME = value; }
        }

        [ModelDB]
        public string AREA
        {
            get { return _AREA; }
            set { _AREA = value; }
        }

        /// <summary>
        /// Also unmarked; this class does not build CODEandNAME from CODENAME, so it stays empty
        /// unless set.
        /// </summary>
        public string CODEandNAME
        {
            get { return _CODEandNAME; }
            set { _CODEandNAME = value; }
        }
    }
}
