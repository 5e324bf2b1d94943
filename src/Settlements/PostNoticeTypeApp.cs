/*
 * Declares the same five outcomes as PostNoticeType as a separate type, also numbered 0 to 4 by
 * position.
 */
namespace CalbeRo.Settlements
{
    /// <summary>
    /// 结算申请提交结果种类
    /// </summary>
    public enum PostNoticeTypeApp
    {
        POSTSUCCESS,
        DIFFCUSTOMER,
        DIFFCURRENCY,
        BEYONDMAXLINE,
        SESSIONFAILURE
    }
}
