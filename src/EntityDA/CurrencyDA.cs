/*
 * Reads and writes rows of the code_currency table through the shared SqlHelper. The single
 * lookups map a fixed ten-column SELECT onto CurrencyEntity by column position and skip NULL
 * columns, so the entity keeps its defaults for them. GetAllCurrency builds a list the same way,
 * and the list methods return DataSets for binding. The write methods run a caller-supplied batch
 * of SQL statements, delete one row by GID, or insert one entity with server-side timestamps, and
 * they report success as 1.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;
using System.Collections;
using System.Collections.Generic;
using System.Text;
namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Holds no instance state; every method gets its own reader, dataset or command from
    /// SqlHelper, so the methods can be called in any order.
    /// </summary>
    public class CurrencyDA
    {

        #region Parameter

        private const string PARM_CURRENCY_GID = "@gid";               //流水帐号
        private const string PARM_CURRENCY_CODENAME = "@codename";     //币种简码
        private const string PARM_CURRENCY_NAME = "@name";             //币种名称
        private const string PARM_CURRENCY_DESCRIPTION = "@description";    //描述
        private const string PARM_CURRENCY_DEFAULTRATE = "@default_rate";   //默认汇率
        private const string PARM_CURRENCY_CREATEUSER = "@create_user";     //创建人
        private const string PARM_CURRENCY_CREATETIME = "@create_time";     //创建时间
        private const string PARM_CURRENCY_MODIFIEDUSER = "@modified_user"; //修改人
        private const string PARM_CURRENCY_MODIFIEDTIME = "@modified_time"; //修改时间

        #endregion Parameter

        #region StoreProcedure

        #endregion StoreProcedure

        #region SQL
        //获取所有币种的信息
        private const string SQL_SELECT_CURRENCY_ALL = " SELECT GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME,FINANCESOFTCODE "
                                                     + " FROM code_currency ";
        //根据币种GID获取对应的币种信息
        private const string SQL_SELECT_CURRENCY_BY_ID = " SELECT GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME,FINANCESOFTCODE "
                                                       + " FROM code_currency WHERE GID = @gid "
                                                       ;
        /// <summary>
        /// Column order in these SELECTs must match the index reads in the mapping loops: index 0
        /// is GID through index 9 FINANCESOFTCODE, and DEFAULTRATE at index 4 is read as a decimal.
        /// </summary>
        private const string SQL_SELECT_CURRENCY_BY_CODENAME = " SELECT GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME,FINANCESOFTCODE "
                                                             + " FROM code_currency WHERE CODENAME = @codename "
                                                             ;
        //获取下拉列表项
        private const string SQL_SELECT_CURRENCY_LIST = "SELECT CODENAME,DESCRIPTION FROM code_currency";

        //根据gid删除币种信息
        private const string SQL_DELETE_CURRENCY_BY_GID = "DELETE FROM code_currency WHERE GID = @GID";
        #endregion SQL

        #region 查询

       
        //根据币种简码查询对应的币种信息
        public CurrencyEntity GetCurrencyByCodeName(string strCurCodeName)
        {
            // The result is never null: the entity is created before the first Read, so a code
            // name that matches nothing returns an entity whose properties all keep their
            // defaults.
            CurrencyEntity objCurEntity = null;

            SqlParameter parmCodeName = new SqlParameter(PARM_CURRENCY_CODENAME, SqlDbType.VarChar, 36);
            parmCodeName.Value = strCurCodeName;

            using (SqlDataReader dr = DataAccess.SqlHelper.ExecuteReader(
                DataAccess.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_CURRENCY_BY_CODENAME, parmCodeName))
            {
                try
                {
                    objCurEntity = new CurrencyEntity();
                    // If several rows share the code name, each later row overwrites the fields
                    // that are non-null in it, so the result can mix values from different rows.
                    while (dr.Read())
                    {
                        if (!dr.IsDBNull(0)) objCurEntity.GID = dr.GetString(0);
                        if (!dr.IsDBNull(1)) objCurEntity.CodeName = dr.GetString(1);
                        if (!dr.IsDBNull(2)) objCurEntity.Name = dr.GetString(2);
                        if (!dr.IsDBNull(3)) objCurEntity.Description = dr.GetString(3);
                        if (!dr.IsDBNull(4)) objCurEntity.DefaultRate = dr.GetDecimal(4);
                        if (!dr.IsDBNull(5)) objCurEntity.CreateUserID = dr.GetString(5);
                        if (!dr.IsDBNull(6)) objCurEntity.CreateTime = dr.GetDateTime(6);
                        if (!dr.IsDBNull(7)) objCurEntity.ModifiedUserID = dr.GetString(7);
                        if (!dr.IsDBNull(8)) objCurEntity.ModifiedTime = dr.GetDateTime(8);
                        if (!dr.IsDBNull(9)) objCurEntity.FINANCESOFTCODE = dr.GetString(9);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return objCurEntity;
        }

        //根据币种GID查询币种信息
        public CurrencyEntity GetCurrencyByID(string strGID)
        {
            CurrencyEntity objCurrencyEntity = null;

            SqlParameter parmGID = new SqlParameter(PARM_CURRENCY_GID, SqlDbType.VarChar, 36);
            parmGID.Value = strGID;

            using (SqlDataReader dr = DataAccess.SqlHelper.ExecuteReader(
                DataAccess.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_CURRENCY_BY_ID, parmGID))
            {
                try
                {
                    // Same mapping as GetCurrencyByCodeName, so an unmatched GID also yields an
                    // empty entity rather than null.
                    objCurrencyEntity = new CurrencyEntity();
                    while (dr.Read())
                    {
                        if (!dr.IsDBNull(0)) objCurrencyEntity.GID = dr.GetString(0);
                        if (!dr.IsDBNull(1)) objCurrencyEntity.CodeName = dr.GetString(1);
                        if (!dr.IsDBNull(2)) objCurrencyEntity.Name = dr.GetString(2);
                        if (!dr.IsDBNull(3)) objCurrencyEntity.Description = dr.GetString(3);
                        if (!dr.IsDBNull(4)) objCurrencyEntity.DefaultRate = dr.GetDecimal(4);
                        if (!dr.IsDBNull(5)) objCurrencyEntity.CreateUserID = dr.GetString(5);
                        if (!dr.IsDBNull(6)) objCurrencyEntity.CreateTime = dr.GetDateTime(6);
                        if (!dr.IsDBNull(7)) objCurrencyEntity.ModifiedUserID = dr.GetString(7);
                        if (!dr.IsDBNull(8)) objCurrencyEntity.ModifiedTime = dr.GetDateTime(8);
                        if (!dr.IsDBNull(9)) objCurrencyEntity.FINANCESOFTCODE = dr.GetString(9);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return objCurrencyEntity;
        }

        public IList<CurrencyEntity> GetAllCurrency()
        {
            // An empty table yields an empty list, never null.
            IList<CurrencyEntity> objCurLIst = new List<CurrencyEntity>();

            // The parameter argument is null because this query has no placeholders.
            using (SqlDataReader dr = DataAccess.SqlHelper.ExecuteReader(DataAccess.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_CURRENCY_ALL, null))
            {
                try
                {
                    while (dr.Read())
                    {
                        // A fresh entity per row keeps rows from sharing field values.
                        CurrencyEntity objCurrencyEntity = new CurrencyEntity();

                        if (!dr.IsDBNull(0)) objCurrencyEntity.GID = dr.GetString(0);
                        if (!dr.IsDBNull(1)) objCurrencyEntity.CodeName = dr.GetString(1);
                        if (!dr.IsDBNull(2)) objCurrencyEntity.Name = dr.GetString(2);
                        if (!dr.IsDBNull(3)) objCurrencyEntity.Description = dr.GetString(3);
                        if (!dr.IsDBNull(4)) objCurrencyEntity.DefaultRate = dr.GetDecimal(4);
                        if (!dr.IsDBNull(5)) objCurrencyEntity.CreateUserID = dr.GetString(5);
                        if (!dr.IsDBNull(6)) objCurrencyEntity.CreateTime = dr.GetDateTime(6);
                        if (!dr.IsDBNull(7)) objCurrencyEntity.ModifiedUserID = dr.GetString(7);
                        if (!dr.IsDBNull(8)) objCurrencyEntity.ModifiedTime = dr.GetDateTime(8);
                        if (!dr.IsDBNull(9)) objCurrencyEntity.FINANCESOFTCODE = dr.GetString(9);
                        objCurLIst.Add(objCurrencyEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            return objCurLIst;
        }

         //获取下拉列表
        public DataSet GetCurrencyList()
        {
            DataSet ds = new DataSet();
            // Returns CODENAME and DESCRIPTION pairs, shaped for binding a drop-down list.
            ds = DataAccess.SqlHelper.ExecuteDataset(DataAccess.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_CURRENCY_LIST);
            return ds;
        }
        public DataSet GetExcuteSql(string strSql)
        {
            DataSet ds = new DataSet();
            // strSql runs exactly as given with no parameters, so the caller supplies the whole
            // statement text.
            ds = DataAccess.SqlHelper.ExecuteDataset(DataAccess.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }
        #endregion 查询

        #region 更改

        //添加或更改币种信息
        public int UpdateCodeCurrencySetFromGrid(ArrayList sqlList)
        {
            int intReturn = 0;
            using (SqlTransaction tran = DataAccess.SqlHelper.BeginTransaction(DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Statements run in list order, and each element goes through ToString, so the
                    // list may hold any objects whose text is the SQL.
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        string tempSql = sqlList[i].ToString();

                        DataAccess.SqlHelper.ExecuteNonQuery(DataAccess.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, tempSql);
                    }
                    tran.Commit();
                    // 1 is set only after every statement has run without an exception.
                    intReturn = 1;
                }
                catch (Exception ex)
                {
                    intReturn = -1;
                    tran.Rollback();
                    intReturn = -2;

                    // After the rollback the exception is rethrown, so callers get the exception
                    // rather than a return code.
                    throw ex;
                }
                finally
                {
                    // CloseConnection runs whether or not a statement failed.
                    DataAccess.SqlHelper.CloseConnection();
                }
            }
            return intReturn;
        }

        //根据币种GID删除币种信息
        public int DeleteCodeCtnSetByGid(string tempGid)
        {
            int intReturn = 0;
            SqlParameter[] parameters = {
                    new SqlParameter("GID", SqlDbType.VarChar, 36)
                };
            parameters[0].Value = tempGid;
            using (SqlTransaction tran = DataAccess.SqlHelper.BeginTransaction(DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                
                try
                {
                     // Returns 1 even when no row matches the GID, because the affected-row count
                     // from ExecuteNonQuery is not checked.
                     DataAccess.SqlHelper.ExecuteNonQuery(DataAccess.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_DELETE_CURRENCY_BY_GID,parameters);
                     intReturn = 1;
                     tran.Commit();
                }
                catch (Exception ex)
                {
                    intReturn = -1;
                    tran.Rollback();
                    intReturn = -2;

                    throw ex;
                }
                finally
                {
                    DataAccess.SqlHelper.CloseConnection();
                }
            }
            return intReturn;
        }

         /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(CurrencyEntity model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into code_currency(");
            strSql.Append("GID,FINANCESOFTCODE,CODENAME,NAME,DESCRIPTION,DEFAULTRATE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME");
            strSql.Append(") values (");
            // CREATETIME and MODIFIEDTIME come from the server's getdate(), so the entity's
            // CreateTime and ModifiedTime values are not used on insert.
            strSql.Append("@GID,@FINANCESOFTCODE,@CODENAME,@NAME,@DESCRIPTION,@DEFAULTRATE,@CREATEUSER,getdate(),@MODIFIEDUSER,getdate()");
            strSql.Append(") ");
            // Parameter order must match the index assignments below: index 0 is GID, 1
            // FINANCESOFTCODE, 5 DEFAULTRATE and 7 MODIFIEDUSER.
            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
                    new SqlParameter("@FINANCESOFTCODE", SqlDbType.VarChar,20),
					new SqlParameter("@CODENAME", SqlDbType.VarChar,3),
					new SqlParameter("@NAME", SqlDbType.VarChar,20),
					new SqlParameter("@DESCRIPTION", SqlDbType.VarChar,20),
					new SqlParameter("@DEFAULTRATE", SqlDbType.Decimal,9),
					new SqlParameter("@CREATEUSER", SqlDbType.VarChar,36),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36)};
            parameters[0].Value = model.GID;
            parameters[1].Value = model.FINANCESOFTCODE;
            parameters[2].Value = model.CodeName;
            parameters[3].Value = model.Name;
            parameters[4].Value = model.Description;
            parameters[5].Value = model.DefaultRate;
            parameters[6].Value = model.CreateUserID;
            parameters[7].Value = model.ModifiedUserID;

            int rowsAffected = 0;
            // Unlike the other write methods, the insert runs on its own SqlConnection, and the
            // using block disposes it when the insert finishes.
            using (SqlConnection conn = new SqlConnection(DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                int rows = DataAccess.SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
                // Any positive row count maps to 1 and zero maps to -1, so callers learn only
                // whether the insert worked, not how many rows it wrote.
                if (rows > 0)
                {
                    rowsAffected = 1;
                }
                else
                {
                    rowsAffected = -1;
                }
            }
            return rowsAffected;
        }

        #endregion 更改
    }
}
