/*
 * Edits the cover letter record linked to one sea export shipment, either creating it or updating
 * an existing one. Page_Load picks the mode from the handle value. In edit mode it fills the text
 * boxes from the saved letter named by leid, then applies the user's operate range and disables
 * every input through getEnabled when the record is out of reach. Otherwise it prefills the boxes
 * from the shipment named by id. btnEnter_Click saves with an update or an insert and, after an
 * insert, switches the page into edit mode. The mode and the letter id live in Session and are
 * mirrored into ViewState so postbacks keep them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;
using CalbeRo.EntityDA;
namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBusinessSur : System.Web.UI.Page
    {
        /// <summary>
        /// Filled from Session on every request before anything else runs; the range lookups and
        /// both save calls pass it as the acting user.
        /// </summary>
        public string strUserID;
        public string sSQL = string.Empty;
        public string gvid = string.Empty;

        /// <summary>
        /// These helpers are created anew with each page instance, so nothing in them survives
        /// between requests; what must outlast a postback is kept in ViewState or Session.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        MoneyConvert MoneyConvert = new MoneyConvert();
        TopSeaeEntity TopSeaeEntity = new TopSeaeEntity();
        SeaExportInfoDA SeaExportInfoDA = new SeaExportInfoDA();
        TopSeaeBillmanageEntity TopSeaeBillmanageEntity = new TopSeaeBillmanageEntity();
        TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// Checks the login on every request but builds the form only on the first one; on
        /// postbacks it only restores handle and leid into Session, so btnEnter_Click reads the
        /// mode this page was opened in.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //判断Session是否存在，如果不存在的话就跳转到友好错误页面上去
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                // Without this return the code below would run with no user id.
                return;
            }

            if (!this.IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    // Query-string values reach Session only on the first load; a link without
                    // handle relies on whatever value Session already holds when the check below
                    // reads it.
                    Session["handle"] = Request.QueryString["handle"].ToString().Trim();

                }
                if (Request.QueryString["leid"] != null)
                {
                    Session["leid"] = Request.QueryString["leid"].ToString();
                    this.hdGid.Value = Request.QueryString["leid"].ToString();
                }
                if (Request.QueryString["id"] != null)
                {
                    // id names the shipment record; it is the key for the range checks below and
                    // becomes the parent key of a new letter in btnEnter_Click.
                    this.ViewState["GID"] = Request.QueryString["id"].ToString();
                }
                if (Session["handle"].ToString().Trim() == "edit")
                {
                    DataSet ds = new DataSet();
                    if (Session["leid"].ToString().Trim() != "")
                    {
                        // Edit mode reads two result sets for the same letter id: GetTopLetter
                        // supplies the addressee, attention and sender fields, and GetTopLetterSur
                        // supplies the shipment detail fields; only the first row of each is used.
                        ds = T_ALL_DA.GetTopLetter(Session["leid"].ToString().Trim());
                        if (ds != null)
                        {
                            tbTO.Text = ds.Tables[0].Rows[0]["HEAD_TO"].ToString().Trim();
                            tbATTN.Text = ds.Tables[0].Rows[0]["HEAD_ATTN"].ToString().Trim();
                            tbFM.Text = ds.Tables[0].Rows[0]["INPUTBY"].ToString().Trim();

                            ds = T_ALL_DA.GetTopLetterSur(Session["leid"].ToString().Trim());
                            if (ds != null)
                            {
                                tbMBLNO.Text = ds.Tables[0].Rows[0]["MBLNO"].ToString().Trim();
                                tbPORTLOAD.Text = ds.Tables[0].Rows[0]["PORTLOAD"].ToString().Trim();
                                tbPORTDISCHARGE.Text = ds.Tables[0].Rows[0]["PORTDISCHARGE"].ToString().Trim();
                                tbVESSELVOYNO.Text = ds.Tables[0].Rows[0]["VESSELVOYNO"].ToString().Trim();
                                tbCONSIGNEE.Text = ds.Tables[0].Rows[0]["CONSIGNEE"].ToString().Trim();
                                tbREMARK.Text = ds.Tables[0].Rows[0]["REMARK"].ToString().Trim();
                            }
                        }
                    }
                    // Both ranges come back as codes for the same module, and the block below
                    // compares them.
                    string visibleState = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modOrderManagement");
                    string operateState = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modOrderManagement");
                    if (Request.QueryString["hdenabled"] != null)
                      {
                          // hdenabled=false forces code 4, which locks the form unless the visible
                          // range is also 4, because the block below only runs when the two codes
                          // differ.
                          if (Request.QueryString["hdenabled"].ToString() == "false")
                          {
                              operateState = "4";
                          }
                      }
                   
                    string strTemp = "";
                    // Codes 1 to 3 ask RangeDA whether shipment GID falls in the user's scope; an
                    // empty string means it does not, and the form is locked. Code 0 leaves the
                    // form editable, and any unlisted code does nothing.
                    if (visibleState.Trim() != operateState.Trim())
                    {
                        if (operateState.Trim().Equals("0"))
                        {
                        }
                        else if (operateState.Trim().Equals("1"))//公司
                        {
                            strTemp = RangeDA.GetOrderManagementCompany(strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                            if (strTemp == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (operateState.Trim().Equals("2"))//部门
                        {
                            strTemp = RangeDA.GetOrderManagementDEPT(strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                            if (strTemp == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (operateState.Trim().Equals("3"))//个人
                        {
                            strTemp = RangeDA.GetOrderManagementPerson(strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                            if (strTemp == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (operateState.Trim().Equals("4"))
                        {
                            getEnabled();
                        }
                    }
                }
                else
                {
                    // New-letter mode prefills from the shipment itself; the sender is the current
                    // user's display name rather than a stored value.
                    if (this.ViewState["GID"].ToString().Trim() != "")
                    {
                        TopSeaeEntity = SeaExportInfoDA.GetID(this.ViewState["GID"].ToString().Trim());
                        if (TopSeaeEntity.BSNO != null)
                        {
                            tbFM.Text = T_ALL_DA.GetSHOWNAME(strUserID.Trim());

                            tbMBLNO.Text = TopSeaeEntity.MBLNO.ToString().Trim();
                            tbPORTLOAD.Text = TopSeaeEntity.PORTLOAD.ToString().Trim();
                            tbPORTDISCHARGE.Text = TopSeaeEntity.PORTDISCHARGE.ToString().Trim();
                            // Vessel and voyage share one box joined by a space, so vessel A and
                            // voyage 12 give "A 12", and that combined text is what gets saved.
                            tbVESSELVOYNO.Text = TopSeaeEntity.VESSEL.ToString().Trim() + " " + TopSeaeEntity.VOYNO.ToString().Trim();
                            tbCONSIGNEE.Text = TopSeaeEntity.CONSIGNEE.ToString().Trim();
                            tbREMARK.Text = TopSeaeEntity.REMARK.ToString().Trim();
                            
                        }
                    }
                    // Printing stays off because no letter has been saved yet.
                    this.imgPrint.Disabled = true;
                }
                // Session is shared by all pages of the user, so ViewState gives this page its own
                // copy of the mode and letter id.
                this.ViewState["handle"] = Session["handle"];
                this.ViewState["leid"] = Session["leid"];
            }
            else
            {
                // Puts this page's values back into Session, overriding anything another page
                // stored meanwhile, before btnEnter_Click reads them.
                Session["handle"] = this.ViewState["handle"];
                Session["leid"] = this.ViewState["leid"];
            }
        }

        /// <summary>
        /// Locks the form by disabling the save button, the print image and every text box; called
        /// when the user may see the letter but not change it.
        /// </summary>
        protected void getEnabled()
        {
            ibEnter.Enabled = false;
            imgPrint.Disabled = true;
            this.tbTO.Enabled = false;
            this.tbATTN.Enabled = false;
            this.tbFM.Enabled = false;
            this.tbVESSELVOYNO.Enabled = false;
            this.tbMBLNO.Enabled = false;
            this.tbPORTLOAD.Enabled = false;
            this.tbPORTDISCHARGE.Enabled = false;
            this.tbCONSIGNEE.Enabled = false;
            this.tbREMARK.Enabled = false;
        }
        /// <summary>
        /// Saves the form. An empty string from the data layer means success, and any other string
        /// is shown as the alert text. In edit mode the letter named by leid is updated; otherwise
        /// a new id is taken first and a new letter is inserted under shipment GID.
        /// </summary>
        protected void btnEnter_Click(object sender, ImageClickEventArgs e)
        {
            string strResult = "";
            if (Session["handle"].ToString().Trim() != null)
            {
                if (Session["handle"].ToString().Trim() == "edit")
                {
                    if (Session["leid"].ToString().Trim() != null)
                    {
                        if (Session["leid"].ToString().Trim() != "")
                        {
                            strResult = T_ALL_DA.GetTopLetterSurUpdate(Session["leid"].ToString().Trim(), this.tbTO.Text.Trim(), this.tbATTN.Text.Trim(), this.tbFM.Text.Trim(), this.tbMBLNO.Text.Trim(), this.tbPORTLOAD.Text.Trim(), this.tbPORTDISCHARGE.Text.Trim(), this.tbVESSELVOYNO.Text.Trim(), this.tbCONSIGNEE.Text.Trim(), this.tbREMARK.Text.Trim(), strUserID.Trim());
                            if (strResult == "")
                            {
                                // After an update the opener window is reloaded to show the new
                                // values, then the browser goes back.
                                Response.Write("<script>alert('更改成功！');window.opener.location.reload();history.back();</script>");
                            }
                            else
                            {
                                Response.Write("<script>alert('" + strResult + "');history.back();</script>");
                            }
                        }
                    }
                }
                else
                {
                    // The new id is stored in Session before the insert, so the same value serves
                    // the insert, the mode switch and the parent reload.
                    Session["leid"] = T_ALL_DA.getSQLID("TopLetterSur");
                    strResult = T_ALL_DA.GetTopLetterSurInsert(Session["leid"].ToString().Trim(), this.ViewState["GID"].ToString().Trim(), this.tbTO.Text.Trim(), this.tbATTN.Text.Trim(), this.tbFM.Text.Trim(), this.tbMBLNO.Text.Trim(), this.tbPORTLOAD.Text.Trim(), this.tbPORTDISCHARGE.Text.Trim(), this.tbVESSELVOYNO.Text.Trim(), this.tbCONSIGNEE.Text.Trim(), this.tbREMARK.Text.Trim(), strUserID.Trim());
                    if (strResult == "")
                    {
                        this.imgPrint.Disabled = true;
                        // Switching to edit in both Session and ViewState makes a second click
                        // update this letter instead of inserting another one.
                        Session["handle"] = "edit";
                        this.ViewState["handle"] = "edit";
                        this.ViewState["leid"] = Session["leid"];
                        // Both ids are JavaScript-string-encoded because they sit inside quoted
                        // arguments of the reloadParent call.
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(Session["leid"].ToString().Trim()) + "');</script>");
                    }
                    else
                    {
                        Response.Write("<script>alert('" + strResult + "');history.back();</script>");
                    }
                }
            }
            
        }
    }
}
