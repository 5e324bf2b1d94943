/*
 * Serves a list of service-work detail rows joined to their business records. The rows are
 * filtered by a client condition and by the current user's visibility range. BsListData checks the
 * condition and ANDs it with the range clause from GetRangDAStr. It then builds a single SELECT
 * with per-service status subqueries. When printing, it returns that SQL text as JSON; otherwise
 * it runs the SQL through a stored procedure and pages the result. GetRangDAStr reads the user's
 * range from the authority view and turns it into a WHERE fragment over A.OP, A.SALE or A.Corpid,
 * using the user id, show name and company id held in Session.
 */
using NPOI.HSSF.UserModel;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Helper;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Text;
using NPOI.HSSF.Util;
using NPOI.HPSF;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using HcUtility.Comm;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsRptApplyServiceController : Controller
    {
        //
        // GET: /MsRptApplyService/
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// The start and limit values are not applied to the SQL; they are handed to
        /// RptHelper.GetRptJsonResult, which pages the full result set after the query has run.
        /// </summary>
        public ContentResult BsListData(int start, int limit, string condition, string sort, string printstr)
        {
            // The client condition goes through SqlCondition.Checked before it is concatenated
            // into the WHERE clause below.
            condition = SqlCondition.Checked(condition);
            // Passing "index" makes a visible range of 2 expand to the show names of everyone in
            // the user's department and company, rather than only a company match.
            string rangcondition = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangcondition))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // Wrapping the client condition in parentheses keeps its ORs inside, so "x=1
                    // or y=2" becomes "(x=1 or y=2) and range" and cannot bypass the range clause.
                    condition = "(" + condition + ") and " + rangcondition;
                }
                else
                    condition = rangcondition;
            }
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append("SELECT S.WORK,S.STARTDATETIME,S.PLANENDTIME,S.ENDDATETIME,S.ENDOP,S.STATUS ");
            // When several code_op_service_work rows share the work name, only the first is used;
            // with no matching row the column is NULL, not 0.
            sbsql.Append(",(SELECT top 1 ISNULL(workload,0) FROM code_op_service_work WHERE NAME=S.WORK) AS WORKLOAD");
            sbsql.Append(",A.BSNO,A.BSSTATUS,A.FEESTATUS,A.BSDATE,A.ACCDATE,A.OPDATE,A.MBLNO,A.HBLNO,A.CUSTNO");
            sbsql.Append(",A.CUSTOMERNAME,A.BSTYPE,A.VESSEL,A.VOYNO,A.ETD,A.ETA,A.PORTLOAD,A.PORTDISCHARGE");
            sbsql.Append(",A.INPUTBY,A.OP,A.SALE,A.CUSTOMSER,A.BSSOURCE,A.BSSOURCEDETAIL");
            sbsql.Append(",A.CORPID,A.SALEDEPT,A.PKGS,A.KGS,A.NETWEIGHT,A.CBM");
            sbsql.Append(",A.CUSTOMNO,A.CUSTOMDATE,A.INSPECTIONNO,A.INSPECTIONDATE,A.INVNO,A.CONTRACTNO,A.ARCOUNTRY,A.GOODSOURCE");
            sbsql.Append(",A.DOCNO,A.TRADETYPE,A.REMARK,A.BOOKNO,A.BYCUSTOM,A.ENTERPID,A.ENTERP");
            sbsql.Append(",A.ISSERVICE1,A.ISSERVICE2,A.ISSERVICE3,A.ISSERVICE4,A.ISSERVICE5,A.ISSERVICE6,A.ISSERVICE7,A.ISSERVICE8");
            // Translates the numeric business type into its display name for LangId 0.
            sbsql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=96004 and EnumValueID=A.BsType) as BSTYPEREF");//业务类型
            sbsql.Append(",(CASE A.BsStatus WHEN 1 THEN '锁定' else '未锁定' end) as BSSTATUSREF  ");
            sbsql.Append(",(CASE A.FeeStatus WHEN 1 THEN '锁定' else '未锁定' end) as FEESTATUSREF  ");
            //增加服务状态
            sbsql.Append(",(Select STATUS from op_apply_service where BSNO=A.BSNO AND OPField='SERVICE1') as SERVICE1 ");
            // Each SERVICEn column is a scalar subquery, so SQL Server raises an error if one BSNO
            // has more than one op_apply_service row for the same OPField.
            sbsql.Append(",(Select STATUS from op_apply_service where BSNO=A.BSNO AND OPField='SERVICE2') as SERVICE2 ");
            sbsql.Append(",(Select STATUS from op_apply_service where BSNO=A.BSNO AND OPField='SERVICE3') as SERVICE3 ");
            sbsql.Append(",(Select STATUS from op_apply_service where BSNO=A.BSNO AND OPField='SERVICE4') as SERVICE4 ");
            sbsql.Append(",(Select STATUS from op_apply_service where BSNO=A.BSNO AND OPField='SERVICE5') as SERVICE5 ");
            sbsql.Append(",(Select STATUS from op_apply_service where BSNO=A.BSNO AND OPField='SERVICE6') as SERVICE6 ");
            sbsql.Append(",(Select STATUS from op_apply_service where BSNO=A.BSNO AND OPField='SERVICE7') as SERVICE7 ");
            sbsql.Append(",(Select STATUS from op_apply_service where BSNO=A.BSNO AND OPField='SERVICE8') as SERVICE8 ");
            // Because of the LEFT JOIN, detail rows without a matching OP_APPLY carry NULL in
            // every A column, and any range clause on A.OP, A.SALE or A.Corpid then drops them.
            sbsql.Append(" from op_apply_service_detail S LEFT JOIN OP_APPLY A ON (A.BSNO=S.BSNO)");
            if (!string.IsNullOrEmpty(condition))
            {
                sbsql.Append(" Where " + condition);
            }
            // With no usable client sort, rows are ordered by business date, then business number
            // descending.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
                sbsql.Append(" order by " + sortstr);
            else
                sbsql.Append(" order by A.BSDATE,A.BSNO DESC");
            // For printing, the SQL is returned unexecuted inside the JSON Data field.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                //打印
                JsonResponse json = new JsonResponse { Success = true, Message = "完成", Data = sbsql.ToString() };
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
            else
            {
                List<CustomDbParamter> InputList = new List<CustomDbParamter>();
                CustomDbParamter sparam = new CustomDbParamter();
                sparam.ParameterName = "@sSQL";
                sparam.DbType = DbType.String;
                sparam.Direction = ParameterDirection.Input;
                sparam.Value = sbsql.ToString();
                InputList.Add(sparam);
                // The complete SQL text is sent as @sSQL to the sMsExesqlQry procedure, and its
                // table is named Result_Set so the paging helper can find it.
                DBDataSetResult sResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", InputList, "Result_Set");
                var strResult = RptHelper.GetRptJsonResult(start, limit, sResult, "Result_Set", true, (DatasetSort)null, "");
                return new ContentResult { Content = strResult };
            }
        }
        /// <summary>
        /// Returns a WHERE fragment for the user's visible range: "1=2" for none, an OP/SALE match
        /// for own records, the department's show names or the company for wider ranges, and an
        /// empty string, meaning no filter, for any other range value.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            string rangcondition = "";
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append("SELECT ");
            sbsql.Append(" VISIBLERANGE,OPERATERANGE ");
            sbsql.Append("  from VW_User_Authority ");
            sbsql.Append("  where [NAME]='modFeeModifyreportRange' and USERID=@USERID and ISDELETE=0");
            // Defaults to "4" (not visible), so a user without an authority row sees nothing.
            string fw_visiblerange = "4", fw_operaterange = "4";
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand cmd = database.GetSqlStringCommand(sbsql.ToString());
            database.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader rdr = database.ExecuteReader(cmd))
            {
                while (rdr.Read())
                {
                    fw_visiblerange = Convert.ToString(rdr["VISIBLERANGE"]);
                    fw_operaterange = Convert.ToString(rdr["OPERATERANGE"]);
                    // Only the first matching authority row is used.
                    break;
                }
                rdr.Close();
            }
            //可见
            if (fw_visiblerange == "4")//不可见
            {
                // A false predicate gives an empty result instead of dropping the filter.
                rangcondition = "1=2";
            }
            else
            {
                if (fw_visiblerange == "3")
                {
                    // Single quotes are doubled because the show name is inlined into the SQL as a
                    // literal.
                    rangcondition = " (A.OP='" + (usercode ?? "").Replace("'", "''") + "' OR A.SALE='" + (usercode ?? "").Replace("'", "''") + "')";
                }
                else if (fw_visiblerange == "2")
                {
                    if (tb == "index")
                    {
                        RangeDA rg = new RangeDA();
                        string DEPTNAME = rg.GetDEPTNAME(userid);
                        StringBuilder sbsqlin = new StringBuilder();
                        sbsqlin.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");

                        Database databasein = DatabaseFactory.CreateDatabase();
                        DbCommand cmdin = databasein.GetSqlStringCommand(sbsqlin.ToString());
                        databasein.AddInParameter(cmdin, "@COMPANYID", DbType.String, companyid ?? "");
                        databasein.AddInParameter(cmdin, "@DEPTNAME", DbType.String, DEPTNAME ?? "");
                        using (IDataReader rdrin = databasein.ExecuteReader(cmdin))
                        {
                            rangcondition = "";
                            while (rdrin.Read())
                            {
                                if (rangcondition == "")
                                {
                                    // Builds one OR chain over all department members; with users
                                    // Li and Wang it yields " (A.OP='Li' OR A.SALE='Li' or
                                    // A.OP='Wang' OR A.SALE='Wang')".
                                    rangcondition = " (A.OP='" + Convert.ToString(rdrin["SHOWNAME"]).Replace("'", "''") + "' OR A.SALE='" + Convert.ToString(rdrin["SHOWNAME"]).Replace("'", "''") + "'";
                                }
                                else
                                {
                                    rangcondition = rangcondition + " or A.OP='" + Convert.ToString(rdrin["SHOWNAME"]).Replace("'", "''") + "' OR A.SALE='" + Convert.ToString(rdrin["SHOWNAME"]).Replace("'", "''") + "'";
                                }
                            }
                            // The closing parenthesis is added only when the first branch opened
                            // one; an empty department gives "1=2".
                            rangcondition = rangcondition == "" ? "1=2" : rangcondition + ")";
                            rdrin.Close();
                        }
                    }
                    else
                    {
                        // Callers other than "index" fall back to a company match at range 2, with
                        // companyid inlined as given.
                        rangcondition = " UPPER(A.Corpid)='" + companyid + "'";
                    }
                }
                else if (fw_visiblerange == "1")
                {
                    // Range 1 limits rows to the user's company.
                    rangcondition = " UPPER(A.Corpid)='" + companyid + "'";
                }
            }
            // Range values other than 1–4 leave rangcondition empty, so BsListData applies no
            // range filter.
            return rangcondition;
        }
    }
}
