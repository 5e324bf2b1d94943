/*
 * Builds a grouped, summed fee query over vw_ch_fee_invoice_duty_free for one company, then either
 * runs it into model objects or returns it as SQL text. GetDataListSQL builds the shared inner
 * query, giving one row per GID_i, customer, invoice, bill, vessel, voyage, ports and remark group
 * with four summed amount columns. GetDataList adds an ordering and passes the text to SetData,
 * which maps each row to a RptChFeeInvoiceDutyFree. GetDataListStr instead wraps the same query in
 * an outer select with Chinese column headings and returns the SQL without running it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Text;
using System.Linq;

using Microsoft.Practices.EnterpriseLibrary.Data;

using CalbeRo.MvcShipping.Models.RptChFeeInvoiceDutyFree;
using CalbeRo.Areas.CommMng.Models; 

namespace CalbeRo.MvcShipping.DAL.RptChFeeInvoiceDutyFreeDAL
{
    public class RptChFeeInvoiceDutyFreeDAL
    {
        public static List<RptChFeeInvoiceDutyFree> GetDataList(string strCondition, string userid,string usercode,string companyid,string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            string strWhere = GetDataListSQL(strCondition, userid, usercode, companyid);
           
            strSql.Append(strWhere);

            // When the sort string yields nothing, the fixed invoice, customer and bill order
            // below applies.
            string orderby = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderby))
            {
                strSql.Append(" order by "+orderby);
            }
            else
            {
                strSql.Append(" order by INVOICENO,CUSTOMERNAME_i,MBLNO");
            }

            return SetData(strSql);
        }
        /// <summary>
        /// Returns SQL text only; nothing is executed here, so the caller runs it.
        /// </summary>
        public static string GetDataListStr(string strCondition, string userid, string usercode, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            string strWhere = GetDataListSQL(strCondition, userid, usercode, companyid);

            // The aliases become the displayed column headings; GID_i is left out of this outer
            // select.
            string strFields = "CUSTOMERNAME_i as 委托方名称,INVOICENO as 发票号,MBLNO as [(运)提单号],VESSEL as 船名,VOYNO as 航次,PORTLOAD as 起运港,PORTDISCHARGE as 卸货港,REMARK as 备注,gjUSD as [国际运费USD],gjRMB as [国际运费RMB],gkRMB as 港口码头费,qtRMB as 其他收费项";

            // The inner query is wrapped as a derived table so the outer select can rename and
            // order its grouped columns.
            strSql.Append("select " + strFields + " from (" + strWhere + ") as a");

            strSql.Append(" order by INVOICENO,CUSTOMERNAME_i,MBLNO");

            return strSql.ToString();
        }
        public static string GetDataListSQL(string strCondition, string userid, string usercode, string companyid)
        {
            
            StringBuilder strSql = new StringBuilder();
            // The 1=1 lets every later filter start uniformly with " and ".
            strSql.Append("select GID_i,CUSTOMERNAME_i,INVOICENO,MBLNO,VESSEL,VOYNO,PORTLOAD,PORTDISCHARGE,REMARK,SUM(gjUSD) as gjUSD,SUM(gjRMB) as gjRMB,SUM(gkRMB) as gkRMB,SUM(qtRMB) as qtRMB from vw_ch_fee_invoice_duty_free where 1=1");
                                   
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition is inserted verbatim as SQL, so it must be a complete boolean
                // expression over the view's columns.
                strSql.Append(" and " + strCondition);
            }

            // Single quotes in companyid are doubled to stay inside the literal, and a null
            // companyid becomes an empty string, so rows with an empty COMPANYID are matched.
            strSql.Append(" and COMPANYID='"+(companyid ?? "").Replace("'", "''")+"'");
            // Grouping repeats every non-summed selected column; adding a column to the select
            // requires adding it here too.
            strSql.Append(" group by GID_i,CUSTOMERNAME_i,INVOICENO,MBLNO,VESSEL,VOYNO,PORTLOAD,PORTDISCHARGE,REMARK");
            
            return strSql.ToString();
        }
        /// <summary>
        /// Opens a connection from the default configured database and materialises every row
        /// before returning.
        /// </summary>
        private static List<RptChFeeInvoiceDutyFree> SetData(StringBuilder strSql)
        {
            List<RptChFeeInvoiceDutyFree> listData = new List<RptChFeeInvoiceDutyFree>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    RptChFeeInvoiceDutyFree model=new RptChFeeInvoiceDutyFree();
                    model.GID_i = dataReader["GID_i"] == null ? "" : Convert.ToString(dataReader["GID_i"]);
                    model.CUSTOMERNAME_i = dataReader["CUSTOMERNAME_i"] == null ? "" : Convert.ToString(dataReader["CUSTOMERNAME_i"]);
                    model.INVOICENO = dataReader["INVOICENO"] == null ? "" : Convert.ToString(dataReader["INVOICENO"]);
                    model.MBLNO = dataReader["MBLNO"] == null ? "" : Convert.ToString(dataReader["MBLNO"]);
                    model.VESSEL = dataReader["VESSEL"] == null ? "" : Convert.ToString(dataReader["VESSEL"]);
                    model.VOYNO = dataReader["VOYNO"] == null ? "" : Convert.ToString(dataReader["VOYNO"]);
                    model.PORTLOAD = dataReader["PORTLOAD"] == null ? "" : Convert.ToString(dataReader["PORTLOAD"]);
                    model.PORTDISCHARGE = dataReader["PORTDISCHARGE"] == null ? "" : Convert.ToString(dataReader["PORTDISCHARGE"]);
                    model.REMARK = dataReader["REMARK"] == null ? "" : Convert.ToString(dataReader["REMARK"]);
                    // The four amounts are per-group SUMs from GetDataListSQL, so each holds the
                    // total for one invoice and bill combination.
                    model.gjUSD = dataReader["gjUSD"] == null ? 0 : Convert.ToDecimal(dataReader["gjUSD"]);
                    model.gjRMB = dataReader["gjRMB"] == null ? 0 : Convert.ToDecimal(dataReader["gjRMB"]);
                    model.gkRMB = dataReader["gkRMB"] == null ? 0 : Convert.ToDecimal(dataReader["gkRMB"]);
                    model.qtRMB = dataReader["qtRMB"] == null ? 0 : Convert.ToDecimal(dataReader["qtRMB"]);
                    listData.Add(model);                    
                }  
                dataReader.Close();
            }
            return listData;
        }
    }
}
