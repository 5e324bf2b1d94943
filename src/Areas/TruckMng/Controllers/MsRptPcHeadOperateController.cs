/*
 * Serves a grid of truck dispatch records as paged JSON, with the rows each user may see limited
 * by a visibility scope stored for that user. QryData_ZALDEREN merges the caller's filter with the
 * scope clause from GetRangDAStr and builds one SELECT over tValreRelPcHead. It hands that SQL
 * text to a stored procedure and turns the result set into a JSON page. GetRangDAStr reads the
 * user's scope row and builds a SQL fragment. SqlStr quotes the values spliced into that fragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.EntityDA;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class MsRptPcHeadOperateController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Returns one page of records as JSON. start and limit pick the page, condition is a SQL
        /// filter and sort is handed to DatasetSort.Getsortstring.
        /// </summary>
        public ContentResult QryData_ZALDEREN(int start, int limit, string condition, string sort)
        {
            condition = SqlCondition.Checked(condition);
            // The user id comes from Session, and the user and org codes come from cookies.
            // Passing "index" makes the own-user and department scopes filter on A.UserCode. The
            // scope clause is ANDed onto any existing filter, so a user can never widen their
            // scope through the condition.
            string rangda = GetRangDAStr("index", Convert.ToString(Session["USERID"]), CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserCode(Request), CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_OrgCode(Request));
            if (!String.IsNullOrEmpty(rangda))
            {
                if (!String.IsNullOrEmpty(condition))
                {
                    condition += " and " + rangda;
                }
                else
                {
                    condition = rangda;
                }
            }
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append("SELECT ");
            strSQL.Append("A.BillNo,A.GId,A.LrDate,A.JzDate,A.UserCode,A.UserName,A.OrgCode,A.OrgName,A.TruckNo,");
            // Each scalar subquery looks up a display value for a stored code and returns it as a
            // *_REF column next to the raw code.
            strSQL.Append("(SELECT TRUCKNO FROM TMSWLTRUCK WHERE TRUCKNO=A.TRUCKNO) AS TruckNo_Ref,DrvName,");
            strSQL.Append("(SELECT DRVNAME FROM TMSWLDRIVER WHERE DRVCODE=A.DRVNAME) AS DRVNAME_REF,A.Mobile,dbo.trimdate(A.ExpDate) ExpDate,A.ContainerType,");
            strSQL.Append("(SELECT CtnName FROM VMSTRUCKCTN WHERE CTNCODE=A.CONTAINERTYPE) AS ContainerType_Ref,A.ContainerQty,A.VoyVeg, ");
            strSQL.Append("(SELECT CODEANDNAME FROM VMSTRUCKVOYINFO WHERE VOYCODE=A.VOYVEG) AS VoyVeg_Ref,A.EtDate,A.EndPortDate,A.MblNo,A.YardCode,");
            strSQL.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.YARDCODE) AS YardCode_Ref,A.YardName,A.RtnYardCode, ");
            strSQL.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.RTNYARDCODE) AS RtnYardCode_Ref,A.RtnYardName,A.BSTYPE,");
            strSQL.Append("(SELECT ENUMVALUENAME FROM TSYSENUMVALUE WHERE LANGID=0 AND ENUMTYPEID=99025 AND ENUMVALUEID=A.BSTYPE) AS BSTYPE_REF,A.DstArea,A.DetiNation,A.FactoryAddr,A.LinkTel,A.LinkMan,A.RATEDMIL,A.RATEDFUEL ");
            strSQL.Append(",A.FUELQTY,A.REALMIL,A.REALFUEL,A.NOLOADMIL,A.OVERLOADMIL,A.TON,A.AROUNDTON,A.LOADCOUNT,A.ARRIVEDATE,A.DDCODE, ");
            strSQL.Append("(SELECT CODEANDNAME FROM VMSTRUCKUSER WHERE USERCODE=A.DDCODE) AS DDCODE_REF,A.DDNAME,A.RETURNDATE,A.REFBILLNO,A.REMARK,A.ISDOUBLE,A.REFBILLNOSE,A.CONTAINERTYPESE, ");
            strSQL.Append("(SELECT CODEANDNAME FROM VMSTRUCKCTN WHERE CTNCODE=A.CONTAINERTYPESE) AS CONTAINERTYPESE_REF,A.CONTAINERQTYSE,A.MBLNOSE,A.VOYVEGSE, ");
            strSQL.Append("(SELECT CODEANDNAME FROM VMSTRUCKVOYINFO WHERE VOYCODE=A.VOYVEGSE) AS VOYVEGSE_REF,A.ETDATESE,A.ENDPORTDATESE,A.YARDCODESE, ");
            strSQL.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.YARDCODESE) AS YARDCODESE_REF,A.YARDNAMESE,A.DSTAREASE,A.FACTORYADDRSE,A.DETINATIONSE,A.LINKMANSE,A.LINKTELSE,A.RTNYARDCODESE, ");
            strSQL.Append("(SELECT CODEANDNAME FROM VMSTRUCKCLIENT WHERE CUSTCODE=A.RTNYARDCODESE) AS RTNYARDCODESE_REF,A.RTNYARDNAMESE,A.BILLSTATUS, ");
            strSQL.Append("(SELECT ENUMVALUENAME FROM TSYSENUMVALUE WHERE LANGID=0 AND ENUMTYPEID=99026 AND ENUMVALUEID=A.BILLSTATUS) AS BILLSTATUS_REF,A.FEESTATUS, ");
            strSQL.Append("(SELECT ENUMVALUENAME FROM TSYSENUMVALUE WHERE LANGID=0 AND ENUMTYPEID=99027 AND ENUMVALUEID=A.FEESTATUS) AS FEESTATUS_REF,A.GID,A.TOTALMIL,A.LOADPLACE,A.LOADFUEL,A.NOLOADFUEL ");
            strSQL.Append(",A.ARRIVETIME,A.RETURNTIME,A.CUSTLIKEMANCODE,A.CUSTLIKEMANNAME,A.CUSTTEL,A.DRVCODE,A.REFBILLNO");
            strSQL.Append(",A.CustomerName CUSTNAME,A.CustomerName ,A.F_CustomerName,A.CutoffTime,A.isEnd ,A.DETINATION,A.ContainerNo,A.SealNo  ");
            strSQL.Append(" ,(select description from info_client where shortname=A.CustomerName) CustomerNameFull  ");
            // Derives a status label from two columns. An empty TruckNo gives the first label.
            // Otherwise isend = 0 gives the second and any other value gives the third.
            strSQL.Append(",case when TruckNo='' then '接单' else case when isend=0 then '派车' else '完成' end end PCSTATUSREF ");
            // The 1=1 lets the filter below always be appended with a leading " and ", whether or
            // not a condition exists.
            strSQL.Append(" from tValreRelPcHead A where 1=1 ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSQL.Append(" and " + condition);
            }
            // When the sort string yields no ordering, rows fall back to newest LRDATE first.
            string sSort = DatasetSort.Getsortstring(sort);
            if (!String.IsNullOrEmpty(sSort))
            {
                strSQL.Append(" order by " + sSort);
            }
            else
            {
                strSQL.Append(" order by A.LRDATE DESC");
            }

            // The whole SQL text travels as the single @sSQL input parameter of the sMsExesqlQry
            // procedure, whose rows come back in the table named Result_Set.
            List<CustomDbParamter> Parms = new List<CustomDbParamter>();
            CustomDbParamter Parm1 = new CustomDbParamter();
            Parm1.ParameterName = "@sSQL";
            Parm1.DbType = DbType.String;
            Parm1.Direction = ParameterDirection.Input;
            Parm1.Value = strSQL.ToString();
            Parms.Add(Parm1);
            DBDataSetResult dbresult = CommMng.DAL.PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", Parms, "Result_Set");
            // Paging is applied by RptHelper to the full result set, using start and limit with
            // page set to true.
            string strResInfo = RptHelper.GetRptJsonResult(start: start, limit: limit, dbRptResult: dbresult, tableName: "Result_Set", page: true, datasetsort: null, filterstr: "");
            return new ContentResult { Content = strResInfo };
        }

        /// <summary>
        /// Builds the row-visibility clause for a user, using columns aliased A. tb equal to
        /// "index" filters by user code, and any other value filters by org code. An empty return
        /// means no restriction.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            string rangda = "";
            StringBuilder strSQL1 = new StringBuilder();
            strSQL1.Append("SELECT ");
            strSQL1.Append(" VISIBLERANGE,OPERATERANGE ");
            strSQL1.Append("  from VW_User_Authority ");
            strSQL1.Append("  where [NAME]='modTruckBs' and USERID=@USERID and ISDELETE=0");

            // Both ranges start at "4", so a user with no matching authority row gets the no-rows
            // clause below.
            string sType = "4";
            string sEditType = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSQL1.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                // Only the first matching row is used. The break stops after it even if the view
                // holds several rows for the user.
                while (dr.Read())
                {
                    sType = Convert.ToString(dr["VISIBLERANGE"]);
                    sEditType = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }

            if (sType == "4")
            {
                // 1=2 is never true, so the query returns no rows at all.
                rangda = "1=2";
            }
            else if (sType == "3")  //浏览范围类型为3，查看本人
            {
                // With "index" the user sees only rows carrying their own user code. Otherwise the
                // filter is their org code.
                if (tb == "index")
                {
                    rangda = " A.UserCode='" + SqlStr(usercode) + "'";
                }
                else
                {
                    rangda = " UPPER(A.OrgCode)='" + SqlStr(orgcode) + "'";
                }
            }
            else if (sType == "2")      //浏览范围类型为2，查看本机构员工
            {
                if (tb == "index")
                {
                    // Finds the user's company and department, then lists the code names of every
                    // user who belongs to both.
                    RangeDA daT = new RangeDA();
                    string CORPID = daT.GetCORPID(userid);
                    string DEPTNAME = daT.GetDEPTNAME(userid);
                    StringBuilder strSQLCorpIDU = new StringBuilder();
                    strSQLCorpIDU.Append(" select codename from [user] where GID in (select USERID from user_company where COMPANYID=@CORPID) ");
                    strSQLCorpIDU.Append(" and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");

                    DbCommand cmdU = db.GetSqlStringCommand(strSQLCorpIDU.ToString());
                    db.AddInParameter(cmdU, "@CORPID", DbType.String, CORPID ?? "");
                    db.AddInParameter(cmdU, "@DEPTNAME", DbType.String, DEPTNAME ?? "");
                    using (IDataReader dr = db.ExecuteReader(cmdU))
                    {
                        rangda = "";
                        // Each user found adds one equality to an OR chain in parentheses. For
                        // example, codes U1 and U2 give (A.usercode='U1' or A.usercode='U2').
                        while (dr.Read())
                        {
                            if (rangda == "")
                            {
                                rangda = "(A.usercode='" + SqlStr(Convert.ToString(dr["codename"])) + "'";
                            }
                            else
                            {
                                rangda += " or A.usercode='" + SqlStr(Convert.ToString(dr["codename"])) + "'";
                            }
                        }
                        rangda += ")";
                        dr.Close();
                    }
                }
                else
                {
                    rangda = " UPPER(A.OrgCode)='" + SqlStr(orgcode) + "'";
                }
            }
            else if (sType == "1")      //浏览范围类型为1，查看本机构
            {
                // Scope 1 filters by org code whatever tb is.
                rangda = " UPPER(A.OrgCode)='" + SqlStr(orgcode) + "'";
            }

            // A VISIBLERANGE value other than 1 to 4 leaves this empty, and the caller then adds
            // no visibility filter.
            return rangda;
        }

        /// <summary>
        /// Doubles single quotes so that a value stays inside its SQL string literal, for example
        /// O'Neil becomes O''Neil. Null becomes an empty string.
        /// </summary>
        private static string SqlStr(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
