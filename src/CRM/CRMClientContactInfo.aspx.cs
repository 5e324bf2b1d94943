/*
 * Runs a single-record editor for a client contact. On the first request, Page_Load reads the
 * session user and the query string (handle, id, LINKID, isenabled). It then either blanks the
 * form under a fresh key or fills it from the matching info_client_contact row, and applies
 * per-user range checks that can lock every input through getEnabled. The record key (GID), the
 * parent key (LINKID) and the current mode live in ViewState, so btnEnter_Click later knows
 * whether to insert through getAdd or update through getEdit. Telephone, fax and mobile are stored
 * as one hyphen-joined string and split back into separate boxes on load. btnAdd_Click switches
 * the page to a new blank record, and btnDel_Click deletes the current record and refills the form
 * from another row.
 */
using System;

using System.Data;


using System.Web;



using System.Data.OleDb;


using System.Web.Security;


using System.Web.UI.HtmlControls;

using System.Web.UI.WebControls.WebParts;

using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

using CalbeRo.Models;
using CalbeRo.EntityDA;
using ICSharpCode.SharpZipLib.Zip;

namespace CalbeRo.CRM
{
    public partial class CRMClientContactInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Mode for this request, "add" or "edit". It is copied from ViewState["strHandleType"],
        /// which is what survives postbacks, so changing this field alone does not change the mode
        /// of a later submit.
        /// </summary>
        public string strHandleType = string.Empty;
        /// <summary>
        /// Data-access helper used for every read, insert, update and delete on info_client_contact
        /// in this page.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        SeaExportInfoDA SeaExportInfoDA = new SeaExportInfoDA();
        MoneyConvert MoneyConvert = new MoneyConvert();
        TopSeaeEntity TopSeaeEntity = new TopSeaeEntity();
        public string sSQL = string.Empty;
        public string gvid = string.Empty;
        RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Current user id, taken from Session["USERID"] at the start of every request. It is
        /// passed to the range checks and as the acting user to insert, update and delete.
        /// </summary>
        public string strUserID;

        /// <summary>
        /// Session check first, then the isenabled flag on every request, then first-request setup
        /// from the query string. The isenabled check at the end runs again on postbacks, so a page
        /// opened read-only stays locked after any button click.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            // Without a logged-in user nothing else on the page can run, because strUserID feeds
            // the range checks and every write.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID.Trim();
            }
            else
            {
                // Server.Transfer hands the request to the error page, and the return keeps the
                // rest of Page_Load from running on a missing user id.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // isenabled is read on every request, not just the first, so hdEnabled always reflects
            // the query string the page was opened with.
            if (Request.QueryString["isenabled"] != null)
            {
                ViewState["isenabled"] = Request.QueryString["isenabled"].ToString();
                hdEnabled.Value = ViewState["isenabled"].ToString().Trim();
            }

            // All loading happens only on the first request; on postbacks the controls keep their
            // posted values and the mode and keys come back from ViewState.
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    // The handle value is stored in ViewState because btnEnter_Click reads the
                    // mode from there on the postback, not from the query string.
                    ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    strHandleType = ViewState["strHandleType"].ToString().Trim();


                    if (Request.QueryString["id"] != null)
                    {
                        ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = ViewState["GID"].ToString().Trim();
                    }

                    // LINKID ties the contact to its parent client. An explicit query-string value
                    // wins; otherwise it is looked up from the contact row, and it stays an empty
                    // string when there is neither an id nor a match.
                    if (Request.QueryString["LINKID"] != null)
                    {
                        ViewState["LINKID"] = Request.QueryString["LINKID"].ToString();
                    }
                    else
                    {
                        ViewState["LINKID"] = "";
                        if (Request.QueryString["id"] != null)
                        {
                            // Single quotes in GID are doubled so the value stays inside the SQL
                            // string literal.
                            ViewState["LINKID"] = T_ALL_DA.GetStrSQL("LINKID", "select LINKID from info_client_contact where GID='" + ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");
                        }
                    }

                    if (Request.QueryString["isenabled"] != null)
                    {
                        ViewState["isenabled"] = Request.QueryString["isenabled"].ToString();
                        hdEnabled.Value = ViewState["isenabled"].ToString().Trim();
                    }

                    // Only "add" and "edit" do anything; any other handle value leaves the form as
                    // the markup renders it.
                    switch (strHandleType)
                    {

                        case "add":
                            // A new record gets its key here, before any save, so getAdd can
                            // insert it under this GID and later edits can target the same key.
                            ViewState["GID"] = getBSNO();
                            hdGid.Value = ViewState["GID"].ToString().Trim();
                            cbISSTOP.Checked = false;
                            tbSHOWNAME.Text = "";
                            tbADDR.Text = "";
                            tbEMAIL.Text = "";
                            // Telephone, fax and mobile country-code boxes start at the default
                            // prefix 86, and the day-offset boxes start at "0" so the int parse in
                            // getAdd has a number.
                            tbTEL1.Text = "86";
                            tbTEL2.Text = "";
                            tbTEL.Text = "";
                            tbFAX1.Text = "86";
                            tbFAX2.Text = "";
                            tbFAX.Text = "";
                            tbMOBILE1.Text = "86";
                            tbMOBILE.Text = "";
                            tbREMARK.Text = "";
                            tbBIRTHDAY.Text = "";
                            tbANNIVERSARY1.Text = "";
                            tbAREMARK1.Text = "";
                            tbANNIVERSARY2.Text = "";
                            tbAREMARK2.Text = "";
                            cbBIRTHDAY.Checked = false;
                            cbANNIVERSARY1.Checked = false;
                            cbANNIVERSARY2.Checked = false;
                            tbBIRTHDAYDAY.Text = "0";
                            tbANNIVERSARYDAY1.Text = "0";
                            tbANNIVERSARYDAY2.Text = "0";
                            tbJOB.Text = "";
                            tbAGE.Text = "";
                            tbCHILDREN.Text = "";
                            tbHOBBIES.Text = "";

                            break;

                        case "edit":

                            // Only rows with ISDELETED=0 are loaded, so a soft-deleted contact is
                            // not shown even when its GID is requested directly.
                            DataSet ds = T_ALL_DA.GetAllSQL(" select * from info_client_contact where ISDELETED=0 and GID='" + ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");
                            if (ds == null) return;

                            // A bit column converts to the text "True" or "False", so any other
                            // text, including empty from a null, leaves the box unchecked.
                            if (ds.Tables[0].Rows[0]["ISSTOP"].ToString().Trim() == "True")
                            {
                                cbISSTOP.Checked = true;
                            }
                            else
                            {
                                cbISSTOP.Checked = false;
                            }

                            tbSHOWNAME.Text = ds.Tables[0].Rows[0]["SHOWNAME"].ToString().Trim();
                            tbADDR.Text = ds.Tables[0].Rows[0]["ADDR"].ToString().Trim();
                            tbEMAIL.Text = ds.Tables[0].Rows[0]["EMAIL"].ToString().Trim();

                            // IndexOf returns -1 when there is no hyphen, so only a value that
                            // starts with a hyphen takes the default branch. Everything else is
                            // split on hyphens, dropping empty pieces.
                            int iTEL = ds.Tables[0].Rows[0]["TEL"].ToString().Trim().IndexOf("-");
                            if (iTEL != 0)
                            {
                                // Worked example: "86-021-5555" splits into ["86","021","5555"],
                                // giving tbTEL1 86, tbTEL2 021 and tbTEL 5555. "86--5555" drops
                                // the empty piece and becomes ["86","5555"], so tbTEL2 gets 5555
                                // and tbTEL is blank.
                                string[] split = ds.Tables[0].Rows[0]["TEL"].ToString().Trim().Split(new Char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 1; i < split.Length; i++)
                                {
                                    if (split[i].Trim() == "" && i == 0)
                                        tbTEL1.Text = "86";
                                    else
                                        tbTEL1.Text = split[0].Trim();

                                    if (split[i].Trim() == "" && i == 1)
                                        tbTEL2.Text = "";
                                    else
                                        tbTEL2.Text = split[1].Trim();

                                    if (split[i].Trim() == "" && i == 2)
                                        tbTEL.Text = "";
                                    else
                                        tbTEL.Text = split.Length > 2 ? split[2].Trim() : "";
                                }
                            }
                            else
                            {
                                tbTEL1.Text = "86";
                                tbTEL2.Text = "";
                                tbTEL.Text = "";
                            }

                            // Fax uses the same three-part country-area-number layout and the same
                            // split as telephone.
                            int iFAX = ds.Tables[0].Rows[0]["FAX"].ToString().Trim().IndexOf("-");
                            if (iFAX != 0)
                            {
                                string[] split = ds.Tables[0].Rows[0]["FAX"].ToString().Trim().Split(new Char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 1; i < split.Length; i++)
                                {
                                    if (split[i].Trim() == "" && i == 0)
                                        tbFAX1.Text = "86";
                                    else
                                        tbFAX1.Text = split[0].Trim();

                                    if (split[i].Trim() == "" && i == 1)
                                        tbFAX2.Text = "";
                                    else
                                        tbFAX2.Text = split[1].Trim();

                                    if (split[i].Trim() == "" && i == 2)
                                        tbFAX.Text = "";
                                    else
                                        tbFAX.Text = split.Length > 2 ? split[2].Trim() : "";
                                }
                            }
                            else
                            {
                                tbFAX1.Text = "86";
                                tbFAX2.Text = "";
                                tbFAX.Text = "";
                            }

                            // Mobile has only two parts, country prefix and number, matching the
                            // "prefix-number" string built in getAdd and getEdit.
                            int iMOBILE = ds.Tables[0].Rows[0]["MOBILE"].ToString().Trim().IndexOf("-");
                            if (iMOBILE != 0)
                            {
                                string[] split = ds.Tables[0].Rows[0]["MOBILE"].ToString().Trim().Split(new Char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 1; i < split.Length; i++)
                                {
                                    if (split[i].Trim() == "" && i == 0)
                                        tbMOBILE1.Text = "86";
                                    else
                                        tbMOBILE1.Text = split[0].Trim();

                                    if (split[i].Trim() == "" && i == 1)
                                        tbMOBILE.Text = "";
                                    else
                                        tbMOBILE.Text = split[1].Trim();
                                }
                            }
                            else
                            {
                                tbMOBILE1.Text = "86";
                                tbMOBILE.Text = "";
                            }

                            tbREMARK.Text = ds.Tables[0].Rows[0]["REMARK"].ToString().Trim();
                            tbBIRTHDAY.Text = "";
                            tbANNIVERSARY1.Text = "";
                            tbANNIVERSARY2.Text = "";
                            // Date columns are shown only when not empty and are reformatted to
                            // yyyy-MM-dd; DateTime.Parse throws if the stored text is not a
                            // recognisable date.
                            if (ds.Tables[0].Rows[0]["BIRTHDAY"].ToString().Trim() != "")
                            {
                                tbBIRTHDAY.Text = DateTime.Parse(ds.Tables[0].Rows[0]["BIRTHDAY"].ToString().Trim()).ToString("yyyy-MM-dd");
                            }
                            if (ds.Tables[0].Rows[0]["ANNIVERSARY1"].ToString().Trim() != "")
                            {
                                tbANNIVERSARY1.Text = DateTime.Parse(ds.Tables[0].Rows[0]["ANNIVERSARY1"].ToString().Trim()).ToString("yyyy-MM-dd");
                            }
                            if (ds.Tables[0].Rows[0]["ANNIVERSARY2"].ToString().Trim() != "")
                            {
                                tbANNIVERSARY2.Text = DateTime.Parse(ds.Tables[0].Rows[0]["ANNIVERSARY2"].ToString().Trim()).ToString("yyyy-MM-dd");
                            }
                            tbAREMARK1.Text = ds.Tables[0].Rows[0]["AREMARK1"].ToString().Trim();
                            tbAREMARK2.Text = ds.Tables[0].Rows[0]["AREMARK2"].ToString().Trim();
                            // Only the exact text "False" clears these boxes, so an empty value
                            // from a null column leaves the reminder checked.
                            cbBIRTHDAY.Checked = ds.Tables[0].Rows[0]["ISBIRTHDAY"].ToString().Trim() == "False" ? false : true;
                            cbANNIVERSARY1.Checked = ds.Tables[0].Rows[0]["ISANNIVERSARY1"].ToString().Trim() == "False" ? false : true;
                            cbANNIVERSARY2.Checked = ds.Tables[0].Rows[0]["ISANNIVERSARY2"].ToString().Trim() == "False" ? false : true;
                            // An empty day count shows as "0", keeping the box parseable by
                            // int.Parse when the form is saved.
                            tbBIRTHDAYDAY.Text = ds.Tables[0].Rows[0]["BIRTHDAYDAY"].ToString().Trim() == "" ? "0" : ds.Tables[0].Rows[0]["BIRTHDAYDAY"].ToString().Trim();
                            tbANNIVERSARYDAY1.Text = ds.Tables[0].Rows[0]["ANNIVERSARYDAY1"].ToString().Trim() == "" ? "0" : ds.Tables[0].Rows[0]["ANNIVERSARYDAY1"].ToString().Trim();
                            tbANNIVERSARYDAY2.Text = ds.Tables[0].Rows[0]["ANNIVERSARYDAY2"].ToString().Trim() == "" ? "0" : ds.Tables[0].Rows[0]["ANNIVERSARYDAY2"].ToString().Trim();

                            tbJOB.Text = ds.Tables[0].Rows[0]["JOB"].ToString().Trim();
                            // SelectedValue must match one of the list items, or the list control
                            // throws.
                            rblSEX.SelectedValue = ds.Tables[0].Rows[0]["SEX"].ToString().Trim();
                            tbAGE.Text = ds.Tables[0].Rows[0]["AGE"].ToString().Trim();
                            ddlMARRY.Text = ds.Tables[0].Rows[0]["MARRY"].ToString().Trim();
                            tbCHILDREN.Text = ds.Tables[0].Rows[0]["CHILDREN"].ToString().Trim();
                            tbHOBBIES.Text = ds.Tables[0].Rows[0]["HOBBIES"].ToString().Trim();


                            // Visible and operate ranges for this user on the modCRMClientList
                            // module decide whether the loaded record stays editable. Only the
                            // edit path runs these checks; a new record is never locked here.
                            string strVISIBLERANGE = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientList");
                            string strOPERATERANGE = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modCRMClientList");
                            string strLINKID = "";

                            // Visible range "4" keeps everything open and enables the add button.
                            // Range "1" checks the parent client against company scope or person
                            // scope, depending on the operate range. Range "3" checks person scope
                            // or locks outright. Any other combination changes nothing.
                            if (strVISIBLERANGE.Trim().Equals("4"))
                            {
                                ibAdd.Enabled = true;
                            }
                            else if (strVISIBLERANGE.Trim().Equals("1"))
                            {
                                if (strOPERATERANGE.Trim().Equals("1"))
                                {
                                    // An empty result from the scope lookup means this user is not
                                    // allowed to operate on the parent client, so the form is
                                    // locked.
                                    strLINKID = RangeDA.GetCRMClientListCompany(strUserID.Trim(), ViewState["LINKID"].ToString().Trim());
                                    if (strLINKID == "")
                                    {
                                        getEnabled();
                                    }
                                }
                                else if (strOPERATERANGE.Trim().Equals("3"))
                                {
                                    strLINKID = RangeDA.GetCRMClientListPerson(strUserID.Trim(), ViewState["LINKID"].ToString().Trim());
                                    if (strLINKID == "")
                                    {
                                        getEnabled();
                                    }
                                }
                            }
                            else if (strVISIBLERANGE.Trim().Equals("3"))
                            {
                                if (strOPERATERANGE.Trim().Equals("3"))
                                {
                                    strLINKID = RangeDA.GetCRMClientListPerson(strUserID.Trim(), ViewState["LINKID"].ToString().Trim());
                                    if (strLINKID == "")
                                    {
                                        getEnabled();
                                    }
                                }
                                else if (strOPERATERANGE.Trim().Equals("4"))
                                {
                                    // Visible range "3" with operate range "4" locks the form
                                    // without any lookup.
                                    getEnabled();
                                }
                            }

                            break;

                        default:

                            break;

                    }

                    // The isenabled flag is applied after the switch so it can also lock a freshly
                    // blanked add form.
                    if (hdEnabled.Value.Trim() == "false")
                    {
                        getEnabled();
                    }

                }
                else
                {
                }

            }

            // Repeated on every request, postbacks included, because control enable state is
            // reapplied per request here rather than relied on from ViewState.
            if (hdEnabled.Value.ToString() == "false")
            {
                getEnabled();
            }


        }


        /// <summary>
        /// Locks the page into read-only: disables the add, save and delete buttons and every
        /// input. Nothing here re-enables them; btnEnter_Click and btnAdd_Click turn some buttons
        /// back on.
        /// </summary>
        protected void getEnabled()
        {
            ibAdd.Enabled = false;
            // ibEnter is an HtmlImage, not a web control, so it is turned off through Disabled
            // rather than Enabled.
            ibEnter.Disabled = true;
            ibDel.Enabled = false;
            cbISSTOP.Enabled = false;
            tbSHOWNAME.Enabled = false;
            tbADDR.Enabled = false;
            tbEMAIL.Enabled = false;
            tbTEL1.Enabled = false;
            tbTEL2.Enabled = false;
            tbTEL.Enabled = false;
            tbFAX1.Enabled = false;
            tbFAX2.Enabled = false;
            tbFAX.Enabled = false;
            tbMOBILE1.Enabled = false;
            tbMOBILE.Enabled = false;
            tbREMARK.Enabled = false;
            tbBIRTHDAY.Enabled = false;
            tbANNIVERSARY1.Enabled = false;
            tbAREMARK1.Enabled = false;
            tbANNIVERSARY2.Enabled = false;
            tbAREMARK2.Enabled = false;
            cbBIRTHDAY.Enabled = false;
            cbANNIVERSARY1.Enabled = false;
            cbANNIVERSARY2.Enabled = false;
            tbBIRTHDAYDAY.Enabled = false;
            tbANNIVERSARYDAY1.Enabled = false;
            tbANNIVERSARYDAY2.Enabled = false;
            tbJOB.Enabled = false;
            rblSEX.Enabled = false;
            tbAGE.Enabled = false;
            ddlMARRY.Enabled = false;
            tbCHILDREN.Enabled = false;
            tbHOBBIES.Enabled = false;
        }

        /// <summary>
        /// Builds a new contact key: a GUID's 32 hex digits with hyphens removed, prefixed "Clie",
        /// giving a 36-character string.
        /// </summary>
        protected string getBSNO()
        {
            string bsno = System.Guid.NewGuid().ToString();
            bsno = bsno.Replace("-", "");
            bsno = "Clie" + bsno;

            return bsno;
        }

        /// <summary>
        /// Inserts the form as a new contact under the GID and LINKID held in ViewState. Phones are
        /// joined as "a-b-c" and mobile as "a-b", and it returns true when the data layer reports
        /// no error text.
        /// </summary>
        protected bool getAdd()
        {
            string errstr = "";
            // An empty day box is treated as 0; non-numeric text makes int.Parse throw before
            // anything is saved.
            int i_BIRTHDAYDAY = tbBIRTHDAYDAY.Text.Trim() == "" ? 0 : int.Parse(tbBIRTHDAYDAY.Text.Trim());
            int i_ANNIVERSARYDAY1 = tbANNIVERSARYDAY1.Text.Trim() == "" ? 0 : int.Parse(tbANNIVERSARYDAY1.Text.Trim());
            int i_ANNIVERSARYDAY2 = tbANNIVERSARYDAY2.Text.Trim() == "" ? 0 : int.Parse(tbANNIVERSARYDAY2.Text.Trim());

            // The four false flags and the empty string are fixed values sent on every insert.
            // Telephone and fax text is joined untrimmed, so spaces typed in the boxes are stored
            // inside the value.
            errstr = T_ALL_DA.GetInfoClientInsertContact(
                    ViewState["GID"].ToString().Trim(),
                    ViewState["LINKID"].ToString().Trim(),
                    cbISSTOP.Checked, false, false, false, false,
                    "",
                    tbSHOWNAME.Text,
                    tbTEL1.Text + "-" + tbTEL2.Text + "-" + tbTEL.Text,
                    tbFAX1.Text + "-" + tbFAX2.Text + "-" + tbFAX.Text,
                    tbMOBILE1.Text.Trim() + "-" + tbMOBILE.Text.Trim(),
                    tbADDR.Text, tbEMAIL.Text, tbREMARK.Text, strUserID.Trim(),
                    tbBIRTHDAY.Text, tbANNIVERSARY1.Text, tbAREMARK1.Text, tbANNIVERSARY2.Text, tbAREMARK2.Text,
                    cbBIRTHDAY.Checked, cbANNIVERSARY1.Checked, cbANNIVERSARY2.Checked, i_BIRTHDAYDAY, i_ANNIVERSARYDAY1, i_ANNIVERSARYDAY2, tbJOB.Text, rblSEX.SelectedValue.Trim(), tbAGE.Text, ddlMARRY.Text, tbCHILDREN.Text, tbHOBBIES.Text);

            if (errstr == "")
            {
                // After a successful insert the mode switches to edit, so a second click on save
                // updates this same GID instead of inserting a duplicate.
                ViewState["strHandleType"] = "edit";
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Updates the contact identified by ViewState GID with the current form values, using the
        /// same joining and day parsing as getAdd. It returns true only when the data layer returns
        /// empty error text.
        /// </summary>
        protected bool getEdit()
        {
            string errstr = "";
            int i_BIRTHDAYDAY = tbBIRTHDAYDAY.Text.Trim() == "" ? 0 : int.Parse(tbBIRTHDAYDAY.Text.Trim());
            int i_ANNIVERSARYDAY1 = tbANNIVERSARYDAY1.Text.Trim() == "" ? 0 : int.Parse(tbANNIVERSARYDAY1.Text.Trim());
            int i_ANNIVERSARYDAY2 = tbANNIVERSARYDAY2.Text.Trim() == "" ? 0 : int.Parse(tbANNIVERSARYDAY2.Text.Trim());

            // The update call takes LINKID first and GID second, the reverse order of the insert
            // call, so the argument order must be kept when editing either call.
            errstr = T_ALL_DA.GetInfoClientUpdateContact(
                    ViewState["LINKID"].ToString().Trim(),
                    ViewState["GID"].ToString().Trim(),
                    cbISSTOP.Checked, false, false, false, false,
                    "",
                    tbSHOWNAME.Text,
                    tbTEL1.Text + "-" + tbTEL2.Text + "-" + tbTEL.Text,
                    tbFAX1.Text + "-" + tbFAX2.Text + "-" + tbFAX.Text,
                    tbMOBILE1.Text.Trim() + "-" + tbMOBILE.Text.Trim(),
                    tbADDR.Text, tbEMAIL.Text, tbREMARK.Text, strUserID.Trim(),
                    tbBIRTHDAY.Text, tbANNIVERSARY1.Text, tbAREMARK1.Text, tbANNIVERSARY2.Text, tbAREMARK2.Text,
                    cbBIRTHDAY.Checked, cbANNIVERSARY1.Checked, cbANNIVERSARY2.Checked, i_BIRTHDAYDAY, i_ANNIVERSARYDAY1, i_ANNIVERSARYDAY2, tbJOB.Text, rblSEX.SelectedValue.Trim(), tbAGE.Text, ddlMARRY.Text, tbCHILDREN.Text, tbHOBBIES.Text);

            if (errstr == "")
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Save handler: picks insert or update from the mode kept in ViewState and reports the
        /// result with a browser alert.
        /// </summary>
        protected void btnEnter_Click(object sender, EventArgs e)
        {

            bool ok = false;

            // ViewState["strHandleType"] is set by Page_Load, btnAdd_Click and btnDel_Click. If
            // none of them ran, this entry is null and ToString throws.
            strHandleType = ViewState["strHandleType"].ToString();

            if (strHandleType.Equals("add"))
            {
                ok = getAdd();
            }
            else if (strHandleType.Equals("edit"))
            {
                ok = getEdit();
            }

            // Add and delete are turned back on whether or not the save worked. A mode other than
            // add or edit leaves ok false and shows the error alert.
            ibDel.Enabled = true;
            ibAdd.Enabled = true;
            // Distinct script keys key0 and key1 let RegisterStartupScript emit each alert at most
            // once per response.
            if (ok)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>alert('成功提交！');</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('出错，请重新填写！');</script>");
            }

        }



        /// <summary>
        /// Starts a new record without leaving the page: switches the mode to add, issues a fresh
        /// GID and resets the fields to the same defaults as the initial add path.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            ViewState["strHandleType"] = "add";
            // A new key is needed here; keeping the old GID would make getAdd insert under the key
            // of the record just shown.
            ViewState["GID"] = getBSNO();
            hdGid.Value = ViewState["GID"].ToString().Trim();
            cbISSTOP.Checked = false;
            tbSHOWNAME.Text = "";
            tbADDR.Text = "";
            tbEMAIL.Text = "";
            tbTEL1.Text = "86";
            tbTEL2.Text = "";
            tbTEL.Text = "";
            tbFAX1.Text = "86";
            tbFAX2.Text = "";
            tbFAX.Text = "";
            tbREMARK.Text = "";
            tbBIRTHDAY.Text = "";
            tbANNIVERSARY1.Text = "";
            tbAREMARK1.Text = "";
            tbANNIVERSARY2.Text = "";
            tbAREMARK2.Text = "";
            cbBIRTHDAY.Checked = false;
            cbANNIVERSARY1.Checked = false;
            cbANNIVERSARY2.Checked = false;
            tbBIRTHDAYDAY.Text = "0";
            tbANNIVERSARYDAY1.Text = "0";
            tbANNIVERSARYDAY2.Text = "0";
            tbJOB.Text = "";
            tbAGE.Text = "";
            tbCHILDREN.Text = "";
            tbHOBBIES.Text = "";

            // Delete is disabled because the new GID has not been saved yet, while save is
            // re-enabled in case getEnabled had disabled it.
            ibDel.Enabled = false;
            ibAdd.Enabled = true;
            ibEnter.Disabled = false;

        }

        /// <summary>
        /// Deletes the contact with the current GID, recording the user, then on success refills
        /// the form from another contact row in edit mode.
        /// </summary>
        protected void btnDel_Click(object sender, EventArgs e)
        {
            string errstr = "";
            // The data layer signals success with an empty string; any other text is shown to the
            // user as the error message.
            errstr = T_ALL_DA.GetInfoClientContactDel(ViewState["GID"].ToString().Trim(), strUserID.Trim());

            if (errstr != "")
            {

                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('" + errstr + "');</script>");

            }
            else
            {
                // On success the client script alerts, reloads the opener window and steps back in
                // history.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('删除成功！');window.opener.location.reload();history.back();</script>");

                // Edit mode means a later save updates rather than inserts, but GID in ViewState
                // still holds the deleted key.
                ViewState["strHandleType"] = "edit";

                // Refills from the first row ordered by CODENAME across the whole table, with no
                // LINKID or ISDELETED filter. The field-by-field copy below follows the same rules
                // as the edit branch of Page_Load.
                DataSet ds = T_ALL_DA.GetAllSQL("select top 1 * from info_client_contact order by CODENAME");
                if (ds == null) return;
                if (ds.Tables[0].Rows[0]["ISSTOP"].ToString().Trim() == "True")
                {
                    cbISSTOP.Checked = true;
                }
                else
                {
                    cbISSTOP.Checked = false;
                }
                tbSHOWNAME.Text = ds.Tables[0].Rows[0]["SHOWNAME"].ToString().Trim();
                tbADDR.Text = ds.Tables[0].Rows[0]["ADDR"].ToString().Trim();
                tbEMAIL.Text = ds.Tables[0].Rows[0]["EMAIL"].ToString().Trim();
                // Same hyphen split as in Page_Load: a value not starting with a hyphen is split
                // into country, area and number pieces.
                int iTEL = ds.Tables[0].Rows[0]["TEL"].ToString().Trim().IndexOf("-");
                if (iTEL != 0)
                {
                    string[] split = ds.Tables[0].Rows[0]["TEL"].ToString().Trim().Split(new Char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 1; i < split.Length; i++)
                    {
                        if (split[i].Trim() == "" && i == 0)
                            tbTEL1.Text = "86";
                        else
                            tbTEL1.Text = split[0].Trim();

                        if (split[i].Trim() == "" && i == 1)
                            tbTEL2.Text = "";
                        else
                            tbTEL2.Text = split[1].Trim();

                        if (split[i].Trim() == "" && i == 2)
                            tbTEL.Text = "";
                        else
                            tbTEL.Text = split.Length > 2 ? split[2].Trim() : "";
                    }
                }
                else
                {
                    tbTEL1.Text = "86";
                    tbTEL2.Text = "";
                    tbTEL.Text = "";
                }
                int iFAX = ds.Tables[0].Rows[0]["FAX"].ToString().Trim().IndexOf("-");
                if (iFAX != 0)
                {
                    string[] split = ds.Tables[0].Rows[0]["FAX"].ToString().Trim().Split(new Char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 1; i < split.Length; i++)
                    {
                        if (split[i].Trim() == "" && i == 0)
                            tbFAX1.Text = "86";
                        else
                            tbFAX1.Text = split[0].Trim();

                        if (split[i].Trim() == "" && i == 1)
                            tbFAX2.Text = "";
                        else
                            tbFAX2.Text = split[1].Trim();

                        if (split[i].Trim() == "" && i == 2)
                            tbFAX.Text = "";
                        else
                            tbFAX.Text = split.Length > 2 ? split[2].Trim() : "";
                    }
                }
                else
                {
                    tbFAX1.Text = "86";
                    tbFAX2.Text = "";
                    tbFAX.Text = "";
                }

                int iMOBILE = ds.Tables[0].Rows[0]["MOBILE"].ToString().Trim().IndexOf("-");
                if (iMOBILE != 0)
                {
                    string[] split = ds.Tables[0].Rows[0]["MOBILE"].ToString().Trim().Split(new Char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 1; i < split.Length; i++)
                    {
                        if (split[i].Trim() == "" && i == 0)
                            tbMOBILE1.Text = "86";
                        else
                            tbMOBILE1.Text = split[0].Trim();

                        if (split[i].Trim() == "" && i == 1)
                            tbMOBILE.Text = "";
                        else
                            tbMOBILE.Text = split[1].Trim();
                    }
                }
                else
                {
                    tbMOBILE1.Text = "86";
                    tbMOBILE.Text = "";
                }
                tbREMARK.Text = ds.Tables[0].Rows[0]["REMARK"].ToString().Trim();
                tbBIRTHDAY.Text = "";
                tbANNIVERSARY1.Text = "";
                tbANNIVERSARY2.Text = "";
                if (ds.Tables[0].Rows[0]["BIRTHDAY"].ToString().Trim() != "")
                {
                    tbBIRTHDAY.Text = DateTime.Parse(ds.Tables[0].Rows[0]["BIRTHDAY"].ToString().Trim()).ToString("yyyy-MM-dd");
                }
                if (ds.Tables[0].Rows[0]["ANNIVERSARY1"].ToString().Trim() != "")
                {
                    tbANNIVERSARY1.Text = DateTime.Parse(ds.Tables[0].Rows[0]["ANNIVERSARY1"].ToString().Trim()).ToString("yyyy-MM-dd");
                }
                if (ds.Tables[0].Rows[0]["ANNIVERSARY2"].ToString().Trim() != "")
                {
                    tbANNIVERSARY2.Text = DateTime.Parse(ds.Tables[0].Rows[0]["ANNIVERSARY2"].ToString().Trim()).ToString("yyyy-MM-dd");
                }
                tbAREMARK1.Text = ds.Tables[0].Rows[0]["AREMARK1"].ToString().Trim();
                tbAREMARK2.Text = ds.Tables[0].Rows[0]["AREMARK2"].ToString().Trim();
                cbBIRTHDAY.Checked = ds.Tables[0].Rows[0]["ISBIRTHDAY"].ToString().Trim() == "False" ? false : true;
                cbANNIVERSARY1.Checked = ds.Tables[0].Rows[0]["ISANNIVERSARY1"].ToString().Trim() == "False" ? false : true;
                cbANNIVERSARY2.Checked = ds.Tables[0].Rows[0]["ISANNIVERSARY2"].ToString().Trim() == "False" ? false : true;
                tbBIRTHDAYDAY.Text = ds.Tables[0].Rows[0]["BIRTHDAYDAY"].ToString().Trim() == "" ? "0" : ds.Tables[0].Rows[0]["BIRTHDAYDAY"].ToString().Trim();
                tbANNIVERSARYDAY1.Text = ds.Tables[0].Rows[0]["ANNIVERSARYDAY1"].ToString().Trim() == "" ? "0" : ds.Tables[0].Rows[0]["ANNIVERSARYDAY1"].ToString().Trim();
                tbANNIVERSARYDAY2.Text = ds.Tables[0].Rows[0]["ANNIVERSARYDAY2"].ToString().Trim() == "" ? "0" : ds.Tables[0].Rows[0]["ANNIVERSARYDAY2"].ToString().Trim();

                tbJOB.Text = ds.Tables[0].Rows[0]["JOB"].ToString().Trim();
                rblSEX.SelectedValue = ds.Tables[0].Rows[0]["SEX"].ToString().Trim();
                tbAGE.Text = ds.Tables[0].Rows[0]["AGE"].ToString().Trim();
                ddlMARRY.Text = ds.Tables[0].Rows[0]["MARRY"].ToString().Trim();
                tbCHILDREN.Text = ds.Tables[0].Rows[0]["CHILDREN"].ToString().Trim();
                tbHOBBIES.Text = ds.Tables[0].Rows[0]["HOBBIES"].ToString().Trim();

                // Add and delete stay disabled after the refill, so the user cannot delete again
                // from this response.
                ibDel.Enabled = false;
                ibAdd.Enabled = false;
            }
        }

        /// <summary>
        /// Returns true when int.Parse accepts s as a 32-bit integer. Null, empty, non-numeric or
        /// out-of-range text all return false because the thrown exception is caught.
        /// </summary>
        public  bool IsNumeric(string s)
        {
            bool succeeded = true;
            try
            {
                int.Parse(s);
            }
            catch
            {
                succeeded = false;
            }
            return succeeded;
    
        }
    }


}
