/*
 * Maps one record of table info_files through ModelObjectBase. GID is the key, PID is the only
 * property marked with operation type Insert, and UPLOADEMPLY, UPLOADDATE, FILETYPE, FILENAME and
 * FILEPATH are ordinary mapped strings. Every field starts as an empty string, so a new instance
 * has no nulls, and no accessor checks or changes a value.
 */
namespace CalbeRo.Areas.TruckMng.Models
{
    using HcUtility.Core;
    using Newtonsoft.Json;
    using System.Data.SqlClient;
    using System.Web;

    [JsonObject]
    public class MsUpLoadFile : ModelObjectBase
    {
        private string _GID = string.Empty;
        private string _PID = string.Empty;
        private string _UPLOADEMPLY = string.Empty;
        /// <summary>
        /// The upload date is kept as a string, so its format is whatever the caller stores and
        /// nothing here parses or validates it.
        /// </summary>
        private string _UPLOADDATE = string.Empty;
        private string _FILENAME = string.Empty;
        private string _FILETYPE = string.Empty;
        private string _FILEPATH = string.Empty;

        public MsUpLoadFile()
        {
            base.TableName = "info_files";
        }

        /// <summary>
        /// GID starts empty and this class never generates it, so the key holds only what is
        /// assigned before the object is used against a row.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Not, IsPrimary = true)]
        public string GID
        {
            get
            {
                return this._GID;
            }
            set
            {
                this._GID = value;
            }
        }

        /// <summary>
        /// This is the only property here whose attribute names operation type Insert rather than
        /// the default [ModelDB], so changing that attribute changes how the mapping base treats
        /// PID.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string PID
        {
            get
            {
                return this._PID;
            }
            set
            {
                this._PID = value;
            }
        }

        [ModelDB]
        public string UPLOADEMPLY
        {
            get
            {
                return this._UPLOADEMPLY;
            }
            set
            {
                this._UPLOADEMPLY = value;
            }
        }

        [ModelDB]
        public string UPLOADDATE
        {
            get
            {
                return this._UPLOADDATE;
            }
            set
            {
                this._UPLOADDATE = value;
            }
        }

        [ModelDB]
        public string FILETYPE
        {
            get
            {
                return this._FILETYPE;
            }
            set
            {
                this._FILETYPE = value;
            }
        }
        [ModelDB]
        public string FILENAME
        {
            get
            {
                return this._FILENAME;
            }
            set
            {
                this._FILENAME = value;
            }
        }

        [ModelDB]
        public string FILEPATH
        {
            get
            {
                return this._FILEPATH;
            }
            set
            {
                this._FILEPATH = value;
            }
        }
    }
}
