/*
 * Carries one record as read-write properties that each pass straight through to one private
 * field, with no validation and no derived values. Amounts are decimal, the year and month are
 * int, and the lock and audit details are separate fields. The empty constructor leaves strings
 * null, numbers 0, ISLOCK false and dates at DateTime.MinValue.
 */
namespace CalbeRo.Models
{
    /// <summary>
    /// [dbo.PRITEVIKFee字段]数据实体类
    /// </summary>
    public class JsonPriteVikFeeEntity
    {
		
		/// <summary>
		/// The nine numbered properties PriteVikFee1 to PriteVikFee9 wrap the first nine fields in the
		/// order they are declared here, from _gid through _remark. The number alone does not show
		/// which field is behind a property, so read the getter before using one. The fields after
		/// _remark have upper-case properties of their own.
		/// </summary>
		private string _gid;
		
		private string _clientname;
		
		private string _storagename;
		
		private string _areaname;
		
		/// <summary>
		/// _unitprice, _acreage and _arfee are independent decimals; no code here multiplies or
		/// checks them against each other, so _arfee does not follow changes to the other two.
		/// </summary>
		private decimal _unitprice;
		
		private decimal _acreage;
		
		private decimal _arfee;
		
		private string _unit;
		
		private string _remark;
		
		/// <summary>
		/// _feeyear and _feemonth are plain ints with no range check, so a month of 0 or 13 is
		/// stored as given; both start at 0.
		/// </summary>
		private int _feeyear;
		
		private int _feemonth;
		
		private decimal _apfee;
		
		/// <summary>
		/// Nothing in the class reads _islock, so the setters still accept changes while it is
		/// true, and LOCKTIME and LOCKUSER are not filled in when ISLOCK is set.
		/// </summary>
		private bool _islock;
		
		private System.DateTime _locktime;
		
		private string _lockuser;
		
		private string _createuser;
		
		private System.DateTime _createtime;
		
		/// <summary>
		/// MODIFIEDUSER and MODIFIEDTIME are not updated by any other setter; a change elsewhere
		/// leaves them as they were.
		/// </summary>
		private string _modifieduser;
		
		private System.DateTime _modifiedtime;
		
		
		public JsonPriteVikFeeEntity()
		{ }

		public string PriteVikFee1
		{
			get
			{
				return _gid;
			}
			set
			{
				_gid = value;
			}
		}
		
		public string PriteVikFee2
		{
			get
			{
				return _clientname;
			}
			set
			{
				_clientname = value;
			}
		}
		
		public string PriteVikFee3
		{
			get
			{
				return _storagename;
			}
			set
			{
				_storagename = value;
			}
		}
		
		public string PriteVikFee4
		{
			get
			{
				return _areaname;
			}
			set
			{
				_areaname = value;
			}
		}
		
		public decimal PriteVikFee5
		{
			get
			{
				return _unitprice;
			}
			set
			{
				_unitprice = value;
			}
		}
		
		public decimal PriteVikFee6
		{
			get
			{
				return _acreage;
			}
			set
			{
				_acreage = value;
			}
		}
		
		public decimal PriteVikFee7
		{
			get
			{
				return _arfee;
			}
			set
			{
				_arfee = value;
			}
		}
		
		public string PriteVikFee8
		{
			get
			{
				return _unit;
			}
			set
			{
				_unit = value;
			}
		}
		
		public string PriteVikFee9
		{
			get
			{
				return _remark;
			}
			set
			{
				_remark = value;
			}
		}
		
		public int FEEYEAR
		{
			get
			{
				return _feeyear;
			}
			set
			{
				_feeyear = value;
			}
		}
		
		public int FEEMONTH
		{
			get
			{
				return _feemonth;
			}
			set
			{
				_feemonth = value;
			}
		}
		
		public decimal APFEE
		{
			get
			{
				return _apfee;
			}
			set
			{
				_apfee = value;
			}
		}
		
		public bool ISLOCK
		{
			get
			{
				return _islock;
			}
			set
			{
				_islock = value;
			}
		}
		
		public System.DateTime LOCKTIME
		{
			get
			{
				return _locktime;
			}
			set
			{
				_locktime = value;
			}
		}
		
		public string LOCKUSER
		{
			get
			{
				return _lockuser;
			}
			set
			{
				_lockuser = value;
			}
		}
		
		public string CREATEUSER
		{
			get
			{
				return _createuser;
			}
			set
			{
				_createuser = value;
			}
		}
		
		public System.DateTime CREATETIME
		{
			get
			{
				return _createtime;
			}
			set
			{
				_createtime = value;
			}
		}
		
		public string MODIFIEDUSER
		{
			get
			{
				return _modifieduser;
			}
			set
			{
				_modifieduser = value;
			}
		}
		
		public System.DateTime MODIFIEDTIME
		{
			get
			{
				return _modifiedtime;
			}
			set
			{
				_modifiedtime = value;
			}
		}
		
	}
}
