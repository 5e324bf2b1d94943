/*
 * Holds one user's identifier, code, name, combined code-and-name label and contact details
 * (telephone, fax, e-mail) as a plain mutable object; each property only reads or writes its own
 * backing field, with no checks or conversion.
 */
namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// Every value starts as null and stays null until set. Nothing here fills CodeAndName from
    /// UserCode and UserName, so callers must set it themselves to keep the three consistent.
    /// </summary>
    public class UserLinkRefModel
    {
        /// <summary>
        /// GID is kept as a string, so any identifier format passes through unchanged.
        /// </summary>
        private string gid;
        private string userCode;
        private string userName;
        private string codeAndName;
        private string tel;
        private string fax;
        private string email;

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

        public string Tel
        {
            get
            {
                return this.tel;
            }
            set
            {
                this.tel = value;
            }
        }

        public string Fax
        {
            get
            {
                return this.fax;
            }
            set
            {
                this.fax = value;
            }
        }

        public string Email
        {
            get
            {
                return this.email;
            }
            set
            {
                this.email = value;
            }
        }
    }
}
