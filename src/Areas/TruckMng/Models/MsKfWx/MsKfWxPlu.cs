/*
 * Holds one goods line of a bill stored in tMsKfWxPlu, keyed by BillNo and SerialNo together and
 * serialised by Newtonsoft.Json. Stored properties carry ModelDB attributes, while each _Ref
 * partner holds display text and has none. LyCount alone is flagged Input. Strings start empty and
 * numbers start at zero, except the tyre type pair, which starts at "0".
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.MsKfWx
{
    [JsonObject]
	public class MsKfWxPlu : ModelObjectBillBody
	{
		private string _billNo = string.Empty;
		private decimal _serialNo = 0;
		private string _pluCode = string.Empty;
		private string _pluCode_Ref = string.Empty;
		private string _pluName = string.Empty;
		private string _spec = string.Empty;
		private string _pcNo = string.Empty;
		/// <summary>
		/// Tyre type defaults to "0" here, whereas MsKfLyBody starts it at "*", so the two models
		/// differ for an unset tyre type.
		/// </summary>
		private string _tyreType= "0";
		private string _tyreType_Ref= "0";
		private string _tyrePos = string.Empty;
		private string _tyrePos_Ref = string.Empty;
		private string _unit = string.Empty;
		private decimal _price = 0;
		private decimal _lyCount = 0;
		private string _remark = string.Empty;
		private decimal _planMil = 0;


		public MsKfWxPlu()
		{
			this.TableName = "tMsKfWxPlu";
		}

        /// <summary>
        /// [ModelDB] is the same attribute as [ModelDBAttribute]; C# lets the Attribute suffix be
        /// dropped.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string BillNo
		{
			get { return this._billNo;}
            set { this._billNo = value; }
		}

        /// <summary>
        /// Primary together with BillNo, so one bill's lines are told apart by SerialNo.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public decimal SerialNo
		{
			get { return this._serialNo;}
            set { this._serialNo = value; }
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

		
        [ModelDBAttribute()]
        public string PluName
		{
			get { return this._pluName;}
            set { this._pluName = value; }
		}

		
        [ModelDBAttribute()]
        public string Spec
		{
			get { return this._spec;}
            set { this._spec = value; }
		}

		
        [ModelDBAttribute()]
        public string PcNo
		{
			get { return this._pcNo;}
            set { this._pcNo = value; }
		}

		
        [ModelDBAttribute()]
        public string TyreType
		{
			get { return this._tyreType;}
            set { this._tyreType = value; }
		}

		/// <summary>
		/// Starts equal to TyreType's default, so an unset line has matching code and label.
		/// </summary>
		public string TyreType_Ref
		{
			get { return this._tyreType_Ref;}
            set { this._tyreType_Ref = value; }
		}

		
        [ModelDBAttribute()]
        public string TyrePos
		{
			get { return this._tyrePos;}
            set { this._tyrePos = value; }
		}

		public string TyrePos_Ref
		{
			get { return this._tyrePos_Ref;}
            set { this._tyrePos_Ref = value; }
		}

		
        [ModelDBAttribute()]
        public string Unit
		{
			get { return this._unit;}
            set { this._unit = value; }
		}

		
        [ModelDBAttribute()]
        public decimal Price
		{
			get { return this._price;}
            set { this._price = value; }
		}

		
        /// <summary>
        /// The only property flagged ModelDBOprationType.Input; every other non-key column uses the
        /// default attribute.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Input)]
        public decimal LyCount
		{
			get { return this._lyCount;}
            set { this._lyCount = value; }
		}

		
        [ModelDBAttribute()]
        public string Remark
		{
			get { return this._remark;}
            set { this._remark = value; }
		}

		
        [ModelDBAttribute()]
        public decimal PlanMil
		{
			get { return this._planMil;}
            set { this._planMil = value; }
		}

		
    }
}
