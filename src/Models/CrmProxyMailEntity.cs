/*
 * Holds one proxy-mail record as plain properties: a title and contents, the creator, modifier and
 * deleter with their times, a delete flag, an issued flag, begin and end times, and a company id.
 * Each property reads and writes its own private field with no checks or conversion. The type
 * carries data between callers and adds no rules of its own.
 */
using System;
using System.Web;

namespace CalbeRo.Models
{
	public class CrmProxyMailEntity
	{
		/// <summary>
		/// The empty constructor leaves every field at its default: strings null, flags false,
		/// times DateTime.MinValue.
		/// </summary>
		public CrmProxyMailEntity()
		{}
		#region Model
		private string _GID;
		private string _TITLE;
		private string _CONTENTS;
		private string _CREATEUSER;
		private DateTime _CREATETIME;
		private string _MODIFIEDUSER;
		private DateTime _MODIFIEDTIME;
		/// <summary>
		/// ISDELETE, DELETETIME and DELETEUSER are set independently; nothing here fills in the
		/// time or user when the flag changes.
		/// </summary>
		private bool _ISDELETE;
		private DateTime _DELETETIME;
		private string _DELETEUSER;
		private bool _ISISSUE;
		/// <summary>
		/// BEGINTIME and ENDTIME are not checked against each other, so an end before the start is
		/// accepted.
		/// </summary>
		private DateTime _BEGINTIME;//开始时间
		private DateTime _ENDTIME;//结束时间
		private string _CORPID;

		/// <summary>
		/// 唯一编码
		/// </summary>
		public string GID
		{
			set{ _GID=value;}
			get{return _GID;}
		}
		/// <summary>
		/// 主题
		/// </summary>
		public string TITLE
		{
			set{ _TITLE=value;}
			get{return _TITLE;}
		}
		/// <summary>
		/// 内容
		/// </summary>
		public string CONTENTS
		{
			set{ _CONTENTS=value;}
			get{return _CONTENTS;}
		}
		/// <summary>
		/// 创建人
		/// </summary>
		public string CREATEUSER
		{
			set{ _CREATEUSER=value;}
			get{return _CREATEUSER;}
		}
		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime CREATETIME
		{
			set{ _CREATETIME=value;}
			get{return _CREATETIME;}
		}
		/// <summary>
		/// 修改人
		/// </summary>
		public string MODIFIEDUSER
		{
			set{ _MODIFIEDUSER=value;}
			get{return _MODIFIEDUSER;}
		}
		/// <summary>
		/// 修改时间
		/// </summary>
		public DateTime MODIFIEDTIME
		{
			set{ _MODIFIEDTIME=value;}
			get{return _MODIFIEDTIME;}
		}
		/// <summary>
		/// 删除标记
		/// </summary>
		public bool ISDELETE
		{
			set{ _ISDELETE=value;}
			get{return _ISDELETE;}
		}
		/// <summary>
		/// 删除时间
		/// </summary>
		public DateTime DELETETIME
		{
			set{ _DELETETIME=value;}
			get{return _DELETETIME;}
		}
		/// <summary>
		/// 删除人
		/// </summary>
		public string DELETEUSER
		{
			set{ _DELETEUSER=value;}
			get{return _DELETEUSER;}
		}
		/// <summary>
		/// 是否发布
		/// </summary>
		public bool ISISSUE
		{
			set{ _ISISSUE=value;}
			get{return _ISISSUE;}
		}
		/// <summary>
		/// 开始时间
		/// </summary>
		public DateTime BEGINTIME
		{
			set{ _BEGINTIME=value;}
			get{return _BEGINTIME;}
		}
		/// <summary>
		/// 结束时间
		/// </summary>
		public DateTime ENDTIME
		{
			set{ _ENDTIME=value;}
			get{return _ENDTIME;}
		}
		/// <summary>
		/// 公司
		/// </summary>
		public string CORPID
		{
			set{ _CORPID=value;}
			get{return _CORPID;}
		}
		#endregion Model

	}
}
