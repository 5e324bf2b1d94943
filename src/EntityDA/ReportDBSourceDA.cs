/*
 * Reads, inserts and updates rows of the sys_report_dbsource table. Each row is looked up by a
 * user id and a type and holds eight SQL text columns plus a description. Each method builds a
 * positional SqlParameter array from the name constants below and fills it from a
 * ReportDBSourceEntity. It then runs one fixed parameterised statement through SqlHelper with its
 * ConnectionStringLocalTransaction connection string. No state is kept between calls, and nothing
 * checks whether a row already exists, so the caller must choose between insert and update.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebSqlHelper;

using CalbeRo.Models;


namespace CalbeRo.EntityDA
{
    ///<summary>
    ///对报表数据源表(sys_report_dbsource)的操作
    ///</summary>
    public class ReportDBSourceDA
    {
        //参数定义--begin
        private const string PARM_REPORT_DB_SOURCE_GID = "@gid";
        /// <summary>
        /// Each name must match a placeholder in the SQL strings below character for character; a
        /// placeholder with no parameter of that name fails when the statement runs.
        /// </summary>
        private const string PARM_REPORT_DB_SOURCE_REPORT_ID = "@report_id";
        private const string PARM_REPORT_DB_SOURCE_NAME = "@name";
        private const string PARM_REPORT_DB_SOURCE_DESCRIPTION = "@description";
        private const string PARM_REPORT_DB_SOURCE_CREATE_USER = "@create_user";
        private const string PARM_REPORT_DB_SOURCE_CREATE_TIME = "@create_time";
        private const string PARM_REPORT_DB_SOURCE_MODIFIED_USER = "@modified_user";
        private const string PARM_REPORT_DB_SOURCE_MODIFIED_TIME = "@modified_time";
        private const string PARM_REPORT_DB_SOURCE_IS_DELETE = "@IS_DELETE";
        private const string PARM_REPORT_DB_SOURCE_DELETE_TIME = "@delete_time";
        private const string PARM_REPORT_DB_SOURCE_TYPE = "@type";
        private const string PARM_REPORT_DB_SOURCE_USER_ID = "@user_id";
        /// <summary>
        /// The eight SQL text parameters map one to one onto columns SQLSTRING1 to SQLSTRING8.
        /// </summary>
        private const string PARM_REPORT_DB_SOURCE_SQLSTRING_1 = "@sqlstring_1";
        private const string PARM_REPORT_DB_SOURCE_SQLSTRING_2 = "@sqlstring_2";
        private const string PARM_REPORT_DB_SOURCE_SQLSTRING_3 = "@sqlstring_3";
        private const string PARM_REPORT_DB_SOURCE_SQLSTRING_4 = "@sqlstring_4";
        private const string PARM_REPORT_DB_SOURCE_SQLSTRING_5 = "@sqlstring_5";
        private const string PARM_REPORT_DB_SOURCE_SQLSTRING_6 = "@sqlstring_6";
        private const string PARM_REPORT_DB_SOURCE_SQLSTRING_7 = "@sqlstring_7";
        private const string PARM_REPORT_DB_SOURCE_SQLSTRING_8 = "@sqlstring_8";

        //参数定义--end

        //SQL定义区域--begin
        //查询报表数据源
        private readonly string SQL_SELECT_REPORT_DB_SOURCE_BY_USERID_AND_TYPE = " SELECT GID, REPORTID, NAME, DESCRIPTION, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, ISDELETE, DELETETIME, TYPE, USERID, SQLSTRING1, SQLSTRING2, SQLSTRING3, SQLSTRING4, SQLSTRING5, SQLSTRING6, SQLSTRING7, SQLSTRING8  FROM  sys_report_dbsource WHERE USERID = @user_id AND TYPE = @type ";
        //添加报表数据源
        private readonly string SQL_INSERT_REPORT_DB_SOURCE = " INSERT INTO  sys_report_dbsource (GID,CREATEUSER, CREATETIME,TYPE, USERID,SQLSTRING1, SQLSTRING2, SQLSTRING3, SQLSTRING4, SQLSTRING5, SQLSTRING6, SQLSTRING7, SQLSTRING8,DESCRIPTION ) VALUES(@gid,@create_user,GETDATE(),@type,@user_id,@sqlstring_1,@sqlstring_2,@sqlstring_3,@sqlstring_4,@sqlstring_5,@sqlstring_6,@sqlstring_7,@sqlstring_8,@description) ";
        /// <summary>
        /// Matches rows on TYPE and USERID, the same pair the select filters on, and overwrites all
        /// eight SQL text columns and DESCRIPTION; if several rows share the pair, every one of
        /// them is overwritten.
        /// </summary>
        private readonly string SQL_UPDATE_REPORT_DB_SOURCE_SQLSTRING = " UPDATE sys_report_dbsource SET SQLSTRING1 = @sqlstring_1,SQLSTRING2 = @sqlstring_2,SQLSTRING3 = @sqlstring_3, SQLSTRING4 = @sqlstring_4,SQLSTRING5 = @sqlstring_5, SQLSTRING6 = @sqlstring_6,SQLSTRING7 = @sqlstring_7,SQLSTRING8 = @sqlstring_8,DESCRIPTION=@description WHERE TYPE = @type AND USERID = @user_id ";
        //SQL定义区域--end

        public ReportDBSourceEntity GetReportDBSourceByUserIDAndType(string tempUserID, string tempType)
        {
            ReportDBSourceEntity tempReportDBSourceEntity = null;
            // User id is sized at 36 characters and type at 50, the same sizes the insert and
            // update use.
            SqlParameter[] parms = new SqlParameter[] 
            {
                new SqlParameter(PARM_REPORT_DB_SOURCE_USER_ID, System.Data.SqlDbType.VarChar, 36),  
                new SqlParameter(PARM_REPORT_DB_SOURCE_TYPE, System.Data.SqlDbType.VarChar, 50)
            };
            // Index 0 is @user_id and 1 is @type, following the array order above; reordering the
            // array means changing these indexes too.
            parms[0].Value = tempUserID;
            parms[1].Value = tempType;
            // The reader is obtained before the try block, so if ExecuteReader itself throws, the
            // finally block is never entered and there is no reader to dispose.
            SqlDataReader sqlReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_REPORT_DB_SOURCE_BY_USERID_AND_TYPE, parms);
            try
            {
                // The entity is created before any row is read, so a user id and type with no
                // matching row still return a non-null entity whose properties keep their
                // defaults; callers cannot test for null to detect absence.
                tempReportDBSourceEntity = new ReportDBSourceEntity();
                // Every matching row is read into the same entity. With two rows for one pair, the
                // second row's non-null columns overwrite the first, while a column that is NULL
                // in the second row keeps the first row's value, so the result can mix rows.
                while (sqlReader.Read())
                {
                    // Ordinals 0 to 19 follow the column order of the SELECT list, so adding or
                    // reordering columns there shifts every index below. A NULL column is skipped
                    // and leaves the property at its default instead of throwing.
                    if (!sqlReader.IsDBNull(0)) { tempReportDBSourceEntity.GID = sqlReader.GetString(0); }
                    if (!sqlReader.IsDBNull(1)) { tempReportDBSourceEntity.ReportID = sqlReader.GetString(1); }
                    if (!sqlReader.IsDBNull(2)) { tempReportDBSourceEntity.Name = sqlReader.GetString(2); }
                    if (!sqlReader.IsDBNull(3)) { tempReportDBSourceEntity.Description = sqlReader.GetString(3); }
                    if (!sqlReader.IsDBNull(4)) { tempReportDBSourceEntity.CreateUser = sqlReader.GetString(4); }
                    // GetDateTime needs a date/time column; any other column type throws here.
                    if (!sqlReader.IsDBNull(5)) { tempReportDBSourceEntity.CreateTime = sqlReader.GetDateTime(5); }
                    if (!sqlReader.IsDBNull(6)) { tempReportDBSourceEntity.ModifiedUser = sqlReader.GetString(6); }
                    if (!sqlReader.IsDBNull(7)) { tempReportDBSourceEntity.ModifiedTime = sqlReader.GetDateTime(7); }
                    // GetBoolean needs ISDELETE to be a bit column.
                    if (!sqlReader.IsDBNull(8)) { tempReportDBSourceEntity.IsDelete = sqlReader.GetBoolean(8); }
                    if (!sqlReader.IsDBNull(9)) { tempReportDBSourceEntity.DeleteTime = sqlReader.GetDateTime(9); }
                    if (!sqlReader.IsDBNull(10)) { tempReportDBSourceEntity.Type = sqlReader.GetString(10); }
                    if (!sqlReader.IsDBNull(11)) { tempReportDBSourceEntity.UserID = sqlReader.GetString(11); }
                    // Column 12 is SQLSTRING1; columns 12 to 19 fill SqlString_1 to SqlString_8 in
                    // order.
                    if (!sqlReader.IsDBNull(12)) { tempReportDBSourceEntity.SqlString_1 = sqlReader.GetString(12); }
                    if (!sqlReader.IsDBNull(13)) { tempReportDBSourceEntity.SqlString_2 = sqlReader.GetString(13); }
                    if (!sqlReader.IsDBNull(14)) { tempReportDBSourceEntity.SqlString_3 = sqlReader.GetString(14); }
                    if (!sqlReader.IsDBNull(15)) { tempReportDBSourceEntity.SqlString_4 = sqlReader.GetString(15); }
                    if (!sqlReader.IsDBNull(16)) { tempReportDBSourceEntity.SqlString_5 = sqlReader.GetString(16); }
                    if (!sqlReader.IsDBNull(17)) { tempReportDBSourceEntity.SqlString_6 = sqlReader.GetString(17); }
                    if (!sqlReader.IsDBNull(18)) { tempReportDBSourceEntity.SqlString_7 = sqlReader.GetString(18); }
                    if (!sqlReader.IsDBNull(19)) { tempReportDBSourceEntity.SqlString_8 = sqlReader.GetString(19); }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading goes on to the caller; the finally block still runs
                // first.
                throw ex;
            }
            finally
            {
                // Runs on both success and failure, so the reader is released even when a column
                // fails to convert.
                if (sqlReader != null) sqlReader.Dispose();
            }
            return tempReportDBSourceEntity;
        }


        /// <summary>
        /// Inserts one row. CREATETIME comes from the server's GETDATE(), not from a parameter.
        /// Calling this twice for the same user id and type creates two rows, which the select then
        /// merges.
        /// </summary>
        public int InsertReportDBSource(ReportDBSourceEntity tempReportDBSourceEntity)
        {
            // Becomes 1 when at least one row was inserted and -1 when none was; the initial 0 is
            // always replaced once ExecuteNonQuery returns, and exceptions propagate instead of
            // producing a code.
            int affectedCount = 0;

            //构建执行参数
            SqlParameter[] parms = new SqlParameter[] {
                                                          new SqlParameter(PARM_REPORT_DB_SOURCE_GID, System.Data.SqlDbType.VarChar, 36),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_REPORT_ID, System.Data.SqlDbType.VarChar, 36),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_NAME, System.Data.SqlDbType.VarChar, 50),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_DESCRIPTION, System.Data.SqlDbType.VarChar, 50),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_CREATE_USER, System.Data.SqlDbType.VarChar, 36),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_TYPE, System.Data.SqlDbType.VarChar, 50),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_USER_ID, System.Data.SqlDbType.VarChar, 36),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_1, System.Data.SqlDbType.VarChar, -1),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_2, System.Data.SqlDbType.VarChar, 8000),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_3, System.Data.SqlDbType.VarChar, 8000),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_4, System.Data.SqlDbType.VarChar, 8000),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_5, System.Data.SqlDbType.VarChar, 8000),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_6, System.Data.SqlDbType.VarChar, 8000),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_7, System.Data.SqlDbType.VarChar, 8000),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_8, System.Data.SqlDbType.VarChar, 8000),
			                                          };
            //对参数赋值
            parms[0].Value = tempReportDBSourceEntity.GID;
            // Indexes follow the declaration order of the array above: 0 gid, 1 report id, 2 name,
            // 3 description, 4 create user, 5 type, 6 user id, then 7 to 14 for the eight SQL
            // strings.
            parms[1].Value = tempReportDBSourceEntity.ReportID;
            parms[2].Value = tempReportDBSourceEntity.Name;
            parms[3].Value = tempReportDBSourceEntity.Description;
            parms[4].Value = tempReportDBSourceEntity.CreateUser;
            parms[5].Value = tempReportDBSourceEntity.Type;
            parms[6].Value = tempReportDBSourceEntity.UserID;
            // @sqlstring_1 is declared with size -1, which ADO.NET treats as varchar(max); the
            // other seven are declared at 8000, the largest fixed varchar length.
            parms[7].Value = tempReportDBSourceEntity.SqlString_1;
            parms[8].Value = tempReportDBSourceEntity.SqlString_2;
            parms[9].Value = tempReportDBSourceEntity.SqlString_3;
            parms[10].Value = tempReportDBSourceEntity.SqlString_4;
            parms[11].Value = tempReportDBSourceEntity.SqlString_5;
            parms[12].Value = tempReportDBSourceEntity.SqlString_6;
            parms[13].Value = tempReportDBSourceEntity.SqlString_7;
            parms[14].Value = tempReportDBSourceEntity.SqlString_8;
            //执行插入
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // The connection is created here and disposed by the using block whether the call
                // returns or throws.
                int tempAffectRecordCount = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_INSERT_REPORT_DB_SOURCE, parms);
                // Example: one inserted row gives a count of 1, which is above 0, so the method
                // returns 1.
                if (tempAffectRecordCount>0)
                {
                    affectedCount = 1;
                }
                else
                {
                    affectedCount = -1;
                }
            }
            return affectedCount;
        }


        /// <summary>
        /// Writes the SQL text and description of the rows found by UserID and Type. GID, name,
        /// report id and the create and modify fields on the entity are not sent.
        /// </summary>
        public int UpdateReportSql(ReportDBSourceEntity tempReportDBSource)
        {
            // Uses the same 1 or -1 result convention as the insert.
            int affectedCount = 0;
            //构建执行参数
            SqlParameter[] parms = new SqlParameter[] {
			                                              new SqlParameter(PARM_REPORT_DB_SOURCE_USER_ID, System.Data.SqlDbType.VarChar, 36),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_TYPE, System.Data.SqlDbType.VarChar, 50),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_1, System.Data.SqlDbType.VarChar, -1),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_2, System.Data.SqlDbType.VarChar, 8000),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_3, System.Data.SqlDbType.VarChar, 8000),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_4, System.Data.SqlDbType.VarChar, 8000),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_5, System.Data.SqlDbType.VarChar, 8000),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_6, System.Data.SqlDbType.VarChar, 8000),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_7, System.Data.SqlDbType.VarChar, 8000),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_SQLSTRING_8, System.Data.SqlDbType.VarChar, 8000),
				                                          new SqlParameter(PARM_REPORT_DB_SOURCE_DESCRIPTION, System.Data.SqlDbType.VarChar, 50),
			                                          };

            // The order here differs from the insert: 0 is user id, 1 type, 2 to 9 the SQL strings
            // and 10 the description, matching this method's array.
            parms[0].Value = tempReportDBSource.UserID;
            parms[1].Value = tempReportDBSource.Type;
            // All eight SQL strings are written on every call. To change only one, pass an entity
            // that already holds the current values of the others, such as one returned by
            // GetReportDBSourceByUserIDAndType.
            parms[2].Value = tempReportDBSource.SqlString_1;
            parms[3].Value = tempReportDBSource.SqlString_2;
            parms[4].Value = tempReportDBSource.SqlString_3;
            parms[5].Value = tempReportDBSource.SqlString_4;
            parms[6].Value = tempReportDBSource.SqlString_5;
            parms[7].Value = tempReportDBSource.SqlString_6;
            parms[8].Value = tempReportDBSource.SqlString_7;
            parms[9].Value = tempReportDBSource.SqlString_8;
            parms[10].Value = tempReportDBSource.Description;

            //执行
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // The count covers every row that matched TYPE and USERID.
                int row = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_UPDATE_REPORT_DB_SOURCE_SQLSTRING, parms);
                // Example: if the pair has no row, row is 0 and the method returns -1; if three
                // rows match, row is 3 and it still returns 1, so the actual count is not passed
                // on.
                if (row > 0)
                {
                    affectedCount = 1;
                }
                else
                {
                    affectedCount = -1;
                }
            }
            return affectedCount;
        }
    }
}
