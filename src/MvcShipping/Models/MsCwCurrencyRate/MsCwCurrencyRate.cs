/*
 * Model for a cw_currency_rate row that holds an opening and a closing rate for one ACCDATE and
 * one CORPID. The constructor sets the table, and GetBillNoFieldName reports GID as the
 * bill-number field. Audit fields are seeded when the object is built: the creation, modification
 * and deletion times all start at DateTime.Now, and the deletion flag starts false.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using HcUtility.Core;
namespace CalbeRo.MvcShipping.Models.MsCwCurrencyRate
{
    /// <summary>
    /// MsCwCurrencyRate 的摘要说明
    /// </summary>/
    [JsonObject]
    public class MsCwCurrencyRate : ModelObjectBillHead
    {
        #region Model
        /// <summary>
        /// GID starts empty rather than with a GUID, and nothing in this class assigns one, so a
        /// key has to be supplied before one row can be told from another.
        /// </summary>
        private string _gid = "";
        /// <summary>
        /// 主键GID
        /// </summary> 
        /// <returns></returns>
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Where | ModelDBOprationType.Delete), IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private string _linkgid = "";/// <returns></returns>
        [ModelDBAttribute]
        public string LINKGID
        {
            set { _linkgid = value; }
            get { return _linkgid; }
        }
        private string _accdate = "";///月份
        [ModelDBAttribute]
        public string ACCDATE
        {
            set { _accdate = value; }
            get { return _accdate; }
        }
        /// <summary>
        /// The rates are decimals that default to 0, so an unset rate reads as zero rather than
        /// null. For example, 100 multiplied by an unset ENDRATE gives 0.
        /// </summary>
        private decimal _begrate = 0;///期初汇率
        [ModelDBAttribute]
        public decimal BEGRATE
        {
            set { _begrate = value; }
            get { return _begrate; }
        }
        private decimal _endrate = 0;///期末汇率
        [ModelDBAttribute]
        public decimal ENDRATE
        {
            set { _endrate = value; }
            get { return _endrate; }
        }
        private string _corpid = "";///公司
        [ModelDBAttribute]
        public string CORPID
        {
            set { _corpid = value; }
            get { return _corpid; }
        }
        private string _createuser = "";///制单人
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Insert))]
        public string CREATEUSER
        {
            set { _createuser = value; }
            get { return _createuser; }
        }
        private DateTime _createtime = DateTime.Now;//制单时间
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Insert))]
        public DateTime CREATETIME
        {
            set { _createtime = value; }
            get { return _createtime; }
        }
        private string _modifieduser = "";///修改人
        [ModelDBAttribute]
        public string MODIFIEDUSER
        {
            set { _modifieduser = value; }
            get { return _modifieduser; }
        }
        /// <summary>
        /// MODIFIEDTIME is stamped with DateTime.Now at construction and uses the bare attribute,
        /// whereas CREATETIME is tagged for Insert only.
        /// </summary>
        private DateTime _modifiedtime = DateTime.Now;//修改时间
        [ModelDBAttribute]
        public DateTime MODIFIEDTIME
        {
            set { _modifiedtime = value; }
            get { return _modifiedtime; }
        }
        /// <summary>
        /// ISDELETE, DELETEUSER and DELETETIME are each tagged with the Insert operation type only.
        /// </summary>
        private bool _isdelete = false;/// <returns></returns>
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Insert))]
        public Boolean ISDELETE
        {
            set { _isdelete = value; }
            get { return _isdelete; }
        }
        private string _deleteuser = "";///删除人
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Insert))]
        public string DELETEUSER
        {
            set { _deleteuser = value; }
            get { return _deleteuser; }
        }
        /// <summary>
        /// DELETETIME holds a construction-time stamp even while ISDELETE is false, so it only has
        /// meaning when read together with that flag.
        /// </summary>
        private DateTime _deletetime = DateTime.Now;//删除时间
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Insert))]
        public DateTime DELETETIME
        {
            set { _deletetime = value; }
            get { return _deletetime; }
        }
        #endregion Model

        #region
        public MsCwCurrencyRate()
        {
            this.TableName = "cw_currency_rate";
        }
        /// <summary>
        /// Overrides the base to name GID, the primary key, as the bill-number field.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
        #endregion
    }
}
