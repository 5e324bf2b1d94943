/*
 * Serves a report grid of truck dispatch heads (table A) joined to their business heads (table B),
 * limited to business type '7'. Every query is narrowed by a visibility clause that GetRangDAStr
 * builds from the user's authority row. The finished SQL text is run through a stored procedure,
 * and RptHelper pages the result into JSON. SetFee adds or removes ch_fee rows in bulk for a JSON
 * list of bill ids. Caller-supplied values are passed through SqlStr before they are spliced into
 * SQL literals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using HcUtility.Comm;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Core;
using System.Web.Routing;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.Areas.TruckMng.DAL;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.CommMng.DAL;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Text;
using CalbeRo.EntityDA;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class MsRptPcHeadQryController : Controller
    {
        //
        // GET: /TruckMng/MsRptPcHeadQry/
        public ActionResult Index()
        {
            return View();
        }

        public ContentResult QryData(int start, int limit, string condition, string sort)
        {
            // The client condition is checked first and then ANDed with the rights filter. The
            // parentheses stop an OR in the client text from escaping the filter: "a=1 or b=2"
            // becomes "(a=1 or b=2) and  A.UserCode='u'".
            condition = SqlCondition.Checked(condition);
            //加上权限条件
            string filter = GetRangDAStr("index", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            // An empty filter adds no restriction. GetRangDAStr returns an empty filter when
            // VISIBLERANGE is not one of "1" to "4".
            if (!string.IsNullOrEmpty(filter))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + filter;
                }
                else
                {
                    condition = filter;
                }
            }

            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT ");
            strSql.Append("A.BILLNO,A.GID,A.LRDATE,A.JZDATE,A.USERCODE,A.USERNAME,A.ORGCODE,A.ORGNAME,A.TRUCKNO,A.MBLNO,");
            // Each *_REF column is a scalar subquery that looks up a display value. No match
            // yields NULL, and more than one match makes SQL Server raise an error.
            strSql.Append("(SELECT TRUCKNO FROM TMSWLTRUCK WHERE TRUCKNO=A.TRUCKNO) AS TRUCKNO_REF,DRVNAME,");
            strSql.Append("(SELECT DRVNAME FROM TMSWLDRIVER WHERE DRVCODE=A.DRVNAME) AS DRVNAME_REF,A.MOBILE,dbo.trimdate(A.ExpDate) ExpDate,A.CONTAINERTYPE,");
            strSql.Append("(SELECT CtnName FROM VMSTRUCKCTN WHERE CTNCODE=A.CONTAINERTYPE) AS CONTAINERTYPE_REF,A.CONTAINERQTY,A.VOYVEG, ");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKVOYINFO WHERE VOYCODE=A.VOYVEG) AS VOYVEG_REF,A.ETDATE,A.ENDPORTDATE,A.MBLNO,A.YARDCODE,");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.YARDCODE) AS YARDCODE_REF,A.YARDNAME,A.RTNYARDCODE, ");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.RTNYARDCODE) AS RTNYARDCODE_REF,A.RTNYARDNAME,A.BSTYPE,");
            strSql.Append("(SELECT ENUMVALUENAME FROM TSYSENUMVALUE WHERE LANGID=0 AND ENUMTYPEID=99025 AND ENUMVALUEID=A.BSTYPE) AS BSTYPE_REF,A.DSTAREA,A.DETINATION,A.FACTORYADDR,A.LINKTEL,A.LINKMAN,A.RATEDMIL,A.RATEDFUEL ");
            strSql.Append(",A.FUELQTY,A.REALMIL,A.REALFUEL,A.NOLOADMIL,A.OVERLOADMIL,A.TON,A.AROUNDTON,A.LOADCOUNT,A.ARRIVEDATE,A.DDCODE, ");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKUSER WHERE USERCODE=A.DDCODE) AS DDCODE_REF,A.DDNAME,A.RETURNDATE,A.REFBILLNO,A.REMARK,A.ISDOUBLE,A.REFBILLNOSE,A.CONTAINERTYPESE, ");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKCTN WHERE CTNCODE=A.CONTAINERTYPESE) AS CONTAINERTYPESE_REF,A.CONTAINERQTYSE,A.MBLNOSE,A.VOYVEGSE, ");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKVOYINFO WHERE VOYCODE=A.VOYVEGSE) AS VOYVEGSE_REF,A.ETDATESE,A.ENDPORTDATESE,A.YARDCODESE, ");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.YARDCODESE) AS YARDCODESE_REF,A.YARDNAMESE,A.DSTAREASE,A.FACTORYADDRSE,A.DETINATIONSE,A.LINKMANSE,A.LINKTELSE,A.RTNYARDCODESE, ");
            strSql.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.RTNYARDCODESE) AS RTNYARDCODESE_REF,A.RTNYARDNAMESE,A.BILLSTATUS, ");
            strSql.Append("(SELECT ENUMVALUENAME FROM TSYSENUMVALUE WHERE LANGID=0 AND ENUMTYPEID=99026 AND ENUMVALUEID=A.BILLSTATUS) AS BILLSTATUS_REF,A.FEESTATUS, ");
            strSql.Append("(SELECT ENUMVALUENAME FROM TSYSENUMVALUE WHERE LANGID=0 AND ENUMTYPEID=99027 AND ENUMVALUEID=A.FEESTATUS) AS FEESTATUS_REF,A.GID,A.TOTALMIL,A.LOADPLACE,A.LOADFUEL,A.NOLOADFUEL ");
            strSql.Append(",A.ARRIVETIME,A.RETURNTIME,A.CUSTLIKEMANCODE,A.CUSTLIKEMANNAME,A.CUSTTEL,A.DRVCODE,A.REFBILLNO");
            // IsDoubleREF gives one text for isdouble = 1 and the other for every other value,
            // including NULL.
            strSql.Append(",B.CUSTCODE,B.CUSTNAME,B.DETINATION,A.CONTAINERNO,A.SEALNO,A.Ton,A.ActualWeight,case A.isdouble when 1 then '是' else '否' end IsDoubleREF  ");
            // This is an inner join written in the WHERE clause, so dispatch heads whose RefBillNo
            // has no matching B.BillNo are left out of the report.
            strSql.Append("from tValreRelPcHead A,tValreRelBsHead B ");

            strSql.Append(" where A.RefBillNo=B.BillNo and A.BSTYPE='7' ");
            //条件过滤
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }
            // A sort string from the grid is turned into ORDER BY text. Without one, rows are
            // grouped by truck, with the newest entry date first inside each truck.
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by A.TRUCKNO,A.LRDATE DESC");
            }

            // The whole statement travels as the single @sSQL input of sMsExesqlQry. The table
            // name "Result_Set" must match on both the procedure call and the RptHelper call.
            List<CustomDbParamter> inList = new List<CustomDbParamter>();
            CustomDbParamter param1 = new CustomDbParamter();
            param1.ParameterName = "@sSQL";

            param1.DbType = DbType.String;
            param1.Direction = ParameterDirection.Input;
            param1.Value = strSql.ToString();
            inList.Add(param1);

            DBDataSetResult ds = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", inList, "Result_Set");
            // The SQL has no paging, so the full matching set is fetched and start/limit are
            // applied to the dataset by RptHelper.
            string json = RptHelper.GetRptJsonResult(start, limit, ds, "Result_Set", true, null, "");

            ContentResult cr = new ContentResult();
            cr.Content = json;
            return cr;
        }
        /// <summary>
        /// 获得单据权限
        /// </summary>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            // Builds a WHERE fragment on alias A from the user's VISIBLERANGE for 'modTruckBs'.
            // "4" gives "1=2", which matches nothing. "3" gives own UserCode when tb is "index",
            // otherwise OrgCode. "2" gives the users of the same company and department when tb is
            // "index", otherwise OrgCode. "1" gives OrgCode. Any other value gives "".
            string filter = "";
            #region "获得DTABLE的用户读写权限"


            StringBuilder strSQL = new StringBuilder();
            strSQL.Append("SELECT ");
            strSQL.Append(" VISIBLERANGE,OPERATERANGE ");
            strSQL.Append("  from VW_User_Authority ");
            strSQL.Append("  where [NAME]='modTruckBs' and USERID='" + SqlStr(userid) + "' and ISDELETE=0");


            // These defaults mean a user with no authority row sees nothing, because "4" falls
            // into the "1=2" branch.
            string visibleRange = "4";
            string operatRange = "4";

            Database db = DatabaseFactory.CreateDatabase();
            IDataReader dr = db.ExecuteReader(CommandType.Text, strSQL.ToString());
            try
            {
                // Only the first matching row counts; the break ignores any further rows.
                while (dr.Read())
                {
                    visibleRange = Convert.ToString(dr["VISIBLERANGE"]);
                    operatRange = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }
            finally
            {
                if (dr != null) dr.Dispose();
            }


            if (visibleRange == "4")
            {
                // An always-false predicate keeps the outer SQL valid while returning no rows.
                filter = "1=2";
            }
            else if (visibleRange == "3")
            {
                if (tb == "index")
                {
                    filter = " A.UserCode='" + SqlStr(usercode) + "'";
                }
                else
                {
                    // Only the column side is upper-cased; the cookie org code is compared exactly
                    // as it arrives.
                    filter = " UPPER(A.OrgCode)='" + SqlStr(orgcode) + "'";
                }

            }
            else if (visibleRange == "2")
            {
                if (tb == "index")
                {
                    // Company id and department name come from RangeDA. The query then lists the
                    // codename of every user who belongs to both that company and that department.
                    RangeDA range = new RangeDA();
                    string corpid = range.GetCORPID(userid);
                    string deptname = range.GetDEPTNAME(userid);
                    StringBuilder strSql = new StringBuilder();
                    strSql.Append(" select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlStr(corpid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlStr(deptname) + "')");

                    Database dbs = DatabaseFactory.CreateDatabase();
                    dr = dbs.ExecuteReader(CommandType.Text, strSql.ToString());

                    filter = "";
                    try
                    {
                        while (dr.Read())
                        {
                            // Builds an OR chain in parentheses. For rows u1 and u2 the result is
                            // "(A.usercode='u1' or A.usercode='u2')".
                            if (filter == "")
                            {
                                filter = "(A.usercode='" + Convert.ToString(dr["codename"]) + "'";
                            }
                            else
                            {
                                filter = filter + " or A.usercode='" + Convert.ToString(dr["codename"]) + "'";
                            }

                        }
                        filter += ")";

                        dr.Close();
                    }
                    finally
                    {
                        if (dr != null) dr.Dispose();
                    }

                }
                else
                {
                    filter = " UPPER(A.OrgCode)='" + SqlStr(orgcode) + "'";
                }

            }
            else if (visibleRange == "1")
            {
                filter = " UPPER(A.OrgCode)='" + SqlStr(orgcode) + "'";
            }
          
            #endregion


            return filter;
        }
        /// <summary>
        /// 设置费用
        /// </summary>
        /// <param name="GIDList"></param>
        /// <returns></returns>
        public int SetFee(string GIDList, string FeeName, string Amount, string Type)
        {
            // Amount is parsed with invariant culture, and text that does not parse returns 0
            // before any SQL runs. Type "1" inserts a fee per id and Type "0" deletes matching
            // fees; any other Type returns 0. The result adds up what each SetFee(StringBuilder)
            // call returns.
            StringBuilder strSql = new StringBuilder();
            string userid = Convert.ToString(Session["USERID"]);
            List<string> gidlist =JsonConvert.Deserialize<List<string>>(GIDList);
            
            int val = 0;
            decimal amountValue;
            if (!decimal.TryParse(Amount, NumberStyles.Number, CultureInfo.InvariantCulture, out amountValue)) return val;
            // Formatting with invariant culture always yields '.' as the decimal separator, e.g.
            // "1,234.50" parses to 1234.50 and is written as "1234.50". Only numeric text reaches
            // the SQL.
            string amount = amountValue.ToString(CultureInfo.InvariantCulture);
            if (Type == "1")
            {
                foreach (string code in gidlist)
                {
                    string gid = code;

                    // The IF guard skips the insert when a FEETYPE 1 fee with the same name,
                    // amount and bsno already exists. Repeating a request with the same values
                    // therefore adds no second row.
                    strSql.Append(" if ((select count(*) _count from ch_fee where FEETYPE=1 ");
                    strSql.Append(" and FEENAME='" + SqlStr(FeeName) + "' and amount=" + amount + " and bsno='" + SqlStr(gid) + "')=0) ");
                    strSql.Append(" BEGIN ");
                    strSql.Append(" insert into ch_fee (gid,bsno,feetype,feename,unitprice,quantity,AMOUNT,customername,remark,enteroperator) ");
                    // Quantity is fixed at 1, so unitprice and AMOUNT both take the parsed amount.
                    // The remark is the trimmed current date followed by a fixed suffix, and the
                    // customer name is a fixed literal.
                    strSql.Append(" VALUES(newid(),'" + SqlStr(gid) + "',1,'" + SqlStr(FeeName) +"',"+ amount +",1," + amount + ",'示例公司',dbo.trimdate(getdate())+'批量添加','" + SqlStr(userid) + "') ");
                    strSql.Append(" END ");

                    val = val + SetFee(strSql);
                }
            }
            else if (Type == "0")
            {
                foreach (string code in gidlist)
                {
                    string bsno = code;
                    // Removes every fee row whose name, amount and bsno all match, whatever its
                    // FEETYPE.
                    strSql.Append(" delete from ch_fee where FEENAME='" + SqlStr(FeeName) + "' and amount=" + amount + " and bsno='" + SqlStr(bsno) + "' ");

                    val = val + SetFee(strSql);
                }
            }

            return val;
        }
        /// <summary>
        /// Runs the SQL text as one non-query on the default database and returns ADO.NET's
        /// affected-row count.
        /// </summary>
        private static int SetFee(StringBuilder strSql)
        {
            int val = 0;
            Database db = DatabaseFactory.CreateDatabase();
            val = db.ExecuteNonQuery(CommandType.Text, strSql.ToString());
            return val;

        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' literal, e.g. O'Neil becomes
        /// O''Neil. Null stays null, and C# string concatenation turns it into empty text.
        /// </summary>
        private static string SqlStr(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
