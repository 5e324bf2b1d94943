/*
 * Exports invoice query results as a downloadable "report.xls". The SQL comes from the session key
 * InvoiceMakeOutExcelSQL and the header from the hdNAMES hidden field. The Excel button runs
 * setExcelReport2, which passes the first result table to ExcelDA to build and send the workbook.
 * setExcelReport writes the same data as tab-separated text in GB2312 encoding.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Invoice
{
    public class InvoiceMakeOut : PageBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        protected void ibExcel_Click(object sender, EventArgs e)
        {
            setExcelReport2();
        }
        /// <summary>
        /// Exports only when hdSQL holds non-blank text and the session holds a query. hdSQL's
        /// value only decides whether the export runs. The query itself always comes from the
        /// session.
        /// </summary>
        protected void setExcelReport2()
        {
            if (hdSQL.Value.Trim() != "" && Convert.ToString(Session["InvoiceMakeOutExcelSQL"]) != "")
            {
                T_ALL_DA da = new T_ALL_DA();
                DataSet dsPort = da.GetAllSQL(Convert.ToString(Session["InvoiceMakeOutExcelSQL"]));
                if (dsPort != null)
                {
                    ExcelDA excelDA = new ExcelDA();
                    // Only the first table of the result set is rendered, with the hdNAMES text as
                    // the column header line.
                    MemoryStream ms = ExcelDA.RenderToExcel(dsPort.Tables[0], hdNAMES.Value.Trim());
                    ExcelDA.RenderToBrowser(ms, this.Context, "report.xls"); //调用输出函数
                }
            }
        }
        /// <summary>
        /// Builds the file by hand: the first line is the hdNAMES text, then one line per row of
        /// every returned table. Each line is trimmed cell values joined by tabs.
        /// </summary>
        protected void setExcelReport()
        {
            StringWriter sw = new StringWriter();
            string strData = "";
            sw.WriteLine(hdNAMES.Value.Trim());//列名


            T_ALL_DA da = new T_ALL_DA();
            DataSet dsPort = da.GetAllSQL(Convert.ToString(Session["InvoiceMakeOutExcelSQL"]));
            if (dsPort != null)
            {
                foreach (DataTable t in dsPort.Tables)
                {
                    foreach (DataRow r in t.Rows)
                    {
                        strData = "";
                        for (int j = 0; j < t.Columns.Count; j++)
                        {
                            // Trim also strips tabs, so a line that so far holds only tabs counts
                            // as empty here. For cells "", "A", "" the line becomes "\tA\t". For
                            // "A", "", "B" it becomes "A\t\tB".
                            if (strData.Trim() != "")
                            {
                                strData += "\t";
                            }
                            if (r[j].ToString() == null || r[j].ToString() == "")
                            {
                                strData = strData == null ? "" : strData;
                                // An empty cell adds a tab only while the line is still blank.
                                // Later empty cells rely on the separator added above.
                                if (strData.Trim() == "")
                                {
                                    strData += "\t";
                                }
                            }
                            else
                            {
                                strData += r[j].ToString().Trim();
                            }
                        }
                        sw.WriteLine(strData);//按行写
                    }
                }
                sw.Close();
                Response.AddHeader("Content-Disposition", "attachment; filename=" + "report.xls");
                Response.ContentType = "application/ms-excel";
                // Sets the encoding so Chinese text in the header and cells is written as GB2312.
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(sw); //写入流


                // Ends the response so that no page markup is appended after the file content.
                Response.End();
            }
        }

        protected System.Web.UI.HtmlControls.HtmlGenericControl divexcel;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
        protected System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_billno;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_amount1;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_amount2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_invoicelist;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSearch;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdNAMES;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSQL;
        protected System.Web.UI.WebControls.ImageButton ibExcel;
    }
}
