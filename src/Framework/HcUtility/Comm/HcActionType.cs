/*
 * String constants naming the page actions: add for new, edit for change.
 */
namespace HcUtility.Comm
{
    /// <summary>
    /// 页面提交的操作类型（add新增、edit修改）
    /// </summary>
    public static class HcActionType
    {
        public const string add = "add";

        public const string edit = "edit";
    }
}
