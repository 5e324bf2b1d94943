/*
 * Produces the import profit report as a flat list. One SQL batch first copies fee rows into the
 * temp table #t, with each amount multiplied by its exchange rate and split into receivable and
 * payable columns by feetype. It then returns, in one result set, the #t detail rows, one subtotal
 * row per HTH and import date, and one grand total row. The temp table is dropped at the end of
 * the same batch. SetData maps the text columns into RptProfitmb objects, and the public action
 * pages that list in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.Import.Models.RptProfit;

namespace CalbeRo.Areas.Import.Controllers
{
    public class RptProfitController : Controller
    {
        //
        // GET: /Import/RptProfit/

        public ActionResult Index()
        {
            return View();
        }

        //
        // GET: /Import/RptProfit/GetDataList
        /// <summary>
        /// 进口利润报告
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Paging happens in memory over the whole report, including the subtotal and total
            // rows. So a page boundary can fall between a contract's details and its subtotal.
            List<RptProfitmb> allRecords = GetDataList(condition, sort);
            var rows = allRecords.Skip(start).Take(limit);

            string resContent = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                TotalCount = allRecords.Count,
                Rows = rows.ToList()
            });

            return new ContentResult { Content = resContent };
        }
        /// <summary>
        /// 取得列表数据
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        private static List<RptProfitmb> GetDataList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // "select ... into #t" creates the session temp table from the union that follows. It
            // returns no result set itself, so the reader's first result set is the final combined
            // select.
            strSql.Append(" select m.HTH,t1.* into #t from ( ");
            
            // For feetype 1 rows, ys is amount*exchangerate cast to numeric(18,2), and yf is 0.
            // For feetype 2 rows, yf is the same product without the cast, and ys is 0. For
            // example, amount 100 at rate 6.8 with feetype 1 gives ys 680.00 and yf 0.
            strSql.Append(" select gid,bsno ContractNo,customername,feetype,feename,  ");
            strSql.Append(" case feetype when 1 then convert(numeric(18,2),amount*c.exchangerate) else 0 end ys, ");
            strSql.Append(" case feetype when 2 then amount*c.exchangerate else 0 end yf, ");
            // y and s are constant 0 in every row. The subtotal and total rows carry the
            // differences in y_ref and s_ref text instead.
            strSql.Append(" 0 y, ");
            strSql.Append(" case feetype when 1 then convert(numeric(18,2),settlement*c.exchangerate) else 0 end ss, ");
            strSql.Append(" case feetype when 2 then settlement*c.exchangerate else 0 end sf, ");
            strSql.Append(" 0 s,  ");
            // Each _ref column is the two-decimal text of the matching amount for the row's own
            // fee type, and an empty string for the other type. SetData reads these text columns
            // rather than the numeric ones.
            strSql.Append(" case feetype when 1 then convert(varchar,convert(numeric(18,2),amount*c.exchangerate)) else '' end ys_ref,  ");
            strSql.Append(" case feetype when 2 then convert(varchar,convert(numeric(18,2),amount*c.exchangerate)) else '' end yf_ref,'' y_ref, ");
            strSql.Append(" case feetype when 1 then convert(varchar,convert(numeric(18,2),settlement*c.exchangerate)) else '' end ss_ref, ");
            strSql.Append(" case feetype when 2 then convert(varchar,convert(numeric(18,2),settlement*c.exchangerate)) else '' end sf_ref, ");
            strSql.Append(" '' s_ref, ");
            strSql.Append(" dbo.trimdate(enterdate) [feedate],c.remark,Currency from ch_fee c ");

            strSql.Append(" left join import_main m on m.contractno=c.bsno ");
            // Only ch_fee rows with feestatus 0, 1, 2, 8 or 9 enter this first branch. The second
            // branch takes statuses 10 and 11.
            strSql.Append(" where feestatus in(0,1,2,8,9)  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The same condition is appended with "and" to both branches. It is applied to
                // ch_fee c joined to import_main m, so it may use columns of either table.
                strSql.Append(" and " + strCondition);
            }

            strSql.Append(" union all select gid,bsno ContractNo,customername,feetype,feename,  ");
            strSql.Append(" case feetype when 1 then convert(numeric(18,2),amount*c.exchangerate) else 0 end ys, ");
            strSql.Append(" case feetype when 2 then amount*c.exchangerate else 0 end yf, ");
            strSql.Append(" 0 y, ");
            strSql.Append(" case feetype when 1 then convert(numeric(18,2),settlement*c.exchangerate) else 0 end ss, ");
            strSql.Append(" case feetype when 2 then settlement*c.exchangerate else 0 end sf, ");
            strSql.Append(" 0 s,  ");
            strSql.Append(" case feetype when 1 then convert(varchar,convert(numeric(18,2),amount*c.exchangerate)) else '' end ys_ref,  ");
            strSql.Append(" case feetype when 2 then convert(varchar,convert(numeric(18,2),amount*c.exchangerate)) else '' end yf_ref,'' y_ref, ");
            strSql.Append(" case feetype when 1 then convert(varchar,convert(numeric(18,2),amount*c.exchangerate)) else '' end ss_ref, ");
            strSql.Append(" case feetype when 2 then convert(varchar,convert(numeric(18,2),amount*c.exchangerate)) else '' end sf_ref, ");
            strSql.Append(" '' s_ref, ");
            strSql.Append(" dbo.trimdate(enterdate) [feedate],c.remark,Currency from ch_fee c ");

            strSql.Append(" left join import_main m on m.contractno=c.bsno ");
            strSql.Append(" where feestatus in(10,11)  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // The outer left join adds HTH from import_main to every fee row. Fees with no
            // matching contract get a null HTH.
            strSql.Append("  ) t1 left join import_main m on m.contractno=t1.ContractNo ");
            strSql.Append(" order by t1.ContractNo ,t1.[feedate]  ");

            // Detail rows pass through with ZJY set to an empty string. They must list the same
            // columns, in the same order, as the two summary selects below for the union to line
            // up.
            strSql.Append(" select gid,ContractNo,hth,customername,feetype,feename,ys,yf,y,ss,sf,s,ys_ref,yf_ref,y_ref ");
            strSql.Append(" ,ss_ref,sf_ref,s_ref,feedate,remark,'' ZJY from #t union all ");

            // In the subtotal rows, ContractNo is the literal 'y' and feetype is 3. The
            // customername column holds '到港日' plus the arrival date. The sums go only into the
            // _ref text columns, and the feedate and remark columns carry the two balance texts.
            strSql.Append(" select '','y',#T.hth,'到港日'+dbo.trimdate(m.ArrivalDate) [ArrivalDate],3,'小计' feename, ");
            strSql.Append(" 0,0,0,0,0,0,convert(varchar,convert(numeric(18,2),sum(ys))),convert(varchar,convert(numeric(18,2),sum(yf))), ");
            
            strSql.Append(" convert(varchar,convert(numeric(18,2),(sum(ys)-sum(yf)))), ");
            strSql.Append(" convert(varchar,convert(numeric(18,2),sum(ss))), ");
            strSql.Append(" convert(varchar,convert(numeric(18,2),sum(sf))), ");
            strSql.Append(" convert(varchar,convert(numeric(18,2),(sum(ss)-sum(sf)))), ");
            
            // The numbers work like this: if ys sums to 1000, yf to 600, ss to 800 and sf to 500,
            // then y_ref is 400.00 and s_ref is 300.00. The feedate column becomes '应收节余：200.00'
            // and the remark column '应付节余：100.00'. ZJY is (1000-800)-(600-500) = 100.00.
            strSql.Append(" '应收节余：'+convert(varchar,convert(numeric(18,2),(sum(ys)-sum(ss)))),  ");
            strSql.Append(" '应付节余：'+convert(varchar,convert(numeric(18,2),(sum(yf)-sum(sf)))), ");
            strSql.Append(" convert(varchar,convert(numeric(18,2),(sum(isnull(ys,0))-sum(isnull(ss,0))))-convert(numeric(18,2),(sum(isnull(yf,0))-sum(isnull(sf,0)))))     ");
            strSql.Append(" from #t left join import_main m on m.contractno=#t.ContractNo ");
            // Grouping is by HTH together with import_main's creattime and arrivaldate. One HTH
            // with differing dates therefore yields several subtotal rows.
            strSql.Append(" group by #t.hth,creattime,arrivaldate union all ");
            // The grand total row has ContractNo 'z', HTH '总计' and feetype 4, and aggregates all
            // of #t without grouping. It appears even when #t is empty; in that case its sums are
            // null.
            strSql.Append(" select '','z','总计','',4,'' feename, ");
            strSql.Append(" 0,0,0,0,0,0,convert(varchar,convert(numeric(18,2),sum(ys))),convert(varchar,convert(numeric(18,2),sum(yf))), ");
            
            strSql.Append(" convert(varchar,convert(numeric(18,2),(sum(ys)-sum(yf)) ) ), ");
            strSql.Append(" convert(varchar,convert(numeric(18,2),sum(ss))), convert(varchar,convert(numeric(18,2),sum(sf))), ");
            strSql.Append(" convert(varchar,convert(numeric(18,2),(sum(ss)-sum(sf)))), ");
            
            strSql.Append(" '应收节余：'+convert(varchar,convert(numeric(18,2),(sum(ys)-sum(ss)))), ");
            strSql.Append(" '应付节余：'+convert(varchar,convert(numeric(18,2),(sum(yf)-sum(sf)))), ");
            strSql.Append(" convert(varchar,convert(numeric(18,2),(sum(isnull(ys,0))-sum(isnull(ss,0))))-convert(numeric(18,2),(sum(isnull(yf,0))-sum(isnull(sf,0)))))   ");
            strSql.Append(" from #t left join import_main m on m.contractno=#t.ContractNo ");
            
            // Every ordering starts with HTH. This keeps each HTH's details and its 'y' subtotal
            // rows together, and the literal ContractNo values then take part in the order within
            // it.
            string tablestr = DatasetSort.Getsortstring(sort);//排序字段
            if (!string.IsNullOrEmpty(tablestr))
            {
                // Only the exact string " HTH  ASC", with two spaces, selects the default
                // multi-column order. Any other non-empty sort string is added after HTH.
                if (tablestr != " HTH  ASC") { strSql.Append(" order by HTH," + tablestr); }
                else { strSql.Append(" order by HTH,contractno,customername,feename,FeeDate "); }
            }
            else
            {
                strSql.Append(" order by HTH,contractno,customername,feename,FeeDate ");
            }
            // The temp table is dropped as the last statement of the batch, after the result rows
            // have been selected.
            strSql.Append(" drop table #t ");
            return SetData(strSql);
        }

        /// <summary>
        /// 设置值
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<RptProfitmb> SetData(StringBuilder strSql)
        {
            var LCountRecords = new List<RptProfitmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader webReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (webReader.Read())
                {
                    RptProfitmb lCountmb = new RptProfitmb();
                    // Only the identifying and text columns are mapped. The numeric ys, yf, y, ss,
                    // sf and s columns are not read into RptProfitmb.
                    lCountmb.gid = Convert.ToString(webReader["gid"]);
                    lCountmb.ContractNo = Convert.ToString(webReader["ContractNo"]);
                    lCountmb.HTH = Convert.ToString(webReader["HTH"]);
                    lCountmb.CustomerName = Convert.ToString(webReader["CustomerName"]);
                    lCountmb.FeeType = Convert.ToString(webReader["FeeType"]);
                    lCountmb.FeeName = Convert.ToString(webReader["FeeName"]);
                    lCountmb.ys_ref = Convert.ToString(webReader["ys_ref"]);
                    lCountmb.yf_ref = Convert.ToString(webReader["yf_ref"]);
                    lCountmb.y_ref = Convert.ToString(webReader["y_ref"]);
                    lCountmb.ss_ref = Convert.ToString(webReader["ss_ref"]);
                    lCountmb.sf_ref = Convert.ToString(webReader["sf_ref"]);
                    lCountmb.s_ref = Convert.ToString(webReader["s_ref"]);
                    lCountmb.FeeDate = Convert.ToString(webReader["FeeDate"]);
                    lCountmb.Remark = Convert.ToString(webReader["Remark"]);
                    lCountmb.ZJY = Convert.ToString(webReader["ZJY"]);
                    LCountRecords.Add(lCountmb);
                }
                webReader.Close();
            }
            return LCountRecords;
        }
    }
}
