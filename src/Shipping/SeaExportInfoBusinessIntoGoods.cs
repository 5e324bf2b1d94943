/*
 * Shows, and saves as an insert or an update, a yard-entry letter tied to one sea-export booking.
 * On the first load, Page_Load requires a session user and copies the query values handle, leid
 * and id into Session, ViewState and hidden fields. It then either fills the form from the stored
 * letter (edit mode) or prefills it from the booking, the customer, the current user and the yard
 * records (new mode). In edit mode the user's operate range is checked against the booking, and
 * getEnabled locks the form when the user may not change it. Saving is driven by the hidden field
 * hdEnter: when the client posts it as "1" and the form is not locked, getEnter writes the letter
 * and reports the result through script. ViewState copies of handle and leid are written back into
 * Session on every postback, so both methods see the values this page started with.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


using System.Data;

using CalbeRo.EntityDA;
using CalbeRo.Models;




namespace CalbeRo.Shipping
{
    public class SeaExportInfoBusinessIntoGoods : PageBase
    {
        /// <summary>
        /// These fields are bound by name to the page markup. The hd_ inputs carry values between
        /// the server and the client script, which reads and writes them.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlImage imgEnter;
        protected System.Web.UI.HtmlControls.HtmlImage imgPrint;
        protected System.Web.UI.WebControls.TextBox tbTO;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlATTN;
        protected System.Web.UI.WebControls.TextBox tbATTNTEL;
        protected System.Web.UI.WebControls.TextBox tbATTNFAX;
        protected System.Web.UI.WebControls.TextBox tbFM;
        protected System.Web.UI.WebControls.TextBox tbFMTEL;
        protected System.Web.UI.WebControls.TextBox tbFMFAX;
        protected System.Web.UI.WebControls.TextBox tbFMEMAIL;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlDOC;
        protected System.Web.UI.WebControls.TextBox tbDOCTEL;
        protected System.Web.UI.WebControls.TextBox tbDOCFAX;
        protected System.Web.UI.WebControls.TextBox tbDOCEMAIL;
        protected System.Web.UI.WebControls.TextBox tbMBLNO;
        protected System.Web.UI.WebControls.TextBox tbPORTDISCHARGE;
        protected System.Web.UI.WebControls.TextBox tbVESSELVOYNO;
        protected System.Web.UI.WebControls.TextBox tbETD;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.TextBox tbPKC;
        protected System.Web.UI.WebControls.TextBox tbCNTR;
        protected System.Web.UI.WebControls.TextBox tbDESCRIPTION;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlYARD;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlCHIEF;
        protected System.Web.UI.WebControls.TextBox tbTel;
        protected System.Web.UI.WebControls.TextBox tbAddress;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlYARD2;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlCHIEF2;
        protected System.Web.UI.WebControls.TextBox tbTel2;
        protected System.Web.UI.WebControls.TextBox tbAddress2;
        protected System.Web.UI.WebControls.TextBox tbCLOSINGDATE;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected System.Web.UI.WebControls.TextBox tbCLOSEDOCDATE;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected System.Web.UI.WebControls.TextBox tbExportCustoms;
        protected System.Web.UI.WebControls.TextBox tbCustomsCode;
        protected System.Web.UI.WebControls.TextBox tbDeclarationCode;
        protected System.Web.UI.WebControls.TextBox tbREMARK;
        /// <summary>
        /// The combo selections live in these hidden inputs rather than in the HtmlSelect controls.
        /// Both loading and saving read and write only these hidden values.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboATTN;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboDOC;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboYARD;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboYARD2;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCHIEF;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCHIEF2;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdBSNO;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdISCLOSINGDATE;
        /// <summary>
        /// When a postback arrives with this set to "1", Page_Load calls getEnter. Every branch of
        /// getEnter that finishes a save attempt sets it back to "0".
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdEnter;
        /// <summary>
        /// getEnabled sets this to "false" so the client can tell the form is locked. The server
        /// itself checks ViewState["ENABLED"] instead.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdEnabled;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdTOFalse;

        public string sSQL = string.Empty;
        public string gvid = string.Empty;


        /// <summary>
        /// These data-access and entity helpers are created once per request. Page_Load and
        /// getEnter share them, and Page_Load reassigns UserEntity and TopSeaeEntity with lookup
        /// results.
        /// </summary>
        private EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
        private EntityDA.UserDA UserDA = new EntityDA.UserDA();
        private Models.UserEntity UserEntity = new Models.UserEntity();
        EntityDA.MoneyConvert MoneyConvert = new EntityDA.MoneyConvert();
        Models.TopSeaeEntity TopSeaeEntity = new Models.TopSeaeEntity();
        EntityDA.SeaExportInfoDA SeaExportInfoDA = new EntityDA.SeaExportInfoDA();
        Models.TopSeaeBillmanageEntity TopSeaeBillmanageEntity = new Models.TopSeaeBillmanageEntity();
        EntityDA.TopSeaeBillmanageDA TopSeaeBillmanageDA = new EntityDA.TopSeaeBillmanageDA();
        EntityDA.RangeDA RangeDA = new EntityDA.RangeDA();

        /// <summary>
        /// Holds the trimmed session user ID. It is the actor passed to the range checks and to the
        /// insert and update calls.
        /// </summary>
        public string strUserID;

        protected void Page_Load(object sender, EventArgs e)
        {

            // Without a session user the request goes to the error page. The return keeps the rest
            // of Page_Load from running with strUserID unset.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // The user ID is set on every load, postbacks included, so the client always has it.
            hdUserID.Value = strUserID;

            // Query-string handling and form filling happen only on the first load. Postbacks rely
            // on control state and ViewState instead.
            if (!IsPostBack)
            {
                // handle decides edit versus new. Session["handle"] is read later without a null
                // check, so it must come from the query string or already be in Session, or the
                // comparison below throws.
                if (Request.QueryString["handle"] != null)
                {
                    Session["handle"] = Request.QueryString["handle"].ToString().Trim();
                }

                // leid is the key of the letter record. It is kept in Session for the edit lookups
                // and in getEnter.
                if (Request.QueryString["leid"] != null)
                {
                    Session["leid"] = Request.QueryString["leid"].ToString();

                    //文件上传页面用到的参数
                    hdGid.Value = Request.QueryString["leid"].ToString();


                }

                if (Request.QueryString["id"] != null)
                {
                    // The booking key is kept in ViewState["GID"]. The range checks, the new-mode
                    // prefill and both saves read it with ToString(), so a request without id
                    // fails whenever those paths run.
                    this.ViewState["GID"] = Request.QueryString["id"].ToString();

                    //运单号
                    hdBSNO.Value = Request.QueryString["id"].ToString();
                }

                // Edit mode loads an existing letter. Any other handle value is treated as new.
                if (Session["handle"].ToString().Trim() == "edit")
                {
                    if (Session["leid"].ToString().Trim() != "")
                    {
                        // When the data set is not null, only Rows[0] of its first table is read.
                        // An edit request therefore needs at least one stored row, or the indexing
                        // throws.
                        DataSet topLetterDs = T_ALL_DA.GetTopLetter(Session["leid"].ToString().Trim());

                        if (topLetterDs != null)
                        {
                            tbTO.Text = topLetterDs.Tables[0].Rows[0]["HEAD_TO"].ToString().Trim();

                            // The ATTN person goes into the hidden combo field, and its phone and
                            // fax go into the text boxes beside it.
                            hd_comboATTN.Value = topLetterDs.Tables[0].Rows[0]["HEAD_ATTN"].ToString().Trim();
                            tbATTNTEL.Text = topLetterDs.Tables[0].Rows[0]["HEAD_ATTNTEL"].ToString().Trim();
                            tbATTNFAX.Text = topLetterDs.Tables[0].Rows[0]["HEAD_ATTNFAX"].ToString().Trim();

                            // The "from" name is taken from the INPUTBY column of the stored
                            // letter, not from the current user.
                            tbFM.Text = topLetterDs.Tables[0].Rows[0]["INPUTBY"].ToString().Trim();
                            tbFMTEL.Text = topLetterDs.Tables[0].Rows[0]["HEAD_FMTEL"].ToString().Trim();
                            tbFMFAX.Text = topLetterDs.Tables[0].Rows[0]["HEAD_FMFAX"].ToString().Trim();
                            tbFMEMAIL.Text = topLetterDs.Tables[0].Rows[0]["HEAD_FMEMAIL"].ToString().Trim();




                            // The same variable is reused for the yard-detail record of the same
                            // letter. If this lookup returns null, the rest of the form stays
                            // empty while the header fields above stay filled.
                            topLetterDs = T_ALL_DA.GetTopLetterYard(Session["leid"].ToString().Trim());

                            if (topLetterDs != null)
                            {
                                tbMBLNO.Text = topLetterDs.Tables[0].Rows[0]["MBLNO"].ToString().Trim();
                                tbPORTDISCHARGE.Text = topLetterDs.Tables[0].Rows[0]["PORTDISCHARGE"].ToString().Trim();
                                tbVESSELVOYNO.Text = topLetterDs.Tables[0].Rows[0]["VESSELVOYNO"].ToString().Trim();

                                // An empty ETD is shown blank. Otherwise the stored text is parsed
                                // and shown as yyyy-MM-dd, which drops any time part. Text that
                                // DateTime.Parse cannot read throws.
                                if (topLetterDs.Tables[0].Rows[0]["ETD"].ToString().Trim() == "")
                                {
                                    tbETD.Text = "";
                                }
                                else
                                {
                                    tbETD.Text = DateTime.Parse(topLetterDs.Tables[0].Rows[0]["ETD"].ToString().Trim()).ToString("yyyy-MM-dd").Trim();
                                }

                                tbPKC.Text = topLetterDs.Tables[0].Rows[0]["PKC"].ToString().Trim();
                                tbCNTR.Text = topLetterDs.Tables[0].Rows[0]["CNTR"].ToString().Trim();
                                tbDESCRIPTION.Text = topLetterDs.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();

                                hd_comboYARD.Value = topLetterDs.Tables[0].Rows[0]["YARD"].ToString().Trim();
                                tbAddress.Text = topLetterDs.Tables[0].Rows[0]["Address"].ToString().Trim();
                                hd_comboCHIEF.Value = topLetterDs.Tables[0].Rows[0]["CHIEF"].ToString().Trim();

                                string strtelt0 = topLetterDs.Tables[0].Rows[0]["Tel"].ToString().Trim();

                                // Every "--" is removed from the phone text, so "123--456" shows
                                // as "123456". getEnter strips "--" again from tbTel when saving.
                                tbTel.Text = strtelt0.Replace("--", "");

                                hd_comboYARD2.Value = topLetterDs.Tables[0].Rows[0]["YARD2"].ToString().Trim();
                                tbAddress2.Text = topLetterDs.Tables[0].Rows[0]["Address2"].ToString().Trim();
                                hd_comboCHIEF2.Value = topLetterDs.Tables[0].Rows[0]["CHIEF2"].ToString().Trim();

                                string strtelt2 = topLetterDs.Tables[0].Rows[0]["Tel2"].ToString().Trim();

                                tbTel2.Text = strtelt2.Replace("--", "");

                                // Both closing dates keep the hour and minute (yyyy-MM-dd HH:mm),
                                // unlike ETD. An empty value is shown blank.
                                if (topLetterDs.Tables[0].Rows[0]["CLOSINGDATE"].ToString().Trim() == "")
                                {
                                    tbCLOSINGDATE.Text = "";
                                }
                                else
                                {
                                    tbCLOSINGDATE.Text = DateTime.Parse(topLetterDs.Tables[0].Rows[0]["CLOSINGDATE"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm").Trim();
                                }


                                if (topLetterDs.Tables[0].Rows[0]["CLOSEDOCDATE"].ToString().Trim() == "")
                                {
                                    tbCLOSEDOCDATE.Text = "";
                                }
                                else
                                {
                                    tbCLOSEDOCDATE.Text = DateTime.Parse(topLetterDs.Tables[0].Rows[0]["CLOSEDOCDATE"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm").Trim();
                                }


                                tbExportCustoms.Text = topLetterDs.Tables[0].Rows[0]["ExportCustoms"].ToString().Trim();
                                tbCustomsCode.Text = topLetterDs.Tables[0].Rows[0]["CustomsCode"].ToString().Trim();
                                tbDeclarationCode.Text = topLetterDs.Tables[0].Rows[0]["DeclarationCode"].ToString().Trim();
                                tbREMARK.Text = topLetterDs.Tables[0].Rows[0]["REMARK"].ToString().Trim();



                                // The DOC person and that person's contact fields come from the
                                // same stored row.
                                hd_comboDOC.Value = topLetterDs.Tables[0].Rows[0]["DOC"].ToString().Trim();
                                tbDOCTEL.Text = topLetterDs.Tables[0].Rows[0]["DOCTEL"].ToString().Trim();
                                tbDOCFAX.Text = topLetterDs.Tables[0].Rows[0]["DOCFAX"].ToString().Trim();
                                tbDOCEMAIL.Text = topLetterDs.Tables[0].Rows[0]["DOCEMAIL"].ToString().Trim();

                            }
                        }
                    }

                    //用于获取其是否可以编辑
                    string visible, operate, disp;
                    // Both range codes are looked up for the "modOrderManagement" module. Per the
                    // comment below, the codes mean 0 all, 1 company, 2 department, 3 personal,
                    // and 4 no rights.
                    visible = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modOrderManagement");
                    operate = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modOrderManagement");

                    // A query value hdenabled=false forces the operate code to "4". That locks the
                    // form only if the visible code differs: with visible "0" it goes to the "4"
                    // branch and locks, but with visible "4" the two are equal and nothing is
                    // disabled.
                    if (Request.QueryString["hdenabled"] != null)
                    {
                        if (Request.QueryString["hdenabled"].ToString() == "false")
                        {
                            operate = "4";
                        }
                    }

                    //0全部，1公司，2部门，3个人 
                    disp = "";
                    // When the visible and operate codes are the same after trimming, no check is
                    // made and the form stays editable.
                    if (visible.Trim() != operate.Trim())
                    {
                        if (operate.Trim().Equals("0"))
                        {
                            //所有
                        }
                        //职权范围内的
                        else if (operate.Trim().Equals("1"))
                        {
                            //公司
                            disp = RangeDA.GetOrderManagementCompany(strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                            // An empty result from the company-scope lookup for this user and
                            // booking is taken to mean the booking is outside the user's scope, so
                            // the form is locked.
                            if (disp == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (operate.Trim().Equals("2"))
                        {
                            //部门
                            disp = RangeDA.GetOrderManagementDEPT(strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                            // The department scope works the same way: an empty lookup result
                            // locks the form.
                            if (disp == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (operate.Trim().Equals("3"))
                        {
                            //个人
                            disp = RangeDA.GetOrderManagementPerson(strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                            // The personal scope works the same way: an empty lookup result locks
                            // the form.
                            if (disp == "")
                            {
                                getEnabled();
                            }
                        }
                        //业务权限为none就禁用
                        else if (operate.Trim().Equals("4"))
                        {
                            // Operate code "4" locks the form without any lookup.
                            getEnabled();
                        }
                    }
                }
                else
                {
                    //新增保存
                    if (this.ViewState["GID"].ToString().Trim() != "")
                    {
                        // New mode fills the form from the booking. A null BSNO on the returned
                        // entity means no booking was found, and the form stays blank.
                        TopSeaeEntity = SeaExportInfoDA.GetID(this.ViewState["GID"].ToString().Trim());

                        if (TopSeaeEntity.BSNO != null)
                        {
                            // The TO line is the DESCRIPTION of the client whose SHORTNAME matches
                            // the booking's customer name. Single quotes are doubled before the
                            // name is put into the SQL text.
                            tbTO.Text = T_ALL_DA.GetStrSQL("DESCRIPTION", "select DESCRIPTION from [info_client] where SHORTNAME='" + TopSeaeEntity.CUSTOMERNAME.ToString().Trim().Replace("'", "''") + "'");

                            // The "from" fields take the current user's name, office phone, fax
                            // and primary email. They are cleared when GetUserAllByID returns an
                            // entity with a null Gid.
                            UserEntity = UserDA.GetUserAllByID(strUserID.Trim());

                            if (UserEntity.Gid != null)
                            {
                                tbFM.Text = UserEntity.ShowName.ToString().Trim();
                                tbFMTEL.Text = UserEntity.BaseInfo.OfficePhone.ToString().Trim();
                                tbFMFAX.Text = UserEntity.BaseInfo.FaxNum.ToString().Trim();
                                tbFMEMAIL.Text = UserEntity.BaseInfo.EmailAddressPrimary.ToString().Trim();
                            }
                            else
                            {
                                tbFM.Text = "";
                                tbFMTEL.Text = "";
                                tbFMFAX.Text = "";
                                tbFMEMAIL.Text = "";
                            }


                            // The booking's DOC value is used as a show name to look up that
                            // user's contact details. The fields are cleared when no user matches.
                            hd_comboDOC.Value = TopSeaeEntity.DOC.ToString().Trim();
                            UserEntity = UserDA.GetUserAllBySHOWNAME(hd_comboDOC.Value.Trim());

                            if (UserEntity.Gid != null)
                            {
                                tbDOCTEL.Text = UserEntity.BaseInfo.OfficePhone.ToString().Trim();
                                tbDOCFAX.Text = UserEntity.BaseInfo.FaxNum.ToString().Trim();
                                tbDOCEMAIL.Text = UserEntity.BaseInfo.EmailAddressPrimary.ToString().Trim();
                            }
                            else
                            {
                                tbDOCTEL.Text = "";
                                tbDOCFAX.Text = "";
                                tbDOCEMAIL.Text = "";
                            }



                            tbMBLNO.Text = TopSeaeEntity.MBLNO.ToString().Trim();
                            tbPORTDISCHARGE.Text = TopSeaeEntity.PORTDISCHARGE.ToString().Trim();
                            // VESSEL and VOYNO are joined with " V.", so "ABC" and "12" give "ABC
                            // V.12". An empty VOYNO leaves only the vessel name, which avoids a
                            // trailing " V.".
                            tbVESSELVOYNO.Text = TopSeaeEntity.VESSEL.ToString().Trim() + " V." + TopSeaeEntity.VOYNO.ToString().Trim();

                            if (TopSeaeEntity.VOYNO.ToString().Trim() == "")
                            {
                                tbVESSELVOYNO.Text = TopSeaeEntity.VESSEL.ToString().Trim();
                            }

                            //0001
                            if (TopSeaeEntity.ETD.ToString().Trim().IndexOf("0001") > -1)
                            {
                                tbETD.Text = "";
                            }
                            else
                            {
                                tbETD.Text = DateTime.Parse(TopSeaeEntity.ETD.ToString().Trim()).ToString("yyyy-MM-dd").Trim();
                            }

                            // Packages, weight and volume are joined with tab-padded bars. For
                            // example, PKGS 10, KINDPKGS "CTNS", KGS 500 and CBM 2 give "10CTNS\t
                            // |\t 500KGS\t |\t 2CBM".
                            tbPKC.Text = TopSeaeEntity.PKGS.ToString().Trim() + TopSeaeEntity.KINDPKGS.ToString().Trim() + "\t |\t " + TopSeaeEntity.KGS.ToString().Trim() + "KGS\t |\t " + TopSeaeEntity.CBM.ToString().Trim() + "CBM";

                            tbDESCRIPTION.Text = TopSeaeEntity.DESCRIPTION.ToString().Trim();

                            //0001
                            if (TopSeaeEntity.CLOSEDOCDATE.ToString().Trim().IndexOf("0001") > -1)
                            {
                                tbCLOSEDOCDATE.Text = "";
                            }
                            else
                            {
                                tbCLOSEDOCDATE.Text = DateTime.Parse(TopSeaeEntity.CLOSEDOCDATE.ToString().Trim()).ToString("yyyy-MM-dd HH:mm").Trim();
                            }

                            //0001
                            if (TopSeaeEntity.CLOSINGDATE.ToString().Trim().IndexOf("0001") > -1)
                            {
                                tbCLOSINGDATE.Text = "";
                            }
                            else
                            {
                                tbCLOSINGDATE.Text = DateTime.Parse(TopSeaeEntity.CLOSINGDATE.ToString().Trim()).ToString("yyyy-MM-dd HH:mm").Trim();
                            }

                            tbREMARK.Text = TopSeaeEntity.REMARK.ToString().Trim();




                            // Each container row adds "CTNALL*CTNNUM \t|\t " to tbCNTR, across
                            // every table in the set. This text starts empty on a first load.
                            DataSet ctnsDs = T_ALL_DA.GetTopCtn(this.ViewState["GID"].ToString().Trim());


                            if (ctnsDs != null)
                            {
                                foreach (DataTable dt in ctnsDs.Tables)
                                {
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        tbCNTR.Text = tbCNTR.Text + dr["CTNALL"].ToString().Trim() + "*" + dr["CTNNUM"].ToString().Trim() + " \t|\t ";
                                    }

                                }
                                // Trim removes the trailing space and tab, and Substring then
                                // drops the final "|". For example, rows 20GP/2 and 40HQ/1 give
                                // "20GP*2 \t|\t 40HQ*1 \t|" after Trim, which becomes "20GP*2
                                // \t|\t 40HQ*1 \t" after Substring.
                                if (tbCNTR.Text.Trim().Length > 0)
                                    tbCNTR.Text = tbCNTR.Text.Trim().Substring(0, tbCNTR.Text.Trim().Length - 1);
                            }

                            #region 堆场
                            // Both yard combos start with the booking's single YARD value, so the
                            // second yard is an initial copy of the first.
                            hd_comboYARD.Value = TopSeaeEntity.YARD.ToString().Trim();
                            hd_comboYARD2.Value = TopSeaeEntity.YARD.ToString().Trim();

                            // The yard is looked up among clients flagged ISYARD=1. If it is
                            // found, its address, chief and phone fill both yard blocks, with "--"
                            // removed from the phone. If not, those fields stay blank.
                            DataSet ds = T_ALL_DA.GetAllSQL("select * from info_client where SHORTNAME='" + TopSeaeEntity.YARD.ToString().Trim().Replace("'", "''") + "' and ISYARD=1");

                            if (ds != null)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    tbAddress.Text = ds.Tables[0].Rows[0]["ADDR"].ToString().Trim();
                                    hd_comboCHIEF.Value = ds.Tables[0].Rows[0]["CHIEF"].ToString().Trim();

                                    string strtelt0 = ds.Tables[0].Rows[0]["Tel"].ToString().Trim();

                                    tbTel.Text = strtelt0.Replace("--", "");

                                    tbAddress2.Text = ds.Tables[0].Rows[0]["ADDR"].ToString().Trim();
                                    hd_comboCHIEF2.Value = ds.Tables[0].Rows[0]["CHIEF"].ToString().Trim();

                                    string strtelt2 = ds.Tables[0].Rows[0]["Tel"].ToString().Trim();

                                    tbTel2.Text = strtelt2.Replace("--", "");
                                }
                            }
                            #endregion
                        }
                    }
                    else
                    {

                    }

                    // Printing stays off in new mode until a save succeeds, at which point
                    // getEnter turns it back on.
                    imgPrint.Disabled = true;
                }
                // handle and leid are copied into ViewState so each later postback of this page
                // restores them into Session (see the else branch), even if Session changed in
                // between.
                this.ViewState["handle"] = Session["handle"];
                this.ViewState["leid"] = Session["leid"];
            }
            else
            {
                Session["handle"] = this.ViewState["handle"];
                Session["leid"] = this.ViewState["leid"];
            }

            // The save runs only when the client asked for it and getEnabled has not locked the
            // form. ViewState["ENABLED"] persists the lock across postbacks.
            if (hdEnter.Value == "1" && this.ViewState["ENABLED"] == null)
            {
                getEnter();
            }


            //创建Combo内容
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboATTN();initComboDOC();initComboYARD1();initComboCHIEF();initComboYARD2();initComboCHIEF21();</script>");
        }


        /// <summary>
        /// 禁用元素
        /// </summary>
        protected void getEnabled()
        {
            // The lock is recorded in two places: hdEnabled for the client and
            // ViewState["ENABLED"], which Page_Load checks before calling getEnter. Only the text
            // boxes and the two image buttons are disabled here. The select controls and hidden
            // combo fields are left alone.
            imgEnter.Disabled = true;
            imgPrint.Disabled = true;
            hdEnabled.Value = "false";
            this.ViewState["ENABLED"] = "false";
            tbTO.Enabled = false;
            tbATTNTEL.Enabled = false;
            tbATTNFAX.Enabled = false;
            tbFM.Enabled = false;
            tbFMTEL.Enabled = false;
            tbFMFAX.Enabled = false;
            tbFMEMAIL.Enabled = false;
            tbMBLNO.Enabled = false;
            tbPORTDISCHARGE.Enabled = false;
            tbVESSELVOYNO.Enabled = false;
            tbETD.Enabled = false;
            tbPKC.Enabled = false;
            tbCNTR.Enabled = false;
            tbDESCRIPTION.Enabled = false;
            tbAddress.Enabled = false;
            tbTel.Enabled = false;
            tbAddress2.Enabled = false;
            tbTel2.Enabled = false;
            tbCLOSINGDATE.Enabled = false;
            tbCLOSEDOCDATE.Enabled = false;
            tbExportCustoms.Enabled = false;
            tbCustomsCode.Enabled = false;
            tbDeclarationCode.Enabled = false;
            tbREMARK.Enabled = false;
            tbDOCTEL.Enabled = false;
            tbDOCFAX.Enabled = false;
            tbDOCEMAIL.Enabled = false;
        }

        /// <summary>
        /// 执行入库
        /// </summary>
        protected void getEnter()
        {
            // The update and insert calls return a string that is treated as empty on success and
            // as a message to show on failure.
            string upd;
            bool updDA;

            // An edit with a non-empty leid updates the stored letter. An edit with an empty leid
            // does nothing, and any other handle inserts a new letter.
            if (Session["handle"].ToString().Trim() != null && Session["handle"].ToString().Trim() == "edit")
            {
                // The update passes every form value trimmed. The description has its straight
                // single quotes replaced by a typographic quote, and tbTel has "--" removed, but
                // tbTel2 does not.
                if (Session["leid"].ToString().Trim() != null && Session["leid"].ToString().Trim() != "")
                {
                    //更新
                    upd = T_ALL_DA.GetTopLetterYardUpdate(Session["leid"].ToString().Trim(),
                                                           tbTO.Text.Trim(),
                                                           hd_comboATTN.Value.Trim(),
                                                           tbATTNTEL.Text.Trim(),
                                                           tbATTNFAX.Text.Trim(),
                                                           tbFM.Text.Trim(),
                                                           tbFMTEL.Text.Trim(),
                                                           tbFMFAX.Text.Trim(),
                                                           tbFMEMAIL.Text.Trim(),
                                                           hd_comboDOC.Value.Trim(),
                                                           tbMBLNO.Text.Trim(),
                                                           tbPORTDISCHARGE.Text.Trim(),
                                                           tbVESSELVOYNO.Text.Trim(),
                                                           tbETD.Text.Trim(),
                                                           tbPKC.Text.Trim(),
                                                           tbCNTR.Text.Trim(),
                                                           tbDESCRIPTION.Text.Trim().Replace("'", "’"),
                                                           hd_comboYARD.Value.Trim(),
                                                           tbAddress.Text.Trim(),
                                                           hd_comboCHIEF.Value.Trim(),
                                                           tbTel.Text.Trim().Replace("--", ""),
                                                           hd_comboYARD2.Value.Trim(),
                                                           tbAddress2.Text.Trim(),
                                                           hd_comboCHIEF2.Value.Trim(),
                                                           tbTel2.Text.Trim(),
                                                           tbCLOSINGDATE.Text.Trim(),
                                                           tbCLOSEDOCDATE.Text.Trim(),
                                                           tbExportCustoms.Text.Trim(),
                                                           tbCustomsCode.Text.Trim(),
                                                           tbDeclarationCode.Text.Trim(),
                                                           tbREMARK.Text.Trim(),
                                                           tbDOCTEL.Text.Trim(),
                                                           tbDOCFAX.Text.Trim(),
                                                           tbDOCEMAIL.Text.Trim(),
                                                           strUserID.Trim());



                    // Success is recognised only by an empty return string.
                    if (upd == "")
                    {
                        //鉴于关仓时间反应在首页过舱需要单独更新op_seae成功后再刷新试试
                        if (hdISCLOSINGDATE.Value.Trim() == "1")
                        {
                            // When the client flags a closing-date change, the closing date is
                            // also written to op_seae for this booking. Its text has single quotes
                            // doubled, and the booking key is the one in ViewState["GID"].
                            updDA = T_ALL_DA.GetExecuteSqlCommand("update op_seae set CLOSINGDATE='" + tbCLOSINGDATE.Text.Trim().Replace("'", "''") + "' where bsno='" + this.ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");
                        }

                        // Resetting hdEnter keeps a later postback of this page from saving again.
                        hdEnter.Value = "0";
                        // The message confirms the change, reloads the page that opened this one,
                        // and steps the browser back.
                        Response.Write("<script>alert('更改成功！');window.opener.location.reload();history.back();</script>");
                    }
                    else
                    {
                        hdEnter.Value = "0";
                        // The error text is escaped with JavaScriptStringEncode so quotes or line
                        // breaks in it cannot end the script string literal.
                        Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(upd) + "');history.back();</script>");
                    }
                }
            }
            else
            {
                // A new letter key is taken from getSQLID and stored in Session before the insert.
                // If the insert fails, ViewState still holds the old leid, and the next postback
                // restores it.
                Session["leid"] = T_ALL_DA.getSQLID("TopLetterYard");
                //增加入库操作
                upd = T_ALL_DA.GetTopLetterYardInsert(Session["leid"].ToString().Trim(),
                                                       this.ViewState["GID"].ToString().Trim(),
                                                       tbTO.Text.Trim(),
                                                       hd_comboATTN.Value.Trim(),
                                                       tbATTNTEL.Text.Trim(),
                                                       tbATTNFAX.Text.Trim(),
                                                       tbFM.Text.Trim(),
                                                       tbFMTEL.Text.Trim(),
                                                       tbFMFAX.Text.Trim(),
                                                       tbFMEMAIL.Text.Trim(),
                                                       hd_comboDOC.Value.Trim(),
                                                       tbMBLNO.Text.Trim(),
                                                       tbPORTDISCHARGE.Text.Trim(),
                                                       tbVESSELVOYNO.Text.Trim(),
                                                       tbETD.Text.Trim(),
                                                       tbPKC.Text.Trim(),
                                                       tbCNTR.Text.Trim(),
                                                       tbDESCRIPTION.Text.Trim().Replace("'", "’"),
                                                       hd_comboYARD.Value.Trim(),
                                                       tbAddress.Text.Trim(),
                                                       hd_comboCHIEF.Value.Trim(),
                                                       tbTel.Text.Trim().Replace("--", ""),
                                                       hd_comboYARD2.Value.Trim(),
                                                       tbAddress2.Text.Trim(),
                                                       hd_comboCHIEF2.Value.Trim(),
                                                       tbTel2.Text.Trim(),
                                                       tbCLOSINGDATE.Text.Trim(),
                                                       tbCLOSEDOCDATE.Text.Trim(),
                                                       tbExportCustoms.Text.Trim(),
                                                       tbCustomsCode.Text.Trim(),
                                                       tbDeclarationCode.Text.Trim(),
                                                       tbREMARK.Text.Trim(),
                                                       tbDOCTEL.Text.Trim(),
                                                       tbDOCFAX.Text.Trim(),
                                                       tbDOCEMAIL.Text.Trim(),
                                                       strUserID.Trim());


                // After a successful insert, the closing date is optionally written back as in the
                // edit path, and the page switches to edit mode.
                if (upd == "")
                {
                    //鉴于关仓时间反应在首页过舱需要单独更新op_seae成功后再刷新试试
                    if (hdISCLOSINGDATE.Value.Trim() == "1")
                    {
                        updDA = T_ALL_DA.GetExecuteSqlCommand("update op_seae set CLOSINGDATE='" + tbCLOSINGDATE.Text.Trim().Replace("'", "''") + "' where bsno='" + this.ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");
                    }


                    // Printing is turned on, and hdGid is given the new key for the upload page.
                    imgPrint.Disabled = false;
                    hdGid.Value = Session["leid"].ToString().Trim();
                    hdEnter.Value = "0";
                    // Setting handle and leid in both Session and ViewState makes the next save on
                    // this page update the new record instead of inserting another.
                    Session["handle"] = "edit";
                    this.ViewState["handle"] = "edit";
                    this.ViewState["leid"] = Session["leid"];

                    // The client function reloadParent receives the booking key and the new letter
                    // key, both escaped for use inside script string literals.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(Session["leid"].ToString().Trim()) + "');</script>");
                }
                else
                {
                    // On a failed insert the save flag is cleared, the message is shown, and the
                    // browser goes back.
                    hdEnter.Value = "0";
                    Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(upd) + "');history.back();</script>");
                }
            }
        }
    }
}
