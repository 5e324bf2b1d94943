/*
 * Builds a per-voyage shipment summary from the V_OP_BILL view and supplies a visibility filter
 * for report queries. VesselListData groups bills by vessel, voyage, load port and discharge port.
 * It then either returns the SQL text for printing, or runs it through the sMsExesqlQry procedure
 * and pages the result with RptHelper. GetRangDAStr reads the user's modProfitreportRange visible
 * range and turns it into a WHERE fragment over the alias B, the same alias the summary query
 * uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Text;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.Areas.CommMng.DAL;
using HcUtility.Comm;
using System.Data;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.RptMng.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using HcUtility.Core;
using CalbeRo.EntityDA;


namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsRptVesselVoyController : Controller
    {
        #region 页面...
        public ActionResult Index()
        {
            return View();
        }
        #endregion

        #region 获取csfVesselVoy数据
        public ContentResult VesselListData(int start, int limit, string condition, string sort, string printstr, string sortstr)
        {
            condition = SqlCondition.Checked(condition);
            StringBuilder strBUill = new StringBuilder();
            // Each row counts the bills and sums the weights, TEU and the container columns CNTR1
            // to CNTR10 and OTCNTR for one vessel, voyage and port pair.
            strBUill.Append("SELECT B.VESSEL,B.VOYNO,B.PORTLOAD,B.PORTDISCHARGE");
            strBUill.Append(",COUNT(B.BSNO) AS BLCOUNT,SUM(B.NETWEIGHT) AS NETWEIGHT,SUM(B.KGS) AS KGS,SUM(B.TEU) AS TEU");
            strBUill.Append(",SUM(B.CNTR1) AS CNTR1,SUM(B.CNTR2) AS CNTR2,SUM(B.CNTR3) AS CNTR3,SUM(B.CNTR4) AS CNTR4,SUM(B.CNTR5) AS CNTR5,SUM(B.CNTR6) AS CNTR6,SUM(B.CNTR7) AS CNTR7,SUM(B.CNTR8) AS CNTR8,SUM(B.CNTR9) AS CNTR9,SUM(B.CNTR10) AS CNTR10,SUM(B.OTCNTR) AS OTCNTR");
            strBUill.Append(" FROM V_OP_BILL B ");
            if (!string.IsNullOrEmpty(condition))
            {
                strBUill.Append(" Where " + condition);
            }
            strBUill.Append(" Group by B.VESSEL,B.VOYNO,B.PORTLOAD,B.PORTDISCHARGE ");
            // With printstr 'true' the query is not run: the finished SQL, ordered by sortstr or
            // else by vessel, is returned as Data for a print step.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strBUill.Append(" order by " + sortstr);
                }
                else
                {
                    strBUill.Append(" order by B.VESSEL");
                }
                var returnData0 = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strBUill.ToString()
                };
                return new ContentResult { Content = JsonConvert.Serialize(returnData0) };
            }
            else
            {
                // The grid's sort spec is translated by DatasetSort.Getsortstring; an empty
                // translation falls back to ordering by vessel.
                var strsqlsort = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(strsqlsort))
                {
                    strBUill.Append(" order by " + strsqlsort);
                }
                else
                {
                    strBUill.Append(" order by B.VESSEL");
                }
                
                // The whole statement travels as the single @sSQL parameter to the procedure, and
                // RptHelper cuts the start/limit page out of the Result_Set table.
                List<CustomDbParamter> pList = new List<CustomDbParamter>();
                var sParam = new CustomDbParamter();
                sParam.ParameterName = "@sSQL";
                sParam.DbType = System.Data.DbType.String;
                sParam.Direction = System.Data.ParameterDirection.Input;
                sParam.Value = strBUill.ToString();
                pList.Add(sParam);
                DBDataSetResult dsResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", pList, "Result_Set");

                string a = RptHelper.GetRptJsonResult(start, limit, dsResult, "Result_Set", true, null,"");
                return new ContentResult { Content = a };
            }
        }
        #endregion

        #region 统计一些权限范围
        /// <summary>
        /// Returns a WHERE fragment over alias B built from the user's visible range. Range 4,
        /// which is also the default when no authority row exists, gives 1=2 so nothing matches.
        /// Range 3 limits to bills where the user is OP or SALE, and range 1 limits to the company.
        /// Any unlisted value leaves the result empty.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            string result = "";
            StringBuilder strSqlrange = new StringBuilder();
            strSqlrange.Append("SELECT ");
            strSqlrange.Append(" VISIBLERANGE,OPERATERANGE ");
            strSqlrange.Append("  from VW_User_Authority ");
            strSqlrange.Append("  where [NAME]='modProfitreportRange' and USERID=@USERID and ISDELETE=0");

            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmdRange = db.GetSqlStringCommand(strSqlrange.ToString());
            db.AddInParameter(cmdRange, "@USERID", DbType.String, userid ?? "");
            IDataReader dr = db.ExecuteReader(cmdRange);
            try
            {
                while (dr.Read())
                {
                    VISIBLERANGE = Convert.ToString(dr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first authority row is used.
                    break;
                }
                dr.Close();
            }
            finally
            {
                if (dr != null)
                    dr.Dispose();
            }
            if (VISIBLERANGE == "4")
            {
                result = "1=2";
            }
            else
            {
                if (VISIBLERANGE == "3")
                {
                    result = " (B.OP='" + EscapeSqlValue(usercode) + "' OR B.SALE='" + EscapeSqlValue(usercode) + "')";
                }
                else if (VISIBLERANGE == "2")
                {
                    // Range 2 expands to every user in the same company and department only when
                    // tb is 'index'.
                    if (tb == "index")
                    {
                        RangeDA rangeda = new RangeDA();
                        string deptname = rangeda.GetDEPTNAME(userid);//当前用户的职权方面权限
                        StringBuilder strSqlusercompany = new StringBuilder();
                        strSqlusercompany.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");//同公司的
                        Database dbuser = DatabaseFactory.CreateDatabase();
                        DbCommand cmdUser = dbuser.GetSqlStringCommand(strSqlusercompany.ToString());
                        dbuser.AddInParameter(cmdUser, "@COMPANYID", DbType.String, companyid ?? "");
                        dbuser.AddInParameter(cmdUser, "@DEPTNAME", DbType.String, deptname ?? "");
                        dr = dbuser.ExecuteReader(cmdUser);
                        try
                        {
                            result = "";
                            // Each user adds an OP or SALE match inside one bracket; e.g. users A
                            // and B give (B.OP='A' OR B.SALE='A' or B.OP='B' OR B.SALE='B'), and
                            // no users gives 1=2.
                            while (dr.Read())
                            {
                                if (result == "")
                                {
                                    result = " (B.OP='" + EscapeSqlValue(Convert.ToString(dr["SHOWNAME"])) + "' OR B.SALE='" + EscapeSqlValue(Convert.ToString(dr["SHOWNAME"])) + "'";
                                }
                                else
                                {
                                    result = result + " or B.OP='" + EscapeSqlValue(Convert.ToString(dr["SHOWNAME"])) + "' OR B.SALE='" + EscapeSqlValue(Convert.ToString(dr["SHOWNAME"])) + "'";
                                }
                            }
                            result = result == "" ? "1=2" : result + ")";
                            dr.Close();
                        }
                        finally
                        {
                            if (dr != null)
                                dr.Dispose();
                        }
                    }
                    else     //报表菜单的可见范围如果是部门则等同于公司
                    {
                        result = " UPPER(B.Corpid)='" + EscapeSqlValue(companyid) + "'";
                    }
                }
                else if (VISIBLERANGE == "1")
                {
                    result = " UPPER(B.Corpid)='" + EscapeSqlValue(companyid) + "'";
                }
            }
            return result;
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its SQL literal; null stays null and joins
        /// a string as empty text.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

    }
}
