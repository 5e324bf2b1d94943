/*
 * Serves a general-ledger comparison report as JSON text. Each action checks the login session,
 * then builds SQL by joining escaped request values into queries on the ledger views, runs it
 * through the Enterprise Library Database or a stored procedure, and returns the serialized
 * result. GetObjList picks up to eleven comparison objects (accounts or auxiliary items) whose
 * aggregate is nonzero, and GetMonthList expands a month range. SumListData joins both into a
 * pivot with one row per month and one column per object. GetDataListDetail lists the voucher
 * lines behind one account and month. Each method escapes its own copies of the inputs, so callers
 * must pass raw values.
 */
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.RptCwGLDetailColumnCompare;
using CalbeRo.MvcShipping.Models.MonthDataSet;
using MonthDataSet = CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet;
using CalbeRo.MvcShipping.DAL.RptCwGLDetailColumnCompareDAL;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Data.Common;
using CalbeRo.EntityDA;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// Every action returns a ContentResult holding already-serialized text, so the client parses
    /// strings, not JsonResult payloads.
    /// </summary>
    [JsonRequestBehavior]
    public class RptCwGLDetailColumnCompareController : Controller
    {
        //
        // GET: /RptCwGLDetailColumnCompare/

        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// The rows come from RptCwGLDetailColumnCompareDAL.GetDataList, scoped by the session's
        /// user id, display name and company id, with the month bounds, sumfieldtype, condition and
        /// sort passed along.
        /// </summary>
        public ContentResult GetDataList(string condition,string sort, string printstr, string sumfieldtype, string startmonth, string endmonth)
        {
            // Convert.ToString turns a missing session entry into an empty string, so a missing
            // key and a blank key both count as a timeout. All five keys must be non-blank before
            // any query runs.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                // On timeout the reply is Success false with a message asking the user to log out
                // and log in again, and it carries no data.
                JsonResponse JsonResponse = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                ContentResult ContentResult = new ContentResult { Content = JsonConvert.Serialize(JsonResponse) };
                return ContentResult;
            }

            // The DAL receives the session values as plain strings read at this point, so a later
            // session change does not affect a running query.
            List<RptCwGLDetailColumnCompare> wList = RptCwGLDetailColumnCompareDAL.GetDataList(condition,sort, sumfieldtype, startmonth, endmonth, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            
            // The success reply always has the shape success, message, data, with data serialized
            // as an array of DAL rows.
            String Content = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = wList.ToList()
            });
            ContentResult Result = new ContentResult { Content = Content };
            return Result;
        }

        /// <summary>
        /// Returns the object list that SumListData turns into columns, so the client can build
        /// headers matching the pivot's "Z"-prefixed columns.
        /// </summary>
        public ContentResult GetObjListData(string OBJNAME,string sumfieldtype, string strACCDATEbgn, string strACCDATEend, string strCURRENCY, string strACCID, string strCustNAME, string strDeptName, string strSALE, string strITEMNAME, string strSubjectAccount, string acctype)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse JsonResponse = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                ContentResult ContentResult = new ContentResult { Content = JsonConvert.Serialize(JsonResponse) };
                return ContentResult;
            }

            // The arguments go through unescaped, because GetObjList escapes its own copies.
            List<MonthDataSet> wList = GetObjList(OBJNAME, sumfieldtype, strACCDATEbgn, strACCDATEend, strCURRENCY, strACCID, strCustNAME, strDeptName, strSALE, strITEMNAME, strSubjectAccount, acctype);
            String Content = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = wList.ToList()
            });
            ContentResult Result = new ContentResult { Content = Content };
            return Result;
        }

        /// <summary>
        /// 取得科目明细
        /// </summary>
        /// <param name="OBJNAME"></param>
        /// <param name="sumfieldtype"></param>
        /// <param name="strACCDATEbgn"></param>
        /// <param name="strACCDATEend"></param>
        /// <param name="strCURRENCY"></param>
        /// <param name="strACCID"></param>
        /// <param name="strCustNAME"></param>
        /// <param name="strDeptName"></param>
        /// <param name="strSALE"></param>
        /// <param name="strITEMNAME"></param>
        /// <param name="strSubjectAccount"></param>
        /// <returns></returns>
        public static List<MonthDataSet> GetObjList(string OBJNAME, string sumfieldtype, string strACCDATEbgn, string strACCDATEend, string strCURRENCY, string strACCID, string strCustNAME, string strDeptName, string strSALE, string strITEMNAME, string strSubjectAccount, string acctype)
        {
            // Escaping doubles single quotes. Reassigning the parameters only changes this
            // method's copies. OBJNAME, sumfieldtype, strCURRENCY, strSubjectAccount and acctype
            // are only compared, never placed in the SQL, so they are left as they are.
            strACCDATEbgn = SqlEscape(strACCDATEbgn);
            strACCDATEend = SqlEscape(strACCDATEend);
            strACCID = SqlEscape(strACCID);
            strCustNAME = SqlEscape(strCustNAME);
            strDeptName = SqlEscape(strDeptName);
            strSALE = SqlEscape(strSALE);
            strITEMNAME = SqlEscape(strITEMNAME);

            // strACCDATEbgn must be "yyyy-MM": "2024-03" becomes "2024-03-01" and gives ACCYEAR
            // "2024". Rows must also match that year, so an end month in a later year adds nothing
            // past the start year.
            string ACCYEAR = DateTime.Parse(strACCDATEbgn + "-01").Year.ToString();
            // Both month bounds are inclusive and are compared as text against ACCDATE.
            string strWhere = " and ACCYEAR='" + ACCYEAR + "' and ACCDATE>='" + strACCDATEbgn + "' and ACCDATE<='" + strACCDATEend + "'";
            string strVOUCHER = "";
            // For profit-and-loss accounts (ACCATTRIBUTE '损益') the value is the sum on the
            // account's side: the debit sum when DC is '借', the credit sum otherwise. Every other
            // account uses the balance sum. "本期合计" reads the current-period columns; any other
            // value reads the LAST columns.
            if (sumfieldtype.Trim() == "本期合计")
            {
                // The currency picks the column family: "综合本位币" reads QTY columns, "RMB" reads AMT
                // columns, and any other value reads FCY columns.
                if (strCURRENCY.Trim() == "综合本位币")
                {
                    strVOUCHER = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(QTYDR) else sum(QTYCR) end) ELSE sum(QTYBLC) END) as OBJNUM";
                }
                else if (strCURRENCY.Trim() == "RMB")
                {
                    strVOUCHER = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(AMTDR) else sum(AMTCR) end) ELSE sum(AMTBLC) END) as OBJNUM";
                }
                else
                {
                    strVOUCHER = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(FCYDR) else sum(FCYCR) end) ELSE sum(FCYBLC) END) as OBJNUM";
                }
            }
            else
            { 
                if (strCURRENCY.Trim() == "综合本位币")
                {
                    strVOUCHER = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(QTYLASTDR) else sum(QTYLASTCR) end) ELSE sum(QTYLASTBLC) END) as OBJNUM";
                }
                else if (strCURRENCY.Trim() == "RMB")
                {
                    strVOUCHER = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(AMTLASTDR) else sum(AMTLASTCR) end) ELSE sum(AMTLASTBLC) END) as OBJNUM";
                }
                else
                {
                    strVOUCHER = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(FCYLASTDR) else sum(FCYLASTCR) end) ELSE sum(FCYLASTBLC) END) as OBJNUM";
                }
            }
            // strORDER is appended to the GROUP BY, not to an ORDER BY. This puts the column that
            // feeds OBJNAME into the grouping, which the select list needs.
            string strORDER = "";
            // With acctype "1" the objects are account names.
            if (acctype.Trim() == "1")
            {
                if (!string.IsNullOrEmpty(strACCID))
                {
                    if (OBJNAME.Trim() == "对比")
                    {
                        // Compare mode lists only sub-accounts. For example, strACCID "6601"
                        // matches "660101" and "660102" but excludes "6601" itself.
                        strWhere = strWhere + " and ACCID like '" + strACCID + "%' and ACCID<>'" + strACCID + "'";
                    }
                    else
                    {
                        // Outside compare mode the single account with that exact code is used.
                        strWhere = strWhere + " and ACCID='" + strACCID + "'";
                    }
                }
                strVOUCHER += ",ACCNAME as OBJNAME";
                strORDER = ",ACCNAME";
            }
            else
            {
                if (!string.IsNullOrEmpty(strACCID))
                {
                    if (OBJNAME.Trim() == "对比")
                    {
                        // This prefix match keeps the account itself, unlike the acctype "1"
                        // branch. The objects then come from one auxiliary column chosen by
                        // strSubjectAccount.
                        strWhere = strWhere + " and ACCID like '" + strACCID + "%'";
                        if (!string.IsNullOrEmpty(strSubjectAccount))
                        {
                            if (strSubjectAccount.Trim() == "客户")
                            {
                                // Blank customer values are excluded so every object has a name. A
                                // given strCustNAME narrows the list to that one customer.
                                strWhere += " and CORPACC<>''";
                                if (!string.IsNullOrEmpty(strCustNAME))
                                {
                                    strWhere = strWhere + " and CORPACC='" + strCustNAME + "'";
                                }
                                strVOUCHER += ",CORPACC as OBJNAME";
                                strORDER = ",CORPACC";
                            }
                            else if (strSubjectAccount.Trim() == "部门")
                            {
                                // Same pattern as the customer branch, using the department column
                                // and strDeptName.
                                strWhere += " and DEPTACC<>''";
                                if (!string.IsNullOrEmpty(strDeptName))
                                {
                                    strWhere = strWhere + " and DEPTACC='" + strDeptName + "'";
                                }
                                strVOUCHER += ",DEPTACC as OBJNAME";
                                strORDER = ",DEPTACC";
                            }
                            else if (strSubjectAccount.Trim() == "人员")
                            {
                                // Same pattern, using the staff column and strSALE.
                                strWhere += " and EMPLACC<>''";
                                if (!string.IsNullOrEmpty(strSALE))
                                {
                                    strWhere = strWhere + " and EMPLACC='" + strSALE + "'";
                                }
                                strVOUCHER += ",EMPLACC as OBJNAME";
                                strORDER = ",EMPLACC";
                            }
                            else if (strSubjectAccount.Trim() == "项目")
                            {
                                // Same pattern, using the project column and strITEMNAME.
                                strWhere += " and ITEMACC<>''";
                                if (!string.IsNullOrEmpty(strITEMNAME))
                                {
                                    strWhere = strWhere + " and ITEMACC='" + strITEMNAME + "'";
                                }
                                strVOUCHER += ",ITEMACC as OBJNAME";
                                strORDER = ",ITEMACC";
                            }
                        }
                    }
                    else
                    {
                        // Without compare mode, one account gives one object, named by ACCNAME.
                        strVOUCHER += ",ACCNAME as OBJNAME";
                        strORDER = ",ACCNAME";
                        strWhere = strWhere + " and ACCID='" + strACCID + "'";
                    }
                }
            }

            StringBuilder strSql = new StringBuilder();
            // The inner query groups by ACCATTRIBUTE and DC so the CASE can test them per group.
            // The outer query drops zero totals and orders by ACCID, so the column order follows
            // account codes.
            strSql.Append("select OBJNAME, OBJNUM,ACCID from (SELECT "+ strVOUCHER + ",ACCID from VW_cw_genleg_accitems_gl where 1=1" + strWhere + " group BY ACCATTRIBUTE,DC,ACCID,ACCNAME" + strORDER + ") as a where OBJNUM<>0 order by ACCID");
            Database db = DatabaseFactory.CreateDatabase();

            List<MonthDataSet> wList = new List<MonthDataSet>();
            // The using block disposes the reader even if reading throws.
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {

                int n = 1;
                // Reading stops after eleven rows (n runs 1 to 11) even when more remain, so
                // SumListData never builds more than eleven object columns. MONTHNO numbers the
                // objects from 1.
                while (dataReader.Read() && n < 12)
                {
                    MonthDataSet wSV = new MonthDataSet();

                    // All spaces are removed from each name. SumListData uses the result both in a
                    // column alias and as the value it filters on.
                    wSV.MONTHNAME = Convert.ToString(dataReader["OBJNAME"]).Replace(" ", "");
                    wSV.MONTHNO = n;

                    wList.Add(wSV);
                    n++;
                }

                dataReader.Close();
            }
            return wList;
        }


        /// <summary>
        /// 取得科目年数据合计
        /// </summary>
        /// <param name="OBJNAME"></param>
        /// <param name="sumfieldtype"></param>
        /// <param name="strACCDATEbgn"></param>
        /// <param name="strACCDATEend"></param>
        /// <param name="strCURRENCY"></param>
        /// <param name="strACCID"></param>
        /// <param name="strCustNAME"></param>
        /// <param name="strDeptName"></param>
        /// <param name="strSALE"></param>
        /// <param name="strITEMNAME"></param>
        /// <param name="strSubjectAccount"></param>
        /// <returns></returns>
        public ContentResult SumListData(string OBJNAME, string sumfieldtype, string strACCDATEbgn, string strACCDATEend, string strCURRENCY, string strACCID, string strCustNAME, string strDeptName, string strSALE, string strITEMNAME, string strSubjectAccount, string acctype)
        {
            // Same login check as the other actions.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse JsonResponse = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                ContentResult ContentResult = new ContentResult { Content = JsonConvert.Serialize(JsonResponse) };
                return ContentResult;
            }

            // GetMonthList needs full "yyyy-MM-dd" dates, so "-01" is appended: "2024-03" becomes
            // "2024-03-01".
            List<MonthDataSet> wList = GetMonthList(strACCDATEbgn + "-01", strACCDATEend + "-01");
            // This call comes before the local escaping so GetObjList gets raw values and escapes
            // them once itself. Moving it below the escaping would double every quote.
            List<MonthDataSet> wColList = GetObjList(OBJNAME, sumfieldtype, strACCDATEbgn, strACCDATEend, strCURRENCY, strACCID, strCustNAME, strDeptName, strSALE, strITEMNAME, strSubjectAccount, acctype);

            strACCDATEbgn = SqlEscape(strACCDATEbgn);
            strACCDATEend = SqlEscape(strACCDATEend);
            strACCID = SqlEscape(strACCID);
            strCustNAME = SqlEscape(strCustNAME);
            strDeptName = SqlEscape(strDeptName);
            strSALE = SqlEscape(strSALE);
            strITEMNAME = SqlEscape(strITEMNAME);

            // The year and range filters must stay the same as in GetObjList, or the columns would
            // be computed over different rows than those that chose them.
            string ACCYEAR = DateTime.Parse(strACCDATEbgn + "-01").Year.ToString();
            string strWhere = " and ACCYEAR='" + ACCYEAR + "' and ACCDATE>='" + strACCDATEbgn + "' and ACCDATE<='" + strACCDATEend + "'";
            string strVOUCHER = "";
            // This aggregate repeats the one in GetObjList. Both copies must change together, or
            // the pivot values would stop matching the objects that were selected by nonzero
            // totals.
            if (sumfieldtype.Trim() == "本期合计")
            {
                if (strCURRENCY.Trim() == "综合本位币")
                {
                    strVOUCHER = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(QTYDR) else sum(QTYCR) end) ELSE sum(QTYBLC) END) as OBJNUM";
                }
                else if (strCURRENCY.Trim() == "RMB")
                {
                    strVOUCHER = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(AMTDR) else sum(AMTCR) end) ELSE sum(AMTBLC) END) as OBJNUM";
                }
                else
                {
                    strVOUCHER = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(FCYDR) else sum(FCYCR) end) ELSE sum(FCYBLC) END) as OBJNUM";
                }
            }
            else
            { 
                if (strCURRENCY.Trim() == "综合本位币")
                {
                    strVOUCHER = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(QTYLASTDR) else sum(QTYLASTCR) end) ELSE sum(QTYLASTBLC) END) as OBJNUM";
                }
                else if (strCURRENCY.Trim() == "RMB")
                {
                    strVOUCHER = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(AMTLASTDR) else sum(AMTLASTCR) end) ELSE sum(AMTLASTBLC) END) as OBJNUM";
                }
                else
                {
                    strVOUCHER = "(case when ACCATTRIBUTE='损益' THEN (case when DC='借' then sum(FCYLASTDR) else sum(FCYLASTCR) end) ELSE sum(FCYLASTBLC) END) as OBJNUM";
                }
            }
            // strfield names the column that each pivot subquery compares with an object name. For
            // the same inputs it must be the column GetObjList exposed as OBJNAME.
            string strfield = "";
            string strORDER = "";
            if (acctype.Trim() == "1")
            {
                if (!string.IsNullOrEmpty(strACCID))
                {
                    if (OBJNAME.Trim() == "对比")
                    {
                        strWhere = strWhere + "and ACCID like '" + strACCID + "%' and ACCID<>'" + strACCID + "'";
                    }
                    else
                    {
                        strWhere = strWhere + "and ACCID='" + strACCID + "'";
                    }
                }
                strORDER = ",ACCNAME";
                strfield = "ACCNAME";
            }
            else
            {
                if (!string.IsNullOrEmpty(strACCID))
                {
                    if (OBJNAME.Trim() == "对比")
                    {
                        strWhere = strWhere + "and ACCID like '" + strACCID + "%'";
                        if (!string.IsNullOrEmpty(strSubjectAccount))
                        {
                            if (strSubjectAccount.Trim() == "客户")
                            {
                                strWhere += " and CORPACC<>''";
                                if (!string.IsNullOrEmpty(strCustNAME))
                                {
                                    strWhere = strWhere + "and CORPACC='" + strCustNAME + "'";
                                }
                                strORDER = ",CORPACC";
                                strfield = "CORPACC";
                            }
                            else if (strSubjectAccount.Trim() == "部门")
                            {
                                strWhere += " and DEPTACC<>''";
                                if (!string.IsNullOrEmpty(strDeptName))
                                {
                                    strWhere = strWhere + "and DEPTACC='" + strDeptName + "'";
                                }
                                strORDER = ",DEPTACC";
                                strfield = "DEPTACC";
                            }
                            else if (strSubjectAccount.Trim() == "人员")
                            {
                                strWhere += " and EMPLACC<>''";
                                if (!string.IsNullOrEmpty(strSALE))
                                {
                                    strWhere = strWhere + "and EMPLACC='" + strSALE + "'";
                                }
                                strORDER = ",EMPLACC";
                                strfield = "EMPLACC";
                            }
                            else if (strSubjectAccount.Trim() == "项目")
                            {
                                strWhere += " and ITEMACC<>''";
                                if (!string.IsNullOrEmpty(strITEMNAME))
                                {
                                    strWhere = strWhere + "and ITEMACC='" + strITEMNAME + "'";
                                }
                                strORDER = ",ITEMACC";
                                strfield = "ITEMACC";
                            }
                        }
                    }
                    else
                    {
                        strORDER = ",ACCNAME";
                        strfield = "ACCNAME";
                        strWhere = strWhere + "and ACCID='" + strACCID + "'";
                    }
                }
            }

            StringBuilder strSql = new StringBuilder();
            // The outer query gives one output row per ACCDATE, and that row's ACCDATE drives
            // every correlated column subquery.
            strSql.Append("SELECT ACCDATE as MONTHNAME");
            foreach (var k in wColList)
            {
                // Each object becomes a column "Z"+name. Its value comes from a subquery limited
                // to the outer row's ACCDATE, that object's strfield value and the same filters.
                // For example, objects "Sales" and "Admin" give columns ZSales and ZAdmin. The
                // name is placed as is in the alias and escaped in the filter literal.
                strSql.Append(",Z"+k.MONTHNAME + "=(SELECT " + strVOUCHER + " FROM VW_cw_genleg_accitems_gl where 1=1 and ACCDATE=a.ACCDATE and "+strfield+"='"+SqlEscape(k.MONTHNAME)+"'" + strWhere + " group BY ACCATTRIBUTE,DC,ACCDATE,ACCID" + strORDER + ")");
            }
            // The outer query also groups by ACCATTRIBUTE and DC, so one ACCDATE can appear in
            // more than one row when the matching accounts differ in attribute or side.
            strSql.Append(" FROM VW_cw_genleg_accitems_gl as a where 1=1" + strWhere + " group BY ACCATTRIBUTE,DC,ACCDATE order by ACCDATE");


            // The whole SQL text goes as one string parameter @sSQL to the stored procedure
            // sMsExesqlQry.
            List<CustomDbParamter> dbParamters = new List<CustomDbParamter>();
            CustomDbParamter dbParamter;
            dbParamter = new CustomDbParamter();
            dbParamter.ParameterName = "@sSQL";
            dbParamter.DbType = DbType.String;
            dbParamter.Direction = ParameterDirection.Input;
            dbParamter.Value = strSql.ToString();
            dbParamters.Add(dbParamter);

            // "Result_Set" names the returned table, and RptHelper looks it up by that same name.
            DBDataSetResult dataSetResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", dbParamters, "Result_Set");

            // RptHelper shapes the data set into the report's JSON text, which is returned
            // unchanged.
            string ssResult = RptHelper.GetRptJsonResult(0, 2000, dataSetResult, "Result_Set", true, null, "");
            ContentResult Result = new ContentResult { Content = ssResult };
            return Result;
        }

        /// <summary>
        /// 取得期间
        /// </summary>
        /// <param name="startmonth"></param>
        /// <param name="endmonth"></param>
        /// <returns></returns>
        public ContentResult GetMonthsData(string startmonth, string endmonth)
        {
            // Start and end pass through unchanged, so the client must send full "yyyy-MM-dd"
            // dates here.
            List<MonthDataSet> wList = GetMonthList(startmonth, endmonth);
            String Content = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = wList.ToList()
            });
            ContentResult Result = new ContentResult { Content = Content };
            return Result;
        }

        /// <summary>
        /// 取得个数月份
        /// </summary>
        /// <param name="startmonth"></param>
        /// <param name="endmonth"></param>
        /// <returns></returns>
        public static List<MonthDataSet> GetMonthList(string startmonth, string endmonth)
        {
            // Months are counted as year*12+month for each end. "2023-11-01" to "2024-02-01" gives
            // 24287 and 24290, so n = 4 (Nov, Dec, Jan, Feb). An end before the start makes n zero
            // or less and the list empty. Parts that are not numbers make Convert.ToInt16 throw.
            string[] startArr = startmonth.Split('-');
            string[] endArr = endmonth.Split('-');
            int check1 = Convert.ToInt16(startArr[0]) * 12 + Convert.ToInt16(startArr[1]);
            int check2 = Convert.ToInt16(endArr[0]) * 12 + Convert.ToInt16(endArr[1]);
            int n = (check2 - check1) + 1;
            // ParseExact needs the exact "yyyy-MM-dd" form. AddMonths then moves the date forward
            // one month per pass, starting from the first date.
            DateTime StartDate = DateTime.ParseExact(startmonth, "yyyy-MM-dd", System.Globalization.CultureInfo.CurrentCulture);
            List<MonthDataSet> wList = new List<MonthDataSet>();
            string stmonth = "";
            for (int i = 0; i < n; i++)
            {
                MonthDataSet wSV = new MonthDataSet();
                // MONTHNAME is the display label "yyyy年MM月". MONTHNO starts at 0 here, while
                // GetObjList numbers from 1.
                wSV.MONTHNAME = StartDate.ToString("yyyy年MM月");
                wSV.MONTHNO = i;
                // The month is zero-padded so MONTHFIELDNAME is always "yyyy/MM", for example
                // "2024/02".
                stmonth = StartDate.Month.ToString();
                if (stmonth.Length == 1) stmonth = "0" + stmonth;
                wSV.MONTHFIELDNAME = StartDate.Year.ToString() + "/" + stmonth;
                wList.Add(wSV);
                StartDate = StartDate.AddMonths(1);
            }
            return wList;
        }

        /// <summary>
        /// 取得科目期间数据
        /// </summary>
        /// <param name="adjest"></param>
        /// <param name="isAnalyze"></param>
        /// <param name="strACCDATE"></param>
        /// <param name="strCURRENCY"></param>
        /// <param name="strACCID"></param>
        /// <param name="strInquireClass"></param>
        /// <param name="strInquireField"></param>
        /// <param name="sumfieldtype"></param>
        /// <param name="acctype"></param>
        /// <returns></returns>
        public string GetDataListDetail(int adjest, bool isAnalyze,string strACCDATE, string strCURRENCY, string strACCID, string strInquireClass, string strInquireField,string sumfieldtype, string acctype)
        {
            // pds runs the scalar count queries through GetStrSQL, which reads the "inum" column.
            T_ALL_DA pds = new T_ALL_DA();

            // strInquireClass is not escaped because it is only compared in the switch and never
            // placed in SQL.
            strACCDATE = SqlEscape(strACCDATE);
            strCURRENCY = SqlEscape(strCURRENCY);
            strACCID = SqlEscape(strACCID);
            strInquireField = SqlEscape(strInquireField);

            string sqlWhere = "";
            // strACCDATE is a single "yyyy-MM" month. Its year limits the account lookups, and the
            // month itself bounds the final filter.
            string ACCYEAR = DateTime.Parse(strACCDATE + "-01").Year.ToString();
            string v_wheretrr3 = "";
            string classCondition = "";
            string classField = "";
            string USERID = Convert.ToString(Session["USERID"]);
            string corpid = Convert.ToString(Session["COMPANYID"]);

            // Every assigning branch copies strInquireClass. With isAnalyze only adjest 1 does so;
            // without it, adjest 0, 1 or 2 do. Any other pair leaves classField empty, which leads
            // to the default case.
            if (isAnalyze)
            {
                //科目对比中的客戶,部門,人员,项目
                if (adjest == 1)
                {
                    classField = strInquireClass;
                }
            }
            else
            {
                if (adjest == 1)
                {
                    classField = strInquireClass;
                }
                else if (adjest == 2 || adjest == 0)//下钻界面
                {
                    classField = strInquireClass;
                }
            }

            sqlWhere = "";
            string str1= "";
            // Auxiliary classes narrow voucher lines through str1 in the inner query. Any other
            // class narrows by linked account through classCondition in the outer query.
            switch (classField)//判断要查询的字段
            {
                case "客户":
                case "部门":
                case "人员":
                case "项目":
                    if (adjest == 1 || adjest == 0)
                    {
                        //判断该科目是否末级科目
                        v_wheretrr3 = v_wheretrr3 + " and [YEAR]='" + ACCYEAR + "'";
                        // The count covers every account row whose parent GID is an account row of
                        // ACCYEAR. Only a count of zero adds the ACCNAME filter.
                        string strSQL = "select COUNT(*) as inum from cw_accitems_gl where PACCGID in (select GID from cw_accitems_gl where 1=1" + v_wheretrr3 + ")";

                        int num = int.Parse(pds.GetStrSQL("inum", strSQL));
                        if (num == 0)
                        {
                            if (!string.IsNullOrEmpty(strInquireField))
                            {
                                str1 = " and ACCNAME='" + strInquireField + "'";
                            }
                        }
                    }
                    else if (adjest == 2)
                    {
                        if (classField == "客户")
                        {
                            // In drill-down (adjest 2) the filter uses the voucher view's own name
                            // column for the class. Any class other than the first three maps to
                            // ITEMNAME, and only "项目" can reach it.
                            str1 = " and CUSTOMERNAME='" + strInquireField + "'";
                        }
                        else if (classField == "部门")
                        {
                            str1 = " and DEPTNAME='" + strInquireField + "'";
                        }
                        else if (classField == "人员")
                        {
                            str1 = " and SALE='" + strInquireField + "'";
                        }
                        else
                        {
                            str1 = " and ITEMNAME='" + strInquireField + "'";
                        }
                    }
                    
                    break;
                default:
                    // With an empty strInquireField no account-name condition is added, so all
                    // accounts under strACCID stay in.
                    if (!string.IsNullOrEmpty(strInquireField))
                    {
                        //判断该科目是否末级科目
                        v_wheretrr3 = v_wheretrr3 + " and [YEAR]='" + ACCYEAR + "'";
                        string strSQL = "select COUNT(*) as inum from cw_accitems_gl where PACCGID in (select GID from cw_accitems_gl where 1=1" + v_wheretrr3 + ")";
                        int num = int.Parse(pds.GetStrSQL("inum", strSQL));
                        // A count above zero matches the named account's code as a prefix, which
                        // also takes in its descendants. A count of zero needs an exact code. "top
                        // 1" picks one account when names repeat.
                        if (num > 0)
                        {
                            classCondition = " and LINKACCID like (select top 1 ACCID from cw_accitems_gl where ACCNAME='" + strInquireField + "')+'%'";
                        }
                        else
                        {
                            classCondition = " and LINKACCID = (select top 1 ACCID from cw_accitems_gl where ACCNAME='" + strInquireField + "')";                            
                        }
                    }
                    break;
            }

            // Lower and upper bounds are the same value, so exactly one accounting month is
            // returned. It is matched against ACCDATE, built in the inner query as
            // ACCYEAR+'-'+ACCMONTH.
            sqlWhere = "ACCDATE>='" + strACCDATE + "' and ACCDATE<='" + strACCDATE + "'";
            StringBuilder strsql = new StringBuilder();
            if (strCURRENCY.Trim() == "综合本位币")
            {
                //综合本位币
                strsql.Append("select LINKACCID,GID,ORDNO,VKNO,VOUNO,VOUDATE,EXPLAN,EXPLAN2,DC=(SELECT top 1 DC FROM cw_accitems_gl WHERE GID=a.LINKGID),DR,CR,isnull((CASE WHEN DC='借' THEN (DR-CR) ELSE (CR-DR) END),0) as BLC,'" + USERID + "' as [CREATEUSER],'" + corpid + "' as [CORPID] from (select GID,ORDNO,LINKACCID=(SELECT top 1 ACCID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + ACCYEAR + "'),LINKGID=(SELECT top 1 GID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + ACCYEAR + "'),VKNO,VOUNO,VOUDATE,(ACCYEAR+'-'+ACCMONTH) as ACCDATE,EXPLAN,2 as EXPLAN2,DC=(CASE WHEN DC='D' THEN '借' ELSE '贷' END),(case when isnull(AMTDR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYDR*FCYEXRATE,2)),0) else isnull(AMTDR,0) END) as DR,(case when isnull(AMTCR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYCR*FCYEXRATE,2)),0) else isnull(AMTCR,0) END) as CR from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1" + str1 + ") as a where (DR<>0 OR CR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "%' and [YEAR]='" + ACCYEAR + "') "+classCondition);
                if(!string.IsNullOrEmpty(sqlWhere))
                {
                    strsql.Append(" and " + sqlWhere);
                }
                strsql.Append("order by VOUDATE asc ");
            }
            else if (strCURRENCY.Trim() == "RMB")
            {
                //RMB
                strsql.Append("select LINKACCID,GID,ORDNO,VKNO,VOUNO,VOUDATE,EXPLAN,EXPLAN2,DC=(SELECT top 1 DC FROM cw_accitems_gl WHERE GID=a.LINKGID),DR,CR,BLC,'" + USERID + "' as [CREATEUSER],'" + corpid + "' as [CORPID] from (select GID,ORDNO,LINKACCID=(SELECT top 1 ACCID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + ACCYEAR + "'),LINKGID=(SELECT top 1 GID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + ACCYEAR + "'),VKNO,VOUNO,VOUDATE,(ACCYEAR+'-'+ACCMONTH) as ACCDATE,EXPLAN,2 as EXPLAN2,DC=(CASE WHEN DC='D' THEN '借' ELSE '贷' END),AMTDR as DR,AMTCR as CR,isnull((CASE WHEN DC='D' THEN (AMTDR-AMTCR) ELSE (AMTCR-AMTDR) END),0) as BLC from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1 and (AMTDR<>0 OR AMTCR<>0)" + str1 + " and (case when FCY='USD' then FCY else 'RMB' end)='" + strCURRENCY + "') as a where LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "%' and [YEAR]='" + ACCYEAR + "') " + classCondition);
                if (!string.IsNullOrEmpty(sqlWhere))
                {
                    strsql.Append(" and " + sqlWhere);
                }
                strsql.Append("order by VOUDATE asc ");
            }
            else
            {
                // Foreign FCY amounts are used. The CASE yields only 'USD' or 'RMB', and "RMB" is
                // handled above, so in this branch lines match only when strCURRENCY is "USD".
                strsql.Append("select LINKACCID,GID,ORDNO,VKNO,VOUNO,VOUDATE,EXPLAN,EXPLAN2,DC=(SELECT top 1 DC FROM cw_accitems_gl WHERE GID=a.LINKGID),DR,CR,BLC,'" + USERID + "' as [CREATEUSER],'" + corpid + "' as [CORPID] from (select GID,ORDNO,LINKACCID=(SELECT top 1 ACCID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + ACCYEAR + "'),LINKGID=(SELECT top 1 GID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + ACCYEAR + "'),VKNO,VOUNO,VOUDATE,(ACCYEAR+'-'+ACCMONTH) as ACCDATE,EXPLAN,2 as EXPLAN2,DC=(CASE WHEN DC='D' THEN '借' ELSE '贷' END),FCYDR as DR,FCYCR as CR,isnull((CASE WHEN DC='D' THEN (FCYDR-FCYCR) ELSE (FCYCR-FCYDR) END),0) as BLC from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1 and (FCYDR<>0 OR FCYCR<>0)" + str1 + " and (case when FCY='USD' then FCY else 'RMB' end)='" + strCURRENCY + "') as a where LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "%' and [YEAR]='" + ACCYEAR + "' )" + classCondition);
                if (!string.IsNullOrEmpty(sqlWhere))
                {
                    strsql.Append(" and " + sqlWhere);
                }
                strsql.Append("order by VOUDATE asc ");
            }
            Database oDb = DatabaseFactory.CreateDatabase();
            string ExpResult = string.Empty;

            // The array is built by hand, with unquoted keys. VKNO, VOUNO and EXPLAN go through
            // JavaScriptStringEncode, while VOUDATE, DR, CR and DC are written as they are.
            ExpResult = "[";
            using (IDataReader dr = oDb.ExecuteReader(CommandType.Text, strsql.ToString()))
            {
                while (dr.Read())
                {
                    ExpResult += "{";
                    ExpResult += "VOUDATE:\"" + Convert.ToString(dr["VOUDATE"]) + "\",VKNO:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["VKNO"])) + "\",VOUNO:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["VOUNO"])) + "\",EXPLAN:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["EXPLAN"])) + "\",DR:\"" + Convert.ToString(dr["DR"]) + "\",CR:\"" + Convert.ToString(dr["CR"]) + "\",DC:\"" + Convert.ToString(dr["DC"]) + "\"";
                    ExpResult += "},";
                }
                dr.Close();
            }
            // Removes the comma after the last object. With no rows the result is "[]".
            if (ExpResult.EndsWith(","))
            {
                ExpResult = ExpResult.Substring(0, ExpResult.Length - 1);
            }
            ExpResult += "]";
            return ExpResult;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal. Null
        /// comes back as null, so the IsNullOrEmpty checks after escaping still behave as on the
        /// raw input.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
