/*
 * Runs a sea-export booking order form through entry, submission and audit. On first load,
 * Page_Load reads the user and the handle, id and isAudit query values. It fills the form for a
 * new, copied or existing order, and it decides which controls the user may touch from the order
 * status and the user's range codes. The order number travels in Session["ORDNO"] and the mode in
 * Session["strHandleType"]. On every postback a non-empty hdEnter saves the header through
 * getEnter, and then the JSON in recvContainer is merged into crm_seaeorderctn and summarised into
 * CNTRTOTAL.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Data.SqlTypes;

using CalbeRo.DataAccess;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using CalbeRo.Log;
using Newtonsoft.Json;

namespace CalbeRo.Shipping
{
    public partial class SeaeOrderInfo : PageBase
    {
        #region Class property

        /// <summary>
        /// Helper for single-value lookups. GetStrSQL(column, sql) is called with the column to
        /// read and a query, and every caller here treats an empty string as "no row". GetAllSQL
        /// returns a whole DataSet and is used by getCodeRule.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private MoneyConvert MoneyConvert = new MoneyConvert();
        /// <summary>
        /// Working copy of the order header, shared by Page_Load, getAdd, getEdit and
        /// btAudit_Click. ASP.NET builds a new page object for each request, so this starts as a
        /// fresh instance every time and holds only what the current request loaded or filled.
        /// </summary>
        private CrmSeaeorderEntity CrmSeaeorderEntity = new CrmSeaeorderEntity(); //销售订舱基本属性
        private CrmSeaeorderDA CrmSeaeorderDA = new CrmSeaeorderDA(); //销售订舱基本方法
        private CrmSeaeorderctnDA CrmSeaeorderctnDA = new CrmSeaeorderctnDA(); //销售订舱基本方法
        /// <summary>
        /// Filled only by btAudit_Click. getCodeRule reads its ACCDATE for accounting-period rules,
        /// so ACCDATE must be set before the HBLNO and CUSTNO numbers are drawn.
        /// </summary>
        private TopSeaeEntity TopSeaeEntity = new TopSeaeEntity(); //销售订舱属性
        private SeaExportInfoDA SeaExportInfoDA = new SeaExportInfoDA();
        /// <summary>
        /// Supplies the visible and operate range codes for a user and module. It also supplies the
        /// per-order scope lookups that Page_Load uses to decide whether the form stays open or is
        /// locked.
        /// </summary>
        private RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// Holds "add", "addfull" or "edit", copied from Session["strHandleType"] and mirrored into
        /// hdHandle. As a page field it starts empty on every request. It is set only in the
        /// first-load block and in getEnter, which reloads it from the session before saving.
        /// </summary>
        public string strHandleType = string.Empty; //类型　add insert edit update
        public string sSQL = string.Empty;
        public string gvid = string.Empty;

        /// <summary>
        /// Raw grid JSON posted back in the recvContainer hidden field. Page_Load reads it on every
        /// request. SaveRecvCrmSeaeorderctn clears both this field and the hidden input once rows
        /// are written, so the same payload is not applied on the next postback.
        /// </summary>
        private string recvJSON;
        private string strSeaBSNO;
        /// <summary>
        /// Trimmed Session["USERID"]. Page_Load transfers away before any other work when the
        /// session has none, so the methods below rely on it being set.
        /// </summary>
        public string strUserID;
        /// <summary>
        /// Display name from the session. It is used as the sender name inside the messages written
        /// by btSubmit_Click and btAudit_Click, and it stays null when the session has no SHOWNAME.
        /// </summary>
        private string strShowName;
        /// <summary>
        /// Session COMPANYID. btSubmit_Click compares it with each auditor's company, and
        /// getCodeRule uses it to fetch BANKSHEAD. It stays null when the session has no COMPANYID.
        /// </summary>
        private string strCompanyID;
        private string strDeptName;

        #endregion

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal. For
        /// example, A'B becomes A''B. A null argument comes back as null rather than an empty
        /// string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region Class Event
        /// <summary>
        /// Runs on every request. The first-load block sets up the form from the query string. The
        /// part after it runs on postbacks too and does the saving, always in this order: header
        /// first (getEnter), then container grid (SaveRecvCrmSeaeorderctn).
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a user id the request goes to the error page, and the return keeps the rest
            // of the method from running.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                // hdUserID carries the id into the form. getCodeRule reads the user from this
                // hidden field, not from strUserID.
                hdUserID.Value = strUserID.Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // These three session values are optional. When one is absent, the matching field
            // keeps its null default.
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }

            // Query-string setup happens only on the first request. On postbacks the form state
            // comes back through view state and the hidden fields instead, and this whole block is
            // skipped.
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    //获取传入参数，判断是edit修改还是add新增
                    Session["strHandleType"] = Request.QueryString["handle"].ToString();
                    // The handle is stored in the session so that later postbacks (getEnter, the
                    // add, copy and delete buttons) know whether the next save should insert or
                    // update.
                    strHandleType = Session["strHandleType"].ToString().Trim();
                    hdHandle.Value = Session["strHandleType"].ToString().Trim();
                    if (Request.QueryString["id"] != null)
                    {
                        // When no id is passed, Session["ORDNO"] keeps whatever an earlier page
                        // left there. The add paths replace it with a fresh number anyway.
                        Session["ORDNO"] = Request.QueryString["id"].ToString();
                        hdGid.Value = Session["ORDNO"].ToString().Trim();
                    }
                    if (Request.QueryString["isAudit"] != null)
                    {
                        hdAudit.Value = Request.QueryString["isAudit"].ToString().Trim(); //审核页面传过来的标识
                        // Only the exact text "1" marks the audit menu. The fields are locked at
                        // once here, and the edit branch below sets the lock again according to
                        // the order status.
                        if (Request.QueryString["isAudit"].ToString().Trim().Equals("1"))//1表示审核菜单
                        {
                            getKJFalse();
                        }
                    }

                    // hdCOMPANYID must be filled before the switch, because getaddnull and the
                    // save methods use it to look up the company's default port of loading, BLFRT
                    // and SERVICE. With no user_company row it becomes an empty string, and those
                    // lookups then return empty values.
                    DataSet dsCompanyid = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, "SELECT COMPANYID from user_company where USERID='" + strUserID.ToString().Trim() + "'");
                    if (dsCompanyid != null)
                    {
                        if (dsCompanyid.Tables[0].Rows.Count > 0)
                        {
                            hdCOMPANYID.Value = dsCompanyid.Tables[0].Rows[0]["COMPANYID"].ToString().Trim();
                        }
                        else
                        {
                            hdCOMPANYID.Value = "";
                        }
                    }
                    else
                    {
                        hdCOMPANYID.Value = "";
                    }


                    // Any handle other than the three cases leaves the form unfilled. The
                    // permission code after the switch still runs.
                    switch (strHandleType)
                    {
                        // New order: getaddnull draws a fresh number and fills the defaults. The
                        // delete, add, copy and submit buttons stay off until the first save.
                        case "add":
                            getaddnull();
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            ibFullAdd.Enabled = false;
                            btSubmit.Enabled = false;
                            break;
                        // Copy mode: loads the order named by id into the form, then gives it a
                        // new number at the end. The first save therefore inserts a separate order
                        // instead of changing the source.
                        case "addfull":
                            lbORSTATUS.Text = "提交审核";
                            lbORSTATUS.BackColor = Color.FromArgb(221, 233, 250);
                            isEnabled.Value = "9";
                            getDivDisplay();
                            ISFUMIGATION.Checked = false;
                            ISSTORAGE.Checked = false;
                            ISLAND.Checked = false;
                            ISCUSTOMS.Checked = false;
                            ISBOOKING.Checked = false;
                            ISINSPECTION.Checked = false;
                            ISAGENT.Checked = false;
                            ISHBLNO.Checked = false;
                            // GetID is treated as returning an entity whose ORDNO is null when the
                            // number is not found. That case drops to the blank-add branch below.
                            CrmSeaeorderEntity = CrmSeaeorderDA.GetID(Session["ORDNO"].ToString().Trim());
                            if (CrmSeaeorderEntity.ORDNO != null)
                            {
                                // The service flags are booleans, so ToString gives "True" or
                                // "False", and only "True" ticks the matching box. All boxes were
                                // cleared just above, so an unticked flag stays unticked.
                                if (CrmSeaeorderEntity.ISFUMIGATION.ToString().Trim() == "True")
                                {
                                    ISFUMIGATION.Checked = true;
                                }
                                if (CrmSeaeorderEntity.ISSTORAGE.ToString().Trim() == "True")
                                {
                                    ISSTORAGE.Checked = true;
                                }
                                if (CrmSeaeorderEntity.ISLAND.ToString().Trim() == "True")
                                {
                                    ISLAND.Checked = true;
                                }
                                if (CrmSeaeorderEntity.ISCUSTOMS.ToString().Trim() == "True")
                                {
                                    ISCUSTOMS.Checked = true;
                                }
                                if (CrmSeaeorderEntity.ISINSPECTION.ToString().Trim() == "True")
                                {
                                    ISINSPECTION.Checked = true;
                                }
                                if (CrmSeaeorderEntity.ISBOOKING.ToString().Trim() == "True")
                                {
                                    ISBOOKING.Checked = true;
                                }
                                if (CrmSeaeorderEntity.ISAGENT.ToString().Trim() == "True")
                                {
                                    ISAGENT.Checked = true;
                                }
                                if (CrmSeaeorderEntity.ISHBLNO.ToString().Trim() == "True")
                                {
                                    ISHBLNO.Checked = true;
                                }
                                // Combo selections are kept in hd_combo* hidden fields, one for
                                // each initCombo* call registered at the end of Page_Load.
                                // Free-text parties go straight into the text boxes.
                                hd_comboCUSTOMERNAME.Value = CrmSeaeorderEntity.CUSTOMERNAME.ToString().Trim();
                                hd_comboOP.Value = CrmSeaeorderEntity.OP.ToString().Trim();
                                hd_comboDOC.Value = CrmSeaeorderEntity.DOC.ToString().Trim();
                                hd_comboBLTYPE.Value = CrmSeaeorderEntity.BLTYPE.ToString().Trim();
                                hd_comboSHIPPERID.Value = CrmSeaeorderEntity.SHIPPERID.ToString().Trim();
                                hd_comboCONSIGNEEID.Value = CrmSeaeorderEntity.CONSIGNEEID.ToString().Trim();
                                hd_comboNOTIFYPARTYID.Value = CrmSeaeorderEntity.NOTIFYPARTYID.ToString().Trim();
                                tbSHIPPER.Text = CrmSeaeorderEntity.SHIPPER.ToString().Trim();
                                tbCONSIGNEE.Text = CrmSeaeorderEntity.CONSIGNEE.ToString().Trim();
                                tbNOTIFYPARTY.Text = CrmSeaeorderEntity.NOTIFYPARTY.ToString().Trim();
                                // Year 0001 belongs to DateTime.MinValue, which the save methods
                                // store for an empty date. Its default string contains "0001", so
                                // the box is left blank instead of showing that date.
                                if (CrmSeaeorderEntity.ETD.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbETD.Text = "";
                                }
                                else
                                {
                                    tbETD.Text = CrmSeaeorderEntity.ETD.ToString("yyyy-MM-dd").Trim();
                                }
                                hd_comboPORTLOADID.Value = CrmSeaeorderEntity.PORTLOADID.ToString().Trim();
                                hd_comboPORTLOAD.Value = CrmSeaeorderEntity.PORTLOAD.ToString().Trim();
                                hd_comboPORTDISCHARGEID.Value = CrmSeaeorderEntity.PORTDISCHARGEID.ToString().Trim();
                                hd_comboPORTDISCHARGE.Value = CrmSeaeorderEntity.PORTDISCHARGE.ToString().Trim();
                                ddlISSUETYPE.Text = CrmSeaeorderEntity.ISSUETYPE.ToString().Trim();
                                tbMARKS.Text = CrmSeaeorderEntity.MARKS.ToString().Trim();
                                tbDESCRIPTION.Text = CrmSeaeorderEntity.DESCRIPTION.ToString().Trim();
                                tbPKGS.Text = CrmSeaeorderEntity.PKGS.ToString().Trim();
                                tbKGS.Text = CrmSeaeorderEntity.KGS.ToString().Trim();
                                tbCBM.Text = CrmSeaeorderEntity.CBM.ToString().Trim();
                                tbTOTALNO.Text = CrmSeaeorderEntity.TOTALNO.ToString().Trim();

                                tbREMARK.Text = CrmSeaeorderEntity.REMARK.ToString().Trim();
                                hd_comboSALE.Value = CrmSeaeorderEntity.SALE.ToString().Trim();
                                // The copied SALE value is replaced by the current user's SHOWNAME
                                // whenever that user row exists, so a copy is credited to whoever
                                // makes it.
                                DataSet dsSALE = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, "select SHOWNAME from [user] where GID ='" + strUserID.ToString().Trim() + "'");
                                if (dsSALE != null)
                                {
                                    if (dsSALE.Tables[0].Rows.Count > 0)
                                    {
                                        hd_comboSALE.Value = dsSALE.Tables[0].Rows[0]["SHOWNAME"].ToString().Trim();
                                    }
                                }
                                hd_comboCARRIER.Value = CrmSeaeorderEntity.CARRIER.ToString().Trim();
                                hd_comboFORWARDER.Value = CrmSeaeorderEntity.FORWARDER.ToString().Trim();

                                if (CrmSeaeorderEntity.ISCOMMISSIONBACK)
                                {
                                    CheckBox1.Checked = true;
                                }
                                else
                                {
                                    CheckBox1.Checked = false;
                                }

                                // Settlement name and date are kept twice, in the visible control
                                // and in a hidden field. getAdd and getEdit read only the hidden
                                // copies hdSTLNAME and hd_STLDATE.
                                ddlSTLNAME.Text = CrmSeaeorderEntity.STLNAME.ToString().Trim();
                                hdSTLNAME.Value = CrmSeaeorderEntity.STLNAME.ToString().Trim();
                                if (CrmSeaeorderEntity.STLDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbSTLDATE.Text = "";
                                    hd_STLDATE.Value = "";
                                }
                                else
                                {
                                    tbSTLDATE.Text = CrmSeaeorderEntity.STLDATE.ToString("yyyy-MM-dd").Trim();
                                    hd_STLDATE.Value = CrmSeaeorderEntity.STLDATE.ToString("yyyy-MM-dd").Trim();
                                }
                                hd_comboBLFRT.Value = CrmSeaeorderEntity.BLFRT.ToString().Trim();


                                // The number is replaced only after the fields are filled, so the
                                // loaded values remain but the next save points at a new order.
                                // getEnter then sees "addfull" and calls getAdd, which inserts.
                                Session["ORDNO"] = getBSNO();
                                hdGid.Value = Session["ORDNO"].ToString().Trim();

                                // These buttons act on a saved order, so they stay off until
                                // getEnter has inserted the copy.
                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;
                                ibFullAdd.Enabled = false;
                                btSubmit.Enabled = false;


                            }
                            else
                            {
                                // Unknown id: the page switches itself to add mode in the session,
                                // the field and hdHandle, so a later save inserts instead of
                                // updating a row that is not there.
                                Session["strHandleType"] = "add";
                                strHandleType = "add";
                                hdHandle.Value = Session["strHandleType"].ToString().Trim();
                                getaddnull();

                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;
                                ibFullAdd.Enabled = false;
                                btSubmit.Enabled = false;

                            }
                            break;
                        // Edit mode reloads the stored order and shows its values and status. It
                        // then chooses what may be edited from ORSTATUS and from whether the audit
                        // menu opened the page.
                        case "edit":
                            ISFUMIGATION.Checked = false;
                            ISSTORAGE.Checked = false;
                            ISLAND.Checked = false;
                            ISCUSTOMS.Checked = false;
                            ISBOOKING.Checked = false;
                            ISINSPECTION.Checked = false;
                            ISAGENT.Checked = false;
                            ISHBLNO.Checked = false;
                            CrmSeaeorderEntity = CrmSeaeorderDA.GetID(Session["ORDNO"].ToString().Trim());
                            if (CrmSeaeorderEntity.ORDNO != null)
                            {
                                if (CrmSeaeorderEntity.ISFUMIGATION.ToString().Trim() == "True")
                                {
                                    ISFUMIGATION.Checked = true;
                                }
                                if (CrmSeaeorderEntity.ISSTORAGE.ToString().Trim() == "True")
                                {
                                    ISSTORAGE.Checked = true;
                                }
                                if (CrmSeaeorderEntity.ISLAND.ToString().Trim() == "True")
                                {
                                    ISLAND.Checked = true;
                                }
                                if (CrmSeaeorderEntity.ISCUSTOMS.ToString().Trim() == "True")
                                {
                                    ISCUSTOMS.Checked = true;
                                }
                                if (CrmSeaeorderEntity.ISINSPECTION.ToString().Trim() == "True")
                                {
                                    ISINSPECTION.Checked = true;
                                }
                                if (CrmSeaeorderEntity.ISBOOKING.ToString().Trim() == "True")
                                {
                                    ISBOOKING.Checked = true;
                                }
                                if (CrmSeaeorderEntity.ISAGENT.ToString().Trim() == "True")
                                {
                                    ISAGENT.Checked = true;
                                }
                                if (CrmSeaeorderEntity.ISHBLNO.ToString().Trim() == "True")
                                {
                                    ISHBLNO.Checked = true;
                                }
                                // ORSTATUS codes map to label texts: "0" approved, "2" rejected
                                // with ORREASON appended after the colon, "1" submitted, "9"
                                // entry. Any other code leaves the label text from the markup.
                                if (CrmSeaeorderEntity.ORSTATUS.ToString().Trim().Equals("0"))
                                {
                                    lbORSTATUS.Text = "审核通过";
                                }
                                else if (CrmSeaeorderEntity.ORSTATUS.ToString().Trim().Equals("2"))
                                {
                                    lbORSTATUS.Text = "驳回，原因：" + CrmSeaeorderEntity.ORREASON.ToString().Trim();
                                }
                                else if (CrmSeaeorderEntity.ORSTATUS.ToString().Trim().Equals("1"))
                                {
                                    lbORSTATUS.Text = "提交审核";
                                }
                                else if (CrmSeaeorderEntity.ORSTATUS.ToString().Trim().Equals("9"))
                                {
                                    lbORSTATUS.Text = "录入状态";
                                }
                                hd_comboCUSTOMERNAME.Value = CrmSeaeorderEntity.CUSTOMERNAME.ToString().Trim();
                                hd_comboOP.Value = CrmSeaeorderEntity.OP.ToString().Trim();
                                hd_comboDOC.Value = CrmSeaeorderEntity.DOC.ToString().Trim();
                                hd_comboBLTYPE.Value = CrmSeaeorderEntity.BLTYPE.ToString().Trim();
                                hd_comboSHIPPERID.Value = CrmSeaeorderEntity.SHIPPERID.ToString().Trim();
                                hd_comboCONSIGNEEID.Value = CrmSeaeorderEntity.CONSIGNEEID.ToString().Trim();
                                hd_comboNOTIFYPARTYID.Value = CrmSeaeorderEntity.NOTIFYPARTYID.ToString().Trim();
                                tbSHIPPER.Text = CrmSeaeorderEntity.SHIPPER.ToString().Trim();
                                tbCONSIGNEE.Text = CrmSeaeorderEntity.CONSIGNEE.ToString().Trim();
                                tbNOTIFYPARTY.Text = CrmSeaeorderEntity.NOTIFYPARTY.ToString().Trim();
                                if (CrmSeaeorderEntity.ETD.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbETD.Text = "";
                                }
                                else
                                {
                                    tbETD.Text = CrmSeaeorderEntity.ETD.ToString("yyyy-MM-dd").Trim();
                                }
                                hd_comboPORTLOADID.Value = CrmSeaeorderEntity.PORTLOADID.ToString().Trim();
                                hd_comboPORTLOAD.Value = CrmSeaeorderEntity.PORTLOAD.ToString().Trim();
                                hd_comboPORTDISCHARGEID.Value = CrmSeaeorderEntity.PORTDISCHARGEID.ToString().Trim();
                                hd_comboPORTDISCHARGE.Value = CrmSeaeorderEntity.PORTDISCHARGE.ToString().Trim();
                                tbMARKS.Text = CrmSeaeorderEntity.MARKS.ToString().Trim();
                                tbDESCRIPTION.Text = CrmSeaeorderEntity.DESCRIPTION.ToString().Trim();
                                tbPKGS.Text = CrmSeaeorderEntity.PKGS.ToString().Trim();
                                hd_comboKINDPKGS.Value = CrmSeaeorderEntity.KINDPKGS.ToString().Trim();
                                tbKGS.Text = CrmSeaeorderEntity.KGS.ToString().Trim();
                                tbCBM.Text = CrmSeaeorderEntity.CBM.ToString().Trim();
                                tbTOTALNO.Text = CrmSeaeorderEntity.TOTALNO.ToString().Trim();
                                tbREMARK.Text = CrmSeaeorderEntity.REMARK.ToString().Trim();
                                hd_comboSALE.Value = CrmSeaeorderEntity.SALE.ToString().Trim();
                                hd_comboCARRIER.Value = CrmSeaeorderEntity.CARRIER.ToString().Trim();
                                hd_comboFORWARDER.Value = CrmSeaeorderEntity.FORWARDER.ToString().Trim();
                                tbOCEANFEE.Text = CrmSeaeorderEntity.OCEANFEE.ToString().Trim();

                                //获取运输部的承运信息，将联系人、电话和邮箱带出显示给客户
                                tbCARRIERATTN.Text = CrmSeaeorderEntity.CARRIERATTN;
                                // Carrier and forwarder contacts are shown exactly as stored,
                                // without trimming, unlike the other fields.
                                tbCARRIERTEL.Text = CrmSeaeorderEntity.CARRIERTEL;
                                tbCARRIEREMAIL.Text = CrmSeaeorderEntity.CARRIEREMAIL;
                                tbFORWARDERATTN.Text = CrmSeaeorderEntity.FORWARDERATTN;
                                tbFORWARDERTEL.Text = CrmSeaeorderEntity.FORWARDERTEL;
                                tbFORWARDEREMAIL.Text = CrmSeaeorderEntity.FORWARDEREMAIL;

                                if (CrmSeaeorderEntity.ISCOMMISSIONBACK)
                                {
                                    CheckBox1.Checked = true;
                                }
                                else
                                {
                                    CheckBox1.Checked = false;
                                }

                                ddlSTLNAME.Text = CrmSeaeorderEntity.STLNAME.ToString().Trim();
                                hdSTLNAME.Value = CrmSeaeorderEntity.STLNAME.ToString().Trim();
                                if (CrmSeaeorderEntity.STLDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbSTLDATE.Text = "";
                                    hd_STLDATE.Value = "";
                                }
                                else
                                {
                                    tbSTLDATE.Text = CrmSeaeorderEntity.STLDATE.ToString("yyyy-MM-dd").Trim();
                                    hd_STLDATE.Value = CrmSeaeorderEntity.STLDATE.ToString("yyyy-MM-dd").Trim();
                                }
                                hd_comboBLFRT.Value = CrmSeaeorderEntity.BLFRT.ToString().Trim();
                             
                                // isEnabled passes the status code to getDivDisplay, ibDel_Click,
                                // getEdit and the client. In the audit view, approved orders offer
                                // only reject, rejected orders only approve, submitted orders
                                // both, and entry-state orders neither.
                                if (CrmSeaeorderEntity.ORSTATUS.Trim().Equals("0"))
                                {
                                    if (hdAudit.Value.Trim().Equals("1")) //审核业务
                                    {
                                        lbORSTATUS.BackColor = Color.FromArgb(99, 255, 66);
                                        isEnabled.Value = "0";
                                        btAudit.Visible = false;
                                        btRejected.Visible = true;
                                        getKJFalse();
                                    }
                                    else //录入状态
                                    {
                                        // Outside the audit view an approved order stays
                                        // read-only: the label turns green and getKJFalse locks
                                        // the fields while leaving add and copy on.
                                        lbORSTATUS.BackColor = Color.FromArgb(99, 255, 66);
                                        isEnabled.Value = "0";
                                        getKJFalse();
                                    }
                                }
                                else if (CrmSeaeorderEntity.ORSTATUS.Trim().Equals("2"))
                                {
                                    if (hdAudit.Value.Trim().Equals("1")) //审核业务
                                    {
                                        lbORSTATUS.BackColor = Color.FromArgb(255, 255, 66);
                                        isEnabled.Value = "2"; //驳回
                                        btAudit.Visible = true;
                                        btRejected.Visible = false;
                                        getKJFalse();
                                    }
                                    else //录入状态
                                    {
                                        // Outside the audit view, only a rejected ("2") or
                                        // entry-state order reopens the fields. Approved and
                                        // submitted orders stay locked.
                                        lbORSTATUS.BackColor = Color.FromArgb(255, 255, 66);
                                        isEnabled.Value = "2"; //驳回
                                        getKJTrue();
                                    }
                                }
                                else if (CrmSeaeorderEntity.ORSTATUS.Trim().Equals("1"))
                                {
                                    if (hdAudit.Value.Trim().Equals("1")) //审核业务
                                    {
                                        lbORSTATUS.BackColor = Color.FromArgb(255, 255, 66);
                                        isEnabled.Value = "1";
                                        btAudit.Visible = true;
                                        btRejected.Visible = true;
                                        getKJFalse();
                                    }
                                    else //录入状态
                                    {
                                        lbORSTATUS.BackColor = Color.FromArgb(255, 255, 255);
                                        isEnabled.Value = "1";
                                        getKJFalse();
                                    }
                                }
                                else
                                {
                                    if (hdAudit.Value.Trim().Equals("1")) //审核业务
                                    {
                                        isEnabled.Value = "9";
                                        getKJFalse();
                                        btAudit.Visible = false;
                                        btRejected.Visible = false;
                                    }
                                    else //录入状态
                                    {
                                        isEnabled.Value = "9";
                                        getKJTrue();
                                    }
                                }
                                // getDivDisplay depends on the isEnabled and hdAudit values set
                                // above. The four Enabled assignments after it run last and so
                                // decide those buttons' final state. The permission checks further
                                // down may still lock everything through getEnabled.
                                getDivDisplay();
                                ibDel.Enabled = true;
                                ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                                btSubmit.Enabled = true;
                            }
                            else
                            {
                                // Editing a number that no longer exists becomes a blank add with
                                // a new number.
                                Session["strHandleType"] = "add";
                                strHandleType = "add";
                                hdHandle.Value = Session["strHandleType"].ToString().Trim();
                                getaddnull();
                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;
                                ibFullAdd.Enabled = false;
                                btSubmit.Enabled = false;
                            }
                            break;
                    }
                    //控制按钮的显示
                    if (hdAudit.Value == "0") //录入状态时
                    {
                        // Entry view: the permission check applies only to existing orders. New
                        // and copied orders keep the state set above.
                        if (strHandleType.Trim() == "edit")
                        {
                            // Both codes are read for the list module and compared as trimmed
                            // strings.
                            string strItemView = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modSeaeOrderList");
                            string strItemOper = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modSeaeOrderList");
                            string strItemTemp = "";
                            // When the visible and operate codes are equal, nothing below runs and
                            // the form keeps its status-based state.
                            if (strItemView.Trim() != strItemOper.Trim()) //查看和操作权限有交集才可修改
                            {
                                // Operate code "0" changes nothing here.
                                if (strItemOper.Trim().Equals("0")) //个人
                                {
                                }
                                else if (strItemOper.Trim().Equals("1")) //部门
                                {
                                    // An empty lookup result means the order lies outside this
                                    // scope, so getEnabled locks every field and button. Add and
                                    // copy are then switched back on either way, so the user can
                                    // still start a new order.
                                    strItemTemp = RangeDA.GetCrmSeaeOrderCompany(strUserID.Trim(), Session["ORDNO"].ToString().Trim());
                                    if (strItemTemp == "")
                                    {
                                        getEnabled();
                                    }
                                    ibAdd.Enabled = true;
                                    ibFullAdd.Enabled = true;
                                }
                                else if (strItemOper.Trim().Equals("2")) //子公司
                                {
                                    strItemTemp = RangeDA.GetCrmSeaeOrderDEPT(strUserID.Trim(), Session["ORDNO"].ToString().Trim());
                                    if (strItemTemp == "")
                                    {
                                        getEnabled();
                                    }
                                    ibAdd.Enabled = true;
                                    ibFullAdd.Enabled = true;
                                }
                                else if (strItemOper.Trim().Equals("3")) //公司
                                {
                                    strItemTemp = RangeDA.GetCrmSeaeOrderPerson(strUserID.Trim(), Session["ORDNO"].ToString().Trim());
                                    if (strItemTemp == "")
                                    {
                                        getEnabled();
                                    }
                                    ibAdd.Enabled = true;
                                    ibFullAdd.Enabled = true;

                                }
                                else if (strItemOper.Trim().Equals("4")) //全部
                                {
                                    // Code "4" locks the form without any per-order lookup.
                                    getEnabled();
                                }

                            }
                        }
                        else
                        {
                        }

                    }
                    else if (hdAudit.Value == "1") //审核页面访问
                    {

                        if (strHandleType.Trim() == "edit")
                        {
                            // Same scheme as the entry view, but against the audit module. An
                            // empty scope result turns off approve and disables the reject wrapper
                            // instead of locking fields.
                            string strItemView = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modSeaeOrderAudit");
                            string strItemOper = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modSeaeOrderAudit");
                            string strItemTemp = "";
                            if (strItemView.Trim() != strItemOper.Trim()) //查看和操作权限有交集才可扶审核
                            {
                                if (strItemOper.Trim().Equals("0")) //个人
                                {
                                }
                                else if (strItemOper.Trim().Equals("1")) //部门
                                {
                                    strItemTemp = RangeDA.GetCrmSeaeOrderCompany(strUserID.Trim(), Session["ORDNO"].ToString().Trim());
                                    if (strItemTemp == "")
                                    {
                                        btAudit.Enabled = false;
                                        divbtRejected.Disabled = true;

                                    }
                                }
                                else if (strItemOper.Trim().Equals("2")) //子公司
                                {
                                    strItemTemp = RangeDA.GetCrmSeaeOrderDEPT(strUserID.Trim(), Session["ORDNO"].ToString().Trim());
                                    if (strItemTemp == "")
                                    {
                                        btAudit.Enabled = false;
                                        divbtRejected.Disabled = true;

                                    }
                                }
                                else if (strItemOper.Trim().Equals("3")) //公司
                                {
                                    strItemTemp = RangeDA.GetCrmSeaeOrderPerson(strUserID.Trim(), Session["ORDNO"].ToString().Trim());
                                    if (strItemTemp == "")
                                    {
                                        btAudit.Enabled = false;
                                        divbtRejected.Disabled = true;

                                    }
                                }
                                else if (strItemOper.Trim().Equals("4")) //全部
                                {
                                    // Code "4" disables both audit actions without any lookup.
                                    btAudit.Enabled = false;
                                    divbtRejected.Disabled = true;
                                }

                            }
                        }
                        else
                        {
                            // An audit view opened with a handle other than "edit" re-enables both
                            // audit actions.
                            btAudit.Enabled = true;
                            divbtRejected.Disabled = false;
                        }
                    }
                }
                else
                {
                }
            }

            //JSON字符串数据
            recvJSON = "";
            // Read on every request, first load included, so a payload posted together with the
            // form reaches the save below.
            recvJSON = recvContainer.Value.Trim();
           
            // Both saves need an order number. Without one in the session, the posted header and
            // grid are ignored.
            if (Session["ORDNO"] != null)
            {
                //0:新增 1：编辑
                if (hdEnter.Value != "")
                {
                    // A non-empty hdEnter requests a header save. It runs before the grid merge,
                    // so a new header row already exists when getCNTRTOTAL writes CNTRTOTAL into
                    // it.
                    getEnter();
                }

                //JSON字段赋值
                if (Session["ORDNO"].ToString().Trim().Equals(""))
                {
                    strSeaBSNO = Session["ORDNO"].ToString().Trim();
                    dvOrderNumVal.Value = Session["ORDNO"].ToString().Trim();
                }
                else
                {
                    strSeaBSNO = Session["ORDNO"].ToString().Trim();
                    dvOrderNumVal.Value = Session["ORDNO"].ToString().Trim();
                }

                // The whole posted grid is merged in one call. Rows whose CTN_ID is already stored
                // are updated, and the rest are inserted.
                if (!recvJSON.Trim().Equals(""))
                {
                    // GetPostEntity casts the parsed JSON to the grid entity, and
                    // SaveRecvCrmSeaeorderctn then works directly on that entity's list.
                    JsonCrmSeaeorderctnGroupEntity tempGroupEntity = GetPostEntity(recvJSON); //通过JSON分析出对应字段的方法
                    List<JsonCrmSeaeorderctnEntity> newList = new List<JsonCrmSeaeorderctnEntity>();
                    newList = tempGroupEntity.JsonCrmSeaeorderctnEntities;

                    //执行数据库存储值
                    SaveRecvCrmSeaeorderctn(tempGroupEntity);

                    recvJSON = "";
                }
            }
            else
            {
            }

            // Re-registered on every request, postbacks included, so the combo boxes are set up
            // after each render. ClientScript keeps only one script per type and key.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboOP();initComboDOC();initComboSALE();initComboCUSTOMERNAME();initComboSHIPPERID();initComboCONSIGNEEID();initComboNOTIFYPARTYID();initComboKINDPKGS();initComboCARRIER();initComboFORWARDER();initComboPORTLOAD();initComboPORTDISCHARGE();initComboBLFRT();initComboBLTYPE();</script>");
        }
        #endregion

        #region 不同状态下按钮控制
        /*当状态为录入时*/
        protected void getEnabled()//在查看或新增的状态下
        {
            //顶部按钮栏
            ibAdd.Enabled = false;
            // getEnabled locks the whole form: toolbar buttons, every editable field, the grid
            // toolbar divs and the container grid. It is used when the user's scope excludes the
            // order and after a submit.
            ibFullAdd.Enabled = false;
            divibEnter.Disabled = true;
            imgFresh.Disabled = true;
            ibDel.Enabled = false;
            btSubmit.Enabled = false;
            // hdEnabled passes the lock to the client as the text "false", and getEnabledTrue sets
            // it back to "true".
            hdEnabled.Value = "false";

            ISFUMIGATION.Enabled = false;
            ISSTORAGE.Enabled = false;
            ISLAND.Enabled = false;
            ISCUSTOMS.Enabled = false;
            ISINSPECTION.Enabled = false;
            ISBOOKING.Enabled = false;
            ISAGENT.Enabled = false;
            ISHBLNO.Enabled = false;
            // The settlement name and date are disabled here. Neither getEnabledTrue nor getKJTrue
            // enables them again, so they stay off for the rest of the render.
            ddlSTLNAME.Enabled = false;
            tbSTLDATE.Enabled = false;
            tbOCEANFEE.Enabled = false;
            CheckBox1.Enabled = false;
            tbCARRIERATTN.Enabled = false;
            tbCARRIERTEL.Enabled = false;
            tbCARRIEREMAIL.Enabled = false;
            tbFORWARDERATTN.Enabled = false;
            tbFORWARDERTEL.Enabled = false;
            tbFORWARDEREMAIL.Enabled = false;
            tbSHIPPER.Enabled = false;
            tbCONSIGNEE.Enabled = false;
            tbNOTIFYPARTY.Enabled = false;
            tbETD.Enabled = false;
            ddlISSUETYPE.Enabled = false;
            tbPKGS.Enabled = false;
            tbTOTALNO.Enabled = false;
            tbKGS.Enabled = false;
            tbCBM.Enabled = false;

            divadd.Disabled = true;
            divsave.Disabled = true;
            divdel.Disabled = true;
            divrollback.Disabled = true;
            divrefresh.Disabled = true;

            mygrid_container_recv.Disabled = true;

            tbMARKS.Enabled = false;
            tbDESCRIPTION.Enabled = false;
            tbREMARK.Enabled = false;
        }
        /// <summary>
        /// Opposite of getEnabled: turns on the toolbar, fields, grid toolbar divs and grid.
        /// getaddnull and the new-order buttons call it first and then switch the buttons that need
        /// a saved order off again.
        /// </summary>
        protected void getEnabledTrue()//在操作即按新增只能编辑时。不可扶topsea页面
        {
            //顶部按钮栏
            ibAdd.Enabled = true;
            ibFullAdd.Enabled = true;
            divibEnter.Disabled = false;
            imgFresh.Disabled = false;
            ibDel.Enabled = true;
            btSubmit.Enabled = true;
            hdEnabled.Value = "true";

            ISFUMIGATION.Enabled = true;
            ISSTORAGE.Enabled = true;
            ISLAND.Enabled = true;
            ISCUSTOMS.Enabled = true;
            ISINSPECTION.Enabled = true;
            ISBOOKING.Enabled = true;
            ISAGENT.Enabled = true;
            ISHBLNO.Enabled = true;
            tbOCEANFEE.Enabled = true;
            CheckBox1.Enabled = true;
            tbCARRIERATTN.Enabled = true;
            tbCARRIERTEL.Enabled = true;
            tbCARRIEREMAIL.Enabled = true;
            tbFORWARDERATTN.Enabled = true;
            tbFORWARDERTEL.Enabled = true;
            tbFORWARDEREMAIL.Enabled = true;
            tbSHIPPER.Enabled = true;
            tbCONSIGNEE.Enabled = true;
            tbNOTIFYPARTY.Enabled = true;
            tbETD.Enabled = true;
            ddlISSUETYPE.Enabled = true;
            tbPKGS.Enabled = true;
            tbTOTALNO.Enabled = true;
            tbKGS.Enabled = true;
            tbCBM.Enabled = true;

            divadd.Disabled = false;
            divsave.Disabled = false;
            divdel.Disabled = false;
            divrollback.Disabled = false;
            divrefresh.Disabled = false;

            mygrid_container_recv.Disabled = false;

            tbMARKS.Enabled = true;
            tbDESCRIPTION.Enabled = true;
            tbREMARK.Enabled = true;
        }
        /// <summary>
        /// Shows either the entry toolbar or the audit buttons depending on hdAudit, then enables
        /// them according to isEnabled, so callers must set isEnabled first. An hdAudit other than
        /// "0" or "1" changes nothing.
        /// </summary>
        protected void getDivDisplay()
        {
            if (hdAudit.Value.Trim() == "0")
            {
                divadd.Style["display"] = "";
                divrefresh.Style["display"] = "";
                divdel.Style["display"] = "";
                divrollback.Style["display"] = "";
                divbtAudit.Style["display"] = "none";
                divbtRejected.Style["display"] = "none";

                divibAdd.Style["display"] = "";
                divibAdd.Style["display"] = "";
                divibFullAdd.Style["display"] = "";
                divibEnter.Style["display"] = "";
                imgFresh.Style["display"] = "";
                divibDel.Style["display"] = "";
                divbtsSubmit.Style["display"] = "";

                // Approved ("0") or submitted ("1"): grid editing and header saving are off. The
                // add and copy wrappers stay on so a new order can still be started.
                if (isEnabled.Value.Trim() == "0" || isEnabled.Value.Trim() == "1")//提交审核不可编辑
                {
                    divadd.Disabled = true;
                    divrefresh.Disabled = true;
                    divdel.Disabled = true;
                    divrollback.Disabled = true;

                    divibAdd.Disabled = false;
                    divibFullAdd.Disabled = false;
                    divibEnter.Disabled = true;
                    imgFresh.Disabled = true;
                    divibDel.Disabled = true;
                    divbtsSubmit.Disabled = true;

                    ibDel.Enabled = false;
                    btSubmit.Enabled = false;
                }
                else if (isEnabled.Value.Trim() == "9")//录入状态可以编辑，但删除和提交按钮不可用
                {
                    // Entry state ("9"): editing is allowed, and the delete and submit buttons
                    // stay off while their wrappers are enabled.
                    divadd.Disabled = false;
                    divrefresh.Disabled = false;
                    divdel.Disabled = false;
                    divrollback.Disabled = false;
                    divbtAudit.Disabled = true;
                    btAudit.Enabled = false;
                    divbtRejected.Disabled = true;

                    divibAdd.Disabled = false;
                    divibFullAdd.Disabled = false;
                    divibEnter.Disabled = false;
                    imgFresh.Disabled = false;
                    divibDel.Disabled = false;
                    divbtsSubmit.Disabled = false;

                    ibDel.Enabled = false;
                    btSubmit.Enabled = false;
                }
                else//驳回可以编辑，审核按钮不可用
                {
                    // Any other code, in practice "2" for rejected, allows editing and also turns
                    // delete and submit back on.
                    divadd.Disabled = false;
                    divrefresh.Disabled = false;
                    divdel.Disabled = false;
                    divrollback.Disabled = false;
                    divbtAudit.Disabled = true;
                    btAudit.Enabled = false;
                    divbtRejected.Disabled = true;

                    divibAdd.Disabled = false;
                    divibFullAdd.Disabled = false;
                    divibEnter.Disabled = false;
                    imgFresh.Disabled = false;
                    divibDel.Disabled = false;
                    divbtsSubmit.Disabled = false;

                    ibDel.Enabled = true;
                    btSubmit.Enabled = true;
                }
            }
            else if (hdAudit.Value.Trim() == "1")
            {
                // The audit view hides every entry control and shows only the approve and reject
                // wrappers.
                divadd.Style["display"] = "none";
                divrefresh.Style["display"] = "none";
                divdel.Style["display"] = "none";
                divrollback.Style["display"] = "none";
                divbtAudit.Style["display"] = "";
                divbtRejected.Style["display"] = "";

                divibAdd.Style["display"] = "none";
                divibAdd.Style["display"] = "none";
                divibFullAdd.Style["display"] = "none";
                divibEnter.Style["display"] = "none";
                imgFresh.Style["display"] = "none";
                divibDel.Style["display"] = "none";
                divbtsSubmit.Style["display"] = "none";

                // Approved: reject only. Submitted or rejected: both. Anything else, including
                // entry state: neither.
                if (isEnabled.Value.Trim() == "0")
                {
                    divbtAudit.Disabled = true;
                    divbtRejected.Disabled = false;
                    btAudit.Enabled = false;
                }
                else if (isEnabled.Value.Trim() == "1")
                {
                    divbtAudit.Disabled = false;
                    divbtRejected.Disabled = false;
                    btAudit.Enabled = true;
                }
                else if (isEnabled.Value.Trim() == "2")
                {
                    divbtAudit.Disabled = false;
                    divbtRejected.Disabled = false;
                    btAudit.Enabled = true;
                }
                else //在查看或新增的状态下
                {
                    divbtAudit.Disabled = true;
                    divbtRejected.Disabled = true;
                    btAudit.Enabled = false;
                }
            }
        }
        /// <summary>
        /// getKJFalse is the read-only field lock used for approved or submitted orders and in the
        /// audit view. Unlike getEnabled, it leaves the grid and its toolbar alone and turns add
        /// and copy on.
        /// </summary>
        protected void getKJFalse()//禁止编辑框
        {
            ibAdd.Enabled = true;
            ibFullAdd.Enabled = true;
            ibDel.Enabled = false;
            btSubmit.Enabled = false;
            lbORSTATUS.Enabled = false;
            ISFUMIGATION.Enabled = false;
            ISSTORAGE.Enabled = false;
            ISLAND.Enabled = false;
            ISCUSTOMS.Enabled = false;
            ISBOOKING.Enabled = false;
            ISINSPECTION.Enabled = false;
            ISAGENT.Enabled = false;
            ISHBLNO.Enabled = false;
            tbOCEANFEE.Enabled = false;
            CheckBox1.Enabled = false;
            tbCARRIERATTN.Enabled = false;
            tbCARRIERTEL.Enabled = false;
            tbCARRIEREMAIL.Enabled = false;
            tbFORWARDERATTN.Enabled = false;
            tbFORWARDERTEL.Enabled = false;
            tbFORWARDEREMAIL.Enabled = false;
            tbSHIPPER.Enabled = false;
            tbCONSIGNEE.Enabled = false;
            tbNOTIFYPARTY.Enabled = false;
            tbETD.Enabled = false;
            ddlISSUETYPE.Enabled = false;
            tbPKGS.Enabled = false;
            tbTOTALNO.Enabled = false;
            tbKGS.Enabled = false;
            tbCBM.Enabled = false;
            tbMARKS.Enabled = false;
            tbDESCRIPTION.Enabled = false;
            tbREMARK.Enabled = false;
        }
        /// <summary>
        /// Reopens the same fields that getKJFalse locks and touches no buttons, so the button
        /// states set by the caller are kept.
        /// </summary>
        protected void getKJTrue()
        {
            lbORSTATUS.Enabled = true;
            ISFUMIGATION.Enabled = true;
            ISSTORAGE.Enabled = true;
            ISLAND.Enabled = true;
            ISCUSTOMS.Enabled = true;
            ISBOOKING.Enabled = true;
            ISINSPECTION.Enabled = true;
            ISAGENT.Enabled = true;
            ISHBLNO.Enabled = true;
            tbOCEANFEE.Enabled = true;
            CheckBox1.Enabled = true;
            tbCARRIERATTN.Enabled = true;
            tbCARRIERTEL.Enabled = true;
            tbCARRIEREMAIL.Enabled = true;
            tbFORWARDERATTN.Enabled = true;
            tbFORWARDERTEL.Enabled = true;
            tbFORWARDEREMAIL.Enabled = true;
            tbSHIPPER.Enabled = true;
            tbCONSIGNEE.Enabled = true;
            tbNOTIFYPARTY.Enabled = true;
            tbETD.Enabled = true;
            ddlISSUETYPE.Enabled = true;
            tbPKGS.Enabled = true;
            tbTOTALNO.Enabled = true;
            tbKGS.Enabled = true;
            tbCBM.Enabled = true;
            tbMARKS.Enabled = true;
            tbDESCRIPTION.Enabled = true;
            tbREMARK.Enabled = true;
        }
        #endregion

        #region 销售订舱单控制参数
        /// <summary>
        /// Resets the form to a blank new order. It enables everything, draws a new number, marks
        /// entry state "9" and fills the company defaults. The buttons that need a saved order are
        /// turned off at the end, after getEnabledTrue switched them on.
        /// </summary>
        protected void getaddnull()//新增状态的全部空的值
        {

            getEnabledTrue();
            // The session, hdGid and the later saves all use this number. Nothing is written to
            // the database until getEnter runs getAdd.
            Session["ORDNO"] = getBSNO();
            hdGid.Value = Session["ORDNO"].ToString().Trim();
            lbORSTATUS.Text = "提交审核";
            lbORSTATUS.BackColor = Color.FromArgb(221, 233, 250);
            isEnabled.Value = "9";
            getDivDisplay();
            //报关行业务员为下单人
            hd_comboCUSTOMERNAME.Value = "";
            // SALE starts empty and is replaced by the user's SHOWNAME when the user row is found.
            hd_comboSALE.Value = "";
            DataSet dsSALE = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, "select SHOWNAME from [user] where GID ='" + strUserID.ToString().Trim() + "'");
            if (dsSALE != null)
            {
                if (dsSALE.Tables[0].Rows.Count > 0)
                {
                    hd_comboSALE.Value = dsSALE.Tables[0].Rows[0]["SHOWNAME"].ToString().Trim();
                }
            }
            hd_comboOP.Value = "";
            hd_comboDOC.Value = "";
            // Fixed text defaults: bill type, issue type and, further down, marks "N/M". KINDPKGS
            // is left as it was.
            hd_comboBLTYPE.Value = "整箱";
            ddlSTLNAME.SelectedValue = "";
            tbSTLDATE.Text = "";
            hdSTLNAME.Value = "";
            hd_STLDATE.Value = "";
            tbOCEANFEE.Text = "";
            CheckBox1.Checked = false;
            hd_comboCARRIER.Value = "";

            tbCARRIERATTN.Text = "";
            tbCARRIERTEL.Text = "";
            tbCARRIEREMAIL.Text = "";
            hd_comboFORWARDER.Value = "";
            tbFORWARDERATTN.Text = "";
            tbFORWARDERTEL.Text = "";
            tbFORWARDEREMAIL.Text = "";
            hd_comboSHIPPERID.Value = "";
            hd_comboCONSIGNEEID.Value = "";
            hd_comboNOTIFYPARTYID.Value = "";
            tbSHIPPER.Text = "";
            tbCONSIGNEE.Text = "";
            tbNOTIFYPARTY.Text = "";
            tbETD.Text = "";
            ddlISSUETYPE.SelectedValue = "海运单";
            // Port of loading and BLFRT come from the subcomp_seae_def row of the user's company,
            // found through hdCOMPANYID. A company marked ISDELETED, or no company at all, gives
            // empty values.
            hd_comboPORTLOADID.Value = T_ALL_DA.GetStrSQL("PORTLOADID", "select PORTLOADID from subcomp_seae_def where CORPID=(select GID from company where GID='" + SqlText(hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
            hd_comboPORTLOAD.Value = T_ALL_DA.GetStrSQL("PORTLOAD", "select PORTLOAD from subcomp_seae_def where CORPID=(select GID from company where GID='" + SqlText(hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
            hd_comboPORTDISCHARGEID.Value = "";
            hd_comboPORTDISCHARGE.Value = "";
            // Counts start at "0". If the user leaves them, getAdd parses zeros, and an emptied
            // box is also saved as zero.
            tbPKGS.Text = "0";
            tbTOTALNO.Text = "";
            tbKGS.Text = "0";
            tbCBM.Text = "0";
            tbMARKS.Text = "N/M";
            tbDESCRIPTION.Text = "";
            tbREMARK.Text = "";
            hd_comboBLFRT.Value = T_ALL_DA.GetStrSQL("BLFRT", "select BLFRT from subcomp_seae_def where CORPID=(select GID from company where GID='" + SqlText(hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
            ISFUMIGATION.Checked = false;
            ISSTORAGE.Checked = false;
            ISLAND.Checked = false;
            ISCUSTOMS.Checked = false;
            ISBOOKING.Checked = false;
            ISINSPECTION.Checked = false;
            ISAGENT.Checked = false;
            ISHBLNO.Checked = false;

            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            btSubmit.Enabled = false;
        }       
        /// <summary>
        /// Order numbers are "Crm" followed by a GUID with its dashes removed: 3 + 32 = 35
        /// characters, the last 32 being hexadecimal digits.
        /// </summary>
        protected string getBSNO()
        {
            string str;
            str = Guid.NewGuid().ToString();
            str = str.Replace("-", "");
            str = "Crm" + str;
            return str;
        }
        /// <summary>
        /// Builds a full header from the form and the session number and inserts it with status
        /// "9". On success the session handle becomes "edit", so the next Enter on the same order
        /// updates instead of inserting a second row. The page field strHandleType is left as it
        /// was.
        /// </summary>
        protected bool getAdd()
        {                
            CrmSeaeorderEntity.ORDNO = Session["ORDNO"].ToString().Trim();
            // BSNO repeats ORDNO; btAudit_Click later fetches the fees by this value.
            CrmSeaeorderEntity.BSNO = Session["ORDNO"].ToString().Trim();
            // In getAdd, new headers always start in entry state, whatever the status label shows.
            CrmSeaeorderEntity.ORSTATUS = "9";
            CrmSeaeorderEntity.BSDATE = System.DateTime.Today.Date;
            CrmSeaeorderEntity.MBLNO = "";
            CrmSeaeorderEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();
            CrmSeaeorderEntity.OP = hd_comboOP.Value.Trim();
            CrmSeaeorderEntity.DOC = hd_comboDOC.Value.Trim();
            CrmSeaeorderEntity.BLTYPE = hd_comboBLTYPE.Value.Trim();
            CrmSeaeorderEntity.SHIPPERID = hd_comboSHIPPERID.Value.Trim();
            CrmSeaeorderEntity.CONSIGNEEID = hd_comboCONSIGNEEID.Value.Trim();
            CrmSeaeorderEntity.NOTIFYPARTYID = hd_comboNOTIFYPARTYID.Value.Trim();
            CrmSeaeorderEntity.SHIPPER = tbSHIPPER.Text.Trim();
            CrmSeaeorderEntity.CONSIGNEE = tbCONSIGNEE.Text.Trim();
            CrmSeaeorderEntity.NOTIFYPARTY = tbNOTIFYPARTY.Text.Trim();
            CrmSeaeorderEntity.VESSEL = "";
            CrmSeaeorderEntity.VOYNO = "";

            // An empty ETD box leaves ETD unassigned on the entity. Any other text must parse as a
            // date, or DateTime.Parse throws.
            if (tbETD.Text.Trim() != "")
            {
                CrmSeaeorderEntity.ETD = System.DateTime.Parse(tbETD.Text.Trim());
            }

            CrmSeaeorderEntity.PlACERECEIPT = "";

            CrmSeaeorderEntity.PORTLOADID = hd_comboPORTLOADID.Value.Trim();
            CrmSeaeorderEntity.PORTLOAD = hd_comboPORTLOAD.Value.Trim();
            CrmSeaeorderEntity.PORTDISCHARGEID = hd_comboPORTDISCHARGEID.Value.Trim();
            CrmSeaeorderEntity.PORTDISCHARGE = hd_comboPORTDISCHARGE.Value.Trim();
            CrmSeaeorderEntity.PLACEDELIVERYID = "";
            CrmSeaeorderEntity.PLACEDELIVERY = "";
            CrmSeaeorderEntity.DESTINATIONID = "";
            CrmSeaeorderEntity.DESTINATION = "";
            CrmSeaeorderEntity.NOBILL = "";
            CrmSeaeorderEntity.ISSUETYPE = ddlISSUETYPE.Text.Trim();
            CrmSeaeorderEntity.ISSUEPLACE = "";
            CrmSeaeorderEntity.BLFRT = hd_comboBLFRT.Value.Trim();

            // SERVICE is not on the form; it is taken from the company defaults each time a header
            // is saved.
            CrmSeaeorderEntity.SERVICE = T_ALL_DA.GetStrSQL("SERVICE", "select SERVICE from subcomp_seae_def where CORPID=(select GID from company where GID='" + SqlText(hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
            CrmSeaeorderEntity.MARKS = tbMARKS.Text.Trim();
            CrmSeaeorderEntity.NOPKGS = "";
            CrmSeaeorderEntity.DESCRIPTION = tbDESCRIPTION.Text.Trim();
            CrmSeaeorderEntity.GOODSNAME = "";

            // Empty counts are saved as zero, and any other text must parse. With int.Parse,
            // "1,000" or "12.5" in tbPKGS throws a FormatException.
            if (tbPKGS.Text.Trim() == "")
            {
                CrmSeaeorderEntity.PKGS = 0;
            }
            else
            {
                CrmSeaeorderEntity.PKGS = int.Parse(tbPKGS.Text.Trim());
            }

            CrmSeaeorderEntity.KINDPKGS = hd_comboKINDPKGS.Value.Trim();

            if (tbKGS.Text.Trim() == "")
            {
                CrmSeaeorderEntity.KGS = 0;
            }
            else
            {
                CrmSeaeorderEntity.KGS = decimal.Parse(tbKGS.Text.Trim());
            }

            if (tbCBM.Text.Trim() == "")
            {
                CrmSeaeorderEntity.CBM = 0;
            }
            else
            {
                CrmSeaeorderEntity.CBM = decimal.Parse(tbCBM.Text.Trim());
            }

            CrmSeaeorderEntity.TOTALNO = tbTOTALNO.Text.Trim();
            CrmSeaeorderEntity.REMARK = tbREMARK.Text.Trim();

            // CNTRTOTAL comes from view state. The grid save methods reset it to an empty string
            // when they start, and getCNTRTOTAL writes the summary straight to the table instead.
            if (this.ViewState["CNTRTOTAL"] != null)
            {
                CrmSeaeorderEntity.CNTRTOTAL = this.ViewState["CNTRTOTAL"].ToString().Trim();
            }
            else
            {
                CrmSeaeorderEntity.CNTRTOTAL = "";
            }
            // Gross weight and measurement are stored as the text of the parsed numbers. For
            // example, KGS 1250.5 becomes "1250.5".
            CrmSeaeorderEntity.GROSSWEIGHT = CrmSeaeorderEntity.KGS.ToString().Trim();
            CrmSeaeorderEntity.MEASUREMENT = CrmSeaeorderEntity.CBM.ToString().Trim();
            CrmSeaeorderEntity.INPUTBY = "";

            // INPUTBY is the user's SHOWNAME, or empty when the user row is missing. btAudit_Click
            // later uses this name to find who to notify.
            DataSet dsSALE = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, "select SHOWNAME from [user] where GID ='" + strUserID.ToString().Trim() + "'");
            if (dsSALE != null)
            {
                if (dsSALE.Tables[0].Rows.Count > 0)
                {
                    CrmSeaeorderEntity.INPUTBY = dsSALE.Tables[0].Rows[0]["SHOWNAME"].ToString().Trim();
                }
            }
            CrmSeaeorderEntity.SALE = hd_comboSALE.Value.Trim();
            CrmSeaeorderEntity.CARRIER = hd_comboCARRIER.Value.Trim();
            CrmSeaeorderEntity.FORWARDER = hd_comboFORWARDER.Value.Trim();
            CrmSeaeorderEntity.INVNO = "";
            CrmSeaeorderEntity.CARGOID = "";
            CrmSeaeorderEntity.DCLASS = "";
            CrmSeaeorderEntity.DUNNO = "";
            CrmSeaeorderEntity.REEFERF = "";
            CrmSeaeorderEntity.TEMPID = "";
            CrmSeaeorderEntity.TEMPSET = "";
            CrmSeaeorderEntity.TEMPMAX = "";
            CrmSeaeorderEntity.TEMPMIN = "";
            CrmSeaeorderEntity.CUSTOMSNUM = 0;
            CrmSeaeorderEntity.ORDTYPE = "";
            CrmSeaeorderEntity.REMARK = tbREMARK.Text.Trim();
            CrmSeaeorderEntity.STATUS1 = false;
            CrmSeaeorderEntity.STATUS2 = false;
            CrmSeaeorderEntity.STATUS3 = false;
            CrmSeaeorderEntity.STATUS4 = false;
            CrmSeaeorderEntity.STATUS5 = false;
            // All flags are cleared first and then taken from the check boxes, so the final values
            // are just the checkbox states.
            CrmSeaeorderEntity.ISFUMIGATION = false;
            CrmSeaeorderEntity.ISSTORAGE = false;
            CrmSeaeorderEntity.ISLAND = false;
            CrmSeaeorderEntity.ISCUSTOMS = false;
            CrmSeaeorderEntity.ISINSPECTION = false;
            CrmSeaeorderEntity.ISBOOKING = false;
            CrmSeaeorderEntity.ISAGENT = false;
            CrmSeaeorderEntity.ISHBLNO = false;
            CrmSeaeorderEntity.SERVICE9 = false;
            CrmSeaeorderEntity.SERVICE10 = false;
            CrmSeaeorderEntity.ISFUMIGATION = ISFUMIGATION.Checked;
            CrmSeaeorderEntity.ISSTORAGE = ISSTORAGE.Checked;
            CrmSeaeorderEntity.ISLAND = ISLAND.Checked;
            CrmSeaeorderEntity.ISCUSTOMS = ISCUSTOMS.Checked;
            CrmSeaeorderEntity.ISINSPECTION = ISINSPECTION.Checked;
            CrmSeaeorderEntity.ISBOOKING = ISBOOKING.Checked;
            CrmSeaeorderEntity.ISAGENT = ISAGENT.Checked;
            CrmSeaeorderEntity.ISHBLNO = ISHBLNO.Checked;
            CrmSeaeorderEntity.BLTYPE = hd_comboBLTYPE.Value.Trim();
            CrmSeaeorderEntity.PREPARDAT = "";
            CrmSeaeorderEntity.PAYABLEAT = "";
            CrmSeaeorderEntity.STLNAME = hdSTLNAME.Value.Trim();
            // An empty settlement date is stored as DateTime.MinValue. Page_Load recognises it by
            // its "0001" year and shows it blank.
            if (hd_STLDATE.Value.Trim() != "")
            {
                CrmSeaeorderEntity.STLDATE = System.DateTime.Parse(hd_STLDATE.Value.Trim());
            }
            else
            {
                CrmSeaeorderEntity.STLDATE = System.DateTime.Parse("0001-01-01 00:00:00");
            }
            CrmSeaeorderEntity.CARRIERATTN = tbCARRIERATTN.Text.Trim();
            CrmSeaeorderEntity.CARRIERTEL = tbCARRIERTEL.Text.Trim();
            CrmSeaeorderEntity.CARRIEREMAIL = tbCARRIEREMAIL.Text.Trim();
            CrmSeaeorderEntity.FORWARDERATTN = tbFORWARDERATTN.Text.Trim();
            CrmSeaeorderEntity.FORWARDERTEL = tbFORWARDERTEL.Text.Trim();
            CrmSeaeorderEntity.FORWARDEREMAIL = tbFORWARDEREMAIL.Text.Trim();
            if (CheckBox1.Checked)
            {
                CrmSeaeorderEntity.ISCOMMISSIONBACK = true;
            }
            else
            {
                CrmSeaeorderEntity.ISCOMMISSIONBACK = false;
            }
            // Convert.ToDecimal and decimal.Parse use the current culture, so the accepted decimal
            // separator follows the server's culture settings.
            if (tbOCEANFEE.Text.Trim() == "")
            {
                CrmSeaeorderEntity.OCEANFEE = 0;
            }
            else
            {
                CrmSeaeorderEntity.OCEANFEE = Convert.ToDecimal(tbOCEANFEE.Text.Trim());
            }
           

            // Only a positive result counts as success. Zero or a negative value returns false,
            // and getEnter then shows the error alert.
            int iResult = CrmSeaeorderDA.InserInfo(CrmSeaeorderEntity);
            if (iResult > 0)
            {
                Session["strHandleType"] = "edit";
                hdHandle.Value = Session["strHandleType"].ToString().Trim();
                return true;
            }
            else
            {
                return false;
            }

        }        
        /// <summary>
        /// Updates the existing header from the form. Unlike getAdd, it does not assign BSDATE, and
        /// it derives ORSTATUS from the status label instead of forcing entry state.
        /// </summary>
        protected bool getEdit()
        {
            CrmSeaeorderEntity.ORDNO = Session["ORDNO"].ToString().Trim();
            CrmSeaeorderEntity.BSNO = Session["ORDNO"].ToString().Trim();
            // Status comes from the label text restored from view state. "审核通过" keeps "0". "提交审核"
            // gives "1" only when isEnabled is "1", since new orders show the same text with
            // isEnabled "9". A rejected label reads "驳回，原因：…", which does not equal "驳回", so it
            // reaches the last branch; both paths give "9", returning the order to entry state.
            if (lbORSTATUS.Text.Trim().Equals("审核通过"))
            {
                CrmSeaeorderEntity.ORSTATUS = "0";
            }
            else if (lbORSTATUS.Text.Trim().Equals("驳回"))
            {
                CrmSeaeorderEntity.ORSTATUS = "9";
            }
            else if (lbORSTATUS.Text.Trim().Equals("提交审核") && isEnabled.Value.Trim().Equals("1"))
            {
                CrmSeaeorderEntity.ORSTATUS = "1";
            }
            else
            {
                CrmSeaeorderEntity.ORSTATUS = "9";
            }
            CrmSeaeorderEntity.MBLNO = "";
            CrmSeaeorderEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();
            CrmSeaeorderEntity.OP = hd_comboOP.Value.Trim();
            CrmSeaeorderEntity.DOC = hd_comboDOC.Value.Trim();
            CrmSeaeorderEntity.SHIPPERID = hd_comboSHIPPERID.Value.Trim();
            CrmSeaeorderEntity.CONSIGNEEID = hd_comboCONSIGNEEID.Value.Trim();
            CrmSeaeorderEntity.NOTIFYPARTYID = hd_comboNOTIFYPARTYID.Value.Trim();
            CrmSeaeorderEntity.SHIPPER = tbSHIPPER.Text.Trim();
            CrmSeaeorderEntity.CONSIGNEE = tbCONSIGNEE.Text.Trim();
            CrmSeaeorderEntity.NOTIFYPARTY = tbNOTIFYPARTY.Text.Trim();
            CrmSeaeorderEntity.VESSEL = "";
            CrmSeaeorderEntity.VOYNO = "";
            if (tbETD.Text.Trim() != "")
            {
                CrmSeaeorderEntity.ETD = System.DateTime.Parse(tbETD.Text.Trim());
            }

            CrmSeaeorderEntity.PlACERECEIPT = "";

            CrmSeaeorderEntity.PORTLOADID = hd_comboPORTLOADID.Value.Trim();
            CrmSeaeorderEntity.PORTLOAD = hd_comboPORTLOAD.Value.Trim();
            CrmSeaeorderEntity.PORTDISCHARGEID = hd_comboPORTDISCHARGEID.Value.Trim();
            CrmSeaeorderEntity.PORTDISCHARGE = hd_comboPORTDISCHARGE.Value.Trim();
            CrmSeaeorderEntity.PLACEDELIVERYID = "";
            CrmSeaeorderEntity.PLACEDELIVERY = "";
            CrmSeaeorderEntity.DESTINATIONID = "";
            CrmSeaeorderEntity.DESTINATION = "";
            CrmSeaeorderEntity.NOBILL = "";
            CrmSeaeorderEntity.ISSUETYPE = ddlISSUETYPE.Text.Trim();
            CrmSeaeorderEntity.ISSUEPLACE = "";
            CrmSeaeorderEntity.BLFRT = hd_comboBLFRT.Value.Trim();

            CrmSeaeorderEntity.SERVICE = T_ALL_DA.GetStrSQL("SERVICE", "select SERVICE from subcomp_seae_def where CORPID=(select GID from company where GID='" + SqlText(hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
            CrmSeaeorderEntity.MARKS = tbMARKS.Text.Trim();
            CrmSeaeorderEntity.NOPKGS = "";
            CrmSeaeorderEntity.DESCRIPTION = tbDESCRIPTION.Text.Trim();
            CrmSeaeorderEntity.GOODSNAME = "";
            if (tbPKGS.Text.Trim() == "")
            {
                CrmSeaeorderEntity.PKGS = 0;
            }
            else
            {
                CrmSeaeorderEntity.PKGS = int.Parse(tbPKGS.Text.Trim());
            }

            CrmSeaeorderEntity.KINDPKGS = hd_comboKINDPKGS.Value.Trim();

            if (tbKGS.Text.Trim() == "")
            {
                CrmSeaeorderEntity.KGS = 0;
            }
            else
            {
                CrmSeaeorderEntity.KGS = decimal.Parse(tbKGS.Text.Trim());
            }

            if (tbCBM.Text.Trim() == "")
            {
                CrmSeaeorderEntity.CBM = 0;
            }
            else
            {
                CrmSeaeorderEntity.CBM = decimal.Parse(tbCBM.Text.Trim());
            }
            CrmSeaeorderEntity.GROSSWEIGHT = CrmSeaeorderEntity.KGS.ToString().Trim();
            CrmSeaeorderEntity.MEASUREMENT = CrmSeaeorderEntity.CBM.ToString().Trim();

            CrmSeaeorderEntity.TOTALNO = tbTOTALNO.Text.Trim();
            CrmSeaeorderEntity.REMARK = tbREMARK.Text.Trim();
            // A non-empty CNTRTOTAL in view state wins. Otherwise the stored value is read again,
            // so an update does not blank the container summary.
            if (this.ViewState["CNTRTOTAL"] != null && this.ViewState["CNTRTOTAL"].ToString().Trim() != "")
            {
                CrmSeaeorderEntity.CNTRTOTAL = this.ViewState["CNTRTOTAL"].ToString().Trim();
            }
            else
            {
                // ?? turns a null stored summary into an empty string.
                CrmSeaeorderEntity.CNTRTOTAL = CrmSeaeorderDA.GetID(Session["ORDNO"].ToString().Trim()).CNTRTOTAL ?? "";
            }

            CrmSeaeorderEntity.INPUTBY = "";
            DataSet dsSALE = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, "select SHOWNAME from [user] where GID ='" + strUserID.ToString().Trim() + "'");
            if (dsSALE != null)
            {
                if (dsSALE.Tables[0].Rows.Count > 0)
                {
                    CrmSeaeorderEntity.INPUTBY = dsSALE.Tables[0].Rows[0]["SHOWNAME"].ToString().Trim();
                }
            }
            CrmSeaeorderEntity.SALE = hd_comboSALE.Value.Trim();
            CrmSeaeorderEntity.CARRIER = hd_comboCARRIER.Value.Trim();
            CrmSeaeorderEntity.FORWARDER = hd_comboFORWARDER.Value.Trim();
            CrmSeaeorderEntity.INVNO = "";
            CrmSeaeorderEntity.CARGOID = "";
            CrmSeaeorderEntity.DCLASS = "";
            CrmSeaeorderEntity.DUNNO = "";
            CrmSeaeorderEntity.REEFERF = "";
            CrmSeaeorderEntity.TEMPID = "";
            CrmSeaeorderEntity.TEMPSET = "";
            CrmSeaeorderEntity.TEMPMAX = "";
            CrmSeaeorderEntity.TEMPMIN = "";
            CrmSeaeorderEntity.CUSTOMSNUM = 0;
            CrmSeaeorderEntity.ORDTYPE = "";
            CrmSeaeorderEntity.REMARK = tbREMARK.Text.Trim();
            CrmSeaeorderEntity.STATUS1 = false;
            CrmSeaeorderEntity.STATUS2 = false;
            CrmSeaeorderEntity.STATUS3 = false;
            CrmSeaeorderEntity.STATUS4 = false;
            CrmSeaeorderEntity.STATUS5 = false;
            CrmSeaeorderEntity.ISFUMIGATION = false;
            CrmSeaeorderEntity.ISSTORAGE = false;
            CrmSeaeorderEntity.ISLAND = false;
            CrmSeaeorderEntity.ISCUSTOMS = false;
            CrmSeaeorderEntity.ISINSPECTION = false;
            CrmSeaeorderEntity.ISBOOKING = false;
            CrmSeaeorderEntity.ISAGENT = false;
            CrmSeaeorderEntity.ISHBLNO = false;
            CrmSeaeorderEntity.SERVICE9 = false;
            CrmSeaeorderEntity.SERVICE10 = false;
            CrmSeaeorderEntity.ISFUMIGATION = ISFUMIGATION.Checked;
            CrmSeaeorderEntity.ISSTORAGE = ISSTORAGE.Checked;
            CrmSeaeorderEntity.ISLAND = ISLAND.Checked;
            CrmSeaeorderEntity.ISCUSTOMS = ISCUSTOMS.Checked;
            CrmSeaeorderEntity.ISINSPECTION = ISINSPECTION.Checked;
            CrmSeaeorderEntity.ISBOOKING = ISBOOKING.Checked;
            CrmSeaeorderEntity.ISAGENT = ISAGENT.Checked;
            CrmSeaeorderEntity.ISHBLNO = ISHBLNO.Checked;
            CrmSeaeorderEntity.BLTYPE = hd_comboBLTYPE.Value.Trim();
            CrmSeaeorderEntity.PREPARDAT = "";
            CrmSeaeorderEntity.PAYABLEAT = "";
            CrmSeaeorderEntity.STLNAME = hdSTLNAME.Value.Trim();
            if (hd_STLDATE.Value.Trim() != "")
            {
                CrmSeaeorderEntity.STLDATE = System.DateTime.Parse(hd_STLDATE.Value.Trim());
            }
            else
            {
                CrmSeaeorderEntity.STLDATE = System.DateTime.Parse("0001-01-01 00:00:00");
            }
            CrmSeaeorderEntity.CARRIERATTN = tbCARRIERATTN.Text.Trim();
            CrmSeaeorderEntity.CARRIERTEL = tbCARRIERTEL.Text.Trim();
            CrmSeaeorderEntity.CARRIEREMAIL = tbCARRIEREMAIL.Text.Trim();
            CrmSeaeorderEntity.FORWARDERATTN = tbFORWARDERATTN.Text.Trim();
            CrmSeaeorderEntity.FORWARDERTEL = tbFORWARDERTEL.Text.Trim();
            CrmSeaeorderEntity.FORWARDEREMAIL = tbFORWARDEREMAIL.Text.Trim();
            if (CheckBox1.Checked)
            {
                CrmSeaeorderEntity.ISCOMMISSIONBACK = true;
            }
            else
            {
                CrmSeaeorderEntity.ISCOMMISSIONBACK = false;
            }
            if (tbOCEANFEE.Text.Trim() == "")
            {
                CrmSeaeorderEntity.OCEANFEE = 0;
            }
            else
            {
                CrmSeaeorderEntity.OCEANFEE = Convert.ToDecimal(tbOCEANFEE.Text.Trim());
            }
            
            int iResult = CrmSeaeorderDA.UpdateInfo(CrmSeaeorderEntity);
            if (iResult > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }       
        /// <summary>
        /// Header save triggered by hdEnter. OP and DOC are required. When both are present, the
        /// session handle picks getAdd for "add" or "addfull" and getEdit for "edit"; any other
        /// handle leaves blResult false and shows the error alert.
        /// </summary>
        protected void getEnter()//回车时
        {
            if(hd_comboOP.Value == "")
            {
                // The alert script is written into the response ahead of the page, and
                // history.back returns the browser to the form as it was before the post.
                Response.Write("<script>alert('操作不允许为空！');history.back();</script>");
            }
            else if (hd_comboDOC.Value == "")
            {
                Response.Write("<script>alert('单证不允许为空！');history.back();</script>");
            }
            else
            {
                bool blResult = false;
                // The handle is read before the save. After getAdd moves the session to "edit",
                // this field still holds "add" or "addfull", and that value is passed to
                // reloadParent.
                strHandleType = Session["strHandleType"].ToString();
                hdHandle.Value = Session["strHandleType"].ToString().Trim();
                if (strHandleType.Equals("add"))
                {
                    blResult = getAdd();
                }
                else if (strHandleType.Equals("addfull"))
                {
                    blResult = getAdd();
                }
                else if (strHandleType.Equals("edit"))
                {
                    blResult = getEdit();
                }

                // Clearing hdEnter means the next postback sends it empty, so the same save does
                // not run again.
                hdEnter.Value = "";
                if (blResult)
                {
                    ibDel.Enabled = true;
                    ibAdd.Enabled = true;
                    ibFullAdd.Enabled = true;
                    // reloadParent receives the order number and the handle that was used for this
                    // save.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>reloadParent('" + Session["ORDNO"].ToString().Trim() + "','" + strHandleType.Trim() + "');</script>");
                }
                else
                {
                    Response.Write("<script>alert('出错，请重新填写！');history.back();</script>");
                }
            }
        }

        #region 订舱简洁格式
        /// <summary>
        /// Starts a new order from what is on screen. The fields are not cleared; only a new
        /// number, entry state and "addfull" mode are set, so the next Enter inserts the current
        /// values as a separate order.
        /// </summary>
        protected void ibFullAdd_Click(object sender, EventArgs e)
        {
            getEnabledTrue();
            Session["strHandleType"] = "addfull";
            hdHandle.Value = Session["strHandleType"].ToString().Trim();
            Session["ORDNO"] = getBSNO();
            hdGid.Value = Session["ORDNO"].ToString().Trim();
            // dvOrderNumVal shows the new number at once, before anything is saved.
            dvOrderNumVal.Value = Session["ORDNO"].ToString().Trim();

            lbORSTATUS.Text = "提交审核";
            lbORSTATUS.BackColor = Color.FromArgb(221, 233, 250);
            isEnabled.Value = "9";
            getDivDisplay();
            
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            btSubmit.Enabled = false;

            // getKJTrue runs last, so fields locked by an approved or submitted order become
            // editable for the new copy.
            getKJTrue();
        }
        #endregion

        #region 订舱详细格式
        /// <summary>
        /// Starts a blank new order in "add" mode with a fresh number and much the same defaults as
        /// getaddnull, including the company's port of loading and KINDPKGS "PKGS".
        /// </summary>
        protected void ibAdd_Click(object sender, EventArgs e)
        {
            getEnabledTrue();
            Session["strHandleType"] = "add";
            hdHandle.Value = Session["strHandleType"].ToString().Trim();
            Session["ORDNO"] = getBSNO();
            hdGid.Value = Session["ORDNO"].ToString().Trim();
            dvOrderNumVal.Value = Session["ORDNO"].ToString().Trim();

            lbORSTATUS.Text = "提交审核";
            lbORSTATUS.BackColor = Color.FromArgb(221, 233, 250);
            isEnabled.Value = "9";
            
            tbETD.Text = "";
            tbPKGS.Text = "0";
            tbKGS.Text = "0";
            tbCBM.Text = "0";
            hd_comboKINDPKGS.Value = "PKGS";
            tbREMARK.Text = "";

            hd_comboCUSTOMERNAME.Value = "";
            hd_comboOP.Value = "";
            hd_comboDOC.Value = "";
            hd_comboSHIPPERID.Value = "";
            hd_comboCONSIGNEEID.Value = "";
            hd_comboNOTIFYPARTYID.Value = "";
            tbSHIPPER.Text = "";
            tbCONSIGNEE.Text = "";
            tbNOTIFYPARTY.Text = "";
            hd_comboPORTLOADID.Value = T_ALL_DA.GetStrSQL("PORTLOADID", "select PORTLOADID from subcomp_seae_def where CORPID=(select GID from company where GID='" + SqlText(hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
            hd_comboPORTLOAD.Value = T_ALL_DA.GetStrSQL("PORTLOAD", "select PORTLOAD from subcomp_seae_def where CORPID=(select GID from company where GID='" + SqlText(hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
            hd_comboPORTDISCHARGEID.Value = "";
            hd_comboPORTDISCHARGE.Value = "";
            tbMARKS.Text = "N/M";
            tbDESCRIPTION.Text = "";
            tbTOTALNO.Text = "";
            hd_comboSALE.Value = "";
            hd_comboCARRIER.Value = "";
            hd_comboFORWARDER.Value = "";
            ISFUMIGATION.Checked = false;
            ISSTORAGE.Checked = false;
            ISLAND.Checked = false;
            ISCUSTOMS.Checked = false;
            ISBOOKING.Checked = false;
            ISINSPECTION.Checked = false;
            ISAGENT.Checked = false;
            ISHBLNO.Checked = false;
            hd_comboBLTYPE.Value = "整箱";
            ddlISSUETYPE.SelectedValue = "海运单";
            
            CheckBox1.Checked = false;
            getDivDisplay();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            btSubmit.Enabled = false;

            getKJTrue();
        }
        #endregion

        /// <summary>
        /// Deletion is refused for submitted ("1") or approved ("0") orders, judged by isEnabled.
        /// On success the page resets to a blank new order, as ibAdd_Click does.
        /// </summary>
        protected void ibDel_Click(object sender, EventArgs e)
        {
            if (isEnabled.Value.Trim().Equals("0") || isEnabled.Value.Trim().Equals("1"))
            {
                Response.Write("<script>alert('此业务已经提交或已经审核，不允许删除！');history.back();</script>");
            }
            else
            {
                // GetCrmSeaeorderDel receives the order number and user id. An empty reply means
                // the delete went through; any other text is shown as the alert message.
                string reJson = CrmSeaeorderDA.GetCrmSeaeorderDel(Session["ORDNO"].ToString().Trim(), strUserID.Trim());
                if (reJson != "")
                {
                    Response.Write("<script>alert('" + reJson + "');history.back();</script>");
                }
                else
                {
                    getEnabledTrue();
                    Session["strHandleType"] = "add";
                    hdHandle.Value = Session["strHandleType"].ToString().Trim();
                    Session["ORDNO"] = getBSNO();
                    hdGid.Value = Session["ORDNO"].ToString().Trim();

                    lbORSTATUS.Text = "提交审核";
                    lbORSTATUS.BackColor = Color.FromArgb(221, 233, 250);
                    isEnabled.Value = "9";

                    tbETD.Text = "";
                    tbPKGS.Text = "0";
                    tbKGS.Text = "0";
                    tbCBM.Text = "0";
                    hd_comboKINDPKGS.Value = "PKGS";
                    tbREMARK.Text = "";

                    hd_comboCUSTOMERNAME.Value = "";
                    hd_comboOP.Value = "";
                    hd_comboDOC.Value = "";
                    hd_comboSHIPPERID.Value = "";
                    hd_comboCONSIGNEEID.Value = "";
                    hd_comboNOTIFYPARTYID.Value = "";
                    tbSHIPPER.Text = "";
                    tbCONSIGNEE.Text = "";
                    tbNOTIFYPARTY.Text = "";
                    hd_comboPORTLOADID.Value = T_ALL_DA.GetStrSQL("PORTLOADID", "select PORTLOADID from subcomp_seae_def where CORPID=(select GID from company where GID='" + SqlText(hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
                    hd_comboPORTLOAD.Value = T_ALL_DA.GetStrSQL("PORTLOAD", "select PORTLOAD from subcomp_seae_def where CORPID=(select GID from company where GID='" + SqlText(hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
                    hd_comboPORTDISCHARGEID.Value = "";
                    hd_comboPORTDISCHARGE.Value = "";
                    tbMARKS.Text = "N/M";
                    tbDESCRIPTION.Text = "";
                    tbTOTALNO.Text = "";
                    hd_comboSALE.Value = "";
                    hd_comboCARRIER.Value = "";
                    hd_comboFORWARDER.Value = "";
                    ISFUMIGATION.Checked = false;
                    ISSTORAGE.Checked = false;
                    ISLAND.Checked = false;
                    ISCUSTOMS.Checked = false;
                    ISBOOKING.Checked = false;
                    ISINSPECTION.Checked = false;
                    ISAGENT.Checked = false;
                    ISHBLNO.Checked = false;
                    hd_comboBLTYPE.Value = "整箱";
                    ddlISSUETYPE.SelectedValue = "海运单";
                    getDivDisplay();
                    ibDel.Enabled = false;
                    ibAdd.Enabled = false;
                    ibFullAdd.Enabled = false;
                    btSubmit.Enabled = false;

                    getKJTrue();
                }
            }
        }
        #endregion

        #region public function
        /// <summary>
        /// True when int.Parse accepts the text: "42" and " -7 " give true. "4.5", "", null and
        /// values beyond the Int32 range give false, because every parse exception is caught.
        /// </summary>
        public bool IsNumeric(string s)
        {
            bool bResult = true;
            try
            {
                int j = int.Parse(s);
            }
            catch
            {
                bResult = false;
            }
            return bResult;
        }
        #endregion

        #region 集装箱数量
        /// <summary>
        /// Merges the posted grid into crm_seaeorderctn. It loads the stored rows for the order,
        /// matches them to posted rows by CTN_ID, turns changed fields into UPDATE statements with
        /// log text, and inserts the posted rows that matched nothing. Each successful batch
        /// rewrites the header summary through getCNTRTOTAL.
        /// </summary>
        private void SaveRecvCrmSeaeorderctn(JsonCrmSeaeorderctnGroupEntity tempGroupEntity)//生成SQL串更新到数据库，调用函数 InsertCrmSeaeorderctn
        {
            // Cleared first, so later header saves in getEdit fall back to the summary stored in
            // the table.
            this.ViewState["CNTRTOTAL"] = "";

            if (tempGroupEntity != null)
            {
                List<JsonCrmSeaeorderctnEntity> newList = new List<JsonCrmSeaeorderctnEntity>();
                // newList is the same list object as the entity's, so the removals below also
                // change tempGroupEntity.
                newList = tempGroupEntity.JsonCrmSeaeorderctnEntities;

                CrmSeaeorderctnDA CrmSeaeorderctnDA = new CrmSeaeorderctnDA();
                DataTable dataTemp = new DataTable();
                string sSQL = "";

                //1:编辑的数据，存在在新增数据中（grid左边选择框未选中，保存时，认为是编辑数据）
                //2:编辑的数据，存放在编辑的数据中（grid左边选择框选中，保存时，认为是新增数据）
                if (tempGroupEntity.JsonCrmSeaeorderctnEntities.Count > 0)
                {
                    // The order number comes from the fifth field of the first posted row when
                    // present, otherwise from the session. Every posted row is matched against
                    // that one order's stored rows.
                    string strFlag = tempGroupEntity.JsonCrmSeaeorderctnEntities[0].CrmSeaeorderctn5.Trim();
                    if (strFlag == "")
                    {
                        sSQL = " SELECT CTN_ID,CTNALL,CTNNUM,REMARK FROM crm_seaeorderctn WHERE 1=1 AND ORDNO = '" + SqlText(Session["ORDNO"].ToString().Trim()) + "'";
                    }
                    else
                    {
                        sSQL = " SELECT CTN_ID,CTNALL,CTNNUM,REMARK FROM crm_seaeorderctn WHERE 1=1 AND ORDNO = '" + SqlText(strFlag) + "'";
                    }
                }
                else
                {
                    // An empty grid returns here without clearing recvContainer, so the same empty
                    // payload is posted again with the next request.
                    return;
                }

                // The rows are read by column name, so the query must keep selecting CTN_ID,
                // CTNALL, CTNNUM and REMARK.
                dataTemp = CrmSeaeorderctnDA.GetExcuteSql(sSQL).Tables[0];
                System.Collections.ArrayList slUpSQL = new System.Collections.ArrayList();
                System.Collections.ArrayList slUpLog = new System.Collections.ArrayList();

                CalbeRo.Log.Logger logger = CalbeRo.Log.Logger.Instance;
                //遍历数据库表，匹配CTN_ID，生成修改语句，同时从JSON对象中移除该Item
                for (int x = 0; x < dataTemp.Rows.Count; x++)
                {
                    // Each stored row looks for its posted row by CTN_ID. Stored rows with no
                    // posted match are left untouched, not deleted.
                    foreach (JsonCrmSeaeorderctnEntity item in newList)
                    {
                        if (dataTemp.Rows[x]["CTN_ID"].ToString().Trim().Equals(item.CrmSeaeorderctn1.Trim()))
                        {
                            string upItemFieldSQLStr = "";
                            string NewValueStr = "";
                            LogEntity LogEntity = new LogEntity();

                            // The grid sends "null" for empty cells, and those become empty
                            // strings. A matched row with no container type is skipped and stays
                            // in newList, and InsertCrmSeaeorderctn skips it again, so the stored
                            // row keeps its old values.
                            string strCTNALL = item.CrmSeaeorderctn2.Trim().ToLower().Equals("null") ? "" : item.CrmSeaeorderctn2.Trim();
                            if (strCTNALL.Trim().Equals(""))
                            {
                                continue;
                            }
                            if (!dataTemp.Rows[x]["CTNALL"].ToString().Trim().Equals(strCTNALL))
                            {
                                upItemFieldSQLStr += string.Format(" CTNALL = '{0}'", SqlText(strCTNALL));
                                // Each changed field adds an update log line built from the
                                // logger's template, with the field label, old value and new
                                // value.
                                NewValueStr += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "箱型", dataTemp.Rows[x]["CTNALL"].ToString().Trim(), strCTNALL);
                            }

                            // A zero count is handled the same way: the stored row keeps its
                            // values, and the posted row falls through to the insert step, which
                            // drops it as well.
                            int intCTNNUM = item.CrmSeaeorderctn3.Equals("null") ? 0 : item.CrmSeaeorderctn3;
                            if (intCTNNUM == 0)
                            {
                                continue;
                            }
                            if (!dataTemp.Rows[x]["CTNNUM"].ToString().Trim().Equals(intCTNNUM.ToString()))
                            {
                                upItemFieldSQLStr += string.Format(",CTNNUM = '{0}'", intCTNNUM);
                                NewValueStr += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "箱量", dataTemp.Rows[x]["CTNNUM"].ToString().Trim(), intCTNNUM);
                            }
                            
                            string strREMARK = item.CrmSeaeorderctn4.Trim().ToLower().Equals("null") ? "" : item.CrmSeaeorderctn4.Trim();
                            if (!dataTemp.Rows[x]["REMARK"].ToString().Trim().Equals(strREMARK))
                            {
                                upItemFieldSQLStr += string.Format(",REMARK = '{0}'", SqlText(strREMARK));
                                NewValueStr += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "备注", dataTemp.Rows[x]["REMARK"].ToString().Trim(), strREMARK);
                            }
                            

                            // Only rows with at least one changed field produce a statement. The
                            // CTNALL clause has no leading comma, so when it is absent the first
                            // clause starts with one and is trimmed. For example, only the count
                            // changing from 2 to 3 gives "CTNNUM = '3'".
                            if (NewValueStr.Trim().Length > 1)
                            {
                                if (upItemFieldSQLStr.Trim().StartsWith(","))
                                {
                                    upItemFieldSQLStr = upItemFieldSQLStr.Trim().Substring(1);
                                }

                                // Each statement targets one row by CTN_ID. The matching log line
                                // in slUpLog names that id and lists the changes.
                                string sqlStr = string.Format("UPDATE {0} SET {1} WHERE CTN_ID = '{2}'", "crm_seaeorderctn", upItemFieldSQLStr, SqlText(item.CrmSeaeorderctn1.Trim()));
                                slUpSQL.Add(sqlStr);
                                slUpLog.Add(string.Format("更新账户标识 {0} {1}", item.CrmSeaeorderctn1.Trim(), NewValueStr));
                            }

                            // Removing the matched row marks it as handled. The break is required
                            // because changing a List while foreach walks it makes the next step
                            // throw.
                            newList.Remove(item);
                            break;
                        }
                    }
                }

                if (slUpSQL.Count > 0)
                {
                    // The batch counts as done only when the call returns exactly 1, and only then
                    // is the header summary refreshed.
                    int iUp= CrmSeaeorderctnDA.UpdateCrmSeaeorderctnFromGrid(slUpSQL);
                    if (iUp == 1)
                    {
                        getCNTRTOTAL();
                    }
                }
                // Posted rows left in newList had no stored CTN_ID for this order and are inserted
                // as new rows.
                if (newList.Count > 0)
                {
                    InsertCrmSeaeorderctn(newList, 1);
                }

                recvJSON = "";
                recvContainer.Value = "";
            }
            else
            {
                recvJSON = "";
                recvContainer.Value = "";
            }
        }       
        /// <summary>
        /// Builds one INSERT per posted row and runs them as a single batch, then refreshes the
        /// header summary when the batch returns 1. Rows without a container type, or with a count
        /// of zero, produce no statement. Example: id "a1", type "20GP", count 2, remark "null" and
        /// an empty order field give INSERT INTO crm_seaeorderctn
        /// (CTN_ID,ORDNO,CTNALL,CTNNUM,REMARK) VALUES('a1','&lt;session order&gt;','20GP','2','').
        /// </summary>
        public void InsertCrmSeaeorderctn(List<JsonCrmSeaeorderctnEntity> CrmSeaeorderctnEntities, int iType)
        {
            this.ViewState["CNTRTOTAL"] = "";

            System.Collections.ArrayList slSQL = new System.Collections.ArrayList();

            CrmSeaeorderctnDA CrmSeaeorderctnDA = new CrmSeaeorderctnDA();
            //遍历数据
            foreach (JsonCrmSeaeorderctnEntity item in CrmSeaeorderctnEntities)
            {
                string sqlF = "";
                string sqlV = "";
                string sqlStr = "";

                sqlF += "CTN_ID";
                // A "null" CTN_ID is stored as an empty id.
                sqlV += string.Format("'{0}'", SqlText(item.CrmSeaeorderctn1.Trim().Equals("null") ? "" : item.CrmSeaeorderctn1.Trim()));

                sqlF += ",ORDNO";
                // ORDNO comes from the posted row when it carries one; an empty value or "null"
                // falls back to the session number.
                if (item.CrmSeaeorderctn5.Trim().Equals(""))
                {
                    sqlV += string.Format(",'{0}'", SqlText(Session["ORDNO"].ToString().Trim()));
                }
                else
                {
                    sqlV += string.Format(",'{0}'", SqlText(item.CrmSeaeorderctn5.Trim().Equals("null") ? Session["ORDNO"].ToString().Trim() : item.CrmSeaeorderctn5.Trim()));
                }

                if (item.CrmSeaeorderctn2.Trim().Equals("null") || item.CrmSeaeorderctn2.Trim().Equals(""))
                {
                    continue;
                }
                else 
                {
                    sqlF += ",CTNALL";
                    sqlV += string.Format(",'{0}'", SqlText(item.CrmSeaeorderctn2.Trim().Equals("null") ? "" : item.CrmSeaeorderctn2.Trim()));

                    // The count is compared as text, so 0 is skipped here before any column is
                    // added for it.
                    if (item.CrmSeaeorderctn3.ToString().Trim().Equals("null") || item.CrmSeaeorderctn3.ToString().Trim().Equals("") || item.CrmSeaeorderctn3.ToString().Trim().Equals("0"))
                    {
                        continue;
                    }
                    sqlF += ",CTNNUM";
                    sqlV += string.Format(",'{0}'", item.CrmSeaeorderctn3.Equals("null") ? 0 : item.CrmSeaeorderctn3);

                    sqlF += ",REMARK";
                    sqlV += string.Format(",'{0}'", SqlText(item.CrmSeaeorderctn4.Trim().Equals("null") ? "" : item.CrmSeaeorderctn4.Trim()));

                    if (!sqlF.Trim().Equals("") && !sqlV.Trim().Equals(""))
                    {
                        if (sqlF.Trim().StartsWith(","))
                        {
                            sqlF = sqlF.Trim().Substring(1);
                        }
                        if (sqlV.Trim().StartsWith(","))
                        {
                            sqlV = sqlV.Trim().Substring(1);
                        }

                        sqlStr = string.Format("INSERT INTO {0} ({1}) VALUES({2})", "crm_seaeorderctn", sqlF, sqlV);
                        slSQL.Add(sqlStr);
                    }
                }
            }
            if (slSQL.Count > 0)
            {
                int iIn = CrmSeaeorderctnDA.InsertCrmSeaeorderctnFromGrid(slSQL);
                if (iIn == 1)
                {
                    getCNTRTOTAL();
                }
            }
        }
        /// <summary>
        /// Rebuilds the header's CNTRTOTAL from every stored container row of the session order, as
        /// "type*count" pieces joined by " / ".
        /// </summary>
        protected void getCNTRTOTAL()
        {
            //集装箱数量初始化
            DataSet dsCTN = CrmSeaeorderctnDA.GetFieldAll(" and ORDNO='" + SqlText(Session["ORDNO"].ToString().Trim()) + "'");
            if (dsCTN != null)
            {
                if (dsCTN.Tables[0].Rows.Count > 0)
                {
                    //把集装箱信息写到CNTRTOTAL字段
                    string CNTRTOTAL = "";
                    foreach (DataTable table in dsCTN.Tables)
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            // Two rows, 20GP with 2 and 40HQ with 1, build "20GP*2 / 40HQ*1 / ".
                            CNTRTOTAL = CNTRTOTAL + row["CTNALL"].ToString().Trim() + "*" + row["CTNNUM"].ToString().Trim() + " / ";
                        }
                    }

                    // Trimming leaves "20GP*2 / 40HQ*1 /", and dropping the last character removes
                    // the final slash, so the stored text is "20GP*2 / 40HQ*1 " with one trailing
                    // space.
                    CNTRTOTAL = CNTRTOTAL.Trim().Substring(0, CNTRTOTAL.Trim().Length - 1);
                    int iResultUp = CrmSeaeorderDA.UpdateInfoCNTRTOTAL("update crm_seaeorder set CNTRTOTAL='" + SqlText(CNTRTOTAL) + "' where ORDNO='" + SqlText(Session["ORDNO"].ToString().Trim()) + "'", strUserID.Trim());
                }
                else
                {

                    // Reached when the order has no container rows: getAdd builds a header from
                    // the current form and inserts it under the session number with status "9".
                    getAdd();
                }
            }
        }
        #endregion

        /// <summary>
        /// Turns the posted JSON into the grid entity. The cast throws InvalidCastException if the
        /// parser returns another type.
        /// </summary>
        public JsonCrmSeaeorderctnGroupEntity GetPostEntity(String tempValue)
        {
            JsonCrmSeaeorderctnGroupEntity tempGroupEntity = (JsonCrmSeaeorderctnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);

            return tempGroupEntity;
        }
        #region 委托审核
        /// <summary>
        /// Approves the order by copying it into the operations record. The header is reloaded from
        /// the database rather than taken from the form, mapped onto TopSeaeEntity with new HBLNO
        /// and CUSTNO numbers and the order's fees, and passed to AuditPassCopyToOpSeae. A positive
        /// result notifies the order's creator and reloads the parent.
        /// </summary>
        protected void btAudit_Click(object sender, EventArgs e)
        {
            CrmSeaeorderEntity = CrmSeaeorderDA.GetID(Session["ORDNO"].ToString().Trim());
            TopSeaeEntity.BSNO = CrmSeaeorderEntity.ORDNO.ToString().Trim();
            if (CrmSeaeorderEntity.ORDNO != null)
            {
                TopSeaeEntity.ISFUMIGATION = CrmSeaeorderEntity.ISFUMIGATION;
                TopSeaeEntity.ISSTORAGE = CrmSeaeorderEntity.ISSTORAGE;
                TopSeaeEntity.ISLAND = CrmSeaeorderEntity.ISLAND;
                TopSeaeEntity.ISCUSTOMS = CrmSeaeorderEntity.ISCUSTOMS;
                TopSeaeEntity.ISINSPECTION = CrmSeaeorderEntity.ISINSPECTION;
                TopSeaeEntity.ISBOOKING = CrmSeaeorderEntity.ISBOOKING;
                TopSeaeEntity.ISAGENT = CrmSeaeorderEntity.ISAGENT;
                TopSeaeEntity.ISHBLNO = CrmSeaeorderEntity.ISHBLNO;
                TopSeaeEntity.SERVICE9 = CrmSeaeorderEntity.SERVICE9;
                TopSeaeEntity.SERVICE10 = CrmSeaeorderEntity.SERVICE10;
                TopSeaeEntity.CUSTOMERNAME = CrmSeaeorderEntity.CUSTOMERNAME.ToString().Trim();
                TopSeaeEntity.SALE = CrmSeaeorderEntity.SALE.ToString().Trim();
                TopSeaeEntity.BLTYPE = CrmSeaeorderEntity.BLTYPE.ToString().Trim();
                TopSeaeEntity.CARRIER = CrmSeaeorderEntity.CARRIER.ToString().Trim();
                TopSeaeEntity.FORWARDER = CrmSeaeorderEntity.FORWARDER.ToString().Trim();
                TopSeaeEntity.REMARK = CrmSeaeorderEntity.REMARK.ToString().Trim();
                TopSeaeEntity.SHIPPERID = CrmSeaeorderEntity.SHIPPERID.ToString().Trim();
                TopSeaeEntity.CONSIGNEEID = CrmSeaeorderEntity.CONSIGNEEID.ToString().Trim();
                TopSeaeEntity.NOTIFYPARTYID = CrmSeaeorderEntity.NOTIFYPARTYID.ToString().Trim();
                TopSeaeEntity.SHIPPER = CrmSeaeorderEntity.SHIPPER.ToString().Trim();
                TopSeaeEntity.CONSIGNEE = CrmSeaeorderEntity.CONSIGNEE.ToString().Trim();
                TopSeaeEntity.NOTIFYPARTY = CrmSeaeorderEntity.NOTIFYPARTY.ToString().Trim();
                TopSeaeEntity.ETD = CrmSeaeorderEntity.ETD;
                TopSeaeEntity.ISSUETYPE = CrmSeaeorderEntity.ISSUETYPE.ToString().Trim();
                TopSeaeEntity.PORTLOADID = CrmSeaeorderEntity.PORTLOADID.ToString().Trim();
                TopSeaeEntity.PORTLOAD = CrmSeaeorderEntity.PORTLOAD.ToString().Trim();
                TopSeaeEntity.PORTDISCHARGEID = CrmSeaeorderEntity.PORTDISCHARGEID.ToString().Trim();
                TopSeaeEntity.PORTDISCHARGE = CrmSeaeorderEntity.PORTDISCHARGE.ToString().Trim();
                TopSeaeEntity.PKGS = CrmSeaeorderEntity.PKGS;
                TopSeaeEntity.KINDPKGS = CrmSeaeorderEntity.KINDPKGS.ToString().Trim();
                // NOPKGS joins count and kind with a space. For example, 10 and "PKGS" give "10
                // PKGS".
                TopSeaeEntity.NOPKGS = CrmSeaeorderEntity.PKGS.ToString().Trim() + " " + CrmSeaeorderEntity.KINDPKGS.ToString().Trim();
                TopSeaeEntity.TOTALNO = CrmSeaeorderEntity.TOTALNO.ToString().Trim();
                TopSeaeEntity.KGS = CrmSeaeorderEntity.KGS;
                TopSeaeEntity.CBM = CrmSeaeorderEntity.CBM;
                TopSeaeEntity.MARKS = CrmSeaeorderEntity.MARKS.ToString().Trim();
                TopSeaeEntity.DESCRIPTION = CrmSeaeorderEntity.DESCRIPTION.ToString().Trim();
                TopSeaeEntity.OP = CrmSeaeorderEntity.OP.ToString().Trim();
                TopSeaeEntity.DOC = CrmSeaeorderEntity.DOC.ToString().Trim();
                TopSeaeEntity.STLNAME = CrmSeaeorderEntity.STLNAME.ToString().Trim();
                TopSeaeEntity.STLDATE = CrmSeaeorderEntity.STLDATE;
                // Issue date reuses ETD, and issue place reuses the port of discharge.
                TopSeaeEntity.ISSUEDATE = CrmSeaeorderEntity.ETD;
                TopSeaeEntity.ISSUEPLACE = CrmSeaeorderEntity.PORTDISCHARGE.ToString().Trim();
                TopSeaeEntity.REMARK = CrmSeaeorderEntity.REMARK.ToString().Trim();

                TopSeaeEntity.MASTERNO = CrmSeaeorderEntity.ORDNO.ToString().Trim();
                TopSeaeEntity.BSSTATUS = false;
                TopSeaeEntity.FEESTATUS = false;
                TopSeaeEntity.ORDERTYPE = "销售订舱";
                string strDate = T_ALL_DA.GetStrSQL("strdate", "select getdate() as strdate");
                // ACCDATE is the year and month of the database server's clock without zero
                // padding, so month 3 gives "<year>-3". getCodeRule appends "-01" to turn it back
                // into a date.
                TopSeaeEntity.ACCDATE = System.DateTime.Parse(strDate).Year.ToString().Trim() + "-" + System.DateTime.Parse(strDate).Month.ToString().Trim();
                TopSeaeEntity.MBLNO = "";
                // The numbers are drawn after ACCDATE is set because accounting-period rules read
                // it. A missing or disabled rule yields an empty number rather than an error.
                TopSeaeEntity.HBLNO = getCodeRule("分提单号", "HBLNO");
                TopSeaeEntity.CUSTNO = getCodeRule("委托编号", "CUSTNO");
                TopSeaeEntity.TRANSNO = "";
                TopSeaeEntity.AGENTID = "";
                TopSeaeEntity.AGENT = "";
                TopSeaeEntity.YARD = "";
                TopSeaeEntity.VESSEL = "";
                TopSeaeEntity.VOYNO = "";
                TopSeaeEntity.PlACERECEIPTID = "";
                TopSeaeEntity.PlACERECEIPT = "";
                TopSeaeEntity.PLACEDELIVERYID = "";
                TopSeaeEntity.PLACEDELIVERY = "";
                TopSeaeEntity.DESTINATIONID = "";
                TopSeaeEntity.DESTINATION = "";
                TopSeaeEntity.NOBILL = "";
                TopSeaeEntity.BLFRT = CrmSeaeorderEntity.BLFRT.ToString().Trim();
                TopSeaeEntity.PREPARDAT = "";
                TopSeaeEntity.PAYABLEAT = "";
                // SERVICE is looked up again from the company defaults rather than copied from the
                // order.
                TopSeaeEntity.SERVICE = T_ALL_DA.GetStrSQL("SERVICE", "select SERVICE from subcomp_seae_def where CORPID=(select GID from company where GID='" + SqlText(hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
                TopSeaeEntity.CNTRSEALNO = "";
                TopSeaeEntity.GOODSNAME = "";
                TopSeaeEntity.GROSSWEIGHT = CrmSeaeorderEntity.KGS.ToString().Trim();
                TopSeaeEntity.MEASUREMENT = CrmSeaeorderEntity.CBM.ToString().Trim();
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
                TopSeaeEntity.INPUTBY = CrmSeaeorderEntity.INPUTBY.Trim();
                // LANE is the lane linked to the port of discharge through code_disport. No match
                // gives an empty lane.
                TopSeaeEntity.LANE = T_ALL_DA.GetStrSQL("LANE", "SELECT code_lanes.LANE FROM code_lanes INNER JOIN code_disport ON code_lanes.GID = code_disport.LANEGID WHERE (code_disport.PORT = '" + SqlText(CrmSeaeorderEntity.PORTDISCHARGE.ToString().Trim()) + "')");
                TopSeaeEntity.CUSTOMSER = "";
                TopSeaeEntity.TRUCKER = "";
                TopSeaeEntity.INVNO = "";
                TopSeaeEntity.CARGOID = "";
                TopSeaeEntity.DCLASS = "";
                TopSeaeEntity.DUNNO = "";
                TopSeaeEntity.REEFERF = "";
                TopSeaeEntity.TEMPID = "";
                TopSeaeEntity.TEMPSET = "";
                TopSeaeEntity.TEMPMAX = "";
                TopSeaeEntity.TEMPMIN = "";
                TopSeaeEntity.BSSOURCE = "";
                TopSeaeEntity.BSSOURCEDETAIL = "";
                TopSeaeEntity.CUSTOMSNUM = 0;
                TopSeaeEntity.CONTRACTNO = "";
                TopSeaeEntity.ORDTYPE = "";
                TopSeaeEntity.ORDERNO = "";
                TopSeaeEntity.INSURANCEER = "";
                TopSeaeEntity.INSURANCENO = "";
                TopSeaeEntity.INAMOUT = 0;
                TopSeaeEntity.ISVOU = false;
                TopSeaeEntity.VOUNO = "";
                TopSeaeEntity.STATUS1 = false;
                TopSeaeEntity.STATUS2 = false;
                TopSeaeEntity.STATUS3 = false;
                TopSeaeEntity.STATUS4 = false;
                TopSeaeEntity.STATUS5 = false;
                TopSeaeEntity.CUSTSERVICE = "";
                TopSeaeEntity.PACKINGTYPE = "";
                TopSeaeEntity.WAREHOUSE = "";
                TopSeaeEntity.CORPID = "";
                TopSeaeEntity.SALEDEPT = "";
                TopSeaeEntity.MBLFRT = "";
                TopSeaeEntity.OPERATOR = "";
                TopSeaeEntity.OPERATORTEL = "";
                TopSeaeEntity.OPERATORFAX = "";
                TopSeaeEntity.OPERATOREMAIL = "";
                TopSeaeEntity.FINANCIALSTAFF = "";
                TopSeaeEntity.FINANCIALSTAFFTEL = "";
                TopSeaeEntity.FINANCIALSTAFFFAX = "";
                TopSeaeEntity.FINANCIALSTAFFEMAIL = "";
                TopSeaeEntity.OPERATORCODE = "";
                TopSeaeEntity.FINANCIALSTAFFCODE = "";
                IList<CrmOrderFeeEntity> CrmOrderFeeEntity = new List<CrmOrderFeeEntity>();
                CrmOrderFeeDA CrmOrderFeeDA = new CrmOrderFeeDA();
                // Fees are fetched by BSNO, which holds the order number, and are passed with the
                // header into the copy.
                CrmOrderFeeEntity = CrmOrderFeeDA.GetFeeByBSNO(TopSeaeEntity.BSNO);

                // A positive result means the copy succeeded. The codes -3 to -9 each show their
                // own alert naming the step, and any other value shows a general error.
                int iResultUp = CrmSeaeorderDA.AuditPassCopyToOpSeae(TopSeaeEntity, CrmOrderFeeEntity, strUserID);
                if (iResultUp > 0)
                {
                    //发送消息
                    UserDA UserDA = new UserDA();
                    UserEntity UserEntity = new UserEntity();
                    // The message goes to the user whose SHOWNAME matches INPUTBY, the name stored
                    // when the order was saved.
                    UserEntity = UserDA.GetUserAllBySHOWNAME(CrmSeaeorderEntity.INPUTBY);
                    IList<MessageEntity> recMessageList = new List<MessageEntity>();
                    MessageDA _da = new MessageDA();
                    MessageEntity rec = new MessageEntity();
                    rec.GID = Guid.NewGuid().ToString();
                    rec.Name = "SeaOrderAudit";
                    rec.Description = "销售订舱审核通知";
                    rec.IsRead = false;
                    rec.ReadCount = 0;
                    rec.MessageContent = strShowName + " 已批准通过您的 [销售订舱审核] 申请 ";
                    rec.TaskID = "";
                    rec.Receiver = UserEntity.Gid;
                    rec.TaskUrl = "shipping/SeaeOrderList.aspx";
                    rec.Type = _da.GetMessageType(CalbeRo.EntityDA.MessageType.SEAORDERAUDIT);
                    rec.RecvType = 3;
                    recMessageList.Add(rec);
                    if (recMessageList.Count > 0)
                    {
                        _da.CreateMessage(CalbeRo.EntityDA.MessageType.SEAORDERAUDIT, recMessageList);
                    }

                    string strRtnID = Session["ORDNO"].ToString().Trim();
                    // strHandleType holds what this postback set. That is empty unless getEnter
                    // ran, because the field is otherwise filled only on the first load.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>reloadParent('" + strRtnID + "','" + strHandleType.Trim() + "');</script>");
                }
                else if (iResultUp == -3)
                {
                    Response.Write("<script>alert('订舱信息写入委托表出错！');history.back();</script>");
                }
                else if (iResultUp == -4)
                {
                    Response.Write("<script>alert('插入订舱的费用！');history.back();</script>");
                }
                else if (iResultUp == -5)
                {
                    Response.Write("<script>alert('更新订舱费用ISSUBMIT2FEE字段出错！');history.back();</script>");
                }
                else if (iResultUp == -6)
                {
                    Response.Write("<script>alert('更新委托的集装箱大写和TEU出错！');history.back();</script>");
                }
                else if (iResultUp == -7)
                {
                    Response.Write("<script>alert('插入集装箱明细出错！');history.back();</script>");
                }
                else if (iResultUp == -8)
                {
                    Response.Write("<script>alert('更改销售订舱状态、审核人、审核时间！');history.back();</script>");
                }
                else if (iResultUp == -9)
                {
                    Response.Write("<script>alert('更新委托的集装箱大写和箱封号！');history.back();</script>");
                }
                else
                {
                    Response.Write("<script>alert('提交销售订舱委托出错！');history.back();</script>");
                }
            }
        }
        /// <summary>
        /// Builds the next number for a code_rule entry. The parts are BANKSHEAD, then RULECONTENT
        /// with 《COMPANY》 and 《DEPT》 replaced, then a date part, then a running number one above
        /// the highest matching strfield in op_seae, zero-padded to RULENOLENGTH. It returns an
        /// empty string when the rule is missing or not in use, or when its date source is empty.
        /// </summary>
        protected string getCodeRule(string strRULENAME, string strfield)
        {
            //取出编码规则表
            string strPreName = "";
            string strRULEDATE = "";
            string strCompanyName = "";//大类
            string strDeptName = "";
            string strNo = "";
            int strnoLength = 0;
            int iNO = 0;
            string strRecord = "";
            // RULENAME is placed into the query as given. Only rules with RULETYPE 1 are
            // considered, and the first row returned is used.
            DataSet dsCodeR = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim() + "' and RULETYPE=1");
            if (dsCodeR != null)
            {
                if (dsCodeR.Tables[0].Rows.Count > 0)
                {
                    // ISSTARTUSING and the other flag columns are read as text and compared with
                    // "True".
                    if (dsCodeR.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // The date source depends on RULEDATE: "业务日期" uses tbETD, "会计期间" uses
                        // TopSeaeEntity.ACCDATE, and "自然月份" uses the database server's current
                        // time. Any other value leaves the date part empty. ISCLEAREDINEARLY adds
                        // the two-digit month, and RULEYEAR picks a 4- or 2-digit year; other
                        // RULEYEAR values also give an empty date part.
                        if (dsCodeR.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (tbETD.Text.Trim() == "")
                            {
                                return "";
                            }
                            // tbETD comes from the posted form, so an approval uses the date shown
                            // on screen rather than the stored ETD.
                            DateTime dtRULEDATE = System.Convert.ToDateTime(tbETD.Text.Trim());
                            if (dsCodeR.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (dsCodeR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strRULEDATE = dtRULEDATE.ToString("yyyy") + dtRULEDATE.ToString("MM");
                                }
                                else if (dsCodeR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strRULEDATE = dtRULEDATE.ToString("yy") + dtRULEDATE.ToString("MM");
                                }
                            }
                            else
                            {
                                if (dsCodeR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strRULEDATE = dtRULEDATE.ToString("yyyy");
                                }
                                else if (dsCodeR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strRULEDATE = dtRULEDATE.ToString("yy");
                                }
                            }
                        }
                        else if (dsCodeR.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                        {
                            if (TopSeaeEntity.ACCDATE.ToString().Trim() == "")
                            {
                                return "";
                            }
                            // ACCDATE has the form "<year>-<month>", so appending "-01" gives a
                            // parseable first day of that month.
                            DateTime dtRULEDATE = System.Convert.ToDateTime(TopSeaeEntity.ACCDATE.ToString().Trim() + "-01");
                            if (dsCodeR.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (dsCodeR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strRULEDATE = dtRULEDATE.ToString("yyyy") + dtRULEDATE.ToString("MM");
                                }
                                else if (dsCodeR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strRULEDATE = dtRULEDATE.ToString("yy") + dtRULEDATE.ToString("MM");
                                }
                            }
                            else
                            {
                                if (dsCodeR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strRULEDATE = dtRULEDATE.ToString("yyyy");
                                }
                                else if (dsCodeR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strRULEDATE = dtRULEDATE.ToString("yy");
                                }
                            }
                        }
                        else if (dsCodeR.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            DateTime dtRULEDATE = System.Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (dsCodeR.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (dsCodeR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strRULEDATE = dtRULEDATE.ToString("yyyy") + dtRULEDATE.ToString("MM");
                                }
                                else if (dsCodeR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") {
                                    strRULEDATE = dtRULEDATE.ToString("yy") + dtRULEDATE.ToString("MM");
                                }
                            }
                            else
                            {
                                if (dsCodeR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4") {
                                    strRULEDATE = dtRULEDATE.ToString("yyyy");
                                }
                                else  if (dsCodeR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2") {
                                    strRULEDATE = dtRULEDATE.ToString("yy");
                                }
                            }
                        }


                        if (dsCodeR.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            // Company code and department number come from the first user_company
                            // row of the page user. The local strDeptName hides the field of the
                            // same name.
                            strCompanyName = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + SqlText(hdUserID.Value.Trim()) + "')");
                        }
                        if (dsCodeR.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            strDeptName = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + SqlText(hdUserID.Value.Trim()) + "')");
                        }
                        strPreName = dsCodeR.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strPreName = strPreName.Replace("《COMPANY》", strCompanyName);
                        strPreName = strPreName.Replace("《DEPT》", strDeptName);
                        // An empty RULENOLENGTH means no padding.
                        if (dsCodeR.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            strnoLength = 0;
                        }
                        else
                        {
                            strnoLength = int.Parse(dsCodeR.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }


                        //编号前加上公司的银行缩写
                        strRecord = strPreName + strRULEDATE;
                        // BANKSHEAD is put in front of the rest, so the search below looks for
                        // values that start with BANKSHEAD, content and date together.
                        string strBANKSHEAD = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'");
                        strRecord = strBANKSHEAD + strRecord;
                        //获取最大的号码
                        strNo = T_ALL_DA.GetStrSQL(strfield, "select top 1 " + strfield + " from [op_seae] where " + strfield + " like '" + SqlText(strRecord.Trim()) + "%' order by " + strfield + " DESC");
                        // With no existing number the sequence starts at 1. Otherwise the prefix
                        // is cut out and the rest is parsed: prefix "ABX" with highest "ABX0041"
                        // gives 41, then 42. The remainder must be a plain integer, or int.Parse
                        // throws.
                        if (strNo == "")
                        {
                            strNo = "1";
                        }
                        else
                        {
                            strNo = strNo.Replace(strRecord.Trim(), "");
                            iNO = int.Parse(strNo.Trim());
                            iNO = iNO + 1;
                            strNo = iNO.ToString();
                        }

                        // Left-pads with zeros up to RULENOLENGTH, so 42 with length 4 becomes
                        // "0042". Longer numbers are never cut, so 10000 keeps all five digits.
                        for (int strleft = strnoLength - strNo.Length, i = 1; i <= strleft; i++)
                        {
                            strNo = "0" + strNo;
                        }
                        strRecord = strRecord + strNo;
                        return strRecord;
                    }
                }
            }
            return "";
        }
        #endregion
        /// <summary>
        /// Submits the order for audit. Only an order that already has fees may be submitted. The
        /// status becomes "1" with ORREASON cleared, matching auditors get a message, and the page
        /// is locked.
        /// </summary>
        protected void btSubmit_Click(object sender, EventArgs e)
        {
            string iBSNO = Session["ORDNO"].ToString().Trim();
            // Fees are counted by order number. A count of zero shows an alert and leaves the
            // status unchanged.
            if (CrmSeaeorderDA.GetCrmOrderFeeCountByOrderNO(iBSNO) > 0)
            {
                // UpdateInfoCNTRTOTAL runs the statement it is given, so here it sets the status.
                // Only a result of exactly 1 is taken as success.
                int iResultUp = CrmSeaeorderDA.UpdateInfoCNTRTOTAL("update crm_seaeorder set ORREASON='',ORSTATUS='1' where ORDNO='" + SqlText(Session["ORDNO"].ToString().Trim()) + "'", strUserID.Trim());
                if (iResultUp == 1)
                {
                    //提醒审核人
                    IList<UserAuthorityRangeEntity> recList = new List<UserAuthorityRangeEntity>();
                    UserAuthorityDA UserAuthorityDA = new UserAuthorityDA();
                    // Users holding range 2 on the audit module are the candidates; each one is
                    // then filtered by company and department.
                    recList = UserAuthorityDA.GetAuthorityUsersByNameAndRange("modSeaeOrderAudit", 2);
                    IList<MessageEntity> recMessageList = new List<MessageEntity>();
                    MessageDA _da = new MessageDA();
                    if (recList.Count > 0)
                    {
                        foreach (UserAuthorityRangeEntity item in recList)
                        {
                            UserDA UserDA = new UserDA();
                            CompanyDA CompanyDA = new CompanyDA();
                            CompanyEntity CompanyEntity = new CompanyEntity();
                            // The submitter's company is the session COMPANYID, and each auditor's
                            // company comes from CompanyDA. The message is sent only when the
                            // company ids match and the department name texts are exactly equal.
                            string strCompanyID2 = strCompanyID;
                            string strDeptName1 = UserDA.GetUserDepartmentName(strUserID);
                            CompanyEntity = CompanyDA.GetCompanyByUserID(item.UserID);
                            if (CompanyEntity != null)
                            {
                                if (CompanyEntity.GID != null)
                                {
                                    string strCompanyID3 = CompanyEntity.GID;
                                    string strDeptName2 = UserDA.GetUserDepartmentName(item.UserID);
                                    if (strCompanyID2 == strCompanyID3)
                                    {
                                        if (strDeptName1 == strDeptName2)
                                        {
                                            MessageEntity rec = new MessageEntity();
                                            rec.GID = Guid.NewGuid().ToString();
                                            rec.Name = "SeaOrderAudit";
                                            rec.Description = "销售订舱待审核通知";
                                            rec.IsRead = false;
                                            rec.ReadCount = 0;
                                            rec.MessageContent = strShowName + " 提交 [销售订舱审核] 申请,请审核 ";
                                            rec.TaskID = "";
                                            rec.Receiver = item.UserID;
                                            rec.TaskUrl = "shipping/SeaeOrderAudit.aspx";
                                            rec.Type = _da.GetMessageType(CalbeRo.EntityDA.MessageType.SEAORDERAUDIT);
                                            rec.RecvType = 2;
                                            recMessageList.Add(rec);
                                        }
                                    }
                                }
                            }
                        }

                    }
                    if (recMessageList.Count > 0)
                    {
                        _da.CreateMessage(CalbeRo.EntityDA.MessageType.SEAORDERAUDIT, recMessageList);
                    }
                    // Setting isEnabled to "1" makes ibDel_Click refuse to delete the submitted
                    // order, and getEnabled locks the form for this render.
                    CrmSeaeorderEntity.ORSTATUS = "1";
                    isEnabled.Value = "1"; //待审核状态
                    btSubmit.Enabled = false;
                    getEnabled();
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>reloadParent('" + Session["ORDNO"].ToString().Trim() + "','" + strHandleType.Trim() + "');</script>");
                }
                else
                {
                    Response.Write("<script>alert('销售订舱状态改变出错！');</script>");
                }
            }
            else
            {
                Response.Write("<script>alert('销售订舱未录费用不能提交审核');</script>");
            }
        }
    }
}
