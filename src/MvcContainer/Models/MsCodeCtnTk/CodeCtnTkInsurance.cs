/*
 * Defines a record derived from ModelObjectBillBody whose constructor fixes TableName. It has a
 * per-instance GUID key, a LINKGID starting as "*", and string properties with plain accessors.
 * BEGINDATE and INPUTBYREF lack the ModelDB attribute, and the rest carry it, with NotUpdate on
 * LINKGID, INPUTBY and INPUTTIME.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System;

namespace CalbeRo.MvcContainer.Models.MsCodeCtnTk
{
    [JsonObject]
	public class CodeCtnTkInsurance: ModelObjectBillBody
	{
		/// <summary>
		/// Each new instance gets its own GUID, and deserialization overwrites it only when the
		/// JSON includes GID.
		/// </summary>
		private string _GID = System.Guid.NewGuid().ToString();
		[ModelDB(MDBType = ModelDBOprationType.UpdateDel,IsPrimary=true)]
		public string GID
		{
			get{ return _GID;}
			set{ _GID = value;}
		}
        private string _LINKGID = "*";
        [ModelDB(MDBType = ModelDBOprationType.NotUpdate)]
		public string LINKGID
		{
			get{ return _LINKGID;}
			set{ _LINKGID = value;}
		}
        public CodeCtnTkInsurance()
        {
            TableName = "CodeCtnTk_Insurance";
        }
        /// <summary>
        /// BSNO, ENDDATE and CORPSNAME start as empty strings, while INPUTBY and INPUTTIME start
        /// null.
        /// </summary>
        private string _BSNO = ""; 
		[ModelDB]
		public string BSNO
		{
			get{ return _BSNO;}
			set{ _BSNO = value;}
		}
        /// <summary>
        /// Start of the policy period, stored alongside ENDDATE.
        /// </summary>
        private string _BEGINDATE = "";
        /// <summary>
        /// BEGINDATE carries no ModelDB attribute, unlike ENDDATE below, but both start empty and
        /// both serialize to JSON.
        /// </summary>
        public string BEGINDATE
		{
			get{ return _BEGINDATE;}
			set{ _BEGINDATE = value;}
		}
        private string _ENDDATE = ""; 
		[ModelDB]
		public string ENDDATE
		{
			get{ return _ENDDATE;}
			set{ _ENDDATE = value;}
		}
        private string _CORPSNAME = ""; 
		[ModelDB]
		public string CORPSNAME
		{
			get{ return _CORPSNAME;}
			set{ _CORPSNAME = value;}
		}
        private string _REMARKS ; 
        private string _INPUTBY ; 
		[ModelDB ( MDBType = ModelDBOprationType.NotUpdate)]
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
		[ModelDB( MDBType = ModelDBOprationType.NotUpdate)]
		public string INPUTTIME
		{
			get{ return _INPUTTIME;}
			set{ _INPUTTIME = value;}
		}
	
	}
}
