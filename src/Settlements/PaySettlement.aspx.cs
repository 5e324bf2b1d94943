/*
 * Backs a pay settlement page whose Excel button exports a query result. Page_Load copies the mod
 * query value into the hidden h_mod field on every request. On a click, setExcelReport2 runs the
 * SQL text posted in the hidden hdSQL field through T_ALL_DA.GetAllSQL. It hands the first table
 * and the hdNAMES text to ExcelDA, which builds the workbook and sends it as report.xls.
 * setExcelReport writes the same data as tab-separated text under an Excel content type instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using CalbeRo.EntityDA;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using System.Data.OleDb;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace CalbeRo.Settlements
{
    public class PaySettlement : PageBase
    {
        private string strModuleName = "";
        protected System.Web.UI.HtmlControls.HtmlGenericControl divexcel;
        protected System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_billno;
        protected System.Web.UI.HtmlControls.HtmlInputButton input1;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_amount1;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_amount2;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_mblno;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_other;
        protected System.Web.UI.HtmlControls.HtmlInputButton Button1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_paysettlement;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_mod;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSearch;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdNAMES;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSQL;
        protected System.Web.UI.WebControls.ImageButton ibExcel;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["mod"] != null)
            {
                strModuleName = Request.QueryString["mod"].ToString();
                // Writing the value into h_mod keeps the module name in the rendered page whenever
                // the query carries it.
                h_mod.Value = strModuleName;
            }
        }

        protected void ibExcel_Click(object sender, EventArgs e)
        {
            setExcelReport2();
        }

        protected void setExcelReport2()
        {
            // A blank hdSQL skips the export and the page renders normally; a null DataSet from
            // GetAllSQL does the same.
            if (this.hdSQL.Value.Trim() != "")
            {
                T_ALL_DA taDA = new T_ALL_DA();
                DataSet feeDS = taDA.GetAllSQL(this.hdSQL.Value.Trim());
                if (feeDS != null)
                {
                    ExcelDA excelDA = new ExcelDA();
                    // Only the first table of the set is exported; hdNAMES is passed along as the
                    // column-name text.
                    System.IO.MemoryStream memoryStream = ExcelDA.RenderToExcel(feeDS.Tables[0], this.hdNAMES.Value.Trim());
                    ExcelDA.RenderToBrowser(memoryStream, Context, "report.xls");
                }
            }
        }    

        protected void setExcelReport()
        {
            StringWriter sw = new StringWriter();
            string strline = "";
            // The hdNAMES text is written unchanged as the first line, ahead of the data rows.
            sw.WriteLine(this.hdNAMES.Value.Trim());// col names

            T_ALL_DA taDA = new T_ALL_DA();
            DataSet feeDS = taDA.GetAllSQL(this.hdSQL.Value.Trim());
            if (feeDS != null)
            {
                // Rows of every table in the set are written one after another under the single
                // header line.
                foreach (DataTable dt in feeDS.Tables)
                    foreach (DataRow dr in dt.Rows)
                    {
                        strline = "";
                        // Cells are joined by tabs and trimmed. Because Trim also strips tabs, a
                        // line made only of tabs counts as empty, so a leading empty cell adds its
                        // tab in the inner branch instead: a row ("", "x") gives "\tx" and ("a",
                        // "", "b") gives "a\t\tb", keeping every column in place.
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            if (strline.Trim() != "")
                            {
                                strline = strline + "\t";
                            }

                            if (dr[i].ToString() == null || dr[i].ToString() == "")
                            {
                                strline = strline + "";
                                if (strline.Trim() == "")
                                {
                                    strline = strline + "\t";
                                }
                            }
                            else
                            {
                                strline = strline + dr[i].ToString().Trim();
                            }
                        }
                        sw.WriteLine(strline);
                    }

                sw.Close();
                //文件响应处理
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");

                Response.ContentType = "application/ms-excel";
                // The text is sent in GB2312 under an Excel content type, and Response.End stops
                // the rest of the page from being appended to the file.
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(sw);
                Response.End();
            }
        }
    }
}
