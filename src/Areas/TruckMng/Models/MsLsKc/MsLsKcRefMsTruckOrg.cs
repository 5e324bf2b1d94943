/*
 * Plain holder for an organization code, a name and a CodeAndName string, with no table mapping.
 * The fields have no initializers, so each property reads null until set, and nothing here builds
 * CodeAndName from the other two.
 */
namespace CalbeRo.Areas.TruckMng.Models.MsLsKc
{
    public class MsLsKcRefMsTruckOrg
    {
        private string _orgCode;
        private string _orgName;
        private string _codeAndName;

        public string OrgCode
        {
            get
            {
                return this._orgCode;
            }
            set
            {
                this._orgCode = value;
            }
        }

        public string OrgName
        {
            get
            {
                return this._orgName;
            }
            set
            {
                this._orgName = value;
            }
        }

        public string CodeAndName
        {
            get
            {
                return this._codeAndName;
            }
            set
            {
                this._codeAndName = value;
            }
        }
    }
}
