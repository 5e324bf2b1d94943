/*
 * Carries four string values, GID, STLCODE, STLNAME and FINANCESOFTCODE, in a mutable object whose
 * properties read and write their fields directly, with no validation and null as the only
 * default.
 */
namespace CalbeRo.Models
{
    /// <summary>
    /// [dbo.CODE_STLMODE_SET字段]数据实体类
    /// </summary>
    public class CodeStlmodeSetEntity
    {
		
		private string _gid;
		
		private string _stlcode;
		
		private string _stlname;
		
		private string _financesoftcode;
		
		
		public CodeStlmodeSetEntity()
		{ }

		public string GID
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
		
		public string STLCODE
		{
			get
			{
				return _stlcode;
			}
			set
			{
				_stlcode = value;
			}
		}
		
		public string STLNAME
		{
			get
			{
				return _stlname;
			}
			set
			{
				_stlname = value;
			}
		}
		
		public string FINANCESOFTCODE
		{
			get
			{
				return _financesoftcode;
			}
			set
			{
				_financesoftcode = value;
			}
		}
		
	}
}
