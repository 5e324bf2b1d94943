/*
 * Edits one code_frt row (FEID, FRT, FRTCNAME, EDICODE) in a child window. On the first request
 * Page_Load reads handle and id from the query string. In add mode it makes a fresh FEID with
 * getBSNO and clears the fields; in edit mode it loads the row with getDataSet. Later postbacks
 * call getEnter whenever ViewState holds a GID and hdEnter is non-empty; getEnter checks FRT,
 * inserts or updates according to the mode in hdHandleType, and calls the client's reloadParent.
 * ibAdd_Click switches to add mode, and ibDel_Click deletes the current row and moves to the first
 * remaining one.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;

namespace CalbeRo.ParameterSet
{
    public class CodeFrtSetInfo : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected ImageButton ibAdd;
        protected HtmlGenericControl divibEnter;
        protected ImageButton ibDel;
        protected Label Label6;
        protected TextBox tbFRT;
        protected Label Label7;
        protected TextBox tbFRTCNAME;
        protected Label Label9;
        protected TextBox tbEDICODE;
        protected HtmlInputHidden hdGid;
        protected HtmlInputHidden hdUserID;
        /// <summary>
        /// Carries the add or edit mode between postbacks; getEnter reads the mode from here, not
        /// from ViewState.
        /// </summary>
        protected HtmlInputHidden hdHandleType;
        protected HtmlInputHidden hdEnter;
        protected ImageButton ibEnter;

        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();

        public string strHandleType = string.Empty;//操作类型（add,edit）
        public string strUserID;
        public string sSQL = string.Empty;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;//跳转到登录页面。
            }
            // Runs before control events. On a first request no GID is in ViewState yet, so
            // nothing is saved; this class never clears hdEnter.
            if (ViewState["GID"]!=null)
            {
                if (hdEnter.Value != "")
                {
                    getEnter();
                }
            }
            if (!IsPostBack)
            {
                // Without a handle parameter nothing is loaded or cleared.
                if (Request.QueryString["handle"] != null)
                {
                    this.ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    hdHandleType.Value = Request.QueryString["handle"].ToString();
                    strHandleType = Request.QueryString["handle"].ToString();

                    //用于传递过来的ID对应的GID
                    if (Request.QueryString["id"] != null)
                    {
                        this.ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = this.ViewState["GID"].ToString().Trim();
                        
                    }
                    //*****操作类型处理*************
                    switch (strHandleType)
                    {
                        case "add":
                            // In add mode any id from the query string is replaced by a new FEID.
                            this.ViewState["GID"] = getBSNO();
                            hdGid.Value = this.ViewState["GID"].ToString().Trim();

                            getClear();

                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            break;

                        case "edit":
                            // If no row has this FEID, the fields are cleared while ViewState
                            // keeps the queried id.
                            getDataSet("select * from code_frt where FEID='" + SqlValue(this.ViewState["GID"].ToString().Trim()) + "'");
                            
                            ibDel.Enabled = true;
                            ibAdd.Enabled = true;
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

        /// <summary>
        /// Returns an empty string for null and doubles single quotes so the value fits inside a
        /// quoted SQL literal.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        protected void getClear()
        {
            tbFRT.Text = "";
            tbFRTCNAME.Text = "";
            tbEDICODE.Text = "";
        }

        /// <summary>
        /// Only the first row is used, and its FEID becomes the current GID; a null result or no
        /// rows clears the fields but leaves the GID as it was.
        /// </summary>
        protected void getDataSet(string str)
        {
            DataSet ds = T_ALL_DA.GetAllSQL(str);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    this.ViewState["GID"] = ds.Tables[0].Rows[0]["FEID"].ToString().Trim();
                    tbFRT.Text = ds.Tables[0].Rows[0]["FRT"].ToString().Trim();
                    tbFRTCNAME.Text = ds.Tables[0].Rows[0]["FRTCNAME"].ToString().Trim();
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
        /// Builds a 35-character id: a new Guid's 32 hex digits with hyphens removed, prefixed by
        /// FRT.
        /// </summary>
        protected String getBSNO()
        {
            string str = System.Guid.NewGuid().ToString();
            str = str.Replace("-", "");
            str = "FRT" + str;
            return str;
        }

        protected Boolean getAdd()
        {
            // FEID is the current GID, set earlier by getBSNO in add mode.
            sSQL = "insert into code_frt(FEID,FRT,FRTCNAME,EDICODE) values('" + SqlValue(this.ViewState["GID"].ToString().Trim()) + "'," +
                    "'" + SqlValue(tbFRT.Text.Trim()) + "'," +
                    "'" + SqlValue(tbFRTCNAME.Text.Trim()) + "'," +
                    "'" + SqlValue(tbEDICODE.Text.Trim()) + "')";
            Boolean b = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (b)
            {
               return true;
            }
            else
            {
                return false;
            }
        }


        protected Boolean getEdit()
        {
            // Updates the row whose FEID is the current GID; on success the mode is set to edit in
            // both ViewState and the hidden field.
            sSQL = "update code_frt set FRT='"+SqlValue(tbFRT.Text.Trim())+"',FRTCNAME='"+ SqlValue(tbFRTCNAME.Text.Trim()) +"'," +
                "EDICODE='"+SqlValue(tbEDICODE.Text.Trim())+"' where FEID='" + SqlValue(this.ViewState["GID"].ToString().Trim()) + "'";
            Boolean b = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (b)
            {
                this.ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";
                return true;
            }
            else
            {
                return false;
            }
        }

        protected void getEnter()
        {
            //*****判断是否存在************
            if (tbFRT.Text.Trim() == "")
            {
                Response.Write("<script>alert('付费方式英文名称不允许为空！');</script>");
                return;//不允许为空
            }
            string strIsExist = "";
            Boolean b = false;
            strHandleType = hdHandleType.Value.Trim();
           
            if (strHandleType.Equals("add"))
            {
                // In add mode any existing row with the same FRT blocks the insert.
                strIsExist = T_ALL_DA.GetStrSQL("FRT", "select FRT from code_frt where FRT='" + SqlValue(tbFRT.Text.Trim()) + "'");
                if ((strIsExist).Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('付费方式英文名称不允许重复！');</script>");
                    return;
                }
                b = getAdd();
            }
            else if (strHandleType.Equals("edit"))
            {
                // In edit mode the row itself is excluded, so keeping an unchanged FRT passes.
                strIsExist = T_ALL_DA.GetStrSQL("FRT", "select FRT from code_frt where FRT='" + SqlValue(tbFRT.Text.Trim()) + "' and FEID<>'" + SqlValue(this.ViewState["GID"].ToString().Trim()) + "'");
                if ((strIsExist).Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('付费方式英文名称不允许重复！');</script>");
                    return;
                }
                b = getEdit();
            }

            // A mode other than add or edit leaves b false and shows the error alert.
            if (b)
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                // The GID is JavaScript-encoded before it is placed in the script string.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','" + strHandleType.Trim() + "');</script>");//刷新父窗口，并关闭子窗口
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('出错，请重新填写！');</script>");
            }
        }

        protected void ibAdd_Click(object sender, EventArgs e)
        {
            this.ViewState["strHandleType"] = "add";
            hdHandleType.Value = "add";
            // A new FEID is made at once; the buttons stay disabled until a save re-enables them.
            this.ViewState["GID"] = getBSNO();
            hdGid.Value = this.ViewState["GID"].ToString().Trim();

            getClear();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;

        }

        protected void ibDel_Click(object sender, EventArgs e)
        {
            Boolean b = T_ALL_DA.GetExecuteSqlCommand("delete from code_frt where FEID='" + SqlValue(this.ViewState["GID"].ToString().Trim()) + "'");

            if (b)
            {
                this.ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";

                // After a delete, the first row by FRT is loaded and its FEID becomes the GID
                // passed to reloadParent. If the table is empty, the fields clear and the deleted
                // id is passed instead.
                getDataSet("select top 1 * from code_frt order by FRT");
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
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
