/*
 * Stores and reads rows of the wms_storage_area table. Each row is keyed by a GID string of up to
 * 36 characters and holds an area code, an area name and a customer name. Add and Update each send
 * one parameterised statement over a new connection and turn the affected-row count into 1 or -1.
 * Delete runs its statement inside a SqlHelper transaction block, GetModel reads one row into a
 * WmsStorageAreaEntity, and GetList returns the whole table or a filtered part as a DataSet. All
 * methods take their connection string from SqlHelper.ConnectionStringLocalTransaction, and the
 * class keeps no state between calls.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;


namespace CalbeRo.EntityDA
{ 
    /// <summary>
    /// 数据访问类:WmsStorageAreaDA
    /// </summary>
    public partial class WmsStorageAreaDA
    {
        public WmsStorageAreaDA()
        {}

        #region  BasicMethod
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(CalbeRo.Models.WmsStorageAreaEntity model)
        {
            StringBuilder strSql=new StringBuilder();
            strSql.Append("insert into wms_storage_area(");
            strSql.Append("GID,AREACODE,AREANAME,CUSTOMERNAME");
            strSql.Append(") values (");
            strSql.Append("@GID,@AREACODE,@AREANAME,@CUSTOMERNAME");
            strSql.Append(") ");

            // Parameter sizes match the column widths. A string longer than its declared size is
            // cut to that size when sent, so an AREACODE of 60 characters reaches the table as its
            // first 50.
            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@AREACODE", SqlDbType.VarChar,50),
					new SqlParameter("@AREANAME", SqlDbType.VarChar,100),
					new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar,20)};
            parameters[0].Value = model.GID;
            parameters[1].Value = model.AREACODE;
            parameters[2].Value = model.AREANAME;
            parameters[3].Value = model.CUSTOMERNAME;
            int Result = 0;

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // An insert that affects no row yields -1. Exceptions from ExecuteNonQuery are not
                // caught here and reach the caller.
                int execCount = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
                if(execCount > 0)
                {
                    Result = 1;
                }
                else
                {
                    Result = -1;
                }
            }

            return Result;

            
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(CalbeRo.Models.WmsStorageAreaEntity model)
        {
            StringBuilder strSql=new StringBuilder();
            strSql.Append("update wms_storage_area set ");
            strSql.Append(" GID = @GID , ");
            strSql.Append(" AREACODE = @AREACODE , ");
            strSql.Append(" AREANAME = @AREANAME , ");
            strSql.Append(" CUSTOMERNAME = @CUSTOMERNAME  ");
            // GID is both written and used as the key, so a row's key never changes. A GID with no
            // matching row updates nothing, and the method then returns -1.
            strSql.Append(" where GID=@GID  ");
            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@AREACODE", SqlDbType.VarChar,50),
					new SqlParameter("@AREANAME", SqlDbType.VarChar,100),
					new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar,20)};
            parameters[0].Value = model.GID;
            parameters[1].Value = model.AREACODE;
            parameters[2].Value = model.AREANAME;
            parameters[3].Value = model.CUSTOMERNAME;
            int Result = 0;

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int execCount = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
                if(execCount > 0)
                {
                    Result = 1;
                }
                else
                {
                    Result = -1;
                }
            }

            return Result;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string GID)
        {
            StringBuilder strSql=new StringBuilder();
            strSql.Append("delete from wms_storage_area ");
            strSql.Append(" where GID=@GID ");
            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)};
            parameters[0].Value = GID;
            int Result = 0;
            using (SqlTransaction transaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    #region
                    // Result becomes 1 once the statement runs without throwing, whether or not
                    // any row matched the GID. On an exception the transaction is rolled back and
                    // the exception is rethrown, so the caller gets no return value in that case.
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
                    Result = 1;
                    #endregion
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    Result = -1;
                    transaction.Rollback();
                    Result = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return Result;
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public CalbeRo.Models.WmsStorageAreaEntity GetModel(string GID)
        {
            
            StringBuilder strSql=new StringBuilder();
            strSql.Append("select GID, AREACODE, AREANAME, CUSTOMERNAME  ");
            strSql.Append("  from wms_storage_area ");
            strSql.Append(" where GID=@GID ");
            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)			};
            parameters[0].Value = GID;

            CalbeRo.Models.WmsStorageAreaEntity model=null;
			
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters))
			{
                try
                {
                    // The entity is created before reading, so a GID with no row returns an entity
                    // with null fields rather than null.
                    model = new CalbeRo.Models.WmsStorageAreaEntity();
                    // If several rows share the GID, each one overwrites the fields and the last
                    // row read wins. A NULL column leaves its property at the value it already
                    // had.
                    while (dr.Read())
                    {
                        if(!dr.IsDBNull(0))
                        {
                            model.GID = dr.GetString(0);
                        }
                        if(!dr.IsDBNull(1))
                        {
                            model.AREACODE = dr.GetString(1);
                        }
                        if(!dr.IsDBNull(2))
                        {
                            model.AREANAME = dr.GetString(2);
                        }
                        if(!dr.IsDBNull(3))
                        {
                            model.CUSTOMERNAME = dr.GetString(3);
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
				
			}
			return model;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append(" FROM wms_storage_area ");
            // An empty or whitespace-only strWhere selects every row. Otherwise its text is
            // appended as the WHERE condition exactly as given.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }

            DataSet ds;
            ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSql.ToString());
            try
            {
                // An empty result and a failure reading the first table both give null, so callers
                // see null for no rows rather than an empty DataSet.
                if (ds.Tables[0].Rows.Count > 0)
                {
                }
                else
                {
                    ds = null;
                }
            }
            catch
            {
                ds = null;
            }
            return ds;

        }
        #endregion  BasicMethod
    }
}
