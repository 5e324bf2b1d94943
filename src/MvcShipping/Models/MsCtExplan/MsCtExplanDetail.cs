/*
 * Holds one record of the ct_explan_detail table and follows the same pattern as the ct_explan
 * model. The constructor sets the table name, GID is tagged as primary key, and LINKGID, EXPLAN
 * and the modifier fields are plain tagged columns. Strings start empty and MODIFIEDTIME starts at
 * construction time.
 */
using System;
using System.Data.Common;
using System.Security.Cryptography;
using CalbeRo.MvcShipping.Models;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCtExplan
{
    [JsonObject]
    public class MsCtExplanDetail : ModelObjectBillHead
    {
        private string _gid = "";
        private string _linkgid = "";
        private string _explan = "";
        private string _modifieduser = "";
        /// <summary>
        /// Local time at construction, kept until a caller assigns another value.
        /// </summary>
        private DateTime _modifiedtime = System.DateTime.Now;
        private string _MODIFIEDUSERNAME = "";
        public MsCtExplanDetail()
        {
            this.TableName = "ct_explan_detail";
        }
        /// <summary>
        /// 代表主档对象的主键（唯一标志）字段名
        /// </summary>
        public override string GetBillNoFieldName()
        {
            // Must agree with the name of the property tagged IsPrimary.
            return "GID";
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.UpdateAndIsPrimary, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }        
        /// <summary>
        /// Nothing in this class fills or checks this value, so it stays empty until a caller
        /// assigns it.
        /// </summary>
        [ModelDBAttribute]
        public string LINKGID
        {
            get { return _linkgid; }
            set { _linkgid = value; }
        }        
        [ModelDBAttribute]
        public string EXPLAN
        {
            get { return _explan; }
            set { _explan = value; }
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
        /// This property is untagged, so it is outside the described columns, yet it is still
        /// written to JSON.
        /// </summary>
        public string MODIFIEDUSERNAME
        {
            get { return _MODIFIEDUSERNAME; }
            set { _MODIFIEDUSERNAME = value; }
        }
    }
}
