/*
 * Holds one air port record (ID, English and Chinese names, country and city) as a
 * ModelObjectBillHead, and its constructor sets the inherited TableName to code_air_port.
 * Properties tagged ModelDB sit beside two untagged strings, CODEANDNAME and CODEANDCNAME. Every
 * string field starts as an empty string rather than null.
 */
using System;
using System.Security.Cryptography;
using HcUtility.Core;
using Newtonsoft.Json;


namespace CalbeRo.MvcShipping.Models.CodeAirPort
{
    /// <summary>
    /// 实体类
    /// 
    /// </summary>
    [JsonObject]
    public class CodeAirPort : ModelObjectBillHead
    {
        /// <summary>
        /// Each new instance generates its own GUID string, so an object has a distinct key as soon
        /// as it is built; assigning GID replaces it.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        /// <summary>
        /// GID is the only property flagged IsPrimary with the InsertUpdateSelect operation type;
        /// the other tagged properties use the attribute's defaults.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.InsertUpdateSelect, IsPrimary = true)]
        public string GID
        {
            get { return this._GID; }
            set { this._GID = value; }
        }

        private string _PORTID = string.Empty;
        [ModelDB]
        public string PORTID
        {
            get { return this._PORTID; }
            set { this._PORTID = value; }
        }

        private string _PORTENAME = string.Empty;
        [ModelDB]
        public string PORTENAME
        {
            get { return this._PORTENAME; }
            set { this._PORTENAME = value; }
        }

        private string _PORTCNAME = string.Empty;
        [ModelDB]
        public string PORTCNAME
        {
            get { return this._PORTCNAME; }
            set { this._PORTCNAME = value; }
        }

        private string _CODEANDNAME = string.Empty;
        /// <summary>
        /// Carries no ModelDB attribute, unlike PORTENAME and PORTCNAME, and stays empty unless
        /// something assigns it; the same holds for CODEANDCNAME.
        /// </summary>
        public string CODEANDNAME
        {
            get { return this._CODEANDNAME; }
            set { this._CODEANDNAME = value; }
        }

        private string _CODEANDCNAME = string.Empty;
        public string CODEANDCNAME
        {
            get { return this._CODEANDCNAME; }
            set { this._CODEANDCNAME = value; }
        }

        private string _COUNTRY = string.Empty;
        [ModelDB]
        public string COUNTRY
        {
            get { return this._COUNTRY; }
            set { this._COUNTRY = value; }
        }

        private string _CITY = string.Empty;
        [ModelDB]
        public string CITY
        {
            get { return this._CITY; }
            set { this._CITY = value; }
        }

        #region 继承类
        /// <summary>
        /// 实例化时设置表名
        /// </summary>
        public CodeAirPort()
        {
            // Runs once per instance, so every CodeAirPort object reports code_air_port as its
            // TableName.
            this.TableName = "code_air_port";
        }
        #endregion

    }
}
