/*
 * Edits one code_GoodsType record (code, name and description) and reports saves and deletes to
 * the parent page through the client reloadParent function. On the first request, handle and id
 * from the query string either issue a new GID for a blank record or load the existing row. On
 * later postbacks a non-empty hidden hdEnter field triggers getEnter. getEnter checks the required
 * fields and the uniqueness of code and name, then calls getAdd or getEdit. The mode and GID
 * persist in ViewState and in the hdHandleType and hdGid hidden fields, and a successful insert
 * switches the mode to edit.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.ParameterSet
{
    public partial class CodeGoodsTypeSetInfo : System.Web.UI.Page
    {
        public string strUserID;

        /// <summary>
        /// Per-request copy of the mode; getEnter refreshes it from hdHandleType, which is what
        /// survives postbacks.
        /// </summary>
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;

        private CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a USERID in session the request goes to the error page and the rest of
            // Page_Load is skipped.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // Save path: it runs only on postbacks, because ViewState holds a GID only after the
            // first request set one, and only when hdEnter carries a value.
            if (ViewState["GID"] != null)
            {
                if (hdEnter.Value != "")
                {
                    getEnter();
                }
            }
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {

                    ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    hdHandleType.Value = Request.QueryString["handle"].ToString();
                    strHandleType = Request.QueryString["handle"].ToString();

                    if (Request.QueryString["id"] != null)
                    {
                        ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = ViewState["GID"].ToString().Trim();
                    }

                    switch (strHandleType)
                    {
                        case "add":
                            {
                                // getClear here touches neither GID nor mode, so the new GID is
                                // issued here and the mode comes from the query string.
                                ViewState["GID"] = getBSNO();
                                hdGid.Value = ViewState["GID"].ToString().Trim();
                                getClear();

                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;

                                break;
                            }
                        case "edit":
                            {
                                // Loads the record named by the id value; getDataSet also copies
                                // the row's GID back into ViewState.
                                getDataSet("select * from code_GoodsType where GID='" + getSqlText(ViewState["GID"].ToString().Trim()) + "'");

                                ibDel.Enabled = true;
                                ibAdd.Enabled = true;

                                break;
                            }
                    }
                }
            }

        }

        protected string getSqlText(string str)
        {
            // Doubles each single quote for use inside a quoted SQL literal, e.g. Men's becomes
            // Men''s.
            return str.Replace("'", "''");
        }

        protected void getClear()
        {
            // Clears only the three text boxes and leaves GID and mode as they are; callers that
            // start a new record set those separately.
            tbGoodsTypeCode.Text = "";
            tbGoodsTypeName.Text = "";
            tbDescription.Text = "";
        }

        protected string getBSNO()
        {
            // The 32 hex digits of a hyphen-free Guid follow the GDTY prefix, giving 36
            // characters.
            string strLINKID = System.Guid.NewGuid().ToString();
            strLINKID = strLINKID.Replace("-", "");
            strLINKID = "GDTY" + strLINKID;
            return strLINKID;
        }

        protected void getDataSet(string str)
        {
            DataSet ds = T_ALL_DA.GetAllSQL(str);

            if (ds != null)
            {
                // Only the first row is used; a null or empty result just blanks the boxes and
                // keeps the current GID.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    ViewState["GID"] = ds.Tables[0].Rows[0]["GID"].ToString().Trim();
                    tbGoodsTypeCode.Text = ds.Tables[0].Rows[0]["GoodsTypeCode"].ToString().Trim();
                    tbGoodsTypeName.Text = ds.Tables[0].Rows[0]["GoodsTypeName"].ToString().Trim();
                    tbDescription.Text = ds.Tables[0].Rows[0]["Description"].ToString().Trim();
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

        protected void getEnter()
        {
            // Code and name are required; Response.Write emits the alert directly into the
            // response instead of as a registered startup script, and nothing is saved.
            if (tbGoodsTypeCode.Text.Trim() == "" || tbGoodsTypeName.Text.Trim() == "")
            {
                Response.Write("<script>alert('类型代码或类型名称不允许为空！');</script>");
            }
            else
            {
                string strReturn = "";
                Boolean blnHandle = false;

                strHandleType = hdHandleType.Value.Trim();
                if (strHandleType.Equals("add"))
                {
                    // Code and name must each be unique across code_GoodsType; the first check
                    // that finds a match stops the save with an alert.
                    strReturn = T_ALL_DA.GetStrSQL("GoodsTypeCode", "select GoodsTypeCode from code_GoodsType where GoodsTypeCode='" + getSqlText(tbGoodsTypeCode.Text.Trim()) + "'");
                    if (strReturn.Trim() != "")
                    {
                        ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('类型代码名称不允许重复！');</script>");
                        return;
                    }

                    strReturn = T_ALL_DA.GetStrSQL("GoodsTypeName", "select [GoodsTypeName] from code_GoodsType where [GoodsTypeName]='" + getSqlText(tbGoodsTypeName.Text.Trim()) + "'");
                    if (strReturn.Trim() != "")
                    {
                        ClientScript.RegisterStartupScript(GetType(), "key2", "<script>alert('类型名称不允许重复！');</script>");
                        return;
                    }

                    blnHandle = getAdd();

                }
                else if (strHandleType.Equals("edit"))
                {
                    // The same two checks in edit mode exclude the record's own GID, so saving
                    // unchanged values passes.
                    strReturn = T_ALL_DA.GetStrSQL("GoodsTypeCode", "select GoodsTypeCode from code_GoodsType where GoodsTypeCode='" + getSqlText(tbGoodsTypeCode.Text.Trim()) + "' and GID<>'" + getSqlText(ViewState["GID"].ToString().Trim()) + "'");
                    if (strReturn.Trim() != "")
                    {
                        ClientScript.RegisterStartupScript(GetType(), "key3", "<script>alert('类型代码名称不允许重复！');</script>");
                        return;
                    }
                    strReturn = T_ALL_DA.GetStrSQL("GoodsTypeName", "select [GoodsTypeName] from code_GoodsType where [GoodsTypeName]='" + getSqlText(tbGoodsTypeName.Text.Trim()) + "' and GID<>'" + getSqlText(ViewState["GID"].ToString().Trim()) + "'");
                    if (strReturn.Trim() != "")
                    {
                        ClientScript.RegisterStartupScript(GetType(), "key4", "<script>alert('名称不允许重复！');</script>");
                        return;
                    }               

                    blnHandle = getEdit();
                }

                if (blnHandle)
                {
                    ibDel.Enabled = true;
                    ibAdd.Enabled = true;

                    // After an add, strHandleType still holds add because it was read before
                    // getAdd switched the mode; the parent receives that and the encoded GID.
                    ClientScript.RegisterStartupScript(GetType(), "key10", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(ViewState["GID"].ToString().Trim()) + "','" + strHandleType.Trim() + "');</script>");
                }
                else
                {
                    // Reached when the insert or update reports failure; the buttons keep their
                    // previous state.
                    Response.Write("<script>alert('出错，请重新填写！');</script>");
                }
            }
        }

        protected bool getAdd()
        {
            string s = tbDescription.Text.Trim();
            // The description does not go through getSqlText; each ASCII apostrophe becomes a
            // typographic right quote, so it's is stored as it’s and never closes the SQL literal.
            s = s.Replace("'", "’");

            sSQL = "";
            sSQL = "insert into code_GoodsType(GID,GoodsTypeCode,GoodsTypeName,Description) values('" + getSqlText(ViewState["GID"].ToString().Trim()) + "','" + getSqlText(tbGoodsTypeCode.Text.Trim()) + "','" + getSqlText(tbGoodsTypeName.Text.Trim()) + "','" + s.Trim() + "')";

            Boolean blnReturn = T_ALL_DA.GetExecuteSqlCommand(sSQL);

            if (blnReturn)
            {
                // The GID now exists, so later saves from this page update the row instead of
                // inserting it.
                ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";

                return true;
            }
            else
            {
                return false;
            }
        }

        protected bool getEdit()
        {
            string s = tbDescription.Text.Trim();
            s = s.Replace("'", "’");

            sSQL = "";
            // Same description handling as getAdd; the row is matched by the GID held in
            // ViewState.
            sSQL = "update code_GoodsType set GoodsTypeCode='" + getSqlText(tbGoodsTypeCode.Text.Trim()) + "',GoodsTypeName='" + getSqlText(tbGoodsTypeName.Text.Trim()) + "',Description='" + s.Trim() + "' where GID='" + getSqlText(ViewState["GID"].ToString().Trim()) + "'";

            Boolean blnReturn = T_ALL_DA.GetExecuteSqlCommand(sSQL);

            if (blnReturn)
            {
                ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";

                return true;
            }
            else
            {
                return false;
            }
        }

        protected void ibAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // New record: add mode, fresh GID and blank fields; the database is untouched until a
            // save.
            ViewState["strHandleType"] = "add";
            hdHandleType.Value = "add";

            ViewState["GID"] = getBSNO();
            hdGid.Value = ViewState["GID"].ToString().Trim();
            getClear();

            ibDel.Enabled = false;
            ibAdd.Enabled = false;
        }

        protected void ibDel_Click(object sender, ImageClickEventArgs e)
        {
            Boolean blnReturn = T_ALL_DA.GetExecuteSqlCommand("delete from code_GoodsType where GID='" + getSqlText(ViewState["GID"].ToString().Trim()) + "'");

            if (blnReturn)
            {
                ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";

                // The first remaining type by name is loaded; if none remains, getDataSet only
                // blanks the boxes, so ViewState keeps the deleted GID and the mode stays edit.
                getDataSet("select top 1 * from code_GoodsType order by GoodsTypeName");

                ibDel.Enabled = true;
                ibAdd.Enabled = true;

                // The parent receives del together with whatever GID ViewState now holds.
                ClientScript.RegisterStartupScript(GetType(), "key9", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(ViewState["GID"].ToString().Trim()) + "','del');</script>");
            }
            else
            {
                // The record was not removed, so both buttons stay usable for it.
                ibDel.Enabled = true;
                ibAdd.Enabled = true;

                Response.Write("<script>alert('删除出错！');</script>");
            }
        }
    }
}
