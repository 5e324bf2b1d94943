/*
 * Serves a page that loads the signed-in user's session values and a record id, shows the server's
 * current date, and exports query results as a spreadsheet download. Page_Load runs on every
 * request and sends visitors with no session user id to the error page. The export button runs the
 * SQL text kept in session under WmsOutListExcelSQL. It writes the rows as tab-separated text
 * under a header line taken from a hidden field, and Excel opens that text as a worksheet.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.Models;
using System.Data;
using CalbeRo.EntityDA;

namespace CalbeRo.PRITEVIK
{
    public partial class PriteVikOutList : System.Web.UI.Page
    {
        /// <summary>
        /// Public fields filled from session in Page_Load. Each stays null when its session key is
        /// missing, except strUserID, whose absence ends the request.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // A missing user id ends normal processing here, so none of the later fields or
                // controls are set.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            // The query-string id is kept in a hidden field so it travels with the page. Without
            // an id, the field is reset to empty.
            if (Request.QueryString["id"] != null)
            {
                h_bsno.Value = Request.QueryString["id"].ToString();
            }
            else
            {
                h_bsno.Value = "";
            }
            T_ALL_DA da = new T_ALL_DA();
            // Style 20 formats the server's current date-time as year-month-day followed by the
            // time, and char(10) keeps only the first ten characters, so the box shows just the
            // date part.
            tbislockdate.Text = da.GetStrSQL("rq", "select convert(char(10),getdate(),20) as rq");
        }
        //--------------------------------------导出
        protected void btExcel1_Click(object sender, EventArgs e)
        {
            setExcelReport();
        }
        protected void setExcelReport()
        {
            System.IO.StringWriter mS = new System.IO.StringWriter();
            string strsendmessagelist;
            strsendmessagelist = "";
            // The first line written is the header row, copied as-is from the hidden field.
            mS.WriteLine(this.hdNAMES.Value.Trim());
            T_ALL_DA eFmsTMenuDA = new T_ALL_DA();
            // Convert.ToString turns a missing session value into an empty string rather than
            // null.
            DataSet ds = eFmsTMenuDA.GetAllSQL(Convert.ToString(Session["WmsOutListExcelSQL"]));
            if (ds != null)
            {
                foreach (DataTable dt in ds.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        strsendmessagelist = "";
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            // Trim also strips tabs, so while the line holds only separators this
                            // check sees it as empty and adds none; the empty-cell branch below
                            // supplies that tab instead. Trace: cells empty, empty, "A" give "\t",
                            // then "\t\t", then "\t\tA", which is three columns.
                            if (strsendmessagelist.Trim() != "")
                            {
                                strsendmessagelist = strsendmessagelist + "\t";
                            }
                            if (dr[i].ToString() == null || dr[i].ToString() == "")
                            {
                                strsendmessagelist = strsendmessagelist + "";
                                if (strsendmessagelist.Trim() == "")
                                {
                                    strsendmessagelist = strsendmessagelist + "\t";
                                }
                            }
                            else
                            {
                                String strValue = dr[i].ToString();
                                // Column 9 has spaces replaced by full-width commas and CRLF pairs
                                // by full-width full stops, so multi-line text stays in one row.
                                // Every value is then trimmed.
                                if(i==9)
                                {
                                    strValue = strValue.Replace(" ","，");
                                    strValue = strValue.Replace("\r\n", "。");
                                }
                                strsendmessagelist = strsendmessagelist + strValue.Trim();
                            }
                        }
                        mS.WriteLine(strsendmessagelist);
                    }
                }
                mS.Close();
                // Reached only when the query returned a DataSet; otherwise no file is sent and
                // the page renders normally. The writer is already closed, but Response.Write
                // still gets its text through ToString, and Response.End stops the page so no HTML
                // follows the file.
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(mS);//输出流
                Response.End();       
            }
        }
    }
}
