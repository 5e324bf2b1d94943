/*
 * Plain lookup row pairing an organisation code with its name and a combined label, with no base
 * class or attributes.
 */
namespace CalbeRo.Areas.TruckMng.Models.MsLsKcPc
{
    public class MsLsKcPcRefMsTruckOrg
	{
		/// <summary>
		/// Fields start as null, not string.Empty.
		/// </summary>
		private string _orgCode;
		private string _orgName;
		private string _codeAndName;

		public MsLsKcPcRefMsTruckOrg()
		{
		}

		public string OrgCode
		{
			get { return this._orgCode;}
			set { this._orgCode = value; }
		}

		public string OrgName
		{
			get { return this._orgName;}
			set { this._orgName = value; }
		}

		public string CodeAndName
		{
			get { return this._codeAndName;}
			set { this._codeAndName = value; }
		}

		
    }
}
