/*
 * Builds and runs a per-customer freight summary: fee rows are joined to dispatch heads and bill
 * heads, split into land-freight and other amounts, and summed per bill, then per box kind and
 * customer, with 20- and 40-foot container counts added. GetDataList assembles the SQL text,
 * optionally splicing in a caller-supplied filter, and passes it to SetData. SetData runs it on
 * the default Enterprise Library database and turns each row into an RPT_lymb whose values are all
 * strings. GetData calls GetDataList and keeps only its first row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.TruckMng.Models.RPT_ly;
using System.Collections.Generic;
using System.Text;

namespace CalbeRo.Areas.TruckMng.DAL.RPT_ly
{
    public class RPT_lyDAL
    {
        /// <summary>
        /// 获取数据List
        /// 稽核状态，0编辑；1已提交稽核；2稽核通过；3稽核不通过；4账单生成；5账单审核通过；6账单审核不通过；7账单关闭；8已核销；4,2,5已生成账单；
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<RPT_lymb> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append("select X.bstype , ");
            strSql.Append("sum(isnull(Y.C40,0)) as C40,  ");
            strSql.Append("sum(isnull(Y.C20,0)) as C20,	 ");
            strSql.Append("X.CUSTOMERNAME ,  ");
            strSql.Append("sum(X.zong) as 'zong', sum(X.lyf) as 'lyf', sum(X.zf) as 'zf' ");


            // Subquery X yields one row per bill; bstype 2 is labelled '空箱' and every other value,
            // including null, '重箱'. zong is lyf plus zf for that bill.
            strSql.Append("from (select M.BillNo,	case M.bstype when 2 then '空箱' else '重箱' end as bstype, ");
            strSql.Append("M.FEETYPE,M.CUSTOMERNAME,  ");
            strSql.Append("N.CustLikeManName as ContactName,N.CustDate,N.MblNo,N.VoyVeg,  ");
            strSql.Append("SUM(M.lyf+M.zf) as zong,	SUM(M.lyf) as lyf,SUM(M.zf) as zf, ");
            strSql.Append("N.Gid,N.SendYardName,N.DstArea   ");
            strSql.Append("from  ( select bs.BillNo,A.bstype,B.FeeType, ");
            strSql.Append("	bs.CustName as CustomerName,   ");
            // Each fee amount lands in exactly one column: a fee named '陆运费' of 300 and another
            // fee of 50 give lyf 300, zf 50, zong 350.
            strSql.Append("	case B.feename when '陆运费' then B.Amount else 0  end as lyf,  ");
            strSql.Append("	case B.feename when '陆运费' then 0 else B.Amount end as zf    ");
            strSql.Append("	  from tValreRelPcHead A   ");
            strSql.Append("	  left join ch_fee b on b.bsno = a.gid       ");
            strSql.Append("	  left join code_fee C on  B.FEENAME = C.name    ");
            strSql.Append("	  left join tValreRelBsHead bs on bs.billno = A.refbillno   ");
            // Only fees with FeeStatus 0 or 8 are counted, and A.Gid=B.BsNo in the where clause
            // drops rows the left join to ch_fee left unmatched.
            strSql.Append("		 where A.Gid=B.BsNo and B.FeeStatus in (0,8)  ");
            strSql.Append("	  ) M inner join tValreRelBsHead N on M.BillNo=N.BillNo  ");
            // strCondition is appended as raw SQL text, so it must be a valid predicate over the M
            // and N columns. It filters rows before the per-bill grouping. Null or empty means no
            // filter.
            if (!string.IsNullOrEmpty(strCondition))
            { strSql.Append(" where " + strCondition); }

            strSql.Append(" group by M.BillNo,M.bstype,M.FEETYPE,M.CUSTOMERNAME,N.CustDate,N.MblNo,N.VoyVeg,N.Gid,N.SendYardName,N.DstArea,N.CustLikeManName   ");
            // Subquery Y totals containers per BillNo and is joined to X on X.GId. Types starting
            // '40' or '45' count toward C40, '20' toward C20, and any other type is ignored.
            strSql.Append(") X left join (select BillNo, ");
            strSql.Append("sum(case when LEFT(ContainerType,2) in ('40','45') then ContainerQty else 0 end) as C40, ");
            strSql.Append("sum(case when LEFT(ContainerType,2) in ('20') then ContainerQty else 0 end) as C20 ");
            strSql.Append("from tValreRelBsCtn group by BillNo) Y on Y.BillNo=X.GId   ");
            // Final rows are one per box kind and customer. isnull turns bills with no matching
            // container rows into 0 before summing.
            strSql.Append("group by X.bstype,X.CUSTOMERNAME   ");
            strSql.Append("order by X.CUSTOMERNAME ");
            return SetData(strSql);
        }
        /// <summary>
        /// 获取数据List
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static RPT_lymb GetData(string condition)
        {
            // Because of the order by, the first row belongs to the alphabetically first customer.
            // With no rows, a new RPT_lymb with its own defaults is returned instead of null.
            List<RPT_lymb> list = GetDataList(condition);
            if (list.Count > 0)
                return list[0];
            else
                return new RPT_lymb();
        }

        /// <summary>
        /// Runs the SQL as plain text with no parameters on the database returned by
        /// DatabaseFactory.CreateDatabase(). It reads seven named columns from each row, and
        /// Convert.ToString turns a DBNull value into an empty string. The reader is disposed by
        /// the using block even if a read fails.
        /// </summary>
        private static List<RPT_lymb> SetData(StringBuilder strSql)
        {
            List<RPT_lymb> lst = new List<RPT_lymb>();
            Database sqlServerDatabase = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = sqlServerDatabase.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    RPT_lymb item = new RPT_lymb();

                    item.bstype = Convert.ToString(dr["bstype"]);
                    item.C20 = Convert.ToString(dr["C20"]);
                    item.C40 = Convert.ToString(dr["C40"]);
                    item.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    item.zong = Convert.ToString(dr["zong"]);
                    item.lyf = Convert.ToString(dr["lyf"]);
                    item.zf = Convert.ToString(dr["zf"]);
                    lst.Add(item);
                }
                dr.Close();
            }
            return lst;
        }
       
    }
}
