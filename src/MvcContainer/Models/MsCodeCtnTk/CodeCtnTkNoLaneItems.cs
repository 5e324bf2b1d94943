/*
 * Defines a record derived from ModelObjectBillBody with a fixed TableName, a per-instance GUID
 * key and a LINKGID starting as "*". LANEGID and REMARKS carry ModelDB, while LANE and INPUTBYREF
 * do not. [JsonObject] serializes every public property.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System;

namespace CalbeRo.MvcContainer.Models.MsCodeCtnTk
{
    [JsonObject]
	public class CodeCtnTkNoLaneItems: ModelObjectBillBody
	{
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
        public CodeCtnTkNoLaneItems()
        {
            TableName = "Code_CtnTkNoLaneItems";
        }
        /// <summary>
        /// LANEGID is attributed and LANE is not, so only LANEGID is seen by ModelDB handling. Both
        /// start as empty strings and both travel in JSON.
        /// </summary>
        private string _LANEGID = "";
        [ModelDB]
		public string LANEGID
		{
			get{ return _LANEGID;}
			set{ _LANEGID = value;}
		}
        private string _LANE = "";
        public string LANE
		{
			get{ return _LANE;}
			set{ _LANE = value;}
		}
        private string _REMARKS ; 
		[ModelDB]
		public string REMARKS
		{
			get{ return _REMARKS;}
			set{ _REMARKS = value;}
		}
        private string _INPUTBY ; 
		/// <summary>
		/// INPUTBY and INPUTTIME use NotUpdate like the other record types here, and REMARKS starts
		/// null.
		/// </summary>
		[ModelDB( MDBType = ModelDBOprationType.NotUpdate)]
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
