/*
 * Edit form for one code_fee row. On the first request the handle and id query values choose the
 * mode: add creates a new Cfee-prefixed id and clears the form, and edit loads the row by GID.
 * Later postbacks that carry a stored GID and a non-empty hdEnter run getEnter. getEnter checks
 * required fields and duplicates, then calls getAdd or getEdit according to the mode kept in
 * ViewState. Successful saves and deletes rebuild the "feecodes" cache entry and register a
 * reloadParent script carrying the GID and the action. Every text value is passed through
 * SafeSqlText before it is spliced into SQL.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;

namespace CalbeRo.ParameterSet
{
    public partial class CodeFeeSetInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Refreshed from the query on first load and from ViewState in getEnter, because fields do
        /// not survive between postbacks while ViewState does.
        /// </summary>
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;

        T_ALL_DA T_ALL_DA = new T_ALL_DA();

        public string strUserID;

        protected void Page_Load(object sender, EventArgs e)
        {
            //SessionExpire
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // Saving runs in Page_Load, before the !IsPostBack block, whenever a GID has already
            // been stored and hdEnter holds any text. The first request cannot save, because
            // ViewState is still empty at that point.
            if (ViewState["GID"] != null)
            {
                if (hdEnter.Value != "")
                {
                    getEnter();
                }
            }
            if (!IsPostBack)
            {
                // The fee type list must be filled before getClear or getDataSet sets
                // ddlFEETYPE.Text, because setting Text selects an existing item.
                getFEETYPE();
            
                if (Request.QueryString["handle"] != null)
                {
                    ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    hdHandleType.Value = Request.QueryString["handle"].ToString();
                    strHandleType = Request.QueryString["handle"].ToString();
                    if (Request.QueryString["id"] != null)
                    {
                        // The id is stored even in add mode, but the add branch below immediately
                        // replaces it with a fresh one.
                        ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = ViewState["GID"].ToString().Trim();
                    }
                    switch (strHandleType)
                    {
                        case "add":
                            ViewState["GID"] = getBSNO();
                            hdGid.Value = ViewState["GID"].ToString().Trim();
                            getClear();
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            break;
                        case "edit":
                            // Edit mode loads the row whose GID came from the query. If no such
                            // row exists, getDataSet clears the form.
                            getDataSet("select * from code_fee where Gid='" + SafeSqlText(ViewState["GID"].ToString().Trim()) + "'");
                            ibDel.Enabled = true;
                            ibAdd.Enabled = true;
                            break;

                    }
                }
            }
            // Registered on every request, postbacks included, so the client-side combo setup runs
            // each time the page renders.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboDEFAULTCURR();initComboFEEGROUP();</script>");
           
        }

        /// <summary>
        /// 清空UI控件
        /// </summary>
        protected void getClear()
        {

            // Resets every input. The fee type defaults to 普通 rather than blank, so that value
            // must be present in the list getFEETYPE builds.
            hd_comboDEFAULTCURR.Value = "";
            hd_comboFEEGROUP.Value = "";
            tbFEECODE.Text = "";
            tbNAME.Text = "";
            hdNAME.Value = "";
            tbDESCRIPTION.Text = "";
            cbISSEA.Checked = false;
            cbISAIR.Checked = false;
            cbISTRUCKING.Checked = false;
            cbISTRUCKINGFIXED.Checked = false;
            cbISWMS.Checked = false;
            ddlDEFAULTUNIT.Text = "";
            ddlDEFAULTDEBIT.Text = "";
            ddlDEFAULTCREDIT.Text = "";
             ddlFEETYPE.Text = "普通";
        }

        /// <summary>
        /// 根据SQL赋值UI控件
        /// </summary>
        /// <param name="str">SQL语句</param>
        protected void getDataSet(string str)
        {
            // Only the first row of the result is used; a null DataSet or zero rows clears the
            // form instead.
            DataSet ds = T_ALL_DA.GetAllSQL(str);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // ViewState GID is reloaded from the row itself, so later saves and deletes
                    // target the row actually shown. After a delete, for example, the query issued
                    // there decides which GID becomes current.
                    ViewState["GID"] = ds.Tables[0].Rows[0]["GID"].ToString().Trim();
                    hd_comboDEFAULTCURR.Value = ds.Tables[0].Rows[0]["DEFAULTCURR"].ToString().Trim();
                    hd_comboFEEGROUP.Value = ds.Tables[0].Rows[0]["FEEGROUP"].ToString().Trim();
                    // Checkboxes are reset first and then ticked only when the column's text is
                    // exactly "True", the same text getAdd and getEdit write from bool values.
                    cbISSEA.Checked = false;
                    cbISAIR.Checked = false;
                    cbISTRUCKING.Checked = false;
                    cbISTRUCKINGFIXED.Checked = false;
                    cbISWMS.Checked = false;
                    if (ds.Tables[0].Rows[0]["ISSEA"].ToString().Trim().Equals("True"))
                    {
                        cbISSEA.Checked = true;
                    }
                    if (ds.Tables[0].Rows[0]["ISAIR"].ToString().Trim().Equals("True"))
                    {
                        cbISAIR.Checked = true;
                    }
                    if (ds.Tables[0].Rows[0]["ISTRUCKING"].ToString().Trim().Equals("True"))
                    {
                        cbISTRUCKING.Checked = true;
                    }
                    if (ds.Tables[0].Rows[0]["ISTRUCKINGFIXED"].ToString().Trim().Equals("True"))
                    {
                        cbISTRUCKINGFIXED.Checked = true;
                    }
                    if (ds.Tables[0].Rows[0]["ISWMS"].ToString().Trim().Equals("True"))
                    {
                        cbISWMS.Checked = true;
                    }
                    tbFEECODE.Text = ds.Tables[0].Rows[0]["FEECODE"].ToString().Trim();
                    tbNAME.Text = ds.Tables[0].Rows[0]["NAME"].ToString().Trim();
                    // The name goes to both the text box and hdNAME. Saves and duplicate checks
                    // read hdNAME, not tbNAME.
                    hdNAME.Value = ds.Tables[0].Rows[0]["NAME"].ToString().Trim();
                    tbDESCRIPTION.Text = ds.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();
                    ddlDEFAULTUNIT.Text = ds.Tables[0].Rows[0]["DEFAULTUNIT"].ToString().Trim();
                    ddlDEFAULTDEBIT.Text = ds.Tables[0].Rows[0]["DEFAULTDEBIT"].ToString().Trim();
                    ddlDEFAULTCREDIT.Text = ds.Tables[0].Rows[0]["DEFAULTCREDIT"].ToString().Trim();
                    ddlFEETYPE.Text = ds.Tables[0].Rows[0]["FEETYPE"].ToString().Trim();
                }
                else
                {
                    getClear();
                }
            }
            else
            {
                getClear();
            }
        }




        /// <summary>
        /// 获取表单号
        /// </summary>
        protected string getBSNO()
        {
            // Hyphens are removed and Cfee is prefixed, so a 36-character GUID becomes Cfee plus
            // 32 hex digits, which is also 36 characters long.
            string strGUID = System.Guid.NewGuid().ToString();
            strGUID = strGUID.Replace("-", "");

            strGUID = "Cfee" + strGUID;
          
            return strGUID;
        }

        /// <summary>
        /// 保存新增
        /// </summary>
        /// <returns></returns>
        protected bool getAdd()
        {
            // Checkbox states are concatenated as bool text (True/False), and both timestamps come
            // from the database server's getdate(). The creating user is recorded as both creator
            // and last modifier.
            sSQL = "insert into code_fee(GID,FEECODE,[NAME],DESCRIPTION,DEFAULTCURR,ISSEA,ISAIR,ISTRUCKING,ISTRUCKINGFIXED,DEFAULTUNIT,DEFAULTDEBIT,DEFAULTCREDIT,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,FEETYPE,ISWMS,FEEGROUP) values('" + SafeSqlText(ViewState["GID"].ToString().Trim()) + "','" + SafeSqlText(tbFEECODE.Text.Trim()) + "','"
                 + SafeSqlText(hdNAME.Value.Trim()) + "','" + SafeSqlText(tbDESCRIPTION.Text.Trim()) + "','" + SafeSqlText(hd_comboDEFAULTCURR.Value.Trim()) + "','" + cbISSEA.Checked + "','" + cbISAIR.Checked + "','" + cbISTRUCKING.Checked + "','"
                 + cbISTRUCKINGFIXED.Checked + "','" + SafeSqlText(ddlDEFAULTUNIT.Text.Trim()) + "','" + SafeSqlText(ddlDEFAULTDEBIT.Text.Trim()) + "','" + SafeSqlText(ddlDEFAULTCREDIT.Text.Trim()) + "','"
                 + SafeSqlText(strUserID.Trim()) + "',getdate(),'" + SafeSqlText(strUserID.Trim()) + "',getdate(),'" + SafeSqlText(ddlFEETYPE.Text.Trim()) + "','" + cbISWMS.Checked + "','" + SafeSqlText(hd_comboFEEGROUP.Value.Trim()) + "')";
            
            bool blo = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (blo)
            {
                // After a successful insert the cached fee list is rebuilt, and Cache.Insert
                // replaces any existing entry. FullName is the code, four spaces, then the name,
                // with NULLs treated as empty: A01 and Sea gives "A01    Sea".
                Cache.Insert("feecodes", new CalbeRo.EntityDA.FeeCodeDA().GetExcuteSql(" SELECT GID,ISNULL(FEECODE,'')+'    '+ISNULL(Name,'') AS FullName,Name FROM code_fee ORDER BY FEECODE ASC ").Tables[0]);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 保存编辑
        /// </summary>
        /// <returns></returns>
        protected bool getEdit()
        {

            // Rewrites every editable column of the row with the stored GID and stamps
            // MODIFIEDUSER and MODIFIEDTIME. CREATEUSER and CREATETIME are left as they are.
            sSQL = "update code_fee set FEECODE='"
                 + SafeSqlText(tbFEECODE.Text.Trim()) + "',[NAME]='" + SafeSqlText(hdNAME.Value.Trim()) + "',DESCRIPTION='" + SafeSqlText(tbDESCRIPTION.Text.Trim()) + "',DEFAULTCURR='" + SafeSqlText(hd_comboDEFAULTCURR.Value.Trim()) + "',ISSEA='"
                 + cbISSEA.Checked + "',ISAIR='" + cbISAIR.Checked + "',ISTRUCKING='" + cbISTRUCKING.Checked + "',ISTRUCKINGFIXED='" + cbISTRUCKINGFIXED.Checked + "',DEFAULTUNIT='"
                 + SafeSqlText(ddlDEFAULTUNIT.Text.Trim()) + "',DEFAULTDEBIT='" + SafeSqlText(ddlDEFAULTDEBIT.Text.Trim()) + "',DEFAULTCREDIT='" + SafeSqlText(ddlDEFAULTCREDIT.Text.Trim()) + "',MODIFIEDUSER='" + SafeSqlText(strUserID.Trim()) + "',MODIFIEDTIME=getdate(),FEETYPE='" + SafeSqlText(ddlFEETYPE.Text.Trim()) + "',ISWMS='" + cbISWMS.Checked + "',FEEGROUP='" + SafeSqlText(hd_comboFEEGROUP.Value.Trim()) + "' where GID='" + SafeSqlText(ViewState["GID"].ToString().Trim()) + "'";
            
            bool blo = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (blo)
            {
                

                // Keeps ViewState and the hidden field in edit mode, so the next save updates this
                // row again.
                ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";

                //修改主页上的列表,并缓存结果
                CalbeRo.EntityDA.FeeCodeDA feeCodeDA = new CalbeRo.EntityDA.FeeCodeDA();
                DataTable dt = new DataTable();
                string strSql = " SELECT GID,ISNULL(FEECODE,'')+'    '+ISNULL(Name,'') AS FullName,Name FROM code_fee ORDER BY FEECODE ASC ";
                dt = feeCodeDA.GetExcuteSql(strSql).Tables[0];
                // Both branches store the same fresh table under "feecodes"; the check only
                // decides whether the indexer or Insert does it.
                if (Cache["feecodes"] != null)
                {
                    Cache["feecodes"] = dt;
                }
                else
                {
                    Cache.Insert("feecodes", dt);
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        protected void getEnter()
        {
            // Both the fee code and hdNAME must be non-blank after trimming. Otherwise an alert is
            // written directly into the response and nothing is saved.
            if (tbFEECODE.Text.Trim() == "" || hdNAME.Value.Trim() == "")
            {
                Response.Write("<script>alert('费用代码或名称不允许为空！');</script>");
            }
            else
            {

                string strCheck = string.Empty;
                //保存
                bool blo = false;           
                // The mode saved in ViewState decides the path. Any value other than add or edit
                // leaves blo false and ends in the error alert.
                strHandleType = ViewState["strHandleType"].ToString();
                if (strHandleType.Equals("add"))
                {
                    //检查费用代码Code
                    strCheck = T_ALL_DA.GetStrSQL("FEECODE", "select FEECODE from code_fee where FEECODE='" + SafeSqlText(tbFEECODE.Text.Trim()) + "'");
                    if (strCheck.Trim() != "")
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('费用代码不允许重复！');</script>");
                        return;
                    }

                    //检查费用名称
                    strCheck = T_ALL_DA.GetStrSQL("NAME", "select [NAME] from code_fee where [NAME]='" + SafeSqlText(hdNAME.Value.Trim()) + "'");
                    if (strCheck.Trim() != "")
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('费用名称不允许重复！');</script>");
                        return;
                    }


                    blo = getAdd();
                }
                else if (strHandleType.Equals("edit"))
                { 

                    //检查费用代码
                    strCheck = T_ALL_DA.GetStrSQL("FEECODE", "select FEECODE from code_fee where FEECODE='" + SafeSqlText(tbFEECODE.Text.Trim()) + "' and GID<>'" + SafeSqlText(ViewState["GID"].ToString().Trim()) + "'");
                    if (strCheck.Trim() != "")
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('费用代码不允许重复！');</script>");
                        return;
                    }
                    //检查费用名称
                    strCheck = T_ALL_DA.GetStrSQL("NAME", "select [NAME] from code_fee where [NAME]='" + SafeSqlText(hdNAME.Value.Trim()) + "' and GID<>'" + SafeSqlText(ViewState["GID"].ToString().Trim()) + "'");
                    if (strCheck.Trim() != "")
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('费用名称不允许重复！');</script>");
                        return;
                    }

                    //如果费用名称已经存在，则不允许改费用名称，只有当原费用名称不存在时，才允许修改
                    strCheck = T_ALL_DA.GetStrSQL("NAME", "select [NAME] from code_fee where GID='" + SafeSqlText(ViewState["GID"].ToString().Trim()) + "'");
                    if (strCheck.Trim() != hdNAME.Value.Trim())
                    {
                        strCheck = T_ALL_DA.GetStrSQL("FEENAME", "select FEENAME from ch_fee where FEENAME='" + SafeSqlText(strCheck.Trim()) + "'");
                        if (strCheck.Trim() != "")
                        {

                            Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('费用名称已经启用，因此不允许修改！');</script>");
                            return;
                        }
                    }
                    
                    blo = getEdit();
                }
                // On success both buttons are enabled again and reloadParent receives the GID and
                // the mode, JavaScript-string-encoded so quotes in either value cannot break the
                // script.
                if (blo)
                {
                    ibDel.Enabled = true;
                    ibAdd.Enabled = true;
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(ViewState["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(strHandleType.Trim()) + "');</script>");
                }
                else
                {
                    Response.Write("<script>alert('出错，请重新填写！');</script>");
                }
            }
        }

        protected void ibAdd_Click(object sender, EventArgs e)
        {
            // Switches the form to add mode with a fresh id and makes no database change; nothing
            // is stored until getEnter runs in this mode. The delete and add buttons stay disabled
            // until that save succeeds.
            ViewState["strHandleType"] = "add";
            hdHandleType.Value = "add";
            ViewState["GID"] = getBSNO();
            hdGid.Value = ViewState["GID"].ToString().Trim();
            getClear();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
        }

        protected void ibDel_Click(object sender, EventArgs e)
        {
            // The join returns the row only when its NAME matches some ch_fee FEENAME, so a
            // non-blank result means the fee is in use and the delete is refused.
            string strCheck = T_ALL_DA.GetStrSQL("NAME", "SELECT A.* FROM code_fee as A INNER JOIN ch_fee as B ON A.NAME = B.FEENAME WHERE A.GID='" + SafeSqlText(ViewState["GID"].ToString().Trim()) + "'");
            if (strCheck.Trim() != "")
            {
                // The alert is written straight into the response, and history.back() then returns
                // the browser to the previous page.
                Response.Write("<script>alert('费用名称已经启用，因此不允许删除！');history.back();</script>");
            }
            else
            { 
                bool blo = T_ALL_DA.GetExecuteSqlCommand("delete from code_fee where GID='" + SafeSqlText(ViewState["GID"].ToString().Trim()) + "'");
                if (blo)
                {
                    // The cached fee list is rebuilt right after the delete, so the deleted code
                    // no longer appears in it.
                    Cache.Insert("feecodes", new CalbeRo.EntityDA.FeeCodeDA().GetExcuteSql(" SELECT GID,ISNULL(FEECODE,'')+'    '+ISNULL(Name,'') AS FullName,Name FROM code_fee ORDER BY FEECODE ASC ").Tables[0]);
                    ViewState["strHandleType"] = "edit";
                    hdHandleType.Value = "edit";

                    // After deleting, the form shows the first remaining fee by FEECODE, and that
                    // row's GID becomes current and is what reloadParent receives. If the table is
                    // now empty, the form is cleared and the deleted GID stays in ViewState.
                    getDataSet("select top 1 * from code_fee order by FEECODE");
                    ibDel.Enabled = true;
                    ibAdd.Enabled = true;
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(ViewState["GID"].ToString().Trim()) + "','del');</script>");
                }
                else
                {
                    ibDel.Enabled = true;
                    ibAdd.Enabled = true;
                    Response.Write("<script>alert('删除出错！');</script>");
                }
            }
        }

        protected void getFEETYPE()
        {
            // A local T_ALL_DA instance hides the page field inside this method.
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            ddlFEETYPE.Items.Clear();
            // Only type values of the 费用类型 key that are neither empty nor NULL are loaded. A blank
            // item is added at the end so that a row without a type can still be selected.
            DataSet ds = T_ALL_DA.GetAllSQL("select KEYVALUE from crm_key_code where KEYTYPE='费用类型' and KEYVALUE<>'' and KEYVALUE is not null");
            if (ds != null)
            {
                ddlFEETYPE.DataSource = ds.Tables[0];
                ddlFEETYPE.DataTextField = "KEYVALUE";
                ddlFEETYPE.DataValueField = "KEYVALUE";
                ddlFEETYPE.DataBind();
            }
            ddlFEETYPE.Items.Add("");
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SafeSqlText(string value)
        {
            // null is returned unchanged. Otherwise every apostrophe is doubled so the value stays
            // inside its quoted SQL literal; for example, it's becomes it''s.
            if (value == null)
            {
                return value;
            }
            return value.Replace("'", "''");
        }
    }
}
