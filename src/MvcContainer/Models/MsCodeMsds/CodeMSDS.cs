/*
 * Holds one row of the code_msds table as a Newtonsoft [JsonObject] model, with the constructor
 * setting the TableName inherited from ModelObjectBillHead. Each column is a private field behind
 * a plain get/set property, and no property validates or converts what it stores. ModelDB
 * attributes mark GID as the primary key with IN_UP_SE. They mark the INPUTBY, INPUTTIME and
 * COMPANYID input columns with IN_US and give the descriptive columns the default. INPUTBYREF and
 * GOODNAMEANDCNAME have no attribute. Every column except ISPOLLUTEOCEAN is a string.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcContainer.Models.MsCodeMsds
{
    /// <summary>
    /// 表:code_msds
    /// </summary>
    [JsonObject]
    public class CodeMSDS :ModelObjectBillHead
    {
         /// <summary>
         /// Each new instance gets a fresh GUID string from Guid.ToString(), so an object built in
         /// code already has a key. The GID setter replaces it, for example when JSON carrying an
         /// existing GID is deserialized.
         /// </summary>
         private string _GID = System.Guid.NewGuid().ToString();
         private string _GOODNAME;
        private string _TRADEGOODSNAME;
        private string _CHEMICALGOODSNAME;
        private string _CHEMICALCGOODSNAME;
        private string _CASNO;
        private string _UNNO;
        private string _DCLASS;
        private string _SDCLASS;
        private string _PACKINGGROUP;
        /// <summary>
        /// This is the only non-string column, so it starts false and can never be null; a value
        /// that was never set and an explicit false look the same.
        /// </summary>
        private bool _ISPOLLUTEOCEAN;
        /// <summary>
        /// The point columns are held as text, so units and number formats are whatever the caller
        /// stores; nothing here parses or compares them.
        /// </summary>
        private string _MELTINGPOINTB;
        private string _BOILINGPOINTB;
        private string _FLASHPOINTB;
        private string _MELTINGPOINTE;
        private string _BOILINGPOINTE;
        private string _FLASHPOINTE;
        private string _DENSITY;
        private string _PH;
        private string _STABILITY;
        private string _REACTIVE;
        private string _IMDG;
        private string _REMARKS;
        private string _INPUTBY;
        private string _INPUTBYREF;
        /// <summary>
        /// This is a string rather than a DateTime, so its format is decided entirely by whoever
        /// fills it in.
        /// </summary>
        private string _INPUTTIME;
        private string _COMPANYID;
        private string _GOODNAMEANDCNAME;

        public CodeMSDS()
        {
           // Setting this in the constructor means every instance, however it is created, carries
           // the code_msds name.
           this.TableName  = "code_msds";
        }
        #region Model 字段
        /// <summary>
        /// This is the only property marked IsPrimary; together with the per-instance GUID default,
        /// it identifies the row.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.IN_UP_SE, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDB()]
        public string GOODNAME
        {
            get { return _GOODNAME; }
            set { _GOODNAME = value; }
        }

        [ModelDB()]
        public string TRADEGOODSNAME
        {
            get { return _TRADEGOODSNAME; }
            set { _TRADEGOODSNAME = value; }
        }

        [ModelDB()]
        public string CHEMICALGOODSNAME
        {
            get { return _CHEMICALGOODSNAME; }
            set { _CHEMICALGOODSNAME = value; }
        }

        [ModelDB()]
        public string CHEMICALCGOODSNAME
        {
            get { return _CHEMICALCGOODSNAME; }
            set { _CHEMICALCGOODSNAME = value; }
        }

        [ModelDB()]
        public string CASNO
        {
            get { return _CASNO; }
            set { _CASNO = value; }
        }

        [ModelDB()]
        public string UNNO
        {
            get { return _UNNO; }
            set { _UNNO = value; }
        }

        [ModelDB()]
        public string DCLASS
        {
            get { return _DCLASS; }
            set { _DCLASS = value; }
        }

        [ModelDB()]
        public string SDCLASS
        {
            get { return _SDCLASS; }
            set { _SDCLASS = value; }
        }

        [ModelDB()]
        public string PACKINGGROUP
        {
            get { return _PACKINGGROUP; }
            set { _PACKINGGROUP = value; }
        }

        [ModelDB()]
        public bool ISPOLLUTEOCEAN
        {
            get { return _ISPOLLUTEOCEAN; }
            set { _ISPOLLUTEOCEAN = value; }
        }

        [ModelDB()]
        public string MELTINGPOINTB
        {
            get { return _MELTINGPOINTB; }
            set { _MELTINGPOINTB = value; }
        }

        [ModelDB()]
        public string BOILINGPOINTB
        {
            get { return _BOILINGPOINTB; }
            set { _BOILINGPOINTB = value; }
        }

        [ModelDB()]
        public string FLASHPOINTB
        {
            get { return _FLASHPOINTB; }
            set { _FLASHPOINTB = value; }
        }

        [ModelDB()]
        public string MELTINGPOINTE
        {
            get { return _MELTINGPOINTE; }
            set { _MELTINGPOINTE = value; }
        }

        [ModelDB()]
        public string BOILINGPOINTE
        {
            get { return _BOILINGPOINTE; }
            set { _BOILINGPOINTE = value; }
        }

        [ModelDB()]
        public string FLASHPOINTE
        {
            get { return _FLASHPOINTE; }
            set { _FLASHPOINTE = value; }
        }

        [ModelDB()]
        public string DENSITY
        {
            get { return _DENSITY; }
            set { _DENSITY = value; }
        }

        [ModelDB()]
        public string PH
        {
            get { return _PH; }
            set { _PH = value; }
        }

        [ModelDB()]
        public string STABILITY
        {
            get { return _STABILITY; }
            set { _STABILITY = value; }
        }

        [ModelDB()]
        public string REACTIVE
        {
            get { return _REACTIVE; }
            set { _REACTIVE = value; }
        }

        [ModelDB()]
        public string IMDG
        {
            get { return _IMDG; }
            set { _IMDG = value; }
        }

        [ModelDB()]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }

        /// <summary>
        /// INPUTBY, INPUTTIME and COMPANYID share MDBType IN_US instead of the default used by the
        /// descriptive columns, which sets them apart as a group for the ModelDB handling.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.IN_US)]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }

        /// <summary>
        /// Unlike the input columns around it, this has no ModelDB attribute, but as a public
        /// property of a [JsonObject] class it still appears in JSON.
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

        [ModelDB(MDBType = ModelDBOprationType.IN_US)]
        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }

        /// <summary>
        /// This also has no ModelDB attribute. Nothing in this class fills it from GOODNAME or
        /// CHEMICALCGOODSNAME, so it holds only what a caller assigns.
        /// </summary>
        public string GOODNAMEANDCNAME
        {
            get { return _GOODNAMEANDCNAME; }
            set { _GOODNAMEANDCNAME = value; }
        }

        #endregion
    }
}
