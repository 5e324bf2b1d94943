/*
 * Carries one EDI record as ten string properties with no behaviour of its own; unlike the other
 * models here it has no base class, table name or HcUtility attributes.
 */
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.EdiLog
{
    /// <summary>
    /// EDI记录
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class EDILOG
    {
        /// <summary>
        /// The properties come first and their backing fields sit at the end of the class; when
        /// adding a property, keep the two paired by name.
        /// </summary>
        public string MFNO
        {
            get { return _MFNO; }
            set { _MFNO = value; }
        }

        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        public string EDITYPE
        {
            get { return _EDITYPE; }
            set { _EDITYPE = value; }
        }

        public string FILETYPE
        {
            get { return _FILETYPE; }
            set { _FILETYPE = value; }
        }

        public string CARRIER
        {
            get { return _CARRIER; }
            set { _CARRIER = value; }
        }

        public string EDISERVICE
        {
            get { return _EDISERVICE; }
            set { _EDISERVICE = value; }
        }

        public string SENDER
        {
            get { return _SENDER; }
            set { _SENDER = value; }
        }

        public string SENDDATE
        {
            get { return _SENDDATE; }
            set { _SENDDATE = value; }
        }

        public string EDIFILE
        {
            get { return _EDIFILE; }
            set { _EDIFILE = value; }
        }

        public string EDIFILEPATH
        {
            get { return _EDIFILEPATH; }
            set { _EDIFILEPATH = value; }
        }

        /// <summary>
        /// Every field starts as an empty string, so a new record returns null only where null is
        /// assigned explicitly.
        /// </summary>
        private string _MFNO = string.Empty;
        private string _BSNO = string.Empty;
        private string _EDITYPE = string.Empty;
        private string _FILETYPE = string.Empty;
        private string _CARRIER = string.Empty;
        private string _EDISERVICE = string.Empty;
        private string _SENDER = string.Empty;
        private string _SENDDATE = string.Empty;
        private string _EDIFILE = string.Empty;
        private string _EDIFILEPATH = string.Empty;
    }
}
