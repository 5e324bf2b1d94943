/*
 * Serves a trip report page and two JSON query actions over trip header rows. Each query action
 * first cleans the client's filter with SqlCondition.Checked. It then narrows the filter with a
 * visibility clause from GetRangDAStr, built from the session user id and the user and org codes
 * held in cookies. It assembles one SELECT string and passes it as the @sSQL parameter to the
 * stored procedure sMsExesqlQry, and RptHelper turns the "Result_Set" table into the JSON reply
 * using start and limit. GetRangDAStr maps the user's visible range for modTruckBs to a WHERE
 * fragment, quoting the values it receives through EscapeSql.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.RptMng.Models;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using CalbeRo.EntityDA;

namespace CalbeRo.Areas.RptMng.Controllers
{
    /// <summary>
    /// 车次查询统计表
    /// </summary>
    [JsonRequestBehavior]
    public class MsRptPcHeadQryController : Controller
    {
        /// <summary>
        /// 主页面
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 查询列表-在途监控
        /// </summary>
        /// <returns></returns>
        public ContentResult QryData(int start, int limit, string condition, string sort)
        {
            // The incoming filter goes through SqlCondition.Checked first; the visibility clause
            // joined below comes from GetRangDAStr and is added after that step.
            condition = SqlCondition.Checked(condition);
            // Passing "index" selects the user-code and department branches of GetRangDAStr. An
            // empty result means the stored visible range is a value none of its branches handle,
            // and then no extra filter is applied.
            string bb = GetRangDAStr("index", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            if (!string.IsNullOrEmpty(bb))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // Both sides are parenthesised so an OR inside either one stays inside it. For
                    // example, condition "A.TruckNo='X' or A.TruckNo='Y'" with bb
                    // "A.UserCode='u1'" becomes "(A.TruckNo='X' or A.TruckNo='Y') and
                    // (A.UserCode='u1')", which keeps the user limit on both trucks.
                    condition = "(" + condition + ") and (" + bb + ")";
                }
                else
                {
                    condition = bb;
                }
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("A.BillNo,A.GId,A.LrDate,A.JzDate,A.UserCode,A.UserName,A.OrgCode,A.OrgName,A.TruckNo,");
            // Each *_Ref column is a scalar subquery that looks up a display value for the code in
            // the row. If a lookup table held two matching rows, SQL Server would raise an error
            // for the subquery instead of returning data.
            sb.Append("(SELECT TRUCKNO FROM TMSWLTRUCK WHERE TRUCKNO=A.TRUCKNO) AS TruckNo_Ref,DrvName,");
            sb.Append("(SELECT DRVNAME FROM TMSWLDRIVER WHERE DRVCODE=A.DRVNAME) AS DRVNAME_REF,A.Mobile,dbo.trimdate(A.ExpDate) ExpDate,A.ContainerType,");
            sb.Append("(SELECT CtnName FROM VMSTRUCKCTN WHERE CTNCODE=A.CONTAINERTYPE) AS ContainerType_Ref,A.ContainerQty,A.VoyVeg, ");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKVOYINFO WHERE VOYCODE=A.VOYVEG) AS VoyVeg_Ref,A.EtDate,A.EndPortDate,A.MblNo,A.YardCode,");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.YARDCODE) AS YardCode_Ref,A.YardName,A.RtnYardCode, ");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.RTNYARDCODE) AS RtnYardCode_Ref,A.RtnYardName,A.BSTYPE,");
            // BSTYPE, BILLSTATUS and FEESTATUS are each resolved against TSYSENUMVALUE with
            // LANGID=0 and their own ENUMTYPEID, so each status code takes its name from a
            // separate enum type.
            sb.Append("(SELECT ENUMVALUENAME FROM TSYSENUMVALUE WHERE LANGID=0 AND ENUMTYPEID=99025 AND ENUMVALUEID=A.BSTYPE) AS BSTYPE_REF,A.DstArea,A.DetiNation,A.FactoryAddr,A.LinkTel,A.LinkMan,A.RATEDMIL,A.RATEDFUEL ");
            sb.Append(",A.FUELQTY,A.REALMIL,A.REALFUEL,A.NOLOADMIL,A.OVERLOADMIL,A.TON,A.AROUNDTON,A.LOADCOUNT,A.ARRIVEDATE,A.DDCODE, ");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKUSER WHERE USERCODE=A.DDCODE) AS DDCODE_REF,A.DDNAME,A.RETURNDATE,A.REFBILLNO,A.REMARK,A.ISDOUBLE,A.REFBILLNOSE,A.CONTAINERTYPESE, ");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKCTN WHERE CTNCODE=A.CONTAINERTYPESE) AS CONTAINERTYPESE_REF,A.CONTAINERQTYSE,A.MBLNOSE,A.VOYVEGSE, ");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKVOYINFO WHERE VOYCODE=A.VOYVEGSE) AS VOYVEGSE_REF,A.ETDATESE,A.ENDPORTDATESE,A.YARDCODESE, ");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.YARDCODESE) AS YARDCODESE_REF,A.YARDNAMESE,A.DSTAREASE,A.FACTORYADDRSE,A.DETINATIONSE,A.LINKMANSE,A.LINKTELSE,A.RTNYARDCODESE, ");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.RTNYARDCODESE) AS RTNYARDCODESE_REF,A.RTNYARDNAMESE,A.BILLSTATUS, ");
            sb.Append("(SELECT ENUMVALUENAME FROM TSYSENUMVALUE WHERE LANGID=0 AND ENUMTYPEID=99026 AND ENUMVALUEID=A.BILLSTATUS) AS BILLSTATUS_REF,A.FEESTATUS, ");
            sb.Append("(SELECT ENUMVALUENAME FROM TSYSENUMVALUE WHERE LANGID=0 AND ENUMTYPEID=99027 AND ENUMVALUEID=A.FEESTATUS) AS FEESTATUS_REF,A.GID,A.TOTALMIL,A.LOADPLACE,A.LOADFUEL,A.NOLOADFUEL ");
            sb.Append(",A.ARRIVETIME,A.RETURNTIME,A.CUSTLIKEMANCODE,A.CUSTLIKEMANNAME,A.CUSTTEL,A.DRVCODE,A.REFBILLNO");
            sb.Append(",B.CUSTCODE,B.CUSTNAME,B.DETINATION,A.ContainerNo,A.SealNo ");

            // The fee columns call dbo.F_GetFeeGroup with the row's Gid, a numeric group and a fee
            // name. The two totals call it again rather than reusing the aliases, because a SELECT
            // list cannot refer to aliases defined in that same list.
            sb.Append(",dbo.F_GetFeeGroup(A.Gid,1,'运费') YS_LY ");
            sb.Append(",dbo.F_GetFeeGroup(A.Gid,1,'垫付费用')  YS_DF ");
            sb.Append(",dbo.F_GetFeeGroup(A.Gid,2,'路桥费') YF_LQ ");
            sb.Append(",dbo.F_GetFeeGroup(A.Gid,2,'下单车费用')  YF_XDCFY ");
            // Each total is plain SQL addition of two calls, so if either call yields NULL the
            // total is NULL.
            sb.Append(",dbo.F_GetFeeGroup(A.Gid,1,'运费')+dbo.F_GetFeeGroup(A.Gid,1,'垫付费用')  YS_Total ");
            sb.Append(",dbo.F_GetFeeGroup(A.Gid,2,'路桥费')+dbo.F_GetFeeGroup(A.Gid,2,'下单车费用')  YF_Total ");
            // The comma join with the WHERE below acts as an inner join. A trip row whose
            // RefBillNo has no matching B.BillNo is left out, and a RefBillNo matching several B
            // rows repeats the trip once per match.
            sb.Append(" from tValreRelPcHead A,tValreRelBsHead B ");
            // These are fixed filters; the combined condition is appended after them with AND.
            sb.Append(" where A.RefBillNo=B.BillNo and A.PcBillType='0' and A.BSTYPE<>'7' ");
            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" and " + condition);
            }

            // When the client sends no usable sort, the newest rows by LRDATE come first.
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                sb.Append(" order by " + sortstring);
            }
            else
            {
                sb.Append(" order by A.LRDATE DESC");
            }

            // The whole SQL text travels as one string parameter, and sMsExesqlQry is what runs
            // it. The result set is named "Result_Set" so RptHelper can find it by that name.
            List<CustomDbParamter> paramter = new List<CustomDbParamter>();
            CustomDbParamter param = new CustomDbParamter();
            param.ParameterName = "@sSQL";
            param.DbType = DbType.String;
            param.Direction = ParameterDirection.Input;
            param.Value = sb.ToString();
            paramter.Add(param);

            DBDataSetResult dsResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramter, "Result_Set");
            // The SQL has no paging clause, so start and limit reach only RptHelper, together with
            // the full result.
            string content = RptHelper.GetRptJsonResult(start, limit, dsResult, "Result_Set", true);
            return new ContentResult { Content = content };
        }

        /// <summary>
        /// 查询列表-查询移动中的车次
        /// </summary>
        /// <returns></returns>
        public ContentResult QryData_ZALDEREN(int start, int limit, string condition, string sort)
        {
            // This uses the same filter and visibility handling as QryData, so a change to the
            // visibility rules in GetRangDAStr reaches both actions.
            condition = SqlCondition.Checked(condition);
            string bb = GetRangDAStr("index", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            if (!string.IsNullOrEmpty(bb))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and (" + bb + ")";
                }
                else
                {
                    condition = bb;
                }
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append("A.BillNo,A.GId,A.LrDate,A.JzDate,A.UserCode,A.UserName,A.OrgCode,A.OrgName,A.TruckNo,");
            sb.Append("(SELECT TRUCKNO FROM TMSWLTRUCK WHERE TRUCKNO=A.TRUCKNO) AS TruckNo_Ref,DrvName,");
            sb.Append("(SELECT DRVNAME FROM TMSWLDRIVER WHERE DRVCODE=A.DRVNAME) AS DRVNAME_REF,A.Mobile,dbo.trimdate(A.ExpDate) ExpDate,A.ContainerType,");
            sb.Append("(SELECT CtnName FROM VMSTRUCKCTN WHERE CTNCODE=A.CONTAINERTYPE) AS ContainerType_Ref,A.ContainerQty,A.VoyVeg, ");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKVOYINFO WHERE VOYCODE=A.VOYVEG) AS VoyVeg_Ref,A.EtDate,A.EndPortDate,A.MblNo,A.YardCode,");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.YARDCODE) AS YardCode_Ref,A.YardName,A.RtnYardCode, ");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.RTNYARDCODE) AS RtnYardCode_Ref,A.RtnYardName,A.BSTYPE,");
            sb.Append("(SELECT ENUMVALUENAME FROM TSYSENUMVALUE WHERE LANGID=0 AND ENUMTYPEID=99025 AND ENUMVALUEID=A.BSTYPE) AS BSTYPE_REF,A.DstArea,A.DetiNation,A.FactoryAddr,A.LinkTel,A.LinkMan,A.RATEDMIL,A.RATEDFUEL ");
            sb.Append(",A.FUELQTY,A.REALMIL,A.REALFUEL,A.NOLOADMIL,A.OVERLOADMIL,A.TON,A.AROUNDTON,A.LOADCOUNT,A.ARRIVEDATE,A.DDCODE, ");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKUSER WHERE USERCODE=A.DDCODE) AS DDCODE_REF,A.DDNAME,A.RETURNDATE,A.REFBILLNO,A.REMARK,A.ISDOUBLE,A.REFBILLNOSE,A.CONTAINERTYPESE, ");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKCTN WHERE CTNCODE=A.CONTAINERTYPESE) AS CONTAINERTYPESE_REF,A.CONTAINERQTYSE,A.MBLNOSE,A.VOYVEGSE, ");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKVOYINFO WHERE VOYCODE=A.VOYVEGSE) AS VOYVEGSE_REF,A.ETDATESE,A.ENDPORTDATESE,A.YARDCODESE, ");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.YARDCODESE) AS YARDCODESE_REF,A.YARDNAMESE,A.DSTAREASE,A.FACTORYADDRSE,A.DETINATIONSE,A.LINKMANSE,A.LINKTELSE,A.RTNYARDCODESE, ");
            sb.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.RTNYARDCODESE) AS RTNYARDCODESE_REF,A.RTNYARDNAMESE,A.BILLSTATUS, ");
            sb.Append("(SELECT ENUMVALUENAME FROM TSYSENUMVALUE WHERE LANGID=0 AND ENUMTYPEID=99026 AND ENUMVALUEID=A.BILLSTATUS) AS BILLSTATUS_REF,A.FEESTATUS, ");
            sb.Append("(SELECT ENUMVALUENAME FROM TSYSENUMVALUE WHERE LANGID=0 AND ENUMTYPEID=99027 AND ENUMVALUEID=A.FEESTATUS) AS FEESTATUS_REF,A.GID,A.TOTALMIL,A.LOADPLACE,A.LOADFUEL,A.NOLOADFUEL ");
            sb.Append(",A.ARRIVETIME,A.RETURNTIME,A.CUSTLIKEMANCODE,A.CUSTLIKEMANNAME,A.CUSTTEL,A.DRVCODE,A.REFBILLNO");
            // Unlike QryData, there is no join with tValreRelBsHead: customer and destination come
            // from the trip row itself. CustomerName is returned twice, once under the CUSTNAME
            // alias that the other query fills from B.CUSTNAME.
            sb.Append(",A.CustomerName CUSTNAME,A.CustomerName ,A.F_CustomerName,A.CutoffTime,A.isEnd ,A.DETINATION,A.ContainerNo,A.SealNo from tValreRelPcHead A ");
            // "1=1" lets the condition be appended with " and " in every case. With no PcBillType
            // or BSTYPE filter, this query lists every trip row the condition and visibility
            // allow.
            sb.Append(" where 1=1 ");
            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" and " + condition);
            }

            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                sb.Append(" order by " + sortstring);
            }
            else
            {
                sb.Append(" order by A.LRDATE DESC");
            }

            List<CustomDbParamter> paramter = new List<CustomDbParamter>();
            CustomDbParamter param = new CustomDbParamter();
            param.ParameterName = "@sSQL";
            param.DbType = DbType.String;
            param.Direction = ParameterDirection.Input;
            param.Value = sb.ToString();
            paramter.Add(param);

            DBDataSetResult dsResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramter, "Result_Set");
            string content = RptHelper.GetRptJsonResult(start, limit, dsResult, "Result_Set", true);
            return new ContentResult { Content = content };
        }

        /// <summary>
        /// 按当前登录计算可显示的运单
        /// </summary>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            // This stays empty only when the visible range is a value other than "1" to "4";
            // callers then add no visibility filter.
            string strWhr = "";
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append(" VISIBLERANGE,OPERATERANGE ");
            sb.Append("  from VW_User_Authority ");
            sb.Append("  where [NAME]='modTruckBs' and USERID='" + EscapeSql(userid) + "' and ISDELETE=0");

            // Starting at "4" means a user with no matching authority row, such as one with an
            // empty session user id, ends up with "1=2".
            string VisRank = "4"; string OperRank = "4";
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(CommandType.Text, sb.ToString()))
            {
                while (reader.Read())
                {
                    VisRank = Convert.ToString(reader["VISIBLERANGE"]);
                    OperRank = Convert.ToString(reader["OPERATERANGE"]);
                    // Only the first authority row is used, even if the view returns several.
                    break;
                }
                reader.Close();
            }

            if (VisRank == "4")
            {
                // 1=2 is false for every row, so the query still runs but returns nothing.
                strWhr = "1=2";
            }
            else if (VisRank == "3")
            {
                // Only "index" gets the per-user or per-department filter; any other tb value
                // falls back to the org code. Both query actions here pass "index".
                if (tb == "index")
                {
                    strWhr = " A.UserCode='" + EscapeSql(usercode) + "'";
                }
                else
                {
                    strWhr = " UPPER(A.OrgCode)='" + EscapeSql(orgcode) + "'";
                }
            }
            else if (VisRank == "2")
            {
                if (tb == "index")
                {
                    // Range "2" limits rows to users of the same company and department as the
                    // current user, with both values looked up through RangeDA.
                    RangeDA bb = new RangeDA();
                    string corpid = bb.GetCORPID(userid);
                    string deptname = bb.GetDEPTNAME(userid);
                    StringBuilder sbb = new StringBuilder();
                    // A user qualifies only by appearing in both subqueries: linked to the company
                    // in user_company and holding the department name in user_baseinfo.
                    sbb.Append(" select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(corpid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + EscapeSql(deptname) + "')");
                    Database db0 = DatabaseFactory.CreateDatabase();

                    using (IDataReader reader = db0.ExecuteReader(CommandType.Text, sbb.ToString()))
                    {
                        strWhr = "";
                        while (reader.Read())
                        {
                            if (strWhr == "")
                            {
                                // This builds one OR list of user codes. For example, rows u1 and
                                // u2 give "(A.usercode='u1' or A.usercode='u2')" once the closing
                                // parenthesis below is added, and the caller wraps it in
                                // parentheses again when a condition exists.
                                strWhr = "(A.usercode='" + Convert.ToString(reader["codename"]) + "'";
                            }
                            else
                            {
                                strWhr = strWhr + " or A.usercode='" + Convert.ToString(reader["codename"]) + "'";
                            }
                        }
                        strWhr += ")";
                        reader.Close();
                    }
                }
                else
                {
                    strWhr = " UPPER(A.OrgCode)='" + EscapeSql(orgcode) + "'";
                }
            }
            else if (VisRank == "1")
            {
                //所在机构
                strWhr = " UPPER(A.OrgCode)='" + EscapeSql(orgcode) + "'";
            }

            return strWhr;
        }

        private static string EscapeSql(string value)
        {
            // Doubles each single quote so a value stays inside its SQL string literal; for
            // example, a'b ends up as 'a''b' in the clause. Null becomes an empty string rather
            // than throwing.
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
