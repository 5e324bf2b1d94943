/*
 * Holds one row of the Import_AuditStatus_Body table as a bill-body model. Each property tagged
 * ModelDB maps to a column. The class gives its ModelObjectBillBody base the table name and the
 * bill-number field name.
 */
using System;
using Newtonsoft.Json;
using HcUtility;
using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.audit {

    [JsonObject]
    public class AuditStatus_Bodymb : ModelObjectBillBody {
        #region 私有变量

        /// <summary>
        /// Every backing field starts as an empty string, so a column that is never set reads as ""
        /// rather than null.
        /// </summary>
        private string _GID = String.Empty;
        private string _BSNO = String.Empty;
        private string _LINKID = String.Empty;
        private string _MODIFIEDTIME = String.Empty;
        private string _MODIFIEDUSER = String.Empty;
        private string _AUDITSTATUS = String.Empty;
        private string _CZSTATUS = String.Empty;

        #endregion

        #region 公共变量
        /// <summary>
        /// GID is the primary key, and its attribute also gives it the NowTime operation type.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.NowTime, IsPrimary = true)]
        public string GID {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDB]
        public string BSNO {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        [ModelDB]
        public string LINKID {
            get { return _LINKID; }
            set { _LINKID = value; }
        }

        [ModelDB]
        public string MODIFIEDTIME {
            get { return _MODIFIEDTIME; }
            set { _MODIFIEDTIME = value; }
        }

        [ModelDB]
        public string MODIFIEDUSER {
            get { return _MODIFIEDUSER; }
            set { _MODIFIEDUSER = value; }
        }

        [ModelDB]
        public string AUDITSTATUS {
            get { return _AUDITSTATUS; }
            set { _AUDITSTATUS = value; }
        }

        [ModelDB]
        public string CZSTATUS {
            get { return _CZSTATUS; }
            set { _CZSTATUS = value; }
        }
        #endregion
        #region 构造函数

        public AuditStatus_Bodymb() {
            // The table name is set in the constructor, so every instance carries it.
            TableName = "Import_AuditStatus_Body";
        }
        #endregion
        #region 基类方法重写

        /// <summary>
        /// Names BSNO, the property declared above, as the bill-number field.
        /// </summary>
        public override string GetBillNoFieldName() {
            return "BSNO";
        }

        #endregion
    }
}
