/*
 * Shows, creates, edits and deletes one client record (CRMInfoClientEntity) for the signed-in
 * user. Page_Load reads the session identity and the id, isenabled and handle query values, then
 * asks RangeDA for a visible-range code and an operate-range code. From those codes it either ends
 * the response, locks the form through getEnabled, or leaves the add button usable; on first load
 * it also fills the form from the stored record or blanks it. btnEnter_Click stores any uploaded
 * images and then calls getAdd or getEdit, which build an entity from the controls, while
 * btnDel_Click deletes the record and loads another one. State that must survive postbacks lives
 * in ViewState["GID"], ViewState["strHandleType"] and the hidden fields hdGid, hdhandle,
 * hdEnabled, hdIMAGEURL and hdIMAGEURL2.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;

using CalbeRo.Models;
using CalbeRo.EntityDA;


namespace CalbeRo.CRM
{
    public partial class CRMClientInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Per-request copy of the handle mode, "add" or "edit". ViewState["strHandleType"] holds
        /// the value that lasts across postbacks, and this field is refreshed from it in Page_Load
        /// on first load and in btnEnter_Click.
        /// </summary>
        public string strHandleType = string.Empty;
        /// <summary>
        /// Session values are copied into these fields on every load. strShowName becomes OPNAME on
        /// save, and strCompanyID is placed into the delete check query in btnDel_Click.
        /// </summary>
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        public string sSQL = string.Empty;
        public string gvid = string.Empty;
        /// <summary>
        /// The trimmed session user id is mirrored into hdUserID, and every range lookup in this
        /// class reads hdUserID.Value rather than this field.
        /// </summary>
        public string strUserID = string.Empty;
        public int isOpenAnnounce = 0;

        /// <summary>
        /// Runs the count query in btnDel_Click through GetStrSQL and returns the named column as a
        /// string.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();

        /// <summary>
        /// Supplies the two range codes for the "modCRMClientList" module, plus the per-record
        /// company and person lookups. The code treats an empty string from either lookup as "this
        /// record is not in the user's scope" and makes the form read-only.
        /// </summary>
        RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// Runs on every request, postbacks included. The permission block sits before the
        /// IsPostBack test, so locking is worked out again each time; click handlers run after it
        /// and can change the enabled state that it leaves behind.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing USERID sends the request to the error page. The return keeps the rest of
            // the method from running without a user id, since every later lookup depends on
            // hdUserID.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
                this.hdUserID.Value = this.strUserID.Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Session["SHOWNAME"] != null)
            {
                this.strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                this.strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                this.strDeptName = Session["DEPTNAME"].ToString();
            }
            // This runs on every request, not only the first. A postback whose URL still carries
            // id therefore sets ViewState["GID"] back to the query-string value before any click
            // handler runs.
            if (Request.QueryString["id"] != null)
            {
                this.ViewState["GID"] = Request.QueryString["id"].ToString();
                this.hdGid.Value = this.ViewState["GID"].ToString().Trim();
            }
            // The isenabled value is copied into hdEnabled. If it equals "false", the last step of
            // this method calls getEnabled and the whole form becomes read-only, whatever the
            // range codes allowed.
            if (Request.QueryString["isenabled"] != null)
            {
                this.ViewState["isenabled"] = Request.QueryString["isenabled"].ToString();
                this.hdEnabled.Value = this.ViewState["isenabled"].ToString().Trim();
            }


            // Holds the result of the per-record ownership lookup; an empty string means no match
            // and leads to getEnabled.
            string userStrUserName = "";
            
            //读取user档案可见范围权限、user档案操作范围权限

            string visibleRange = RangeDA.GetVISIBLERANGE(this.hdUserID.Value.Trim(), "modCRMClientList");
            // Both codes are compared below as trimmed strings "0" to "4". Any other value,
            // including an empty string, matches no branch, so no permission change is applied at
            // all.
            string operateRange = RangeDA.GetOPERATERANGE(this.hdUserID.Value.Trim(), "modCRMClientList");

            // Visible code "4" writes a script that shows an alert and closes the window, then
            // ends the response. Nothing further is rendered, so the form never reaches the
            // browser.
            if (visibleRange.Trim().Equals("4"))
            {
                Response.Write("<script>alert('无权限打开往来单位信息！');window.parent.close();window.close();</script>");
                Response.End();
                return;
            }
            else if (visibleRange.Trim().Equals("0"))
            {
                // Under visible code "0", operate codes are acted on only when they differ from
                // "0". When both are "0", nothing is locked, and ibAdd keeps the state it has in
                // the markup.
                if (visibleRange.Trim() != operateRange.Trim())
                {
                    // Operate code "1" checks the record against the user's company. For example,
                    // with id given and GetCRMClientListCompany returning "", getEnabled first
                    // clears ibAdd; the line after the check then sets it back to true, so the
                    // user can still start a new record while the current one stays read-only.
                    if (operateRange.Trim().Equals("1"))
                    {
                        if (this.ViewState["GID"] != null)
                        {
                            userStrUserName = RangeDA.GetCRMClientListCompany(this.hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                            if (userStrUserName == "")
                            {
                                getEnabled();
                            }
                        }
                        this.ibAdd.Enabled = true;
                    }
                    else if (operateRange.Trim().Equals("2"))
                    {
                        // Operate code "2" applies no per-record check, so the form stays editable
                        // and the add button is turned on.
                        this.ibAdd.Enabled = true;
                    }
                    else if (operateRange.Trim().Equals("3"))
                    {
                        // Operate code "3" follows the same pattern as "1", but uses
                        // GetCRMClientListPerson, which checks the record against the user
                        // personally rather than against the company.
                        if (this.ViewState["GID"] != null)
                        {
                            userStrUserName = RangeDA.GetCRMClientListPerson(this.hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                            if (userStrUserName == "")
                            {
                                getEnabled();
                            }
                        }
                        this.ibAdd.Enabled = true;
                    }
                    else if (operateRange.Trim().Equals("4"))
                    {
                        // Operate code "4" with no id ends the response with an alert, so the user
                        // cannot open a blank form. With an id, the record always opens read-only,
                        // and ibAdd stays disabled because nothing re-enables it after getEnabled.
                        if (this.ViewState["GID"] == null)
                        {
                            Response.Write("<script>alert('无权限新建往来单位信息！');</script>");
                            Response.End();
                            return;
                        }
                        getEnabled();
                    }
                }
            }
            else if (visibleRange.Trim().Equals("1"))
            {
                // Under visible code "1", operate codes "1" to "4" are handled; "0" leaves the
                // form as it is.
                if (operateRange.Trim().Equals("1"))
                {
                    if (this.ViewState["GID"] != null)
                    {
                        userStrUserName = RangeDA.GetCRMClientListCompany(this.hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                        if (userStrUserName == "")
                        {
                            getEnabled();
                        }
                    }
                    this.ibAdd.Enabled = true;
                }
                // This starts a separate if chain rather than continuing the one above. Because
                // operateRange holds a single value, only one of the two chains can match.
                if (operateRange.Trim().Equals("2"))
                {
                    this.ibAdd.Enabled = true;
                }
                else if (operateRange.Trim().Equals("3"))
                {
                    if (this.ViewState["GID"] != null)
                    {
                        userStrUserName = RangeDA.GetCRMClientListPerson(this.hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                        if (userStrUserName == "")
                        {
                            getEnabled();
                        }
                    }
                    this.ibAdd.Enabled = true;
                }
                else if (operateRange.Trim().Equals("4"))
                {
                    if (this.ViewState["GID"] == null)
                    {
                        Response.Write("<script>alert('无权限打开往来单位信息！');</script>");
                        Response.End();
                        return;
                    }
                    getEnabled();
                }
            }
            else if (visibleRange.Trim().Equals("2"))
            {
                // Under visible code "2", only operate codes "2", "3" and "4" are handled; any
                // other combination changes nothing.
                if (operateRange.Trim().Equals("2"))
                {
                    this.ibAdd.Enabled = true;
                }
                else if (operateRange.Trim().Equals("3"))
                {
                    if (this.ViewState["GID"] != null)
                    {
                        userStrUserName = RangeDA.GetCRMClientListPerson(this.hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                        if (userStrUserName == "")
                        {
                            getEnabled();
                        }
                    }
                    this.ibAdd.Enabled = true;
                }
                else if (operateRange.Trim().Equals("4"))
                {
                    if (this.ViewState["GID"] == null)
                    {
                        Response.Write("<script>alert('无权限打开往来单位信息！');</script>");
                        Response.End();
                        return;
                    }
                    getEnabled();
                }
            }
            else if (visibleRange.Trim().Equals("3"))
            {
                // Under visible code "3", only operate codes "3" and "4" are acted on, so this is
                // the narrowest case before the blocking code "4".
                if (operateRange.Trim().Equals("3"))
                {
                    if (this.ViewState["GID"] != null)
                    {
                        userStrUserName = RangeDA.GetCRMClientListPerson(this.hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                        if (userStrUserName == "")
                        {
                            getEnabled();
                        }
                    }
                    this.ibAdd.Enabled = true;
                }
                else if (operateRange.Trim().Equals("4"))
                {
                    if (this.ViewState["GID"] == null)
                    {
                        Response.Write("<script>alert('无权限打开往来单位信息！');window.parent.close();window.close();</script>");
                        Response.End();
                        return;
                    }
                    getEnabled();
                }
            }



            // The form is filled only on first load. On postbacks, the controls keep the values
            // restored from view state and the posted data, so user edits are not overwritten.
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    this.ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    this.strHandleType = this.ViewState["strHandleType"].ToString().Trim();
                    hdhandle.Value = Request.QueryString["handle"].ToString();
                    // A handle value other than "add" or "edit" leaves the form as the markup
                    // defines it, although hdhandle and ViewState still record that value.
                    switch (strHandleType)
                    {
                        case "add":
                            getaddnull();
                            break;
                        case "edit":
                            CRMInfoClientDA CRMInfoClientDA = new CRMInfoClientDA();
                            CRMInfoClientEntity CRMInfoClientEntity = new CRMInfoClientEntity();
                            // Edit mode requires ViewState["GID"], which comes from the id query
                            // value. GetModel returning null is handled below by falling back to
                            // add mode.
                            CRMInfoClientEntity = CRMInfoClientDA.GetModel(this.ViewState["GID"].ToString().Trim());
                            if (CRMInfoClientEntity != null)
                            {
                                // The hidden hd_ fields are what getAdd and getEdit read for the
                                // name, code and short-name columns, so they must be filled here
                                // as well as the visible text boxes.
                                this.hd_Name.Value = CRMInfoClientEntity.DESCRIPTION.ToString().Trim();
                                this.hd_Code.Value = CRMInfoClientEntity.CODENAME.ToString().Trim();
                                this.hd_ShortName.Value = CRMInfoClientEntity.CODENAME.ToString().Trim();

                                this.txtName.Text = CRMInfoClientEntity.DESCRIPTION.ToString().Trim();
                                this.txtCode.Text = CRMInfoClientEntity.CODENAME.ToString().Trim();
                                this.txtShortName.Text = CRMInfoClientEntity.SHORTNAME.ToString().Trim();
                                this.txtEnShortName.Text = CRMInfoClientEntity.NAME.ToString().Trim();
                                this.txtEnName.Text = CRMInfoClientEntity.EnFullName.ToString().Trim();
                                this.txtAddress.Text = CRMInfoClientEntity.ADDR.ToString().Trim();
                                this.txtPrincipal.Text = CRMInfoClientEntity.CHIEF.ToString().Trim();
                                this.txtWeb.Text = CRMInfoClientEntity.WEB.ToString().Trim();
                                this.txtPhone1.Text = CRMInfoClientEntity.TEL.ToString().Trim();
                                
                                // TEL is stored as "a-b-c" by getAdd and getEdit. Only a value
                                // starting with "-" takes the default branch. A value with no "-"
                                // gives -1, and its split yields one piece, so the loop never runs
                                // and txtPhone1 keeps the full value from the line above. For
                                // "86-021-5555", the pieces are 86, 021 and 5555. For "86-0-0",
                                // the stored defaults, phone2 and phone3 become blank.
                                int telIndex = CRMInfoClientEntity.TEL.ToString().Trim().IndexOf("-");
                                if (telIndex != 0)
                                {
                                    // RemoveEmptyEntries shifts the pieces that follow an empty
                                    // part. For example, "86--123" splits into ["86","123"], so
                                    // 123 lands in txtPhone2 and txtPhone3 is cleared.
                                    string[] strTEL = CRMInfoClientEntity.TEL.ToString().Trim().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                                    // The loop body does not use i, so every pass writes the same
                                    // values. The loop only makes sure that at least two pieces
                                    // exist before strTEL[1] is read.
                                    for (int i = 1; i < strTEL.Length; i++)
                                    {
                                        if (strTEL[0].Trim() == "" || strTEL[0].Trim() == "0")
                                        {
                                            this.txtPhone1.Text = "86";
                                        }
                                        else
                                        {
                                            this.txtPhone1.Text = strTEL[0].Trim();
                                        }
                                        if (strTEL[1].Trim() == "" || strTEL[1].Trim() == "0")
                                        {
                                            this.txtPhone2.Text = "";
                                        }
                                        else
                                        {
                                            this.txtPhone2.Text = strTEL[1].Trim();
                                        }
                                        if (strTEL.Length < 3 || strTEL[2].Trim() == "" || strTEL[2].Trim() == "0")
                                        {
                                            this.txtPhone3.Text = "";
                                        }
                                        else
                                        {
                                            this.txtPhone3.Text = strTEL[2].Trim();
                                        }
                                    }
                                }
                                else
                                {
                                    this.txtPhone1.Text = "86";
                                    this.txtPhone2.Text = "";
                                    this.txtPhone3.Text = "";
                                }

                                // Fax follows the same parsing as the phone number above, with the
                                // same "86" default for the first part and the same handling of
                                // "0" and missing pieces.
                                int faxIndex = CRMInfoClientEntity.FAX.ToString().Trim().IndexOf("-");
                                if (faxIndex != 0)
                                {
                                    string[] strFAX = CRMInfoClientEntity.FAX.ToString().Trim().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                                    for (int i = 1; i < strFAX.Length; i++)
                                    {
                                        if (strFAX[0].Trim() == "" || strFAX[0].Trim() == "0")
                                        {
                                            this.txtFax1.Text = "86";
                                        }
                                        else
                                        {
                                            this.txtFax1.Text = strFAX[0].Trim();
                                        }
                                        if (strFAX[1].Trim() == "" || strFAX[1].Trim() == "0")
                                        {
                                            this.txtFax2.Text = "";
                                        }
                                        else
                                        {
                                            this.txtFax2.Text = strFAX[1].Trim();
                                        }
                                        if (strFAX.Length < 3 || strFAX[2].Trim() == "" || strFAX[2].Trim() == "0")
                                        {
                                            this.txtFax3.Text = "";
                                        }
                                        else
                                        {
                                            this.txtFax3.Text = strFAX[2].Trim();
                                        }
                                    }
                                }
                                else
                                {
                                    this.txtFax1.Text = "86";
                                    this.txtFax2.Text = "";
                                    this.txtFax3.Text = "";
                                }
                                
                                this.txtEmail.Text = CRMInfoClientEntity.EMAIL.ToString().Trim();
                                this.txtAREA.Text = CRMInfoClientEntity.AREA.ToString().Trim();
                                this.txtPRODUCT.Text = CRMInfoClientEntity.PRODUCT.ToString().Trim();
                                this.txtCTNNUM.Text = CRMInfoClientEntity.CTNNUM.ToString().Trim();
                                this.txtFPTT1.Text = CRMInfoClientEntity.BillRises1.ToString().Trim();
                                this.txtFPTT2.Text = CRMInfoClientEntity.BillRises2.ToString().Trim();
                                this.txtRMBZPTT.Text = CRMInfoClientEntity.RMBBillRises.ToString().Trim();
                                this.txtRMBBank.Text = CRMInfoClientEntity.RMBBank.ToString().Trim();
                                this.txtRMBCode.Text = CRMInfoClientEntity.RMBAccount.ToString().Trim();
                                this.txtRMBNum.Text = CRMInfoClientEntity.RMBOnlineNO.ToString().Trim();
                                this.txtUSDZPTT.Text = CRMInfoClientEntity.USDBillRises.ToString().Trim();
                                this.txtUSDBank.Text = CRMInfoClientEntity.USDBank.ToString().Trim();
                                this.txtUSDCode.Text = CRMInfoClientEntity.USDAccount.ToString().Trim();
                                this.txtUSDNum.Text = CRMInfoClientEntity.USDOnlineNO.ToString().Trim();
                                // The settlement method is selected by its display text. When no
                                // item matches, FindByText returns null and IndexOf yields -1,
                                // which clears the selection.
                                this.ddlJSFS.SelectedIndex = this.ddlJSFS.Items.IndexOf(this.ddlJSFS.Items.FindByText(CRMInfoClientEntity.STLNAME.ToString().Trim()));
                                this.txtUSDHL.Text = CRMInfoClientEntity.USDExchangeRate.ToString().Trim();
                                this.txtREMARK.Text = CRMInfoClientEntity.REMARK.ToString().Trim();

                                this.cbISLANE1.Checked = CRMInfoClientEntity.ISLANE1;
                                this.cbISLANE2.Checked = CRMInfoClientEntity.ISLANE2;
                                this.cbISLANE3.Checked = CRMInfoClientEntity.ISLANE3;
                                this.cbISLANE4.Checked = CRMInfoClientEntity.ISLANE4;
                                this.cbISLANE5.Checked = CRMInfoClientEntity.ISLANE5;
                                this.cbISLANE6.Checked = CRMInfoClientEntity.ISLANE6;
                                this.cbISLANE7.Checked = CRMInfoClientEntity.ISLANE7;
                                this.cbISLANE8.Checked = CRMInfoClientEntity.ISLANE8;
                                this.cbISLANE9.Checked = CRMInfoClientEntity.ISLANE9;
                                this.cbISLANE10.Checked = CRMInfoClientEntity.ISLANE10;
                                this.cbISLANE11.Checked = CRMInfoClientEntity.ISLANE11;
                                this.cbISLANE12.Checked = CRMInfoClientEntity.ISLANE12;
                                this.cbISLANE13.Checked = CRMInfoClientEntity.ISLANE13;
                                this.txtENFULLNAME2.Text = CRMInfoClientEntity.ENFULLNAME2.ToString().Trim();
                                this.txtENFULLNAME3.Text = CRMInfoClientEntity.ENFULLNAME3.ToString().Trim();

                                
                                // The hidden fields carry the stored image paths back on postback.
                                // getAdd and getEdit read them, so an edit with no new upload
                                // keeps the old paths.
                                this.Image1.ImageUrl = CRMInfoClientEntity.IMAGEURL.ToString().Trim();
                                this.Image2.ImageUrl = CRMInfoClientEntity.IMAGEURL2.ToString().Trim();
                                
                                this.hdIMAGEURL.Value = CRMInfoClientEntity.IMAGEURL.ToString().Trim();
                                this.hdIMAGEURL2.Value = CRMInfoClientEntity.IMAGEURL2.ToString().Trim();
                            }
                            else
                            {
                                // No record was found for the id, so the page switches to add mode
                                // with a blank form; a later save will create a new record instead
                                // of updating.
                                this.strHandleType = "add";
                                this.ViewState["strHandleType"] = "add";
                                getaddnull();
                            }
                            break;
                    }
                }
            }
            // hdEnabled is posted back with the form. Once getEnabled has written "false", every
            // later load reapplies read-only here, until getEnabledTrue writes "true".
            if (this.hdEnabled.Value.ToString() == "false")
            {
                getEnabled();
            }
        }



        //设表空置
        protected void getaddnull()
        {
            // Resets every input for a new record. The phone and fax country parts default to
            // "86", the exchange rate defaults to "0.00", and both images default to the
            // placeholder path that btnEnter_Click also uses. The enabled state, hdGid and
            // ViewState["GID"] are not touched.
            this.txtName.Text = "";
            this.txtCode.Text = "";
            this.txtShortName.Text = "";
            this.hd_Name.Value = "";
            this.hd_Code.Value = "";
            this.hd_ShortName.Value = "";
            this.txtEnShortName.Text = "";
            this.txtEnName.Text = "";
            this.txtAddress.Text = "";
            this.txtPrincipal.Text = "";
            this.txtPhone1.Text = "86";
            this.txtPhone2.Text = "";
            this.txtPhone3.Text = "";
            this.txtWeb.Text = "";
            this.txtFax1.Text = "86";
            this.txtFax2.Text = "";
            this.txtFax3.Text = "";
            this.txtEmail.Text = "";
            this.txtAREA.Text = "";
            this.txtPRODUCT.Text = "";
            this.txtCTNNUM.Text = "";
            this.txtFPTT1.Text = "";
            this.txtFPTT2.Text = "";
            this.txtRMBZPTT.Text = "";
            this.txtRMBBank.Text = "";
            this.txtRMBCode.Text = "";
            this.txtRMBNum.Text = "";
            this.txtUSDZPTT.Text = "";
            this.txtUSDBank.Text = "";
            this.txtUSDCode.Text = "";
            this.txtUSDNum.Text = "";
            this.ddlJSFS.Text = "";
            this.txtUSDHL.Text = "0.00";
            this.txtREMARK.Text = "";
            this.Image1.ImageUrl = "images/noImage.gif";
            this.Image2.ImageUrl = "images/noImage.gif";
            this.hdIMAGEURL.Value = "images/noImage.gif";
            this.hdIMAGEURL2.Value = "images/noImage.gif";

            this.txtENFULLNAME2.Text = "";
            this.txtENFULLNAME3.Text = "";

            this.cbISLANE1.Checked = false;
            this.cbISLANE2.Checked = false;
            this.cbISLANE3.Checked = false;
            this.cbISLANE4.Checked = false;
            this.cbISLANE5.Checked = false;
            this.cbISLANE6.Checked = false;
            this.cbISLANE7.Checked = false;
            this.cbISLANE8.Checked = false;
            this.cbISLANE9.Checked = false;
            this.cbISLANE10.Checked = false;
            this.cbISLANE11.Checked = false;
            this.cbISLANE12.Checked = false;
            this.cbISLANE13.Checked = false;

        }

        //设表副读
        protected void getEnabled()
        {
            // Makes the whole form read-only. ibEnter and imgDel are HTML controls and use
            // Disabled, while ibAdd and the inputs use Enabled. Writing "false" to hdEnabled makes
            // Page_Load lock the form again on later postbacks, and callers that still want the
            // add button must re-enable ibAdd after this call.
            ibAdd.Enabled = false;
            ibEnter.Disabled = true;
            imgDel.Disabled = true;
            this.hdEnabled.Value = "false";
            this.txtName.Enabled = false;
            this.txtCode.Enabled = false;
            this.txtShortName.Enabled = false;
            this.txtEnShortName.Enabled = false;
            this.txtEnName.Enabled = false;
            this.txtAddress.Enabled = false;
            this.txtPrincipal.Enabled = false;
            this.txtPhone1.Enabled = false;
            this.txtPhone2.Enabled = false;
            this.txtPhone3.Enabled = false;
            this.txtWeb.Enabled = false;
            this.txtFax1.Enabled = false;
            this.txtFax2.Enabled = false;
            this.txtFax3.Enabled = false;
            this.txtEmail.Enabled = false;
            this.txtAREA.Enabled = false;
            this.txtPRODUCT.Enabled = false;
            this.txtCTNNUM.Enabled = false;
            this.txtFPTT1.Enabled = false;
            this.txtFPTT2.Enabled = false;
            this.txtRMBZPTT.Enabled = false;
            this.txtRMBBank.Enabled = false;
            this.txtRMBCode.Enabled = false;
            this.txtRMBNum.Enabled = false;
            this.txtUSDZPTT.Enabled = false;
            this.txtUSDBank.Enabled = false;
            this.txtUSDCode.Enabled = false;
            this.txtUSDNum.Enabled = false;
            this.ddlJSFS.Enabled = false;
            this.txtUSDHL.Enabled = false;
            this.txtREMARK.Enabled = false;
            this.FileUpload1.Enabled = false;
            this.FileUpload2.Enabled = false;
            this.txtENFULLNAME2.Enabled = false;
            this.txtENFULLNAME3.Enabled = false;
            this.cbISLANE1.Enabled = false;
            this.cbISLANE2.Enabled = false;
            this.cbISLANE3.Enabled = false;
            this.cbISLANE4.Enabled = false;
            this.cbISLANE5.Enabled = false;
            this.cbISLANE6.Enabled = false;
            this.cbISLANE7.Enabled = false;
            this.cbISLANE8.Enabled = false;
            this.cbISLANE9.Enabled = false;
            this.cbISLANE10.Enabled = false;
            this.cbISLANE11.Enabled = false;
            this.cbISLANE12.Enabled = false;
            this.cbISLANE13.Enabled = false;
        }

        //设表可用
        protected void getEnabledTrue()
        {
            // Exact mirror of getEnabled. Any control added to one of the two methods must be
            // added to the other, or it will stay locked or stay unlocked by mistake. Writing
            // "true" to hdEnabled stops Page_Load from relocking the form.
            ibAdd.Enabled = true;
            ibEnter.Disabled = false;
            imgDel.Disabled = false;
            this.hdEnabled.Value = "true";
            this.txtName.Enabled = true;
            this.txtCode.Enabled = true;
            this.txtShortName.Enabled = true;
            this.txtEnShortName.Enabled = true;
            this.txtEnName.Enabled = true;
            this.txtAddress.Enabled = true;
            this.txtPrincipal.Enabled = true;
            this.txtPhone1.Enabled = true;
            this.txtPhone2.Enabled = true;
            this.txtPhone3.Enabled = true;
            this.txtWeb.Enabled = true;
            this.txtFax1.Enabled = true;
            this.txtFax2.Enabled = true;
            this.txtFax3.Enabled = true;
            this.txtEmail.Enabled = true;
            this.txtAREA.Enabled = true;
            this.txtPRODUCT.Enabled = true;
            this.txtCTNNUM.Enabled = true;
            this.txtFPTT1.Enabled = true;
            this.txtFPTT2.Enabled = true;
            this.txtRMBZPTT.Enabled = true;
            this.txtRMBBank.Enabled = true;
            this.txtRMBCode.Enabled = true;
            this.txtRMBNum.Enabled = true;
            this.txtUSDZPTT.Enabled = true;
            this.txtUSDBank.Enabled = true;
            this.txtUSDCode.Enabled = true;
            this.txtUSDNum.Enabled = true;
            this.ddlJSFS.Enabled = true;
            this.txtUSDHL.Enabled = true;
            this.txtREMARK.Enabled = true;
            this.FileUpload1.Enabled = true;
            this.FileUpload2.Enabled = true;
            this.txtENFULLNAME2.Enabled = true;
            this.txtENFULLNAME3.Enabled = true;
            this.cbISLANE1.Enabled = true;
            this.cbISLANE2.Enabled = true;
            this.cbISLANE3.Enabled = true;
            this.cbISLANE4.Enabled = true;
            this.cbISLANE5.Enabled = true;
            this.cbISLANE6.Enabled = true;
            this.cbISLANE7.Enabled = true;
            this.cbISLANE8.Enabled = true;
            this.cbISLANE9.Enabled = true;
            this.cbISLANE10.Enabled = true;
            this.cbISLANE11.Enabled = true;
            this.cbISLANE12.Enabled = true;
            this.cbISLANE13.Enabled = true;
        }

        //获得随机码
        protected string getBSNO()
        {
            // Guid.ToString() gives 36 characters with four hyphens; removing the hyphens leaves
            // 32 hex digits. The "InfoClient" prefix makes a 42-character key that is used as the
            // new record's GID.
            string strGUID = System.Guid.NewGuid().ToString();
            strGUID = strGUID.Replace("-", "");
            strGUID = "InfoClient" + strGUID;
            return strGUID;
        }

        
        protected bool getAdd()
        {
            // Builds a new entity from the controls and inserts it. The name, code and short-name
            // columns come from the hidden hd_ fields, not from the text boxes.
            CRMInfoClientDA CRMInfoClientDA = new CRMInfoClientDA();
            CRMInfoClientEntity CRMInfoClientEntity = new CRMInfoClientEntity();
            CRMInfoClientEntity.GID = getBSNO();

            CRMInfoClientEntity.DESCRIPTION = this.hd_Name.Value.Trim();
            CRMInfoClientEntity.CODENAME = this.hd_Code.Value.Trim();
            CRMInfoClientEntity.SHORTNAME = this.hd_ShortName.Value.Trim();
            CRMInfoClientEntity.NAME = txtEnShortName.Text.Trim();
            CRMInfoClientEntity.EnFullName = txtEnName.Text.Trim();
            CRMInfoClientEntity.ADDR = txtAddress.Text.Trim();
            CRMInfoClientEntity.CHIEF = txtPrincipal.Text.Trim();
            CRMInfoClientEntity.WEB = txtWeb.Text.Trim();
            // The three parts are joined with "-". After btnEnter_Click has filled blank parts,
            // inputs of "86", "" and "" are stored as "86-0-0", and the loaders turn the "0"
            // pieces back into blanks.
            CRMInfoClientEntity.TEL = txtPhone1.Text.Trim() + "-" + txtPhone2.Text.Trim() + "-" + txtPhone3.Text.Trim();
            CRMInfoClientEntity.FAX = txtFax1.Text.Trim() + "-" + txtFax2.Text.Trim() + "-" + txtFax3.Text.Trim();
            CRMInfoClientEntity.EMAIL = txtEmail.Text.Trim();
            CRMInfoClientEntity.AREA = txtAREA.Text.Trim();
            CRMInfoClientEntity.PRODUCT = txtPRODUCT.Text.Trim();
            CRMInfoClientEntity.CTNNUM = txtCTNNUM.Text.Trim() == "" ? "" : txtCTNNUM.Text.Trim();
            CRMInfoClientEntity.LANE = "";
            CRMInfoClientEntity.SALE = "";
            CRMInfoClientEntity.OPNAME = this.strShowName;
            CRMInfoClientEntity.OPTIME = DateTime.Now;
            CRMInfoClientEntity.MODIFIEDUSER = Session["UserID"].ToString();
            CRMInfoClientEntity.MODIFIEDTIME = DateTime.Now;

            CRMInfoClientEntity.CORPID = "";
            CRMInfoClientEntity.BLCONTENT = "";
            CRMInfoClientEntity.CustomAttributes1 = "";
            CRMInfoClientEntity.CustomAttributes2 = "";

            CRMInfoClientEntity.REMARK = txtREMARK.Text.Trim();

            CRMInfoClientEntity.BillRises1 = txtFPTT1.Text.Trim();
            CRMInfoClientEntity.BillRises2 = txtFPTT2.Text.Trim();
            CRMInfoClientEntity.RMBBillRises = txtRMBZPTT.Text.Trim();
            CRMInfoClientEntity.RMBBank = txtRMBBank.Text.Trim();
            CRMInfoClientEntity.RMBAccount = txtRMBCode.Text.Trim();
            CRMInfoClientEntity.RMBOnlineNO = txtRMBNum.Text.Trim();
            CRMInfoClientEntity.USDBillRises = txtUSDZPTT.Text.Trim();
            CRMInfoClientEntity.USDBank = txtUSDBank.Text.Trim();
            CRMInfoClientEntity.USDAccount = txtUSDCode.Text.Trim();
            CRMInfoClientEntity.USDOnlineNO = txtUSDNum.Text.Trim();
            // ddlJSFS must have a selected item here, because STLNAME is read from
            // SelectedItem.Text.
            CRMInfoClientEntity.STLNAME = ddlJSFS.SelectedItem.Text.Trim();
            // A blank rate is stored as 0. Otherwise, the text is parsed with decimal.Parse under
            // the current culture, so "6.85" becomes 6.85m, and non-numeric text raises a
            // FormatException that btnEnter_Click does not catch.
            CRMInfoClientEntity.USDExchangeRate = txtUSDHL.Text.Trim() == "" ? decimal.Parse("0.00") : decimal.Parse(txtUSDHL.Text.Trim());

            CRMInfoClientEntity.ISLANE1 = cbISLANE1.Checked;
            CRMInfoClientEntity.ISLANE2 = cbISLANE2.Checked;
            CRMInfoClientEntity.ISLANE3 = cbISLANE3.Checked;
            CRMInfoClientEntity.ISLANE4 = cbISLANE4.Checked;
            CRMInfoClientEntity.ISLANE5 = cbISLANE5.Checked;
            CRMInfoClientEntity.ISLANE6 = cbISLANE6.Checked;
            CRMInfoClientEntity.ISLANE7 = cbISLANE7.Checked;
            CRMInfoClientEntity.ISLANE8 = cbISLANE8.Checked;
            CRMInfoClientEntity.ISLANE9 = cbISLANE9.Checked;
            CRMInfoClientEntity.ISLANE10 = cbISLANE10.Checked;
            CRMInfoClientEntity.ISLANE11 = cbISLANE11.Checked;
            CRMInfoClientEntity.ISLANE12 = cbISLANE12.Checked;
            CRMInfoClientEntity.ISLANE13 = cbISLANE13.Checked;
            CRMInfoClientEntity.ENFULLNAME2 = this.txtENFULLNAME2.Text.ToString().Trim();
            CRMInfoClientEntity.ENFULLNAME3 = this.txtENFULLNAME3.Text.ToString().Trim();

            // setFileUpload1 and setFileUpload2 update these hidden fields before this method
            // runs, so newly uploaded paths are saved with the record.
            CRMInfoClientEntity.IMAGEURL = this.hdIMAGEURL.Value.Trim();
            CRMInfoClientEntity.IMAGEURL2 = this.hdIMAGEURL2.Value.Trim();

            // A result greater than 0 means the insert succeeded. The page then switches to edit
            // mode with the new GID, so the next save updates this record instead of inserting a
            // duplicate.
            int i = CRMInfoClientDA.Add(CRMInfoClientEntity);
            if (i > 0)
            {
                this.ViewState["GID"] = CRMInfoClientEntity.GID.Trim();
                this.hdGid.Value = CRMInfoClientEntity.GID.Trim();
                this.ViewState["strHandleType"] = "edit";
                this.hdhandle.Value = "edit";
                return true;
            }
            else
            {
                return false;
            }
        }


        protected bool getEdit()
        {
            // Uses the same field mapping as getAdd, but keeps the GID from ViewState and calls
            // Update. A column change must be made in both methods, or add and edit will save
            // different data.
            CRMInfoClientDA CRMInfoClientDA = new CRMInfoClientDA();
            CRMInfoClientEntity CRMInfoClientEntity = new CRMInfoClientEntity();
            CRMInfoClientEntity.GID = this.ViewState["GID"].ToString().Trim();

            CRMInfoClientEntity.DESCRIPTION = this.hd_Name.Value.Trim();
            CRMInfoClientEntity.CODENAME = this.hd_Code.Value.Trim();
            CRMInfoClientEntity.SHORTNAME = this.hd_ShortName.Value.Trim();
            CRMInfoClientEntity.NAME = txtEnShortName.Text.Trim();
            CRMInfoClientEntity.EnFullName = txtEnName.Text.Trim();
            CRMInfoClientEntity.ADDR = txtAddress.Text.Trim();
            CRMInfoClientEntity.CHIEF = txtPrincipal.Text.Trim();
            CRMInfoClientEntity.WEB = txtWeb.Text.Trim();
            CRMInfoClientEntity.TEL = txtPhone1.Text.Trim() + "-" + txtPhone2.Text.Trim() + "-" + txtPhone3.Text.Trim();
            CRMInfoClientEntity.FAX = txtFax1.Text.Trim() + "-" + txtFax2.Text.Trim() + "-" + txtFax3.Text.Trim();
            CRMInfoClientEntity.EMAIL = txtEmail.Text.Trim();
            CRMInfoClientEntity.AREA = txtAREA.Text.Trim();
            CRMInfoClientEntity.PRODUCT = txtPRODUCT.Text.Trim();
            CRMInfoClientEntity.CTNNUM = txtCTNNUM.Text.Trim() == "" ? "": txtCTNNUM.Text.Trim();
            CRMInfoClientEntity.LANE = "";
            CRMInfoClientEntity.OPNAME = this.strShowName;
            CRMInfoClientEntity.OPTIME = DateTime.Now;
            CRMInfoClientEntity.MODIFIEDUSER = Session["UserID"].ToString();
            CRMInfoClientEntity.MODIFIEDTIME = DateTime.Now;

            CRMInfoClientEntity.CORPID = "";
            CRMInfoClientEntity.BLCONTENT = "";
            CRMInfoClientEntity.CustomAttributes1 = "";
            CRMInfoClientEntity.CustomAttributes2 = "";

            CRMInfoClientEntity.REMARK = txtREMARK.Text.Trim();

            CRMInfoClientEntity.BillRises1 = txtFPTT1.Text.Trim();
            CRMInfoClientEntity.BillRises2 = txtFPTT2.Text.Trim();
            CRMInfoClientEntity.RMBBillRises = txtRMBZPTT.Text.Trim();
            CRMInfoClientEntity.RMBBank = txtRMBBank.Text.Trim();
            CRMInfoClientEntity.RMBAccount = txtRMBCode.Text.Trim();
            CRMInfoClientEntity.RMBOnlineNO = txtRMBNum.Text.Trim();
            CRMInfoClientEntity.USDBillRises = txtUSDZPTT.Text.Trim();
            CRMInfoClientEntity.USDBank = txtUSDBank.Text.Trim();
            CRMInfoClientEntity.USDAccount = txtUSDCode.Text.Trim();
            CRMInfoClientEntity.USDOnlineNO = txtUSDNum.Text.Trim();
            CRMInfoClientEntity.STLNAME = ddlJSFS.SelectedItem.Text.Trim();
            CRMInfoClientEntity.USDExchangeRate = txtUSDHL.Text.Trim() == "" ? decimal.Parse("0.00") : decimal.Parse(txtUSDHL.Text.Trim());

            CRMInfoClientEntity.ISLANE1 = cbISLANE1.Checked;
            CRMInfoClientEntity.ISLANE2 = cbISLANE2.Checked;
            CRMInfoClientEntity.ISLANE3 = cbISLANE3.Checked;
            CRMInfoClientEntity.ISLANE4 = cbISLANE4.Checked;
            CRMInfoClientEntity.ISLANE5 = cbISLANE5.Checked;
            CRMInfoClientEntity.ISLANE6 = cbISLANE6.Checked;
            CRMInfoClientEntity.ISLANE7 = cbISLANE7.Checked;
            CRMInfoClientEntity.ISLANE8 = cbISLANE8.Checked;
            CRMInfoClientEntity.ISLANE9 = cbISLANE9.Checked;
            CRMInfoClientEntity.ISLANE10 = cbISLANE10.Checked;
            CRMInfoClientEntity.ISLANE11 = cbISLANE11.Checked;
            CRMInfoClientEntity.ISLANE12 = cbISLANE12.Checked;
            CRMInfoClientEntity.ISLANE13 = cbISLANE13.Checked;
            CRMInfoClientEntity.ENFULLNAME2 = this.txtENFULLNAME2.Text.ToString().Trim();
            CRMInfoClientEntity.ENFULLNAME3 = this.txtENFULLNAME3.Text.ToString().Trim();

            CRMInfoClientEntity.IMAGEURL = this.hdIMAGEURL.Value.Trim();
            CRMInfoClientEntity.IMAGEURL2 = this.hdIMAGEURL2.Value.Trim();

            // As with Add, a result greater than 0 counts as success; 0 or less makes
            // btnEnter_Click show the error alert.
            int i = CRMInfoClientDA.Update(CRMInfoClientEntity);
            if (i > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        



        protected void btnEnter_Click(object sender, EventArgs e)
        {
            // Blank phone and fax parts are filled before saving: the first part with "86" and the
            // others with "0". This keeps the stored value at three dash-separated pieces, which
            // the loaders expect.
            if (txtPhone1.Text.Trim().Equals(""))
            {
                txtPhone1.Text = "86";
            }
            if (txtPhone2.Text.Trim().Equals(""))
            {
                txtPhone2.Text = "0";
            }
            if (txtPhone3.Text.Trim().Equals(""))
            {
                txtPhone3.Text = "0";
            }
            if (txtFax1.Text.Trim().Equals(""))
            {
                txtFax1.Text = "86";
            }
            if (txtFax2.Text.Trim().Equals(""))
            {
                txtFax2.Text = "0";
            }
            if (txtFax3.Text.Trim().Equals(""))
            {
                txtFax3.Text = "0";
            }

            bool saved = false;
            // ViewState["strHandleType"] must already be set, either by the first load with a
            // handle value, by btnAdd_Click, by getAdd or by btnDel_Click.
            strHandleType = this.ViewState["strHandleType"].ToString();

            if (strHandleType.Equals("add"))
            {
                // In add mode, an upload error stops the save with an alert. With no file chosen,
                // the hidden path is reset to the placeholder, so a new record never inherits the
                // previous record's image path.
                string imageError = setFileUpload1();

                if (imageError.Trim() == "")
                {
                    if (!FileUpload1.HasFile)
                        this.hdIMAGEURL.Value = "images/noImage.gif";
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('" + imageError + "');</script>");
                    return;
                }

                string image2Error = setFileUpload2();

                if (image2Error.Trim() == "")
                {
                    if (!FileUpload2.HasFile)
                        this.hdIMAGEURL2.Value = "images/noImage.gif";
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('" + image2Error + "');</script>");
                    return;
                }

                saved = getAdd();
            }
            else if (strHandleType.Equals("edit"))
            {
                // In edit mode, no reset is done when no file is chosen, so the hidden field keeps
                // the record's existing path.
                string imageError = setFileUpload1();

                if (imageError.Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('" + imageError + "');</script>");
                    return;
                }

                string image2Error = setFileUpload2();

                if (image2Error.Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('" + image2Error + "');</script>");
                    return;
                }

                saved = getEdit();

            }
            // These buttons are re-enabled after every save attempt, whether or not it succeeded.
            this.imgDel.Disabled = false;
            this.ibAdd.Enabled = true;
            if (saved)
            {
                // On success, the record's GID is passed to the page's reloadParent script.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>reloadParent('" + this.ViewState["GID"].ToString().Trim() + "');</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('出错，请重新填写！');</script>");
            }
        }

        protected void btnAdd_Click(object sender, ImageClickEventArgs e)
        {
            // Page_Load has already run and may have locked the form, so getEnabledTrue undoes
            // that before the form is blanked for a new record. hdGid is cleared, but
            // ViewState["GID"] is left unchanged; getAdd will replace it with a new key.
            getEnabledTrue();
            this.ViewState["strHandleType"] = "add";
            this.hdGid.Value = "";
            getaddnull();
            imgDel.Disabled = true;
            ibAdd.Enabled = true;
            ibEnter.Disabled = false;
        }

        protected void btnDel_Click(object sender, EventArgs e)
        {
            CRMInfoClientDA CRMInfoClientDA = new CRMInfoClientDA();
            CRMInfoClientEntity CRMInfoClientEntity = new CRMInfoClientEntity();
            // Counts rows with this GID whose SALE equals the show name of an active, undeleted
            // user in the current company who has the issaleman attribute set to "true". Quotes in
            // the GID are doubled. A count of "0" allows the delete; for example, a client whose
            // SALE names such a user gives "1" and is refused.
            string strSQl = "select count(*) as num from crm_info_client where gid in('" + this.ViewState["GID"].ToString().Trim().Replace("'", "''") + "') and SALE in (select SHOWNAME from [user] where (GID in(select USERID from user_company where COMPANYID='" + this.strCompanyID + "' and USERID in(select USERID from user_userattribute where ATTRIBUTEID in(select GID from user_attribute where [NAME]='issaleman') and value='true')) and ISDISABLE=0 and ISDELETED=0))";
            string iNum = T_ALL_DA.GetStrSQL("num", strSQl);
            if (iNum.Trim() == "0")
            {
                int i = CRMInfoClientDA.Delete(this.ViewState["GID"].ToString().Trim());
                if (i < 1)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key7", "<script>alert('删除失败！');</script>");
                    return;
                }
                // After a successful delete, the script refreshes the location of the parent
                // window's opener so that its list no longer shows the deleted record.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('删除成功！');window.parent.opener.location.href = window.parent.opener.location.href;</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key9", "<script>alert('已经分配销售的客户，不允许删除！');</script>");
                return;
            }

            this.ViewState["strHandleType"] = "edit";
            this.hdhandle.Value = "edit";
            // After a delete, the page shows the record returned by GetModelTop1 in edit mode. If
            // that returns null, the fields keep their old values.
            CRMInfoClientEntity = CRMInfoClientDA.GetModelTop1();
            if (CRMInfoClientEntity != null)
            {
                this.ViewState["GID"] = CRMInfoClientEntity.GID.Trim();
                this.hdGid.Value = CRMInfoClientEntity.GID.Trim();
                this.hd_Name.Value = CRMInfoClientEntity.DESCRIPTION.ToString().Trim();
                this.hd_Code.Value = CRMInfoClientEntity.CODENAME.ToString().Trim();
                this.hd_ShortName.Value = CRMInfoClientEntity.CODENAME.ToString().Trim();

                this.txtName.Text = CRMInfoClientEntity.DESCRIPTION.ToString().Trim();
                this.txtCode.Text = CRMInfoClientEntity.CODENAME.ToString().Trim();
                this.txtShortName.Text = CRMInfoClientEntity.SHORTNAME.ToString().Trim();
                this.txtEnShortName.Text = CRMInfoClientEntity.NAME.ToString().Trim();
                this.txtEnName.Text = CRMInfoClientEntity.EnFullName.ToString().Trim();
                this.txtAddress.Text = CRMInfoClientEntity.ADDR.ToString().Trim();
                this.txtPrincipal.Text = CRMInfoClientEntity.CHIEF.ToString().Trim();
                // Unlike the Page_Load parser, this plain split keeps empty pieces, so positions
                // stay fixed. For example, "86--123" gives phone2 "" and phone3 "123", because
                // TelPart maps each index directly.
                string[] strTEL = CRMInfoClientEntity.TEL.ToString().Trim().Split('-');
                this.txtPhone1.Text = TelPart(strTEL, 0, "86");
                this.txtPhone2.Text = TelPart(strTEL, 1, "");
                this.txtPhone3.Text = TelPart(strTEL, 2, "");
                this.txtWeb.Text = CRMInfoClientEntity.WEB.ToString().Trim();
                string[] strFAX = CRMInfoClientEntity.FAX.ToString().Trim().Split('-');
                this.txtFax1.Text = TelPart(strFAX, 0, "86");
                this.txtFax2.Text = TelPart(strFAX, 1, "");
                this.txtFax3.Text = TelPart(strFAX, 2, "");
                this.txtEmail.Text = CRMInfoClientEntity.EMAIL.ToString().Trim();
                this.txtAREA.Text = CRMInfoClientEntity.AREA.ToString().Trim();
                this.txtPRODUCT.Text = CRMInfoClientEntity.PRODUCT.ToString().Trim();
                this.txtCTNNUM.Text = CRMInfoClientEntity.CTNNUM.ToString().Trim();
                this.txtFPTT1.Text = CRMInfoClientEntity.BillRises1.ToString().Trim();
                this.txtFPTT2.Text = CRMInfoClientEntity.BillRises2.ToString().Trim();
                this.txtRMBZPTT.Text = CRMInfoClientEntity.RMBBillRises.ToString().Trim();
                this.txtRMBBank.Text = CRMInfoClientEntity.RMBBank.ToString().Trim();
                this.txtRMBCode.Text = CRMInfoClientEntity.RMBAccount.ToString().Trim();
                this.txtRMBNum.Text = CRMInfoClientEntity.RMBOnlineNO.ToString().Trim();
                this.txtUSDZPTT.Text = CRMInfoClientEntity.USDBillRises.ToString().Trim();
                this.txtUSDBank.Text = CRMInfoClientEntity.USDBank.ToString().Trim();
                this.txtUSDCode.Text = CRMInfoClientEntity.USDAccount.ToString().Trim();
                this.txtUSDNum.Text = CRMInfoClientEntity.USDOnlineNO.ToString().Trim();
                this.ddlJSFS.SelectedIndex = this.ddlJSFS.Items.IndexOf(this.ddlJSFS.Items.FindByText(CRMInfoClientEntity.STLNAME.ToString().Trim()));
                this.txtUSDHL.Text = CRMInfoClientEntity.USDExchangeRate.ToString().Trim();
                this.txtREMARK.Text = CRMInfoClientEntity.REMARK.ToString().Trim();

                this.txtENFULLNAME2.Text = CRMInfoClientEntity.ENFULLNAME2.ToString().Trim();
                this.txtENFULLNAME3.Text = CRMInfoClientEntity.ENFULLNAME3.ToString().Trim();

                this.cbISLANE1.Checked = CRMInfoClientEntity.ISLANE1;
                this.cbISLANE2.Checked = CRMInfoClientEntity.ISLANE2;
                this.cbISLANE3.Checked = CRMInfoClientEntity.ISLANE3;
                this.cbISLANE4.Checked = CRMInfoClientEntity.ISLANE4;
                this.cbISLANE5.Checked = CRMInfoClientEntity.ISLANE5;
                this.cbISLANE6.Checked = CRMInfoClientEntity.ISLANE6;
                this.cbISLANE7.Checked = CRMInfoClientEntity.ISLANE7;
                this.cbISLANE8.Checked = CRMInfoClientEntity.ISLANE8;
                this.cbISLANE9.Checked = CRMInfoClientEntity.ISLANE9;
                this.cbISLANE10.Checked = CRMInfoClientEntity.ISLANE10;
                this.cbISLANE11.Checked = CRMInfoClientEntity.ISLANE11;
                this.cbISLANE12.Checked = CRMInfoClientEntity.ISLANE12;
                this.cbISLANE13.Checked = CRMInfoClientEntity.ISLANE13;

                this.Image1.ImageUrl = CRMInfoClientEntity.IMAGEURL.ToString().Trim();
                this.Image2.ImageUrl = CRMInfoClientEntity.IMAGEURL2.ToString().Trim();
                this.hdIMAGEURL.Value = CRMInfoClientEntity.IMAGEURL.ToString().Trim();
                this.hdIMAGEURL2.Value = CRMInfoClientEntity.IMAGEURL2.ToString().Trim();
            }

            // The delete and add buttons are locked, and then only the operate code is checked
            // again, and only when it differs from the visible code. When the two codes are equal,
            // the inputs keep the state they had after Page_Load.
            imgDel.Disabled = true;
            ibAdd.Enabled = false;
            if (this.ViewState["strHandleType"].ToString().Trim() == "edit")
            {
                string visibleRange = RangeDA.GetVISIBLERANGE(this.hdUserID.Value.Trim(), "modCRMClientList");
                string operateRange = RangeDA.GetOPERATERANGE(this.hdUserID.Value.Trim(), "modCRMClientList");
                string tmpUserStrUserName = "";

                if (visibleRange.Trim() != operateRange.Trim())
                {
                    if (operateRange.Trim().Equals("0"))
                    {
                    }
                    else if (operateRange.Trim().Equals("1"))
                    {
                        // Operate code "1" repeats the company check from Page_Load for the newly
                        // loaded GID, locking the form on an empty result while keeping the add
                        // button usable.
                        tmpUserStrUserName = RangeDA.GetCRMClientListCompany(this.hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                        if (tmpUserStrUserName == "")
                        {
                            getEnabled();
                        }
                        ibAdd.Enabled = true;
                    }
                    else if (operateRange.Trim().Equals("2"))
                    {
                        ibAdd.Enabled = true;
                    }
                    else if (operateRange.Trim().Equals("3"))
                    {
                        // Operate code "3" repeats the person check for the newly loaded GID. An
                        // empty result locks the form, but the add button is turned back on.
                        tmpUserStrUserName = RangeDA.GetCRMClientListPerson(this.hdUserID.Value, this.ViewState["GID"].ToString().Trim());
                        if (tmpUserStrUserName == "")
                        {
                            getEnabled();
                        }
                        ibAdd.Enabled = true;
                    }
                    else if (operateRange.Trim().Equals("4"))
                    {
                        // Operate code "4" always leaves the newly shown record read-only, with
                        // the add button disabled.
                        getEnabled();
                    }
                }
            }
            else
            {
                getEnabledTrue();
            }
        }

        //判定是否为数字
        public bool IsNumeric(string s)
        {
            // Any exception from int.Parse makes the result false. So "12" returns true, while
            // "1.5", "", null and values beyond the int range all return false.
            bool value = true;
            try { int i = int.Parse(s); }
            catch { value = false; }
            return value;
        }
        
        protected string setFileUpload1()
        {
            // Returns "" when there is no file or the save succeeded; otherwise it returns the
            // alert text. The client path is stripped and spaces become underscores, so "my
            // logo.PNG" becomes "my_logo.PNG", passes the extension check as ".png", and is stored
            // as "images/my_logo.PNG".
            if (FileUpload1.HasFile)
            {
                string filename = Path.GetFileName(FileUpload1.FileName).Replace(" ", "_");
                if (!IsImageFileName(filename))
                {
                    return "图片1的文件格式不正确！";
                }
                // MapPath resolves "images/" relative to this page's folder, and the same relative
                // path is what gets stored in the record and shown in Image1.
                string path = Server.MapPath("images/");
                string realPath = path + filename ;
                string strPath = "images/" + filename;

                int FileSize = 0;
                FileSize = FileUpload1.PostedFile.ContentLength;
                // ContentLength is in bytes and is compared against the FTPMaxRequestLength app
                // setting, which must be an integer for int.Parse. 2091151 is the limit the code
                // falls back to.
                string limit = ConfigurationSettings.AppSettings["FTPMaxRequestLength"].ToString();
                int limitSize = 2091151;
                if (limit != null)
                {
                    limitSize = int.Parse(limit);
                }
                if (FileSize > limitSize)
                {
                    return "图片1的大小超过最大限制！";
                }
                // Existing files are never overwritten. Uploading a name that is already in the
                // folder is refused, so the file name must be unique across all records.
                if (File.Exists(realPath))
                {
                    return "当前路径下已经存在同名的图片1文件！";
                }

                // The file is written and both the preview and the hidden path are updated before
                // getAdd or getEdit runs, so the new path is saved with the record.
                FileUpload1.SaveAs(realPath);
                this.Image1.ImageUrl = strPath.Trim();
                this.hdIMAGEURL.Value = strPath.Trim();
            }
            return "";
        }

        protected string setFileUpload2()
        {
            // Same steps as setFileUpload1, applied to FileUpload2, Image2 and hdIMAGEURL2, with
            // its own alert texts.
            if (FileUpload2.HasFile)
            {
                string filename = Path.GetFileName(FileUpload2.FileName).Replace(" ", "_");
                if (!IsImageFileName(filename))
                {
                    return "图片2的文件格式不正确！";
                }
                string path = Server.MapPath("images/");
                string realPath = path + filename;
                string strPath = "images/" + filename;

                int FileSize = 0;
                FileSize = FileUpload2.PostedFile.ContentLength;
                string limit = ConfigurationSettings.AppSettings["FTPMaxRequestLength"].ToString();
                int limitSize = 2091151;
                if (limit != null)
                {
                    limitSize = int.Parse(limit);
                }
                if (FileSize > limitSize)
                {
                    return "图片2的大小超过最大限制！";
                }
                if (File.Exists(realPath))
                {
                    return "当前路径下已经存在同名的图片2文件！";
                }

                FileUpload2.SaveAs(realPath);
                this.Image2.ImageUrl = strPath.Trim();
                this.hdIMAGEURL2.Value = strPath.Trim();
            }
            return "";
        }

        //取电话/传真的分段
        private static string TelPart(string[] parts, int index, string empty)
        {
            // Returns the trimmed piece, or the fallback when the piece is missing, blank or "0".
            // For example, with ["86","0","5555"], index 1 gives "" and index 2 gives "5555"; with
            // ["","x"] and fallback "86", index 0 gives "86".
            if (parts.Length <= index || parts[index].Trim() == "" || parts[index].Trim() == "0")
            {
                return empty;
            }
            return parts[index].Trim();
        }

        //判定是否为图片文件名
        private static bool IsImageFileName(string filename)
        {
            // The extension is compared in lower case, so ".JPG" and ".jpg" are treated alike. A
            // name with no extension yields "" and is rejected.
            string ext = Path.GetExtension(filename).ToLowerInvariant();
            return ext == ".jpg" || ext == ".jpeg" || ext == ".jpe" || ext == ".gif" || ext == ".png" || ext == ".bmp";
        }



    }
}
