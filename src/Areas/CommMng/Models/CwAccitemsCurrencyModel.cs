/*
 * Holds one currency entry tied to another record through LINKGID, and is marked for JSON
 * serialization by JsonObject. Each new instance starts with a fresh GUID, the current local time,
 * and empty rather than null strings.
 */
using System;
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{	
	[JsonObject]
	public class CwAccitemsCurrencyModel
	{
		/// <summary>
		/// A deserialized or assigned GID replaces this generated one.
		/// </summary>
		private string _gid = System.Guid.NewGuid().ToString();
		private string _linkgid = "";
		private string _currency = "";
		private string _corpid = "";
		private string _createuser = "";
		private DateTime _createtime = DateTime.Now;
		
		public string GID 
		{ 
			get{ return _gid; }
			set{ _gid = value; }
		}
		public string LINKGID
		{ 
			get{ return _linkgid; }
			set{ _linkgid = value; }
		}
        public string CURRENCY
		{ 
			get{ return _currency; }
			set{ _currency = value; }
		}
		public string CORPID
		{ 
			get{ return _corpid; }
			set{ _corpid = value; }
		}
		public string CREATEUSER
		{ 
			get{ return _createuser; }
			set{ _createuser = value; }
		}
		public DateTime CREATETIME
		{ 
			get{ return _createtime; }
			set{ _createtime = value; }
		}		
	}
}
