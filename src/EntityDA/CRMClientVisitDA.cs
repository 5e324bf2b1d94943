/*
 * Provides data access for rows of crm_info_client_visit. It inserts and updates rows, deletes one
 * or many rows by GID, loads one row into a CRMClientVisitEntity, and lists rows with a
 * caller-supplied filter. Each method builds its SQL text and parameters and runs them through
 * SqlHelper using ConnectionStringLocalTransaction. Add and Update return 1 when a row was
 * affected and -1 when none was; the delete methods return 1 or rethrow. No state is kept between
 * calls.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;
using WebSqlHelper;
using System.Collections.Generic;

namespace CalbeRo.EntityDA
{
	/// <summary>
	/// 数据访问类:CRMClientVisitDA
	/// </summary>
	public class CRMClientVisitDA
	{
		public CRMClientVisitDA()
		{}
		#region  BasicMethod

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(CRMClientVisitEntity model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into crm_info_client_visit(");
			strSql.Append("GID,NEXTCONTENT,NEXTDATE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISLOCK,LOCKTIME,LOCKUSER,CLIENTGID,SHORTNAME,CONTACTNAME,SALE,VISITWAY,VISITCONTENT,VISITDATE,NEXTACTION");
			strSql.Append(") values (");
			// CREATETIME, MODIFIEDTIME and LOCKTIME come from the server's getdate(), and ISLOCK
			// is always inserted as 1. The model's values for those four properties are not used
			// here.
			strSql.Append("@GID,@NEXTCONTENT,@NEXTDATE,@CREATEUSER,getdate(),@MODIFIEDUSER,getdate(),1,getdate(),@LOCKUSER,@CLIENTGID,@SHORTNAME,@CONTACTNAME,@SALE,@VISITWAY,@VISITCONTENT,@VISITDATE,@NEXTACTION");
			strSql.Append(") ");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@NEXTCONTENT", SqlDbType.VarChar,1024),
					new SqlParameter("@NEXTDATE", SqlDbType.DateTime),
					new SqlParameter("@CREATEUSER", SqlDbType.VarChar,36),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
					new SqlParameter("@LOCKUSER", SqlDbType.VarChar,36),
					new SqlParameter("@CLIENTGID", SqlDbType.VarChar,100),
					new SqlParameter("@SHORTNAME", SqlDbType.VarChar,20),
					new SqlParameter("@CONTACTNAME", SqlDbType.VarChar,20),
					new SqlParameter("@SALE", SqlDbType.VarChar,20),
					new SqlParameter("@VISITWAY", SqlDbType.VarChar,50),
					new SqlParameter("@VISITCONTENT", SqlDbType.VarChar,1024),
					new SqlParameter("@VISITDATE", SqlDbType.DateTime),
					new SqlParameter("@NEXTACTION", SqlDbType.VarChar,50)};
			// Values are bound by array position, so the order of these assignments must match the
			// order of the parameter declarations above.
			parameters[0].Value = model.GID;
			parameters[1].Value = model.NEXTCONTENT;
			parameters[2].Value = model.NEXTDATE;
			parameters[3].Value = model.CREATEUSER;
			parameters[4].Value = model.MODIFIEDUSER;
			parameters[5].Value = model.LOCKUSER;
			parameters[6].Value = model.CLIENTGID;
			parameters[7].Value = model.SHORTNAME;
			parameters[8].Value = model.CONTACTNAME;
			parameters[9].Value = model.SALE;
			parameters[10].Value = model.VISITWAY;
			parameters[11].Value = model.VISITCONTENT;
			parameters[12].Value = model.VISITDATE;
			parameters[13].Value = model.NEXTACTION;
            int result = 0;
            using(SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {

                int rows = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);

                // Returns 1 when the insert affected at least one row and -1 otherwise; database
                // errors are not caught and reach the caller.
                if (rows > 0)
                {
                    result = 1;
                }
                else
                {
                    result = -1;
                }
            }
            return result;
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public int Update(CRMClientVisitEntity model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update crm_info_client_visit set ");
			// GID is set to itself and also used in the where clause, so the key never changes.
			// CREATEUSER, CREATETIME, CLIENTGID, SHORTNAME and the lock columns keep their stored
			// values.
			strSql.Append(" GID = @GID , ");
			strSql.Append(" NEXTCONTENT = @NEXTCONTENT , ");
			strSql.Append(" NEXTDATE = @NEXTDATE , ");
			strSql.Append(" MODIFIEDUSER = @MODIFIEDUSER , ");
			strSql.Append(" MODIFIEDTIME = getdate() , ");
			strSql.Append(" CONTACTNAME = @CONTACTNAME , ");
			strSql.Append(" SALE = @SALE , ");
			strSql.Append(" VISITWAY = @VISITWAY , ");
			strSql.Append(" VISITCONTENT = @VISITCONTENT , ");
			strSql.Append(" VISITDATE = @VISITDATE , ");
			strSql.Append(" NEXTACTION = @NEXTACTION  ");
			strSql.Append(" where GID=@GID");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@NEXTCONTENT", SqlDbType.VarChar,1024),
					new SqlParameter("@NEXTDATE", SqlDbType.DateTime),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
					new SqlParameter("@CONTACTNAME", SqlDbType.VarChar,20),
					new SqlParameter("@SALE", SqlDbType.VarChar,20),
					new SqlParameter("@VISITWAY", SqlDbType.VarChar,50),
					new SqlParameter("@VISITCONTENT", SqlDbType.VarChar,1024),
					new SqlParameter("@VISITDATE", SqlDbType.DateTime),
					new SqlParameter("@NEXTACTION", SqlDbType.VarChar,50)};
			parameters[0].Value = model.GID;
			parameters[1].Value = model.NEXTCONTENT;
			parameters[2].Value = model.NEXTDATE;
			parameters[3].Value = model.MODIFIEDUSER;
			parameters[4].Value = model.CONTACTNAME;
			parameters[5].Value = model.SALE;
			parameters[6].Value = model.VISITWAY;
			parameters[7].Value = model.VISITCONTENT;
			parameters[8].Value = model.VISITDATE;
			parameters[9].Value = model.NEXTACTION;

            int result = 0;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int rows = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
                // A GID with no matching row yields -1, so callers can tell a missing record from
                // a successful update.
                if (rows > 0)
                {
                    result = 1;
                }
                else
                {
                    result = -1;
                }
            }
            return result;
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public int Delete(string GID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from crm_info_client_visit ");
			strSql.Append(" where GID=@GID");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)			};
			parameters[0].Value = GID;

			int result = 0;
			// On success the result is 1. On any failure the transaction is rolled back and the
			// exception rethrown, so -1 and -2 never reach the caller. The finally block calls
			// SqlHelper.CloseConnection whether or not the delete succeeded.
			using(SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
			{

				try
				{
					SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
					result = 1;
					trans.Commit(); 

				}
				catch(Exception ex)
				{
					result = -1;
					trans.Rollback();
					result = -2;
					throw ex;
				}
				finally
				{
					SqlHelper.CloseConnection();
				}
			}
			return result;
		}


		/// <summary>
		/// 批量删除数据
		/// </summary>
		public int Deletes(string GIDS)
		{

			// Ids are split on commas, trimmed of spaces and single quotes, and each bound as its
			// own parameter. For example, "'a1', 'b2'" gives @GID0 = a1, @GID1 = b2 and the clause
			// where GID in (@GID0,@GID1). A null input is treated as empty text and yields a
			// single parameter.
			string[] gidArray = (GIDS ?? "").Split(',');
			List<SqlParameter> parameterList = new List<SqlParameter>();
			StringBuilder strIn = new StringBuilder();
			for (int i = 0; i < gidArray.Length; i++)
			{
				if (i > 0)
				{
					strIn.Append(",");
				}
				strIn.Append("@GID" + i);
				SqlParameter parameter = new SqlParameter("@GID" + i, SqlDbType.VarChar, 36);
				parameter.Value = gidArray[i].Trim().Trim('\'');
				parameterList.Add(parameter);
			}
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from crm_info_client_visit ");
			strSql.Append(" where GID in ("+strIn.ToString()+")");
			int result = 0;
			// Follows the same result and error rules as Delete: 1 on success, otherwise rollback
			// and rethrow.
			using(SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
			{

				try
				{
					SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameterList.ToArray());
					result = 1;
					trans.Commit();

				}
				catch(Exception ex)
				{
					result = -1;
					trans.Rollback();
					result = -2;
					throw ex;
				}
				finally
				{
					SqlHelper.CloseConnection();
				}
			}
			return result;
		}
		
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public CRMClientVisitEntity GetModel(string GID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select GID, NEXTCONTENT, NEXTDATE, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, ISLOCK, LOCKTIME, LOCKUSER, CLIENTGID, SHORTNAME, CONTACTNAME, SALE, VISITWAY, VISITCONTENT, VISITDATE, NEXTACTION  ");
			strSql.Append("  from crm_info_client_visit ");
			strSql.Append(" where GID=@GID");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)			};
			parameters[0].Value = GID;

			// Returns null when no row has the GID; otherwise every column is copied into the new
			// entity.
			CRMClientVisitEntity model=new CRMClientVisitEntity();
			DataSet ds=SqlHelper.Query(strSql.ToString(),parameters);
			if(ds.Tables[0].Rows.Count>0)
			{
				model.GID = ds.Tables[0].Rows[0]["GID"].ToString();
				model.NEXTCONTENT = ds.Tables[0].Rows[0]["NEXTCONTENT"].ToString();
				// Nullable columns are checked through their string form, since DBNull.ToString()
				// is empty. A NULL date therefore leaves the entity's default value instead of
				// failing in DateTime.Parse.
				if(ds.Tables[0].Rows[0]["NEXTDATE"].ToString()!="")
				{
					model.NEXTDATE = DateTime.Parse(ds.Tables[0].Rows[0]["NEXTDATE"].ToString());
				}
				model.CREATEUSER = ds.Tables[0].Rows[0]["CREATEUSER"].ToString();
				if(ds.Tables[0].Rows[0]["CREATETIME"].ToString()!="")
				{
					model.CREATETIME = DateTime.Parse(ds.Tables[0].Rows[0]["CREATETIME"].ToString());
				}
				model.MODIFIEDUSER = ds.Tables[0].Rows[0]["MODIFIEDUSER"].ToString();
				if(ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString()!="")
				{
					model.MODIFIEDTIME = DateTime.Parse(ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString());
				}
				if(ds.Tables[0].Rows[0]["ISLOCK"].ToString()!="")
				{
					// ISLOCK counts as locked when its text is "1" or "true" in any case; this
					// covers a bit column read back as the Boolean "True". A NULL value leaves the
					// entity's default.
					if((ds.Tables[0].Rows[0]["ISLOCK"].ToString()=="1")||(ds.Tables[0].Rows[0]["ISLOCK"].ToString().ToLower()=="true"))
					{
                        model.ISLOCK = true;
					}
					else
					{
                        model.ISLOCK = false;
					}
				}
				if(ds.Tables[0].Rows[0]["LOCKTIME"].ToString()!="")
				{
					model.LOCKTIME = DateTime.Parse(ds.Tables[0].Rows[0]["LOCKTIME"].ToString());
				}
				model.LOCKUSER = ds.Tables[0].Rows[0]["LOCKUSER"].ToString();
				model.CLIENTGID = ds.Tables[0].Rows[0]["CLIENTGID"].ToString();
				model.SHORTNAME = ds.Tables[0].Rows[0]["SHORTNAME"].ToString();
				model.CONTACTNAME = ds.Tables[0].Rows[0]["CONTACTNAME"].ToString();
				model.SALE = ds.Tables[0].Rows[0]["SALE"].ToString();
				model.VISITWAY = ds.Tables[0].Rows[0]["VISITWAY"].ToString();
				model.VISITCONTENT = ds.Tables[0].Rows[0]["VISITCONTENT"].ToString();
				if(ds.Tables[0].Rows[0]["VISITDATE"].ToString()!="")
				{
					model.VISITDATE = DateTime.Parse(ds.Tables[0].Rows[0]["VISITDATE"].ToString());
				}
				model.NEXTACTION = ds.Tables[0].Rows[0]["NEXTACTION"].ToString();
				return model;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select * ");
			strSql.Append(" FROM crm_info_client_visit ");
			// strWhere is appended verbatim after where, so it must already be valid SQL; blank
			// text returns every row.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			DataSet ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString());
			// An empty result and a DataSet with no table both come back as null, so callers test
			// for null rather than for a zero row count.
			try
			{
				if(ds.Tables[0].Rows.Count==0)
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
		#endregion
	}
}
