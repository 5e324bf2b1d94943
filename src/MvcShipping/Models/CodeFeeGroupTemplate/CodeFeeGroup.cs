using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.CodeFeeGroupTemplate
{
    /// <summary>
    /// 费用组模版
    /// </summary>
    [JsonObject]
    public class CodeFeeGroup : ModelObjectBillHead
    {
        /// <summary>
        /// DM_ID gets a new GUID on construction and is written on insert only, so an update keeps
        /// the id the row was created with; it is the key that an update or delete finds the row by.
        /// </summary>
        private string _DM_ID = System.Guid.NewGuid().ToString();
        [ModelDBAttribute(MDBType = ModelDBOprationType.InsertNoUpdate, IsPrimary = true)]
        public string DM_ID
        {
            get { return _DM_ID; }
            set { _DM_ID = value; }
        }
        private string _RPTNAME = "";
        [ModelDBAttribute]
        public string RPTNAME
        {
            get { return _RPTNAME; }
            set { _RPTNAME = value; }
        }
        private string _RPTTYPE = "";
        [ModelDBAttribute]
        public string RPTTYPE
        {
            get { return _RPTTYPE; }
            set { _RPTTYPE = value; }
        }
        private string _INPUTBY = "";
        [ModelDBAttribute]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }
        private string _INPUTDATE = "";
        [ModelDBAttribute]
        public string INPUTDATE
        {
            get { return _INPUTDATE; }
            set { _INPUTDATE = value; }
        }
        /// <summary>
        /// Binds the template to the code_feegroup_format table.
        /// </summary>
        public CodeFeeGroup()
        {
            this.TableName = "code_feegroup_format";
        }
        private string _REMARKS = "";
        [ModelDBAttribute]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
    }
    /// <summary>
    /// 费用组模版总计
    /// </summary>
    [JsonObject]
    public class CodeFeeGroupTotal : ModelObjectBillBody
    {
        /// <summary>
        /// This total row sets no TableName; CURRENCY and DM_ID link it to a template by DM_ID.
        /// </summary>
        private string _currency =  string.Empty;
        [ModelDBAttribute]
        public string CURRENCY
        {
            get { return _currency; }
            set { _currency = value; }
        }
        /// <summary>
        /// DM_ID starts empty here, unlike the template, so it must be copied from the parent
        /// before saving.
        /// </summary>
        private string _DM_ID = "";
        [ModelDBAttribute]
        public string DM_ID
        {
            get { return _DM_ID; }
            set { _DM_ID = value; }
        }
    }

}
