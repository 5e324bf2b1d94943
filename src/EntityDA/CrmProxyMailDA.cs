/*
 * Data access for the crm_proxy_mail table. It reads one record by GID into a CrmProxyMailEntity,
 * inserts and updates records inside a transaction, soft-deletes records by a caller-supplied
 * condition, and runs free-form SQL either for a single value or as a batch update. Every query
 * goes through SqlHelper using ConnectionStringLocalTransaction. GetID reads columns by position,
 * so its ordinals must stay in step with SQL_SELECT_INFO.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
	public class CrmProxyMailDA
	{
		#region SqlParameter

		private const string PARM_MODULE_GID = "@GID";
		private const string PARM_MODULE_PORTDISCHARGE = "@PORTDISCHARGE";
		private const string PARM_MODULE_CARRIE = "@CARRIE";
		private const string PARM_MODULE_ETD = "@ETD";
		private const string PARM_MODULE_TT = "@TT";
		#endregion	//SqlParameter
		#region SQL Start
		/// <summary>
		/// The column order here fixes the ordinals 0 to 13 read in GetID, so change both together.
		/// </summary>
		private const string SQL_SELECT_INFO="select GID,TITLE,CONTENTS,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISDELETE,DELETETIME,DELETEUSER,ISISSUE,BEGINTIME,ENDTIME,CORPID from crm_proxy_mail where GID=@GID";

		private const string SQL_DELETE_INFO = "DELETE FROM crm_proxy_mail WHERE GID=@GID";

		/// <summary>
		/// New rows start with ISDELETE and ISISSUE at 0 and all three timestamps at the server
		/// time, while BEGINTIME and ENDTIME are not set.
		/// </summary>
		private string SQL_INSERT_INFO = "insert into crm_proxy_mail(GID,TITLE,CONTENTS,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISDELETE,DELETETIME,DELETEUSER,ISISSUE,CORPID) values(@GID,@TITLE,@CONTENTS,@CREATEUSER,getdate(),@MODIFIEDUSER,getdate(),0,getdate(),@DELETEUSER,0,@CORPID)";

		/// <summary>
		/// Only TITLE, CONTENTS and the modifier fields change; creation, deletion and issue state
		/// keep their stored values.
		/// </summary>
		private string SQL_UPDATE_INFO = "update crm_proxy_mail set TITLE=@TITLE,CONTENTS=@CONTENTS,MODIFIEDUSER=@MODIFIEDUSER,MODIFIEDTIME=getdate() where GID=@GID";
		#endregion	//SQL End

		#region sql
		/// <summary>
		/// 得到指定字段的值
		/// </summary>
		/// <param name="strfield"></param>
		/// <param name="strSQL"></param>
		/// <returns></returns>
		public string GetStrSQL(string strfield, string strSQL)
		{
			// Returns the named column of the first row of the first table, or an empty string
			// when the dataset is null or has no rows.
			string strTemp = "";
			DataSet objDataSet = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
			if (objDataSet != null)
			{
				if (objDataSet.Tables[0].Rows.Count > 0)
				{
					// A column name that is not in the result makes the indexer throw; a database
					// null becomes an empty string through ToString.
					strTemp = objDataSet.Tables[0].Rows[0][strfield].ToString();
				}
			}
			return strTemp;
		}
		#endregion //sql
		#region 公告信息

		/// <summary>
		/// 得到实体对象
		/// </summary>
		/// <param name="strGID"></param>
		/// <returns></returns>
		public CrmProxyMailEntity GetID(string strGID)
		{
			CrmProxyMailEntity crmProxyMailEntity = null;
			// Declared with size 100 here, while the insert and update declare GID with size 36.
			SqlParameter parm = new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar, 100);
			parm.Value = strGID;
			SqlDataReader dr = null;
			dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_INFO, new SqlParameter[] { parm });
			try
			{
				// The entity is created before reading, so the caller always gets an object. With
				// no matching row every field keeps its default, and with several rows the last
				// row read wins.
				crmProxyMailEntity = new CrmProxyMailEntity();
				while (dr.Read())
				{
					// Each column is checked for a database null first, so a null leaves the
					// property at its default instead of making the typed getter throw.
					if (!dr.IsDBNull(0))
					{
						crmProxyMailEntity.GID = dr.GetString(0);
					}
					if (!dr.IsDBNull(1))
					{
						crmProxyMailEntity.TITLE = dr.GetString(1);
					}
					if (!dr.IsDBNull(2))
					{
						crmProxyMailEntity.CONTENTS = dr.GetString(2);
					}
					if (!dr.IsDBNull(3))
					{
						crmProxyMailEntity.CREATEUSER = dr.GetString(3);
					}
					if (!dr.IsDBNull(4))
					{
						crmProxyMailEntity.CREATETIME = dr.GetDateTime(4);
					}
					if (!dr.IsDBNull(5))
					{
						crmProxyMailEntity.MODIFIEDUSER = dr.GetString(5);
					}
					if (!dr.IsDBNull(6))
					{
						crmProxyMailEntity.MODIFIEDTIME = dr.GetDateTime(6);
					}

					if (!dr.IsDBNull(7))
					{
						crmProxyMailEntity.ISDELETE = dr.GetBoolean(7);
					}
					if (!dr.IsDBNull(8))
					{
						crmProxyMailEntity.DELETETIME = dr.GetDateTime(8);
					}
					if (!dr.IsDBNull(9))
					{
						crmProxyMailEntity.DELETEUSER = dr.GetString(9);
					}
					if (!dr.IsDBNull(10))
					{
						crmProxyMailEntity.ISISSUE = dr.GetBoolean(10);
					}
					if (!dr.IsDBNull(11))
					{
						crmProxyMailEntity.BEGINTIME = dr.GetDateTime(11);
					}
					if (!dr.IsDBNull(12))
					{
						crmProxyMailEntity.ENDTIME = dr.GetDateTime(12);
					}
					if (!dr.IsDBNull(13))
					{
						crmProxyMailEntity.CORPID = dr.GetString(13);
					}
				}

			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				// The reader is released whether mapping succeeds or throws.
				if (dr != null) dr.Dispose();
			}
			return crmProxyMailEntity;
		}

		/// <summary>
		/// 插入
		/// </summary>
		/// <param name="infoEntity"></param>
		/// <returns></returns>
		public int InserInfo(CrmProxyMailEntity infoEntity)
		{
			int strRlt = 0; //事务返回值
			using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
			{
				try
				{
					SqlParameter[] parms = new SqlParameter[] {
						new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar,36),
						new SqlParameter("@TITLE", SqlDbType.VarChar, 100),
						new SqlParameter("@CONTENTS",SqlDbType.VarChar,1024),
						new SqlParameter("@CREATEUSER",SqlDbType.VarChar,36),
						new SqlParameter("@MODIFIEDUSER",SqlDbType.VarChar,36),
						new SqlParameter("@DELETEUSER",SqlDbType.VarChar,36),
						new SqlParameter("@CORPID",SqlDbType.VarChar,36)
						};
					parms[0].Value = infoEntity.GID;
					parms[1].Value = infoEntity.TITLE;
					parms[2].Value = infoEntity.CONTENTS;
					parms[3].Value = infoEntity.CREATEUSER;
					parms[4].Value = infoEntity.MODIFIEDUSER;
					parms[5].Value = infoEntity.DELETEUSER;
					parms[6].Value = infoEntity.CORPID;
					// The values -3, -1 and -2 only mark progress inside the method. The catch
					// rethrows, so a caller only ever receives 1 from this method.
					strRlt = -3;
					SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_INFO, parms);
					// The commit runs only after the insert has executed; an exception before this
					// point goes to the catch, which rolls back.
					trans.Commit();
					strRlt = 1;
				}
				catch (Exception ex)
				{
					strRlt = -1;
					trans.Rollback();
					strRlt = -2;
					throw ex;
				}
				finally
				{
					// Runs on both success and failure, so the helper's connection is closed once
					// the transaction is over.
					SqlHelper.CloseConnection();
				}
			}
			return strRlt;
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="infoEntity"></param>
		/// <returns></returns>
		public int UpdateInfo(CrmProxyMailEntity infoEntity)
		{
			int strRlt = 0; //事务返回值
			using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
			{
				try
				{
					SqlParameter[] parms = new SqlParameter[] {
						new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar,36),
						new SqlParameter("@TITLE", SqlDbType.VarChar, 100),
						new SqlParameter("@CONTENTS",SqlDbType.VarChar,1024),
						new SqlParameter("@MODIFIEDUSER",SqlDbType.VarChar,36)
						};
					parms[0].Value = infoEntity.GID;
					parms[1].Value = infoEntity.TITLE;
					parms[2].Value = infoEntity.CONTENTS;
					parms[3].Value = infoEntity.MODIFIEDUSER;
					// Follows the same pattern as InserInfo: it returns 1 on commit, and on
					// failure it rolls back and rethrows. An update that matches no GID still
					// commits and returns 1, because the affected row count is not checked.
					strRlt = -3;
					SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_INFO, parms);
					trans.Commit();
					strRlt = 1;
				}
				catch (Exception ex)
				{
					strRlt = -1;
					trans.Rollback();
					strRlt = -2;
					throw ex;
				}
				finally
				{
					SqlHelper.CloseConnection();
				}
			}
			return strRlt;

		}
		/// <summary>
		/// 批量更新数据
		/// </summary>
		/// <param name="strSql"></param>
		/// <param name="strUserID"></param>
		/// <returns></returns>
		public int UpdateInfoCNTRTOTAL(string strSql, string strUserID)
		{
			int strRlt = 0; //事务返回值
			// The connection is disposed when the block ends, and strSql runs exactly as given,
			// with no parameters.
			using (SqlConnection Connection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
			{
				int count = SqlHelper.ExecuteNonQuery(Connection, CommandType.Text, strSql, null);
				// Returns 1 when at least one row was affected and -1 when none were; for example,
				// an update touching 0 rows gives -1.
				if (count > 0)
				{
					strRlt = 1;
				}
				else
				{
					strRlt = -1;
				}

			}
			return strRlt;
		}
		/// <summary>
		/// 批量删除
		/// </summary>
		/// <param name="strSel"></param>
		/// <param name="strUserID"></param>
		/// <returns></returns>
		public string GetCrmProxyMailDel(string strSel, string strUserID)
		{
			string strRlt = "";
			// This is a soft delete: rows get ISDELETE=1 plus the time and user, and are not
			// removed. Because "where 1=0" matches nothing by itself, strSel must add an OR
			// condition to pick rows. Single quotes in the user id are doubled before it is
			// embedded.
			string strSql = "update crm_proxy_mail set ISDELETE=1,DELETETIME=getdate(),DELETEUSER='" + (strUserID ?? "").Replace("'", "''") + "' where 1=0 " + strSel;
			// An empty return string means success, and a false result from the helper returns the
			// error message instead.
			bool deleted = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSql);
			if (!deleted)
			{
				strRlt = "公告管理信息表crm_proxy_mail删除操作出错！";
				return strRlt;
			}
			else
			{
				return strRlt;
			}
		}
		#endregion
	}
}
