/*
 * Defines two models whose constructors both set TableName to main_module. Mainmodule holds a
 * module's name, title, URL, integer width and two boolean flags, ISUSE and ISSYS, and tags every
 * property with ModelDBAttribute. UserMainmoduleSet holds a USERID, a MODULEID and a SORT value,
 * and only those three plus GID are tagged. Its MODULENAME, MODULETITLE, MODULEURL, MODULEWIDTH
 * and ISSYS repeat Mainmodule's property names but are untagged, so they exist on the object and
 * in JSON only.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsMainForm
{
    [JsonObject]
    public class Mainmodule : ModelObjectBillHead
    {
        /// <summary>
        /// GID defaults to string.Empty rather than a generated GUID, so a new module has no key
        /// until one is assigned.
        /// </summary>
        private string _gid = string.Empty;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary , IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private string _modulename = string.Empty;
        [ModelDBAttribute]
        public string MODULENAME
        {
            get { return _modulename; }
            set { _modulename = value; }
        }
        private string _moduletitle = string.Empty;
        [ModelDBAttribute]
        public string MODULETITLE
        {
            get { return _moduletitle; }
            set { _moduletitle = value; }
        }
        private string _moduleurl = string.Empty;
        [ModelDBAttribute]
        public string MODULEURL
        {
            get { return _moduleurl; }
            set { _moduleurl = value; }
        }
        /// <summary>
        /// MODULEWIDTH defaults to 0, while ISUSE and ISSYS both default to true, so a new
        /// Mainmodule is flagged in use and system unless a caller clears the flags.
        /// </summary>
        private int _modulewidth = 0;
        [ModelDBAttribute]
        public int MODULEWIDTH
        {
            get { return _modulewidth; }
            set { _modulewidth = value; }
        }
        private bool _isuse =  true;
        [ModelDBAttribute]
        public bool ISUSE
        {
            get { return _isuse; }
            set { _isuse = value; }
        }
        private bool _issys = true;
        [ModelDBAttribute]
        public bool ISSYS
        {
            get { return _issys; }
            set { _issys = value; }
        }
        public Mainmodule()
        {
            TableName = "main_module";
        }
    }
    /// <summary>
    /// 用户模块中心设置
    /// </summary>
    [JsonObject]
    public class UserMainmoduleSet : ModelObjectBillHead
    {
        private string _gid = string.Empty;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private string _moduleid = string.Empty;
        [ModelDBAttribute]
        public string MODULEID
        {
            get { return _moduleid; }
            set { _moduleid = value; }
        }
        private string _userid = string.Empty;
        [ModelDBAttribute]
        public string USERID
        {
            get { return _userid; }
            set { _userid = value; }
        }
        private string _modulename = string.Empty;
        public string MODULENAME
        {
            get { return _modulename; }
            set { _modulename = value; }
        }
        private string _moduletitle = string.Empty;
        public string MODULETITLE
        {
            get { return _moduletitle; }
            set { _moduletitle = value; }
        }
        private string _moduleurl = string.Empty;
        public string MODULEURL
        {
            get { return _moduleurl; }
            set { _moduleurl = value; }
        }
        private int _modulewidth = 0;
        public int MODULEWIDTH
        {
            get { return _modulewidth; }
            set { _modulewidth = value; }
        }
        /// <summary>
        /// SORT defaults to 0, so new entries share the same sort position until a caller sets
        /// distinct values.
        /// </summary>
        private int _sort = 0;
        [ModelDBAttribute]
        public int SORT
        {
            get { return _sort; }
            set { _sort = value; }
        }
        /// <summary>
        /// ISSYS defaults to true here, as it does in Mainmodule, but because it is untagged it
        /// lives only on the object and in its JSON.
        /// </summary>
        private bool _issys = true;
        public bool ISSYS
        {
            get { return _issys; }
            set { _issys = value; }
        }
        public UserMainmoduleSet()
        {
            TableName = "main_module";
        }
    }
}
