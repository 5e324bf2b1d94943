/*
 * Holds one record of the cw_design_gl_item table, and the constructor sets only the table name.
 * GID is the tagged primary key, and LINKGID, ITEMGID, OPTYPE and the modifier fields are tagged
 * columns. ITEMCODE, ITEMNAME and MODIFIEDUSERNAME carry no ModelDBAttribute, so they sit outside
 * the described columns, yet [JsonObject] still includes them in JSON. Strings start empty and
 * MODIFIEDTIME starts at construction time.
 */
using System;
using System.Data.Common;
using System.Security.Cryptography;
using CalbeRo.MvcShipping.Models;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCwDesignGl
{
    [JsonObject]
    public class MsCwDesignGlItem : ModelObjectBillHead
    {
        private string _gid = "";
        private string _linkgid = "";
        private string _itemgid = "";
        private string _optype = "";
        private string _modifieduser = "";
        /// <summary>
        /// Local time at construction, kept until a caller assigns another value.
        /// </summary>
        private DateTime _modifiedtime = System.DateTime.Now;
        private string _MODIFIEDUSERNAME = "";
        /// <summary>
        /// ITEMCODE and ITEMNAME are plain holders with no link to ITEMGID inside this class, so
        /// setting ITEMGID does not fill them.
        /// </summary>
        private string _ITEMCODE = "";
        private string _ITEMNAME = "";
        public MsCwDesignGlItem()
        {
            this.TableName = "cw_design_gl_item";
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
        [ModelDBAttribute]
        public string LINKGID
        {
            get { return _linkgid; }
            set { _linkgid = value; }
        }        
        [ModelDBAttribute]
        public string ITEMGID
        {
            get { return _itemgid; }
            set { _itemgid = value; }
        }        
        /// <summary>
        /// OPTYPE is free text here, and no set of allowed values is enforced.
        /// </summary>
        [ModelDBAttribute]
        public string OPTYPE
        {
            get { return _optype; }
            set { _optype = value; }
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
        public string MODIFIEDUSERNAME
        {
            get { return _MODIFIEDUSERNAME; }
            set { _MODIFIEDUSERNAME = value; }
        }
        public string ITEMCODE
        {
            get { return _ITEMCODE; }
            set { _ITEMCODE = value; }
        }        
        
        public string ITEMNAME
        {
            get { return _ITEMNAME; }
            set { _ITEMNAME = value; }
        }
    }
}
