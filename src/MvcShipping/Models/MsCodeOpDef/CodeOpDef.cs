/*
 * Holds one CODE_OPDEF row as a ModelObjectBillHead subclass that Json.NET can serialize. GID gets
 * a new GUID per instance and is marked primary with Insert as its operation type, while every
 * other field starts null. DEFVALUESTR, DEFVALUESTRDATE and DEFVALUESTRBOOL carry no
 * ModelDBAttribute, unlike the properties around them.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCodeOpDef
{
    [JsonObject]
    public class CodeOpDef : ModelObjectBillHead
    {
        /// <summary>
        /// These fields have no initializer, so they read as null until assigned. The other models
        /// in this set default to "" instead.
        /// </summary>
        private string _BSTYPE;
        private string _FIELDNAME;
        private string _DEFVALUE;
        private string _FIELDTYPE;
        private string _REMARKS;
        private string _DEFVALUESTR;
        private string _DEFVALUESTRDATE;
        private string _DEFVALUESTRBOOL;
        private string _CORPID;
        private string _GID = Guid.NewGuid().ToString();

        public CodeOpDef()
        {
            // The table name is set once in the constructor and not changed elsewhere in the
            // class.
            this.TableName = "CODE_OPDEF";
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        [ModelDBAttribute]
        public string BSTYPE
        {
            get { return _BSTYPE; }
            set { _BSTYPE = value; }
        }
        [ModelDBAttribute]
        public string FIELDNAME
        {
            get { return _FIELDNAME; }
            set { _FIELDNAME = value; }
        }
        [ModelDBAttribute]
        public string DEFVALUE
        {
            get { return _DEFVALUE; }
            set { _DEFVALUE = value; }
        }
        /// <summary>
        /// No code in this class fills DEFVALUESTR or the two properties after it from DEFVALUE or
        /// FIELDTYPE, so all three stay null until something assigns them.
        /// </summary>
        public string DEFVALUESTR
        {
            get { return _DEFVALUESTR; }
            set { _DEFVALUESTR = value; }
        }
        public string DEFVALUESTRDATE
        {
            get { return _DEFVALUESTRDATE; }
            set { _DEFVALUESTRDATE = value; }
        }
        public string DEFVALUESTRBOOL
        {
            get { return _DEFVALUESTRBOOL; }
            set { _DEFVALUESTRBOOL = value; }
        }
        [ModelDBAttribute]
        public string FIELDTYPE
        {
            get { return _FIELDTYPE; }
            set { _FIELDTYPE = value; }
        }
        [ModelDBAttribute]
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }
        [ModelDBAttribute]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
    }
}
