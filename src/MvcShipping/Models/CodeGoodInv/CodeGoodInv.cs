/*
 * Holds one row of the code_goods_inv table as a ModelObjectBillHead subclass that Json.NET can
 * serialize. The constructor fixes the table name. GID is the one property marked as primary, with
 * Insert as its operation type, and every other property except GOOCODEDNAME carries a plain
 * ModelDBAttribute. All properties are simple get/set wrappers with defaults set in the field
 * initializers, so a fresh object already has a new key, a preset name, a zero tax rate and "0" in
 * its three flag fields.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.CodeGoodInv
{
    [JsonObject]
    public class CodeGoodInv : ModelObjectBillHead
    {
        /// <summary>
        /// A new GUID string is made for each instance, so two new objects get different keys
        /// unless one is overwritten by assignment.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        private string _GOODCODE = string.Empty;
        /// <summary>
        /// Unlike the other text fields, GOODNAME starts with a fixed non-empty name rather than an
        /// empty string.
        /// </summary>
        private string _GOODNAME = "代理运杂费";
        /// <summary>
        /// Backs GOOCODEDNAME, the only property in this class without ModelDBAttribute.
        /// </summary>
        private string _GOOCODEDNAME = string.Empty;
        private string _DESCRIP = string.Empty;
        /// <summary>
        /// The tax rate is a decimal that starts at 0, and this class places no range check on it.
        /// </summary>
        private decimal _TAXRATE = 0;
        private string _TAXNO = string.Empty;
        private string _TAXCLASS = string.Empty;
        private string _TAXCLASSNAME = string.Empty;
        private string _SPEC = string.Empty;
        private string _UNIT = string.Empty;
        /// <summary>
        /// ISTAXPRICE, ISUSEPREF and ISDEF keep flag values as strings, each starting at "0". No
        /// other value is defined or checked in this class.
        /// </summary>
        private string _ISTAXPRICE = "0";
        private string _ISUSEPREF = "0";
        private string _ISDEF = "0";
        private string _ZTAXTYPE = "";
        private string _DEFREMARK = "";

        public CodeGoodInv()
        {
            // TableName is set once here, and nothing else in the class changes it.
            this.TableName = "code_goods_inv";
        }
        /// <summary>
        /// This is the only property given IsPrimary and the Insert operation type.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        [ModelDBAttribute]
        public string GOODCODE
        {
            get { return _GOODCODE; }
            set { _GOODCODE = value; }
        }
        [ModelDBAttribute]
        public string GOODNAME
        {
            get { return _GOODNAME; }
            set { _GOODNAME = value; }
        }
        /// <summary>
        /// 标识
        /// </summary>
        public string GOOCODEDNAME
        {
            get { return _GOOCODEDNAME; }
            set { _GOOCODEDNAME = value; }
        }
        [ModelDBAttribute]
        public string DESCRIP
        {
            get { return _DESCRIP; }
            set { _DESCRIP = value; }
        }
        [ModelDBAttribute]
        public decimal TAXRATE
        {
            get { return _TAXRATE; }
            set { _TAXRATE = value; }
        }
        [ModelDBAttribute]
        public string TAXNO
        {
            get { return _TAXNO; }
            set { _TAXNO = value; }
        }
        [ModelDBAttribute]
        public string TAXCLASS
        {
            get { return _TAXCLASS; }
            set { _TAXCLASS = value; }
        }
        [ModelDBAttribute]
        public string TAXCLASSNAME
        {
            get { return _TAXCLASSNAME; }
            set { _TAXCLASSNAME = value; }
        }
        [ModelDBAttribute]
        public string SPEC
        {
            get { return _SPEC; }
            set { _SPEC = value; }
        }
        [ModelDBAttribute]
        public string UNIT
        {
            get { return _UNIT; }
            set { _UNIT = value; }
        }
        [ModelDBAttribute]
        public string ISTAXPRICE
        {
            get { return _ISTAXPRICE; }
            set { _ISTAXPRICE = value; }
        }
        [ModelDBAttribute]
        public string ISUSEPREF
        {
            get { return _ISUSEPREF; }
            set { _ISUSEPREF = value; }
        }
        [ModelDBAttribute]
        public string ISDEF
        {
            get { return _ISDEF; }
            set { _ISDEF = value; }
        }

        [ModelDBAttribute]
        public string ZTAXTYPE
        {
            get { return _ZTAXTYPE; }
            set { _ZTAXTYPE = value; }
        }
        [ModelDBAttribute]
        public string DEFREMARK
        {
            get { return _DEFREMARK; }
            set { _DEFREMARK = value; }
        }
    }
}
