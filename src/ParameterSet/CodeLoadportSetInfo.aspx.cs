/*
 * Edits one row of code_loadport (PORTID, PORT, CNAME, EDICODE). On first load the page reads
 * handle and id from the query string: add creates a fresh PORTID with getBSNO and empty fields,
 * while edit loads the row through getDataSet. The current PORTID lives in ViewState["GID"] and
 * the mode in hdHandleType, and both carry across postbacks. A postback with hdEnter filled
 * triggers getEnter, which validates, checks for duplicate names, inserts or updates, and tells
 * the parent window through reloadParent. After a successful save the page switches to edit mode,
 * so saving again updates the same row.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.EntityDA;

namespace CalbeRo.ParameterSet
{
    public partial class CodeLoadportSetInfo : System.Web.UI.Page
    {
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        public string strUserID;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                this.strUserID = this.Session["USERID"].ToString().Trim();
                this.hdUserID.Value = this.strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // The save check runs before the first-load block and needs a GID already in
            // ViewState, so it can only fire on a postback after add or edit has set one.
            if (this.ViewState["GID"] != null)
            {
                if (this.hdEnter.Value != "")
                {
                    this.getEnter();
                }
            }

            if (!this.IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    this.ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    this.hdHandleType.Value = Request.QueryString["handle"].ToString();
                    this.strHandleType = Request.QueryString["handle"].ToString();
                    if (Request.QueryString["id"] != null)
                    {
                        this.ViewState["GID"] = Request.QueryString["id"].ToString();
                        this.hdGid.Value = this.ViewState["GID"].ToString().Trim();
                    }
                    // Any handle other than add or edit only records the mode; no data is loaded
                    // and no id is generated.
                    switch (strHandleType)
                    {
                        case "add":
                            // Add mode replaces any id from the query string with a new one, and
                            // both buttons stay disabled until the new row is saved.
                            this.ViewState["GID"] = this.getBSNO();
                            this.hdGid.Value = this.ViewState["GID"].ToString().Trim();
                            this.getClear();
                            this.ibDel.Enabled = false;
                            this.ibAdd.Enabled = false;
                            break;
                        case "edit":
                            // getDataSet also writes PORTID back into ViewState["GID"], so the
                            // stored id comes from the row that was found.
                            this.getDataSet("select * from code_loadport where PORTID='" + SqlText(this.ViewState["GID"].ToString().Trim()) + "'");
                            this.ibDel.Enabled = true;
                            this.ibAdd.Enabled = true;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                }
            }
        }
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        protected void getClear()
        {
            this.tbPORT.Text = "";
            this.tbCNAME.Text = "";
            this.tbEDICODE.Text = "";
        }
        protected void getDataSet(string str)
        {
            // Only the first row of the first table is used; an empty or null result clears the
            // text boxes but leaves ViewState["GID"] unchanged.
            DataSet ds = this.T_ALL_DA.GetAllSQL(str);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    this.ViewState["GID"] = ds.Tables[0].Rows[0]["PORTID"].ToString().Trim();
                    this.tbPORT.Text = ds.Tables[0].Rows[0]["PORT"].ToString().Trim();
                    this.tbCNAME.Text = ds.Tables[0].Rows[0]["CNAME"].ToString().Trim();
                    this.tbEDICODE.Text = ds.Tables[0].Rows[0]["EDICODE"].ToString().Trim();

                }
                else
                {
                    this.getClear();
                }
            }
            else
            {
                this.getClear();
            }

        }
        protected string getBSNO()
        {
            // The Guid's 36-character text loses its four hyphens, leaving 32 hex digits, and the
            // "Port" prefix brings the id back to 36 characters.
            string str = Guid.NewGuid().ToString();
            str = str.Replace("-", "");
            str = "Port" + str;
            return str;
        }
        protected bool getAdd()
        {
            // The row is keyed by the PORTID already held in ViewState, so getBSNO must have run
            // before a save in add mode.
            sSQL = "insert into code_loadport(PORTID,PORT,CNAME,EDICODE) values('" + SqlText(this.ViewState["GID"].ToString().Trim()) + "','" + SqlText(this.tbPORT.Text.Trim()) + "','" + SqlText(this.tbCNAME.Text.Trim()) + "','" + SqlText(this.tbEDICODE.Text.Trim()) + "')";
            bool isSucceed = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (isSucceed)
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
            // Only the three text columns change; PORTID stays the key taken from ViewState.
            sSQL = "update code_loadport set PORT='" + SqlText(this.tbPORT.Text.Trim()) + "',CNAME='" + SqlText(this.tbCNAME.Text.Trim()) + "',EDICODE='" + SqlText(this.tbEDICODE.Text.Trim()) + "' where PORTID='" + SqlText(this.ViewState["GID"].ToString().Trim()) + "'";
            bool isSucceed = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (isSucceed)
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

            // Both names are required, but EDICODE may be empty. This alert is written straight
            // into the response, while the other messages use RegisterStartupScript.
            if (tbPORT.Text.Trim() == "" || tbCNAME.Text.Trim() == "")
            {
                Response.Write("<script>alert('港口英文名称或中文名称不允许为空！');</script>");
                return;
            }
            string strGID = "";

            bool flag = false;
            // The mode is read from the hidden field, not from ViewState["strHandleType"], so the
            // value last written to hdHandleType decides between insert and update. Any other
            // value leaves flag false and shows the error alert.
            this.strHandleType = this.hdHandleType.Value.Trim();
            if (this.strHandleType.Equals("add"))
            {
                // A non-empty GetStrSQL result is treated as a hit, so in add mode PORT and CNAME
                // must not exist anywhere in the table.
                strGID = T_ALL_DA.GetStrSQL("PORT", "select PORT from code_loadport where PORT='" + SqlText(this.tbPORT.Text.Trim()) + "'");
                if (strGID.Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('港口英文名称不允许重复！');</script>");
                    return;
                }

                strGID = T_ALL_DA.GetStrSQL("CNAME", "select [CNAME] from code_loadport where [CNAME]='" + SqlText(this.tbCNAME.Text.Trim()) + "'");
                if (strGID.Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('港口中文名称不允许重复！');</script>");
                    return;
                }

                flag = this.getAdd();

            }
            else if (this.strHandleType.Equals("edit"))
            {

                // In edit mode the current row is excluded with PORTID<>, so saving a row with its
                // own unchanged names passes.
                strGID = T_ALL_DA.GetStrSQL("PORT", "select PORT from code_loadport where PORT='" + SqlText(this.tbPORT.Text.Trim()) + "' and PORTID<>'" + SqlText(this.ViewState["GID"].ToString().Trim()) + "'");
                if (strGID.Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('港口英文名称不允许重复！');</script>");
                    return;
                }

                strGID = T_ALL_DA.GetStrSQL("CNAME", "select [CNAME] from code_loadport where [CNAME]='" + SqlText(this.tbCNAME.Text.Trim()) + "' and PORTID<>'" + SqlText(this.ViewState["GID"].ToString().Trim()) + "'");
                if (strGID.Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('港口名称不允许重复！');</script>");
                    return;
                }

                flag = this.getEdit();
            }
            if (flag)
            {
                this.ibDel.Enabled = true;
                this.ibAdd.Enabled = true;
                // reloadParent gets the mode used for this save (add or edit) before it is
                // switched. The id and mode are JavaScript-string encoded because they sit inside
                // quoted script arguments.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(this.strHandleType.Trim()) + "');</script>");
                // Switching to edit makes a second save update the row just inserted instead of
                // inserting it again with the same PORTID.
                this.ViewState["strHandleType"] = "edit";
                this.hdHandleType.Value = "edit";
            }
            else
            {
                // Each message uses its own script key; a key reused within the same request would
                // be registered only once.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('出错，请重新填写！');</script>");
            }
        }
        protected void ibAdd_Click(object sender, System.EventArgs e)
        {
            // Starts a new record with a fresh PORTID, cleared fields and add mode; add and delete
            // stay disabled until the save succeeds.
            this.ViewState["strHandleType"] = "add";
            this.hdHandleType.Value = "add";
            this.ViewState["GID"] = this.getBSNO();
            this.hdGid.Value = this.ViewState["GID"].ToString().Trim();
            this.getClear();
            this.ibDel.Enabled = false;
            this.ibAdd.Enabled = false;
        }
        protected void ibDel_Click(object sender, System.EventArgs e)
        {
            // On success the page shows the first port in PORT order. If the table is now empty,
            // getDataSet clears the fields but GID still holds the deleted id, which is what
            // reloadParent then receives.
            bool isSucceed = T_ALL_DA.GetExecuteSqlCommand("delete from code_loadport where PORTID='" + SqlText(this.ViewState["GID"].ToString().Trim()) + "'");
            if (isSucceed)
            {
                this.ViewState["strHandleType"] = "edit";
                this.hdHandleType.Value = "edit";
                this.getDataSet("select top 1 * from code_loadport order by PORT");
                this.ibDel.Enabled = true;
                this.ibAdd.Enabled = true;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key9", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','del');</script>");
            }
            else
            {
                this.ibDel.Enabled = true;
                this.ibAdd.Enabled = true;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('删除出错！');</script>");
            }
        }
    }
}
