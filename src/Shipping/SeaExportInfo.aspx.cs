/*
 * Creates, copies and edits one sea-export record, keyed by a "topseae"-prefixed id kept in
 * ViewState["GID"]. On first load, Page_Load reads the session, fills the freight and service
 * lists and picks the add, addfull or edit path from the handle query value. That path copies
 * either defaults or the stored row into controls and into hidden hd_combo* fields read by
 * client-side comboboxes. A save goes through getEnter, which checks or generates the MBLNO, HBLNO
 * and CUSTNO numbers and then calls getAdd or getEdit to map the controls back onto TopSeaeEntity.
 * Container rows posted as JSON are merged into op_ctn, and the gvMidway grid edits a separate
 * list of legs for the same id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Attributes;
using CalbeRo.Log;

namespace CalbeRo.Shipping
{
    /// <summary>
    /// Each request builds a fresh instance, so state that must survive postbacks lives in
    /// ViewState (GID, strHandleType, CNTRTOTAL) and in hidden inputs (hdEnabled, hdEnter, the
    /// hd_combo* values). Instance fields such as TopSeaeEntity or strHandleType start over on
    /// every request and are filled again from those stores.
    /// </summary>
    public class SeaExportInfo : System.Web.UI.Page
    {
        /// <summary>
        /// These protected fields are bound to the controls of the page markup by matching id, so
        /// renaming a field without its control breaks the link and leaves the field null.
        /// </summary>
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected ScriptManager ScriptManager1;
        protected ImageButton ibAdd;
        protected ImageButton ibFullAdd;
        protected HtmlImage ibEnter;
        protected ImageButton ibDel;
        protected HtmlImage imgFresh;
        protected HtmlImage ibPrint;
        protected Label Label1;
        protected Label lbBSSTATUS;
        protected Label Label2;
        protected Label lbFEESTATUS;
        protected Label Label3;
        protected TextBox tbACCDATE;
        protected Label Label4;
        protected HtmlSelect ddlBLTYPE;
        protected Label lbCUSTOMERNAME;
        protected HtmlSelect ddlCUSTOMERNAME;
        protected Label Label6;
        protected HtmlSelect ddlBSSOURCE;
        protected Label Label7;
        protected HtmlSelect ddlBSSOURCEDETAIL;
        protected Label Label8;
        protected HtmlSelect ddlSALEDEPT;
        protected Label Label9;
        protected HtmlSelect ddlOP;
        protected Label Label10;
        protected HtmlSelect ddlSALE;
        protected Label Label11;
        protected HtmlSelect ddlDOC;
        protected Label Label12;
        protected HtmlSelect ddlCUSTSERVICE;
        protected Label Label13;
        /// <summary>
        /// The eight IS* checkboxes mirror the boolean service flags of the same names on
        /// TopSeaeEntity. Loading sets a box only when the stored flag's text is exactly "True",
        /// and saving copies Checked straight back into the entity.
        /// </summary>
        protected CheckBox ISFUMIGATION;
        protected CheckBox ISSTORAGE;
        protected CheckBox ISLAND;
        protected CheckBox ISCUSTOMS;
        protected CheckBox ISINSPECTION;
        protected CheckBox ISBOOKING;
        protected CheckBox ISAGENT;
        protected CheckBox ISHBLNO;
        protected Label Label60;
        protected DropDownList ddlSTLNAME;
        protected Label Label61;
        protected TextBox tbSTLDATE;
        protected Label Label17;
        protected TextBox tbORDERNO;
        protected Label Label14;
        protected TextBox tbCUSTNO;
        protected Label Label15;
        protected TextBox tbMBLNO;
        protected Label Label16;
        protected TextBox tbHBLNO;
        protected Label Label18;
        protected HtmlSelect ddlOPERATOR;
        protected Label Label19;
        protected TextBox tbOPERATORTEL;
        protected Label Label20;
        protected TextBox tbOPERATORFAX;
        protected Label Label21;
        protected TextBox tbOPERATOREMAIL;
        protected Label Label22;
        protected HtmlSelect ddlFINANCIALSTAFF;
        protected Label Label23;
        protected TextBox tbFINANCIALSTAFFTEL;
        protected Label Label24;
        protected TextBox tbFINANCIALSTAFFFAX;
        protected Label Label25;
        protected TextBox tbFINANCIALSTAFFEMAIL;
        protected Label Label26;
        protected HtmlSelect ddlSHIPPERID;
        protected TextBox tbSHIPPER;
        protected Label Label27;
        protected HtmlSelect ddlCONSIGNEEID;
        protected TextBox tbCONSIGNEE;
        protected Label Label28;
        protected HtmlSelect ddlNOTIFYPARTYID;
        protected TextBox tbNOTIFYPARTY;
        protected Label Label34;
        /// <summary>
        /// These wrapper divs are switched through their Disabled flag together with the inputs by
        /// getEnabled and getEnabledTrue, so a locked form also greys out the grid tools.
        /// </summary>
        protected HtmlGenericControl divadd;
        protected HtmlGenericControl divsave;
        protected HtmlGenericControl divdel;
        protected HtmlGenericControl divrollback;
        protected HtmlGenericControl divrefresh;
        protected HtmlGenericControl divctn;
        protected HtmlGenericControl mygrid_container_recv;
        /// <summary>
        /// This field gives the client the current record id. Page_Load copies ViewState["GID"]
        /// into it on every request that has an id, and the add, addfull and delete handlers
        /// rewrite it whenever they generate a new id.
        /// </summary>
        protected HtmlInputHidden dvOrderNumVal;
        protected HtmlInputHidden payContainer;
        /// <summary>
        /// This field carries the JSON text of the container grid posted by the browser. Page_Load
        /// passes any non-empty value to SaveRecvTopCtn, which empties the field again so that the
        /// same rows are not merged a second time on the next postback.
        /// </summary>
        protected HtmlInputHidden recvContainer;
        protected HtmlInputHidden gainContainer;
        protected Label lbYARD;
        protected HtmlSelect ddlYARD;
        protected Label lbCARRIER;
        protected HtmlSelect ddlCARRIER;
        protected Label lbFORWARDER;
        protected HtmlSelect ddlFORWARDER;
        protected Label lbCUSTOMSER;
        protected HtmlSelect ddlCUSTOMSER;
        protected Label Label33;
        protected HtmlSelect ddlPACKINGTYPE;
        protected Label lbWAREHOUSE;
        protected HtmlSelect ddlWAREHOUSE;
        protected Label Label39;
        protected HtmlSelect ddlLANE;
        protected Label lbTRUCKER;
        protected HtmlSelect ddlTRUCKER;
        protected Label Label40;
        protected HtmlSelect ddlAGENTID;
        protected TextBox tbAGENT;
        protected Label Label41;
        protected TextBox tbETD;
        protected Label Label48;
        protected TextBox tbETA;
        protected Label Label42;
        protected HtmlSelect ddlVESSEL;
        protected Label Label43;
        protected HtmlSelect ddlVOYNO;
        protected Label Label44;
        protected HtmlSelect ddlPORTLOAD;
        protected Label Label45;
        protected HtmlSelect ddlPORTDISCHARGE;
        protected Label Label46;
        protected HtmlSelect ddlDESTINATION;
        protected Label Label47;
        protected HtmlSelect ddlPLACEDELIVERY;
        protected Label Label62;
        protected HtmlSelect ddlPLA;
        protected Label Label49;
        protected TextBox tbCLOSINGDATE;
        protected Label Label50;
        protected TextBox tbCLOSEDOCDATE;
        protected Label Label51;
        protected TextBox tbINTOPORTDATE;
        protected TextBox tbMARKS;
        protected HtmlSelect ddlGOODSNAME;
        protected TextBox tbDESCRIPTION;
        protected TextBox tbNOPKGS;
        protected Label Label30;
        protected TextBox tbPKGS;
        protected HtmlSelect ddlKINDPKGS;
        protected TextBox tbGROSSWEIGHT;
        protected Label Label29;
        protected TextBox tbKGS;
        protected TextBox tbMEASUREMENT;
        protected Label Label31;
        protected TextBox tbCBM;
        protected Label Label52;
        protected TextBox tbTOTALNO;
        protected Label Label53;
        protected DropDownList ddlISSUETYPE;
        protected Label Label54;
        protected TextBox tbISSUEDATE;
        protected Label Label55;
        protected TextBox tbISSUEPLACE;
        protected Label Label56;
        protected DropDownList ddlNOBILL;
        protected Label Label57;
        protected DropDownList ddlBLFRT;
        protected Label Label58;
        protected TextBox tbBLFRT;
        protected Label Label59;
        protected DropDownList ddlSERVICE;
        protected Label Label5;
        protected TextBox tbREMARK;
        /// <summary>
        /// This partial-update panel belongs to the leg grid. Grid alerts and the edit-row script
        /// are registered against it so that they still run after an asynchronous postback.
        /// </summary>
        protected UpdatePanel UpdatePanel4;
        protected Label Label63;
        protected ImageButton ibMidway;
        protected Label Label64;
        /// <summary>
        /// This grid lists the legs attached to the current id through T_ALL_DA's TopSeaeMidway
        /// calls. Its footer row serves as the insert form and is rendered only while ShowFooter is
        /// true.
        /// </summary>
        protected GridView gvMidway;
        protected Label Label65;
        protected DropDownList ddlCARGOID;
        protected CheckBox cbISCONTAINERSOC;
        protected Label Label37;
        protected RadioButtonList rblSOURCECODE;
        protected Label Label66;
        protected TextBox tbREEFERF;
        protected Label Label67;
        protected TextBox tbTEMPSET;
        protected Label Label68;
        protected RadioButtonList rblTEMPID;
        protected Label Label69;
        protected TextBox tbDCLASS;
        protected Label Label70;
        protected TextBox tbDUNNO;
        protected Label Label32;
        protected TextBox tbDPAGE;
        protected Label Label35;
        protected TextBox tbDLABEL;
        protected Label Label36;
        protected TextBox tbLINKMAN;
        protected Label Label71;
        protected TextBox tbINSURANCEER;
        protected Label Label72;
        protected TextBox tbINSURANCENO;
        protected Label Label73;
        protected TextBox tbINAMOUT;
        protected Label Label74;
        protected TextBox tbINVNO;
        protected Label Label75;
        protected TextBox tbCONTRACTNO;
        protected Label Label38;
        protected TextBox tbPORTLOADID;
        protected Label Label76;
        protected TextBox tbPORTDISCHARGEID;
        protected Label Label77;
        protected TextBox tbPLACEDELIVERYID;
        protected Label Label78;
        protected TextBox tbDESTINATIONID;
        protected Label Label79;
        protected TextBox tbPLAID;
        protected Label Label81;
        protected TextBox tbISSUEPLACEID;
        protected Label Label80;
        protected TextBox tbVESSELID;
        /// <summary>
        /// This field is the client copy of ViewState["GID"] and is rewritten every time a new id
        /// is generated.
        /// </summary>
        protected HtmlInputHidden hdGid;
        /// <summary>
        /// This field holds the session user id, copied here by Page_Load. Most user, company, rule
        /// and leg queries below read the user from this hidden field rather than from strUserID.
        /// </summary>
        protected HtmlInputHidden hdUserID;
        /// <summary>
        /// This field mirrors the current mode, "add", "addfull" or "edit", for the client. It is
        /// rewritten whenever ViewState["strHandleType"] changes or is reread.
        /// </summary>
        protected HtmlInputHidden hdHandle;
        /// <summary>
        /// On first load this field takes the first COMPANYID linked to the user in user_company.
        /// The addfull and edit branches replace it with the loaded record's CORPID, and getAdd and
        /// getEdit save it unchanged as CORPID.
        /// </summary>
        protected HtmlInputHidden hdCOMPANYID;
        /// <summary>
        /// This field triggers a save. Page_Load calls getEnter whenever the field is non-empty,
        /// and getEnter clears it after a completed attempt so that a later plain postback does not
        /// save again.
        /// </summary>
        protected HtmlInputHidden hdEnter;
        /// <summary>
        /// Each hd_combo* hidden field carries the text value of one client-side combobox. Server
        /// code only sets and reads these strings, and the initCombo* scripts registered at the end
        /// of Page_Load build the boxes from them after every render.
        /// </summary>
        protected HtmlInputHidden hd_comboOP;
        protected HtmlInputHidden hd_comboSALE;
        protected HtmlInputHidden hd_comboDOC;
        protected HtmlInputHidden hd_comboCUSTSERVICE;
        protected HtmlInputHidden hd_comboCUSTOMERCODE;
        protected HtmlInputHidden hd_comboCUSTOMERNAME;
        protected HtmlInputHidden hd_comboSHIPPERID;
        protected HtmlInputHidden hd_comboCONSIGNEEID;
        protected HtmlInputHidden hd_comboNOTIFYPARTYID;
        protected HtmlInputHidden hd_comboAGENTID;
        protected HtmlInputHidden hd_comboYARD;
        protected HtmlInputHidden hd_comboTRUCKER;
        protected HtmlInputHidden hd_comboCARRIER;
        protected HtmlInputHidden hd_comboFORWARDER;
        protected HtmlInputHidden hd_comboCUSTOMSER;
        protected HtmlInputHidden hd_comboWAREHOUSE;
        protected HtmlInputHidden hd_comboLANE;
        protected HtmlInputHidden hd_comboVESSEL;
        protected HtmlInputHidden hd_comboVOYNO;
        protected HtmlInputHidden hd_comboPORTLOAD;
        protected HtmlInputHidden hd_comboPORTDISCHARGE;
        protected HtmlInputHidden hd_comboDESTINATION;
        protected HtmlInputHidden hd_comboPLACEDELIVERY;
        protected HtmlInputHidden hd_comboPLA;
        protected HtmlInputHidden hd_comboBLFRT;
        protected HtmlInputHidden hd_comboBLTYPE;
        protected HtmlInputHidden hd_comboSERVICE;
        protected HtmlInputHidden hd_comboPACKINGTYPE;
        protected HtmlInputHidden hd_comboGOODSNAME;
        protected HtmlInputHidden hd_comboSALEDEPT;
        protected HtmlInputHidden hd_comboBSSOURCE;
        protected HtmlInputHidden hd_comboBSSOURCE2;
        protected HtmlInputHidden hd_comboBSSOURCEDETAIL;
        protected HtmlInputHidden hd_comboOPERATORCODE;
        protected HtmlInputHidden hd_comboOPERATOR;
        protected HtmlInputHidden hd_comboFINANCIALSTAFFCODE;
        protected HtmlInputHidden hd_comboFINANCIALSTAFF;
        protected HtmlInputHidden hd_comboKINDPKGS;
        protected HtmlInputHidden hdDOCGID;
        /// <summary>
        /// This field holds the text "true" or "false", recording whether the form is editable.
        /// getEnabled and getEnabledTrue write it, and the edit branch and the range checks read it
        /// to decide whether the buttons come back on.
        /// </summary>
        protected HtmlInputHidden hdEnabled;
        /// <summary>
        /// getAdd and getEdit read the settlement name and date only from these hidden fields,
        /// never from ddlSTLNAME or tbSTLDATE. Loading fills both copies with the same text, and an
        /// empty hdSTLDATE is saved as 0001-01-01.
        /// </summary>
        protected HtmlInputHidden hdSTLNAME;
        protected HtmlInputHidden hdSTLDATE;

        /// <summary>
        /// The data-access and entity objects are fields named after their own types, so a call
        /// such as T_ALL_DA.GetStrSQL goes through this instance and not through a static member.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        MoneyConvert MoneyConvert = new MoneyConvert();
        /// <summary>
        /// This field holds the mode for the record: "add", "addfull" or "edit". On first load it
        /// comes from the handle query value, and getEnter and ibEnter_Click rebuild it from
        /// ViewState["strHandleType"] on later requests.
        /// </summary>
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;
        /// <summary>
        /// This field is the shared record buffer. The load branches fill it from
        /// SeaExportInfoDA.GetID, getAdd and getEdit write the form into it before the insert or
        /// update, and SaveRecvTopCtn reloads it only to get the MBLNO for log text.
        /// </summary>
        TopSeaeEntity TopSeaeEntity = new TopSeaeEntity();
        SeaExportInfoDA SeaExportInfoDA = new SeaExportInfoDA();
        CrmSeaeorderEntity CrmSeaeorderEntity = new CrmSeaeorderEntity();
        CrmSeaeorderDA CrmSeaeorderDA = new CrmSeaeorderDA();
        public string gvid = string.Empty;
        TopCtnDA TopCtnDA = new TopCtnDA();
        TempOpSeaeEdiEntity TempOpSeaeEdiEntity = new TempOpSeaeEdiEntity();
        TempOpSeaeEdiDA TempOpSeaeEdiDA = new TempOpSeaeEdiDA();
        TopCtnEntity TopCtnEntity = new TopCtnEntity();
        /// <summary>
        /// This field is the working copy of recvContainer.Value for the current request and is
        /// emptied once the containers have been merged.
        /// </summary>
        private string recvJSON;
        RangeDA RangeDA = new RangeDA();
        private string strSeaBSNO;
        /// <summary>
        /// This field holds the database server's current time as text, read on every load with
        /// select getdate(). The add paths take its year and month to build the accounting period.
        /// </summary>
        public string strdate;
        public string strUserID;
        /// <summary>
        /// This field holds the session COMPANYID. getEnter passes it as the owner for the
        /// refSubCompany* company attributes, and getCodeRule uses it to look up BANKSHEAD.
        /// </summary>
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        #region 加载
        /// <summary>
        /// Runs on every request before any button or grid handler. The first load builds the lists
        /// and fills the form for the chosen mode. Every request then performs a pending save
        /// signalled by hdEnter, merges any posted container JSON and registers the combobox init
        /// script again.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user id, the request is transferred to the error page, and the
            // return keeps the rest of the load from running.
            if (Session["USERID"] != null)
            {
                // The id is also copied to hdUserID because the lookups below take the user from
                // that hidden field.
                strUserID = Session["USERID"].ToString();
                hdUserID.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // A missing SHOWNAME, COMPANYID or DEPTNAME leaves its field null instead of stopping
            // the load.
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

            //日期
            strdate = T_ALL_DA.GetStrSQL("strdate", "select getdate() as strdate");

            // When the query value hdenabled is "false", the form is locked on every request that
            // carries it, and any other value unlocks it. Without the parameter, the form is
            // unlocked only on first load, and postbacks keep whatever hdEnabled already holds.
            if (Request.QueryString["hdenabled"] != null)
            {
                if (Request.QueryString["hdenabled"].ToString() == "false")
                {
                    this.hdEnabled.Value = Request.QueryString["hdenabled"].ToString();
                    getEnabled();
                }
                else
                {
                    this.hdEnabled.Value = "true";
                    getEnabledTrue();
                }
            }
            else if (!IsPostBack)
            {
                this.hdEnabled.Value = "true";
                getEnabledTrue();
            }

            // Everything up to the matching closing brace runs only on the first request for the
            // page, not on postbacks.
            if (!IsPostBack)//第一次状态加载数据
            {
                // Builds the freight-term list from the code table, skipping blank entries.
                // Assigning a DropDownList's Text a value that no item has throws
                // ArgumentOutOfRangeException, so the empty item appended last lets an empty
                // stored BLFRT be assigned safely.
                DataSet ds1 = T_ALL_DA.GetTCodeFrt();
                if (ds1 != null)
                {
                    foreach (DataRow dr1 in ds1.Tables[0].Rows)
                    {
                        if (dr1["FRT"].ToString().Trim() != "")
                        {
                            ddlBLFRT.Items.Add(new ListItem(dr1["FRT"].ToString().Trim(), dr1["FRT"].ToString().Trim()));
                        }
                    }
                }
                // The blank item goes to the end, so the first real term stays the initial
                // selection until a Text assignment below picks another.
                ddlBLFRT.Items.Add(new ListItem("", ""));

                // Fills the service list with the same pattern, non-blank code values plus a
                // trailing empty item, for the same reason.
                DataSet ds2 = T_ALL_DA.GetTCodeService();
                if (ds2 != null)
                {
                    foreach (DataRow dr2 in ds2.Tables[0].Rows)
                    {
                        if (dr2["SERVICE"].ToString().Trim() != "")
                        {
                            ddlSERVICE.Items.Add(new ListItem(dr2["SERVICE"].ToString().Trim(), dr2["SERVICE"].ToString().Trim()));
                        }
                    }
                }
                ddlSERVICE.Items.Add(new ListItem("", ""));

                // Without a handle value, none of the mode branches runs and the controls keep
                // their markup defaults. With one, the mode is kept in ViewState so that later
                // postbacks and getEnter know it.
                if (Request.QueryString["handle"] != null)
                {
                    // The handle is stored raw in ViewState but trimmed for strHandleType and
                    // hdHandle, and the switch below compares the trimmed copy.
                    this.ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    strHandleType = this.ViewState["strHandleType"].ToString().Trim();
                    this.hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();

                    // The id names the record to edit or, in addfull mode, the record to copy
                    // from. When the id is absent, a fixed literal id is used, and the add branch
                    // replaces that id straight away with a generated one.
                    if (Request.QueryString["id"] != null)
                    {
                        this.ViewState["GID"] = Request.QueryString["id"].ToString();
                        this.hdGid.Value = this.ViewState["GID"].ToString().Trim();
                    }
                    else
                    {
                        this.ViewState["GID"] = "topseaee6a7d3ebfc694ab8a1357ec1a929a6df";
                        this.hdGid.Value = this.ViewState["GID"].ToString().Trim();
                    }

                    // Takes the first company row linked to the user. When no row exists or the
                    // query yields no DataSet, hdCOMPANYID is left empty, and the default-port and
                    // freight lookups below then run with an empty company id.
                    DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, "select COMPANYID from user_company where USERID='" + this.hdUserID.Value.Trim() + "'");
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            this.hdCOMPANYID.Value = ds.Tables[0].Rows[0]["COMPANYID"].ToString().Trim();
                        }
                        else
                        {
                            this.hdCOMPANYID.Value = "";
                        }
                    }
                    else
                    {
                        this.hdCOMPANYID.Value = "";
                    }

                    // Only "add", "addfull" and "edit" are handled; any other handle leaves the
                    // form unfilled.
                    switch (strHandleType)
                    {

                        // A new record gets a fresh id at once, so leg rows can be attached to
                        // that id before the main row exists. Every field is then reset to its
                        // default, so nothing carries over from the markup or from an earlier
                        // record.
                        case "add"://添加
                            //获取业务编号
                            this.ViewState["GID"] = getBSNO();
                            this.hdGid.Value = this.ViewState["GID"].ToString().Trim();
                            lbBSSTATUS.Text = "未锁定";
                            lbFEESTATUS.Text = "未锁定";

                            // The accounting period is the year, a dash and the month without zero
                            // padding, so month 3 gives "<year>-3". getCodeRule later appends
                            // "-01" to this text to parse it as a date.
                            tbACCDATE.Text = System.DateTime.Parse(strdate).Year.ToString().Trim() + "-" + System.DateTime.Parse(strdate).Month.ToString().Trim();
                            tbETD.Text = "";
                            tbCLOSINGDATE.Text = "";
                            tbETA.Text = "";
                            tbISSUEDATE.Text = "";
                            tbCLOSEDOCDATE.Text = "";

                            tbINTOPORTDATE.Text = "";

                            // Quantities start as "0" instead of blank. getAdd treats a blank box
                            // and "0" alike for PKGS, KGS and CBM, saving zero.
                            tbPKGS.Text = "0";
                            tbKGS.Text = "0";
                            tbCBM.Text = "0";

                            tbINAMOUT.Text = "0";
                            // The default business-source literal is kept as the combo value and
                            // saved as BSSOURCE by getAdd.
                            hd_comboBSSOURCE.Value = "自揽货";

                            // OP and DOC both default to the current user's SHOWNAME, found by the
                            // GID in hdUserID, and are empty when no user row matches.
                            hd_comboOP.Value = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + this.hdUserID.Value.Trim() + "'");
                            hd_comboDOC.Value = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + this.hdUserID.Value.Trim() + "'"); ;

                            hd_comboKINDPKGS.Value = "PKGS";

                            // Binds the leg grid for the new id, which normally has no legs yet,
                            // so the grid is cleared.
                            gvMidwayBind();

                            tbMBLNO.Text = "";
                            tbHBLNO.Text = "";
                            tbCUSTNO.Text = "";

                            // The party, routing and cargo combos are cleared here, together with
                            // their free-text boxes.
                            hd_comboCUSTOMERNAME.Value = "";

                            hd_comboSHIPPERID.Value = "";
                            hd_comboCONSIGNEEID.Value = "";
                            hd_comboNOTIFYPARTYID.Value = "";
                            tbSHIPPER.Text = "";
                            tbCONSIGNEE.Text = "";
                            tbNOTIFYPARTY.Text = "";

                            hd_comboAGENTID.Value = "";
                            tbAGENT.Text = "";
                            hd_comboYARD.Value = "";
                            hd_comboTRUCKER.Value = "";
                            hd_comboVESSEL.Value = "";
                            hd_comboVOYNO.Value = "";


                            // The default port of loading and its id come from the
                            // subcomp_seae_def row of the company. The row is found through a
                            // non-deleted company with the GID in hdCOMPANYID.
                            tbPORTLOADID.Text = T_ALL_DA.GetStrSQL("PORTLOADID", "select PORTLOADID from subcomp_seae_def where CORPID=(select GID from company where GID='" + this.hdCOMPANYID.Value.Trim() + "' and ISDELETED=0)");
                            hd_comboPORTLOAD.Value = T_ALL_DA.GetStrSQL("PORTLOAD", "select PORTLOAD from subcomp_seae_def where CORPID=(select GID from company where GID='" + this.hdCOMPANYID.Value.Trim() + "' and ISDELETED=0)");
                            tbPORTDISCHARGEID.Text = "";
                            hd_comboPORTDISCHARGE.Value = "";
                            tbPLACEDELIVERYID.Text = "";
                            hd_comboPLACEDELIVERY.Value = "";
                            tbDESTINATIONID.Text = "";
                            hd_comboDESTINATION.Value = "";

                            tbISSUEPLACE.Text = "";
                            tbBLFRT.Text = "";

                            // New records start with the marks text "N/M", the only non-empty
                            // default among the cargo description fields.
                            tbMARKS.Text = "N/M";
                            tbNOPKGS.Text = "";
                            tbDESCRIPTION.Text = "";
                            hd_comboGOODSNAME.Value = "";

                            tbGROSSWEIGHT.Text = "";
                            tbMEASUREMENT.Text = "";
                            tbTOTALNO.Text = "";


                            hd_comboCUSTSERVICE.Value = "";
                            hd_comboLANE.Value = "";
                            hd_comboSALE.Value = "";
                            hd_comboCARRIER.Value = "";
                            hd_comboFORWARDER.Value = "";
                            hd_comboCUSTOMSER.Value = "";

                            tbINVNO.Text = "";

                            tbDCLASS.Text = "";
                            tbDUNNO.Text = "";
                            tbREEFERF.Text = "";

                            // Each radio or drop-down default must be the value of an existing
                            // item, because assigning SelectedValue that no item has throws
                            // ArgumentOutOfRangeException.
                            rblTEMPID.SelectedValue = "C";

                            cbISCONTAINERSOC.Checked = false;

                            rblSOURCECODE.SelectedValue = "1";

                            tbDPAGE.Text = "";
                            tbDLABEL.Text = "";

                            tbLINKMAN.Text = "";

                            tbVESSELID.Text = "";
                            tbISSUEPLACEID.Text = "";
                            tbTEMPSET.Text = "";


                            hd_comboBSSOURCEDETAIL.Value = "";
                            tbCONTRACTNO.Text = "";
                            tbORDERNO.Text = "";

                            tbINSURANCEER.Text = "";
                            tbINSURANCENO.Text = "";
                            ISFUMIGATION.Checked = false;
                            ISSTORAGE.Checked = false;
                            ISLAND.Checked = false;
                            ISCUSTOMS.Checked = false;
                            ISBOOKING.Checked = false;
                            ISINSPECTION.Checked = false;
                            ISAGENT.Checked = false;
                            ISHBLNO.Checked = false;

                            hd_comboPACKINGTYPE.Value = "";
                            hd_comboWAREHOUSE.Value = "";
                            hd_comboSALEDEPT.Value = "";

                            // These literals set the default bill type, issue type, number of
                            // originals and cargo type. The bill type goes through a hidden combo
                            // value, and the other three must exist as items of their lists.
                            hd_comboBLTYPE.Value = "整箱";
                            ddlISSUETYPE.SelectedValue = "正本";
                            ddlNOBILL.SelectedValue = "3";
                            ddlCARGOID.SelectedValue = "S";

                            ddlSTLNAME.Text = "";
                            tbSTLDATE.Text = "";
                            hdSTLNAME.Value = "";
                            hdSTLDATE.Value = "";


                            this.hd_comboOPERATOR.Value = "";
                            this.tbOPERATORTEL.Text = "";
                            this.tbOPERATORFAX.Text = "";
                            this.tbOPERATOREMAIL.Text = "";
                            this.hd_comboFINANCIALSTAFF.Value = "";
                            this.tbFINANCIALSTAFFTEL.Text = "";
                            this.tbFINANCIALSTAFFFAX.Text = "";
                            this.tbFINANCIALSTAFFEMAIL.Text = "";
                            this.hd_comboOPERATORCODE.Value = "";
                            this.hd_comboFINANCIALSTAFFCODE.Value = "";

                            tbREMARK.Text = "";

                            // The default freight term and service also come from
                            // subcomp_seae_def. Both Text assignments need the value to exist in
                            // the lists built above, which is why each list ends with an empty
                            // item.
                            ddlBLFRT.Text = T_ALL_DA.GetStrSQL("BLFRT", "select BLFRT from subcomp_seae_def where CORPID=(select GID from company where GID='" + this.hdCOMPANYID.Value.Trim() + "' and ISDELETED=0)");
                            ddlSERVICE.Text = T_ALL_DA.GetStrSQL("SERVICE", "select SERVICE from subcomp_seae_def where CORPID=(select GID from company where GID='" + this.hdCOMPANYID.Value.Trim() + "' and ISDELETED=0)");

                            // The freight place follows the term. "FREIGHT PREPAID" shows the port
                            // of loading, "FREIGHT COLLECT" shows the port of discharge, which is
                            // still blank for a new record, and any other term leaves the place
                            // empty.
                            if (ddlBLFRT.Text.Trim() == "FREIGHT PREPAID")
                            {
                                tbBLFRT.Text = hd_comboPORTLOAD.Value;
                            }
                            else if (ddlBLFRT.Text.Trim() == "FREIGHT COLLECT")
                            {
                                tbBLFRT.Text = hd_comboPORTDISCHARGE.Value;
                            }

                            // Delete and the two add buttons stay off until the record is saved.
                            // getEnter and ibEnter_Click turn them on after a successful save.
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            ibFullAdd.Enabled = false;

                            break;
                        // Copy mode loads the record named by the id and copies nearly all of its
                        // fields. It then blanks HBLNO and CUSTNO and switches to a new id, so
                        // saving inserts a second record instead of changing the source.
                        case "addfull":
                            lbBSSTATUS.Text = "未锁定";
                            lbFEESTATUS.Text = "未锁定";

                            // The flags are cleared first, so a source record that is not found
                            // shows them all unchecked.
                            this.ISFUMIGATION.Checked = false;
                            this.ISSTORAGE.Checked = false;
                            this.ISLAND.Checked = false;
                            this.ISCUSTOMS.Checked = false;
                            this.ISBOOKING.Checked = false;
                            this.ISINSPECTION.Checked = false;
                            this.ISAGENT.Checked = false;
                            this.ISHBLNO.Checked = false;

                            // A result whose BSNO is null means no record matched the id. Nothing
                            // is then copied and the id is not replaced, so the form keeps the
                            // defaults set above.
                            TopSeaeEntity = SeaExportInfoDA.GetID(this.ViewState["GID"].ToString().Trim());
                            if (TopSeaeEntity.BSNO != null)
                            {

                                // Only the exact text "True" checks a box; any other text leaves
                                // it unchecked from the reset above.
                                if (TopSeaeEntity.ISFUMIGATION.ToString().Trim() == "True")
                                {
                                    this.ISFUMIGATION.Checked = true;
                                }

                                if (TopSeaeEntity.ISSTORAGE.ToString().Trim() == "True")
                                {
                                    this.ISSTORAGE.Checked = true;
                                }

                                if (TopSeaeEntity.ISLAND.ToString().Trim() == "True")
                                {
                                    this.ISLAND.Checked = true;
                                }

                                if (TopSeaeEntity.ISCUSTOMS.ToString().Trim() == "True")
                                {
                                    this.ISCUSTOMS.Checked = true;
                                }

                                if (TopSeaeEntity.ISINSPECTION.ToString().Trim() == "True")
                                {
                                    this.ISINSPECTION.Checked = true;
                                }

                                if (TopSeaeEntity.ISBOOKING.ToString().Trim() == "True")
                                {
                                    this.ISBOOKING.Checked = true;
                                }

                                if (TopSeaeEntity.ISAGENT.ToString().Trim() == "True")
                                {
                                    this.ISAGENT.Checked = true;
                                }

                                if (TopSeaeEntity.ISHBLNO.ToString().Trim() == "True")
                                {
                                    this.ISHBLNO.Checked = true;
                                }

                                // A BSSTATUS whose text is "False" shows "未锁定", and anything else
                                // shows "锁定". getAdd later turns these label texts back into
                                // booleans, so the two literals must stay identical everywhere
                                // they are used.
                                if (TopSeaeEntity.BSSTATUS.ToString().Trim() == "False")
                                {
                                    lbBSSTATUS.Text = "未锁定";
                                }
                                else
                                {
                                    lbBSSTATUS.Text = "锁定";
                                }

                                if (TopSeaeEntity.FEESTATUS.ToString().Trim() == "False")
                                {
                                    lbFEESTATUS.Text = "未锁定";
                                }
                                else
                                {
                                    lbFEESTATUS.Text = "锁定";
                                }

                                //会计期间
                                tbACCDATE.Text = System.DateTime.Parse(strdate).Year.ToString().Trim() + "-" + System.DateTime.Parse(strdate).Month.ToString().Trim();

                                tbMBLNO.Text = TopSeaeEntity.MBLNO.ToString().Trim();

                                tbHBLNO.Text = TopSeaeEntity.HBLNO.ToString().Trim();
                                tbCUSTNO.Text = TopSeaeEntity.CUSTNO.ToString().Trim();

                                hd_comboCUSTOMERNAME.Value = TopSeaeEntity.CUSTOMERNAME.ToString().Trim();
                                hd_comboBLTYPE.Value = TopSeaeEntity.BLTYPE.ToString().Trim();
                                hd_comboSHIPPERID.Value = TopSeaeEntity.SHIPPERID.ToString().Trim();
                                hd_comboCONSIGNEEID.Value = TopSeaeEntity.CONSIGNEEID.ToString().Trim();
                                hd_comboNOTIFYPARTYID.Value = TopSeaeEntity.NOTIFYPARTYID.ToString().Trim();

                                tbSHIPPER.Text = TopSeaeEntity.SHIPPER.ToString().Trim();
                                tbCONSIGNEE.Text = TopSeaeEntity.CONSIGNEE.ToString().Trim();
                                tbNOTIFYPARTY.Text = TopSeaeEntity.NOTIFYPARTY.ToString().Trim();
                                hd_comboAGENTID.Value = TopSeaeEntity.AGENTID.ToString().Trim();
                                tbAGENT.Text = TopSeaeEntity.AGENT.ToString().Trim();
                                hd_comboYARD.Value = TopSeaeEntity.YARD.ToString().Trim();
                                hd_comboTRUCKER.Value = TopSeaeEntity.TRUCKER.ToString().Trim();
                                hd_comboVESSEL.Value = TopSeaeEntity.VESSEL.ToString().Trim();
                                hd_comboVOYNO.Value = TopSeaeEntity.VOYNO.ToString().Trim();

                                // A DateTime that was never set prints with the year 0001, so any
                                // date whose text contains "0001" is shown blank. On save, getAdd
                                // and getEdit skip empty date boxes and leave the entity property
                                // as it was.
                                if (TopSeaeEntity.ETD.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbETD.Text = "";
                                }
                                else
                                {
                                    tbETD.Text = TopSeaeEntity.ETD.ToString("yyyy-MM-dd").Trim();
                                }

                                if (TopSeaeEntity.CLOSINGDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbCLOSINGDATE.Text = "";
                                }
                                else
                                {
                                    // The closing dates keep hours and minutes, while ETD, ETA and
                                    // the issue date are shown as dates only. The format chosen
                                    // here is what DateTime.Parse reads back on save.
                                    tbCLOSINGDATE.Text = TopSeaeEntity.CLOSINGDATE.ToString("yyyy-MM-dd HH:mm").Trim();
                                }

                                if (TopSeaeEntity.ETA.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbETA.Text = "";
                                }
                                else
                                {
                                    tbETA.Text = TopSeaeEntity.ETA.ToString("yyyy-MM-dd").Trim();
                                }

                                if (TopSeaeEntity.ISSUEDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbISSUEDATE.Text = "";
                                }
                                else
                                {
                                    tbISSUEDATE.Text = TopSeaeEntity.ISSUEDATE.ToString("yyyy-MM-dd").Trim();
                                }

                                if (TopSeaeEntity.CLOSEDOCDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbCLOSEDOCDATE.Text = "";
                                }
                                else
                                {
                                    tbCLOSEDOCDATE.Text = TopSeaeEntity.CLOSEDOCDATE.ToString("yyyy-MM-dd HH:mm").Trim();
                                }

                                if (TopSeaeEntity.INTOPORTDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbINTOPORTDATE.Text = "";
                                }
                                else
                                {
                                    tbINTOPORTDATE.Text = TopSeaeEntity.INTOPORTDATE.ToString("yyyy-MM-dd HH:mm").Trim();
                                }

                                tbPLAID.Text = TopSeaeEntity.PlACERECEIPTID.ToString().Trim();
                                hd_comboPLA.Value = TopSeaeEntity.PlACERECEIPT.ToString().Trim();

                                tbPORTLOADID.Text = TopSeaeEntity.PORTLOADID.ToString().Trim();
                                hd_comboPORTLOAD.Value = TopSeaeEntity.PORTLOAD.ToString().Trim();
                                tbPORTDISCHARGEID.Text = TopSeaeEntity.PORTDISCHARGEID.ToString().Trim();
                                hd_comboPORTDISCHARGE.Value = TopSeaeEntity.PORTDISCHARGE.ToString().Trim();
                                tbPLACEDELIVERYID.Text = TopSeaeEntity.PLACEDELIVERYID.ToString().Trim();
                                hd_comboPLACEDELIVERY.Value = TopSeaeEntity.PLACEDELIVERY.ToString().Trim();
                                tbDESTINATIONID.Text = TopSeaeEntity.DESTINATIONID.ToString().Trim();
                                hd_comboDESTINATION.Value = TopSeaeEntity.DESTINATION.ToString().Trim();
                                // NOBILL and ISSUETYPE are selected by Text, so the stored values
                                // must be items of those lists or the assignment throws.
                                ddlNOBILL.Text = TopSeaeEntity.NOBILL.ToString().Trim();
                                ddlISSUETYPE.Text = TopSeaeEntity.ISSUETYPE.ToString().Trim();
                                tbISSUEPLACE.Text = TopSeaeEntity.ISSUEPLACE.ToString().Trim();
                                tbMARKS.Text = TopSeaeEntity.MARKS.ToString().Trim();
                                tbNOPKGS.Text = TopSeaeEntity.NOPKGS.ToString().Trim();
                                tbDESCRIPTION.Text = TopSeaeEntity.DESCRIPTION.ToString().Trim();
                                hd_comboGOODSNAME.Value = TopSeaeEntity.GOODSNAME.ToString().Trim();
                                tbGROSSWEIGHT.Text = TopSeaeEntity.GROSSWEIGHT.ToString().Trim();
                                tbMEASUREMENT.Text = TopSeaeEntity.MEASUREMENT.ToString().Trim();
                                tbPKGS.Text = TopSeaeEntity.PKGS.ToString().Trim();
                                hd_comboKINDPKGS.Value = TopSeaeEntity.KINDPKGS.ToString().Trim();
                                // Weight and volume are shown with two decimals through "F2", so a
                                // stored 1234.5 appears as 1234.50.
                                tbKGS.Text = TopSeaeEntity.KGS.ToString("F2").Trim();
                                tbCBM.Text = TopSeaeEntity.CBM.ToString("F2").Trim();
                                tbTOTALNO.Text = TopSeaeEntity.TOTALNO.ToString().Trim();
                                hd_comboOP.Value = TopSeaeEntity.OP.ToString().Trim();
                                hd_comboCUSTSERVICE.Value = TopSeaeEntity.CUSTSERVICE.ToString().Trim();
                                hd_comboLANE.Value = TopSeaeEntity.LANE.ToString().Trim();
                                hd_comboSALE.Value = TopSeaeEntity.SALE.ToString().Trim();
                                hd_comboCARRIER.Value = TopSeaeEntity.CARRIER.ToString().Trim();
                                hd_comboFORWARDER.Value = TopSeaeEntity.FORWARDER.ToString().Trim();
                                hd_comboCUSTOMSER.Value = TopSeaeEntity.CUSTOMSER.ToString().Trim();
                                tbINVNO.Text = TopSeaeEntity.INVNO.ToString().Trim();
                                // CARGOID, TEMPID and SOURCECODE are chosen by SelectedValue from
                                // the stored text. Each stored value must exist among the list
                                // items, or the assignment throws ArgumentOutOfRangeException.
                                this.ddlCARGOID.SelectedValue = TopSeaeEntity.CARGOID.ToString().Trim();
                                tbDCLASS.Text = TopSeaeEntity.DCLASS.ToString().Trim();
                                tbDUNNO.Text = TopSeaeEntity.DUNNO.ToString().Trim();
                                tbREEFERF.Text = TopSeaeEntity.REEFERF.ToString().Trim();
                                rblTEMPID.SelectedValue = TopSeaeEntity.TEMPID.ToString().Trim();
                                cbISCONTAINERSOC.Checked = TopSeaeEntity.ISCONTAINERSOC;
                                rblSOURCECODE.SelectedValue = TopSeaeEntity.SOURCECODE.ToString().Trim();
                                tbDPAGE.Text = TopSeaeEntity.DPAGE.ToString().Trim();
                                tbDLABEL.Text = TopSeaeEntity.DLABEL.ToString().Trim();
                                tbLINKMAN.Text = TopSeaeEntity.LINKMAN.ToString().Trim();
                                tbVESSELID.Text = TopSeaeEntity.VESSELID.ToString().Trim();
                                tbISSUEPLACEID.Text = TopSeaeEntity.ISSUEPLACEID.ToString().Trim();
                                tbTEMPSET.Text = TopSeaeEntity.TEMPSET.ToString().Trim();
                                hd_comboBSSOURCE.Value = TopSeaeEntity.BSSOURCE.ToString().Trim();
                                hd_comboBSSOURCEDETAIL.Value = TopSeaeEntity.BSSOURCEDETAIL.ToString().Trim();
                                tbCONTRACTNO.Text = TopSeaeEntity.CONTRACTNO.ToString().Trim();
                                tbORDERNO.Text = TopSeaeEntity.ORDERNO.ToString().Trim();
                                tbINSURANCEER.Text = TopSeaeEntity.INSURANCEER.ToString().Trim();
                                tbINSURANCENO.Text = TopSeaeEntity.INSURANCENO.ToString().Trim();
                                tbINAMOUT.Text = TopSeaeEntity.INAMOUT.ToString().Trim();
                                tbREMARK.Text = TopSeaeEntity.REMARK.ToString().Trim();

                                hd_comboDOC.Value = TopSeaeEntity.DOC.ToString().Trim();
                                hd_comboPACKINGTYPE.Value = TopSeaeEntity.PACKINGTYPE.ToString().Trim();
                                hd_comboWAREHOUSE.Value = TopSeaeEntity.WAREHOUSE.ToString().Trim();
                                hd_comboSALEDEPT.Value = TopSeaeEntity.SALEDEPT.ToString().Trim();

                                // The settlement name and date fill both the visible controls and
                                // the hidden copies that getAdd and getEdit actually save.
                                ddlSTLNAME.Text = TopSeaeEntity.STLNAME.ToString().Trim();
                                hdSTLNAME.Value = TopSeaeEntity.STLNAME.ToString().Trim();
                                if (TopSeaeEntity.STLDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbSTLDATE.Text = "";
                                    hdSTLDATE.Value = "";
                                }
                                else
                                {
                                    tbSTLDATE.Text = TopSeaeEntity.STLDATE.ToString("yyyy-MM-dd").Trim();
                                    hdSTLDATE.Value = TopSeaeEntity.STLDATE.ToString("yyyy-MM-dd").Trim();
                                }


                                this.hd_comboOPERATOR.Value = TopSeaeEntity.OPERATOR.ToString().Trim();
                                this.tbOPERATORTEL.Text = TopSeaeEntity.OPERATORTEL.ToString().Trim();
                                this.tbOPERATORFAX.Text = TopSeaeEntity.OPERATORFAX.ToString().Trim();
                                this.tbOPERATOREMAIL.Text = TopSeaeEntity.OPERATOREMAIL.ToString().Trim();
                                this.hd_comboFINANCIALSTAFF.Value = TopSeaeEntity.FINANCIALSTAFF.ToString().Trim();
                                this.tbFINANCIALSTAFFTEL.Text = TopSeaeEntity.FINANCIALSTAFFTEL.ToString().Trim();
                                this.tbFINANCIALSTAFFFAX.Text = TopSeaeEntity.FINANCIALSTAFFFAX.ToString().Trim();
                                this.tbFINANCIALSTAFFEMAIL.Text = TopSeaeEntity.FINANCIALSTAFFEMAIL.ToString().Trim();
                                this.hd_comboOPERATORCODE.Value = TopSeaeEntity.OPERATORCODE.ToString().Trim();
                                this.hd_comboFINANCIALSTAFFCODE.Value = TopSeaeEntity.FINANCIALSTAFFCODE.ToString().Trim();

                                // The copy keeps the source record's company instead of the user's
                                // first company found above.
                                this.hdCOMPANYID.Value = TopSeaeEntity.CORPID.ToString().Trim();

                                // The freight place is loaded from PAYABLEAT when the term is
                                // "FREIGHT COLLECT" or the long payable-at clause, and from
                                // PREPARDAT otherwise. This matches how getAdd and getEdit split
                                // tbBLFRT on save.
                                ddlBLFRT.Text = TopSeaeEntity.BLFRT.ToString().Trim();
                                if (TopSeaeEntity.BLFRT.ToString().Trim().Equals("FREIGHT PAYABLE BY CARGO PARTNER AG AT VIENNA (CONTACT NO.R)") || TopSeaeEntity.BLFRT.ToString().Trim().Equals("FREIGHT COLLECT"))
                                {
                                    tbBLFRT.Text = TopSeaeEntity.PAYABLEAT.ToString().Trim();
                                }
                                else
                                {
                                    tbBLFRT.Text = TopSeaeEntity.PREPARDAT.ToString().Trim();
                                }

                                ddlSERVICE.Text = TopSeaeEntity.SERVICE.ToString().Trim();

                                // For the plain prepaid and collect terms, the stored place is
                                // then replaced with the copied port of loading or discharge. The
                                // stored value is therefore shown only for the other terms.
                                if (ddlBLFRT.Text.Trim() == "FREIGHT PREPAID")
                                {
                                    tbBLFRT.Text = hd_comboPORTLOAD.Value;
                                }
                                else if (ddlBLFRT.Text.Trim() == "FREIGHT COLLECT")
                                {
                                    tbBLFRT.Text = hd_comboPORTDISCHARGE.Value;
                                }

                                // HBLNO and CUSTNO must be unique, so they are cleared here.
                                // getEnter generates fresh ones from the code rules when the copy
                                // is saved.
                                tbHBLNO.Text = "";
                                tbCUSTNO.Text = "";
                                // The grid is bound while GID still holds the source id, so the
                                // source record's legs are displayed. The new id is set just after
                                // this, and later grid actions address the new record.
                                gvMidwayBind();

                                //获取业务编号
                                this.ViewState["GID"] = getBSNO();
                                // From here on, hdGid and ViewState hold the new id for the copy,
                                // and the source id is no longer kept.
                                this.hdGid.Value = this.ViewState["GID"].ToString().Trim();

                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;
                                ibFullAdd.Enabled = false;

                            }
                            break;
                        // Edit mode loads the stored record into the form. Unlike addfull, it
                        // keeps the stored accounting period and numbers, then applies status
                        // colours and permissions.
                        case "edit"://修改
                            this.ISFUMIGATION.Checked = false;
                            this.ISSTORAGE.Checked = false;
                            this.ISLAND.Checked = false;
                            this.ISCUSTOMS.Checked = false;
                            this.ISINSPECTION.Checked = false;
                            this.ISBOOKING.Checked = false;
                            this.ISAGENT.Checked = false;
                            this.ISHBLNO.Checked = false;

                            // A BSNO that is null means no record was found. The form then stays
                            // blank apart from the cleared flags, and only the button state below
                            // is applied.
                            TopSeaeEntity = SeaExportInfoDA.GetID(this.ViewState["GID"].ToString().Trim());
                            if (TopSeaeEntity.BSNO != null)
                            {

                                if (TopSeaeEntity.ISFUMIGATION.ToString().Trim() == "True")
                                {
                                    this.ISFUMIGATION.Checked = true;
                                }

                                if (TopSeaeEntity.ISSTORAGE.ToString().Trim() == "True")
                                {
                                    this.ISSTORAGE.Checked = true;
                                }

                                if (TopSeaeEntity.ISLAND.ToString().Trim() == "True")
                                {
                                    this.ISLAND.Checked = true;
                                }

                                if (TopSeaeEntity.ISCUSTOMS.ToString().Trim() == "True")
                                {
                                    this.ISCUSTOMS.Checked = true;
                                }

                                if (TopSeaeEntity.ISINSPECTION.ToString().Trim() == "True")
                                {
                                    this.ISINSPECTION.Checked = true;
                                }

                                if (TopSeaeEntity.ISBOOKING.ToString().Trim() == "True")
                                {
                                    this.ISBOOKING.Checked = true;
                                }

                                if (TopSeaeEntity.ISAGENT.ToString().Trim() == "True")
                                {
                                    this.ISAGENT.Checked = true;
                                }

                                if (TopSeaeEntity.ISHBLNO.ToString().Trim() == "True")
                                {
                                    this.ISHBLNO.Checked = true;
                                }

                                // The lock labels use the same two literals as addfull, and getAdd
                                // depends on them.
                                if (TopSeaeEntity.BSSTATUS.ToString().Trim() == "False")
                                {
                                    this.lbBSSTATUS.Text = "未锁定";
                                }
                                else
                                {
                                    this.lbBSSTATUS.Text = "锁定";
                                }

                                if (TopSeaeEntity.FEESTATUS.ToString().Trim() == "False")
                                {
                                    this.lbFEESTATUS.Text = "未锁定";
                                }
                                else
                                {
                                    this.lbFEESTATUS.Text = "锁定";
                                }

                                //会计期间
                                this.tbACCDATE.Text = TopSeaeEntity.ACCDATE.ToString().Trim();
                                this.tbMBLNO.Text = TopSeaeEntity.MBLNO.ToString().Trim();
                                this.tbHBLNO.Text = TopSeaeEntity.HBLNO.ToString().Trim();
                                // After each number box is filled, the matching code rule sets its
                                // Enabled state. When the rule is in use, ISALLOWEDITS decides
                                // whether the user may type over the generated number.
                                getCodeRuleEnabled("分提单号", "HBLNO");
                                this.tbCUSTNO.Text = TopSeaeEntity.CUSTNO.ToString().Trim();
                                getCodeRuleEnabled("委托编号", "CUSTNO");

                                // A locked form must keep both boxes read-only, so this undoes any
                                // enabling done by the rule checks just above.
                                if (this.hdEnabled.Value == "false")
                                {
                                    this.tbHBLNO.Enabled = false;
                                    this.tbCUSTNO.Enabled = false;
                                }

                                hd_comboCUSTOMERNAME.Value = TopSeaeEntity.CUSTOMERNAME.ToString().Trim();
                                hd_comboBLTYPE.Value = TopSeaeEntity.BLTYPE.ToString().Trim();
                                hd_comboSHIPPERID.Value = TopSeaeEntity.SHIPPERID.ToString().Trim();
                                hd_comboCONSIGNEEID.Value = TopSeaeEntity.CONSIGNEEID.ToString().Trim();
                                hd_comboNOTIFYPARTYID.Value = TopSeaeEntity.NOTIFYPARTYID.ToString().Trim();

                                tbSHIPPER.Text = TopSeaeEntity.SHIPPER.ToString().Trim();
                                tbCONSIGNEE.Text = TopSeaeEntity.CONSIGNEE.ToString().Trim();
                                tbNOTIFYPARTY.Text = TopSeaeEntity.NOTIFYPARTY.ToString().Trim();
                                hd_comboAGENTID.Value = TopSeaeEntity.AGENTID.ToString().Trim();
                                tbAGENT.Text = TopSeaeEntity.AGENT.ToString().Trim();
                                hd_comboYARD.Value = TopSeaeEntity.YARD.ToString().Trim();
                                hd_comboTRUCKER.Value = TopSeaeEntity.TRUCKER.ToString().Trim();
                                hd_comboVESSEL.Value = TopSeaeEntity.VESSEL.ToString().Trim();
                                hd_comboVOYNO.Value = TopSeaeEntity.VOYNO.ToString().Trim();

                                if (TopSeaeEntity.ETD.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbETD.Text = "";
                                }
                                else
                                {
                                    tbETD.Text = TopSeaeEntity.ETD.ToString("yyyy-MM-dd").Trim();
                                }

                                if (TopSeaeEntity.CLOSINGDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbCLOSINGDATE.Text = "";
                                }
                                else
                                {
                                    tbCLOSINGDATE.Text = TopSeaeEntity.CLOSINGDATE.ToString("yyyy-MM-dd HH:mm").Trim();
                                }

                                if (TopSeaeEntity.ETA.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbETA.Text = "";
                                }
                                else
                                {
                                    tbETA.Text = TopSeaeEntity.ETA.ToString("yyyy-MM-dd").Trim();
                                }

                                if (TopSeaeEntity.ISSUEDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbISSUEDATE.Text = "";
                                }
                                else
                                {
                                    tbISSUEDATE.Text = TopSeaeEntity.ISSUEDATE.ToString("yyyy-MM-dd").Trim();
                                }

                                if (TopSeaeEntity.CLOSEDOCDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbCLOSEDOCDATE.Text = "";
                                }
                                else
                                {
                                    tbCLOSEDOCDATE.Text = TopSeaeEntity.CLOSEDOCDATE.ToString("yyyy-MM-dd HH:mm").Trim();
                                }

                                if (TopSeaeEntity.INTOPORTDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbINTOPORTDATE.Text = "";
                                }
                                else
                                {
                                    tbINTOPORTDATE.Text = TopSeaeEntity.INTOPORTDATE.ToString("yyyy-MM-dd HH:mm").Trim();
                                }
                                tbPLAID.Text = TopSeaeEntity.PlACERECEIPTID.ToString().Trim();
                                hd_comboPLA.Value = TopSeaeEntity.PlACERECEIPT.ToString().Trim();
                                tbPORTLOADID.Text = TopSeaeEntity.PORTLOADID.ToString().Trim();
                                hd_comboPORTLOAD.Value = TopSeaeEntity.PORTLOAD.ToString().Trim();
                                tbPORTDISCHARGEID.Text = TopSeaeEntity.PORTDISCHARGEID.ToString().Trim();
                                hd_comboPORTDISCHARGE.Value = TopSeaeEntity.PORTDISCHARGE.ToString().Trim();
                                tbPLACEDELIVERYID.Text = TopSeaeEntity.PLACEDELIVERYID.ToString().Trim();
                                hd_comboPLACEDELIVERY.Value = TopSeaeEntity.PLACEDELIVERY.ToString().Trim();
                                tbDESTINATIONID.Text = TopSeaeEntity.DESTINATIONID.ToString().Trim();
                                hd_comboDESTINATION.Value = TopSeaeEntity.DESTINATION.ToString().Trim();
                                ddlNOBILL.Text = TopSeaeEntity.NOBILL.ToString().Trim();
                                ddlISSUETYPE.Text = TopSeaeEntity.ISSUETYPE.ToString().Trim();
                                tbISSUEPLACE.Text = TopSeaeEntity.ISSUEPLACE.ToString().Trim();

                                // Unlike addfull, edit shows the stored freight place for every
                                // term and does not replace it with a port.
                                ddlBLFRT.Text = TopSeaeEntity.BLFRT.ToString().Trim();
                                if (TopSeaeEntity.BLFRT.ToString().Trim().Equals("FREIGHT PAYABLE BY CARGO PARTNER AG AT VIENNA (CONTACT NO.R)") || TopSeaeEntity.BLFRT.ToString().Trim().Equals("FREIGHT COLLECT"))
                                {
                                    tbBLFRT.Text = TopSeaeEntity.PAYABLEAT.ToString().Trim();
                                }
                                else
                                {
                                    tbBLFRT.Text = TopSeaeEntity.PREPARDAT.ToString().Trim();
                                }
                                ddlSERVICE.Text = TopSeaeEntity.SERVICE.ToString().Trim();
                                tbMARKS.Text = TopSeaeEntity.MARKS.ToString().Trim();
                                tbNOPKGS.Text = TopSeaeEntity.NOPKGS.ToString().Trim();
                                tbDESCRIPTION.Text = TopSeaeEntity.DESCRIPTION.ToString().Trim();
                                hd_comboGOODSNAME.Value = TopSeaeEntity.GOODSNAME.ToString().Trim();
                                tbGROSSWEIGHT.Text = TopSeaeEntity.GROSSWEIGHT.ToString().Trim();
                                tbMEASUREMENT.Text = TopSeaeEntity.MEASUREMENT.ToString().Trim();
                                tbPKGS.Text = TopSeaeEntity.PKGS.ToString().Trim();
                                hd_comboKINDPKGS.Value = TopSeaeEntity.KINDPKGS.ToString().Trim();
                                tbKGS.Text = TopSeaeEntity.KGS.ToString("F2").Trim();
                                tbCBM.Text = TopSeaeEntity.CBM.ToString("F2").Trim();
                                tbTOTALNO.Text = TopSeaeEntity.TOTALNO.ToString().Trim();
                                hd_comboOP.Value = TopSeaeEntity.OP.ToString().Trim();
                                hd_comboCUSTSERVICE.Value = TopSeaeEntity.CUSTSERVICE.ToString().Trim();
                                hd_comboLANE.Value = TopSeaeEntity.LANE.ToString().Trim();
                                hd_comboSALE.Value = TopSeaeEntity.SALE.ToString().Trim();
                                hd_comboCARRIER.Value = TopSeaeEntity.CARRIER.ToString().Trim();
                                hd_comboFORWARDER.Value = TopSeaeEntity.FORWARDER.ToString().Trim();
                                hd_comboCUSTOMSER.Value = TopSeaeEntity.CUSTOMSER.ToString().Trim();
                                tbINVNO.Text = TopSeaeEntity.INVNO.ToString().Trim();
                                ddlCARGOID.SelectedValue = TopSeaeEntity.CARGOID.ToString().Trim();
                                tbDCLASS.Text = TopSeaeEntity.DCLASS.ToString().Trim();
                                tbDUNNO.Text = TopSeaeEntity.DUNNO.ToString().Trim();
                                tbREEFERF.Text = TopSeaeEntity.REEFERF.ToString().Trim();
                                rblTEMPID.SelectedValue = TopSeaeEntity.TEMPID.ToString().Trim();
                                cbISCONTAINERSOC.Checked = TopSeaeEntity.ISCONTAINERSOC;
                                rblSOURCECODE.SelectedValue = TopSeaeEntity.SOURCECODE.ToString().Trim();
                                tbDPAGE.Text = TopSeaeEntity.DPAGE.ToString().Trim();
                                tbDLABEL.Text = TopSeaeEntity.DLABEL.ToString().Trim();
                                tbLINKMAN.Text = TopSeaeEntity.LINKMAN.ToString().Trim();
                                tbVESSELID.Text = TopSeaeEntity.VESSELID.ToString().Trim();
                                tbISSUEPLACEID.Text = TopSeaeEntity.ISSUEPLACEID.ToString().Trim();
                                tbTEMPSET.Text = TopSeaeEntity.TEMPSET.ToString().Trim();
                                hd_comboBSSOURCE.Value = TopSeaeEntity.BSSOURCE.ToString().Trim();
                                hd_comboBSSOURCEDETAIL.Value = TopSeaeEntity.BSSOURCEDETAIL.ToString().Trim();
                                tbCONTRACTNO.Text = TopSeaeEntity.CONTRACTNO.ToString().Trim();
                                tbORDERNO.Text = TopSeaeEntity.ORDERNO.ToString().Trim();
                                tbINSURANCEER.Text = TopSeaeEntity.INSURANCEER.ToString().Trim();
                                tbINSURANCENO.Text = TopSeaeEntity.INSURANCENO.ToString().Trim();
                                tbINAMOUT.Text = TopSeaeEntity.INAMOUT.ToString().Trim();

                                tbREMARK.Text = TopSeaeEntity.REMARK.ToString().Trim();
                                hd_comboDOC.Value = TopSeaeEntity.DOC.ToString().Trim();
                                hd_comboPACKINGTYPE.Value = TopSeaeEntity.PACKINGTYPE.ToString().Trim();
                                hd_comboWAREHOUSE.Value = TopSeaeEntity.WAREHOUSE.ToString().Trim();
                                hd_comboSALEDEPT.Value = TopSeaeEntity.SALEDEPT.ToString().Trim();

                                ddlSTLNAME.Text = TopSeaeEntity.STLNAME.ToString().Trim();
                                hdSTLNAME.Value = TopSeaeEntity.STLNAME.ToString().Trim();
                                if (TopSeaeEntity.STLDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbSTLDATE.Text = "";
                                    hdSTLDATE.Value = "";
                                }
                                else
                                {
                                    tbSTLDATE.Text = TopSeaeEntity.STLDATE.ToString("yyyy-MM-dd").Trim();
                                    hdSTLDATE.Value = TopSeaeEntity.STLDATE.ToString("yyyy-MM-dd").Trim();
                                }


                                this.hd_comboOPERATOR.Value = TopSeaeEntity.OPERATOR.ToString().Trim();
                                this.tbOPERATORTEL.Text = TopSeaeEntity.OPERATORTEL.ToString().Trim();
                                this.tbOPERATORFAX.Text = TopSeaeEntity.OPERATORFAX.ToString().Trim();
                                this.tbOPERATOREMAIL.Text = TopSeaeEntity.OPERATOREMAIL.ToString().Trim();
                                this.hd_comboFINANCIALSTAFF.Value = TopSeaeEntity.FINANCIALSTAFF.ToString().Trim();
                                this.tbFINANCIALSTAFFTEL.Text = TopSeaeEntity.FINANCIALSTAFFTEL.ToString().Trim();
                                this.tbFINANCIALSTAFFFAX.Text = TopSeaeEntity.FINANCIALSTAFFFAX.ToString().Trim();
                                this.tbFINANCIALSTAFFEMAIL.Text = TopSeaeEntity.FINANCIALSTAFFEMAIL.ToString().Trim();
                                this.hd_comboOPERATORCODE.Value = TopSeaeEntity.OPERATORCODE.ToString().Trim();
                                this.hd_comboFINANCIALSTAFFCODE.Value = TopSeaeEntity.FINANCIALSTAFFCODE.ToString().Trim();

                                this.hdCOMPANYID.Value = TopSeaeEntity.CORPID.ToString().Trim();
                                // Binds the legs of the loaded record.
                                gvMidwayBind();

                                // GetTCodeBsstatus returns three comma-separated integers, which
                                // are passed to Color.FromArgb(int, int, int). That overload takes
                                // them as red, green and blue whatever the variable names say, so
                                // "255,200,0" gives red 255, green 200 and blue 0. Each part must
                                // lie between 0 and 255, or FromArgb throws ArgumentException.
                                string sRESULT = T_ALL_DA.GetTCodeBsstatus("海运出口", TopSeaeEntity.BSSTATUS);

                                int iA = 0;
                                int iR = 0;
                                int iG = 0;
                                int iFind1 = 0;
                                int iFind2 = 0;

                                if (sRESULT != "" && sRESULT != null)
                                {
                                    // IndexOf finds the first comma and LastIndexOf the last one,
                                    // so the middle number is the text between them. Text with
                                    // fewer than two commas makes the Substring or the Int32.Parse
                                    // calls throw.
                                    iFind1 = sRESULT.IndexOf(",");
                                    iFind2 = sRESULT.LastIndexOf(",");
                                    iA = Int32.Parse(sRESULT.Substring(0, iFind1));
                                    iR = Int32.Parse(sRESULT.Substring(iFind1 + 1, iFind2 - iFind1 - 1));
                                    iG = Int32.Parse(sRESULT.Substring(iFind2 + 1, sRESULT.Length - iFind2 - 1));
                                    lbBSSTATUS.BackColor = System.Drawing.Color.FromArgb(iA, iR, iG);
                                }

                                // The fee colour is looked up by the label's displayed text, not
                                // by the stored FEESTATUS flag.
                                sRESULT = T_ALL_DA.GetTCodeFeeColor(lbFEESTATUS.Text.Trim());
                                if (sRESULT != "" && sRESULT != null)
                                {
                                    iFind1 = sRESULT.IndexOf(",");
                                    iFind2 = sRESULT.LastIndexOf(",");
                                    iA = Int32.Parse(sRESULT.Substring(0, iFind1));
                                    iR = Int32.Parse(sRESULT.Substring(iFind1 + 1, iFind2 - iFind1 - 1));
                                    iG = Int32.Parse(sRESULT.Substring(iFind2 + 1, sRESULT.Length - iFind2 - 1));
                                    lbFEESTATUS.BackColor = System.Drawing.Color.FromArgb(iA, iR, iG);
                                }

                            }
                            // The buttons come back on only in an unlocked form, and this also
                            // happens when no record was found.
                            if (this.hdEnabled.Value == "true")
                            {
                                this.ibDel.Enabled = true;
                                this.ibAdd.Enabled = true;
                                this.ibFullAdd.Enabled = true;
                            }
                            break;
                    }
                }

                // Applies the permission check in edit mode only, and only when the user's visible
                // range and operate range for modOrderManagement differ. Operate range "0" changes
                // nothing, and "4" always locks the form. Ranges "1" to "3" lock it unless
                // GetOrderManagementCompany, GetOrderManagementDEPT or GetOrderManagementPerson
                // returns a non-empty result for this record.
                if (this.hdEnabled.Value == "true")
                {
                    if (strHandleType.Trim() == "edit")
                    {
                        string sVISIBLERANGE = RangeDA.GetVISIBLERANGE(this.hdUserID.Value.Trim(), "modOrderManagement");
                        string sOPERATERANGE = RangeDA.GetOPERATERANGE(this.hdUserID.Value.Trim(), "modOrderManagement");
                        string sResult = "";
                        // Equal ranges skip the whole check and leave the form as the edit branch
                        // set it.
                        if (sVISIBLERANGE.Trim() != sOPERATERANGE.Trim())
                        {
                            if (sOPERATERANGE.Trim().Equals("0"))//全操作
                            {

                            }
                            else if (sOPERATERANGE.Trim().Equals("1"))
                            {
                                sResult = RangeDA.GetOrderManagementCompany(this.hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                                if (sResult == "")
                                {
                                    getEnabled();
                                }

                                // Even when the range check has locked the record, the two add
                                // buttons are switched back on so the user can still start a new
                                // record.
                                ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                            }
                            else if (sOPERATERANGE.Trim().Equals("2"))
                            {
                                sResult = RangeDA.GetOrderManagementDEPT(this.hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                                if (sResult == "")
                                {
                                    getEnabled();
                                }

                                ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                            }
                            else if (sOPERATERANGE.Trim().Equals("3"))
                            {
                                sResult = RangeDA.GetOrderManagementPerson(this.hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                                if (sResult == "")
                                {
                                    getEnabled();
                                }

                                ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                            }
                            else if (sOPERATERANGE.Trim().Equals("4"))//不能操作
                            {
                                // Range "4" locks the form without any record lookup, and the add
                                // buttons stay off.
                                getEnabled();
                            }
                        }
                    }
                    else
                    {
                        // In an unlocked form, the add and addfull modes, and a missing handle,
                        // always end fully editable.
                        getEnabledTrue();
                    }
                }
            } // 以上，是第一次加载数据

            // From here on the code runs on every request, postbacks included.
            this.recvJSON = "";
            this.recvJSON = this.recvContainer.Value.Trim();

            if (this.ViewState["GID"] != null)
            {

                // A pending save signalled through hdEnter runs before the posted container JSON
                // is merged, so the main record is written before its containers are updated.
                if (hdEnter.Value != "")
                {
                    getEnter();
                }

                if (this.ViewState["GID"].ToString().Trim().Equals(""))
                {
                    strSeaBSNO = this.ViewState["GID"].ToString().Trim();
                    dvOrderNumVal.Value = this.ViewState["GID"].ToString().Trim();
                }
                else
                {
                    strSeaBSNO = this.ViewState["GID"].ToString().Trim();
                    dvOrderNumVal.Value = this.ViewState["GID"].ToString().Trim();
                }

                // Container changes arrive as JSON in recvContainer. SaveRecvTopCtn updates,
                // inserts and totals the containers, then clears the field.
                if (!this.recvJSON.Trim().Equals(""))
                {

                    JsonTopCtnGroupEntity tempEntity = GetPostEntity(this.recvJSON);
                    List<JsonTopCtnEntity> tempEntities = new List<JsonTopCtnEntity>();
                    tempEntities = tempEntity.JsonTopCtnEntities;
                    SaveRecvTopCtn(tempEntity);
                    this.recvJSON = "";
                }

            }

            #region 初始化ComboBox
            // The script is registered on every request because the client comboboxes are rebuilt
            // from the hd_combo* values each time the page renders. RegisterStartupScript emits a
            // given type and key only once, so the fixed key "key0" keeps the script from
            // appearing twice.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboOP();initComboSALE();initComboDOC();initComboCUSTSERVICE();initComboCUSTOMERNAME();initComboSHIPPERID();initComboCONSIGNEEID();initComboNOTIFYPARTYID();initComboAGENTID();initComboGOODSNAME();initComboYARD();initComboCARRIER();initComboFORWARDER();initComboCUSTOMSER();initComboWAREHOUSE();initComboLANE();initComboVESSEL();initComboPORTLOAD();initComboPORTDISCHARGE();initComboDESTINATION();initComboPLACEDELIVERY();initComboPACKINGTYPE();initComboKINDPKGS();initComboBSSOURCE();initComboOPERATOR();initComboFINANCIALSTAFF();initComboSALEDEPT();initComboTRUCKER();initcomboPLA();initComboBLTYPE();</script>");
            #endregion
        }
        #endregion

        #region //锁定时icon转换
        /// <summary>
        /// Locks the form. Every save, delete, print and grid control and every editable input is
        /// turned off, and "false" is recorded in hdEnabled so that later requests and the edit
        /// branch know the form is locked.
        /// </summary>
        protected void getEnabled()
        {
            this.ibAdd.Enabled = false;
            this.ibFullAdd.Enabled = false;
            this.ibEnter.Disabled = true;
            this.imgFresh.Disabled = true;
            this.ibDel.Enabled = false;
            this.ibPrint.Disabled = true;

            this.hdEnabled.Value = "false";

            this.tbACCDATE.Enabled = false;

            this.ISFUMIGATION.Enabled = false;
            this.ISSTORAGE.Enabled = false;
            this.ISLAND.Enabled = false;
            this.ISCUSTOMS.Enabled = false;
            this.ISINSPECTION.Enabled = false;
            this.ISBOOKING.Enabled = false;
            this.ISAGENT.Enabled = false;
            this.ISHBLNO.Enabled = false;

            this.tbSTLDATE.Enabled = false;
            this.tbMBLNO.Enabled = false;
            // The code-rule checks run before the explicit disables below, so HBLNO and CUSTNO end
            // up read-only whatever ISALLOWEDITS says.
            this.getCodeRuleEnabled("分提单号", "HBLNO");
            this.getCodeRuleEnabled("委托编号", "CUSTNO");
            this.tbCUSTNO.Enabled = false;
            this.tbHBLNO.Enabled = false;
            this.tbORDERNO.Enabled = false;

            this.tbOPERATORTEL.Enabled = false;
            this.tbOPERATORFAX.Enabled = false;
            this.tbOPERATOREMAIL.Enabled = false;
            this.tbFINANCIALSTAFFTEL.Enabled = false;
            this.tbFINANCIALSTAFFFAX.Enabled = false;
            this.tbFINANCIALSTAFFEMAIL.Enabled = false;

            this.tbSHIPPER.Enabled = false;
            this.tbCONSIGNEE.Enabled = false;
            this.tbNOTIFYPARTY.Enabled = false;

            this.divadd.Disabled = true;
            this.divsave.Disabled = true;
            this.divdel.Disabled = true;
            this.divrollback.Disabled = true;
            this.divrefresh.Disabled = true;
            this.divctn.Disabled = true;

            this.mygrid_container_recv.Disabled = true;

            this.tbAGENT.Enabled = false;
            this.tbETD.Enabled = false;
            this.tbETA.Enabled = false;
            this.tbCLOSINGDATE.Enabled = false;
            this.tbCLOSEDOCDATE.Enabled = false;

            this.tbINTOPORTDATE.Enabled = false;
            this.tbMARKS.Enabled = false;
            this.tbDESCRIPTION.Enabled = false;
            this.tbNOPKGS.Enabled = false;
            this.tbPKGS.Enabled = false;
            this.tbGROSSWEIGHT.Enabled = false;
            this.tbKGS.Enabled = false;
            this.tbMEASUREMENT.Enabled = false;
            this.tbCBM.Enabled = false;
            this.tbTOTALNO.Enabled = false;
            this.ddlISSUETYPE.Enabled = false;
            this.tbISSUEDATE.Enabled = false;
            this.tbISSUEPLACE.Enabled = false;
            this.ddlNOBILL.Enabled = false;
            this.ddlBLFRT.Enabled = false;
            this.tbBLFRT.Enabled = false;
            this.ddlSERVICE.Enabled = false;
            this.ibMidway.Enabled = false;

            this.gvMidway.Enabled = false;
            this.ddlCARGOID.Enabled = false;
            this.tbREEFERF.Enabled = false;
            this.rblTEMPID.Enabled = false;
            this.cbISCONTAINERSOC.Enabled = false;
            this.rblSOURCECODE.Enabled = false;
            this.tbDPAGE.Enabled = false;
            this.tbDLABEL.Enabled = false;
            this.tbLINKMAN.Enabled = false;
            this.tbVESSELID.Enabled = false;
            this.tbISSUEPLACEID.Enabled = false;
            this.tbTEMPSET.Enabled = false;
            this.tbDCLASS.Enabled = false;
            this.tbDUNNO.Enabled = false;
            this.tbINSURANCEER.Enabled = false;
            this.tbINSURANCENO.Enabled = false;

            this.tbINAMOUT.Enabled = false;
            this.tbINVNO.Enabled = false;
            this.tbCONTRACTNO.Enabled = false;
            this.tbPORTLOADID.Enabled = false;

            this.tbPORTDISCHARGEID.Enabled = false;
            this.tbPLACEDELIVERYID.Enabled = false;
            this.tbDESTINATIONID.Enabled = false;

            this.tbPLAID.Enabled = false;
            this.tbREMARK.Enabled = false;

        }
        #endregion

        #region //解锁时icon转换
        /// <summary>
        /// Unlocks the form, reversing getEnabled control by control, and records "true" in
        /// hdEnabled.
        /// </summary>
        protected void getEnabledTrue()
        {
            this.ibAdd.Enabled = true;
            this.ibFullAdd.Enabled = true;
            this.ibEnter.Disabled = false;
            this.imgFresh.Disabled = false;
            this.ibDel.Enabled = true;
            this.ibPrint.Disabled = false;

            this.hdEnabled.Value = "true";

            this.tbACCDATE.Enabled = true;

            this.ISFUMIGATION.Enabled = true;
            this.ISSTORAGE.Enabled = true;
            this.ISLAND.Enabled = true;
            this.ISCUSTOMS.Enabled = true;
            this.ISINSPECTION.Enabled = true;
            this.ISBOOKING.Enabled = true;
            this.ISAGENT.Enabled = true;
            this.ISHBLNO.Enabled = true;

            this.tbMBLNO.Enabled = true;
            this.tbCUSTNO.Enabled = true;
            this.tbHBLNO.Enabled = true;
            // Here the rule checks run after the boxes were enabled. An active rule whose
            // ISALLOWEDITS is not "True" therefore turns HBLNO or CUSTNO back to read-only.
            this.getCodeRuleEnabled("分提单号", "HBLNO");
            this.getCodeRuleEnabled("委托编号", "CUSTNO");
            this.tbORDERNO.Enabled = true;

            this.tbOPERATORTEL.Enabled = true;
            this.tbOPERATORFAX.Enabled = true;
            this.tbOPERATOREMAIL.Enabled = true;
            this.tbFINANCIALSTAFFTEL.Enabled = true;
            this.tbFINANCIALSTAFFFAX.Enabled = true;
            this.tbFINANCIALSTAFFEMAIL.Enabled = true;

            this.tbSHIPPER.Enabled = true;
            this.tbCONSIGNEE.Enabled = true;
            this.tbNOTIFYPARTY.Enabled = true;

            this.divadd.Disabled = false;
            this.divsave.Disabled = false;
            this.divdel.Disabled = false;
            this.divrollback.Disabled = false;
            this.divrefresh.Disabled = false;
            this.divctn.Disabled = false;

            this.mygrid_container_recv.Disabled = false;

            this.tbAGENT.Enabled = true;
            this.tbETD.Enabled = true;
            this.tbETA.Enabled = true;
            this.tbCLOSINGDATE.Enabled = true;
            this.tbCLOSEDOCDATE.Enabled = true;

            this.tbINTOPORTDATE.Enabled = true;
            this.tbMARKS.Enabled = true;
            this.tbDESCRIPTION.Enabled = true;
            this.tbNOPKGS.Enabled = true;
            this.tbPKGS.Enabled = true;
            this.tbGROSSWEIGHT.Enabled = true;
            this.tbKGS.Enabled = true;
            this.tbMEASUREMENT.Enabled = true;
            this.tbCBM.Enabled = true;
            this.tbTOTALNO.Enabled = true;
            this.ddlISSUETYPE.Enabled = true;
            this.tbISSUEDATE.Enabled = true;
            this.tbISSUEPLACE.Enabled = true;
            this.ddlNOBILL.Enabled = true;
            this.ddlBLFRT.Enabled = true;
            this.tbBLFRT.Enabled = true;
            this.ddlSERVICE.Enabled = true;
            this.ibMidway.Enabled = true;

            this.gvMidway.Enabled = true;
            this.ddlCARGOID.Enabled = true;
            this.tbREEFERF.Enabled = true;
            this.rblTEMPID.Enabled = true;
            this.cbISCONTAINERSOC.Enabled = true;
            this.rblSOURCECODE.Enabled = true;
            this.tbDPAGE.Enabled = true;
            this.tbDLABEL.Enabled = true;
            this.tbLINKMAN.Enabled = true;
            this.tbVESSELID.Enabled = true;
            this.tbISSUEPLACEID.Enabled = true;
            this.tbTEMPSET.Enabled = true;
            this.tbDCLASS.Enabled = true;
            this.tbDUNNO.Enabled = true;
            this.tbINSURANCEER.Enabled = true;
            this.tbINSURANCENO.Enabled = true;

            this.tbINAMOUT.Enabled = true;
            this.tbINVNO.Enabled = true;
            this.tbCONTRACTNO.Enabled = true;
            this.tbPORTLOADID.Enabled = true;

            this.tbPORTDISCHARGEID.Enabled = true;
            this.tbPLACEDELIVERYID.Enabled = true;
            this.tbDESTINATIONID.Enabled = true;

            this.tbPLAID.Enabled = true;
            this.tbREMARK.Enabled = true;
        }
        #endregion

        #region CheckCodeRuleEnabled
        /// <summary>
        /// Sets whether tbHBLNO or tbCUSTNO may be edited, using the first RULETYPE 1 row of
        /// code_rule with the given RULENAME. Nothing changes when no row exists, when ISSTARTUSING
        /// is not "True", or when strfield is neither "HBLNO" nor "CUSTNO". Otherwise ISALLOWEDITS
        /// "True" enables the box, and any other value disables it.
        /// </summary>
        protected void getCodeRuleEnabled(string strRULENAME, string strfield)
        {
            DataSet z1 = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim() + "' and RULETYPE=1");
            if (z1 != null)
            {
                if (z1.Tables[0].Rows.Count > 0)
                {
                    if (z1.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        if (strfield == "HBLNO")
                        {
                            if (z1.Tables[0].Rows[0]["ISALLOWEDITS"].ToString().Trim().Equals("True"))
                            {
                                this.tbHBLNO.Enabled = true;
                            }
                            else
                            {
                                this.tbHBLNO.Enabled = false;
                            }
                        }
                        else if (strfield == "CUSTNO")
                        {
                            if (z1.Tables[0].Rows[0]["ISALLOWEDITS"].ToString().Trim().Equals("True"))
                            {
                                this.tbCUSTNO.Enabled = true;
                            }
                            else
                            {
                                this.tbCUSTNO.Enabled = false;
                            }
                        }

                    }
                }

            }
        }
        #endregion

        #region 编码规则_
        /// <summary>
        /// Generates the next value of the op_seae column strfield under the named code rule. The
        /// result joins the session company's BANKSHEAD, RULECONTENT with 《COMPANY》 and 《DEPT》
        /// filled in, a date part, and a sequence number one above the largest existing value with
        /// that prefix, zero-padded to RULENOLENGTH. It returns "" when the rule is missing or not
        /// in use, or when its date source is blank.
        /// </summary>
        protected string getCodeRule(string strRULENAME, string strfield)
        {
            string strDATE = "";
            string strRULECONTENT = "";
            // This local strCompanyID receives the company CODENAME for 《COMPANY》. The BANKSHEAD
            // query below uses this.strCompanyID, the session field, instead.
            string strCompanyID = "";
            string strDeptID = "";
            string sRESULTNO = "";
            int iLength = 0;
            int iResult = 0;
            string sRESULT = "";

            DataSet z = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim() + "' and RULETYPE=1");
            if (z != null)
            {
                if (z.Tables[0].Rows.Count > 0)
                {
                    if (z.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // Also applies the rule's edit permission to the target box before the
                        // number is built.
                        getCodeRuleEnabled(strRULENAME, strfield);

                        // The date source depends on RULEDATE. "业务日期" takes tbETD, "会计期间" takes
                        // the accounting period with "-01" appended, and "自然月份" takes the database
                        // server's current time. Any other RULEDATE leaves the date part empty.
                        if (z.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            // Without an ETD no number can be built yet, and the caller receives
                            // "".
                            if (this.tbETD.Text.Trim() == "")
                            {
                                return "";
                            }
                            DateTime gino = System.Convert.ToDateTime(this.tbETD.Text.Trim());

                            // When ISCLEAREDINEARLY is "True", the month follows the year. The
                            // prefix then changes every month, so the prefix search below finds
                            // nothing and numbering restarts at 1. Otherwise only the year is
                            // used, and numbering runs through the whole year. RULEYEAR "4" gives
                            // yyyy, "2" gives yy, and any other value leaves the date part empty.
                            if (z.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (z.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDATE = gino.ToString("yyyy") + gino.ToString("MM");
                                }
                                else if (z.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDATE = gino.ToString("yy") + gino.ToString("MM");
                                }

                            }
                            else
                            {
                                if (z.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDATE = gino.ToString("yyyy");
                                }
                                else if (z.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDATE = gino.ToString("yy");
                                }

                            }

                        }
                        else if (z.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                        {
                            if (this.tbACCDATE.Text.Trim() == "")
                            {
                                return "";
                            }

                            // Appending "-01" turns the period text "<year>-3" into a parseable
                            // date, the first day of that month.
                            DateTime gino = System.Convert.ToDateTime(this.tbACCDATE.Text.Trim() + "-01");

                            if (z.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (z.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDATE = gino.ToString("yyyy") + gino.ToString("MM");
                                }
                                else if (z.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDATE = gino.ToString("yy") + gino.ToString("MM");
                                }

                            }
                            else
                            {
                                if (z.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDATE = gino.ToString("yyyy");
                                }
                                else if (z.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDATE = gino.ToString("yy");
                                }
                            }

                        }
                        else if (z.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {

                            // The date here comes from the database server's clock, not the web
                            // server's.
                            DateTime gino = System.Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));

                            if (z.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (z.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDATE = gino.ToString("yyyy") + gino.ToString("MM");
                                }
                                else if (z.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDATE = gino.ToString("yy") + gino.ToString("MM");
                                }

                            }
                            else
                            {
                                if (z.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDATE = gino.ToString("yyyy");
                                }
                                else if (z.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDATE = gino.ToString("yy");
                                }
                            }
                        }

                        // ISCOMPANY and ISDEPT use the user's first linked company. Its CODENAME
                        // fills 《COMPANY》, and the DEPTNO of a sys_dept row whose LINKID is that
                        // company fills 《DEPT》. When a flag is off, its placeholder is replaced
                        // with an empty string.
                        if (z.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            strCompanyID = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + this.hdUserID.Value.Trim() + "')");
                        }

                        if (z.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            strDeptID = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + this.hdUserID.Value.Trim() + "')");
                        }

                        strRULECONTENT = z.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strRULECONTENT = strRULECONTENT.Replace("《COMPANY》", strCompanyID);
                        strRULECONTENT = strRULECONTENT.Replace("《DEPT》", strDeptID);
                        // A blank RULENOLENGTH means no zero padding at all.
                        if (z.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            iLength = 0;
                        }
                        else
                        {
                            iLength = Int32.Parse(z.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }

                        // For example, content "AB" with date part YYMM gives "AB" followed by
                        // YYMM.
                        sRESULT = strRULECONTENT + strDATE;

                        // The session company's BANKSHEAD goes in front of the whole prefix, so
                        // with BANKSHEAD "SH" the prefix becomes "SHAB" followed by YYMM.
                        string BANKSHEAD = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + this.strCompanyID.Trim() + "'");

                        sRESULT = BANKSHEAD + sRESULT;

                        // Finds the largest existing value that starts with the prefix. The
                        // ordering is by text, so it matches numeric order only while every number
                        // under that prefix has the same padded width.
                        sRESULTNO = T_ALL_DA.GetStrSQL(strfield, "select top 1 " + strfield + " from [op_seae] where " + strfield + " like '" + sRESULT.Trim() + "%' order by " + strfield + " DESC");
                        // Without an earlier number the sequence starts at "1". The 担保书编号 case
                        // repeats the ISSTARTUSING test that was already passed above, so it
                        // yields "1" here too.
                        if (sRESULTNO == "")
                        {
                            if (strRULENAME == "委托编号")
                            {
                                sRESULTNO = "1";
                            }
                            else if (strRULENAME == "担保书编号")
                            {
                                if (z.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                                {
                                    sRESULTNO = "1";
                                }
                                else
                                {
                                    sRESULTNO = "";
                                }
                            }
                            else
                            {
                                sRESULTNO = "1";
                            }

                        }
                        else
                        {
                            // The prefix is removed and the remaining digits are incremented. If
                            // the largest value is the prefix followed by "0041", the remainder
                            // "0041" becomes 42. A remainder that is not an integer makes
                            // Int32.Parse throw.
                            sRESULTNO = sRESULTNO.Replace(sRESULT.Trim(), "");
                            iResult = Int32.Parse(sRESULTNO.Trim());
                            iResult = iResult + 1;
                            sRESULTNO = iResult.ToString();
                        }

                        // Left-pads with zeros up to RULENOLENGTH, and adds nothing when the
                        // number is already that long. With length 4, 42 becomes "0042", so the
                        // result is "SHAB", YYMM and "0042".
                        for (int i = iLength - (sRESULTNO.Length), j = 1; j <= i; j++)
                        {
                            sRESULTNO = "0" + sRESULTNO;
                        }
                        sRESULT = sRESULT + sRESULTNO;

                        return sRESULT;
                    }
                }

            }
            return "";
        }
        #endregion

        #region 生成业务编号GID
        //生成业务编号GID
        protected string getBSNO()
        {
            // A new record id is "topseae" followed by a GUID's 32 hex digits with the dashes
            // removed, 39 characters in all. Ids are made before any row is written, so holding an
            // id does not mean the record has been saved.
            string GID = System.Guid.NewGuid().ToString();
            GID = GID.Replace("-", "");
            GID = "topseae" + GID;
            return GID;
        }
        #endregion

        #region 新增
        /// <summary>
        /// Copies every form control into TopSeaeEntity and inserts the entity as a new op_seae
        /// record under ViewState["GID"], returning true when InserInfo returns a positive count.
        /// It performs no duplicate checks of its own, so callers that need unique numbers run
        /// those first.
        /// </summary>
        protected bool getAdd()
        {
            TopSeaeEntity.BSNO = this.ViewState["GID"].ToString().Trim();
            // A record saved here is its own master, so MASTERNO repeats BSNO.
            TopSeaeEntity.MASTERNO = this.ViewState["GID"].ToString().Trim();

            // The lock flags are rebuilt from the label text, so only the exact text "未锁定" counts
            // as unlocked.
            if (lbBSSTATUS.Text.Trim() == "未锁定")
            {
                TopSeaeEntity.BSSTATUS = false;
            }
            else
            {
                TopSeaeEntity.BSSTATUS = true;
            }
            if (lbFEESTATUS.Text.Trim() == "未锁定")
            {
                TopSeaeEntity.FEESTATUS = false;
            }
            else
            {
                TopSeaeEntity.FEESTATUS = true;
            }
            // The row is marked as entered through this form, while getNULL gives imported rows a
            // different ORDERTYPE.
            TopSeaeEntity.ORDERTYPE = "操作录入";
            //会计期间
            TopSeaeEntity.ACCDATE = tbACCDATE.Text.Trim();
            TopSeaeEntity.MBLNO = tbMBLNO.Text.Trim();
            TopSeaeEntity.HBLNO = tbHBLNO.Text.Trim();
            TopSeaeEntity.CUSTNO = tbCUSTNO.Text.Trim();
            TopSeaeEntity.TRANSNO = "";

            TopSeaeEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();
            TopSeaeEntity.BLTYPE = hd_comboBLTYPE.Value.Trim();
            TopSeaeEntity.STLNAME = hdSTLNAME.Value.Trim();
            // An empty hdSTLDATE is stored as 0001-01-01, which the load code recognises by its
            // "0001" text and shows as blank.
            if (hdSTLDATE.Value.Trim() != "")
            {
                TopSeaeEntity.STLDATE = System.DateTime.Parse(hdSTLDATE.Value.Trim());
            }
            else
            {
                TopSeaeEntity.STLDATE = System.DateTime.Parse("0001-01-01 00:00:00");
            }
            TopSeaeEntity.SHIPPERID = hd_comboSHIPPERID.Value.Trim();
            TopSeaeEntity.CONSIGNEEID = hd_comboCONSIGNEEID.Value.Trim();
            TopSeaeEntity.NOTIFYPARTYID = hd_comboNOTIFYPARTYID.Value.Trim();
            TopSeaeEntity.SHIPPER = tbSHIPPER.Text.Trim();
            TopSeaeEntity.CONSIGNEE = tbCONSIGNEE.Text.Trim();
            TopSeaeEntity.NOTIFYPARTY = tbNOTIFYPARTY.Text.Trim();
            TopSeaeEntity.AGENTID = hd_comboAGENTID.Value.Trim();
            TopSeaeEntity.AGENT = tbAGENT.Text.Trim();
            TopSeaeEntity.YARD = hd_comboYARD.Value.Trim();
            TopSeaeEntity.TRUCKER = hd_comboTRUCKER.Value.Trim();
            TopSeaeEntity.VESSEL = hd_comboVESSEL.Value.Trim();
            TopSeaeEntity.VOYNO = hd_comboVOYNO.Value.Trim();

            // Each date is parsed only when its box has text, and an empty box leaves the entity
            // property unchanged. Text that DateTime.Parse cannot read throws FormatException and
            // aborts the save.
            if (tbETD.Text.Trim() != "")
            {
                TopSeaeEntity.ETD = System.DateTime.Parse(tbETD.Text.Trim());
            }

            if (tbCLOSINGDATE.Text.Trim() != "")
            {
                TopSeaeEntity.CLOSINGDATE = System.DateTime.Parse(tbCLOSINGDATE.Text.Trim());
            }

            if (tbETA.Text.Trim() != "")
            {
                TopSeaeEntity.ETA = System.DateTime.Parse(tbETA.Text.Trim());
            }

            if (tbISSUEDATE.Text.Trim() != "")
            {
                TopSeaeEntity.ISSUEDATE = System.DateTime.Parse(tbISSUEDATE.Text.Trim());
            }

            if (tbCLOSEDOCDATE.Text.Trim() != "")
            {
                TopSeaeEntity.CLOSEDOCDATE = System.DateTime.Parse(tbCLOSEDOCDATE.Text.Trim());
            }

            if (tbINTOPORTDATE.Text.Trim() != "")
            {
                TopSeaeEntity.INTOPORTDATE = System.DateTime.Parse(tbINTOPORTDATE.Text.Trim());
            }

            TopSeaeEntity.PlACERECEIPTID = tbPLAID.Text.Trim();
            TopSeaeEntity.PlACERECEIPT = hd_comboPLA.Value.Trim();
            TopSeaeEntity.PORTLOADID = tbPORTLOADID.Text.Trim();
            TopSeaeEntity.PORTLOAD = hd_comboPORTLOAD.Value.Trim();
            TopSeaeEntity.PORTDISCHARGEID = tbPORTDISCHARGEID.Text.Trim();
            TopSeaeEntity.PORTDISCHARGE = hd_comboPORTDISCHARGE.Value.Trim();
            TopSeaeEntity.PLACEDELIVERYID = tbPLACEDELIVERYID.Text.Trim();
            TopSeaeEntity.PLACEDELIVERY = hd_comboPLACEDELIVERY.Value.Trim();
            TopSeaeEntity.DESTINATIONID = tbDESTINATIONID.Text.Trim();
            TopSeaeEntity.DESTINATION = hd_comboDESTINATION.Value.Trim();
            TopSeaeEntity.NOBILL = ddlNOBILL.Text.Trim();
            TopSeaeEntity.ISSUETYPE = ddlISSUETYPE.Text.Trim();
            TopSeaeEntity.ISSUEPLACE = tbISSUEPLACE.Text.Trim();
            TopSeaeEntity.BLFRT = ddlBLFRT.Text.Trim();
            // The freight place is split by term. For "FREIGHT COLLECT" and the long payable-at
            // clause, tbBLFRT is saved as PAYABLEAT with PREPARDAT empty, and for every other term
            // it goes to PREPARDAT. The load branches read the place back by the same rule.
            if (ddlBLFRT.Text.Trim() == "FREIGHT PAYABLE BY CARGO PARTNER AG AT VIENNA (CONTACT NO.R)" || ddlBLFRT.Text.Trim() == "FREIGHT COLLECT")
            {
                TopSeaeEntity.PREPARDAT = "";
                TopSeaeEntity.PAYABLEAT = tbBLFRT.Text.Trim();
            }
            else
            {
                TopSeaeEntity.PREPARDAT = tbBLFRT.Text.Trim();
                TopSeaeEntity.PAYABLEAT = "";
            }
            TopSeaeEntity.SERVICE = ddlSERVICE.Text.Trim();
            TopSeaeEntity.MARKS = tbMARKS.Text.Trim();
            TopSeaeEntity.CNTRSEALNO = "";
            TopSeaeEntity.NOPKGS = tbNOPKGS.Text.Trim();
            TopSeaeEntity.DESCRIPTION = tbDESCRIPTION.Text.Trim();
            TopSeaeEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
            TopSeaeEntity.GROSSWEIGHT = tbGROSSWEIGHT.Text.Trim();
            TopSeaeEntity.MEASUREMENT = tbMEASUREMENT.Text.Trim();

            // A blank package count is saved as zero, and any other text must be a whole number or
            // Int32.Parse throws FormatException.
            if (tbPKGS.Text.Trim() == "")
            {
                TopSeaeEntity.PKGS = 0;
            }
            else
            {
                TopSeaeEntity.PKGS = Int32.Parse(tbPKGS.Text.Trim());
            }

            TopSeaeEntity.KINDPKGS = hd_comboKINDPKGS.Value.Trim();

            if (tbKGS.Text.Trim() == "")
            {
                TopSeaeEntity.KGS = decimal.Parse("0");
            }
            else
            {
                // The value is round-tripped through "F2" text to keep two decimals, so "12.3456"
                // is saved as 12.35.
                TopSeaeEntity.KGS = decimal.Parse(decimal.Parse(tbKGS.Text.Trim()).ToString("F2"));
            }

            if (tbCBM.Text.Trim() == "")
            {
                TopSeaeEntity.CBM = decimal.Parse("0");
            }
            else
            {
                TopSeaeEntity.CBM = decimal.Parse(decimal.Parse(tbCBM.Text.Trim()).ToString("F2"));
            }

            TopSeaeEntity.TOTALNO = tbTOTALNO.Text.Trim();

            // The container counts and totals start at zero or empty here. After containers are
            // saved, getCNTRTOTAL writes CNTRTOTAL and CNTRSEALNO for this record.
            TopSeaeEntity.CNTRNO = "";
            TopSeaeEntity.CNTR1 = 0;
            TopSeaeEntity.CNTR2 = 0;
            TopSeaeEntity.CNTR3 = 0;
            TopSeaeEntity.CNTR4 = 0;
            TopSeaeEntity.CNTR5 = 0;
            TopSeaeEntity.CNTR6 = 0;
            TopSeaeEntity.CNTR7 = 0;
            TopSeaeEntity.CNTR8 = 0;
            TopSeaeEntity.CNTR9 = 0;
            TopSeaeEntity.CNTR10 = 0;
            TopSeaeEntity.OTCNTR = 0;
            TopSeaeEntity.TEU = 0;
            TopSeaeEntity.CNTRTOTAL = "";

            TopSeaeEntity.INPUTBY = "";
            // INPUTBY is the current user's SHOWNAME, or stays empty when no user row matches
            // hdUserID.
            DataSet ds = CalbeRo.DataAccess.SqlHelper.OpenSqlDataSet(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, "select SHOWNAME from [user] where GID ='" + this.hdUserID.Value.Trim() + "'");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    TopSeaeEntity.INPUTBY = ds.Tables[0].Rows[0]["SHOWNAME"].ToString().Trim();
                }
            }
            TopSeaeEntity.OP = hd_comboOP.Value.Trim();
            TopSeaeEntity.CUSTSERVICE = hd_comboCUSTSERVICE.Value.Trim();
            TopSeaeEntity.LANE = hd_comboLANE.Value.Trim();
            TopSeaeEntity.SALE = hd_comboSALE.Value.Trim();
            TopSeaeEntity.CARRIER = hd_comboCARRIER.Value.Trim();
            TopSeaeEntity.FORWARDER = hd_comboFORWARDER.Value.Trim();
            TopSeaeEntity.CUSTOMSER = hd_comboCUSTOMSER.Value.Trim();
            TopSeaeEntity.INVNO = tbINVNO.Text.Trim();

            TopSeaeEntity.CARGOID = ddlCARGOID.SelectedValue.Trim();
            TopSeaeEntity.DCLASS = tbDCLASS.Text.Trim();
            TopSeaeEntity.DUNNO = tbDUNNO.Text.Trim();
            TopSeaeEntity.REEFERF = tbREEFERF.Text.Trim();

            TopSeaeEntity.TEMPID = rblTEMPID.SelectedValue.ToString().Trim();
            TopSeaeEntity.ISCONTAINERSOC = cbISCONTAINERSOC.Checked;
            TopSeaeEntity.SOURCECODE = rblSOURCECODE.SelectedValue.ToString().Trim();
            TopSeaeEntity.DPAGE = tbDPAGE.Text.ToString().Trim();
            TopSeaeEntity.DLABEL = tbDLABEL.Text.ToString().Trim();
            TopSeaeEntity.LINKMAN = tbLINKMAN.Text.ToString().Trim();
            TopSeaeEntity.VESSELID = tbVESSELID.Text.ToString().Trim();
            TopSeaeEntity.ISSUEPLACEID = tbISSUEPLACEID.Text.ToString().Trim();
            TopSeaeEntity.TEMPSET = tbTEMPSET.Text.Trim();

            TopSeaeEntity.TEMPMAX = "";
            TopSeaeEntity.TEMPMIN = "";
            TopSeaeEntity.BSSOURCE = hd_comboBSSOURCE.Value.Trim();
            TopSeaeEntity.BSSOURCEDETAIL = hd_comboBSSOURCEDETAIL.Value.Trim();
            TopSeaeEntity.CUSTOMSNUM = 0;
            TopSeaeEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
            TopSeaeEntity.ORDTYPE = "";
            TopSeaeEntity.ORDERNO = tbORDERNO.Text.Trim();
            TopSeaeEntity.INSURANCEER = tbINSURANCEER.Text.Trim();
            TopSeaeEntity.INSURANCENO = tbINSURANCENO.Text.Trim();
            // A blank insured amount is saved as 0, and any other text must parse as a decimal.
            TopSeaeEntity.INAMOUT = tbINAMOUT.Text.Trim() == "" ? 0 : decimal.Parse(tbINAMOUT.Text.Trim());

            TopSeaeEntity.ISVOU = false;
            TopSeaeEntity.VOUNO = "";
            TopSeaeEntity.REMARK = tbREMARK.Text.Trim();
            TopSeaeEntity.STATUS1 = false;
            TopSeaeEntity.STATUS2 = false;
            TopSeaeEntity.STATUS3 = false;
            TopSeaeEntity.STATUS4 = false;
            TopSeaeEntity.STATUS5 = false;

            // Only the checkbox values set after this reset reach the database, while SERVICE9 and
            // SERVICE10 stay false.
            TopSeaeEntity.ISFUMIGATION = false;
            TopSeaeEntity.ISSTORAGE = false;
            TopSeaeEntity.ISLAND = false;
            TopSeaeEntity.ISCUSTOMS = false;
            TopSeaeEntity.ISINSPECTION = false;
            TopSeaeEntity.ISBOOKING = false;
            TopSeaeEntity.ISAGENT = false;
            TopSeaeEntity.ISHBLNO = false;
            TopSeaeEntity.SERVICE9 = false;
            TopSeaeEntity.SERVICE10 = false;
            TopSeaeEntity.ISFUMIGATION = ISFUMIGATION.Checked;
            TopSeaeEntity.ISSTORAGE = ISSTORAGE.Checked;
            TopSeaeEntity.ISLAND = ISLAND.Checked;
            TopSeaeEntity.ISCUSTOMS = ISCUSTOMS.Checked;
            TopSeaeEntity.ISINSPECTION = ISINSPECTION.Checked;
            TopSeaeEntity.ISBOOKING = ISBOOKING.Checked;
            TopSeaeEntity.ISAGENT = ISAGENT.Checked;
            TopSeaeEntity.ISHBLNO = ISHBLNO.Checked;
            TopSeaeEntity.DOC = hd_comboDOC.Value.Trim();
            TopSeaeEntity.PACKINGTYPE = hd_comboPACKINGTYPE.Value.Trim();
            TopSeaeEntity.WAREHOUSE = hd_comboWAREHOUSE.Value.Trim();
            // CORPID is taken from hdCOMPANYID untrimmed, unlike the other fields.
            TopSeaeEntity.CORPID = hdCOMPANYID.Value;
            TopSeaeEntity.SALEDEPT = hd_comboSALEDEPT.Value.Trim();
            TopSeaeEntity.MBLFRT = "";

            TopSeaeEntity.OPERATOR = this.hd_comboOPERATOR.Value.Trim();
            TopSeaeEntity.OPERATORTEL = this.tbOPERATORTEL.Text.ToString().Trim();
            TopSeaeEntity.OPERATORFAX = this.tbOPERATORFAX.Text.ToString().Trim();
            TopSeaeEntity.OPERATOREMAIL = this.tbOPERATOREMAIL.Text.ToString().Trim();
            TopSeaeEntity.FINANCIALSTAFF = this.hd_comboFINANCIALSTAFF.Value.Trim();
            TopSeaeEntity.FINANCIALSTAFFTEL = this.tbFINANCIALSTAFFTEL.Text.ToString().Trim();
            TopSeaeEntity.FINANCIALSTAFFFAX = this.tbFINANCIALSTAFFFAX.Text.ToString().Trim();
            TopSeaeEntity.FINANCIALSTAFFEMAIL = this.tbFINANCIALSTAFFEMAIL.Text.ToString().Trim();
            TopSeaeEntity.OPERATORCODE = this.hd_comboOPERATORCODE.Value.Trim();
            TopSeaeEntity.FINANCIALSTAFFCODE = this.hd_comboFINANCIALSTAFFCODE.Value.Trim();

            // Only a positive return from InserInfo counts as success.
            int iResult = SeaExportInfoDA.InserInfo(TopSeaeEntity);
            if (iResult > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 修改_save
        /// <summary>
        /// Writes the form into TopSeaeEntity and updates the op_seae row whose BSNO is
        /// ViewState["GID"]. Unlike getAdd, it sets no MASTERNO, lock flags, ORDERTYPE or INPUTBY.
        /// UpdateInfo's return is read as a status: 8 means a duplicate HBLNO and 9 a duplicate
        /// CUSTNO, both alerted and reported as failure, and any other positive value means
        /// success.
        /// </summary>
        protected bool getEdit()
        {
            TopSeaeEntity.BSNO = this.ViewState["GID"].ToString().Trim();
            TopSeaeEntity.ACCDATE = tbACCDATE.Text.Trim();
            TopSeaeEntity.MBLNO = tbMBLNO.Text.Trim();
            TopSeaeEntity.HBLNO = tbHBLNO.Text.Trim();

            TopSeaeEntity.CUSTNO = tbCUSTNO.Text.Trim();
            TopSeaeEntity.TRANSNO = "";

            TopSeaeEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();

            TopSeaeEntity.SHIPPERID = hd_comboSHIPPERID.Value.Trim();
            TopSeaeEntity.CONSIGNEEID = hd_comboCONSIGNEEID.Value.Trim();
            TopSeaeEntity.NOTIFYPARTYID = hd_comboNOTIFYPARTYID.Value.Trim();
            TopSeaeEntity.SHIPPER = tbSHIPPER.Text.Trim();
            TopSeaeEntity.CONSIGNEE = tbCONSIGNEE.Text.Trim();
            TopSeaeEntity.NOTIFYPARTY = tbNOTIFYPARTY.Text.Trim();
            TopSeaeEntity.AGENTID = hd_comboAGENTID.Value.Trim();
            TopSeaeEntity.AGENT = tbAGENT.Text.Trim();
            TopSeaeEntity.YARD = hd_comboYARD.Value.Trim();
            TopSeaeEntity.TRUCKER = hd_comboTRUCKER.Value.Trim();
            TopSeaeEntity.VESSEL = hd_comboVESSEL.Value.Trim();
            TopSeaeEntity.VOYNO = hd_comboVOYNO.Value.Trim();

            if (tbETD.Text.Trim() != "")
            {
                TopSeaeEntity.ETD = System.DateTime.Parse(tbETD.Text.Trim());
            }

            if (tbCLOSINGDATE.Text.Trim() != "")
            {
                TopSeaeEntity.CLOSINGDATE = System.DateTime.Parse(tbCLOSINGDATE.Text.Trim());
            }

            if (tbETA.Text.Trim() != "")
            {
                TopSeaeEntity.ETA = System.DateTime.Parse(tbETA.Text.Trim());
            }

            if (tbISSUEDATE.Text.Trim() != "")
            {
                TopSeaeEntity.ISSUEDATE = System.DateTime.Parse(tbISSUEDATE.Text.Trim());
            }

            if (tbCLOSEDOCDATE.Text.Trim() != "")
            {
                TopSeaeEntity.CLOSEDOCDATE = System.DateTime.Parse(tbCLOSEDOCDATE.Text.Trim());
            }

            if (tbINTOPORTDATE.Text.Trim() != "")
            {
                TopSeaeEntity.INTOPORTDATE = System.DateTime.Parse(tbINTOPORTDATE.Text.Trim());
            }

            TopSeaeEntity.PlACERECEIPTID = tbPLAID.Text.Trim();
            TopSeaeEntity.PlACERECEIPT = hd_comboPLA.Value.Trim();
            TopSeaeEntity.PORTLOADID = tbPORTLOADID.Text.Trim();
            TopSeaeEntity.PORTLOAD = hd_comboPORTLOAD.Value.Trim();
            TopSeaeEntity.PORTDISCHARGEID = tbPORTDISCHARGEID.Text.Trim();
            TopSeaeEntity.PORTDISCHARGE = hd_comboPORTDISCHARGE.Value.Trim();
            TopSeaeEntity.PLACEDELIVERYID = tbPLACEDELIVERYID.Text.Trim();
            TopSeaeEntity.PLACEDELIVERY = hd_comboPLACEDELIVERY.Value.Trim();
            TopSeaeEntity.DESTINATIONID = tbDESTINATIONID.Text.Trim();
            TopSeaeEntity.DESTINATION = hd_comboDESTINATION.Value.Trim();
            TopSeaeEntity.NOBILL = ddlNOBILL.Text.Trim();
            TopSeaeEntity.ISSUETYPE = ddlISSUETYPE.Text.Trim();
            TopSeaeEntity.ISSUEPLACE = tbISSUEPLACE.Text.Trim();
            TopSeaeEntity.BLFRT = ddlBLFRT.Text.Trim();
            if (ddlBLFRT.Text.Trim() == "FREIGHT PAYABLE BY CARGO PARTNER AG AT VIENNA (CONTACT NO.R)" || ddlBLFRT.Text.Trim() == "FREIGHT COLLECT")
            {
                TopSeaeEntity.PREPARDAT = "";
                TopSeaeEntity.PAYABLEAT = tbBLFRT.Text.Trim();
            }
            else
            {
                TopSeaeEntity.PREPARDAT = tbBLFRT.Text.Trim();
                TopSeaeEntity.PAYABLEAT = "";
            }
            TopSeaeEntity.SERVICE = ddlSERVICE.Text.Trim();
            TopSeaeEntity.MARKS = tbMARKS.Text.Trim();
            TopSeaeEntity.CNTRSEALNO = "";
            TopSeaeEntity.NOPKGS = tbNOPKGS.Text.Trim();
            TopSeaeEntity.DESCRIPTION = tbDESCRIPTION.Text.Trim();
            TopSeaeEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
            TopSeaeEntity.GROSSWEIGHT = tbGROSSWEIGHT.Text.Trim();
            TopSeaeEntity.MEASUREMENT = tbMEASUREMENT.Text.Trim();

            if (tbPKGS.Text.Trim() == "")
            {
                TopSeaeEntity.PKGS = 0;
            }
            else
            {
                TopSeaeEntity.PKGS = Int32.Parse(tbPKGS.Text.Trim());
            }

            TopSeaeEntity.KINDPKGS = hd_comboKINDPKGS.Value.Trim();

            if (tbKGS.Text.Trim() == "")
            {
                TopSeaeEntity.KGS = decimal.Parse("0");
            }
            else
            {
                TopSeaeEntity.KGS = decimal.Parse(decimal.Parse(tbKGS.Text.Trim()).ToString("F2"));
            }

            if (tbCBM.Text.Trim() == "")
            {
                TopSeaeEntity.CBM = decimal.Parse("0");
            }
            else
            {
                TopSeaeEntity.CBM = decimal.Parse(decimal.Parse(tbCBM.Text.Trim()).ToString("F2"));
            }

            TopSeaeEntity.TOTALNO = tbTOTALNO.Text.Trim();

            TopSeaeEntity.CNTRNO = "";
            TopSeaeEntity.CNTR1 = 0;
            TopSeaeEntity.CNTR2 = 0;
            TopSeaeEntity.CNTR3 = 0;
            TopSeaeEntity.CNTR4 = 0;
            TopSeaeEntity.CNTR5 = 0;
            TopSeaeEntity.CNTR6 = 0;
            TopSeaeEntity.CNTR7 = 0;
            TopSeaeEntity.CNTR8 = 0;
            TopSeaeEntity.CNTR9 = 0;
            TopSeaeEntity.CNTR10 = 0;
            TopSeaeEntity.OTCNTR = 0;
            TopSeaeEntity.TEU = 0;
            TopSeaeEntity.CNTRTOTAL = "";

            TopSeaeEntity.OP = hd_comboOP.Value.Trim();
            TopSeaeEntity.CUSTSERVICE = hd_comboCUSTSERVICE.Value.Trim();
            TopSeaeEntity.LANE = hd_comboLANE.Value.Trim();
            TopSeaeEntity.SALE = hd_comboSALE.Value.Trim();
            TopSeaeEntity.CARRIER = hd_comboCARRIER.Value.Trim();
            TopSeaeEntity.FORWARDER = hd_comboFORWARDER.Value.Trim();
            TopSeaeEntity.CUSTOMSER = hd_comboCUSTOMSER.Value.Trim();
            TopSeaeEntity.INVNO = tbINVNO.Text.Trim();
            TopSeaeEntity.CARGOID = ddlCARGOID.SelectedValue.Trim();
            TopSeaeEntity.DCLASS = tbDCLASS.Text.Trim();
            TopSeaeEntity.DUNNO = tbDUNNO.Text.Trim();
            TopSeaeEntity.REEFERF = tbREEFERF.Text.Trim();

            TopSeaeEntity.TEMPID = rblTEMPID.SelectedValue.ToString().Trim();
            TopSeaeEntity.ISCONTAINERSOC = cbISCONTAINERSOC.Checked;
            TopSeaeEntity.SOURCECODE = rblSOURCECODE.SelectedValue.ToString().Trim();
            TopSeaeEntity.DPAGE = tbDPAGE.Text.ToString().Trim();
            TopSeaeEntity.DLABEL = tbDLABEL.Text.ToString().Trim();
            TopSeaeEntity.LINKMAN = tbLINKMAN.Text.ToString().Trim();
            TopSeaeEntity.VESSELID = tbVESSELID.Text.ToString().Trim();
            TopSeaeEntity.ISSUEPLACEID = tbISSUEPLACEID.Text.ToString().Trim();
            TopSeaeEntity.TEMPSET = tbTEMPSET.Text.Trim();

            TopSeaeEntity.TEMPMAX = "";
            TopSeaeEntity.TEMPMIN = "";
            TopSeaeEntity.BSSOURCE = hd_comboBSSOURCE.Value.Trim();
            TopSeaeEntity.BSSOURCEDETAIL = hd_comboBSSOURCEDETAIL.Value.Trim();
            TopSeaeEntity.CUSTOMSNUM = 0;
            TopSeaeEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
            TopSeaeEntity.ORDTYPE = "";
            TopSeaeEntity.ORDERNO = tbORDERNO.Text.Trim();
            TopSeaeEntity.INSURANCEER = tbINSURANCEER.Text.Trim();
            TopSeaeEntity.INSURANCENO = tbINSURANCENO.Text.Trim();
            TopSeaeEntity.INAMOUT = tbINAMOUT.Text.Trim() == "" ? 0 : decimal.Parse(tbINAMOUT.Text.Trim());

            TopSeaeEntity.ISVOU = false;
            TopSeaeEntity.VOUNO = "";
            TopSeaeEntity.REMARK = tbREMARK.Text.Trim();
            TopSeaeEntity.STATUS1 = false;
            TopSeaeEntity.STATUS2 = false;
            TopSeaeEntity.STATUS3 = false;
            TopSeaeEntity.STATUS4 = false;
            TopSeaeEntity.STATUS5 = false;

            TopSeaeEntity.ISFUMIGATION = false;
            TopSeaeEntity.ISSTORAGE = false;
            TopSeaeEntity.ISLAND = false;
            TopSeaeEntity.ISCUSTOMS = false;
            TopSeaeEntity.ISINSPECTION = false;
            TopSeaeEntity.ISBOOKING = false;
            TopSeaeEntity.ISAGENT = false;
            TopSeaeEntity.ISHBLNO = false;
            TopSeaeEntity.SERVICE9 = false;
            TopSeaeEntity.SERVICE10 = false;
            TopSeaeEntity.ISFUMIGATION = ISFUMIGATION.Checked;
            TopSeaeEntity.ISSTORAGE = ISSTORAGE.Checked;
            TopSeaeEntity.ISLAND = ISLAND.Checked;
            TopSeaeEntity.ISCUSTOMS = ISCUSTOMS.Checked;
            TopSeaeEntity.ISINSPECTION = ISINSPECTION.Checked;
            TopSeaeEntity.ISBOOKING = ISBOOKING.Checked;
            TopSeaeEntity.ISAGENT = ISAGENT.Checked;
            TopSeaeEntity.ISHBLNO = ISHBLNO.Checked;
            TopSeaeEntity.DOC = hd_comboDOC.Value.Trim();
            TopSeaeEntity.PACKINGTYPE = hd_comboPACKINGTYPE.Value.Trim();
            TopSeaeEntity.WAREHOUSE = hd_comboWAREHOUSE.Value.Trim();
            TopSeaeEntity.CORPID = hdCOMPANYID.Value;
            TopSeaeEntity.SALEDEPT = hd_comboSALEDEPT.Value.Trim();
            TopSeaeEntity.MBLFRT = "";

            TopSeaeEntity.STLNAME = hdSTLNAME.Value.Trim();
            if (hdSTLDATE.Value.Trim() != "")
            {
                TopSeaeEntity.STLDATE = System.DateTime.Parse(hdSTLDATE.Value.Trim());
            }
            else
            {
                TopSeaeEntity.STLDATE = System.DateTime.Parse("0001-01-01 00:00:00");
            }

            TopSeaeEntity.OPERATOR = this.hd_comboOPERATOR.Value.Trim();
            TopSeaeEntity.OPERATORTEL = this.tbOPERATORTEL.Text.ToString().Trim();
            TopSeaeEntity.OPERATORFAX = this.tbOPERATORFAX.Text.ToString().Trim();
            TopSeaeEntity.OPERATOREMAIL = this.tbOPERATOREMAIL.Text.ToString().Trim();
            TopSeaeEntity.FINANCIALSTAFF = this.hd_comboFINANCIALSTAFF.Value.Trim();
            TopSeaeEntity.FINANCIALSTAFFTEL = this.tbFINANCIALSTAFFTEL.Text.ToString().Trim();
            TopSeaeEntity.FINANCIALSTAFFFAX = this.tbFINANCIALSTAFFFAX.Text.ToString().Trim();
            TopSeaeEntity.FINANCIALSTAFFEMAIL = this.tbFINANCIALSTAFFEMAIL.Text.ToString().Trim();
            TopSeaeEntity.OPERATORCODE = this.hd_comboOPERATORCODE.Value.Trim();
            TopSeaeEntity.FINANCIALSTAFFCODE = this.hd_comboFINANCIALSTAFFCODE.Value.Trim();

            TopSeaeEntity.BLTYPE = hd_comboBLTYPE.Value.Trim();

            int iResult = SeaExportInfoDA.UpdateInfo(TopSeaeEntity);
            if (iResult > 0)
            {
                // Codes 8 and 9 are positive as well, so they must be tested before the general
                // success case.
                if (iResult == 8)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('分提单号重复！');</script>");
                    return false;
                }
                else if (iResult == 9)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('委托编号重复！');</script>");
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion

        //保存
        #region 保存_save
        protected void getEnter()
        {
            // Performs a save requested through hdEnter, choosing the path by
            // ViewState["strHandleType"]. For add and addfull, a duplicate MBLNO stops the save, a
            // missing or duplicate HBLNO or CUSTNO is replaced with a generated number, and the
            // record is inserted. For edit, all three numbers are checked against other records,
            // and a duplicate stops the save with an alert. On success the buttons come on and
            // reloadParent runs; otherwise an error alert is registered.
            bool b = false;
            string sResult = "";
            // ViewState["strHandleType"] must already be set. On first load that happens only when
            // the handle query value is present, and the add, addfull and delete handlers also set
            // it.
            strHandleType = this.ViewState["strHandleType"].ToString();
            this.hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();
            //添加
            if (strHandleType.Equals("add"))
            {
                AttributeManage atm = new AttributeManage();
                // A blank MBLNO skips the duplicate check entirely.
                if (tbMBLNO.Text.Trim() != "")
                {
                    // The company attribute refSubCompanyMBLNO decides whether duplicates are
                    // checked. The check is skipped only when the attribute is found with a GID
                    // and a value other than "false". When the attribute is missing, or found
                    // without a GID, the check runs.
                    AttributeCompanyEntity acmbad = (AttributeCompanyEntity)atm.FindAttributeByName("refSubCompanyMBLNO", AttributeType.COMPANYATTRIBUTE, strCompanyID);
                    if (acmbad != null)
                    {
                        if (acmbad.GID != null)
                        {
                            if (acmbad.AttributeValue.ToString().Trim() == "false")//拒绝相同单号录入
                            {
                                sResult = T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from [op_seae] where MBLNO='" + EscapeSql(this.tbMBLNO.Text.Trim()) + "'");
                                if (sResult.Trim() != "")
                                {
                                    // The query has no company filter, so any existing row with
                                    // this MBLNO stops the save with an alert.
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('主提单号不允许重复！');</script>");
                                    return;
                                }
                            }
                        }
                        else
                        {
                            sResult = T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from [op_seae] where MBLNO='" + EscapeSql(this.tbMBLNO.Text.Trim()) + "'");
                            if (sResult.Trim() != "")
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('主提单号不允许重复！');</script>");
                                return;
                            }
                        }
                    }
                    else
                    {
                        sResult = T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from [op_seae] where MBLNO='" + EscapeSql(this.tbMBLNO.Text.Trim()) + "'");
                        if (sResult.Trim() != "")
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('主提单号不允许重复！');</script>");
                            return;
                        }
                    }
                }

                // An empty HBLNO is generated first and then checked exactly like a typed one.
                if (tbHBLNO.Text.Trim() == "")
                {
                    tbHBLNO.Text = getCodeRule("分提单号", "HBLNO");
                }
                // The same attribute rule applies here with refSubCompanyHBLNO. In these add
                // modes, however, a duplicate HBLNO is replaced with a newly generated number
                // instead of stopping the save.
                AttributeCompanyEntity acbad = (AttributeCompanyEntity)atm.FindAttributeByName("refSubCompanyHBLNO", AttributeType.COMPANYATTRIBUTE, strCompanyID);
                if (acbad != null)
                {
                    if (acbad.GID != null)
                    {
                        if (acbad.AttributeValue.ToString().Trim() == "false")//拒绝相同单号录入
                        {
                            sResult = T_ALL_DA.GetStrSQL("HBLNO", "select HBLNO from [op_seae] where HBLNO='" + EscapeSql(this.tbHBLNO.Text.Trim()) + "'");
                            if (sResult.Trim() != "")
                            {
                                tbHBLNO.Text = getCodeRule("分提单号", "HBLNO");
                            }
                        }
                    }
                    else
                    {
                        sResult = T_ALL_DA.GetStrSQL("HBLNO", "select HBLNO from [op_seae] where HBLNO='" + EscapeSql(this.tbHBLNO.Text.Trim()) + "'");
                        if (sResult.Trim() != "")
                        {
                            tbHBLNO.Text = getCodeRule("分提单号", "HBLNO");
                        }
                    }
                }
                else
                {
                    sResult = T_ALL_DA.GetStrSQL("HBLNO", "select HBLNO from [op_seae] where HBLNO='" + EscapeSql(this.tbHBLNO.Text.Trim()) + "'");
                    if (sResult.Trim() != "")
                    {
                        tbHBLNO.Text = getCodeRule("分提单号", "HBLNO");
                    }
                }

                // CUSTNO is checked whatever the attributes say, and a blank or duplicate value is
                // replaced from the 委托编号 rule.
                if (this.tbCUSTNO.Text.Trim() == "")
                {
                    this.tbCUSTNO.Text = getCodeRule("委托编号", "CUSTNO");
                }

                sResult = T_ALL_DA.GetStrSQL("CUSTNO", "select CUSTNO from [op_seae] where CUSTNO='" + EscapeSql(this.tbCUSTNO.Text.Trim()) + "'");
            if (sResult.Trim() != "")
            {
                tbCUSTNO.Text = getCodeRule("委托编号", "CUSTNO");
            }

                // getAdd stores whatever numbers are now in the boxes. getCodeRule returns "" when
                // its rule is off or its date source is blank, so HBLNO or CUSTNO can be saved
                // empty.
                b = getAdd();
            }
            //添加全部
            else if (strHandleType.Equals("addfull"))
            {
                // Copy mode runs the same checks as add, because its HBLNO and CUSTNO were cleared
                // when the copy was loaded.
                AttributeManage atm = new AttributeManage();
                if (tbMBLNO.Text.Trim() != "")
                {
                    AttributeCompanyEntity acmbad = (AttributeCompanyEntity)atm.FindAttributeByName("refSubCompanyMBLNO", AttributeType.COMPANYATTRIBUTE, strCompanyID);
                    if (acmbad != null)
                    {
                        if (acmbad.GID != null)
                        {
                            if (acmbad.AttributeValue.ToString().Trim() == "false")//拒绝相同单号录入
                            {
                                sResult = T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from [op_seae] where MBLNO='" + EscapeSql(this.tbMBLNO.Text.Trim()) + "'");
                                if (sResult.Trim() != "")
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('主提单号不允许重复！');</script>");
                                    return;
                                }
                            }
                        }
                        else
                        {
                            sResult = T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from [op_seae] where MBLNO='" + EscapeSql(this.tbMBLNO.Text.Trim()) + "'");
                            if (sResult.Trim() != "")
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('主提单号不允许重复！');</script>");
                                return;
                            }
                        }
                    }
                    else
                    {
                        sResult = T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from [op_seae] where MBLNO='" + EscapeSql(this.tbMBLNO.Text.Trim()) + "'");
                        if (sResult.Trim() != "")
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('主提单号不允许重复！');</script>");
                            return;
                        }
                    }
                }

                if (tbHBLNO.Text.Trim() == "")
                {
                    tbHBLNO.Text = getCodeRule("分提单号", "HBLNO");
                }
                AttributeCompanyEntity acbad = (AttributeCompanyEntity)atm.FindAttributeByName("refSubCompanyHBLNO", AttributeType.COMPANYATTRIBUTE, strCompanyID);
                if (acbad != null)
                {
                    if (acbad.GID != null)
                    {
                        if (acbad.AttributeValue.ToString().Trim() == "false")//拒绝相同单号录入
                        {
                            sResult = T_ALL_DA.GetStrSQL("HBLNO", "select HBLNO from [op_seae] where HBLNO='" + EscapeSql(this.tbHBLNO.Text.Trim()) + "'");
                            if (sResult.Trim() != "")
                            {
                                tbHBLNO.Text = getCodeRule("分提单号", "HBLNO");
                            }
                        }
                    }
                    else
                    {
                        sResult = T_ALL_DA.GetStrSQL("HBLNO", "select HBLNO from [op_seae] where HBLNO='" + EscapeSql(this.tbHBLNO.Text.Trim()) + "'");
                        if (sResult.Trim() != "")
                        {
                            tbHBLNO.Text = getCodeRule("分提单号", "HBLNO");
                        }
                    }
                }
                else
                {
                    sResult = T_ALL_DA.GetStrSQL("HBLNO", "select HBLNO from [op_seae] where HBLNO='" + EscapeSql(this.tbHBLNO.Text.Trim()) + "'");
                    if (sResult.Trim() != "")
                    {
                        tbHBLNO.Text = getCodeRule("分提单号", "HBLNO");
                    }
                }

                if (this.tbCUSTNO.Text.Trim() == "")
                {
                    this.tbCUSTNO.Text = getCodeRule("委托编号", "CUSTNO");
                }

                sResult = T_ALL_DA.GetStrSQL("CUSTNO", "select CUSTNO from [op_seae] where CUSTNO='" + EscapeSql(this.tbCUSTNO.Text.Trim()) + "'");
            if (sResult.Trim() != "")
            {
                tbCUSTNO.Text = getCodeRule("委托编号", "CUSTNO");
            }

                b = getAdd();
            }
            //修改
            else if (strHandleType.Equals("edit"))
            {
                // Edit uses the same attribute rules, but every query excludes the record itself,
                // and a duplicate HBLNO stops the save instead of being renumbered.
                AttributeManage atm = new AttributeManage();
                if (tbMBLNO.Text.Trim() != "")
                {
                    AttributeCompanyEntity acmbad = (AttributeCompanyEntity)atm.FindAttributeByName("refSubCompanyMBLNO", AttributeType.COMPANYATTRIBUTE, strCompanyID);
                    if (acmbad != null)
                    {
                        if (acmbad.GID != null)
                        {
                            if (acmbad.AttributeValue.ToString().Trim() == "false")//拒绝相同单号录入
                            {
                                // The BSNO<> condition leaves out the record being edited, so
                                // keeping its own numbers does not count as a duplicate.
                                sResult = T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from [op_seae] where MBLNO='" + EscapeSql(this.tbMBLNO.Text.Trim()) + "' and BSNO<>'" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'");
                                if (sResult.Trim() != "")
                                {
                                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('主提单号不允许重复！');</script>");
                                    return;
                                }
                            }
                        }
                        else
                        {
                            sResult = T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from [op_seae] where MBLNO='" + EscapeSql(this.tbMBLNO.Text.Trim()) + "' and BSNO<>'" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'");
                            if (sResult.Trim() != "")
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('主提单号不允许重复！');</script>");
                                return;
                            }
                        }
                    }
                    else
                    {
                        sResult = T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from [op_seae] where MBLNO='" + EscapeSql(this.tbMBLNO.Text.Trim()) + "' and BSNO<>'" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'");
                        if (sResult.Trim() != "")
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('主提单号不允许重复！');</script>");
                            return;
                        }
                    }
                }

                // A blank HBLNO is generated and then checked, and a duplicate ends the save with
                // the same alert that getEdit uses for code 8.
                if (tbHBLNO.Text.Trim() == "")
                {
                    tbHBLNO.Text = getCodeRule("分提单号", "HBLNO");
                }
                AttributeCompanyEntity acbad = (AttributeCompanyEntity)atm.FindAttributeByName("refSubCompanyHBLNO", AttributeType.COMPANYATTRIBUTE, strCompanyID);
                if (acbad != null)
                {
                    if (acbad.GID != null)
                    {
                        if (acbad.AttributeValue.ToString().Trim() == "false")//拒绝相同单号录入
                        {
                            sResult = T_ALL_DA.GetStrSQL("HBLNO", "select HBLNO from [op_seae] where HBLNO='" + EscapeSql(this.tbHBLNO.Text.Trim()) + "' and BSNO<>'" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'");
                            if (sResult.Trim() != "")
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('分提单号重复！');</script>");
                                return;
                            }
                        }
                    }
                    else
                    {
                        sResult = T_ALL_DA.GetStrSQL("HBLNO", "select HBLNO from [op_seae] where HBLNO='" + EscapeSql(this.tbHBLNO.Text.Trim()) + "' and BSNO<>'" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'");
                        if (sResult.Trim() != "")
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('分提单号重复！');</script>");
                            return;
                        }
                    }
                }
                else
                {
                    sResult = T_ALL_DA.GetStrSQL("HBLNO", "select HBLNO from [op_seae] where HBLNO='" + EscapeSql(this.tbHBLNO.Text.Trim()) + "' and BSNO<>'" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'");
                    if (sResult.Trim() != "")
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('分提单号重复！');</script>");
                        return;
                    }
                }

                // A blank CUSTNO is first restored from the stored record and is generated only
                // when the record has none. A typed CUSTNO must not belong to another record.
                if (this.tbCUSTNO.Text.Trim() == "")
                {
                    this.tbCUSTNO.Text = T_ALL_DA.GetStrSQL("CUSTNO", "select CUSTNO from [op_seae] where BSNO='" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'");
                    if (this.tbCUSTNO.Text.Trim() == "")
                    {
                        this.tbCUSTNO.Text = getCodeRule("委托编号", "CUSTNO");
                    }
                }
                else
                {
                    sResult = T_ALL_DA.GetStrSQL("CUSTNO", "select CUSTNO from [op_seae] where CUSTNO='" + EscapeSql(this.tbCUSTNO.Text.Trim()) + "' and BSNO<>'" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'");
                    if (sResult.Trim() != "")
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('委托编号重复！');</script>");
                        return;
                    }
                }

                b = getEdit();
            }
            // The trigger is cleared before the outcome is known, so a failed save is not retried
            // on the next postback.
            hdEnter.Value = "";
            if (b)
            {
                this.ibDel.Enabled = true;
                this.ibAdd.Enabled = true;
                this.ibFullAdd.Enabled = true;
                // Passes the saved id and the mode to the client function reloadParent.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key7", "<script>reloadParent('" + this.ViewState["GID"].ToString().Trim() + "','" + strHandleType.Trim() + "');</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('出错，请重新填写！');</script>");
            }
        }
        #endregion

        #region 保存_left_menu

        /// <summary>
        /// Saves by mode without any of getEnter's duplicate checks or number generation, then
        /// writes "1" or "0" into hdEnter. That value is posted back with the next request, and
        /// Page_Load runs getEnter whenever hdEnter is non-empty.
        /// </summary>
        protected void ibEnter_Click(object sender, EventArgs e)
        {
            bool b = false;
            strHandleType = this.ViewState["strHandleType"].ToString();
            this.hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();
            //添加
            if (strHandleType.Equals("add"))
            {
                b = getAdd();
            }
            //添加全部
            else if (strHandleType.Equals("addfull"))
            {
                b = getAdd();
            }
            //修改
            else if (strHandleType.Equals("edit"))
            {
                b = getEdit();
            }
            if (b)
            {
                this.ibDel.Enabled = true;
                this.ibAdd.Enabled = true;
                this.ibFullAdd.Enabled = true;
                hdEnter.Value = "1";
            }
            else
            {
                hdEnter.Value = "0";
            }
        }

        #endregion

        #region 通过添加全部_left_menu

        /// <summary>
        /// Starts a copy of the record on screen. Only the id, the status labels, the accounting
        /// period, HBLNO and CUSTNO are reset, and all other field values stay and become the new
        /// record's values when it is saved.
        /// </summary>
        protected void ibFullAdd_Click(object sender, EventArgs e)
        {
            this.ViewState["strHandleType"] = "addfull";
            this.hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();

            //获取业务编号
            this.ViewState["GID"] = getBSNO();
            this.dvOrderNumVal.Value = this.ViewState["GID"].ToString().Trim();
            this.hdGid.Value = this.ViewState["GID"].ToString().Trim();
            lbBSSTATUS.Text = "未锁定";
            lbFEESTATUS.Text = "未锁定";

            //会计期间
            tbACCDATE.Text = System.DateTime.Parse(strdate).Year.ToString().Trim() + "-" + System.DateTime.Parse(strdate).Month.ToString().Trim();
            // HBLNO and CUSTNO are cleared so that getEnter generates unique numbers for the copy.
            tbHBLNO.Text = "";
            tbCUSTNO.Text = "";

            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
        }

        #endregion

        #region 通过添加_left_menu

        /// <summary>
        /// Starts a blank record under a new id with the same defaults as the add branch of
        /// Page_Load. The leg grid is rebound to the new id, which has no legs yet.
        /// </summary>
        protected void ibAdd_Click(object sender, EventArgs e)
        {
            this.ViewState["strHandleType"] = "add";
            this.hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();

            //获取业务编号
            this.ViewState["GID"] = getBSNO();
            this.dvOrderNumVal.Value = this.ViewState["GID"].ToString().Trim();
            this.hdGid.Value = this.ViewState["GID"].ToString().Trim();
            lbBSSTATUS.Text = "未锁定";
            lbFEESTATUS.Text = "未锁定";

            //会计期间
            tbACCDATE.Text = System.DateTime.Parse(strdate).Year.ToString().Trim() + "-" + System.DateTime.Parse(strdate).Month.ToString().Trim();
            tbETD.Text = "";
            tbCLOSINGDATE.Text = "";
            tbETA.Text = "";
            tbISSUEDATE.Text = "";
            tbCLOSEDOCDATE.Text = "";

            tbINTOPORTDATE.Text = "";
            tbPKGS.Text = "0";
            tbKGS.Text = "0";
            tbCBM.Text = "0";
            tbINAMOUT.Text = "0";
            hd_comboBSSOURCE.Value = "自揽货";

            // OP and DOC default to the current user's SHOWNAME, as on first load.
            hd_comboOP.Value = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + this.hdUserID.Value.Trim() + "'");
            hd_comboDOC.Value = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + this.hdUserID.Value.Trim() + "'"); ;

            hd_comboKINDPKGS.Value = "PKGS";

            gvMidwayBind();

            tbMBLNO.Text = "";
            tbHBLNO.Text = "";
            tbCUSTNO.Text = "";

            tbHBLNO.Text = "";
            tbCUSTNO.Text = "";
            hd_comboCUSTOMERNAME.Value = "";

            hd_comboSHIPPERID.Value = "";
            hd_comboCONSIGNEEID.Value = "";
            hd_comboNOTIFYPARTYID.Value = "";
            tbSHIPPER.Text = "";
            tbCONSIGNEE.Text = "";
            tbNOTIFYPARTY.Text = "";

            hd_comboAGENTID.Value = "";
            tbAGENT.Text = "";
            hd_comboYARD.Value = "";
            hd_comboTRUCKER.Value = "";
            hd_comboVESSEL.Value = "";
            hd_comboVOYNO.Value = "";

            tbPLAID.Text = "";
            hd_comboPLA.Value = "";
            // The default port of loading again comes from the company's subcomp_seae_def row,
            // here with the company id passed through EscapeSql.
            tbPORTLOADID.Text = T_ALL_DA.GetStrSQL("PORTLOADID", "select PORTLOADID from subcomp_seae_def where CORPID=(select GID from company where GID='" + EscapeSql(this.hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
            hd_comboPORTLOAD.Value = T_ALL_DA.GetStrSQL("PORTLOAD", "select PORTLOAD from subcomp_seae_def where CORPID=(select GID from company where GID='" + EscapeSql(this.hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
            tbPORTDISCHARGEID.Text = "";
            hd_comboPORTDISCHARGE.Value = "";
            tbPLACEDELIVERYID.Text = "";
            hd_comboPLACEDELIVERY.Value = "";
            tbDESTINATIONID.Text = "";
            hd_comboDESTINATION.Value = "";

            tbISSUEPLACE.Text = "";
            tbBLFRT.Text = "";

            tbMARKS.Text = "N/M";
            tbNOPKGS.Text = "";
            tbDESCRIPTION.Text = "";
            hd_comboGOODSNAME.Value = "";

            tbGROSSWEIGHT.Text = "";
            tbMEASUREMENT.Text = "";
            tbTOTALNO.Text = "";

            hd_comboCUSTSERVICE.Value = "";
            hd_comboLANE.Value = "";
            hd_comboSALE.Value = "";
            hd_comboCARRIER.Value = "";
            hd_comboFORWARDER.Value = "";
            hd_comboCUSTOMSER.Value = "";

            tbINVNO.Text = "";

            tbDCLASS.Text = "";
            tbDUNNO.Text = "";
            tbREEFERF.Text = "";

            rblTEMPID.SelectedValue = "C";

            cbISCONTAINERSOC.Checked = false;

            rblSOURCECODE.SelectedValue = "1";

            tbDPAGE.Text = "";
            tbDLABEL.Text = "";

            tbLINKMAN.Text = "";

            tbVESSELID.Text = "";
            tbISSUEPLACEID.Text = "";
            tbTEMPSET.Text = "";

            hd_comboBSSOURCEDETAIL.Value = "";
            tbCONTRACTNO.Text = "";
            tbORDERNO.Text = "";

            tbINSURANCEER.Text = "";
            tbINSURANCENO.Text = "";
            ISFUMIGATION.Checked = false;
            ISSTORAGE.Checked = false;
            ISLAND.Checked = false;
            ISCUSTOMS.Checked = false;
            ISBOOKING.Checked = false;
            ISINSPECTION.Checked = false;
            ISAGENT.Checked = false;
            ISHBLNO.Checked = false;

            hd_comboPACKINGTYPE.Value = "";
            hd_comboWAREHOUSE.Value = "";
            hd_comboSALEDEPT.Value = "";

            ddlBLFRT.Text = T_ALL_DA.GetStrSQL("BLFRT", "select BLFRT from subcomp_seae_def where CORPID=(select GID from company where GID='" + EscapeSql(this.hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
            ddlSERVICE.Text = T_ALL_DA.GetStrSQL("SERVICE", "select SERVICE from subcomp_seae_def where CORPID=(select GID from company where GID='" + EscapeSql(this.hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");

            if (ddlBLFRT.Text.Trim() == "FREIGHT PREPAID")
            {
                tbBLFRT.Text = hd_comboPORTLOAD.Value;
            }
            else if (ddlBLFRT.Text.Trim() == "FREIGHT COLLECT")
            {
                tbBLFRT.Text = hd_comboPORTDISCHARGE.Value;
            }

            hd_comboBLTYPE.Value = "整箱";
            ddlISSUETYPE.SelectedValue = "正本";
            ddlNOBILL.SelectedValue = "3";
            ddlCARGOID.SelectedValue = "S";

            ddlSTLNAME.Text = "";
            tbSTLDATE.Text = "";
            hdSTLNAME.Value = "";
            hdSTLDATE.Value = "";


            this.hd_comboOPERATOR.Value = "";
            this.tbOPERATORTEL.Text = "";
            this.tbOPERATORFAX.Text = "";
            this.tbOPERATOREMAIL.Text = "";
            this.hd_comboFINANCIALSTAFF.Value = "";
            this.tbFINANCIALSTAFFTEL.Text = "";
            this.tbFINANCIALSTAFFFAX.Text = "";
            this.tbFINANCIALSTAFFEMAIL.Text = "";
            this.hd_comboOPERATORCODE.Value = "";
            this.hd_comboFINANCIALSTAFFCODE.Value = "";

            tbREMARK.Text = "";

            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
        }

        #endregion

        #region 删除_left_menu

        /// <summary>
        /// Deletes the current record only when lbBSSTATUS reads "未锁定", and any other text raises
        /// an alert and stops. After a successful delete, the page switches to add mode under a new
        /// id with the same defaults as ibAdd_Click.
        /// </summary>
        protected void ibDel_Click(object sender, EventArgs e)
        {
            //删后重新添加
            bool b = false;
            //判断是否已锁定
            if (lbBSSTATUS.Text.Trim() == "未锁定")
            {
                b = false;
            }
            else
            {
                b = true;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('当前业务为锁定状态，不允许删除此业务！');</script>");
                return;
            }
            // b is always false at this point, because the locked case has already returned. A
            // non-empty result is an error message, which is alerted before the browser goes back,
            // leaving the form unchanged.
            string sResult = T_ALL_DA.GetSeaExportInfoDel(this.ViewState["GID"].ToString().Trim(), b, this.hdUserID.Value.Trim());
            if (sResult != "")
            {
                Response.Write("<script>alert('" + sResult + "');history.back();</script>");
            }
            else
            {
                // Deletion succeeded, so the mode becomes add and the form is reset exactly as
                // ibAdd_Click resets it.
                this.ViewState["strHandleType"] = "add";
                this.hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();

                //获取业务编号
                this.ViewState["GID"] = getBSNO();
                this.dvOrderNumVal.Value = this.ViewState["GID"].ToString().Trim();
                this.hdGid.Value = this.ViewState["GID"].ToString().Trim();
                lbBSSTATUS.Text = "未锁定";
                lbFEESTATUS.Text = "未锁定";

                //会计期间
                tbACCDATE.Text = System.DateTime.Parse(strdate).Year.ToString().Trim() + "-" + System.DateTime.Parse(strdate).Month.ToString().Trim();
            tbETD.Text = "";
            tbCLOSINGDATE.Text = "";
            tbETA.Text = "";
            tbISSUEDATE.Text = "";
            tbCLOSEDOCDATE.Text = "";

                tbINTOPORTDATE.Text = "";
                tbPKGS.Text = "0";
                tbKGS.Text = "0";
                tbCBM.Text = "0";
                tbINAMOUT.Text = "0";
                hd_comboBSSOURCE.Value = "自揽货";

                hd_comboOP.Value = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + this.hdUserID.Value.Trim() + "'");
                hd_comboDOC.Value = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + this.hdUserID.Value.Trim() + "'"); ;

                hd_comboKINDPKGS.Value = "PKGS";

                gvMidwayBind();

                tbMBLNO.Text = "";
                tbHBLNO.Text = "";
                tbCUSTNO.Text = "";

                tbHBLNO.Text = "";
                tbCUSTNO.Text = "";
                hd_comboCUSTOMERNAME.Value = "";

                hd_comboSHIPPERID.Value = "";
                hd_comboCONSIGNEEID.Value = "";
                hd_comboNOTIFYPARTYID.Value = "";
                tbSHIPPER.Text = "";
                tbCONSIGNEE.Text = "";
                tbNOTIFYPARTY.Text = "";

                hd_comboAGENTID.Value = "";
                tbAGENT.Text = "";
                hd_comboYARD.Value = "";
                hd_comboTRUCKER.Value = "";
                hd_comboVESSEL.Value = "";
                hd_comboVOYNO.Value = "";

                tbPLAID.Text = "";
                hd_comboPLA.Value = "";
                tbPORTLOADID.Text = T_ALL_DA.GetStrSQL("PORTLOADID", "select PORTLOADID from subcomp_seae_def where CORPID=(select GID from company where GID='" + EscapeSql(this.hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
                hd_comboPORTLOAD.Value = T_ALL_DA.GetStrSQL("PORTLOAD", "select PORTLOAD from subcomp_seae_def where CORPID=(select GID from company where GID='" + EscapeSql(this.hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
                tbPORTDISCHARGEID.Text = "";
                hd_comboPORTDISCHARGE.Value = "";
                tbPLACEDELIVERYID.Text = "";
                hd_comboPLACEDELIVERY.Value = "";
                tbDESTINATIONID.Text = "";
                hd_comboDESTINATION.Value = "";

                tbISSUEPLACE.Text = "";
                tbBLFRT.Text = "";

                tbMARKS.Text = "N/M";
                tbNOPKGS.Text = "";
                tbDESCRIPTION.Text = "";
                hd_comboGOODSNAME.Value = "";

                tbGROSSWEIGHT.Text = "";
                tbMEASUREMENT.Text = "";
                tbTOTALNO.Text = "";

                hd_comboCUSTSERVICE.Value = "";
                hd_comboLANE.Value = "";
                hd_comboSALE.Value = "";
                hd_comboCARRIER.Value = "";
                hd_comboFORWARDER.Value = "";
                hd_comboCUSTOMSER.Value = "";

                tbINVNO.Text = "";

                tbDCLASS.Text = "";
                tbDUNNO.Text = "";
                tbREEFERF.Text = "";

                rblTEMPID.SelectedValue = "C";

                cbISCONTAINERSOC.Checked = false;

                rblSOURCECODE.SelectedValue = "1";

                tbDPAGE.Text = "";
                tbDLABEL.Text = "";

                tbLINKMAN.Text = "";

                tbVESSELID.Text = "";
                tbISSUEPLACEID.Text = "";
                tbTEMPSET.Text = "";

                hd_comboBSSOURCEDETAIL.Value = "";
                tbCONTRACTNO.Text = "";
                tbORDERNO.Text = "";

                tbINSURANCEER.Text = "";
                tbINSURANCENO.Text = "";
                ISFUMIGATION.Checked = false;
                ISSTORAGE.Checked = false;
                ISLAND.Checked = false;
                ISCUSTOMS.Checked = false;
                ISBOOKING.Checked = false;
                ISINSPECTION.Checked = false;
                ISAGENT.Checked = false;
                ISHBLNO.Checked = false;

                hd_comboPACKINGTYPE.Value = "";
                hd_comboWAREHOUSE.Value = "";
                hd_comboSALEDEPT.Value = "";

                ddlBLFRT.Text = T_ALL_DA.GetStrSQL("BLFRT", "select BLFRT from subcomp_seae_def where CORPID=(select GID from company where GID='" + EscapeSql(this.hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
                ddlSERVICE.Text = T_ALL_DA.GetStrSQL("SERVICE", "select SERVICE from subcomp_seae_def where CORPID=(select GID from company where GID='" + EscapeSql(this.hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");

                if (ddlBLFRT.Text.Trim() == "FREIGHT PREPAID")
                {
                    tbBLFRT.Text = hd_comboPORTLOAD.Value;
                }
                else if (ddlBLFRT.Text.Trim() == "FREIGHT COLLECT")
                {
                    tbBLFRT.Text = hd_comboPORTDISCHARGE.Value;
                }

                hd_comboBLTYPE.Value = "整箱";
                ddlISSUETYPE.SelectedValue = "正本";
                ddlNOBILL.SelectedValue = "3";
                ddlCARGOID.SelectedValue = "S";

                ddlSTLNAME.Text = "";
                tbSTLDATE.Text = "";
                hdSTLNAME.Value = "";
                hdSTLDATE.Value = "";


                this.hd_comboOPERATOR.Value = "";
                this.tbOPERATORTEL.Text = "";
                this.tbOPERATORFAX.Text = "";
                this.tbOPERATOREMAIL.Text = "";
                this.hd_comboFINANCIALSTAFF.Value = "";
                this.tbFINANCIALSTAFFTEL.Text = "";
                this.tbFINANCIALSTAFFFAX.Text = "";
                this.tbFINANCIALSTAFFEMAIL.Text = "";
                this.hd_comboOPERATORCODE.Value = "";
                this.hd_comboFINANCIALSTAFFCODE.Value = "";

                tbREMARK.Text = "";

                ibDel.Enabled = false;
                ibAdd.Enabled = false;
                ibFullAdd.Enabled = false;


            }
        }
        #endregion

        /// <summary>
        /// Builds a name from the session UserCode, "TEMP" and the web server's current time. The
        /// sortable "s" format yyyy-MM-ddTHH:mm:ss is cut at offsets 0, 5, 8, 11, 14 and 17 to drop
        /// the separators, so user code "U1" gives "U1TEMP" followed by the 14 digits
        /// yyyyMMddHHmmss. Two calls within the same second return the same name, and
        /// Session["UserCode"] must be set.
        /// </summary>
        private string TableName()
        {
            string sDate = "";
            sDate = System.DateTime.Now.ToString("s");
            string sCompanyID = "";
            sCompanyID = Session["UserCode"].ToString().Trim();
            sDate = sCompanyID + "TEMP" + sDate.Substring(0, 4) + sDate.Substring(5, 2) + sDate.Substring(8, 2) + sDate.Substring(11, 2) + sDate.Substring(14, 2) + sDate.Substring(17, 2);
            return sDate;
        }

        /// <summary>
        /// Resets TempOpSeaeEdiEntity to an empty template for an imported row: blank text, zero
        /// numbers and false flags, with INPUTBY set to the current user's SHOWNAME when one is
        /// found.
        /// </summary>
        protected void getNULL()
        {
            // A fresh topseae id serves as both GID and BSNO, so every call gives the template a
            // new identity.
            TempOpSeaeEdiEntity.GID = getBSNO();
            TempOpSeaeEdiEntity.ISOK = false;
            TempOpSeaeEdiEntity.CAUSE = "";
            TempOpSeaeEdiEntity.BSNO = TempOpSeaeEdiEntity.GID;
            TempOpSeaeEdiEntity.MASTERNO = "";
            TempOpSeaeEdiEntity.BSSTATUS = false;
            TempOpSeaeEdiEntity.FEESTATUS = false;
            // This ORDERTYPE distinguishes imported rows from the rows getAdd writes.
            TempOpSeaeEdiEntity.ORDERTYPE = "EDI导入";
            TempOpSeaeEdiEntity.ACCDATE = "";
            TempOpSeaeEdiEntity.MBLNO = "";
            TempOpSeaeEdiEntity.HBLNO = "";
            TempOpSeaeEdiEntity.CUSTNO = "";
            TempOpSeaeEdiEntity.TRANSNO = "";
            TempOpSeaeEdiEntity.CUSTOMERNAME = "";
            TempOpSeaeEdiEntity.BLTYPE = "";
            TempOpSeaeEdiEntity.STLNAME = "";

            TempOpSeaeEdiEntity.SHIPPERID = "";
            TempOpSeaeEdiEntity.CONSIGNEEID = "";
            TempOpSeaeEdiEntity.NOTIFYPARTYID = "";
            TempOpSeaeEdiEntity.SHIPPER = "";
            TempOpSeaeEdiEntity.CONSIGNEE = "";
            TempOpSeaeEdiEntity.NOTIFYPARTY = "";
            TempOpSeaeEdiEntity.AGENTID = "";
            TempOpSeaeEdiEntity.AGENT = "";
            TempOpSeaeEdiEntity.YARD = "";
            TempOpSeaeEdiEntity.VESSEL = "";
            TempOpSeaeEdiEntity.VOYNO = "";
            TempOpSeaeEdiEntity.PlACERECEIPT = "";
            TempOpSeaeEdiEntity.PORTLOADID = "";
            TempOpSeaeEdiEntity.PORTLOAD = "";
            TempOpSeaeEdiEntity.PORTDISCHARGEID = "";
            TempOpSeaeEdiEntity.PORTDISCHARGE = "";
            TempOpSeaeEdiEntity.PLACEDELIVERYID = "";
            TempOpSeaeEdiEntity.PLACEDELIVERY = "";
            TempOpSeaeEdiEntity.DESTINATIONID = "";
            TempOpSeaeEdiEntity.DESTINATION = "";
            TempOpSeaeEdiEntity.NOBILL = "";
            TempOpSeaeEdiEntity.ISSUETYPE = "";
            TempOpSeaeEdiEntity.ISSUEPLACE = "";
            TempOpSeaeEdiEntity.BLFRT = "";
            TempOpSeaeEdiEntity.PREPARDAT = "";
            TempOpSeaeEdiEntity.PAYABLEAT = "";
            TempOpSeaeEdiEntity.SERVICE = "";
            TempOpSeaeEdiEntity.MARKS = "";
            TempOpSeaeEdiEntity.CNTRSEALNO = "";
            TempOpSeaeEdiEntity.NOPKGS = "";
            TempOpSeaeEdiEntity.DESCRIPTION = "";
            TempOpSeaeEdiEntity.GOODSNAME = "";

            TempOpSeaeEdiEntity.GROSSWEIGHT = "";
            TempOpSeaeEdiEntity.MEASUREMENT = "";
            TempOpSeaeEdiEntity.PKGS = 0;
            TempOpSeaeEdiEntity.KINDPKGS = "";
            TempOpSeaeEdiEntity.KGS = 0;
            TempOpSeaeEdiEntity.CBM = 0;
            TempOpSeaeEdiEntity.TOTALNO = "";

            TempOpSeaeEdiEntity.CNTRNO = "";
            TempOpSeaeEdiEntity.CNTR1 = 0;
            TempOpSeaeEdiEntity.CNTR2 = 0;
            TempOpSeaeEdiEntity.CNTR3 = 0;
            TempOpSeaeEdiEntity.CNTR4 = 0;
            TempOpSeaeEdiEntity.CNTR5 = 0;
            TempOpSeaeEdiEntity.CNTR6 = 0;
            TempOpSeaeEdiEntity.CNTR7 = 0;
            TempOpSeaeEdiEntity.CNTR8 = 0;
            TempOpSeaeEdiEntity.CNTR9 = 0;
            TempOpSeaeEdiEntity.CNTR10 = 0;
            TempOpSeaeEdiEntity.OTCNTR = 0;
            TempOpSeaeEdiEntity.TEU = 0;
            TempOpSeaeEdiEntity.CNTRTOTAL = "";

            TempOpSeaeEdiEntity.INPUTBY = "";
            DataSet ds = CalbeRo.DataAccess.SqlHelper.OpenSqlDataSet(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, "select SHOWNAME from [user] where GID ='" + this.hdUserID.Value + "'");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    TempOpSeaeEdiEntity.INPUTBY = ds.Tables[0].Rows[0]["SHOWNAME"].ToString().Trim();
                }
            }
            TempOpSeaeEdiEntity.OP = "";
            TempOpSeaeEdiEntity.CUSTSERVICE = "";
            TempOpSeaeEdiEntity.LANE = "";
            TempOpSeaeEdiEntity.SALE = "";
            TempOpSeaeEdiEntity.CARRIER = "";
            TempOpSeaeEdiEntity.FORWARDER = "";
            TempOpSeaeEdiEntity.CUSTOMSER = "";
            TempOpSeaeEdiEntity.TRUCKER = "";
            TempOpSeaeEdiEntity.INVNO = "";
            TempOpSeaeEdiEntity.CARGOID = "";
            TempOpSeaeEdiEntity.DCLASS = "";
            TempOpSeaeEdiEntity.DUNNO = "";
            TempOpSeaeEdiEntity.REEFERF = "";

            TempOpSeaeEdiEntity.TEMPID = "";
            TempOpSeaeEdiEntity.TEMPSET = "";
            TempOpSeaeEdiEntity.TEMPMAX = "";
            TempOpSeaeEdiEntity.TEMPMIN = "";
            TempOpSeaeEdiEntity.BSSOURCE = "";
            TempOpSeaeEdiEntity.BSSOURCEDETAIL = "";
            TempOpSeaeEdiEntity.CUSTOMSNUM = 0;
            TempOpSeaeEdiEntity.CONTRACTNO = "";
            TempOpSeaeEdiEntity.ORDTYPE = "";
            TempOpSeaeEdiEntity.ORDERNO = "";
            TempOpSeaeEdiEntity.INSURANCEER = "";
            TempOpSeaeEdiEntity.INSURANCENO = "";
            TempOpSeaeEdiEntity.INAMOUT = 0;
            TempOpSeaeEdiEntity.ISVOU = false;
            TempOpSeaeEdiEntity.VOUNO = "";
            TempOpSeaeEdiEntity.REMARK = "";
            TempOpSeaeEdiEntity.STATUS1 = false;
            TempOpSeaeEdiEntity.STATUS2 = false;
            TempOpSeaeEdiEntity.STATUS3 = false;
            TempOpSeaeEdiEntity.STATUS4 = false;
            TempOpSeaeEdiEntity.STATUS5 = false;

            TempOpSeaeEdiEntity.ISFUMIGATION = false;
            TempOpSeaeEdiEntity.ISSTORAGE = false;
            TempOpSeaeEdiEntity.ISLAND = false;
            TempOpSeaeEdiEntity.ISCUSTOMS = false;
            TempOpSeaeEdiEntity.ISINSPECTION = false;
            TempOpSeaeEdiEntity.ISBOOKING = false;
            TempOpSeaeEdiEntity.ISAGENT = false;
            TempOpSeaeEdiEntity.ISHBLNO = false;
            TempOpSeaeEdiEntity.SERVICE9 = false;
            TempOpSeaeEdiEntity.SERVICE10 = false;
            TempOpSeaeEdiEntity.ISFUMIGATION = false;
            TempOpSeaeEdiEntity.ISSTORAGE = false;
            TempOpSeaeEdiEntity.ISLAND = false;
            TempOpSeaeEdiEntity.ISCUSTOMS = false;
            TempOpSeaeEdiEntity.ISINSPECTION = false;
            TempOpSeaeEdiEntity.ISBOOKING = false;
            TempOpSeaeEdiEntity.ISAGENT = false;
            TempOpSeaeEdiEntity.ISHBLNO = false;
            TempOpSeaeEdiEntity.DOC = "";
            TempOpSeaeEdiEntity.PACKINGTYPE = "";
            TempOpSeaeEdiEntity.WAREHOUSE = "";
            TempOpSeaeEdiEntity.CORPID = "";
            TempOpSeaeEdiEntity.SALEDEPT = "";
            TempOpSeaeEdiEntity.MBLFRT = "";

            TempOpSeaeEdiEntity.OPERATOR = "";
            TempOpSeaeEdiEntity.OPERATORTEL = "";
            TempOpSeaeEdiEntity.OPERATORFAX = "";
            TempOpSeaeEdiEntity.OPERATOREMAIL = "";
            TempOpSeaeEdiEntity.FINANCIALSTAFF = "";
            TempOpSeaeEdiEntity.FINANCIALSTAFFTEL = "";
            TempOpSeaeEdiEntity.FINANCIALSTAFFFAX = "";
            TempOpSeaeEdiEntity.FINANCIALSTAFFEMAIL = "";
            TempOpSeaeEdiEntity.OPERATORCODE = "";
            TempOpSeaeEdiEntity.FINANCIALSTAFFCODE = "";
        }

        /// <summary>
        /// Sums the leading whole numbers of a multi-line package text. Lines are split on \r\n
        /// with empty lines dropped, and for each line the longest prefix that IsNumeric accepts is
        /// kept. Int32.Parse allows trailing spaces, so "10 CARTONS" keeps "10 " and counts 10, and
        /// "10 CARTONS\r\n5 PALLETS" totals 15. Null or empty input gives 0.
        /// </summary>
        private int getPKGS(string strNOPKGS)
        {
            int tot = 0;
            if (strNOPKGS != null && strNOPKGS != "")
            {
                string[] strright = strNOPKGS.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                string[] strleft = new string[strright.Length];
                if (strright != null && strright.Length > 0)
                {
                    for (int i = 0; i < strright.Length; i++)
                    {
                        for (int j = 0; j < strright[i].Length; j++)
                        {
                            string strchar = strright[i].Trim().Substring(0, j + 1);
                            bool a = IsNumeric(strchar);
                            if (a)
                            {
                                strleft[i] = strchar;
                            }
                            else
                            {
                                break;
                            }
                        }
                        tot = tot + (Int32.Parse(strleft[i]));
                    }
                }
            }
            return tot;
        }

        /// <summary>
        /// Returns the upper-cased package kind that follows the number in each line. Each line
        /// keeps the text from the first position where the prefix stops being a number, so "10
        /// cartons" yields "CARTONS", with the space absorbed into the number. Empty input gives
        /// "".
        /// </summary>
        private string getKINDPKGS(string strNOPKGS)
        {
            string str = "";
            if (strNOPKGS != null && strNOPKGS != "")
            {
                string[] strright = strNOPKGS.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                string[] strleft = new string[strright.Length];
                if (strright != null && strright.Length > 0)
                {
                    for (int i = 0; i < strright.Length; i++)
                    {
                        for (int j = 0; j < strright[i].Length; j++)
                        {
                            string strchar = strright[i].Trim().Substring(0, j + 1);
                            bool a = IsNumeric(strchar);
                            if (a)
                            {
                                strleft[i] = "";
                            }
                            else
                            {
                                strleft[i] = strright[i].Trim().Substring(j).ToUpper();
                                break;
                            }
                        }
                    }
                }
                // A single line returns its own kind. With several lines, the kind is returned
                // only if every line's kind equals the last line's, and otherwise the result is
                // "PACKAGES". So "1 BOX\r\n2 BOX" gives "BOX" and "10 CARTONS\r\n5 PALLETS" gives
                // "PACKAGES".
                for (int i = 0; i < strleft.Length; i++)
                {
                    if (strleft.Length == 1)
                    {
                        str = strleft[i].ToString().Trim().ToUpper();
                        break;
                    }
                    else
                    {
                        if (strleft[i] == strleft[strleft.Length - 1])
                        {
                            str = strleft[i].ToString().Trim().ToUpper();
                        }
                        else
                        {
                            str = "PACKAGES";
                            break;
                        }
                    }
                }
            }
            return str;
        }

        #region 分拨

        #region bind
        /// <summary>
        /// Loads the legs of the current id and binds them. An empty set is bound as well, which
        /// clears the grid, while a null DataSet leaves the grid as it was.
        /// </summary>
        protected void gvMidwayBind()
        {
            DataSet ds;
            
            ds = T_ALL_DA.GetTopSeaeMidway(this.ViewState["GID"].ToString().Trim());
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    this.gvMidway.DataSource = ds;
                    this.gvMidway.DataBind();
                }
                else
                {
                    this.gvMidway.DataSource = ds;
                    this.gvMidway.DataBind();
                }
            }
        }

        /// <summary>
        /// Rebinds the grid for editing. When rows exist, it asks the client, through a data item
        /// of UpdatePanel4, to run initComboMidway with the first 15 characters of the ClientID of
        /// the edited row's first cell. iRow must be a valid row index.
        /// </summary>
        protected void gvMidwayBind2(int iRow)
        {
            DataSet ds;

            ds = T_ALL_DA.GetTopSeaeMidway(this.ViewState["GID"].ToString().Trim());
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    this.gvMidway.DataSource = ds;
                    this.gvMidway.DataBind();

                    ScriptManager.GetCurrent(this.Page).RegisterDataItem(UpdatePanel4, "initComboMidway('" + gvMidway.Rows[iRow].Cells[0].ClientID.ToString().Trim().Substring(0, 15) + "')", true);
                }
            }
        }
        #endregion

        #region 事件
        /// <summary>
        /// When the footer is created and data rows exist, registers initComboMidwayAdd with the
        /// first 12 characters of the first data row's cell ClientID and a two-digit number. With
        /// no data rows nothing is registered.
        /// </summary>
        protected void gvMidway_RowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Footer && gvMidway.Rows.Count > 0) // Mono lists the data rows only after the footer is made
            {
                // The number is the data row count plus 2, padded with "0" below 10, so 3 rows
                // give "05" and 8 rows give "10".
                int rowCount = this.gvMidway.Rows.Count + 2;

                if (rowCount < 10)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key16", "<script>initComboMidwayAdd('" + gvMidway.Rows[0].Cells[0].ClientID.ToString().Trim().Substring(0, 12) + "','0" + rowCount + "');</script>");
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key17", "<script>initComboMidwayAdd('" + gvMidway.Rows[0].Cells[0].ClientID.ToString().Trim().Substring(0, 12) + "','" + rowCount + "');</script>");
                }
            }
        }

        /// <summary>
        /// Leaves edit mode, hides the insert footer and rebinds, discarding any unsaved edits.
        /// </summary>
        protected void gvMidway_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            this.gvMidway.ShowFooter = false;
            this.gvMidway.EditIndex = -1;
            gvMidwayBind();
        }

        /// <summary>
        /// Refuses to delete when GetISBSNO finds nothing for the current id, which means the
        /// record has not been saved, and alerts "无数据！". Otherwise the leg is deleted by its key. A
        /// non-empty result is an error alert, and the grid is rebound only on success.
        /// </summary>
        protected void gvMidway_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            string sBSNO = T_ALL_DA.GetISBSNO(this.ViewState["GID"].ToString().Trim());
            if (sBSNO == "")
            {
                ScriptManager.RegisterStartupScript(UpdatePanel4, this.GetType(), "unReport52", "alert('无数据！');", true);
                return;
            }

            this.gvMidway.ShowFooter = false;

            // The leg is identified by the grid's DataKeys value for the row, not by its position
            // in the data.
            string strgvID = this.gvMidway.DataKeys[e.RowIndex].Value.ToString().Trim();

            string sResult = T_ALL_DA.GetTopSeaeMidwayDel(strgvID, this.hdUserID.Value.Trim());
            if (sResult != "")
            {
                ScriptManager.RegisterStartupScript(UpdatePanel4, this.GetType(), "unReport41", "alert('" + sResult + "');", true);
            }
            else
            {
                gvMidway.EditIndex = -1;
                gvMidwayBind();
            }
        }

        /// <summary>
        /// Uses the same saved-record guard as deleting, then enters edit mode for the chosen row
        /// and rebinds through gvMidwayBind2 so that the row's client script runs.
        /// </summary>
        protected void gvMidway_RowEditing(object sender, GridViewEditEventArgs e)
        {
            string sBSNO = T_ALL_DA.GetISBSNO(this.ViewState["GID"].ToString().Trim());
            if (sBSNO == "")
            {
                ScriptManager.RegisterStartupScript(UpdatePanel4, this.GetType(), "unReport52", "alert('暂无数据行，请先添加数据！');", true);
                return;
            }

            this.gvMidway.ShowFooter = false;
            this.gvMidway.EditIndex = e.NewEditIndex;
            gvMidwayBind2(e.NewEditIndex);
        }

        /// <summary>
        /// Reads the edited row's inputs by their control ids, which must match the grid template,
        /// including the spelling hd_comboPORTDISCHAGE. The values are saved through
        /// GetTopSeaeMidwayUp under the row's DataKey. A non-empty result is an error alert, and
        /// the row stays in edit mode.
        /// </summary>
        protected void gvMidway_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            this.gvMidway.ShowFooter = false;

            // This local gvid hides the page field of the same name.
            string gvid = this.gvMidway.DataKeys[e.RowIndex].Value.ToString().Trim();

            string v_comboMIDNUM = ((HtmlInputHidden)gvMidway.Rows[e.RowIndex].FindControl("hd_comboMIDNUM")).Value;//1
            string v_comboTRANTYPE = ((HtmlInputHidden)gvMidway.Rows[e.RowIndex].FindControl("hd_comboTRANTYPE")).Value;//2
            string v_comboVESSEL_VOYNO = ((HtmlInputText)gvMidway.Rows[e.RowIndex].FindControl("hd_comboVESSEL_VOYNO")).Value;//3
            string v_ETD = ((TextBox)gvMidway.Rows[e.RowIndex].FindControl("tbETD")).Text.Trim();//4
            string v_PORTDISCHAGE = ((HtmlInputHidden)gvMidway.Rows[e.RowIndex].FindControl("hd_comboPORTDISCHAGE")).Value;//6

            string result = T_ALL_DA.GetTopSeaeMidwayUp(gvid, v_comboMIDNUM, v_comboTRANTYPE, v_comboVESSEL_VOYNO, v_ETD, v_PORTDISCHAGE, this.hdUserID.Value.Trim());

            if (result != "")
            {
                ScriptManager.RegisterStartupScript(UpdatePanel4, this.GetType(), "unReport42", "alert('" + result + "');", true);
            }
            else
            {
                gvMidway.EditIndex = -1;
                gvMidwayBind();
            }
        }

        /// <summary>
        /// Showing the footer and rebinding renders the insert row, which RowCommand reads when the
        /// "Insert" command fires.
        /// </summary>
        protected void ibMidway_Click(object sender, ImageClickEventArgs e)
        {
            this.gvMidway.ShowFooter = true;
            gvMidwayBind();
        }

        /// <summary>
        /// "Insert" adds a leg to the current id from the footer inputs, and "Cancel" only hides
        /// the footer.
        /// </summary>
        protected void gvMidway_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName == "Insert")
            {
                string sBSNO = T_ALL_DA.GetISBSNO(this.ViewState["GID"].ToString().Trim());
                if (sBSNO == "")
                {
                    // When the main record has not been saved yet, getAdd first inserts it from
                    // the current form so that the new leg has a parent record.
                    getAdd();
                }
                this.gvMidway.ShowFooter = false;

                // The footer inputs use the same control ids as the edit row, so both must be kept
                // in step with the grid template.
                string v_comboMIDNUM = ((HtmlInputHidden)gvMidway.FooterRow.FindControl("hd_comboMIDNUM")).Value;//1
                string v_comboTRANTYPE = ((HtmlInputHidden)gvMidway.FooterRow.FindControl("hd_comboTRANTYPE")).Value;//2
                string v_comboVESSEL_VOYNO = ((HtmlInputText)gvMidway.FooterRow.FindControl("hd_comboVESSEL_VOYNO")).Value;//3
                string v_ETD = ((TextBox)gvMidway.FooterRow.FindControl("tbETD")).Text.Trim();//4
                string v_PORTDISCHARGE = ((HtmlInputHidden)gvMidway.FooterRow.FindControl("hd_comboPORTDISCHAGE")).Value;//6

                // Success is an empty result. Any other text is shown as an alert, and the grid is
                // not rebound.
                string result = T_ALL_DA.GetTopSeaeMidwayInsert(this.ViewState["GID"].ToString().Trim(), v_comboMIDNUM, v_comboTRANTYPE, v_comboVESSEL_VOYNO, v_ETD, v_PORTDISCHARGE, this.hdUserID.Value.Trim());

                if (result != "")
                {
                    ScriptManager.RegisterStartupScript(UpdatePanel4, this.GetType(), "unReport43", "alert('" + result + "');", true);
                }
                else
                {
                    gvMidway.EditIndex = -1;
                    gvMidwayBind();
                }
            }
            else if (e.CommandName == "Cancel")
            {
                // Only the footer is hidden; the grid is not rebound here.
                this.gvMidway.ShowFooter = false;
            }
        }

        #endregion
        #endregion

        //判断是否为数字
        public bool IsNumeric(string s)
        {
            // Returns true when Int32.Parse accepts the whole string, which allows surrounding
            // spaces and a leading sign, so "12" and "12 " are true. "", "1.5", "12a" and values
            // beyond 2147483647 are false. Null is false as well, because the bare catch also
            // takes the ArgumentNullException.
            Int32 i = 0;
            bool strq = true;
            try
            {
                i = Int32.Parse(s);
            }
            catch
            {
                i = 0;
                strq = false;
            }
            return strq;
        }

        /// <summary>
        /// Doubles single quotes so the text can sit inside a quoted SQL literal, turning it's into
        /// it''s. Null becomes an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Merges the posted container list into op_ctn. Stored rows are matched to posted entries
        /// by CTN_ID (TopCtn1), and each match's columns are compared as trimmed text. Changed
        /// columns go into one UPDATE and one log line, and the matched entry is removed. Leftover
        /// entries are new and go to InsertTopCtn, after which the totals are rebuilt and
        /// recvContainer is emptied.
        /// </summary>
        private void SaveRecvTopCtn(JsonTopCtnGroupEntity tempGroupEntity)
        {           
            //分箱主表id
            this.ViewState["CNTRTOTAL"] = "";
            // A null group only clears the posted JSON.
            if (tempGroupEntity != null)
            {
                List<JsonTopCtnEntity> tempEntities = new List<JsonTopCtnEntity>();
                tempEntities = tempGroupEntity.JsonTopCtnEntities;

                TopCtnDA tempDA = new TopCtnDA();
                DataTable Dt = new DataTable();
                string strSQL = "";
                if (tempGroupEntity.JsonTopCtnEntities.Count > 0)
                {
                    // The owner id comes from the first entry's TopCtn12, or from the current GID
                    // when that is blank, and every entry is read as belonging to that one owner.
                    string tempMenuID = tempGroupEntity.JsonTopCtnEntities[0].TopCtn12.Trim();
                    if (tempMenuID == "")
                    {
                        strSQL = " SELECT CTN_ID,CTNALL,CTNNUM,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT FROM op_ctn WHERE 1=1 AND BSNO = '"
                            + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'";
                    }
                    else
                    {
                        strSQL = " SELECT CTN_ID,CTNALL,CTNNUM,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT FROM op_ctn WHERE 1=1 AND BSNO = '"
                        + EscapeSql(tempMenuID) + "'";
                    }
                }
                else
                {
                    // An empty list changes nothing and returns at once.
                    return;
                }

                // These are the stored rows against which the posted entries are compared.
                Dt = tempDA.GetExcuteSql(strSQL).Tables[0];

                //Log
                string strBSNO = "";
                // The record is reloaded only for log text, so strBSNO actually holds the MBLNO,
                // or "" when it is null.
                TopSeaeEntity = SeaExportInfoDA.GetID(this.ViewState["GID"].ToString().Trim());
                if (TopSeaeEntity.MBLNO != null)
                {
                    strBSNO = TopSeaeEntity.MBLNO.ToString().Trim();
                }

                ArrayList tempUpdateSqlList = new ArrayList();
                ArrayList tempLogList = new ArrayList();
                Logger logger = Logger.Instance;
                for (int row = 0; row < Dt.Rows.Count; row++)
                {
                    // A linear search finds the entry with this CTN_ID, and at most one entry is
                    // used for each stored row.
                    foreach (JsonTopCtnEntity t in tempEntities)
                    {
                        if (Dt.Rows[row]["CTN_ID"].ToString().Trim().Equals(t.TopCtn1.Trim()))
                        {
                            string tempSQLType = "";
                            string tempSQLColumn = "";
                            LogEntity tempLogValue = new LogEntity();

                            // The posted text "null", in any letter case, stands for empty. The
                            // comparison is textual, so a stored "10.00" against a posted "10"
                            // counts as a change and is both updated and logged.
                            string tempCTNALL = t.TopCtn2.Trim().ToLower().Equals("null") ? "" : t.TopCtn2.Trim();
                            if (!Dt.Rows[row]["CTNALL"].ToString().Trim().Equals(tempCTNALL))
                            {
                                tempSQLType += string.Format(" CTNALL = '{0}'", EscapeSql(tempCTNALL));
                                tempSQLColumn += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE), "箱型",
                                     Dt.Rows[row]["CTNALL"].ToString().Trim(), tempCTNALL);
                            }

                            int tempCTNNUM = t.TopCtn3.Equals("null") ? 0 : t.TopCtn3;
                            if (!Dt.Rows[row]["CTNNUM"].ToString().Trim().Equals(tempCTNNUM.ToString()))
                            {
                                tempSQLType += string.Format(",CTNNUM = '{0}'", tempCTNNUM);
                                tempSQLColumn += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE), "箱量",
                                     Dt.Rows[row]["CTNNUM"].ToString().Trim(), tempCTNNUM);
                            }

                            string tempCNTRNO = t.TopCtn4.Trim().ToLower().Equals("null") ? "" : t.TopCtn4.Trim();
                            if (!Dt.Rows[row]["CNTRNO"].ToString().Trim().Equals(tempCNTRNO))
                            {
                                tempSQLType += string.Format(",CNTRNO = '{0}'", EscapeSql(tempCNTRNO));
                                tempSQLColumn += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE), "箱号",
                                     Dt.Rows[row]["CNTRNO"].ToString().Trim(), tempCNTRNO);
                            }

                            string tempSEALNO = t.TopCtn5.Trim().ToLower().Equals("null") ? "" : t.TopCtn5.Trim();
                            if (!Dt.Rows[row]["SEALNO"].ToString().Trim().Equals(tempSEALNO))
                            {
                                tempSQLType += string.Format(",SEALNO = '{0}'", EscapeSql(tempSEALNO));
                                tempSQLColumn += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE), "封号",
                                     Dt.Rows[row]["SEALNO"].ToString().Trim(), tempSEALNO);
                            }

                            string tempPKGS = t.TopCtn6.ToString().Trim().ToLower().Equals("null") ? "" : t.TopCtn6.ToString().Trim();
                            if (!Dt.Rows[row]["PKGS"].ToString().Trim().Equals(tempPKGS))
                            {
                                tempSQLType += string.Format(",PKGS = '{0}'", EscapeSql(tempPKGS));
                                tempSQLColumn += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE), "件数",
                                     Dt.Rows[row]["PKGS"].ToString().Trim(), tempPKGS);
                            }

                            string tempKINDPKGS = t.TopCtn7.Trim().ToLower().Equals("null") ? "" : t.TopCtn7.Trim();
                            if (!Dt.Rows[row]["KINDPKGS"].ToString().Trim().Equals(tempKINDPKGS))
                            {
                                tempSQLType += string.Format(",KINDPKGS = '{0}'", EscapeSql(tempKINDPKGS));
                                tempSQLColumn += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE), "包装类型",
                                     Dt.Rows[row]["KINDPKGS"].ToString().Trim(), tempKINDPKGS);
                            }

                            string tempKGS = t.TopCtn8.ToString().Trim().ToLower().Equals("null") ? "" : t.TopCtn8.ToString().Trim();
                            if (!Dt.Rows[row]["KGS"].ToString().Trim().Equals(tempKGS))
                            {
                                tempSQLType += string.Format(",KGS = '{0}'", EscapeSql(tempKGS));
                                tempSQLColumn += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE), "箱内货重",
                                     Dt.Rows[row]["KGS"].ToString().Trim(), tempKGS);
                            }

                            string tempTAREWEIGHT = t.TopCtn9.ToString().Trim().ToLower().Equals("null") ? "" : t.TopCtn9.ToString().Trim();
                            if (!Dt.Rows[row]["TAREWEIGHT"].ToString().Trim().Equals(tempTAREWEIGHT))
                            {
                                tempSQLType += string.Format(",TAREWEIGHT = '{0}'", EscapeSql(tempTAREWEIGHT));
                                tempSQLColumn += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE), "箱皮重",
                                     Dt.Rows[row]["TAREWEIGHT"].ToString().Trim(), tempTAREWEIGHT);
                            }

                            string tempCBM = t.TopCtn10.ToString().Trim().ToLower().Equals("null") ? "" : t.TopCtn10.ToString().Trim();
                            if (!Dt.Rows[row]["CBM"].ToString().Trim().Equals(tempCBM))
                            {
                                tempSQLType += string.Format(",CBM = '{0}'", EscapeSql(tempCBM));
                                tempSQLColumn += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE), "尺码",
                                     Dt.Rows[row]["CBM"].ToString().Trim(), tempCBM);
                            }

                            string tempREMARK = t.TopCtn11.Trim().ToLower().Equals("null") ? "" : t.TopCtn11.Trim();
                            if (!Dt.Rows[row]["REMARK"].ToString().Trim().Equals(tempREMARK))
                            {
                                tempSQLType += string.Format(",REMARK = '{0}'", EscapeSql(tempREMARK));
                                tempSQLColumn += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE), "备注",
                                     Dt.Rows[row]["REMARK"].ToString().Trim(), tempREMARK);
                            }

                            // Only rows with at least one changed column produce SQL. When CTNALL
                            // is unchanged, the SET list starts with a comma, which is trimmed, so
                            // ",SEALNO = 'X'" becomes "SEALNO = 'X'".
                            if (tempSQLColumn.Trim().Length > 1)
                            {
                                if (tempSQLType.Trim().StartsWith(","))
                                {
                                    tempSQLType = tempSQLType.Trim().Substring(1);
                                }

                                // The UPDATE targets the single op_ctn row with this CTN_ID, and
                                // the log line names the MBLNO and the stored container type.
                                string tempUpdateSql = string.Format("UPDATE {0} SET {1} WHERE CTN_ID = '{2}'", "op_ctn", tempSQLType, EscapeSql(t.TopCtn1.Trim()));
                                tempUpdateSqlList.Add(tempUpdateSql);
                                tempLogList.Add(string.Format("{0} {1} {2} ",
                                 strShowName, "修改主提单号为：“" + strBSNO.Trim() + "”箱型为：“" + Dt.Rows[row]["CTNALL"].ToString().Trim() + "”的集装箱内容", tempSQLColumn));
                            }

                            // Removing the matched entry marks it as existing, so only unmatched
                            // entries reach the insert step. The break right after it is required,
                            // because continuing a foreach over a list that has just changed
                            // throws InvalidOperationException.
                            tempEntities.Remove(t);
                            break;
                        }
                    }
                }

                if (tempUpdateSqlList.Count > 0)
                {
                    // All updates run as one batch, and log lines are written only when the batch
                    // reports 1.
                    int tempState = tempDA.UpdateTopCtnFromGrid(tempUpdateSqlList);
                    if (tempState == 1)
                    {
                        //Log
                        if (tempLogList.Count > 0)
                        {
                            for (int row = 0; row < tempLogList.Count; row++)
                            {                               
                                LogEntity logValueLog = new LogEntity();
                                logValueLog.GID = System.Guid.NewGuid().ToString();
                                logValueLog.Name = "更新集装箱列表信息";
                                logValueLog.LogType = "UPDATE 更新操作";
                                logValueLog.CreateUserID = this.hdUserID.Value.Trim();
                                logValueLog.LogContent = tempLogList[row].ToString();

                                logger.WriteLog(logValueLog);
                            }
                        }
                    }
                }

                // Entries with no stored CTN_ID match are inserted as new containers.
                if (tempEntities.Count > 0)
                {
                    this.InsertTopCtn(tempEntities, 1);
                }
                // The totals are rebuilt from op_ctn after the updates and inserts, and then the
                // per-type container codes are written.
                getCNTRTOTAL();
                setCNT();
                // Both copies of the JSON are cleared so the next postback does not merge the same
                // rows again.
                this.recvJSON = "";
                this.recvContainer.Value = "";
            }
            else
            {
                this.recvJSON = "";
                this.recvContainer.Value = "";
            }
        }

        /// <summary>
        /// Builds one INSERT into op_ctn for each entry, with TopCtn1 as CTN_ID and TopCtn2 to
        /// TopCtn11 as the container columns. In text columns the literal "null" becomes an empty
        /// string. All statements go to InsertTopCtnFromGrid as one batch, and nothing is sent for
        /// an empty list.
        /// </summary>
        public void InsertTopCtn(List<JsonTopCtnEntity> TopCtnEntities, int iType)
        {
            //分箱主表id
            this.ViewState["CNTRTOTAL"] = "";
            ArrayList tempSqlList = new ArrayList();
            TopCtnDA tempDA = new TopCtnDA();
            foreach (JsonTopCtnEntity t in TopCtnEntities)
            {
                string fieldArg = "";
                string valueArg = "";
                string tempSQL = "";

                fieldArg += "CTN_ID";
                valueArg += string.Format("'{0}'", EscapeSql(t.TopCtn1.Trim().Equals("null") ? "" : t.TopCtn1.Trim()));

                fieldArg += ",BSNO";
                // BSNO is TopCtn12, or the current GID when TopCtn12 is blank or "null".
                if (t.TopCtn12.Trim().Equals(""))
                {
                    valueArg += string.Format(",'{0}'", EscapeSql(this.ViewState["GID"].ToString().Trim()));
                }
                else
                {
                    valueArg += string.Format(",'{0}'", EscapeSql(t.TopCtn12.Trim().Equals("null") ? this.ViewState["GID"].ToString().Trim() : t.TopCtn12.Trim()));
                }

                fieldArg += ",CTNALL";
                valueArg += string.Format(",'{0}'", EscapeSql(t.TopCtn2.Trim().Equals("null") ? "" : t.TopCtn2.Trim()));

                fieldArg += ",CTNNUM";
                valueArg += string.Format(",'{0}'", t.TopCtn3.Equals("null") ? 0 : t.TopCtn3);

                fieldArg += ",CNTRNO";
                valueArg += string.Format(",'{0}'", EscapeSql(t.TopCtn4.Trim().Equals("null") ? "" : t.TopCtn4.Trim()));

                fieldArg += ",SEALNO";
                valueArg += string.Format(",'{0}'", EscapeSql(t.TopCtn5.Trim().Equals("null") ? "" : t.TopCtn5.Trim()));

                fieldArg += ",PKGS";
                valueArg += string.Format(",'{0}'", t.TopCtn6.Equals("null") ? 0 : t.TopCtn6);

                fieldArg += ",KINDPKGS";
                valueArg += string.Format(",'{0}'", EscapeSql(t.TopCtn7.Trim().Equals("null") ? "" : t.TopCtn7.Trim()));

                fieldArg += ",KGS";
                valueArg += string.Format(",'{0}'", t.TopCtn8.Equals("null") ? 0 : t.TopCtn8);

                fieldArg += ",TAREWEIGHT";
                valueArg += string.Format(",'{0}'", t.TopCtn9.Equals("null") ? 0 : t.TopCtn9);

                fieldArg += ",CBM";
                valueArg += string.Format(",'{0}'", t.TopCtn10.Equals("null") ? 0 : t.TopCtn10);

                fieldArg += ",REMARK";
                valueArg += string.Format(",'{0}'", EscapeSql(t.TopCtn11.Trim().Equals("null") ? "" : t.TopCtn11.Trim()));

                if (!fieldArg.Trim().Equals("") && !valueArg.Trim().Equals(""))
                {
                    if (fieldArg.Trim().StartsWith(","))
                    {
                        fieldArg = fieldArg.Trim().Substring(1);
                    }

                    if (valueArg.Trim().StartsWith(","))
                    {
                        valueArg = valueArg.Trim().Substring(1);
                    }

                    // The column list and the value list are built in the same order, so each
                    // value lines up with its column.
                    tempSQL = string.Format("INSERT INTO {0} ({1}) VALUES({2})", "op_ctn", fieldArg, valueArg);
                    tempSqlList.Add(tempSQL);
                }
            }

            if (tempSqlList.Count > 0)
            {
                int tempState = tempDA.InsertTopCtnFromGrid(tempSqlList);
            }
        }

        /// <summary>
        /// Calls GetCTNCODEInsert for each op_ctn row of the current record, passing the row's
        /// type, count, id and details. The first non-empty result is treated as an error: it is
        /// alerted, the browser goes back and the remaining rows are skipped.
        /// </summary>
        protected void setCNT()
        {
            DataSet ds = TopCtnDA.GetFieldAll(" and BSNO='" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    string strResult;
                    foreach (DataTable table in ds.Tables)
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            // CTNNUM must hold an integer text, or Int32.Parse throws before the
                            // call is made.
                            strResult = T_ALL_DA.GetCTNCODEInsert("op_seae", this.ViewState["GID"].ToString().Trim(), this.hdUserID.Value.Trim(), row["CTNALL"].ToString().Trim(),
                                Int32.Parse(row["CTNNUM"].ToString().Trim()), row["CTN_ID"].ToString().Trim(), row["REMARK"].ToString().Trim(), row["CNTRNO"].ToString().Trim(), row["SEALNO"].ToString().Trim(), row["PKGS"].ToString().Trim(), row["KGS"].ToString().Trim(),
                                row["CBM"].ToString().Trim());
                            if (strResult != "")
                            {
                                Response.Write("<script>alert('" + strResult + "');history.back();</script>");
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes two summaries of the record's containers into op_seae. CNTRTOTAL lists type*count
        /// pairs, and CNTRSEALNO has one line per container in the form number/seal/type, each line
        /// ending in \r\n.
        /// </summary>
        protected void getCNTRTOTAL()
        {
            DataSet ds = TopCtnDA.GetFieldAll(" and BSNO='" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    string strCTN = "";
                    string strCTN2 = "";
                    int iResult;
                    foreach (DataTable table in ds.Tables)
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            // Rows of type T1 with count 2 and type T2 with count 1 build "T1*2 /
                            // T2*1 / ".
                            strCTN += row["CTNALL"].ToString().Trim() + "*" + row["CTNNUM"].ToString().Trim() + " / ";
                            strCTN2 += row["CNTRNO"].ToString().Trim() + "/" + row["SEALNO"].ToString().Trim() + "/" + row["CTNALL"].ToString().Trim() + "\r\n";
                        }
                    }
                    // Trimming and then dropping the last character turns "T1*2 / T2*1 / " into
                    // "T1*2 / T2*1 ", so the trailing space before the removed slash remains.
                    strCTN = strCTN.Trim().Substring(0, strCTN.Trim().Length - 1);
                    // Both summaries are written to the op_seae row of the current id.
                    iResult = CrmSeaeorderDA.UpdateInfoCNTRTOTAL("update op_seae set CNTRTOTAL='" + EscapeSql(strCTN) + "',CNTRSEALNO='" + EscapeSql(strCTN2) + "' where BSNO='" + EscapeSql(this.ViewState["GID"].ToString().Trim()) + "'", this.hdUserID.Value.Trim());
                }
                else
                {
                    // With no container rows, getAdd is called, and then the opener window is
                    // reloaded while this page goes back in history.
                    getAdd();
                    Response.Write("<script>window.opener.location.reload();history.back();</script>");
                }
            }
        }

        /// <summary>
        /// Turns the posted JSON text into a JsonTopCtnGroupEntity through the shared JsonHelper
        /// instance. The cast throws InvalidCastException if the helper returns any other type.
        /// </summary>
        public JsonTopCtnGroupEntity GetPostEntity(string tempValue)
        {
            string value = tempValue;
            JsonHelper.JSON jsonHelper = JsonHelper.JSON.Instance;
            JsonTopCtnGroupEntity modelValue = (JsonTopCtnGroupEntity)jsonHelper.ToObject(value);
            return modelValue;
        }
    }
}
