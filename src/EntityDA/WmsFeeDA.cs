/*
 * Reads and writes rows of the wms_fee table and, when fee rows are locked or unlocked, keeps the
 * ch_fee detail table and the fee_gain summary table in step with them. Every statement goes
 * through SqlHelper against SqlHelper.ConnectionStringLocalTransaction, either on a fresh
 * connection or on a transaction opened with SqlHelper.BeginTransaction. Locking a fee with a
 * nonzero ARFEE writes one ch_fee row whose BSNO and WMSOUTBSNO are the fee's GID, then inserts or
 * recomputes the fee_gain row for that BSNO. Unlocking deletes those ch_fee rows and recomputes
 * the same summary. The transactional methods commit only after every statement succeeds; on
 * failure they roll back and rethrow, so callers see an exception rather than a negative return
 * value.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Data.SqlClient;
using WebSqlHelper;
using CalbeRo.Models;
namespace CalbeRo.EntityDA
{
	/// <summary>
	/// Stateless: each call builds its own SQL and parameters, so one instance can be shared
	/// between callers.
	/// </summary>
	public class WmsFeeDA
	{

		/// <summary>
		/// Inserts one fee row: the lock starts cleared (ISLOCK 0, LOCKUSER empty, LOCKTIME at
		/// server time) and MODIFIEDTIME is server time, while CREATETIME comes from the model.
		/// Returns 1 when the insert reports at least one row and -1 otherwise; database errors
		/// propagate from ExecuteNonQuery.
		/// </summary>
		public int Add(WmsFeeEntity model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into wms_fee(");
			strSql.Append("GID,APFEE,REMARK,ISLOCK,LOCKTIME,LOCKUSER,CREATEUSER,MODIFIEDUSER,FEEYEAR,FEEMONTH,CLIENTNAME,STORAGENAME,AREANAME,UNITPRICE,ACREAGE,ARFEE,CREATETIME,MODIFIEDTIME,UNIT");
			strSql.Append(") values (");
			strSql.Append("@GID,@APFEE,@REMARK,0,getdate(),'',@CREATEUSER,@MODIFIEDUSER,@FEEYEAR,@FEEMONTH,@CLIENTNAME,@STORAGENAME,@AREANAME,@UNITPRICE,@ACREAGE,@ARFEE,@CREATETIME,getdate(),@UNIT");
			strSql.Append(") ");
			// The parameters' order here fixes the indexes used below, and the columns given SQL
			// literals in the VALUES list (ISLOCK, LOCKTIME, LOCKUSER, MODIFIEDTIME) have no
			// parameter.
			SqlParameter[] parameters = {
					new SqlParameter("@GID",SqlDbType.VarChar,100),
					new SqlParameter("@APFEE",SqlDbType.Decimal,9),
					new SqlParameter("@REMARK",SqlDbType.VarChar,1024),
					new SqlParameter("@CREATEUSER",SqlDbType.VarChar,36),
					new SqlParameter("@MODIFIEDUSER",SqlDbType.VarChar,36),
					new SqlParameter("@FEEYEAR",SqlDbType.Int,4),
					new SqlParameter("@FEEMONTH",SqlDbType.Int,4),
					new SqlParameter("@CLIENTNAME",SqlDbType.VarChar,20),
					new SqlParameter("@STORAGENAME",SqlDbType.VarChar,100),
					new SqlParameter("@AREANAME",SqlDbType.VarChar,100),
					new SqlParameter("@UNITPRICE",SqlDbType.Decimal,9),
					new SqlParameter("@ACREAGE",SqlDbType.Decimal,9),
					new SqlParameter("@ARFEE",SqlDbType.Decimal,9),
					new SqlParameter("@CREATETIME",SqlDbType.DateTime),
					new SqlParameter("@UNIT",SqlDbType.VarChar,20)};
			// Values are bound by array position, so adding a parameter above means shifting every
			// later index.
			parameters[0].Value = model.GID;
			parameters[1].Value = model.APFEE;
			parameters[2].Value = model.REMARK;
			parameters[3].Value = model.CREATEUSER;
			parameters[4].Value = model.MODIFIEDUSER;
			parameters[5].Value = model.FEEYEAR;
			parameters[6].Value = model.FEEMONTH;
			parameters[7].Value = model.CLIENTNAME;
			parameters[8].Value = model.STORAGENAME;
			parameters[9].Value = model.AREANAME;
			parameters[10].Value = model.UNITPRICE;
			parameters[11].Value = model.ACREAGE;
			parameters[12].Value = model.ARFEE;
			parameters[13].Value = model.CREATETIME;
			parameters[14].Value = model.UNIT;

			int Result = 0;
			// The using disposes the connection whether ExecuteNonQuery returns or throws.
			using(SqlConnection conn=new SqlConnection( SqlHelper.ConnectionStringLocalTransaction))
			{
				int rows=SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
				if (rows > 0)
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
		public int Update(WmsFeeEntity model)
		{
			// Rewrites only the editable columns of the row with the model's GID; APFEE, FEEYEAR,
			// FEEMONTH, CREATEUSER, CREATETIME and the lock columns keep what Add or the lock
			// methods wrote. Returns 1 when the GID matched a row and -1 when it matched none, for
			// example an unknown GID.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update wms_fee set ");
			strSql.Append(" REMARK = @REMARK , ");
			strSql.Append(" MODIFIEDUSER = @MODIFIEDUSER , ");
			strSql.Append(" MODIFIEDTIME = getdate() , ");
			strSql.Append(" CLIENTNAME = @CLIENTNAME , ");
			strSql.Append(" STORAGENAME = @STORAGENAME , ");
			strSql.Append(" AREANAME = @AREANAME , ");
			strSql.Append(" UNITPRICE = @UNITPRICE , ");
			strSql.Append(" ACREAGE = @ACREAGE , ");
			strSql.Append(" ARFEE = @ARFEE , ");
			strSql.Append(" UNIT = @UNIT ");
			strSql.Append(" where GID=@GID ");
			
			SqlParameter[] parameters = {
					new SqlParameter("@GID",SqlDbType.VarChar,100),
					new SqlParameter("@REMARK",SqlDbType.VarChar,1024),
					new SqlParameter("@MODIFIEDUSER",SqlDbType.VarChar,36),
					new SqlParameter("@CLIENTNAME",SqlDbType.VarChar,20),
					new SqlParameter("@STORAGENAME",SqlDbType.VarChar,100),
					new SqlParameter("@AREANAME",SqlDbType.VarChar,100),
					new SqlParameter("@UNITPRICE",SqlDbType.Decimal,9),
					new SqlParameter("@ACREAGE",SqlDbType.Decimal,9),
					new SqlParameter("@ARFEE",SqlDbType.Decimal,9),
					new SqlParameter("@UNIT",SqlDbType.VarChar,20)};
			// Index 0 is @GID, which only feeds the WHERE clause, so the model's GID selects the
			// row and is never changed by this update.
			parameters[0].Value = model.GID;
			parameters[1].Value = model.REMARK;
			parameters[2].Value = model.MODIFIEDUSER;
			parameters[3].Value = model.CLIENTNAME;
			parameters[4].Value = model.STORAGENAME;
			parameters[5].Value = model.AREANAME;
			parameters[6].Value = model.UNITPRICE;
			parameters[7].Value = model.ACREAGE;
			parameters[8].Value = model.ARFEE;
			parameters[9].Value = model.UNIT;
			int Result = 0;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
			{
				int rows=SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
				if (rows > 0)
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
		/// 表格数据用的
		/// </summary>
		public int UpdateFromGrid(List<WmsFeeEntity> WmsFeeEntities)
		{
			int Result = 0;
			// Every statement passes trans, so all of them run on the transaction's connection and
			// are undone together by Rollback.
			using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
			{
					try
					{
						foreach (WmsFeeEntity model in WmsFeeEntities)
						{
                            // Same statement and parameters as Update, rebuilt per entity because
                            // a SqlParameter can belong to only one command's collection at a
                            // time.
                            StringBuilder strSql = new StringBuilder();
                            strSql.Append("update wms_fee set ");
                            strSql.Append(" REMARK = @REMARK , ");
                            strSql.Append(" MODIFIEDUSER = @MODIFIEDUSER , ");
                            strSql.Append(" MODIFIEDTIME = getdate() , ");
                            strSql.Append(" CLIENTNAME = @CLIENTNAME , ");
                            strSql.Append(" STORAGENAME = @STORAGENAME , ");
                            strSql.Append(" AREANAME = @AREANAME , ");
                            strSql.Append(" UNITPRICE = @UNITPRICE , ");
                            strSql.Append(" ACREAGE = @ACREAGE , ");
                            strSql.Append(" ARFEE = @ARFEE , ");
                            strSql.Append(" UNIT = @UNIT ");
                            strSql.Append(" where GID=@GID ");

                            SqlParameter[] parameters = {
					        new SqlParameter("@GID",SqlDbType.VarChar,100),
					        new SqlParameter("@REMARK",SqlDbType.VarChar,1024),
					        new SqlParameter("@MODIFIEDUSER",SqlDbType.VarChar,36),
					        new SqlParameter("@CLIENTNAME",SqlDbType.VarChar,20),
					        new SqlParameter("@STORAGENAME",SqlDbType.VarChar,100),
					        new SqlParameter("@AREANAME",SqlDbType.VarChar,100),
					        new SqlParameter("@UNITPRICE",SqlDbType.Decimal,9),
					        new SqlParameter("@ACREAGE",SqlDbType.Decimal,9),
					        new SqlParameter("@ARFEE",SqlDbType.Decimal,9),
					        new SqlParameter("@UNIT",SqlDbType.VarChar,20)};
                            parameters[0].Value = model.GID;
                            parameters[1].Value = model.REMARK;
                            parameters[2].Value = model.MODIFIEDUSER;
                            parameters[3].Value = model.CLIENTNAME;
                            parameters[4].Value = model.STORAGENAME;
                            parameters[5].Value = model.AREANAME;
                            parameters[6].Value = model.UNITPRICE;
                            parameters[7].Value = model.ACREAGE;
                            parameters[8].Value = model.ARFEE;
                            parameters[9].Value = model.UNIT;

                            // The affected-row count is not checked, so an entity whose GID
                            // matches no row is skipped silently instead of failing the batch.
                            int rows = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSql.ToString(), parameters);
						}
						// Reached only after every entity's update succeeded; any exception jumps
						// to the catch before commit.
						trans.Commit();//提交
						Result = 1;
					}
					catch (Exception ex)
					{
						Result = -1;
						trans.Rollback();//回滚
						Result = -2;
						throw ex;
					}
					finally
					{
						// Runs after both the commit path and the rethrow path.
						SqlHelper.CloseConnection();
					}

			}
			return Result;
		}

   
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public int Delete(string GID)
		{
			// Deletes the wms_fee row(s) with this GID; ch_fee and fee_gain rows are not touched
			// here. Returns 1 whenever the statement completes, even if no row matched.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from wms_fee ");
			strSql.Append(" where GID=@GID ");
			SqlParameter[] parameters = {
					new SqlParameter("@GID",SqlDbType.VarChar,100)			};
			parameters[0].Value = GID;

			int Result = 0;
			using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
			{
				try
				{
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
					Result = 1;
					trans.Commit();//提交
				}
				catch (Exception ex)
				{
					Result = -1;
					trans.Rollback();//回滚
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
		public WmsFeeEntity GetModel(string GID)
		{
			
			// Builds an entity from the first row with this GID, or returns null when there is
			// none.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select GID, APFEE, REMARK, ISLOCK, LOCKTIME, LOCKUSER, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, FEEYEAR, FEEMONTH, CLIENTNAME, STORAGENAME, AREANAME, UNITPRICE, ACREAGE, ARFEE, UNIT ");
			strSql.Append("  from wms_fee ");
			strSql.Append(" where GID=@GID ");
			SqlParameter[] parameters = {
					new SqlParameter("@GID",SqlDbType.VarChar,100)			};
			parameters[0].Value = GID;

			// The entity is created before the query but returned only when a row exists; the else
			// branch returns null instead of this empty object.
			WmsFeeEntity model=new WmsFeeEntity();
			DataSet ds=WebSqlHelper.SqlHelper.Query(strSql.ToString(),parameters);
			// A DBNull column gives "" from ToString, so each != "" check leaves the property at
			// its default value rather than calling Parse on an empty string.
			if(ds.Tables[0].Rows.Count>0)
			{
				model.GID= ds.Tables[0].Rows[0]["GID"].ToString();
				if(ds.Tables[0].Rows[0]["APFEE"].ToString()!="")
				{
					model.APFEE=decimal.Parse(ds.Tables[0].Rows[0]["APFEE"].ToString());
				}
				model.REMARK= ds.Tables[0].Rows[0]["REMARK"].ToString();
				if(ds.Tables[0].Rows[0]["ISLOCK"].ToString()!="")
				{
					// Accepts both "1" and any casing of "true"; a bit column read through a
					// DataSet gives "True", which ToLower turns into "true". Any other non-empty
					// text sets false.
					if((ds.Tables[0].Rows[0]["ISLOCK"].ToString()=="1")||(ds.Tables[0].Rows[0]["ISLOCK"].ToString().ToLower()=="true"))
					{
					model.ISLOCK=true;
					}
					else
					{
						model.ISLOCK=false;
					}
				}
				if(ds.Tables[0].Rows[0]["LOCKTIME"].ToString()!="")
				{
					// DateTime.Parse and decimal.Parse read the ToString text using the current
					// culture, so reading and parsing must use the same culture for the round trip
					// to work.
					model.LOCKTIME=DateTime.Parse(ds.Tables[0].Rows[0]["LOCKTIME"].ToString());
				}
				model.LOCKUSER= ds.Tables[0].Rows[0]["LOCKUSER"].ToString();
				model.CREATEUSER= ds.Tables[0].Rows[0]["CREATEUSER"].ToString();
				if(ds.Tables[0].Rows[0]["CREATETIME"].ToString()!="")
				{
					model.CREATETIME=DateTime.Parse(ds.Tables[0].Rows[0]["CREATETIME"].ToString());
				}
				model.MODIFIEDUSER= ds.Tables[0].Rows[0]["MODIFIEDUSER"].ToString();
				if(ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString()!="")
				{
					model.MODIFIEDTIME=DateTime.Parse(ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString());
				}
				if(ds.Tables[0].Rows[0]["FEEYEAR"].ToString()!="")
				{
					model.FEEYEAR=int.Parse(ds.Tables[0].Rows[0]["FEEYEAR"].ToString());
				}
				if(ds.Tables[0].Rows[0]["FEEMONTH"].ToString()!="")
				{
					model.FEEMONTH=int.Parse(ds.Tables[0].Rows[0]["FEEMONTH"].ToString());
				}
				model.CLIENTNAME= ds.Tables[0].Rows[0]["CLIENTNAME"].ToString();
				model.STORAGENAME= ds.Tables[0].Rows[0]["STORAGENAME"].ToString();
				model.AREANAME= ds.Tables[0].Rows[0]["AREANAME"].ToString();
				if(ds.Tables[0].Rows[0]["UNITPRICE"].ToString()!="")
				{
					model.UNITPRICE=decimal.Parse(ds.Tables[0].Rows[0]["UNITPRICE"].ToString());
				}
				if(ds.Tables[0].Rows[0]["ACREAGE"].ToString()!="")
				{
					model.ACREAGE=decimal.Parse(ds.Tables[0].Rows[0]["ACREAGE"].ToString());
				}
				if(ds.Tables[0].Rows[0]["ARFEE"].ToString()!="")
				{
					model.ARFEE=decimal.Parse(ds.Tables[0].Rows[0]["ARFEE"].ToString());
				}
				model.UNIT= ds.Tables[0].Rows[0]["UNIT"].ToString();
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
			// strWhere is appended verbatim after "where", so it must be a complete SQL condition;
			// an empty or whitespace string selects every row, and null throws at Trim.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select * ");
			strSql.Append(" FROM wms_fee ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
            DataSet ds = WebSqlHelper.SqlHelper.ExecuteDataset(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString());
            // Callers get null, not an empty DataSet, both when no row matches and when the result
            // has no first table (the catch turns that into null), so they must check for null
            // before reading Tables[0].
            try
			{
				if (ds.Tables[0].Rows.Count == 0)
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

		#region  BasicMethod


		/// <summary>
		/// 执行SQL语句
		/// </summary>
		/// <param name="strSql">查询语句</param>
		/// <returns>DataSet</returns>
		public DataSet GetExcuteSql(string strSql)
		{
			// Runs the given text as-is and returns the DataSet unchanged; unlike GetList, an
			// empty result stays an empty DataSet.
			DataSet dt = new DataSet();
            dt = WebSqlHelper.SqlHelper.ExecuteDataset(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
			return dt;

		}

		private static SqlParameter[] BuildGidParameters(string gid)
		{
			// A fresh array per call lets the lock methods issue several scalar queries in a row,
			// since a SqlParameter cannot sit in two commands' collections at once.
			SqlParameter[] parameters = {
					new SqlParameter("@GID",SqlDbType.VarChar,100)};
			parameters[0].Value = gid;
			return parameters;
		}

		private static List<SqlParameter> BuildListParameters(string[] values)
		{
			// Names the parameters @g0, @g1, … in array order to match the placeholders setnotlock
			// writes into its IN lists; for example ["A","B"] gives @g0="A" and @g1="B". Values
			// are taken untrimmed.
			List<SqlParameter> parameters = new List<SqlParameter>();
			for (int k = 0; k < values.Length; k++)
			{
				SqlParameter parameter = new SqlParameter("@g" + k, SqlDbType.VarChar);
				parameter.Value = values[k];
				parameters.Add(parameter);
			}
			return parameters;
		}

		//批量上锁
		public int setislock(string sGids, string strUserID)
		{
			// result is returned only after commit, where it is always 1; every failure is
			// rethrown from the catch instead.
			int result = 0;
			using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
			{
				try
				{
					// RemoveEmptyEntries drops gaps such as "A,,B" → ["A","B"]; each remaining GID
					// is trimmed again at every use.
					string Agid = sGids.Trim();
					string[] gidss = Agid.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

					for (int i = 0; i < gidss.Length; i++)
					{
						// The ISLOCK=1 filter means a returned row is already locked.
						// ExecuteScalar gives null for an unknown or unlocked GID, and a bit
						// value's ToString is "True", which the check below compares against.
						string strislock = "SELECT ISLOCK FROM wms_fee WHERE GID = @GID and ISLOCK=1";
						object isIslock = WebSqlHelper.SqlHelper.ExecuteScalar(trans, CommandType.Text, strislock, BuildGidParameters(gidss[i].ToString().Trim()));
						// An already locked fee is skipped entirely, so locking twice never adds a
						// second ch_fee row or recomputes its summary.
						if (isIslock != null && isIslock.ToString().Trim() == "True")
						{
							//以前加锁了
						}
						else
						{//以前没加锁，那就要生成财务数据
							// Stamps the locking user and server time. For a GID with no wms_fee
							// row this updates nothing, and the ARFEE query below returns null, so
							// hj becomes "0" and no ch_fee or fee_gain work follows.
							string sql = "update wms_fee set ISLOCK=1,LOCKUSER=@LOCKUSER,LOCKTIME=getdate() where GID = @GID";
							SqlParameter[] lockParameters = {
								new SqlParameter("@LOCKUSER",SqlDbType.VarChar),
								new SqlParameter("@GID",SqlDbType.VarChar,100)};
							// A null user is stored as an empty string in LOCKUSER, but strUserID
							// itself is still passed as-is to ch_fee and fee_gain below.
							lockParameters[0].Value = strUserID ?? "";
							lockParameters[1].Value = gidss[i].ToString().Trim();
							result = -3;
							WebSqlHelper.SqlHelper.ExecuteNonQuery(trans, CommandType.Text, sql, lockParameters);

							// Holding the placeholder names in variables lets the INSERT text and
							// the SqlParameter constructors below use identical names.
							string gid = "@gid", bsno = "@bsno", fee_type = "@fee_type", fee_name = "@fee_name", remark = "@remark", fee_frt = "@fee_frt", amount = "@amount", currency = "@currency", quantity = "@quantity", fee_status = "@fee_status", unit = "@unit", unit_price = "@unit_price", comm_rate = "@comm_rate", customer_name = "@customer_name", exchange_rate = "@exchange_rate", is_advance_pay = "@is_advance_pay", enter_operator = "@enter_operator", WMSOUTBSNO = "@WMSOUTBSNO";
							// Set to "1" only when a ch_fee row is written; it decides whether the
							// fee_gain summary is touched at all.
							string iscrk = "0";
							// Each column is fetched with its own scalar query inside the
							// transaction; a null result (no row) falls back to an empty string.
							string m_customer = "SELECT CLIENTNAME FROM wms_fee WHERE GID = @GID";
							object p_customer = WebSqlHelper.SqlHelper.ExecuteScalar(trans, CommandType.Text, m_customer, BuildGidParameters(gidss[i].ToString().Trim()));
							if (p_customer == null)
							{
								m_customer = "";
							}
							else
							{
								m_customer = p_customer.ToString().Trim();
							}
							string m_unit = "SELECT UNIT FROM wms_fee WHERE GID = @GID";
							object p_unit = WebSqlHelper.SqlHelper.ExecuteScalar(trans, CommandType.Text, m_unit, BuildGidParameters(gidss[i].ToString().Trim()));
							if (p_unit == null)
							{
								m_unit = "";
							}
							else
							{
							m_unit = p_unit.ToString().Trim();
							}
							// isnull makes ENTERDATE fall back to server time, so when the row
							// exists the value is non-null and DateTime.Parse below receives real
							// date text.
							string m_ENTERDATE = "SELECT isnull(CREATETIME,getdate()) as ENTERDATE FROM wms_fee WHERE GID = @GID";
							object p_ENTERDATE = WebSqlHelper.SqlHelper.ExecuteScalar(trans, CommandType.Text, m_ENTERDATE, BuildGidParameters(gidss[i].ToString().Trim()));
							if (p_ENTERDATE == null)
							{
								m_ENTERDATE = "";
							}
							else
							{
								m_ENTERDATE = p_ENTERDATE.ToString().Trim();
							}
							// isnull(ARFEE,0) maps a NULL fee to 0, which then skips the detail
							// row.
							string hj = "SELECT isnull(ARFEE,0) as hj FROM wms_fee WHERE GID = @GID";
							object isCrHj = WebSqlHelper.SqlHelper.ExecuteScalar(trans, CommandType.Text, hj, BuildGidParameters(gidss[i].ToString().Trim()));
							if (isCrHj == null)
							{
								hj = "0";
							}
							else
							{
								hj = isCrHj.ToString().Trim();
							}

							// hj is the decimal's text read back with decimal.Parse, for example
							// ARFEE 1500.00 → "1500.00" → 1500, which is nonzero and leads to the
							// detail insert; ARFEE 0 writes neither ch_fee nor fee_gain.
							if (decimal.Parse(hj) != 0)
							{
								iscrk = "1";
								//往财务明细表插入数据
                                string url_ch_fee = @" INSERT INTO ch_fee (GID,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT,CURRENCY,EXCHANGERATE,FEEFRT,REMARK,ISADVANCEDPAY,FEETYPE,BSNO,ENTEROPERATOR,FEESTATUS,WMSOUTBSNO,ENTERDATE) VALUES(" + gid + "," + fee_name + "," + customer_name + "," + unit + "," + unit_price + "," + quantity + "," + comm_rate + "," + amount + "," + currency + "," + exchange_rate + "," + fee_frt + "," + remark + "," + is_advance_pay + "," + fee_type + "," + bsno + "," + enter_operator + "," + fee_status + "," + WMSOUTBSNO + "," + "@ENTERDATE) ";
                                SqlParameter[] parameters = {
					new SqlParameter(gid,SqlDbType.VarChar,36),
					new SqlParameter(fee_name,SqlDbType.VarChar,100),
					new SqlParameter(customer_name,SqlDbType.VarChar,50),
					new SqlParameter(unit,SqlDbType.VarChar,20),
					new SqlParameter(unit_price,SqlDbType.Decimal,20),
					new SqlParameter(quantity,SqlDbType.Decimal,20),
					new SqlParameter(comm_rate,SqlDbType.Decimal,20),
					new SqlParameter(amount,SqlDbType.Decimal,20),
					new SqlParameter(currency,SqlDbType.VarChar,20),
					new SqlParameter(exchange_rate,SqlDbType.Decimal,20),
					new SqlParameter(fee_frt,SqlDbType.VarChar,20),
					new SqlParameter(remark,SqlDbType.VarChar),
					new SqlParameter(is_advance_pay,SqlDbType.Bit),
					new SqlParameter(fee_type,SqlDbType.Int),
					new SqlParameter(bsno,SqlDbType.VarChar,100),
					new SqlParameter(enter_operator,SqlDbType.VarChar,50),
					new SqlParameter(fee_status,SqlDbType.Int),
					new SqlParameter(WMSOUTBSNO,SqlDbType.VarChar,100),
                    new SqlParameter("@ENTERDATE",SqlDbType.DateTime)
					};
								// The detail row gets a new GUID as its own GID, the fee name
								// "仓储费", QUANTITY 1, COMMISSIONRATE 1, EXCHANGERATE 1, currency
								// "RMB" and FEETYPE 1, with UNITPRICE and AMOUNT both equal to
								// ARFEE. For example, ARFEE 1500 gives AMOUNT 1500 in RMB, which
								// the summaries below count as RMB debit (RMBDR).
								parameters[0].Value = Guid.NewGuid().ToString();
								parameters[1].Value = "仓储费";
								parameters[2].Value = m_customer.Trim();
								parameters[3].Value = m_unit.Trim();
								parameters[4].Value = decimal.Parse(hj);
								parameters[5].Value = 1;
								parameters[6].Value = 1; 
								parameters[7].Value = decimal.Parse(hj);
								parameters[8].Value = "RMB";
								parameters[9].Value = 1;
								parameters[10].Value = "";
								parameters[11].Value = "";
								parameters[12].Value = false;
								parameters[13].Value = 1;
                            // BSNO and WMSOUTBSNO both take the wms_fee GID; this is how the
                            // summary queries and setnotlock's delete find this row again.
                            parameters[14].Value = gidss[i].ToString().Trim();
                                parameters[15].Value = strUserID;
								parameters[16].Value = 0;
								parameters[17].Value = gidss[i].ToString().Trim();
								// Parses back the text of the value read at the ENTERDATE query,
								// again relying on the current culture for both directions.
								parameters[18].Value = DateTime.Parse(m_ENTERDATE);
                                result = -5;
								int rows = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, url_ch_fee, parameters);
							}
							if (iscrk == "1")
							{
								// Decides between creating and recomputing the summary row whose
								// BSNO equals the fee GID.
								string isBs = "SELECT BSNO FROM fee_gain WHERE BSNO = @GID ";
								object p_Bs = WebSqlHelper.SqlHelper.ExecuteScalar(trans, CommandType.Text, isBs, BuildGidParameters(gidss[i].ToString().Trim()));
								if (p_Bs == null)
								{//生成合计
									// The INSERT…SELECT sums ch_fee rows for this BSNO whose
									// FEENAME appears in code_fee with FEETYPE '普通': FEETYPE 1
									// amounts go to DR columns and FEETYPE 2 amounts to CR, and
									// USD amounts are converted with EXCHANGERATE for DRTTL and
									// CRTTL. PROFITRATE is (DRTTL−CRTTL)/CRTTL rounded to 4
									// places, times 100, written as text with '%'; for example DR
									// 1500 and CR 1200 give "25.00%", and CR 0 gives "100.00%".
									// The OT and STL columns are inserted as 0.
									SqlParameter[] parameters = {
										new SqlParameter("@bsno",SqlDbType.VarChar,100),
										new SqlParameter("@create_user",SqlDbType.VarChar,36)
									};
									// If the new ch_fee row's fee name is not listed in code_fee,
									// the grouped subquery is empty and its cross join yields no
									// row, so no fee_gain row is created.
									parameters[0].Value = gidss[i].ToString().Trim();
									parameters[1].Value = strUserID;
									//往汇总表插入数据
									string urlct = @" INSERT INTO fee_gain(BSNO,RMBDR,USDDR,OTDR,RMBCR,USDCR,OTCR,STLDRRMB,STLDRUSD,  STLDROT,STLCRRMB,STLCRUSD,STLCROT,STLDRTTL,STLCRTTL,RMBPROFIT,USDPROFIT,OTPROFIT,  DRTTL,CRTTL,TTLPROFIT,PROFITRATE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME)  SELECT * FROM ( SELECT BSNO,SUM(RMBDR) AS RMBDR,SUM(USDDR) AS USDDR,0 AS OTDR,SUM(RMBCR) AS RMBCR,SUM(USDCR) AS USDCR,0 AS OTCR,  0 AS STLDRRMB,0 AS STLDRUSD,0 AS STLDROT,0 AS STLCRRMB,0 AS STLCRUSD,0 AS STLCROT,0 AS STLDRTTL,0 AS STLCRTTL,SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT,  SUM(USDDR) - SUM(USDCR) AS USDPROFIT,0 AS OTPROFIT FROM  (SELECT CURRENCY,BSNO,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR,  SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,FEETYPE  FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE,BSNO ) AS D GROUP BY BSNO) AS B,  (SELECT SUM(RMBDR+USDTORMBDR) as DRTTL,SUM(RMBCR+USDTORMBCR) as CRTTL, SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT, (CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE, @create_user as CREATEUSER,GETDATE() as CREATETIME,@create_user as MODIFIEDUSER,GETDATE() as MODIFIEDTIME   FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE  FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A ";
                                    WebSqlHelper.SqlHelper.ExecuteNonQuery(trans, CommandType.Text, urlct, parameters);
								}
								else
								{//修改合计
									// Recomputes the same DR, CR, profit and PROFITRATE figures as
									// the insert and overwrites them, leaving the STL and OT
									// columns and CREATEUSER/CREATETIME as they were.
									SqlParameter[] parameters = {
										new SqlParameter("@bsno",SqlDbType.VarChar,100),
										new SqlParameter("@modified_user",SqlDbType.VarChar,36)
									};
									parameters[0].Value = gidss[i].ToString().Trim();
									parameters[1].Value = strUserID;
									//往汇总表修改数据
									string urlct = @" UPDATE fee_gain SET RMBDR = B.RMBDR,RMBCR = B.RMBCR,USDDR = B.USDDR,USDCR = B.USDCR,RMBPROFIT = A.RMBPROFIT, USDPROFIT = A.USDPROFIT,TTLPROFIT = A.TTLPROFIT,DRTTL = A.DRTTL,CRTTL = A.CRTTL,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE(),PROFITRATE = A.PROFITRATE  FROM (SELECT SUM(RMBDR) AS RMBDR,SUM(RMBCR) AS RMBCR,SUM(USDDR) AS USDDR,SUM(USDCR) AS USDCR  FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,  FEETYPE FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS D) AS B,  (SELECT SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT,SUM(USDDR) - SUM(USDCR) AS USDPROFIT,SUM(RMBDR+USDTORMBDR) as DRTTL,  SUM(RMBCR+USDTORMBCR) as CRTTL,SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT,  (CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE  FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE  FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A WHERE fee_gain.BSNO = @bsno ";
									// These aggregates have no GROUP BY, so they always yield one
									// row; when no qualifying ch_fee rows exist, the sums are NULL
									// and those are the values the SET assigns.
									WebSqlHelper.SqlHelper.ExecuteNonQuery(trans, CommandType.Text, urlct, parameters);
								}
							}
						}
					}
					// Commits only after every GID's lock, detail insert and summary work has
					// succeeded.
					trans.Commit();//提交
					result = 1;
				}
				catch (Exception ex)
				{
					result = -1;
					trans.Rollback();//回滚
					result = -2;
					throw ex;
				}
				finally
				{
					WebSqlHelper.SqlHelper.CloseConnection();
				}

			}
			return result;

		}

		//批量解锁
		public int setnotlock(string strgids, string strUserID)
		{
			// Unlocks every listed GID in one statement, deletes the matching ch_fee rows, then
			// rebuilds each fee_gain summary, all inside one transaction. Unlocking does not check
			// the earlier lock state, and LOCKUSER and LOCKTIME then record who unlocked and when.
			int result = 0;
			using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
			{
				try
				{

					// This split keeps empty and untrimmed entries for the IN lists, while the
					// summary loop further down trims and drops empty ones; for example "A, B"
					// matches "A" and " B" here but recomputes "A" and "B" there.
					string[] allGids = strgids.Split(',');
					StringBuilder inNames = new StringBuilder();
					// Builds one placeholder per entry, for example three GIDs give "@g0,@g1,@g2",
					// in the same order that BuildListParameters names the values.
					for (int k = 0; k < allGids.Length; k++)
					{
						if (k > 0)
						{
							inNames.Append(",");
						}
						inNames.Append("@g" + k);
					}
					string Aggids = inNames.ToString();
					string url = "update wms_fee set ISLOCK=0,LOCKUSER=@LOCKUSER,LOCKTIME=getdate() where gid in (" + Aggids + ")";
					// @LOCKUSER is appended after the @g parameters; binding is by name, so its
					// position in the list does not matter.
					List<SqlParameter> urlParameters = BuildListParameters(allGids);
					SqlParameter lockUser = new SqlParameter("@LOCKUSER", SqlDbType.VarChar);
					lockUser.Value = strUserID ?? "";
					urlParameters.Add(lockUser);
					result = -3;
					WebSqlHelper.SqlHelper.ExecuteNonQuery(trans, CommandType.Text, url, urlParameters.ToArray());
					// Deletes every ch_fee row with this BSNO or WMSOUTBSNO, not only the ones
					// setislock wrote. The placeholder list appears twice, but each name needs
					// only one parameter.
					url = "delete from ch_fee where BSNO in (" + Aggids + ") or WMSOUTBSNO in (" + Aggids + ")";
					result = -5;
					// A second list from BuildListParameters is needed because the first list's
					// parameters are still attached to the previous command.
					WebSqlHelper.SqlHelper.ExecuteNonQuery(trans, CommandType.Text, url, BuildListParameters(allGids).ToArray());

					string Agid = strgids.Trim();
					string[] gidss = Agid.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
					for (int i = 0; i < gidss.Length; i++)
					{
						//修改或插入合计
						string isBs = "SELECT BSNO FROM fee_gain WHERE BSNO = @GID ";
						object p_Bs = WebSqlHelper.SqlHelper.ExecuteScalar(trans, CommandType.Text, isBs, BuildGidParameters(gidss[i].ToString().Trim()));
						// After the delete above, no ch_fee rows remain for this BSNO, so the
						// insert branch's grouped select is empty and creates no row.
						if (p_Bs == null)
						{//生成合计
							SqlParameter[] parameters = {
										new SqlParameter("@bsno",SqlDbType.VarChar,100),
										new SqlParameter("@create_user",SqlDbType.VarChar,36)
									};
							parameters[0].Value = gidss[i].ToString().Trim();
							parameters[1].Value = strUserID;
							//往汇总表插入数据
							string urlct = @" INSERT INTO fee_gain(BSNO,RMBDR,USDDR,OTDR,RMBCR,USDCR,OTCR,STLDRRMB,STLDRUSD,  STLDROT,STLCRRMB,STLCRUSD,STLCROT,STLDRTTL,STLCRTTL,RMBPROFIT,USDPROFIT,OTPROFIT,  DRTTL,CRTTL,TTLPROFIT,PROFITRATE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME)  SELECT * FROM ( SELECT BSNO,SUM(RMBDR) AS RMBDR,SUM(USDDR) AS USDDR,0 AS OTDR,SUM(RMBCR) AS RMBCR,SUM(USDCR) AS USDCR,0 AS OTCR,  0 AS STLDRRMB,0 AS STLDRUSD,0 AS STLDROT,0 AS STLCRRMB,0 AS STLCRUSD,0 AS STLCROT,0 AS STLDRTTL,0 AS STLCRTTL,SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT,  SUM(USDDR) - SUM(USDCR) AS USDPROFIT,0 AS OTPROFIT FROM  (SELECT CURRENCY,BSNO,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR,  SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,FEETYPE  FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE,BSNO ) AS D GROUP BY BSNO) AS B,  (SELECT SUM(RMBDR+USDTORMBDR) as DRTTL,SUM(RMBCR+USDTORMBCR) as CRTTL, SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT, (CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE, @create_user as CREATEUSER,GETDATE() as CREATETIME,@create_user as MODIFIEDUSER,GETDATE() as MODIFIEDTIME   FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE  FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A ";
							WebSqlHelper.SqlHelper.ExecuteNonQuery(trans, CommandType.Text, urlct, parameters);
						}
						else
						{//修改合计
							// In the update branch the rebuilt sums come from an empty ch_fee set,
							// so the aggregate row holds NULL sums and those replace the stored
							// figures.
							SqlParameter[] parameters = {
										new SqlParameter("@bsno",SqlDbType.VarChar,100),
										new SqlParameter("@modified_user",SqlDbType.VarChar,36)
									};
							parameters[0].Value = gidss[i].ToString().Trim();
							parameters[1].Value = strUserID;
							//往汇总表修改数据
							string urlct = @" UPDATE fee_gain SET RMBDR = B.RMBDR,RMBCR = B.RMBCR,USDDR = B.USDDR,USDCR = B.USDCR,RMBPROFIT = A.RMBPROFIT, USDPROFIT = A.USDPROFIT,TTLPROFIT = A.TTLPROFIT,DRTTL = A.DRTTL,CRTTL = A.CRTTL,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE(),PROFITRATE = A.PROFITRATE  FROM (SELECT SUM(RMBDR) AS RMBDR,SUM(RMBCR) AS RMBCR,SUM(USDDR) AS USDDR,SUM(USDCR) AS USDCR  FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,  FEETYPE FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS D) AS B,  (SELECT SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT,SUM(USDDR) - SUM(USDCR) AS USDPROFIT,SUM(RMBDR+USDTORMBDR) as DRTTL,  SUM(RMBCR+USDTORMBCR) as CRTTL,SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT,  (CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE  FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR,  SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE  FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A WHERE fee_gain.BSNO = @bsno ";
							WebSqlHelper.SqlHelper.ExecuteNonQuery(trans, CommandType.Text, urlct, parameters);
						}

					}
					// As in setislock, the unlock, the deletes and all summary rewrites become
					// visible together or are rolled back together.
					trans.Commit();//提交
					result = 1;
				}
				catch (Exception ex)
				{
					result = -1;
					trans.Rollback();//回滚
					result = -2;
					throw ex;
				}
				finally
				{
					WebSqlHelper.SqlHelper.CloseConnection();
				}

			}
			return result;

		}

		#endregion


	}
}
