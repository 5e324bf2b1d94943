/*
 * Runs SQL text against the database named by the "ConnectionString" configuration entry, using a
 * fresh connection per call that is disposed when the call returns.
 */
namespace CalbeRo.EntityDA
{
    public class DB
    {
        public DB()
        {

        }

        public static System.Data.SqlClient.SqlConnection SqlConn
        {
            get
            {
                // Each access builds a new, unopened connection that the caller must dispose.
                return new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
            }
        }

        public static System.Data.DataTable GetTable(string sql)
        {
            using (System.Data.SqlClient.SqlConnection StringConn2 = SqlConn)
            {
                System.Data.SqlClient.SqlDataAdapter myAdapter = new System.Data.SqlClient.SqlDataAdapter(sql, StringConn2);
                System.Data.DataSet myds = new System.Data.DataSet();
                // Fill opens and closes the connection itself, so no Open call is needed here.
                myAdapter.Fill(myds);
                // Only the first result set is returned.
                return myds.Tables[0];
            }
        }
        public static int Execute(string sql)
        {
            using (System.Data.SqlClient.SqlConnection StringConn2 = SqlConn)
            {
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sql, StringConn2);
                StringConn2.Open();
                // Returns the affected row count, or -1 for statements such as SELECT.
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
