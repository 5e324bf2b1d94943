/*
 * Defines a record derived from ModelObjectBillBody whose constructor fixes TableName. It has a
 * GUID primary key and a LINKGID that starts as "*", and its properties wrap backing fields with
 * plain accessors. DEPOTDATE and INPUTBYREF carry no ModelDB attribute, and every other property
 * does. LINKGID, INPUTBY and INPUTTIME use NotUpdate. [JsonObject] exposes all public properties
 * to Newtonsoft serialization.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System;

namespace CalbeRo.MvcContainer.Models.MsCodeCtnTk
{
    [JsonObject]
	public class CodeCtnTkInspect: ModelObjectBillBody
	{
		private string _GID = System.Guid.NewGuid().ToString();
		[ModelDB(MDBType = ModelDBOprationType.UpdateDel,IsPrimary=true)]
		public string GID
		{
			get{ return _GID;}
			set{ _GID = value;}
		}
        /// <summary>
        /// LINKGID starts as "*" rather than null, so a record deserialized from JSON lacking
        /// LINKGID keeps "*".
        /// </summary>
        private string _LINKGID = "*";
        [ModelDB(MDBType = ModelDBOprationType.NotUpdate)]
		public string LINKGID
		{
			get{ return _LINKGID;}
			set{ _LINKGID = value;}
		}
        public CodeCtnTkInspect()
        {
            TableName = "CodeCtnTk_Inspect";
        }
        /// <summary>
        /// DEPOT, DEPOTDATE and INSPECTDATE start as empty strings, while INSPECTCORP and both
        /// currency strings start as null, so readers must handle both empty and null.
        /// </summary>
        private string _DEPOT = ""; 
		[ModelDB]
		public string DEPOT
		{
			get{ return _DEPOT;}
			set{ _DEPOT = value;}
		}
        private string _DEPOTDATE = "";
        public string DEPOTDATE
		{
			get{ return _DEPOTDATE;}
			set{ _DEPOTDATE = value;}
		}
        private string _INSPECTDATE = ""; 
		[ModelDB]
		public string INSPECTDATE
		{
			get{ return _INSPECTDATE;}
			set{ _INSPECTDATE = value;}
		}
        /// <summary>
        /// CYCLE, DEPOTAMOUNT and INSPECTAMOUNT are decimals defaulting to 0m. An untouched record
        /// therefore holds DEPOTAMOUNT 0 with DEPOTCURRENCY null.
        /// </summary>
        private decimal _CYCLE ; 
		[ModelDB]
		public decimal CYCLE
		{
			get{ return _CYCLE;}
			set{ _CYCLE = value;}
		}
        private string _INSPECTCORP ; 
		[ModelDB]
		public string INSPECTCORP
		{
			get{ return _INSPECTCORP;}
			set{ _INSPECTCORP = value;}
		}
        private decimal _DEPOTAMOUNT ; 
		[ModelDB]
		public decimal DEPOTAMOUNT
		{
			get{ return _DEPOTAMOUNT;}
			set{ _DEPOTAMOUNT = value;}
		}
        private string _DEPOTCURRENCY ; 
		[ModelDB]
		public string DEPOTCURRENCY
		{
			get{ return _DEPOTCURRENCY;}
			set{ _DEPOTCURRENCY = value;}
		}
        private decimal _INSPECTAMOUNT ; 
		[ModelDB]
		public decimal INSPECTAMOUNT
		{
			get{ return _INSPECTAMOUNT;}
			set{ _INSPECTAMOUNT = value;}
		}
        private string _INSPECTCURRENCY ; 
		[ModelDB]
		public string INSPECTCURRENCY
		{
			get{ return _INSPECTCURRENCY;}
			set{ _INSPECTCURRENCY = value;}
		}
        private string _INPUTBY ; 
		[ModelDB(MDBType = ModelDBOprationType.NotUpdate)]
		public string INPUTBY
		{
			get{ return _INPUTBY;}
			set{ _INPUTBY = value;}
		}
        private string _INPUTBYREF ; 
		
		public string INPUTBYREF
		{
			get{ return _INPUTBYREF;}
			set{ _INPUTBYREF = value;}
		}
        private string _INPUTTIME ; 
		[ModelDB(MDBType = ModelDBOprationType.NotUpdate)]
		public string INPUTTIME
		{
			get{ return _INPUTTIME;}
			set{ _INPUTTIME = value;}
		}
	
	}
}
