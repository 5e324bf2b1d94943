/*
 * Builds the report queries behind the profit-share screen over the v_op_bill view and returns
 * their results as text. GetCompareLaneTEUInfoList lists lane bills with their TEU, adds a TEU
 * total over the same filters, and returns the rows as an array literal. SumListData totals
 * profit, unsettled debit or TEU per chosen bill column, after narrowing the caller's condition by
 * the data range that GetRangDAStr derives from the session user. GetRangDAStr reads the user's
 * visible range and turns it into a SQL fragment, inlining values through SqlText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Comm;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.RptMng.Models;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.MvcShipping.Models;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public partial class MsRptOpProfitPerCentController : Controller
    {

        /// <summary>
        /// Appends each filter only when its value is non-empty and is neither the text "undefined"
        /// nor "null". Every filter is written twice, once inside the TEU total subquery and once
        /// in the outer WHERE.
        /// </summary>
        private string GetCompareLaneTEUInfoList(string companyID, string objName, string strOPLB,
            string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL,
            string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            StringBuilder strSQL = new StringBuilder();

            // Fixed at "1=1", so the later append always adds a condition that is always true.
            string strAddWhere1 = "1=1";
            // Turns nulls into "" so the guards below compare strings. objName is left as it is
            // and has its own guard.
            strOPLB = strOPLB ?? ""; strBSTYPE = strBSTYPE ?? ""; strSALES = strSALES ?? ""; strOP = strOP ?? ""; strCUSTOMER = strCUSTOMER ?? "";
            strBSSOURCE = strBSSOURCE ?? ""; strBSSOURCEDETAIL = strBSSOURCEDETAIL ?? ""; strVESSEL = strVESSEL ?? ""; strVOYNO = strVOYNO ?? "";
            strEXPDATEBGN = strEXPDATEBGN ?? ""; strEXPDATEEND = strEXPDATEEND ?? ""; strETDDATEBGN = strETDDATEBGN ?? ""; strETDDATEEND = strETDDATEEND ?? "";
            strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            
            // Style 111 gives yyyy/mm/dd, so the first 10 characters are the whole date, not a
            // month, and sorting on them is chronological.
            strSQL.AppendLine("select SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10) MONTHNAME,MBLNO,  ");
            strSQL.AppendLine("CUSTOMERNAME, ");
            strSQL.AppendLine("CNTRTOTAL, ");
            strSQL.AppendLine("PORTDISCHARGE, ");
            strSQL.AppendLine("OP, ");
            strSQL.AppendLine("SALE, ");
            strSQL.AppendLine("BSSOURCE, ");
            strSQL.AppendLine("BSTYPE, ");
            strSQL.AppendLine("LANE,  ");
            strSQL.AppendLine("TEU,  ");
            strSQL.AppendLine("INPUTBY, ");
            // This subquery does not refer to the outer row, so every row carries the same total
            // for the whole filter set. Its conditions must match the outer WHERE, or the total
            // will cover different bills than the rows listed.
            strSQL.AppendLine("(select SUM(TEU) from v_op_bill ");
            strSQL.AppendLine("where LANE is not NULL ");
            strSQL.AppendLine("and TEU is not NULL and TEU<>'' ");

            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                strSQL.AppendLine("and OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                // The end bound is joined in SQL to a time of 23:59:59, so a date-only end value
                // includes the whole of that day.
                strSQL.AppendLine("and OPDATE<=@EXPDATEEND+' 23:59:59'");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                strSQL.AppendLine("and ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                strSQL.AppendLine("and ETD<=@ETDDATEEND+' 23:59:59'");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSQL.AppendLine("and ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSQL.AppendLine("and ACCDATE<=@ACCDATEEND+' 23:59:59'");
            }

            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                strSQL.AppendLine("and CUSTOMERNAME=@CUSTOMER");
            }

            // An empty objName passes this guard, unlike the other filters, so it restricts LANE
            // to an empty value.
            if (objName != "undefined" && objName != "null" && objName != null)
            {
                strSQL.AppendLine("and LANE=@OBJNAME");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                strSQL.AppendLine("and SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                strSQL.AppendLine("and OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSQL.AppendLine("and BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                strSQL.AppendLine("and OPLB=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                strSQL.AppendLine("and VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                strSQL.AppendLine("and VOYNO=@VOYNO");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSQL.AppendLine("and BSSOURCE=@BSSOURCE");

            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                strSQL.AppendLine("and BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            // Closes the total subquery. Everything after this builds the outer row query.
            strSQL.AppendLine(") as TEUAMOUNT ");
            strSQL.AppendLine("from v_op_bill ");
            strSQL.AppendLine("where LANE is not NULL ");
            strSQL.AppendLine("and TEU is not NULL and TEU<>'' ");

            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                strSQL.AppendLine("and OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                strSQL.AppendLine("and OPDATE<=@EXPDATEEND+' 23:59:59'");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                strSQL.AppendLine("and ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                strSQL.AppendLine("and ETD<=@ETDDATEEND+' 23:59:59'");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSQL.AppendLine("and ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSQL.AppendLine("and ACCDATE<=@ACCDATEEND+' 23:59:59'");
            }

            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                strSQL.AppendLine("and CUSTOMERNAME=@CUSTOMER");
            }

            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                strSQL.AppendLine("and SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                strSQL.AppendLine("and OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSQL.AppendLine("and BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                strSQL.AppendLine("and OPLB=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                strSQL.AppendLine("and VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                strSQL.AppendLine("and VOYNO=@VOYNO");
            }
            // Same test as the subquery's LANE guard, written in a different order, so both blocks
            // add or skip the LANE filter together.
            if (objName != "undefined" && objName != null && objName != "null")
            {
                strSQL.AppendLine("and LANE=@OBJNAME ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSQL.AppendLine("and BSSOURCE=@BSSOURCE");

            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                strSQL.AppendLine("and BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            if (!string.IsNullOrEmpty(strAddWhere1))
            {
                strSQL.AppendLine("and " + strAddWhere1);
            }
            // Within one day, rows are sorted by TEU.
            strSQL.AppendLine("order by  SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10),TEU ");


            // Every parameter is declared whether or not its condition was appended, so any mix of
            // filters finds the names it refers to.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSQL.ToString());
            db.AddInParameter(cmd, "@EXPDATEBGN", DbType.String, strEXPDATEBGN ?? "");
            db.AddInParameter(cmd, "@EXPDATEEND", DbType.String, strEXPDATEEND ?? "");
            db.AddInParameter(cmd, "@ETDDATEBGN", DbType.String, strETDDATEBGN ?? "");
            db.AddInParameter(cmd, "@ETDDATEEND", DbType.String, strETDDATEEND ?? "");
            db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? "");
            db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND ?? "");
            db.AddInParameter(cmd, "@CUSTOMER", DbType.String, strCUSTOMER ?? "");
            // objName is still unnormalised here, so ?? "" covers a null.
            db.AddInParameter(cmd, "@OBJNAME", DbType.String, objName ?? "");
            db.AddInParameter(cmd, "@SALES", DbType.String, strSALES ?? "");
            db.AddInParameter(cmd, "@OP", DbType.String, strOP ?? "");
            db.AddInParameter(cmd, "@BSTYPE", DbType.String, strBSTYPE ?? "");
            db.AddInParameter(cmd, "@OPLB", DbType.String, strOPLB ?? "");
            db.AddInParameter(cmd, "@VESSEL", DbType.String, strVESSEL ?? "");
            db.AddInParameter(cmd, "@VOYNO", DbType.String, strVOYNO ?? "");
            db.AddInParameter(cmd, "@BSSOURCE", DbType.String, strBSSOURCE ?? "");
            db.AddInParameter(cmd, "@BSSOURCEDETAIL", DbType.String, strBSSOURCEDETAIL ?? "");
            string resultstring = string.Empty;
            // The result is an array literal with unquoted keys, and every value is written as a
            // quoted string.
            resultstring = "[";
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    resultstring += "{";

                    resultstring += "MONTHNAME:\"" + EscapeJsonText(reader["MONTHNAME"]) + "\",MBLNO:\"" + EscapeJsonText(reader["MBLNO"]) + "\",CUSTOMERNAME:\"" + EscapeJsonText(reader["CUSTOMERNAME"])
                         + "\",CNTRTOTAL:\"" + EscapeJsonText(reader["CNTRTOTAL"]) + "\",PORTDISCHARGE:\"" + EscapeJsonText(reader["PORTDISCHARGE"]) + "\",OP:\"" + EscapeJsonText(reader["OP"])
                         + "\",SALE:\"" + EscapeJsonText(reader["SALE"]) + "\",BSSOURCE:\"" + EscapeJsonText(reader["BSSOURCE"]) + "\",BSTYPE:\"" + EscapeJsonText(reader["BSTYPE"])
                         + "\",LANE:\"" + EscapeJsonText(reader["LANE"]) + "\",TEU:\"" + EscapeJsonText(reader["TEU"]) + "\",INPUTBY:\"" + EscapeJsonText(reader["INPUTBY"])
                         + "\",TEUAMOUNT:\"" + EscapeJsonText(reader["TEUAMOUNT"]) + "\"";
                    resultstring += "},";
                }
                reader.Close();

            }
            // Each object ends with a comma and the last one is cut here. With no rows the text is
            // just "[", so nothing is cut and the result is "[]".
            if (resultstring.EndsWith(","))
            {
                resultstring = resultstring.Substring(0, resultstring.Length - 1);
            }
            resultstring += "]";

            return resultstring;

        }



        /// <summary>
        /// Groups bills by objname and totals one measure chosen by sumfieldtype. It either returns
        /// the SQL text (print mode) or runs it and returns a page of rows.
        /// </summary>
        public ContentResult SumListData(int start, int limit, string condition, string sort, string printstr, string objname,string sumfieldtype)
        {
            condition = SqlCondition.Checked(condition);
            // objname is the bill column that the sums are shared out by: one of those the screen offers
            if (Array.IndexOf(new[] { "B.BSSOURCE", "B.SALE", "B.OP", "B.BSTYPE", "B.CUSTOMERNAME", "B.LANE" }, objname) < 0)
                throw new ArgumentException("统计项无效: " + objname);

            // The range fragment depends on the session user's visible range. An empty fragment
            // adds no restriction.
            string strcondition = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(strcondition))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // The parentheses stop an OR in either part from escaping the AND. For
                    // example, "B.OP='x' or B.SALE='y'" with range "1=2" becomes "(B.OP='x' or
                    // B.SALE='y') and (1=2)", which matches nothing.
                    condition = "(" + condition + ") and (" + strcondition + ")";
                }
                else
                {
                    condition = strcondition;
                }
            }


            
            StringBuilder strsql = new System.Text.StringBuilder();

            // objname is pasted into the SQL as a column name. The check above limits it to the
            // listed bill columns.
            strsql.Append("SELECT " + objname + " AS OBJNAME ");
            // At most one of these three branches matches. Profit is debit minus credit, the
            // unsettled amount is debit minus settled debit, and the third option sums TEU.
            if (sumfieldtype == "利润") strsql.Append(",SUM(G.TTLDR-G.TTLCR) AS OBJNUM ");
            if (sumfieldtype == "欠费") strsql.Append(",SUM(G.TTLDR-G.STLTTLDR) AS OBJNUM ");                        
            if (sumfieldtype == "TEU") strsql.Append(",SUM(B.TEU) AS OBJNUM ");

            strsql.Append(" FROM V_OP_BILL B ");
            strsql.Append("LEFT JOIN v_op_gain_sum G ON (G.BSNO=B.BSNO)  ");
            strsql.Append(" WHERE 1=1 ");

            if (!string.IsNullOrEmpty(condition))
            {
                strsql.Append(" AND " + condition);
            }

            // Groups are built only from rows whose chosen measure is non-zero. For example, a
            // fully settled bill drops out of the unsettled total.
            if (sumfieldtype == "利润") strsql.Append(" AND (G.TTLDR-G.TTLCR)<>0 ");
            if (sumfieldtype == "欠费") strsql.Append(" AND (G.TTLDR-G.STLTTLDR)<>0 ");
            if (sumfieldtype == "TEU") strsql.Append(" AND (B.TEU)<>0 ");

            strsql.Append(" Group by " + objname);

            #region 排序
            // When DatasetSort yields no order, the largest totals come first.
            string orderfield = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderfield))
            {
                strsql.Append(" order by " + orderfield);
            }
            else
            {
                strsql.Append(" order by OBJNUM desc ");
            }
            #endregion


            // Print mode returns the SQL text itself inside a JsonResponse, without running it.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                JsonResponse jsonResponse = new JsonResponse()
                {
                    Success = true,
                    Message = "完成",
                    Data = strsql.ToString()
                };
                return new ContentResult() { Content = Helper.JsonConvert.Serialize(jsonResponse) };
            }
            else
            {
                // The whole statement goes to the stored procedure sMsExesqlQry as the single
                // @sSQL value. Because of this the text carries every value inline and has no
                // placeholders of its own.
                List<CustomDbParamter> paranList = new List<CustomDbParamter>();
                CustomDbParamter paramSQL = new CustomDbParamter();
                paramSQL.ParameterName = "@sSQL";
                paramSQL.DbType = DbType.String;
                paramSQL.Direction = ParameterDirection.Input;
                paramSQL.Value = strsql.ToString();
                paranList.Add(paramSQL);

                DBDataSetResult dt = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paranList, "Result_Set");


                // start and limit are passed to RptHelper together with the Result_Set table name
                // that was given to the query call.
                string str = RptHelper.GetRptJsonResult(start, limit, dt, "Result_Set", true, null);
                return new ContentResult() { Content = str };
            }


        }



        /// <summary>
        /// 获取权限范围条件语句
        /// </summary>
        public static string GetRangDAStr(string tb
            ,string userid, string usercode, string companyid)
        {
            // Stays "" unless a known range value sets it. "" means no restriction for
            // SumListData.
            string unionstr = "";

            StringBuilder sbSQL = new StringBuilder();
            sbSQL.Append("SELECT ");
            sbSQL.Append(" VISIBLERANGE,OPERATERANGE ");
            sbSQL.Append("  from VW_User_Authority ");
            // The range row is looked up under the fixed entry name modProfitpercentRange for this
            // user, and deleted rows are skipped.
            sbSQL.Append("  where [NAME]='modProfitpercentRange' and USERID=@USERID and ISDELETE=0");

            // If no range row exists the defaults stay "4", which denies all data. OPERATERANGE is
            // read but does not affect the result.
            string visiblerange = "4";
            string operaterange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sbSQL.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    visiblerange = Convert.ToString(reader["VISIBLERANGE"]);
                    operaterange = Convert.ToString(reader["OPERATERANGE"]);
                    // Only the first matching row is used.
                    break;
                }
                reader.Close();
            }

            // "1=2" is always false, so the report returns no rows.
            if (visiblerange == "4")//无权限
            {
                unionstr = "1=2";
            }
            else if (visiblerange == "3")//个人数据权限 ,把本人的op和sales是自己的数据取过来
            {
                // Matches bills where this user is the OP or the sales person. SumListData passes
                // the session SHOWNAME as usercode.
                unionstr = " (B.OP='" + SqlText(usercode) + "' OR B.SALE='" + SqlText(usercode) + "')";
            }
            else if (visiblerange == "2")//部门数据权限，把部门下的op和sales取过来
            {
                // Only the "index" caller gets the department expansion. Any other tb falls back
                // to the company filter.
                if (tb == "index")
                {
                    string deptname = new EntityDA.RangeDA().GetDEPTNAME(userid);
                    StringBuilder strSqlUserDep = new StringBuilder();
                    // Selects the display names of users who belong to both this company and the
                    // user's department.
                    strSqlUserDep.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID)");
                    strSqlUserDep.Append(" and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    Database db1 = DatabaseFactory.CreateDatabase();
                    DbCommand cmdUserDep = db1.GetSqlStringCommand(strSqlUserDep.ToString());
                    db1.AddInParameter(cmdUserDep, "@COMPANYID", DbType.String, companyid ?? "");
                    db1.AddInParameter(cmdUserDep, "@DEPTNAME", DbType.String, deptname ?? "");
                    using (IDataReader reader = db1.ExecuteReader(cmdUserDep))
                    {
                        unionstr = "";
                        while (reader.Read())
                        {
                            if (unionstr== "")
                            {
                                // The first name opens the parenthesis. Later names are OR-ed on,
                                // so names u1 and u2 give " (B.OP='u1' OR B.SALE='u1' or B.OP='u2'
                                // OR B.SALE='u2')".
                                unionstr = " (B.OP='" + SqlText(Convert.ToString(reader["SHOWNAME"])) + "' OR B.SALE='" + SqlText(Convert.ToString(reader["SHOWNAME"])) + "'";
                            }
                            else
                            {
                                unionstr = unionstr + " or B.OP='" + SqlText(Convert.ToString(reader["SHOWNAME"])) + "' OR B.SALE='" + SqlText(Convert.ToString(reader["SHOWNAME"])) + "'";
                            }

                        }
                        // Closes the parenthesis opened by the first name. If the department has
                        // no users, the result is "1=2" and no rows match.
                        unionstr = unionstr == "" ? "1=2" : unionstr + ")";
                        reader.Close();
                    }
                }
                else
                {
                    unionstr = " UPPER(B.Corpid)='" + SqlText(companyid) + "'";
                }
            }
            else if (visiblerange == "1")
            {
                // Range "1" limits the rows to the session company.
                unionstr = " UPPER(B.Corpid)='" + SqlText(companyid) + "'";
            }

            // Any value other than 1 to 4, such as an empty VISIBLERANGE, returns "".
            return unionstr;
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside its SQL literal, for example a'b becomes
        /// a''b. Null becomes "".
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

    }
}
