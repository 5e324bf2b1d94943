/*
 * Model for a row of info_sale_profitShareSet that ties a PLANID to a SALEID and SALE, with
 * remarks. Field initializers supply the defaults before the constructor body sets TableName, and
 * the GID key is seeded with a fresh GUID. COMPANYID, CREATEUSER and CREATETIME are tagged with
 * the Insert operation type. The other stored columns use the bare attribute, and PLANREF carries
 * no tag.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using HcUtility.Core;
namespace CalbeRo.MvcShipping.Models.InfoSaleProfitShareSet
{
    /// <summary>
    /// InfoSaleProfitShareSet 的摘要说明
    /// </summary>/
    [JsonObject]
    public class InfoSaleProfitShareSet : ModelObjectBillHead
    {
        #region Model
        /// <summary>
        /// A new GUID for each instance means that two unsaved objects never share a key.
        /// </summary>
        private string _GID = System.Guid.NewGuid().ToString();
        /// <summary>
        /// 主键GUID
        /// </summary>
        /// <returns></returns>
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Where| ModelDBOprationType.Delete), IsPrimary = true)]
        public string GID
        {
            set { _GID = value; }
            get { return _GID; }
        }
        private string _PLANID = "";
        /// <summary> 
        /// 方案ID
        /// </summary>        /// <returns></returns>
        [ModelDBAttribute]
        public string PLANID
        {
            set { _PLANID = value; }
            get { return _PLANID; }
        }
        /// <summary>
        /// PLANREF has no ModelDBAttribute, so unlike PLANID it is not flagged for the base's
        /// database operations.
        /// </summary>
        private string _PLANREF = "";
        /// <summary> 
        /// 方案ID名称
        /// </summary>
        /// <returns></returns>
        public string PLANREF
        {
            set { _PLANREF = value; }
            get { return _PLANREF; }
        }
        private string _SALEID = "";
        /// <summary> 
        /// 销售ID
        /// </summary>
        /// <returns></returns>
        [ModelDBAttribute]
        public string SALEID
        {
            set { _SALEID = value; }
            get { return _SALEID; }
        }
        private string _SALE = "";
        /// <summary> 
        /// 销售
        /// </summary>
        /// <returns></returns>
        [ModelDBAttribute]
        public string SALE
        {
            set { _SALE = value; }
            get { return _SALE; }
        }
        private string _REMARKS = "";
        /// <summary> 
        /// 备注
        /// </summary>
        /// <returns></returns>
        [ModelDBAttribute]
        public string REMARKS
        {
            set { _REMARKS = value; }
            get { return _REMARKS; }
        }
        private string _COMPANYID = string.Empty;
        /// <summary> 
        /// 公司ID
        /// </summary>
        /// <returns></returns>
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Insert))]
        public string COMPANYID
        {
            set { _COMPANYID = value; }
            get { return _COMPANYID; }
        }
        /// <summary>
        /// Unlike the other strings, _CREATEUSER has no initializer, so CREATEUSER stays null until
        /// it is set.
        /// </summary>
        private string _CREATEUSER;
        /// <summary> 
        /// 制单人
        /// </summary>
        /// <returns></returns>
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Insert))]
        public string CREATEUSER
        {
            set { _CREATEUSER = value; }
            get { return _CREATEUSER; }
        }
        /// <summary>
        /// DateTime.Now is read when the object is built, in the machine's local time, not when it
        /// is saved. For example, an object created at 09:00 and saved at 09:05 still holds 09:00.
        /// </summary>
        private DateTime _CREATETIME = DateTime.Now;
        /// <summary> 
        /// 制单时间
        /// </summary>
        /// <returns></returns>
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Insert))]
        public DateTime CREATETIME
        {
            set { _CREATETIME = value; }
            get { return _CREATETIME; }
        }
        #endregion Model

        #region
        /// <summary>
        /// This body runs after the field initializers, so GID and CREATETIME are already filled
        /// when TableName is set.
        /// </summary>
        public InfoSaleProfitShareSet()
        {
            this.TableName = "info_sale_profitShareSet";
        }
        #endregion
    }
}
