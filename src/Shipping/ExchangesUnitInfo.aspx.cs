/*
 * Serves a pop-up form that creates, shows, edits and deletes one info_client record, with access
 * decided per user. Page_Load runs on every request. It requires a session user and shows or hides
 * the login fields from the isannounce setting. It then checks a fixed action id in user_action
 * and reads the user's visible and operate range codes from RangeDA. Where the user may not change
 * the record, it calls getEnabled, which locks the controls and clears canOperate. On the first
 * request it either blanks the form through getaddnull or fills it from the row named by the id
 * query value. The button handlers then act on that state: btnEnter_Click saves through getAdd or
 * getEdit according to ViewState["strHandleType"], btnAdd_Click resets to a blank add form, and
 * btnDel_Click deletes and loads the first record by code name, while ViewState carries the record
 * id and handle type between postbacks.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebSqlHelper;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;

namespace CalbeRo.Shipping
{
    public partial class ExchangesUnitInfo : System.Web.UI.Page
    {
        /// <summary>
        /// 是否开放客户公告（往来单位中添加客户公告功能，1为开放，其他数字为不开放）
        /// </summary>
        public int isOpenAnnounce;
        /// <summary>
        /// 操作类型（增加，编辑）
        /// </summary>
        public String strHandleType = string.Empty;
        public String sSQL = string.Empty;
        public string gvid = string.Empty;
        /// <summary>
        /// Session user id, trimmed. The permission query in Page_Load reads this field directly,
        /// but the other lookups and saves read the copy that Page_Load puts into hdUserID.
        /// </summary>
        public string strUserID = string.Empty;

        /// <summary>
        /// Data-access helper behind every info_client read, insert, update and delete on this
        /// page. It also serves the single-column GetStrSQL lookups, which return one column of the
        /// query result as a string.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private MoneyConvert MoneyConvert = new MoneyConvert();
        private TopSeaeEntity TopSeaeEntity = new TopSeaeEntity();
        private SeaExportInfoDA SeaExportInfoDA = new SeaExportInfoDA();
        /// <summary>
        /// Supplies the user's visible and operate range codes for the modExchangesUnit module. It
        /// also answers the per-record checks GetUnitCompany and GetUnitPerson, whose empty results
        /// lock the form.
        /// </summary>
        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Starts true on every request, because ASP.NET builds a new page object each time, and
        /// only getEnabled sets it false. Page_Load runs before the button handlers, so the
        /// permission checks for the current request have already decided this value by the time
        /// btnEnter_Click or btnDel_Click reads it.
        /// </summary>
        private bool canOperate = true;

        /// <summary>
        /// Runs on the first load and on every postback alike. Only the filling of the form is
        /// limited to the first request, so the permission checks, and with them canOperate and the
        /// locked state, are worked out again for every request. Any denial writes an alert script
        /// and ends the response before the rest of the method runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user no permission can be checked, so the request goes to the
            // error page and the method stops at once.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                // Copied into a hidden field so that the user id travels with the form. The
                // helpers and handlers below read it from hdUserID.Value rather than from the
                // session.
                this.hdUserID.Value = strUserID.Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            isOpenAnnounce = 0;
            // A missing isannounce key makes ToString throw, and a non-numeric value makes
            // int.Parse throw, so the page cannot load without an integer setting. Only the value
            // 1 shows the three labels and the login name and password boxes; 0, 2 or any other
            // number hides them.
            isOpenAnnounce = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["isannounce"].ToString());
            if (isOpenAnnounce == 1)
            {
                Label1.Visible = true;
                Label2.Visible = true;
                tbLOGINNAME.Visible = true;
                Label3.Visible = true;
                tbLOGINPASSWORD.Visible = true;
            }
            else
            {
                Label1.Visible = false;
                Label2.Visible = false;
                tbLOGINNAME.Visible = false;
                Label3.Visible = false;
                tbLOGINPASSWORD.Visible = false;
            }

            // The record id is read from the query only on the first request. On postbacks the
            // page relies on ViewState["GID"], which getAdd and btnDel_Click may later overwrite
            // with a different id.
            if (Request.QueryString["id"] != null && !IsPostBack)
            {
                ViewState["GID"] = Request.QueryString["id"].ToString();
                // hdGid mirrors the current record id for the browser. Every place that changes
                // ViewState["GID"] also updates this field, and btnAdd_Click clears it.
                hdGid.Value = ViewState["GID"].ToString().Trim();
            }
            //判断权限
            string sql_power;
            // The first gate: the user passes only if user_action holds a row that pairs this user
            // id with this fixed action id. Quotes in the user id are doubled before the id is
            // placed into the query text.
            sql_power = "select USERID from [user_action] where USERID='" + strUserID.Trim().Replace("'", "''") +
                "' and ACTIONID='7309DD9E-3A7F-44E9-93A2-3CA571C374E9'";
            // An empty or blank result means no matching row, and the next branch refuses access.
            sql_power = T_ALL_DA.GetStrSQL("USERID", sql_power);
            if (sql_power.Trim().Equals(""))
            {
                // The script tries to close both the frame's parent window and the window itself,
                // and Response.End stops the page so that no form content is sent.
                Response.Write("<script>alert('无权限打开往来单位信息！');window.parent.close();window.close();</script>");
                Response.End();
                return;
            }
            else
            {
                string visible_power, operate_power;
                string gid;
                // Both ranges are string codes for the modExchangesUnit module and are compared
                // after trimming. The branches below only test the codes 0 to 4; a visible code
                // outside that range matches none of them, so no locking applies, although the
                // form is still filled further down.
                visible_power = RangeDA.GetVISIBLERANGE(hdUserID.Value.Trim(), "modExchangesUnit");
                operate_power = RangeDA.GetOPERATERANGE(hdUserID.Value.Trim(), "modExchangesUnit");
                gid = "";
                // Visible code 4 refuses the page outright, whatever the operate code is.
                if (visible_power.Trim().Equals("4"))
                {
                    Response.Write("<script>alert('无权限打开往来单位信息！');window.parent.close();window.close();</script>");
                    Response.End();
                    return;
                }
                else
                {
                    // Under visible code 0 the operate code is only examined when it differs from
                    // 0. With both codes at 0, no locking happens here.
                    if (visible_power.Trim().Equals("0"))
                    {
                        if (visible_power.Trim() != operate_power.Trim())
                        {
                            // Operate code 1: an existing record stays editable only if
                            // GetUnitCompany returns a non-empty result for this user and record
                            // id. An empty result locks the form through getEnabled.
                            if (operate_power.Trim().Equals("1"))
                            {
                                if (ViewState["GID"] != null)
                                {
                                    gid = RangeDA.GetUnitCompany(hdUserID.Value.Trim(), ViewState["GID"].ToString().Trim());
                                    if (gid == "")
                                    {
                                        // getEnabled also disables ibAdd, so the line after this
                                        // block turns the add button back on; a user who may not
                                        // edit this record can still start a new one.
                                        getEnabled();
                                    }
                                }
                                ibAdd.Enabled = true;
                            }
                            else if (operate_power.Trim().Equals("2"))
                            {                                
                                // Operate code 2 makes no per-record check, so the loaded record
                                // stays editable.
                                ibAdd.Enabled = true;
                            }
                            else if (operate_power.Trim().Equals("3"))
                            {                                
                                // Operate code 3 works like code 1 but asks GetUnitPerson instead
                                // of GetUnitCompany. Without a record id, as on an add request,
                                // there is nothing to check and the form stays open.
                                if (ViewState["GID"] != null)
                                {
                                    gid = RangeDA.GetUnitPerson(hdUserID.Value.Trim(), ViewState["GID"].ToString().Trim());
                                    if (gid == "")
                                    {
                                        getEnabled();
                                    }
                                }
                                ibAdd.Enabled = true;
                            }
                            else if (operate_power.Trim().Equals("4"))
                            {
                                // Operate code 4 never allows a new record: without a record id
                                // the request ends with a refusal. With a record id, the record is
                                // shown read-only through getEnabled.
                                if (ViewState["GID"] == null)
                                {
                                    Response.Write("<script>alert('无权限新建往来单位信息！');</script>");
                                    Response.End();
                                    return;
                                }
                                getEnabled();
                            }
                        }
                    }
                    else if (visible_power.Trim().Equals("1"))
                    {
                        // Visible code 1 applies the operate checks without first comparing the
                        // two codes. This test for operate code 1 stands apart from the chain that
                        // follows it, but a code can equal only one value, so at most one of these
                        // branches acts.
                        if (operate_power.Trim().Equals("1"))
                        {
                            if (ViewState["GID"] != null)
                            {
                                // The company check for operate code 1 and the person check for
                                // operate code 3 behave the same here as under visible code 0.
                                gid = RangeDA.GetUnitCompany(hdUserID.Value.Trim(), ViewState["GID"].ToString().Trim());
                                if (gid == "")
                                {
                                    getEnabled();
                                }
                            }
                            ibAdd.Enabled = true;
                        }
                        if (operate_power.Trim().Equals("2"))
                        {
                            ibAdd.Enabled = true;
                        }
                        else if (operate_power.Trim().Equals("3"))
                        {
                            if (ViewState["GID"] != null)
                            {
                                gid = RangeDA.GetUnitPerson(hdUserID.Value.Trim(), ViewState["GID"].ToString().Trim());
                                if (gid == "")
                                {
                                    getEnabled();
                                }
                            }
                            ibAdd.Enabled = true;
                        }
                        else if (operate_power.Trim().Equals("4"))
                        {
                            if (ViewState["GID"] == null)
                            {
                                Response.Write("<script>alert('无权限打开往来单位信息！');</script>");
                                Response.End();
                                return;
                            }
                            getEnabled();
                        }
                    }
                    else if (visible_power.Trim().Equals("2"))
                    {
                        // Visible code 2 has no branch for operate codes 0 or 1, so those pairings
                        // leave the form as it is.
                        if (operate_power.Trim().Equals("2"))
                        {
                            ibAdd.Enabled = true;
                        }
                        else if (operate_power.Trim().Equals("3"))
                        {
                            if (ViewState["GID"] != null)
                            {
                                gid = RangeDA.GetUnitPerson(hdUserID.Value.Trim(), ViewState["GID"].ToString().Trim());
                                if (gid == "")
                                {
                                    getEnabled();
                                }
                            }
                            ibAdd.Enabled = true;
                        }
                        else if (operate_power.Trim().Equals("4"))
                        {
                            if (ViewState["GID"] == null)
                            {
                                Response.Write("<script>alert('无权限打开往来单位信息！');</script>");
                                Response.End();
                                return;
                            }
                            getEnabled();
                        }
                    }
                    else if (visible_power.Trim().Equals("3"))
                    {
                        // Visible code 3 only reacts to operate codes 3 and 4; any other operate
                        // code makes no change here.
                        if (operate_power.Trim().Equals("3"))
                        {
                            if (ViewState["GID"] != null)
                            {
                                gid = RangeDA.GetUnitPerson(hdUserID.Value.Trim(), ViewState["GID"].ToString().Trim());
                                if (gid == "")
                                {
                                    getEnabled();
                                }
                            }
                            ibAdd.Enabled = true;
                        }
                        else if (operate_power.Trim().Equals("4"))
                        {
                            if (ViewState["GID"] == null)
                            {
                                Response.Write("<script>alert('无权限打开往来单位信息！');window.parent.close();window.close();</script>");
                                Response.End();
                                return;
                            }
                            getEnabled();                        
                        }
                    }

                    // The form is filled only on the first request. On postbacks ASP.NET restores
                    // the control values from view state and the posted form, so filling them
                    // again here would overwrite what the user typed.
                    if (!IsPostBack)
                    {
                        if (Request.QueryString["handle"] != null)
                        {
                            // The handle value is kept in ViewState because btnEnter_Click reads
                            // it on postback to choose between insert and update. hdhandle passes
                            // the same value to the browser.
                            ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                            strHandleType = ViewState["strHandleType"].ToString().Trim();
                            hdhandle.Value = Request.QueryString["handle"].ToString();
                            if (strHandleType != null)
                            {
                                // Only add and edit are handled. Any other handle value leaves the
                                // controls at their values from the page markup.
                                switch (strHandleType)
                                {
                                    case "add":
                                        // Blanks every field and presets the sales combo to the
                                        // current user's display name.
                                        getaddnull();
                                        break;
                                    case "edit":
                                        DataSet ds;
                                        // Loads the record through a filter fragment that is
                                        // appended to the data layer's query. Quotes in the id are
                                        // doubled first.
                                        ds = T_ALL_DA.GetInfoClient(" and GID='" + ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");
                                        // When the data layer returns no data set, the page
                                        // switches to add mode with a blank form instead of
                                        // showing an empty edit. The handle type in ViewState
                                        // changes as well, so a later save inserts.
                                        if (ds == null)
                                        {
                                            strHandleType = "add";
                                            ViewState["strHandleType"] = "add";
                                            getaddnull();
                                            break;
                                        }
                                        // A second, record-level check that applies even to users
                                        // who may only view. With visible code 1, the id must
                                        // appear in the list that GetUnitCompany builds for this
                                        // user, which is tested through a scalar query with a
                                        // parameter for the id. With visible code 3, GetUnitPerson
                                        // must return a non-empty result. Failing either check
                                        // ends the page with a refusal.
                                        if ((visible_power.Trim().Equals("1") && SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, "select GID from info_client where GID=@GID and GID in(" + RangeDA.GetUnitCompany(hdUserID.Value.Trim()) + ")", new SqlParameter("@GID", ViewState["GID"].ToString().Trim())) == null)
                                            || (visible_power.Trim().Equals("3") && RangeDA.GetUnitPerson(hdUserID.Value.Trim(), ViewState["GID"].ToString().Trim()) == ""))
                                        {
                                            Response.Write("<script>alert('无权限打开往来单位信息！');window.parent.close();window.close();</script>");
                                            Response.End();
                                            return;
                                        }
                                        // Bit columns come back as bool values, whose text form is
                                        // True or False. A null column gives an empty string and
                                        // so leaves the box unchecked.
                                        if (ds.Tables[0].Rows[0]["ISSTOP"].ToString().Trim() == "True")
                                        {
                                            cbISSTOP.Checked = true;
                                        }
                                        else
                                        {
                                            cbISSTOP.Checked = false;
                                        }
                                        // The three combo values go into hidden fields rather than
                                        // visible controls. The startup script registered at the
                                        // end of Page_Load then calls initComboOP, initComboSALE
                                        // and initComboDOC in the browser.
                                        hd_comboOP.Value = ds.Tables[0].Rows[0]["OP"].ToString().Trim();
                                        hd_comboSALE.Value = ds.Tables[0].Rows[0]["SALE"].ToString().Trim();
                                        hd_comboDOC.Value = ds.Tables[0].Rows[0]["DOC"].ToString().Trim();
                                        tbCODENAME.Text = ds.Tables[0].Rows[0]["CODENAME"].ToString().Trim();
                                        // Code name, short name and description are each kept
                                        // twice: once in a text box and once in a hidden field.
                                        // getAdd and getEdit save the hidden fields, so a value
                                        // changed only in a text box is not what gets stored.
                                        hdCODENAME.Value = ds.Tables[0].Rows[0]["CODENAME"].ToString().Trim();
                                        tbSHORTNAME.Text = ds.Tables[0].Rows[0]["SHORTNAME"].ToString().Trim();
                                        hdSHORTNAME.Value = ds.Tables[0].Rows[0]["SHORTNAME"].ToString().Trim();
                                        tbDESCRIPTION.Text = ds.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();
                                        hdDESCRIPTION.Value = ds.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();
                                        tbNAME.Text = ds.Tables[0].Rows[0]["NAME"].ToString().Trim();
                                        tbEnFullName.Text = ds.Tables[0].Rows[0]["EnFullName"].ToString().Trim();
                                        int index;
                                        // TEL is stored as country, area and number joined by
                                        // hyphens, the way getAdd builds it. IndexOf returns -1
                                        // when there is no hyphen and 0 only when the text starts
                                        // with one, so only a leading hyphen takes the default
                                        // branch below.
                                        index = ds.Tables[0].Rows[0]["TEL"].ToString().Trim().IndexOf("-");
                                        if (index != 0)
                                        {
                                            string[] tdNo;
                                            // Empty pieces are dropped, so 86-21-5555 splits into
                                            // 86, 21 and 5555, while 86-- splits into 86 alone.
                                            tdNo = ds.Tables[0].Rows[0]["TEL"].ToString().Trim().Split(new char[] { '-' },
                                                        StringSplitOptions.RemoveEmptyEntries);
                                            // The loop runs once for each piece after the first
                                            // and writes the same three boxes every time, so its
                                            // effect is one assignment whenever there are at least
                                            // two pieces. With one piece, for example 86 from
                                            // 86--, the body never runs and the boxes keep
                                            // whatever they already held.
                                            for (int i = 1; i < tdNo.Length; i++)
                                            {
                                                // A country code that is empty or 0 is shown as the
                                                // default 86.
                                                if (tdNo[0].Trim() == "" || tdNo[0].Trim() == "0")
                                                {
                                                    tbTEL1.Text = "86";
                                                }
                                                else
                                                {
                                                    tbTEL1.Text = tdNo[0].Trim();
                                                }
                                                // An area code of 0 is shown as an empty box, just
                                                // like a missing one.
                                                if (tdNo[1].Trim() == "" || tdNo[1].Trim() == "0")
                                                {
                                                    tbTEL2.Text = "";
                                                }
                                                else
                                                {
                                                    tbTEL2.Text = tdNo[1].Trim();
                                                }
                                                // The length test guards the third piece. For
                                                // example, 86-21 gives only two pieces, so the
                                                // number box is cleared instead of indexing past the
                                                // end of the array.
                                                if (tdNo.Length < 3 || tdNo[2].Trim() == "" || tdNo[2].Trim() == "0")
                                                {
                                                    tbTEL.Text = "";
                                                }
                                                else
                                                {
                                                    tbTEL.Text = tdNo[2].Trim();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A value that starts with a hyphen, such as -21-5555,
                                            // resets all three boxes to the defaults, and the area
                                            // and number parts are not shown.
                                            tbTEL1.Text = "86";
                                            tbTEL2.Text = "";
                                            tbTEL.Text = "";
                                        }
                                        int index2;
                                        // FAX is split into its three boxes by exactly the same
                                        // rules as TEL above, with 86 again as the default country
                                        // code.
                                        index2 = ds.Tables[0].Rows[0]["FAX"].ToString().Trim().IndexOf("-");
                                        if (index2 != 0)
                                        {
                                            string[] fxNo;
                                            fxNo = ds.Tables[0].Rows[0]["FAX"].ToString().Trim().Split(new char[] { '-' },
                                                        StringSplitOptions.RemoveEmptyEntries);
                                            for (int i = 1; i < fxNo.Length; i++)
                                            {
                                                if (fxNo[0].Trim() == "" || fxNo[0].Trim() == "0")
                                                {
                                                    tbFAX1.Text = "86";
                                                }
                                                else
                                                {
                                                    tbFAX1.Text = fxNo[0].Trim();
                                                }
                                                if (fxNo[1].Trim() == "" || fxNo[1].Trim() == "0")
                                                {
                                                    tbFAX2.Text = "";
                                                }
                                                else
                                                {
                                                    tbFAX2.Text = fxNo[1].Trim();
                                                }
                                                if (fxNo.Length < 3 || fxNo[2].Trim() == "" || fxNo[2].Trim() == "0")
                                                {
                                                    tbFAX.Text = "";
                                                }
                                                else
                                                {
                                                    tbFAX.Text = fxNo[2].Trim();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            tbFAX1.Text = "86";
                                            tbFAX2.Text = "";
                                            tbFAX.Text = "";
                                        }
                                        tbADDR.Text = ds.Tables[0].Rows[0]["ADDR"].ToString().Trim();
                                        tbEMAIL.Text = ds.Tables[0].Rows[0]["EMAIL"].ToString().Trim();
                                        tbWEB.Text = ds.Tables[0].Rows[0]["WEB"].ToString().Trim();
                                        tbQQ.Text = ds.Tables[0].Rows[0]["QQ"].ToString().Trim();
                                        tbMSN.Text = ds.Tables[0].Rows[0]["MSN"].ToString().Trim();
                                        tbREGISTRATIONNO.Text = ds.Tables[0].Rows[0]["REGISTRATIONNO"].ToString().Trim();
                                        tbORDERNO.Text = ds.Tables[0].Rows[0]["ORDERNO"].ToString().Trim();
                                        tbUNITPRICE.Text = ds.Tables[0].Rows[0]["UNITPRICE"].ToString().Trim();
                                        // The custom attribute selects are HTML controls, so their
                                        // choice is set through Value and they are later locked
                                        // through Disabled.
                                        ddlCustomAttributes1.Value = ds.Tables[0].Rows[0]["CustomAttributes1"].ToString().Trim();
                                        ddlCustomAttributes2.Value = ds.Tables[0].Rows[0]["CustomAttributes2"].ToString().Trim();
                                        tbEDICODE.Text = ds.Tables[0].Rows[0]["EDICODE"].ToString().Trim();
                                        // Each role flag below is mapped the same way as ISSTOP:
                                        // only the text True checks the box, and anything else,
                                        // null included, clears it.
                                        if (ds.Tables[0].Rows[0]["ISCARRIER"].ToString().Trim() == "True")
                                        {
                                            cbISCARRIER.Checked = true;
                                        }
                                        else
                                        {
                                            cbISCARRIER.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISCONTROLLER"].ToString().Trim() == "True")
                                        {
                                            cbISCONTROLLER.Checked = true;
                                        }
                                        else
                                        {
                                            cbISCONTROLLER.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISYARD"].ToString().Trim() == "True")
                                        {
                                            cbISYARD.Checked = true;
                                        }
                                        else
                                        {
                                            cbISYARD.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISCUSTOM"].ToString().Trim() == "True")
                                        {
                                            cbISCUSTOM.Checked = true;
                                        }
                                        else
                                        {
                                            cbISCUSTOM.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISSHIPPER"].ToString().Trim() == "True")
                                        {
                                            cbISSHIPPER.Checked = true;
                                        }
                                        else
                                        {
                                            cbISSHIPPER.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISCONSIGNEE"].ToString().Trim() == "True")
                                        {
                                            cbISCONSIGNEE.Checked = true;
                                        }
                                        else
                                        {
                                            cbISCONSIGNEE.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISBOOKING"].ToString().Trim() == "True")
                                        {
                                            cbISBOOKING.Checked = true;
                                        }
                                        else
                                        {
                                            cbISBOOKING.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISAIRLINES"].ToString().Trim() == "True")
                                        {
                                            cbISAIRLINES.Checked = true;
                                        }
                                        else
                                        {
                                            cbISAIRLINES.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISWAREHOUSE"].ToString().Trim() == "True")
                                        {
                                            cbISWAREHOUSE.Checked = true;
                                        }
                                        else
                                        {
                                            cbISWAREHOUSE.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISEXPRESS"].ToString().Trim() == "True")
                                        {
                                            cbISEXPRESS.Checked = true;
                                        }
                                        else
                                        {
                                            cbISEXPRESS.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISAGENTCN"].ToString().Trim() == "True")
                                        {
                                            cbISAGENTCN.Checked = true;
                                        }
                                        else
                                        {
                                            cbISAGENTCN.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISAGENT"].ToString().Trim() == "True")
                                        {
                                            cbISAGENT.Checked = true;
                                        }
                                        else
                                        {
                                            cbISAGENT.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISTRUCK"].ToString().Trim() == "True")
                                        {
                                            cbISTRUCK.Checked = true;
                                        }
                                        else
                                        {
                                            cbISTRUCK.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISWHARF"].ToString().Trim() == "True")
                                        {
                                            cbISWHARF.Checked = true;
                                        }
                                        else
                                        {
                                            cbISWHARF.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISSHIPPINGAGENT"].ToString().Trim() == "True")
                                        {
                                            cbISSHIPPINGAGENT.Checked = true;
                                        }
                                        else
                                        {
                                            cbISSHIPPINGAGENT.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISINSURE"].ToString().Trim() == "True")
                                        {
                                            cbISINSURE.Checked = true;
                                        }
                                        else
                                        {
                                            cbISINSURE.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISLEASING"].ToString().Trim() == "True")
                                        {
                                            cbISLEASING.Checked = true;
                                        }
                                        else
                                        {
                                            cbISLEASING.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISTradingAgency"].ToString().Trim() == "True")
                                        {
                                            cbISTradingAgency.Checked = true;
                                        }
                                        else
                                        {
                                            cbISTradingAgency.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISENTERP"].ToString().Trim() == "True")
                                        {
                                            cbISENTERP.Checked = true;
                                        }
                                        else
                                        {
                                            cbISENTERP.Checked = false;
                                        }
                                        if (ds.Tables[0].Rows[0]["ISOTHER"].ToString().Trim() == "True")
                                        {
                                            cbISOTHER.Checked = true;
                                        }
                                        else
                                        {
                                            cbISOTHER.Checked = false;
                                        }
                                        // The free-text others field, the remark and the chief are
                                        // shown trimmed, like the other text columns.
                                        tbOTHERS.Text = ds.Tables[0].Rows[0]["OTHERS"].ToString().Trim();
                                        tbREMARK.Text = ds.Tables[0].Rows[0]["REMARK"].ToString().Trim();
                                        tbCHIEF.Text = ds.Tables[0].Rows[0]["CHIEF"].ToString().Trim();
                                        // Login name and password are loaded even when the
                                        // isannounce setting hides their fields.
                                        tbLOGINNAME.Text = ds.Tables[0].Rows[0]["LOGINNAME"].ToString().Trim();
                                        tbLOGINPASSWORD.Text = ds.Tables[0].Rows[0]["LOGINPASSWORD"].ToString().Trim();
                                        // An empty LEVEL keeps the radio list's current selection.
                                        // Otherwise the stored text becomes the selected value.
                                        string _level = ds.Tables[0].Rows[0]["LEVEL"].ToString().Trim();
                                        if (!_level.Trim().Equals(""))
                                        {
                                            rblLEVEL.SelectedValue = _level;
                                        }
                                        break;
                                }
                            }

                        }
                    }
                    // Registered on every request that gets past the permission checks, postbacks
                    // included, so the three combo initialisers run each time the page is
                    // rendered.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key", "<script>initComboOP();initComboSALE();initComboDOC();</script>");
                }
            }
        }

        /// <summary>
        /// 新增时赋空值
        /// </summary>
        protected void getaddnull()
        {
            cbISSTOP.Checked = false;
            // The sales combo defaults to the SHOWNAME of the user whose GID is in hdUserID. The
            // operation and document combos start empty.
            hd_comboSALE.Value = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + hdUserID.Value.Trim().Replace("'", "''") + "'");
            hd_comboOP.Value = "";
            hd_comboDOC.Value = "";
            tbCODENAME.Text = "";
            hdCODENAME.Value = "";
            tbSHORTNAME.Text = "";
            hdSHORTNAME.Value = "";
            tbDESCRIPTION.Text = "";
            hdDESCRIPTION.Value = "";
            tbNAME.Text = "";
            tbEnFullName.Text = "";
            // Phone and fax country codes start at 86, the same default that the load and save
            // code use for an empty country part.
            tbTEL1.Text = "86";
            tbTEL2.Text = "";
            tbTEL.Text = "";
            tbFAX1.Text = "86";
            tbFAX2.Text = "";
            tbFAX.Text = "";
            tbADDR.Text = "";
            tbEMAIL.Text = "";
            tbWEB.Text = "";
            tbQQ.Text = "";
            tbMSN.Text = "";
            tbREGISTRATIONNO.Text = "";
            tbEDICODE.Text = "";
            tbORDERNO.Text = "";
            // Unit price starts at 0 rather than as an empty string.
            tbUNITPRICE.Text = "0";
            ddlCustomAttributes1.Value = "";
            ddlCustomAttributes2.Value = "";
            cbISCARRIER.Checked = false;
            cbISCONTROLLER.Checked = false;
            cbISYARD.Checked = false;
            cbISCUSTOM.Checked = false;
            cbISSHIPPER.Checked = false;
            cbISCONSIGNEE.Checked = false;
            cbISBOOKING.Checked = false;
            cbISAIRLINES.Checked = false;
            cbISWAREHOUSE.Checked = false;
            cbISEXPRESS.Checked = false;
            cbISAGENTCN.Checked = false;
            cbISAGENT.Checked = false;
            cbISTRUCK.Checked = false;
            cbISWHARF.Checked = false;
            cbISSHIPPINGAGENT.Checked = false;
            cbISINSURE.Checked = false;
            cbISLEASING.Checked = false;
            cbISTradingAgency.Checked = false;
            cbISENTERP.Checked = false;
            cbISOTHER.Checked = false;
            tbOTHERS.Text = "";
            tbREMARK.Text = "";
            tbCHIEF.Text = "";
            // The level and the login fields are reset only when the isannounce setting is 1;
            // otherwise they keep their current values.
            isOpenAnnounce = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["isannounce"].ToString());
            if (isOpenAnnounce == 1)
            {
                // Level 1 is the default level for a new record.
                rblLEVEL.SelectedValue = "1"; //将等级置为默认等级、
                tbLOGINNAME.Text = "";
                tbLOGINPASSWORD.Text = "";
            }
        }

        /// <summary>
        /// 当权限设置不能增加、修改时
        /// </summary>
        protected void getEnabled()
        {
            // Clearing canOperate is what stops btnEnter_Click from updating and btnDel_Click from
            // deleting later in this request.
            canOperate = false;
            // ibAdd is disabled here, and each caller in Page_Load and btnDel_Click that still
            // allows new records enables it again right afterwards.
            ibAdd.Enabled = false;
            // ibEnter, imgDel and the custom attribute selects are HTML controls and are switched
            // through Disabled; the server controls are switched through Enabled.
            ibEnter.Disabled = true;
            imgDel.Disabled = true;
            // hdEnabled passes the locked state to the browser as the text false, and
            // getEnabledTrue sets it back to true.
            hdEnabled.Value = "false";
            cbISSTOP.Enabled = false;
            tbCODENAME.Enabled = false;
            tbSHORTNAME.Enabled = false;
            tbDESCRIPTION.Enabled = false;
            tbNAME.Enabled = false;
            tbEnFullName.Enabled = false;
            tbTEL1.Enabled = false;
            tbTEL2.Enabled = false;
            tbTEL.Enabled = false;
            tbFAX1.Enabled = false;
            tbFAX2.Enabled = false;
            tbFAX.Enabled = false;
            tbADDR.Enabled = false;
            tbEMAIL.Enabled = false;
            tbWEB.Enabled = false;
            tbQQ.Enabled = false;
            tbMSN.Enabled = false;
            tbREGISTRATIONNO.Enabled = false;
            tbEDICODE.Enabled = false;
            tbORDERNO.Enabled = false;
            tbUNITPRICE.Enabled = false;
            ddlCustomAttributes1.Disabled = true;
            ddlCustomAttributes2.Disabled = true;
            cbISCARRIER.Enabled = false;
            cbISCONTROLLER.Enabled = false;
            cbISYARD.Enabled = false;
            cbISCUSTOM.Enabled = false;
            cbISSHIPPER.Enabled = false;
            cbISCONSIGNEE.Enabled = false;
            cbISBOOKING.Enabled = false;
            cbISAIRLINES.Enabled = false;
            cbISWAREHOUSE.Enabled = false;
            cbISEXPRESS.Enabled = false;
            cbISAGENTCN.Enabled = false;
            cbISAGENT.Enabled = false;
            cbISTRUCK.Enabled = false;
            cbISWHARF.Enabled = false;
            cbISSHIPPINGAGENT.Enabled = false;
            cbISINSURE.Enabled = false;
            cbISLEASING.Enabled = false;
            tbREMARK.Enabled = false;
            cbISTradingAgency.Enabled = false;
            cbISENTERP.Enabled = false;
            cbISOTHER.Enabled = false;
            tbOTHERS.Enabled = false;
            tbCHIEF.Enabled = false;
            // The visibility of the login fields is applied again from the setting, and when they
            // are shown they are made read-only along with everything else.
            isOpenAnnounce = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["isannounce"].ToString());
            if (isOpenAnnounce == 1)
            {
                Label1.Visible = true;
                Label2.Visible = true;
                tbLOGINNAME.Visible = true;
                Label3.Visible = true;
                tbLOGINPASSWORD.Visible = true;
                tbLOGINNAME.Enabled = false;
                tbLOGINPASSWORD.Enabled = false;
            }
            else
            {
                Label1.Visible = false;
                Label2.Visible = false;
                tbLOGINNAME.Visible = false;
                Label3.Visible = false;
                tbLOGINPASSWORD.Visible = false;
            }            
        }

        /// <summary>
        /// 默认权限时
        /// </summary>
        protected void getEnabledTrue()
        {
            // Reverses getEnabled control by control and also turns the save and delete buttons
            // back on. btnAdd_Click calls it before blanking the form, and btnDel_Click calls it
            // when the handle type is not edit.
            ibAdd.Enabled = true;
            ibEnter.Disabled = false;
            imgDel.Disabled = false;
            // Tells the browser that the form is editable again, matching the false that
            // getEnabled writes.
            hdEnabled.Value = "true";
            cbISSTOP.Enabled = true;
            tbCODENAME.Enabled = true;
            tbSHORTNAME.Enabled = true;
            tbDESCRIPTION.Enabled = true;
            tbNAME.Enabled = true;
            tbEnFullName.Enabled = true;
            tbTEL1.Enabled = true;
            tbTEL2.Enabled = true;
            tbTEL.Enabled = true;
            tbFAX1.Enabled = true;
            tbFAX2.Enabled = true;
            tbFAX.Enabled = true;
            tbADDR.Enabled = true;
            tbEMAIL.Enabled = true;
            tbWEB.Enabled = true;
            tbQQ.Enabled = true;
            tbMSN.Enabled = true;
            tbREGISTRATIONNO.Enabled = true;
            tbEDICODE.Enabled = true;
            tbORDERNO.Enabled = true;
            tbUNITPRICE.Enabled = true;
            ddlCustomAttributes1.Disabled = false;
            ddlCustomAttributes2.Disabled = false;
            cbISCARRIER.Enabled = true;
            cbISCONTROLLER.Enabled = true;
            cbISYARD.Enabled = true;
            cbISCUSTOM.Enabled = true;
            cbISSHIPPER.Enabled = true;
            cbISCONSIGNEE.Enabled = true;
            cbISBOOKING.Enabled = true;
            cbISAIRLINES.Enabled = true;
            cbISWAREHOUSE.Enabled = true;
            cbISEXPRESS.Enabled = true;
            cbISAGENTCN.Enabled = true;
            cbISAGENT.Enabled = true;
            cbISTRUCK.Enabled = true;
            cbISWHARF.Enabled = true;
            cbISSHIPPINGAGENT.Enabled = true;
            cbISINSURE.Enabled = true;
            cbISLEASING.Enabled = true;
            tbREMARK.Enabled = true;
            cbISTradingAgency.Enabled = true;
            cbISENTERP.Enabled = true;
            cbISOTHER.Enabled = true;
            tbOTHERS.Enabled = true;
            tbCHIEF.Enabled = true;
            // The login fields are shown and made editable only when the isannounce setting is 1.
            isOpenAnnounce = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["isannounce"].ToString());
            if (isOpenAnnounce == 1)
            {
                Label1.Visible = true;
                Label2.Visible = true;
                tbLOGINNAME.Visible = true;
                Label3.Visible = true;
                tbLOGINPASSWORD.Visible = true;
                tbLOGINNAME.Enabled = true;
                tbLOGINPASSWORD.Enabled = true;
            }
            else
            {
                Label1.Visible = false;
                Label2.Visible = false;
                tbLOGINNAME.Visible = false;
                Label3.Visible = false;
                tbLOGINPASSWORD.Visible = false;
            }
        }

        protected string getBSNO()
        {
            string key;
            // The GUID text is 36 characters long. Removing its 4 hyphens leaves 32 hex digits,
            // and the InfoClient prefix brings the returned key to 42 characters.
            key = Guid.NewGuid().ToString();
            key = key.Replace("-", "");
            key = "InfoClient" + key;
            return key;
        }

        /// <summary>
        /// 保存增加往来单位信息
        /// </summary>
        /// <returns></returns>
        protected Boolean getAdd()
        {
            string Msg = "";
            string chkClient = "";

            // chkClient goes to the insert as 1 when the isannounce setting is 1, and as an empty
            // string otherwise.
            isOpenAnnounce = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["isannounce"].ToString());
            if (isOpenAnnounce == 1)
            {
                chkClient = "1";
            }
            // Only the remark is trimmed and has its straight apostrophes replaced by the
            // typographic ’. The other text boxes are passed exactly as typed.
            string others = tbREMARK.Text.Trim();
            others = others.Replace("\'", "’");
            // Phone and fax are rebuilt as country, area and number joined by hyphens; for example
            // 86, 21 and 5555 become 86-21-5555, the form that the load code splits apart. Code
            // name, short name and description come from the hidden fields, not the text boxes.
            // The remark text is passed in the parameter position named others.
            Msg = T_ALL_DA.GetInfoClientInsert(cbISSTOP.Checked,
                hd_comboSALE.Value, hd_comboOP.Value, hd_comboDOC.Value, hdCODENAME.Value.ToString().Trim(),
                hdSHORTNAME.Value.ToString().Trim(), hdDESCRIPTION.Value.ToString().Trim(),
                tbNAME.Text, tbEnFullName.Text, tbTEL1.Text + "-" + tbTEL2.Text + "-" + tbTEL.Text,
                tbFAX1.Text + "-" + tbFAX2.Text + "-" + tbFAX.Text,
                tbADDR.Text, tbEMAIL.Text, tbWEB.Text,ddlCustomAttributes1.Value,ddlCustomAttributes2.Value,
                cbISCARRIER.Checked, cbISCONTROLLER.Checked, cbISYARD.Checked, cbISCUSTOM.Checked,
                cbISSHIPPER.Checked, cbISCONSIGNEE.Checked, cbISBOOKING.Checked, cbISAIRLINES.Checked,
                cbISWAREHOUSE.Checked, cbISEXPRESS.Checked, cbISAGENTCN.Checked, cbISAGENT.Checked,
                cbISTRUCK.Checked, cbISWHARF.Checked, cbISSHIPPINGAGENT.Checked, cbISINSURE.Checked,
                cbISLEASING.Checked, others, hdUserID.Value.Trim(), chkClient,
                tbLOGINNAME.Text, tbLOGINPASSWORD.Text, tbQQ.Text, tbMSN.Text, tbREGISTRATIONNO.Text, tbORDERNO.Text,
                tbUNITPRICE.Text,cbISTradingAgency.Checked, cbISENTERP.Checked, cbISOTHER.Checked,
                tbOTHERS.Text, tbCHIEF.Text, tbEDICODE.Text);
            // An empty return string means success, and any other string counts as failure.
            if (Msg == "")
            {
                // After an insert, the new record's GID is fetched by its code name. This makes
                // later postbacks on this page edit the row just created, and for the same reason
                // hdGid, the ViewState id and the handle type all switch to that record and to
                // edit mode.
                Msg = T_ALL_DA.GetStrSQL("Gid", "select Gid from info_client where CODENAME='" + hdCODENAME.Value.ToString().Trim().Replace("'", "''") + "'");
                ViewState["GID"] = Msg;
                hdGid.Value = Msg;
                ViewState["strHandleType"] = "edit";
                hdhandle.Value = "edit";
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 保存修改往来单位信息
        /// </summary>
        /// <returns></returns>
        protected Boolean getEdit()
        {
            string Msg = "";
            string chkClient = "";

            // The same announcement flag as in getAdd.
            isOpenAnnounce = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["isannounce"].ToString());
            if (isOpenAnnounce == 1)
            {
                chkClient = "1";
            }

            // The remark gets the same trimming and apostrophe replacement as on insert.
            string others = tbREMARK.Text.Trim();
            others = others.Replace("\'", "’");
            // Updates the row whose id is held in ViewState. Compared with the insert, this call
            // also passes hdRises.Value before the announcement flag.
            Msg = T_ALL_DA.GetInfoClientUpdate(ViewState["GID"].ToString().Trim(), cbISSTOP.Checked, hd_comboSALE.Value,
                hd_comboOP.Value, hd_comboDOC.Value, hdCODENAME.Value.ToString().Trim(),
                hdSHORTNAME.Value.ToString().Trim(), hdDESCRIPTION.Value.ToString().Trim(),
                tbNAME.Text, tbEnFullName.Text, tbTEL1.Text + "-" + tbTEL2.Text + "-" + tbTEL.Text,
                tbFAX1.Text + "-" + tbFAX2.Text + "-" + tbFAX.Text,
                tbADDR.Text, tbEMAIL.Text, tbWEB.Text, ddlCustomAttributes1.Value,ddlCustomAttributes2.Value,
                cbISCARRIER.Checked, cbISCONTROLLER.Checked, cbISYARD.Checked, cbISCUSTOM.Checked,
                cbISSHIPPER.Checked, cbISCONSIGNEE.Checked, cbISBOOKING.Checked, cbISAIRLINES.Checked,
                cbISWAREHOUSE.Checked, cbISEXPRESS.Checked, cbISAGENTCN.Checked, cbISAGENT.Checked,
                cbISTRUCK.Checked, cbISWHARF.Checked, cbISSHIPPINGAGENT.Checked, cbISINSURE.Checked,
                cbISLEASING.Checked, others, hdUserID.Value.Trim(), hdRises.Value.Trim(), chkClient,
                tbLOGINNAME.Text, tbLOGINPASSWORD.Text, tbQQ.Text, tbMSN.Text, tbREGISTRATIONNO.Text, tbORDERNO.Text,
                tbUNITPRICE.Text,cbISTradingAgency.Checked, cbISENTERP.Checked, cbISOTHER.Checked, tbOTHERS.Text, tbCHIEF.Text,
                tbEDICODE.Text);
            // As with the insert, only an empty return string counts as success.
            if (Msg == "")
            {
                return true;
            }
            else
            {
                return false;
            }

        }
  
        /// <summary>
        /// Saves the form. At least one role box must be ticked; otherwise only an alert is
        /// registered and nothing is written.
        /// </summary>
        protected void btnEnter_Click(object sender, EventArgs e)
        {
            if (!cbISCARRIER.Checked && !cbISCONTROLLER.Checked && !cbISYARD.Checked && !cbISCUSTOM.Checked
                && !cbISSHIPPER.Checked && !cbISCONSIGNEE.Checked && !cbISBOOKING.Checked && !cbISAIRLINES.Checked
                && !cbISWAREHOUSE.Checked && !cbISEXPRESS.Checked && !cbISAGENTCN.Checked && !cbISAGENT.Checked
                && !cbISTRUCK.Checked && !cbISWHARF.Checked && !cbISSHIPPINGAGENT.Checked && !cbISINSURE.Checked
                && !cbISLEASING.Checked && !cbISTradingAgency.Checked && !cbISENTERP.Checked && !cbISOTHER.Checked)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>alert('往来单位属性为必选项，也可多选！');</script>");
            }
            else
            {
                // An empty country code is filled with 86 before saving. A blank country part
                // would otherwise make the stored value start with a hyphen, which the load code
                // shows as the default boxes.
                if (tbTEL1.Text.Trim().Equals(""))
                {
                    tbTEL1.Text = "86";
                }
                if (tbFAX1.Text.Trim().Equals(""))
                {
                    tbFAX1.Text = "86";
                }

                Boolean Msg = false;
                // The handle type from ViewState chooses the action. Add always inserts, while
                // edit updates only when canOperate is still true for this request; for a locked
                // edit neither method runs, Msg stays false and the user sees the error alert.
                strHandleType = ViewState["strHandleType"].ToString();
                if (strHandleType.Equals("add"))
                {
                    Msg = getAdd();
                }
                else if (strHandleType.Equals("edit") && canOperate)
                {
                    Msg = getEdit();
                }

                // The delete and add buttons are re-enabled after every save attempt, whatever the
                // result.
                imgDel.Disabled = false;
                ibAdd.Enabled = true;
                if (Msg)
                {
                    // On success the browser calls reloadParent with the record id, encoded for a
                    // JavaScript string. After an insert, this is the id that getAdd has just
                    // stored in ViewState.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>reloadParent('" + System.Web.HttpUtility.JavaScriptStringEncode(ViewState["GID"].ToString().Trim()) + "');</script>");
                }
                else
                {
                    // Uses the same script key as the success branch. Only one of the two branches
                    // runs, so the keys never clash.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('出错，请重新填写！');</script>");
                }

            }
        }

        /// <summary>
        /// Resets the page to a blank add form. The only database access is the lookup of the
        /// user's display name.
        /// </summary>
        protected void btnAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Controls are unlocked first, so a user whom Page_Load locked out of the current
            // record can still fill in a new one. The add path in btnEnter_Click does not check
            // canOperate.
            getEnabledTrue();
            // Only the handle type and hdGid change here. ViewState still holds the previous
            // record id until getAdd replaces it after a successful insert.
            ViewState["strHandleType"] = "add";
            hdGid.Value = "";
            cbISSTOP.Checked = false;
            // The same default as in getaddnull: the sales combo shows the current user's display
            // name.
            hd_comboSALE.Value = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + hdUserID.Value.Trim().Replace("'", "''") + "'");
            hd_comboOP.Value = "";
            hd_comboDOC.Value = "";
            tbCODENAME.Text = "";
            hdCODENAME.Value = "";
            tbSHORTNAME.Text = "";
            hdSHORTNAME.Value = "";
            tbDESCRIPTION.Text = "";
            hdDESCRIPTION.Value = "";
            tbNAME.Text = "";
            tbEnFullName.Text = "";
            tbTEL1.Text = "86";
            tbTEL2.Text = "";
            tbTEL.Text = "";
            tbFAX1.Text = "86";
            tbFAX2.Text = "";
            tbFAX.Text = "";
            tbADDR.Text = "";
            tbEMAIL.Text = "";
            tbWEB.Text = "";
            tbQQ.Text = "";
            tbMSN.Text = "";
            tbREGISTRATIONNO.Text = "";
            tbEDICODE.Text = "";
            tbORDERNO.Text = "";
            // As in getaddnull, the unit price starts at 0 and the phone and fax country codes
            // start at 86.
            tbUNITPRICE.Text = "0";
            ddlCustomAttributes1.Value = "";
            ddlCustomAttributes2.Value = "";
            cbISCARRIER.Checked = false;
            cbISCONTROLLER.Checked = false;
            cbISYARD.Checked = false;
            cbISCUSTOM.Checked = false;
            cbISSHIPPER.Checked = false;
            cbISCONSIGNEE.Checked = false;
            cbISBOOKING.Checked = false;
            cbISAIRLINES.Checked = false;
            cbISWAREHOUSE.Checked = false;
            cbISEXPRESS.Checked = false;
            cbISAGENTCN.Checked = false;
            cbISAGENT.Checked = false;
            cbISTRUCK.Checked = false;
            cbISWHARF.Checked = false;
            cbISSHIPPINGAGENT.Checked = false;
            cbISINSURE.Checked = false;
            cbISLEASING.Checked = false;
            tbREMARK.Text = "";
            cbISTradingAgency.Checked = false;
            cbISENTERP.Checked = false;
            cbISOTHER.Checked = false;
            tbOTHERS.Text = "";
            tbCHIEF.Text = "";
            // The level and the login fields are reset only when the isannounce setting is 1.
            isOpenAnnounce = int.Parse(System.Configuration.ConfigurationSettings.AppSettings["isannounce"].ToString());
            if (isOpenAnnounce == 1)
            {
                rblLEVEL.SelectedValue = "1"; //将等级置为默认等级、
                tbLOGINNAME.Text = "";
                tbLOGINPASSWORD.Text = "";
            }
            // Delete stays disabled because no saved record exists yet, while add and save stay
            // available.
            imgDel.Disabled = true;
            ibAdd.Enabled = true;
            ibEnter.Disabled = false;
        }

        /// <summary>
        /// Deletes the current record and then shows the first record by code name in its place.
        /// </summary>
        protected void btnDel_Click(object sender, EventArgs e)
        {
            // A locked form never deletes. The method returns without any alert.
            if (!canOperate)
            {
                return;
            }
            // The delete filter is built like the load filter, with quotes in the id doubled, and
            // the user id is passed along. A non-empty return is a message from the data layer.
            string Msg = T_ALL_DA.GetInfoClientDel(" and Gid='" + ViewState["GID"].ToString().Trim().Replace("'", "''") + "' ", hdUserID.Value.Trim());
            if (Msg != "")
            {
                // The message is encoded for a JavaScript string, so quotes or line breaks in it
                // stay inside the alert text.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('" + System.Web.HttpUtility.JavaScriptStringEncode(Msg) + "');</script>"); 
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('删除成功！');</script>"); 

                // After a delete, the page switches to edit mode on another record.
                ViewState["strHandleType"] = "edit";
                hdhandle.Value = "edit";
                DataSet ds;

                // The replacement record is the first row of info_client ordered by CODENAME. Its
                // id becomes the page's current record and is copied into hdGid.
                ds = T_ALL_DA.GetAllSQL("select top 1 * from info_client order by CODENAME");
                ViewState["GID"] = ds.Tables[0].Rows[0]["GID"].ToString().Trim();
                hdGid.Value = ViewState["GID"].ToString();
                if (ds.Tables[0].Rows[0]["ISSTOP"].ToString().Trim() == "True")
                {
                    cbISSTOP.Checked = true;
                }
                else
                {
                    cbISSTOP.Checked = false;
                }
                hd_comboOP.Value = ds.Tables[0].Rows[0]["OP"].ToString().Trim();
                hd_comboSALE.Value = ds.Tables[0].Rows[0]["SALE"].ToString().Trim();
                hd_comboDOC.Value = ds.Tables[0].Rows[0]["DOC"].ToString().Trim();
                tbCODENAME.Text = ds.Tables[0].Rows[0]["CODENAME"].ToString().Trim();
                hdCODENAME.Value = ds.Tables[0].Rows[0]["CODENAME"].ToString().Trim();
                tbSHORTNAME.Text = ds.Tables[0].Rows[0]["SHORTNAME"].ToString().Trim();
                hdSHORTNAME.Value = ds.Tables[0].Rows[0]["SHORTNAME"].ToString().Trim();
                tbDESCRIPTION.Text = ds.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();
                hdDESCRIPTION.Value = ds.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();
                tbNAME.Text = ds.Tables[0].Rows[0]["NAME"].ToString().Trim();
                tbEnFullName.Text = ds.Tables[0].Rows[0]["EnFullName"].ToString().Trim();
                int index;
                // Phone and fax are split by the same rules as in Page_Load: a leading hyphen
                // resets the boxes to the defaults, and fewer than two pieces leaves the boxes
                // unchanged.
                index = ds.Tables[0].Rows[0]["TEL"].ToString().Trim().IndexOf("-");
                if (index != 0)
                {
                    string[] tdNo;
                    tdNo = ds.Tables[0].Rows[0]["TEL"].ToString().Trim().Split(new char[] { '-' },
                                StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 1; i < tdNo.Length; i++)
                    {
                        if (tdNo[0].Trim() == "" || tdNo[0].Trim() == "0")
                        {
                            tbTEL1.Text = "86";
                        }
                        else
                        {
                            tbTEL1.Text = tdNo[0].Trim();
                        }
                        if (tdNo[1].Trim() == "" || tdNo[1].Trim() == "0")
                        {
                            tbTEL2.Text = "";
                        }
                        else
                        {
                            tbTEL2.Text = tdNo[1].Trim();
                        }
                        if (tdNo.Length < 3 || tdNo[2].Trim() == "" || tdNo[2].Trim() == "0")
                        {
                            tbTEL.Text = "";
                        }
                        else
                        {
                            tbTEL.Text = tdNo[2].Trim();
                        }
                    }
                }
                else
                {
                    tbTEL1.Text = "86";
                    tbTEL2.Text = "";
                    tbTEL.Text = "";
                }
                int index2;
                index2 = ds.Tables[0].Rows[0]["FAX"].ToString().Trim().IndexOf("-");
                if (index2 != 0)
                {
                    string[] fxNo;
                    fxNo = ds.Tables[0].Rows[0]["FAX"].ToString().Trim().Split(new char[] { '-' },
                                StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 1; i < fxNo.Length; i++)
                    {
                        if (fxNo[0].Trim() == "" || fxNo[0].Trim() == "0")
                        {
                            tbFAX1.Text = "86";
                        }
                        else
                        {
                            tbFAX1.Text = fxNo[0].Trim();
                        }
                        if (fxNo[1].Trim() == "" || fxNo[1].Trim() == "0")
                        {
                            tbFAX2.Text = "";
                        }
                        else
                        {
                            tbFAX2.Text = fxNo[1].Trim();
                        }
                        if (fxNo.Length < 3 || fxNo[2].Trim() == "" || fxNo[2].Trim() == "0")
                        {
                            tbFAX.Text = "";
                        }
                        else
                        {
                            tbFAX.Text = fxNo[2].Trim();
                        }
                    }
                }
                else
                {
                    tbFAX1.Text = "86";
                    tbFAX2.Text = "";
                    tbFAX.Text = "";
                }
                tbADDR.Text = ds.Tables[0].Rows[0]["ADDR"].ToString().Trim();
                tbEMAIL.Text = ds.Tables[0].Rows[0]["EMAIL"].ToString().Trim();
                tbWEB.Text = ds.Tables[0].Rows[0]["WEB"].ToString().Trim();
                tbQQ.Text = ds.Tables[0].Rows[0]["QQ"].ToString().Trim();
                tbMSN.Text = ds.Tables[0].Rows[0]["MSN"].ToString().Trim();
                tbREGISTRATIONNO.Text = ds.Tables[0].Rows[0]["REGISTRATIONNO"].ToString().Trim();
                tbORDERNO.Text = ds.Tables[0].Rows[0]["ORDERNO"].ToString().Trim();
                tbUNITPRICE.Text = ds.Tables[0].Rows[0]["UNITPRICE"].ToString().Trim();
                ddlCustomAttributes1.Value = ds.Tables[0].Rows[0]["CustomAttributes1"].ToString().Trim();
                ddlCustomAttributes2.Value = ds.Tables[0].Rows[0]["CustomAttributes2"].ToString().Trim();
                tbEDICODE.Text = ds.Tables[0].Rows[0]["EDICODE"].ToString().Trim();                                
                // Role flags use the same True text test as the initial load.
                if (ds.Tables[0].Rows[0]["ISCARRIER"].ToString().Trim() == "True")
                {
                    cbISCARRIER.Checked = true;
                }
                else
                {
                    cbISCARRIER.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISCONTROLLER"].ToString().Trim() == "True")
                {
                    cbISCONTROLLER.Checked = true;
                }
                else
                {
                    cbISCONTROLLER.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISYARD"].ToString().Trim() == "True")
                {
                    cbISYARD.Checked = true;
                }
                else
                {
                    cbISYARD.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISCUSTOM"].ToString().Trim() == "True")
                {
                    cbISCUSTOM.Checked = true;
                }
                else
                {
                    cbISCUSTOM.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISSHIPPER"].ToString().Trim() == "True")
                {
                    cbISSHIPPER.Checked = true;
                }
                else
                {
                    cbISSHIPPER.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISCONSIGNEE"].ToString().Trim() == "True")
                {
                    cbISCONSIGNEE.Checked = true;
                }
                else
                {
                    cbISCONSIGNEE.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISBOOKING"].ToString().Trim() == "True")
                {
                    cbISBOOKING.Checked = true;
                }
                else
                {
                    cbISBOOKING.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISAIRLINES"].ToString().Trim() == "True")
                {
                    cbISAIRLINES.Checked = true;
                }
                else
                {
                    cbISAIRLINES.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISWAREHOUSE"].ToString().Trim() == "True")
                {
                    cbISWAREHOUSE.Checked = true;
                }
                else
                {
                    cbISWAREHOUSE.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISEXPRESS"].ToString().Trim() == "True")
                {
                    cbISEXPRESS.Checked = true;
                }
                else
                {
                    cbISEXPRESS.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISAGENTCN"].ToString().Trim() == "True")
                {
                    cbISAGENTCN.Checked = true;
                }
                else
                {
                    cbISAGENTCN.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISAGENT"].ToString().Trim() == "True")
                {
                    cbISAGENT.Checked = true;
                }
                else
                {
                    cbISAGENT.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISTRUCK"].ToString().Trim() == "True")
                {
                    cbISTRUCK.Checked = true;
                }
                else
                {
                    cbISTRUCK.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISWHARF"].ToString().Trim() == "True")
                {
                    cbISWHARF.Checked = true;
                }
                else
                {
                    cbISWHARF.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISSHIPPINGAGENT"].ToString().Trim() == "True")
                {
                    cbISSHIPPINGAGENT.Checked = true;
                }
                else
                {
                    cbISSHIPPINGAGENT.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISINSURE"].ToString().Trim() == "True")
                {
                    cbISINSURE.Checked = true;
                }
                else
                {
                    cbISINSURE.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISLEASING"].ToString().Trim() == "True")
                {
                    cbISLEASING.Checked = true;
                }
                else
                {
                    cbISLEASING.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISTradingAgency"].ToString().Trim() == "True")
                {
                    cbISTradingAgency.Checked = true;
                }
                else
                {
                    cbISTradingAgency.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISENTERP"].ToString().Trim() == "True")
                {
                    cbISENTERP.Checked = true;
                }
                else
                {
                    cbISENTERP.Checked = false;
                }
                if (ds.Tables[0].Rows[0]["ISOTHER"].ToString().Trim() == "True")
                {
                    cbISOTHER.Checked = true;
                }
                else
                {
                    cbISOTHER.Checked = false;
                }
                tbOTHERS.Text = ds.Tables[0].Rows[0]["OTHERS"].ToString().Trim();
                tbREMARK.Text = ds.Tables[0].Rows[0]["REMARK"].ToString().Trim();
                tbCHIEF.Text = ds.Tables[0].Rows[0]["CHIEF"].ToString().Trim();

                // Delete and add are disabled first, and the permission checks below may enable
                // add again.
                imgDel.Disabled = true;
                ibAdd.Enabled = false;    
                // The handle type was set to edit a few lines above, so this branch runs. It
                // repeats Page_Load's operate-code checks against the new record, but only when
                // the visible and operate codes differ.
                if (ViewState["strHandleType"].ToString().Trim() == "edit")
                {
                    string visible_power, operate_power;
                    string gid;
                    visible_power = RangeDA.GetVISIBLERANGE(hdUserID.Value.Trim(), "modExchangesUnit");
                    operate_power = RangeDA.GetOPERATERANGE(hdUserID.Value.Trim(), "modExchangesUnit");
                    gid = "";
                    if (visible_power.Trim() != operate_power.Trim())
                    {
                        // Operate code 0 needs no change, so its branch is empty.
                        if (operate_power.Trim().Equals("0"))
                        {
                        }
                        else if (operate_power.Trim().Equals("1"))
                        {
                            // Operate code 1 checks the new record with GetUnitCompany and locks
                            // the form on an empty result, while still allowing add.
                            gid = RangeDA.GetUnitCompany(hdUserID.Value.Trim(), ds.Tables[0].Rows[0]["GID"].ToString().Trim());
                            if (gid == "")
                            {
                                getEnabled();
                            }
                            ibAdd.Enabled = true;
                        }
                        else if (operate_power.Trim().Equals("2"))
                        {
                            // Operate code 2 leaves the new record editable and allows add.
                            ibAdd.Enabled = true;      
                        }
                        else if (operate_power.Trim().Equals("3"))
                        {
                            // Operate code 3 makes the same check through GetUnitPerson.
                            gid = RangeDA.GetUnitPerson(hdUserID.Value, ds.Tables[0].Rows[0]["GID"].ToString().Trim());
                            if (gid == "")
                            {
                                getEnabled();
                            }
                            ibAdd.Enabled = true;      
                        }
                        else if (operate_power.Trim().Equals("4"))
                        {
                            // Operate code 4 shows the new record read-only, and add stays
                            // disabled.
                            getEnabled();                            
                        }
                    }
                }
                else
                {
                    // Reached only when the handle type is not edit, and it unlocks every control.
                    getEnabledTrue();
                }

            }

        }

        /// <summary>
        /// Reports whether int.Parse accepts the text. For example, 42, -7 and 42 with surrounding
        /// spaces give true. 12.5, an empty string, null and 2147483648, which overflows an int,
        /// give false, because the parse throws and the catch clears the result.
        /// </summary>
        public bool IsNumeric(string s)
        {
            bool ret = true;
            try
            {
                int i = int.Parse(s);
            }
            catch
            {
                ret = false;
            }
            return ret;
        }
    }
}
