/*
 * Backs the form for one exchange rate, which adds, copies, edits and deletes currency_exchange
 * rows. The first load reads handle and id from the query string, keeps the mode in the
 * hdHandleType hidden field and the row GID in ViewState, and fills or clears the fields. Postback
 * handlers read both back: add and addfull insert under a freshly generated GID and then switch
 * the mode to edit, while edit updates the row in place. The currency travels by name in a hidden
 * field and is resolved to its GID before each save. Success calls the client reloadParent
 * function with the GID and action.
 */
using CalbeRo.DataAccess;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace CalbeRo.ParameterSet
{
    public partial class ExchangeRateInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Expected values are add, addfull and edit. It is reset to empty on every request, so
        /// saves read the mode back from hdHandleType.
        /// </summary>
        public string strHandleType = string.Empty;   //页面操作类型
        public string strUserID = ""; //登录GID
        public string sSQL = string.Empty;
        private CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without USERID the request is transferred to the error page, and return keeps the
            // rest of Page_Load from running.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                this.hdUserID.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // Query-string setup runs only on the first request. Postbacks rely on the hidden
            // fields and on ViewState instead.
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    this.hdHandleType.Value = Request.QueryString["handle"].ToString();
                    strHandleType = Request.QueryString["handle"].ToString();
                    if (Request.QueryString["id"] != null)
                    {
                        // ViewState carries the GID across postbacks. addfull and edit read it
                        // below, so without an id parameter ToString on null throws
                        // NullReferenceException.
                        this.ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = this.ViewState["GID"].ToString().Trim();
                    }

                    // Takes the company from the first user_company row for the user. A null data
                    // set or no row leaves hdCOMPANYID empty.
                    DataSet tmpDsN1 = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, "select COMPANYID from user_company where USERID='" + strUserID.Trim() + "'");
                    if (tmpDsN1 != null) { if (tmpDsN1.Tables[0].Rows.Count > 0) { hdCOMPANYID.Value = tmpDsN1.Tables[0].Rows[0]["COMPANYID"].ToString().Trim(); } else { hdCOMPANYID.Value = ""; } } else { hdCOMPANYID.Value = ""; }

                    switch (strHandleType)
                    {
                        // The GID is created before the save so the insert can use it. Delete, add
                        // and copy stay disabled until the first successful save.
                        case "add":
                            this.ViewState["GID"] = getBSNO();
                            hdGid.Value = this.ViewState["GID"].ToString().Trim();
                            //显示默认值
                            getClear();
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            ibFullAdd.Enabled = false;
                            break;
                        case "addfull":
                            //获得组列表
                            getDataSet("select * from currency_exchange where Gid='" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'");
                            this.ViewState["GID"] = getBSNO();
                            hdGid.Value = this.ViewState["GID"].ToString().Trim();
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            ibFullAdd.Enabled = false;
                            break;
                        case "edit":
                            // Loads the row named by the id parameter and enables every button for
                            // an existing record.
                            getDataSet("select * from currency_exchange where Gid='" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'");
                            ibDel.Enabled = true;
                            ibAdd.Enabled = true;
                            ibFullAdd.Enabled = true;
                            break;
                    }
                }
                else
                {
                }
            }

            // Registered on every request, postbacks included, so the currency combo is
            // initialised each time the page renders.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboCURRENCY();</script>");
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal, so a'b becomes a''b. Null is
        /// returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        protected void getClear()
        {
            this.hd_comboCURRENCY.Value = "";
            this.hd_comboCURRENCYID.Value = "";
            this.tbVALUE.Text = "";
            this.tbSTARTTIME.Text = "";
            this.tbENDTIME.Text = "";
            // Setting Text selects the list item whose value is common, the default type for a
            // blank record.
            this.ddlTYPE.Text = "common";
        }

        protected void getDataSet(string str)
        {
            // Only the first row is used. ViewState GID is overwritten with that row's GID, which
            // ibDel_Click relies on to make the loaded row current.
            DataSet tmpDs = T_ALL_DA.GetAllSQL(str);
            if (tmpDs != null)
            {
                if (tmpDs.Tables[0].Rows.Count > 0)
                {
                    this.ViewState["GID"] = tmpDs.Tables[0].Rows[0]["GID"].ToString().Trim();
                    hd_comboCURRENCYID.Value = tmpDs.Tables[0].Rows[0]["CURRENCYID"].ToString().Trim();
                    // The row stores only CURRENCYID, so the display name is fetched from
                    // code_currency for the combo's hidden field.
                    hd_comboCURRENCY.Value = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from code_currency where GID='" + EscapeSql(hd_comboCURRENCYID.Value.Trim()) + "'");
                    this.tbVALUE.Text = tmpDs.Tables[0].Rows[0]["VALUE"].ToString().Trim();
                    this.tbSTARTTIME.Text = tmpDs.Tables[0].Rows[0]["STARTTIME"].ToString().Trim();
                    this.tbENDTIME.Text = tmpDs.Tables[0].Rows[0]["ENDTIME"].ToString().Trim();
                    ddlTYPE.Text = tmpDs.Tables[0].Rows[0]["TYPE"].ToString().Trim();
                }
                else
                {
                    // A null data set or no matching row clears the form rather than leaving stale
                    // values.
                    getClear();
                }
            }
            else
            {
                getClear();
            }
        }

        // <summary>
        //生成业务编号
        // </summary>
        protected string getBSNO()
        {
            // Result is "Rate" followed by the GUID's 32 hex digits with dashes removed, 36
            // characters in all.
            string strGid = System.Guid.NewGuid().ToString();
            strGid = strGid.Replace("-", "");
            strGid = "Rate" + strGid;
            return strGid;
        }

        protected bool getAdd()
        {
            // The combo posts the currency name, so its GID is looked up by CODENAME before the
            // insert uses it.
            hd_comboCURRENCYID.Value = T_ALL_DA.GetStrSQL("GID", "select GID from code_currency where CODENAME='" + EscapeSql(hd_comboCURRENCY.Value.Trim()) + "'");

            // {0} and {2} are optional column names and {1} and {3} their values. User text is
            // concatenated before String.Format, so a brace in any of it makes Format throw
            // FormatException.
            sSQL = "insert into currency_exchange(GID,CURRENCYID,VALUE,TYPE,{0}{2}CREATEUSER,MODIFIEDUSER) values('" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "','" + EscapeSql(hd_comboCURRENCYID.Value.Trim()) + "','" + EscapeSql(this.tbVALUE.Text) + "','" + EscapeSql(this.ddlTYPE.Text) + "',{1}{3}'" + strUserID.Trim() + "','" + strUserID.Trim() + "')";
            string t1 = this.tbSTARTTIME.Text.Trim().Equals("") ? "" : ("'" + EscapeSql(this.tbSTARTTIME.Text.Trim()) + "',");
            string t2 = t1.Equals("") ? "" : ("STARTTIME,");
            string t3 = this.tbENDTIME.Text.Trim().Equals("") ? "" : ("'" + EscapeSql(this.tbENDTIME.Text.Trim()) + "',");
            string t4 = t3.Equals("") ? "" : ("ENDTIME,");
            // Argument order pairs each column with its value: {0}=t2 and {1}=t1 for STARTTIME,
            // {2}=t4 and {3}=t3 for ENDTIME. With a start date and a blank end, the columns read
            // TYPE,STARTTIME,CREATEUSER and the start value sits in the matching position. A blank
            // date is left out of the insert entirely.
            sSQL = String.Format(sSQL, t2, t1, t4, t3);
            bool blSaveConfig = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (blSaveConfig == true)
            {
                // Switching to edit makes the next save update this row instead of inserting the
                // same GID a second time.
                this.hdHandleType.Value = "edit";
                return true;
            }
            else
            {
                return false;
            }
        }

        protected bool getEdit()
        {
            hd_comboCURRENCYID.Value = T_ALL_DA.GetStrSQL("GID", "select GID from code_currency where CODENAME='" + EscapeSql(hd_comboCURRENCY.Value.Trim()) + "'");
            sSQL = "update currency_exchange set CURRENCYID='" + EscapeSql(hd_comboCURRENCYID.Value.Trim()) + "',VALUE='" + EscapeSql(this.tbVALUE.Text) + "',TYPE='" + EscapeSql(this.ddlTYPE.Text) + "',{0}{1}{2}{3}MODIFIEDUSER='" + strUserID.Trim() + "' where GID='" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'";
            // Unlike the insert, a blank date here writes null and clears any stored value. Each
            // fragment ends in a comma so MODIFIEDUSER can follow.
            string t1 = this.tbSTARTTIME.Text.Trim().Equals("") ? "null," : ("'" + EscapeSql(this.tbSTARTTIME.Text.Trim()) + "',");
            string t2 = "STARTTIME=";
            string t3 = this.tbENDTIME.Text.Trim().Equals("") ? "null," : ("'" + EscapeSql(this.tbENDTIME.Text.Trim()) + "',");
            string t4 = "ENDTIME=";
            // {0}{1} becomes STARTTIME='value', and with a blank end date {2}{3} becomes
            // ENDTIME=null.
            sSQL = String.Format(sSQL, t2, t1, t4, t3);
            bool blSaveConfig = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (blSaveConfig == true)
            {
                this.hdHandleType.Value = "edit";
                return true;
            }
            else
            {
                return false;
            }
        }

        protected void getEnter()
        {
            bool blSave = false;
            // The mode comes from the posted hidden field. Any value other than add, addfull or
            // edit leaves blSave false and shows the error alert.
            strHandleType = this.hdHandleType.Value.Trim();
            if (strHandleType.Equals("add"))
            {
                blSave = getAdd();
            }

            else if (strHandleType.Equals("addfull"))
            {
                blSave = getAdd();
            }
            else if (strHandleType.Equals("edit"))
            {
                blSave = getEdit();
            }

            if (blSave == true)
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                ibFullAdd.Enabled = true;
                // reloadParent receives the mode read before saving, so a fresh insert reports add
                // even though hdHandleType now says edit.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','" + strHandleType.Trim() + "');</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('出错，请重新填写！');</script>");
            }
        }

        protected void ibEnter_Click(object sender, EventArgs e)
        {
            bool blSave = false;
            // Same dispatch as getEnter: mode from the hidden field, insert for add and addfull,
            // update for edit.
            strHandleType = this.hdHandleType.Value.Trim();
            if (strHandleType.Equals("add"))
            {
                blSave = getAdd();
            }
            else if (strHandleType.Equals("addfull"))
            {
                blSave = getAdd();
            }
            else if (strHandleType.Equals("edit"))
            {
                blSave = getEdit();
            }

            if (blSave == true)
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                ibFullAdd.Enabled = true;
                // Both the GID and the mode are JavaScript-string encoded before being placed in
                // the script.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(strHandleType.Trim()) + "');</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('出错，请重新填写！');</script>");
            }
        }

        protected void ibFullAdd_Click(object sender, EventArgs e)
        {
            // Starts a copy by switching to add under a new GID without clearing the fields, so
            // the next save inserts the current values as a new row.
            this.hdHandleType.Value = "add";
            this.ViewState["GID"] = getBSNO();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
        }

        protected void ibAdd_Click(object sender, EventArgs e)
        {
            // Starts a blank record with a new GID in ViewState and hdGid and cleared fields.
            // Buttons stay disabled until it is saved.
            this.hdHandleType.Value = "add";
            this.ViewState["GID"] = getBSNO();
            hdGid.Value = this.ViewState["GID"].ToString().Trim();
            //显示默认值
            getClear();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
        }

        protected void ibDel_Click(object sender, EventArgs e)
        {
            // Deletes the row whose GID is held in ViewState.
            bool blSave = T_ALL_DA.GetExecuteSqlCommand("delete from currency_exchange where GID='" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'");
            if (blSave == true)
            {
                this.hdHandleType.Value = "edit";
                // Loads the newest row by CREATETIME and makes its GID current. If no rows remain,
                // the form is cleared but ViewState still holds the deleted GID.
                getDataSet("select top 1 * from currency_exchange order by CREATETIME desc");
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                ibFullAdd.Enabled = true;
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key7", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','del');</script>");
            }
            else
            {
                // Buttons are re-enabled after a failed delete as well, so the user can try again.
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                ibFullAdd.Enabled = true;
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key9", "<script>alert('删除出错！');</script>");
            }
        }
    }
}
