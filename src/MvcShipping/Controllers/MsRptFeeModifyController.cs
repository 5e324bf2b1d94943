/*
 * Lists shipping bills with the net amount of their approved fee modifications, and lists the
 * approved modification rows themselves. BsListData takes the client's filter and combines it with
 * a row-range fragment built by GetRangDAStr from the user's permission record and the session
 * values USERID, SHOWNAME and COMPANYID. It then assembles the SELECT over v_op_bill and either
 * returns the SQL text or hands it to the sMsExesqlQry procedure, paging the result through
 * RptHelper. GetFeeModify follows the same procedure-and-RptHelper path for CH_FEE_MODIFY rows,
 * but applies no range filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Text;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.Areas.CommMng.Models;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Comm;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsRptFeeModifyController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        ///  运费调整列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult BsListData(int start, int limit, string condition, string sort, string printstr)
        {
            condition = SqlCondition.Checked(condition);
            //权限
            string rangeCondition = GetRangDAStr("index", Convert.ToString(Session["USERID"]),
            Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(rangeCondition))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // The client condition is wrapped in parentheses so that an OR inside it stays
                    // grouped, and the range filter joined by AND still applies to every row; for
                    // example "A or B" becomes "(A or B) and (B.OP=...)".
                    condition = "(" + condition + ") and " + rangeCondition;
                }
                else
                {
                    condition = rangeCondition;
                }
            }

            StringBuilder sqlStr = new StringBuilder();

            sqlStr.Append("SELECT B.BSNO, B.OPLB, B.OPLBNAME, B.BSTYPE,B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO,B.VESSEL, B.VOYNO, B.INPUTBY, B.CREATETIME, B.BSSTATUS, B.SALE, B.OP, B.DOC,");
            // A stored date of 1900-01-01 marks an empty date, so it is shown as an empty string;
            // any other date is formatted with style 23, giving yyyy-mm-dd.
            sqlStr.Append("case B.ETD when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.ETD,23) end as ETD");
            sqlStr.Append(",case B.OPDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.OPDATE,23) end as OPDATE,B.ENTERP");
            sqlStr.Append(",case B.CUSTOMDATE when '1900-01-01 00:00:00.000' then '' else CONVERT(varchar(100), B.CUSTOMDATE,23) end as CUSTOMDATE");
            sqlStr.Append(",B.CUSTSERVICE, B.PORTLOAD, B.PORTDISCHARGE, B.CUSTOMNO, B.ACCDATE,B.CARRIER, B.BSSOURCE, B.LANE, B.FORWARDER,B.NETWEIGHT,B.KGS,B.TEU,B.CNTRTOTAL,B.CORPID");
            sqlStr.Append(",B.CNTR1,B.CNTR2,B.CNTR3,B.CNTR4,B.CNTR5,B.CNTR6,B.CNTR7,B.CNTR8,B.CNTR9,B.CNTR10,B.OTCNTR,B.TRADETYPE,B.GOODSNAME,B.FEESTATUS");
            // MODIFYPR sums only approved modifications (APPLYSTATUS=2) converted by exchange
            // rate, and the sign depends on TYPE and APPLYTYPE. For TYPE 1, APPLYTYPE 1 or 3 with
            // AMOUNT 100 and rate 7 gives -700, and for any other TYPE the same row gives +700.
            // ISNULL turns a bill with no such rows into 0.
            sqlStr.Append(",ISNULL((SELECT SUM(CASE [TYPE] WHEN 1 THEN (CASE WHEN APPLYTYPE IN (1,3) THEN AMOUNT*ExChangerate*-1 ELSE AMOUNT*ExChangerate END) ELSE");
            sqlStr.Append(" (CASE WHEN APPLYTYPE IN (1,3) THEN AMOUNT*ExChangerate ELSE AMOUNT*ExChangerate*-1 END) END) FROM CH_FEE_MODIFY WHERE BSNO=B.BSNO and APPLYSTATUS=2),0) AS MODIFYPR");
            sqlStr.Append(" FROM v_op_bill B ");

            if (!string.IsNullOrEmpty(condition))
            {
                sqlStr.Append(" Where " + condition);
            }

            // When the client's sort string yields nothing, rows fall back to customer name, then
            // OPLB, then newest creation time first.
            string orderstraaa = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderstraaa))
            {
                sqlStr.Append(" order by " + orderstraaa);
            }
            else
            {
                sqlStr.Append(" order by B.CUSTOMERNAME,B.OPLB,B.CREATETIME DESC");
            }

            // With printstr "true" the method runs no query; it returns the assembled SQL text in
            // the Data field of the JSON response.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                JsonResponse cfgJson = new JsonResponse()
                {
                    Success = true,
                    Message = "完成",
                    Data = sqlStr.ToString()
                };

                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(cfgJson)
                };
            }
            else
            {
                // The whole statement travels as one string in the @sSQL input of sMsExesqlQry,
                // and the returned set is read back under the name Result_Set.
                List<CustomDbParamter> paralist = new List<CustomDbParamter>();
                CustomDbParamter para0 = new CustomDbParamter();
                para0.ParameterName = "@sSQL";
                para0.DbType = DbType.String;
                para0.Direction = ParameterDirection.Input;
                para0.Value = sqlStr.ToString();
                paralist.Add(para0);
                DBDataSetResult ld = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paralist, "Result_Set");
                // The client's start and limit are passed to RptHelper for paging over the
                // returned set.
                string jsonStr = RptHelper.GetRptJsonResult(start, limit, ld, "Result_Set", true, null, "");
                return new ContentResult()
                {
                    Content = jsonStr
                };
            }
        }

        /// <summary>
        /// 获取运费调整信息
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetFeeModify(string condition)
        {
            // Only approved rows with APPLYTYPE 1 or 3 are listed, and any caller condition is
            // appended with AND after these fixed filters.
            condition = SqlCondition.Checked(condition);
            StringBuilder sqlStr = new StringBuilder();
            sqlStr.Append("select ch_fee_modify.BSNO,ch_fee_modify.FEEID,ch_fee_modify.FEENAME,");
            sqlStr.Append("ch_fee_modify.TYPE,(case ch_fee_modify.TYPE when 1 then '收'else '付' end) as TYPEREF,ch_fee_modify.APPLYTYPE,");
            // APPLYTYPE 1 is labelled as a modification request; any other value, which here can
            // only be 3, is labelled as a deletion request.
            sqlStr.Append("(case ch_fee_modify.APPLYTYPE when 1 then '申请修改'else '申请删除' end) as APPLYTYPEREF,");
            sqlStr.Append("ch_fee_modify.APPLYUSER,(select ShowName from [user] where GID=ch_fee_modify.APPLYUSER) as APPLYUSERREF,ch_fee_modify.APPLYTIME,");
            sqlStr.Append("ch_fee_modify.AUDITUSER,(select ShowName from [user] where GID=ch_fee_modify.AUDITUSER) as AUDITUSERREF,ch_fee_modify.AUDITTIME,");
            sqlStr.Append(" ch_fee_modify.GROUPID from ch_fee_modify where ch_fee_modify.APPLYTYPE in (1,3) and APPLYSTATUS=2 ");
            if (!string.IsNullOrEmpty(condition))
            {
                sqlStr.Append(" and " + condition);
            }
            sqlStr.Append(" order by APPLYTIME");
            List<CustomDbParamter> paralist = new List<CustomDbParamter>();
            CustomDbParamter para0 = new CustomDbParamter();
            para0.ParameterName = "@sSQL";
            para0.DbType = DbType.String;
            para0.Direction = ParameterDirection.Input;
            para0.Value = sqlStr.ToString();
            paralist.Add(para0);
            DBDataSetResult ld = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paralist, "Result_Set");
            // This listing has no paging parameters; RptHelper is always given start 0 and limit
            // 100.
            string jsonStr = RptHelper.GetRptJsonResult(0, 100, ld, "Result_Set", true, null, "");
            return new ContentResult()
            {
                Content = jsonStr
            };
        }

        /// <summary>
        /// 根据用户权限过滤委托数据范围
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            // Builds the WHERE fragment used by BsListData. An empty return adds no restriction;
            // "1=2" matches no rows.
            string SqlStr = "";
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT ");         
            sql.Append(" VISIBLERANGE,OPERATERANGE ");
            sql.Append("  from VW_User_Authority ");//权限视图
            sql.Append("  where [NAME]='modFeeModifyreportRange' and USERID=@USERID and ISDELETE=0");

            // When the user has no modFeeModifyreportRange record, both ranges stay "4", so the
            // user sees nothing.
            string viewRange = "4", opRange = "4";
            Database Db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = Db.GetSqlStringCommand(sql.ToString());
            Db.AddInParameter(cmd, "@USERID", DbType.String, userid);
            using (IDataReader reader = Db.ExecuteReader(cmd))
            {
                // Only the first returned row is used; the loop breaks after reading it.
                while (reader.Read())
                {
                    viewRange = Convert.ToString(reader["VISIBLERANGE"]);
                    opRange = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }

            if (viewRange == "4")//仅限本人
            {
                // Level 4 yields a condition that is always false, so no bills are returned.
                SqlStr = "1=2";
            }
            else
            {
                if (viewRange == "3")//本人所属客服或经理
                {
                    // In BsListData, usercode is the session SHOWNAME, so level 3 matches bills
                    // where the user is the operator or the salesperson.
                    SqlStr = " (B.OP='" + EscapeSql(usercode) + "' OR B.SALE='" + EscapeSql(usercode) + "')";
                }
                else if (viewRange == "2")//所属公司所属部门
                {
                    // Level 2 on the "index" page lists bills of every user in the same company
                    // and department. Any other tb value falls back to a company-wide filter.
                    if (tb == "index")//首页只显示客服和经理的数据
                    {
                        RangeDA dal = new RangeDA();
                        string deptrang = dal.GetDEPTNAME(userid);//部门

                        StringBuilder qy = new StringBuilder();
                        // The names come from users linked to the given company and having the
                        // department name returned by RangeDA for this user.
                        qy.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                        Database Dbb = DatabaseFactory.CreateDatabase();
                        DbCommand qyCmd = Dbb.GetSqlStringCommand(qy.ToString());
                        Dbb.AddInParameter(qyCmd, "@COMPANYID", DbType.String, companyid);
                        Dbb.AddInParameter(qyCmd, "@DEPTNAME", DbType.String, deptrang);
                        using (IDataReader reader = Dbb.ExecuteReader(qyCmd))
                        {
                            SqlStr = "";
                            while (reader.Read())
                            {
                                // The first name opens the parenthesis and later names are chained
                                // with OR. Two users X and Y give " (B.OP='X' OR B.SALE='X' or
                                // B.OP='Y' OR B.SALE='Y')".
                                if (SqlStr == "")
                                {
                                    SqlStr = " (B.OP='" + EscapeSql(Convert.ToString(reader["SHOWNAME"]))
                                    + "' OR B.SALE='" + EscapeSql(Convert.ToString(reader["SHOWNAME"])) + "'";
                                }
                                else
                                {
                                    SqlStr = SqlStr + " or B.OP='" + EscapeSql(Convert.ToString(reader["SHOWNAME"]))
                                    + "' OR B.SALE='" + EscapeSql(Convert.ToString(reader["SHOWNAME"])) + "'";
                                }
                            }
                            // The group is closed only if at least one name was read; with no
                            // matching users the result becomes "1=2".
                            SqlStr = SqlStr == "" ? "1=2" : SqlStr + ")";
                            reader.Close();
                        }
                    }
                    else
                    {
                        SqlStr = " UPPER(B.Corpid)='" + EscapeSql(companyid) + "'";//所属公司
                    }
                }
                else if (viewRange == "1")//所属公司
                {
                    // Level 1 compares the upper-cased bill Corpid with companyid exactly as
                    // given, without upper-casing companyid.
                    SqlStr = " UPPER(B.Corpid)='" + EscapeSql(companyid) + "'";//所属公司
                }
            }
            // Any visibility value other than 1 to 4 leaves SqlStr empty, so no range filter is
            // applied.
            return SqlStr;
        }

        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a single-quoted SQL literal;
            // for example O'Neil becomes O''Neil. A null value becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
