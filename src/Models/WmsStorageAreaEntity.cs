/*
 * Holds one storage area record as four string properties; unlike WmsRateEntity it has no
 * initializers, so every member is null until set.
 */
namespace CalbeRo.Models
{
    public class WmsStorageAreaEntity
    {
        /// <summary>
        /// Nothing ties AREACODE to AREANAME; each is set on its own.
        /// </summary>
        private string _gid;
        private string _areacode;
        private string _areaname;
        private string _customername;

        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        public string AREACODE
        {
            get { return _areacode; }
            set { _areacode = value; }
        }

        public string AREANAME
        {
            get { return _areaname; }
            set { _areaname = value; }
        }

        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }
    }
}
