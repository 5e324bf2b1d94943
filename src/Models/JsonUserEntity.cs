/*
 * Holds one person record under numbered property names User1 to User4, each a direct pass-through
 * to a private field with no checks. All four values are strings with no initializer, so they
 * start as null.
 */
namespace CalbeRo.Models
{
    public class JsonUserEntity
    {
         private string _gid;
        private string _codename;
        private string _showname;
        private string _FINANCESOFTCODE;

        #region - 公共属性 -

        #region - 人员编码 -
        /// <summary>
        /// 人员编码
        /// </summary>
        public string User1
        {
            // User1 maps to _gid, User2 to _codename, User3 to _showname, and User4 to
            // _FINANCESOFTCODE.
            get { return _gid; }
            set { _gid = value; }
        }
        #endregion


        #region - 人员代码 -
        /// <summary>
        /// 人员代码
        /// </summary>
        public string User2
        {
            get { return _codename; }
            set { _codename = value; }
        }
        #endregion


        #region - （冗余）人员名称 -
        /// <summary>
        /// （冗余）人员名称
        /// </summary>
        public string User3
        {
            get { return _showname; }
            set { _showname = value; }
        }
        #endregion

        #region - 财务系统编码 -
        /// <summary>
        /// 财务系统编码
        /// </summary>
        public string User4
        {
            get { return _FINANCESOFTCODE; }
            set { _FINANCESOFTCODE = value; }
        }
        #endregion

        #endregion
    }
}
