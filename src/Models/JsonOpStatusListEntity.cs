/*
 * Carries ten status values through ten numbered properties, OpStatusList1 to OpStatusList10, each
 * a direct pass-through to one private field. The numbers do not follow the field declaration
 * order, so the getter is the only reliable guide to which field a number reads.
 */
namespace CalbeRo.Models
{
    /// <summary>
    /// [dbo.OP_STATUSLIST字段]数据实体类
    /// </summary>
    public class JsonOpStatusListEntity
    {
		
		private string _ST_ID;
		
		/// <summary>
		/// _BSNO is declared second but is exposed as OpStatusList6, while _STATUS, declared third,
		/// is OpStatusList2.
		/// </summary>
		private string _BSNO;
		
		private string _STATUS;
		
		/// <summary>
		/// _ISCOMP is a string, not a bool, so no true or false conversion happens here.
		/// </summary>
		private string _ISCOMP;
		
		/// <summary>
		/// _COMPTIME cannot be null, so an unset value reads as DateTime.MinValue.
		/// </summary>
		private System.DateTime _COMPTIME;
		
		private string _COMPOP;
		
		private string _REMARK;
		
		private string _INPUTBY;
		
		private string _ORDNO;
		
		private string _STATUS_OPSEAE;
		
		
		public JsonOpStatusListEntity()
		{ }
		/// <summary>
		/// id
		/// </summary>
		public string OpStatusList1
		{
			get
			{
				return _ST_ID;
			}
			set
			{
				_ST_ID = value;
			}
		}
		
		/// <summary>
		/// 状态
		/// </summary>
		public string OpStatusList2
		{
			get
			{
				return _STATUS;
			}
			set
			{
				_STATUS = value;
			}
		}
		
		/// <summary>
		/// 完成日期
		/// </summary>
		public System.DateTime OpStatusList3
		{
			get
			{
				return _COMPTIME;
			}
			set
			{
				_COMPTIME = value;
			}
		}
		
		/// <summary>
		/// 操作
		/// </summary>
		public string OpStatusList4
		{
			get
			{
				return _COMPOP;
			}
			set
			{
				_COMPOP = value;
			}
		}
		
		/// <summary>
		/// 备注
		/// </summary>
		public string OpStatusList5
		{
			get
			{
				return _REMARK;
			}
			set
			{
				_REMARK = value;
			}
		}
		
		/// <summary>
		/// 业务编号
		/// </summary>
		public string OpStatusList6
		{
			get
			{
				return _BSNO;
			}
			set
			{
				_BSNO = value;
			}
		}
		
		/// <summary>
		/// 录入人
		/// </summary>
		public string OpStatusList7
		{
			get
			{
				return _INPUTBY;
			}
			set
			{
				_INPUTBY = value;
			}
		}
		
		/// <summary>
		/// 是否完成
		/// </summary>
		public string OpStatusList8
		{
			get
			{
				return _ISCOMP;
			}
			set
			{
				_ISCOMP = value;
			}
		}
		
		/// <summary>
		/// 订单号
		/// </summary>
		public string OpStatusList9
		{
			get
			{
				return _ORDNO;
			}
			set
			{
				_ORDNO = value;
			}
		}
		
		/// <summary>
		/// 分拆状态
		/// </summary>
		public string OpStatusList10
		{
			get
			{
				return _STATUS_OPSEAE;
			}
			set
			{
				_STATUS_OPSEAE = value;
			}
		}
		
	}
}
