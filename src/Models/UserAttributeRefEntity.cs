/*
 * Holds four strings linking a user to an attribute, exposed through plain get/set properties with
 * no validation or conversion.
 */
using System.Web;

namespace CalbeRo.Models
{
    public class UserAttributeRefEntity
    {
        private string _gid;
        private string _userid;
        private string _attrid;
        private string _attrvalue;
        /// <summary>
        /// The constructor sets nothing, so all four fields stay null until their properties are
        /// assigned.
        /// </summary>
        public UserAttributeRefEntity()
            : base()
        {
        }

        public string Gid
        {
            get { return _gid; }
            set { _gid = value; }
        }

        public string UserID
        {
            get { return _userid; }
            set { _userid = value; }
        }

        public string AttributeID
        {
            get { return _attrid; }
            set { _attrid = value; }
        }

        public string AttributeValue
        {
            get { return _attrvalue; }
            // Values are stored exactly as given, so null or empty strings pass through unchanged.
            set { _attrvalue = value; }
        }
    }
}
