/*
 * Runs a web form that creates, edits and deletes one client contract record tied to a parent
 * record, plus file attachments kept on disk and listed in a separate table. Page_Load requires a
 * session user. On the first request, the handle query value decides the mode. In add mode it
 * mints a new prefixed GUID key. In edit mode it loads the existing record into the inputs and,
 * depending on the user's visibility and operation ranges, may lock the form. The mode, record key
 * and link key live in ViewState so that later postbacks keep them. On each postback the hidden
 * hdEnter value picks either a save (getEnter: upload through getFU, then getAdd or getEdit) or a
 * delete (setDelAll, which also removes attachments through setDel).
 */
#region 引用命名空间
using System;
using System.Data;
using System.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;
using CalbeRo.EntityDA;
#endregion

namespace CalbeRo.Shipping
{
    public partial class ExchangesUnitContract : System.Web.UI.Page
    {
        #region 初始设置
        /// <summary>
        /// Data-access helpers are created fresh for every request. T_ALL_DA runs raw SQL lookups,
        /// InfoClientContractDA reads and writes the contract row, and RangeDA supplies the
        /// permission ranges.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        InfoClientContractDA InfoClientContractDA = new InfoClientContractDA();
        RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// strHandleType is rebuilt on every request. ViewState["strHandleType"] ("add" or "edit")
        /// is the copy that survives postbacks, and getEnter reads from it.
        /// </summary>
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;
        public string gvid = string.Empty;
        /// <summary>
        /// These are filled from the session on every load. strUserID becomes the creator and
        /// modifier of saved rows and the key for the range lookups.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 页面判断加载下拉列表
            // Server.Transfer hands the request to the error page. The return keeps the rest of
            // Page_Load from running with strUserID unset.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID.Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // The remaining session values are optional and stay null when they are absent.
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

            //当页面初次加载时
            if (!IsPostBack)
            {
                // Setup only happens on a first request that carries a handle parameter; postbacks
                // rely entirely on the ViewState written here.
                if (Request.QueryString["handle"] != null)
                {
                    this.ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    strHandleType = this.ViewState["strHandleType"].ToString().Trim();
                    if (Request.QueryString["id"] != null)
                    {
                        // id is the key of the record to show. In add mode the switch below
                        // replaces it with a new key.
                        this.ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = this.ViewState["GID"].ToString().Trim();
                    }
                    if (Request.QueryString["LINKID"] != null)
                    {
                        // LINKID ties the contract to its parent record. getAdd reads it with
                        // ToString, and so do the edit-mode range lookups, so it must be present
                        // whenever those run.
                        this.ViewState["LINKID"] = Request.QueryString["LINKID"].ToString();
                    }
                    switch (strHandleType)
                    {
                        case "add"://添加
                            #region
                            // The new key is "Cont" followed by the 32 hex digits of a new GUID.
                            // It is copied to hdGid so that client script sees the same key.
                            this.ViewState["GID"] = getBSNO("Cont");
                            hdGid.Value = this.ViewState["GID"].ToString().Trim();
                            tbCONTRACTNO.Value = "";
                            tbCHIEF.Value = "";
                            tbSIGNINGDATE.Value = "";
                            tbSTARTDATE.Value = "";
                            tbCANCELDATE.Value = "";
                            tbREMARK.Value = "";
                            hd_comboSubcompany.Value = "";
                            hd_comboDept.Value = "";
                            #endregion
                            break;
                        case "edit"://查看,编辑
                            #region
                            InfoClientContractEntity m = new InfoClientContractEntity();
                            // If no record matches the key, the early return also skips the Enter
                            // handling and the combo-init script below.
                            m = InfoClientContractDA.GetModel(this.ViewState["GID"].ToString().Trim());
                            if (m == null)
                                return;
                            tbCONTRACTNO.Value = m.CONTRACTNO.ToString().Trim();
                            tbCHIEF.Value = m.CHIEF.ToString().Trim();
                            // An empty date is stored as DateTime.MinValue, which prints as
                            // "0001-1-1 0:00:00" in the string form this compares against, and it
                            // is shown as empty. A midnight value loses its " 0:00:00" suffix and
                            // keeps only the date part, while a value with another time of day
                            // keeps its time.
                            tbSIGNINGDATE.Value = m.SIGNINGDATE.ToString().Trim() == "0001-1-1 0:00:00" ? "" : m.SIGNINGDATE.ToString().Trim().Replace(" 0:00:00", "");
                            tbSTARTDATE.Value = m.STARTDATE.ToString().Trim() == "0001-1-1 0:00:00" ? "" : m.STARTDATE.ToString().Trim().Replace(" 0:00:00", "");
                            tbCANCELDATE.Value = m.CANCELDATE.ToString().Trim() == "0001-1-1 0:00:00" ? "" : m.CANCELDATE.ToString().Trim().Replace(" 0:00:00", "");
                            tbREMARK.Value = m.REMARK.ToString().Trim();
                            // The stored company and department ids are turned back into display
                            // names for the hidden combo fields. This reverses the name-to-id
                            // lookups in getAdd and getEdit.
                            hd_comboSubcompany.Value = T_ALL_DA.GetStrSQL("CORPNAME", "select top 1 [NAME] as CORPNAME from [company] where gid='" + m.CORPID.ToString().Trim() + "'");
                            hd_comboDept.Value = T_ALL_DA.GetStrSQL("DEPTNAME", "select top 1 [DEPTNAME] from [sys_dept] where gid='" + m.DEPTGID.ToString().Trim() + "'");
                            #region 按钮是否能进行操作判断
                            // The ranges for module "modExchangesUnit" are compared as strings.
                            // VISIBLE "4" enables Add. VISIBLE "1" with OPCERATE "1" or "3", or
                            // VISIBLE "3" with OPCERATE "3", locks the form when the range lookup
                            // for LINKID returns an empty string. VISIBLE "3" with OPCERATE "4"
                            // always locks it. Every other combination leaves the form editable.
                            string VISIBLE = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modExchangesUnit");
                            string OPCERATE = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modExchangesUnit");
                            // This local variable hides the page field of the same name, so the
                            // range results never leave this branch.
                            string sSQL = "";
                            if (VISIBLE.Trim().Equals("4"))
                            {
                                ibAdd.Enabled = true;
                            }
                            else if (VISIBLE.Trim().Equals("1"))
                            {
                                if (OPCERATE.Trim().Equals("1"))
                                {
                                    sSQL = RangeDA.GetUnitCompany(strUserID.Trim(), this.ViewState["LINKID"].ToString().Trim());
                                    if (sSQL == "")
                                    {
                                        getEnabled();
                                    }
                                }
                                else if (OPCERATE.Trim().Equals("3"))
                                {
                                    sSQL = RangeDA.GetUnitPerson(strUserID.Trim(), this.ViewState["LINKID"].ToString().Trim());
                                    if (sSQL == "")
                                    {
                                        getEnabled();
                                    }
                                }
                            }
                            else if (VISIBLE.Trim().Equals("3"))
                            {
                                if (OPCERATE.Trim().Equals("3"))
                                {
                                    sSQL = RangeDA.GetUnitPerson(strUserID.Trim(), this.ViewState["LINKID"].ToString().Trim());
                                    if (sSQL == "")
                                    {
                                        getEnabled();
                                    }
                                }
                                else if (OPCERATE.Trim().Equals("4"))
                                {
                                    getEnabled();
                                }
                            }
                            #endregion
                            #endregion
                            break;
                        default:
                            break;
                    }

                }
            }
            #endregion

            #region 点击enter触发事件
            // Once getEnabled has stored READONLY in ViewState, hdEnter is ignored for the rest of
            // the page's life, which blocks both save and delete. Otherwise "0" saves, "1" deletes
            // and any other value does nothing. Both handlers clear hdEnter so that a later
            // postback does not repeat the action.
            if (this.ViewState["READONLY"] == null)
            {
                if (hdEnter.Value == "0")
                {
                    getEnter();
                }
                else if (hdEnter.Value == "1")
                {
                    setDelAll();
                }
            }
            #endregion


            #region 加载公司，部门下拉列表
            // This script is registered on every request, including postbacks, so the company and
            // department combos are rebuilt from the hidden fields after each round trip.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key", "<script>initComboSubcompany();initComboDept();</script>");
            #endregion
        }

        #region GetEnabled为disabled
        /// <summary>
        /// Puts the form into read-only mode. hdEnabled "1" exposes the state to client script, and
        /// the READONLY flag in ViewState makes Page_Load skip the save and delete handlers on
        /// later postbacks.
        /// </summary>
        protected void getEnabled()
        {
            hdEnabled.Value = "1";
            this.ViewState["READONLY"] = "1";
            ibAdd.Enabled = false;
            divEnter.Disabled = true;
            iDel.Disabled = true;
            tbCONTRACTNO.Disabled = true;
            tbCHIEF.Disabled = true;
            tbSIGNINGDATE.Disabled = true;
            tbSTARTDATE.Disabled = true;
            tbCANCELDATE.Disabled = true;
            tbREMARK.Disabled = true;
            FileUpload1.Enabled = false;
            btFU1.Disabled = true;
            imgDel.Disabled = true;
            mygrid_container_log.Disabled = true;
        }
        #endregion

        #region 自动生产编号
        /// <summary>
        /// Builds a key from the prefix and a GUID with its dashes removed. For example, "Cont" or
        /// "CUrl" gives a 36-character key. Uniqueness comes from the GUID, not from any sequence.
        /// </summary>
        protected string getBSNO(string sGID)
        {
            string isGid = System.Guid.NewGuid().ToString();
            isGid = isGid.Replace("-", "");
            isGid = sGID + isGid;
            return isGid;
        }
        #endregion

        /// <summary>
        /// Builds a new contract from ViewState and the inputs and inserts it. An empty date field
        /// is stored as 0001-01-01, which the edit load turns back into an empty box. A non-empty
        /// value that DateTime.Parse cannot read throws instead of returning false.
        /// </summary>
        protected bool getAdd()
        {
            InfoClientContractEntity model = new InfoClientContractEntity();
            model.GID = this.ViewState["GID"].ToString().Trim();
            model.CREATEUSER = strUserID;
            model.MODIFIEDUSER = strUserID;
            model.LINKID = this.ViewState["LINKID"].ToString().Trim();
            model.CONTRACTNO = tbCONTRACTNO.Value.Trim();
            model.SIGNINGDATE = tbSIGNINGDATE.Value.Trim() == "" ? DateTime.Parse("0001-01-01") : DateTime.Parse(tbSIGNINGDATE.Value.Trim());
            model.STARTDATE = tbSTARTDATE.Value.Trim() == "" ? DateTime.Parse("0001-01-01") : DateTime.Parse(tbSTARTDATE.Value.Trim());
            model.CANCELDATE = tbCANCELDATE.Value.Trim() == "" ? DateTime.Parse("0001-01-01") : DateTime.Parse(tbCANCELDATE.Value.Trim());
            model.CHIEF = tbCHIEF.Value.Trim();
            model.REMARK = tbREMARK.Value.Trim();
            // The hidden combo fields hold names, which are resolved to ids with quotes doubled.
            // The department is searched only under the resolved company through LINKID, so the
            // same department name in two companies picks the chosen company's one.
            string CORPID = T_ALL_DA.GetStrSQL("gid", "select top 1 gid from [company] where [NAME]='" + hd_comboSubcompany.Value.Trim().Replace("'", "''") + "'");
            string DEPTID = T_ALL_DA.GetStrSQL("gid", "select top 1 gid from [sys_dept] where [DEPTNAME]='" + hd_comboDept.Value.Trim().Replace("'", "''") + "' and LINKID='" + CORPID.Trim() + "'");
            model.CORPID = CORPID;
            model.DEPTGID = DEPTID;
            // Only exactly one affected row counts as success. Switching the mode to edit makes
            // the next save update this row instead of inserting it again.
            int resNum = InfoClientContractDA.Add(model);
            if (resNum == 1)
            {
                this.ViewState["strHandleType"] = "edit";
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Mirrors getAdd but leaves CREATEUSER and LINKID unset and updates the row by GID. It
        /// follows the same date and name-lookup rules and likewise succeeds only when exactly one
        /// row changes.
        /// </summary>
        protected bool getEdit()
        {
            InfoClientContractEntity model = new InfoClientContractEntity();
            model.GID = this.ViewState["GID"].ToString().Trim();
            model.MODIFIEDUSER = strUserID;
            model.CONTRACTNO = tbCONTRACTNO.Value.Trim();
            model.SIGNINGDATE = tbSIGNINGDATE.Value.Trim() == "" ? DateTime.Parse("0001-01-01") : DateTime.Parse(tbSIGNINGDATE.Value.Trim());
            model.STARTDATE = tbSTARTDATE.Value.Trim() == "" ? DateTime.Parse("0001-01-01") : DateTime.Parse(tbSTARTDATE.Value.Trim());
            model.CANCELDATE = tbCANCELDATE.Value.Trim() == "" ? DateTime.Parse("0001-01-01") : DateTime.Parse(tbCANCELDATE.Value.Trim());
            model.CHIEF = tbCHIEF.Value.Trim();
            model.REMARK = tbREMARK.Value.Trim();
            string CORPID = T_ALL_DA.GetStrSQL("gid", "select top 1 gid from [company] where [NAME]='" + hd_comboSubcompany.Value.Trim().Replace("'", "''") + "'");
            string DEPTID = T_ALL_DA.GetStrSQL("gid", "select top 1 gid from [sys_dept] where [DEPTNAME]='" + hd_comboDept.Value.Trim().Replace("'", "''") + "' and LINKID='" + CORPID.Trim() + "'");
            model.CORPID = CORPID;
            model.DEPTGID = DEPTID;
            int resNum = InfoClientContractDA.Update(model);
            if (resNum == 1)
            {

                return true;
            }
            else
            {
                return false;
            }
        }

        #region 按下Enter触发事件
        /// <summary>
        /// The upload runs first, and any error message it returns stops the save. A new attachment
        /// is therefore written and indexed under the current GID before the contract row is added
        /// or updated.
        /// </summary>
        protected void getEnter()
        {
            string strError = "";
            strError = getFU();
            if (strError.Trim() != "")
            {
                // The error text is placed directly inside the alert script.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>alert('" + strError.Trim() + "');</script>");
            }
            else
            {
                bool isExit = false;
                strHandleType = this.ViewState["strHandleType"].ToString();
                if (strHandleType.Equals("add"))
                {
                    isExit = getAdd();
                }
                else if (strHandleType.Equals("edit"))
                {
                    isExit = getEdit();
                }
                // Delete and Add are re-enabled and hdEnter is cleared whatever the outcome of the
                // save.
                iDel.Disabled = false;
                ibAdd.Enabled = true;
                hdEnter.Value = "";
                if (isExit)
                {
                    
                    this.ViewState["strHandleType"] = "edit";
                    // The parent page is told the key and the "edit" mode so it can reload to this
                    // record.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>reloadParent('" + this.ViewState["GID"].ToString().Trim() + "','" + this.ViewState["strHandleType"].ToString().Trim() + "');</script>");
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('出错，请重新填写！');</script>");
                }

            }
        }
        #endregion

        #region
        /// <summary>
        /// Resets the form to add mode with a fresh key, the same as the add branch of Page_Load.
        /// Delete stays disabled because nothing has been saved under the new key yet.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            this.ViewState["strHandleType"] = "add";
            this.ViewState["GID"] = getBSNO("Cont");
            hdGid.Value = this.ViewState["GID"].ToString().Trim();
            tbCONTRACTNO.Value = "";
            tbCHIEF.Value = "";
            tbSIGNINGDATE.Value = "";
            tbSTARTDATE.Value = "";
            tbCANCELDATE.Value = "";
            tbREMARK.Value = "";
            hd_comboSubcompany.Value = "";
            hd_comboDept.Value = "";
            iDel.Disabled = true;
            ibAdd.Enabled = true;
            divEnter.Disabled = false;

        }
        #endregion


        /// <summary>
        /// Deletes the contract by GID, and only when exactly one row goes does it remove its
        /// attachments, alert, and reload the opener. It then resets to add mode with a new key
        /// and, unlike btnAdd_Click, leaves Add disabled.
        /// </summary>
        protected void setDelAll()
        {
            hdEnter.Value = "";
            int resNum = InfoClientContractDA.Delete(this.ViewState["GID"].ToString().Trim());
            if (resNum == 1)
            {
                setDel(this.ViewState["GID"].ToString().Trim());
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('删除成功！');window.opener.location.reload();</script>");
                this.ViewState["strHandleType"] = "add";
                this.ViewState["GID"] = getBSNO("Cont");
                hdGid.Value = this.ViewState["GID"].ToString().Trim();
                tbCONTRACTNO.Value = "";
                tbCHIEF.Value = "";
                tbSIGNINGDATE.Value = "";
                tbSTARTDATE.Value = "";
                tbCANCELDATE.Value = "";
                tbREMARK.Value = "";
                hd_comboSubcompany.Value = "";
                hd_comboDept.Value = "";
                iDel.Disabled = true;
                ibAdd.Enabled = false;
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('操作失败！');</script>");
            }

        }
        /// <summary>
        /// Removes the attachments of one or more records whose keys arrive comma-separated.
        /// Because "1&lt;0" is always false, the filter is just the ORed key list: "a,b" yields
        /// (1&lt;0 or LINKGID='a' or LINKGID='b'), and an empty input matches no rows.
        /// </summary>
        private string setDel(string sGids)
        {
            string StrContains = "";
            string sError = "";
            string[] sGid = sGids.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < sGid.Length; i++)
            {
                StrContains += " or LINKGID='" + sGid[i].ToString().Trim().Replace("'", "''") + "'";
            }


            T_ALL_DA sa = new T_ALL_DA();
            //删除要先查出本地的相关信息
            string sSql = "select * from op_sailingdateurl where (1<0 " + StrContains + ") and TABLENAME='info_client_contract'";
            // The files are deleted from FTPFiles before the rows go, because the AFFIXNAME values
            // are needed to find them. File.Delete does not throw when the file is already
            // missing.
            DataSet dsCost = sa.GetAllSQL(sSql);
            if (dsCost != null)//返回值不为空
            {
                string FileName = "";
                for (int i = 0; i < dsCost.Tables[0].Rows.Count; i++)
                {
                    // 取得文件名
                    FileName = dsCost.Tables[0].Rows[i]["AFFIXNAME"].ToString().Trim();
                    string filePath = Server.MapPath("FTPFiles/");

                    string sFullName = filePath + FileName;//拼接文件的路径
                    System.IO.File.Delete(sFullName); //文件路径需要包含文件名 
                }
            }
            //删除
            sSql = "delete from op_sailingdateurl where (1<0 " + StrContains + ") and TABLENAME='info_client_contract'";
            // Returns "操作出错！" when the delete command reports failure and an empty string
            // otherwise.
            bool isLR = sa.GetExecuteSqlCommand(sSql);
            if (!isLR)
            {
                sError = "操作出错！";
            }
            return sError;
        }

        /// <summary>
        /// Returns true only when int.Parse succeeds, so decimals, values outside the Int32 range,
        /// empty strings and null all give false.
        /// </summary>
        public bool IsNumeric(string s)
        {
            bool result = true;
            try
            {
                int d = int.Parse(s);
            }
            catch
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Returns an empty string when there is no file or the file was saved, and otherwise the
        /// message to alert. Spaces in the name become underscores. The extension is taken after
        /// trailing dots are trimmed and is lowercased, so "report.ASPX." is rejected as ".aspx".
        /// </summary>
        protected string getFU()
        {
            if (FileUpload1.HasFile)
            {
                #region
                //上传并保存文件
                string sName = FileUpload1.FileName.Replace(" ", "_");
                string sExt = System.IO.Path.GetExtension(sName.TrimEnd('.')).ToLower();
                if (Array.IndexOf(new string[] { ".asp", ".aspx", ".asa", ".asax", ".ascx", ".ashx", ".asmx", ".axd", ".cer", ".cdx", ".config", ".cshtml", ".vbhtml", ".svc", ".soap", ".rem", ".shtml", ".shtm", ".stm", ".php", ".jsp", ".exe", ".dll", ".bat", ".cmd", ".htr", ".idc", ".xamlx" }, sExt) >= 0)
                {
                    return "不允许上传该类型的文件！";
                }
                string StrFileSaveName1 = Server.MapPath("FTPFiles/");
                string StrFileSaveName = StrFileSaveName1 + sName;//拼接文件的路径

                #region 上传文件
                // ContentLength is in bytes, and it is compared with the FTPMaxRequestLength app
                // setting parsed as an int.
                int filesize = 0;
                filesize = FileUpload1.PostedFile.ContentLength;//获取文件大小,判断文件大小是否超出最大限制
                string setFTPMaxRequestLength = ConfigurationSettings.AppSettings["FTPMaxRequestLength"].ToString();
                int setFTPMaxRequestLength1 = 2091151;
                if (setFTPMaxRequestLength != null)
                {
                    setFTPMaxRequestLength1 = int.Parse(setFTPMaxRequestLength);
                }
                if (filesize > setFTPMaxRequestLength1)
                {
                    return "上传文件超过最大限制！";
                }
                #endregion


                // A file with the same name already in FTPFiles causes the upload to be refused
                // instead of overwriting it. Names are not made unique, so two contracts cannot
                // use the same attachment file name.
                if (System.IO.File.Exists(StrFileSaveName))
                {
                    return "当前路径下已经存在同名文件！";
                }
                FileUpload1.SaveAs(StrFileSaveName); //文件路径需要包含文件名
                #region 在数据库中添加附件地址
                OpSailingDateDA OpSailingDateDA = new OpSailingDateDA();
                OpSailingDateUrlEntity OpSailingDateUrlEntity = new OpSailingDateUrlEntity();
                // The attachment row gets its own "CUrl" key and points to the contract through
                // LINKGID. Its TABLENAME value 'info_client_contract' is the one setDel filters on
                // when it later removes the row and file.
                OpSailingDateUrlEntity.GID = getBSNO("CUrl");
                OpSailingDateUrlEntity.LINKGID = this.ViewState["GID"].ToString().Trim();
                OpSailingDateUrlEntity.AFFIXNAME = sName;
                OpSailingDateUrlEntity.AFFIXURL = "../Shipping/FTPFiles/" + sName;
                OpSailingDateUrlEntity.AFFIXSIZE = filesize.ToString().Trim();
                OpSailingDateUrlEntity.TABLENAME = "info_client_contract";
                int iRst = OpSailingDateDA.InserInfo(OpSailingDateUrlEntity);

                #endregion
                #endregion
            }
            return "";
        }
    }
}
