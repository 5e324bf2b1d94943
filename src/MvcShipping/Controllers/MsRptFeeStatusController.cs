/*
 * Serves a fee-status report of business records with per-currency debit, credit, settlement and
 * profit totals, limited by the current user's visibility range. BsListData cleans the client
 * condition and ANDs in the range clause from GetRangDAStr. It then builds a select on V_OP_BILL
 * left-joined to v_op_gain_sum. Depending on printstr, it either returns that SQL text or runs it
 * through a stored procedure and pages the result. GetRangDAStr reads the user's range code and
 * turns it into a where fragment over alias B, and SqlQuote doubles single quotes in values placed
 * inside those fragments.
 */
using System.Web.Mvc;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.Areas.CommMng.Models;
using HcUtility.Comm;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using CalbeRo.Areas.CommMng.DAL;


namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsRptFeeStatusController : Controller
    {
        /// <summary>
        /// 作业利润报表首页
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        public ContentResult BsListData(int start, int limit, string condition, string sort, string printstr)
        {
            condition = SqlCondition.Checked(condition);
            //进出口权限
            string strRang = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]),Convert.ToString(Session["COMPANYID"]));
            // The client condition is put in parentheses so an OR inside it cannot widen the range
            // clause: "a or b" becomes "(a or b) and  (B.OP=...)". If the range code is not 1 to
            // 4, strRang is empty and no restriction is added.
            if (!string.IsNullOrEmpty(strRang))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + strRang;
                }
                else
                {
                    condition = strRang;
                }
            }
            StringBuilder SqlStr = new StringBuilder();
            SqlStr.Append("SELECT B.BSNO, B.OPLB, B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            // A date equal to 1900-01-01 is shown as an empty string. Other dates are formatted
            // with style 23 (yyyy-mm-dd).
            SqlStr.Append("case B.ETD when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.ETD,23) end as ETD");
            SqlStr.Append(",case B.OPDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.OPDATE,23) end as OPDATE,B.ENTERP");
            SqlStr.Append(",case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE");
            SqlStr.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            SqlStr.Append(",B.CNTR1,B.CNTR2,B.CNTR3,B.CNTR4,B.CNTR5,B.CNTR6,B.CNTR7,B.CNTR8,B.CNTR9,B.CNTR10,B.OTCNTR,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");
            SqlStr.Append(",G.RMBDR,G.RMBCR,G.STLRMBDR,G.STLRMBCR,G.USDDR,G.USDCR,G.STLUSDDR,G.STLUSDCR,G.OTDR,G.OTCR,G.STLOTDR,G.STLOTCR,G.TTLDR,G.TTLCR,G.STLTTLDR,G.STLTTLCR");
            // Profit in each currency bucket is debit minus credit, for example USDDR 500 minus
            // USDCR 300 gives USDPROFIT 200.
            SqlStr.Append(",G.USDDR-G.USDCR AS USDPROFIT,G.RMBDR-G.RMBCR AS RMBPROFIT,G.OTDR-G.OTCR AS OTPROFIT,G.TTLDR-G.TTLCR AS TTLPROFIT ");
            // PROFITRATE is (TTLDR-TTLCR)/TTLCR*100 with two decimals plus '%': TTLDR 1200 and
            // TTLCR 1000 give "20.00%". A zero TTLCR gives a text marker instead of dividing by
            // zero.
            SqlStr.Append(", (CASE WHEN (G.TTLCR)= 0 THEN '无法计算' ELSE ltrim(str((G.TTLDR-G.TTLCR) / (G.TTLCR) * 100, 10, 2)) + '%' END) AS PROFITRATE");

            SqlStr.Append(" FROM V_OP_BILL B ");
            SqlStr.Append("LEFT JOIN v_op_gain_sum G ON (G.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                SqlStr.Append(" Where " + condition);
            }
            string tablestr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(tablestr))
            {
                SqlStr.Append(" order by " + tablestr);
            }
            else
            {
                // Without a client sort, rows are grouped by customer and category, with the
                // newest first.
                SqlStr.Append(" order by B.CUSTOMERNAME,B.OPLB,B.CREATETIME DESC");
            }
            // When printstr is exactly "true", the finished SQL text is returned in Data and
            // nothing is run.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                JsonResponse resmb1 = new JsonResponse() { Success = true, Message = "完成", Data = SqlStr.ToString() };
                return new ContentResult { Content = JsonConvert.Serialize(resmb1) };
            }
            else
            {
                List<CustomDbParamter> dbparam = new List<CustomDbParamter>();
                CustomDbParamter dbSQL = new CustomDbParamter();
                // The whole statement is passed as @sSQL to stored procedure sMsExesqlQry. The
                // result table is named Result_Set, which RptHelper then pages by start and limit.
                dbSQL.ParameterName = "@sSQL"; dbSQL.DbType = System.Data.DbType.String; dbSQL.Direction = ParameterDirection.Input; dbSQL.Value = SqlStr.ToString(); dbparam.Add(dbSQL);

                DBDataSetResult res = Areas.CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", dbparam, "Result_Set");
                string resContent = RptHelper.GetRptJsonResult(start, limit, res, "Result_Set", true, null, "");
                return new ContentResult { Content = resContent };
            }
        }
        //进出口范围权限
        public static string GetRangDAStr(string tb,string userid, string usercode,string companyid)
        {
            // The tb value "index" selects the department lookup for range code 2, and any other
            // tb value falls back to a company match. usercode is compared with B.OP and B.SALE,
            // and companyid with B.Corpid.
            string strRang = "";
            StringBuilder strsql = new StringBuilder();
            strsql.Append("SELECT ");
            strsql.Append(" VISIBLERANGE,OPERATERANGE ");
            strsql.Append("  from VW_User_Authority ");
            strsql.Append("  where [NAME]='modFeeStatusreportRange' and USERID=@USERID and ISDELETE=0");

            // Both ranges default to "4", so a user with no authority row gets "1=2" and sees no
            // records.
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmdAuthority = db.GetSqlStringCommand(strsql.ToString());
            db.AddInParameter(cmdAuthority, "@USERID", DbType.String, userid ?? "");
            IDataReader jsDR = db.ExecuteReader(cmdAuthority);
            try
            {
                // Only the first authority row is used, because of the break.
                while (jsDR.Read())
                {
                    VISIBLERANGE = Convert.ToString(jsDR["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(jsDR["OPERATERANGE"]);
                    break;
                }
                jsDR.Close();
            }
            finally
            {
                if (jsDR != null)
                    jsDR.Dispose();
            }
            if (VISIBLERANGE == "4")
            {
                //无权查看
                strRang = "1=2";
            }
            else
            {
                // Code 3 limits rows to those where the user is the operator or the salesperson.
                if (VISIBLERANGE == "3")
                {
                    //本人
                    strRang = " (B.OP='" + SqlQuote(usercode) + "' OR B.SALE='" + SqlQuote(usercode) + "')";
                }
                else if (VISIBLERANGE == "2")
                {//部门
                    // Code 2 finds the user's department through RangeDA, then lists the display
                    // names of users in the same company and department. For users A and B this
                    // gives " (B.OP='A' OR B.SALE='A' or B.OP='B' OR B.SALE='B')".
                    if (tb == "index")
                    {
                        RangeDA rdb = new RangeDA();
                        string DEPTNAME = rdb.GetDEPTNAME(userid);
                        StringBuilder strsqlu = new StringBuilder();
                        strsqlu.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID" +
                                     ") and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                        Database dbu = DatabaseFactory.CreateDatabase();
                        DbCommand cmdUser = dbu.GetSqlStringCommand(strsqlu.ToString());
                        dbu.AddInParameter(cmdUser, "@COMPANYID", DbType.String, companyid ?? "");
                        dbu.AddInParameter(cmdUser, "@DEPTNAME", DbType.String, DEPTNAME ?? "");
                        IDataReader duntestDR = dbu.ExecuteReader(cmdUser);
                        try
                        {
                            strRang = "";
                            while (duntestDR.Read())
                            {
                                // The first name opens the parenthesis, later names are ORed on,
                                // and the parenthesis is closed after the loop.
                                if (strRang == "")
                                {
                                    strRang = " (B.OP='" + SqlQuote(Convert.ToString(duntestDR["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(duntestDR["SHOWNAME"])) + "'";
                                }
                                else
                                {
                                    strRang = strRang + " or B.OP='" + SqlQuote(Convert.ToString(duntestDR["SHOWNAME"])) + "' OR B.SALE='" + SqlQuote(Convert.ToString(duntestDR["SHOWNAME"])) + "'";
                                }
                            }
                            // If the department has no matching users, "1=2" is used so no rows
                            // match.
                            strRang = strRang == "" ? "1=2" : strRang + ")";
                            duntestDR.Close();
                        }
                        finally
                        {
                            if (duntestDR != null)
                                duntestDR.Dispose();
                        }
                    }
                    else
                    {
                        // UPPER is applied only to B.Corpid, and companyid is compared as given.
                        strRang = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
                    }
                }
                else if (VISIBLERANGE == "1")
                {
                    //公司
                    strRang = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
                }

            }
            return strRang;
        }

        /// <summary>
        /// Single quotes are doubled, so ab'c becomes ab''c inside a SQL literal, and null becomes
        /// an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
