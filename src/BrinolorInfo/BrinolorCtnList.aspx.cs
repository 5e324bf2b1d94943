/*
 * Lists container rows so an operator can record truck number, driver, identity card and mobile
 * for each row, and can bundle checked rows into one dispatch record under a chosen truck team.
 * Page_Load copies the user and company out of the session, and on the first request LoadPageInfo
 * picks a mode from the "handdle" query value: oneEdit, moreEdit or addItem. Every mode binds
 * gridview_ctnlist through the single opseaDA object, then gridViewAddAttri disables controls
 * according to label text in the bound rows. Paging re-runs the mode's query each time and slices
 * the whole table with a PagedDataSource. Saves go through RowCommand for one row, or through
 * img_MakeLetterTruck_Click, which writes each checked row and then calls GenerateMenuTruck.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;

using CalbeRo;
using CalbeRo.Models;
using CalbeRo.EntityDA;
/// <summary>
///  海运集装箱装拖车
///  时间:2014-3-25
/// </summary>

namespace CalbeRo.BrinolorInfo
{
    /// <summary>
    /// Code-behind for the container-to-truck list; all state except the control tree and view
    /// state is rebuilt on every request, because a new page instance serves each one.
    /// </summary>
    public class BrinolorCtnList : System.Web.UI.Page
    {
        /// <summary>
        /// Server controls from the page markup, reached through these field names; the grid's row
        /// templates hold further controls that are found by ID at run time.
        /// </summary>
        protected HtmlForm form1;
        protected HtmlGenericControl span_Status;
        protected TextBox txt_allsearch;
        protected RadioButton rad_loadGood;
        protected RadioButton rad_sendGood;
        protected ImageButton imgbtn_search;
        protected DropDownList drop_TRUCK;
        protected ImageButton img_MakeLetterTruck;
        protected ImageButton img_PrintLetterTruck;
        protected GridView gridview_ctnlist;
        /// <summary>
        /// Pager whose CurrentPageIndex starts at 1 and whose PageSize sets the slice; each binding
        /// method sets RecordCount from the full row count so the pager can work out how many pages
        /// there are.
        /// </summary>
        protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
        /// <summary>
        /// Hidden input that carries strCompanyID into the rendered page; it is refilled on every
        /// request whenever the session has a company ID.
        /// </summary>
        protected HtmlInputHidden hid_comanyid;

        /// <summary>
        /// The one data-access object that every query and write on this page goes through.
        /// </summary>
        CalbeRo.EntityDA.Opsean opseaDA = new CalbeRo.EntityDA.Opsean();
        //保存对像
        OpseanEntity opseaEntity = new OpseanEntity();
        /// <summary>
        /// One entity, filled in place before each insert or update call; both RowCommand and the
        /// make-button loop overwrite its fields rather than creating a new entity.
        /// </summary>
        OpCtnTruckEntity opctnTruckEntity = new OpCtnTruckEntity();

        /// <summary>
        /// Session-derived values. Only strUserID is required; the others stay "" when their
        /// session key is missing.
        /// </summary>
        public string strUserID = "";
        public string strCompanyID = "";
        public string strShowName = "";
        public string strDeptName = "";

        /// <summary>
        /// Search flags passed to GetSearchInfo's query: "0" when load is chosen, "1" when send is
        /// chosen, "" otherwise; they start as "" on every request.
        /// </summary>
        private string loadgood = "";
        private string sendgood = "";


        /// <summary>
        /// Sets up the session state before anything else, and on the first request only it binds
        /// the grid for the requested mode.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //判断登陆超时
            if (Session["USERID"] != null)
            {
                //当前登陆操作员ID
                strUserID = Session["USERID"].ToString();
            }
            else
            {
                // Server.Transfer ends the current response, so nothing after it runs when USERID
                // is missing from the session.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            //操作员
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            //当前登陆操作员的公司ID
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
                // Runs on postbacks as well as the first request, so the hidden company field is
                // always filled, not only when LoadPageInfo runs.
                hid_comanyid.Value = strCompanyID;
            }
            //部门
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            //判断窗口被加载时执行
            if (!IsPostBack)
            {
                //加载信息
                LoadPageInfo();
                //公司ID
                hid_comanyid.Value = strCompanyID;
            }
        }
        #region 公共类
        //加载查询条件
        public void LoadPageInfo()
        {
            // QueryString returns null for a missing key, and null != "" is true, so the block is
            // entered; none of the three mode checks then match, and the grid and team list stay
            // unbound.
            if (Request.QueryString["handdle"] != "")
            {
                //单项编辑
                if (Request.QueryString["handdle"] == "oneEdit")
                {
                    // In oneEdit mode the id is the dispatch number built by getBSNO (see the
                    // redirect in img_MakeLetterTruck_Click). A missing id makes ToString throw on
                    // null.
                    string gid = Request.QueryString["id"].ToString().Trim();
                    GetOneEdit(gid, strCompanyID);
                    //增加修改限制
                    gridViewAddAttri();
                    //加载车队
                    LoadTeamTruck();
                    //单项绑定车队
                    drop_TRUCK.SelectedValue = MenuTeamTruck(gid);
                }
                //多项编辑
                if (Request.QueryString["handdle"] == "moreEdit")
                {
                    string[] id;
                    // Comma list of container keys, e.g. "A,B" becomes ["A","B"]; a trailing comma
                    // would add an empty last element.
                    id = Request.QueryString["id"].ToString().Trim().Split(',');
                    LoadMoreEditInfo(id, strCompanyID);
                    //增加修改限制
                    gridViewAddAttri();
                    //加载车队
                    LoadTeamTruck();
                    span_Status.InnerText = "多项编辑";
                }
                //添加箱型记录
                if (Request.QueryString["handdle"] == "addItem")
                {
                    // addItem defaults to load goods, so the following GetSearchInfo sends
                    // loadgood "0" and sendgood "".
                    rad_loadGood.Checked = true;
                    //加载车队
                    LoadTeamTruck();
                    //查询海代信息
                    GetSearchInfo();
                    //绑定状态
                    //根据是否选中装货或者送货
                    rad_loadGood.Checked = true;
                    span_Status.InnerText = "装货";
                    // Printing is switched off in the add mode.
                    img_PrintLetterTruck.Enabled = false;
                    img_PrintLetterTruck.ToolTip = "打印受限";
                }
            }
        }
        /// <summary>
        /// 加载车队
        /// </summary>
        public void LoadTeamTruck()
        {
            // The team table supplies NewColumns as display text and SHORTNAME as the value that
            // is later sent to GenerateMenuTruck.
            DataTable teamtruckTable = opseaDA.GetTeamInfo(strCompanyID);
            if (teamtruckTable != null)
            {
                drop_TRUCK.DataSource = teamtruckTable.DefaultView;
                drop_TRUCK.DataTextField = "NewColumns";
                drop_TRUCK.DataValueField = "SHORTNAME";
                drop_TRUCK.DataBind();
            }
            // Inserted after DataBind because DataBind replaces the item list; the placeholder's
            // value "" is what SelectedValue returns when no team is picked.
            ListItem TeamTruckselect = new ListItem("--请选择车队--","");
            drop_TRUCK.Items.Insert(0, TeamTruckselect);

        }
        /// <summary>
        /// 具体到单个派送菜单查看车队
        /// </summary>
        /// <param name="leid"></param>
        /// <returns></returns>
        public string MenuTeamTruck(string leid)
        {
            // Looks up the team stored for one dispatch number, and the result is used directly as
            // the dropdown's SelectedValue.
            string teamTrucker = opseaDA.GetMenuTruckByLeid(leid);
            return teamTrucker;
        }
        /// <summary>
        /// 弹出对话框
        /// </summary>
        /// <param name="strtext"></param>
        public void CommonMessageBox(string strtext)
        {
            // The text is wrapped in a script alert with a full-width exclamation mark added. The
            // key is always "", so only the first call in a request registers; later messages in
            // the same request are dropped.
            ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + strtext + "！')</script>");
        }
        public void addNewLetterTruck()
        {
            DataTable ctnemptytable = opseaDA.GetCtnEmptyInfo(strCompanyID);
            PagedDataSource ctn_pdsource = new PagedDataSource();
            ctn_pdsource.DataSource = ctnemptytable.DefaultView;
            this.AspNetPager1.RecordCount = ctnemptytable.Rows.Count;
            ctn_pdsource.AllowPaging = true;
            ctn_pdsource.CurrentPageIndex = AspNetPager1.CurrentPageIndex - 1;
            ctn_pdsource.PageSize = AspNetPager1.PageSize;
            gridview_ctnlist.DataSource = ctn_pdsource;
            this.gridview_ctnlist.DataKeyNames = new string[] { "CTN_ID" };//主键约束
            gridview_ctnlist.DataBind();
        }
        /// <summary>
        /// Re-queries because the data source is not kept between requests. Only moreEdit reuses
        /// its id list; every other mode rebinds from the current search box and radio buttons.
        /// </summary>
        protected void AspNetPager1_PageChanged(object sender, EventArgs e)
        {
            if (Request.QueryString["handdle"] == "moreEdit")
            {
                LoadMoreEditInfo(Request.QueryString["id"].ToString().Trim().Split(','), strCompanyID);
                gridViewAddAttri();
            }
            else
            {
                GetSearchInfo();
            }
        }
        /// <summary>
        /// 多项编辑LOAD
        /// </summary>
        /// <param name="id"></param>
        public void LoadMoreEditInfo(string[] id, string companyid)
        {
            // Loads every matching row and lets PagedDataSource cut out one page. For example, 45
            // rows with PageSize 20 on pager page 3 give CurrentPageIndex 2, which shows rows
            // 41–45.
            DataTable moreedittable = opseaDA.GetCtnEditInfo(id, companyid);
            PagedDataSource moreedit_dpsource = new PagedDataSource();
            moreedit_dpsource.DataSource = moreedittable.DefaultView;
            this.AspNetPager1.RecordCount = moreedittable.Rows.Count;
            moreedit_dpsource.AllowPaging = true;
            // The pager counts pages from 1, while PagedDataSource counts from 0, hence the minus
            // one.
            moreedit_dpsource.CurrentPageIndex = AspNetPager1.CurrentPageIndex - 1;
            moreedit_dpsource.PageSize = AspNetPager1.PageSize;
            gridview_ctnlist.DataSource = moreedit_dpsource;
            // CTN_ID as the data key is what lets the make button read each row's container key
            // through DataKeys[i].
            this.gridview_ctnlist.DataKeyNames = new string[] { "CTN_ID" };//主键约束
            gridview_ctnlist.DataBind();
        }
        //单项编辑LOAD
        public void GetOneEdit(string gid,string companyid)
        {
            DataTable oneedit = opseaDA.GetOneEditIfno(gid, companyid);
            // The table needs at least one row, or Rows[0] throws. TEAMTYPE "0" shows 装货 and any
            // other value shows 送货, matching the 0/1 type that the make button stores.
            string teamstatus = oneedit.Rows[0]["TEAMTYPE"].ToString();
            if (teamstatus == "0")
            {
                span_Status.InnerText = "装货";
            }
            else
            {
                span_Status.InnerText = "送货";
            }
            
            // Bound without paging, so every row of the dispatch appears on one grid page.
            gridview_ctnlist.DataSource = oneedit.DefaultView;
            this.gridview_ctnlist.DataKeyNames = new string[] {"CTN_ID" };//主键约束
            gridview_ctnlist.DataBind();
        }
        /// <summary>
        /// 修改限制
        /// </summary>
        public void gridViewAddAttri()
        {
            // Walks only the rows of the current page, since the grid holds no others.
            for (int i = 0; i < gridview_ctnlist.Rows.Count; i++)
            {
                Label lab1 = (Label)this.gridview_ctnlist.Rows[i].FindControl("lab_teamStatus");
                Label lab2 = (Label)this.gridview_ctnlist.Rows[i].FindControl("lab_isTeamStatus");
                LinkButton linkbutton1 = (LinkButton)gridview_ctnlist.Rows[i].FindControl("link_save");
                
                string status1 = lab1.Text;
                string status2 = lab2.Text;
                // Any row with a non-empty team status disables the make button for the whole
                // page; inside this loop nothing turns it back on.
                if (status1 != "")
                {
                    img_MakeLetterTruck.Enabled = false;
                }
                // The label holds a boolean rendered as text, so only the exact string "True"
                // locks that row's save link.
                if (status2 == "True")
                {
                    linkbutton1.Enabled = false;
                    linkbutton1.ToolTip = "限制修改";
                }

            }
            
        }

        //保存修改箱型
        protected void gridview_ctnlist_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Handles the per-row save link; other command names are ignored.
            if (e.CommandName == "saveInfo")
            {
                // The command argument is taken whole as the container key CTN_ID.
                string gid_ctn = e.CommandArgument.ToString();
                // BindingContainer of the clicked link is the grid row, which gives access to that
                // row's hidden field and text boxes.
                GridViewRow li = ((Control)e.CommandSource).BindingContainer as GridViewRow;
                HtmlInputHidden gid = (HtmlInputHidden)li.FindControl("hidden_gid");
                // The hidden GID is empty when the container has no truck record yet, and that
                // choice decides between insert and update below.
                string gid_GetHeightID = gid.Value.ToString();
                opctnTruckEntity.CTN_ID = gid_ctn;
                opctnTruckEntity.GID = gid_GetHeightID;
                TextBox txt1 = (TextBox)li.FindControl("txt_TRUCKNO");
                opctnTruckEntity.TRUCKNO = txt1.Text.Trim();
                TextBox txt2 = (TextBox)li.FindControl("txt_DRIVER");
                opctnTruckEntity.DRIVER = txt2.Text.Trim();
                TextBox txt3 = (TextBox)li.FindControl("txt_IDENTITYCARD");
                opctnTruckEntity.IDENTITYCARD = txt3.Text.Trim();
                TextBox txt5 = (TextBox)li.FindControl("txt_MOBILE");
                opctnTruckEntity.MOBILE = txt5.Text.Trim();

                //判断为空 和 添加
                bool flag;
                // An empty GID means insert under a new GUID string; otherwise the existing record
                // is updated by its GID.
                if(gid_GetHeightID == "")
                {
                    flag = opseaDA.InertNewCtnTruck(opctnTruckEntity, GetNewid());
                    if (flag == true)
                    {
                        CommonMessageBox("添加成功");
                    }
                    else
                    {
                        CommonMessageBox("操作失败，请重试");
                    }
                }
                //修改但保存
                else
                {
                    flag = opseaDA.UpdateCtnTruck(opctnTruckEntity);
                    if (flag == true)
                    {
                        CommonMessageBox("修改成功");
                    }
                    else
                    {
                        CommonMessageBox("操作失败，请重试");
                    }
                }
            }
        }
        /// <summary>
        /// 检索Gridview
        /// </summary>
        protected void GetSearchInfo()
        {
            // Searches with the trimmed box text plus the load/send flags, then binds one page the
            // same way LoadMoreEditInfo does.
            string searchinfo = txt_allsearch.Text.Trim();
            // With load checked the query gets loadgood "0" and sendgood ""; with send checked it
            // gets "" and "1"; with neither checked both are "".
            if (rad_loadGood.Checked)
            {
                loadgood = "0";
            }
            if (rad_sendGood.Checked)
            {
                sendgood = "1";
            }
            DataTable ctnsercharTable = opseaDA.GetSearchCtnTruckInfo(searchinfo, loadgood, sendgood, strCompanyID);
            PagedDataSource ctn_pdsource = new PagedDataSource();
            ctn_pdsource.DataSource = ctnsercharTable.DefaultView;
            this.AspNetPager1.RecordCount = ctnsercharTable.Rows.Count;
            ctn_pdsource.AllowPaging = true;
            ctn_pdsource.CurrentPageIndex = AspNetPager1.CurrentPageIndex - 1;
            ctn_pdsource.PageSize = AspNetPager1.PageSize;
            gridview_ctnlist.DataSource = ctn_pdsource;
            this.gridview_ctnlist.DataKeyNames = new string[] { "CTN_ID" };//主键约束
            gridview_ctnlist.DataBind();
            // Re-enabled before gridViewAddAttri so that a fresh result can lift an earlier lock,
            // while rows with a team status still disable it again.
            img_MakeLetterTruck.Enabled = true;
            gridViewAddAttri();
        }
        /// <summary>
        /// 检索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void imgbtn_search_Click(object sender, ImageClickEventArgs e)
        {
            GetSearchInfo();
        }
        /// <summary>
        /// 第几行操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gridview_ctnlist_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
            }

        }
       
        #endregion
        /// <summary>
        /// Dispatch number: a GUID with its hyphens removed (32 hex characters) behind a fixed
        /// prefix. It is unique per call and is also used as the oneEdit id.
        /// </summary>
        protected string getBSNO()
        {
            string guid = Guid.NewGuid().ToString();
            guid = guid.Replace("-", "");
            guid = "TopLetterTruck" + guid;
            return guid;
        }
        /// <summary>
        /// Plain GUID string in 36-character hyphenated form, used as the GID of new truck records.
        /// </summary>
        protected string GetNewid()
        {
            string ctnid = Guid.NewGuid().ToString();
            return ctnid;
        }
        /// <summary>
        /// 制作派送菜单按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void img_MakeLetterTruck_Click(object sender, ImageClickEventArgs e)
        {
            // Gives "" when the placeholder is still selected; the value is passed on as it is.
            string teamTIDname = drop_TRUCK.SelectedValue.ToString();//车队
            string geidGuid = "";//trucklist中的gid
            string leidGuid = GetNewid();
            string truckBSNO = getBSNO();
            DateTime teamTime = DateTime.Now;
            // Stays -1 when neither radio button is checked, and -1 is what CountNumCtn and
            // GenerateMenuTruck then receive.
            int teamgoodType = -1;
            if (rad_loadGood.Checked)
            {
                teamgoodType = 0;
            }
            if (rad_sendGood.Checked)
            {
                teamgoodType = 1;
            }
            // A new dispatch always starts with its status flag false.
            bool isTeamstatus = false;
            string teamUser = strShowName.ToString();
            string serValueTeam = "";
            string ctnidGuidString = "";
            int i = 0;
            // Only checked rows on the current grid page are seen; rows that were checked on other
            // pages were not posted back.
            for (; i < gridview_ctnlist.Rows.Count; i++)
            {
                HtmlInputCheckBox checkboxitem = (HtmlInputCheckBox)(gridview_ctnlist.Rows[i].Cells[0].FindControl("checkItems"));
                if (checkboxitem.Checked)
                {
                    // Reads CTN_ID through DataKeys, which depends on DataKeyNames having been set
                    // when the grid was bound.
                    serValueTeam = gridview_ctnlist.DataKeys[i].Value.ToString();
                    HtmlInputHidden gid = (HtmlInputHidden)gridview_ctnlist.Rows[i].FindControl("hidden_gid");
                    opctnTruckEntity.CTN_ID = serValueTeam;
                    TextBox txt1 = (TextBox)gridview_ctnlist.Rows[i].FindControl("txt_TRUCKNO");
                    opctnTruckEntity.TRUCKNO = txt1.Text.Trim();
                    TextBox txt2 = (TextBox)gridview_ctnlist.Rows[i].FindControl("txt_DRIVER");
                    opctnTruckEntity.DRIVER = txt2.Text.Trim();
                    TextBox txt3 = (TextBox)gridview_ctnlist.Rows[i].FindControl("txt_IDENTITYCARD");
                    opctnTruckEntity.IDENTITYCARD = txt3.Text.Trim();
                    TextBox txt5 = (TextBox)gridview_ctnlist.Rows[i].FindControl("txt_MOBILE");
                    opctnTruckEntity.MOBILE = txt5.Text.Trim();
                #region code
                    
                    // Looks for an existing truck record of this type for the container. Zero rows
                    // leads to an insert; otherwise the record is updated using the row's hidden
                    // GID, or the first found GID when the hidden field is empty.
                    DataTable judgeTable = opseaDA.CountNumCtn(teamgoodType, serValueTeam);
                    if (judgeTable.Rows.Count == 0)
                    {
                        //新增
                        leidGuid = GetNewid();//每条新派车记录各自的gid
                        // An insert failure stops the whole loop with a message, and no dispatch
                        // is generated; rows written earlier in the loop keep their changes.
                        if (!opseaDA.InertNewCtnTruck(opctnTruckEntity,leidGuid))
                        {
                            CommonMessageBox("操作失败，请重试");
                            return;
                        }
                        geidGuid = geidGuid + leidGuid + ",";
                    }
                    else
                    {
                        if (gid.Value.Trim() != "")
                        {
                            opctnTruckEntity.GID = gid.Value.Trim();
                            geidGuid = geidGuid + gid.Value.Trim() + ",";

                        }
                        else
                        {
                            opctnTruckEntity.GID = judgeTable.Rows[0]["GID"].ToString ();
                            geidGuid = geidGuid + judgeTable.Rows[0]["GID"] + ",";

                        }
                        //修改
                        opseaDA.UpdateCtnTruck(opctnTruckEntity);
                    }
                #endregion
                    // Builds a comma-terminated key list, e.g. "A,B," after two checked rows.
                    ctnidGuidString = ctnidGuidString + serValueTeam + ",";
                }
            }
            // An empty list means no row was checked, so no dispatch is created.
            if (ctnidGuidString == "")
            {
                CommonMessageBox("请选择记录");
                return;
            }
            // Drops the trailing comma before splitting: "A,B," becomes "A,B" and then ["A","B"].
            string brinolorArray = ctnidGuidString.Remove(ctnidGuidString.Length - 1, 1);

            string[] id;
            id = brinolorArray.Split(',');
            // Creates the dispatch from the number, team, current time, goods type, a false
            // status, the operator's show name and the checked container keys.
            bool result = opseaDA.GenerateMenuTruck(truckBSNO, teamTIDname, teamTime, teamgoodType, isTeamstatus, teamUser, id);
            //点击完毕后，添加
            if (result == true)
            {
                // On success, opens this page in oneEdit mode for the new dispatch number in a new
                // window, reloads the opener and closes this window, all through one script block
                // written ahead of the page output.
                string oneEditUrl = "BrinolorCtnList.aspx?id=" + truckBSNO + "&handdle=oneEdit";
                string regulations = "height=700, width=1200, top=10,left=10, toolbar=no, menubar=no, scrollbars=no, resizable=yes,location=no, status=no"; 
                Response.Write("<script>window.open('" + oneEditUrl + "','','" + regulations + "');"   //新开窗口
                    + "window.parent.opener.location.href = window.parent.opener.location.href;"   //刷新父级窗口
                    + "window.close();"  //关本窗口
                    + "</script>");
            }
            else
            {
                CommonMessageBox("操作失败，请重试");
            }
        }

        /// <summary>
        /// Copies the header checkbox to every row checkbox on the current page; a disabled header
        /// clears all of them, even when it is checked.
        /// </summary>
        protected void checkall_CheckedChanged1(object sender, EventArgs e)
        {
            CheckBox allcheckbox = (CheckBox)gridview_ctnlist.HeaderRow.Cells[0].FindControl("checkall");
            foreach (GridViewRow gvr in gridview_ctnlist.Rows)
            {
                HtmlInputCheckBox cbx = (HtmlInputCheckBox)gvr.Cells[0].FindControl("checkItems");

                if (allcheckbox.Checked && allcheckbox.Enabled)
                {
                    cbx.Checked = true;
                }
                else
                {
                    cbx.Checked = false;
                }
            }
        }
        /// <summary>
        /// 制作东莞打印快捷的方式
        /// </summary>
        /// <param name="tempUserID"></param>
        /// <param name="tempGID"></param>
        private void PrintSeaeBusinessTruckReport(string tempUserID, string tempGID)
        {
            string typename = "PrintLoadGoodsApplicationReport";

            if (tempGID != null)
            {
                tempGID = tempGID.Replace("'", "''");
            }

            CompanyEntity companyEntity = new CompanyEntity();
            CompanyDA companyDA = new CompanyDA();
            companyEntity = companyDA.GetCompanyByUserID(tempUserID);
            if (companyEntity.GID != null)
            {
                strCompanyID = companyEntity.GID;
            }

            ReportDBSourceDA reportDBSourceDA = new ReportDBSourceDA();
            ReportDBSourceEntity reportDBSourceEntity = new ReportDBSourceEntity();
            reportDBSourceEntity = reportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "PrintLoadGoodsApplicationReport");


            if (reportDBSourceEntity.GID != null)
            {

                reportDBSourceEntity.SqlString_1 = "select * from op_brinolor where bsno in (select distinct bsno from [op_ctn] A inner join [op_ctn_truck] B on A.ctn_id=B.ctn_id where gid='" + tempGID + "' )";

                reportDBSourceEntity.SqlString_2 = "select * from [op_ctn_truck] where gid='" + tempGID + "'";
                reportDBSourceEntity.SqlString_3 = "select LT.GID,CTN_ID,LT.LE_ID,LT.TEAMTYPE,LT.ISTEAMSTATUS,TRUCKNO,DRIVER,IDENTITYCARD,LT.MOBILE,INPUTBY,U.GID, U.USERNAME, U.CODENAME, U.PASSWORD, U.SHOWNAME, U.ENROLLTIME,U.CREATEUSER, U.MODIFIEDUSER, U.MODIFIEDTIME,U.ISDELETED, U.ISDISABLE, U.DELETEUSER, U.DELETETIME,B.GID AS b_GID, B.USERID,B.COMPANYNAME, B.DEPTNAME, B.OFFICEPHONE,B.HOMEPHONE, B.MOBILE, B.FAX, B.EMAIL1, B.EMAIL2, B.HOMEADDRESS, B.REMARK, B.CREATEUSER AS B_CREATEUSER, B.CREATETIME, B.MODIFIEDUSER AS B_MODIFIEDUSER, B.MODIFIEDTIME AS B_MODIFIEDTIME, B.EMERGUSER, B.EMERGPHONE, B.EMERGEMAIL, B.POSTCODE, B.QQ, B.MSN,B.FINANCESOFTCODE, B.SIGNATURE from (select GID,CTN_ID,L.LE_ID,L.TEAMTYPE,L.ISTEAMSTATUS,TRUCKNO,DRIVER,IDENTITYCARD,MOBILE,INPUTBY from [op_ctn_truck] L inner join [op_letter_truck] T on L.LE_ID=T.LE_ID WHERE GID='" + tempGID + "')LT INNER JOIN [user] U ON LT.INPUTBY=U.SHOWNAME INNER JOIN user_baseinfo B ON U.GID=B.USERID where  U.ISDELETED=0 and U.ISDISABLE=0 AND LT.GID='" + tempGID + "'";
                reportDBSourceEntity.SqlString_4 = "";
                reportDBSourceEntity.SqlString_5 = "";
                reportDBSourceEntity.SqlString_6 = "";
                reportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                reportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";

                int updateresult = reportDBSourceDA.UpdateReportSql(reportDBSourceEntity);
                if (updateresult == 1)
                {
                    loadhref(strCompanyID, typename, reportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    loadhref("", "", "", "");
                }
            }
            else
            {
                reportDBSourceEntity.GID = System.Guid.NewGuid().ToString();
                reportDBSourceEntity.ReportID = "";
                reportDBSourceEntity.Name = "";
                reportDBSourceEntity.Description = "";
                reportDBSourceEntity.Type = "PrintLoadGoodsApplicationReport";
                reportDBSourceEntity.CreateUser = strUserID;
                reportDBSourceEntity.UserID = strUserID;
                reportDBSourceEntity.SqlString_1 = "select * from op_brinolor where bsno in (select distinct bsno from [op_ctn] A inner join [op_ctn_truck] B on A.ctn_id=B.ctn_id where gid='" + tempGID + "' )";

                reportDBSourceEntity.SqlString_2 = "select * from [op_ctn_truck] where gid='" + tempGID + "'";
                reportDBSourceEntity.SqlString_3 = "select LT.GID,CTN_ID,LT.LE_ID,LT.TEAMTYPE,LT.ISTEAMSTATUS,TRUCKNO,DRIVER,IDENTITYCARD,LT.MOBILE,INPUTBY,U.GID, U.USERNAME, U.CODENAME, U.PASSWORD, U.SHOWNAME, U.ENROLLTIME,U.CREATEUSER, U.MODIFIEDUSER, U.MODIFIEDTIME,U.ISDELETED, U.ISDISABLE, U.DELETEUSER, U.DELETETIME,B.GID AS b_GID, B.USERID,B.COMPANYNAME, B.DEPTNAME, B.OFFICEPHONE,B.HOMEPHONE, B.MOBILE, B.FAX, B.EMAIL1, B.EMAIL2, B.HOMEADDRESS, B.REMARK, B.CREATEUSER AS B_CREATEUSER, B.CREATETIME, B.MODIFIEDUSER AS B_MODIFIEDUSER, B.MODIFIEDTIME AS B_MODIFIEDTIME, B.EMERGUSER, B.EMERGPHONE, B.EMERGEMAIL, B.POSTCODE, B.QQ, B.MSN,B.FINANCESOFTCODE, B.SIGNATURE from (select GID,CTN_ID,L.LE_ID,L.TEAMTYPE,L.ISTEAMSTATUS,TRUCKNO,DRIVER,IDENTITYCARD,MOBILE,INPUTBY from [op_ctn_truck] L inner join [op_letter_truck] T on L.LE_ID=T.LE_ID WHERE GID='" + tempGID + "')LT INNER JOIN [user] U ON LT.INPUTBY=U.SHOWNAME INNER JOIN user_baseinfo B ON U.GID=B.USERID where  U.ISDELETED=0 and U.ISDISABLE=0 AND LT.GID='" + tempGID + "'";
                reportDBSourceEntity.SqlString_4 = "";
                reportDBSourceEntity.SqlString_5 = "";
                reportDBSourceEntity.SqlString_6 = "";
                reportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                reportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";

                int insertresult = reportDBSourceDA.InsertReportDBSource(reportDBSourceEntity);

                if (insertresult == 1)
                {
                    loadhref(strCompanyID, typename, reportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    loadhref("", "", "", "");
                }
            }
        }

        protected void loadhref(string strCompanyID, string typename, string gid, string struserid)
        {
            string url = "print://?comp=" + strCompanyID + "&type=" + typename + "&dbid=" + gid + "&uid=" + struserid;

            Response.Write("<script language='javascript'>window.location='" + url + "';</script>");
        }
        protected void img_PrintLetterTruck_Click(object sender, ImageClickEventArgs e)
        {
        }

        /// <summary>
        /// Joins two bound values with "|". Convert.ToString turns null or DBNull into "", so
        /// ("A1", DBNull) gives "A1|".
        /// </summary>
        protected string ComebineCtnAndGid(object str1, object str2)
        {
            string a1 = System.Convert.ToString(str1);
            string a2 = System.Convert.ToString(str2);
            string result = a1 + "|" + a2;
            return result;
        }
    }
}
