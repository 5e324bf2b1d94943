/*
 * Lets a user create or edit one house bill record that is tied to a sea export booking. On the
 * first request, Page_Load stores the booking id in view state and then follows the handle query
 * value. Any value other than "edit" prefills the form from the booking and its containers. "edit"
 * loads the existing bill named by asid and then applies a permission check that can lock every
 * input. The save button routes to getAdd or getEdit, which copy the controls into the shared bill
 * entity and insert or update it through TopSeaeBillmanageDA. Session carries handle and asid from
 * load to save, so after the first successful insert, later saves update that same record.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.Models;
using System.Collections.Generic;
using CalbeRo.EntityDA;

namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoHBLAdd : System.Web.UI.Page
    {
        public string sSQL = string.Empty;
        public string gvid = String.Empty;
        /// <summary>
        /// Used for two things: issuing a new bill id in getAdd, and looking up port codes with raw
        /// SQL text in getAdd and getEdit.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private MoneyConvert MoneyConvert = new MoneyConvert();
        /// <summary>
        /// Holds the booking record loaded in Page_Load; only the add path reads its fields into
        /// the form.
        /// </summary>
        private TopSeaeEntity TopSeaeEntity = new TopSeaeEntity();
        private SeaExportInfoDA SeaExportInfoDA = new SeaExportInfoDA();
        /// <summary>
        /// Filled from the stored bill in the edit path of Page_Load, and filled again from every
        /// control in getAdd or getEdit before it is written. Because the page object is rebuilt on
        /// each request, a save starts from a fresh instance.
        /// </summary>
        private TopSeaeBillmanageEntity TopSeaeBillmanageEntity = new TopSeaeBillmanageEntity();
        private TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Set at the start of Page_Load. ASP.NET runs Page_Load before postback event handlers, so
        /// the value is ready for the permission lookups and any later handler.
        /// </summary>
        public string strUserID;
        //页面加载事件
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a logged-in user id in session, the request is sent to the error page and
            // nothing else on the page runs.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // The form is filled only on the first GET. On postbacks the controls keep the user's
            // typed values through view state, so refilling here would overwrite their edits.
            if (!IsPostBack)
            {
                if (Request.QueryString["id"] != null)
                {
                    ViewState["GID"] = Request.QueryString["id"].ToString();
                }

                // Default bill type for a new bill. The edit path replaces it with the stored
                // type, and getAdd and getEdit copy whatever is here into the entity.
                ViewState["BILLTYPE"] = "分票";

                // Requires the id query value, because ViewState["GID"] is only set when id is
                // present.
                TopSeaeEntity = SeaExportInfoDA.GetID(ViewState["GID"].ToString().Trim());

                if (Request.QueryString["asid"] != null)
                {
                    // The bill id is kept in Session rather than view state, so btnEnter_Click and
                    // getEdit read it from there. The hidden field hdGid receives the same value
                    // for the client side.
                    Session["asid"] = Request.QueryString["asid"].ToString();
                    hdGid.Value = Request.QueryString["asid"].ToString();
                }

                // Every handle value except "edit" takes the add path, which prefills the form
                // from the booking. Printing stays disabled until a save succeeds.
                if (Request.QueryString["handle"] != "edit")
                {
                    Session["handle"] = Request.QueryString["handle"].ToString();
                    TopSeaeEntity = SeaExportInfoDA.GetID(ViewState["GID"].ToString().Trim());
                    // A null BSNO means no booking was found for the id. In that case the form is
                    // left blank.
                    if (TopSeaeEntity.BSNO != null)
                    {
                        tbMBLNO.Text = TopSeaeEntity.MBLNO.ToString().Trim();
                        tbHBLNO.Text = TopSeaeEntity.HBLNO.ToString().Trim();
                        tbSHIPPER.Text = TopSeaeEntity.SHIPPER.ToString().Trim();
                        tbCONSIGNEE.Text = TopSeaeEntity.CONSIGNEE.ToString().Trim();
                        tbNOTIFYPARTY.Text = TopSeaeEntity.NOTIFYPARTY.ToString().Trim();
                        tbAGENT.Text = TopSeaeEntity.AGENT.ToString().Trim();
                        ddlVESSEL.Text = TopSeaeEntity.VESSEL.ToString().Trim();
                        ddlVOYNO.Text = TopSeaeEntity.VOYNO.ToString().Trim();
                        // A date at the year-0001 minimum is the placeholder that getAdd and
                        // getEdit store for "no date", so it is shown as an empty box instead of
                        // that minimum date.
                        if (TopSeaeEntity.ISSUEDATE.ToString().Trim().IndexOf("0001") > -1)
                        {
                            tbISSUEDATE.Text = "";
                        }
                        else
                        {
                            tbISSUEDATE.Text = TopSeaeEntity.ISSUEDATE.ToString("yyyy-MM-dd").Trim();
                        }
                        ddlPORTLOAD.Text = TopSeaeEntity.PORTLOAD.ToString().Trim();
                        ddlPORTDISCHARGE.Text = TopSeaeEntity.PORTDISCHARGE.ToString().Trim();
                        ddlPLACEDELIVERY.Text = TopSeaeEntity.PLACEDELIVERY.ToString().Trim();
                        ddlDESTINATION.Text = TopSeaeEntity.DESTINATION.ToString().Trim();
                        ddlNOBILL.Text = TopSeaeEntity.NOBILL.ToString().Trim();
                        tbISSUEPLACE.Text = TopSeaeEntity.ISSUEPLACE.ToString().Trim();
                        tbMARKS.Text = TopSeaeEntity.MARKS.ToString().Trim();
                        tbDESCRIPTION.Text = TopSeaeEntity.DESCRIPTION.ToString().Trim();

                        // The container box is rebuilt from the booking's container rows rather
                        // than copied from a stored bill.
                        tbCNTRSEALNO.Text = "";
                        IList<TopCtnEntity> listCtn = new List<TopCtnEntity>();
                        TopCtnDA TopCtnDA = new TopCtnDA();
                        listCtn = TopCtnDA.GetID(TopSeaeEntity.BSNO.ToString().Trim());

                        if (listCtn.Count > 0)
                        {
                            foreach (TopCtnEntity Ctn in listCtn)
                            {
                                // Each container becomes one line of the form CNTRNO/SEALNO/CTNALL
                                // followed by CRLF. Two containers therefore give two lines, for
                                // example "C1/S1/X" and "C2/S2/Y", each ending in a line break.
                                tbCNTRSEALNO.Text = tbCNTRSEALNO.Text + Ctn.CNTRNO.ToString().Trim() + "/" + Ctn.SEALNO.ToString().Trim() + "/" + Ctn.CTNALL.ToString().Trim() + "\r\n";
                            }
                        }
                        // The package count and the package kind are joined with no separator. For
                        // example, 10 and "CTNS" become "10CTNS".
                        tbNOPKGS.Text = TopSeaeEntity.PKGS.ToString().Trim() + TopSeaeEntity.KINDPKGS.ToString().Trim();
                        tbGROSSWEIGHT.Text = TopSeaeEntity.KGS.ToString().Trim();
                        tbMEASUREMENT.Text = TopSeaeEntity.CBM.ToString().Trim();
                        tbTOTALNO.Text = TopSeaeEntity.TOTALNO.ToString().Trim();
                    }
                    else
                    {
                    }
                    imgPrint.Disabled = true;
                }
                else
                {
                    Session["handle"] = Request.QueryString["handle"].ToString();

                    // Edit mode needs a bill id in Session, either from the asid query value or
                    // left there by an earlier save. Without one, the fields stay empty, but the
                    // permission check below still runs.
                    if (Session["asid"] != null && Session["asid"].ToString().Trim() != "")
                    {
                        TopSeaeBillmanageEntity = TopSeaeBillmanageDA.GetID(Session["asid"].ToString().Trim());
                        // A null AS_ID means no bill matched the id, so nothing is filled in.
                        if (TopSeaeBillmanageEntity.AS_ID != null)
                        {
                            // Replaces the default bill type, so saving an edited bill keeps the
                            // type it was stored with.
                            ViewState["BILLTYPE"] = TopSeaeBillmanageEntity.BILLTYPE;
                            tbMBLNO.Text = TopSeaeBillmanageEntity.MBLNO.ToString().Trim();
                            tbHBLNO.Text = TopSeaeBillmanageEntity.HBLNO.ToString().Trim();
                            tbSHIPPER.Text = TopSeaeBillmanageEntity.SHIPPER.ToString().Trim();
                            tbCONSIGNEE.Text = TopSeaeBillmanageEntity.CONSIGNEE.ToString().Trim();
                            tbNOTIFYPARTY.Text = TopSeaeBillmanageEntity.NOTIFYPARTY.ToString().Trim();
                            tbAGENT.Text = TopSeaeBillmanageEntity.AGENT.ToString().Trim();
                            ddlVESSEL.Text = TopSeaeBillmanageEntity.VESSEL.ToString().Trim();
                            ddlVOYNO.Text = TopSeaeBillmanageEntity.VOYNO.ToString().Trim();
                            if (TopSeaeBillmanageEntity.ISSUEDATE.ToString().Trim().IndexOf("0001") > -1)
                            {
                                tbISSUEDATE.Text = "";
                            }
                            else
                            {
                                tbISSUEDATE.Text = TopSeaeBillmanageEntity.ISSUEDATE.ToString("yyyy-MM-dd").Trim();
                            }
                            ddlPORTLOAD.Text = TopSeaeBillmanageEntity.PORTLOAD.ToString().Trim();
                            ddlPORTDISCHARGE.Text = TopSeaeBillmanageEntity.PORTDISCHARGE.ToString().Trim();
                            ddlPLACEDELIVERY.Text = TopSeaeBillmanageEntity.PLACEDELIVERY.ToString().Trim();
                            ddlDESTINATION.Text = TopSeaeBillmanageEntity.DESTINATION.ToString().Trim();
                            ddlNOBILL.Text = TopSeaeBillmanageEntity.NOBILL.ToString().Trim();
                            tbISSUEPLACE.Text = TopSeaeBillmanageEntity.ISSUEPLACE.ToString().Trim();
                            tbMARKS.Text = TopSeaeBillmanageEntity.MARKS.ToString().Trim();
                            tbDESCRIPTION.Text = TopSeaeBillmanageEntity.DESCRIPTION.ToString().Trim();
                            // In edit mode the container text is restored exactly as saved, not
                            // rebuilt from container rows, so manual changes to it survive.
                            tbCNTRSEALNO.Text = TopSeaeBillmanageEntity.CNTRSEALNO.ToString().Trim();
                            tbGROSSWEIGHT.Text = TopSeaeBillmanageEntity.GROSSWEIGHT.ToString().Trim();
                            tbMEASUREMENT.Text = TopSeaeBillmanageEntity.MEASUREMENT.ToString().Trim();
                            tbTOTALNO.Text = TopSeaeBillmanageEntity.TOTALNO.ToString().Trim();
                            tbNOPKGS.Text = TopSeaeBillmanageEntity.NOPKGS.ToString().Trim();
                        }
                        else
                        {
                        }
                    }
                    #region
                    //权限控制

                    #region 权限

                    string strVisible = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modOrderManagement");
                    // The visible range and the operate range are read for the same user and
                    // module, then compared below. Only the operate range picks which check runs.
                    string strOperate = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modOrderManagement");


                    // When the caller passes hdenabled=false, the operate code is forced to "4",
                    // which always locks the form further down.
                    if (Request.QueryString["hdenabled"] != null)
                    {
                        if (Request.QueryString["hdenabled"].ToString() == "false")
                        {
                            strOperate = "4";
                        }
                    }
                    string strResult = "";

                    // When the two ranges are equal, no check runs and the form stays editable,
                    // whatever the operate code is.
                    if (strVisible.Trim() != strOperate.Trim())
                    {
                        // Code "0" leaves the form editable. Codes "1", "2" and "3" each ask
                        // RangeDA a different question about this user and booking, and lock the
                        // form when the answer is an empty string. Code "4" locks unconditionally.
                        // Any other value changes nothing.
                        if (strOperate.Trim().Equals("0"))
                        {
                        }
                        else if (strOperate.Trim().Equals("1"))
                        {
                            strResult = RangeDA.GetOrderManagementCompany(strUserID.Trim(), ViewState["GID"].ToString().Trim());
                            if (strResult == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (strOperate.Trim().Equals("2"))
                        {
                            strResult = RangeDA.GetOrderManagementDEPT(strUserID.Trim(), ViewState["GID"].ToString().Trim());
                            if (strResult == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (strOperate.Trim().Equals("3"))
                        {
                            strResult = RangeDA.GetOrderManagementPerson(strUserID.Trim(), ViewState["GID"].ToString().Trim());
                            if (strResult == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (strOperate.Trim().Equals("4"))
                        {
                            getEnabled();
                        }
                    }
                    #endregion
                    #endregion
                }


            }
        }

        /// <summary>
        /// Makes the page read-only. It disables the save button, the print image and every input
        /// control, and it never re-enables them.
        /// </summary>
        protected void getEnabled()
        {
            ibEnter.Enabled = false;
            imgPrint.Disabled = true;
            tbMBLNO.Enabled = false;
            tbHBLNO.Enabled = false;
            tbSHIPPER.Enabled = false;
            tbCONSIGNEE.Enabled = false;
            tbNOTIFYPARTY.Enabled = false;
            tbAGENT.Enabled = false;
            ddlVESSEL.Enabled = false;
            ddlVOYNO.Enabled = false;
            ddlPORTLOAD.Enabled = false;
            ddlPORTDISCHARGE.Enabled = false;
            ddlDESTINATION.Enabled = false;
            ddlPLACEDELIVERY.Enabled = false;
            tbCNTRSEALNO.Enabled = false;
            tbMARKS.Enabled = false;
            tbNOPKGS.Enabled = false;
            tbDESCRIPTION.Enabled = false;
            tbGROSSWEIGHT.Enabled = false;
            tbMEASUREMENT.Enabled = false;
            tbTOTALNO.Enabled = false;
            tbISSUEDATE.Enabled = false;
            tbISSUEPLACE.Enabled = false;
            ddlNOBILL.Enabled = false;
        }

        //保存按钮
        protected void btnEnter_Click(object sender, ImageClickEventArgs e)
        {
            bool result;
            // Throws if the session has lost its handle value, since Page_Load is the only place
            // that sets it before the first save.
            if (Session["handle"].ToString().Trim() != "edit")
            {
                result = getAdd();
                if (result)
                {
                    imgPrint.Disabled = false;
                    // After the first insert, the handle switches to "edit" and Session["asid"]
                    // already holds the new id. Any later click in this session therefore updates
                    // the record instead of inserting a duplicate.
                    Session["handle"] = "edit";
                    // Tells the opener page the booking id and the new bill id. Both are
                    // JavaScript-string encoded so quotes in them cannot break out of the script
                    // literal.
                    Page.ClientScript.RegisterStartupScript(GetType(), "key", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(ViewState["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(Session["asid"].ToString().Trim()) + "');</script>");
                }
                else
                {
                    ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport31", "alert('出错，请重新填写！');", true);
                }
            }
            else
            {
                // With no bill id in session, an edit click does nothing and shows no message.
                if (Session["asid"] != null && Session["asid"].ToString().Trim() != "")
                {
                    result = getEdit(); ;
                    if (result)
                    {
                        // On success the user is alerted, the opener window is reloaded, and the
                        // browser goes back one page.
                        ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport30", "alert('成功提交！');window.opener.location.reload();history.back();", true);
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport31", "alert('出错，请重新填写！');", true);
                    }
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// The delete button handler has an empty body, so clicking it changes nothing.
        /// </summary>
        protected void btnDel_Click(object sender, ImageClickEventArgs e)
        {
        }

        //添加
        protected bool getAdd()
        {
            // The four dates start at the year-0001 placeholder. ETA, ETD and the closing date
            // always stay there, and the issue date is overwritten only when the box is not blank.
            TopSeaeBillmanageEntity.ETA = Convert.ToDateTime("0001-1-1 0:00:00");
            TopSeaeBillmanageEntity.ETD = Convert.ToDateTime("0001-1-1 0:00:00");
            TopSeaeBillmanageEntity.CLOSINGDATE = Convert.ToDateTime("0001-1-1 0:00:00");
            TopSeaeBillmanageEntity.ISSUEDATE = Convert.ToDateTime("0001-1-1 0:00:00");

            // A new id is drawn and stored in Session before the insert. This lets btnEnter_Click
            // pass it to the opener and switch to edit mode. The session value is replaced even if
            // the insert then fails.
            Session["asid"] = T_ALL_DA.getSQLID("HBL");
            TopSeaeBillmanageEntity.AS_ID = Session["asid"].ToString().Trim();

            TopSeaeBillmanageEntity.BSNO = ViewState["GID"].ToString().Trim();
            TopSeaeBillmanageEntity.MBLNO = tbMBLNO.Text.Trim();
            TopSeaeBillmanageEntity.HBLNO = tbHBLNO.Text.Trim();
            TopSeaeBillmanageEntity.TEMPLATE = "";
            if (ViewState["BILLTYPE"] != null)
            {
                TopSeaeBillmanageEntity.BILLTYPE = ViewState["BILLTYPE"].ToString().Trim();
            }
            // Fields this page does not edit are written as empty strings, or as zero for the
            // numeric ones below.
            TopSeaeBillmanageEntity.SHIPPERID = "";
            TopSeaeBillmanageEntity.CONSIGNEEID = "";
            TopSeaeBillmanageEntity.NOTIFYPARTYID = "";
            TopSeaeBillmanageEntity.AGENTID = "";
            TopSeaeBillmanageEntity.SHIPPER = tbSHIPPER.Text.Trim();
            TopSeaeBillmanageEntity.CONSIGNEE = tbCONSIGNEE.Text.Trim();
            TopSeaeBillmanageEntity.NOTIFYPARTY = tbNOTIFYPARTY.Text.Trim();
            TopSeaeBillmanageEntity.AGENT = tbAGENT.Text.Trim();
            TopSeaeBillmanageEntity.YARD = "";
            TopSeaeBillmanageEntity.VESSEL = ddlVESSEL.Text.Trim();
            TopSeaeBillmanageEntity.VOYNO = ddlVOYNO.Text.Trim();

            // A blank issue date keeps the placeholder, which Page_Load later shows as empty.
            // Non-blank text is parsed by Convert.ToDateTime, which throws if it cannot read the
            // text as a date.
            if (tbISSUEDATE.Text.Trim() != "")
            {
                TopSeaeBillmanageEntity.ISSUEDATE = Convert.ToDateTime(tbISSUEDATE.Text.Trim());
            }

            TopSeaeBillmanageEntity.PlACERECEIPT = "";
            TopSeaeBillmanageEntity.PORTLOAD = ddlPORTLOAD.Text.Trim();
            TopSeaeBillmanageEntity.PORTDISCHARGE = ddlPORTDISCHARGE.Text.Trim();
            TopSeaeBillmanageEntity.PLACEDELIVERY = ddlPLACEDELIVERY.Text.Trim();
            TopSeaeBillmanageEntity.DESTINATION = ddlDESTINATION.Text.Trim();
            // Each port name is turned into a code by querying a lookup table. The load port is
            // looked up in code_loadport, and the discharge port, place of delivery and
            // destination in code_disport. Doubling single quotes keeps a name such as XI'AN
            // inside the quoted literal as 'XI''AN'.
            TopSeaeBillmanageEntity.PORTLOADID = T_ALL_DA.GetStrSQL("EDICODE", "select EDICODE from code_loadport where PORT='" + ddlPORTLOAD.Text.Trim().Replace("'", "''") + "'");
            TopSeaeBillmanageEntity.PORTDISCHARGEID = T_ALL_DA.GetStrSQL("EDICODE", "select EDICODE from code_disport where PORT='" + ddlPORTDISCHARGE.Text.Trim().Replace("'", "''") + "'");
            TopSeaeBillmanageEntity.PLACEDELIVERYID = T_ALL_DA.GetStrSQL("EDICODE", "select EDICODE from code_disport where PORT='" + ddlPLACEDELIVERY.Text.Trim().Replace("'", "''") + "'");
            TopSeaeBillmanageEntity.DESTINATIONID = T_ALL_DA.GetStrSQL("EDICODE", "select EDICODE from code_disport where PORT='" + ddlDESTINATION.Text.Trim().Replace("'", "''") + "'");
            TopSeaeBillmanageEntity.NOBILL = ddlNOBILL.Text.Trim();
            TopSeaeBillmanageEntity.ISSUETYPE = "";
            TopSeaeBillmanageEntity.ISSUEPLACE = tbISSUEPLACE.Text.Trim();
            TopSeaeBillmanageEntity.BLFRT = "";
            TopSeaeBillmanageEntity.PREPARDAT = "";
            TopSeaeBillmanageEntity.PAYABLEAT = "";
            TopSeaeBillmanageEntity.SERVICE = "";
            TopSeaeBillmanageEntity.MARKS = tbMARKS.Text.Trim();
            TopSeaeBillmanageEntity.CNTRSEALNO = tbCNTRSEALNO.Text.Trim();
            // The package count, weight and measurement are stored as the free text typed in,
            // while the numeric PKGS, KGS and CBM fields are zeroed.
            TopSeaeBillmanageEntity.NOPKGS = tbNOPKGS.Text.Trim();
            TopSeaeBillmanageEntity.DESCRIPTION = tbDESCRIPTION.Text.Trim();
            TopSeaeBillmanageEntity.GOODSNAME = "";
            TopSeaeBillmanageEntity.GROSSWEIGHT = tbGROSSWEIGHT.Text.Trim();
            TopSeaeBillmanageEntity.MEASUREMENT = tbMEASUREMENT.Text.Trim();
            TopSeaeBillmanageEntity.PKGS = 0;
            TopSeaeBillmanageEntity.KINDPKGS = "";
            TopSeaeBillmanageEntity.KGS = 0;
            TopSeaeBillmanageEntity.CBM = 0;
            TopSeaeBillmanageEntity.TOTALNO = tbTOTALNO.Text.Trim();
            TopSeaeBillmanageEntity.CNTRNO = "";
            TopSeaeBillmanageEntity.CNTRTOTAL = "";
            TopSeaeBillmanageEntity.INPUTBY = "";
            // Success is judged by the returned count alone: any value above zero is treated as
            // saved.
            int result = TopSeaeBillmanageDA.InserInfo(TopSeaeBillmanageEntity);
            if (result > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //编辑
        protected bool getEdit()
        {
            // Uses the same placeholder-date rule as getAdd, so a bill whose issue date box was
            // cleared goes back to the placeholder.
            TopSeaeBillmanageEntity.ETA = Convert.ToDateTime("0001-1-1 0:00:00");
            TopSeaeBillmanageEntity.ETD = Convert.ToDateTime("0001-1-1 0:00:00");
            TopSeaeBillmanageEntity.CLOSINGDATE = Convert.ToDateTime("0001-1-1 0:00:00");
            TopSeaeBillmanageEntity.ISSUEDATE = Convert.ToDateTime("0001-1-1 0:00:00");

            // No new id is drawn here; the session id chooses which stored bill the update
            // targets.
            TopSeaeBillmanageEntity.AS_ID = Session["asid"].ToString().Trim();

            TopSeaeBillmanageEntity.BSNO = ViewState["GID"].ToString().Trim();
            TopSeaeBillmanageEntity.MBLNO = tbMBLNO.Text.Trim();
            TopSeaeBillmanageEntity.HBLNO = tbHBLNO.Text.Trim();
            TopSeaeBillmanageEntity.TEMPLATE = "";
            if (ViewState["BILLTYPE"] != null)
            {
                TopSeaeBillmanageEntity.BILLTYPE = ViewState["BILLTYPE"].ToString().Trim();
            }
            TopSeaeBillmanageEntity.SHIPPERID = "";
            TopSeaeBillmanageEntity.CONSIGNEEID = "";
            TopSeaeBillmanageEntity.NOTIFYPARTYID = "";
            TopSeaeBillmanageEntity.AGENTID = "";
            TopSeaeBillmanageEntity.SHIPPER = tbSHIPPER.Text.Trim();
            TopSeaeBillmanageEntity.CONSIGNEE = tbCONSIGNEE.Text.Trim();
            TopSeaeBillmanageEntity.NOTIFYPARTY = tbNOTIFYPARTY.Text.Trim();
            TopSeaeBillmanageEntity.AGENT = tbAGENT.Text.Trim();
            TopSeaeBillmanageEntity.YARD = "";
            TopSeaeBillmanageEntity.VESSEL = ddlVESSEL.Text.Trim();
            TopSeaeBillmanageEntity.VOYNO = ddlVOYNO.Text.Trim();
            if (tbISSUEDATE.Text.Trim() != "")
            {
                TopSeaeBillmanageEntity.ISSUEDATE = Convert.ToDateTime(tbISSUEDATE.Text.Trim());
            }
            TopSeaeBillmanageEntity.PlACERECEIPT = "";
            TopSeaeBillmanageEntity.PORTLOAD = ddlPORTLOAD.Text.Trim();
            TopSeaeBillmanageEntity.PORTDISCHARGE = ddlPORTDISCHARGE.Text.Trim();
            TopSeaeBillmanageEntity.PLACEDELIVERY = ddlPLACEDELIVERY.Text.Trim();
            TopSeaeBillmanageEntity.DESTINATION = ddlDESTINATION.Text.Trim();
            // Port codes are looked up again on every save, so an edited port name gets its
            // matching code.
            TopSeaeBillmanageEntity.PORTLOADID = T_ALL_DA.GetStrSQL("EDICODE", "select EDICODE from code_loadport where PORT='" + ddlPORTLOAD.Text.Trim().Replace("'", "''") + "'");
            TopSeaeBillmanageEntity.PORTDISCHARGEID = T_ALL_DA.GetStrSQL("EDICODE", "select EDICODE from code_disport where PORT='" + ddlPORTDISCHARGE.Text.Trim().Replace("'", "''") + "'");
            TopSeaeBillmanageEntity.PLACEDELIVERYID = T_ALL_DA.GetStrSQL("EDICODE", "select EDICODE from code_disport where PORT='" + ddlPLACEDELIVERY.Text.Trim().Replace("'", "''") + "'");
            TopSeaeBillmanageEntity.DESTINATIONID = T_ALL_DA.GetStrSQL("EDICODE", "select EDICODE from code_disport where PORT='" + ddlDESTINATION.Text.Trim().Replace("'", "''") + "'");
            TopSeaeBillmanageEntity.NOBILL = ddlNOBILL.Text.Trim();
            TopSeaeBillmanageEntity.ISSUETYPE = "";
            TopSeaeBillmanageEntity.ISSUEPLACE = tbISSUEPLACE.Text.Trim();
            TopSeaeBillmanageEntity.BLFRT = "";
            TopSeaeBillmanageEntity.PREPARDAT = "";
            TopSeaeBillmanageEntity.PAYABLEAT = "";
            TopSeaeBillmanageEntity.SERVICE = "";
            TopSeaeBillmanageEntity.MARKS = tbMARKS.Text.Trim();
            TopSeaeBillmanageEntity.CNTRSEALNO = tbCNTRSEALNO.Text.Trim();
            TopSeaeBillmanageEntity.NOPKGS = tbNOPKGS.Text.Trim();
            TopSeaeBillmanageEntity.DESCRIPTION = tbDESCRIPTION.Text.Trim();
            TopSeaeBillmanageEntity.GOODSNAME = "";
            TopSeaeBillmanageEntity.GROSSWEIGHT = tbGROSSWEIGHT.Text.Trim();
            TopSeaeBillmanageEntity.MEASUREMENT = tbMEASUREMENT.Text.Trim();
            TopSeaeBillmanageEntity.PKGS = 0;
            TopSeaeBillmanageEntity.KINDPKGS = "";
            TopSeaeBillmanageEntity.KGS = 0;
            TopSeaeBillmanageEntity.CBM = 0;
            TopSeaeBillmanageEntity.TOTALNO = tbTOTALNO.Text.Trim();
            TopSeaeBillmanageEntity.CNTRNO = "";
            TopSeaeBillmanageEntity.CNTRTOTAL = "";
            TopSeaeBillmanageEntity.INPUTBY = "";
            // Every column is rewritten from the controls, so any field this page does not show is
            // reset to an empty string or zero.
            int result = TopSeaeBillmanageDA.UpdateInfo(TopSeaeBillmanageEntity);
            if (result > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //判断是否数字
        public bool IsNumeric(string s)
        {
            int i = 0;
            bool bResult = true;
            try
            {
                // Only whole numbers that fit in an int pass. For example, "42" gives true, while
                // "1.5", "abc", "3000000000" and null all throw inside Int32.Parse and give false.
                i = Int32.Parse(s);
            }
            catch
            {
                i = 0;
                bResult = false;
            }
            return bResult;
        }
    }
}
