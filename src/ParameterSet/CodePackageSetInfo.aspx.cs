/*
 * Creates, edits and deletes one row of the code_package table, whose columns are GID, PKGS,
 * CEXPLAIN and EDICODE. On first load the handle query value chooses a mode: add creates a new GID
 * and clears the text boxes, and edit loads the row named by the id query value. A later postback
 * with a non-empty hdEnter runs getEnter. getEnter rejects an empty or duplicate PKGS, then calls
 * getAdd or getEdit, switches the page to edit mode and calls the client-side reloadParent. Every
 * insert, update and delete is keyed on the GID kept in ViewState, and hdHandleType carries the
 * current mode between postbacks.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace CalbeRo.ParameterSet
{
    public partial class CodePackageSetInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the mode, "add" or "edit". It is set from the query string on first load and read
        /// again from hdHandleType in getEnter.
        /// </summary>
        public string strHandleType = "";//操作类型;
        public string strUserID;
        /// <summary>
        /// Keeps the last statement built by getAdd or getEdit.
        /// </summary>
        public string sSQL = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // A request with no USERID in the session is transferred to the error page, and the
            // return skips the rest of Page_Load.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = this.strUserID;

            }
            else
            {

                Server.Transfer("~/Error/FriendError.aspx");
                return;

            }

            //点击“确定”
            if (this.ViewState["GID"] != null)
            {
                // The confirm step runs before the first-load block, and only after a GID exists
                // in ViewState. Any non-empty hdEnter value triggers it.
                if (this.hdEnter.Value!="")
                {
                    getEnter();
                }
                
            }

            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    // The mode is stored three ways: ViewState, the hidden field that getEnter
                    // reads back, and the field for this request.
                    this.ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    hdHandleType.Value = Request.QueryString["handle"].ToString();
                    strHandleType = Request.QueryString["handle"].ToString();
                    if (Request.QueryString["id"] != null)
                    {
                        // The id value matters only in edit mode, because the add branch below
                        // replaces it.
                        this.ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = this.ViewState["GID"].ToString().Trim();
                    }
                    switch (strHandleType)
                    {
                        case "add"://添加状态
                            // The GID is created before anything is saved, so the insert uses it
                            // and later saves from this page update the same key. Delete and Add
                            // stay disabled while the row does not exist yet.
                            this.ViewState["GID"]=getBSNO();
                            hdGid.Value = this.ViewState["GID"].ToString().Trim();
                            getClear();
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;

                            break;
                        case "edit":

                            // Single quotes in the GID are doubled before it is embedded. If no
                            // row matches, getDataSet clears the boxes, but both buttons are still
                            // enabled.
                            getDataSet("select * from code_package where GID='" + this.ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");

                            ibDel.Enabled = true;
                            ibAdd.Enabled = true;

                            break;
                        default:
                            break;
                    }
                }
            }
        }
        protected void getClear()
        {
            tbPKGS.Text = "";
            tbCEXPLAIN.Text = "";
            tbEDICODE.Text = "";
        }
        
        /// <summary>
        /// This one data-access object is used by every method of the page instance.
        /// </summary>
        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        protected void getDataSet(string str)
        {
            // Only the first row of the first table is read, and it also replaces the ViewState
            // GID. A null DataSet or an empty table clears the boxes and leaves the GID unchanged.
            DataSet ds = T_ALL_DA.GetAllSQL(str);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    this.ViewState["GID"] = ds.Tables[0].Rows[0]["GID"].ToString().Trim();
                    tbPKGS.Text = ds.Tables[0].Rows[0]["PKGS"].ToString().Trim();
                    tbCEXPLAIN.Text = ds.Tables[0].Rows[0]["CEXPLAIN"].ToString().Trim();
                    tbEDICODE.Text = ds.Tables[0].Rows[0]["EDICODE"].ToString().Trim();
                    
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
        /// 获取唯一编号
        /// </summary>
        /// <returns></returns>
        protected string getBSNO()
        {
            // Example: a GUID with its four dashes removed is 32 hex characters, so the result is
            // "PKGS" plus 32 characters, 36 in total.
            string str="";
            str=System.Guid.NewGuid().ToString();
            str = str.Replace("-", "");
            str = "PKGS"+str;
            return str;
        }
        protected bool getAdd()
        {

            // Each value is trimmed and has its single quotes doubled before it goes into the
            // literal, so O'Neil becomes O''Neil.
            sSQL = @"insert into code_package(GID,PKGS,CEXPLAIN,EDICODE) values('" + this.ViewState["GID"].ToString().Trim().Replace("'", "''") + @"','"
                  + tbPKGS.Text.Trim().Replace("'", "''") + @"','"
                  + tbCEXPLAIN.Text.Trim().Replace("'", "''") + @"','"
                  + tbEDICODE.Text.Trim().Replace("'", "''") + @"')";

            // Returns the result of GetExecuteSqlCommand unchanged.
            bool returnbool = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (returnbool)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        protected bool getEdit()
        {

            // Rewrites the three text columns of the row whose GID is in ViewState. The GID itself
            // never changes.
            sSQL = @"update code_package set PKGS='" + tbPKGS.Text.Trim().Replace("'", "''")
                 + "',CEXPLAIN='" + tbCEXPLAIN.Text.Trim().Replace("'", "''")
                 + "',EDICODE='" + tbEDICODE.Text.Trim().Replace("'", "''")
                 + "' where GID='" + this.ViewState["GID"].ToString().Trim().Replace("'", "''")
                 + "'";
            bool returnbool = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (returnbool)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        protected void getEnter()
        {
            // An empty PKGS writes an alert with Response.Write, saves nothing and leaves the mode
            // as it is.
            if (tbPKGS.Text.Trim() == "")
            {
                Response.Write("<script>alert('包装类型英文名称不允许为空！');</script>");
                return;
            }
            string str = "";
            bool flag = false;
            // The mode is read from the hidden field, which ibAdd_Click and successful saves keep
            // in step with ViewState.
            strHandleType = hdHandleType.Value.Trim();
            switch (strHandleType)
            {
                case "add":
                    // In add mode, any existing row with the same PKGS blocks the insert.
                    // GetStrSQL returns the PKGS of a match, so a non-empty result means a
                    // duplicate.
                    str = T_ALL_DA.GetStrSQL("PKGS", "select PKGS from code_package where PKGS='" + tbPKGS.Text.Trim().Replace("'", "''") + "'");
                    if (str.Trim() != "")//区别是不是重复的
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('包装类型英文名称不允许重复！');</script>");
                        //防止添加
                        return;
                    }
                    flag = getAdd();
                    break;
                case "edit":
                    // In edit mode the current GID is excluded, so saving a row under its own
                    // unchanged PKGS is not counted as a duplicate.
                    str = T_ALL_DA.GetStrSQL("PKGS", "select PKGS from code_package where PKGS='" + tbPKGS.Text.Trim().Replace("'", "''") + "' and GID<>'" + this.ViewState["GID"].ToString().Trim().Replace("'", "''")+"'");
                    if (str.Trim()!="")//区别是不是重复的
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('包装类型英文名称不允许重复！');</script>");
                        return;
                    }
                    flag = getEdit();
                    break;
            }
            // flag stays false when the mode is neither add nor edit, so that case also shows the
            // error alert.
            if (flag)
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                // After a successful save the page switches to edit mode, so a second confirm
                // updates this GID instead of inserting again. reloadParent receives the
                // JavaScript-encoded GID and the mode that was just used.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','" + strHandleType.Trim() + "');</script>");
                this.ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('出错，请重新填写！');</script>");
            }
        }
        protected void ibAdd_Click(object sender, EventArgs e)
        {
            // Starts a new record with a fresh GID and empty boxes. Nothing is written until the
            // user confirms.
            this.ViewState["strHandleType"] = "add";
            hdHandleType.Value = "add";
            this.ViewState["GID"] = getBSNO();
            hdGid.Value = this.ViewState["GID"].ToString().Trim();
            getClear();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
        }
        protected void ibDel_Click(object sender, EventArgs e)
        {
            // Deletes the current GID. On success the first row ordered by PKGS becomes the
            // current GID and is passed to reloadParent with "del". If the table is now empty, the
            // boxes are cleared and the deleted GID stays in ViewState.
            bool returnbool = T_ALL_DA.GetExecuteSqlCommand("delete from code_package where GID='" + this.ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");
            if (returnbool)
            {
                this.ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";
                getDataSet("select top 1 * from code_package order by PKGS");
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key9", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','del');</script>");
            }
            else
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('删除出错！');</script>");
                return;
            }
        }
    }
}
