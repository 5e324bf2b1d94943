/*
 * Builds a profit report over the pickup headers in tmswlpchead, each joined to its business
 * header and its fee rows, and maps each result row into an RPT_zb_lrbbmb whose fields are all
 * strings. GetDataList wraps a caller-supplied filter in a grouped query and hands it to SetData,
 * which runs it on the default configured database and reads every row. GetData uses the same path
 * and keeps only the first row. GetDeptName is a separate lookup of distinct department names.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

using CalbeRo.Areas.TruckMng.Models.RPT_zb_lrbb;




namespace CalbeRo.Areas.TruckMng.DAL.RPT_zb_lrbb
{
    /// <summary>
    /// 报表类
    /// </summary>
    public class RPT_zb_lrbbDAL
    {

        /// <summary>
        /// 返回明细表列表
        /// </summary>
        public static List<RPT_zb_lrbbmb> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // Fees with feetype 1 add to ys and fees with feetype 2 add to yf, and lr is their
            // difference for each group. For example, fees 1:100, 1:50 and 2:30 on one pickup give
            // ys 150, yf 30 and lr 120. A pickup with no fee rows still appears through the left
            // join, and its sums are 0 because the CASE yields 0 for the null feetype.
            strSql.Append("select p.billno,p.VoyVeg,h.custname,h.custdate,h.mblno,h.containernos,sum(case when f.feetype=1 then f.amount else 0 end) as ys,sum(case when f.feetype=2 then f.amount else 0 end) as yf  ");
            strSql.Append(",sum((case when f.feetype=1 then f.amount else 0 end)-(case when f.feetype=2 then f.amount else 0 end)) as lr,h.username,h.detination,dbo.trimdate(p.ExpDate) ExpDate,p.ContainerType,(select CtnName from vMsTruckCtn where CtnCode=p.ContainerType) as ContainerType_Ref,p.ContainerNo  ");
            strSql.Append("from tmswlpchead p                                       ");
            strSql.Append("left join tmswlbshead h on h.billno=p.refbillno          ");
            strSql.Append("left join ch_fee f on f.bsno=p.gid                       ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition goes after the joins and before GROUP BY, so it filters fee rows
                // before they are summed and can use the aliases p, h and f. A null or empty
                // condition keeps every row.
                strSql.Append(" where " + strCondition + " ");
            }

            // Every column selected outside the sums must be listed here, including
            // p.ContainerType, which the ContainerType_Ref subquery uses. A new plain column added
            // to the select must be added here as well.
            strSql.Append("group by                               ");
            strSql.Append("p.billno,p.VoyVeg,h.custname,h.custdate,h.mblno    ");
            strSql.Append(",h.containernos,h.username,h.detination,p.ExpDate,p.ContainerType,p.ContainerNo  ");
            return SetData(strSql);
        }


        /// <summary>
        /// 返回明细表对象
        /// </summary>
        public static RPT_zb_lrbbmb GetData(string condition)
        {
            List<RPT_zb_lrbbmb> lt = GetDataList(condition);
            // Never returns null: no match gives an empty model. With no ORDER BY, the first of
            // several rows is whichever row the database returns first.
            if (lt.Count > 0)
                return lt[0];
            else
                return new RPT_zb_lrbbmb();
        }



        /// <summary>
        /// 创建明细表对象
        /// </summary>
        private static List<RPT_zb_lrbbmb> SetData(StringBuilder strSql)
        {
            List<RPT_zb_lrbbmb> lt = new List<RPT_zb_lrbbmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    RPT_zb_lrbbmb model = new RPT_zb_lrbbmb();
                    // Convert.ToString turns a NULL column into an empty string, for example
                    // header fields when no tmswlbshead row matched.
                    model.mblno = Convert.ToString(dr["mblno"]);
                    model.custdate = Convert.ToString(dr["custdate"]);
                    model.ExpDate = Convert.ToString(dr["ExpDate"]);
                    model.custname = Convert.ToString(dr["custname"]);
                    // The model's ContainerType receives the container name looked up as
                    // ContainerType_Ref, not the code held in ContainerType.
                    model.ContainerType = Convert.ToString(dr["ContainerType_Ref"]);
                    model.ContainerNo = Convert.ToString(dr["ContainerNo"]);

                    model.username = Convert.ToString(dr["username"]);
                    model.detination = Convert.ToString(dr["detination"]);
                    model.billno = Convert.ToString(dr["billno"]);
                    model.VoyVeg = Convert.ToString(dr["VoyVeg"]);
                    model.ys = Convert.ToString(dr["ys"]);
                    model.yf = Convert.ToString(dr["yf"]);
                    model.lr = Convert.ToString(dr["lr"]);
                    lt.Add(model);
                }
                dr.Close();
            }

            return lt;
        }

        /// <summary>
        /// 创建集团名称数据
        /// </summary>
        public static List<MsCorpDept> GetDeptName(string orgcode)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("  Distinct DEPTNAME ");
            strSql.Append("  from user_baseinfo");

            List<MsCorpDept> lt = new List<MsCorpDept>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsCorpDept model = new MsCorpDept();
                    model.DeptName = Convert.ToString(dr["DEPTNAME"]);
                    lt.Add(model);
                }
                dr.Close();
            }

            return lt;
        }
    }
}
