namespace CalbeRo.DataAccess
{
    /// <summary>
    /// The application's name for WebSqlHelper.SqlHelper: the same members, on the same connection.
    /// </summary>
    public class SqlHelper : WebSqlHelper.SqlHelper
    {
    }
}
