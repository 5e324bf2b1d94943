/*
 * Carries one accounting subject row as a mutable object that Newtonsoft.Json reads and writes
 * through its public properties. The row holds a code, a name, a direction, a remark and five
 * yes/no flags. Each property passes straight through to a private field, with no validation and
 * no links between fields.
 */
namespace CalbeRo.Areas.Import.Models.CWAccitems
{
    [Newtonsoft.Json.JsonObjectAttribute]
    /// <summary>
    ///单位会计科目模型类 model类
    /// </summary>
    /// <param name="Gid">科目主档GID</param>
    /// <param name="ACCID">科目代码</param>
    /// <param name="ACCNAME">科目名称 </param>
    /// <param name="Detailed">是否明细</param>
    /// <param name="Dc">沉浮方向</param>
    /// <param name="IsFcy">外币核算</param>
    /// <param name="IsDeptAcc">单位往来</param>
    /// <param name="Isemplacc">个人往来</param>
    /// <param name="IsCorpAcc">项目往来</param>
    /// <param name="IsItemAcc">存货往来</param>
    /// <param name="Remarks">备注</param>
    public class CWAccitems
    {

        /// <summary>
        /// No field has an initializer, so after construction the string fields are null and every
        /// bool is false until set.
        /// </summary>
        string _gid; string _accid; string _accname; bool _detailed; string _dc; bool _isfcy; bool _isdeptacc;
        bool _isemplacc; bool _iscorpacc; bool _isitemacc; string _remarks;
        /// <summary>
        /// The parameterless constructor lets callers and the JSON deserializer create an instance
        /// and then fill it through the setters.
        /// </summary>
        public CWAccitems()
        { }
        #region Model
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        public string ACCID
        {
            set { _accid = value; }
            get { return _accid; }
        }
        public string ACCNAME
        {
            set { _accname = value; }
            get { return _accname; }
        }
        public bool DETAILED
        {
            set { _detailed = value; }
            get { return _detailed; }
        }
        /// <summary>
        /// DC is free text, and nothing here limits it to a set of direction codes.
        /// </summary>
        public string DC
        {
            set { _dc = value; }
            get { return _dc; }
        }
        public bool ISFCY
        {
            set { _isfcy = value; }
            get { return _isfcy; }
        }
        /// <summary>
        /// The four ...ACC flags are independent: setting one neither clears nor checks the others,
        /// so any combination can be stored.
        /// </summary>
        public bool ISDEPTACC
        {
            set { _isdeptacc = value; }
            get { return _isdeptacc; }
        }
        public bool ISEMPLACC
        {
            set { _isemplacc = value; }
            get { return _isemplacc; }
        }
        public bool ISCORPACC
        {
            set { _iscorpacc = value; }
            get { return _iscorpacc; }
        }
        public bool ISITEMACC
        {
            set { _isitemacc = value; }
            get { return _isitemacc; }
        }
        public string REMARKS
        {
            set { _remarks = value; }
            get { return _remarks; }
        }
        #endregion Model
    }
}
