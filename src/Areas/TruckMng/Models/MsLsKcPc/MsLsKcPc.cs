/*
 * Holds one stock row stored in tMsLsKcPc, keyed by SerialNo alone and built on ModelObjectBase
 * rather than the bill-line base. OrgCode, CkCode, PluCode and PluType each pair a flagged code
 * property with an unflagged _Ref display text. Spec and Unit are flagged Input, and JhCount is
 * the only numeric field besides the key.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.MsLsKcPc
{
    /// <summary>
    /// Default [JsonObject] serialisation includes the unflagged _Ref properties alongside the
    /// stored ones.
    /// </summary>
    [JsonObject]
	public class MsLsKcPc : ModelObjectBase
    {
		private decimal _serialNo = 0;
		private string _orgCode = string.Empty;
		private string _orgCode_Ref = string.Empty;
		private string _ckCode = string.Empty;
		private string _ckCode_Ref = string.Empty;
		private string _pluCode = string.Empty;
		private string _pluCode_Ref = string.Empty;
		private string _spec = string.Empty;
		private string _unit = string.Empty;
		private string _pcNo = string.Empty;
		private string _pluType = string.Empty;
		private string _pluType_Ref = string.Empty;
		private decimal _jhCount = 0;


		public MsLsKcPc()
		{
			this.TableName = "tMsLsKcPc";
		}

        /// <summary>
        /// The single primary key; unlike the bill-line models there is no BillNo to pair it with.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public decimal SerialNo
		{
			get { return this._serialNo;}
            set { this._serialNo = value; }
		}

		
        [ModelDBAttribute()]
        public string OrgCode
		{
			get { return this._orgCode;}
            set { this._orgCode = value; }
		}

		public string OrgCode_Ref
		{
			get { return this._orgCode_Ref;}
            set { this._orgCode_Ref = value; }
		}

		
        [ModelDBAttribute()]
        public string CkCode
		{
			get { return this._ckCode;}
            set { this._ckCode = value; }
		}

		public string CkCode_Ref
		{
			get { return this._ckCode_Ref;}
            set { this._ckCode_Ref = value; }
		}

		
        [ModelDBAttribute()]
        public string PluCode
		{
			get { return this._pluCode;}
            set { this._pluCode = value; }
		}

		public string PluCode_Ref
		{
			get { return this._pluCode_Ref;}
            set { this._pluCode_Ref = value; }
		}

		
        /// <summary>
        /// Spec and Unit are the only Input-flagged properties here, while the other columns use
        /// the default attribute.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Input)]
        public string Spec
		{
			get { return this._spec;}
            set { this._spec = value; }
		}

		
        [ModelDBAttribute(MDBType = ModelDBOprationType.Input)]
        public string Unit
		{
			get { return this._unit;}
            set { this._unit = value; }
		}

		
        /// <summary>
        /// PcNo is stored as a plain string with no _Ref partner.
        /// </summary>
        [ModelDBAttribute()]
        public string PcNo
		{
			get { return this._pcNo;}
            set { this._pcNo = value; }
		}

		
        [ModelDBAttribute()]
        public string PluType
		{
			get { return this._pluType;}
            set { this._pluType = value; }
		}

		public string PluType_Ref
		{
			get { return this._pluType_Ref;}
            set { this._pluType_Ref = value; }
		}

		
        [ModelDBAttribute()]
        public decimal JhCount
		{
			get { return this._jhCount;}
            set { this._jhCount = value; }
		}

		
    }
}
