/*
 * Builds a customer fee-summary report as one pivoted row per customer. Each configured fee and
 * currency pair becomes its own column, followed by per-currency totals and an overall converted
 * total. CustListData adds the user's data-permission filter from GetRangDAStr to the caller's
 * condition. It then builds a T-SQL batch that assembles a dynamic select in @sql and runs it
 * through a stored procedure. When asked, it returns the batch text instead of running it.
 * GetSqlStr returns only the combined filter, so export or print code can reuse the same
 * permission rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Data.Common;
using System.Text;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.EntityDA;
namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsRptCustFeeGroupController : Controller
    {
        // GET: /MsRptCustFeeGroup/index
        public ActionResult Index()
        {
            return View();
        }
        public ContentResult CustListData(int start, int limit, string condition, string sort, string rptfeegroup, string feetype, string printstr)
        {
            // The permission filter is always ANDed onto any caller condition, so a user can only
            // narrow the rows they are allowed to see.
            string strDASql = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(strDASql))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + strDASql;
                }
                else
                {
                    condition = strDASql;
                }
            }
            // Quotes are doubled because the whole condition ends up inside the string literal
            // assigned to @sql, and it is parsed a second time when exec runs it.
            condition = condition.Replace("'", "''");
            StringBuilder strSql = new StringBuilder();
            // The generated select is held in a varchar(4000), so all column expressions plus the
            // where and order clauses must fit in that length.
            strSql.Append(" declare @sql varchar(4000) declare @feename varchar(1000) ");
            strSql.Append(" set @sql='select c.CUSTOMERNAME' ");
            // Adds one conditional-sum column per row of the fee group's format table, named C,
            // then the fee code, an underscore and the currency; a fee code X in currency Y
            // becomes column CX_Y. feetype goes through SqlNumber, so a numeric value is emitted
            // unquoted.
            strSql.Append(" select @sql=@sql+',sum(case when c.FEENAME='''+g.FEENAME+''' and c.CURRENCY='''+g.CURRENCY+''' then c.AMOUNT else 0 end) as C'+g.FEECODE+'_'+g.CURRENCY from (select FEENAME,FEECODE,CURRENCY from code_dui_format_fee where FEETYPE=" + SqlNumber(feetype) + " and DM_ID='" + SqlQuote(rptfeegroup) + "') as g");
            // Adds one TOTAL column per currency listed for this fee group. Each sums every fee in
            // that currency, not only the fees picked as columns above.
            strSql.Append(" select @sql=@sql+',sum(case when c.CURRENCY='''+t.CURRENCY+''' then c.AMOUNT else 0 end) as TOTAL'+t.CURRENCY from (select CURRENCY from code_feegroup_format_total where DM_ID='" + SqlQuote(rptfeegroup) + "') as t");
            // The join to v_op_bill as b is what lets the permission filter refer to B.OP, B.SALE
            // and B.Corpid.
            strSql.Append(" set @sql=@sql+',SUM(C.AMOUNT*C.EXCHANGERATE) AS TOTALINRMB from ch_fee c left join v_op_bill b on (b.BSNO=c.BSNO) ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" Where " + condition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                // Both branches end with a lone quote that closes the @sql literal opened earlier,
                // so the sort text must come before that quote.
                strSql.Append(" group by c.CUSTOMERNAME  ");
                strSql.Append(" order by " + sortstr + " '");          
            }
            else
            {
                strSql.Append(" group by c.CUSTOMERNAME ' ");
            }
            strSql.Append(" exec(@sql) ");
            // With printstr equal to "true", the batch is returned unexecuted in the Data field of
            // the JSON response.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                JsonResponse jsonResponse = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strSql.ToString()
                };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
            }
            else
            {
                List<CustomDbParamter> param = new List<CustomDbParamter>();
                CustomDbParamter dbpara = new CustomDbParamter();
                dbpara.ParameterName = "@sSQL";
                dbpara.DbType = DbType.String;
                dbpara.Direction = ParameterDirection.Input;
                dbpara.Value = strSql.ToString();
                param.Add(dbpara);
                // The entire batch, including the declarations and exec, is passed as the single
                // @sSQL argument to sMsExesqlQry, and the results are read back as the Result_Set
                // table.
                DBDataSetResult dbResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", param, "Result_Set");

                // start and limit are handed to RptHelper together with the result set to produce
                // the JSON returned to the grid.
                string json = RptHelper.GetRptJsonResult(start, limit, dbResult, "Result_Set", true);

                return new ContentResult { Content = json };
            }
        }

        /// <summary>
        /// 导出报表或者报表输出
        /// </summary>
        /// <returns></returns>
        public ContentResult GetSqlStr(string condition)
        {

            #region 数据权限
            // Uses the same "index" permission rules as CustListData, so the returned condition
            // matches the rows the grid shows; quotes here are left as they are.
            string strDASql = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(strDASql))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + strDASql;
                }
                else
                {
                    condition = strDASql;
                }
            }
            #endregion
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = true,
                Message = "完成",
                Data = condition
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }

        #region 数据权限
        /// <summary>
        /// Turns the user's first VW_User_Authority row for modRptCustFeeGroupRange into a where
        /// fragment over alias B. With no row the range stays "4" and the result is "1=2", which
        /// matches nothing. Range 3 limits rows to bills where the user is OP or SALE. Range 2 with
        /// "index" extends that to the department's users. Range 2 with any other tb, and range 1,
        /// filter by company. Any other value yields an empty string and adds no filter.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            string strresult = "";
            StringBuilder strsql = new StringBuilder();
            strsql.Append("SELECT ");
            strsql.Append(" VISIBLERANGE,OPERATERANGE ");
            strsql.Append("  from VW_User_Authority ");
            strsql.Append("  where [NAME]='modRptCustFeeGroupRange' and USERID=@USERID and ISDELETE=0");

            string strtype = "4";
            string strtypeup = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmdAuthority = db.GetSqlStringCommand(strsql.ToString());
            db.AddInParameter(cmdAuthority, "@USERID", DbType.String, (object)userid ?? DBNull.Value);
            using (IDataReader reader = db.ExecuteReader(cmdAuthority))
            {
                while (reader.Read())
                {
                    strtype = Convert.ToString(reader["VISIBLERANGE"]);
                    strtypeup = Convert.ToString(reader["OPERATERANGE"]);
                    // Only the first matching row counts; further rows are ignored.
                    break;
                }
                reader.Close();
            }


            if (strtype == "4")
            {
                strresult = "1=2";
            }
            else if (strtype == "3")
            {
                strresult = " (B.OP='" + SqlQuote(usercode) + "' OR B.SALE='" + SqlQuote(usercode) + "')";
            }
            else if (strtype == "2")
            {
                if (tb == "index")
                {
                    RangeDA rda = new RangeDA();
                    string deptname = rda.GetDEPTNAME(userid);
                    StringBuilder stbDepUser = new StringBuilder();
                    // Collects the display names of users who belong to both the given company and
                    // the caller's department, as looked up by RangeDA.
                    stbDepUser.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    db = DatabaseFactory.CreateDatabase();
                    DbCommand cmdDepUser = db.GetSqlStringCommand(stbDepUser.ToString());
                    db.AddInParameter(cmdDepUser, "@COMPANYID", DbType.String, (object)companyid ?? DBNull.Value);
                    db.AddInParameter(cmdDepUser, "@DEPTNAME", DbType.String, (object)deptname ?? DBNull.Value);
                    using (IDataReader reader = db.ExecuteReader(cmdDepUser))
                    {
                        strresult = "";
                        while (reader.Read())
                        {
                            if (strresult == "")
                            {
                                strresult = " (B.OP='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "'";
                            }
                            else
                            {
                                strresult = strresult + " or B.OP='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(reader["SHOWNAME"])) + "'";
                            }
                        }
                        // If the department query returns nobody, this falls back to "1=2" so that
                        // no rows are shown.
                        strresult = strresult == "" ? "1=2" : strresult + ")";
                        reader.Close();
                    }
                }
                else
                {
                    strresult = " UPPER(" + "B.Corpid" + ")='" + SqlQuote(companyid) + "'";
                }
            }
            else if (strtype == "1")
            {
                strresult = " UPPER(" + "B.Corpid" + ")='" + SqlQuote(companyid) + "'";
            }
            return strresult;

        }
        #endregion

        private static string SqlQuote(string value)
        {
            // Doubles single quotes so a value can sit inside a SQL string literal; null becomes
            // an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns an integer as its plain digits, so "3" gives 3; anything else becomes a quoted
        /// literal, so "a'b" gives 'a''b'.
        /// </summary>
        private static string SqlNumber(string value)
        {
            int number;
            if (int.TryParse(value, out number))
            {
                return number.ToString();
            }
            return "'" + SqlQuote(value) + "'";
        }
    }
}
