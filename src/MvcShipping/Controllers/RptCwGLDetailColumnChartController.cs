/*
 * Feeds a general-ledger column-chart report and its voucher drill-down. GetDataList rejects
 * requests whose session lacks any of five login values. It then asks RptCwGLDetailColumnChartDAL
 * for SQL text built from the filters and session identity, runs it through T_ALL_DA and lets
 * RptHelper shape the paged JSON. GetDataListDetail builds its own query. It first reads the
 * account for the selected year to learn which auxiliary dimension it tracks. It then filters
 * voucher lines by that dimension, currency and period, and assembles a JSON array from the reader
 * by hand.
 */
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.DAL.RptCwGLDetailColumnChartDAL;
using CalbeRo.MvcShipping.Helper;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class RptCwGLDetailColumnChartController : Controller
    {
        //
        // GET: /RptCwGLDetailColumnChart/
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 查询GetDataList
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string strACCDATE, string strCURRENCY, string strACCID, string strCustNAME,
            string strDeptName, string strSALE, string strITEMNAME, string strSubjectAccount, string acctype, string sumfieldtype, string isDETAILED)
        {
            // All five session values must be non-blank. If any is missing, the action answers
            // with a failure message instead of running the report.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || 
                Convert.ToString(Session["USERID"]).Trim() == "" ||
                Convert.ToString(Session["CODENAME"]).Trim() == "" || 
                Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonResponse = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonResponse)
                };
            }

            T_ALL_DA t_all_da = new T_ALL_DA();

            // The DAL returns SQL text, not data. The session user, display name and company
            // travel with the filters so the generated statement can scope its results.
            String sqlBody = RptCwGLDetailColumnChartDAL.GetDataList(strACCDATE, strCURRENCY, strACCID, strCustNAME, strDeptName, strSALE,
                strITEMNAME, strSubjectAccount, acctype, sumfieldtype, isDETAILED, Convert.ToString(Session["USERID"]),
                Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);

            DataSet resultDataset = t_all_da.GetAllSQL(sqlBody.ToString());

            // start and limit are applied only here, when the complete result set is turned into
            // JSON.
            string strjson = RptHelper.GetRptJsonResult(start, limit, resultDataset, true);

            return new ContentResult()
            {
                Content = strjson
            };
        }
        /// <summary>
        /// 查询凭证明细
        /// </summary>
        /// <returns></returns>
        public String GetDataListDetail(string strACCDATE, string strCURRENCY, string strACCID,string strInquireField,
            string sumfieldtype,string acctype)
        {
            T_ALL_DA t_all_da = new T_ALL_DA();
            string fieldID;
            fieldID = "";
            // strACCDATE is expected in year-month form. Appending "-01" lets DateTime.Parse
            // accept it, and only the year is kept; that year later picks the matching rows of
            // cw_accitems_gl. A value that does not parse throws here.
            string fieldID1 = System.DateTime.Parse(strACCDATE + "-01").Year.ToString();
            string mysqlstr = "";
            string subquantityType = "";
            string userid = Convert.ToString(Session["USERID"]);
            string companyid = Convert.ToString(Session["COMPANYID"]);
            // Single quotes in the account ID are doubled so the ID stays one quoted literal.
            fieldID = "ACCID='" + (strACCID ?? "").Replace("'", "''") + "'";
            if (!String.IsNullOrEmpty(fieldID))
            {
                mysqlstr = mysqlstr + "and " + fieldID;
            }
            mysqlstr = mysqlstr + " and [YEAR]='" + fieldID1 + "'";
            string sqlstr1 = "select top 1 * from cw_accitems_gl where 1=1" + mysqlstr;
            // Only the first account row for that ID and year is read. Its flags decide which
            // column the inquiry value is matched against.
            DataSet currDST1 = t_all_da.GetAllSQL(sqlstr1);
           
            if (currDST1 != null)
            {
                if (currDST1.Tables[0].Rows.Count > 0)
                {
                    // The flags are checked in fixed order and each match overwrites the previous
                    // one, so the last set flag wins. For example, an account flagged ISCORPACC
                    // and ISITEMACC ends as 项目. With no row or no flag set, subquantityType stays
                    // empty and the default case applies.
                    if (currDST1.Tables[0].Rows[0]["ISCORPACC"].ToString()=="True")
                    {
                        subquantityType = "客户";
                    }
                    if (currDST1.Tables[0].Rows[0]["ISDEPTACC"].ToString() == "True")
                    {
                        subquantityType = "部门";
                    }
                    if (currDST1.Tables[0].Rows[0]["ISEMPLACC"].ToString() == "True")
                    {
                        subquantityType = "人员";
                    }
                    if (currDST1.Tables[0].Rows[0]["ISITEMACC"].ToString() == "True")
                    {
                        subquantityType = "项目";
                    }
                }
            }

            fieldID = "";
            string strWhere = "";
            string strLinkWhere = "";
            // With a known dimension, the inquiry value filters voucher lines on that column.
            // Otherwise it is taken as an account name, and LINKACCID is restricted to the first
            // account with that name. An empty strInquireField adds no filter in any case.
            switch (subquantityType)
            {
                case "客户":
                    if (!String.IsNullOrEmpty(strInquireField))
                        strWhere = " and CUSTOMERNAME=@INQUIREFIELD";
                    break;
                case "部门":
                    if (!String.IsNullOrEmpty(strInquireField))
                        strWhere = " and DEPTNAME=@INQUIREFIELD";
                    break;
                case "人员":
                    if (!String.IsNullOrEmpty(strInquireField))
                        strWhere = " and SALE=@INQUIREFIELD";
                    break;
                case "项目":
                    if (!String.IsNullOrEmpty(strInquireField))
                        strWhere = " and ITEMNAME=@INQUIREFIELD";
                    break;
                default:
                    if (!String.IsNullOrEmpty(strInquireField))
                        strLinkWhere = " and LINKACCID = (select top 1 ACCID from cw_accitems_gl where ACCNAME=@INQUIREFIELD)";
                    break;
            }

            // 本期合计 limits rows to the single month passed in, since both bounds use @ACCDATE. 本年累计
            // spans months 01 to 12 of the derived year. Any other value adds no date filter.
            // These are string comparisons against the ACCYEAR+'-'+ACCMONTH text built in the
            // subquery.
            if (sumfieldtype == "本期合计")
            {
                fieldID = "ACCDATE>=@ACCDATE and ACCDATE<=@ACCDATE";
            }
            else if (sumfieldtype == "本年累计")
            {
                fieldID = "ACCDATE>='" + fieldID1 + "-01' and ACCDATE<='" + fieldID1 + "-12'";
            }

            StringBuilder sqlBuilder = new StringBuilder();
            // Each side uses AMTDR or AMTCR when it is non-zero, and otherwise converts the
            // foreign amount at FCYEXRATE rounded to two places. For example, AMTDR 0, FCYDR 100
            // and FCYEXRATE 6.5 give DR 650.00. Lines where both sides end up zero are dropped by
            // the outer WHERE.
            if (strCURRENCY.Trim() == "综合本位币")
            {
                // BLC's CASE reads the subquery's DC, which is the line's own direction mapped to
                // 借/贷. SQL Server does not let a select list refer to its own aliases, so the DC
                // column returned alongside it is the account's direction from cw_accitems_gl.
                sqlBuilder.Append("select LINKACCID,GID,ORDNO,VKNO,VOUNO,VOUDATE,EXPLAN,EXPLAN2,DC=(SELECT top 1 DC FROM cw_accitems_gl WHERE GID=a.LINKGID),DR,CR,"
                    + "isnull((CASE WHEN DC='借' THEN (DR-CR) ELSE (CR-DR) END),0) as BLC,@USERID as [CREATEUSER],@CORPID as [CORPID] "
                    + "from (select GID,ORDNO,LINKACCID=(SELECT top 1 ACCID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + fieldID1 + "'),"
                    + "LINKGID=(SELECT top 1 GID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + fieldID1 + "'),"
                    + "VKNO,VOUNO,VOUDATE,(ACCYEAR+'-'+ACCMONTH) as ACCDATE,EXPLAN,2 as EXPLAN2,DC=(CASE WHEN DC='D' THEN '借' ELSE '贷' END),"
                    + "(case when isnull(AMTDR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYDR*FCYEXRATE,2)),0) else isnull(AMTDR,0) END) as DR,"
                    + "(case when isnull(AMTCR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYCR*FCYEXRATE,2)),0) else isnull(AMTCR,0) END) as CR "
                    + "from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1" + strWhere
                    + ") as a where (DR<>0 OR CR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like @ACCID + '%' and [YEAR]='" + fieldID1 + "') "
                    + strLinkWhere);
            }
            else if (strCURRENCY.Trim() == "RMB")
            {
                // The currency test maps every FCY other than USD to RMB, so "RMB" selects all
                // non-USD lines using their base amounts.
                sqlBuilder.Append("select LINKACCID,GID,ORDNO,VKNO,VOUNO,VOUDATE,EXPLAN,EXPLAN2,DC=(SELECT top 1 DC FROM cw_accitems_gl WHERE GID=a.LINKGID),DR,CR,BLC,"
                    + "@USERID as [CREATEUSER],@CORPID as [CORPID] "
                    + "from (select GID,ORDNO,LINKACCID=(SELECT top 1 ACCID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + fieldID1 + "'),"
                    + "LINKGID=(SELECT top 1 GID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + fieldID1 + "'),"
                    + "VKNO,VOUNO,VOUDATE,(ACCYEAR+'-'+ACCMONTH) as ACCDATE,EXPLAN,2 as EXPLAN2,DC=(CASE WHEN DC='D' THEN '借' ELSE '贷' END),"
                    + "AMTDR as DR,AMTCR as CR,isnull((CASE WHEN DC='D' THEN (AMTDR-AMTCR) ELSE (AMTCR-AMTDR) END),0) as BLC "
                    + "from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1 and (AMTDR<>0 OR AMTCR<>0)" + strWhere
                    + " and (case when FCY='USD' then FCY else 'RMB' end)=@CURRENCY"
                    + ") as a where LINKGID in (select GID from cw_accitems_gl where ACCID like @ACCID + '%' and [YEAR]='" + fieldID1 + "') "
                    + strLinkWhere);
            }
            else
            {
                // This branch uses foreign-currency amounts. The CASE only yields USD or RMB, so
                // only "USD" can match here; any other currency string returns no rows.
                sqlBuilder.Append("select LINKACCID,GID,ORDNO,VKNO,VOUNO,VOUDATE,EXPLAN,EXPLAN2,DC=(SELECT top 1 DC FROM cw_accitems_gl WHERE GID=a.LINKGID),DR,CR,BLC,"
                    + "@USERID as [CREATEUSER],@CORPID as [CORPID] "
                    + "from (select GID,ORDNO,LINKACCID=(SELECT top 1 ACCID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + fieldID1 + "'),"
                    + "LINKGID=(SELECT top 1 GID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + fieldID1 + "'),"
                    + "VKNO,VOUNO,VOUDATE,(ACCYEAR+'-'+ACCMONTH) as ACCDATE,EXPLAN,2 as EXPLAN2,DC=(CASE WHEN DC='D' THEN '借' ELSE '贷' END),"
                    + "FCYDR as DR,FCYCR as CR,isnull((CASE WHEN DC='D' THEN (FCYDR-FCYCR) ELSE (FCYCR-FCYDR) END),0) as BLC "
                    + "from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1 and (FCYDR<>0 OR FCYCR<>0)" + strWhere
                    + " and (case when FCY='USD' then FCY else 'RMB' end)=@CURRENCY"
                    + ") as a where LINKGID in (select GID from cw_accitems_gl where ACCID like @ACCID + '%' and [YEAR]='" + fieldID1 + "' )"
                    + strLinkWhere);
            }
            // Appended after the outer WHERE and any LINKACCID clause, so the date test applies to
            // the ACCDATE column of subquery a.
            if (!String.IsNullOrEmpty(fieldID))
            {
                sqlBuilder.Append(" and " + fieldID);
            }
            sqlBuilder.Append(" order by VOUDATE asc ");

            // Request and session values go in as parameters. Only the derived year and the
            // optional clauses above are spliced into the SQL text.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sqlBuilder.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid);
            db.AddInParameter(cmd, "@CORPID", DbType.String, companyid);
            db.AddInParameter(cmd, "@ACCID", DbType.String, strACCID ?? "");
            db.AddInParameter(cmd, "@ACCDATE", DbType.String, strACCDATE);
            db.AddInParameter(cmd, "@CURRENCY", DbType.String, strCURRENCY);
            db.AddInParameter(cmd, "@INQUIREFIELD", DbType.String, strInquireField ?? "");

            // Each row becomes an object with bare keys, followed by a comma. Every value,
            // including the DR and CR amounts, is written as an escaped quoted string.
            string strJson = "[";
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    strJson += "{";
                    strJson += "VOUDATE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["VOUDATE"]))
                        + "\",VKNO:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["VKNO"]))
                        + "\",VOUNO:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["VOUNO"]))
                        + "\",EXPLAN:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["EXPLAN"]))
                        + "\",DR:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["DR"]))
                        + "\",CR:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["CR"]))
                        + "\",DC:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["DC"])) + "\"";
                    strJson += "},";
                }
                reader.Close();
            }
            // Drops the comma after the last object. With no rows the text is still "[", so the
            // result is "[]".
            if (strJson.EndsWith(","))
            {
                strJson = strJson.Substring(0, strJson.Length - 1);
            }
            strJson += "]";
            return strJson;
        }
    }
}
