/*
 * Lists truck dispatch records in a paged repeater, filtered by date range, two checkboxes and a
 * free-text box. Page_Load needs a USERID session value and copies the other display values from
 * the session. The search button and the pager both call searchTruckInfo, which queries opseaDA
 * and shows one page of the result. The status command and the delete button change data through
 * opseaDA, rerun the same search and report the outcome in a browser alert.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.BrinolorInfo
{
    public partial class OpLetterTruckList : System.Web.UI.Page
    {
        /// <summary>
        /// Filled from the session on every request and left as empty strings when the matching key
        /// is missing, except USERID, whose absence ends the request.
        /// </summary>
        public string strUserID = "";
        public string strCompanyID = "";
        public string strShowName = "";
        public string strDeptName = "";
        private CalbeRo.EntityDA.Opsean opseaDA = new CalbeRo.EntityDA.Opsean();
        private CalbeRo.Models.OpseanEntity opseaEntity = new CalbeRo.Models.OpseanEntity();
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 用户和公司信息
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            else
            {
                // Server.Transfer hands the request to the error page; the return stops the
                // remaining session reads.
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
            #endregion
            if (!IsPostBack)
            {
                
            }
        }

        public  void LoadRepeterInfo()
        {
        DataSet  OrderDataSet= opseaDA.GetNewCtnInfo();
       PagedDataSource ps = new PagedDataSource();
       ps.DataSource = OrderDataSet.Tables[0].DefaultView ;
       // RecordCount takes the full row count so the pager can work out how many pages exist; the
       // data source below shows only one slice.
       AspNetPager1.RecordCount = OrderDataSet.Tables[0].Rows.Count;    //一共多少行
       ps.AllowPaging = true;    //允许分页
       // AspNetPager counts pages from 1 while PagedDataSource counts from 0, so pager page 3
       // selects index 2.
       ps.CurrentPageIndex = AspNetPager1.CurrentPageIndex - 1;    //当前页
       ps.PageSize = AspNetPager1.PageSize ;     //每页最多显示多少行数据
       rep_letterTruck.DataSource = ps;    //绑定Repeater
       rep_letterTruck.DataBind();//绑定数据
       
        }
        #region 查询出车信息数据
        public void searchTruckInfo()
        {
            string strtype = "";
            string strstatus = "";
            string strStartTime = txt_startime.Value.Trim();
            string strEndTime = txt_endtime.Value.Trim();
            string moresearch = txtmoresearch.Text.Trim();
            

            // An unchecked box leaves its filter as an empty string; the load box sends type "0"
            // and the send box sends status "1".
            if (check_load.Checked == true)
            {
              strtype = "0";
            }
            if (check_send.Checked == true)
            {
               strstatus = "1";
            }
            // The whole matching table is fetched on every search and page change, and paging
            // happens only in memory below.
            DataTable dt = opseaDA.SearchTrucBy(strStartTime, strEndTime,strtype,strstatus,moresearch);
            PagedDataSource ps = new PagedDataSource();
            ps.DataSource = dt.DefaultView;
            AspNetPager1.RecordCount = dt.Rows.Count;    //一共多少行
            ps.AllowPaging = true;    //允许分页
            ps.CurrentPageIndex = AspNetPager1.CurrentPageIndex - 1;    //当前页
            ps.PageSize = AspNetPager1.PageSize;     //每页最多显示多少行数据
            rep_letterTruck.DataSource = ps;    //绑定Repeater
            rep_letterTruck.DataBind();//绑定数据
        }
        #endregion

        #region 装货送货转换状态
        public string changeTruckType(object str)
        {
            // Convert.ToInt32 turns null into 0, so a null shows the load label, while DBNull or
            // non-numeric text throws.
            int getInt = System.Convert.ToInt32(str);
            switch (getInt)
            {
                case 0:
                    return "<span style=\"color:#B22222; font-family:@新宋体;\">装货</span>";
                case 1:
                    return "<span style=\"color:#7744FF ; font-family:@新宋体;\">送货</span>";
                default:
                    return "未知";
            }
        }
        #endregion

        #region 转换确认线状态方式
         public string changeIsTeamStatus(object str)
        {
            int getInt = System.Convert.ToInt32(str);
            switch (getInt)
            {
                case 0:
                    return "<span style=\"color:#B22222; font-family:@新宋体;\">生成单据</span>";
                case 1:
                    return "<span style=\"color:#7744FF; font-family:@新宋体;\">完毕状态</span>";
                default:
                    return "未操作";
            }
        }
        #endregion

        //客户端弹出提示框消息
        public void CommonMessageBox(string strtext)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + strtext + "！')</script>");
        }
        #region 页码跳转

        protected void AspNetPager1_PageChanged(object sender, EventArgs e)
        {
            // Reads the filter controls as posted with the page change, so the new page uses
            // whatever filters the form holds now.
            searchTruckInfo();
        }
        #endregion

        #region 查询事件

        protected void img_btnsearch_Click(object sender, ImageClickEventArgs e)
        {
            searchTruckInfo();
        }
        #endregion

        #region 修改送货状态
        protected void rep_letterTruck_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            if (e.CommandName == "isTeamStatus")
            {
                // CommandArgument carries the row's truck id from the repeater template; the list
                // reloads only when ChangeLetterStatus returns true.
                string truckid = e.CommandArgument.ToString();
                bool Result = opseaDA.ChangeLetterStatus(truckid);
                if (Result == true)
                {
                    searchTruckInfo();
                    CommonMessageBox("操作成功");

                }
                else
                {
                    CommonMessageBox("操作失败,请重试");
                }
            }
            
        }
        #endregion

        #region 时间类型转换
        protected string ShowDateTime(object obt)
        {
            // Convert.ToString gives an empty string for null and DBNull, so missing dates show as
            // "--"; any other text must parse as a date or the conversion throws.
            if (System.Convert.ToString(obt) != "")
            {

                DateTime dt = System.Convert.ToDateTime(obt);
                return dt.ToString("yyyy-MM-dd").Trim() ;
            }
            else
            {
                return "--";
            }


        }
        #endregion

        #region 删除出车信息
        protected void img_DeleteInfo_Click(object sender, ImageClickEventArgs e)
        {
            // The hidden field holds the selected ids joined by commas, and every split piece,
            // including an empty one from a stray comma, goes to DeleteLetterTruckbyID.
            string[] strid = hid_savedeleteinfo.Value.Split(new char[] { ',' });
            int intresult = opseaDA.DeleteLetterTruckbyID(strid);
            // Only a return of exactly 1 counts as success; any other value shows the failure
            // alert and leaves the list unchanged.
            if (intresult == 1)
            {
                searchTruckInfo();
                CommonMessageBox("删除成功");
            }
            else
            {
                CommonMessageBox("删除失败，请重试");
            }
        }
        #endregion
    }
}
