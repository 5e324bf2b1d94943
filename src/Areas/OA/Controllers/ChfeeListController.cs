/*
 * Builds a fee report. One SQL batch copies fee rows joined with settlement data into a temporary
 * table, then returns them with a totals row appended, and the public action pages the whole list
 * in memory and wraps it in a JSON envelope for a grid. Control runs from GetDataList(start,
 * limit, ...) to GetDataList(condition) to SetData, which maps each result row to a ChfeeList. No
 * state is kept between requests, and each call opens its own reader through the default
 * configured database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using CalbeRo.Areas.OA.Models.ChfeeList;
using CalbeRo.TruckMng.Helper;
namespace CalbeRo.Areas.OA.Controllers
{
    /// <summary>
    /// 费用报表
    /// </summary>
    public class ChfeeListController : Controller
    {
        #region 视图
        /// <summary>
        /// 列表页
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }
        #endregion
        #region 公共方法
        /// <summary>
        /// 获取费用报表List
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Every matching row, plus the totals row, is loaded before paging, so the cost of a
            // request grows with the full result and not with limit.
            var data = GetDataList(condition);//查询数据

            // TotalProperty counts the totals row too. With 45 fee rows data.Count is 46, and
            // start=40, limit=20 returns the 6 rows from index 40 on. Skip and Take stop at the
            // end of the list, so a start past the end yields an empty Root.
            var result = JsonConvert.Serialize(new { success = true, Message = "查询成功", TotalProperty = data.Count, Root = data.Skip(start).Take(limit).ToList() });//Json化
            return new ContentResult() { Content = result };
        }

        /// <summary>
        /// sql动态查询数据
        /// </summary>
        /// <param name="strCondition">要查询的条件</param>
        /// <returns></returns>
        private static List<ChfeeList> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();

            #region 金额拆借sql
            // This select list fills #T1, and its column order must stay aligned position by
            // position with the 34 values of the totals row below. A feetype of 1 routes Amount to
            // amount_ys and amount_rmbys; any other feetype routes it to amount_yf and
            // amount_rmbyf, and the other pair is 0. For example, Amount 100 at exchangerate 6.5
            // with feetype 1 gives amount_ys 100 and amount_rmbys 650.
            strSql.Append(@"
 select * into #T1 from(SELECT f.GId,f.BsNo,f.FeeStatus, 
(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=f.FeeStatus) as FeeStatus_Ref, 
(select NAME from vMsTruckFeeType where NAME=f.FeeName) as FeeName_Ref, 
(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref 
,f.BXGID,f.enterdate,f.CustomerName as CustomerName_Ref,f.Unit,f.UnitPrice,f.Quantity, 
 case f.feetype when 1 then f.Amount else 0 end amount_ys, 
 case f.feetype when 1 then 0 else f.Amount end amount_yf, 
 case f.feetype when 1 then f.Amount*f.exchangerate else 0 end amount_rmbys, 
 case f.feetype when 1 then 0 else f.Amount*f.exchangerate end amount_rmbyf, 
f.Currency,f.ExChangerate,f.Remark,vs.MBLNO,vs.customername buyer,vs.Vessel,vs.Voyno, 
(select showname from [user] where gid=f.enteroperator) createuser, 
dbo.f_danhao(f.gid,4) AC,dbo.f_danhao(f.gid,5) AD,dbo.f_danhao(f.gid,9) CR,dbo.f_danhao(f.gid,1) DR, 
f.ACCDATE,f.ISVOU,f.VOUCHERNO,f.AUDITDATE,(select showname from [user] where gid=f.auditoperator) auditoperator 
,dbo.f_VOUNO(f.gid) VOUNO   
from ch_fee f   
left join vw_settlement vs on (f.bsno=vs.bsno)  ");
            // The condition is placed inside the subquery, so it can refer to the f and vs
            // aliases. When it is null or empty, every fee row is taken.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Closes the subquery, then returns #T1 followed by one row whose BsNo is 'zzzzzzzz'
            // and whose four amount columns hold the sums over #T1. The final order by bsno places
            // that row after every BsNo that sorts below 'zzzzzzzz'. #T1 is dropped at the end of
            // the same batch, so each call builds it afresh.
            strSql.Append(@" )tt  
select * from #T1  
union all  
select '','zzzzzzzz',0,'','','','','','','',0,0,
 sum(amount_ys),sum(amount_yf),sum(amount_rmbys),sum(amount_rmbyf),  
'',0,'','','','','',
'','','','','',
'','','','','',''  
from #T1 order by bsno,FeeType_Ref,FeeName_Ref,customername_Ref,enterdate 
drop table #T1 
");
            #endregion
            return SetData(strSql);
        }


        /// <summary>
        /// Runs the batch and maps every row by column name. Convert.ToString turns DBNull into an
        /// empty string, and the amounts, rate and dates reach the client as strings.
        /// </summary>
        private static List<ChfeeList> SetData(StringBuilder strSql)
        {
            var flow = new List<ChfeeList>();
            Database db = DatabaseFactory.CreateDatabase();
            using (var dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    // UnitPrice and Quantity are the only decimal conversions. A NULL in either
                    // column makes Convert.ToDecimal throw, while the totals row supplies 0 for
                    // both.
                    ChfeeList m = new ChfeeList
                    {
                        GId = Convert.ToString(dr["GId"]),
                        BSNO = Convert.ToString(dr["BSNO"]),
                        FeeStatus = Convert.ToString(dr["FeeStatus"]),
                        FeeStatus_Ref = Convert.ToString(dr["FeeStatus_Ref"]),
                        FeeName_Ref = Convert.ToString(dr["FeeName_Ref"]),
                        FeeType_Ref = Convert.ToString(dr["FeeType_Ref"]),
                        BXGID = Convert.ToString(dr["BXGID"]),
                        EnterDate = Convert.ToString(dr["EnterDate"]),
                        CustomerName_Ref = Convert.ToString(dr["CustomerName_Ref"]),
                        Unit = Convert.ToString(dr["Unit"]),
                        UnitPrice =Convert.ToDecimal(dr["UnitPrice"]),
                        Quantity = Convert.ToDecimal(dr["Quantity"]),
                        Amount_YS = Convert.ToString(dr["Amount_YS"]),
                        Amount_YF = Convert.ToString(dr["Amount_YF"]),
                        Amount_RMBYS = Convert.ToString(dr["Amount_RMBYS"]),
                        Amount_RMBYF = Convert.ToString(dr["Amount_RMBYF"]),
                        Currency = Convert.ToString(dr["Currency"]),
                        ExChangerate = Convert.ToString(dr["ExChangerate"]),
                        Remark = Convert.ToString(dr["Remark"]),
                        MBLNO = Convert.ToString(dr["MBLNO"]),
                        buyer = Convert.ToString(dr["buyer"]),
                        Vessel = Convert.ToString(dr["Vessel"]),
                        Voyage = Convert.ToString(dr["Voyno"]),
                        CreateUser = Convert.ToString(dr["CreateUser"]),
                        AC = Convert.ToString(dr["AC"]),
                        AD = Convert.ToString(dr["AD"]),
                        CR = Convert.ToString(dr["CR"]),
                        DR = Convert.ToString(dr["DR"]),
                        ACCDATE = Convert.ToString(dr["ACCDATE"]),
                        ISVOU = Convert.ToString(dr["ISVOU"]),
                        VOUCHERNO = Convert.ToString(dr["VOUCHERNO"]),
                        VOUNO = Convert.ToString(dr["VOUNO"]),
                        AUDITOPERATOR = Convert.ToString(dr["AUDITOPERATOR"]),
                        AUDITDATE = Convert.ToString(dr["AUDITDATE"])
                    };
                    flow.Add(m);
                }
                dr.Close();
            }
            // Row order is the one set by the SQL order by; nothing is re-sorted here.
            return flow;
        }
        #endregion
    }
}
