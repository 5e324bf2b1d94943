/*
 * Model for an info_shipper row keyed by SHIPPERID. It holds the full and short names, a detailed
 * address, a numeric SHIPPERTYPE and an ISPUBLIC flag. The constructor names the table, and
 * GetBillNoFieldName points the base at CODENAME rather than at the key.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using HcUtility.Core;
namespace CalbeRo.MvcShipping.Models.MsInfoShipper
{
    /// <summary>
    /// MsInfoShipper 的摘要说明
    /// </summary>/
    [JsonObject]
    public class MsInfoShipper : ModelObjectBillHead
    {
        #region Model

        /// <summary>
        /// SHIPPERID starts empty and is the IsPrimary property tagged for Where and Delete, so it
        /// is the value that identifies the row in those operations.
        /// </summary>
        private string _shipperID = "";
        /// <summary>
        /// 客户代码
        /// </summary>        /// <returns></returns>
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Where | ModelDBOprationType.Delete), IsPrimary = true)]
        public string SHIPPERID
        {
            set { _shipperID = value; }
            get { return _shipperID; }
        }


        /// <summary>
        /// CODENAME is tagged for Insert only, yet it is also the column reported as the
        /// bill-number field.
        /// </summary>
        private string _codename = "";
        /// <summary>
        /// 客户名称
        /// </summary>        /// <returns></returns>
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Insert))]
        public string CODENAME
        {
            set { _codename = value; }
            get { return _codename; }
        }
        private string _SHORTNAME = "";
        /// <summary>
        /// 客户简称
        /// </summary>        /// <returns></returns>
        [ModelDBAttribute]
        public string SHORTNAME
        {
            set { _SHORTNAME = value; }
            get { return _SHORTNAME; }
        }

        private string _shipperdetail = "";
        /// <summary>
        /// 详细地址
        /// </summary>        /// <returns></returns>
        [ModelDBAttribute]
        public string SHIPPERDETAIL
        {
            set { _shipperdetail = value; }
            get { return _shipperdetail; }
        }


        /// <summary>
        /// A new shipper starts with SHIPPERTYPE 2 unless the caller sets another value.
        /// </summary>
        private int _shippertype = 2;
        /// <summary>
        /// 单位属性
        /// </summary>      
        /// <returns></returns>
        [ModelDBAttribute]
        public int SHIPPERTYPE
        {
            set { _shippertype = value; }
            get { return _shippertype; }
        }

        /// <summary>
        /// ISPUBLIC starts false for every new shipper.
        /// </summary>
        private bool _ISPUBLIC = false;
        /// <summary>
        /// 是否公开
        /// </summary>        /// <returns></returns>
        [ModelDBAttribute]
        public bool ISPUBLIC
        {
            set { _ISPUBLIC = value; }
            get { return _ISPUBLIC; }
        }
        #endregion Model

        #region
        public MsInfoShipper()
        {
            this.TableName = "info_shipper";
        }
        /// <summary>
        /// Returns CODENAME, the name column, rather than the SHIPPERID key.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "CODENAME";
        }
        #endregion
    }
}
