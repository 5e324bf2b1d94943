/*
 * Edit form for one code_service record, whose only editable value is SERVICE. On first load the
 * "handle" query value picks a mode. "add" makes a new GID and clears the form; "edit" loads the
 * record named by "id". The mode is kept in hdHandleType and ViewState, and the record key in
 * ViewState "GID" and hdGid. A save happens on a postback when GID is already in ViewState and
 * hdEnter is non-empty. getEnter then checks that SERVICE is non-empty and unique, inserts or
 * updates, switches to edit mode and calls the client's reloadParent. Delete removes the record
 * and moves the form to the first remaining one.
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
    public class CodeServiceSetInfo : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected ImageButton ibAdd;
        protected HtmlGenericControl divibEnter;
        protected ImageButton ibDel;
        protected Label Label6;
        protected TextBox tbSERVICE;
        protected HtmlInputHidden hdGid;
        protected HtmlInputHidden hdUserID;
        protected HtmlInputHidden hdHandleType;
        protected HtmlInputHidden hdEnter;
        protected ImageButton ibEnter;

        public string strUserID = "";
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;
        /// <summary>
        /// Every query and command on this page goes through this instance.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID;
            }
            else
            {
                //该用户没有登陆
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
         
            // This runs before the first-load block and only when a GID is already in ViewState,
            // so the initial GET never saves.
            if (this.ViewState["GID"] != null)
            {
                //处理回车事件    保证客户在文本框中，按下回车键时，提交按钮不会失去功能
                if (hdEnter.Value != "")
                {
                    getEnter();
                }
            }
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    // The mode is stored in the hidden field because getEnter reads it from there,
                    // not from ViewState.
                    this.ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    hdHandleType.Value = Request.QueryString["handle"].ToString();
                    strHandleType = Request.QueryString["handle"].ToString();
                    if (Request.QueryString["id"] != null)
                    {
                        // The id is recorded first, but "add" below replaces it with a fresh GID.
                        this.ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = this.ViewState["GID"].ToString().Trim();
                    }
                    switch (strHandleType)
                    {
                        case "add":
                            this.ViewState["GID"] = getBSNO();
                            hdGid.Value = this.ViewState["GID"].ToString().Trim();
                            getClear();
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            break;
                        case "edit":
                            // Quotes are doubled so the id stays inside the SQL literal.
                            getDataSet("select * from code_service where GID='" + this.ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");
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
            tbSERVICE.Text = "";
        }
        /// <summary>
        /// Shows the first row of the query, or clears the form when the query returns null or no
        /// rows.
        /// </summary>
        protected void getDataSet(string str)
        {
            DataSet ds = T_ALL_DA.GetAllSQL(str);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The GID is taken from the loaded row, which is how a delete moves the form
                    // onto whichever record is loaded next.
                    this.ViewState["GID"] = ds.Tables[0].Rows[0]["GID"].ToString().Trim();
                    tbSERVICE.Text = ds.Tables[0].Rows[0]["SERVICE"].ToString().Trim();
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
        /// Produces "SE" followed by the 32 hex digits of a new GUID with the dashes removed, 34
        /// characters in all.
        /// </summary>
        protected string getBSNO()
        {
            string sGid = "";
            sGid = System.Guid.NewGuid().ToString();
            sGid = sGid.Replace("-", "");
            sGid = "SE" + sGid;
            return sGid;
        }

        /// <summary>
        /// Inserts the current GID with the trimmed SERVICE text and returns whether the command
        /// succeeded.
        /// </summary>
        protected bool getAdd()
        {
            sSQL = "insert into code_service(GID,SERVICE) values('" + this.ViewState["GID"].ToString().Trim().Replace("'", "''") + "',"
                + "'" + tbSERVICE.Text.Trim().Replace("'", "''") + "')";
            bool b = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (b)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Updates SERVICE for the current GID and returns whether the command succeeded.
        /// </summary>
        protected bool getEdit()
        {
            sSQL = "update code_service set SERVICE='" + tbSERVICE.Text.Trim().Replace("'", "''")
                + "' where GID='" + this.ViewState["GID"].ToString().Trim().Replace("'", "''") + "'";
            bool b = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (b)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Validates and saves the form according to the mode in hdHandleType. Any mode other than
        /// add or edit saves nothing and shows the error alert.
        /// </summary>
        protected void getEnter()
        {
            if (tbSERVICE.Text.Trim() == "")
            {
                Response.Write("<script>alert('运输条款不允许为空！');</script>");
            }
            else
            {
                string s = "";
                Boolean b = false;
                strHandleType = hdHandleType.Value.Trim();
                if (strHandleType.Equals("add"))
                {
                    // When adding, any existing row with the same SERVICE counts as a duplicate.
                    s = T_ALL_DA.GetStrSQL("SERVICE", "select SERVICE from code_service where SERVICE='" + tbSERVICE.Text.Trim().Replace("'", "''") + "'");
                    if (s.Trim() != "")
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('运输条款不允许重复！');</script>");
                        return;
                    }
                    b = getAdd();
                }
                else if (strHandleType.Equals("edit"))
                {
                    // When editing, the record's own GID is excluded, so saving it unchanged is
                    // not reported as a duplicate.
                    s = T_ALL_DA.GetStrSQL("SERVICE", "select SERVICE from code_service where SERVICE='" 
                        + tbSERVICE.Text.Trim().Replace("'", "''")
                        + "' and GID<>'" + this.ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");
                    if (s.Trim() != "")
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('运输条款不允许重复！');</script>");
                        return;
                    }
                    b = getEdit();
                }
                // After a successful save the mode becomes edit, so that the next save updates
                // this GID instead of inserting it again.
                if (b)
                {
                    ibDel.Enabled = true;
                    ibAdd.Enabled = true;
                    this.ViewState["strHandleType"] = "edit";
                    hdHandleType.Value = "edit";
                    // strHandleType still holds the mode from before the save, so the parent is
                    // told "add" or "edit".
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(strHandleType.Trim()) + "');</script>");
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('出错，请重新填写！');</script>");
                }
            }
        }

        /// <summary>
        /// Starts a new record with a fresh GID. Add and delete stay disabled until a save
        /// succeeds.
        /// </summary>
        protected void ibAdd_Click(object sender, EventArgs e)
        {
            this.ViewState["strHandleType"] = "add";
            hdHandleType.Value = "add";
            this.ViewState["GID"] = getBSNO();
            hdGid.Value = this.ViewState["GID"].ToString().Trim();
            getClear();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
        }

        /// <summary>
        /// Deletes the current record, then loads the first record by SERVICE order, or clears the
        /// form when none remain.
        /// </summary>
        protected void ibDel_Click(object sender, EventArgs e)
        {
            bool b = T_ALL_DA.GetExecuteSqlCommand("delete from code_service where GID='" 
                + this.ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");
            if (b)
            {
                this.ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";
                getDataSet("select top 1 * from code_service order by SERVICE");
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                // ViewState GID now holds the newly loaded record's id, or still the deleted id if
                // the table was empty, and that is the id passed to reloadParent.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key9", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','del');</script>");
            }
            else
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('删除出错！');</script>");
            }
        }

    }
}
