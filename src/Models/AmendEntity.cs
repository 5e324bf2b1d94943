using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// AmendEntity
    /// 1. 明细修改原因表
    /// </summary>
    public class AmendEntity
    {		
		/// <summary>
		/// 表ID
		/// </summary>	
		public string GID
		{ get; set; }		
		/// <summary>
		/// 消话单单号
		/// </summary>	
		public string BSNO
		{ get; set; }		
		/// <summary>
		/// 父ID
		/// </summary>	
		public string ParentID
		{ get; set; }		
		/// <summary>
		/// 扣费状态
		/// </summary>	
		public int FeeStatus
		{ get; set; }		
		/// <summary>
		/// 会计日期
		/// </summary>	
		public DateTime ACCDate
		{ get; set; }		
		/// <summary>
		/// 操作员
		/// </summary>	
		public string CreateUser
		{ get; set; }		
		/// <summary>
		/// 操作时间
		/// </summary>	
		public DateTime CreateTime
		{ get; set; }		
		/// <summary>
		/// 原因
		/// </summary>	
		public string Reason
		{ get; set; }		
		/// <summary>
		/// 备注
		/// </summary>	
		public string Remarks
		{ get; set; }		
	}
}
