/*
 * Backs the sea-import order detail page. Page_Load first checks the session user. It then reads
 * the handle and id query values into ViewState, and on the first request fills the form for a
 * blank new order, a full copy, a child bill (分单) or an edit of a stored order. Control states
 * then follow from the hdenabled flag and the user's operate range. On every request, a hidden
 * hdEnter of "0" makes Page_Load save the form through getEnter, which checks or generates the
 * bill and consignment numbers and hands the controls to getAdd or getEdit. Container JSON posted
 * in recvContainer is merged into op_ctn rows by SaveRecvTopCtn, and a value in recvContainer_3
 * triggers an attachment upload. ViewState["GID"] (order key) and ViewState["strHandleType"]
 * (mode) must be set before any of these run.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.Log;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using CalbeRo.DataAccess;
using CalbeRo.Attributes;
using System.Data.SqlClient;
using System.Collections.Generic;
namespace CalbeRo.ZenmerioInfo
{
    public partial class SeaImportInfo : System.Web.UI.Page
    {
        #region 公共设置
        /// <summary>
        /// Current mode, one of "add", "addfull", "addhblno" or "edit". It is rebuilt from
        /// ViewState["strHandleType"] on the first request and again in getEnter and ibEnter_Click.
        /// The permission block in Page_Load compares it with "edit".
        /// </summary>
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;
        public string gvid = string.Empty;
        /// <summary>
        /// Shared data helper. GetStrSQL takes a column name and a query and returns that column as
        /// text; every caller here treats "" as no row. GetAllSQL returns a DataSet, and the class
        /// also runs the delete, status-colour and container-code calls.
        /// </summary>
        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        CalbeRo.EntityDA.MoneyConvert MoneyConvert = new CalbeRo.EntityDA.MoneyConvert();
        #region "客户订单系统表"
        /// <summary>
        /// Reused within one request. The load cases overwrite it with SeaImportInfoDA.GetID,
        /// getAdd and getEdit fill it from the controls before the insert or update, and
        /// SaveRecvTopCtn reloads it to read MBLNO for the log text.
        /// </summary>
        CalbeRo.Models.TopZenmerioEntity TopZenmerioEntity = new CalbeRo.Models.TopZenmerioEntity();
        /// <summary>
        /// Loads one order by key (GetID), inserts (InserInfo) and updates (UpdateInfo). Only a
        /// positive result from the last two counts as success.
        /// </summary>
        CalbeRo.EntityDA.SeaImportInfoDA SeaImportInfoDA = new CalbeRo.EntityDA.SeaImportInfoDA();
        #endregion
        #region"订单过程表"
        /// <summary>
        /// Reads op_ctn rows for an order through GetFieldAll, which takes a SQL fragment beginning
        /// with " and ", as used in setCNT and getCNTRTOTAL.
        /// </summary>
        CalbeRo.EntityDA.TopCtnDA TopCtnDA = new CalbeRo.EntityDA.TopCtnDA();
        CalbeRo.Models.TopCtnEntity TopCtnEntity = new CalbeRo.Models.TopCtnEntity();
        /// <summary>
        /// Supplies the user's visible and operate ranges for the list module "modSeaImportList".
        /// It also runs the company, department and person checks that decide whether the current
        /// order may be edited.
        /// </summary>
        CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();
        #endregion
        #region"订单附件表"
        /// <summary>
        /// Attachment row that getFU fills only when a file was posted; getFuJianEnter then inserts
        /// it through OpSailingDateDA.
        /// </summary>
        CalbeRo.Models.OpSailingDateUrlEntity OpSailingDateUrlEntity = new CalbeRo.Models.OpSailingDateUrlEntity();
        CalbeRo.Models.OpSailingDateEntity OpSailingDateEntity = new CalbeRo.Models.OpSailingDateEntity();
        CalbeRo.EntityDA.OpSailingDateDA OpSailingDateDA = new CalbeRo.EntityDA.OpSailingDateDA();
        #endregion

        /// <summary>
        /// Container grid JSON that the client places in the hidden recvContainer field. It is read
        /// on every request and cleared once processed, so the same batch is not applied twice.
        /// </summary>
        string recvJSON;
        /// <summary>
        /// Attachment trigger taken from recvContainer_3; any non-empty value starts
        /// getFuJianEnter.
        /// </summary>
        string recvJSON_3;
        /// <summary>
        /// Key of the order being shown, copied from ViewState["GID"] in Page_Load. getFU uses it
        /// as the attachment's LINKGID.
        /// </summary>
        string strSeaBSNO;

        // 用户代码
        public string strRQ;
        /// <summary>
        /// Database server time as text. DateTime.Parse turns it into the default accounting
        /// period, so the period follows the database clock rather than the web server's.
        /// </summary>
        public string strdate;
        /// <summary>
        /// Session user key. It is passed to InserInfo and UpdateInfo, and copied to hdUserID for
        /// the SQL lookups that run later in the request.
        /// </summary>
        public string strUserID;
        // 公司代码
        public string strCompanyID;
        // 姓名
        public string strShowName;
        // 部门
        public string strDeptName;
        #endregion 公共设置

        #region 页面加载方法
        /// <summary>
        /// Runs on every request: it gates on the session, sets the enabled state, fills the form
        /// on the first request, and on every request may save the form or process container and
        /// attachment posts.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            #region 用户及公司判断
            //　用户
            if (Session["USERID"] != null)
            {
                // hdUserID keeps the user key in the page, so later lookups (operator name,
                // permissions, code-rule company) read it from the control rather than the
                // session.
                strUserID = Session["USERID"].ToString(); hdUserID.Value = strUserID;
            }
            else
            {
                // Without a session user, Server.Transfer hands the request to the error page. The
                // return keeps the rest of Page_Load from running if control comes back.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // 姓名
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            // 公司代码
            if (Session["COMPANYID"] != null)
            {
                // hdCOMPANYID starts as the session company. The addfull, addhblno and edit
                // branches overwrite it with the loaded record's CORPID, and getAdd and getEdit
                // save that value.
                strCompanyID = Session["COMPANYID"].ToString(); hdCOMPANYID.Value = strCompanyID;
            }
            // 部门
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            // Fetched from the database server on every request. The add branches and the add
            // buttons derive the accounting period from it.
            strdate = T_ALL_DA.GetStrSQL("strdate", "select getdate() as strdate");
            // 判断权限
            if (Request.QueryString["hdenabled"] != null)
            {
                // Only the exact text "false" locks the page; any other value, or no value, runs
                // getEnabledTrue.
                if (Request.QueryString["hdenabled"].ToString() == "false")
                {
                    hdEnabled.Value = Request.QueryString["hdenabled"].ToString();
                    getEnabled();
                }
                else
                {
                    hdEnabled.Value = "true";
                    getEnabledTrue();
                }
            }
            else
            {
                hdEnabled.Value = "true";
                getEnabledTrue();
            }
            #endregion 用户及公司判断

            // SQL Server's convert style 20 into char(10) keeps just the yyyy-mm-dd part. This
            // becomes the default business date and the fallback inspection date.
            strRQ = T_ALL_DA.GetStrSQL("rq", "select convert(char(10),getdate(),20) as rq");

            string strVISIBLERANGE, strOPERATERANGE, strPerson;

            // Form filling and permission checks happen only on the first request. Postbacks keep
            // what the controls already hold.
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    // The mode is stored in ViewState so that getEnter and the click handlers know
                    // on a postback whether to insert or update.
                    this.ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    strHandleType = this.ViewState["strHandleType"].ToString().Trim(); hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();

                    if (Request.QueryString["id"] != null)
                    {
                        // For add this key is replaced by a fresh one. For addfull and addhblno it
                        // first names the record to copy, and for edit the record to load.
                        this.ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = this.ViewState["GID"].ToString().Trim();
                    }
                    switch (strHandleType)
                    {
                        case "add":
                            #region 新增
                            // 值的初始化
                            this.ViewState["GID"] = getBSNO(); hdGid.Value = this.ViewState["GID"].ToString().Trim();
                            // A top-level order is its own master: MASTERNO equals its own key.
                            // PARENTID "0" and LEVELS "0" mark it as a root with no parent bill.
                            hdMASTERNO.Value = hdGid.Value;
                            hdPARENTID.Value = "0";
                            hdLEVELS.Value = "0";

                            // getAdd reads these label texts back to set BSSTATUS and FEESTATUS,
                            // and ibDel_Click refuses to delete unless lbBSSTATUS reads "未锁定".
                            lbBSSTATUS.Text = "未锁定"; lbFEESTATUS.Text = "未锁定";

                            hd_comboBLTYPE.Value = "整箱"; ddlBSTYPE.Text = "普通货";
                            // 应用会计期间
                            tbACCDATE.Text = DateTime.Parse(strdate).Year.ToString().Trim() + "-" + DateTime.Parse(strdate).Month.ToString().Trim();

                            tbKGS.Text = "0";

                            hd_comboBSSOURCE.Value = "自揽货";
                            // The operator defaults to the display name of the signed-in user,
                            // looked up by user key with quotes doubled by SqlSafe.
                            hd_comboOP.Value = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + SqlSafe(hdUserID.Value.Trim()) + "'");

                            tbMBLNO.Text ="";
                            tbHBLNO.Text = "";
                            tbCUSTNO.Text = "";
                            hd_comboCUSTOMERNAME.Value = "";
                            hd_comboVESSEL.Value = "";
                            hd_comboVOYNO.Value = "";
                            hd_comboPORTLOAD.Value = "";
                            // The port of discharge defaults to the PORTLOAD column of
                            // subcomp_seae_def for the current company, and only when that company
                            // row is not marked deleted. With no match GetStrSQL yields "" and the
                            // field stays blank.
                            hd_comboPORTDISCHARGE.Value = T_ALL_DA.GetStrSQL("PORTLOAD", "select PORTLOAD from subcomp_seae_def where CORPID=(select GID from company where GID='" + SqlSafe(hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
                            hd_comboGOODSNAME.Value = "";
                            hd_comboCUSTSERVICE.Value = "";
                            hd_comboSALE.Value = "";
                            hd_comboCUSTOMSER.Value = "";
                            hd_comboINSPECTION.Value = "";
                            hd_comboCARRIER.Value = "";
                            hd_comboTRUCKER.Value = "";
                            hd_comboBSSOURCEDETAIL.Value = "";
                            hd_comboTradingAgency.Value = "";
                            hd_comboGoodsTypeName.Value = "";
                            hd_comboTradeType.Value = "";
                            hd_comboCustContact.Value = "";
                            tbCustTEL.Text = ""; tbCustFAX.Text = ""; tbCustEMAIL.Text = "";
                            tbTARRIFSPAIEDTIEM.Text = ""; tbApproveNo.Text = "";
                            tbCONTRACTNO.Text = "";
                            hd_comboSALEDEPT.Value = "";
                            hd_comboWMSTYPE.Value = ""; tbCOUNTRYOFORIGIN.Text = ""; tbNUMBERPLATE.Text = ""; tbBALES.Text = "";
                            tbCUSTOMNO.Text = "";
                            // Weight and count boxes start at "0", because getAdd runs int.Parse
                            // on FBP and PKGS and decimal parsing on the weights, and needs
                            // numeric text.
                            tbINSPECTIONNO.Text = ""; tbNETWEIGHT.Text = "0";
                            tbCUSTOMDATE.Text = "";
                            tbINSPECTIONDATE.Text = "";

                            // The business date starts as the database server's current date
                            // (strRQ).
                            tbBSDATE.Text = strRQ;
                            tbETD.Text = "";
                            tbFBP.Text = "0";
                            tbBMDDATE.Text = "";
                            tbMDTDATE.Text = "";

                            ddlUNITOFWEIGHT.SelectedValue = "吨";
                            tbPKGS.Text = "0";
                            hd_comboKINDPKGS.Value = "";
                            tbREMARK.Text = ""; dvCNTRTOTAL.Value = "";

                            // CBM is given numeric text because getAdd converts it with
                            // Convert.ToDecimal, which fails on empty text.
                            tbCBM.Text = "0.0000";

                            // Delete and the two add buttons stay off until the first successful
                            // save, which re-enables them in getEnter or ibEnter_Click.
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            ibFullAdd.Enabled = false;

                            tbIMPORTVALUE.Text = "0.00"; tbUNITPRICE.Text = "0.00";
                            tbUPDATETIME.Text = "";
                            #endregion
                            break;
                        case "addfull":
                            #region 新松全票
                            hdLEVELS.Value = "0";
                            hdPARENTID.Value = "0";

                            lbBSSTATUS.Text = "未锁定"; lbFEESTATUS.Text = "未锁定";

                            hd_comboBLTYPE.Value = "整箱"; ddlBSTYPE.Text = "普通货";

                            // Loads the source record named by the id query value, so the new
                            // order starts as a copy of it.
                            TopZenmerioEntity = SeaImportInfoDA.GetID(this.ViewState["GID"].ToString().Trim());
                            // A null BSNO means no record was found. The form then keeps the
                            // defaults set just above, and ViewState["GID"] still holds the source
                            // id because the new key is assigned only inside this block.
                            if (TopZenmerioEntity.BSNO != null)
                            {
                                // BSSTATUS is a bool whose ToString gives "False" or "True", so
                                // any value other than "False" shows the locked text "锁定".
                                if (TopZenmerioEntity.BSSTATUS.ToString().Trim() == "False")
                                {
                                    lbBSSTATUS.Text = "未锁定";
                                }
                                else
                                {
                                    lbBSSTATUS.Text = "锁定";
                                }
                                if (TopZenmerioEntity.FEESTATUS.ToString().Trim() == "False")
                                {
                                    lbFEESTATUS.Text = "未锁定";
                                }
                                else
                                {
                                    lbFEESTATUS.Text = "锁定";
                                }
                                // 应用会计期间
                                tbACCDATE.Text = DateTime.Parse(strdate).Year.ToString().Trim() + "-" + DateTime.Parse(strdate).Month.ToString().Trim();
                                hd_comboBLTYPE.Value = TopZenmerioEntity.BLTYPE.ToString().Trim();
                                ddlBSTYPE.Text = TopZenmerioEntity.BSTYPE.ToString().Trim();

                                tbMBLNO.Text = TopZenmerioEntity.MBLNO.ToString().Trim();
                                tbHBLNO.Text = TopZenmerioEntity.HBLNO.ToString().Trim();
                                tbCUSTNO.Text = TopZenmerioEntity.CUSTNO.ToString().Trim();
                                hd_comboCUSTOMERNAME.Value = TopZenmerioEntity.CUSTOMERNAME.ToString().Trim();
                                hd_comboVESSEL.Value = TopZenmerioEntity.VESSEL.ToString().Trim();
                                hd_comboVOYNO.Value = TopZenmerioEntity.VOYNO.ToString().Trim();
                                hd_comboPORTLOAD.Value = TopZenmerioEntity.PORTLOAD.ToString().Trim();
                                hd_comboPORTDISCHARGE.Value = TopZenmerioEntity.PORTDISCHARGE.ToString().Trim();
                                hd_comboGOODSNAME.Value = TopZenmerioEntity.GOODSNAME.ToString().Trim();
                                tbKGS.Text = TopZenmerioEntity.KGS.ToString().Trim();
                                hd_comboOP.Value = TopZenmerioEntity.OP.ToString().Trim();
                                hd_comboCUSTSERVICE.Value = TopZenmerioEntity.CUSTSERVICE.ToString().Trim();
                                hd_comboSALE.Value = TopZenmerioEntity.SALE.ToString().Trim();
                                hd_comboCUSTOMSER.Value = TopZenmerioEntity.CUSTOMSER.ToString().Trim();
                                hd_comboINSPECTION.Value = TopZenmerioEntity.INSPECTION.ToString().Trim();
                                hd_comboCARRIER.Value = TopZenmerioEntity.CARRIER.ToString().Trim();
                                hd_comboTRUCKER.Value = TopZenmerioEntity.TRUCKER.ToString().Trim();
                                hd_comboBSSOURCE.Value = TopZenmerioEntity.BSSOURCE.ToString().Trim();
                                hd_comboBSSOURCEDETAIL.Value = TopZenmerioEntity.BSSOURCEDETAIL.ToString().Trim();
                                tbCONTRACTNO.Text = TopZenmerioEntity.CONTRACTNO.ToString().Trim();
                                hd_comboSALEDEPT.Value = TopZenmerioEntity.SALEDEPT.ToString().Trim();
                                hdCOMPANYID.Value = TopZenmerioEntity.CORPID.ToString().Trim();
                                hd_comboTradingAgency.Value = TopZenmerioEntity.TRADINGAGENCY.ToString().Trim();
                                hd_comboGoodsTypeName.Value = TopZenmerioEntity.GOODSTYPENAME.ToString().Trim();
                                hd_comboTradeType.Value = TopZenmerioEntity.TRADETYPE.ToString().Trim();
                                hd_comboWMSTYPE.Value = TopZenmerioEntity.WMSTYPE.ToString().Trim();
                                hd_comboCustContact.Value = TopZenmerioEntity.SHOWNAME.ToString().Trim();
                                tbCustTEL.Text = TopZenmerioEntity.TEL.ToString().Trim(); tbCustFAX.Text = TopZenmerioEntity.FAX.ToString().Trim(); tbCustEMAIL.Text = TopZenmerioEntity.EMAIL.ToString().Trim();
                                // An unset DateTime is DateTime.MinValue, whose text contains the
                                // year "0001". Such dates are shown as empty rather than as a real
                                // day; the same test is repeated for every date field below.
                                if (TopZenmerioEntity.TARRIFSPAIEDTIEM.ToString().Trim().IndexOf("0001") > -1)
                                { tbTARRIFSPAIEDTIEM.Text = ""; }
                                else
                                { tbTARRIFSPAIEDTIEM.Text = TopZenmerioEntity.TARRIFSPAIEDTIEM.ToString("yyyy-MM-dd").Trim(); }
                                tbApproveNo.Text = TopZenmerioEntity.APPROVENO.ToString().Trim();
                                // The copied bill and consignment numbers are cleared. getEnter
                                // then generates fresh ones through the code rules instead of
                                // reusing the source's values.
                                tbHBLNO.Text = "";
                                tbCUSTNO.Text = "";
                                tbCOUNTRYOFORIGIN.Text = TopZenmerioEntity.COUNTRYOFORIGIN.ToString().Trim();
                                tbNUMBERPLATE.Text = TopZenmerioEntity.NUMBERPLATE.ToString().Trim();
                                tbBALES.Text = TopZenmerioEntity.BALES.ToString().Trim();
                                tbCUSTOMNO.Text = TopZenmerioEntity.CUSTOMNO.ToString().Trim();
                                tbINSPECTIONNO.Text = TopZenmerioEntity.INSPECTIONNO.ToString().Trim();
                                tbNETWEIGHT.Text = TopZenmerioEntity.NETWEIGHT.ToString().Trim();
                                if (TopZenmerioEntity.CUSTOMDATE.ToString().Trim().IndexOf("0001") > -1)
                                { tbCUSTOMDATE.Text = ""; }
                                else
                                { tbCUSTOMDATE.Text = TopZenmerioEntity.CUSTOMDATE.ToString("yyyy-MM-dd").Trim(); }
                                // In the copy modes a missing inspection date becomes today's
                                // date; the edit branch leaves it empty instead.
                                if (TopZenmerioEntity.INSPECTIONDATE.ToString().Trim().IndexOf("0001") > -1)
                                { tbINSPECTIONDATE.Text = strRQ; }
                                else
                                { tbINSPECTIONDATE.Text = TopZenmerioEntity.INSPECTIONDATE.ToString("yyyy-MM-dd").Trim(); }

                                // The copy always gets today's business date, not the source's.
                                tbBSDATE.Text = strRQ;
                                if (TopZenmerioEntity.ETD.ToString().Trim().IndexOf("0001") > -1)
                                { tbETD.Text = ""; }
                                else
                                { tbETD.Text = TopZenmerioEntity.ETD.ToString("yyyy-MM-dd").Trim(); }
                                tbFBP.Text = TopZenmerioEntity.FBP.ToString().Trim();
                                if (TopZenmerioEntity.BMDDATE.ToString().Trim().IndexOf("0001") > -1)
                                { tbBMDDATE.Text = ""; }
                                else
                                { tbBMDDATE.Text = TopZenmerioEntity.BMDDATE.ToString("yyyy-MM-dd").Trim(); }
                                if (TopZenmerioEntity.MDTDATE.ToString().Trim().IndexOf("0001") > -1)
                                { tbMDTDATE.Text = ""; }
                                else
                                { tbMDTDATE.Text = TopZenmerioEntity.MDTDATE.ToString("yyyy-MM-dd").Trim(); }

                                ddlUNITOFWEIGHT.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                                tbPKGS.Text = TopZenmerioEntity.PKGS.ToString().Trim();
                                hd_comboKINDPKGS.Value = TopZenmerioEntity.KINDPKGS.ToString().Trim();
                                tbREMARK.Text = TopZenmerioEntity.REMARK.ToString().Trim(); dvCNTRTOTAL.Value = "";

                                // A zero volume is shown as "0.0000", so the box matches the
                                // blank-form default and converts cleanly on save.
                                if (TopZenmerioEntity.CBM == 0)
                                { tbCBM.Text = "0.0000"; }
                                else
                                { tbCBM.Text = TopZenmerioEntity.CBM.ToString().Trim(); }

                                // The new key is assigned only after every field has been read,
                                // because GetID above needed the source key. The copy becomes its
                                // own master through hdMASTERNO.
                                this.ViewState["GID"] = getBSNO(); hdGid.Value = this.ViewState["GID"].ToString().Trim();
                                hdMASTERNO.Value = hdGid.Value;
                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;
                                ibFullAdd.Enabled = false;

                                // Value, unit price and currency are copied as stored. Setting
                                // SelectedValue to a currency not in the list is left to the
                                // DropDownList control.
                                tbIMPORTVALUE.Text = TopZenmerioEntity.IMPORTVALUE.ToString().Trim(); tbUNITPRICE.Text = TopZenmerioEntity.UNITPRICE.ToString().Trim();
                                ddlCURRENCY.SelectedValue = TopZenmerioEntity.CURRENCY.ToString().Trim();

                                if (TopZenmerioEntity.UPDATETIME.ToString().Trim().IndexOf("0001") > -1)
                                { tbUPDATETIME.Text = ""; }
                                else
                                { tbUPDATETIME.Text = TopZenmerioEntity.UPDATETIME.ToString("yyyy-MM-dd").Trim(); }
                            }
                            #endregion
                            break;
                        case "addhblno":
                            #region 新增分提单号
                            lbBSSTATUS.Text = "未锁定"; lbFEESTATUS.Text = "未锁定";
                            hd_comboBLTYPE.Value = "整箱"; ddlBSTYPE.Text = "分单";

                            string strnum;
                            // Loads the record named by id as the parent of the child bill being
                            // prepared.
                            TopZenmerioEntity = SeaImportInfoDA.GetID(this.ViewState["GID"].ToString().Trim());
                            if (TopZenmerioEntity.BSNO != null)
                            {
                                // The child keeps the parent's master key and records the parent's
                                // BSNO as PARENTID. It also sits one level deeper; for example, a
                                // parent at LEVELS 0 gives a child at LEVELS 1.
                                hdMASTERNO.Value = TopZenmerioEntity.MASTERNO.ToString().Trim();
                                hdPARENTID.Value = TopZenmerioEntity.BSNO.ToString().Trim();
                                hdLEVELS.Value = (int.Parse(TopZenmerioEntity.LEVELS.ToString().Trim()) + 1).ToString();

                                // The key is emptied here and replaced with a fresh one near the
                                // end of this block, so no field copied in between is tied to the
                                // parent's key.
                                this.ViewState["GID"] = "";
                                hdGid.Value = "";

                                if (TopZenmerioEntity.BSSTATUS.ToString().Trim() == "False")
                                {
                                    lbBSSTATUS.Text = "未锁定";
                                }
                                else
                                {
                                    lbBSSTATUS.Text = "锁定";
                                }
                                if (TopZenmerioEntity.FEESTATUS.ToString().Trim() == "False")
                                {
                                    lbFEESTATUS.Text = "未锁定";
                                }
                                else
                                {
                                    lbFEESTATUS.Text = "锁定";
                                }
                                // 应用会计期间
                                tbACCDATE.Text = DateTime.Parse(strdate).Year.ToString().Trim() + "-" + DateTime.Parse(strdate).Month.ToString().Trim();

                                // Counts existing children of the same parent and adds one. For
                                // example, a parent that already has two children gives "3", so
                                // the master bill becomes the parent's MBLNO followed by "-3".
                                strnum = T_ALL_DA.GetStrSQL("num", "select (count(*)+1) as num from op_Zenmerio where PARENTID='" + SqlSafe(hdPARENTID.Value.Trim()) + "'");
                                tbMBLNO.Text = TopZenmerioEntity.MBLNO.ToString().Trim() + "-" + strnum;
                                tbHBLNO.Text = TopZenmerioEntity.HBLNO.ToString().Trim();
                                tbCUSTNO.Text = TopZenmerioEntity.CUSTNO.ToString().Trim();
                                hd_comboCUSTOMERNAME.Value = TopZenmerioEntity.CUSTOMERNAME.ToString().Trim();
                                hd_comboVESSEL.Value = TopZenmerioEntity.VESSEL.ToString().Trim();
                                hd_comboVOYNO.Value = TopZenmerioEntity.VOYNO.ToString().Trim();
                                hd_comboPORTLOAD.Value = TopZenmerioEntity.PORTLOAD.ToString().Trim();
                                hd_comboPORTDISCHARGE.Value = TopZenmerioEntity.PORTDISCHARGE.ToString().Trim();
                                hd_comboGOODSNAME.Value = TopZenmerioEntity.GOODSNAME.ToString().Trim();
                                tbKGS.Text = TopZenmerioEntity.KGS.ToString().Trim();
                                hd_comboOP.Value = TopZenmerioEntity.OP.ToString().Trim();
                                hd_comboCUSTSERVICE.Value = TopZenmerioEntity.CUSTSERVICE.ToString().Trim();
                                hd_comboSALE.Value = TopZenmerioEntity.SALE.ToString().Trim();
                                hd_comboCUSTOMSER.Value = TopZenmerioEntity.CUSTOMSER.ToString().Trim();
                                hd_comboINSPECTION.Value = TopZenmerioEntity.INSPECTION.ToString().Trim();
                                hd_comboCARRIER.Value = TopZenmerioEntity.CARRIER.ToString().Trim();
                                hd_comboTRUCKER.Value = TopZenmerioEntity.TRUCKER.ToString().Trim();
                                hd_comboBSSOURCE.Value = TopZenmerioEntity.BSSOURCE.ToString().Trim();
                                hd_comboBSSOURCEDETAIL.Value = TopZenmerioEntity.BSSOURCEDETAIL.ToString().Trim();
                                tbCONTRACTNO.Text = TopZenmerioEntity.CONTRACTNO.ToString().Trim();
                                hd_comboSALEDEPT.Value = TopZenmerioEntity.SALEDEPT.ToString().Trim();
                                hdCOMPANYID.Value = TopZenmerioEntity.CORPID.ToString().Trim();
                                hd_comboTradingAgency.Value = TopZenmerioEntity.TRADINGAGENCY.ToString().Trim();
                                hd_comboGoodsTypeName.Value = TopZenmerioEntity.GOODSTYPENAME.ToString().Trim();
                                hd_comboTradeType.Value = TopZenmerioEntity.TRADETYPE.ToString().Trim();
                                hd_comboWMSTYPE.Value = TopZenmerioEntity.WMSTYPE.ToString().Trim();
                                hd_comboCustContact.Value = TopZenmerioEntity.SHOWNAME.ToString().Trim();
                                tbCustTEL.Text = TopZenmerioEntity.TEL.ToString().Trim(); tbCustFAX.Text = TopZenmerioEntity.FAX.ToString().Trim(); tbCustEMAIL.Text = TopZenmerioEntity.EMAIL.ToString().Trim();
                                if (TopZenmerioEntity.TARRIFSPAIEDTIEM.ToString().Trim().IndexOf("0001") > -1)
                                { tbTARRIFSPAIEDTIEM.Text = ""; }
                                else
                                { tbTARRIFSPAIEDTIEM.Text = TopZenmerioEntity.TARRIFSPAIEDTIEM.ToString("yyyy-MM-dd").Trim(); }
                                tbApproveNo.Text = TopZenmerioEntity.APPROVENO.ToString().Trim();
                                // Consignment and house bill numbers are blanked so getEnter
                                // generates new ones for the child.
                                tbHBLNO.Text = "";
                                tbCUSTNO.Text = "";
                                tbCOUNTRYOFORIGIN.Text = TopZenmerioEntity.COUNTRYOFORIGIN.ToString().Trim();
                                tbNUMBERPLATE.Text = TopZenmerioEntity.NUMBERPLATE.ToString().Trim();
                                tbBALES.Text = TopZenmerioEntity.BALES.ToString().Trim();
                                tbCUSTOMNO.Text = TopZenmerioEntity.CUSTOMNO.ToString().Trim();
                                tbINSPECTIONNO.Text = TopZenmerioEntity.INSPECTIONNO.ToString().Trim();
                                tbNETWEIGHT.Text = TopZenmerioEntity.NETWEIGHT.ToString().Trim();
                                if (TopZenmerioEntity.CUSTOMDATE.ToString().Trim().IndexOf("0001") > -1)
                                { tbCUSTOMDATE.Text = ""; }
                                else
                                { tbCUSTOMDATE.Text = TopZenmerioEntity.CUSTOMDATE.ToString("yyyy-MM-dd").Trim(); }
                                if (TopZenmerioEntity.INSPECTIONDATE.ToString().Trim().IndexOf("0001") > -1)
                                { tbINSPECTIONDATE.Text = strRQ; }
                                else
                                { tbINSPECTIONDATE.Text = TopZenmerioEntity.INSPECTIONDATE.ToString("yyyy-MM-dd").Trim(); }

                                tbBSDATE.Text = strRQ;
                                if (TopZenmerioEntity.ETD.ToString().Trim().IndexOf("0001") > -1)
                                { tbETD.Text = ""; }
                                else
                                { tbETD.Text = TopZenmerioEntity.ETD.ToString("yyyy-MM-dd").Trim(); }
                                tbFBP.Text = TopZenmerioEntity.FBP.ToString().Trim();
                                if (TopZenmerioEntity.BMDDATE.ToString().Trim().IndexOf("0001") > -1)
                                { tbBMDDATE.Text = ""; }
                                else
                                { tbBMDDATE.Text = TopZenmerioEntity.BMDDATE.ToString("yyyy-MM-dd").Trim(); }
                                if (TopZenmerioEntity.MDTDATE.ToString().Trim().IndexOf("0001") > -1)
                                { tbMDTDATE.Text = ""; }
                                else
                                { tbMDTDATE.Text = TopZenmerioEntity.MDTDATE.ToString("yyyy-MM-dd").Trim(); }

                                ddlUNITOFWEIGHT.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                                tbPKGS.Text = TopZenmerioEntity.PKGS.ToString().Trim();
                                hd_comboKINDPKGS.Value = TopZenmerioEntity.KINDPKGS.ToString().Trim();
                                tbREMARK.Text = TopZenmerioEntity.REMARK.ToString().Trim();

                                if (TopZenmerioEntity.CBM == 0)
                                { tbCBM.Text = "0.0000"; }
                                else
                                { tbCBM.Text = TopZenmerioEntity.CBM.ToString().Trim(); }
                                // The container summary is not copied; it is rebuilt from the
                                // child's own op_ctn rows when containers are posted.
                                dvCNTRTOTAL.Value = "";

                                // The child gets its own fresh key. Unlike addfull, hdMASTERNO
                                // keeps the parent's master key that was set above.
                                this.ViewState["GID"] = getBSNO(); hdGid.Value = this.ViewState["GID"].ToString().Trim();
                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;
                                ibFullAdd.Enabled = false;

                                tbIMPORTVALUE.Text = TopZenmerioEntity.IMPORTVALUE.ToString().Trim(); tbUNITPRICE.Text = TopZenmerioEntity.UNITPRICE.ToString().Trim();
                                ddlCURRENCY.SelectedValue = TopZenmerioEntity.CURRENCY.ToString().Trim();

                                if (TopZenmerioEntity.UPDATETIME.ToString().Trim().IndexOf("0001") > -1)
                                { tbUPDATETIME.Text = ""; }
                                else
                                { tbUPDATETIME.Text = TopZenmerioEntity.UPDATETIME.ToString("yyyy-MM-dd").Trim(); }
                            }
                            #endregion
                            break;
                        case "edit":
                            #region 编辑
                            // Loads the stored order named by the id query value; the edit branch
                            // relies on that value having set ViewState["GID"].
                            TopZenmerioEntity = SeaImportInfoDA.GetID(this.ViewState["GID"].ToString().Trim());
                            if (TopZenmerioEntity.BSNO != null)
                            {
                                // Master, parent and level are kept exactly as stored, so saving
                                // an edit never moves the order within its bill tree.
                                hdMASTERNO.Value = TopZenmerioEntity.MASTERNO.ToString().Trim();
                                hdPARENTID.Value = TopZenmerioEntity.PARENTID.ToString().Trim();
                                hdLEVELS.Value = TopZenmerioEntity.LEVELS.ToString().Trim();

                                if (TopZenmerioEntity.BSSTATUS.ToString().Trim() == "False")
                                {
                                    lbBSSTATUS.Text = "未锁定";
                                }
                                else
                                {
                                    lbBSSTATUS.Text = "锁定";
                                }
                                if (TopZenmerioEntity.FEESTATUS.ToString().Trim() == "False")
                                {
                                    lbFEESTATUS.Text = "未锁定";
                                }
                                else
                                {
                                    lbFEESTATUS.Text = "锁定";
                                }
                                // The stored accounting period is shown as saved, not recomputed
                                // from today's date.
                                tbACCDATE.Text = TopZenmerioEntity.ACCDATE.ToString().Trim();
                                hd_comboBLTYPE.Value = TopZenmerioEntity.BLTYPE.ToString().Trim();
                                ddlBSTYPE.Text = TopZenmerioEntity.BSTYPE.ToString().Trim();
                                // hdBSTYPE keeps the stored business type in a hidden field next
                                // to the editable drop-down.
                                hdBSTYPE.Value = TopZenmerioEntity.BSTYPE.ToString().Trim();

                                tbMBLNO.Text = TopZenmerioEntity.MBLNO.ToString().Trim();
                                tbHBLNO.Text = TopZenmerioEntity.HBLNO.ToString().Trim();
                                // 获取编码规则
                                getCodeRuleEnabled("分提单号", "HBLNO");
                                // After each number is loaded, getCodeRuleEnabled may turn its box
                                // off when a started code rule forbids manual edits.
                                tbCUSTNO.Text = TopZenmerioEntity.CUSTNO.ToString().Trim();
                                // 获取编码规则
                                getCodeRuleEnabled("委托编号", "CUSTNO");
                                // On a locked page both number boxes are forced off, overriding
                                // whatever the code rules just allowed.
                                if (hdEnabled.Value == "false")
                                {
                                    tbHBLNO.Enabled = false;
                                    tbCUSTNO.Enabled = false;
                                }

                                hd_comboCUSTOMERNAME.Value = TopZenmerioEntity.CUSTOMERNAME.ToString().Trim();
                                hd_comboVESSEL.Value = TopZenmerioEntity.VESSEL.ToString().Trim();
                                hd_comboVOYNO.Value = TopZenmerioEntity.VOYNO.ToString().Trim();
                                hd_comboPORTLOAD.Value = TopZenmerioEntity.PORTLOAD.ToString().Trim();
                                hd_comboPORTDISCHARGE.Value = TopZenmerioEntity.PORTDISCHARGE.ToString().Trim();
                                hd_comboGOODSNAME.Value = TopZenmerioEntity.GOODSNAME.ToString().Trim();
                                tbKGS.Text = TopZenmerioEntity.KGS.ToString().Trim();
                                hd_comboOP.Value = TopZenmerioEntity.OP.ToString().Trim();
                                hd_comboCUSTSERVICE.Value = TopZenmerioEntity.CUSTSERVICE.ToString().Trim();
                                hd_comboSALE.Value = TopZenmerioEntity.SALE.ToString().Trim();
                                hd_comboCUSTOMSER.Value = TopZenmerioEntity.CUSTOMSER.ToString().Trim();
                                hd_comboINSPECTION.Value = TopZenmerioEntity.INSPECTION.ToString().Trim();
                                hd_comboCARRIER.Value = TopZenmerioEntity.CARRIER.ToString().Trim();
                                hd_comboTRUCKER.Value = TopZenmerioEntity.TRUCKER.ToString().Trim();
                                hd_comboBSSOURCE.Value = TopZenmerioEntity.BSSOURCE.ToString().Trim();
                                hd_comboBSSOURCEDETAIL.Value = TopZenmerioEntity.BSSOURCEDETAIL.ToString().Trim();
                                tbCONTRACTNO.Text = TopZenmerioEntity.CONTRACTNO.ToString().Trim();
                                hd_comboSALEDEPT.Value = TopZenmerioEntity.SALEDEPT.ToString().Trim();
                                hdCOMPANYID.Value = TopZenmerioEntity.CORPID.ToString().Trim();
                                tbCOUNTRYOFORIGIN.Text = TopZenmerioEntity.COUNTRYOFORIGIN.ToString().Trim();
                                tbNUMBERPLATE.Text = TopZenmerioEntity.NUMBERPLATE.ToString().Trim();
                                tbBALES.Text = TopZenmerioEntity.BALES.ToString().Trim();
                                tbCUSTOMNO.Text = TopZenmerioEntity.CUSTOMNO.ToString().Trim();
                                tbINSPECTIONNO.Text = TopZenmerioEntity.INSPECTIONNO.ToString().Trim();
                                tbNETWEIGHT.Text = TopZenmerioEntity.NETWEIGHT.ToString().Trim();

                                hd_comboTradingAgency.Value = TopZenmerioEntity.TRADINGAGENCY.ToString().Trim();
                                hd_comboGoodsTypeName.Value = TopZenmerioEntity.GOODSTYPENAME.ToString().Trim();
                                hd_comboTradeType.Value = TopZenmerioEntity.TRADETYPE.ToString().Trim();
                                hd_comboWMSTYPE.Value = TopZenmerioEntity.WMSTYPE.ToString().Trim();
                                hd_comboCustContact.Value = TopZenmerioEntity.SHOWNAME.ToString().Trim();
                                tbCustTEL.Text = TopZenmerioEntity.TEL.ToString().Trim(); tbCustFAX.Text = TopZenmerioEntity.FAX.ToString().Trim(); tbCustEMAIL.Text = TopZenmerioEntity.EMAIL.ToString().Trim();
                                tbApproveNo.Text = TopZenmerioEntity.APPROVENO.ToString().Trim();

                                if (TopZenmerioEntity.TARRIFSPAIEDTIEM.ToString().Trim().IndexOf("0001") > -1)
                                { tbTARRIFSPAIEDTIEM.Text = ""; }
                                else
                                { tbTARRIFSPAIEDTIEM.Text = TopZenmerioEntity.TARRIFSPAIEDTIEM.ToString("yyyy-MM-dd").Trim(); }

                                if (TopZenmerioEntity.CUSTOMDATE.ToString().Trim().IndexOf("0001") > -1)
                                { tbCUSTOMDATE.Text = ""; }
                                else
                                { tbCUSTOMDATE.Text = TopZenmerioEntity.CUSTOMDATE.ToString("yyyy-MM-dd").Trim(); }
                                if (TopZenmerioEntity.INSPECTIONDATE.ToString().Trim().IndexOf("0001") > -1)
                                { tbINSPECTIONDATE.Text = ""; }
                                else
                                { tbINSPECTIONDATE.Text = TopZenmerioEntity.INSPECTIONDATE.ToString("yyyy-MM-dd").Trim(); }
                                // 操作日期
                                if (TopZenmerioEntity.BSDATE.ToString().Trim().IndexOf("0001") > -1)
                                { tbBSDATE.Text = strRQ; }
                                else
                                { tbBSDATE.Text = TopZenmerioEntity.BSDATE.ToString("yyyy-MM-dd").Trim(); }
                                // 预计开船时间
                                if (TopZenmerioEntity.ETD.ToString().Trim().IndexOf("0001") > -1)
                                { tbETD.Text = ""; }
                                else
                                { tbETD.Text = TopZenmerioEntity.ETD.ToString("yyyy-MM-dd").Trim(); }

                                tbFBP.Text = TopZenmerioEntity.FBP.ToString().Trim();
                                if (TopZenmerioEntity.BMDDATE.ToString().Trim().IndexOf("0001") > -1)
                                { tbBMDDATE.Text = ""; }
                                else
                                { tbBMDDATE.Text = TopZenmerioEntity.BMDDATE.ToString("yyyy-MM-dd").Trim(); }
                                if (TopZenmerioEntity.MDTDATE.ToString().Trim().IndexOf("0001") > -1)
                                { tbMDTDATE.Text = ""; }
                                else
                                { tbMDTDATE.Text = TopZenmerioEntity.MDTDATE.ToString("yyyy-MM-dd").Trim(); }
                                ddlUNITOFWEIGHT.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                                tbPKGS.Text = TopZenmerioEntity.PKGS.ToString().Trim();
                                hd_comboKINDPKGS.Value = TopZenmerioEntity.KINDPKGS.ToString().Trim();
                                // The stored container summary is placed in dvCNTRTOTAL, and
                                // getEdit writes it back on save.
                                tbREMARK.Text = TopZenmerioEntity.REMARK.ToString().Trim(); dvCNTRTOTAL.Value = TopZenmerioEntity.CNTRTOTAL.ToString().Trim();

                                if (TopZenmerioEntity.CBM == 0)
                                { tbCBM.Text = "0.0000"; }
                                else
                                { tbCBM.Text = TopZenmerioEntity.CBM.ToString().Trim(); }

                                tbIMPORTVALUE.Text = TopZenmerioEntity.IMPORTVALUE.ToString().Trim(); tbUNITPRICE.Text = TopZenmerioEntity.UNITPRICE.ToString().Trim();
                                // An empty or null currency selects the first list entry instead
                                // of setting SelectedValue to "".
                                if (TopZenmerioEntity.CURRENCY == "" || TopZenmerioEntity.CURRENCY == null)
                                {
                                    ddlCURRENCY.SelectedIndex = 0;
                                }
                                else
                                {
                                    ddlCURRENCY.SelectedValue = TopZenmerioEntity.CURRENCY.ToString().Trim();
                                }

                                if (TopZenmerioEntity.UPDATETIME.ToString().Trim().IndexOf("0001") > -1)
                                { tbUPDATETIME.Text = ""; }
                                else
                                { tbUPDATETIME.Text = TopZenmerioEntity.UPDATETIME.ToString("yyyy-MM-dd").Trim(); }

                                // i, j and k receive the red, green and blue parts of a colour;
                                // temp1 and temp2 hold the comma positions.
                                int i = 0,j = 0,k = 0;
                                int temp1 = 0, temp2 = 0;
                                #region 业务状态颜色
                                string strColor;
                                // The status colour for the "海运进口" business type comes back as
                                // text of the form "R,G,B"; an empty or null result leaves the
                                // label's colour unchanged.
                                strColor = T_ALL_DA.GetTCodeBsstatus("海运进口", TopZenmerioEntity.BSSTATUS);
                                i = 0; j = 0; k = 0;
                                temp1 = 0; temp2 = 0;
                                if (strColor != "" && strColor != null)
                                {
                                    // The text is split at its first and last comma. For
                                    // "12,34,56", temp1 is 2 and temp2 is 5, so i parses "12", j
                                    // parses the two characters from index 3 ("34"), and k parses
                                    // from index 6 to the end ("56").
                                    temp1 = strColor.IndexOf(",");
                                    temp2 = strColor.LastIndexOf(",");
                                    i = int.Parse(strColor.Substring(0, temp1));
                                    j = int.Parse(strColor.Substring(temp1 + 1, temp2 - (temp1 + 1)));
                                    k = int.Parse(strColor.Substring(temp2 + 1, strColor.Length - (temp2 + 1))); ;
                                    lbBSSTATUS.BackColor = System.Drawing.Color.FromArgb(i, j, k);
                                }
                                #endregion
                                // The fee colour is looked up by the label's current text ("锁定" or
                                // "未锁定"), not by the stored bool.
                                strColor = T_ALL_DA.GetTCodeFeeColor(lbFEESTATUS.Text.Trim());
                                if (strColor != "" && strColor != null)
                                {
                                    temp1 = strColor.IndexOf(",");
                                    temp2 = strColor.LastIndexOf(",");
                                    i = int.Parse(strColor.Substring(0, temp1));
                                    j = int.Parse(strColor.Substring(temp1 + 1, temp2 - (temp1 + 1)));
                                    k = int.Parse(strColor.Substring(temp2 + 1, strColor.Length - (temp2 + 1))); ;
                                    lbFEESTATUS.BackColor = System.Drawing.Color.FromArgb(i, j, k); ;
                                }
                            }
                            // Delete and the add buttons are turned on only when the page is
                            // enabled. This runs even when no record was found.
                            if (hdEnabled.Value == "true")
                            {
                                ibDel.Enabled = true;
                                ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                            }
                            #endregion
                            break;
                        default:
                            break;
                    }
                }
                else
                {

                }
                // 操作权限，显示权限
                if (hdEnabled.Value == "true")
                {
                    #region 单据控制
                    // Operate-range checks apply only to edits; every other mode gets the fully
                    // enabled state again.
                    if (strHandleType.Trim() == "edit")
                    {
                        // Both ranges are read for the same user and the list module. When they
                        // are equal, nothing below changes the controls.
                        strVISIBLERANGE = RangeDA.GetVISIBLERANGE(hdUserID.Value.Trim(), "modSeaImportList");
                        strOPERATERANGE = RangeDA.GetOPERATERANGE(hdUserID.Value.Trim(), "modSeaImportList");
                        strPerson = "";
                        if (strVISIBLERANGE.Trim() != strOPERATERANGE.Trim())
                        {
                            // Range "0" lets the user operate on every order, so nothing is
                            // disabled.
                            if (strOPERATERANGE.Trim().Equals("0"))//全部
                            {

                            }
                            else if (strOPERATERANGE.Trim().Equals("1"))//公司
                            {
                                // Range "1" asks whether the order falls within the user's
                                // company. An empty answer locks the form. Add and full add are
                                // turned back on after getEnabled, so the user can still start a
                                // new order.
                                strPerson = RangeDA.GetSeaImportListCompany(hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                                if (strPerson == "")
                                {
                                    getEnabled();
                                }
                                ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                            }
                            else if (strOPERATERANGE.Trim().Equals("2"))//部门
                            {
                                // Range "2" performs the same test at department level, with the
                                // same rule that the add buttons stay usable.
                                strPerson = RangeDA.GetSeaImportListDEPT(hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                                if (strPerson == "")
                                {
                                    getEnabled();
                                }
                                ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                            }
                            else if (strOPERATERANGE.Trim().Equals("3"))//个人
                            {
                                // Range "3" performs the same test against orders tied to the user
                                // personally.
                                strPerson = RangeDA.GetSeaImportListPerson(hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                                if (strPerson == "")
                                {
                                    getEnabled();
                                }
                                ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                            }
                            else if (strOPERATERANGE.Trim().Equals("4"))//无
                            {
                                // Range "4" allows no operations, so the page stays fully locked
                                // and, unlike the other ranges, the add buttons stay off.
                                getEnabled();
                            }
                        }
                    }
                    else
                    {
                        getEnabledTrue();
                    }
                    #endregion
                }
            }
            // Both hidden containers are read on every request, including the first, before any
            // save or container processing.
            recvJSON = "";recvJSON = recvContainer.Value.Trim();
            recvJSON_3 = ""; recvJSON_3 = recvContainer_3.Value.Trim();

            // Nothing is saved or processed until an order key exists in ViewState.
            if (this.ViewState["GID"] != null)
            {
                // A hidden hdEnter of "0" makes this request save the form through getEnter.
                // Page_Load runs before any button's click handler, so this save happens first in
                // the request.
                if (hdEnter.Value == "0")
                {
                    getEnter();
                }
                // The key is published to two hidden fields that the client grid and the
                // attachment list read as their order number.
                strSeaBSNO = this.ViewState["GID"].ToString().Trim();
                dvOrderNumVal.Value = this.ViewState["GID"].ToString().Trim();
                dvOrderNumVal_3.Value = this.ViewState["GID"].ToString().Trim();
                if (!recvJSON.Trim().Equals(""))
                {
                    // Parses the posted JSON and merges it into op_ctn for this order, then clears
                    // both the field and the control so a later postback cannot resend it.
                    CalbeRo.Models.JsonTopCtnGroupEntity topCtnGroupEntity = GetPostEntity(recvJSON);
                    List<CalbeRo.Models.JsonTopCtnEntity> iListTopCtn2 = new List<CalbeRo.Models.JsonTopCtnEntity>();
                    iListTopCtn2 = topCtnGroupEntity.JsonTopCtnEntities;
                    SaveRecvTopCtn(topCtnGroupEntity);
                    recvJSON = "";
                    recvContainer.Value = "";
                }
                // Any value in the attachment container triggers the upload-and-insert in
                // getFuJianEnter; the value is cleared afterwards.
                if (!recvJSON_3.Trim().Equals(""))
                {
                    // 附件表
                    getFuJianEnter();
                    recvJSON_3 = "";
                    recvContainer_3.Value = "";
                }
            }
            else
            { }
        }
        #endregion  页面加载方法

        #region 禁用操作
        /// <summary>
        /// Puts the page into read-only mode and records it as hdEnabled "false". The edit branch
        /// and the permission block check that value.
        /// </summary>
        protected void getEnabled()
        {
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            
            // ibEnter, imgFresh and ibPrint are HTML controls switched through Disabled, whereas
            // the image buttons are server WebControls switched through Enabled.
            ibEnter.Disabled = true;
            imgFresh.Disabled = true;
            ibDel.Enabled = false;
            ibPrint.Disabled = true;

            hdEnabled.Value = "false";

            tbACCDATE.Enabled = false;

            hd_comboBLTYPE.Disabled = true; ddlBSTYPE.Enabled = false;
            tbMBLNO.Enabled = false;
            // 获取编码规则
            getCodeRuleEnabled("分提单号", "HBLNO");
            // 获取编码规则
            getCodeRuleEnabled("委托编号", "CUSTNO");
            tbCUSTNO.Enabled = false;

            tbHBLNO.Enabled = false;

            // The grid toolbar divs and the container grid are disabled together, so no container
            // rows can be posted while the page is locked.
            divadd.Disabled = true;
            divsave.Disabled = true;
            divdel.Disabled = true;
            divrollback.Disabled = true;
            divrefresh.Disabled = true;
            divctn.Disabled = true;
            mygrid_container_recv.Disabled = true;
            
            tbETD.Enabled = false; tbKGS.Enabled = false; tbCONTRACTNO.Enabled = false;

            tbCOUNTRYOFORIGIN.Enabled = false; tbNUMBERPLATE.Enabled = false; tbBALES.Enabled = false;
            tbCUSTOMNO.Enabled = false;
            tbINSPECTIONNO.Enabled = false; tbNETWEIGHT.Enabled = false;
            tbCBM.Enabled = false;

            tbIMPORTVALUE.Enabled = false; tbUNITPRICE.Enabled = false; ddlCURRENCY.Enabled = false;

            dvCNTRTOTAL.Disabled = true;

            tbCUSTOMDATE.Enabled = false; tbINSPECTIONDATE.Enabled = false; tbBSDATE.Enabled = false;

            tbPKGS.Enabled = false; ddlUNITOFWEIGHT.Enabled = false; ddlUNITOFWEIGHT2.Enabled = false;
            tbFBP.Enabled = false; tbBMDDATE.Enabled = false; tbMDTDATE.Enabled = false;

            tbCustTEL.Enabled = false; tbCustFAX.Enabled = false; tbCustEMAIL.Enabled = false; tbTARRIFSPAIEDTIEM.Enabled = false;
            tbApproveNo.Enabled = false;

            tbREMARK.Enabled = false;
        }
        #endregion 禁用操作
        #region 启用操作

        /// <summary>
        /// Unlocks every editable control and records hdEnabled "true".
        /// </summary>
        protected void getEnabledTrue()
        {
            ibAdd.Enabled = true;
            ibFullAdd.Enabled = true;

            ibEnter.Disabled = false;
            imgFresh.Disabled = false;
            ibDel.Enabled = true;
            ibPrint.Disabled = false;

            hdEnabled.Value = "true";

            tbACCDATE.Enabled = true;

            hd_comboBLTYPE.Disabled = false; ddlBSTYPE.Enabled = true;
            tbMBLNO.Enabled = true;
            tbCUSTNO.Enabled = true;

            // Both number boxes are turned on first, then the code-rule calls may turn either back
            // off when a started rule forbids manual edits. That is why the calls come last.
            tbHBLNO.Enabled = true;
            // 获取编码规则
            getCodeRuleEnabled("分提单号", "HBLNO");
            // 获取编码规则
            getCodeRuleEnabled("委托编号", "CUSTNO");

            divadd.Disabled = false;
            divsave.Disabled = false;
            divdel.Disabled = false;
            divrollback.Disabled = false;
            divrefresh.Disabled = false;
            divctn.Disabled = false;
            mygrid_container_recv.Disabled = false;
            
            tbETD.Enabled = true; tbKGS.Enabled = true; tbCONTRACTNO.Enabled = true;

            tbCOUNTRYOFORIGIN.Enabled = true; tbNUMBERPLATE.Enabled = true; tbBALES.Enabled = true;
            tbCUSTOMNO.Enabled = true;
            tbINSPECTIONNO.Enabled = true; tbNETWEIGHT.Enabled = true;
            tbCBM.Enabled = true;
            tbIMPORTVALUE.Enabled = true; tbUNITPRICE.Enabled = true; ddlCURRENCY.Enabled = true;
            dvCNTRTOTAL.Disabled = false;

            tbCUSTOMDATE.Enabled = true; tbINSPECTIONDATE.Enabled = true; tbBSDATE.Enabled = true;

            tbPKGS.Enabled = true; ddlUNITOFWEIGHT.Enabled = true; ddlUNITOFWEIGHT2.Enabled = true;
            tbFBP.Enabled = true; tbBMDDATE.Enabled = true; tbMDTDATE.Enabled = true;

            tbCustTEL.Enabled = true; tbCustFAX.Enabled = true; tbCustEMAIL.Enabled = true; tbTARRIFSPAIEDTIEM.Enabled = true;
            tbApproveNo.Enabled = true;

            tbREMARK.Enabled = true;
        }
        #endregion 启用操作

        #region 生成编码
        /// <summary>
        /// 获取编码规则
        /// </summary>
        /// <param name="strRULENAME"></param>
        /// <param name="strfield"></param>
        protected void getCodeRuleEnabled(string strRULENAME,string strfield)
        {
            // Applies the edit rule of the named code rule to one number box. Only the first
            // matching rule row with RULETYPE 2 counts. If no row exists, or the rule is not
            // started, the box keeps whatever state it had before the call.
            DataSet tempDS;

            tempDS = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim() + "' and RULETYPE=2");
            if (tempDS != null)
            {
                if (tempDS.Tables[0].Rows.Count > 0)
                {
                    // 启用编码规则
                    if (tempDS.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // strfield picks the box: "HBLNO" for the house bill and "CUSTNO" for the
                        // consignment number. ISALLOWEDITS "True" enables the box; any other value
                        // disables it.
                        if (strfield == "HBLNO")
                        {
                            // 分提单号
                            if (tempDS.Tables[0].Rows[0]["ISALLOWEDITS"].ToString().Trim().Equals("True"))
                            {
                                tbHBLNO.Enabled = true;
                            }
                            else
                            {
                                tbHBLNO.Enabled = false;
                            }
                        }
                        else if (strfield == "CUSTNO")
                        {
                            // 委托编号
                            if (tempDS.Tables[0].Rows[0]["ISALLOWEDITS"].ToString().Trim().Equals("True"))
                            {
                                tbCUSTNO.Enabled = true;
                            }
                            else
                            {
                                tbCUSTNO.Enabled = false;
                            }
                        }
                        
                    }
                }
            }
        }
        /// <summary>
        /// 获取编码规则
        /// </summary>
        /// <param name="strRULENAME"></param>
        /// <param name="strfield"></param>
        /// <returns></returns>
        protected string getCodeRule(string strRULENAME, string strfield)
        {
            // 返回获取的编码规则
            string strResult = "";
            // strYEAR holds the date part, strCOMPANY and strDEPT the placeholder values, iLeg the
            // number width, and iIndex the next sequence number.
            string strYEAR = ""; string strCOMPANY = ""; string strDEPT = ""; string strMONTH = "";
            string strNum = "";
            int iLeg = 0; int iIndex = 0;
            string strContent = "";
            DataSet tempDS;

            // Reads the same rule row as getCodeRuleEnabled. If no row exists or the rule is not
            // started, the method returns "".
            tempDS = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim() + "' and RULETYPE=2");
            if (tempDS != null)
            {
                if (tempDS.Tables[0].Rows.Count > 0)
                {
                    // 启用编码规则
                    if (tempDS.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // Applies the rule's edit setting to the box before building the number,
                        // so the box state always matches the rule that produced the value.
                        getCodeRuleEnabled(strRULENAME, strfield);

                        #region 判断编码规则的使用时间
                        if (tempDS.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            #region 版
                            // 判断获取编号的日期
                            if (tbETD.Text.Trim() == "")
                            {
                                // With the "业务日期" date source the number is built from the ETD
                                // box. An empty ETD returns "" at once, and the caller keeps that
                                // empty number.
                                return "";
                            }

                            // With ISCLEAREDINEARLY "True" the date part is year plus two-digit
                            // month, so each month gets its own prefix and its own count.
                            // Otherwise it is the year alone. RULEYEAR "4" gives a four-digit year
                            // and "2" a two-digit year; any other value leaves the date part
                            // empty.
                            DateTime enterDate = Convert.ToDateTime(tbETD.Text.Trim());
                            if (tempDS.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (tempDS.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    // 年份4位
                                    strYEAR = enterDate.ToString("yyyy") + enterDate.ToString("MM");
                                }
                                else if (tempDS.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    // 年份2位
                                    strYEAR = enterDate.ToString("yy") + enterDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (tempDS.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    // 年份4位
                                    strYEAR = enterDate.ToString("yyyy");
                                }
                                else if (tempDS.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    // 年份2位
                                    strYEAR = enterDate.ToString("yy");
                                }
                            }
                            #endregion
                        }
                        else if (tempDS.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                        {
                            if (tbACCDATE.Text.Trim() == "")
                            {
                                // With the "会计期间" source an empty accounting period likewise
                                // returns "".
                                return "";
                            }
                            // The accounting period holds only year and month, with the month
                            // unpadded as Page_Load writes it. Appending "-01" turns it into a
                            // full date that Convert.ToDateTime can parse.
                            DateTime enterDate = Convert.ToDateTime(tbACCDATE.Text.Trim()+"-01");
                            if (tempDS.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (tempDS.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    // 年份4位
                                    strYEAR = enterDate.ToString("yyyy") + enterDate.ToString("MM");
                                }
                                else if (tempDS.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    // 年份2位
                                    strYEAR = enterDate.ToString("yy") + enterDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (tempDS.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    // 年份4位
                                    strYEAR = enterDate.ToString("yyyy");
                                }
                                else if (tempDS.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    // 年份2位
                                    strYEAR = enterDate.ToString("yy");
                                }
                            }
                        }
                        else if (tempDS.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // With the "自然月份" source the date part comes from the database
                            // server's current time.
                            DateTime enterDate = Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (tempDS.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (tempDS.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    // 年份4位
                                    strYEAR = enterDate.ToString("yyyy") + enterDate.ToString("MM");
                                }
                                else if (tempDS.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    // 年份2位
                                    strYEAR = enterDate.ToString("yy") + enterDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (tempDS.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    // 年份4位
                                    strYEAR = enterDate.ToString("yyyy");
                                }
                                else if (tempDS.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    // 年份2位
                                    strYEAR = enterDate.ToString("yy");
                                }
                            }
                        }

                        // 公司代码
                        if (tempDS.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            // The company code is the CODENAME of the first company linked to the
                            // user in user_company. DEPTNO below is read from sys_dept by that
                            // same company link.
                            strCOMPANY = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + SqlSafe(hdUserID.Value.Trim()) + "')");
                        }
                        // 部门代码
                        if (tempDS.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            strDEPT = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + SqlSafe(hdUserID.Value.Trim()) + "')");
                        }

                        // RULECONTENT is the rule's fixed text. The 《COMPANY》 and 《DEPT》
                        // placeholders inside it are replaced with the codes found above, or with
                        // "" when those flags are off.
                        strContent = tempDS.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strContent = strContent.Replace("《COMPANY》", strCOMPANY);
                        strContent = strContent.Replace("《DEPT》", strDEPT);

                        // An empty RULENOLENGTH gives width 0, and the zero-padding loop below
                        // then adds nothing.
                        if (tempDS.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim()=="")
                        {
                            iLeg=0;
                        }
                        else
                        {
                            iLeg = int.Parse(tempDS.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }
                        #endregion

                        // The prefix is the rule content followed by the date part; BANKSHEAD from
                        // the session company is then put in front of it.
                        strResult = strContent + strYEAR;

                        string strBANKSHEAD = "";
                        strBANKSHEAD = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'");
                        strResult = strBANKSHEAD + strResult;

                        // Finds the highest stored value of the same column that starts with the
                        // prefix, ordered as text in descending order. It reads op_zenmerio only,
                        // so numbers reserved in other tables are not seen.
                        strNum = T_ALL_DA.GetStrSQL(strfield, "select top 1 " + strfield + " from [op_zenmerio] where " + strfield + " like '" + strResult.Trim() + "%' order by " + strfield + " DESC");
                        // No earlier number with this prefix starts the sequence at 1.
                        if (strNum == "")
                        {
                            strNum = "1";
                        }
                        else
                        {
                            // The prefix is removed and the leading digits are parsed. For
                            // example, with prefix "P" and stored "P0012", the remainder "0012"
                            // gives 12, and the next number is 13. If no leading digits remain,
                            // TryParse yields 0 and the next number is 1.
                            strNum = strNum.Replace(strResult.Trim(), "");
                            int.TryParse(System.Text.RegularExpressions.Regex.Match(strNum.Trim(), "^\\d+").Value, out iIndex);
                            iIndex++;
                            strNum = iIndex.ToString();
                        }

                        // Left-pads with zeros up to the rule width. For width 4, "13" becomes
                        // "0013"; a number already longer than the width is kept as it is.
                        for (int i = iLeg - strNum.Length, j = 1; j <= i; j++)
                        {
                            strNum = "0" + strNum;
                        }
                        // 加编码
                        strResult = strResult + strNum;
                    }
                }
            }
            // Returns the full number, or "" when no rule row exists, the rule is not started or
            // the chosen date source is empty.
            return strResult;
        }


        /// <summary>
        /// Builds a new order key: the prefix "topseai" followed by the 32 hex digits of a new GUID
        /// with its dashes removed.
        /// </summary>
        protected string getBSNO()
        {
            string strGID = System.Guid.NewGuid().ToString();
            strGID = strGID.Replace("-", "");
            strGID = "topseai" + strGID;
            return strGID;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; for example, a'b
        /// becomes a''b. A null input gives "".
        /// </summary>
        protected string SqlSafe(string strValue)
        {
            if (strValue == null)
            {
                return "";
            }
            return strValue.Replace("'", "''");
        }
        #endregion 生成编码

        #region 数据获取
        /// <summary>
        /// Copies every control into TopZenmerioEntity and inserts it through InserInfo. It returns
        /// true only for a positive result. Parse failures on FBP, PKGS, LEVELS, CBM or a date
        /// throw rather than return false.
        /// </summary>
        protected bool getAdd()
        {
            #region 砖
            // The tree links come from the hidden fields set by the load cases and the add
            // buttons; LEVELS must hold integer text.
            TopZenmerioEntity.MASTERNO = hdMASTERNO.Value;
            TopZenmerioEntity.PARENTID = hdPARENTID.Value;
            TopZenmerioEntity.LEVELS = int.Parse(hdLEVELS.Value);
            TopZenmerioEntity.BSNO = this.ViewState["GID"].ToString().Trim();
                // The lock flags are rebuilt from the label texts, where "未锁定" means false and
                // anything else means true.
                if (lbBSSTATUS.Text.Trim() == "未锁定")
                {
                    TopZenmerioEntity.BSSTATUS = false;
                }
                else
                {
                    TopZenmerioEntity.BSSTATUS = true;
                }
                if (lbFEESTATUS.Text.Trim() == "未锁定")
                {
                    TopZenmerioEntity.FEESTATUS = false;
                }
                else
                {
                    TopZenmerioEntity.FEESTATUS = true;
                }


                // Orders inserted from this page are marked with the entry type "操作录入".
                TopZenmerioEntity.ORDERTYPE = "操作录入";
                TopZenmerioEntity.ACCDATE = tbACCDATE.Text.Trim(); TopZenmerioEntity.BLTYPE = hd_comboBLTYPE.Value.Trim(); TopZenmerioEntity.BSTYPE = ddlBSTYPE.Text.Trim();
                TopZenmerioEntity.MBLNO = tbMBLNO.Text.Trim();
                TopZenmerioEntity.HBLNO = tbHBLNO.Text.Trim();
                TopZenmerioEntity.CUSTNO = tbCUSTNO.Text.Trim();
                TopZenmerioEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();
                TopZenmerioEntity.VESSEL = hd_comboVESSEL.Value.Trim();
                TopZenmerioEntity.VOYNO = hd_comboVOYNO.Value.Trim();
                TopZenmerioEntity.PORTLOADID = "";
                TopZenmerioEntity.PORTLOAD = hd_comboPORTLOAD.Value.Trim();
                TopZenmerioEntity.PORTDISCHARGEID = "";
                TopZenmerioEntity.PORTDISCHARGE = hd_comboPORTDISCHARGE.Value.Trim();
                TopZenmerioEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();

                decimal KGS = 0;
                // "", "0" and "0.0000" are all stored as zero and leave the local KGS at 0 for the
                // MT comparison below.
                if (tbKGS.Text.Trim() == "" || tbKGS.Text.Trim() == "0" || tbKGS.Text.Trim() == "0.0000")
                {
                    TopZenmerioEntity.KGS = 0;
                }
                else
                {
                    // Other values are rounded to at most four decimals through the "0.####"
                    // format. For example, 1.234567 becomes 1.2346 and 5.5000 becomes 5.5.
                    TopZenmerioEntity.KGS = decimal.Parse(decimal.Parse(tbKGS.Text.Trim()).ToString("0.####"));
                    KGS = decimal.Parse(decimal.Parse(tbKGS.Text.Trim()).ToString("0.####"));
                }


                // Container counts and the summary start empty on insert. They are written later
                // by getCNTRTOTAL once op_ctn rows exist.
                TopZenmerioEntity.CNTRNO = "";
                TopZenmerioEntity.CNTR1 = 0; TopZenmerioEntity.CNTR2 = 0; TopZenmerioEntity.CNTR3 = 0; TopZenmerioEntity.CNTR4 = 0; TopZenmerioEntity.CNTR5 = 0;
                TopZenmerioEntity.CNTR6 = 0; TopZenmerioEntity.CNTR7 = 0; TopZenmerioEntity.CNTR8 = 0; TopZenmerioEntity.CNTR9 = 0; TopZenmerioEntity.CNTR10 = 0;
                TopZenmerioEntity.OTCNTR = 0;
                TopZenmerioEntity.TEU = 0;
                TopZenmerioEntity.CNTRTOTAL = "";

                TopZenmerioEntity.INPUTBY = "";
                // INPUTBY is the signed-in user's display name, read straight through SqlHelper.
                // It stays "" when the user row is missing.
                DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, "select SHOWNAME from [user] where GID ='" + SqlSafe(hdUserID.Value.Trim()) + "'");
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        TopZenmerioEntity.INPUTBY = ds.Tables[0].Rows[0]["SHOWNAME"].ToString().Trim();
                    }
                }

                TopZenmerioEntity.OP = hd_comboOP.Value.Trim();
                TopZenmerioEntity.CUSTSERVICE = hd_comboCUSTSERVICE.Value.Trim();
                TopZenmerioEntity.SALE = hd_comboSALE.Value.Trim();
                TopZenmerioEntity.CUSTOMSER = hd_comboCUSTOMSER.Value.Trim();
                TopZenmerioEntity.INSPECTION = hd_comboINSPECTION.Value.Trim();
                TopZenmerioEntity.CARRIER = hd_comboCARRIER.Value.Trim();
                TopZenmerioEntity.TRUCKER = hd_comboTRUCKER.Value.Trim();
                TopZenmerioEntity.BSSOURCE = hd_comboBSSOURCE.Value.Trim();
                TopZenmerioEntity.BSSOURCEDETAIL = hd_comboBSSOURCEDETAIL.Value.Trim();
                TopZenmerioEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
                // CORPID is the hidden company value, which in the copy and child modes is the
                // source record's company rather than the session's.
                TopZenmerioEntity.CORPID = hdCOMPANYID.Value;
                TopZenmerioEntity.SALEDEPT = hd_comboSALEDEPT.Value.Trim();

                TopZenmerioEntity.COUNTRYOFORIGIN = tbCOUNTRYOFORIGIN.Text.Trim();
                TopZenmerioEntity.NUMBERPLATE = tbNUMBERPLATE.Text.Trim();
                TopZenmerioEntity.BALES = tbBALES.Text.Trim();
                TopZenmerioEntity.CUSTOMNO = tbCUSTOMNO.Text.Trim();
                TopZenmerioEntity.INSPECTIONNO = tbINSPECTIONNO.Text.Trim();
                decimal NETWEIGHT = 0;
                if (tbNETWEIGHT.Text.Trim() == "" || tbNETWEIGHT.Text.Trim() == "0" || tbNETWEIGHT.Text.Trim() == "0.0000")
                {
                    TopZenmerioEntity.NETWEIGHT = 0;
                }
                else
                {
                    TopZenmerioEntity.NETWEIGHT = decimal.Parse(decimal.Parse(tbNETWEIGHT.Text.Trim()).ToString("0.####"));
                    NETWEIGHT = decimal.Parse(decimal.Parse(tbNETWEIGHT.Text.Trim()).ToString("0.####"));
                }

                // Empty date boxes leave the entity's date unset, and the load code later treats
                // such a date as empty through the "0001" test.
                if (tbCUSTOMDATE.Text.Trim() != "")
                { TopZenmerioEntity.CUSTOMDATE = DateTime.Parse(tbCUSTOMDATE.Text.Trim()); }
                if (tbINSPECTIONDATE.Text.Trim() != "")
                { TopZenmerioEntity.INSPECTIONDATE = DateTime.Parse(tbINSPECTIONDATE.Text.Trim()); }
                if (tbBSDATE.Text.Trim() != "")
                { TopZenmerioEntity.BSDATE = DateTime.Parse(tbBSDATE.Text.Trim()); }
                if (tbETD.Text.Trim() != "")
                { TopZenmerioEntity.ETD = DateTime.Parse(tbETD.Text.Trim()); }
                // FBP and PKGS must be integer text, because int.Parse throws on empty or decimal
                // input.
                TopZenmerioEntity.FBP = int.Parse(tbFBP.Text.Trim());
                if (tbBMDDATE.Text.Trim() != "")
                { TopZenmerioEntity.BMDDATE = DateTime.Parse(tbBMDDATE.Text.Trim()); }
                if (tbMDTDATE.Text.Trim() != "")
                { TopZenmerioEntity.MDTDATE = DateTime.Parse(tbMDTDATE.Text.Trim()); }

                TopZenmerioEntity.UNITOFWEIGHT = ddlUNITOFWEIGHT.SelectedValue.ToString().Trim();
                TopZenmerioEntity.PKGS = int.Parse(tbPKGS.Text.Trim());
                TopZenmerioEntity.KINDPKGS = hd_comboKINDPKGS.Value.ToString().Trim();
                TopZenmerioEntity.TRADINGAGENCY = hd_comboTradingAgency.Value.ToString().Trim();
                TopZenmerioEntity.GOODSTYPENAME = hd_comboGoodsTypeName.Value.ToString().Trim();
                TopZenmerioEntity.TRADETYPE = hd_comboTradeType.Value.ToString().Trim();
                TopZenmerioEntity.WMSTYPE = hd_comboWMSTYPE.Value.ToString().Trim();
                TopZenmerioEntity.SHOWNAME = hd_comboCustContact.Value.ToString().Trim();
                TopZenmerioEntity.TEL = tbCustTEL.Text.Trim(); TopZenmerioEntity.FAX = tbCustFAX.Text.Trim(); TopZenmerioEntity.EMAIL = tbCustEMAIL.Text.Trim();
                if (tbTARRIFSPAIEDTIEM.Text.Trim() != "")
                { TopZenmerioEntity.TARRIFSPAIEDTIEM = DateTime.Parse(tbTARRIFSPAIEDTIEM.Text.Trim()); }
                TopZenmerioEntity.APPROVENO = tbApproveNo.Text.Trim();

                // MT takes the larger of net weight and gross weight. For example, KGS 12.5 with
                // NETWEIGHT 13 stores 13; if they are equal, KGS is used.
                if (NETWEIGHT > KGS)
                {
                    TopZenmerioEntity.MT = NETWEIGHT;
                }
                else
                {
                    TopZenmerioEntity.MT = KGS;
                }
                TopZenmerioEntity.REMARK = tbREMARK.Text.Trim();

                // The warehouse and weighing fields are reset to empty or zero on every insert
                // from this page.
                TopZenmerioEntity.GRADE = "";
                TopZenmerioEntity.STORAGENAME = "";
                TopZenmerioEntity.ISFORCEDTODESPATCH = false;
                TopZenmerioEntity.BSKGS = 0;
                TopZenmerioEntity.ACTUALKGS = 0;
                TopZenmerioEntity.DRAFTKGS = 0;
                TopZenmerioEntity.WHARFSKGS = 0;
                TopZenmerioEntity.WMSINKGS = 0;
                TopZenmerioEntity.YARD = "";
                TopZenmerioEntity.WMSOUTKGS = 0;
                TopZenmerioEntity.DIFFERENCEKGS = 0;
                TopZenmerioEntity.WATERCONTENT = "";
                TopZenmerioEntity.WATERDENSITY = "";
                // CBM is converted without an empty check, so the box must always hold a number;
                // the load and reset code fill it with "0.0000" for that reason.
                TopZenmerioEntity.CBM = Convert.ToDecimal(tbCBM.Text.Trim());

                // "", "0" and "0.00" count as zero; any other text is converted with
                // Convert.ToDecimal.
                if (tbIMPORTVALUE.Text.Trim() == "" || tbIMPORTVALUE.Text.Trim() == "0" || tbIMPORTVALUE.Text.Trim() == "0.00")
                {
                    TopZenmerioEntity.IMPORTVALUE = 0;
                }
                else
                {
                    TopZenmerioEntity.IMPORTVALUE = Convert.ToDecimal(tbIMPORTVALUE.Text.Trim());
                }

                if (tbUNITPRICE.Text.Trim() == "" || tbUNITPRICE.Text.Trim() == "0" || tbUNITPRICE.Text.Trim() == "0.00")
                {
                    TopZenmerioEntity.UNITPRICE = 0;
                }
                else
                {
                    TopZenmerioEntity.UNITPRICE = Convert.ToDecimal(tbUNITPRICE.Text.Trim());
                }

                TopZenmerioEntity.CURRENCY = ddlCURRENCY.SelectedValue.ToString().Trim();

                if (tbUPDATETIME.Text.Trim() != "")
                { TopZenmerioEntity.UPDATETIME = Convert.ToDateTime(tbUPDATETIME.Text.Trim()); }

            // Any positive result from InserInfo counts as success.
            int iResult = SeaImportInfoDA.InserInfo(TopZenmerioEntity, strUserID);
            if (iResult > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
            #endregion 值
        }

        /// <summary>
        /// Mirrors getAdd for an update, but leaves out the lock flags, ORDERTYPE and INPUTBY. It
        /// also saves the container summary from dvCNTRTOTAL instead of clearing it.
        /// </summary>
        protected bool getEdit()
        {
            #region 值
            TopZenmerioEntity.MASTERNO = hdMASTERNO.Value;
            TopZenmerioEntity.PARENTID = hdPARENTID.Value;
            TopZenmerioEntity.LEVELS = int.Parse(hdLEVELS.Value);
            TopZenmerioEntity.BSNO = this.ViewState["GID"].ToString().Trim();
                TopZenmerioEntity.ACCDATE = tbACCDATE.Text.Trim();

                TopZenmerioEntity.MBLNO = tbMBLNO.Text.Trim();
                TopZenmerioEntity.HBLNO = tbHBLNO.Text.Trim();
                TopZenmerioEntity.CUSTNO = tbCUSTNO.Text.Trim();
                TopZenmerioEntity.BLTYPE = hd_comboBLTYPE.Value.Trim(); TopZenmerioEntity.BSTYPE = ddlBSTYPE.Text.Trim();
                TopZenmerioEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();
                TopZenmerioEntity.VESSEL = hd_comboVESSEL.Value.Trim();
                TopZenmerioEntity.VOYNO = hd_comboVOYNO.Value.Trim();
                TopZenmerioEntity.PORTLOADID = "";
                TopZenmerioEntity.PORTLOAD = hd_comboPORTLOAD.Value.Trim();
                TopZenmerioEntity.PORTDISCHARGEID = "";
                TopZenmerioEntity.PORTDISCHARGE = hd_comboPORTDISCHARGE.Value.Trim();
                TopZenmerioEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
                decimal KGS = 0;
                if (tbKGS.Text.Trim() == "" || tbKGS.Text.Trim() == "0" || tbKGS.Text.Trim() == "0.0000")
                {
                    TopZenmerioEntity.KGS = 0;
                }
                else
                {
                    TopZenmerioEntity.KGS = decimal.Parse(decimal.Parse(tbKGS.Text.Trim()).ToString("0.####"));
                    KGS = decimal.Parse(decimal.Parse(tbKGS.Text.Trim()).ToString("0.####"));
                }
                TopZenmerioEntity.CNTRNO = "";
                TopZenmerioEntity.CNTR1 = 0; TopZenmerioEntity.CNTR2 = 0; TopZenmerioEntity.CNTR3 = 0; TopZenmerioEntity.CNTR4 = 0; TopZenmerioEntity.CNTR5 = 0;
                TopZenmerioEntity.CNTR6 = 0; TopZenmerioEntity.CNTR7 = 0; TopZenmerioEntity.CNTR8 = 0; TopZenmerioEntity.CNTR9 = 0; TopZenmerioEntity.CNTR10 = 0;
                TopZenmerioEntity.OTCNTR = 0;
                TopZenmerioEntity.TEU = 0;
                // Writes back the summary shown in dvCNTRTOTAL, which the edit branch loaded from
                // the stored record.
                TopZenmerioEntity.CNTRTOTAL = dvCNTRTOTAL.Value.Trim();

                TopZenmerioEntity.OP = hd_comboOP.Value.Trim();
                TopZenmerioEntity.CUSTSERVICE = hd_comboCUSTSERVICE.Value.Trim();
                TopZenmerioEntity.SALE = hd_comboSALE.Value.Trim();
                TopZenmerioEntity.CUSTOMSER = hd_comboCUSTOMSER.Value.Trim();
                TopZenmerioEntity.INSPECTION = hd_comboINSPECTION.Value.Trim();
                TopZenmerioEntity.CARRIER = hd_comboCARRIER.Value.Trim();
                TopZenmerioEntity.TRUCKER = hd_comboTRUCKER.Value.Trim();
                TopZenmerioEntity.BSSOURCE = hd_comboBSSOURCE.Value.Trim();
                TopZenmerioEntity.BSSOURCEDETAIL = hd_comboBSSOURCEDETAIL.Value.Trim();
                TopZenmerioEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
                TopZenmerioEntity.CORPID = hdCOMPANYID.Value;
                TopZenmerioEntity.SALEDEPT = hd_comboSALEDEPT.Value.Trim();

                TopZenmerioEntity.COUNTRYOFORIGIN = tbCOUNTRYOFORIGIN.Text.Trim();
                TopZenmerioEntity.NUMBERPLATE = tbNUMBERPLATE.Text.Trim();
                TopZenmerioEntity.BALES = tbBALES.Text.Trim();
                TopZenmerioEntity.CUSTOMNO = tbCUSTOMNO.Text.Trim();
                TopZenmerioEntity.INSPECTIONNO = tbINSPECTIONNO.Text.Trim();
                decimal NETWEIGHT = 0;
                if (tbNETWEIGHT.Text.Trim() == "" || tbNETWEIGHT.Text.Trim() == "0" || tbNETWEIGHT.Text.Trim() == "0.0000")
                {
                    TopZenmerioEntity.NETWEIGHT = 0;
                }
                else
                {
                    TopZenmerioEntity.NETWEIGHT = decimal.Parse(decimal.Parse(tbNETWEIGHT.Text.Trim()).ToString("0.####"));
                    NETWEIGHT = decimal.Parse(decimal.Parse(tbNETWEIGHT.Text.Trim()).ToString("0.####"));
                }

                if (tbCUSTOMDATE.Text.Trim() != "")
                { TopZenmerioEntity.CUSTOMDATE = DateTime.Parse(tbCUSTOMDATE.Text.Trim()); }
                if (tbINSPECTIONDATE.Text.Trim() != "")
                { TopZenmerioEntity.INSPECTIONDATE = DateTime.Parse(tbINSPECTIONDATE.Text.Trim()); }
                if (tbBSDATE.Text.Trim() != "")
                { TopZenmerioEntity.BSDATE = DateTime.Parse(tbBSDATE.Text.Trim()); }
                if (tbETD.Text.Trim() != "")
                { TopZenmerioEntity.ETD = DateTime.Parse(tbETD.Text.Trim()); }

                TopZenmerioEntity.FBP = int.Parse(tbFBP.Text.Trim());
                if (tbBMDDATE.Text.Trim() != "")
                { TopZenmerioEntity.BMDDATE = DateTime.Parse(tbBMDDATE.Text.Trim()); }
                if (tbMDTDATE.Text.Trim() != "")
                { TopZenmerioEntity.MDTDATE = DateTime.Parse(tbMDTDATE.Text.Trim()); }

                TopZenmerioEntity.UNITOFWEIGHT = ddlUNITOFWEIGHT.SelectedValue.ToString().Trim();
                TopZenmerioEntity.PKGS = int.Parse(tbPKGS.Text.Trim());
                TopZenmerioEntity.KINDPKGS = hd_comboKINDPKGS.Value.ToString().Trim();
                TopZenmerioEntity.TRADINGAGENCY = hd_comboTradingAgency.Value.ToString().Trim();
                TopZenmerioEntity.GOODSTYPENAME = hd_comboGoodsTypeName.Value.ToString().Trim();
                TopZenmerioEntity.TRADETYPE = hd_comboTradeType.Value.ToString().Trim();
                TopZenmerioEntity.WMSTYPE = hd_comboWMSTYPE.Value.ToString().Trim();
                TopZenmerioEntity.SHOWNAME = hd_comboCustContact.Value.ToString().Trim();
                TopZenmerioEntity.TEL = tbCustTEL.Text.Trim(); TopZenmerioEntity.FAX = tbCustFAX.Text.Trim(); TopZenmerioEntity.EMAIL = tbCustEMAIL.Text.Trim();
                TopZenmerioEntity.APPROVENO = tbApproveNo.Text.Trim();
                if (tbTARRIFSPAIEDTIEM.Text.Trim() != "")
                { TopZenmerioEntity.TARRIFSPAIEDTIEM = DateTime.Parse(tbTARRIFSPAIEDTIEM.Text.Trim()); }
                if (NETWEIGHT > KGS)
                {
                    TopZenmerioEntity.MT = NETWEIGHT;
                }
                else
                {
                    TopZenmerioEntity.MT = KGS;
                }
                TopZenmerioEntity.REMARK = tbREMARK.Text.Trim();

                TopZenmerioEntity.GRADE = "";
                TopZenmerioEntity.STORAGENAME = "";
                TopZenmerioEntity.ISFORCEDTODESPATCH = false;
                TopZenmerioEntity.BSKGS = 0;
                TopZenmerioEntity.ACTUALKGS = 0;
                TopZenmerioEntity.DRAFTKGS = 0;
                TopZenmerioEntity.WHARFSKGS = 0;
                TopZenmerioEntity.WMSINKGS = 0;
                TopZenmerioEntity.YARD = "";
                TopZenmerioEntity.WMSOUTKGS = 0;
                TopZenmerioEntity.DIFFERENCEKGS = 0;
                TopZenmerioEntity.WATERCONTENT = "";
                TopZenmerioEntity.WATERDENSITY = "";
                TopZenmerioEntity.CBM = Convert.ToDecimal(tbCBM.Text.Trim());

                if (tbIMPORTVALUE.Text.Trim() == "" || tbIMPORTVALUE.Text.Trim() == "0" || tbIMPORTVALUE.Text.Trim() == "0.00")
                {
                    TopZenmerioEntity.IMPORTVALUE = 0;
                }
                else
                {
                    TopZenmerioEntity.IMPORTVALUE = Convert.ToDecimal(tbIMPORTVALUE.Text.Trim());
                }

                if (tbUNITPRICE.Text.Trim() == "" || tbUNITPRICE.Text.Trim() == "0" || tbUNITPRICE.Text.Trim() == "0.00")
                {
                    TopZenmerioEntity.UNITPRICE = 0;
                }
                else
                {
                    TopZenmerioEntity.UNITPRICE = Convert.ToDecimal(tbUNITPRICE.Text.Trim());
                }

                TopZenmerioEntity.CURRENCY = ddlCURRENCY.SelectedValue.ToString().Trim();

                if (tbUPDATETIME.Text.Trim() != "")
                { TopZenmerioEntity.UPDATETIME = Convert.ToDateTime(tbUPDATETIME.Text.Trim()); }
                
            int iResult;
            // UpdateInfo can answer with a positive code that still means refusal. Code 8 is shown
            // as a duplicate house bill and code 9 as a duplicate consignment number, and both
            // make this method return false.
            iResult = SeaImportInfoDA.UpdateInfo(TopZenmerioEntity, strUserID);
            if (iResult > 0)
            {
                if (iResult == 8)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key5", "<script>alert('分提单号重复！');</script>");
                    return false;
                }
                else if (iResult == 9)
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key6", "<script>alert('委托编号重复！');</script>");
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {

                return false;
            }
            #endregion 值

        }

        /// <summary>
        /// Validates and completes the bill numbers for the current mode, then inserts or updates.
        /// Success re-enables the action buttons and tells the opener to reload; a duplicate found
        /// in edit mode returns early with an alert.
        /// </summary>
        protected void getEnter()
        {
            bool bAdd = false;
            string tempValue = "";
            // The mode is reloaded from ViewState because on a postback strHandleType is still
            // empty when this runs from Page_Load.
            strHandleType = this.ViewState["strHandleType"].ToString(); hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();

            // Any order that is not a child bill ("分单") is its own master, so hdMASTERNO is reset
            // to its key before saving.
            if (ddlBSTYPE.Text.Trim() != "分单")
            {
                hdMASTERNO.Value = this.ViewState["GID"].ToString().Trim();
            }

            if (strHandleType.Equals("add") || strHandleType.Equals("addfull") || strHandleType.Equals("addhblno"))
            {
                #region 主提单号
                CalbeRo.Attributes.AttributeManage attributeManage = new CalbeRo.Attributes.AttributeManage();
                // An empty master bill number skips the duplicate check entirely.
                if (tbMBLNO.Text.Trim() != "")
                {
                    // The company attribute "refSubCompanyMBLNO" decides the duplicate rule. A
                    // value of "false" forbids duplicates, and a missing attribute or one with a
                    // null GID also forbids them. Any other value lets a duplicate master bill
                    // number through.
                    CalbeRo.Models.AttributeCompanyEntity attCompanyMBLNO = (CalbeRo.Models.AttributeCompanyEntity)attributeManage.FindAttributeByName(
                        "refSubCompanyMBLNO", AttributeType.COMPANYATTRIBUTE, strCompanyID);
                    if (attCompanyMBLNO != null)
                    {
                        if (attCompanyMBLNO.GID != null)
                        {
                            if (attCompanyMBLNO.AttributeValue.ToString().Trim() == "false")
                            {
                                // In the add modes any stored order with the same master bill
                                // number counts as a duplicate, and the save stops with an alert.
                                tempValue = T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from [op_zenmerio] where MBLNO='" + SqlSafe(tbMBLNO.Text.Trim()) + "'");
                                if (tempValue.Trim() != "")
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('主提单号不允许重复！');</script>");
                                    return;
                                }
                            }
                        }
                        else
                        {
                            tempValue = T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from [op_zenmerio] where MBLNO='" + SqlSafe(tbMBLNO.Text.Trim()) + "'");
                            if (tempValue.Trim() != "")
                            {
                                this.Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('主提单号不允许重复！');</script>");
                                return;
                            }
                        }
                    }
                    else
                    {
                        tempValue = T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from [op_zenmerio] where MBLNO='" + SqlSafe(tbMBLNO.Text.Trim()) + "'");
                        if (tempValue.Trim() != "")
                        {
                            this.Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('主提单号不允许重复！');</script>");
                            return;
                        }
                    }
                }
                #endregion
                #region 分提单号
                // An empty house bill number is generated from the "分提单号" rule before the
                // duplicate check.
                if (tbHBLNO.Text.Trim() == "")
                {
                    tbHBLNO.Text = getCodeRule("分提单号", "HBLNO");
                }
                // Unlike the master bill, a duplicate house bill number in the add modes is not
                // refused. A new number is generated once, following the same attribute rule, and
                // that number is not checked again.
                CalbeRo.Models.AttributeCompanyEntity attCompanyHBLNO = (CalbeRo.Models.AttributeCompanyEntity)attributeManage.FindAttributeByName(
                                            "refSubCompanyHBLNO", AttributeType.COMPANYATTRIBUTE, strCompanyID);
                if (attCompanyHBLNO != null)
                {
                    if (attCompanyHBLNO.GID != null)
                    {
                        if (attCompanyHBLNO.AttributeValue.ToString().Trim() == "false")
                        {
                            tempValue = T_ALL_DA.GetStrSQL("HBLNO", "select HBLNO from [op_zenmerio] where HBLNO='" + SqlSafe(tbHBLNO.Text.Trim()) + "'");
                            if (tempValue.Trim() != "")
                            {
                                tbHBLNO.Text = getCodeRule("分提单号", "HBLNO");
                            }
                        }
                    }
                    else
                    {
                        tempValue = T_ALL_DA.GetStrSQL("HBLNO", "select HBLNO from [op_zenmerio] where HBLNO='" + SqlSafe(tbHBLNO.Text.Trim()) + "'");
                        if (tempValue.Trim() != "")
                        {
                            tbHBLNO.Text = getCodeRule("分提单号", "HBLNO");
                        }
                    }
                }
                else
                {
                    tempValue = T_ALL_DA.GetStrSQL("HBLNO", "select HBLNO from [op_zenmerio] where HBLNO='" + SqlSafe(tbHBLNO.Text.Trim()) + "'");
                    if (tempValue.Trim() != "")
                    {
                        tbHBLNO.Text = getCodeRule("分提单号", "HBLNO");
                    }
                }
                #endregion
                #region 委托编号
                // The consignment number is generated when empty. It is checked against every
                // stored order with no company attribute involved and regenerated once on a clash.
                if (tbCUSTNO.Text.Trim() == "")
                {
                    tbCUSTNO.Text = getCodeRule("委托编号", "CUSTNO");
                }
                tempValue = T_ALL_DA.GetStrSQL("CUSTNO", "select CUSTNO from [op_zenmerio] where CUSTNO='" + SqlSafe(tbCUSTNO.Text.Trim()) + "'");
                if (tempValue.Trim() != "")
                {
                    tbCUSTNO.Text = getCodeRule("委托编号", "CUSTNO");
                }
                #endregion

                // Reaching this point means all checks passed; getAdd's result decides success.
                bAdd = getAdd();
            }
            else if (strHandleType.Equals("edit"))
            {
                #region 主提单号
                CalbeRo.Attributes.AttributeManage attributeManage = new AttributeManage();
                if (tbMBLNO.Text.Trim() != "")
                {
                    CalbeRo.Models.AttributeCompanyEntity attCompanyMBLNO = (CalbeRo.Models.AttributeCompanyEntity)attributeManage.FindAttributeByName(
                        "refSubCompanyMBLNO", AttributeType.COMPANYATTRIBUTE, strCompanyID);
                    if (attCompanyMBLNO != null)
                    {
                        if (attCompanyMBLNO.GID != null)
                        {
                            if (attCompanyMBLNO.AttributeValue.ToString().Trim() == "false")
                            {
                                // For an edit the duplicate query excludes the order's own BSNO,
                                // so saving an unchanged number does not count as a clash.
                                tempValue = T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from [op_zenmerio] where MBLNO='" + SqlSafe(tbMBLNO.Text.Trim()) + "' and BSNO<>'" + SqlSafe(this.ViewState["GID"].ToString().Trim()) + "'");
                                if (tempValue.Trim() != "")
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('主提单号不允许重复！');</script>");
                                    return;
                                }
                            }
                        }
                        else
                        {
                            tempValue = T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from [op_zenmerio] where MBLNO='" + SqlSafe(tbMBLNO.Text.Trim()) + "' and BSNO<>'" + SqlSafe(this.ViewState["GID"].ToString().Trim()) + "'");
                            if (tempValue.Trim() != "")
                            {
                                this.Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('主提单号不允许重复！');</script>");
                                return;
                            }

                        }
                    }
                    else
                    {
                        tempValue = T_ALL_DA.GetStrSQL("MBLNO", "select MBLNO from [op_zenmerio] where MBLNO='" + SqlSafe(tbMBLNO.Text.Trim()) + "' and BSNO<>'" + SqlSafe(this.ViewState["GID"].ToString().Trim()) + "'");
                        if (tempValue.Trim() != "")
                        {
                            this.Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('主提单号不允许重复！');</script>");
                            return;
                        }
                    }
                }
                #endregion

                #region 分提单号
                // An empty house bill is generated first. A duplicate in edit mode is refused with
                // the same alert key as getEdit's code 8 instead of being regenerated.
                if (tbHBLNO.Text.Trim() == "")
                {
                    tbHBLNO.Text = getCodeRule("分提单号", "HBLNO");
                }
                CalbeRo.Models.AttributeCompanyEntity attCompanyHBLNO = (CalbeRo.Models.AttributeCompanyEntity)attributeManage.FindAttributeByName(
                    "refSubCompanyHBLNO", AttributeType.COMPANYATTRIBUTE, strCompanyID);
                if (attCompanyHBLNO != null)
                {
                    if (attCompanyHBLNO.GID != null)
                    {
                        if (attCompanyHBLNO.AttributeValue.ToString().Trim() == "false")
                        {
                            tempValue = T_ALL_DA.GetStrSQL("HBLNO", "select HBLNO from [op_zenmerio] where HBLNO='" + SqlSafe(tbHBLNO.Text.Trim()) + "' and BSNO<>'" + SqlSafe(this.ViewState["GID"].ToString().Trim()) + "'");
                            if (tempValue.Trim() != "")
                            {
                                this.Page.ClientScript.RegisterStartupScript(GetType(), "key5", "<script>alert('分提单号重复！');</script>");
                                return;
                            }
                        }
                    }
                    else
                    {
                        tempValue = T_ALL_DA.GetStrSQL("HBLNO", "select HBLNO from [op_zenmerio] where HBLNO='" + SqlSafe(tbHBLNO.Text.Trim()) + "' and BSNO<>'" + SqlSafe(this.ViewState["GID"].ToString().Trim()) + "'");
                        if (tempValue.Trim() != "")
                        {
                            this.Page.ClientScript.RegisterStartupScript(GetType(), "key5", "<script>alert('分提单号重复！');</script>");
                            return;
                        }
                    }
                }
                else
                {
                    tempValue = T_ALL_DA.GetStrSQL("HBLNO", "select HBLNO from [op_zenmerio] where HBLNO='" + SqlSafe(tbHBLNO.Text.Trim()) + "' and BSNO<>'" + SqlSafe(this.ViewState["GID"].ToString().Trim()) + "'");
                    if (tempValue.Trim() != "")
                    {
                        this.Page.ClientScript.RegisterStartupScript(GetType(), "key5", "<script>alert('分提单号重复！');</script>");
                        return;
                    }
                }
                #endregion

                #region 委托编号
                // An emptied consignment box is refilled with the stored value, and a new number
                // is generated only when none was stored.
                if (tbCUSTNO.Text.Trim() == "")
                {
                    tbCUSTNO.Text = T_ALL_DA.GetStrSQL("CUSTNO", "select CUSTNO from [op_zenmerio] where BSNO='" + SqlSafe(this.ViewState["GID"].ToString().Trim()) + "'");
                    if (tbCUSTNO.Text.Trim() == "")
                    {
                        tbCUSTNO.Text = getCodeRule("委托编号", "CUSTNO");
                    }
                }
                else
                {
                    // A typed consignment number that another order already uses is refused.
                    tempValue = T_ALL_DA.GetStrSQL("CUSTNO", "select CUSTNO from [op_zenmerio] where CUSTNO='" + SqlSafe(tbCUSTNO.Text.Trim()) + "' and BSNO<>'" + SqlSafe(this.ViewState["GID"].ToString().Trim()) + "'");
                    if (tempValue.Trim() != "")
                    {
                        this.Page.ClientScript.RegisterStartupScript(GetType(), "key6", "<script>alert('委托编号重复！');</script>");
                        return;
                    }
                }
                #endregion

                bAdd = getEdit();
            }
            // hdEnter becomes "1" whether or not the save succeeded, so Page_Load does not repeat
            // the save on the next request. The early returns above skip this line and leave
            // hdEnter as it was.
            hdEnter.Value = "1";
            if (bAdd)
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                ibFullAdd.Enabled = true;
                // On success the client function reloadParent receives the order key and the mode.
                this.Page.ClientScript.RegisterStartupScript(GetType(), "key7", "<script>reloadParent('" + this.ViewState["GID"].ToString().Trim() + "','" + strHandleType.Trim() + "');</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "key8", "<script>alert('出错，请重新填写！');</script>");
            }
        }
        #endregion 数据获取

        #region 回车
        /// <summary>
        /// Saves the form directly through getAdd or getEdit, without the number generation and
        /// duplicate checks that getEnter performs.
        /// </summary>
        protected void ibEnter_Click(object sender, System.EventArgs e)
        {
            bool bAdd = false;
            strHandleType = this.ViewState["strHandleType"].ToString(); hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();
            if (strHandleType.Equals("add") || strHandleType.Equals("addfull") || strHandleType.Equals("addhblno"))
            {
                bAdd = getAdd();
            }
            else if (strHandleType.Equals("edit"))
            {
                bAdd = getEdit();
            }
            if (bAdd)
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                ibFullAdd.Enabled = true;
                hdEnter.Value = "1";
            }
            else
            {
                // A failed save sets hdEnter to "0", so the next request's Page_Load retries
                // through getEnter, which runs the full checks.
                hdEnter.Value = "0";
            }
        }
        #endregion 回车

        #region 新增
        /// <summary>
        /// Turns the currently shown order into the parent of a new child bill. The other form
        /// values stay on screen and are inherited by the child.
        /// </summary>
        protected void ibAddHblno_Click(object sender, System.EventArgs e)
        {
            this.ViewState["strHandleType"] = "addhblno"; hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();
            // The current key must name a saved order, because MASTERNO, BSNO and LEVELS are read
            // from it without a null check.
            TopZenmerioEntity = SeaImportInfoDA.GetID(this.ViewState["GID"].ToString().Trim());

            #region 业务公共回车
            hdMASTERNO.Value = TopZenmerioEntity.MASTERNO.ToString().Trim();
            hdPARENTID.Value = TopZenmerioEntity.BSNO.ToString().Trim();
            hdLEVELS.Value = (int.Parse(TopZenmerioEntity.LEVELS.ToString().Trim()) + 1).ToString();
            #endregion

            // The child gets a fresh key, while hdMASTERNO keeps the parent's master.
            this.ViewState["GID"] = getBSNO();
            dvOrderNumVal.Value = this.ViewState["GID"].ToString().Trim(); hdGid.Value = this.ViewState["GID"].ToString().Trim();
            lbBSSTATUS.Text = "未锁定"; lbFEESTATUS.Text = "未锁定";
            hd_comboBLTYPE.Value = "整箱"; ddlBSTYPE.Text = "分单";
            // 应用会计期间
            tbACCDATE.Text = DateTime.Parse(strdate).Year.ToString().Trim() + "-" + DateTime.Parse(strdate).Month.ToString().Trim();
            // The master bill suffix counts existing children plus one, as in the addhblno load
            // case.
            string strnum = T_ALL_DA.GetStrSQL("num", "select (count(*)+1) as num from op_Zenmerio where PARENTID='" + SqlSafe(hdPARENTID.Value.Trim()) + "'");
            tbMBLNO.Text = TopZenmerioEntity.MBLNO.ToString().Trim() + "-" + strnum;
            // Clearing both numbers lets getEnter generate them when the child is saved.
            tbHBLNO.Text = "";
            tbCUSTNO.Text = "";
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
        }

        /// <summary>
        /// Starts a full copy of the order on screen. It keeps every field, gives the copy a fresh
        /// key as its own root master, and clears the two generated numbers.
        /// </summary>
        protected void ibFullAdd_Click(object sender, System.EventArgs e)
        {
            this.ViewState["strHandleType"] = "addfull"; hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();
            this.ViewState["GID"] = getBSNO(); hdMASTERNO.Value = this.ViewState["GID"].ToString().Trim(); hdPARENTID.Value = "0"; hdLEVELS.Value = "0";
            dvOrderNumVal.Value = this.ViewState["GID"].ToString().Trim(); hdGid.Value = this.ViewState["GID"].ToString().Trim();
            lbBSSTATUS.Text = "未锁定"; lbFEESTATUS.Text = "未锁定";
            hd_comboBLTYPE.Value = "整箱"; ddlBSTYPE.Text = "普通货";
            // The accounting period is the year, a dash and the month without zero-padding, so a
            // March date yields text ending in "-3". getCodeRule appends "-01" to this text when
            // it needs a date.
            tbACCDATE.Text = DateTime.Parse(strdate).Year.ToString().Trim() + "-" + DateTime.Parse(strdate).Month.ToString().Trim();
            tbHBLNO.Text = "";
            tbCUSTNO.Text = "";
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
        }

        /// <summary>
        /// Resets the form to a blank new order with a fresh root key. It uses the same defaults as
        /// the "add" load case.
        /// </summary>
        protected void ibAdd_Click(object sender, System.EventArgs e)
        {
            #region  值初始化
            this.ViewState["strHandleType"] = "add"; hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();
            this.ViewState["GID"] = getBSNO(); hdMASTERNO.Value = this.ViewState["GID"].ToString().Trim(); hdPARENTID.Value = "0"; hdLEVELS.Value = "0";
            dvOrderNumVal.Value = this.ViewState["GID"].ToString().Trim(); hdGid.Value = this.ViewState["GID"].ToString().Trim();
            lbBSSTATUS.Text = "未锁定"; lbFEESTATUS.Text = "未锁定";
            hd_comboBLTYPE.Value = "整箱"; ddlBSTYPE.Text = "普通货";
            // 应用会计期间
            tbACCDATE.Text = DateTime.Parse(strdate).Year.ToString().Trim() + "-" + DateTime.Parse(strdate).Month.ToString().Trim();

            tbETD.Text = "";
            tbKGS.Text = "0";
            hd_comboBSSOURCE.Value = "自揽货";
            // The operator and port-of-discharge defaults are looked up again exactly as on a
            // first "add" load.
            hd_comboOP.Value = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + SqlSafe(hdUserID.Value.Trim()) + "'");
            tbMBLNO.Text = ""; tbHBLNO.Text = ""; tbCUSTNO.Text = "";
            tbHBLNO.Text = "";
            tbCUSTNO.Text = "";
            hd_comboCUSTOMERNAME.Value = "";
            hd_comboVESSEL.Value = "";
            hd_comboVOYNO.Value = "";
            hd_comboPORTLOAD.Value = "";
            hd_comboPORTDISCHARGE.Value = T_ALL_DA.GetStrSQL("PORTLOAD", "select PORTLOAD from subcomp_seae_def where CORPID=(select GID from company where GID='" + SqlSafe(hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
            hd_comboGOODSNAME.Value = "";
            hd_comboCUSTSERVICE.Value = "";
            hd_comboSALE.Value = "";
            hd_comboCUSTOMSER.Value = "";
            hd_comboINSPECTION.Value = "";
            hd_comboCARRIER.Value = "";
            hd_comboTRUCKER.Value = "";
            hd_comboBSSOURCEDETAIL.Value = "";
            tbCONTRACTNO.Text = "";
            hd_comboSALEDEPT.Value = "";
            tbCOUNTRYOFORIGIN.Text = "";
            tbNUMBERPLATE.Text = "";
            tbBALES.Text = "";
            tbCUSTOMNO.Text = "";
            tbINSPECTIONNO.Text = "";
            tbNETWEIGHT.Text = "0";
            tbCUSTOMDATE.Text = "";
            tbINSPECTIONDATE.Text = "";

            tbBSDATE.Text = strRQ;
            tbETD.Text = "";
            tbFBP.Text = "0";
            tbBMDDATE.Text = "";
            tbMDTDATE.Text = "";

            ddlUNITOFWEIGHT.SelectedValue = "吨";
            tbPKGS.Text = "0";
            hd_comboKINDPKGS.Value = "";
            hd_comboTradingAgency.Value = "";
            hd_comboGoodsTypeName.Value = "";
            hd_comboTradeType.Value = "";
            hd_comboWMSTYPE.Value = "";
            hd_comboCustContact.Value = "";
            tbCustTEL.Text = ""; tbCustFAX.Text = ""; tbCustEMAIL.Text = "";
            tbREMARK.Text = "";

            tbCBM.Text = "0.0000";

            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            #endregion
        }
        #endregion 新增

        #region 删除
        /// <summary>
        /// Deletes the current order after checking that it is not locked and, when required, that
        /// it has no child bills. It then resets the form to a blank new order.
        /// </summary>
        protected void ibDel_Click(object sender, System.EventArgs e)
        {
            bool bDel = false;
            // 判断业务状态，如果是锁定则不允许删除
            if (lbBSSTATUS.Text.Trim() == "未锁定")
            {
                // Reached for an unlocked order; deletion may continue.
                bDel = false;
            }
            else
            {
                // A locked order is refused with an alert and nothing is deleted.
                bDel = true;
                this.Page.ClientScript.RegisterStartupScript(GetType(), "key3", "<script>alert('当前业务为锁定状态，不允许删除此业务！');</script>");
                return;
            }
            string strValue;
            // 判断是否分单
            if (lbBSSTATUS.Text.Trim() != "普通货")
            {
                // Counts orders whose PARENTID is this key; any count other than "0" refuses the
                // delete.
                strValue = T_ALL_DA.GetStrSQL("num", "select count(*) num from op_zenmerio where PARENTID='" + SqlSafe(this.ViewState["GID"].ToString().Trim()) + "'");
                if (strValue.Trim() != "0")
                {
                    bDel = true;
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key3", "<script>alert('当前业务有分单，不允许删除此业务！');</script>");
                    return;
                }
            }
            // The delete call returns "" on success; any other text is shown in an alert before
            // the browser steps back a page.
            string msg = T_ALL_DA.GetSeaImportInfoDel(this.ViewState["GID"].ToString().Trim(), bDel,hdUserID.Value.Trim());
            if (msg != "")
            {
                Response.Write("<script>alert('" + msg + "');history.back();</script>");
                return;
            }
            else
            {
                #region  值初始化
                // After a successful delete the page switches to "add" mode with a fresh key and
                // blank fields, so the deleted key is no longer referenced.
                this.ViewState["strHandleType"] = "add"; hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();
                this.ViewState["GID"] = getBSNO();
                dvOrderNumVal.Value = this.ViewState["GID"].ToString().Trim(); hdGid.Value = this.ViewState["GID"].ToString().Trim();
                lbBSSTATUS.Text = "未锁定"; lbFEESTATUS.Text = "未锁定";
                hd_comboBLTYPE.Value = "整箱"; ddlBSTYPE.Text = "普通货";
                // 应用会计期间
                tbACCDATE.Text = DateTime.Parse(strdate).Year.ToString().Trim() + "-" + DateTime.Parse(strdate).Month.ToString().Trim();
                
                tbETD.Text = "";
                tbKGS.Text = "0";
                hd_comboBSSOURCE.Value = "自揽货";
                hd_comboOP.Value = T_ALL_DA.GetStrSQL("SHOWNAME", "select SHOWNAME from [user] where GID='" + SqlSafe(hdUserID.Value.Trim()) + "'");
                tbMBLNO.Text = ""; tbHBLNO.Text = ""; tbCUSTNO.Text = "";
                tbHBLNO.Text = "";
                tbCUSTNO.Text = "";
                hd_comboCUSTOMERNAME.Value = "";
                hd_comboVESSEL.Value = "";
                hd_comboVOYNO.Value = "";
                hd_comboPORTLOAD.Value = "";
                hd_comboPORTDISCHARGE.Value = T_ALL_DA.GetStrSQL("PORTLOAD", "select PORTLOAD from subcomp_seae_def where CORPID=(select GID from company where GID='" + SqlSafe(hdCOMPANYID.Value.Trim()) + "' and ISDELETED=0)");
                hd_comboGOODSNAME.Value = "";
                hd_comboCUSTSERVICE.Value = "";
                hd_comboSALE.Value = "";
                hd_comboCUSTOMSER.Value = "";
                hd_comboINSPECTION.Value = "";
                hd_comboCARRIER.Value = "";
                hd_comboTRUCKER.Value = "";
                hd_comboBSSOURCEDETAIL.Value = "";
                tbCONTRACTNO.Text = "";
                hd_comboSALEDEPT.Value = "";
                tbCOUNTRYOFORIGIN.Text = "";
                tbNUMBERPLATE.Text = "";
                tbBALES.Text = "";
                tbCUSTOMNO.Text = "";
                tbINSPECTIONNO.Text = "";
                tbNETWEIGHT.Text = "0";
                tbCUSTOMDATE.Text = "";
                tbINSPECTIONDATE.Text = "";

                tbBSDATE.Text = strRQ;
                tbETD.Text = "";
                tbFBP.Text = "0";
                tbBMDDATE.Text = "";
                tbMDTDATE.Text = "";

                ddlUNITOFWEIGHT.SelectedValue = "吨";
                tbPKGS.Text = "0";
                hd_comboKINDPKGS.Value = "";
                hd_comboTradingAgency.Value = "";
                hd_comboGoodsTypeName.Value = "";
                hd_comboTradeType.Value = "";
                hd_comboWMSTYPE.Value = "";
                hd_comboCustContact.Value = "";
                tbCustTEL.Text = ""; tbCustFAX.Text = ""; tbCustEMAIL.Text = "";
                tbTARRIFSPAIEDTIEM.Text = ""; tbApproveNo.Text = "";
                tbREMARK.Text = "";

                tbCBM.Text = "0.0000";

                ibDel.Enabled = false;
                ibAdd.Enabled = false;
                ibFullAdd.Enabled = false;
                #endregion
            }
        }
        #endregion 删除
        #region 集装箱
        /// <summary>
        /// Builds a name from the session's UserCode, the text "TEMP" and a 14-digit timestamp.
        /// </summary>
        private string TableName()
        {
            string TempStr = "";
            // The "s" format is yyyy-MM-ddTHH:mm:ss. The substrings at offsets 0, 5, 8, 11, 14 and
            // 17 take year, month, day, hour, minute and second without the separators.
            TempStr = System.DateTime.Now.ToString("s");
            string UserCode = "";
            // Session["UserCode"] must be set; ToString on a missing entry throws.
            UserCode = Session["UserCode"].ToString().Trim();

            TempStr = UserCode + "TEMP"
                + TempStr.Substring(0, 4) + TempStr.Substring(5, 2) + TempStr.Substring(8, 2) + TempStr.Substring(11, 2)
                + TempStr.Substring(14, 2) + TempStr.Substring(17, 2);
            return TempStr;
        }

        /// <summary>
        /// Returns true only when int.Parse succeeds. Empty or null text, decimals and values
        /// outside the int range all land in the catch and give false.
        /// </summary>
        public Boolean IsNumeric(string s)
        {
            int i = 0;
            Boolean Result = true;

            try
            {
                i = int.Parse(s);
            }
            catch
            {
                i = 0;
                Result = false;
            }

            return Result;
        }

        #endregion
        #region 私有及Ajax
        /// <summary>
        /// 获取集装箱
        /// </summary>
        /// <param name="tempGroupEntity"></param>
        private void SaveRecvTopCtn(CalbeRo.Models.JsonTopCtnGroupEntity tempGroupEntity)
        {
            // Merges the posted container grid into op_ctn. Rows whose CTN_ID already exists are
            // updated column by column with a change log, and the rest are inserted. The order's
            // container summary and container codes are then rebuilt.
            this.ViewState["CNTRTOTAL"] = "";
            // A null group only clears the hidden field and the local copy.
            if (tempGroupEntity != null)
            {
                List<CalbeRo.Models.JsonTopCtnEntity> topCtnEntities = new List<CalbeRo.Models.JsonTopCtnEntity>();
                topCtnEntities = tempGroupEntity.JsonTopCtnEntities;

                CalbeRo.EntityDA.TopCtnDA tempTopCtnDA = new CalbeRo.EntityDA.TopCtnDA();
                System.Data.DataTable iTableTopCtn = new System.Data.DataTable();
                string strSql = "";

                // An empty list returns without touching op_ctn. Page_Load clears the hidden field
                // afterwards.
                if (tempGroupEntity.JsonTopCtnEntities.Count > 0)
                {
                    // TopCtn12 of the first entry picks the order whose containers are read. When
                    // it is empty, the current ViewState key is used instead.
                    string strBsNo = tempGroupEntity.JsonTopCtnEntities[0].TopCtn12.Trim();
                    if (strBsNo == "")
                    {
                        strSql = " SELECT CTN_ID,CTNALL,CTNNUM,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT" +
                                        " FROM op_ctn WHERE 1=1 AND BSNO = '" + SqlSafe(this.ViewState["GID"].ToString().Trim()) + "'";
                    }
                    else
                    {
                        strSql = " SELECT CTN_ID,CTNALL,CTNNUM,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT" +
                                       " FROM op_ctn WHERE 1=1 AND BSNO = '" + SqlSafe(strBsNo) + "'";
                    }
                }
                else
                {
                    return;
                }

                iTableTopCtn = tempTopCtnDA.GetExcuteSql(strSql).Tables[0];
                string MBLNO = "";
                // The order is reloaded only to put its master bill number into the log text.
                TopZenmerioEntity = SeaImportInfoDA.GetID(this.ViewState["GID"].ToString().Trim());
                if (TopZenmerioEntity.MBLNO != null)
                {
                    MBLNO = TopZenmerioEntity.MBLNO.ToString().Trim();
                }
                System.Collections.ArrayList iLstSql = new System.Collections.ArrayList();
                System.Collections.ArrayList LstLog = new System.Collections.ArrayList();

                CalbeRo.Log.Logger logger = CalbeRo.Log.Logger.Instance;

                // Each stored row is matched with the posted entry whose TopCtn1 equals its
                // CTN_ID. Matched entries are removed from the list, so whatever remains
                // afterwards is new.
                for (int i = 0; i < iTableTopCtn.Rows.Count; i++)
                {
                    foreach (CalbeRo.Models.JsonTopCtnEntity topCtnEntity in topCtnEntities)
                    {
                        if (iTableTopCtn.Rows[i]["CTN_ID"].ToString().Trim().Equals(topCtnEntity.TopCtn1.Trim()))
                        {
                            string s1 = "";
                            string s2 = "";

                            CalbeRo.Models.LogEntity logEntity = new CalbeRo.Models.LogEntity();

                            //CTNALL
                            var str_CTNALL = topCtnEntity.TopCtn2.Trim().ToLower().Equals("null") ? "" : topCtnEntity.TopCtn2.Trim();
                            // Posted values arrive as text, and the literal "null", in any case,
                            // stands for an empty value. Every column is compared with the stored
                            // value as text, and only differing columns join the SET clause.
                            if (!iTableTopCtn.Rows[i]["CTNALL"].ToString().Trim().Equals(str_CTNALL))
                            {
                                // CTNALL is the first possible column and has no leading comma;
                                // every later column adds one, and the comma is stripped below
                                // when CTNALL is unchanged.
                                s1 += string.Format(" CTNALL = '{0}'", SqlSafe(str_CTNALL));
                                // s2 collects one log fragment per changed column, built from the
                                // UPDATE template with the column's label, the old value and the
                                // new value.
                                s2 += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                                    "箱型",
                                                    iTableTopCtn.Rows[i]["CTNALL"].ToString().Trim(), str_CTNALL);
                            }
                            //CTNNUM
                            var int_CTNNUM = topCtnEntity.TopCtn3.Equals("null") ? 0 : topCtnEntity.TopCtn3;
                            // CTNNUM is compared through its ToString text, so the stored and
                            // posted numbers must print identically to count as unchanged.
                            if (!iTableTopCtn.Rows[i]["CTNNUM"].ToString().Trim().Equals(int_CTNNUM.ToString()))
                            {
                                s1 += string.Format(",CTNNUM = '{0}'", int_CTNNUM);
                                s2 += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                                    "箱量",
                                                    iTableTopCtn.Rows[i]["CTNNUM"].ToString().Trim(), int_CTNNUM);
                            }
                            //CNTRNO
                            var str_CNTRNO = topCtnEntity.TopCtn4.Trim().ToLower().Equals("null") ? "" : topCtnEntity.TopCtn4.Trim();
                            if (!iTableTopCtn.Rows[i]["CNTRNO"].ToString().Trim().Equals(str_CNTRNO))
                            {
                                s1 += string.Format(",CNTRNO = '{0}'", SqlSafe(str_CNTRNO));
                                s2 += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                                    "箱号",
                                                    iTableTopCtn.Rows[i]["CNTRNO"].ToString().Trim(), str_CNTRNO);
                            }
                            //SEALNO
                            var str_SEALNO = topCtnEntity.TopCtn5.Trim().ToLower().Equals("null") ? "" : topCtnEntity.TopCtn5.Trim();
                            if (!iTableTopCtn.Rows[i]["SEALNO"].ToString().Trim().Equals(str_SEALNO))
                            {
                                s1 += string.Format(",SEALNO = '{0}'", SqlSafe(str_SEALNO));
                                s2 += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                                    "封号",
                                                    iTableTopCtn.Rows[i]["SEALNO"].ToString().Trim(), str_SEALNO);


                            }
                            //PKGS
                            var int_PKGS = topCtnEntity.TopCtn6.ToString().Trim().ToLower().Equals("null") ? "" : topCtnEntity.TopCtn6.ToString().Trim();
                            if (!iTableTopCtn.Rows[i]["PKGS"].ToString().Trim().Equals(int_PKGS))
                            {
                                s1 += string.Format(",PKGS = '{0}'", int_PKGS);
                                s2 += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                                   "件数",
                                                    iTableTopCtn.Rows[i]["PKGS"].ToString().Trim(), int_PKGS);
                            }
                            //KINDPKGS
                            var str_KINDPKGS = topCtnEntity.TopCtn7.Trim().ToLower().Equals("null") ? "" : topCtnEntity.TopCtn7.Trim();
                            if (!iTableTopCtn.Rows[i]["KINDPKGS"].ToString().Trim().Equals(str_KINDPKGS))
                            {
                                s1 += string.Format(",KINDPKGS = '{0}'", SqlSafe(str_KINDPKGS));
                                s2 += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                                    "包装类型",
                                                    iTableTopCtn.Rows[i]["KINDPKGS"].ToString().Trim(), str_KINDPKGS);
                            }
                            //KGS
                            var dlr_KGS = topCtnEntity.TopCtn8.ToString().Trim().ToLower().Equals("null") ? "" : topCtnEntity.TopCtn8.ToString().Trim();
                            if (!iTableTopCtn.Rows[i]["KGS"].ToString().Trim().Equals(dlr_KGS))
                            {
                                s1 += string.Format(",KGS = '{0}'", dlr_KGS);
                                s2 += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                                    "箱内货重",
                                                    iTableTopCtn.Rows[i]["KGS"].ToString().Trim(), dlr_KGS);
                            }
                            //TAREWEIGHT
                            var dlr_TAREWEIGHT = topCtnEntity.TopCtn9.ToString().Trim().ToLower().Equals("null") ? "" : topCtnEntity.TopCtn9.ToString().Trim();
                            if (!iTableTopCtn.Rows[i]["TAREWEIGHT"].ToString().Trim().Equals(dlr_TAREWEIGHT))
                            {
                                s1 += string.Format(",TAREWEIGHT = '{0}'", dlr_TAREWEIGHT);
                                s2 += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                                    "箱皮重",
                                                    iTableTopCtn.Rows[i]["TAREWEIGHT"].ToString().Trim(), dlr_TAREWEIGHT);
                            }
                            //CBM
                            var dlr_CBM = topCtnEntity.TopCtn10.ToString().Trim().ToLower().Equals("null") ? "" : topCtnEntity.TopCtn10.ToString().Trim();
                            if (!iTableTopCtn.Rows[i]["CBM"].ToString().Trim().Equals(dlr_CBM))
                            {
                                s1 += string.Format(",CBM = '{0}'", dlr_CBM);
                                s2 += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                                    "尺码",
                                                    iTableTopCtn.Rows[i]["CBM"].ToString().Trim(), dlr_CBM);
                            }

                            //REMARK
                            var str_REMARK = topCtnEntity.TopCtn11.Trim().ToLower().Equals("null") ? "" : topCtnEntity.TopCtn11.Trim();
                            if (!iTableTopCtn.Rows[i]["REMARK"].ToString().Trim().Equals(str_REMARK))
                            {
                                s1 += string.Format(",REMARK = '{0}'", SqlSafe(str_REMARK));
                                s2 += string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                                    "备注",
                                                    iTableTopCtn.Rows[i]["REMARK"].ToString().Trim(), str_REMARK);

                            }

                            // A non-empty s2 means at least one column changed; with no change no
                            // UPDATE is issued.
                            if (s2.Trim().Length > 1)
                            {
                                // For example, when only SEALNO and REMARK changed, s1 is ",SEALNO
                                // = 'a',REMARK = 'b'", and after the first character is dropped it
                                // becomes a valid SET list.
                                if (s1.Trim().StartsWith(","))
                                {
                                    s1 = s1.Trim().Substring(1);
                                }
                                var iSql = string.Format("UPDATE {0} SET {1} WHERE CTN_ID = '{2}'", "op_ctn", s1, SqlSafe(topCtnEntity.TopCtn1.Trim()));
                                iLstSql.Add(iSql);
                                //Log
                                LstLog.Add(string.Format("{0} {1} {2} ", strShowName, "修改主提单号为：“" + MBLNO.Trim() + "”箱型为：“" + iTableTopCtn.Rows[i]["CTNALL"].ToString().Trim() + "”的集装箱内容", s2));
                            }
                            // The matched entry is removed and the inner loop left at once, so the
                            // foreach is never resumed over the changed list.
                            topCtnEntities.Remove(topCtnEntity);
                            break;
                        }
                    }
                }
                if (iLstSql.Count > 0)
                {
                    // All UPDATE statements go to UpdateTopCtnFromGrid as one batch; the log
                    // entries are written only when it returns 1.
                    int ints = tempTopCtnDA.UpdateTopCtnFromGrid(iLstSql);
                    if (ints == 1)
                    {
                        #region 日志
                        if (LstLog.Count > 0)
                        {
                            for (int i = 0; i < LstLog.Count; i++)
                            {
                                CalbeRo.Models.LogEntity logEntity = new CalbeRo.Models.LogEntity();
                                logEntity.GID = System.Guid.NewGuid().ToString();
                                logEntity.Name = "更新集装箱列表信息";
                                logEntity.LogType = "UPDATE 更新操作";
                                logEntity.CreateUserID = hdUserID.Value.Trim();
                                logEntity.LogContent = LstLog[i].ToString();
                                logger.WriteLog(logEntity);
                            }
                        }
                        #endregion
                    }
                }

                // Posted entries with no matching stored CTN_ID are inserted as new op_ctn rows.
                if (topCtnEntities.Count > 0)
                {
                    InsertTopCtn(topCtnEntities, 1);
                }
                // The summary is rebuilt before setCNT, which then creates container records from
                // the op_ctn rows now stored.
                getCNTRTOTAL();
                setCNT();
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
        /// 添加过程表记录
        /// </summary>
        /// <param name="TopCtnEntities">过程表的列表</param>
        /// <param name="iType">类型1：海运进口</param>
        public void InsertTopCtn(List<CalbeRo.Models.JsonTopCtnEntity> TopCtnEntities, int iType)
        {
            // Builds one INSERT per posted entry and sends them all through InsertTopCtnFromGrid.
            // As in the update path, the text "null" stands for an empty value.
            this.ViewState["CNTRTOTAL"] = "";
            System.Collections.ArrayList iLstSql = new System.Collections.ArrayList();
            CalbeRo.EntityDA.TopCtnDA tempTopCtnDA = new CalbeRo.EntityDA.TopCtnDA();

            foreach (CalbeRo.Models.JsonTopCtnEntity TopCtnEntity in TopCtnEntities)
            {

                string strField = "";
                string strValue = "";
                string strOpSql = "";

                // A "null" CTN_ID is stored as an empty key.
                strField += "CTN_ID";
                strValue += string.Format("'{0}'", SqlSafe(TopCtnEntity.TopCtn1.Trim().Equals("null") ? "" : TopCtnEntity.TopCtn1.Trim()));
                strField += ",BSNO";
                // The row is attached to TopCtn12 when it holds a real key, and to the current
                // order when it is empty or "null".
                if (TopCtnEntity.TopCtn12.Trim().Equals(""))
                {
                    strValue += string.Format(",'{0}'", SqlSafe(this.ViewState["GID"].ToString().Trim()));
                }
                else
                {
                    strValue += string.Format(",'{0}'", SqlSafe(TopCtnEntity.TopCtn12.Trim().Equals("null") ? this.ViewState["GID"].ToString().Trim() : TopCtnEntity.TopCtn12.Trim()));
                }
                strField += ",CTNALL";
                strValue += string.Format(",'{0}'", SqlSafe(TopCtnEntity.TopCtn2.Trim().Equals("null") ? "" : TopCtnEntity.TopCtn2.Trim()));
                strField += ",CTNNUM";
                // The numeric columns are written as quoted literals, with "null" becoming 0.
                strValue += string.Format(",'{0}'", TopCtnEntity.TopCtn3.Equals("null") ? 0 : TopCtnEntity.TopCtn3);
                strField += ",CNTRNO";
                strValue += string.Format(",'{0}'", SqlSafe(TopCtnEntity.TopCtn4.Trim().Equals("null") ? "" : TopCtnEntity.TopCtn4.Trim()));
                strField += ",SEALNO";
                strValue += string.Format(",'{0}'", SqlSafe(TopCtnEntity.TopCtn5.Trim().Equals("null") ? "" : TopCtnEntity.TopCtn5.Trim()));
                strField += ",PKGS";
                strValue += string.Format(",'{0}'", TopCtnEntity.TopCtn6.Equals("null") ? 0 : TopCtnEntity.TopCtn6);
                strField += ",KINDPKGS";
                strValue += string.Format(",'{0}'", SqlSafe(TopCtnEntity.TopCtn7.Trim().Equals("null") ? "" : TopCtnEntity.TopCtn7.Trim()));
                strField += ",KGS";
                strValue += string.Format(",'{0}'", TopCtnEntity.TopCtn8.Equals("null") ? 0 : TopCtnEntity.TopCtn8);
                strField += ",TAREWEIGHT";
                strValue += string.Format(",'{0}'", TopCtnEntity.TopCtn9.Equals("null") ? 0 : TopCtnEntity.TopCtn9);
                strField += ",CBM";
                strValue += string.Format(",'{0}'", TopCtnEntity.TopCtn10.Equals("null") ? 0 : TopCtnEntity.TopCtn10);
                strField += ",REMARK";
                strValue += string.Format(",'{0}'", SqlSafe(TopCtnEntity.TopCtn11.Trim().Equals("null") ? "" : TopCtnEntity.TopCtn11.Trim()));

                // CTN_ID is always the first column, so both lists are non-empty at this point and
                // the comma checks leave them unchanged.
                if (!strField.Trim().Equals("") && !strValue.Trim().Equals(""))
                {
                    if (strField.Trim().StartsWith(","))
                    {
                        strField = strField.Trim().Substring(1);
                    }
                    if (strValue.Trim().StartsWith(","))
                    {
                        strValue = strValue.Trim().Substring(1);
                    }
                    strOpSql = string.Format("INSERT INTO {0} ({1}) VALUES({2})", "op_ctn", strField, strValue);
                    iLstSql.Add(strOpSql);
                }


            }
            if (iLstSql.Count > 0)
            {
                // The whole batch is sent at once.
                int ints = tempTopCtnDA.InsertTopCtnFromGrid(iLstSql);
            }
        }
        protected void setCNT()
        {
            //判断如果明细中有无箱体信息，则自动生成箱体
            DataSet ds = TopCtnDA.GetFieldAll(" and BSNO='" + SqlSafe(this.ViewState["GID"].ToString().Trim()) + "'");
            // For every op_ctn row of this order, GetCTNCODEInsert receives the container's type,
            // count, key, remark, number, seal, packages, weight and volume, tagged with
            // "op_zenmerio" and the user.
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataTable dt in ds.Tables)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // CTNNUM must be integer text, because int.Parse throws otherwise.
                            string msg = T_ALL_DA.GetCTNCODEInsert("op_zenmerio", this.ViewState["GID"].ToString().Trim(),
                                hdUserID.Value.Trim(),
                                dr["CTNALL"].ToString().Trim(),
                                int.Parse(dr["CTNNUM"].ToString().Trim()),
                                dr["CTN_ID"].ToString().Trim(),
                                dr["REMARK"].ToString().Trim(),
                                dr["CNTRNO"].ToString().Trim(),
                                dr["SEALNO"].ToString().Trim(),
                                dr["PKGS"].ToString().Trim(),
                                dr["KGS"].ToString().Trim(),
                                dr["CBM"].ToString().Trim());
                            // The first non-empty message is shown in an alert before the browser
                            // steps back, and the remaining rows are skipped.
                            if (msg != "")
                            {
                                Response.Write("<script>alert('" + msg + "');history.back();</script>");
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the order's CNTRTOTAL and CNTRSEALNO from its op_ctn rows and writes both to
        /// op_zenmerio.
        /// </summary>
        protected void getCNTRTOTAL()
        {
            string strValue = "";
            string strSeal = "";
            // 站箱体的信息
            DataSet ds = TopCtnDA.GetFieldAll(" and BSNO='" + SqlSafe(this.ViewState["GID"].ToString().Trim()) + "'");
            if (ds != null)
            {
                // With no container rows the form is saved through getAdd, a script reloads the
                // opener and steps back, and the method returns before any totals are written.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    getAdd();
                    Response.Write("<script>window.opener.location.reload();history.back();</script>");
                    return;
                }
                foreach (DataTable dt in ds.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // CNTRSEALNO gets one line per container, "number/seal/type", each line
                        // ending in CR LF.
                        strSeal = strSeal + dr["CNTRNO"].ToString().Trim() + "/" + dr["SEALNO"].ToString().Trim() + "/" + dr["CTNALL"].ToString().Trim() + "\r\n";
                    }
                }
                CalbeRo.EntityDA.T_ALL_DA tempda = new CalbeRo.EntityDA.T_ALL_DA();
                // Container counts are summed per type in type order for the summary.
                ds = tempda.GetAllSQL("select CTNALL,sum(CTNNUM) as hj from op_ctn where BSNO='" + SqlSafe(this.ViewState["GID"].ToString().Trim()) + "' group by CTNALL order by CTNALL");
                foreach (DataTable dt in ds.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        strValue = strValue + dr["CTNALL"].ToString().Trim() + "*" + dr["hj"].ToString().Trim() + " / ";
                    }
                }
                // For example, types T1 with sum 2 and T2 with sum 1 build "T1*2 / T2*1 / "; Trim
                // and dropping the last character leave "T1*2 / T2*1 ".
                strValue = strValue.Trim().Substring(0, strValue.Trim().Length - 1);
            }
            CalbeRo.EntityDA.CrmSeaeorderDA tempcrm = new CalbeRo.EntityDA.CrmSeaeorderDA();
            // When the first query returns no DataSet, both strings stay empty and the order's
            // summary and seal text are cleared.
            int i = tempcrm.UpdateInfoCNTRTOTAL("update op_zenmerio set CNTRTOTAL='" + SqlSafe(strValue) + "',CNTRSEALNO='" + SqlSafe(strSeal) + "' where BSNO='" + SqlSafe(this.ViewState["GID"].ToString().Trim()) + "'", hdUserID.Value.Trim());
        }
        /// <summary>
        /// 通过JS传递过来的值获取到TopCtn集装箱实体
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        public CalbeRo.Models.JsonTopCtnGroupEntity GetPostEntity(string tempValue)
        {
            // The parsed JSON is cast straight to the group type; any other object type makes the
            // cast throw, and a null result is returned as null.
            CalbeRo.Models.JsonTopCtnGroupEntity tempGroupEntity=(CalbeRo.Models.JsonTopCtnGroupEntity) JsonHelper.JSON.Instance.ToObject(tempValue);
            return tempGroupEntity;
        }
        #endregion  私有及Ajax

        #region 附件
        /// <summary>
        /// Saves a posted file under FTPFiles and fills OpSailingDateUrlEntity for it. It returns
        /// an error text on refusal and "" otherwise, including when no file was posted.
        /// </summary>
        protected string getFU()
        {
            if (FileUpload1.HasFile)
            {
                // Spaces in the client file name become underscores before the path is built.
                string filename = FileUpload1.FileName.Replace(" ", "_");
                // Server.MapPath resolves FTPFiles relative to this page's folder, which matches
                // the ../ZenmerioInfo/FTPFiles/ URL stored below.
                string rootpath = Server.MapPath("FTPFiles/");

                string filepath = rootpath + filename;

                int iLength = 0;
                iLength = FileUpload1.PostedFile.ContentLength;

                // The size limit comes from the FTPMaxRequestLength app setting and falls back to
                // 2091151 bytes; a non-numeric setting makes int.Parse throw.
                string configStr = System.Configuration.ConfigurationSettings.AppSettings["FTPMaxRequestLength"];
                int max = 2091151;
                if (configStr != null)
                {
                    max = int.Parse(configStr);
                }
                if (iLength > max)
                {
                    return "上传文件超过最大限制！";
                }

                // Trailing dots and spaces are trimmed before the extension is taken and
                // lower-cased, so "x.ASPX." is checked as ".aspx".
                string strExt = System.IO.Path.GetExtension(filename.TrimEnd('.', ' ')).ToLowerInvariant();
                // Files whose extension is on this server-side script and executable list are
                // refused.
                if (Array.IndexOf(new string[] { ".aspx", ".asp", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".config", ".cs", ".vb", ".cshtml", ".vbhtml", ".master", ".svc", ".soap", ".rem", ".shtml", ".shtm", ".stm", ".php", ".jsp", ".exe", ".dll", ".bat", ".cmd" }, strExt) > -1)
                {
                    return "不允许上传此类型文件！";
                }

                // An existing file of the same name is never overwritten; the new file gets "_"
                // and 32 GUID hex digits inserted before its extension.
                if (System.IO.File.Exists(filepath))
                {
                    filename = System.IO.Path.GetFileNameWithoutExtension(filename) + "_" + getBSNO("") + System.IO.Path.GetExtension(filename);
                    filepath = rootpath + filename;
                    FileUpload1.PostedFile.SaveAs(filepath);
                }
                else
                {
                    FileUpload1.PostedFile.SaveAs(filepath);
                }
                // The attachment key is "SUrl" plus a GUID. It links to the current order through
                // strSeaBSNO, stores the size in bytes as text and names op_zenmerio as the owner
                // table.
                OpSailingDateUrlEntity.GID = getBSNO("SUrl");
                OpSailingDateUrlEntity.LINKGID = strSeaBSNO;
                OpSailingDateUrlEntity.AFFIXNAME = filename;
                OpSailingDateUrlEntity.AFFIXURL = @"../ZenmerioInfo/FTPFiles/" + filename;
                OpSailingDateUrlEntity.AFFIXSIZE = iLength.ToString().Trim();
                OpSailingDateUrlEntity.TABLENAME = "op_zenmerio";
                dvOrderNumVal_3.Value = strSeaBSNO;
            }
            return "";
        }

        /// <summary>
        /// Same key scheme as the parameterless getBSNO, but with the caller's prefix; an empty
        /// prefix gives the bare 32 hex digits.
        /// </summary>
        protected string getBSNO(string strName)
        {
            string strGID = System.Guid.NewGuid().ToString();
            strGID = strGID.Replace("-", "");
            strGID = strName + strGID;
            return strGID;
        }

        /// <summary>
        /// Uploads the posted file and inserts its attachment row. A refusal message from getFU is
        /// shown as an alert and stops before the insert.
        /// </summary>
        protected void getFuJianEnter()
        {   
            #region 实收
            string msg = getFU();
            if (msg.Trim() != "")
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "key0", "<script>alert('" + msg.Trim() + "');</script>");
                return;
            }
            int iResult;
            iResult=OpSailingDateDA.InserInfo(OpSailingDateUrlEntity);
            #endregion
        }
        #endregion 附件

        /// <summary>
        /// Regex.Unescape turns escapes such as a backslash-u followed by four hex digits into
        /// characters. The result then passes through a UTF-16 encode and decode before it is
        /// returned.
        /// </summary>
        public string UnicodeToGB(string text)
        {
            System.Text.UnicodeEncoding coder = new System.Text.UnicodeEncoding();
            text = coder.GetString(coder.GetBytes(System.Text.RegularExpressions.Regex.Unescape(text.Trim())));
            return text;
        }
        public string UnicodeToGB_Old(string text)
        {
            // Each match is either a run of word characters or a backslash-u escape with four word
            // characters. Text that matches neither, such as spaces and punctuation, is not copied
            // to the result.
            System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(text, "([\\w]+)|(\\\\u([\\w]{4}))");
            if (mc != null && mc.Count > 0)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (System.Text.RegularExpressions.Match m in mc)
                {
                    string word = m.Value;
                    // Plain word runs are copied unchanged.
                    if (word.IndexOf("\\") < 0)
                    {
                        sb.Append(word);
                    }
                    else
                    {
                        string tempWord = word.Substring(2);
                        byte[] bytes = new byte[2];
                        int low = Convert.ToInt32(tempWord.Substring(0, 2), 16);
                        int high = Convert.ToInt32(tempWord.Substring(2), 16);
                        bytes[0] = (byte)high;
                        bytes[1] = (byte)low;
                        sb.Append(System.Text.Encoding.Unicode.GetString(bytes));
                    }
                }
                return sb.ToString();
            }
            else
            {
                // Text with no matches at all is returned exactly as given.
                return text;
            }
        }
    }
}
