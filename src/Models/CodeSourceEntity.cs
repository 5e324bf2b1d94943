/*
 * Carries three string values as a plain data holder; each property reads and writes its own
 * private field with no checks.
 */
using CalbeRo;
using CalbeRo.Models;

namespace CalbeRo.Models
{
    /// <summary>
    /// 编码来源类
    /// </summary>
    public class CodeSourceEntity
    {

        #region Model
        private string _gid;
        private string _source_name;
        private string _corp_id;

        /// <summary>
        /// The empty constructor leaves all three fields null until they are set.
        /// </summary>
        public CodeSourceEntity()
		{}
		#region Model
		/// <summary>
		/// GID
		/// </summary>
		public string GID
		{
			set{ _gid=value;}
			get{return _gid;}
		}
		/// <summary>
		/// 编码来源
		/// </summary>
		public string SourceName
		{
			set{ _source_name=value;}
			get{return _source_name;}
		}
		/// <summary>
		/// 公司别
		/// </summary>
		public string CorpID
		{
			set{ _corp_id=value;}
			get{return _corp_id;}
		}
		#endregion Model

		#endregion Model

	}

}
