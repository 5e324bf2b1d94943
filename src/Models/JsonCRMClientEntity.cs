/*
 * Two plain data holders: a group that wraps a list of client entries, and the entry itself, whose
 * six numbered string properties each just read and write one private field with no checks.
 */
using System.Collections.Generic;
using System.Web;

namespace CalbeRo.Models
{
    public class JsonCRMClientGroupEntity
    {
        /// <summary>
        /// Stays null until assigned, because the constructor creates no list.
        /// </summary>
        private List<JsonCRMClientEntity> _json_CRMClient_entities;
        public JsonCRMClientGroupEntity()
        {
        }

        public List<JsonCRMClientEntity> JsonCRMClientEntities
        {
            get { return _json_CRMClient_entities; }
            set { _json_CRMClient_entities = value; }
        }
    }
    public class JsonCRMClientEntity
    {
        private string _gid;
        private string _code_name;
        private string _short_name;
        private string _description;
        private string _FARCODE;
        private string _FAPCODE;
        public JsonCRMClientEntity()
        {
        }

        /// <summary>
        /// CRMClient1 to CRMClient6 map in order to _gid, _code_name, _short_name, _description,
        /// _FARCODE and _FAPCODE, and all of them start null.
        /// </summary>
        public string CRMClient1
        {
            get { return _gid; }
            set { _gid = value; }
        }

        public string CRMClient2
        {
            get { return _code_name; }
            set { _code_name = value; }
        }

        public string CRMClient3
        {
            get { return _short_name; }
            set { _short_name = value; }
        }

        public string CRMClient4
        {
            get { return _description; }
            set { _description = value; }
        }
        public string CRMClient5
        {
            get { return _FARCODE; }
            set { _FARCODE = value; }
        }
        public string CRMClient6
        {
            get { return _FAPCODE; }
            set { _FAPCODE = value; }
        }

    }
}
