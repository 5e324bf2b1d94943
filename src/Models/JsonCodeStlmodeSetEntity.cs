/*
 * Gives a settlement-mode record numbered property names, CodeStlmodeSet1 to CodeStlmodeSet4, each
 * backed by its own private field. The property names say nothing about their content, so the
 * field mapping is the only link between a position and its value.
 */
namespace CalbeRo.Models
{
    public class JsonCodeStlmodeSetEntity
    {
        #region - 私有变量 -

        private string _gid;
        private string _stlcode;
        private string _stlname;
        private string _financesoftcode;

        #endregion

        #region - 公共属性 -

        #region - 结算方式编码 -
        /// <summary>
        /// 结算方式编码
        /// </summary>
        public string CodeStlmodeSet1
        {
            // CodeStlmodeSet1 reads and writes _gid, CodeStlmodeSet2 uses _stlcode,
            // CodeStlmodeSet3 uses _stlname, and CodeStlmodeSet4 uses _financesoftcode.
            get { return _gid; }
            set { _gid = value; }
        }
        #endregion


        #region - 结算方式代码 -
        /// <summary>
        /// 结算方式代码
        /// </summary>
        public string CodeStlmodeSet2
        {
            get { return _stlcode; }
            set { _stlcode = value; }
        }
        #endregion


        #region - 结算方式名称 -
        /// <summary>
        /// 结算方式名称
        /// </summary>
        public string CodeStlmodeSet3
        {
            get { return _stlname; }
            set { _stlname = value; }
        }
        #endregion

        #region - 冗余-财务系统编码 -
        /// <summary>
        /// 冗余-财务系统编码
        /// </summary>
        public string CodeStlmodeSet4
        {
            get { return _financesoftcode; }
            set { _financesoftcode = value; }
        }
        #endregion

        #endregion
    }
}
