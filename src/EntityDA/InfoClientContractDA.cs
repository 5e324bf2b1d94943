/*
 * Reads and writes rows of info_client_contract through WebSqlHelper.SqlHelper, with GID as the
 * key. Add and Update bind most fields as parameters but put the three contract dates
 * (SIGNINGDATE, STARTDATE, CANCELDATE) into the SQL text with string.Format, treating a year 0001
 * date as unset. GetModel reads one row back into an InfoClientContractEntity and parses a date
 * only when the column has text. GetList returns the table as a DataSet, or null when it is empty.
 * Calls are independent and share no state beyond the helper's connection string.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    public class InfoClientContractDA
    {
        public InfoClientContractDA()
		{}
		#region  BasicMethod

		/// <summary>
		/// Inserts one contract. CREATETIME and MODIFIEDTIME come from the server's getdate(), not
		/// from the model, so both hold the insert time.
		/// </summary>
		public int Add(CalbeRo.Models.InfoClientContractEntity model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into info_client_contract(");
			// Slots {0}{2}{4} take optional date column names and {1}{3}{5} their matching values
			// in the same order, so a column and its value are added or left out together.
			strSql.Append("GID,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,LINKID,CONTRACTNO,{0}{2}{4}CHIEF,REMARK,CORPID,DEPTGID");
			strSql.Append(") values (");
			strSql.Append("@GID,@CREATEUSER,getdate(),@MODIFIEDUSER,getdate(),@LINKID,@CONTRACTNO,{1}{3}{5}@CHIEF,@REMARK,@CORPID,@DEPTGID");
            strSql.Append(") ");

            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@CREATEUSER", SqlDbType.VarChar,36),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
					new SqlParameter("@LINKID", SqlDbType.VarChar,100),
					new SqlParameter("@CONTRACTNO", SqlDbType.VarChar,100),
					new SqlParameter("@CHIEF", SqlDbType.VarChar,20),
					new SqlParameter("@REMARK", SqlDbType.VarChar,1024),
					new SqlParameter("@CORPID", SqlDbType.VarChar,36),
                    new SqlParameter("@DEPTGID", SqlDbType.VarChar, 36)};
            parameters[0].Value = model.GID;
            parameters[1].Value = model.CREATEUSER;
            parameters[2].Value = model.MODIFIEDUSER;
            parameters[3].Value = model.LINKID;
            parameters[4].Value = model.CONTRACTNO;
            parameters[5].Value = model.CHIEF;
            parameters[6].Value = model.REMARK;
            parameters[7].Value = model.CORPID;
            parameters[8].Value = model.DEPTGID;


            // A date whose text contains 0001 (DateTime.MinValue, year 1) counts as unset: both
            // its column and its value become empty, and the column is left out of the insert.
            // Otherwise the value is the quoted DateTime.ToString() text in the current culture,
            // followed by a comma.
            string val_SIGNINGDATE = (model.SIGNINGDATE.ToString().IndexOf("0001") > -1) ? "" : "'" + model.SIGNINGDATE.ToString() + "',";
            string col_SIGNINGDATE = (val_SIGNINGDATE.Equals("")) ? "" : "SIGNINGDATE,";

            string val_STARTDATE = (model.STARTDATE.ToString().IndexOf("0001") > -1) ? "" : "'" + model.STARTDATE.ToString() + "',";
            string col_STARTDATE = (val_STARTDATE.Equals("")) ? "" : "STARTDATE,";

            string val_CANCELDATE = (model.CANCELDATE.ToString().IndexOf("0001") > -1) ? "" : "'" + model.CANCELDATE.ToString() + "',";
            string col_CANCELDATE = (val_CANCELDATE.Equals("")) ? "" : "CANCELDATE,";

            // Example: with only SIGNINGDATE set, {0} is "SIGNINGDATE," and {1} is the quoted date
            // plus a comma, while {2} to {5} are empty. This gives
            // ...CONTRACTNO,SIGNINGDATE,CHIEF... and ...@CONTRACTNO,'<date>',@CHIEF.... The format
            // string holds no other braces, so only these six slots are replaced.
            string sqlCommand = string.Format(strSql.ToString().Trim(), col_SIGNINGDATE, val_SIGNINGDATE, col_STARTDATE, val_STARTDATE, col_CANCELDATE, val_CANCELDATE);

            int ret = 0;
            using (SqlConnection connection = new SqlConnection(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                // Returns 1 when the insert affects a row, otherwise -1.
                int RetrunValue = WebSqlHelper.SqlHelper.ExecuteNonQuery(connection, CommandType.Text, sqlCommand, parameters);
                if (RetrunValue > 0)
                {
                    ret = 1;
                }
                else
                {
                    ret = -1;
                }
            }
            return ret;
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public int Update(InfoClientContractEntity model)
		{
            // Rewrites the editable fields of the row with the given GID. CREATEUSER, CREATETIME
            // and LINKID keep their stored values, and MODIFIEDTIME is set to server time.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update info_client_contract set ");
            strSql.Append(" MODIFIEDUSER = @MODIFIEDUSER , ");
            strSql.Append(" MODIFIEDTIME = getdate() , ");
            strSql.Append(" CONTRACTNO = @CONTRACTNO , ");
            // The six slots expand to SIGNINGDATE=...,STARTDATE=...,CANCELDATE=..., with each
            // value ending in a comma so that CHIEF follows cleanly.
            strSql.Append(" {0}{1}{2}{3}{4}{5} ");
            strSql.Append(" CHIEF = @CHIEF , ");
            strSql.Append(" REMARK = @REMARK,  ");
            strSql.Append(" CORPID = @CORPID,  ");
            strSql.Append(" DEPTGID = @DEPTGID  ");
            strSql.Append(" where GID=@GID  ");

            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
					new SqlParameter("@CONTRACTNO", SqlDbType.VarChar,100),
					new SqlParameter("@CHIEF", SqlDbType.VarChar,20),
					new SqlParameter("@REMARK", SqlDbType.VarChar,1024),
					new SqlParameter("@CORPID", SqlDbType.VarChar,36),
                    new SqlParameter("@DEPTGID", SqlDbType.VarChar, 36)         
                    };
            parameters[0].Value = model.GID;
            parameters[1].Value = model.MODIFIEDUSER;
            parameters[2].Value = model.CONTRACTNO;
            parameters[3].Value = model.CHIEF;
            parameters[4].Value = model.REMARK;
            parameters[5].Value = model.CORPID;
            parameters[6].Value = model.DEPTGID;

            // Unlike Add, every date column is always written, and a year 0001 date writes SQL
            // null, clearing any stored date. Example: with SIGNINGDATE set and the others unset,
            // the slots yield SIGNINGDATE='<date>',STARTDATE=null,CANCELDATE=null,.
            string val_SIGNINGDATE = (model.SIGNINGDATE.ToString().IndexOf("0001") > -1) ? "null," : "'" + model.SIGNINGDATE.ToString() + "',"; 
            string col_SIGNINGDATE = "SIGNINGDATE=";
            string val_STARTDATE = (model.STARTDATE.ToString().IndexOf("0001") > -1) ? "null," :  "'" + model.STARTDATE.ToString() + "',";
            string col_STARTDATE = "STARTDATE=";
            string val_CANCELDATE = (model.CANCELDATE.ToString().IndexOf("0001") > -1) ? "null," : "'" + model.CANCELDATE.ToString() + "',";
            string col_CANCELDATE = "CANCELDATE=";

            string sqlCommand = string.Format(strSql.ToString().Trim(), col_SIGNINGDATE, val_SIGNINGDATE, col_STARTDATE, val_STARTDATE, col_CANCELDATE, val_CANCELDATE);
                 
            int ret=0;
            using (SqlConnection connection = new SqlConnection(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
            {
                // A GID that matches no row means zero affected rows and a return of -1.
                int RetrunValue = WebSqlHelper.SqlHelper.ExecuteNonQuery(connection, CommandType.Text, sqlCommand, parameters);
                if (RetrunValue > 0)
                {
                    ret = 1;
                }
                else
                {
                    ret = -1;
                }
            }
            return ret;

		}

		
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public int Delete(string GID)
		{
			
			// Deletes by GID and returns 1 whenever the statement runs without error, even when no
			// row matched.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from info_client_contract ");
			strSql.Append(" where GID=@GID ");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)
			};
			parameters[0].Value = GID;
			int ret = 0;

            SqlTransaction tran = WebSqlHelper.SqlHelper.BeginTransaction(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction);
			try
			{			
                WebSqlHelper.SqlHelper.ExecuteNonQuery(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
				ret = 1;
				// Commit is reached only when the delete call did not throw.
				tran.Commit();
			}
			catch(Exception ex)
			{
				ret = -1;
				// Rolls back and rethrows, so the -1 and -2 values are never returned to a caller;
				// the finally block then closes the helper's connection and disposes the
				// transaction.
				tran.Rollback();
				ret = -2;
                throw ex;
			}
			finally
			{
                WebSqlHelper.SqlHelper.CloseConnection();
                tran.Dispose();
			}
			return ret;
		}
		
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public CalbeRo.Models.InfoClientContractEntity GetModel(string GID)
		{
			
			// Unlike the CodeStlmodeSetDA lookup, the key is bound as @GID and sent through the
			// helper's Query method.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select GID, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, LINKID, CONTRACTNO, SIGNINGDATE, STARTDATE, CANCELDATE, CHIEF, REMARK, CORPID, DEPTGID");
			strSql.Append(" from info_client_contract ");
			strSql.Append(" where GID=@GID ");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)
			};
			parameters[0].Value = GID;
			
			CalbeRo.Models.InfoClientContractEntity model=new CalbeRo.Models.InfoClientContractEntity();
            DataSet ds = WebSqlHelper.SqlHelper.Query(strSql.ToString(), parameters);
			// Returns null when no row matches; otherwise only the first row is mapped.
			if(ds.Tables[0].Rows.Count>0)
			{
                model.GID = ds.Tables[0].Rows[0]["GID"].ToString();
                model.CREATEUSER = ds.Tables[0].Rows[0]["CREATEUSER"].ToString();
                // A database null reads as an empty string, so each date column is parsed only
                // when it has text. An empty one leaves the property at the value the new entity
                // starts with, and DateTime.Parse reads the text under the current culture.
                if (ds.Tables[0].Rows[0]["CREATETIME"].ToString() != "")
                {
                    model.CREATETIME = DateTime.Parse(ds.Tables[0].Rows[0]["CREATETIME"].ToString());
                }
                model.MODIFIEDUSER = ds.Tables[0].Rows[0]["MODIFIEDUSER"].ToString();
                if (ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString() != "")
                {
                    model.MODIFIEDTIME = DateTime.Parse(ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString());
                }
                model.LINKID = ds.Tables[0].Rows[0]["LINKID"].ToString();
                model.CONTRACTNO = ds.Tables[0].Rows[0]["CONTRACTNO"].ToString();
                if (ds.Tables[0].Rows[0]["SIGNINGDATE"].ToString() != "")
                {
                    model.SIGNINGDATE = DateTime.Parse(ds.Tables[0].Rows[0]["SIGNINGDATE"].ToString());
                }
                if (ds.Tables[0].Rows[0]["STARTDATE"].ToString() != "")
                {
                    model.STARTDATE = DateTime.Parse(ds.Tables[0].Rows[0]["STARTDATE"].ToString());
                }
                if (ds.Tables[0].Rows[0]["CANCELDATE"].ToString() != "")
                {
                    model.CANCELDATE = DateTime.Parse(ds.Tables[0].Rows[0]["CANCELDATE"].ToString());
                }
                model.CHIEF = ds.Tables[0].Rows[0]["CHIEF"].ToString();
                model.REMARK = ds.Tables[0].Rows[0]["REMARK"].ToString();
                model.CORPID = ds.Tables[0].Rows[0]["CORPID"].ToString();
                model.DEPTGID = ds.Tables[0].Rows[0]["DEPTGID"].ToString();
				return model;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// 列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select * ");
			strSql.Append(" FROM info_client_contract ");
			// strWhere is appended as raw SQL after " where "; an empty or blank value lists the
			// whole table, and a null value throws at Trim.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			DataSet ds = null;
			
            ds = WebSqlHelper.SqlHelper.OpenSqlDataSet(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, strSql.ToString());
			try
			{
				// Zero rows and a missing table both yield null, so callers check for null.
				if(ds.Tables[0].Rows.Count > 0) ds=ds;
				else  ds=null;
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
