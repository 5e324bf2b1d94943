/*
 * Backs a page that adds, edits and deletes one contact of a trading unit, keyed by a generated
 * GID and tied to its parent by LINKID. On the first request Page_Load copies the handle, id and
 * LINKID query values into ViewState. It then either blanks the form for a new contact, or loads
 * the row from info_client_contact and applies the user's visible and operate ranges, disabling
 * the form when the range lookup finds nothing. Later postbacks rely only on that ViewState: the
 * save button sends the form to getAdd or getEdit by the stored handle type, and delete removes
 * the record by its GID. Phone, fax and mobile numbers are stored as dash-joined strings and split
 * back into separate boxes on load.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using System.Data;

namespace CalbeRo.Shipping
{
    public partial class ExchangesUnitContact : System.Web.UI.Page
    {

        /// <summary>
        /// Filled from the session on every request, postbacks included, so the button handlers can
        /// pass the current user to the data layer.
        /// </summary>
        public string strUserID;
        //定义操作标志
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;
        public string gvid = string.Empty;
        /// <summary>
        /// These data-access objects are created fresh for each page request; T_ALL_DA does every
        /// read and write of info_client_contact here, and RangeDA supplies the permission ranges.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();//数据库
        MoneyConvert MoneyConvert = new MoneyConvert();
        Models.TopSeaeEntity TopSeaeEntity = new Models.TopSeaeEntity();
        SeaExportInfoDA SeaExportInfoDA = new SeaExportInfoDA();
        RangeDA RangeDA = new RangeDA();
        //加载Page事件
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check runs before the IsPostBack test, so every postback also needs a
            // logged-in user.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID.Trim();
            }
            else
            {
                // Server.Transfer hands the request to the error page. The return keeps the rest
                // of Page_Load from running if control ever comes back.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            //初始化查询的T_ALL表数据
            if (!IsPostBack)
            {
                // Only the first request with a handle query value loads anything. The button
                // handlers later read the ViewState keys set here, so the page must first be
                // opened this way.
                if (Request.QueryString["handle"] != null)
                {
                    // The strHandleType field is reset on every request, so the handle type is
                    // kept in ViewState to survive postbacks. btnEnter_Click reads it back from
                    // there.
                    this.ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    strHandleType = this.ViewState["strHandleType"].ToString().Trim();

                    //将GID号存入ViewState
                    if (Request.QueryString["id"] != null)
                    {
                        // GID is the contact row key used by load, update and delete. For "add" it
                        // is replaced below by a new value.
                        this.ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = this.ViewState["GID"].ToString().Trim();
                    }

                    if (Request.QueryString["LINKID"] != null)
                    {
                        // LINKID is passed to insert, update and the range lookups. Those later
                        // steps read it from ViewState, not from the query string.
                        this.ViewState["LINKID"] = Request.QueryString["LINKID"].ToString();
                    }

                    //加载页面下拉菜单,修改部分修改数据
                    switch (strHandleType)
                    {
                        case "add":
                            // A new key is made before the first save, so getAdd inserts the row
                            // under the GID shown in hdGid.
                            this.ViewState["GID"] = getBSNO();//提取GID的32位号码
                            hdGid.Value = this.ViewState["GID"].ToString().Trim();
                            cbISSTOP.Checked = false;
                            cbISFINANCIALSTAFF.Checked = false;
                            cbISOPERATOR.Checked = false;
                            cbISSALEMAN.Checked = false;
                            cbISOTHER.Checked = false;
                            tbSHOWNAME.Text = "";
                            tbADDR.Text = "";
                            tbEMAIL.Text = "";
                            // The first box of each number is prefilled with "86", matching the
                            // default used when a stored number is split on load.
                            tbTEL1.Text = "86";
                            tbTEL2.Text = "";
                            tbTEL.Text = "";
                            tbFAX1.Text = "86";
                            tbFAX2.Text = "";
                            tbFAX.Text = "";
                            tbMOBILE1.Text = "86";
                            tbMOBILE.Text = "";
                            tbREMARK.Text = "";
                            break;

                        case "edit":
                            // Apostrophes in the GID are doubled so the value stays inside the SQL
                            // string literal. Only non-deleted rows are read, and the first row of
                            // the first table is used for the whole form.
                            DataSet ds = T_ALL_DA.GetAllSQL(" select * from info_client_contact where ISDELETED=0 and GID='" + this.ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");//提取T_ALL表数据
                            if (ds == null)
                            { return; }

                            //填充编辑区的数据
                            if (ds.Tables[0].Rows[0]["ISSTOP"].ToString().Trim() == "True")
                            {
                                cbISSTOP.Checked = true;
                            }
                            else
                            {
                                cbISSTOP.Checked = false;
                            }

                            // This test and the other flag tests compare with the text "True", the
                            // string form of a true boolean. Any other value, DBNull included,
                            // leaves the box unchecked.
                            if (ds.Tables[0].Rows[0]["ISFINANCIALSTAFF"].ToString().Trim() == "True")
                            {
                                cbISFINANCIALSTAFF.Checked = true;
                            }
                            else
                            {
                                cbISFINANCIALSTAFF.Checked = false;
                            }

                            if (ds.Tables[0].Rows[0]["ISOPERATOR"].ToString().Trim() == "True")
                            {
                                cbISOPERATOR.Checked = true;
                            }
                            else
                            {
                                cbISOPERATOR.Checked = false;
                            }

                            if (ds.Tables[0].Rows[0]["ISSALEMAN"].ToString().Trim() == "True")
                            {
                                cbISSALEMAN.Checked = true;
                            }
                            else
                            {
                                cbISSALEMAN.Checked = false;
                            }

                            if (ds.Tables[0].Rows[0]["ISOTHER"].ToString().Trim() == "True")
                            {
                                cbISOTHER.Checked = true;
                            }
                            else
                            {
                                cbISOTHER.Checked = false;
                            }
                            // Text columns are trimmed when copied into the boxes, so the next
                            // save writes them back without trailing padding.
                            tbSHOWNAME.Text = ds.Tables[0].Rows[0]["SHOWNAME"].ToString().Trim();
                            tbADDR.Text = ds.Tables[0].Rows[0]["ADDR"].ToString().Trim();
                            tbEMAIL.Text = ds.Tables[0].Rows[0]["EMAIL"].ToString().Trim();


                            // IndexOf gives the position of the first dash, or -1 when there is
                            // none. Only a value that starts with a dash takes the else branch.
                            int dd = ds.Tables[0].Rows[0]["TEL"].ToString().Trim().IndexOf("-");
                            string[] ss;

                            if (dd != 0) //有"-"即拆分
                            {
                                // RemoveEmptyEntries drops empty parts. For "86-21-5555" the parts
                                // are "86", "21" and "5555", which go to tbTEL1, tbTEL2 and tbTEL.
                                // "86-21" leaves tbTEL blank, and "86--5555" gives two parts, so
                                // "5555" lands in tbTEL2. The loop runs once per part after the
                                // first and writes the same values each pass. A one-part value
                                // skips the loop, and the boxes keep their markup values.
                                ss = ds.Tables[0].Rows[0]["TEL"].ToString().Trim().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                                //填充到页面
                                for (int i = 1; i < ss.Length; i++)
                                {
                                    if (ss[i].Trim() == "" && i == 0)
                                    { tbTEL1.Text = "86"; }
                                    else
                                    { tbTEL1.Text = ss[0].Trim(); }
                                    if (ss[i].Trim() == "" && i == 1)
                                    { tbTEL2.Text = ""; }
                                    else
                                    { tbTEL2.Text = ss[1].Trim(); }
                                    if (ss[i].Trim() == "" && i == 2)
                                    { tbTEL.Text = ""; }
                                    else
                                    { tbTEL.Text = ss.Length > 2 ? ss[2].Trim() : ""; }
                                }
                            }
                            else //无"-"即填充到页面第1个
                            {
                                // Reached when the stored number starts with a dash. The three
                                // boxes are reset to the same defaults used for a new contact.
                                tbTEL1.Text = "86";
                                tbTEL2.Text = "";
                                tbTEL.Text = "";
                            }


                            //FAX
                            int ad = ds.Tables[0].Rows[0]["FAX"].ToString().Trim().IndexOf("-");
                            string[] sa;

                            if (ad != 0) //有"-"即拆分
                            {
                                // Fax uses the same three-part split as the phone number above,
                                // with the same effect when parts are empty or missing.
                                sa = ds.Tables[0].Rows[0]["FAX"].ToString().Trim().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                                //填充到页面
                                for (int i = 1; i < sa.Length; i++)
                                {
                                    if (sa[i].Trim() == "" && i == 0)
                                    { tbFAX1.Text = "86"; }
                                    else
                                    { tbFAX1.Text = sa[0].Trim(); }
                                    if (sa[i].Trim() == "" && i == 1)
                                    { tbFAX2.Text = ""; }
                                    else
                                    { tbFAX2.Text = sa[1].Trim(); }
                                    if (sa[i].Trim() == "" && i == 2)
                                    { tbFAX.Text = ""; }
                                    else
                                    { tbFAX.Text = sa.Length > 2 ? sa[2].Trim() : ""; }
                                }
                            }
                            else //无"-"即填充到页面第1个
                            {
                                tbFAX1.Text = "86";
                                tbFAX2.Text = "";
                                tbFAX.Text = "";
                            }

                            //MOBILE
                            int af = ds.Tables[0].Rows[0]["MOBILE"].ToString().Trim().IndexOf("-");
                            string[] sf;

                            if (af != 0) //有"-"即拆分
                            {
                                // Mobile has only two boxes. "86-1234" splits into "86" for
                                // tbMOBILE1 and "1234" for tbMOBILE. Any part after the second is
                                // ignored.
                                sf = ds.Tables[0].Rows[0]["MOBILE"].ToString().Trim().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                                //填充到页面
                                for (int i = 1; i < sf.Length; i++)
                                {
                                    if (sf[i].Trim() == "" && i == 0)
                                    { tbMOBILE1.Text = "86"; }
                                    else
                                    { tbMOBILE1.Text = sf[0].Trim(); }
                                    if (sf[i].Trim() == "" && i == 1)
                                    { tbMOBILE.Text = ""; }
                                    else
                                    { tbMOBILE.Text = sf[1].Trim(); }
                                }
                            }
                            else //无"-"即填充到页面第1个
                            {
                                tbMOBILE1.Text = "86";                                
                                tbMOBILE.Text = "";
                            }

                            // The remark is loaded last, and the permission check below then
                            // decides whether any of these loaded fields may be changed.
                            tbREMARK.Text = ds.Tables[0].Rows[0]["REMARK"].ToString().Trim();


                            #region 可读写权限控制

                            // Both ranges are looked up for the current user under the
                            // "modExchangesUnit" key and compared as trimmed text codes.
                            string visibleRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modExchangesUnit");
                            string operateRange = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modExchangesUnit");
                            string ul = "";
                            // This range only turns the add button on. The other controls keep
                            // whatever state the markup gives them.
                            if (visibleRange.Trim().Equals("4"))//【所有】数据可看
                            {
                                ibAdd.Enabled = true;
                            }
                            else if (visibleRange.Trim().Equals("1"))//【本公司】数据可看
                            {
                                if (operateRange.Trim().Equals("1"))//【本公司】数据可编辑
                                {
                                    // GetUnitCompany is asked about the user and this contact's
                                    // LINKID. An empty answer is taken as no match, and getEnabled
                                    // locks the form. This line expects LINKID to have been in the
                                    // query string.
                                    ul = RangeDA.GetUnitCompany(strUserID.Trim(), this.ViewState["LINKID"].ToString().Trim());
                                    if (ul == "")
                                    {
                                        getEnabled();
                                    }
                                }
                                else if (operateRange.Trim().Equals("3"))//【本人】数据可编辑
                                {
                                    // The same check as above, using GetUnitPerson, for the
                                    // operate range marked as the user's own data.
                                    ul = RangeDA.GetUnitPerson(strUserID.Trim(), this.ViewState["LINKID"].ToString().Trim());
                                    if (ul == "")
                                    {
                                        getEnabled();
                                    }
                                }
                            }
                            else if (visibleRange.Trim().Equals("3"))//【本人】数据可看
                            {
                                if (operateRange.Trim().Equals("3"))//【本人】数据可编辑
                                {
                                    ul = RangeDA.GetUnitPerson(strUserID.Trim(), this.ViewState["LINKID"].ToString().Trim());
                                    if (ul == "")
                                    {
                                        getEnabled();
                                    }
                                }
                                else if (operateRange.Trim().Equals("4"))//【所有】数据可编辑
                                {
                                    // This combination locks the form without any lookup.
                                    getEnabled();
                                }
                            }
                            #endregion
                            // Range combinations not handled above fall through and leave every
                            // control as the markup set it.
                            break;
                    }
                }
            }
        }

        #region 函数
        //编辑修改权限，指定页面控件不可用
        protected void getEnabled()
        {
            // Turns off the three buttons and every input except tbCODENAME. Enabled is kept in
            // control state across postbacks, so the form stays locked until a handler turns the
            // buttons back on.
            ibAdd.Enabled = false;
            ibEnter.Enabled = false;
            ibDel.Enabled = false;
            cbISSTOP.Enabled = false;
            cbISFINANCIALSTAFF.Enabled = false;
            cbISOPERATOR.Enabled = false;
            cbISSALEMAN.Enabled = false;
            cbISOTHER.Enabled = false;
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
        }


        #region 获取GID的32位的号码
        /// <summary>
        /// A GUID string has 32 hex digits plus four dashes. Removing the dashes and adding "Clie"
        /// gives a 36-character key that starts with "Clie".
        /// </summary>
        protected string getBSNO()
        {
            string strResult = System.Guid.NewGuid().ToString();
            strResult = strResult.Replace("-", "");
            strResult = "Clie" + strResult;
            return strResult;
        }
        #endregion
        #region  执行添加联系人
        /// <summary>
        /// The number boxes are joined with dashes in the format Page_Load splits. For example,
        /// "86", "21" and "5555" become "86-21-5555", and a blank middle box gives "86--5555". GID
        /// is passed before LINKID here, the reverse of the order used for the update call. The
        /// trailing arguments are fixed blanks, false values and zeros. An empty return string
        /// means success, and any other text means failure.
        /// </summary>
        protected bool getAdd()
        {
            string strResult = "";
            strResult = T_ALL_DA.GetInfoClientInsertContact(this.ViewState["GID"].ToString().Trim(),
                this.ViewState["LINKID"].ToString().Trim(),
                cbISSTOP.Checked,
                cbISFINANCIALSTAFF.Checked,
                cbISOPERATOR.Checked,
                cbISSALEMAN.Checked,
                cbISOTHER.Checked,
                tbCODENAME.Text,
                tbSHOWNAME.Text,
                tbTEL1.Text + "-" + tbTEL2.Text + "-" + tbTEL.Text,
                tbFAX1.Text + "-" + tbFAX2.Text + "-" + tbFAX.Text,
                tbMOBILE1.Text.Trim() + "-" + tbMOBILE.Text.Trim(),
                tbADDR.Text,
                tbEMAIL.Text,//邮箱
                tbREMARK.Text,
                strUserID.Trim(),
                //权限分配
                "",
                "",
                "",
                "",
                "",
                false,
                false,
                false,
                0,
                0,
                0,
                "",
                "",
                "",
                "",
                "",
                ""
                );

            if (strResult == "")
            {
                // After the insert succeeds, the stored handle becomes "edit". A second save then
                // updates the same GID instead of inserting it again.
                this.ViewState["strHandleType"] = "edit";
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        #region  执行修改联系人
        /// <summary>
        /// Sends the same fields as getAdd, joined the same way, to the update call keyed by LINKID
        /// and GID. An empty result counts as success. The handle type is left as it is.
        /// </summary>
        protected bool getEdit()
        {
            string strResult = "";//返回值

            strResult = T_ALL_DA.GetInfoClientUpdateContact(this.ViewState["LINKID"].ToString().Trim(),
                 this.ViewState["GID"].ToString().Trim(),
                 cbISSTOP.Checked,
                cbISFINANCIALSTAFF.Checked,
                cbISOPERATOR.Checked,
                cbISSALEMAN.Checked,
                cbISOTHER.Checked,
                tbCODENAME.Text,
                tbSHOWNAME.Text,
                tbTEL1.Text + "-" + tbTEL2.Text + "-" + tbTEL.Text,
                tbFAX1.Text + "-" + tbFAX2.Text + "-" + tbFAX.Text,
                 tbMOBILE1.Text.Trim() + "-" + tbMOBILE.Text.Trim(),
                tbADDR.Text,
                tbEMAIL.Text,//邮箱
                tbREMARK.Text,
                strUserID.Trim(),
                //权限分配
                "",
                "",
                "",
                "",
                "",
                false,
                false,
                false,
                0,
                0,
                0,
                "",
                "",
                "",
                "",
                "",
                ""
                );


            if (strResult == "")
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        #endregion
        #endregion
        #region 按钮事件
        //保存
        protected void btnEnter_Click(object sender, EventArgs e)
        {
            // At least one of the four contact-type boxes must be ticked. cbISSTOP does not count.
            // If none is ticked, only the alert is shown and nothing is saved.
            if (!cbISFINANCIALSTAFF.Checked && !cbISOPERATOR.Checked && !cbISSALEMAN.Checked && !cbISOTHER.Checked) {
                ScriptManager.RegisterStartupScript(this.UpdatePanel3, this.GetType(), "unReport30", "alert('联系人类型为必选项，也可多选！');", true);
            }else{
            bool boolResult = false;
            // The save path is chosen by the ViewState value set on first load or by btnAdd_Click.
            // If that value is neither "add" nor "edit", nothing is saved and the failure alert is
            // shown.
            strHandleType = this.ViewState["strHandleType"].ToString();
            if (strHandleType.Equals("add"))//添加新联系人
            {
                boolResult = getAdd();
            }
            else if (strHandleType.Equals("edit"))//修改已有联系人
            {
                boolResult = getEdit();
            }
            //使按钮重新编辑，并注册JS
            ibDel.Enabled = true;
            // Add and delete are turned back on whatever the save result was, including after
            // btnAdd_Click had turned delete off.
            ibAdd.Enabled = true;

                if (boolResult)
                {
                    // On success the script shows an alert, reloads the window that opened this
                    // page so its list shows the change, and goes back in history.
                    ScriptManager.RegisterStartupScript(this.UpdatePanel3, this.GetType(), "unReport30", "alert('成功提交！');window.opener.location.reload();history.back();", true);
                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.UpdatePanel3, this.GetType(), "unReport31", "alert('出错，请重新填写！');", true);
                }
        }

        }
        //新增空白页
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // Clears the form for a new contact without a round trip through the query string. The
            // next save then goes to getAdd.
            this.ViewState["strHandleType"] = "add";//设置处理类型
            // A fresh key is made here, so a record saved after this gets its own GID instead of
            // replacing the one loaded before.
            this.ViewState["GID"] = getBSNO();//提取GID的32位号码
            hdGid.Value = this.ViewState["GID"].ToString().Trim();

            cbISSTOP.Checked = false;
            cbISFINANCIALSTAFF.Checked = false;
            cbISOPERATOR.Checked = false;
            cbISSALEMAN.Checked = false;
            cbISOTHER.Checked = false;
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

            // Delete is turned off because the new GID has no stored row yet. Save is turned on
            // even if getEnabled had turned it off.
            ibDel.Enabled = false;
            ibAdd.Enabled = true;
            ibEnter.Enabled = true;
        }
        //删除
        protected void btnDel_Click(object sender, EventArgs e)
        {
            // The call deletes the contact by GID for the current user. A non-empty return is
            // shown to the user as the alert text.
            string st = T_ALL_DA.GetInfoClientContactDel(this.ViewState["GID"].ToString().Trim(), strUserID.Trim());
            if (st != "")
            {
                ScriptManager.RegisterStartupScript(this.UpdatePanel3, this.GetType(), "unReport50", "alert('" + st + "');", true);
            }
            else
            {
                // Success shows the alert, reloads the opener window and goes back in history. The
                // server-side steps below still fill the form for this response.
                ScriptManager.RegisterStartupScript(this.UpdatePanel3, this.GetType(), "unReport50", "alert('删除成功！');window.opener.location.reload();history.back();", true);
                this.ViewState["strHandleType"] = "edit";//设置处理类型为“编辑”
                // After a delete, the form is refilled with the first non-deleted contact ordered
                // by CODENAME from the whole table. If the query returns null, the form keeps the
                // deleted contact's values.
                DataSet ds = T_ALL_DA.GetAllSQL("select top 1 * from info_client_contact where ISDELETED=0 order by CODENAME");
                if (ds == null)
                {
                    return;
                }
                // The flags are read the same way as in Page_Load: only the text "True" ticks a
                // box.
                if (ds.Tables[0].Rows[0]["ISSTOP"].ToString().Trim() == "True")
                {
                    cbISSTOP.Checked = true;
                }
                else
                {
                    cbISSTOP.Checked = false;
                }

                if (ds.Tables[0].Rows[0]["ISFINANCIALSTAFF"].ToString().Trim() == "True")
                {
                    cbISFINANCIALSTAFF.Checked = true;
                }
                else
                {
                    cbISFINANCIALSTAFF.Checked = false;
                }

                if (ds.Tables[0].Rows[0]["ISOPERATOR"].ToString().Trim() == "True")
                {
                    cbISOPERATOR.Checked = true;
                }
                else
                {
                    cbISOPERATOR.Checked = false;
                }

                if (ds.Tables[0].Rows[0]["ISSALEMAN"].ToString().Trim() == "True")
                {
                    cbISSALEMAN.Checked = true;
                }
                else
                {
                    cbISSALEMAN.Checked = false;
                }

                if (ds.Tables[0].Rows[0]["ISOTHER"].ToString().Trim() == "True")
                {
                    cbISOTHER.Checked = true;
                }
                else
                {
                    cbISOTHER.Checked = false;
                }
                tbSHOWNAME.Text = ds.Tables[0].Rows[0]["SHOWNAME"].ToString().Trim();
                tbADDR.Text = ds.Tables[0].Rows[0]["ADDR"].ToString().Trim();
                tbEMAIL.Text = ds.Tables[0].Rows[0]["EMAIL"].ToString().Trim();

                #region///TEL
                // The phone, fax and mobile regions below repeat the dash splitting from
                // Page_Load. For example, "86-21-5555" fills all three phone boxes, and a value
                // starting with a dash resets them to "86" and blanks.
                int d = ds.Tables[0].Rows[0]["TEL"].ToString().Trim().IndexOf("-");
                string[] s;

                if (d != 0) //有"-"即拆分
                {
                    s = ds.Tables[0].Rows[0]["TEL"].ToString().Trim().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                    //填充到页面
                    for (int i = 1; i < s.Length; i++)
                    {
                        if (s[i].Trim() == "" && i == 0)
                        { tbTEL1.Text = "86"; }
                        else
                        { tbTEL1.Text = s[0].Trim(); }
                        if (s[i].Trim() == "" && i == 1)
                        { tbTEL2.Text = ""; }
                        else
                        { tbTEL2.Text = s[1].Trim(); }
                        if (s[i].Trim() == "" && i == 2)
                        { tbTEL.Text = ""; }
                        else
                        { tbTEL.Text = s.Length > 2 ? s[2].Trim() : ""; }
                    }
                }
                else //无"-"即填充到页面第1个
                {
                    tbTEL1.Text = "86";
                    tbTEL2.Text = "";
                    tbTEL.Text = "";
                }
                #endregion
                #region///FAX
                int f = ds.Tables[0].Rows[0]["FAX"].ToString().Trim().IndexOf("-");
                string[] s2;

                if (f != 0) //有"-"即拆分
                {
                    s2 = ds.Tables[0].Rows[0]["FAX"].ToString().Trim().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                    //填充到页面
                    for (int i = 1; i < s2.Length; i++)
                    {
                        if (s2[i].Trim() == "" && i == 0)
                        { tbFAX1.Text = "86"; }
                        else
                        { tbFAX1.Text = s2[0].Trim(); }
                        if (s2[i].Trim() == "" && i == 1)
                        { tbFAX2.Text = ""; }
                        else
                        { tbFAX2.Text = s2[1].Trim(); }
                        if (s2[i].Trim() == "" && i == 2)
                        { tbFAX.Text = ""; }
                        else
                        { tbFAX.Text = s2.Length > 2 ? s2[2].Trim() : ""; }
                    }
                }
                else //无"-"即填充到页面第1个
                {
                    tbFAX1.Text = "86";
                    tbFAX2.Text = "";
                    tbFAX.Text = "";
                }
                #endregion
                #region///MOBILE
                int ddd = ds.Tables[0].Rows[0]["MOBILE"].ToString().Trim().IndexOf("-");
                string[] sss;

                if (ddd != 0) //有"-"即拆分
                {
                    sss = ds.Tables[0].Rows[0]["MOBILE"].ToString().Trim().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                    //填充到页面
                    for (int i = 1; i < sss.Length; i++)
                    {
                        if (sss[i].Trim() == "" && i == 0)
                        { tbMOBILE1.Text = "86"; }
                        else
                        { tbMOBILE1.Text = sss[0].Trim(); }
                        if (sss[i].Trim() == "" && i == 1)
                        { tbMOBILE.Text = ""; }
                        else
                        { tbMOBILE.Text = sss[1].Trim(); }
                    }
                }
                else //无"-"即填充到页面第1个
                {
                    tbMOBILE1.Text = "86";
                    tbMOBILE.Text = "";
                }
                #endregion

                tbREMARK.Text = ds.Tables[0].Rows[0]["REMARK"].ToString().Trim();




                // Both buttons are left off after a delete. Only save stays available until the
                // page is reloaded.
                ibDel.Enabled = false;
                ibAdd.Enabled = false;
            }
        }
        #endregion




        #region
        //表数值验证
        public bool IsNumeric(string s)
        {
            // int.Parse decides the result. Surrounding spaces and a leading sign are accepted, so
            // " -12 " gives true. "1.5", an empty string, null and "2147483648" (above the Int32
            // range) all throw, which is caught, so the method returns false.
            bool result = true;

            try
            {
                int i = int.Parse(s);
            }
            catch
            {
                result = false;
            }

            return result;
        }
        #endregion












    }
}
