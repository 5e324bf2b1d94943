/*
 * Describes one row of code_rpt_feegroup_format. The constructor sets the base class's TableName,
 * and each property wraps a string field that defaults to empty, except DM_ID.
 */
using System;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.CodeRptFeeGroups
{
     [Newtonsoft.Json.JsonObject]
    public class CodeRptFeeGroup : ModelObjectBillHead
    {
        public CodeRptFeeGroup()
        {
            this.TableName = "code_rpt_feegroup_format";
        }
        /// <summary>
        /// Each new instance gets its own GUID string here. This is the one property whose ModelDB
        /// attribute carries the Insert operation type rather than the plain form.
        /// </summary>
        private string _DM_ID=Guid.NewGuid().ToString();
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string DM_ID
        {
            get { return _DM_ID; }
            set { _DM_ID = value; }
        }
        private string _RPTNAME="";
        [ModelDB]
        public string RPTNAME
        {
            get { return _RPTNAME; }
            set { _RPTNAME = value; }
        }
        private string _RPTTYPE = "";
        [ModelDB]
        public string RPTTYPE
        {
            get { return _RPTTYPE; }
            set { _RPTTYPE = value; }
        }
        private string _INPUTBY = "";
        [ModelDB]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }
        private string _INPUTDATE = "";
        [ModelDB]
        public string INPUTDATE
        {
            get { return _INPUTDATE; }
            set { _INPUTDATE = value; }
        }
        private string _REMARKS = "";
        [ModelDB]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
    }
}
