/*
 * Code-behind for a list page that requires a signed-in session and can export query results as
 * tab-separated text named report.xls. Page_Load sends requests without USERID in the session to
 * the error page. It then either locks the bsno filter to the id query value or leaves it
 * editable, and records which case applies in h_showPm. The export button calls setExcelReport,
 * which runs the SQL text posted in hdSQL, writes the hdNAMES header and one line per row, and
 * ends the response.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.IO;
using CalbeRo.EntityDA;
using CalbeRo.Filter;
using Newtonsoft.Json;
namespace CalbeRo.ZenmerioInfoLCL
{
    public class WmsOutLCLList : System.Web.UI.Page
    {
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        protected HtmlHead Head1;
        protected HtmlGenericControl divexcel;
        protected HtmlInputButton btislock;
        protected HtmlInputButton btnotislock;
        protected HtmlSelect sel_customer;
        protected HtmlSelect sel_goods;
        protected HtmlInputText txt_bsno;
        protected HtmlGenericControl mygrid_container_invoiceapp;
        protected HtmlGenericControl div1;
        protected HtmlGenericControl divFeeT;
        protected HtmlGenericControl divFeeV;
        protected HtmlGenericControl div5;
        protected HtmlGenericControl divFeeV3;
        protected HtmlGenericControl divPACKT;
        protected HtmlGenericControl divPACKV;
        protected HtmlGenericControl divKGST;
        protected HtmlGenericControl divKGSV;
        protected HtmlGenericControl div8;
        protected HtmlGenericControl div4;
        protected HtmlGenericControl divFeeV2;
        protected HtmlGenericControl div6;
        protected HtmlGenericControl divFeeV4;
        protected HtmlGenericControl div2;
        protected HtmlGenericControl divFeeTH;
        protected HtmlGenericControl divFeeVH;
        protected HtmlGenericControl div7;
        protected HtmlGenericControl divFeeVH3;
        protected HtmlGenericControl divPACKTH;
        protected HtmlGenericControl divPACKVH;
        protected HtmlGenericControl divKGSTH;
        protected HtmlGenericControl divKGSVH;
        protected HtmlGenericControl div10;
        protected HtmlGenericControl div3;
        protected HtmlGenericControl divFeeVH2;
        protected HtmlGenericControl div9;
        protected HtmlGenericControl divFeeVH4;
        protected HtmlForm form1;
        protected HtmlInputHidden h_customer;
        protected HtmlInputHidden h_searchJson;
        protected HtmlInputHidden h_beginetd;
        protected HtmlInputHidden h_endetd;
        protected HtmlInputHidden h_goods;
        protected HtmlInputHidden h_bsno;
        protected HtmlInputHidden h_showPm;
        protected HtmlInputHidden h_curpage;
        protected HtmlInputHidden hdSQL;
        protected HtmlInputHidden hdUserID;
        protected HtmlInputHidden hdNAMES;
        protected Button btExcel1;

        protected void Page_Load(object sender, EventArgs e)
        {
            #region   用户状态

            if (Session["USERID"] != null)
                strUserID = Session["USERID"].ToString().Trim();
            else
            {
                // Server.Transfer ends this request after handing it to the error page, so the
                // code below runs only when a user id is present.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Session["SHOWNAME"] != null)
                strShowName = Session["SHOWNAME"].ToString();

            if (Session["COMPANYID"] != null)
                strCompanyID = Session["COMPANYID"].ToString();

            if (Session["DEPTNAME"] != null)
                strDeptName = Session["DEPTNAME"].ToString();
            #endregion
            if (Request.QueryString["id"] != null)
            {
                // With an id, the bsno box shows it but is disabled, and h_showPm is 0. The hidden
                // field carries the value, because a disabled input is not posted back.
                h_bsno.Value = Request.QueryString["id"].ToString();
                txt_bsno.Value = h_bsno.Value;
                txt_bsno.Disabled = true;
                h_showPm.Value = "0";
            }
            else
            {
                h_bsno.Value = "";
                txt_bsno.Value = "";
                txt_bsno.Disabled = false;
                h_showPm.Value = "1";
            }
        }
        protected void btExcel1_Click(object sender, EventArgs e)
        {
            setExcelReport();
        }
        protected void setExcelReport()
        {

            StringWriter sw = new StringWriter();
            string temp = "";
            // The first output line is the header text exactly as posted in hdNAMES.
            sw.WriteLine(hdNAMES.Value.Trim());

            T_ALL_DA da = new T_ALL_DA();
            // Every table in the set is written in turn, with no separator line between tables. A
            // null set writes nothing, and the page then renders normally.
            DataSet ds = da.GetAllSQL(hdSQL.Value.Trim());
            if (ds != null)
            {
                foreach (DataTable tbl in ds.Tables)
                {
                    foreach (DataRow row in tbl.Rows)
                    {
                        temp = "";
                        for (int i = 0; i < tbl.Columns.Count; i++)
                        {
                            // Trim removes tabs too, so a line holding only tabs counts as blank
                            // here. For the cells empty, a, empty: the first cell gives a tab, the
                            // second adds no separator and gives tab a, and the third adds one
                            // tab, so the line is tab a tab with three columns.
                            if (temp.Trim() != "")
                            {
                                temp = temp + "\t";
                            }

                            // An empty cell adds a tab only while the line is still blank; later
                            // empty cells rely on the separator added above.
                            if (row[i].ToString() == null || row[i].ToString() == "")
                            {
                                temp = temp == null ? "" : temp;
                                if (temp.Trim() == "")
                                {
                                    temp = temp + "\t";//选择空列
                                }
                            }
                            else
                            {
                                string str = row[i].ToString();
                                // In column index 9, spaces become full-width commas and CR LF
                                // pairs become full-width periods, so a multi-line value stays on
                                // one output line. A lone LF is left unchanged.
                                if (i == 9)
                                {
                                    str = str.Replace(" ", "，");
                                    str = str.Replace("\r\n", "。");
                                }
                                temp = temp + str.Trim();
                            }

                        }
                        sw.WriteLine(temp);
                    }
                }

                sw.Close();

                // The text is sent as a download named report.xls, with the Excel content type and
                // GB2312 encoding. Response.End then stops the page, so no page markup follows the
                // data.
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(sw);
                Response.End();
            }
        }
    }
}
