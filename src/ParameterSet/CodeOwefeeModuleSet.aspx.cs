/*
 * Edits owed-fee modules on one page: gvModule lists modules, gvFee lists the fee groups of the
 * chosen module, ListBox1→ListBox2 picks plain fields for that module, and ListBox3→ListBox4 picks
 * fees for the chosen fee group. The current module GID lives in hidden field gv_gid and the
 * current fee group in gv_gidfee. Row radio buttons pass row GIDs to client functions, and the
 * btgvfee and btgvDetailFee postbacks reload the dependent grid and lists from those hidden
 * values. ListBox1 and ListBox3 are filled once, on the first request; picks stay on the page
 * until Button5 or Button10 writes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.ParameterSet
{
    public partial class CodeOwefeeModuleSet : System.Web.UI.Page
    {
        /// <summary>
        /// Created with each page instance and shared by all handlers of that request.
        /// </summary>
        CodeOwefeeModuleSetDA CodeOwefeeModuleSetDA = new CodeOwefeeModuleSetDA();
        T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();

        public string strdate;
        /// <summary>
        /// Set from Session in Page_Load on every request, postbacks included; ASP.NET runs
        /// Page_Load before control event handlers, so imgadd_Click can use strUserID and
        /// strCompanyID.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        public string strBsno;

        public string strIsAble;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without USERID the request goes to the error page, and the return keeps the rest of
            // Page_Load from running.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            else
            {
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

            // Grids and source lists are loaded only on the first request; on postbacks the lists
            // keep their items only through view state, and LoadGridListBox2 and LoadGridListBox4
            // match saved rows against them.
            if (!IsPostBack)
            {
                LoadGridView();

                string sqlTab1 = "select ColumnsName from [VW_SysObjects] where ObjectsName='VW_OP_SEA_ALL' order by [ColumnsName]";
                DataSet dsTab1 = T_ALL_DA.GetAllSQL(sqlTab1);
                foreach (DataTable dtTab1 in dsTab1.Tables)
                {
                    foreach (DataRow drTab1 in dtTab1.Rows)
                    {
                        // Text and value are both the trimmed column name, so ListBox2 and the
                        // saved rows carry column names.
                        ListBox1.Items.Add(new ListItem(drTab1["ColumnsName"].ToString().Trim(), drTab1["ColumnsName"].ToString().Trim()));
                    }
                }

                sqlTab1 = "select GID,FEECODE,[NAME] from code_fee order by [NAME]";
                dsTab1 = T_ALL_DA.GetAllSQL(sqlTab1);
                // This if has no braces and guards the whole foreach below it.
                if (dsTab1 != null)
                foreach (DataTable dtTab1 in dsTab1.Tables)
                {
                    foreach (DataRow drTab1 in dtTab1.Rows)
                    {
                        // The fee NAME serves as both text and value, so Button10_Click saves fee
                        // names and LoadGridListBox4 matches stored FIELDNAME against those names.
                        ListBox3.Items.Add(new ListItem(drTab1["NAME"].ToString().Trim(), drTab1["NAME"].ToString().Trim()));
                    }
                }
            }
        }

        /// <summary>
        /// Shows a browser alert on the next render, with a full-width exclamation mark appended;
        /// because the key is empty, ClientScriptManager ignores a second call in the same request.
        /// </summary>
        public void CommonMessageBox(string strtext)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + strtext + "！')</script>");
        }
        /// <summary>
        /// 生成电子业务单号
        /// </summary>
        /// <param name="strLS"></param>
        /// <returns></returns>
        protected string getBSNO(string strLS)
        {
            // The result is the prefix plus the GUID's 32 hex digits without hyphens; for example,
            // CodeOweFeeModule gives a 48-character string.
            string guidStr = Guid.NewGuid().ToString();
            guidStr = guidStr.Replace("-", "");
            guidStr = strLS + guidStr;
            return guidStr;
        }
        /// <summary>
        /// 生成临时表编号
        /// </summary>
        /// <returns></returns>
        protected string getCodeRule()
        {
            string str = "";
            int FlowNumberLen = 0;
            int intIdex = 0;
            CalbeRo.EntityDA.T_ALL_DA t_all_da = new CalbeRo.EntityDA.T_ALL_DA();

            // Ordering by length first makes temp_owefee_module_10 rank above
            // temp_owefee_module_9, which plain text order would not do; an empty result is taken
            // to mean there is no table yet.
            str = t_all_da.GetStrSQL("TABLENAME", "select top 1 TABLENAME from [code_owefee_module] where TABLENAME like 'temp_owefee_module_%' order by LEN(TABLENAME) DESC, TABLENAME DESC");
            if (str == "")
            {
                str = "1";
            }
            else
            {
                // The numeric suffix is incremented, so temp_owefee_module_9 yields 10; a suffix
                // that is not an integer makes int.Parse throw.
                intIdex = int.Parse(str.Trim().Replace("temp_owefee_module_", ""));
                intIdex = intIdex + 1;
                str = intIdex.ToString();
            }
            // With FlowNumberLen at 0 the count is negative and no zeros are added; at 4, the
            // suffix 10 would become 0010.
            int intLen = FlowNumberLen - str.Length;
            for (int i = 1; i <= intLen; i++)
            {
                str = "0" + str;
            }

            str = "temp_owefee_module_" + str;
            return str;
        }

        protected void btCreate_Click(object sender, EventArgs e)
        {
            if (gv_gid.Value == "")
            {
                CommonMessageBox("请先选择模块名！");
                return;
            }

            // A return value of 1 is reported as success; any other value gets the
            // already-generated message.
            int intRes = CodeOwefeeModuleSetDA.CreateTable(gv_gid.Value);
            if (intRes == 1)
            {
                CommonMessageBox("生成成功！");
            }
            else
            {
                CommonMessageBox("已经生成过，不允许重复生成！");
            }
        }
        /// <summary>
        /// 加载数据ss
        /// </summary>
        public void LoadGridView()
        {
            CalbeRo.EntityDA.T_ALL_DA eds = new CalbeRo.EntityDA.T_ALL_DA();

            string sql = "select GID,MODULENAME from code_owefee_module order by MODULENAME";
            DataSet dss = eds.GetAllSQL(sql);
            if (dss != null)
            {
                gvModule.DataSource = dss.Tables[0];
                // DataKeyNames must be set before DataBind so that gvModule_RowDataBound can read
                // DataKeys for each row during binding; a null DataSet binds an empty grid.
                gvModule.DataKeyNames = new string[] { "GID" };
                gvModule.DataBind();
            }
            else
            {
                gvModule.DataSource = null;
                gvModule.DataBind();
            }
        }
        protected void imgadd_Click(object sender, ImageClickEventArgs e)
        {

            // The new GID goes into gv_gid, so the new, unnamed module also becomes the current
            // selection for the list buttons.
            gv_gid.Value = getBSNO("CodeOweFeeModule");
            // getCodeRule runs inside this call and reads the highest existing TABLENAME just
            // before the insert.
            CodeOwefeeModuleSetDA.Insert(gv_gid.Value, "", getCodeRule(), strUserID, strCompanyID);

            LoadGridView();
        }
        protected void gvModule_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "deleteCon")
            {
                // CommandArgument is used as the row's GID; when DelteGid does not return 1, the
                // grid is left as it was.
                string GID = e.CommandArgument.ToString();
                int intRes = CodeOwefeeModuleSetDA.DelteGid(GID);
                if (intRes == 1)
                {
                    LoadGridView();
                }
                else
                {
                    CommonMessageBox("删除失败");
                    return;
                }

            }
            if (e.CommandName == "saveCon")
            {
                CodeOweFeeModuleEntity codeOweFeeModuleEntity = new CodeOweFeeModuleEntity();
                codeOweFeeModuleEntity.GID = e.CommandArgument.ToString();

                // The BindingContainer of the clicked control is its GridViewRow; if
                // txt_MODULENAME is not found there, reading Text throws.
                GridViewRow gvr = ((Control)e.CommandSource).BindingContainer as GridViewRow;
                System.Web.UI.WebControls.TextBox txt_MODULENAME = (System.Web.UI.WebControls.TextBox)gvr.FindControl("txt_MODULENAME");
                codeOweFeeModuleEntity.MODULENAME = txt_MODULENAME.Text.Trim();

                int intRes = CodeOwefeeModuleSetDA.UpdateGid(codeOweFeeModuleEntity);
                if (intRes == 1)
                {
                    LoadGridView();
                }
                else
                {
                    CommonMessageBox("操作失败");
                }

                // Reset after LoadGridView has already rebound, so it takes effect on the next
                // bind.
                gvModule.EditIndex = -1;
            }
        }
        protected void gvModule_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                RadioButton rbtbt = (RadioButton)e.Row.FindControl("rbtSelect");
                if (rbtbt != null)
                {
                    // The client handler receives the radio button's ClientID and the row index,
                    // then the row's GID from DataKeys for getgvFee.
                    rbtbt.Attributes.Add("onclick", "onClientClick0('" + rbtbt.ClientID + "'," + "'" + e.Row.RowIndex + "');" + "getgvFee('" + gvModule.DataKeys[e.Row.RowIndex].Value.ToString() + "');");
                }

                // window.oldtr is a single global that gvFee rows also use, so clicking a row in
                // either grid clears the highlight of the last row clicked in the other.
                e.Row.Attributes.Add("onclick ", "if(window.oldtr!=null){window.oldtr.runtimeStyle.cssText='';}this.runtimeStyle.cssText='background-color:#A7CDF0';window.oldtr=this;");
            }
        }

        protected void btgvfee_Click(object sender, EventArgs e)
        {
            // Both reloads read gv_gid: ListBox2 gets the saved plain fields, and gvFee gets the
            // fee groups.
            LoadGridListBox2();

            LoadGridViewFee();
        }

        /// <summary>
        /// 加载数据ss
        /// </summary>
        public void LoadGridViewFee()
        {
            CalbeRo.EntityDA.T_ALL_DA eds = new CalbeRo.EntityDA.T_ALL_DA();

            // Rows with ISFEEFIELD=1 appear here, while LoadGridListBox2 reads the ISFEEFIELD=0
            // rows of the same table; doubling single quotes keeps gv_gid inside the SQL string
            // literal.
            string sql = "select GID,FIELDS,FIELDNAME from code_owefee_module_detail where LINKGID='" + gv_gid.Value.Replace("'", "''") + "' and ISFEEFIELD=1 order by FIELDNAME";
            DataSet dss = eds.GetAllSQL(sql);
            if (dss != null)
            {
                gvFee.DataSource = dss.Tables[0];
                gvFee.DataKeyNames = new string[] { "GID" };
                gvFee.DataBind();
            }
            else
            {
                gvFee.DataSource = null;
                gvFee.DataBind();
            }
        }
        protected void imgaddfee_Click(object sender, ImageClickEventArgs e)
        {
            if (gv_gid.Value == "")
            {
                CommonMessageBox("请先选择模块名！");
                return;
            }

            // The new GID becomes gv_gidfee, the current fee group; InsertFee gets empty fields,
            // true and 1, whereas Button5_Click passes false and the list position.
            gv_gidfee.Value = getBSNO("CodeOweFeeModuleDetail");
            CodeOwefeeModuleSetDA.InsertFee(gv_gidfee.Value, gv_gid.Value, "", "", true, 1);

            LoadGridViewFee();
        }

        protected void gvFee_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "deleteCon")
            {
                string GID = e.CommandArgument.ToString();
                int intRes = CodeOwefeeModuleSetDA.DelteGidFee(GID);
                if (intRes == 1)
                {
                    LoadGridViewFee();
                }
                else
                {
                    CommonMessageBox("删除失败");
                    return;
                }
            }
            if (e.CommandName == "saveCon")
            {
                CodeOweFeeModuleDetailEntity codeOweFeeModuleDetailEntity = new CodeOweFeeModuleDetailEntity();
                codeOweFeeModuleDetailEntity.GID = e.CommandArgument.ToString();

                GridViewRow gvr = ((Control)e.CommandSource).BindingContainer as GridViewRow;
                System.Web.UI.WebControls.TextBox txt_FIELDNAME = (System.Web.UI.WebControls.TextBox)gvr.FindControl("txt_FIELDNAME");
                // FIELDS and FIELDNAME both take the same textbox text, and LINKGID takes the
                // current gv_gid.
                codeOweFeeModuleDetailEntity.FIELDS = txt_FIELDNAME.Text.Trim();
                codeOweFeeModuleDetailEntity.FIELDNAME = txt_FIELDNAME.Text.Trim();
                codeOweFeeModuleDetailEntity.LINKGID = gv_gid.Value.Trim();

                int intRes = CodeOwefeeModuleSetDA.UpdateGidFee(codeOweFeeModuleDetailEntity);
                if (intRes == 1)
                {
                    LoadGridViewFee();
                }
                else
                {
                    CommonMessageBox("操作失败");
                }

                gvFee.EditIndex = -1;
            }
        }

        protected void gvFee_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                RadioButton rbtbt = (RadioButton)e.Row.FindControl("rbtSelect");
                if (rbtbt != null)
                {
                    // Same wiring as in gvModule, passing gvFee's row GID to getgvDetailFee.
                    rbtbt.Attributes.Add("onclick", "onClientClick1('" + rbtbt.ClientID + "'," + "'" + e.Row.RowIndex + "');" + "getgvDetailFee('" + gvFee.DataKeys[e.Row.RowIndex].Value.ToString() + "');");
                }

                e.Row.Attributes.Add("onclick ", "if(window.oldtr!=null){window.oldtr.runtimeStyle.cssText='';}this.runtimeStyle.cssText='background-color:#A7CDF0';window.oldtr=this;");
            }
        }

        protected void btgvDetailFee_Click(object sender, EventArgs e)
        {
            // Only ListBox4 is reloaded, from gv_gidfee.
            LoadGridListBox4();

        }

        public void LoadGridListBox2()
        {
            // The list is rebuilt, so any unsaved picks in ListBox2 are dropped.
            ListBox2.Items.Clear();
            CalbeRo.EntityDA.T_ALL_DA eds = new CalbeRo.EntityDA.T_ALL_DA();

            string strsql = "select GID,FIELDNAME from code_owefee_module_detail where LINKGID='" + gv_gid.Value.Replace("'", "''") + "' and ISFEEFIELD=0 order by FIELDNAME";
            DataSet dss = eds.GetAllSQL(strsql);
            if (dss != null)
            {
                for (int i = 0; i < dss.Tables[0].Rows.Count; i++)
                {
                    for (int j = 0; j < ListBox1.Items.Count; j++)
                    {
                        // A saved FIELDNAME appears only if ListBox1 has an item with that value;
                        // names missing from ListBox1 are left out, and each match copies
                        // ListBox1's text and value.
                        if (ListBox1.Items[j].Value.Trim() == dss.Tables[0].Rows[i]["FIELDNAME"].ToString().Trim())
                        {
                            ListBox2.Items.Add(new ListItem(ListBox1.Items[j].Text, ListBox1.Items[j].Value));
                        }
                    }
                }
            }
        }

        protected void Button5_Click(object sender, EventArgs e)
        {
            if (gv_gid.Value == "")
            {
                CommonMessageBox("请先选择模块名！");
                return;
            }

            // Each item is written with a fresh GID, its value and text, false, and its position i
            // as the last argument, so the list order 0, 1, 2… is passed on.
            for (int i = 0; i < ListBox2.Items.Count; i++)
            {
                string strGidDetail = getBSNO("CodeOweFeeModuleDetail");
                CodeOwefeeModuleSetDA.InsertFee(strGidDetail, gv_gid.Value, ListBox2.Items[i].Value, ListBox2.Items[i].Text, false, i);
            }
        }

        protected void Button4_Click(object sender, EventArgs e)
        {
            if (gv_gid.Value == "")
            {
                CommonMessageBox("请先选择模块名！");
                return;
            }

            if (ListBox2.SelectedIndex < 0) return;
            // Remove(ListItem) drops the first item with equal text and value, which, when there
            // are duplicates, may be an earlier copy than the selected one.
            ListBox2.Items.Remove(new ListItem(ListBox2.SelectedItem.Text, ListBox2.SelectedItem.Value));
        }

        protected void Button3_Click(object sender, EventArgs e)
        {
            if (gv_gid.Value == "")
            {
                CommonMessageBox("请先选择模块名！");
                return;
            }

            // Clears only the list on the page; saved rows stay as they are until Button5_Click
            // writes again.
            ListBox2.Items.Clear();
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            if (gv_gid.Value == "")
            {
                CommonMessageBox("请先选择模块名！");
                return;
            }

            if (ListBox1.SelectedIndex < 0) return;
            // There is no duplicate check, so adding the same item twice lists it twice.
            ListBox2.Items.Add(new ListItem(ListBox1.SelectedItem.Text, ListBox1.SelectedItem.Value));
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (gv_gid.Value == "")
            {
                CommonMessageBox("请先选择模块名！");
                return;
            }

            for (int i = 0; i < ListBox1.Items.Count; i++)
            {
                // Appends every ListBox1 item to whatever ListBox2 already holds.
                ListBox2.Items.Add(new ListItem(ListBox1.Items[i].Text, ListBox1.Items[i].Value));
            }
        }

        //选项卡4
        public void LoadGridListBox4()
        {
            ListBox4.Items.Clear();
            CalbeRo.EntityDA.T_ALL_DA eds = new CalbeRo.EntityDA.T_ALL_DA();

            // Reads the code_owefee_module_detail_fee rows of the current fee group and keeps
            // those whose FIELDNAME equals a fee name in ListBox3.
            string strsql = "select GID,FIELDNAME from code_owefee_module_detail_fee where LINKGID='" + gv_gidfee.Value.Replace("'", "''") + "' order by FIELDNAME";
            DataSet dss = eds.GetAllSQL(strsql);
            if (dss != null)
            {
                for (int i = 0; i < dss.Tables[0].Rows.Count; i++)
                {
                    for (int j = 0; j < ListBox3.Items.Count; j++)
                    {
                        if (ListBox3.Items[j].Value.Trim() == dss.Tables[0].Rows[i]["FIELDNAME"].ToString().Trim())
                        {
                            ListBox4.Items.Add(new ListItem(ListBox3.Items[j].Text, ListBox3.Items[j].Value));
                        }
                    }
                }
            }
        }

        protected void Button10_Click(object sender, EventArgs e)
        {
            // The fee buttons check gv_gidfee instead of gv_gid, since fee picks belong to the
            // selected fee group.
            if (gv_gidfee.Value == "")
            {
                CommonMessageBox("请先选择费用分组名！");
                return;
            }

            for (int i = 0; i < ListBox4.Items.Count; i++)
            {
                // Writes the fee name and its list position for the current fee group; unlike
                // Button5_Click, no GID is generated here.
                CodeOwefeeModuleSetDA.InsertDetailFee(gv_gidfee.Value, ListBox4.Items[i].Value, i);
            }
        }

        protected void Button9_Click(object sender, EventArgs e)
        {
            if (gv_gidfee.Value == "")
            {
                CommonMessageBox("请先选择费用分组名！");
                return;
            }

            if (ListBox4.SelectedIndex < 0) return;
            // Same first-match removal as in Button4_Click.
            ListBox4.Items.Remove(new ListItem(ListBox4.SelectedItem.Text, ListBox4.SelectedItem.Value));
        }

        protected void Button8_Click(object sender, EventArgs e)
        {
            if (gv_gidfee.Value == "")
            {
                CommonMessageBox("请先选择费用分组名！");
                return;
            }

            ListBox4.Items.Clear();
        }

        protected void Button7_Click(object sender, EventArgs e)
        {
            if (gv_gidfee.Value == "")
            {
                CommonMessageBox("请先选择费用分组名！");
                return;
            }

            if (ListBox3.SelectedIndex < 0) return;
            // Same as Button2_Click, but from ListBox3 to ListBox4, and also with no duplicate
            // check.
            ListBox4.Items.Add(new ListItem(ListBox3.SelectedItem.Text, ListBox3.SelectedItem.Value));
        }

        protected void Button6_Click(object sender, EventArgs e)
        {
            if (gv_gidfee.Value == "")
            {
                CommonMessageBox("请先选择费用分组名！");
                return;
            }

            for (int i = 0; i < ListBox3.Items.Count; i++)
            {
                // Appends all fee names to ListBox4's current items.
                ListBox4.Items.Add(new ListItem(ListBox3.Items[i].Text, ListBox3.Items[i].Value));
            }
        }

    }
}
