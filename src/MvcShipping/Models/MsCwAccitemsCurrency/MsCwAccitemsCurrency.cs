/*
 * Maps one cw_accitems_currency row, which ties a currency to the record that LINKGID points at,
 * along with the company, the creator and the creation time.
 */
using System;
using HcUtility.Core;
using HcUtility.Comm;
using System.Data.SqlClient;
using HcUtility.Core;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace CalbeRo.MvcShipping.Models.MsCwAccitemsCurrency
{
    /// <summary>
    /// MsCwAccitemsCurrency表对应的实体类
    /// 实体类是程序员根据访问的数据库的表的结构来自动实现的，主要是对响应的字段的实现
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsCwAccitemsCurrency : ModelObjectBillHead
    {
        public MsCwAccitemsCurrency()
        {
            this.TableName = "cw_accitems_currency";
        }
        #region  成员

        /// <summary>
        /// 主键
        ///</summary>
        private string _gid = System.Guid.NewGuid().ToString();
        /// <summary>
        /// GID gets a new GUID on construction, so every new instance already has a unique value.
        /// It carries a bare ModelDBAttribute, while LINKGID and CURRENCY are the two properties
        /// marked IsPrimary.
        /// </summary>
        [ModelDBAttribute()]
        public string GID { get { return _gid; } set { _gid = value; } }
        /// <summary>
        /// 虚拟外键
        ///</summary>
        private string _linkgid = "";
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadWrite, IsPrimary = true)]
        public string LINKGID { get { return _linkgid; } set { _linkgid = value; } }
        /// <summary>
        /// 币制
        ///</summary>
        private string _currency = "";
        /// <summary>
        /// With LINKGID and CURRENCY both marked primary, the pair identifies a row, so one linked
        /// record A can hold USD and EUR as two separate rows.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ReadWrite, IsPrimary = true)]
        public string CURRENCY { get { return _currency; } set { _currency = value; } }
        /// <summary>
        /// 公司
        ///</summary>
        private string _corpid = "";
        [ModelDBAttribute()]
        public string CORPID { get { return _corpid; } set { _corpid = value; } }
        /// <summary>
        /// 创建者
        ///</summary>
        private string _createuser = "";
        [ModelDBAttribute()]
        public string CREATEUSER { get { return _createuser; } set { _createuser = value; } }
        /// <summary>
        /// 创建时间
        ///</summary>
        private DateTime _createtime = DateTime.Now;
        /// <summary>
        /// CREATETIME defaults to the moment the object is built, not the moment it is saved.
        /// </summary>
        [ModelDBAttribute()]
        public DateTime CREATETIME { get { return _createtime; } set { _createtime = value; } }
        #endregion

        /// <summary>
        /// 获取单据编号的字段名
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // The bill number field is the generated GID, not the LINKGID and CURRENCY pair.
            return "GID";
        }
    }
}
