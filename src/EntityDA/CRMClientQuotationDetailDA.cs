/*
 * Reads and writes rows of the crm_quotation_detail table, one fee line per row, each keyed by GID
 * and grouped under a LINKGID. Add and Update copy an entity's fields into positional
 * SqlParameters and report 1 or -1 from the affected row count, while the database clock stamps
 * CREATETIME and MODIFIEDTIME. Delete wraps its command in a SqlHelper transaction. The two
 * GetModel methods map the first matching row back into an entity or return null, and GetList and
 * GetExcuteSql hand back raw DataSets. Every method reads the same
 * SqlHelper.ConnectionStringLocalTransaction setting and keeps no state between calls.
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
	/// 数据访问类:CRMClientQuotationDetailDA
	/// </summary>
	public class CRMClientQuotationDetailDA
	{   
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(CRMClientQuotationDetailEntity model)
		{
			// Builds the insert with CREATETIME and MODIFIEDTIME both set by getdate(), so any
			// times already on the model are ignored and both columns get the server's clock at
			// insert.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into crm_quotation_detail(");
			strSql.Append("GID,LINKGID,FEETYPE,FEENAME,UNIT,UNITPRICE,CURRENCY,CARRIER,REMARK,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME");
			strSql.Append(") values (");
			strSql.Append("@GID,@LINKGID,@FEETYPE,@FEENAME,@UNIT,@UNITPRICE,@CURRENCY,@CARRIER,@REMARK,@CREATEUSER,getdate(),@MODIFIEDUSER,getdate()");
			strSql.Append(") ");
			// The array order must match the index assignments below: CREATEUSER sits at index 9
			// and MODIFIEDUSER at 10 because the two time columns have no parameter.
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@LINKGID", SqlDbType.VarChar,100),
					new SqlParameter("@FEETYPE", SqlDbType.VarChar,50),
					new SqlParameter("@FEENAME", SqlDbType.VarChar,100),
					new SqlParameter("@UNIT", SqlDbType.VarChar,20),
					new SqlParameter("@UNITPRICE", SqlDbType.Decimal,9),
					new SqlParameter("@CURRENCY", SqlDbType.VarChar,20),
					new SqlParameter("@CARRIER", SqlDbType.VarChar,20),
					new SqlParameter("@REMARK", SqlDbType.VarChar,200),
					new SqlParameter("@CREATEUSER", SqlDbType.VarChar,36),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36)};
			parameters[0].Value = model.GID;
			parameters[1].Value = model.LINKGID;
			parameters[2].Value = model.FEETYPE;
			parameters[3].Value = model.FEENAME;
			parameters[4].Value = model.UNIT;
			parameters[5].Value = model.UNITPRICE;
			parameters[6].Value = model.CURRENCY;
			parameters[7].Value = model.CARRIER;
			parameters[8].Value = model.REMARK;
			parameters[9].Value = model.CREATEUSER;
			parameters[10].Value = model.MODIFIEDUSER;

			int iResult = 0;
            // The using block disposes the connection whether the command finishes or throws;
            // exceptions from ExecuteNonQuery are not caught here and reach the caller.
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int rows = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);

                // Any positive count maps to 1 and zero rows to -1, so callers see a status rather
                // than the count.
                if (rows > 0)
                {
                    iResult = 1;
                }
                else
                {
                    iResult = -1;
                }
            }
			return iResult;
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public int Update(CRMClientQuotationDetailEntity model)
		{
			// Overwrites every editable column of the row whose GID matches; GID itself,
			// CREATEUSER and CREATETIME are never changed, and MODIFIEDTIME takes the server
			// clock.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update crm_quotation_detail set ");
			strSql.Append(" LINKGID = @LINKGID , ");
			strSql.Append(" FEETYPE = @FEETYPE , ");
			strSql.Append(" FEENAME = @FEENAME , ");
			strSql.Append(" UNIT = @UNIT , ");
			strSql.Append(" UNITPRICE = @UNITPRICE , ");
			strSql.Append(" CURRENCY = @CURRENCY , ");
			strSql.Append(" CARRIER = @CARRIER , ");
			strSql.Append(" REMARK = @REMARK , ");
			strSql.Append(" MODIFIEDUSER = @MODIFIEDUSER , ");
			strSql.Append(" MODIFIEDTIME = getdate() ");
			strSql.Append(" where GID=@GID");
			// Ten parameters, one fewer than Add, since CREATEUSER is not part of the update;
			// indexes 0 to 9 must stay in this order for the assignments below.
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@LINKGID", SqlDbType.VarChar,100),
					new SqlParameter("@FEETYPE", SqlDbType.VarChar,50),
					new SqlParameter("@FEENAME", SqlDbType.VarChar,100),
					new SqlParameter("@UNIT", SqlDbType.VarChar,20),
					new SqlParameter("@UNITPRICE", SqlDbType.Decimal,9),
					new SqlParameter("@CURRENCY", SqlDbType.VarChar,20),
					new SqlParameter("@CARRIER", SqlDbType.VarChar,20),
					new SqlParameter("@REMARK", SqlDbType.VarChar,200),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36)};
			parameters[0].Value = model.GID;
			parameters[1].Value = model.LINKGID;
			parameters[2].Value = model.FEETYPE;
			parameters[3].Value = model.FEENAME;
			parameters[4].Value = model.UNIT;
			parameters[5].Value = model.UNITPRICE;
			parameters[6].Value = model.CURRENCY;
			parameters[7].Value = model.CARRIER;
			parameters[8].Value = model.REMARK;
			parameters[9].Value = model.MODIFIEDUSER;

			int iResult = 0;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int rows = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);

                // A GID with no matching row updates zero rows and yields -1, not an exception.
                if (rows > 0)
                {
                    iResult = 1;
                }
                else
                {
                    iResult = -1;
                }
            }
			return iResult;
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public int Delete(string GID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from crm_quotation_detail ");
			strSql.Append(" where GID=@GID");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)			};
			parameters[0].Value = GID;

			int iResult = 0;
            // The transaction is opened from the same connection setting before the delete and is
            // ended by Commit or Rollback inside the using block.
            SqlTransaction sqlTranst = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);

            using (sqlTranst)
            {
                try
                {
                    int rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
                    // rows is not checked, so 1 is returned even when no row had that GID.
                    iResult = 1;
                    sqlTranst.Commit();
                }
                catch (Exception ex)
                {
                    // After Rollback the exception is rethrown, so the -1 and -2 values never
                    // reach a caller; Delete only returns normally with 1.
                    iResult = -1;
                    sqlTranst.Rollback();

                    iResult = -2;
                    throw ex;
                }
                finally
                {
                    // Runs after either Commit or Rollback.
                    SqlHelper.CloseConnection();
                }
            }
			return iResult;
		}
		
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public CRMClientQuotationDetailEntity GetModel(string GID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select GID, LINKGID, FEETYPE, FEENAME, UNIT, UNITPRICE, CURRENCY, CARRIER, REMARK,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME ");
			strSql.Append("  from crm_quotation_detail ");
			strSql.Append(" where GID=@GID");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)			};
			parameters[0].Value = GID;

			// The entity is created before the query and discarded when no row matches.
			CRMClientQuotationDetailEntity model=new CRMClientQuotationDetailEntity();
          
			DataSet ds = SqlHelper.Query(strSql.ToString(), parameters);

			// Only the first row is read; GID is expected to identify a single row.
			if(ds.Tables[0].Rows.Count>0)
			{
                // A NULL column comes back as DBNull, whose ToString is an empty string, so text
                // fields become "" rather than null.
                model.GID = ds.Tables[0].Rows[0]["GID"].ToString();
                model.LINKGID = ds.Tables[0].Rows[0]["LINKGID"].ToString();
                model.FEETYPE = ds.Tables[0].Rows[0]["FEETYPE"].ToString();
                model.FEENAME = ds.Tables[0].Rows[0]["FEENAME"].ToString();
                model.UNIT = ds.Tables[0].Rows[0]["UNIT"].ToString();
                // The empty-string test skips parsing for NULL, leaving UNITPRICE and the two
                // times at the new entity's starting values. Values round-trip through text in the
                // current culture, so a time such as 10:15:30.250 prints without fractions and
                // parses back as 10:15:30.
                if (ds.Tables[0].Rows[0]["UNITPRICE"].ToString() != "")
                    model.UNITPRICE = decimal.Parse(ds.Tables[0].Rows[0]["UNITPRICE"].ToString());
                model.CURRENCY = ds.Tables[0].Rows[0]["CURRENCY"].ToString();
                model.CARRIER = ds.Tables[0].Rows[0]["CARRIER"].ToString();
                model.REMARK = ds.Tables[0].Rows[0]["REMARK"].ToString();
                model.CREATEUSER = ds.Tables[0].Rows[0]["CREATEUSER"].ToString();
                if (ds.Tables[0].Rows[0]["CREATETIME"].ToString() != "")
                    model.CREATETIME = DateTime.Parse(ds.Tables[0].Rows[0]["CREATETIME"].ToString());
                model.MODIFIEDUSER = ds.Tables[0].Rows[0]["MODIFIEDUSER"].ToString();
                if (ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString() != "")
                    model.MODIFIEDTIME = DateTime.Parse(ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString());

				return model;
			}
			else
			{
				return null;
			}
		}
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public CRMClientQuotationDetailEntity GetModelLINKGID(string LINKGID)
        {

            StringBuilder strSql = new StringBuilder();
            // Same column mapping as GetModel, but LINKGID can match several detail rows of one
            // parent.
            strSql.Append("select GID, LINKGID, FEETYPE, FEENAME, UNIT, UNITPRICE, CURRENCY, CARRIER, REMARK,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME ");
            strSql.Append("  from crm_quotation_detail ");
            strSql.Append(" where LINKGID=@LINKGID");
            SqlParameter[] parameters = {
					new SqlParameter("@LINKGID", SqlDbType.VarChar,100)		};
            parameters[0].Value = LINKGID;

            CRMClientQuotationDetailEntity model = new CRMClientQuotationDetailEntity();

            DataSet ds = SqlHelper.Query(strSql.ToString(), parameters);

            // With several matches only the first row is returned, and with no ORDER BY the
            // database decides which row comes first.
            if (ds.Tables[0].Rows.Count > 0)
            {
                model.GID = ds.Tables[0].Rows[0]["GID"].ToString();
                model.LINKGID = ds.Tables[0].Rows[0]["LINKGID"].ToString();
                model.FEETYPE = ds.Tables[0].Rows[0]["FEETYPE"].ToString();
                model.FEENAME = ds.Tables[0].Rows[0]["FEENAME"].ToString();
                model.UNIT = ds.Tables[0].Rows[0]["UNIT"].ToString();
                if (ds.Tables[0].Rows[0]["UNITPRICE"].ToString() != "")
                    model.UNITPRICE = decimal.Parse(ds.Tables[0].Rows[0]["UNITPRICE"].ToString());
                model.CURRENCY = ds.Tables[0].Rows[0]["CURRENCY"].ToString();
                model.CARRIER = ds.Tables[0].Rows[0]["CARRIER"].ToString();
                model.REMARK = ds.Tables[0].Rows[0]["REMARK"].ToString();
                model.CREATEUSER = ds.Tables[0].Rows[0]["CREATEUSER"].ToString();
                if (ds.Tables[0].Rows[0]["CREATETIME"].ToString() != "")
                    model.CREATETIME = DateTime.Parse(ds.Tables[0].Rows[0]["CREATETIME"].ToString());
                model.MODIFIEDUSER = ds.Tables[0].Rows[0]["MODIFIEDUSER"].ToString();
                if (ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString() != "")
                    model.MODIFIEDTIME = DateTime.Parse(ds.Tables[0].Rows[0]["MODIFIEDTIME"].ToString());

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
			strSql.Append(" FROM crm_quotation_detail ");
			// A blank or whitespace-only strWhere selects every row; otherwise it is appended
			// as-is after where, and a null strWhere throws on Trim.
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}

			DataSet ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString());

			// An empty result is turned into null, and the catch also returns null if the DataSet
			// or its first table is missing, so callers test for null rather than for zero rows.
			try
			{
				if (ds.Tables[0].Rows.Count <= 0)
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
		/// <summary>
		/// 执行SQL语句，返回DataSet
		/// </summary>
		/// <param name="strSql"></param>
		/// <returns></returns>
		public DataSet GetExcuteSql(string strSql)
		{
			DataSet ds = new DataSet();

			// Runs the given text as is and replaces the empty DataSet built above; unlike
			// GetList, the result is returned even when it holds no rows.
			ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
			return ds;
		}
	}
}
