/*
 * Maps a single BLTYPE text value to the "code_issutype" table as a bill-head model keyed by GID.
 */
using System;
using HcUtility;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.CodeBltype
{
    /// 对象
    [Newtonsoft.Json.JsonObject]
    public class CodeBltype : ModelObjectBillHead
    {
        public CodeBltype()
            : base()
        {
            this.TableName = "code_issutype";
        }

        /// <summary>
        /// Every new instance gets a fresh GUID string, so the required key is filled before any
        /// value is assigned.
        /// </summary>
        string _GID = System.Guid.NewGuid().ToString();
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.Required)]
        public string GID { get { return _GID; } set { _GID = value; } }

        string _BLTYPE = string.Empty;
        [ModelDB()]
        public string BLTYPE { get { return _BLTYPE; } set { _BLTYPE = value; } }
    }
}
