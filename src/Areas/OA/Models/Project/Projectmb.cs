/*
 * Defines two JSON-serializable models. Projectmb is bound to the OA_ProjectInfo table and derives
 * from ModelObjectBillBody; BLNOmb carries only a BLNO and derives from ModelObjectBillHead.
 * Projectmb's columns are marked with ModelDB attributes, and GID is the only member flagged as
 * primary and for INSERT, UPDATE and WHERE. ISOVER_DEF and INSERTED carry no attribute.
 */
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.OA.Models.Project {
    [JsonObject]
    public class Projectmb : ModelObjectBillBody {
        public Projectmb() {
            // TableName is set in the constructor, so every new instance starts bound to
            // OA_ProjectInfo.
            TableName = @"OA_ProjectInfo";
        }

        /// <summary>
        /// Returns the name of INSERTED as the bill number field, a property that has no ModelDB
        /// attribute.
        /// </summary>
        public override string GetBillNoFieldName() {
            return "INSERTED";
        }

        private string _GID = string.Empty;
        [ModelDB(MDBType = ModelDBOprationType.INSERT | ModelDBOprationType.UPDATE | ModelDBOprationType.WHERE, IsPrimary = true)]
        public string GID {
            get { return _GID; }
            set { _GID = value; }
        }
        private string _PROJECTNO = string.Empty;
        [ModelDB]
        public string PROJECTNO {
            get { return _PROJECTNO; }
            set { _PROJECTNO = value; }
        }
        private string _BLNO = string.Empty;
        [ModelDB]
        public string BLNO {
            get { return _BLNO; }
            set { _BLNO = value; }
        }
        private string _PROTYPE = string.Empty;
        [ModelDB]
        public string PROTYPE {
            get { return _PROTYPE; }
            set { _PROTYPE = value; }
        }
        private string _BLNOTYPE = string.Empty;
        [ModelDB]
        public string BLNOTYPE {
            get { return _BLNOTYPE; }
            set { _BLNOTYPE = value; }
        }
        private string _ISOVER = string.Empty;
        [ModelDB]
        public string ISOVER {
            get { return _ISOVER; }
            set { _ISOVER = value; }
        }
        /// <summary>
        /// Unlike ISOVER, ISOVER_DEF has no ModelDB attribute; it is a plain string that starts
        /// empty.
        /// </summary>
        private string _ISOVER_DEF = string.Empty;
        public string ISOVER_DEF {
            get { return _ISOVER_DEF; }
            set { _ISOVER_DEF = value; }
        }
        /// <summary>
        /// OVERDATE is held as a string, not a DateTime, so its value is kept in whatever text form
        /// it is given.
        /// </summary>
        private string _OVERDATE = string.Empty;
        [ModelDB]
        public string OVERDATE {
            get { return _OVERDATE; }
            set { _OVERDATE = value; }
        }
        private string _INSERTED = string.Empty;
        public string INSERTED {
            get { return _INSERTED; }
            set { _INSERTED = value; }
        }
    }

    [JsonObject]
    public class BLNOmb : ModelObjectBillHead {
        public BLNOmb()
            : base() {

        }
        private string _BLNO = string.Empty;
        public string BLNO {
            get { return _BLNO; }
            set { _BLNO = value; }
        }
    }
}
