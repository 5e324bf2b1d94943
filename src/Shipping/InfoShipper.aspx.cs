/*
 * Maintains the shipper records that belong to one client, identified by the client's codename.
 * Every request needs a session user. On first load with a "handle" query the client GID is read,
 * and only a client whose ISCONTROLLER value is "True" gets its codename put into ViewState.
 * Listing, adding, editing and the duplicate checks all filter by that codename. The permission
 * ranges may then lock every input through getEnabled. Across postbacks, ViewState carries GID,
 * codename, the shipperID being edited and strHandleType ("add" or "edit"), which btnEnter_Click
 * uses to choose between insert and update.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.Models;
namespace CalbeRo.Shipping
{
    public partial class InfoShipper : System.Web.UI.Page
    {
        /// <summary>
        /// Working copy of the mode; the value that lasts across postbacks is
        /// ViewState["strHandleType"].
        /// </summary>
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;
        public string gvid = string.Empty;
        /// <summary>
        /// Filled from the session on every request, including postbacks, and passed as the acting
        /// user on insert, update and delete.
        /// </summary>
        public string strUserID;

        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        CalbeRo.EntityDA.MoneyConvert MoneyConvert = new EntityDA.MoneyConvert();
        TopSeaeEntity TopSeaeEntity = new TopSeaeEntity();
        private CalbeRo.EntityDA.SeaExportInfoDA SeaExportInfoDA = new CalbeRo.EntityDA.SeaExportInfoDA();
        CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request is handed to the error page, and the return keeps
            // the rest of Page_Load from running.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (!IsPostBack)
            {
               
                if (Request.QueryString["handle"] != null)
                {
                   
                    // Clears the edited key and the mode, so Enter pressed before Add or an item
                    // edit matches neither branch and shows the generic error alert.
                    this.ViewState["shipperID"] = "";
                    this.ViewState["strHandleType"] = "";
                    strHandleType = this.ViewState["strHandleType"].ToString().Trim();

                    if (Request.QueryString["id"] != null)
                    {
                        this.ViewState["GID"] = Request.QueryString["id"].ToString();
                        if (this.ViewState["GID"].ToString().Trim() != "")
                        {
                            // Only the exact text "True" counts as a controller, and the GID is
                            // quote-doubled before it goes into the literal.
                            string ISCONTROLLER = T_ALL_DA.GetStrSQL("ISCONTROLLER", "select ISCONTROLLER from info_client where GID='" + SqlValue(this.ViewState["GID"].ToString().Trim()) + "'");
                            // For a controller the codename is stored and Add is offered.
                            // Otherwise Panel2 is shown, both buttons are off, and codename stays
                            // unset, so getDLInfoShipper binds nothing.
                            if (ISCONTROLLER.Trim() == "True")
                            {
                                this.ViewState["codename"] = T_ALL_DA.GetStrSQL("codename", "select codename from info_client where GID='" + SqlValue(this.ViewState["GID"].ToString().Trim()) + "'");
                                Panel1.Visible = false;
                                ibAdd.Enabled = true;
                                ibEnter.Enabled = false;
                                Panel2.Visible = false;
                            }
                            else
                            {
                                Panel1.Visible = false;
                                ibAdd.Enabled = false;
                                ibEnter.Enabled = false;
                                Panel2.Visible = true;
                            }
                        }
                        else
                        {
                            getEnabled();
                        }
                    }
                    else
                    {
                        getEnabled();
                    }
                    this.getDLInfoShipper();
                }

                //权限
                string VisibleRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modExchangesUnit");
                string OperateRange = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modExchangesUnit");
                string rundate = "";
                // This runs on every first load, even without "handle". Visible range 4 allows Add
                // only when a codename is known. Range 1 with operate 1 checks the company link,
                // and with operate 3 the person link. Range 3 with operate 3 checks the person
                // link, and with operate 4 it always locks. An empty lookup result locks the page,
                // and any other combination leaves the controls as set above.
                if (VisibleRange.Trim().Equals("4"))
                {
                    ibAdd.Enabled = this.ViewState["codename"] != null;
                }
                else if (VisibleRange.Trim().Equals("1"))
                {
                    if (OperateRange.Trim().Equals("1"))
                    {
                        // Convert.ToString gives "" when GID was never stored, for example when
                        // there is no id in the query, so the lookup runs with an empty GID.
                        rundate = RangeDA.GetUnitCompany(strUserID.Trim(), Convert.ToString(this.ViewState["GID"]).Trim());
                        if (rundate == "")
                        {
                            getEnabled();
                        }

                    }
                    else if (OperateRange.Trim().Equals("3"))
                    {
                        rundate = RangeDA.GetUnitPerson(strUserID.Trim(), Convert.ToString(this.ViewState["GID"]).Trim());
                        if (rundate == "")
                        {
                            getEnabled();
                        }
                    }
                }
                else if (VisibleRange.Trim().Equals("3"))
                {
                    if (OperateRange.Trim().Equals("3"))
                    {
                        rundate = RangeDA.GetUnitPerson(strUserID.Trim(), Convert.ToString(this.ViewState["GID"]).Trim());
                        if (rundate == "")
                        {
                            getEnabled();
                        }
                    }
                    else if (OperateRange.Trim().Equals("4"))
                    {
                        getEnabled();
                    }
                }

            }
        }

        private static string SqlValue(string value)
        {
            // Doubles each single quote for use inside a quoted SQL literal: a'b becomes a''b.
            // Null becomes "".
            return value == null ? "" : value.Replace("'", "''");
        }

        //不允许编辑
        protected void getEnabled()
        {
            // Turns off both buttons, the list and every form field, which leaves the page
            // read-only.
            ibAdd.Enabled = false;
            ibEnter.Enabled = false;
            dlInfoShipper.Enabled = false;
            tbshipperID.Enabled = false;
            tbSHORTNAME.Enabled = false;
            RadioButtonList1.Enabled = false;
            cbISPUBLIC.Enabled = false;
            txtshipperdetail.Disabled = true;
            txtloadAddress.Disabled = true;
            txtdeliveraddress.Disabled = true;
        }



        //往来客户资料
        protected void getDLInfoShipper()
        {
            // A missing or blank codename leaves the list unbound. A null DataSet is bound as an
            // empty DataTable, so the list renders no rows instead of stale ones.
            if (this.ViewState["codename"] != null && this.ViewState["codename"].ToString().Trim() != "")
            {
                DataSet da = T_ALL_DA.GetInfoShipper(this.ViewState["codename"].ToString().Trim());//查找
                dlInfoShipper.DataSource = da != null ? (object)da : new DataTable();
                dlInfoShipper.DataBind();
            }
        }
        //往来客户资料添加
        protected bool getAdd()
        {
            string ls_err = "";
            // The radio value is parsed as the integer shipper type. Only the detail text has its
            // apostrophes turned into ’. An empty error string means success, and the mode then
            // switches to "edit", so the next Enter goes through the edit branch.
            ls_err = T_ALL_DA.GetInfoShipperInsert(this.ViewState["codename"].ToString().Trim(), tbshipperID.Text.Trim(), tbSHORTNAME.Text.Trim(), int.Parse(RadioButtonList1.SelectedValue.Trim()), txtshipperdetail.Value.Trim().Replace("'", "’"), strUserID.Trim(), txtloadAddress.Value.Trim(), txtdeliveraddress.Value.Trim(), cbISPUBLIC.Checked);
            if (ls_err == "")
            {

                this.ViewState["strHandleType"] = "edit";
                return true;
            }
            else
            {
                return false;
            }
        }
        //往来客户资料修改
        protected bool getEdit()
        {
            string ls_err = "";
            // Passes the stored original shipperID from ViewState alongside the textbox code,
            // which may differ from it. Success is judged the same way as in getAdd.
            ls_err = T_ALL_DA.GetInfoShipperUpdate(this.ViewState["codename"].ToString().Trim(), tbshipperID.Text.Trim(), tbSHORTNAME.Text.Trim(), int.Parse(RadioButtonList1.SelectedValue.Trim()), txtshipperdetail.Value.Trim().Replace("'", "’"), this.ViewState["shipperID"].ToString().Trim(), strUserID.Trim(), txtloadAddress.Value.Trim(), txtdeliveraddress.Value.Trim(), cbISPUBLIC.Checked);
            if (ls_err == "")
            {

                this.ViewState["strHandleType"] = "edit";
                return true;
            }
            else
            {
                return false;
            }
        }
        //确定
        protected void btnEnter_Click(object sender, EventArgs e)
        {
            // Code and short name are required. Each failure alerts and returns before any
            // database work.
            if (tbshipperID.Text.Trim() == "")
            {
                ScriptManager.RegisterStartupScript(UpdatePanel3, this.GetType(), "unReport30", "alert('客户代码不允许为空！');", true);
                return;
            }
            if (tbSHORTNAME.Text.Trim() == "")
            {
                ScriptManager.RegisterStartupScript(UpdatePanel3, this.GetType(), "unReport30", "alert('客户简称不允许为空！');", true);
                return;
            }
            bool saved = false;
            DataSet dsCheck = new DataSet();
            strHandleType = this.ViewState["strHandleType"].ToString().Trim();
            // In add mode, a non-empty column in the first returned row means the code or short
            // name already exists in any record.
            if (strHandleType.Equals("add"))
            {
                dsCheck = T_ALL_DA.GetInfoShipperSQL(" and shipperID='" + SqlValue(tbshipperID.Text.Trim()) + "'");
                if (dsCheck != null)
                {
                    if (dsCheck.Tables[0].Rows[0]["shipperID"].ToString().Trim() != "")
                    {
                        ScriptManager.RegisterStartupScript(UpdatePanel3, this.GetType(), "unReport30", "alert('客户代码重复，请重新填写！');", true);
                        return;
                    }
                }

                dsCheck = T_ALL_DA.GetInfoShipperSQL(" and SHORTNAME='" + SqlValue(tbSHORTNAME.Text.Trim()) + "'");
                if (dsCheck != null)
                {
                    if (dsCheck.Tables[0].Rows[0]["SHORTNAME"].ToString().Trim() != "")
                    {
                        ScriptManager.RegisterStartupScript(UpdatePanel3, this.GetType(), "unReport30", "alert('客户简称重复，请重新填写！');", true);
                        return;
                    }
                }

                saved = getAdd();
            }
            else if (strHandleType.Equals("edit"))
            {
                // In edit mode the same two checks skip rows whose codename equals the current
                // client's.
                dsCheck = T_ALL_DA.GetInfoShipperSQL(" and shipperID='" + SqlValue(tbshipperID.Text.Trim()) + "' and codename<>'" + SqlValue(this.ViewState["codename"].ToString().Trim()) + "'");
                if (dsCheck != null)
                {
                    if (dsCheck.Tables[0].Rows[0]["shipperID"].ToString().Trim() != "")
                    {
                        ScriptManager.RegisterStartupScript(UpdatePanel3, this.GetType(), "unReport30", "alert('客户代码重复，请重新填写！');", true);
                        return;
                    }
                }

                dsCheck = T_ALL_DA.GetInfoShipperSQL(" and SHORTNAME='" + SqlValue(tbSHORTNAME.Text.Trim()) + "' and codename<>'" + SqlValue(this.ViewState["codename"].ToString().Trim()) + "'");
                if (dsCheck != null)
                {
                    if (dsCheck.Tables[0].Rows[0]["SHORTNAME"].ToString().Trim() != "")
                    {
                        ScriptManager.RegisterStartupScript(UpdatePanel3, this.GetType(), "unReport30", "alert('客户简称重复，请重新填写！');", true);
                        return;
                    }
                }
                saved = getEdit();
            }
            // On success the form is hidden, Add is re-enabled and the list is rebound. On failure
            // the form stays open with the user's input.
            if (saved)
            {
                Panel1.Visible = false;
                ibAdd.Enabled = true;
                ibEnter.Enabled = false;
                this.getDLInfoShipper();
            }
            else
            {
                ScriptManager.RegisterStartupScript(UpdatePanel3, this.GetType(), "unReport31", "alert('出错，请重新填写！');", true);
                return;
            }
        }
        //新增
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // Opens an empty form in "add" mode with the first shipper type selected and ISPUBLIC
            // unchecked.
            Panel1.Visible = true;
            ibAdd.Enabled = false;
            ibEnter.Enabled = true;
            this.ViewState["strHandleType"] = "add";
            tbshipperID.Text = "";
            tbSHORTNAME.Text = "";
            txtshipperdetail.Value = "";
            RadioButtonList1.SelectedIndex = 0;
            cbISPUBLIC.Checked = false;
            txtloadAddress.Value = "";
            txtdeliveraddress.Value = "";
        }

        protected void ibFresh_Click(object sender, ImageClickEventArgs e)
        {
            // Closes the form without saving and reloads the list. The mode in ViewState is left
            // unchanged.
            Panel1.Visible = false;
            ibAdd.Enabled = true;
            ibEnter.Enabled = false;
            this.getDLInfoShipper();
        }
        #region 判断是否是整数
        /// <summary>
        /// Returns true only when int.Parse succeeds: "12" gives true, while "1.5", "" or null give
        /// false because the exception is caught.
        /// </summary>
        public bool IsNumeric(string s) //整数
        {
            bool i = true;
            try
            {
                int d = int.Parse(s);
            }
            catch
            {
                i = false;
            }
            return i;
        }
        #endregion

        //往来客户资料编辑,删除
        protected void dlInfoShipper_ItemCommand(object source, DataListCommandEventArgs e)
        {

            // DataKeys holds the row's shipperID. A non-empty message from the delete is shown as
            // an alert, and the list is then not rebound.
            if (e.CommandName == "ibDel")
            {
                string shipperID = dlInfoShipper.DataKeys[e.Item.ItemIndex].ToString().Trim();
                string strError = T_ALL_DA.GetInfoShipperDel(shipperID, strUserID.Trim());
                if (strError != "")
                {
                    ScriptManager.RegisterStartupScript(UpdatePanel3, this.GetType(), "unReport50", "alert('" + strError + "');", true);
                    return;
                }
                this.getDLInfoShipper();
            }
            if (e.CommandName == "ibEdit")
            {
                string shipperID = dlInfoShipper.DataKeys[e.Item.ItemIndex].ToString().Trim();
                // Keeps the original key so that getEdit can update this record even if the code
                // textbox is changed.
                this.ViewState["shipperID"] = shipperID;
                DataSet dsCheck = T_ALL_DA.GetInfoShipperSQL(" and shipperID='" + SqlValue(shipperID) + "'");
                if (dsCheck != null)
                {
                    if (dsCheck.Tables[0].Rows[0]["shipperID"].ToString().Trim() != "")
                    {
                        Panel1.Visible = true;
                        ibAdd.Enabled = false;
                        ibEnter.Enabled = true;
                        this.ViewState["strHandleType"] = "edit";
                        tbshipperID.Text = dsCheck.Tables[0].Rows[0]["shipperID"].ToString().Trim();
                        tbSHORTNAME.Text = dsCheck.Tables[0].Rows[0]["SHORTNAME"].ToString().Trim();
                        txtshipperdetail.Value = dsCheck.Tables[0].Rows[0]["shipperdetail"].ToString().Trim();
                        // shippertype is stored from 1 while the list index starts at 0, so type 2
                        // selects index 1.
                        RadioButtonList1.SelectedIndex = int.Parse(dsCheck.Tables[0].Rows[0]["shippertype"].ToString().Trim()) - 1;
                        // The ISPUBLIC text is parsed with bool.Parse, so it must read "True" or
                        // "False".
                        cbISPUBLIC.Checked = bool.Parse(dsCheck.Tables[0].Rows[0]["ISPUBLIC"].ToString().Trim());
                        txtloadAddress.Value = dsCheck.Tables[0].Rows[0]["LOADADDRESS"].ToString().Trim();
                        txtdeliveraddress.Value = dsCheck.Tables[0].Rows[0]["DELIVERADDRESS"].ToString().Trim();
                    }
                }
                this.getDLInfoShipper();
            }
        }
    }
}
