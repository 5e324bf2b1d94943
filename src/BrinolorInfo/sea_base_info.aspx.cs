/*
 * Lists sea-freight records for the signed-in user's company in a repeater, one pager page at a
 * time, and lets the user filter, delete and export them. Page_Load copies the user, company, name
 * and department from session state into fields, and sends visitors without a user ID to an error
 * page. Searches and page changes both run GetSearchInfo, so paging keeps the current filters. A
 * successful delete rebinds through LoadMessage, which selects by company ID instead of the
 * filters. The export button queries with the same four filter inputs and streams the result as a
 * spreadsheet.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using CalbeRo.Models;
using System.Data.SqlClient;
using CalbeRo.EntityDA;


namespace CalbeRo.BrinolorInfo
{
    public partial class BrinolorInTradeList : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by the load, search, delete and export handlers for all of their database calls.
        /// </summary>
        private CalbeRo.EntityDA.Opsean opp = new CalbeRo.EntityDA.Opsean();
        public string strUserID;
        /// <summary>
        /// Filled in Page_Load from session; LoadMessage passes it to GetOPSEAN, so it must be set
        /// before that call.
        /// </summary>
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            else
            {
                // A user ID is required; without one the request goes to the error page and the
                // other session values are not read.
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
        }

        public void LoadMessage()
        {
            DataSet ds = opp.GetOPSEAN(strCompanyID);
            PagedDataSource src = new PagedDataSource();
            
            // The pager needs the full row count to draw its page links, while the repeater is
            // given only one page of rows.
            AspNetPager1.RecordCount = ds.Tables[0].Rows.Count;
            src.DataSource = ds.Tables[0].DefaultView;
            src.AllowPaging = true;
            // The pager counts pages from 1 and PagedDataSource counts from 0. With pager page 3
            // and a page size of 20, the repeater shows rows 40 to 59.
            src.CurrentPageIndex = AspNetPager1.CurrentPageIndex - 1;

            src.PageSize = AspNetPager1.PageSize;//PageSize为自定义的属性，表示每页要显示的项数/

            repeaterMess.DataSource = src;
            repeaterMess.DataBind();
        }
        /// <summary>
        /// Binding helper for the lock flag: DBNull gives an empty string; any other value is
        /// converted to bool and mapped to the locked or unlocked label.
        /// </summary>
        public string changeShow(object str)
        {
            if (str != DBNull.Value)
            {
                bool chang = Convert.ToBoolean(str);
                if (chang == true)
                {
                    return "已锁定";
                }
                else
                { 
                    return "未锁定";
                }
                  
            }
            else
            { 
                return "";
            }
        }
        protected void GetSearchInfo()
        {
            string endtime = txt_endTime.Value.Trim();
            string entatime = txt_enaTime.Value.Trim();
            string accdate = txt_accdate.Text.Trim();
            string allsearch = txt_allsearch.Text.Trim();
            // A null result leaves the repeater bound to whatever it showed before.
            DataSet ds = opp.GetDataByConditon(endtime, entatime, accdate, allsearch);
            if (ds != null)
            {
                PagedDataSource src = new PagedDataSource();

                AspNetPager1.RecordCount = ds.Tables[0].Rows.Count;

                src.DataSource = ds.Tables[0].DefaultView;
                src.AllowPaging = true;
                src.CurrentPageIndex = AspNetPager1.CurrentPageIndex - 1;

                src.PageSize = AspNetPager1.PageSize;

                repeaterMess.DataSource = src;
                repeaterMess.DataBind();
            }
        }
        protected void img_search_Click(object sender, ImageClickEventArgs e)
        {
            GetSearchInfo();
        }
    
        public void CommonMessageBox(string strtext)
        {
            ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + strtext + "！')</script>");
        }
        protected void img_DeleteInfo_Click(object sender, ImageClickEventArgs e)
        {
            // The hidden field holds the selected record keys separated by commas; an empty field
            // yields a single empty key.
            string strinfo = hid_saveallinfo.Value.Trim();
            string[] info = strinfo.Split(',');
            int n = opp.DeleteBrinolorInfo(info);
            // Only a return value of exactly 1 counts as success. The list is then rebound for the
            // whole company, without the search filters.
            if (n == 1)
            {
                CommonMessageBox("删除成功");
                LoadMessage();
            }
            else
            {
                CommonMessageBox("删除失败，请重试");
            }
        }

        protected void AspNetPager1_PageChanged(object sender, EventArgs e)
        {
            GetSearchInfo();
        }
        /// <summary>
        /// Null, DBNull and empty values all become an empty string through Convert.ToString and
        /// show as --. Any other value must parse as a date and is shown as yyyy-MM-dd.
        /// </summary>
        protected string ShowDateTime(object obt)
        {
            if (Convert.ToString(obt) != "")
            {
                DateTime FTime = Convert.ToDateTime(obt);
                return FTime.ToString("yyyy-MM-dd").Trim();
            }
            else
            {
                return "--";
            }
        }
        protected void img_btnexcel_Click(object sender, ImageClickEventArgs e)
        {
            string endtime = txt_endTime.Value.Trim();
            string entatime = txt_enaTime.Value.Trim();
            string accdate = txt_accdate.Text.Trim();
            string allsearch = txt_allsearch.Text.Trim();
            DataSet ds = opp.SetOpseanEcxel(endtime, entatime, accdate, allsearch);
            if (ds != null)
            {
                // One tab-separated title per exported column. It is passed with the table to
                // RenderToExcel, and the resulting stream is sent to the browser as report.xls.
                string strTitle = "委托编号" + "\t" + "委托单位" + "\t" + "委托方式" + "\t" + "业务状态" + "\t" + "费用状态" + "\t" + "会计期间"
                  + "\t" + "运单号" + "\t" + "发货人" + "\t" + "收货人" + "\t" + "船公司" + "\t" + "船名" + "\t" + "航次" + "\t" + "开船日期"
                  + "\t" + "到港日期" + "\t" + "装货港" + "\t" + "卸货港" + "\t" + "物品名称" + "\t" + "毛重" + "\t" + "毛重单位" + "\t" + "尺码" + "\t" + "尺码单位" + "\t" + "操作员"
                  + "\t" + "揽货人" + "\t" + "录入人" + "\t" + "录入时间" + "\t" + "修改人" + "\t" + "修改时间" + "\t" + "装货地址" + "\t" + "送货地址"
                  ;
                ExcelDA excel = new ExcelDA();
                System.IO.MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], strTitle.ToString().Trim());
                ExcelDA.RenderToBrowser(ms, Context, "report.xls");
            }
        }
    }
}
