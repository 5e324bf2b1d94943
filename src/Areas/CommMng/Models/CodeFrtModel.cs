/*
 * Holds a code entry: an id, a code, a name and an EDI code. All of these are plain strings that
 * start as empty strings, not null.
 */
using System;
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    [JsonObject]
    [Serializable]
    public class CodeFrtModel
    {
        /// <summary>
        /// Backing field for FEID.
        /// </summary>
        private string _gid = "";
        private string _frt = "";
        private string _frtcname = "";
        /// <summary>
        /// Backing field for EDICODE.
        /// </summary>
        private string _editcode = "";

        /// <summary>
        /// Id
        /// </summary>
        public string FEID
        {
            get
            {                        
                return _gid;
            }                          
            set
            {                          
                _gid = value;
            }
        }
        /// <summary>
        /// 编码
        /// </summary>
        public string FRT
        {
            get
            {
                return _frt;
            }
            set
            {
                _frt = value;
            }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string FRTCNAME
        {
            get
            {
                return _frtcname;
            }                          
            set
            {
                _frtcname = value;
            }
        }

        /// <summary>
        /// EDI编码
        /// </summary>
        public string EDICODE
        {
            get
            {
                return _editcode;
            }
            set
            {
                _editcode = value;
            }
        }
    }
}
