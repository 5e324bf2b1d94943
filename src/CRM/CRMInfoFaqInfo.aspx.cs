/*
 * Code-behind for a page where a user opens an inquiry thread about a shipment quote, and the
 * thread's participants then post follow-ups to it. On the first GET, Page_Load reads the mode
 * ("add" or "edit") and the thread GID from the query string into ViewState, fills the form and
 * sets which controls stay editable. On a postback, btnEnter_Click uses that ViewState mode to
 * call getAdd, which creates the root record, or getEdit, which appends a child record. Both write
 * a message to the other party and switch the mode to "edit". getDLInfoShipper then rebinds the
 * whole thread, and getEnabled and getEnabledEdit lock the form down to either nothing or
 * reply-only.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Collections.Generic;


namespace CalbeRo.CRM
{
    public partial class CRMInfoFaqInfo : System.Web.UI.Page
    {
        public string sSQL = string.Empty;
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        public string gvid = string.Empty;
        /// <summary>
        /// Supplies the visible and operate range codes and the per-record company or person checks
        /// that can make an existing thread read-only in Page_Load.
        /// </summary>
        RangeDA RangeDA = new RangeDA();        

        /// <summary>
        /// Session values are reread on every request, including postbacks, because getAdd, getEdit
        /// and the message text use strUserID and strShowName. Only USERID is required. The other
        /// session values stay null when missing.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Server.Transfer hands the request to the error page, and the return keeps the
                // rest of this method from running with a null strUserID.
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
            // Setup runs only on the first load; postbacks rely on the ViewState keys
            // strHandleType, GID and CREATEUSER written here, and on control state.
            if (!IsPostBack)
            {

                if (Request.QueryString["handle"] != null)
                {
                    this.ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    if (Request.QueryString["id"] != null)
                    {
                        // GID is the root thread's id; it is kept in ViewState for the server and
                        // mirrored into hdGID for client script.
                        this.ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGID.Value = this.ViewState["GID"].ToString().Trim();
                    }

                    if (Request.QueryString["LINKID"] != null && Request.QueryString["LINKID"].ToString().Trim() != "")
                    {
                        System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
                        // The LINKID query value is passed through Regex.Unescape before use, so
                        // escape sequences in it are turned into their characters.
                        hdLINKID.Value = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["LINKID"].ToString().Trim())));


                        T_ALL_DA n_da = new T_ALL_DA();
                        // Looks up the client's SHORTNAME for the linked id; doubling single
                        // quotes keeps the value inside the SQL string literal. hdISLINKID becomes
                        // "1" only when the unescaped id is non-blank.
                        hd_comboSHORTNAME.Value = n_da.GetStrSQL("SHORTNAME", "select SHORTNAME from crm_info_client where gid='" + hdLINKID.Value.Trim().Replace("'", "''") + "'");


                        hdISLINKID.Value = hdLINKID.Value.Trim() == "" ? "" : "1";
                    }
                    else
                    {
                        hd_comboSHORTNAME.Value = "";


                        hdISLINKID.Value = "";
                    }

                    // The problem-type list is bound before the switch so that the "edit" branch
                    // can select the stored PROBLEMTYPE in it.
                    getddlDataSet();

                    switch (this.ViewState["strHandleType"].ToString().Trim())
                    {
                        case "add":
                            tbPROBLEMCONTENT.Text = "";
                            tbETD.Text = "";
                            tbCNTRTOTAL.Text = "";
                            tbKGS.Text = "";
                            tbPRICE.Text = "";
                            cbISTHROUGH.Checked = false;
                            tbGOODSNAME.Text = "";

                            hd_comboPORTLOAD.Value = "";
                            hd_comboPORTDISCHARGE.Value = "";
                            hd_comboFAQREPLYMAN.Value = "";

                            T_ALL_DA n_da = new T_ALL_DA();
                            // In add mode, the loading port defaults to the PORTLOAD configured
                            // for the current company; a null company id is treated as an empty
                            // string.
                            hd_comboPORTLOAD.Value = n_da.GetStrSQL("PORTLOAD", "select PORTLOAD from subcomp_seae_def where CORPID='" + (strCompanyID ?? "").Replace("'", "''") + "'");

                            ibEnter.Disabled = false;
                            tbEnter.Disabled = false;
                            break;
                        case "edit":
                            EntityDA.CRMInfoFAQDA crminfofaq_da = new EntityDA.CRMInfoFAQDA();
                            CRMInfoFAQEntity crminfofaq_entity = new Models.CRMInfoFAQEntity();
                            // GetModel loads the root record by the GID from the query string;
                            // when it returns null, the form stays blank but is still opened for
                            // replies through getEnabledEdit.
                            crminfofaq_entity = crminfofaq_da.GetModel(this.ViewState["GID"].ToString().Trim());
                            if (crminfofaq_entity != null)
                            {
                                hd_CREATEUSER.Value = crminfofaq_entity.CREATEUSER.ToString().Trim();
                                this.ViewState["CREATEUSER"] = hd_CREATEUSER.Value;
                                ddlPROBLEMTYPE.Text = crminfofaq_entity.PROBLEMTYPE.ToString().Trim();
                                // A blank ETD is stored as 0001-01-01 by getAdd and getEdit, so
                                // any ETD whose text contains "0001" is shown as empty; otherwise
                                // it is shown as yyyy-MM-dd.
                                tbETD.Text = crminfofaq_entity.ETD.ToString().Trim().IndexOf("0001") > -1 ? "" : crminfofaq_entity.ETD.ToString("yyyy-MM-dd").Trim();
                                tbCNTRTOTAL.Text = crminfofaq_entity.CNTRTOTAL.ToString().Trim();
                                tbKGS.Text = crminfofaq_entity.KGS.ToString("F2").Trim();
                                tbPRICE.Text = crminfofaq_entity.PRICE.ToString("F2").Trim();
                                cbISTHROUGH.Checked = crminfofaq_entity.ISTHROUGH;

                                hd_comboSHORTNAME.Value = crminfofaq_entity.SHORTNAME.ToString().Trim();
                                tbGOODSNAME.Text = crminfofaq_entity.GOODSNAME.ToString().Trim();
                                hd_comboPORTLOAD.Value = crminfofaq_entity.PORTLOAD.ToString().Trim();
                                hd_comboPORTDISCHARGE.Value = crminfofaq_entity.PORTDISCHARGE.ToString().Trim();
                                hd_comboFAQREPLYMAN.Value = crminfofaq_entity.FAQREPLYMAN.ToString().Trim();

                                // ISTYPE is compared as the text "True"; a true record is fully
                                // locked with getEnabled, and any other record is opened for
                                // replies only.
                                if (crminfofaq_entity.ISTYPE.ToString().Trim() == "True")
                                {
                                    getEnabled();
                                }
                                else
                                {
                                    getEnabledEdit();
                                }
                            }
                            else
                            {
                                getEnabledEdit();
                            }

                            getDLInfoShipper();

                            // The range checks can only tighten access after the branch above:
                            // each path either leaves the form as set or calls getEnabled.
                            // VISIBLERANGE "4" adds no restriction.
                            if (this.ViewState["GID"] != null)
                            {
                                string VISIBLERANGE = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMInfoFaqList");
                                string strOPERATERANGE = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modCRMInfoFaqList");
                                string RANGE = "";
                                if (VISIBLERANGE.Trim().Equals("4"))
                                {
                                }
                                else if (VISIBLERANGE.Trim().Equals("1"))
                                {
                                    if (strOPERATERANGE.Trim().Equals("1"))
                                    {
                                        // An empty result from the company or person check means
                                        // the record is outside this user's range, so the form is
                                        // locked.
                                        RANGE = RangeDA.GetCRMInfoFaqListCompany(strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                                        if (RANGE == "")
                                        {
                                            getEnabled();
                                        }
                                    }
                                    else if (strOPERATERANGE.Trim().Equals("3"))
                                    {
                                        RANGE = RangeDA.GetCRMInfoFaqListPerson(strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                                        if (RANGE == "")
                                        {
                                            getEnabled();
                                        }
                                    }
                                }
                                else if (VISIBLERANGE.Trim().Equals("3"))
                                {
                                    if (strOPERATERANGE.Trim().Equals("3"))
                                    {
                                        RANGE = RangeDA.GetCRMInfoFaqListPerson(strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                                        if (RANGE == "")
                                        {
                                            getEnabled();
                                        }
                                    }
                                    else if (strOPERATERANGE.Trim().Equals("4"))
                                    {
                                        // With VISIBLERANGE "3" and OPERATERANGE "4", the thread
                                        // is always read-only, whatever the record holds.
                                        getEnabled();
                                    }
                                }
                            }
                            break;
                    }
                }

                // Registered on every first load, in both modes, so the client-side getonload2
                // runs after the page renders.
                this.Page.ClientScript.RegisterStartupScript(GetType(), "key", "<script>getonload2();</script>");
            }
        }


        /// <summary>
        /// Builds a record id as "CFAQ" followed by the 32 hex digits of a new GUID with its dashes
        /// removed, 36 characters in all. getAdd and getEdit call it for every new row.
        /// </summary>
        protected string getBSNO()
        {
            string newid = System.Guid.NewGuid().ToString();
            newid = newid.Replace("-", "");
            newid = "CFAQ" + newid;
            return newid;
        }


        /// <summary>
        /// Rebinds the problem-type dropdown from crm_key_code rows of one fixed KEYTYPE, skipping
        /// blank and null values; text and value are both KEYVALUE. When the query returns no
        /// DataSet, the list stays empty after Clear.
        /// </summary>
        protected void getddlDataSet()
        {
            T_ALL_DA n_da = new T_ALL_DA();

            ddlPROBLEMTYPE.Items.Clear();
            DataSet ds = n_da.GetAllSQL("select KEYVALUE from crm_key_code where KEYTYPE='询价报价问题类型' and KEYVALUE<>'' and KEYVALUE is not null");
            if (ds != null)
            {
                ddlPROBLEMTYPE.DataSource = ds.Tables[0];
                ddlPROBLEMTYPE.DataTextField = "KEYVALUE";
                ddlPROBLEMTYPE.DataValueField = "KEYVALUE";
                ddlPROBLEMTYPE.DataBind();
            }
        }


        /// <summary>
        /// Read-only mode: disables the submit controls, the refresh and add buttons, every input,
        /// the thread list and Panels 2 and 3. Panel1 and ddlPROBLEMTYPE are left as they were.
        /// </summary>
        protected void getEnabled()
        {
            ibEnter.Disabled = true;
            tbEnter.Disabled = true;
            ibFresh.Enabled = false;
            imgAdd.Disabled = true;
            hdEnabled.Value = "false";
            tbPROBLEMCONTENT.Enabled = false;
            tbETD.Enabled = false;
            tbCNTRTOTAL.Enabled = false;
            tbKGS.Enabled = false;
            tbPRICE.Enabled = false;
            cbISTHROUGH.Enabled = false;
            dlInfoShipper.Enabled = false;
            Panel2.Enabled = false;
            Panel3.Enabled = false;
        }

        /// <summary>
        /// Reply-only mode: keeps submit, refresh, the content box and Panel3 usable, and locks the
        /// problem type, the shipment fields, the thread list and Panels 1 and 2. btnEnter_Click
        /// calls it after each successful save.
        /// </summary>
        protected void getEnabledEdit()
        {
            ibEnter.Disabled = false;
            tbEnter.Disabled = false;
            ibFresh.Enabled = true;
            hdEnabled.Value = "false";
            ddlPROBLEMTYPE.Enabled = false;
            tbPROBLEMCONTENT.Enabled = true;
            tbETD.Enabled = false;
            tbCNTRTOTAL.Enabled = false;
            tbKGS.Enabled = false;
            tbPRICE.Enabled = false;
            cbISTHROUGH.Enabled = false;
            dlInfoShipper.Enabled = false;
            Panel1.Enabled = false;
            Panel2.Enabled = false;
            Panel3.Enabled = true;
        }

        /// <summary>
        /// Binds the thread: the root row, whose gid equals the ViewState GID, plus every row whose
        /// PROBLEMGID points at it, oldest first by CREATETIME. ISPROBLEM 0 is mapped to one label
        /// and any other value to the other, and CREATEUSER is replaced by that user's SHOWNAME.
        /// Nothing is bound when the GID is missing or blank.
        /// </summary>
        protected void getDLInfoShipper()
        {
            if (this.ViewState["GID"] != null && this.ViewState["GID"].ToString().Trim() != "")
            {
                T_ALL_DA n_da = new T_ALL_DA();
                string gid = this.ViewState["GID"].ToString().Trim().Replace("'", "''");
                DataSet ds = n_da.GetAllSQL("select GID,PROBLEMGID,PROBLEMTYPE,PROBLEMTITLE,PROBLEMCONTENT,(case ISPROBLEM when 0 then '回复' else '问题' end) as ISPROBLEM,ISTYPE,(select SHOWNAME from [user] where gid=crm_info_faq.CREATEUSER) as CREATEUSER,CREATETIME from crm_info_faq where gid = '" + gid + "' or PROBLEMGID = '" + gid + "' order by CREATETIME");
                dlInfoShipper.DataSource = ds;
                dlInfoShipper.DataBind();
            }
        }



        /// <summary>
        /// Creates a new thread root. Its GID replaces the ViewState GID, so later posts on this
        /// page become children of it through getEdit.
        /// </summary>
        protected bool getAdd()
        {
            EntityDA.CRMInfoFAQDA crminfofaq_da = new EntityDA.CRMInfoFAQDA();
            CRMInfoFAQEntity crminfofaq_entity = new Models.CRMInfoFAQEntity();
            T_ALL_DA n_da = new T_ALL_DA();

            this.ViewState["GID"] = getBSNO();
            crminfofaq_entity.GID = this.ViewState["GID"].ToString().Trim();
            // "#" as PROBLEMGID marks a root record; children store the root's GID instead, which
            // is what getDLInfoShipper's OR condition depends on.
            crminfofaq_entity.PROBLEMGID = "#";
            crminfofaq_entity.PROBLEMTYPE = ddlPROBLEMTYPE.Text;
            crminfofaq_entity.PROBLEMCONTENT = tbPROBLEMCONTENT.Text;
            crminfofaq_entity.ISPROBLEM = true;
            crminfofaq_entity.ISTYPE = false;
            crminfofaq_entity.CREATEUSER = strUserID;
            // DateTime.Parse throws on text that is not a date; this method has no handler for
            // that.
            crminfofaq_entity.ETD = tbETD.Text.Trim() == "" ? DateTime.Parse("0001-01-01 00:00:00") : DateTime.Parse(tbETD.Text.Trim());
            crminfofaq_entity.CNTRTOTAL = tbCNTRTOTAL.Text.Trim();
            // The value is rounded to two decimals through a string round trip: "7.126" becomes
            // "7.13", and then 7.13. Empty text gives 0. Non-numeric text makes decimal.Parse
            // throw.
            crminfofaq_entity.KGS = tbKGS.Text.Trim() == "" ? 0 : decimal.Parse(decimal.Parse(tbKGS.Text.Trim()).ToString("F2"));
            crminfofaq_entity.PRICE = tbPRICE.Text.Trim() == "" ? 0 : decimal.Parse(decimal.Parse(tbPRICE.Text.Trim()).ToString("F2"));
            crminfofaq_entity.ISTHROUGH = cbISTHROUGH.Checked;
            crminfofaq_entity.SHORTNAME = hd_comboSHORTNAME.Value.Trim();
            // CLIENTGID is looked up by SHORTNAME, so two clients sharing a short name resolve to
            // whatever single value GetStrSQL returns.
            crminfofaq_entity.CLIENTGID = n_da.GetStrSQL("gid", "select gid from crm_info_client where SHORTNAME='" + hd_comboSHORTNAME.Value.Trim().Replace("'", "''") + "'");
            crminfofaq_entity.GOODSNAME = tbGOODSNAME.Text.Trim();

            crminfofaq_entity.PORTLOAD = hd_comboPORTLOAD.Value.Trim();
            crminfofaq_entity.PORTDISCHARGE = hd_comboPORTDISCHARGE.Value.Trim();
            crminfofaq_entity.FAQREPLYMAN = hd_comboFAQREPLYMAN.Value.Trim();

            //title
            string titlecontent = "";
            // The title is assembled only from non-empty fields, each as label, value and a
            // full-width semicolon. For example, a loading port of A and an ETD of 2020-01-02 give
            // the port part, then the ETD part, then the direct-route part, which is always
            // appended.
            titlecontent += hd_comboPORTLOAD.Value.Trim() == "" ? "" : "起运港：" + hd_comboPORTLOAD.Value.Trim() + "；";
            titlecontent += hd_comboPORTDISCHARGE.Value.Trim() == "" ? "" : "目的港：" + hd_comboPORTDISCHARGE.Value.Trim() + "；";
            titlecontent += tbETD.Text.Trim() == "" ? "" : "船期：" + tbETD.Text.Trim() + "；";
            titlecontent += tbCNTRTOTAL.Text.Trim() == "" ? "" : "箱型箱量：" + tbCNTRTOTAL.Text.Trim() + "；";
            titlecontent += tbGOODSNAME.Text.Trim() == "" ? "" : "品名：" + tbGOODSNAME.Text.Trim() + "；";
            titlecontent += tbKGS.Text.Trim() == "" ? "" : "重量：" + decimal.Parse(tbKGS.Text.Trim()).ToString("F2") + "；";
            if (cbISTHROUGH.Checked)
            {
                titlecontent += "是否直达：是；";
            }
            else
            {
                titlecontent += "是否直达：否；";
            }
            crminfofaq_entity.PROBLEMTITLE = titlecontent;


            // Add's return value is treated as success only when it is greater than zero. On
            // failure, no message is sent and the mode stays "add".
            int falg = crminfofaq_da.Add(crminfofaq_entity);
            if (falg > 0)
            {
                MessageEntity messageEntity;                //消息实体
                MessageDA messageDA;                        //消息类DA
                IList<MessageEntity> messageEntityList;     //消息实体列表
                messageEntityList = new List<MessageEntity>();
                messageDA = new MessageDA();
                messageEntity = new MessageEntity();
                messageEntity.GID = Guid.NewGuid().ToString();
                messageEntity.Name = "CRMInfoFaqInfo";
                messageEntity.Description = "询价报价申请";
                messageEntity.IsRead = false;
                messageEntity.ReadCount = 0;
                messageEntity.MessageContent = strShowName + " 提交了“" + ddlPROBLEMTYPE.Text.Trim() + "”申请：询价客户“" + hd_comboSHORTNAME.Value.Trim() + "”";
                messageEntity.TaskID = this.ViewState["GID"].ToString().Trim();

                // The receiver is found by matching the selected reply person's SHOWNAME in
                // [user]. If nothing matches, the message goes out with whatever empty value
                // GetStrSQL returns.
                string receiveGID = n_da.GetStrSQL("GID", "select GID from [user] where SHOWNAME = '" + hd_comboFAQREPLYMAN.Value.Trim().Replace("'", "''") + "'");
                messageEntity.Receiver = receiveGID.Trim();

                messageEntity.TaskUrl = messageEntity.TaskUrl = "CRM/CRMInfoFaqList.aspx"; ;
                messageEntity.Type = messageDA.GetMessageType(MessageType.CRMInfoFaqInfo);
                messageEntityList.Add(messageEntity);

                if (messageEntityList.Count > 0)
                {
                    messageDA.CreateMessage(MessageType.CRMInfoFaqInfo, messageEntityList);
                }
                // Switching to "edit" makes the next submit on this page append to the thread
                // instead of creating another root.
                this.ViewState["strHandleType"] = "edit";

                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Appends a child record to the thread in ViewState GID. It always gets a fresh id from
        /// getBSNO and carries the current form values and title in the same way as getAdd.
        /// </summary>
        protected bool getEdit()
        {
            EntityDA.CRMInfoFAQDA crminfofaq_da = new EntityDA.CRMInfoFAQDA();
            CRMInfoFAQEntity crminfofaq_entity = new Models.CRMInfoFAQEntity();
            T_ALL_DA n_da = new T_ALL_DA();

            crminfofaq_entity.GID = getBSNO();
            crminfofaq_entity.PROBLEMGID = this.ViewState["GID"].ToString().Trim();
            crminfofaq_entity.PROBLEMTYPE = ddlPROBLEMTYPE.Text;
            crminfofaq_entity.PROBLEMCONTENT = tbPROBLEMCONTENT.Text;

            // CREATEUSER comes from the loaded root record or from btnEnter_Click's last
            // successful save. A missing value becomes "", so the post is then treated as a reply.
            string createUser = this.ViewState["CREATEUSER"] == null ? "" : this.ViewState["CREATEUSER"].ToString().Trim();

            bool isProblem = false;
            // A post by the thread's creator counts as a further question (ISPROBLEM true). Any
            // other user's post counts as a reply.
            if (createUser == strUserID.Trim())
            {
                isProblem = true;
            }
            else
            {
                isProblem = false;
            }

            crminfofaq_entity.ISPROBLEM = isProblem;
            crminfofaq_entity.ISTYPE = false;
            crminfofaq_entity.CREATEUSER = strUserID;
            crminfofaq_entity.ETD = tbETD.Text.Trim() == "" ? DateTime.Parse("0001-01-01 00:00:00") : DateTime.Parse(tbETD.Text.Trim());
            crminfofaq_entity.CNTRTOTAL = tbCNTRTOTAL.Text.Trim();
            crminfofaq_entity.KGS = tbKGS.Text.Trim() == "" ? 0 : decimal.Parse(decimal.Parse(tbKGS.Text.Trim()).ToString("F2"));
            crminfofaq_entity.PRICE = tbPRICE.Text.Trim() == "" ? 0 : decimal.Parse(decimal.Parse(tbPRICE.Text.Trim()).ToString("F2"));
            crminfofaq_entity.ISTHROUGH = cbISTHROUGH.Checked;
            crminfofaq_entity.SHORTNAME = hd_comboSHORTNAME.Value.Trim();
            crminfofaq_entity.CLIENTGID = n_da.GetStrSQL("gid", "select gid from crm_info_client where SHORTNAME='" + hd_comboSHORTNAME.Value.Trim().Replace("'", "''") + "'");
            crminfofaq_entity.GOODSNAME = tbGOODSNAME.Text.Trim();

            crminfofaq_entity.PORTLOAD = hd_comboPORTLOAD.Value.Trim();
            crminfofaq_entity.PORTDISCHARGE = hd_comboPORTDISCHARGE.Value.Trim();
            crminfofaq_entity.FAQREPLYMAN = hd_comboFAQREPLYMAN.Value.Trim();

            //title
            string titlecontent = "";
            titlecontent += hd_comboPORTLOAD.Value.Trim() == "" ? "" : "起运港：" + hd_comboPORTLOAD.Value.Trim() + "；";
            titlecontent += hd_comboPORTDISCHARGE.Value.Trim() == "" ? "" : "目的港：" + hd_comboPORTDISCHARGE.Value.Trim() + "；";
            titlecontent += tbETD.Text.Trim() == "" ? "" : "船期：" + tbETD.Text.Trim() + "；";
            titlecontent += tbCNTRTOTAL.Text.Trim() == "" ? "" : "箱型箱量：" + tbCNTRTOTAL.Text.Trim() + "；";
            titlecontent += tbGOODSNAME.Text.Trim() == "" ? "" : "品名：" + tbGOODSNAME.Text.Trim() + "；";
            titlecontent += tbKGS.Text.Trim() == "" ? "" : "重量：" + decimal.Parse(tbKGS.Text.Trim()).ToString("F2") + "；";
            if (cbISTHROUGH.Checked)
            {
                titlecontent += "是否直达：是；";
            }
            else
            {
                titlecontent += "是否直达：否；";
            }
            crminfofaq_entity.PROBLEMTITLE = titlecontent;


            int falg = crminfofaq_da.Add(crminfofaq_entity);
            if (falg > 0)
            {
                // Questions notify the selected reply person, found by SHOWNAME. Replies notify
                // the creator directly, because createUser already holds a user id and not a
                // display name.
                if (isProblem)
                {
                    MessageEntity messageEntity;                //消息实体
                    MessageDA messageDA;                        //消息类DA
                    IList<MessageEntity> messageEntityList;     //消息实体列表
                    messageEntityList = new List<MessageEntity>();
                    messageDA = new MessageDA();
                    messageEntity = new MessageEntity();
                    messageEntity.GID = Guid.NewGuid().ToString();
                    messageEntity.Name = "CRMInfoFaqInfo";
                    messageEntity.Description = "询价报价申请";
                    messageEntity.IsRead = false;
                    messageEntity.ReadCount = 0;
                    messageEntity.MessageContent = strShowName + " 提交了“" + ddlPROBLEMTYPE.Text.Trim() + "”申请：询价客户“" + hd_comboSHORTNAME.Value.Trim() + "”";
                    // TaskID is the root thread's GID and not the new child's id, so the message
                    // leads back to the whole thread.
                    messageEntity.TaskID = this.ViewState["GID"].ToString().Trim();

                    string receiveGID = n_da.GetStrSQL("GID", "select GID from [user] where SHOWNAME = '" + hd_comboFAQREPLYMAN.Value.Trim().Replace("'", "''") + "'");
                    messageEntity.Receiver = receiveGID.Trim();

                    messageEntity.TaskUrl = messageEntity.TaskUrl = "CRM/CRMInfoFaqList.aspx"; ;
                    messageEntity.Type = messageDA.GetMessageType(MessageType.CRMInfoFaqInfo);
                    messageEntityList.Add(messageEntity);

                    if (messageEntityList.Count > 0)
                    {
                        messageDA.CreateMessage(MessageType.CRMInfoFaqInfo, messageEntityList);
                    }
                }
                else
                {
                    MessageEntity messageEntity;                //消息实体
                    MessageDA messageDA;                        //消息类DA
                    IList<MessageEntity> messageEntityList;     //消息实体列表
                    messageEntityList = new List<MessageEntity>();
                    messageDA = new MessageDA();
                    messageEntity = new MessageEntity();
                    messageEntity.GID = Guid.NewGuid().ToString();
                    messageEntity.Name = "CRMInfoFaqInfo";
                    messageEntity.Description = "询价报价回复";
                    messageEntity.IsRead = false;
                    messageEntity.ReadCount = 0;
                    messageEntity.MessageContent = strShowName + " 回复了“" + ddlPROBLEMTYPE.Text.Trim() + "”申请：询价客户“" + hd_comboSHORTNAME.Value.Trim() + "”";
                    messageEntity.TaskID = this.ViewState["GID"].ToString().Trim();

                    string receiveGID = createUser;
                    messageEntity.Receiver = receiveGID.Trim();

                    messageEntity.TaskUrl = messageEntity.TaskUrl = "CRM/CRMInfoFaqList.aspx"; ;
                    messageEntity.Type = messageDA.GetMessageType(MessageType.CRMInfoFaqInfo);
                    messageEntityList.Add(messageEntity);

                    if (messageEntityList.Count > 0)
                    {
                        messageDA.CreateMessage(MessageType.CRMInfoFaqInfo, messageEntityList);
                    }
                }
                // The mode is already "edit" here. Setting it again leaves the next submit
                // appending as well.
                this.ViewState["strHandleType"] = "edit";

                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Dispatches on the ViewState mode. Any value other than "add" or "edit" leaves falg false
        /// and takes the error branch.
        /// </summary>
        protected void btnEnter_Click(object sender, EventArgs e)
        {
            bool falg = false;
            if (this.ViewState["strHandleType"].ToString().Trim().Equals("add"))
            {
                falg = getAdd();
            }
            else if (this.ViewState["strHandleType"].ToString().Trim().Equals("edit"))
            {
                falg = getEdit();
            }

            if (falg)
            {
                // After a successful save, the current user becomes CREATEUSER in ViewState. Any
                // later post by this user on the same page therefore goes through getEdit as a
                // question, with ISPROBLEM true.
                hd_CREATEUSER.Value = strUserID.Trim();
                this.ViewState["CREATEUSER"] = hd_CREATEUSER.Value;
                tbPROBLEMCONTENT.Text = "";

                // The form is reopened for replies, and the thread list is rebound so the new
                // record shows at once.
                getEnabledEdit();
                getDLInfoShipper();
                // Besides rerunning getonload2, reloads the window that opened this page so its
                // list picks up the new record.
                this.Page.ClientScript.RegisterStartupScript(GetType(), "key0", "<script>getonload2();window.opener.location.reload();</script>");
            }
            else
            {
                // A different script key from the success case, so the error alert is registered
                // under its own name.
                this.Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>getonload2();alert('出错，请重新填写！');</script>");
            }
        }

        /// <summary>
        /// Only rebinds the thread list, picking up posts by other users since the last bind; the
        /// form state is left unchanged.
        /// </summary>
        protected void ibFresh_Click(object sender, ImageClickEventArgs e)
        {
            getDLInfoShipper();
        }


        /// <summary>
        /// Returns true only when int.Parse accepts the text. "12" passes, while "1.5", "", null
        /// and values outside the int range all return false, because every exception is caught.
        /// </summary>
        public bool IsNumeric(string s)
        {
            bool isNumeric = true;
            try
            {
                int n1 = int.Parse(s);
            }
            catch
            {
                isNumeric = false;
            }

            return isNumeric;
        }
    }
}
