/*
 * Holds one record of three strings, an ID, a key type and a key value, as a plain mutable object
 * whose setters store any value, null included, without checks.
 */
namespace CalbeRo.Models
{
    public class CrmKeyCodeSetEntity
    {

        private string _id;

        public string ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        private string _keytype;

        public string KEYTYPE
        {
            get
            {
                return _keytype;
            }
            set
            {
                _keytype = value;
            }
        }

        /// <summary>
        /// The key value is stored apart from the key type, and nothing here ties the two together
        /// or checks that they match.
        /// </summary>
        private string _keyvalue;

        public string KEYVALUE
        {
            get
            {
                return _keyvalue;
            }
            set
            {
                _keyvalue = value;
            }
        }


    }
}
