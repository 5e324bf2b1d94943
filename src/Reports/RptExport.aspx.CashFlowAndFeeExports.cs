/*
 * Turns report queries into Excel downloads. Each method wraps the query text passed as
 * strCondition in an outer select that picks and orders columns, then runs it through
 * T_ALL_DA.GetAllSQL. When a DataSet comes back, the first table is rendered with
 * ExcelDA.RenderToExcel and streamed to the browser as report.xls.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using CalbeRo.EntityDA;
using System.Data.SqlClient;

namespace CalbeRo.Reports
{
    public partial class RptExport : System.Web.UI.Page
    {
       


        protected void ExcelRptCwCfsIndex(string strCondition,string formname)
        {
            //报表第一行抬头
            T_ALL_DA db = new T_ALL_DA();
            // Tab-separated caption row passed as the header text to RenderToExcel, with one
            // caption per selected field in the same order.
            string fdName = "会计期间	项目	本月金额	本年累计金额";
            //数据
            string fieldlist="ACCDATE,ITEMNAME,QTYBLC,QTYLASTBLC";
            // The caller's query becomes a derived table aliased a, so it must expose these four
            // fields plus LINENUM, which sets the row order.
            strCondition = "select " + fieldlist+ " from (" + strCondition + ") as a order by LINENUM";                       

            DataSet ds = db.GetAllSQL(strCondition.Trim());

            if (ds != null)
            {
                ExcelDA excelrpt = new ExcelDA();
                // Only the first table of the DataSet is exported.
                System.IO.MemoryStream excelstream = ExcelDA.RenderToExcel(ds.Tables[0], fdName.Trim());

                ExcelDA.RenderToBrowser(excelstream, this.Context, "report.xls");
            }
        }

        protected void ExcelMsCwVouchersGlChFeeIndex(string strCondition, string formname)
        {
            //报表第一行抬头
            T_ALL_DA db = new T_ALL_DA();
            // No header text is passed here; each field is aliased to its Chinese caption in the
            // select list instead.
            string fdName = "";

            string fieldlist="VOUALLNO as 凭证号,OPLBNAME as 业务类型,CUSTOMERNAME as 委托单位,CUSTNO as 委托单号,MBLNO as 主提单号,ACCDATE as 会计期间,ETD as 业务日期,FEETYPE as 费用类型,FEESTATUS as 费用状态,FEENAME as 费用名称,SETTLEMENTNAME as 结算单位,UNIT as 单位,UNITPRICE as 不含税单价,TAXRATE as 税率,TAXUNITPRICE as 单价,QUANTITY as 数量,NOTAXAMOUNT as 不含税金额,AMOUNT as 金额,CURRENCY as 币别,EXCHANGERATE as 汇率,ACCTAXRATE as 销项税率,SETTLEMENT as 结算金额,INVOICE as 开票金额,INVOICENUM as 发票号码,REMARK as 费用备注,ENTEROPERATOR as 录入人,ENTERDATE as 录入时间";
            strCondition = "select " + fieldlist + " from (" + strCondition + ") as a order by LINENUM";

            System.Data.DataSet ds = db.GetAllSQL(strCondition.Trim());

            if (ds != null)
            {
                ExcelDA excelrpt = new ExcelDA();
                System.IO.MemoryStream excelstream = ExcelDA.RenderToExcel(ds.Tables[0], fdName.Trim());

                ExcelDA.RenderToBrowser(excelstream, this.Context, "report.xls");
            }
            
        }
        //出口杂费查询...发票号明细表DutyFreeIndex
        protected void ExcelMsRptChFeeInvoiceDutyFreeIndex(string strCondition, string formname)
        {
            //报表第一行抬头
            T_ALL_DA db = new T_ALL_DA();
            string fdName = "";

            // Square brackets quote the aliases, which lets a caption such as the bill-number one
            // contain parentheses.
            string fieldlist = "CUSTOMERNAME_i as 委托方名称,INVOICENO as 发票号,MBLNO as [(运)提单号],VESSEL as 船名,VOYNO as 航次,PORTLOAD as 起运港,PORTDISCHARGE as 卸货港,REMARK as 备注,gjUSD as [国际运费USD],gjRMB as [国际运费RMB],gkRMB as 港口码头费,qtRMB as 其他收费项";
            // Sorted by invoice number, then client, then bill number, so the rows for one invoice
            // appear together.
            strCondition = "select " + fieldlist + " from (" + strCondition + ") as a order by INVOICENO,CUSTOMERNAME_i,MBLNO";

            System.Data.DataSet ds = db.GetAllSQL(strCondition.Trim());

            if (ds != null)
            {
                ExcelDA excelrpt = new ExcelDA();
                System.IO.MemoryStream excelstream = ExcelDA.RenderToExcel(ds.Tables[0], fdName.Trim());

                ExcelDA.RenderToBrowser(excelstream, this.Context, "report.xls");
            }
            
        }

       
    }
}
