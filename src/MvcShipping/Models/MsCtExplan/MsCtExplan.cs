/*
 * Holds one record of the ct_explan table. The constructor only sets the table name, and the field
 * initializers give non-null empty strings and a MODIFIEDTIME equal to the moment of construction.
 * Every property except MODIFIEDUSERNAME carries ModelDBAttribute, and GID is the one marked
 * primary through UpdateAndIsPrimary. [JsonObject] makes Newtonsoft.Json serialize all public
 * properties, including the untagged MODIFIEDUSERNAME.
 */
using System;
using System.Data.Common;
using System.Security.Cryptography;

using HcUtility.Core;
using Newtonsoft.Json;
using CalbeRo.MvcShipping.Models;

namespace CalbeRo.MvcShipping.Models.MsCtExplan
{
    [JsonObject]
    public class MsCtExplan : ModelObjectBillHead
    {
        private string _gid = "";
        private string _explantype = "";
        private string _moduletype = "";
        private string _startgid = "";
        private string _corpid = "";
        private string _modifieduser = "";
        /// <summary>
        /// DateTime.Now is local time, so an object whose MODIFIEDTIME is never assigned carries
        /// the moment it was created.
        /// </summary>
        private DateTime _modifiedtime = System.DateTime.Now;
        private string _MODIFIEDUSERNAME = "";

        public MsCtExplan()
        {
            this.TableName = "ct_explan";
        }
        /// <summary>
        /// 代表主档对象的主键（唯一标志）字段名
        /// </summary>
        public override string GetBillNoFieldName()
        {
            // Returns the same name as the property tagged IsPrimary below, so renaming GID means
            // changing this string as well.
            return "GID";
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.UpdateAndIsPrimary, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }        
        [ModelDBAttribute]
        public string EXPLANTYPE
        {
            get { return _explantype; }
            set { _explantype = value; }
        }        
        [ModelDBAttribute]
        public string MODULETYPE
        {
            get { return _moduletype; }
            set { _moduletype = value; }
        }        
        [ModelDBAttribute]
        public string STARTGID
        {
            get { return _startgid; }
            set { _startgid = value; }
        }        
        /// <summary>
        /// CORPID is the only property in this class tagged InsertOnly instead of the plain
        /// ModelDBAttribute.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.InsertOnly)]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }        
        [ModelDBAttribute]
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }        
        [ModelDBAttribute]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }        
        /// <summary>
        /// This property has no ModelDBAttribute, so it is not among the tagged columns, though the
        /// JSON serializer still includes it.
        /// </summary>
        public string MODIFIEDUSERNAME
        {
            get { return _MODIFIEDUSERNAME; }
            set { _MODIFIEDUSERNAME = value; }
        }
    }
}
