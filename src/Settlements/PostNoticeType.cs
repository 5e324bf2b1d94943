/*
 * Members take implicit values 0 to 4 by declaration order, so reordering them changes their
 * stored numbers.
 */
namespace CalbeRo
{
    /// <summary>
    /// 提交结果种类(开票申请、结算、支票等页面的提交结果)
    /// </summary>
    public enum PostNoticeType
    {
        POSTSUCCESS,
        DIFFCUSTOMER,
        DIFFCURRENCY,
        BEYONDMAXLINE,
        SESSIONFAILURE
    }
}
