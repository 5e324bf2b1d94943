/*
 * Carries one user's identifier, code, name, combined code-and-name label, corporate id, and
 * department id and name as a mutable object for JSON exchange; each property passes its backing
 * field through unchanged.
 */
namespace CalbeRo.Areas.CommMng.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// With Json.NET's JsonObject attribute and no JsonProperty renames, each public property is
    /// serialized under its own name, so the upper-case CORPID, DEPTGID and DEPTNAME are the JSON
    /// keys.
    /// </summary>
    [JsonObject]
    public class UserRefModel
    {
        private string gid;
        private string userCode;
        private string userName;
        private string codeAndName;
        private string corpId;
        private string deptGid;
        private string deptName;

        public string GID
        {
            get
            {
                return this.gid;
            }
            set
            {
                this.gid = value;
            }
        }

        public string UserCode
        {
            get
            {
                return this.userCode;
            }
            set
            {
                this.userCode = value;
            }
        }

        public string UserName
        {
            get
            {
                return this.userName;
            }
            set
            {
                this.userName = value;
            }
        }

        /// <summary>
        /// Stored independently of UserCode and UserName; nothing in this class keeps the three in
        /// step, and every field is null until set.
        /// </summary>
        public string CodeAndName
        {
            get
            {
                return this.codeAndName;
            }
            set
            {
                this.codeAndName = value;
            }
        }

        public string CORPID
        {
            get
            {
                return this.corpId;
            }
            set
            {
                this.corpId = value;
            }
        }

        public string DEPTGID
        {
            get
            {
                return this.deptGid;
            }
            set
            {
                this.deptGid = value;
            }
        }

        public string DEPTNAME
        {
            get
            {
                return this.deptName;
            }
            set
            {
                this.deptName = value;
            }
        }
    }

}
