/*
 * Code-behind for an outbound warehouse list page. Page_Load requires a logged-in user in session,
 * records whether a record number arrived in the query string, and loads the user's visible and
 * operate ranges for the module "modWmsOutList" into hidden fields. The Excel button exports the
 * result of a SQL string held in Session["WmsOutListExcelSQL"], using the column headers posted in
 * hdNAMES. setExcelReport is a second export path that writes tab-separated text instead of a
 * generated workbook.
 */
namespace CalbeRo.ZenmerioFee
{
    using CalbeRo.EntityDA;
    using System;
    using System.IO;
    using System.Data;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    public class WmsOutList : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlGenericControl anylinkmenu2;
        protected HtmlAnchor imgAdd;
        protected HtmlAnchor imgAdd2;
        protected HtmlGenericControl anylinkmenu3;
        protected HtmlAnchor A1;
        protected HtmlAnchor A2;
        protected HtmlGenericControl divexcel;
        protected HtmlGenericControl anylinkmenu1;
        protected HtmlAnchor btprint;
        protected HtmlAnchor btprint2;
        protected HtmlInputButton btislock;
        protected HtmlInputButton btnotislock;
        protected HtmlSelect sel_customer;
        protected HtmlSelect sel_CLIENTNAMEOLD;
        protected HtmlSelect sel_STORAGENAME;
        protected HtmlSelect ddlISCHANGE;
        protected HtmlSelect sel_goods;
        protected HtmlInputText txt_goodsstandard;
        protected HtmlInputText txt_bsno;
        protected HtmlInputButton Button1;
        protected HtmlInputButton Button2;
        protected HtmlGenericControl mygrid_container_invoiceapp;
        protected HtmlGenericControl div2;
        protected HtmlGenericControl divFeeTH;
        protected HtmlGenericControl divFeeVH;
        protected HtmlGenericControl div7;
        protected HtmlGenericControl divFeeVH3;
        protected HtmlGenericControl divPACKTH;
        protected HtmlGenericControl divPACKVH;
        protected HtmlGenericControl div10;
        protected HtmlGenericControl div3;
        protected HtmlGenericControl divFeeVH2;
        protected HtmlGenericControl div9;
        protected HtmlGenericControl divFeeVH4;
        protected HtmlGenericControl divKGSTH;
        protected HtmlGenericControl divKGSVH;
        protected HtmlForm form1;
        /// <summary>
        /// Both range fields are refilled on every load from RangeDA for the current user.
        /// </summary>
        protected HtmlInputHidden hdRangeV;
        protected HtmlInputHidden hdRangeO;
        protected HtmlInputHidden h_customer;
        protected HtmlInputHidden h_CLIENTNAMEOLD;
        protected HtmlInputHidden h_STORAGENAME;
        protected HtmlInputHidden h_searchJson;
        protected HtmlInputHidden h_beginetd;
        protected HtmlInputHidden h_endetd;
        protected HtmlInputHidden h_goods;
        protected HtmlInputHidden h_bsno;
        protected HtmlInputHidden h_showPm;
        protected HtmlInputHidden h_curpage;

        /// <summary>
        /// Only checked for being non-empty before export; the query that runs is read from the
        /// session, not from this field.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSQL;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        /// <summary>
        /// Header text for the export: passed to RenderToExcel, or written as the first line of the
        /// text export.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdNAMES;
        protected global::System.Web.UI.WebControls.Button btExcel1;

        /// <summary>
        /// Set from Session["USERID"] in Page_Load; every later step uses it only after that check
        /// has passed.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a USERID the request moves to the error page, and the return keeps the
                // trimmed user ID from being used for the range lookups.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Session["SHOWNAME"] != null)
            {
                this.strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                this.strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                this.strDeptName = Session["DEPTNAME"].ToString();
            }
            if (Request.QueryString["id"] != null)
            {
                this.h_bsno.Value = Request.QueryString["id"].ToString();
                // h_showPm is "0" when an id is given and "1" otherwise, so the two hidden fields
                // always change together.
                this.h_showPm.Value = "0";
            }
            else
            {
                this.h_bsno.Value = "";
                this.h_showPm.Value = "1";
            }

            CalbeRo.EntityDA.RangeDA rangeda = new RangeDA();
            hdRangeV.Value = rangeda.GetVISIBLERANGE(this.strUserID.Trim(), "modWmsOutList");
            hdRangeO.Value = rangeda.GetOPERATERANGE(this.strUserID.Trim(), "modWmsOutList");
        }

        protected void btExcel1_Click(object sender, EventArgs e)
        {
            setExcelReport2();
        }


        protected void setExcelReport2()
        {
            if (hdSQL.Value.Trim() != "")
            {
                T_ALL_DA all = new T_ALL_DA();
                // Runs the SQL text stored in the session; if nothing is stored, Convert.ToString
                // gives an empty string.
                DataSet ds = all.GetAllSQL(Convert.ToString(Session["WmsOutListExcelSQL"]));
                if (ds != null)
                {
                    ExcelDA excel = new ExcelDA();
                    // Only the first table of the DataSet is exported; if ds is null, nothing is
                    // written to the response.
                    MemoryStream stream = ExcelDA.RenderToExcel(ds.Tables[0], hdNAMES.Value.Trim());
                    ExcelDA.RenderToBrowser(stream, this.Context, "report.xls");
                }
            }
        }

        protected void setExcelReport()
        {
            StringWriter strWrite = new StringWriter();
            string str = "";
            //添加第一个表头
            strWrite.WriteLine(hdNAMES.Value.Trim());
          
            T_ALL_DA all = new T_ALL_DA();
            System.Data.DataSet ds = all.GetAllSQL(Convert.ToString(Session["WmsOutListExcelSQL"]));

            if (ds != null)
            {
                foreach (System.Data.DataTable dt in ds.Tables)
                {
                    foreach (System.Data.DataRow row in dt.Rows)
                    {
                        str = "";
                        for (int i = 0; i < dt.Columns.Count; i++)//向excle单元格中添加数据
                        {
                            // Trim also strips tabs, so a row that so far holds only empty cells
                            // gets no separator here. For example, cells ["", "a", "b"] build
                            // "\t", then "\ta", then "\ta\tb".
                            if (str.Trim() != "")
                            {
                                str += "\t";
                            }
                            if (row[i].ToString() == null || row[i].ToString() == "")
                            {
                                str = str == null ? "" : str;
                                // An empty cell adds a tab only while the row is still blank;
                                // later empty cells rely on the separator added above. For
                                // example, ["a", "", "b"] becomes "a\t\tb".
                                if (str.Trim() == "")
                                {
                                    str += "\t";
                                } 
                            }
                            else
                            {
                                string dataItem = row[i].ToString();
                                // Column 9 has spaces replaced by full-width commas and CRLF
                                // replaced by full-width periods, since a raw line break would
                                // split the row in the tab-separated output.
                                if (i == 9)
                                {
                                    dataItem = dataItem.Replace(" ", "，");
                                    dataItem = dataItem.Replace("\r\n", "。");
                                }
                                str += dataItem.Trim();
                            }
                        }
                        strWrite.WriteLine(str);
                    }
                }
                //结束.写到客户端并退出
                strWrite.Close();
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");

                Response.ContentType = "application/ms-excel";
                // The text is sent as GB2312 with an .xls attachment name, and Response.End stops
                // the page from rendering after the data.
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(strWrite);
                Response.End();
            }
        }
    }
}
