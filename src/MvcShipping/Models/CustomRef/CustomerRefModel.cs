/*
 * Describes a customer reference record tied to the info_client table, where each property just
 * reads and writes its own private string field. GId, CustCode, CustName and REGISTRATIONNO carry
 * the ModelDB tag, and CustCode alone is marked as the primary key. CodeAndName, DESCRIPTION and
 * RegAndDesc carry no such tag and hold whatever the caller sets.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.CustomRef
{
    /// <summary>
    /// 客户模型
    /// </summary>
    [JsonObject()]
    public class CustomerRefModel : ModelObjectBase
    {
        /// <summary>
        /// 物料客户编码GUID
        /// </summary>
        [ModelDB()]
        public string GId
        {
            get { return _gid; }
            set { _gid = value; }
        }
        /// <summary>
        /// 客户编码
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.KeyPK, IsPrimary = true)]
        public string CustCode
        {
            get { return _custCode; }
            set { _custCode = value; }
        }
        /// <summary>
        /// 客户名称
        /// </summary>
        [ModelDB()]
        public string CustName
        {
            get { return _custName; }
            set { _custName = value; }
        }
        /// <summary>
        /// 编码+名称，用此标记进行前台显示和数据录入约束
        /// </summary>
        public string CodeAndName
        {
            // No code here builds this value from CustCode and CustName, so the caller must fill
            // it before it is shown or checked.
            get { return _codeAndName; }
            set { _codeAndName = value; }
        }

        /// <summary>
        /// Register No
        /// </summary>
        [ModelDB()]
        public string REGISTRATIONNO
        {
            get { return _REGISTRATIONNO; }
            set { _REGISTRATIONNO = value; }
        }
        /// <summary>
        /// Name Of Company
        /// </summary>
        public string DESCRIPTION
        {
            get { return _DESCRIPTION; }
            set { _DESCRIPTION = value; }
        }
        /// <summary>
        /// 注册号+描述，用此标记进行前台显示和数据录入约束
        /// </summary>
        public string RegAndDesc
        {
            get { return _RegAndDesc; }
            set { _RegAndDesc = value; }
        }


        /// <summary>
        /// Every backing field starts as an empty string, so a new instance reads back empty values
        /// rather than null until a setter stores something else.
        /// </summary>
        private string _gid = string.Empty;
        private string _custCode = string.Empty;
        private string _custName = string.Empty;
        private string _codeAndName = string.Empty;
        private string _REGISTRATIONNO = string.Empty;
        private string _DESCRIPTION = string.Empty;
        private string _RegAndDesc = string.Empty;

        public CustomerRefModel() 
        {
            // Setting the inherited table name is the only setup the constructor does.
            TableName = "info_client";

        
        }

    }
}
