/*
 * Loads, shows and saves one truck letter tied to a sea export record identified by the leid and
 * id query values. On first load the handle value picks the mode. Edit mode fills the form from
 * the stored letter and may lock it according to the user's ranges. Other modes prefill the sender
 * name and closing date. Session holds handle and leid, and ViewState keeps a copy so every
 * postback puts this page's own values back. Saving runs only when the hidden hdEnter field holds
 * "1" and the page is not read-only, and a successful insert switches the page to edit mode.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBusinessTruck : System.Web.UI.Page
    {
        /// <summary>
        /// Set from Session["USERID"] on every request; it is the user key for the range lookups,
        /// the show-name lookup and the insert or update calls.
        /// </summary>
        public string strUserID;
        public string sSQL = String.Empty;
        public string gvid = String.Empty;
        /// <summary>
        /// The data-access helpers are created with each page instance, so every request gets its
        /// own set.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private MoneyConvert MoneyConvert = new MoneyConvert();
        private TopSeaeEntity TopSeaeEntity = new TopSeaeEntity();
        private SeaExportInfoDA SeaExportInfoDA = new SeaExportInfoDA();
        private TopSeaeBillmanageEntity TopSeaeBillmanageEntity = new TopSeaeBillmanageEntity();
        private TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        private RangeDA RangeDA = new RangeDA();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a logged-in user id the request goes to the error page, and nothing below it
            // runs.
            if (Session["USERID"] != null)
                strUserID = Session["USERID"].ToString().Trim();
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (!IsPostBack)
            {
                // Each query value is stored only when present, so a missing value leaves whatever
                // Session already held from an earlier page.
                if (Request.QueryString["handle"] != null)
                {
                    Session["handle"] = Request.QueryString["handle"].ToString();
                }
                if (Request.QueryString["leid"] != null)
                {
                    // leid is the letter key: Session carries it for loading and saving, and hdGid
                    // copies it into the page.
                    Session["leid"] = Request.QueryString["leid"].ToString();
                    hdGid.Value = Request.QueryString["leid"].ToString();
                }
                if (Request.QueryString["id"] != null)
                {
                    // id is the sea export record key (bsno); ViewState keeps it for the range
                    // lookups, the closing-date update and the insert.
                    ViewState["GID"] = Request.QueryString["id"].ToString();
                    hdBSNO.Value = Request.QueryString["id"].ToString();
                }
                     
               
                DataSet ds;
                // In edit mode the existing letter is loaded; every other handle value is treated
                // as a new letter.
                if (Session["handle"].ToString().Trim() == "edit")
                {
                    #region BUSINESSCHECK
                    if (Session["leid"].ToString().Trim() != "")
                    {
                        // The letter header fills the addressee, attention, fax and sender boxes
                        // from the first row of the first table.
                        ds = T_ALL_DA.GetTopLetter(Session["leid"].ToString().Trim());
                        if (ds != null)
                        {
                            tbTO.Text = ds.Tables[0].Rows[0]["HEAD_TO"].ToString().Trim();
                            tbATTN.Text = ds.Tables[0].Rows[0]["HEAD_ATTN"].ToString().Trim();
                            tbATTNFAX.Text = ds.Tables[0].Rows[0]["HEAD_ATTNFAX"].ToString().Trim();
                            tbFM.Text = ds.Tables[0].Rows[0]["INPUTBY"].ToString().Trim();

                            // Truck, yard and return-yard choices go into hidden inputs, and
                            // getEnter reads those inputs back instead of the select controls.
                            ds = T_ALL_DA.GetTopLetterTruck(Session["leid"].ToString().Trim());
                            if (ds != null)
                            {
                                hd_comboTRUCK.Value = ds.Tables[0].Rows[0]["TRUCK"].ToString().Trim();
                                tbCTNS.Text = ds.Tables[0].Rows[0]["CTNS"].ToString().Trim();
                                hd_comboYARD.Value = ds.Tables[0].Rows[0]["YARD"].ToString().Trim();
                                tbYARDATTN.Text = ds.Tables[0].Rows[0]["YARDATTN"].ToString().Trim();
                                tbYARDTEL.Text = ds.Tables[0].Rows[0]["YARDTEL"].ToString().Trim();
                                tbFACTRYATTN.Text = ds.Tables[0].Rows[0]["FACTRYATTN"].ToString().Trim();
                                tbFACTRYTEL.Text = ds.Tables[0].Rows[0]["FACTRYTEL"].ToString().Trim();
                                tbFACTRYADDR.Text = ds.Tables[0].Rows[0]["FACTRYADDR"].ToString().Trim();
                                tbFACTRYTIME.Text = ds.Tables[0].Rows[0]["FACTRYTIME"].ToString().Trim();
                                hd_comboRETURNYARD.Value = ds.Tables[0].Rows[0]["RETURNYARD"].ToString().Trim();
                                tbRETURNATTN.Text = ds.Tables[0].Rows[0]["RETURNATTN"].ToString().Trim();
                                tbRETURNTEL.Text = ds.Tables[0].Rows[0]["RETURNTEL"].ToString().Trim();
                                tbTRUCKFEE.Text = ds.Tables[0].Rows[0]["TRUCKFEE"].ToString().Trim();
                                tbPAYTYPE.Text = ds.Tables[0].Rows[0]["PAYTYPE"].ToString().Trim();
                                tbREMARK.Text = ds.Tables[0].Rows[0]["REMARK"].ToString().Trim();
                                // An empty stored closing date stays blank; any other value is
                                // parsed and shown to the minute in yyyy-MM-dd HH:mm form.
                                if (ds.Tables[0].Rows[0]["CLOSINGDATE"].ToString().Trim() == "")
                                { 
                                    tbCLOSINGDATE.Text = "";
                                }
                                else
                                {
                                    tbCLOSINGDATE.Text = DateTime.Parse(ds.Tables[0].Rows[0]["CLOSINGDATE"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm").Trim();
                                }

                            }
                        }
                    }
                    #endregion

                    #region 權限

                    // Both ranges come from the same modOrderManagement entry for this user, and
                    // the comparison below decides whether the form is locked.
                    string VISIBLERANGE = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modOrderManagement");   //權限集合
                    string OPERATERANGE = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modOrderManagement"); //權限集合
                    // A hdenabled=false query forces the operate range to "4" and records the flag
                    // in hdEnabled.
                    if (Request.QueryString["hdenabled"] != null)
                    {
                        if (Request.QueryString["hdenabled"].ToString() == "false")
                        {
                            OPERATERANGE = "4";
                            hdEnabled.Value = "false";
                        }
                    }
                    string orderrange = "";
                    // Locking is considered only when the two ranges differ. For example, with
                    // VISIBLERANGE "4" and hdenabled=false, OPERATERANGE also becomes "4", so
                    // nothing is locked.
                    if (VISIBLERANGE.Trim() != OPERATERANGE.Trim())
                    {

                        // Range "0" leaves the form editable.
                        if (OPERATERANGE.Trim().Equals("0"))
                        {

                        }
                        else if (OPERATERANGE.Trim().Equals("1"))
                        {
                            // For ranges "1", "2" and "3", the matching company, department or
                            // person lookup for this record runs. An empty result locks the form.
                            orderrange = RangeDA.GetOrderManagementCompany(strUserID.Trim(), ViewState["GID"].ToString().Trim());
                            if (orderrange == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (OPERATERANGE.Trim().Equals("2"))
                        {
                            orderrange = RangeDA.GetOrderManagementDEPT(strUserID.Trim(), ViewState["GID"].ToString().Trim());
                            if (orderrange == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (OPERATERANGE.Trim().Equals("3"))
                        {
                            orderrange = RangeDA.GetOrderManagementPerson(strUserID.Trim(), ViewState["GID"].ToString().Trim());
                            if (orderrange == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (OPERATERANGE.Trim().Equals("4"))
                        {
                            // Range "4" always locks the form once the two ranges differ.
                            getEnabled();
                        }

                    }
                    #endregion 權限
                }
                else
                { 
                    // For a new letter the sender box gets the user's show name.
                    tbFM.Text = T_ALL_DA.GetSHOWNAME(strUserID.Trim());
                    if (ViewState["GID"].ToString().Trim() != "")
                    {
                        TopSeaeEntity = SeaExportInfoDA.GetID(ViewState["GID"].ToString().Trim());
                        if (TopSeaeEntity.BSNO != null)
                        {
                            // A closing date whose text contains "0001" is shown blank; any other
                            // value is reformatted to the minute.
                            if (TopSeaeEntity.CLOSINGDATE.ToString().Trim().IndexOf("0001") > -1)
                            {
                                tbCLOSINGDATE.Text = "";
                            }
                            else
                            {
                                tbCLOSINGDATE.Text = DateTime.Parse(TopSeaeEntity.CLOSINGDATE.ToString().Trim()).ToString("yyyy-MM-dd HH:mm").Trim();
                            }
                        }
                    }
                    // Printing stays off until an insert succeeds, and getEnter turns it back on.
                    imgPrint.Disabled = true;
                }
                // Copying handle and leid into ViewState lets the postback branch below restore
                // them, so this page's values win over anything written to the same Session keys
                // in between.
                ViewState["handle"] = Session["handle"];
                ViewState["leid"] = Session["leid"];
            }
            else
            {
                Session["handle"] = ViewState["handle"];
                Session["leid"] = ViewState["leid"];
            }

            // The READONLY mark set by getEnabled lives in ViewState, so a locked page refuses to
            // save on this request and on every later postback.
            if (hdEnter.Value == "1" && ViewState["READONLY"] == null)
            {
                getEnter();
            }
            // The combo start-up scripts are registered on every request, postbacks included.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboTRUCK();initComboYARD();initcomboRETURNYARD();</script>");
        }


        #region getEnabled
        /// <summary>
        /// Marks the page read-only in ViewState and disables the enter and print images and the
        /// letter's text boxes.
        /// </summary>
        protected void getEnabled()
        {
            ViewState["READONLY"] = "1";
            imgEnter.Disabled = true;
            imgPrint.Disabled = true;
            tbATTN.Enabled = false;
            tbATTNFAX.Enabled = false;
            tbFM.Enabled = false;
            tbCTNS.Enabled = false;
            tbTRUCKFEE.Enabled = false;
            tbPAYTYPE.Enabled = false;
            tbYARDATTN.Enabled = false;
            tbYARDTEL.Enabled = false;
            tbFACTRYADDR.Enabled = false;
            tbFACTRYTIME.Enabled = false;
            tbFACTRYATTN.Enabled = false;
            tbFACTRYTEL.Enabled = false;
            tbRETURNATTN.Enabled = false;
            tbRETURNTEL.Enabled = false;
            tbCLOSINGDATE.Enabled = false;
            tbREMARK.Enabled = false;
        }
        #endregion getEnabled

        #region getEnter
        protected void getEnter()
        {
            #region BUSINESSCHECK
            string strMessage;
            bool bResult;
            // Handle "edit" updates the letter named by Session["leid"]; any other handle inserts
            // a new one.
            if (Session["handle"].ToString().Trim() != null && Session["handle"].ToString().Trim() == "edit")
            {
                if (Session["leid"].ToString().Trim() != null && Session["leid"].ToString().Trim() != "")
                {
                    // The update receives the letter key, the form's trimmed values, the closing
                    // date text and the user id. An empty returned message means success.
                    strMessage = T_ALL_DA.GetTopLetterTruckUpdate(Session["leid"].ToString().Trim(),
                    hd_comboTRUCK.Value.Trim(), tbATTN.Text.Trim(),
                    tbATTNFAX.Text.Trim(), tbFM.Text.Trim(), hd_comboTRUCK.Value.Trim(), tbCTNS.Text.Trim(), hd_comboYARD.Value.Trim(),
                    tbYARDATTN.Text.Trim(), tbYARDTEL.Text.Trim(), tbFACTRYATTN.Text.Trim(), tbFACTRYTEL.Text.Trim(), tbFACTRYADDR.Text.Trim(),
                    tbFACTRYTIME.Text.Trim(), hd_comboRETURNYARD.Value.Trim(), tbRETURNATTN.Text.Trim(), tbRETURNTEL.Text.Trim(),
                    tbTRUCKFEE.Text.Trim(), tbPAYTYPE.Text.Trim(), tbREMARK.Text.Trim(), tbCLOSINGDATE.Text.Trim(), strUserID.Trim());
                    if (strMessage == "")
                    {
                        // When hdISCLOSINGDATE is "1", the closing date is also written to the
                        // op_seae row whose bsno is this page's id. Doubling single quotes keeps
                        // each value inside its SQL string literal.
                        if (hdISCLOSINGDATE.Value.Trim() == "1")
                        {
                            bResult = T_ALL_DA.GetExecuteSqlCommand("update op_seae set CLOSINGDATE='" + tbCLOSINGDATE.Text.Trim().Replace("'", "''") + "' where bsno='" + ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");
                        }

                        // After a successful update the opener window reloads and this window goes
                        // back one history step.
                        Response.Write("<script>alert('更改成功！');window.opener.location.reload();history.back();</script>");
                        
                    }
                    else
                    {
                        // JavaScriptStringEncode keeps quotes and line breaks in the returned
                        // message from ending the alert's string literal.
                        Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(strMessage) + "');history.back();</script>");
                    }
                }
            }

            else
            {
                
                // A new letter key is taken from getSQLID before the insert, and Session keeps it
                // so the insert and any later update use the same key.
                Session["leid"] = T_ALL_DA.getSQLID("TopLetterTruck");
               
                // The insert ties the new letter to the sea export record through ViewState["GID"]
                // and takes the same form values as the update. An empty message means success.
                strMessage = T_ALL_DA.GetTopLetterTruckInsert(Session["leid"].ToString().Trim(),ViewState["GID"].ToString().Trim(),
                hd_comboTRUCK.Value.Trim(), tbATTN.Text.Trim(),
                tbATTNFAX.Text.Trim(), tbFM.Text.Trim(), hd_comboTRUCK.Value.Trim(), tbCTNS.Text.Trim(), hd_comboYARD.Value.Trim(),
                tbYARDATTN.Text.Trim(), tbYARDTEL.Text.Trim(), tbFACTRYATTN.Text.Trim(), tbFACTRYTEL.Text.Trim(), tbFACTRYADDR.Text.Trim(),
                tbFACTRYTIME.Text.Trim(), hd_comboRETURNYARD.Value.Trim(), tbRETURNATTN.Text.Trim(), tbRETURNTEL.Text.Trim(),
                tbTRUCKFEE.Text.Trim(), tbPAYTYPE.Text.Trim(), tbREMARK.Text.Trim(), tbCLOSINGDATE.Text.Trim(), strUserID.Trim());
                if (strMessage == "")
                {
                    if (hdISCLOSINGDATE.Value.Trim() == "1")
                    {
                        bResult = T_ALL_DA.GetExecuteSqlCommand("update op_seae set CLOSINGDATE='" + tbCLOSINGDATE.Text.Trim().Replace("'", "''") + "' where bsno='" + ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");
                    }
                    // After a successful insert, printing is enabled and handle becomes "edit" in
                    // both Session and ViewState, so the next save updates this letter instead of
                    // adding another one.
                    imgPrint.Disabled = false;
                    Session["handle"] = "edit";
                    ViewState["handle"] = "edit";
                    // ViewState["leid"] must follow the new key; otherwise the next postback would
                    // put the old leid back into Session.
                    ViewState["leid"] = Session["leid"];
                    // reloadParent receives the encoded record id and the new letter key.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(ViewState["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(Session["leid"].ToString().Trim()) + "');</script>");
                   
                }
                else
                {
                    Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(strMessage) + "');history.back();</script>");
                }
            }

            #endregion
        }
        #endregion getEnter
  
    }
}
