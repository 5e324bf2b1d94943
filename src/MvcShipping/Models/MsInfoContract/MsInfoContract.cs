/*
 * Holds one client contract record for the info_client_contract table, with each column property
 * tagged with ModelDB. A new instance starts with a fresh GUID as its key and the current local
 * date as its creation time, and that GUID key is also reported as the bill number field.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsInfoContract
{
    [JsonObject]
    public class MsInfoContract : ModelObjectBillHead
    {
        /// <summary>
        /// 唯一标识
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        [ModelDB(MDBType = ModelDBOprationType.ALL, IsPrimary = true)]
        public string GID { get { return this._GID; } set { this._GID = value; } }

        private string _LINKID = "";//关联客户ID
        /// <summary>
        /// The only column marked INSERTONLY; every other ModelDB property uses the attribute's
        /// defaults.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.INSERTONLY)]
        public string LINKID { get { return this._LINKID; } set { this._LINKID = value; } }
        
        private string _CONTRACTNO = "";//合同号
        [ModelDB]
        public string CONTRACTNO { get { return this._CONTRACTNO; } set { this._CONTRACTNO = value; } }

        /// <summary>
        /// Dates are held as plain strings with no format check and default to empty.
        /// </summary>
        private string _SIGNINGDATE = "";//签订日期
        [ModelDB]
        public string SIGNINGDATE { get { return this._SIGNINGDATE; } set { this._SIGNINGDATE = value; } }

        private string _STARTDATE = "";//开始日期
        [ModelDB]
        public string STARTDATE { get { return this._STARTDATE; } set { this._STARTDATE = value; } }

        private string _CANCELDATE = "";//失效日期
        [ModelDB]
        public string CANCELDATE { get { return this._CANCELDATE; } set { this._CANCELDATE = value; } }

        private string _CHIEF = "";//合同负责人
        [ModelDB]
        public string CHIEF { get { return this._CHIEF; } set { this._CHIEF = value; } }

        private string _REMARK = "";//备注
        [ModelDB]
        public string REMARK { get { return this._REMARK; } set { this._REMARK = value; } }

        private string _CORPID = "";//公司ID
        [ModelDB]
        public string CORPID { get { return this._CORPID; } set { this._CORPID = value; } }

        /// <summary>
        /// Date only, with no time part, formatted from the local clock when the object is
        /// constructed.
        /// </summary>
        private string _createtime = DateTime.Now.ToString("yyyy-MM-dd");
        [ModelDB]
        public string CREATETIME { get { return this._createtime; } set { this._createtime = value; } }

        private string _CREATEUSER = "";
        [ModelDB]
        public string CREATEUSER { get { return this._CREATEUSER; } set { this._CREATEUSER = value; } }

        private string _DEPTGID = "";
        [ModelDB]
        public string DEPTGID { get { return this._DEPTGID; } set { this._DEPTGID = value; } }

        /// <summary>
        /// The only property without a ModelDB attribute, so it is not tagged as a table column.
        /// </summary>
        private string _CREATEUSERREF = "";
        public string CREATEUSERREF { get { return this._CREATEUSERREF; } set { this._CREATEUSERREF = value; } }


        public MsInfoContract():base()
        {
            this.TableName = "info_client_contract";
        }
        public override string GetBillNoFieldName()
        {
            return "GID";
        }

    }
}
