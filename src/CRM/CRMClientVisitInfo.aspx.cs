/*
 * Serves an edit form for one client visit record. The query string picks add or edit mode and can
 * carry the record id, a client link and a read-only flag. The first load reads the session user,
 * fills the two lookup lists and the default dates, then either blanks the form or loads the
 * stored record. It then applies view and edit range checks that may lock every field. ViewState
 * carries the mode, record id and client link across postbacks, so the Enter, Add and Delete
 * handlers depend on that first load having run. Saving builds an entity from the form and inserts
 * or updates it, and the page then stays in edit mode on the same id.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using NPOI.HSSF.Util;

namespace CalbeRo.CRM
{
    public partial class CRMClientVisitInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Filled on every request from the session in Page_Load, so the handlers can read it. The
        /// other session-backed fields stay null when their session key is absent.
        /// </summary>
        public string strUserID = null;
        public string strCompanyID = null;
        public string strShowName = null;
        public string strDeptName = null;
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;
        public string gvid = string.Empty;
        /// <summary>
        /// Server date as yyyy-mm-dd. It is set only in getddlDataSet, which runs on the first
        /// load, so it is empty on postbacks.
        /// </summary>
        public string strrq = string.Empty;

        private RangeDA RangeDA = new RangeDA();

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing user id sends the request to the error page before anything else is read;
            // every later range check and save uses this id.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID.Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }

            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }

            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            // Everything below runs once; postbacks rely on the ViewState values and control
            // states set here.
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    // The mode is kept in ViewState so btnEnter_Click can later choose insert or
                    // update; getnull and getnotnull overwrite it with the mode they actually set
                    // up.
                    ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    strHandleType = ViewState["strHandleType"].ToString().Trim();

                    if (Request.QueryString["id"] != null)
                    {
                        ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = ViewState["GID"].ToString().Trim();
                    }

                    if (Request.QueryString["isenabled"] != null)
                    {
                        ViewState["isenabled"] = Request.QueryString["isenabled"].ToString();
                        hdEnabled.Value = ViewState["isenabled"].ToString().Trim();
                    }

                    // LINKID defaults to an empty string before the optional lookup, so
                    // getddlDataSet, getAdd, getEdit and btnDel_Click can call ToString on it
                    // without a null check.
                    ViewState["LINKID"] = "";
                    if (Request.QueryString["LINKID"] != null)
                    {
                        ViewState["LINKID"] = Request.QueryString["LINKID"].ToString();
                        hd_comboSHORTNAME.Value = Request.QueryString["LINKID"].ToString();
                        var da3 = new T_ALL_DA();
                        // Checks the linked client against crm_info_client: hdLINKID gets the GID
                        // that was found, and hdISLINKID becomes "1" only when that value is not
                        // empty.
                        hdLINKID.Value = da3.GetStrSQL("gid", "select GID from crm_info_client where GID='" + ViewState["LINKID"].ToString().Trim().Replace("'", "''") + "'");
                        hdISLINKID.Value = hdLINKID.Value.Trim() == "" ? "" : "1";
                    }

                    // The lists must be bound before getnotnull sets their Text. The default dates
                    // set here are then replaced by the stored ones in edit mode.
                    getddlDataSet();

                    switch (strHandleType)
                    {
                        case "add":
                            getnull();
                            break;
                        case "edit":
                            getnotnull();
                            // The range codes are compared as trimmed strings. Pairs not handled
                            // below, such as a view range of "1" with an edit range of "4", leave
                            // the controls editable.
                            var lookRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientVisitList");
                            var editRange = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modCRMClientVisitList");
                            string strRange = "";
                            //查看权限：所有、新增
                            if (lookRange.Trim().Equals("4"))
                            {
                                ibAdd.Enabled = true;
                            }
                            else
                            //查看权限：本企业或本人
                            if (lookRange.Trim().Equals("1"))
                            {
                                //编辑权限：企业
                                if (editRange.Trim().Equals("1"))
                                {
                                    // An empty result means this record is outside the user's
                                    // company range, so the form is locked.
                                    strRange = RangeDA.GetCRMClientVisitListCompany(strUserID.Trim(), ViewState["GID"].ToString().Trim());
                                    if (strRange == "")
                                    {
                                        getEnabled();
                                    }
                                }
                                //编辑权限：本人
                                else if (editRange.Trim().Equals("3"))
                                {
                                    strRange = RangeDA.GetCRMClientVisitListPerson(strUserID.Trim(), ViewState["GID"].ToString().Trim());
                                    if (strRange == "")
                                    {
                                        getEnabled();
                                    }
                                }
                            }
                            else
                            //查看权限：本人
                            if (lookRange.Trim().Equals("3"))
                            {
                                //编辑权限：本人
                                if (editRange.Trim().Equals("3"))
                                {
                                    strRange = RangeDA.GetCRMClientVisitListPerson(strUserID.Trim(), ViewState["GID"].ToString().Trim());
                                    if (strRange == "")
                                    {
                                        getEnabled();
                                    }
                                }
                                //编辑权限：无
                                else if (editRange.Trim().Equals("4"))
                                {
                                    getEnabled();
                                }
                            }
                            break;
                    }

                    // The isenabled flag from the query string is applied last, so it locks the
                    // form even after a range check that allowed editing.
                    if (hdEnabled.Value.Trim() == "false")
                    {
                        getEnabled();
                    }
                }
                else
                {
                    // Without a handle parameter the page shows a blank form with every control
                    // locked.
                    getnull();
                    getEnabled();
                }
            }

            //注册下拉框初始化脚本
            Page.ClientScript.RegisterStartupScript(GetType(), "key", "<script>initComboSHORTNAME();initComboCONTACTNAME();initComboSALE();</script>");
        }

        /// <summary>
        /// Fills the visit-way and next-action lists from crm_key_code by key type, skipping blank
        /// values. It then appends an empty item at the end so getnull can select it with Text set
        /// to "". It also sets both date boxes to the server's current date and puts the linked
        /// client's short name, looked up by LINKID, into the hidden combo field.
        /// </summary>
        protected void getddlDataSet()
        {
            var da = new T_ALL_DA();

            ddlVISITWAY.Items.Clear();
            DataSet ds = da.GetAllSQL("select KEYVALUE from crm_key_code where KEYTYPE='客户拜访方式' and KEYVALUE<>'' and KEYVALUE is not null");
            // When no DataSet comes back, the list holds only the blank item added afterwards.
            if (ds != null)
            {
                ddlVISITWAY.DataSource = ds.Tables[0];
                ddlVISITWAY.DataTextField = "KEYVALUE";
                ddlVISITWAY.DataValueField = "KEYVALUE";
                ddlVISITWAY.DataBind();
            }
            ddlVISITWAY.Items.Add("");

            ddlNEXTACTION.Items.Clear();
            ds = da.GetAllSQL("select KEYVALUE from crm_key_code where KEYTYPE='下次客户拜访行动' and KEYVALUE<>'' and KEYVALUE is not null");
            if (ds != null)
            {
                ddlNEXTACTION.DataSource = ds.Tables[0];
                ddlNEXTACTION.DataTextField = "KEYVALUE";
                ddlNEXTACTION.DataValueField = "KEYVALUE";
                ddlNEXTACTION.DataBind();
            }
            ddlNEXTACTION.Items.Add("");

            // Style 20 of convert gives a yyyy-mm-dd string, which is cut to its first 10
            // characters by char(10).
            strrq = da.GetStrSQL("rq", "select convert(char(10),getdate(),20) as rq");
            tbVISITDATE.Text = strrq;
            tbNEXTDATE.Text = strrq;
            hd_comboSHORTNAME.Value = da.GetStrSQL("SHORTNAME", "select top 1 SHORTNAME from crm_info_client where gid='" + ViewState["LINKID"].ToString().Trim().Replace("'", "''") + "'");
        }

        /// <summary>
        /// Resets to add mode with an empty GID and blank fields, and the salesperson defaults to
        /// the session display name. The date boxes are left alone, so they keep what getddlDataSet
        /// put there.
        /// </summary>
        protected void getnull()
        {
            ViewState["strHandleType"] = "add";
            ViewState["GID"] = "";
            hdGid.Value = ViewState["GID"].ToString().Trim();

            hd_comboCONTACTNAME.Value = "";
            hd_comboSALE.Value = strShowName;
            ddlVISITWAY.Text = "";
            tbVISITCONTENT.Text = "";
            ddlNEXTACTION.Text = "";
            tbNEXTCONTENT.Text = "";
        }

        /// <summary>
        /// Loads the record whose GID is in ViewState into the form. When no record comes back it
        /// falls back to getnull, which switches the page to add mode.
        /// </summary>
        protected void getnotnull()
        {
            ViewState["strHandleType"] = "edit";
            hdGid.Value = ViewState["GID"].ToString().Trim();

            var da = new CRMClientVisitDA();
            CRMClientVisitEntity model = new CRMClientVisitEntity();
            //获取标识
            model = da.GetModel(ViewState["GID"].ToString().Trim());
            if (model != null)
            {
                hd_comboSHORTNAME.Value = model.SHORTNAME.ToString().Trim();

                var da3 = new T_ALL_DA();
                // hdLINKID is looked up again by short name, because in edit mode the client comes
                // from the stored record rather than from the query string.
                hdLINKID.Value = da3.GetStrSQL("gid", "select GID from crm_info_client where SHORTNAME='" + hd_comboSHORTNAME.Value.Trim().Replace("'", "''") + "'");
                hd_comboCONTACTNAME.Value = model.CONTACTNAME.ToString().Trim();
                hd_comboSALE.Value = model.SALE.ToString().Trim();
                ddlVISITWAY.Text = model.VISITWAY.ToString().Trim();
                tbVISITDATE.Text = model.VISITDATE.ToString("yyyy-MM-dd").Trim();
                tbVISITCONTENT.Text = model.VISITCONTENT.ToString().Trim();
                ddlNEXTACTION.Text = model.NEXTACTION.ToString().Trim();
                tbNEXTDATE.Text = model.NEXTDATE.ToString("yyyy-MM-dd").Trim();
                tbNEXTCONTENT.Text = model.NEXTCONTENT.ToString().Trim();
            }
            else
            {
                getnull();
            }
        }

        /// <summary>
        /// Locks the form by disabling save, add, delete and every input, and records "false" in
        /// hdEnabled. ibEnter is an HTML image control, so it takes Disabled rather than Enabled.
        /// </summary>
        protected void getEnabled()
        {
            ibAdd.Enabled = false;
            ibEnter.Disabled = true;
            ibDel.Enabled = false;
            hdEnabled.Value = "false";

            ddlVISITWAY.Enabled = false;
            tbVISITDATE.Enabled = false;
            tbVISITCONTENT.Enabled = false;
            ddlNEXTACTION.Enabled = false;
            tbNEXTDATE.Enabled = false;
            tbNEXTCONTENT.Enabled = false;
        }

        protected void getEnabledTrue()
        {
            ibAdd.Enabled = true;
            ibEnter.Disabled = false;
            ibDel.Enabled = true;
            hdEnabled.Value = "true";

            ddlVISITWAY.Enabled = true;
            tbVISITDATE.Enabled = true;
            tbVISITCONTENT.Enabled = true;
            ddlNEXTACTION.Enabled = true;
            tbNEXTDATE.Enabled = true;
            tbNEXTCONTENT.Enabled = true;
        }

        /// <summary>
        /// Builds a new record id from a GUID's 32 hex digits with the dashes removed, prefixed
        /// with "Vis", giving 35 characters in all.
        /// </summary>
        protected string getBSNO()
        {
            string bsno = Guid.NewGuid().ToString();
            bsno = bsno.Replace("-", "");
            bsno = "Vis" + bsno;
            return bsno;
        }

        /// <summary>
        /// Inserts a new visit from the form under a freshly generated GID, which goes into
        /// ViewState and hdGid first so a later Delete or Enter acts on it. On success the mode
        /// becomes edit, so pressing Enter again updates this record instead of inserting a copy.
        /// On failure the mode stays add, and the next attempt gets another GID.
        /// </summary>
        protected bool getAdd()
        {
            var da = new T_ALL_DA();
            var da1 = new CRMClientVisitDA();
            CRMClientVisitEntity model = new CRMClientVisitEntity();

            ViewState["GID"] = getBSNO();
            hdGid.Value = ViewState["GID"].ToString().Trim();

            model.GID = ViewState["GID"].ToString().Trim();
            model.CLIENTGID = ViewState["LINKID"].ToString().Trim();
            // Without a client link from the query string, the client GID is looked up by the
            // short name chosen in the combo.
            if (ViewState["LINKID"].ToString().Trim() == "")
            {
                model.CLIENTGID = da.GetStrSQL("gid", "select gid from crm_info_client where SHORTNAME='" + hd_comboSHORTNAME.Value.Trim().Replace("'", "''") + "'");
            }
            model.SHORTNAME = hd_comboSHORTNAME.Value.Trim();
            model.CONTACTNAME = hd_comboCONTACTNAME.Value.Trim();
            model.SALE = hd_comboSALE.Value.Trim();
            model.VISITWAY = ddlVISITWAY.Text.Trim();
            model.VISITCONTENT = tbVISITCONTENT.Text.Trim();
            // An empty date box falls back to strrq. btnEnter_Click calls this method only after
            // both dates have parsed, so that call never reaches the fallback.
            if (tbVISITDATE.Text.Trim() == "")
            {
                tbVISITDATE.Text = strrq;
            }
            model.VISITDATE = DateTime.Parse(tbVISITDATE.Text.Trim());
            model.NEXTACTION = ddlNEXTACTION.Text.Trim();
            model.NEXTCONTENT = tbNEXTCONTENT.Text.Trim();
            if (tbNEXTDATE.Text.Trim() == "")
            {
                tbNEXTDATE.Text = strrq;
            }
            model.NEXTDATE = DateTime.Parse(tbNEXTDATE.Text.Trim());
            model.CREATEUSER = strUserID;
            model.MODIFIEDUSER = strUserID;
            model.LOCKUSER = strUserID;

            int i = 0;
            // Success is judged only by a positive count returned from Add.
            i = da1.Add(model);
            if (i > 0)
            {
                ViewState["strHandleType"] = "edit";
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Maps the fields the same way getAdd does, but updates the row whose GID is already in
        /// ViewState and leaves the mode unchanged. A change to the form's fields has to be made in
        /// both methods.
        /// </summary>
        protected bool getEdit()
        {
            var da = new T_ALL_DA();
            var da1 = new CRMClientVisitDA();
            CRMClientVisitEntity model = new CRMClientVisitEntity();

            hdGid.Value = ViewState["GID"].ToString().Trim();

            model.GID = ViewState["GID"].ToString().Trim();
            model.CLIENTGID = ViewState["LINKID"].ToString().Trim();
            if (ViewState["LINKID"].ToString().Trim() == "")
            {
                model.CLIENTGID = da.GetStrSQL("gid", "select gid from crm_info_client where SHORTNAME='" + hd_comboSHORTNAME.Value.Trim().Replace("'", "''") + "'");
            }
            model.SHORTNAME = hd_comboSHORTNAME.Value.Trim();
            model.CONTACTNAME = hd_comboCONTACTNAME.Value.Trim();
            model.SALE = hd_comboSALE.Value.Trim();
            model.VISITWAY = ddlVISITWAY.Text.Trim();
            model.VISITCONTENT = tbVISITCONTENT.Text.Trim();
            if (tbVISITDATE.Text.Trim() == "")
            {
                tbVISITDATE.Text = strrq;
            }
            model.VISITDATE = DateTime.Parse(tbVISITDATE.Text.Trim());
            model.NEXTACTION = ddlNEXTACTION.Text.Trim();
            model.NEXTCONTENT = tbNEXTCONTENT.Text.Trim();
            if (tbNEXTDATE.Text.Trim() == "")
            {
                tbNEXTDATE.Text = strrq;
            }
            model.NEXTDATE = DateTime.Parse(tbNEXTDATE.Text.Trim());
            model.CREATEUSER = strUserID;
            model.MODIFIEDUSER = strUserID;
            model.LOCKUSER = strUserID;

            int i = 0;
            i = da1.Update(model);
            if (i > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks both dates before choosing insert or update from the mode in ViewState. A visit
        /// date later than the next date is rejected, while equal dates pass. For example, a visit
        /// on the 10th with a next date on the 9th shows the warning and saves nothing. Any other
        /// mode leaves saveok false and shows the error alert.
        /// </summary>
        protected void btnEnter_Click(object sender, EventArgs e)
        {
            DateTime dtVISIT, dtNEXT;
            if (!DateTime.TryParse(tbVISITDATE.Text.Trim(), out dtVISIT) || !DateTime.TryParse(tbNEXTDATE.Text.Trim(), out dtNEXT))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "key6", "<script>alert('日期格式不正确！');</script>");
            }
            else if (dtVISIT > dtNEXT)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "key3", "<script>alert('下次拜访时间不能小于本次拜访时间！');</script>");
            }
            else
            {
                bool saveok = false;

                strHandleType = ViewState["strHandleType"].ToString();
                if (strHandleType.Equals("add"))
                {
                    saveok = this.getAdd();
                }
                else if (strHandleType.Equals("edit"))
                {
                    saveok = this.getEdit();
                }
                // Add and Delete are re-enabled whether or not the save succeeded.
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                if (saveok)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "key0", "<script>alert('成功提交！');</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('出错，请重新填写！');</script>");
                }
            }
        }

        /// <summary>
        /// Clears the form into add mode without saving. Delete is disabled and the Enter image is
        /// enabled, but the inputs keep whatever enabled state they had.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            ViewState["strHandleType"] = "add";
            getnull();
            ibDel.Enabled = false;
            ibEnter.Disabled = false;
            ibAdd.Enabled = true;
        }

        /// <summary>
        /// Deletes the current record by its ViewState GID and, on success, reloads the opener
        /// window. It then loads a remaining visit of the same client, found by LINKID, into the
        /// form in edit mode. A failed delete returns early and leaves the form as it is.
        /// </summary>
        protected void btnDel_Click(object sender, EventArgs e)
        {
            var da = new CRMClientVisitDA();
            int i = 0;
            i = da.Delete(ViewState["GID"].ToString().Trim());
            if (i > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "key4", "<script>alert('删除成功！');window.opener.location.reload();</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "key5", "<script>alert('删除失败！');</script>");
                return;
            }

            ViewState["strHandleType"] = "edit";
            var da1 = new T_ALL_DA();
            // top 1 with no ordering picks any one of that client's remaining visits.
            ViewState["GID"] = da1.GetStrSQL("gid", "select top 1 gid from crm_info_client_visit where CLIENTGID='" + ViewState["LINKID"].ToString().Trim().Replace("'", "''") + "'");
            this.getnotnull();
        }

        public bool IsNumeric(string s)
        {
            bool res = true;
            try
            {
                int i = int.Parse(s);
            }
            catch
            {
                res = false;
            }
            return res;
        }
    }
}
