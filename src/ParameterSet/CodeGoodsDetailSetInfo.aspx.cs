/*
 * Edits one code_goods_detail record (a detail name and a remark tied to a code_goods row) and
 * reports saves and deletes to the parent page through the client reloadParent function. On the
 * first request, handle and id from the query string either start a blank record with a fresh GID
 * or load an existing row. Later postbacks save when the hidden hdEnter field is filled. The GID
 * and the add/edit mode travel between requests in ViewState and in the hdGid and hdHandleType
 * hidden fields. The goods is picked on the client and posted by name in hd_comboGOODSNAME, and
 * each SQL statement resolves that name to a code_goods GID.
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
    public partial class CodeGoodsDetailSetInfo : System.Web.UI.Page
    {
        public string strUserID;

        /// <summary>
        /// Per-request copy of the mode; the value that survives postbacks is hdHandleType, which
        /// getEnter reads back into this field.
        /// </summary>
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;

        private CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a USERID in session the request is handed to the error page and the rest of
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
            // Saving happens here, before the first-load block, and only on postbacks: the first
            // request has no GID in ViewState yet, and hdEnter must also be non-empty.
            if (ViewState["GID"] != null)
            {
                if (hdEnter.Value != "")
                {
                    getEnter();
                }
            }
            if (!IsPostBack)
            {
                // First request only: handle selects add or edit, and id names the record to open.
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
                                getClear();

                                // A new, unsaved record cannot be deleted or replaced by another
                                // blank one, so both buttons stay off until a save succeeds.
                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;

                                break;
                            }
                        case "edit":
                            {
                                getDataSet("select * from code_goods_detail where GID='" + getSqlText(ViewState["GID"].ToString().Trim()) + "'");                               

                                ibDel.Enabled = true;
                                ibAdd.Enabled = true;

                                break;
                            }
                    }
                }
            }
            // Registered on every request, postbacks included, so the goods combo is set up again
            // each time from hd_comboGOODSNAME.
            ClientScript.RegisterStartupScript(GetType(), "key0", "<script>initComboGOODSNAME();</script>");
        }

        protected string getSqlText(string str)
        {
            // Doubles each single quote so the text can sit inside a quoted SQL literal, e.g.
            // O'Brien becomes O''Brien.
            return str.Replace("'", "''");
        }

        protected void getClear()
        {
            // Besides blanking the text boxes, this switches to add mode and issues a new GID;
            // hd_comboGOODSNAME keeps its current value.
            ViewState["strHandleType"] = "add";
            hdHandleType.Value = "add";

            ViewState["GID"] = getBSNO();
            hdGid.Value = ViewState["GID"].ToString().Trim();

            tbGOODSDETAILNAME.Text = "";
            tbREMARK.Text = "";
        }

        protected void getDataSet(string str)
        {
            DataSet ds = T_ALL_DA.GetAllSQL(str);

            // Only the first row is used; a null DataSet or an empty table falls back to getClear,
            // leaving the page in add mode with a fresh GID.
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    ViewState["GID"] = ds.Tables[0].Rows[0]["GID"].ToString().Trim();
                    // The detail row holds only LINKGID, so the goods name shown in the combo is
                    // looked up from code_goods by that GID.
                    hd_comboGOODSNAME.Value = T_ALL_DA.GetStrSQL("GOODNAME", "select top 1 GOODNAME from code_goods where GID='" + ds.Tables[0].Rows[0]["LINKGID"].ToString().Trim()+"'");
                    tbGOODSDETAILNAME.Text = ds.Tables[0].Rows[0]["GOODSDETAILNAME"].ToString().Trim();
                    tbREMARK.Text = ds.Tables[0].Rows[0]["REMARK"].ToString().Trim();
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

        protected string getBSNO()
        {
            // The default Guid text is 36 characters with four hyphens; removing them leaves 32
            // hex digits, so the result is always 35 characters beginning with CGD.
            string strLINKID = System.Guid.NewGuid().ToString();
            strLINKID = strLINKID.Replace("-", "");
            strLINKID = "CGD" + strLINKID;
            return strLINKID;
        }

        protected bool getAdd()
        {
            sSQL = "";
            // INSERT ... SELECT takes LINKGID from the first code_goods row whose GOODNAME matches
            // the posted name; when none matches, the SELECT yields no row and nothing is
            // inserted.
            sSQL = "insert into code_goods_detail(GID,LINKGID,GOODSDETAILNAME,REMARK) select top 1 '" + getSqlText(ViewState["GID"].ToString().Trim()) + "',GID,'" + getSqlText(tbGOODSDETAILNAME.Text.Trim()) + "','" + getSqlText(tbREMARK.Text.Trim()) + "' from code_goods where GOODNAME='" + getSqlText(hd_comboGOODSNAME.Value.Trim()) + "'";
            
            Boolean blnReturn = T_ALL_DA.GetExecuteSqlCommand(sSQL);

            if (blnReturn)
            {
                // The GID now exists in the table, so the mode turns to edit and the next save
                // updates this row instead of inserting it again.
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
            sSQL = "";
            // If no code_goods row has the posted name, the subquery yields NULL and LINKGID is
            // set to NULL.
            sSQL = "update code_goods_detail set LINKGID=(select top 1 GID from code_goods where GOODNAME='" + getSqlText(hd_comboGOODSNAME.Value.Trim()) + "'),GOODSDETAILNAME='" + getSqlText(tbGOODSDETAILNAME.Text.Trim()) + "',REMARK='" + getSqlText(tbREMARK.Text.Trim()) + "' where GID='" + getSqlText(ViewState["GID"].ToString().Trim()) + "'";

            Boolean blnReturn = T_ALL_DA.GetExecuteSqlCommand(sSQL);

            if (blnReturn)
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
            string strReturn = "";
            Boolean blnHandle = false;

            // Read before getAdd switches the mode, so after a successful insert reloadParent
            // still receives add.
            strHandleType = hdHandleType.Value.Trim();
            if (strHandleType.Equals("add"))
            {
                // Rejects a detail name already used under the same goods; the edit branch adds
                // GID<> so the record does not clash with itself.
                strReturn = T_ALL_DA.GetStrSQL("GOODSDETAILNAME", "select GOODSDETAILNAME from code_goods_detail where LINKGID=(select top 1 GID from code_goods where GOODNAME='" + getSqlText(hd_comboGOODSNAME.Value.Trim()) + "') and GOODSDETAILNAME='" + getSqlText(tbGOODSDETAILNAME.Text.Trim()) + "'");
                if (strReturn.Trim() != "")
                {
                    ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('同一品名的品牌不允许重复！');</script>");
                    return;
                }
                
                blnHandle = getAdd();
            }
            else if (strHandleType.Equals("edit"))
            {
                strReturn = T_ALL_DA.GetStrSQL("GOODSDETAILNAME", "select GOODSDETAILNAME from code_goods_detail where LINKGID=(select top 1 GID from code_goods where GOODNAME='" + getSqlText(hd_comboGOODSNAME.Value.Trim()) + "') and GOODSDETAILNAME='" + getSqlText(tbGOODSDETAILNAME.Text.Trim()) + "' and GID<>'" + getSqlText(ViewState["GID"].ToString().Trim()) + "'");
                if (strReturn.Trim() != "")
                {
                    ClientScript.RegisterStartupScript(GetType(), "key3", "<script>alert('同一品名的品牌不允许重复！');</script>");
                    return;
                }
                
                Boolean booleanReturn = getEdit();
                

                blnHandle = booleanReturn;
            }
            
            if (blnHandle)
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;

                // The GID goes through JavaScriptStringEncode before it is placed inside the
                // quoted script argument.
                ClientScript.RegisterStartupScript(GetType(), "key10", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(ViewState["GID"].ToString().Trim()) + "','" + strHandleType.Trim() + "');</script>");
            }
            else
            {
                ClientScript.RegisterStartupScript(GetType(), "key6", "<script>alert('出错，请重新填写！');</script>");
            }
        }

        protected void ibAdd_Click(object sender, System.EventArgs e)
        {
            // Starts a blank record with a fresh GID in add mode; nothing is written to the
            // database until a save.
            getClear();

            ibDel.Enabled = false;
            ibAdd.Enabled = false;
        }

        protected void ibDel_Click(object sender, System.EventArgs e)
        {
            Boolean blnReturn = T_ALL_DA.GetExecuteSqlCommand("delete from code_goods_detail where GID='" + getSqlText(ViewState["GID"].ToString().Trim()) + "'");

            if (blnReturn)
            {
                ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";

                // The form then shows the first remaining detail by name; if none remain,
                // getDataSet falls to getClear, so the page ends in add mode with a new GID while
                // both buttons stay enabled.
                getDataSet("select top 1 * from code_goods_detail ORDER BY GOODSDETAILNAME");

                ibDel.Enabled = true;
                ibAdd.Enabled = true;

                // ViewState GID now names the record on screen, not the deleted one, and del tells
                // the parent what happened.
                ClientScript.RegisterStartupScript(GetType(), "key9", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(ViewState["GID"].ToString().Trim()) + "','del');</script>");
            }
            else
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;

                ClientScript.RegisterStartupScript(GetType(), "key8", "<script>alert('删除出错！');</script>");
            }
        }
    }
}
