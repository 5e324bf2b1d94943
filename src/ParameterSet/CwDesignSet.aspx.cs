/*
 * Loads and saves a single settings record through a web form. On each request Page_Load requires
 * a logged-in user in the session. It then reads the first gid in cw_design and uses it to choose
 * add mode (no row yet) or edit mode. On the first GET it fills the form with built-in defaults in
 * add mode, or with the stored record in edit mode. When the enter button posts back,
 * ibEnter_Click checks the input and adjusts dependent checkboxes. It then calls getAdd or
 * getEdit, which copy every control into the shared entity, pass it to CwDesignDA and report the
 * outcome with a browser alert.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.ParameterSet
{
    public partial class CwDesignSet : System.Web.UI.Page
    {
        /// <summary>
        /// Holds "add" or "edit". Page_Load sets it on every request, postbacks included, and
        /// ibEnter_Click reads it to pick getAdd or getEdit, so the mode reflects whether a row
        /// existed when the current request started.
        /// </summary>
        public string strHandleType = string.Empty;
        /// <summary>
        /// Key of the settings row. Page_Load reads it from the database, getAdd replaces it with a
        /// newly generated key, and getEdit writes it back as the key of the record to update.
        /// </summary>
        public string strGID;
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        /// <summary>
        /// Generic data helper, used in this page only to read the first gid from cw_design.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        #region CwDesignEntity CwDesignEntity数据层操作相关变量
        /// <summary>
        /// Entity shared by the load and save paths. The edit branch of Page_Load replaces it with
        /// the stored model, while getAdd and getEdit overwrite its fields from the form before
        /// handing it to the data layer. ASP.NET creates a new page object for each request, so it
        /// carries nothing from one request to the next.
        /// </summary>
        CwDesignEntity CwDesignEntity = new CwDesignEntity();
        CwDesignDA CwDesignDA = new CwDesignDA();
        #endregion

        /// <summary>
        /// Runs before the button click handler on a postback, so the session check and the mode
        /// decision are done before any save.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        { 
            // Only USERID is required; the other session values below are read if present and stay
            // null otherwise.
            if(Session["USERID"]!=null)
            {
                strUserID= Session["USERID"].ToString();
            }
            else
            {
                // Without a user the request goes to the error page and the rest of the load does
                // not run. This guarantees strUserID is set whenever a save later stamps it into
                // MODIFIEDUSER.
                Server.Transfer("~/Error/FriendError.aspx"); return;
            }
            if (Session["SHOWNAME"] != null) { strShowName = Session["SHOWNAME"].ToString(); }

            if (Session["COMPANYID"] != null) { strCompanyID = Session["COMPANYID"].ToString(); }

            if (Session["DEPTNAME"] != null) { strDeptName = Session["DEPTNAME"].ToString(); }

            // The table is treated as holding one settings row: only the first gid returned is
            // used.
            strGID = T_ALL_DA.GetStrSQL("gid", "select top 1 gid from cw_design"); 

            // A null, empty or whitespace-only gid means no row exists yet, so the page starts in
            // add mode; any other value selects edit mode.
            if(strGID==null || strGID.Trim()=="")
            {
                strHandleType = "add";
            }
            else
            {
                strHandleType = "edit";
            } 

            #region 页面初始化
            // Controls are filled only on the first request. On postbacks the posted values are
            // kept, so the user's edits reach the save methods instead of being reset.
            if (!IsPostBack)
            {
                switch (strHandleType)
                { 
                    // Values for a record that does not exist yet; getAdd stores these if the user
                    // changes nothing. rblFSOFTCODE is not set here and keeps the selection given
                    // in the page markup.
                    case "add":
                        // Text defaults for new records; getAdd trims each one and stores it as a
                        // string.
                        tbTVW.Text = "记";
                        tbBPVW.Text = "付";
                        tbBRTW.Text = "收";
                        tbCANAME.Text = "客户";
                        tbDANAME.Text = "供应商";
                        tbPANAEM.Text = "部门";
                        tbSANAME.Text = "职员";
                        tbAFFIXNO.Text = "1";
                        // This value must be an integer string, since getAdd parses the selection
                        // with int.Parse.
                        rblAMCODE.SelectedValue = "1";
                        cbISTCOIIED.Checked = false;//收付款默认不勾选
                        cbISUAPGE.Checked = false;
                        cbISVBM.Checked = true;
                        cbISATBGV.Checked = true;
                        cbISMGSC.Checked = true;
                        cbISATTNOTCVVGV.Checked = true;
                        cbISCLIENTNAME.Checked = false;
                        cbISCUSTNO.Checked =false;
                        cbISMBLNO.Checked = false;
                        cbISVESSEL.Checked = true;
                        cbISVOYNO.Checked = true; 
                        cbISBILLNO.Checked = false;
                        cbISRPCLIENTNAME.Checked = false;
                        cbISRPCUSTNO.Checked = false;
                        cbISRPMBLNO.Checked = false;
                        cbISRPVESSEL.Checked = true;
                        cbISRPVOYNO.Checked = true; 
                        cbISSETTLEMENTS.Checked = false;
                        cbISSETTLEMENTSOPEN.Checked = false;
                        cbISRPBILLNO.Checked = false;
                        cbISFILLSERIALNO.Checked = false;
                        // Account code boxes start blank in add mode and are saved as empty
                        // strings if left blank.
                        tbAR.Text = "";
                        tbMBINCOME.Text = "";
                        tbAABWI.Text = ""; 
                        tbAP.Text = "";
                        tbMBSPENDING.Text = "";
                        tbAMBS.Text = ""; 
                        tbARFC.Text = "";
                        tbTMFCI.Text = "";
                        tbAMFCI.Text = "";  
                        tbAPFC.Text = "";
                        tbTMSFC.Text = "";
                        tbAMSFC.Text = ""; 
                        tbOTHERR.Text = "";
                        tbOTHERP.Text = "";
                        tbEGOL.Text = "";
                        cbISAPMBSPENDING.Checked =false;//默认不勾选
                        tbAPMBSPENDING.Text = "";
                        cbISAPTMSFC.Checked =false;//默认不勾选
                        tbAPTMSFC.Text = "";
                        tbDR.Text = "";
                        tbDRFC.Text = "";
                        tbCR.Text = "";
                        tbCRFC.Text = ""; 
                        break;
                    case "edit":
                        // Loads the row by the trimmed key found above.
                        CwDesignEntity = CwDesignDA.GetModel(strGID.Trim());
                        // If the model comes back without a key, the controls keep their markup
                        // values instead of being filled.
                        if (CwDesignEntity.GID != null)
                        {
                            // Numeric fields such as FSOFTCODE, AMCODE and AFFIXNO are turned into
                            // text for list selection or text boxes; the save methods parse them
                            // back with int.Parse.
                            rblFSOFTCODE.SelectedValue = CwDesignEntity.FSOFTCODE.ToString().Trim();//1.FSOFTCODE(损益结转计算值):int
                            tbTVW.Text = CwDesignEntity.TVW.ToString().Trim();//2.VW(摘要):string
                            tbBPVW.Text = CwDesignEntity.BPVW.ToString().Trim();//5.BPVW(付款摘要):string
                            tbBRTW.Text = CwDesignEntity.BRTW.ToString().Trim();//6.BRTW(收款摘要):string
                            // Checkbox states come straight from the boolean fields, so the form
                            // shows what was last saved.
                            cbISTCOIIED.Checked = CwDesignEntity.ISTCOIIED;//7.ISTCOIIED(是否收付款科目默认不继承)
                            cbISUAPGE.Checked = CwDesignEntity.ISUAPGE;//8.ISUAPGE(是否损益结转根据明细科目)
                            // AMCODE is parsed back to an int on save, so the text set here has to
                            // match one of the radio list values.
                            rblAMCODE.SelectedValue = CwDesignEntity.AMCODE.ToString().Trim();//9.AMCODE(选择完整显示类型):char[1]
                            tbCANAME.Text = CwDesignEntity.CANAME.ToString().Trim();//10.CANAME(客户别称):string
                            tbSANAME.Text = CwDesignEntity.SANAME.ToString().Trim();//12.SANAME(职员别称):string
                            tbDANAME.Text = CwDesignEntity.DANAME.ToString().Trim();//11.DANAME(供应商别称):string
                            tbPANAEM.Text = CwDesignEntity.PANAEM.ToString().Trim();//13.PANAEM(部门别称):string
                            tbAFFIXNO.Text = CwDesignEntity.AFFIXNO.ToString().Trim();//14.AFFIXNO(单据自动校对位数):int,[方案修改字段8.31]
                            cbISATTNOTCVVGV.Checked = CwDesignEntity.ISATTNOTCVVGV;//15.ISATTNOTCVVGV(是否订舱服务网局）
                            cbISATBGV.Checked = CwDesignEntity.ISATBGV;//16.ISATBGV(默认调用订舱服务网局接口aspx网址提示)
                            cbISMGSC.Checked = CwDesignEntity.ISMGSC;//17.ISMGSC(开票单位是否外部消息获取)
                            cbISVBM.Checked = CwDesignEntity.ISVBM;//18.ISVBM(是否与业务明细相同)
                            cbISCLIENTNAME.Checked = CwDesignEntity.ISCLIENTNAME;//19.ISCLIENTNAME(往来账是否参与调整)
                            cbISCUSTNO.Checked = CwDesignEntity.ISCUSTNO;//21.ISCUSTNO(订舱单是否参与调整)
                            cbISMBLNO.Checked = CwDesignEntity.ISMBLNO;//22.ISMBLNO(运单是否参与调整)
                            cbISVESSEL.Checked = CwDesignEntity.ISVESSEL;//23.ISVESSEL(船名是否参与调整)
                            cbISVOYNO.Checked = CwDesignEntity.ISVOYNO;//24.ISVOYNO(航次是否参与调整)
                            cbISBILLNO.Checked = CwDesignEntity.ISBILLNO;//25.ISBILLNO(提单是否参与调整)
                            cbISRPCLIENTNAME.Checked = CwDesignEntity.ISRPCLIENTNAME;//27.ISRPCLIENTNAME(往来账是否参与调整)
                            cbISRPCUSTNO.Checked = CwDesignEntity.ISRPCUSTNO;//29.ISRPCUSTNO(订舱单是否参与调整)
                            cbISRPMBLNO.Checked = CwDesignEntity.ISRPMBLNO;//30.ISRPMBLNO(运单是否参与调整)
                            cbISRPVESSEL.Checked = CwDesignEntity.ISRPVESSEL;//32.ISRPVESSEL(船名是否参与调整)
                            cbISRPVOYNO.Checked = CwDesignEntity.ISRPVOYNO;//33.ISRPVOYNO(航次是否参与调整)
                            cbISSETTLEMENTS.Checked = CwDesignEntity.ISSETTLEMENTS;//34.ISSETTLEMENTS(结算金额默认是否编辑)
                            cbISSETTLEMENTSOPEN.Checked = CwDesignEntity.ISSETTLEMENTSOPEN;//35.ISSETTLEMENTSOPEN(结算金额是否进入应付转入)
                            cbISRPBILLNO.Checked = CwDesignEntity.ISRPBILLNO;//36.ISRPBILLNO(提单是否参与调整)
                            cbISFILLSERIALNO.Checked = CwDesignEntity.ISFILLSERIALNO;//37.ISFILLSERIALNO(是否审核后自动填写光票号)
                            tbAR.Text = CwDesignEntity.AR.ToString().Trim();//38.AR(应收)
                            tbMBINCOME.Text = CwDesignEntity.MBINCOME.ToString().Trim();//39.MBINCOME(收保证金)
                            tbAABWI.Text = CwDesignEntity.AABWI.ToString().Trim();//40.AABWI(应退保证金其他应收款)
                            tbAP.Text = CwDesignEntity.AP.ToString().Trim();//41.AP(应付)
                            tbMBSPENDING.Text = CwDesignEntity.MBSPENDING.ToString().Trim();//42.MBSPENDING(付保证金)
                            tbAMBS.Text = CwDesignEntity.AMBS.ToString().Trim();//43.AMBS(应退保证金其他应付款)
                            tbARFC.Text = CwDesignEntity.ARFC.ToString().Trim();//44.ARFC(应收费用折扣)
                            tbTMFCI.Text = CwDesignEntity.TMFCI.ToString().Trim();//45.TMFCI(保证金手续费收入打印改成保证金)
                            tbAMFCI.Text = CwDesignEntity.AMFCI.ToString().Trim();//46.AMFCI(应退保证金手续费收入打印改成富余保证金)
                            tbAPFC.Text = CwDesignEntity.APFC.ToString().Trim();//47.APFC(应付费用折扣)
                            tbTMSFC.Text = CwDesignEntity.TMSFC.ToString().Trim();//48.TMSFC(保证金手续费支出打印改成保证金)
                            tbAMSFC.Text = CwDesignEntity.AMSFC.ToString().Trim();//49.AMSFC(应退保证金手续费支出打印改成富余保证金)
                            tbOTHERR.Text = CwDesignEntity.OTHERR.ToString().Trim();//50.OTHERR(其他应收)
                            tbOTHERP.Text = CwDesignEntity.OTHERP.ToString().Trim();//51.OTHERP(其他应付)
                            tbEGOL.Text = CwDesignEntity.EGOL.ToString().Trim();//52.EGOL(每家公司损益结转科目)
                            cbISAPMBSPENDING.Checked = CwDesignEntity.ISAPMBSPENDING;//54.ISAPMBSPENDING(应退保证金与其他应付合并)
                            tbAPMBSPENDING.Text = CwDesignEntity.APMBSPENDING.ToString().Trim();//55.APMBSPENDING(应退保证金与其他应付合并科目)
                            cbISAPTMSFC.Checked = CwDesignEntity.ISAPTMSFC;//56.ISAPTMSFC(应退保证金与其他应付合并)
                            tbAPTMSFC.Text = CwDesignEntity.APTMSFC.ToString().Trim();//57.APTMSFC(应退保证金与其他应付合并科目)
                            tbDR.Text = CwDesignEntity.DR.ToString().Trim();//59.DR(进口)
                            tbDRFC.Text = CwDesignEntity.DRFC.ToString().Trim();//60.DRFC(进口折扣)
                            tbCR.Text = CwDesignEntity.CR.ToString().Trim();//61.CR(出口)
                            tbCRFC.Text = CwDesignEntity.CRFC.ToString().Trim();//62.CRFC(出口折扣)   
                        }
                        break;
                }
            }
            #endregion
        }

        #region 单据号相关处理({getBSNO()})
        /// <summary>
        /// Builds a new record key from a fresh GUID with its hyphens removed and "cw" put in
        /// front.
        /// </summary>
        protected string getBSNO()
        {
            // The standard GUID text is 36 characters, 32 hex digits and 4 hyphens. Removing the
            // hyphens leaves 32 characters, and the prefix makes the final key 34 characters long.
            string strNO = Guid.NewGuid().ToString();
            strNO = strNO.Replace("-", "");
            strNO = "cw" + strNO;
            return strNO;
        }
        #endregion

        #region 保存()
        //新增条件
        protected bool getAdd()
        {
            // Each call makes a fresh key and stores it in strGID, so the new row gets a key
            // unrelated to anything read earlier in the request.
            strGID = getBSNO();

            CwDesignEntity.GID = strGID.Trim();//GID
            // int.Parse needs the selected list value to be an integer string.
            CwDesignEntity.FSOFTCODE = int.Parse(rblFSOFTCODE.SelectedValue.ToString().Trim());//1.FSOFTCODE(损益结转计算值):int
            CwDesignEntity.TVW = tbTVW.Text.ToString().Trim();//2.VW(摘要):string
            // Fields with no control on the form are written as empty or false on every save, both
            // here and in getEdit. Besides CPVW and CRTW these are ISCOTCODE, ISETD, ISRPCOTCODE
            // and ISRPETD, so any earlier stored values are replaced.
            CwDesignEntity.CPVW ="";//3.CPVW(积压摘要):string
            CwDesignEntity.CRTW ="";//4.CRTW(积压摘要):string
            CwDesignEntity.BPVW = tbBPVW.Text.ToString().Trim();//5.BPVW(付款摘要):string
            CwDesignEntity.BRTW = tbBRTW.Text.ToString().Trim();//6.BRTW(收款摘要):string
            CwDesignEntity.ISTCOIIED = cbISTCOIIED.Checked;//7.ISTCOIIED(是否收付款科目默认不继承)
            CwDesignEntity.ISUAPGE = cbISUAPGE.Checked;//8.ISUAPGE(是否损益结转根据明细科目)
            CwDesignEntity.AMCODE = int.Parse(rblAMCODE.SelectedValue.ToString().Trim());//9.AMCODE(选择完整显示类型):char[1]
            CwDesignEntity.CANAME = tbCANAME.Text.ToString().Trim();//10.CANAME(客户别称):string
            CwDesignEntity.SANAME = tbSANAME.Text.ToString().Trim();//12.SANAME(职员别称):string
            CwDesignEntity.DANAME = tbDANAME.Text.ToString().Trim();//11.DANAME(供应商别称):string
            CwDesignEntity.PANAEM = tbPANAEM.Text.ToString().Trim();//13.PANAEM(部门别称):string
            // ibEnter_Click has already checked this same trimmed text with IsNumeric, so the
            // parse receives an integer string.
            CwDesignEntity.AFFIXNO = int.Parse(tbAFFIXNO.Text.ToString().Trim());//14.AFFIXNO(单据自动校对位数):int,[方案修改字段8.31]
            CwDesignEntity.ISATTNOTCVVGV = cbISATTNOTCVVGV.Checked;//15.ISATTNOTCVVGV(是否订舱服务网局）
            CwDesignEntity.ISATBGV = cbISATBGV.Checked;//16.ISATBGV(默认调用订舱服务网局接口aspx网址提示)
            CwDesignEntity.ISMGSC =cbISMGSC.Checked;//17.ISMGSC(开票单位是否外部消息获取)
            CwDesignEntity.ISVBM = cbISVBM.Checked;//18.ISVBM(是否与业务明细相同)
            CwDesignEntity.ISCLIENTNAME = cbISCLIENTNAME.Checked;//19.ISCLIENTNAME(往来账是否参与调整)
            CwDesignEntity.ISCOTCODE = false;//20.ISCOTCODE(往来账科目是否参与调整)
            CwDesignEntity.ISCUSTNO = cbISCUSTNO.Checked;//21.ISCUSTNO(订舱单是否参与调整)
            CwDesignEntity.ISMBLNO = cbISMBLNO.Checked;//22.ISMBLNO(运单是否参与调整)
            CwDesignEntity.ISVESSEL = cbISVESSEL.Checked;//23.ISVESSEL(船名是否参与调整)
            CwDesignEntity.ISVOYNO = cbISVOYNO.Checked;//24.ISVOYNO(航次是否参与调整)
            CwDesignEntity.ISBILLNO = cbISBILLNO.Checked;//25.ISBILLNO(提单是否参与调整)
            CwDesignEntity.ISETD = false;
            CwDesignEntity.ISRPCLIENTNAME = cbISRPCLIENTNAME.Checked;//27.ISRPCLIENTNAME(往来账是否参与调整)
            CwDesignEntity.ISRPCOTCODE = false;//28.ISRPCOTCODE(往来账科目是否参与调整)
            CwDesignEntity.ISRPMBLNO = cbISRPMBLNO.Checked;//30.ISRPMBLNO(运单是否参与调整)
            CwDesignEntity.ISRPCUSTNO = cbISRPCUSTNO.Checked;//29.ISRPCUSTNO(订舱单是否参与调整)
            CwDesignEntity.ISRPVESSEL = cbISRPVESSEL.Checked;//32.ISRPVESSEL(船名是否参与调整)
            CwDesignEntity.ISRPVOYNO = cbISRPVOYNO.Checked;//33.ISRPVOYNO(航次是否参与调整)
            CwDesignEntity.ISRPETD = false;//31.ISRPETD(ETD是否参与调整)
            CwDesignEntity.ISRPBILLNO = cbISRPBILLNO.Checked;//36.ISRPBILLNO(提单是否参与调整)
            CwDesignEntity.ISSETTLEMENTS = cbISSETTLEMENTS.Checked;//34.ISSETTLEMENTS(结算金额默认是否编辑)
            CwDesignEntity.ISSETTLEMENTSOPEN = cbISSETTLEMENTSOPEN.Checked;//35.ISSETTLEMENTSOPEN(结算金额是否进入应付转入)
            CwDesignEntity.ISFILLSERIALNO = cbISFILLSERIALNO.Checked;//37.ISFILLSERIALNO(是否审核后自动填写光票号)
            CwDesignEntity.AR = tbAR.Text.ToString().Trim();//38.AR(应收)
            CwDesignEntity.ARFC = tbARFC.Text.ToString().Trim();//44.ARFC(应收费用折扣)
            CwDesignEntity.AP = tbAP.Text.ToString().Trim();//41.AP(应付)
            CwDesignEntity.APFC = tbAPFC.Text.ToString().Trim();//47.APFC(应付费用折扣)
            CwDesignEntity.MBINCOME = tbMBINCOME.Text.ToString().Trim();//39.MBINCOME(收保证金)
            CwDesignEntity.MBSPENDING = tbMBSPENDING.Text.ToString().Trim();//42.MBSPENDING(付保证金)
            CwDesignEntity.TMFCI = tbTMFCI.Text.ToString().Trim();//45.TMFCI(保证金手续费收入打印改成保证金)
            CwDesignEntity.TMSFC = tbTMSFC.Text.ToString().Trim();//48.TMSFC(保证金手续费支出打印改成保证金)
            CwDesignEntity.AABWI = tbAABWI.Text.ToString().Trim();//40.AABWI(应退保证金其他应收款)
            CwDesignEntity.AMBS = tbAMBS.Text.ToString().Trim();//43.AMBS(应退保证金其他应付款)
            CwDesignEntity.AMFCI = tbAMFCI.Text.ToString().Trim();//46.AMFCI(应退保证金手续费收入打印改成富余保证金)
            CwDesignEntity.AMSFC = tbAMSFC.Text.ToString().Trim();//49.AMSFC(应退保证金手续费支出打印改成富余保证金)
            CwDesignEntity.OTHERR = tbOTHERR.Text.ToString().Trim();//50.OTHERR(其他应收)
            CwDesignEntity.OTHERP = tbOTHERP.Text.ToString().Trim();//51.OTHERP(其他应付)
            CwDesignEntity.EGOL = tbEGOL.Text.ToString().Trim();//52.EGOL(每家公司损益结转科目)
            // strUserID is set here because Page_Load transfers away when USERID is missing from
            // the session.
            CwDesignEntity.MODIFIEDUSER = strUserID.Trim();//53.MODIFIEDUSER(操作员)
            CwDesignEntity.ISAPMBSPENDING = cbISAPMBSPENDING.Checked;//54.ISAPMBSPENDING(应退保证金与其他应付合并)
            CwDesignEntity.APMBSPENDING = tbAPMBSPENDING.Text.ToString().Trim();//55.APMBSPENDING(应退保证金与其他应付合并科目)
            CwDesignEntity.ISAPTMSFC = cbISAPTMSFC.Checked;//56.ISAPTMSFC(应退保证金与其他应付合并)
            CwDesignEntity.APTMSFC = tbAPTMSFC.Text.ToString().Trim();//57.APTMSFC(应退保证金与其他应付合并科目)
            CwDesignEntity.DR = tbDR.Text.ToString().Trim();//59.DR(进口)
            CwDesignEntity.DRFC = tbDRFC.Text.ToString().Trim();//60.DRFC(进口折扣)
            CwDesignEntity.CR = tbCR.Text.ToString().Trim();//61.CR(出口)
            CwDesignEntity.CRFC = tbCRFC.Text.ToString().Trim();//62.CRFC(出口折扣)  
            // Add counts as a success only when it returns a positive number; zero or a negative
            // value makes the method return false.
            int i = CwDesignDA.Add(CwDesignEntity);
            //判断是否新增保存成功 
            if (i > 0)
            { 
                return true;
            }
            else
            {
                return false;
            }
        }

        //修改条件
        protected bool getEdit()
        {
            // Reuses the key Page_Load read from the table, so the update targets the existing
            // row. The field mapping mirrors getAdd and the edit branch of Page_Load; a field
            // added to one of the three must be added to the others for it to be saved and shown
            // again.
            CwDesignEntity.GID = strGID.Trim();//GID
            // Same parsing rules as getAdd: both the list selection and AFFIXNO must be integer
            // strings, and AFFIXNO has been checked by the caller.
            CwDesignEntity.FSOFTCODE = int.Parse(rblFSOFTCODE.SelectedValue.ToString().Trim());//1.FSOFTCODE(损益结转计算值):int
            CwDesignEntity.TVW = tbTVW.Text.ToString().Trim();//2.VW(摘要):string
            CwDesignEntity.CPVW ="";//3.CPVW(积压摘要):string
            CwDesignEntity.CRTW ="";//4.CRTW(积压摘要):string
            CwDesignEntity.BPVW = tbBPVW.Text.ToString().Trim();//5.BPVW(付款摘要):string
            CwDesignEntity.BRTW = tbBRTW.Text.ToString().Trim();//6.BRTW(收款摘要):string
            CwDesignEntity.ISTCOIIED = cbISTCOIIED.Checked;//7.ISTCOIIED(是否收付款科目默认不继承)
            CwDesignEntity.ISUAPGE = cbISUAPGE.Checked;//8.ISUAPGE(是否损益结转根据明细科目)
            CwDesignEntity.AMCODE = int.Parse(rblAMCODE.SelectedValue.ToString().Trim());//9.AMCODE(选择完整显示类型):char[1]
            CwDesignEntity.CANAME = tbCANAME.Text.ToString().Trim();//10.CANAME(客户别称):string
            CwDesignEntity.SANAME = tbSANAME.Text.ToString().Trim();//12.SANAME(职员别称):string
            CwDesignEntity.DANAME = tbDANAME.Text.ToString().Trim();//11.DANAME(供应商别称):string
            CwDesignEntity.PANAEM = tbPANAEM.Text.ToString().Trim();//13.PANAEM(部门别称):string
            CwDesignEntity.AFFIXNO = int.Parse(tbAFFIXNO.Text.ToString().Trim());//14.AFFIXNO(单据自动校对位数):int,[方案修改字段8.31]
            CwDesignEntity.ISATTNOTCVVGV = cbISATTNOTCVVGV.Checked;//15.ISATTNOTCVVGV(是否订舱服务网局）
            CwDesignEntity.ISATBGV = cbISATBGV.Checked;//16.ISATBGV(默认调用订舱服务网局接口aspx网址提示)
            CwDesignEntity.ISMGSC = cbISMGSC.Checked;//17.ISMGSC(开票单位是否外部消息获取)
            CwDesignEntity.ISVBM = cbISVBM.Checked;//18.ISVBM(是否与业务明细相同)
            CwDesignEntity.ISCLIENTNAME = cbISCLIENTNAME.Checked;//19.ISCLIENTNAME(往来账是否参与调整)
            CwDesignEntity.ISCOTCODE = false;//20.ISCOTCODE(往来账科目是否参与调整)
            CwDesignEntity.ISCUSTNO = cbISCUSTNO.Checked;//21.ISCUSTNO(订舱单是否参与调整)
            CwDesignEntity.ISMBLNO = cbISMBLNO.Checked;//22.ISMBLNO(运单是否参与调整)
            CwDesignEntity.ISVESSEL = cbISVESSEL.Checked;//23.ISVESSEL(船名是否参与调整)
            CwDesignEntity.ISVOYNO = cbISVOYNO.Checked;//24.ISVOYNO(航次是否参与调整)
            CwDesignEntity.ISBILLNO = cbISBILLNO.Checked;//25.ISBILLNO(提单是否参与调整)
            CwDesignEntity.ISETD = false;//26.ISETD(ETD是否参与调整)
            CwDesignEntity.ISRPCLIENTNAME = cbISRPCLIENTNAME.Checked;//27.ISRPCLIENTNAME(往来账是否参与调整)
            CwDesignEntity.ISRPCOTCODE = false;//28.ISRPCOTCODE(往来账科目是否参与调整)
            CwDesignEntity.ISRPMBLNO = cbISRPMBLNO.Checked;//30.ISRPMBLNO(运单是否参与调整)
            CwDesignEntity.ISRPCUSTNO = cbISRPCUSTNO.Checked;//29.ISRPCUSTNO(订舱单是否参与调整)
            CwDesignEntity.ISRPVESSEL = cbISRPVESSEL.Checked;//32.ISRPVESSEL(船名是否参与调整)
            CwDesignEntity.ISRPVOYNO = cbISRPVOYNO.Checked;//33.ISRPVOYNO(航次是否参与调整)
            CwDesignEntity.ISRPETD = false;//31.ISRPETD(ETD是否参与调整)
            CwDesignEntity.ISRPBILLNO = cbISRPBILLNO.Checked;//36.ISRPBILLNO(提单是否参与调整)
            CwDesignEntity.ISSETTLEMENTS = cbISSETTLEMENTS.Checked;//34.ISSETTLEMENTS(结算金额默认是否编辑)
            CwDesignEntity.ISSETTLEMENTSOPEN = cbISSETTLEMENTSOPEN.Checked;//35.ISSETTLEMENTSOPEN(结算金额是否进入应付转入)
            CwDesignEntity.ISFILLSERIALNO = cbISFILLSERIALNO.Checked;//37.ISFILLSERIALNO(是否审核后自动填写光票号)
            CwDesignEntity.AR = tbAR.Text.ToString().Trim();//38.AR(应收)
            CwDesignEntity.ARFC = tbARFC.Text.ToString().Trim();//44.ARFC(应收费用折扣)
            CwDesignEntity.AP = tbAP.Text.ToString().Trim();//41.AP(应付)
            CwDesignEntity.APFC = tbAPFC.Text.ToString().Trim();//47.APFC(应付费用折扣)
            CwDesignEntity.MBINCOME = tbMBINCOME.Text.ToString().Trim();//39.MBINCOME(收保证金)
            CwDesignEntity.MBSPENDING = tbMBSPENDING.Text.ToString().Trim();//42.MBSPENDING(付保证金)
            CwDesignEntity.TMFCI = tbTMFCI.Text.ToString().Trim();//45.TMFCI(保证金手续费收入打印改成保证金)
            CwDesignEntity.TMSFC = tbTMSFC.Text.ToString().Trim();//48.TMSFC(保证金手续费支出打印改成保证金)
            CwDesignEntity.AABWI = tbAABWI.Text.ToString().Trim();//40.AABWI(应退保证金其他应收款)
            CwDesignEntity.AMBS = tbAMBS.Text.ToString().Trim();//43.AMBS(应退保证金其他应付款)
            CwDesignEntity.AMFCI = tbAMFCI.Text.ToString().Trim();//46.AMFCI(应退保证金手续费收入打印改成富余保证金)
            CwDesignEntity.AMSFC = tbAMSFC.Text.ToString().Trim();//49.AMSFC(应退保证金手续费支出打印改成富余保证金)
            CwDesignEntity.OTHERR = tbOTHERR.Text.ToString().Trim();//50.OTHERR(其他应收)
            CwDesignEntity.OTHERP = tbOTHERP.Text.ToString().Trim();//51.OTHERP(其他应付)
            CwDesignEntity.EGOL = tbEGOL.Text.ToString().Trim();//52.EGOL(每家公司损益结转科目)
            CwDesignEntity.MODIFIEDUSER = strUserID.Trim();//53.MODIFIEDUSER(操作员)
            CwDesignEntity.ISAPMBSPENDING = cbISAPMBSPENDING.Checked;//54.ISAPMBSPENDING(应退保证金与其他应付合并)
            CwDesignEntity.APMBSPENDING = tbAPMBSPENDING.Text.ToString().Trim();//55.APMBSPENDING(应退保证金与其他应付合并科目)
            CwDesignEntity.ISAPTMSFC = cbISAPTMSFC.Checked;//56.ISAPTMSFC(应退保证金与其他应付合并)
            CwDesignEntity.APTMSFC = tbAPTMSFC.Text.ToString().Trim();//57.APTMSFC(应退保证金与其他应付合并科目)
            CwDesignEntity.DR = tbDR.Text.ToString().Trim();//59.DR(进口)
            CwDesignEntity.DRFC = tbDRFC.Text.ToString().Trim();//60.DRFC(进口折扣)
            CwDesignEntity.CR = tbCR.Text.ToString().Trim();//61.CR(出口)
            CwDesignEntity.CRFC = tbCRFC.Text.ToString().Trim();//62.CRFC(出口折扣)  
            // As with Add, only a positive return counts as a saved update.
            int i = CwDesignDA.Update(CwDesignEntity);
            //判断是否修改保存成功 
            if (i > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Handles the save button in three steps: check the input, clear dependent options, then
        /// save according to the mode Page_Load chose for this request.
        /// </summary>
        protected void ibEnter_Click(object sender, EventArgs e)
        {
            #region 数据检测
            //数据检测====
            if (!IsNumeric(tbAFFIXNO.Text.Trim()))
            {
                // Text in AFFIXNO that is not an integer stops the save before either save method
                // runs, so their int.Parse of it never sees bad text.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('出错，请重新填写！');</script>");
                return;
            }
            // When ISATTNOTCVVGV is checked, the CLIENTNAME, CUSTNO and MBLNO options in both the
            // plain and RP groups are cleared before saving. Those six fields are then stored as
            // false, and the cleared boxes go back to the browser with the response.
            if (cbISATTNOTCVVGV.Checked)
            {
                cbISCLIENTNAME.Checked = false;
                cbISCUSTNO.Checked = false;
                cbISMBLNO.Checked = false;
                cbISRPCLIENTNAME.Checked = false;
                cbISRPCUSTNO.Checked = false;
                cbISRPMBLNO.Checked = false;
            } 
            #endregion

            #region 保存记录
            //保存记录==== 
            bool byn = false;
            // If strHandleType is neither value, nothing is saved and byn stays false, which shows
            // the error alert.
            switch (strHandleType)
            {
                case "add":
                    byn = getAdd();
                    break;
                case "edit":
                    byn = getEdit();
                    break;
            }

            // All three alerts share the key "key8". Each path through this handler registers only
            // one of them.
            if (byn)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('操作成功！');</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('出错，请重新填写！');</script>");
            }
            #endregion
        }
        #endregion

        #region 判断是否为数字
        /// <summary>
        /// 判断是否为数字
        /// </summary>
        /// <param name="s">字符转换数字</param>
        /// <returns>true表示是数字，false不是数字</returns>
        public bool IsNumeric(string s)
        {
            // Reports whether the string parses as a 32-bit integer; the parsed value itself is
            // thrown away.
            int i = 0;
            bool isNum = true;
            try
            {
                // Int32.Parse with its default style accepts an optional sign and surrounding
                // whitespace, so "-5" and " 12 " pass while "12.5", "abc" and an empty string
                // fail. A value outside the Int32 range, such as "3000000000", also fails because
                // its overflow exception is caught below.
                i = Int32.Parse(s);
            }
            catch
            {
                i = 0;
                // Any exception from the parse, whether for format, overflow or a null argument,
                // is treated as not a number.
                isNum = false;
            }
            return isNum;
        }
        #endregion

    }
}
