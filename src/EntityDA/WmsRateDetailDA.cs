/*
 * Reads and writes rows of the wms_rate_detail table through SqlHelper, with every statement run
 * against SqlHelper.ConnectionStringLocalTransaction. Add, Update, Delete and DeleteList first
 * change the rate detail rows and then insert an audit row into sys_log. That row records the
 * display name and outbound number the caller passed in, plus a user id. Reads come back in three
 * forms: a single entity mapped column by column, a row count, or a DataSet built from filter and
 * order text the caller supplies. The class keeps no state between calls, so each method builds
 * its own SQL text and parameter array.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using WebSqlHelper;
using CalbeRo.Models;
namespace CalbeRo.EntityDA
{
	/// <summary>
	/// 数据访问类:WmsRateDetail
	/// </summary>
	public class WmsRateDetailDA
	{
		/// <summary>
		/// The class has no fields to set up, so one instance can serve any number of calls in any
		/// order.
		/// </summary>
		public WmsRateDetailDA()
		{}
		#region BasicMethod


		#region  BasicMethod

		/// <summary>
		/// 获取记录总数
		/// </summary>
		public int GetRecordCount(string strWhere)
		{
            // strWhere is appended as raw SQL after "where" and must not be null, since Trim is
            // called on it; for example "FEETYPE=1" gives "select count(1) FROM wms_rate_detail
            // where FEETYPE=1", while "" or whitespace counts every row.
            StringBuilder strSql = new StringBuilder();
			strSql.Append("select count(1) FROM wms_rate_detail ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			object obj = SqlHelper.GetSingle(SqlHelper.ConnectionStringLocalTransaction,strSql.ToString());
			// A null scalar from GetSingle maps to 0; any other result goes through
			// Convert.ToInt32.
			if (obj == null)
			{
				return 0;
			}
			else
			{
				return Convert.ToInt32(obj);
			}
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
        public int Add(WmsRateDetailEntity model, string strShowName, string txt_outbsno)
		{
			// The column list and the values list must stay in the same order; CREATETIME and
			// MODIFIEDTIME take the database server's getdate() instead of model values, so
			// neither has a parameter.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into wms_rate_detail(");
			strSql.Append("GID,FEEPRICE,GOODSPFSL,OUTFEE,REMARK,CREATEUSER,CREATETIME,ASSOCIATEDNO,CUSTOMERNAME,FEETYPE,FEEGRADE,STARTBILLINGDATE,ENDBILLINGDATE,FEESCALE,FEEUNIT,MODIFIEDUSER,MODIFIEDTIME");
			strSql.Append(") values (");
			strSql.Append("@GID,@FEEPRICE,@GOODSPFSL,@OUTFEE,@REMARK,@CREATEUSER,getdate(),@ASSOCIATEDNO,@CUSTOMERNAME,@FEETYPE,@FEEGRADE,@STARTBILLINGDATE,@ENDBILLINGDATE,@FEESCALE,@FEEUNIT,@MODIFIEDUSER,getdate()");
			strSql.Append(") ");
			// The parameters[i] assignments below depend on this exact order, where index 6 is
			// ASSOCIATEDNO because CREATETIME has no slot; adding a parameter in the middle shifts
			// every later index.
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@FEEPRICE", SqlDbType.Decimal,9),
					new SqlParameter("@GOODSPFSL", SqlDbType.Decimal,9),
					new SqlParameter("@OUTFEE", SqlDbType.Decimal,9),
					new SqlParameter("@REMARK", SqlDbType.VarChar,100),
					new SqlParameter("@CREATEUSER", SqlDbType.VarChar,36),
					new SqlParameter("@ASSOCIATEDNO", SqlDbType.VarChar,100),
					new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar,20),
					new SqlParameter("@FEETYPE", SqlDbType.Int,4),
					new SqlParameter("@FEEGRADE", SqlDbType.Int,4),
					new SqlParameter("@STARTBILLINGDATE", SqlDbType.DateTime),
					new SqlParameter("@ENDBILLINGDATE", SqlDbType.DateTime),
					new SqlParameter("@FEESCALE", SqlDbType.VarChar,50),
					new SqlParameter("@FEEUNIT", SqlDbType.VarChar,50),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36)};
			parameters[0].Value = model.GID;
			parameters[1].Value = model.FEEPRICE;
			parameters[2].Value = model.GOODSPFSL;
			parameters[3].Value = model.OUTFEE;
			parameters[4].Value = model.REMARK;
			parameters[5].Value = model.CREATEUSER;
			parameters[6].Value = model.ASSOCIATEDNO;
			parameters[7].Value = model.CUSTOMERNAME;
			parameters[8].Value = model.FEETYPE;
			parameters[9].Value = model.FEEGRADE;
			parameters[10].Value = model.STARTBILLINGDATE;
			parameters[11].Value = model.ENDBILLINGDATE;
			parameters[12].Value = model.FEESCALE;
			parameters[13].Value = model.FEEUNIT;
			parameters[14].Value = model.MODIFIEDUSER;

            // ret becomes 1 when the insert affected at least one row and -1 otherwise.
            int ret = 0;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int rows = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
                if (rows > 0)
                {
                    ret = 1;
                    // The audit row is written only after a successful insert, as a separate
                    // statement; its content reads, for example, "admin 添加 费率明细信息 出库单号：OUT001 "
                    // for display name "admin" and outbound number "OUT001".
                    string strNewSql = "insert into sys_log(NAME,LOGTYPE,LOGCONTENT,CREATEUSER) values('添加出库明细的费率明细信息','INSERT 插入操作',@LOGCONTENT,@CREATEUSER)";
                    SqlParameter[] logParameters = {
                            new SqlParameter("@LOGCONTENT", strShowName + " 添加 费率明细信息 出库单号：" + txt_outbsno + " "),
                            new SqlParameter("@CREATEUSER", model.MODIFIEDUSER.ToString())};
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strNewSql, logParameters);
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
        public int Update(WmsRateDetailEntity model, string strShowName, string txt_outbsno)
		{
			// The row is matched by GID, and GID also appears in the SET list with the same value,
			// so the key never changes; CREATEUSER and CREATETIME are left out, so the original
			// creator and creation time are kept.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update wms_rate_detail set ");
			strSql.Append(" GID = @GID , ");
			strSql.Append(" FEEPRICE = @FEEPRICE , ");
			strSql.Append(" GOODSPFSL = @GOODSPFSL , ");
			strSql.Append(" OUTFEE = @OUTFEE , ");
			strSql.Append(" REMARK = @REMARK , ");
			strSql.Append(" MODIFIEDUSER = @MODIFIEDUSER , ");
			strSql.Append(" MODIFIEDTIME = getdate() , ");
			strSql.Append(" ASSOCIATEDNO = @ASSOCIATEDNO , ");
			strSql.Append(" CUSTOMERNAME = @CUSTOMERNAME , ");
			strSql.Append(" FEETYPE = @FEETYPE , ");
			strSql.Append(" FEEGRADE = @FEEGRADE , ");
			strSql.Append(" STARTBILLINGDATE = @STARTBILLINGDATE , ");
			strSql.Append(" ENDBILLINGDATE = @ENDBILLINGDATE , ");
			strSql.Append(" FEESCALE = @FEESCALE , ");
			strSql.Append(" FEEUNIT = @FEEUNIT ");
            strSql.Append(" where GID=@GID  ");
			// There are 14 parameters here, and index 5 is MODIFIEDUSER, unlike Add, so the index
			// assignments below must follow this array and not the one in Add.
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@FEEPRICE", SqlDbType.Decimal,9),
					new SqlParameter("@GOODSPFSL", SqlDbType.Decimal,9),
					new SqlParameter("@OUTFEE", SqlDbType.Decimal,9),
					new SqlParameter("@REMARK", SqlDbType.VarChar,100),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
					new SqlParameter("@ASSOCIATEDNO", SqlDbType.VarChar,100),
					new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar,20),
					new SqlParameter("@FEETYPE", SqlDbType.Int,4),
					new SqlParameter("@FEEGRADE", SqlDbType.Int,4),
					new SqlParameter("@STARTBILLINGDATE", SqlDbType.DateTime),
					new SqlParameter("@ENDBILLINGDATE", SqlDbType.DateTime),
					new SqlParameter("@FEESCALE", SqlDbType.VarChar,50),
					new SqlParameter("@FEEUNIT", SqlDbType.VarChar,50)};
			parameters[0].Value = model.GID;
			parameters[1].Value = model.FEEPRICE;
			parameters[2].Value = model.GOODSPFSL;
			parameters[3].Value = model.OUTFEE;
			parameters[4].Value = model.REMARK;
			parameters[5].Value = model.MODIFIEDUSER;
			parameters[6].Value = model.ASSOCIATEDNO;
			parameters[7].Value = model.CUSTOMERNAME;
			parameters[8].Value = model.FEETYPE;
			parameters[9].Value = model.FEEGRADE;
			parameters[10].Value = model.STARTBILLINGDATE;
			parameters[11].Value = model.ENDBILLINGDATE;
			parameters[12].Value = model.FEESCALE;
			parameters[13].Value = model.FEEUNIT;

            int ret = 0;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int rows = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
                // Zero affected rows means no row has that GID; the method then returns -1 and
                // writes no log row.
                if (rows > 0)
                {
                    ret = 1;

                    // The log row mirrors Add's but uses the update name and type texts, and it
                    // takes its user from model.MODIFIEDUSER with the same null rule.
                    string strNewSql = "insert into sys_log(NAME,LOGTYPE,LOGCONTENT,CREATEUSER) values('更新出库明细的费率明细信息','UPDATE 更新操作',@LOGCONTENT,@CREATEUSER)";
                    SqlParameter[] logParameters = {
                            new SqlParameter("@LOGCONTENT", strShowName + " 更新 费率明细信息 出库单号：" + txt_outbsno + " "),
                            new SqlParameter("@CREATEUSER", model.MODIFIEDUSER.ToString())};
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strNewSql, logParameters);
                }
                else
                {
                    ret = -1;
                }
                return ret;
            }
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
        public int Delete(string GID, string strUserID, string strShowName, string txt_outbsno)
		{
			// Removes at most one row, matched by GID through a parameter.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from wms_rate_detail ");
			strSql.Append(" where GID=@GID ");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)			};
			parameters[0].Value = GID;

            int ret = 0;
            //使用事务
            using (SqlTransaction _trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
                    // ret is set to 1 whatever the affected row count is, so deleting a GID that
                    // does not exist still returns 1 and still writes a log row.
                    ret = 1;

                    string strNewSql = "insert into sys_log(NAME,LOGTYPE,LOGCONTENT,CREATEUSER) values('删除出库明细的费率明细信息','DELETE 删除操作',@LOGCONTENT,@CREATEUSER)";
                    SqlParameter[] logParameters = {
                            new SqlParameter("@LOGCONTENT", strShowName + " 删除 费率明细信息 出库单号：" + txt_outbsno + " "),
                            new SqlParameter("@CREATEUSER", strUserID ?? "")};
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strNewSql, logParameters);

                    _trans.Commit();

                }
                catch (Exception ex)
                {
                    ret = -1;
                    _trans.Rollback();
                    ret = -2;
                    throw ex;
                }
                finally
                {
                    // CloseConnection runs after both the commit path and the rollback path.
                    SqlHelper.CloseConnection();
                }

                return ret;
            }
		}

        /// <summary>
        /// 批量删除数据
        /// </summary>
        public bool DeleteList(string GIDlist, string strUserID, string strShowName, string txt_outbsno)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from wms_rate_detail ");
            // GIDlist is comma-separated; an empty string splits into one empty id, which binds ""
            // and matches only rows whose GID is empty.
            string[] ids = GIDlist.Split(',');
            SqlParameter[] parameters = new SqlParameter[ids.Length];
            StringBuilder names = new StringBuilder();
            for (int i = 0; i < ids.Length; i++)
            {
                // For example "'a1', b2" splits into "'a1'" and " b2"; trimming and unquoting give
                // "a1" and "b2", and the filter becomes "where GID in (@GID0,@GID1)".
                string id = ids[i].Trim();
                // The length check of at least 2 stops a lone "'" from being treated as a quoted
                // empty value; doubled quotes inside a quoted id collapse to one.
                if (id.Length >= 2 && id.StartsWith("'") && id.EndsWith("'"))
                {
                    id = id.Substring(1, id.Length - 2).Replace("''", "'");
                }
                // A comma is written before every parameter name except the first, so the IN list
                // never starts or ends with a comma.
                if (i > 0)
                {
                    names.Append(",");
                }
                names.Append("@GID" + i);
                // Each id is bound as its own VarChar(36) parameter, and the name index i matches
                // the position in the IN list.
                parameters[i] = new SqlParameter("@GID" + i, SqlDbType.VarChar, 36);
                parameters[i].Value = id;
            }
            strSql.Append(" where GID in (" + names.ToString() + ")  ");
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int rows = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
                // The method returns true and writes one log row for the whole batch only when at
                // least one row was removed; otherwise it returns false and writes no log row.
                if (rows > 0)
                {
                    string strNewSql = "insert into sys_log(NAME,LOGTYPE,LOGCONTENT,CREATEUSER) values('删除出库明细的费率明细信息','DELETE 删除操作',@LOGCONTENT,@CREATEUSER)";
                    SqlParameter[] logParameters = {
                            new SqlParameter("@LOGCONTENT", strShowName + " 删除 费率明细信息 出库单号：" + txt_outbsno + " "),
                            new SqlParameter("@CREATEUSER", strUserID ?? "")};
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strNewSql, logParameters);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
        public WmsRateDetailEntity GetModel(string GID)
		{
			// The column list is written out in full, and at most one row is expected for a GID.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select GID, FEEPRICE, GOODSPFSL, OUTFEE, REMARK, CREATEUSER, CREATETIME, ASSOCIATEDNO, CUSTOMERNAME, FEETYPE, FEEGRADE, STARTBILLINGDATE, ENDBILLINGDATE, FEESCALE, FEEUNIT, MODIFIEDUSER, MODIFIEDTIME  ");
			strSql.Append("  from wms_rate_detail ");
			strSql.Append(" where GID=@GID ");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)			};
			parameters[0].Value = GID;

            WmsRateDetailEntity model = new WmsRateDetailEntity();
			DataSet ds=SqlHelper.Query(strSql.ToString(),parameters);
			// Only the first row is read, and null is returned when no row matches.
			if(ds.Tables[0].Rows.Count>0)
			{
				model.GID= ds.Tables[0].Rows[0]["GID"].ToString();
				// A NULL column converts through ToString to an empty string, so each guarded
				// field keeps the entity's default when the database value is NULL.
				if(ds.Tables[0].Rows[0]["FEEPRICE"].ToString()!="")
				{
					model.FEEPRICE=decimal.Parse(ds.Tables[0].Rows[0]["FEEPRICE"].ToString());
				}
				if(ds.Tables[0].Rows[0]["GOODSPFSL"].ToString()!="")
				{
					model.GOODSPFSL=decimal.Parse(ds.Tables[0].Rows[0]["GOODSPFSL"].ToString());
				}
				if(ds.Tables[0].Rows[0]["OUTFEE"].ToString()!="")
				{
					model.OUTFEE=decimal.Parse(ds.Tables[0].Rows[0]["OUTFEE"].ToString());
				}
				model.REMARK=ds.Tables[0].Rows[0]["REMARK"].ToString();
				model.CREATEUSER=ds.Tables[0].Rows[0]["CREATEUSER"].ToString();
				if(ds.Tables[0].Rows[0]["CREATETIME"].ToString()!="")
				{
					model.CREATETIME=DateTime.Parse(ds.Tables[0].Rows[0]["CREATETIME"].ToString());
				}
				model.ASSOCIATEDNO=ds.Tables[0].Rows[0]["ASSOCIATEDNO"].ToString();
				model.CUSTOMERNAME=ds.Tables[0].Rows[0]["CUSTOMERNAME"].ToString();
				if(ds.Tables[0].Rows[0]["FEETYPE"].ToString()!="")
				{
					model.FEETYPE=int.Parse(ds.Tables[0].Rows[0]["FEETYPE"].ToString());
				}
				if(ds.Tables[0].Rows[0]["FEEGRADE"].ToString()!="")
				{
					model.FEEGRADE=int.Parse(ds.Tables[0].Rows[0]["FEEGRADE"].ToString());
				}
				if(ds.Tables[0].Rows[0]["STARTBILLINGDATE"].ToString()!="")
				{
					model.STARTBILLINGDATE=DateTime.Parse(ds.Tables[0].Rows[0]["STARTBILLINGDATE"].ToString());
				}
				if(ds.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString()!="")
				{
					model.ENDBILLINGDATE=DateTime.Parse(ds.Tables[0].Rows[0]["ENDBILLINGDATE"].ToString());
				}
				// FEESCALE is parsed with int.Parse, so a stored value that is not integer text
				// raises FormatException here.
				if(ds.Tables[0].Rows[0]["FEESCALE"].ToString()!="")
				{
					model.FEESCALE=int.Parse(ds.Tables[0].Rows[0]["FEESCALE"].ToString());
				}
				model.FEEUNIT=ds.Tables[0].Rows[0]["FEEUNIT"].ToString();
				model.GID=ds.Tables[0].Rows[0]["GID"].ToString();
				model.MODIFIEDUSER=ds.Tables[0].Rows[0]["MODIFIEDUSER"].ToString();
				if(ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString()!="")
				{
					model.MODIFIEDTIME=DateTime.Parse(ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString());
				}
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
			// Selects every column; strWhere is raw SQL text, and an empty or whitespace value
			// returns the whole table.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select * ");
			strSql.Append(" FROM wms_rate_detail ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction,CommandType.Text, strSql.ToString());
		}

		/// <summary>
		/// 获得前几行数据
		/// </summary>
		public DataSet GetList(int Top,string strWhere,string filedOrder)
		{
			// When Top is 0 or less, TOP is left out and all matching rows come back; filedOrder
			// is always appended, so for example Top 10, strWhere "" and filedOrder "CREATETIME
			// desc" give "select  top 10 *  FROM wms_rate_detail  order by CREATETIME desc".
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ");
			if(Top>0)
			{
				strSql.Append(" top "+Top.ToString());
			}
			strSql.Append(" * ");
			strSql.Append(" FROM wms_rate_detail ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			strSql.Append(" order by " + filedOrder);
			return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString());
		}
        /// <summary>
		/// 执行sql命令
		/// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public DataSet GetExcuteSql(string strSql)
        {
            // The caller's SQL text runs as given; the empty DataSet created first is replaced by
            // the one ExecuteDataset returns.
            DataSet ds = new DataSet();
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }
		#endregion  BasicMethod
		#endregion  BasicMethod
	}
}
