namespace CalbeRo.Authority
{
    /// <summary>
    /// Range of records a user may see or operate on; UserAuthorityManage maps the stored range codes onto it.
    /// </summary>
    public enum AuthorityType
    {
        NULL,
        NONE,
        ALL,
        BYSUBCOMPANY,
        BYDEPARTMENT,
        BYPERSONAL
    }
}
