/*
 * Maps one row of sys_update_sql, keyed by a GUID, holding a SQLVER string, an integer SORT, the
 * SQLTEXT body, REMARKS and entry details. INPUTBY and INPUTTIME are the only properties whose
 * attribute sets InsertNoUpdate, and INPUTBYREF has no ModelDBAttribute at all.
 */
using System; 
using HcUtility;
using HcUtility.Core;
using Newtonsoft.Json;
 
namespace CalbeRo.MvcShipping.Models.MsSysUpdateSql
{ 
    [JsonObject]
    public class SysUpdateSql : ModelObjectBillHead
    {
        public SysUpdateSql()
        {
            TableName = "sys_update_sql";
        }

        /// <summary>
        /// Every new instance gets a fresh GUID string as its key unless GID is assigned.
        /// </summary>
        private string _GID = System.Guid.NewGuid().ToString();

        [ModelDBAttribute(MDBType = ModelDBOprationType.InsertEqUpdatePrimaryKey, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        private string _SQLVER = "";

		[ModelDBAttribute()]
		public  string SQLVER
		{
			get{ return _SQLVER;}
			set{ _SQLVER = value;}
        }

        private int _SORT = 0;

		[ModelDBAttribute()]
		public  int SORT
		{
			get{ return _SORT;}
			set{ _SORT = value;}
        }

        private string _SQLTEXT = "";

		[ModelDBAttribute()]
		public  string SQLTEXT
		{
			get{ return _SQLTEXT;}
			set{ _SQLTEXT = value;}
        }

        private string _REMARKS = "";

		[ModelDBAttribute()]
		public  string REMARKS
		{
			get{ return _REMARKS;}
			set{ _REMARKS = value;}
        }

        
       /// <summary>
       /// INPUTBY, INPUTBYREF and INPUTTIME have no initializer and read null until set, unlike the
       /// other strings here, which start as "".
       /// </summary>
       private string _INPUTBY;

		[ModelDBAttribute(MDBType = ModelDBOprationType.InsertNoUpdate)]
		public  string INPUTBY
		{
			get{ return _INPUTBY;}
			set{ _INPUTBY = value;}
        }
        
        private string _INPUTBYREF;

		public  string INPUTBYREF
		{
			get{ return _INPUTBYREF;}
			set{ _INPUTBYREF = value;}
        }
        
       /// <summary>
       /// INPUTTIME is a string, so the class applies no time format or type.
       /// </summary>
       private string _INPUTTIME;

		[ModelDBAttribute(MDBType = ModelDBOprationType.InsertNoUpdate)]
		public  string INPUTTIME
		{
			get{ return _INPUTTIME;}
			set{ _INPUTTIME = value;}
        }
        
    }
} 
