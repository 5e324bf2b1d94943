/*
 * Pairs a subject code with its parent subject code as two string properties for Newtonsoft.Json,
 * with no checks in the accessors.
 */
namespace CalbeRo.Areas.Import.Models.CWAccitems
{
    [Newtonsoft.Json.JsonObjectAttribute]
    /// <summary>
    ///客户科目 model类
    /// </summary>
    /// <param name="FARCODE">科目代码</param>
    /// <param name="FAPCODE">母科目代码   </param>
    public class CustAccid
    {
        /// <summary>
        /// Both fields start as empty strings, so an unset code reads as "" rather than null.
        /// </summary>
        private string _FARCODE = "";
        private string _FAPCODE = "";
        #region 构造函数
        public CustAccid()
        { }
        #endregion

        #region 属性
        public string FARCODE
        {
            set { _FARCODE = value; }
            get { return _FARCODE; }
        }
        public string FAPCODE
        {
            set { _FAPCODE = value; }
            get { return _FAPCODE; }
        }
        #endregion

    }
}
