/*
 * Holds one row of the code_msds_factry table as a ModelObjectBillBody, with the constructor
 * setting the inherited TableName. Each column is a plain get/set property over a private field.
 * GID is a new GUID per instance and is the IsPrimary key. MSDSID, INPUTBY and INPUTTIME carry
 * MDBType IN_US, and INPUTBYREF has no ModelDB attribute. No property validates or transforms its
 * value.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcContainer.Models.MsCodeMsds
{
    /// <summary>
    /// 表:code_msds_factry
    /// </summary>
    [JsonObject]
    public class CodeMSDSFactry : ModelObjectBillBody
    {
        private string _GID = System.Guid.NewGuid().ToString();
        /// <summary>
        /// MSDSID starts as the literal "*" rather than null, so an object created without
        /// assigning it still carries that value to anything that reads it.
        /// </summary>
        private string _MSDSID = "*";
        /// <summary>
        /// The factory, customer and consignee strings default to empty, while REMARKS, LINKTEL,
        /// SALE and the input fields default to null. Code reading a fresh object must therefore
        /// handle both empty and null.
        /// </summary>
        private string _FACTORYNAME = "";
        private string _CUSTOMERNAME = "";
        private string _FACTORYADDR = "";
        private string _CONSIGNEE = "";
        private string _CONSIGNEEADDR = "";
        private string _INPUTBY;
        private string _INPUTBYREF;
        private string _INPUTTIME;
        private string _CONSIGNEECTNHISTRY = "";
        private string _REMARKS;
        private string _LINKTEL;
private string _SALE;

        public CodeMSDSFactry()
        {
            this.TableName = "code_msds_factry";
        }
        #region Model 字段
        /// <summary>
        /// As in the other code_msds models, this is the sole IsPrimary property, and it is already
        /// filled by the GUID default.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.IN_UP_SE, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDB(MDBType = ModelDBOprationType.IN_US)]
        public string MSDSID
        {
            get { return _MSDSID; }
            set { _MSDSID = value; }
        }

        [ModelDB()]
        public string FACTORYNAME
        {
            get { return _FACTORYNAME; }
            set { _FACTORYNAME = value; }
        }

        [ModelDB()]
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }

        [ModelDB()]
        public string FACTORYADDR
        {
            get { return _FACTORYADDR; }
            set { _FACTORYADDR = value; }
        }

        [ModelDB()]
        public string CONSIGNEE
        {
            get { return _CONSIGNEE; }
            set { _CONSIGNEE = value; }
        }

        [ModelDB()]
        public string CONSIGNEEADDR
        {
            get { return _CONSIGNEEADDR; }
            set { _CONSIGNEEADDR = value; }
        }

        [ModelDB()]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }

        [ModelDB(MDBType = ModelDBOprationType.IN_US)]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }

        /// <summary>
        /// This has no ModelDB attribute, but as a public property of a [JsonObject] class it is
        /// still part of the JSON.
        /// </summary>
        public string INPUTBYREF
        {
            get { return _INPUTBYREF; }
            set { _INPUTBYREF = value; }
        }

        [ModelDB(MDBType = ModelDBOprationType.IN_US)]
        public string INPUTTIME
        {
            get { return _INPUTTIME; }
            set { _INPUTTIME = value; }
        }

        [ModelDB()]
        public string LINKTEL
        {
            get { return _LINKTEL; }
            set { _LINKTEL = value; }
        }

        [ModelDB()]
        public string SALE
        {
            get { return _SALE; }
            set { _SALE = value; }
        }

        #endregion
    }
}
