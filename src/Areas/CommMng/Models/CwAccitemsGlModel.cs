using Newtonsoft.Json;
namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// 图会计账户模块 (CW_ACCITEMS_GL)
    /// </summary>
	[JsonObject]	
    public class CwAccitemsGlModel
    {
        
		#region Model		
		/// <summary>
		/// Each instance starts with a fresh GUID string, so a model built without setting GID
		/// already has a distinct key; deserialization overwrites it when the JSON carries a GID.
		/// </summary>
		private string _gid = System.Guid.NewGuid().ToString();
		/// <summary>
		/// String fields default to empty rather than null, so callers and the JSON output see ""
		/// for anything never assigned.
		/// </summary>
		private string _accid ="";
		private string _accname ="";
		private bool _detailed =false;
		private string _dc ="";
		private bool _isfcy =false;
		private bool _isdeptacc =false;
		private bool _isemplacc =false;
		private bool _iscorpacc =false;
		private bool _isitemacc =false;
		private string _remarks ="";
		private string _year ="";
		private string _month ="";
		private string _paccgid ="";
		private string _accattribute ="";
		private bool _isenable =false;
		/// <summary>
		/// GID
		/// </summary>		
		public string GID
		{
			set{ _gid=value;}
			get{return _gid;}
		}
		/// <summary>
		/// 科目类型
		/// </summary>		
		public string ACCID
		{
			set{ _accid=value;}
			get{return _accid;}
		}
		/// <summary>
		/// 科目名称
		/// </summary>		
		public string ACCNAME
		{
			set{ _accname=value;}
			get{return _accname;}
		}
		/// <summary>
		/// 是否明细账 0  否  1 是 
		/// </summary>		
		public bool DETAILED
		{
			set{ _detailed=value;}
			get{return _detailed;}
		}
		/// <summary>
		/// DC
		/// </summary>		
		public string DC
		{
			set{ _dc=value;}
			get{return _dc;}
		}
		/// <summary>
		/// 是否开启外币
		/// </summary>		
		public bool ISFCY
		{
			set{ _isfcy=value;}
			get{return _isfcy;}
		}
		/// <summary>
		/// 是否开启部门往来核算
		/// </summary>		
		public bool ISDEPTACC
		{
			set{ _isdeptacc=value;}
			get{return _isdeptacc;}
		}
		/// <summary>
		/// 是否开启职员往来核算
		/// </summary>		
		public bool ISEMPLACC
		{
			set{ _isemplacc=value;}
			get{return _isemplacc;}
		}
		/// <summary>
		/// 是否开启企业往来核算
		/// </summary>		
		public bool ISCORPACC
		{
			set{ _iscorpacc=value;}
			get{return _iscorpacc;}
		}
		/// <summary>
		/// 是否开启项目往来核算
		/// </summary>		
		public bool ISITEMACC
		{
			set{ _isitemacc=value;}
			get{return _isitemacc;}
		}
		/// <summary>
		/// 备注
		/// </summary>		
		public string REMARKS
		{
			set{ _remarks=value;}
			get{return _remarks;}
		}
		/// <summary>
		/// 年份
		/// </summary>		
		public string YEAR
		{
			set{ _year=value;}
			get{return _year;}
		}
		/// <summary>
		/// 月份
		/// </summary>		
		public string MONTH
		{
			set{ _month=value;}
			get{return _month;}
		}
		/// <summary>
		/// 系统GID
		/// </summary>		
		public string PACCGID
		{
			set{ _paccgid=value;}
			get{return _paccgid;}
		}
		/// <summary>
		/// 账户属性 1 资金账户 2 往来账户 3 费用账户 4 项目账户   9 其它 
		/// </summary>		
		public string ACCATTRIBUTE
		{
			set{ _accattribute=value;}
			get{return _accattribute;}
		}
		/// <summary>
		/// 是否启用
		/// </summary>		
		public bool ISENABLE
		{
			set{ _isenable=value;}
			get{return _isenable;}
		}

		/// <summary>
		/// Fields from here down are for display and opening balances rather than the core account
		/// columns above.
		/// </summary>
		private string _ACCTYPE="";//科目类型
        private string _PACCNAME="";//上级科目
        private string _id="";//系统序号
        private string _name="";//科目名称
        /// <summary>
        /// leaf and expanded default to true, so a node shows as an open leaf unless the code
        /// building the tree clears leaf for accounts with children.
        /// </summary>
        private bool _leaf=true;
        private bool _expanded=true;
        /// <summary>
        /// All four balance amounts start at zero, so an account with no balances loaded serializes
        /// 0 rather than null.
        /// </summary>
        private decimal _DR=0M;//期初借方
        private decimal _CR=0M;//期初贷方
        private decimal _PFADR=0M;//往年借方
        private decimal _PFACR=0M;//往年贷方
        private string _STARTMONTH="";//启用月份

		/// <summary>
		/// ACCTYPE
		/// </summary>		
		public string ACCTYPE
		{
			set{ _ACCTYPE=value;}
			get{return _ACCTYPE;}
		}
		/// <summary>
		/// PACCNAME
		/// </summary>		
		public string PACCNAME
		{
			set{ _PACCNAME=value;}
			get{return _PACCNAME;}
		}
		/// <summary>
		/// id
		/// </summary>		
		public string id
		{
			// Lower-case id, leaf and expanded keep those exact names in the JSON, since no
			// JsonProperty renames them; renaming these properties changes what the front end
			// receives.
			set{ _id=value;}
			get{return _id;}
		}
		/// <summary>
		/// name
		/// </summary>		
		public string NAME
		{
			// NAME is separate from ACCNAME; each is set on its own and neither is filled from the
			// other here.
			set{ _name=value;}
			get{return _name;}
		}
		/// <summary>
		/// leaf
		/// </summary>		
		public bool leaf
		{
			set{ _leaf=value;}
			get{return _leaf;}
		}
		/// <summary>
		/// expanded
		/// </summary>		
		public bool expanded
		{
			set{ _expanded=value;}
			get{return _expanded;}
		}
		/// <summary>
		///期初借方
		/// </summary>		
		public decimal DR
		{
			set{ _DR=value;}
			get{return _DR;}
		}
		/// <summary>
		/// 期初贷方
		/// </summary>		
        public decimal CR
		{
			set{ _CR=value;}
			get{return _CR;}
		}
		/// <summary>
		/// 往年借方
		/// </summary>		
        public decimal PFADR
		{
			set{ _PFADR=value;}
			get{return _PFADR;}
		}
		/// <summary>
		/// 往年贷方
		/// </summary>		
		public decimal PFACR
		{
			set{ _PFACR=value;}
			get{return _PFACR;}
		}
		/// <summary>
		/// 启用月份
		/// </summary>		
		public string STARTMONTH
		{
			set{ _STARTMONTH=value;}
			get{return _STARTMONTH;}
		}
        private  string _ACCIDNAME="";
        /// <summary>
        /// 科目ID、名称
        /// </summary>
        public string ACCIDNAME 
        {
            // ACCIDNAME is only stored here; nothing in this class builds it from ACCID and
            // ACCNAME.
            set { _ACCIDNAME = value; }
            get { return _ACCIDNAME; }
        }
		#endregion Model


    }
}
