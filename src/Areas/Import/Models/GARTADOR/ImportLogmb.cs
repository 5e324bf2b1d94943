/*
 * A log record whose four properties carry the ModelDB attribute, unlike the other models here,
 * and start as empty strings rather than null. Its constructor sets no TableName.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    [JsonObject]
    public class ImportLogmb : ModelObjectBillHead
    {
        public ImportLogmb()
        {
        }

        /// <summary>
        /// Initialised to String.Empty so that a fresh, unfilled instance serializes this value as
        /// an empty string, not null.
        /// </summary>
        private string _GID = String.Empty;

        [ModelDB]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        private string _USERID = String.Empty;

        [ModelDB]
        public string USERID
        {
            get { return _USERID; }
            set { _USERID = value; }
        }

        private string _CDATE = String.Empty;

        [ModelDB]
        public string CDATE
        {
            get { return _CDATE; }
            set { _CDATE = value; }
        }

        private string _LOGINFO = String.Empty;

        [ModelDB]
        public string LOGINFO
        {
            get { return _LOGINFO; }
            set { _LOGINFO = value; }
        }
    }
}
