/*
 * Collects the key names under which user, organisation and related values are stored, so code
 * that writes them and code that reads them uses one spelling.
 */
namespace CalbeRo.MvcShipping.Comm.Cookie
{
    public class CookieConstant
    {
        /// <summary>
        /// These are static readonly rather than const, so other assemblies read each value at run
        /// time instead of copying it in when they compile.
        /// </summary>
        public static readonly string Roles = "roles";
        public static readonly string UserId = "DSUSERID";
        public static readonly string UserCode = "CODENAME";
        public static readonly string UserName = "SHOWNAME";
        public static readonly string OrgCode = "COMPANYCODENAME";
        public static readonly string OrgName = "COMPANYNAME";
        public static readonly string OrgYwStatus = "OrgYwStatus";
        public static readonly string OrgType = "OrgType";
        public static readonly string ZbOrgCode = "ZbOrgCode";
        public static readonly string InOrgCode = "InOrgCode";

        public static readonly string PosNo = "PosNo";
        public static readonly string RunDate = "RunDate";
        public static readonly string MachineConfig = "MachineConfig";
        public static readonly string NoteCount = "NoteCount";
    }
}
