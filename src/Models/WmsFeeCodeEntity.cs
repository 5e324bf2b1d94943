/*
 * Holds one row of fee data as private fields behind plain get/set properties. Every value passes
 * through unchanged, with no validation and no calculation, so unset members keep their CLR
 * defaults.
 */
using System;
namespace CalbeRo.Models
{
	/// <summary>
	/// 港杂费数据操作表 实体类
	/// </summary>
	[Serializable]
	public class WmsFeeCodeEntity
	{		
        /// <summary>
        /// The constructor sets nothing, so GID is null and the dates start at DateTime.MinValue
        /// until a caller assigns them.
        /// </summary>
        public WmsFeeCodeEntity()
		{}
		#region Model
		/// <summary>
		/// The class is marked [Serializable], so runtime serializers record these private field
		/// names. Renaming a field changes the serialized form.
		/// </summary>
		private string _gid;
		private int _feetype;
		private string _feename;
		private string _BSNO;
		private int _client;
		private string _unit;
		private string _currency;
		private decimal _unitprice;
		private decimal _exchangerate;
		private string _createuser;
		private DateTime _createtime;
		private string _modifieduser;
		private DateTime _modifiedtime;
		private string _remark;
		public string GID
		{
			set{ _gid=value;}
			get{return _gid;}
		}
		/// <summary>
		/// 0费用，1操作港杂费
		/// </summary>
		public int FEETYPE
		{
			set{ _feetype=value;}
			get{return _feetype;}
		}
		/// <summary>
		/// 费用名称
		/// </summary>
		public string FEENAME
		{
			set{ _feename=value;}
			get{return _feename;}
		}
		/// <summary>
		/// 关联订舱单号
		/// </summary>
		public string BSNO
		{
			set{ _BSNO=value;}
			get{return _BSNO;}
		}
		/// <summary>
		/// 客户猫客户
		/// </summary>
		public int CLIENT
		{
            get { return _client; }
            set { _client = value; }
		}
		/// <summary>
		/// 业务单号
		/// </summary>
		public string UNIT
		{
			set{ _unit=value;}
			get{return _unit;}
		}
		/// <summary>
		/// 货币
		/// </summary>
		public string CURRENCY
		{
			set{ _currency=value;}
			get{return _currency;}
		}
		/// <summary>
		/// 单价
		/// </summary>
		public decimal UNITPRICE
		{
			// UNITPRICE and EXCHANGERATE are stored separately, and nothing multiplies them. For
			// example, a price of 100 and a rate of 6.5 give 650 only if the caller does the math.
			set{ _unitprice=value;}
			get{return _unitprice;}
		}
		/// <summary>
		/// 汇率
		/// </summary>
		public decimal EXCHANGERATE
		{
			set{ _exchangerate=value;}
			get{return _exchangerate;}
		}
		/// <summary>
		/// 创建人
		/// </summary>
		public string CREATEUSER
		{
			set{ _createuser=value;}
			get{return _createuser;}
		}
		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CREATETIME
		{
			set{ _createtime=value;}
			get{return _createtime;}
		}
		/// <summary>
		/// 修改人
		/// </summary>
		public string MODIFIEDUSER
		{
			set{ _modifieduser=value;}
			get{return _modifieduser;}
		}
		/// <summary>
		/// 修改时间
		/// </summary>
		public DateTime MODIFIEDTIME
		{
			set{ _modifiedtime=value;}
			get{return _modifiedtime;}
		}
		/// <summary>
		/// 备注
		/// </summary>
		public string REMARK
		{
			set{ _remark=value;}
			get{return _remark;}
		}
		#endregion Model

	}
}
