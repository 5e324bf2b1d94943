/*
 * Reads currency rate rows of the table cw_currency_rate for one company and the current
 * accounting year, optionally narrowed to one currency code. GetDataList first calls isSaveRow,
 * which runs a stored procedure when no live row exists yet for that currency, company and year,
 * and only then runs its query. GetDataList and GetData both build SQL text and hand it to
 * SetData, which maps each result row to a model. Caller values are put into the text through
 * SqlEscape, and a requested sort is used only when IsSortColumnList accepts it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models.MsCwCurrencyRate;
using CalbeRo.DataAccess;


namespace CalbeRo.MvcShipping.DAL.MsCwCurrencyRateDAL
{
    public class MsCwCurrencyRateDAL
    {
        #region  获取数据

        /// <summary>
        /// 获取数据列表 
        /// </summary>
        public static List<MsCwCurrencyRate> GetDataList(string currency, string userid, string usercode, string companyid, string sort = null)
        {
            //保存CwCurrencyRate
            isSaveRow(currency, userid, companyid);
           // The first four characters of this value are used as the year prefix below, so it must
           // hold at least four characters.
           string ACCDATE= CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();
            StringBuilder strSql = new StringBuilder();
            // LIKE on the year prefix matches every ACCDATE of that year, for example '2023%'
            // matches '2023-01' through '2023-12'; rows with ISDELETE null count as not deleted.
            strSql.Append("SELECT * from cw_currency_rate where ACCDATE like '" +ACCDATE.Trim().Substring(0,4)+"%' and CORPID='" + SqlEscape(companyid) + "' and (ISDELETE=0 or ISDELETE is null)");
            if (!string.IsNullOrEmpty(currency))
            {
                // Filters by the currency's GID looked up by code name, so an unknown code yields
                // an empty list rather than an error.
                strSql.Append(" and LINKGID in (select gid from code_currency where CODENAME='" + SqlEscape(currency) + "')");
            }
            string sortString = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            // Requested sort text is appended only when every term names a listed column,
            // otherwise the fixed order by currency and date is used.
            if (!string.IsNullOrEmpty(sortString) && IsSortColumnList(sortString))
            {
                strSql.Append(" order by " + sortString);
            }
            else
            {
                strSql.Append(" order by LINKGID,ACCDATE");
            }
            return SetData(strSql);
        }
        /// <summary>
        /// Same filter as GetDataList without isSaveRow or sorting; returns the first row, or a new
        /// empty model when none match, so callers never get null.
        /// </summary>
        public static MsCwCurrencyRate GetData(string currency,  string companyid)
        {
            string ACCDATE = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();
            
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * from cw_currency_rate where ACCDATE like '" + ACCDATE.Trim().Substring(0, 4) + "%' and CORPID='" + SqlEscape(companyid) + "' and (ISDELETE=0 or ISDELETE is null)");
            if (!string.IsNullOrEmpty(currency))
            {
                strSql.Append(" and LINKGID in (select gid from code_currency where CODENAME='" + SqlEscape(currency) + "')");
            }
           
            List<MsCwCurrencyRate> list = SetData(strSql);
            if (list.Count > 0)
                return list[0];
            else
                return new MsCwCurrencyRate();
        }
        #endregion

        #region
        /// <summary>
        /// Runs the given SQL and builds one model per row; the reader is disposed by the using
        /// block even if mapping throws.
        /// </summary>
        private static List<MsCwCurrencyRate> SetData(StringBuilder strSql)
        {
            List<MsCwCurrencyRate> list = new List<MsCwCurrencyRate>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsCwCurrencyRate model = new MsCwCurrencyRate();
                    // A SQL NULL comes back as DBNull, which Convert.ToString turns into an empty
                    // string.
                    model.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    model.LINKGID = dr["LINKGID"] == null ? "" : Convert.ToString(dr["LINKGID"]);
                    model.ACCDATE = dr["ACCDATE"] == null ? "" : Convert.ToString(dr["ACCDATE"]);
                    // Numeric and boolean columns need the explicit DBNull test because
                    // Convert.ToDecimal and Convert.ToBoolean cannot convert DBNull.
                    model.BEGRATE = dr["BEGRATE"] == null || dr["BEGRATE"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["BEGRATE"]);
                    model.ENDRATE = dr["ENDRATE"] == null || dr["ENDRATE"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["ENDRATE"]);
                   
                    model.CORPID = dr["CORPID"] == null ? "" : Convert.ToString(dr["CORPID"]);
                    model.CREATEUSER = dr["CREATEUSER"] == null ? "" : Convert.ToString(dr["CREATEUSER"]);
                    // Dates whose text contains 0001 or 1900, or is empty, are treated as
                    // placeholders and leave CREATETIME at the model's default.
                    if (dr["CREATETIME"] != null && dr["CREATETIME"].ToString().Trim().IndexOf("0001") < 0 && dr["CREATETIME"].ToString().Trim().IndexOf("1900") < 0 && dr["CREATETIME"].ToString().Trim() != "")
                    {
                        model.CREATETIME = Convert.ToDateTime(dr["CREATETIME"]);
                    }
                    model.MODIFIEDUSER = dr["MODIFIEDUSER"] == null ? "" : Convert.ToString(dr["MODIFIEDUSER"]);
                    if (dr["MODIFIEDTIME"] != null && dr["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && dr["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && dr["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        model.MODIFIEDTIME = Convert.ToDateTime(dr["MODIFIEDTIME"]);
                    }
                    model.ISDELETE = dr["ISDELETE"] == null || dr["ISDELETE"] == DBNull.Value ? false : Convert.ToBoolean(dr["ISDELETE"]);
                    model.DELETEUSER = dr["DELETEUSER"] == null ? "" : Convert.ToString(dr["DELETEUSER"]);
                    if (dr["DELETETIME"] != null && dr["DELETETIME"].ToString().Trim().IndexOf("0001") < 0 && dr["DELETETIME"].ToString().Trim().IndexOf("1900") < 0 && dr["DELETETIME"].ToString().Trim() != "")
                    {
                        model.DELETETIME = Convert.ToDateTime(dr["DELETETIME"]);
                    }
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }
        /// <summary>
        /// 币值维护没有的 是否保存一行
        /// </summary>
        public static void isSaveRow(string currency, string userid,string companyid) {
            string ACCDATE = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();
            // An empty accounting date skips the whole check.
            if (ACCDATE!="")
            {
              // Appending -01 makes a month value such as 2023-05 parse as 2023-05-01, giving the
              // year 2023.
              string year= (DateTime.Parse(ACCDATE+"-01")).Year.ToString();
              CalbeRo.EntityDA.T_ALL_DA da = new EntityDA.T_ALL_DA();
              string CurrencyGID = da.GetStrSQL("GID", "select top 1 gid from code_currency where CODENAME='" + SqlEscape(currency) + "'");
              // The count covers only this company's rows that are not deleted, so rows of other
              // companies or deleted rows do not stop the procedure from running.
              int iCount = int.Parse(da.GetStrSQL("icount", "select count(*) as icount from cw_currency_rate where "
                  + "LINKGID='" + SqlEscape(CurrencyGID) + "' and SUBSTRING(ACCDATE,1,4)='" + year + "'"
                  + " and CORPID='" + SqlEscape(companyid) + "' and (ISDELETE=0 or ISDELETE is null)"));
              if (iCount == 0)
              {
                  // The sizes here cap the text passed for each parameter, for example 36
                  // characters for each GID.
                  SqlParameter[] parameters = {
					new SqlParameter("@strYEAR", SqlDbType.VarChar,7),
					new SqlParameter("@currency", SqlDbType.VarChar,10),
					new SqlParameter("@CurrencyGID", SqlDbType.VarChar,36),
					new SqlParameter("@userid", SqlDbType.VarChar,36),
					new SqlParameter("@companyid", SqlDbType.VarChar,36)					
					};
                  parameters[0].Value = (object)year;
                  parameters[1].Value = (object)currency;
                  parameters[2].Value = (object)CurrencyGID;
                  parameters[3].Value = (object)userid;
                  parameters[4].Value = (object)companyid;
                  // The connection is opened for this single call and disposed right after it.
                  using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
                  {
                      int ii = SqlHelper.ExecuteSqlStoredProcedureReturn(conn, "proc_isCwCurrencyRate", parameters);
                  }
              }
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal; null passes
        /// through as null.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Column names a caller may sort by, compared without regard to case.
        /// </summary>
        private static readonly string[] SortColumns = {
            "GID", "LINKGID", "ACCDATE", "BEGRATE", "ENDRATE", "CORPID", "CREATEUSER", "CREATETIME",
            "MODIFIEDUSER", "MODIFIEDTIME", "ISDELETE", "DELETEUSER", "DELETETIME"
        };

        /// <summary>
        /// Accepts a comma separated list where each term is a listed column, optionally in
        /// brackets, followed by at most ASC or DESC; for example "ACCDATE desc, [GID]" passes,
        /// while "ACCDATE DESC X" fails because it has three parts.
        /// </summary>
        private static bool IsSortColumnList(string sortString)
        {
            foreach (string term in sortString.Split(','))
            {
                string[] parts = term.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                // An empty term, as from a trailing comma, has no parts and rejects the whole
                // list.
                if (parts.Length < 1 || parts.Length > 2)
                    return false;
                string column = parts[0].Trim('[', ']');
                bool known = false;
                foreach (string c in SortColumns)
                {
                    if (string.Equals(c, column, StringComparison.OrdinalIgnoreCase)) { known = true; break; }
                }
                if (!known)
                    return false;
                if (parts.Length == 2 && !string.Equals(parts[1], "ASC", StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(parts[1], "DESC", StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }
        #endregion
    }
}
