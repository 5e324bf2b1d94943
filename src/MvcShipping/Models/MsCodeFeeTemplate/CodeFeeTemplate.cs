/*
 * Describes a fee template head: operation and fee type codes, name, description, remark, creator,
 * company and public flag, with the inherited TableName set to code_fee_template.
 * CodeFeeTemplateDetail, in the same namespace, returns TEMPLATEID as its bill-number field name.
 * The untagged *REF strings (OPTYPEREF, FEETYPEREF, CREATEUSERREF) sit beside the tagged values
 * they are named after. Unlike most sibling models, the string fields here have no initializer and
 * start as null.
 */
using System;
using System.Security.Cryptography;
using HcUtility.Core;
using Newtonsoft.Json;


namespace CalbeRo.MvcShipping.Models.MsCodeFeeTemplate
{
    /// <summary>
    /// 实体类
    /// 
    /// </summary>
    [JsonObject]
    public class CodeFeeTemplate : ModelObjectBillHead
    {
                 
        /// <summary>
        /// A GUID string is generated per instance, so a new template has a key at construction;
        /// set GID explicitly to work with an existing one.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        [ModelDB(MDBType = ModelDBOprationType.InsertUpdateSelect, IsPrimary = true)]
        public string GID
        {
            get { return this._GID; }
            set { this._GID = value; }
        }

        /// <summary>
        /// OPTYPE and FEETYPE are ints that default to 0; their untagged OPTYPEREF and FEETYPEREF
        /// strings are separate fields and are not filled from them here.
        /// </summary>
        private int _OPTYPE;
        [ModelDB]
        public int OPTYPE
        {
            get { return this._OPTYPE; }
            set { this._OPTYPE = value; }
        }

        private int _FEETYPE;
        [ModelDB]
        public int FEETYPE
        {
            get { return this._FEETYPE; }
            set { this._FEETYPE = value; }
        }

        private string _OPTYPEREF;
        public string OPTYPEREF
        {
            get { return this._OPTYPEREF; }
            set { this._OPTYPEREF = value; }
        }

        private string _FEETYPEREF;
        public string FEETYPEREF
        {
            get { return this._FEETYPEREF; }
            set { this._FEETYPEREF = value; }
        }

        private string _NAME;
        [ModelDB]
        public string NAME
        {
            get { return this._NAME; }
            set { this._NAME = value; }
        }

        private string _DESCRIPTION;
        [ModelDB]
        public string DESCRIPTION
        {
            get { return this._DESCRIPTION; }
            set { this._DESCRIPTION = value; }
        }

        /// <summary>
        /// Backing field for the REMARK property declared further down; the field and property
        /// names differ, so search for REMARK when tracing reads and writes of this value.
        /// </summary>
        private string _REMARKS;

        private string _CREATEUSER;
        [ModelDB]
        public string CREATEUSER
        {
            get { return this._CREATEUSER; }
            set { this._CREATEUSER = value; }
        }

        private string _CREATEUSERREF;
        public string CREATEUSERREF
        {
            get { return this._CREATEUSERREF; }
            set { this._CREATEUSERREF = value; }
        }

        private string _CORPID;
        [ModelDB]
        public string CORPID
        {
            get { return this._CORPID; }
            set { this._CORPID = value; }
        }

        /// <summary>
        /// ISPUBLIC is a string, not a bool, and starts as null, so any check against it must
        /// handle null and the exact text stored.
        /// </summary>
        private string _ISPUBLIC;
        [ModelDB]
        public string ISPUBLIC
        {
            get { return this._ISPUBLIC; }
            set { this._ISPUBLIC = value; }
        }

        /// <summary>
        /// Taken from the local clock when the object is built, not when it is saved; overwrite it
        /// to keep a row's real creation time.
        /// </summary>
        private DateTime _CREATETIME = DateTime.Now;
        [ModelDB]
        public DateTime CREATETIME
        {
            get { return this._CREATETIME; }
            set { this._CREATETIME = value; }
        }

        /// <summary>
        /// Exposes _REMARKS under the name REMARK, and it is this property, not the field, that
        /// carries the ModelDB tag.
        /// </summary>
        [ModelDB]
        public string REMARK
        {
            get { return this._REMARKS; }
            set { this._REMARKS = value; }
        }

        public CodeFeeTemplate()
        {
            // Sets the inherited TableName to code_fee_template for every instance.
            this.TableName = "code_fee_template";
        }

    }
}
