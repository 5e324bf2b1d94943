/*
 * Plain data holder for one line of a client quotation. Each property reads and writes its own
 * private field without checks, so any value, null included, is stored as given.
 */
using System;

namespace CalbeRo.Models
{
	/// <summary>
	/// CRM_CLIENTQUOTATIONDETAIL:实体类
	/// </summary>
	public partial class CRMClientQuotationDetailEntity
	{
		/// <summary>
		/// The empty constructor assigns nothing. String properties start as null, UNITPRICE as 0,
		/// and both DateTime properties as DateTime.MinValue until a caller sets them.
		/// </summary>
		public CRMClientQuotationDetailEntity()
		{}
		#region Model
		private string _gid;
		/// <summary>
		/// Holds the quotation's key as text; nothing here checks that it matches an existing
		/// quotation.
		/// </summary>
		private string _linkgid;
		private string _feetype;
		private string _feename;
		private string _unit;
		/// <summary>
		/// Decimal keeps the price exact in base ten, so adding unit prices does not pick up binary
		/// rounding error.
		/// </summary>
		private decimal _unitprice;
		private string _currency;
		private string _carrier;
		private string _remark;
		private string _createuser;
		private DateTime _createtime;
		private string _modifieduser;
		private DateTime _modifiedtime;
		/// <summary>
		/// 唯一标识
		/// </summary>
		public string GID
		{
			set{ _gid=value;}
			get{return _gid;}
		}
		/// <summary>
		/// 报价表主键
		/// </summary>
		public string LINKGID
		{
			set{ _linkgid=value;}
			get{return _linkgid;}
		}
		/// <summary>
		/// 项目类别
		/// </summary>
		public string FEETYPE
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
		/// 计费单位
		/// </summary>
		public string UNIT
		{
			set{ _unit=value;}
			get{return _unit;}
		}
		/// <summary>
		/// 单价
		/// </summary>
		public decimal UNITPRICE
		{
			set{ _unitprice=value;}
			get{return _unitprice;}
		}
		/// <summary>
		/// 币种
		/// </summary>
		public string CURRENCY
		{
			set{ _currency=value;}
			get{return _currency;}
		}
		/// <summary>
		/// 约定船公司
		/// </summary>
		public string CARRIER
		{
			set{ _carrier=value;}
			get{return _carrier;}
		}
		/// <summary>
		/// 备注
		/// </summary>
		public string REMARK
		{
			set{ _remark=value;}
			get{return _remark;}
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
		/// The modifier name and time are set separately from the create fields and have their own
		/// null and DateTime.MinValue starting values.
		/// </summary>
		public string MODIFIEDUSER
		{
			set{ _modifieduser=value;}
			get{return _modifieduser;}
		}
		public DateTime MODIFIEDTIME
		{
			set{ _modifiedtime=value;}
			get{return _modifiedtime;}
		}
		#endregion Model

	}
}
