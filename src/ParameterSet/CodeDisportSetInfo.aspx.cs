/*
 * Backs a form that adds, edits and deletes one port record in code_disport. The first load reads
 * handle and id from the query string: add prepares a new PORTID and empty fields, and edit loads
 * the stored row. The record's ID lives in ViewState["GID"] and the current mode in the hidden
 * hdHandleType, and both are kept in step across postbacks. The client requests a save by filling
 * hdEnter, and Page_Load then calls getEnter, which validates, checks for duplicate names, runs
 * getAdd or getEdit, and tells the parent page to reload. The add and delete buttons reset the
 * form or remove the record using the same ViewState ID.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using CalbeRo.EntityDA;

namespace CalbeRo.ParameterSet
{
    public class CodeDisportSetInfo : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.ImageButton ibAdd;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divibEnter;
        protected System.Web.UI.WebControls.ImageButton ibDel;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.TextBox tbPORT;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.TextBox tbCNAME;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.DropDownList ddlPORTTYPE;
        protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlCOUNTRY;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox tbCOUNTRYID;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlCHAU;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlLANEGID;
        protected System.Web.UI.WebControls.Label Label9;
        protected System.Web.UI.WebControls.TextBox tbEDICODE;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox tbEXPLAIN;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdHandleType;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdEnter;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCOUNTRY;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCHAU;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboLANEGID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboLANE;
        protected System.Web.UI.WebControls.ImageButton ibEnter;

        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        public string strUserID;

        /// <summary>
        /// Doubles single quotes for use inside a SQL string literal, so A'B becomes A''B, and
        /// returns null unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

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
                return;
            }
            // ViewState["GID"] is set only during an earlier request, so a save can run only on a
            // postback after the form was opened. Page_Load runs before button click handlers, so
            // the save happens before any ibAdd or ibDel handler in the same request.
            if (this.ViewState["GID"] != null)
            {
                // A non-empty hdEnter is the client's signal that the user asked to save.
                if (hdEnter.Value != "")
                {
                    getEnter();
                }
            }
            if (!IsPostBack)
            {
                #region 每次页面开始都把6项参数赋值给查询字段
                if (Request.QueryString["handle"] != null)
                {
                    // The mode is kept in three places: ViewState, the hidden field that getEnter
                    // later reads, and the public field for this request.
                    this.ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    hdHandleType.Value = Request.QueryString["handle"].ToString();
                    strHandleType = Request.QueryString["handle"].ToString();
                    // An id from the query string names the record to edit; in add mode it is
                    // replaced below by a new ID.
                    if (Request.QueryString["id"] != null)
                    {
                        this.ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = this.ViewState["GID"].ToString().Trim();
                    }
                    switch (strHandleType)
                    {
                        case "add":
                            // A new ID is made before the form is cleared, and the add and delete
                            // buttons stay disabled until the record has been saved.
                            this.ViewState["GID"] = getBSNO();
                            hdGid.Value = this.ViewState["GID"].ToString().Trim();
                            getClear();
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            break;
                        case "edit":
                            // Loads the record together with its lane name: the LANE subquery
                            // supplies the text for the lane combo, and LANEGID holds its key.
                            getDataSet("select *,LANE=(select LANE from code_lanes where GID=code_disport.LANEGID) from code_disport where PORTID='" + SqlText(this.ViewState["GID"].ToString().Trim()) + "'");
                            ibDel.Enabled = true;
                            ibAdd.Enabled = true;
                            break;
                    }
                }
                else
                {
                }
                #endregion
            }
            // The combo initialisers are registered on every request, postbacks included, so the
            // client combos are rebuilt after each round trip.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboCOUNTRY();initComboCHAU();initComboLANEGID();</script>");
        }

        protected void getClear()
        {
            tbPORT.Text = "";
            tbCNAME.Text = "";
            ddlPORTTYPE.Text = "";
            hd_comboCOUNTRY.Value = "";
            tbCOUNTRYID.Text = "";
            hd_comboCHAU.Value = "";
            hd_comboLANEGID.Value = "";
            tbEXPLAIN.Text = "";
            tbEDICODE.Text = "";
        }

        /// <summary>
        /// Only the first row is used. Setting ViewState["GID"] from PORTID makes later saves and
        /// deletes target the row now shown. With no DataSet or no row the fields are cleared and
        /// ViewState["GID"] keeps its previous value.
        /// </summary>
        protected void getDataSet(string str)
        {
            DataSet DataSet = T_ALL_DA.GetAllSQL(str);
            if (DataSet != null)
            {
                if (DataSet.Tables[0].Rows.Count > 0)
                {
                    this.ViewState["GID"] = DataSet.Tables[0].Rows[0]["PORTID"].ToString().Trim();
                    tbPORT.Text = DataSet.Tables[0].Rows[0]["PORT"].ToString().Trim();
                    tbCNAME.Text = DataSet.Tables[0].Rows[0]["CNAME"].ToString().Trim();
                    ddlPORTTYPE.Text = DataSet.Tables[0].Rows[0]["PORTTYPE"].ToString().Trim();   
                    hd_comboCOUNTRY.Value = DataSet.Tables[0].Rows[0]["COUNTRY"].ToString().Trim();
                    tbCOUNTRYID.Text = DataSet.Tables[0].Rows[0]["COUNTRYID"].ToString().Trim();
                    hd_comboCHAU.Value = DataSet.Tables[0].Rows[0]["CHAU"].ToString().Trim();
                    tbEXPLAIN.Text = DataSet.Tables[0].Rows[0]["EXPLAIN"].ToString().Trim();
                    tbEDICODE.Text = DataSet.Tables[0].Rows[0]["EDICODE"].ToString().Trim();
                    hd_comboLANEGID.Value = DataSet.Tables[0].Rows[0]["LANEGID"].ToString().Trim();
                    hd_comboLANE.Value = DataSet.Tables[0].Rows[0]["LANE"].ToString().Trim();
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
            // Removing the hyphens leaves 32 hex digits, so each ID is "Port" plus 32 characters,
            // 36 characters in all.
            string str = Guid.NewGuid().ToString();
            str = str.Replace("-", "");
            str = "Port" + str;
            return str;
        }

        protected bool getAdd()
        {
            // Apostrophes in the explanation are swapped for the typographic ’ instead of being
            // doubled, so It's is stored as It’s; every other value goes through SqlText.
            string strEXPLAIN = tbEXPLAIN.Text.Trim();
            strEXPLAIN = strEXPLAIN.Replace("'", "’");
            // The insert uses the ID prepared in ViewState, so the ID shown in hdGid becomes the
            // PORTID.
            sSQL = "insert into code_disport(PORTID,PORT,CNAME,COUNTRY,CHAU,EXPLAIN,PORTTYPE,COUNTRYID,LANEGID,EDICODE) values('" + SqlText(this.ViewState["GID"].ToString().Trim()) + "','" + SqlText(tbPORT.Text.Trim()) + "','" + SqlText(tbCNAME.Text.Trim()) + "','" + SqlText(hd_comboCOUNTRY.Value.Trim()) + "','" + SqlText(hd_comboCHAU.Value.Trim()) + "','" + strEXPLAIN.Trim() + "','" + SqlText(ddlPORTTYPE.Text.Trim()) + "','" + SqlText(tbCOUNTRYID.Text.Trim()) + "','" + SqlText(hd_comboLANEGID.Value.Trim()) + "','" + SqlText(tbEDICODE.Text.Trim()) + "')";
            bool result = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (result == true)
            {
                // After a successful insert the mode switches to edit, so the next save updates
                // this PORTID instead of inserting it again.
                this.ViewState["strHandleType"] = "edit";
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
            string strEXPLAIN = tbEXPLAIN.Text.Trim();
            strEXPLAIN = strEXPLAIN.Replace("'", "’");
            // Every editable column is rewritten from the form, keyed by the PORTID held in
            // ViewState.
            sSQL = "update code_disport set PORT='" + SqlText(tbPORT.Text.Trim()) + "',CNAME='" + SqlText(tbCNAME.Text.Trim()) + "',COUNTRY='" + SqlText(hd_comboCOUNTRY.Value.Trim()) + "',CHAU='" + SqlText(hd_comboCHAU.Value.Trim()) + "',EXPLAIN='" + strEXPLAIN.Trim() + "',PORTTYPE='" + SqlText(ddlPORTTYPE.Text.Trim()) + "',COUNTRYID='" + SqlText(tbCOUNTRYID.Text.Trim()) + "',LANEGID='" + SqlText(hd_comboLANEGID.Value.Trim()) + "',EDICODE='" + SqlText(tbEDICODE.Text.Trim()) + "' where PORTID='" + SqlText(this.ViewState["GID"].ToString().Trim()) + "'";
            string strLANE = hd_comboLANE.Value.Trim();
            bool result = T_ALL_DA.GetExecuteSqlCommand(sSQL);

            if (result == true)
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
            string strStr = "";
            bool bolIsSueecss = false;
            // Both names are required; when either is blank, the alert is written straight into
            // the response and nothing is saved.
            if (tbPORT.Text.Trim() == "" || tbCNAME.Text.Trim() == "")
            {
                Response.Write("<script>alert('港口英文名称或中文名称不允许为空！');</script>");
            }
            else
            {
                //先处理数据重复
                strHandleType = hdHandleType.Value.Trim();
                // The mode comes from hdHandleType, which getAdd switches to edit after an insert.
                if (strHandleType.Equals("add"))
                {
                    // GetStrSQL returns text from the named column, and any non-blank result means
                    // a port already uses that name; in add mode every row counts.
                    strStr = T_ALL_DA.GetStrSQL("PORT", "select PORT from code_disport where PORT='" + SqlText(tbPORT.Text.Trim()) + "'");
                    if (strStr.Trim() != "")
                    {
                        Response.Write("<script>alert('港口英文名称不允许重复！');</script>");
                        return;
                    }
                    strStr = T_ALL_DA.GetStrSQL("CNAME", "select [CNAME] from code_disport where [CNAME]='" + SqlText(tbCNAME.Text.Trim()) + "'");
                    if (strStr.Trim() != "")
                    {
                        Response.Write("<script>alert('港口中文名称不允许重复！');</script>");
                        return;
                    }
                    bolIsSueecss = getAdd();
                }
                else if (strHandleType.Equals("edit"))
                {
                    // In edit mode the current record is excluded by PORTID, so saving unchanged
                    // names does not report them as duplicates.
                    strStr = T_ALL_DA.GetStrSQL("PORT", "select PORT from code_disport where PORT='" + SqlText(tbPORT.Text.Trim()) + "' and PORTID<>'" + SqlText(this.ViewState["GID"].ToString().Trim()) + "'");
                    if (strStr.Trim() != "")
                    {
                        Response.Write("<script>alert('港口英文名称不允许重复！');</script>");
                        return;
                    }
                    strStr = T_ALL_DA.GetStrSQL("CNAME", "select [CNAME] from code_disport where [CNAME]='" + SqlText(tbCNAME.Text.Trim()) + "' and PORTID<>'" + SqlText(this.ViewState["GID"].ToString().Trim()) + "'");
                    if (strStr.Trim() != "")
                    {
                        Response.Write("<script>alert('港口中文名称不允许重复！');</script>");
                        return;
                    }
                    bolIsSueecss = getEdit();
                }

                // A mode other than add or edit leaves the flag false and leads to the error
                // alert.
                if (bolIsSueecss == true)
                {
                    ibDel.Enabled = true;
                    ibAdd.Enabled = true;
                    // strHandleType still holds the mode read before saving, so after a first
                    // insert the parent is told add even though the hidden mode is now edit. The
                    // ID is JavaScript-encoded for the script literal.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','" + strHandleType.Trim() + "');</script>");
                }
                else
                {
                    Response.Write("<script>alert('出错，请重新填写！');</script>");
                }
            }
        }

        /// <summary>
        /// Resets the form for a new record the same way the add case in Page_Load does, including
        /// a fresh ID.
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
        /// 删除当前记录
        /// </summary>
        protected void ibDel_Click(object sender, EventArgs e)
        {
            // Deletes the record whose ID is held in ViewState.
            bool bolIsSueecss = T_ALL_DA.GetExecuteSqlCommand("delete from code_disport where PORTID='" + SqlText(this.ViewState["GID"].ToString().Trim()) + "'");
            if (bolIsSueecss == true)
            {
                this.ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";
                // After a delete the form shows the first remaining port ordered by PORT. If none
                // is left, the fields are cleared and ViewState still holds the deleted ID, which
                // is then sent to the parent with del.
                getDataSet("select top 1 *,LANE=(select LANE from code_lanes where GID=code_disport.LANEGID) from code_disport order by PORT");
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key9", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','del');</script>");
            }
            else
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                Response.Write("<script>alert('删除出错！');</script>");
            }
        }
    }
}
