/*
 * Describes one row of sys_billno_set. For a COMPANYID and BILLTYPE it stores a name (OPLBNAME), a
 * RULEBLNO rule, a RULEDATETYPE rule and an ISEDIT flag. GID gets a fresh GUID string per instance
 * and is the primary key, and COMPANYID is tagged InsertNoUpdate. BILLTYPEREF is untagged, so it
 * appears in JSON but has no column mapping.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsSysBillNoSet
{
    /// <summary>
    /// SysBillNoSet
    /// </summary>
    [JsonObject]
    public class SysBillNoSet : ModelObjectBillHead
    {
        /// <summary>
        /// The constructor only sets TableName, and GID's new GUID comes from its field
        /// initialiser. An object built to edit an existing row therefore carries an unrelated key
        /// until GID is copied from the stored record.
        /// </summary>
        public SysBillNoSet()
        {
            this.TableName = "sys_billno_set";
        }

        /// <summary>
        /// 主键
        /// </summary>
        private string _GID = System.Guid.NewGuid().ToString();
        /// <summary>
        /// 主键
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary,IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        /// <summary>
        /// 公司代码
        /// </summary>
        private string _COMPANYID = string.Empty;
        /// <summary>
        /// 代码
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.InsertNoUpdate)]
        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        private string _OPLBNAME = string.Empty;
        /// <summary>
        /// 名称
        /// </summary>
        [ModelDBAttribute]
        public string OPLBNAME
        {
            get { return _OPLBNAME; }
            set { _OPLBNAME = value; }
        }

        /// <summary>
        /// 编码规则
        /// </summary>
        private string _RULEBLNO = string.Empty;
        /// <summary>
        /// 编码规则
        /// </summary>
        [ModelDBAttribute]
        public string RULEBLNO
        {
            get { return _RULEBLNO; }
            set { _RULEBLNO = value; }
        }

        /// <summary>
        /// 日期规则
        /// </summary>
        private string _RULEDATETYPE = string.Empty;
        /// <summary>
        /// 日期规则
        /// </summary>
        [ModelDBAttribute]
        public string RULEDATETYPE
        {
            get { return _RULEDATETYPE; }
            set { _RULEDATETYPE = value; }
        }

        /// <summary>
        /// 单据类型
        /// </summary>
        private string _BILLTYPE = string.Empty;
        /// <summary>
        /// 单据类型
        /// </summary>
        [ModelDBAttribute]
        public string BILLTYPE
        {
            get { return _BILLTYPE; }
            set { _BILLTYPE = value; }
        }
        /// <summary>
        /// BILLTYPEREF has no ModelDBAttribute, so it sits beside BILLTYPE on the object and in
        /// JSON only.
        /// </summary>
        private string _BILLTYPEREF = string.Empty;
        public string BILLTYPEREF
        {
            get { return _BILLTYPEREF; }
            set { _BILLTYPEREF = value; }
        }
        /// <summary>
        /// 是否可修改
        /// </summary>
        private string _ISEDIT = "0";
        /// <summary>
        /// 是否可修改
        /// </summary>
        [ModelDBAttribute]
        public string ISEDIT
        {
            // ISEDIT is a string defaulting to "0", not a bool, so code reading it compares string
            // values rather than testing a boolean.
            get { return _ISEDIT; }
            set { _ISEDIT = value; }
        }
    }
}
