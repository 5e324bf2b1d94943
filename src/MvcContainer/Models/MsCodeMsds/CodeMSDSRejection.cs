/*
 * Holds one row of the code_msds_rejection table as a ModelObjectBillBody and follows the same
 * pattern as the other code_msds models. The constructor sets TableName, GID gets a fresh GUID and
 * is the IsPrimary key, and MSDSID, INPUTBY and INPUTTIME carry MDBType IN_US. MSDSID starts as
 * "*", and REJECTID and GOODNAME start as empty strings.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcContainer.Models.MsCodeMsds
{
    /// <summary>
    /// 表:code_msds_rejection
    /// </summary>
    [JsonObject]
    public class CodeMSDSRejection : ModelObjectBillBody
    {
        private string _GID = System.Guid.NewGuid().ToString();
        private string _MSDSID = "*";
        private string _REJECTID = "";
        private string _GOODNAME = "";
        private string _INPUTBY;
        private string _INPUTBYREF;
        private string _INPUTTIME;
        private string _REMARKS;

        public CodeMSDSRejection()
        {
            this.TableName = "code_msds_rejection";
        }
        #region Model 字段
        [ModelDB(MDBType = ModelDBOprationType.IN_UP_SE, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDB(MDBType = ModelDBOprationType.IN_US)]
        public string MSDSID
        {
            get { return _MSDSID; }
            set { _MSDSID = value; }
        }

        [ModelDB()]
        public string REJECTID
        {
            get { return _REJECTID; }
            set { _REJECTID = value; }
        }

        /// <summary>
        /// Unlike GOODNAME on CodeMSDS, this one has no ModelDB attribute. It defaults to empty and
        /// holds only whatever a caller or JSON assigns.
        /// </summary>
        public string GOODNAME
        {
            get { return _GOODNAME; }
            set { _GOODNAME = value; }
        }

        [ModelDB()]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }

        [ModelDB(MDBType = ModelDBOprationType.IN_US)]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }

        /// <summary>
        /// This has no ModelDB attribute, matching INPUTBYREF on the other code_msds models.
        /// </summary>
        public string INPUTBYREF
        {
            get { return _INPUTBYREF; }
            set { _INPUTBYREF = value; }
        }

        [ModelDB(MDBType = ModelDBOprationType.IN_US)]
        public string INPUTTIME
        {
            get { return _INPUTTIME; }
            set { _INPUTTIME = value; }
        }

        #endregion
    }
}
