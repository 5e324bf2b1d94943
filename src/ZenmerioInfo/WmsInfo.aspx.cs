/*
 * Backs a web page that shows and edits one warehouse inbound header row in wms, either loaded
 * from storage or prefilled from an op_zenmerio record, and on postback saves the header with its
 * wms_in detail rows and its rate rows. Page_Load drives every request: it copies session and
 * query values into fields and hidden controls, fills the controls on the first request, applies
 * lock rules, then processes JSON the client puts in recvContainer (detail grid) and
 * recvContainer_2 (rates). SaveRecvWmsInfo writes the header, matches posted rows to stored ones
 * by GID, updates changed rows, inserts the rest through InsertWmsInfo and rebuilds header totals
 * with updateWMS. hdGID carries the header key between these steps. blNoOperate is set only by
 * getEnabled_2 and stops both saves. getCodeRule builds sequential document numbers from a
 * code_rule row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Web.Script.Serialization;

using CalbeRo.EntityDA;
using CalbeRo.Models;

using Newtonsoft.Json;
using JsonHelper;
using System.Text;

namespace CalbeRo.ZenmerioInfo
{
    public partial class WmsInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Raw JSON of the detail grid, read from recvContainer in Page_Load. An empty value means
        /// no grid save happens on this request.
        /// </summary>
        private string recvJSON;
        /// <summary>
        /// Raw rate-list JSON from recvContainer_2. SaveRateAction and ResolverecvJSON_2 read this
        /// field directly, so it must be filled before either is called.
        /// </summary>
        private string recvJSON_2;
        /// <summary>
        /// Set only by getEnabled_2. Page_Load tests it before running either JSON save, so it has
        /// to be set before those blocks are reached.
        /// </summary>
        private bool blNoOperate = false;

        #region //变量    
        /// <summary>
        /// Server date as yyyy-MM-dd text, fetched on every Page_Load. New records and the reset
        /// buttons use it as the default document date and billing start dates.
        /// </summary>
        public string strdate;
        /// <summary>
        /// Copied from session on each request. strShowName fills WMSOP, STOREMAN and the rate
        /// creator and modifier, strUserID the CREATEUSER and MODIFIEDUSER of wms and wms_in rows,
        /// and strCompanyID the CORPID.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        /// <summary>
        /// Shared data-access instances. T_ALL_DA runs ad hoc SQL through GetStrSQL (one named
        /// column as text, where the code treats an empty string as no row), GetAllSQL (a DataSet)
        /// and GetExecuteSqlCommand. Several methods declare a local of the same name that hides
        /// this field.
        /// </summary>
        private RangeDA RangeDA = new RangeDA();
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        #endregion //变量

        #region //加载    
        protected void Page_Load(object sender, EventArgs e)
        {
            #region //自定义代码
            // Without a USERID in session the request is handed to the error page and the return
            // skips the rest of Page_Load. Every later step relies on strUserID.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // SHOWNAME, COMPANYID and DEPTNAME are optional here. When one is absent its field
            // stays null, and calls such as strShowName.Trim() on the save path then throw.
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
                hdCompanyID.Value = strCompanyID;
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            // Query values are copied into hidden fields on every request, postbacks included.
            // Whenever the URL carries isenabled, handle, id or associatedno, that value replaces
            // whatever the page posted back.
            if (Request.QueryString["isenabled"] != null)
            {
                hdEnabled.Value = Request.QueryString["isenabled"].ToString();
            }
            // Style 20 yields yyyy-mm-dd hh:mi:ss and char(10) keeps only the yyyy-mm-dd part. The
            // default date therefore follows the database server's clock rather than the web
            // server's.
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            strdate = T_ALL_DA.GetStrSQL("rq", "select convert(char(10),getdate(),20) as rq");
            if (Request.QueryString["handle"] != null)
            {
                hdHandle.Value = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["id"] != null)
            {
                hdGID.Value = Request.QueryString["id"].ToString();
            }
            if (Request.QueryString["associatedno"] != null)
            {
                hid_associatedno.Value = Request.QueryString["associatedno"].ToString();
            }
            // Controls are filled from the database only on the first request. On postbacks they
            // keep the values the user posted.
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    #region Not postback 代码
                    WmsDA WmsDA = new WmsDA();
                    WmsEntity WmsEntity = new WmsEntity();
                    SeaImportInfoDA SeaImportInfoDA = new SeaImportInfoDA();
                    TopZenmerioEntity SeiEntity = new TopZenmerioEntity();
                    // handle chooses how the form starts. add and addfull reset it and may prefill
                    // it from a sea-import record, and edit loads the wms row named by hdGID. Any
                    // other value leaves the controls as declared in markup.
                    switch (hdHandle.Value.Trim())
                    {
                        case "add":
                            #region 新增
                            //帐户信息  
                            hdGID.Value = "";
                            // A new record starts with no number (the save assigns one from the
                            // code rule if it stays blank), today's date for the document and both
                            // billing start dates, and zero free storage periods.
                            tbWMSNO.Text = "";
                            tbWMSDATE.Text = this.strdate;
                            tbSTARTBILLINGDATE.Value = this.strdate;
                            tbSTARTBILLINGDATEAP.Text = this.strdate;
                            tbFREESTORAGEPERIOD.Text = "0";
                            tbFREESTORAGEPERIODAP.Text = "0";
                            // Stored as the text "False" because the insert path and InsertWmsInfo
                            // call bool.Parse on it, and any text other than True or False would
                            // throw there.
                            hdISCHANGE.Value = "False";
                            tbAREANAME.Text = "";
                            tbBZTCHNO.Text = "";
                            //主单传值
                            if (hid_associatedno.Value.Trim() != "")
                            {
                                SeiEntity = SeaImportInfoDA.GetID(hid_associatedno.Value.Trim());
                                // The copy runs only when the looked-up entity has a BSNO, which
                                // is how the code tells a found record from an empty entity.
                                if (SeiEntity.BSNO != null)
                                {
                                    hd_comboCUSTOMERNAME.Value = SeiEntity.CUSTOMERNAME.ToString().Trim();
                                    tbBLNO.Text = SeiEntity.MBLNO.ToString().Trim();
                                    tbCONTRACTNO.Text = SeiEntity.CONTRACTNO.ToString().Trim();
                                    hd_comboGOODSNAME.Value = SeiEntity.GOODSNAME.ToString().Trim();
                                    tbGOODSMODEL.Text = SeiEntity.NUMBERPLATE.ToString().Trim();
                                    ddlCHARGEUNIT.Text = SeiEntity.UNITOFWEIGHT.ToString().Trim();
                                    tbCUSTNO.Text = SeiEntity.CUSTNO.ToString().Trim();
                                    tbCUSTOMNO.Text = SeiEntity.CUSTOMNO.ToString().Trim();
                                    tbMARKETVALUE.Text = SeiEntity.IMPORTVALUE.ToString().Trim();
                                    tbBANKVALUE.Text = SeiEntity.IMPORTVALUE.ToString().Trim();
                                    ddlGOODSSTANDARD.Text = "";
                                    // The lb labels show the source shipment's packages, bales,
                                    // weights and volume for reference. Nothing on the save path
                                    // reads them back.
                                    lbPKGS.Text = SeiEntity.PKGS.ToString().Trim();
                                    lbBALES.Text = SeiEntity.BALES.ToString().Trim();
                                    lbKGS.Text = SeiEntity.KGS.ToString().Trim();
                                    lbNETWEIGHT.Text = SeiEntity.NETWEIGHT.ToString().Trim();
                                    lbCBM.Text = SeiEntity.CBM.ToString().Trim();
                                }
                            }
                            break;
                        #endregion
                        // Performs exactly the same reset and the same prefill from associatedno
                        // as the add case.
                        case "addfull":
                            #region 新增
                            //帐户信息  
                            hdGID.Value = "";
                            tbWMSNO.Text = "";
                            tbWMSDATE.Text = this.strdate;
                            tbSTARTBILLINGDATE.Value = this.strdate;
                            tbSTARTBILLINGDATEAP.Text = this.strdate;
                            tbFREESTORAGEPERIOD.Text = "0";
                            tbFREESTORAGEPERIODAP.Text = "0";
                            hdISCHANGE.Value = "False";
                            tbAREANAME.Text = "";
                            tbBZTCHNO.Text = "";
                            //主单传值
                            if (hid_associatedno.Value.Trim() != "")
                            {
                                SeiEntity = SeaImportInfoDA.GetID(hid_associatedno.Value.Trim());
                                if (SeiEntity.BSNO != null)
                                {
                                    hd_comboCUSTOMERNAME.Value = SeiEntity.CUSTOMERNAME.ToString().Trim();
                                    tbBLNO.Text = SeiEntity.MBLNO.ToString().Trim();
                                    tbCONTRACTNO.Text = SeiEntity.CONTRACTNO.ToString().Trim();
                                    hd_comboGOODSNAME.Value = SeiEntity.GOODSNAME.ToString().Trim();
                                    tbGOODSMODEL.Text = SeiEntity.NUMBERPLATE.ToString().Trim();
                                    ddlCHARGEUNIT.Text = SeiEntity.UNITOFWEIGHT.ToString().Trim();
                                    tbCUSTNO.Text = SeiEntity.CUSTNO.ToString().Trim();
                                    tbCUSTOMNO.Text = SeiEntity.CUSTOMNO.ToString().Trim();
                                    tbMARKETVALUE.Text = SeiEntity.IMPORTVALUE.ToString().Trim();
                                    tbBANKVALUE.Text = SeiEntity.IMPORTVALUE.ToString().Trim();
                                    ddlGOODSSTANDARD.Text = "";
                                    lbPKGS.Text = SeiEntity.PKGS.ToString().Trim();
                                    lbBALES.Text = SeiEntity.BALES.ToString().Trim();
                                    lbKGS.Text = SeiEntity.KGS.ToString().Trim();
                                    lbNETWEIGHT.Text = SeiEntity.NETWEIGHT.ToString().Trim();
                                    lbCBM.Text = SeiEntity.CBM.ToString().Trim();
                                }
                            }
                            break;
                        #endregion
                        case "edit":
                            #region 修改
                            //得到键列于隐藏域
                            if (hdGID.Value.Trim() != "")
                            {
                                // edit needs an id in the URL. With no id, or when the loaded
                                // entity has no GID, every control keeps its markup value.
                                WmsEntity = WmsDA.GetModel(hdGID.Value.Trim());
                                //显示数据
                                if (WmsEntity.GID != null)
                                {
                                    //帐户信息  
                                    tbWMSNO.Text = WmsEntity.WMSNO.ToString().Trim();
                                    hd_comboCUSTOMERNAME.Value = WmsEntity.CUSTOMERNAME.ToString().Trim();
                                    // An empty free period is shown as 0 so that the int.Parse on
                                    // the save path receives a number.
                                    tbFREESTORAGEPERIOD.Text = WmsEntity.FREESTORAGEPERIOD.ToString().Trim() == "" ? "0" : WmsEntity.FREESTORAGEPERIOD.ToString().Trim();
                                    tbFREESTORAGEPERIODAP.Text = WmsEntity.FREESTORAGEPERIODAP.ToString().Trim() == "" ? "0" : WmsEntity.FREESTORAGEPERIODAP.ToString().Trim();
                                    tbBLNO.Text = WmsEntity.BLNO.ToString().Trim();
                                    tbCONTRACTNO.Text = WmsEntity.CONTRACTNO.ToString().Trim();
                                    tbWMSDATE.Text = WmsEntity.WMSDATE.ToString("yyyy-MM-dd").Trim();
                                    // An unset DateTime formats as 0001-01-01, so text containing
                                    // 0001 is shown as blank instead of as the minimum date. A
                                    // real billing date keeps its yyyy-MM-dd text.
                                    tbSTARTBILLINGDATE.Value = WmsEntity.STARTBILLINGDATE.ToString("yyyy-MM-dd").Trim().IndexOf("0001") > -1 ? "" : WmsEntity.STARTBILLINGDATE.ToString("yyyy-MM-dd").Trim();
                                    tbSTARTBILLINGDATEAP.Text = WmsEntity.STARTBILLINGDATEAP.ToString("yyyy-MM-dd").Trim().IndexOf("0001") > -1 ? "" : WmsEntity.STARTBILLINGDATEAP.ToString("yyyy-MM-dd").Trim();
                                    // ISCHANGE is a bool, so this holds "True" or "False". The
                                    // lock logic below compares it with "True", and bool.Parse
                                    // reads it back on insert.
                                    hdISCHANGE.Value = WmsEntity.ISCHANGE.ToString().Trim();
                                    hd_comboGOODSNAME.Value = WmsEntity.GOODSNAME.ToString().Trim();
                                    tbGOODSMODEL.Text = WmsEntity.GOODSMODEL.ToString().Trim();
                                    ddlGOODSSTANDARD.Text = WmsEntity.GOODSSTANDARD.ToString().Trim();
                                    tbCUSTNO.Text = WmsEntity.CUSTNO.ToString().Trim();
                                    ddlCHARGEUNIT.Text = WmsEntity.CHARGEUNIT.ToString().Trim();
                                    hd_comboSTORAGENAME.Value = WmsEntity.STORAGENAME.ToString().Trim();
                                    hd_comboARCLIENT.Value = WmsEntity.ARCLIENT.ToString().Trim();
                                    hd_comboTRUCKNAME.Value = WmsEntity.TRUCKNAME.ToString().Trim();
                                    tbCUSTOMNO.Text = WmsEntity.CUSTOMNO.ToString().Trim();
                                    tbMARKETVALUE.Text = WmsEntity.MARKETVALUE.ToString().Trim();
                                    tbBANKVALUE.Text = WmsEntity.BANKVALUE.ToString().Trim();
                                    tbAREANAME.Text = WmsEntity.AREANAME.ToString().Trim();
                                    tbBZTCHNO.Text = WmsEntity.BZTCHNO.ToString().Trim();
                                    // Returns one row for this header. The subqueries sum the
                                    // linked wms_in rows by ASSOCIATEDNO, giving packs, quantity
                                    // and receivable and payable fees for the summary boxes.
                                    // Rows[0] is read directly because GetModel has already found
                                    // the header. A sum over no detail rows is NULL and shows as
                                    // empty text.
                                    DataSet SUM_SCRAP = T_ALL_DA.GetAllSQL("select top 1 GOODSPACK=(select sum(GOODSPACK) from wms_in where ASSOCIATEDNO=wms.gid),GOODSRKSL=(select sum(GOODSRKSL) from wms_in where ASSOCIATEDNO=wms.gid),ARFEE=(select sum(ARFEE) from wms_in where ASSOCIATEDNO=wms.gid),APFEE=(select sum(APFEE) from wms_in where ASSOCIATEDNO=wms.gid) from wms where gid='" + SqlEscape(hdGID.Value.Trim()) + "'");
                                    if (SUM_SCRAP != null)
                                    {
                                        dvGOODSPACKVal.InnerText = SUM_SCRAP.Tables[0].Rows[0]["GOODSPACK"].ToString().Trim();
                                        dvProfitTotalVal.InnerText = SUM_SCRAP.Tables[0].Rows[0]["GOODSRKSL"].ToString().Trim();
                                        dvRecvTotalVal.InnerText = SUM_SCRAP.Tables[0].Rows[0]["ARFEE"].ToString().Trim();
                                        dvPaySumVal.InnerText = SUM_SCRAP.Tables[0].Rows[0]["APFEE"].ToString().Trim();
                                    }
                                    //主单显示
                                    if (WmsEntity.ASSOCIATEDNO.ToString().Trim() != "")
                                    {
                                        SeiEntity = SeaImportInfoDA.GetID(WmsEntity.ASSOCIATEDNO.ToString().Trim());
                                        if (SeiEntity.BSNO != null)
                                        {
                                            lbPKGS.Text = SeiEntity.PKGS.ToString().Trim();
                                            lbBALES.Text = SeiEntity.BALES.ToString().Trim();
                                            lbKGS.Text = SeiEntity.KGS.ToString().Trim();
                                            lbNETWEIGHT.Text = SeiEntity.NETWEIGHT.ToString().Trim();
                                            lbCBM.Text = SeiEntity.CBM.ToString().Trim();
                                        }
                                    }
                                }
                            }
                            #endregion 修改
                            break;
                    }
                    #endregion Not postback 代码
                }
            }

            // hdEnabled "false", from the URL or written earlier by getEnabled_2, makes the form
            // read-only through getEnabled. Otherwise the billing-date button is disabled, and
            // once ISCHANGE is True the payable free period and payable start date are also
            // locked.
            if (hdEnabled.Value.Trim() == "false")
            {
                getEnabled();
            }
            else
            {
                btSTARTBILLINGDATE.Disabled = true;
                if (hdISCHANGE.Value.Trim() == "True")
                {
                    tbFREESTORAGEPERIODAP.Enabled = false;
                    tbSTARTBILLINGDATEAP.Enabled = false;
                }
            }

            // Applies on postbacks too, because hdHandle is refreshed from the URL. The number
            // field is locked and delete is offered, then the visible and operate ranges for
            // module key modWmsList decide whether this user may change this record.
            if (hdHandle.Value.Trim() == "edit")
            {
                tbWMSNO.Enabled = false;
                divdel.Disabled = false;

                hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modWmsList");
                hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modWmsList");
                string strRange = "";
                // The record-level check runs only when the visible range differs from the operate
                // range. Equal ranges leave the form editable.
                if (hdRangeV.Value.Trim() != hdRangeO.Value.Trim())
                {
                    // Operate range "0" changes nothing. "1", "2" and "3" call GetWmsListCompany,
                    // GetWmsListDEPT or GetWmsListPerson for this record and lock the form through
                    // getEnabled_2 when the call returns an empty string. "4" always locks, and
                    // any other value changes nothing.
                    if (hdRangeO.Value.Trim().Equals("0"))
                    {

                    }
                    else if (hdRangeO.Value.Trim().Equals("1")) //公司
                    {
                        strRange = RangeDA.GetWmsListCompany(strCompanyID, hdGID.Value.Trim());
                        if (strRange == "")
                        {
                            getEnabled_2();
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("2")) //部门
                    {
                        strRange = RangeDA.GetWmsListDEPT(strDeptName, hdGID.Value.Trim(), strCompanyID, strShowName);
                        if (strRange == "")
                        {
                            getEnabled_2();
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("3")) //个人
                    {
                        strRange = RangeDA.GetWmsListPerson(strShowName, hdGID.Value.Trim(), strCompanyID);
                        if (strRange == "")
                        {
                            getEnabled_2();
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("4"))
                    {
                        getEnabled_2();
                    }
                }
            }
            else
            {
                // New records keep the number editable and delete disabled, since no stored row
                // exists yet.
                tbWMSNO.Enabled = true;
                divdel.Disabled = true;
            }

            // These blocks run after the lock checks, so a blNoOperate already set by getEnabled_2
            // blocks any posted JSON. Moving them above the checks would let a user without
            // operate rights save.
            recvJSON = "";
            recvJSON = recvContainer.Value.Trim();
            recvJSON_2 = "";
            recvJSON_2 = recvContainer_2.Value.Trim();

            // The grid save runs before the rate save. For a new record it inserts the header and
            // writes the new key into hdGID, which ResolverecvJSON_2 then copies into every rate
            // row's BSNO.
            if (!recvJSON.Trim().Equals("") && !blNoOperate)
            {
                // Deserialised once; SaveRecvWmsInfo removes matched rows from this group's
                // JsonWmsInEntities list while it works.
                JsonWmsInGroupEntity2 groupEntity = GetPostEntity(recvJSON);
                List<JsonWmsInEntity2> tempProupEntity = new List<JsonWmsInEntity2>();
                tempProupEntity = groupEntity.JsonWmsInEntities;

                this.SaveRecvWmsInfo(groupEntity);
                recvJSON = "";
            }
            if (!recvJSON_2.Trim().Equals("") && !blNoOperate)
            {
                // Clearing recvContainer_2 keeps the same rate JSON from being applied again on
                // the next postback.
                SaveRateAction();
                recvJSON_2 = "";
                recvContainer_2.Value = "";
            }
            // Registered on every request, postbacks included, so the five client-side combo
            // initialisers run after each render.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboCUSTOMERNAME();initComboSTORAGENAME();initComboARCLIENT();initComboTRUCKNAME();initComboGOODSNAME();</script>");
            #endregion //自定义代码
        }
        #endregion //加载

        #region //方法
        #region getEnabled()
        /// <summary>
        /// Read-only view that disables the toolbar and the header inputs but leaves the
        /// billing-date button enabled. Unlike getEnabled_2 it does not set blNoOperate, so posted
        /// JSON is still processed after it runs.
        /// </summary>
        protected void getEnabled()
        {
            divadd.Disabled = true;
            divsave.Disabled = true;
            divdel.Disabled = true;
            divrollback.Disabled = true;
            divrefresh.Disabled = true;

            //lock
            btSTARTBILLINGDATE.Disabled = false;

            //事件总揽-帐户信息  
            tbWMSNO.Enabled = false;
            tbBLNO.Enabled = false;
            tbCONTRACTNO.Enabled = false;
            tbFREESTORAGEPERIOD.Enabled = false;
            tbFREESTORAGEPERIODAP.Enabled = false;
            tbGOODSMODEL.Enabled = false;
            ddlGOODSSTANDARD.Enabled = false;
            tbCUSTNO.Enabled = false;
            tbCUSTOMNO.Enabled = false;
            ddlCHARGEUNIT.Enabled = false;
            tbWMSDATE.Enabled = false;
            tbSTARTBILLINGDATE.Disabled = true;
            tbSTARTBILLINGDATEAP.Enabled = false;
            tbMARKETVALUE.Enabled = false;
            tbBANKVALUE.Enabled = false;
            tbAREANAME.Enabled = false;
            tbBZTCHNO.Enabled = false;
        }
        #endregion

        #region getEnabled_2()
        /// <summary>
        /// Full lock used when the user may not change the record. It sets blNoOperate to block
        /// both saves and writes "false" into hdEnabled so later postbacks also take the getEnabled
        /// branch. It additionally disables the lock buttons and the second toolbar.
        /// </summary>
        protected void getEnabled_2()
        {
            blNoOperate = true;
            hdEnabled.Value = "false";
            divadd.Disabled = true;
            divsave.Disabled = true;
            divdel.Disabled = true;
            divrollback.Disabled = true;
            divrefresh.Disabled = true;
            btislock.Disabled = true;
            btnotislock.Disabled = true;

            //lock
            btSTARTBILLINGDATE.Disabled = true;

            //事件总揽-帐户信息  
            tbWMSNO.Enabled = false;
            tbBLNO.Enabled = false;
            tbCONTRACTNO.Enabled = false;
            tbFREESTORAGEPERIOD.Enabled = false;
            tbFREESTORAGEPERIODAP.Enabled = false;
            tbGOODSMODEL.Enabled = false;
            ddlGOODSSTANDARD.Enabled = false;
            tbCUSTNO.Enabled = false;
            tbCUSTOMNO.Enabled = false;
            ddlCHARGEUNIT.Enabled = false;
            tbWMSDATE.Enabled = false;
            tbSTARTBILLINGDATE.Disabled = true;
            tbSTARTBILLINGDATEAP.Enabled = false;
            tbMARKETVALUE.Enabled = false;
            tbBANKVALUE.Enabled = false;
            tbAREANAME.Enabled = false;
            tbBZTCHNO.Enabled = false;

            divadd2.Disabled = true;
            divsave2.Disabled = true;
            divdel2.Disabled = true;
            divrefresh2.Disabled = true;
        }
        #endregion

        #region 费率改变即时保存
        /// <summary>
        /// Writes the rate rows parsed from recvJSON_2 one at a time. A GID counted exactly once in
        /// the rate table is updated, a GID not found is added, and any other count leaves that row
        /// untouched. An empty recvJSON_2 yields an empty list and writes nothing.
        /// </summary>
        private void SaveRateAction()
        {
            IList<WmsRateEntity> tempWmsRateEntities = new List<WmsRateEntity>();
            if (!recvJSON_2.Trim().Equals(""))
            {
                tempWmsRateEntities = ResolverecvJSON_2(recvJSON_2.Trim(), tempWmsRateEntities);
                recvContainer_2.Value = "";
            }

            WmsRateDA WmsRateDA = new WmsRateDA();
            foreach (WmsRateEntity item in tempWmsRateEntities)
            {
                // The GID is quote-doubled before it goes into the where clause. An object without
                // an id key leaves GID null, which SqlEscape returns unchanged and string.Format
                // renders as empty.
                string tempWhereString = string.Format(" GID='{0}' ", SqlEscape(item.GID));
                int tempIntResult = WmsRateDA.GetRecordCount(tempWhereString);
                bool rsl;
                if (tempIntResult == 1)
                {
                    rsl = WmsRateDA.Update(item);
                }
                else if (tempIntResult == 0)
                {
                    rsl = WmsRateDA.Add(item);
                }
            }
        }
        #endregion

        #region ResolverecvJSON_2()
        /// <summary>
        /// Hand-written parser for a flat array of flat objects; it appends one WmsRateEntity per
        /// object to the list it was given and returns that list. Example:
        /// [{"id":"R1","fprice":"2.5"},{"id":"R2"}] yields GID R1 with FEEPRICE 2.5, then GID R2.
        /// Values must not contain brackets, braces or the sequence },{ because the splitting below
        /// does not look inside quotes for those.
        /// </summary>
        private IList<WmsRateEntity> ResolverecvJSON_2(string tempJSON, IList<WmsRateEntity> tempRateEntities)
        {
            string TempJSONStrings = "";
            // Only the text between the first [ and the first ] is parsed. Input that lacks either
            // bracket returns the list unchanged.
            if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            {
                TempJSONStrings = tempJSON.Substring(tempJSON.IndexOf("[") + 1, tempJSON.IndexOf("]") - tempJSON.IndexOf("[") - 1);
                // Splitting on },{ separates the objects. The Replace calls below strip the
                // leading { of the first object and the trailing } of the last, and would also
                // strip braces inside values.
                string[] tempArraystring = TempJSONStrings.Split(new String[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (tempArraystring.Length > 0)
                {
                    for (int i = 0; i < tempArraystring.Length; i++)
                    {
                        tempArraystring[i] = tempArraystring[i].ToString().Replace("{", "");
                        tempArraystring[i] = tempArraystring[i].ToString().Replace("}", "");
                        // Splits on a comma only when an even number of quotes follows it to the
                        // end, which means commas outside quoted strings. Example:
                        // "cus":"a,b","fscale":"1" gives two pairs, and a,b stays whole.
                        string[] tempStringSingle = System.Text.RegularExpressions.Regex.Split(tempArraystring[i], ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
                        if (tempStringSingle.Length > 0)
                        {
                            WmsRateEntity SingleEntity = new WmsRateEntity();
                            for (int j = 0; j < tempStringSingle.Length; j++)
                            {
                                // Splitting at the first colon only keeps values that themselves
                                // contain colons, such as a time, intact. The key's quotes are
                                // removed before the switch.
                                string[] tempStringSigleInside = tempStringSingle[j].Split(new Char[] { ':' }, 2);
                                switch (tempStringSigleInside[0].Replace("\"", ""))
                                {
                                    // Keys match exactly and case-sensitively, and unknown keys
                                    // are ignored. The int.Parse and decimal.Parse cases throw on
                                    // blank or non-numeric text, which aborts the whole batch
                                    // before anything is saved.
                                    case "id":
                                        SingleEntity.GID = tempStringSigleInside[1].ToString().Replace("\"", "");
                                        break;
                                    case "cus":
                                        SingleEntity.CUSTOMERNAME = UnicodeToGB(tempStringSigleInside[1].ToString().Replace("\"", ""));
                                        break;
                                    case "feetype":
                                        SingleEntity.FEETYPE = int.Parse(tempStringSigleInside[1].ToString().Replace("\"", ""));
                                        break;
                                    case "fgrade":
                                        SingleEntity.FEEGRADE = int.Parse(tempStringSigleInside[1].ToString().Replace("\"", ""));
                                        break;
                                    case "fscale":
                                        SingleEntity.FEESCALE = int.Parse(tempStringSigleInside[1].ToString().Replace("\"", ""));
                                        break;
                                    case "funit":
                                        SingleEntity.FEEUNIT = UnicodeToGB(tempStringSigleInside[1].ToString().Replace("\"", ""));
                                        break;
                                    case "fprice":
                                        SingleEntity.FEEPRICE = decimal.Parse(tempStringSigleInside[1].ToString().Replace("\"", ""));
                                        break;
                                    case "addprice":
                                        SingleEntity.ADDPRICE = decimal.Parse(tempStringSigleInside[1].ToString().Replace("\"", ""));
                                        break;
                                    case "capprice":
                                        SingleEntity.CAPPRICE = decimal.Parse(tempStringSigleInside[1].ToString().Replace("\"", ""));
                                        break;
                                    case "endbillingdate":
                                        // A blank end date becomes DateTime's minimum value, the
                                        // same value the page displays as an empty date.
                                        SingleEntity.ENDBILLINGDATE = (tempStringSigleInside[1].ToString().Replace("\"", "") == "") ? DateTime.Parse("0001-01-01") : DateTime.Parse(tempStringSigleInside[1].ToString().Replace("\"", ""));
                                        break;
                                    case "remark":
                                        SingleEntity.REMARK = UnicodeToGB(tempStringSigleInside[1].ToString().Replace("\"", ""));
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // Every rate row is tied to the current header key, so hdGID must
                            // already hold the saved header's key. The show name fills both the
                            // creator and the modifier.
                            SingleEntity.BSNO = hdGID.Value.Trim();
                            SingleEntity.CREATEUSER = strShowName;//创建人
                            SingleEntity.MODIFIEDUSER = strShowName;//修改人
                            tempRateEntities.Add(SingleEntity);
                        }
                    }
                }
            }

            return tempRateEntities;
        }
        #endregion

        #region 最后保存重写
        /// <summary>
        /// Saves a posted header and its detail grid in a fixed order. First the wms header is
        /// written: an update for an existing key in edit mode, otherwise an insert under a new
        /// key. Next, stored wms_in rows are matched against posted rows by GID; changed rows are
        /// updated in one call and unmatched posted rows are inserted. Last, updateWMS rebuilds the
        /// header totals. A null group only clears the containers.
        /// </summary>
        private void SaveRecvWmsInfo(JsonWmsInGroupEntity2 tempGroupEntity)
        {
            if (tempGroupEntity != null)
            {
                // The update branch needs both a key and the edit handle. In every other case a
                // new header is inserted under a fresh key.
                if (hdGID.Value.Trim() != "" & hdHandle.Value.Trim() == "edit")
                {
                    //修改wms
                    WmsDA WmsrDA = new WmsDA();
                    WmsEntity WmsEntity = new WmsEntity();
                    WmsEntity.GID = hdGID.Value.Trim();
                    // A blank number is generated from the 入库单号 code rule over wms. A typed number
                    // is kept as entered.
                    if (tbWMSNO.Text.Trim() == "")
                    {
                        WmsEntity.WMSNO = getCodeRule("入库单号", "WMSNO", "WMS").Trim();
                    }
                    else
                    {
                        WmsEntity.WMSNO = tbWMSNO.Text.Trim();
                    }
                    // The duplicate check leaves out this record's own GID, so re-saving an
                    // unchanged number passes. A number held by another header raises an alert and
                    // ends the save before anything is written.
                    string tempCHECK = T_ALL_DA.GetStrSQL("WMSNO", "select WMSNO from wms where wmsno='" + SqlEscape(WmsEntity.WMSNO.ToString().Trim()) + "' and gid<>'" + SqlEscape(hdGID.Value.Trim()) + "'");
                    if (tempCHECK.Trim() != "")
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('入库单" + HttpUtility.JavaScriptStringEncode(tempCHECK) + "已经生成，不允许重复生成！');</script>");
                        return;
                    }
                    // DateTime.Parse and int.Parse throw on malformed text. Both start dates must
                    // therefore be non-empty valid dates, and the periods and values must be blank
                    // or numeric; blank ones become 0.
                    WmsEntity.WMSDATE = DateTime.Parse(tbWMSDATE.Text.Trim());
                    WmsEntity.STARTBILLINGDATE = DateTime.Parse(tbSTARTBILLINGDATE.Value.Trim());
                    WmsEntity.STARTBILLINGDATEAP = DateTime.Parse(tbSTARTBILLINGDATEAP.Text.Trim());
                    // The update branch always stores ISCHANGE as false, whatever hdISCHANGE
                    // holds.
                    WmsEntity.ISCHANGE = false;
                    WmsEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();
                    WmsEntity.FREESTORAGEPERIOD = tbFREESTORAGEPERIOD.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIOD.Text.Trim());
                    WmsEntity.FREESTORAGEPERIODAP = tbFREESTORAGEPERIODAP.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIODAP.Text.Trim());
                    WmsEntity.BLNO = tbBLNO.Text.Trim();
                    WmsEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
                    WmsEntity.WMSOP = this.strShowName.Trim();
                    WmsEntity.STOREMAN = this.strShowName.Trim();
                    WmsEntity.MODIFIEDUSER = strUserID;
                    //主表累计清零
                    WmsEntity.GOODSPACK = 0;
                    WmsEntity.GOODSPACKSTOCK = 0;
                    WmsEntity.GOODSRKSL = 0;
                    WmsEntity.GOODSSTOCK = 0;
                    WmsEntity.ARFEE = 0;
                    WmsEntity.APFEE = 0;
                    WmsEntity.GOODSPACKACTUAL = 0;
                    WmsEntity.GOODSRKSLACTUAL = 0;
                    // Without an explicit link, the header is linked to the first op_zenmerio row
                    // whose MBLNO equals the bill number, and an empty result leaves ASSOCIATEDNO
                    // blank. hid_associatedno is updated as well, so the reloadParent call later
                    // receives the link.
                    if (hid_associatedno.Value.Trim() == "" && tbBLNO.Text.Trim() != "")
                    {
                        hid_associatedno.Value = T_ALL_DA.GetStrSQL("bsno", "select top 1 bsno from op_zenmerio where MBLNO='" + SqlEscape(tbBLNO.Text.Trim()) + "'");
                    }
                    WmsEntity.ASSOCIATEDNO = hid_associatedno.Value.Trim();
                    WmsEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
                    WmsEntity.GOODSMODEL = tbGOODSMODEL.Text.Trim();
                    WmsEntity.GOODSSTANDARD = ddlGOODSSTANDARD.Text.Trim();
                    WmsEntity.CUSTNO = tbCUSTNO.Text.Trim();
                    WmsEntity.CHARGEUNIT = ddlCHARGEUNIT.Text.Trim();
                    // CODENAME of the first info_client row whose SHORTNAME equals the chosen
                    // customer. An unknown customer gives an empty code.
                    string strcopde = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 CODENAME from info_client where SHORTNAME='" + SqlEscape(hd_comboCUSTOMERNAME.Value.Trim()) + "'");
                    WmsEntity.CLIENTCODEOLD = strcopde;
                    WmsEntity.CLIENTNAMEOLD = hd_comboCUSTOMERNAME.Value.Trim();
                    WmsEntity.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();
                    WmsEntity.ARCLIENT = hd_comboARCLIENT.Value.Trim();
                    WmsEntity.TRUCKNAME = hd_comboTRUCKNAME.Value.Trim();
                    WmsEntity.CORPID = strCompanyID;
                    WmsEntity.MARKETVALUE = tbMARKETVALUE.Text.Trim() == "" ? 0 : decimal.Parse(tbMARKETVALUE.Text.Trim());
                    WmsEntity.BANKVALUE = tbBANKVALUE.Text.Trim() == "" ? 0 : decimal.Parse(tbBANKVALUE.Text.Trim());
                    WmsEntity.AREANAME = tbAREANAME.Text.Trim();

                    WmsEntity.CUSTOMNO = tbCUSTOMNO.Text.Trim();
                    WmsEntity.BZTCHNO = tbBZTCHNO.Text.Trim();

                    // CLIENTBSNO is written empty on both the update and the insert path.
                    WmsEntity.CLIENTBSNO = "";
                    int intResult = WmsrDA.Update(WmsEntity);

                    //修改wms_in
                    WmsInDA WmsInDA = new WmsInDA();
                    WmsInEntity WmsInEntity = new WmsInEntity();
                    WmsInEntity.ASSOCIATEDNO = hdGID.Value.Trim();
                    WmsInEntity.CLIENTCODE = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 CODENAME from info_client where SHORTNAME='" + SqlEscape(hd_comboCUSTOMERNAME.Value.Trim()) + "'");
                    WmsInEntity.CLIENTNAME = hd_comboCUSTOMERNAME.Value.Trim();
                    WmsInEntity.AREANAME = WmsEntity.AREANAME.ToString().Trim();
                    WmsInEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
                    WmsInEntity.GOODSMODEL = tbGOODSMODEL.Text.Trim();
                    WmsInEntity.CHARGEUNIT = ddlCHARGEUNIT.Text.Trim();
                    WmsInEntity.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();
                    WmsInEntity.BLNO = tbBLNO.Text.Trim();
                    WmsInEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
                    WmsInEntity.BSNO = tbWMSNO.Text.Trim();
                    WmsInEntity.FREESTORAGEPERIOD = tbFREESTORAGEPERIOD.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIOD.Text.Trim());
                    int intResult2 = WmsInDA.UpdateWmsInInfo(WmsInEntity);
                }
                else
                {
                    //插入wms
                    WmsDA WmsrDA = new WmsDA();
                    WmsEntity WmsEntity = new WmsEntity();
                    // A new header gets a fresh Wms-plus-GUID key. It is written into hdGID so
                    // that detail rows, rate rows and updateWMS all use it.
                    hdGID.Value = getWMSNO();
                    WmsEntity.GID = hdGID.Value.Trim();
                    if (tbWMSNO.Text.Trim() == "")
                    {
                        WmsEntity.WMSNO = getCodeRule("入库单号", "WMSNO", "WMS").Trim();
                    }
                    else
                    {
                        WmsEntity.WMSNO = tbWMSNO.Text.Trim();
                    }
                    // On insert, any existing wms row with the same number blocks the save with an
                    // alert.
                    string tempCHECK = T_ALL_DA.GetStrSQL("WMSNO", "select WMSNO from wms where wmsno='" + SqlEscape(WmsEntity.WMSNO.ToString().Trim()) + "'");
                    if (tempCHECK.Trim() != "")
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('入库单" + HttpUtility.JavaScriptStringEncode(tempCHECK) + "已经生成，不允许重复生成！');</script>");
                        return;
                    }
                    WmsEntity.WMSDATE = DateTime.Parse(tbWMSDATE.Text.Trim());
                    WmsEntity.STARTBILLINGDATE = DateTime.Parse(tbSTARTBILLINGDATE.Value.Trim());
                    WmsEntity.STARTBILLINGDATEAP = DateTime.Parse(tbSTARTBILLINGDATEAP.Text.Trim());
                    WmsEntity.ISCHANGE = false;
                    WmsEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();
                    WmsEntity.FREESTORAGEPERIOD = tbFREESTORAGEPERIOD.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIOD.Text.Trim());
                    WmsEntity.FREESTORAGEPERIODAP = tbFREESTORAGEPERIODAP.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIODAP.Text.Trim());
                    WmsEntity.BLNO = tbBLNO.Text.Trim().Trim();
                    WmsEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
                    WmsEntity.WMSOP = this.strShowName.Trim();
                    WmsEntity.STOREMAN = this.strShowName.Trim();
                    WmsEntity.CREATEUSER = strUserID;
                    WmsEntity.MODIFIEDUSER = strUserID;
                    //主表累计清零
                    WmsEntity.GOODSPACK = 0;
                    WmsEntity.GOODSPACKSTOCK = 0;
                    WmsEntity.GOODSRKSL = 0;
                    WmsEntity.GOODSSTOCK = 0;
                    WmsEntity.ARFEE = 0;
                    WmsEntity.APFEE = 0;
                    WmsEntity.GOODSPACKACTUAL = 0;
                    WmsEntity.GOODSRKSLACTUAL = 0;
                    if (hid_associatedno.Value.Trim() == "" && tbBLNO.Text.Trim() != "")
                    {
                        hid_associatedno.Value = T_ALL_DA.GetStrSQL("bsno", "select top 1 bsno from op_zenmerio where MBLNO='" + SqlEscape(tbBLNO.Text.Trim()) + "'");
                    }
                    WmsEntity.ASSOCIATEDNO = hid_associatedno.Value.Trim();
                    WmsEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
                    WmsEntity.GOODSMODEL = tbGOODSMODEL.Text.Trim();
                    WmsEntity.GOODSSTANDARD = ddlGOODSSTANDARD.Text.Trim();
                    WmsEntity.CUSTNO = tbCUSTNO.Text.Trim();
                    WmsEntity.CHARGEUNIT = ddlCHARGEUNIT.Text.Trim();
                    string strcopde = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 CODENAME from info_client where SHORTNAME='" + SqlEscape(hd_comboCUSTOMERNAME.Value.Trim()) + "'");
                    WmsEntity.CLIENTCODEOLD = strcopde;
                    WmsEntity.CLIENTNAMEOLD = hd_comboCUSTOMERNAME.Value.Trim();
                    WmsEntity.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();
                    WmsEntity.ARCLIENT = hd_comboARCLIENT.Value.Trim();
                    WmsEntity.TRUCKNAME = hd_comboTRUCKNAME.Value.Trim();
                    WmsEntity.CUSTOMNO = tbCUSTOMNO.Text.Trim();
                    // Unlike the update branch, insert first sets ISCHANGE to false and then
                    // overwrites it with hdISCHANGE, which must parse as a bool.
                    WmsEntity.ISCHANGE = bool.Parse(hdISCHANGE.Value.Trim());
                    WmsEntity.CORPID = strCompanyID;
                    WmsEntity.MARKETVALUE = tbMARKETVALUE.Text.Trim() == "" ? 0 : decimal.Parse(tbMARKETVALUE.Text.Trim());
                    WmsEntity.BANKVALUE = tbBANKVALUE.Text.Trim() == "" ? 0 : decimal.Parse(tbBANKVALUE.Text.Trim());
                    WmsEntity.AREANAME = tbAREANAME.Text.Trim();
                    WmsEntity.BZTCHNO = tbBZTCHNO.Text.Trim();

                    WmsEntity.CLIENTBSNO = "";
                    int intResult = WmsrDA.Add(WmsEntity);
                }

                #region 创建库内明细对象，并填值；创建库内列表对象
                // Changed stored rows are collected here and written together after the comparison
                // loop.
                List<WmsInEntity> tempWmsInEntities = new List<WmsInEntity>();
                //列表对象赋值
                List<JsonWmsInEntity2> itemTemp = new List<JsonWmsInEntity2>();
                itemTemp = tempGroupEntity.JsonWmsInEntities;
                //修改数据准备
                System.Data.DataTable UseExcuteDataTable = new System.Data.DataTable();
                ArrayList UpdateAccList = new ArrayList();
                WmsInDA temp_WmsInDA = new WmsInDA();
                WmsInEntity temp_WmsInEntity = new WmsInEntity();
                string sqlwms_in = "";
                // An empty posted grid ends the save after clearing the containers. No detail work
                // and no total recompute happen on that path.
                if (tempGroupEntity.JsonWmsInEntities.Count > 0)
                {
                    // Both header paths have already set hdGID, so the 1<0 query, which returns
                    // only the column schema, applies only if that key is empty.
                    if (hdGID.Value.Trim() == "")
                    {
                        sqlwms_in = " SELECT GID,CTNALL,CNTRNO,SEALNO,GOODSPACK,GOODSRKSL,GOODSPACKACTUAL,GOODSRKSLACTUAL,ARFEE,APFEE,MARKETVALUE,BANKVALUE,AREANAME,REMARK,ASSOCIATEDNO,MODIFIEDTIME,GOODSPACKSTOCK,LINENUM FROM wms_in WHERE 1<0";
                    }
                    else
                    {
                        // Loads this header's stored detail rows, newest first, with every column
                        // the comparison reads.
                        sqlwms_in = " SELECT GID,CTNALL,CNTRNO,SEALNO,GOODSPACK,GOODSRKSL,GOODSPACKACTUAL,GOODSRKSLACTUAL,ARFEE,APFEE,MARKETVALUE,BANKVALUE,AREANAME,REMARK,ASSOCIATEDNO,MODIFIEDTIME,GOODSPACKSTOCK,LINENUM FROM wms_in WHERE 1=1 and ASSOCIATEDNO='" + SqlEscape(hdGID.Value.Trim()) + "' ORDER BY MODIFIEDTIME desc";
                    }
                }
                else
                {
                    recvJSON = "";
                    recvContainer.Value = "";
                    return;
                }
                UseExcuteDataTable = temp_WmsInDA.GetExcuteSql(sqlwms_in).Tables[0];

                ArrayList strbldelist = new ArrayList();
                ArrayList UpdateDetailWmsInList = new ArrayList();
                //logs
                CalbeRo.Log.Logger _Instance = CalbeRo.Log.Logger.Instance;

                // Each stored row is paired with the posted row of the same GID. A matched posted
                // row is removed from the posted list whether or not it changed. The break right
                // after Remove leaves the foreach before the changed list is enumerated again.
                // Posted rows still left afterwards are treated as new.
                for (int i = 0; i < UseExcuteDataTable.Rows.Count; i++)
                {
                    //先遍历数据库中的list，找是否会有相同的gid
                    foreach (JsonWmsInEntity2 item in itemTemp)
                    {
                        // Stored rows with no posted counterpart are neither updated nor deleted
                        // by this loop.
                        if (UseExcuteDataTable.Rows[i]["GID"].ToString().Trim().Equals(item.WmsIn1.Trim()))
                        {
                            //赋值
                            WmsInEntity temp_entity = new WmsInEntity();
                            string UpdateTenmp = "";
                            string tempstring = "";
                            #region 比较第一步：gid
                            LogEntity LogModel = new LogEntity();
                            // Posted values use the text null for empty. The text fields test for
                            // it ignoring case; the numeric fields from WmsIn6 onward match only
                            // lowercase null.
                            string tempvalue = item.WmsIn1.ToString().Trim().ToLower().Equals("null") ? "" : item.WmsIn1.ToString().Trim();
                            temp_entity.GID = tempvalue;
                            #endregion
                            #region 比较第二步：LINENUM
                            tempvalue = item.WmsIn2.ToString().Trim().ToLower().Equals("null") ? "" : item.WmsIn2.ToString().Trim();
                            temp_entity.LINENUM = tempvalue == "" ? 0 : int.Parse(tempvalue);
                            // Comparisons are on trimmed text, not on values. A stored decimal
                            // whose text is 10.0000 differs from a posted 10, so the row counts as
                            // changed. Each difference appends the UPDATE log template filled with
                            // a label, the stored text and the posted text.
                            if (!UseExcuteDataTable.Rows[i]["LINENUM"].ToString().Trim().Equals(tempvalue))
                            {
                                tempstring = _Instance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE);
                                UpdateTenmp = UpdateTenmp + string.Format(tempstring, "行号", UseExcuteDataTable.Rows[i]["LINENUM"].ToString().Trim(), tempvalue);
                            }
                            #endregion
                            #region 比较第三步：CTNALL
                            tempvalue = item.WmsIn3.Trim().ToLower().Equals("null") ? "" : item.WmsIn3.Trim();
                            temp_entity.CTNALL = tempvalue;
                            if (!UseExcuteDataTable.Rows[i]["CTNALL"].ToString().Trim().Equals(tempvalue))
                            {
                                tempstring = _Instance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE);
                                UpdateTenmp = UpdateTenmp + string.Format(tempstring, "箱型", UseExcuteDataTable.Rows[i]["CTNALL"].ToString().Trim(), tempvalue);
                            }
                            #endregion
                            #region 比较第四步：CNTRNO
                            tempvalue = item.WmsIn4.Trim().ToLower().Equals("null") ? "" : item.WmsIn4.Trim();
                            temp_entity.CNTRNO = tempvalue;
                            if (!UseExcuteDataTable.Rows[i]["CNTRNO"].ToString().Trim().Equals(tempvalue))
                            {
                                tempstring = _Instance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE);
                                UpdateTenmp = UpdateTenmp + string.Format(tempstring, "箱型", UseExcuteDataTable.Rows[i]["CNTRNO"].ToString().Trim(), tempvalue);
                            }
                            #endregion
                            #region 比较第五步：SEALNO
                            tempvalue = item.WmsIn5.Trim().ToLower().Equals("null") ? "" : item.WmsIn5.Trim();
                            temp_entity.SEALNO = tempvalue;
                            if (!UseExcuteDataTable.Rows[i]["SEALNO"].ToString().Trim().Equals(tempvalue))
                            {
                                tempstring = _Instance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE);
                                UpdateTenmp = UpdateTenmp + string.Format(tempstring, "封号", UseExcuteDataTable.Rows[i]["SEALNO"].ToString().Trim(), tempvalue);
                            }
                            #endregion
                            #region 比较第六步：GOODSPACK           
                            tempvalue = item.WmsIn6.ToString().Trim().Equals("null") ? "" : item.WmsIn6.ToString().Trim();
                            // The entered pack count also becomes GOODSPACKSTOCK, and GOODSRKSL
                            // below also becomes GOODSSTOCK, so a changed row's stock is set to
                            // the new entered amount. decimal.Parse throws on non-numeric text.
                            temp_entity.GOODSPACK = tempvalue == "" ? 0 : decimal.Parse(tempvalue);
                            temp_entity.GOODSPACKSTOCK = tempvalue == "" ? 0 : decimal.Parse(tempvalue);
                            if (!UseExcuteDataTable.Rows[i]["GOODSPACK"].ToString().Trim().Equals(tempvalue))
                            {
                                tempstring = _Instance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE);
                                UpdateTenmp = UpdateTenmp + string.Format(tempstring, "件数", UseExcuteDataTable.Rows[i]["GOODSPACK"].ToString().Trim(), tempvalue);
                            }
                            #endregion
                            #region 比较第七步：GOODSRKSL
                            tempvalue = item.WmsIn7.ToString().Trim().Equals("null") ? "" : item.WmsIn7.ToString().Trim();
                            temp_entity.GOODSRKSL = tempvalue == "" ? 0 : decimal.Parse(tempvalue);
                            temp_entity.GOODSSTOCK = tempvalue == "" ? 0 : decimal.Parse(tempvalue);
                            if (!UseExcuteDataTable.Rows[i]["GOODSRKSL"].ToString().Trim().Equals(tempvalue))
                            {
                                tempstring = _Instance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE);
                                UpdateTenmp = UpdateTenmp + string.Format(tempstring, "计费数量", UseExcuteDataTable.Rows[i]["GOODSRKSL"].ToString().Trim(), tempvalue);
                            }
                            #endregion
                            #region 比较第八步：GOODSPACKACTUAL
                            tempvalue = item.WmsIn8.ToString().Trim().Equals("null") ? "" : item.WmsIn8.ToString().Trim();
                            temp_entity.GOODSPACKACTUAL = tempvalue == "" ? 0 : decimal.Parse(tempvalue);
                            if (!UseExcuteDataTable.Rows[i]["GOODSPACKACTUAL"].ToString().Trim().Equals(tempvalue))
                            {
                                tempstring = _Instance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE);
                                UpdateTenmp = UpdateTenmp + string.Format(tempstring, "实际件数", UseExcuteDataTable.Rows[i]["GOODSPACKACTUAL"].ToString().Trim(), tempvalue);
                            }
                            #endregion
                            #region 比较第九步：GOODSRKSLACTUAL
                            tempvalue = item.WmsIn9.ToString().Trim().Equals("null") ? "" : item.WmsIn9.ToString().Trim();
                            temp_entity.GOODSRKSLACTUAL = tempvalue == "" ? 0 : decimal.Parse(tempvalue);
                            if (!UseExcuteDataTable.Rows[i]["GOODSRKSLACTUAL"].ToString().Trim().Equals(tempvalue))
                            {
                                tempstring = _Instance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE);
                                UpdateTenmp = UpdateTenmp + string.Format(tempstring, "实际数量", UseExcuteDataTable.Rows[i]["GOODSRKSLACTUAL"].ToString().Trim(), tempvalue);
                            }
                            #endregion
                            #region 比较第十步：ARFEE
                            tempvalue = item.WmsIn10.ToString().Trim().Equals("null") ? "" : item.WmsIn10.ToString().Trim();
                            temp_entity.ARFEE = tempvalue == "" ? 0 : decimal.Parse(tempvalue);
                            if (!UseExcuteDataTable.Rows[i]["ARFEE"].ToString().Trim().Equals(tempvalue))
                            {
                                tempstring = _Instance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE);
                                UpdateTenmp = UpdateTenmp + string.Format(tempstring, "应收账款", UseExcuteDataTable.Rows[i]["ARFEE"].ToString().Trim(), tempvalue);
                            }
                            #endregion
                            #region 比较第11步：APFEE
                            tempvalue = item.WmsIn11.ToString().Trim().Equals("null") ? "" : item.WmsIn11.ToString().Trim();
                            temp_entity.APFEE = tempvalue == "" ? 0 : decimal.Parse(tempvalue);
                            if (!UseExcuteDataTable.Rows[i]["APFEE"].ToString().Trim().Equals(tempvalue))
                            {
                                tempstring = _Instance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE);
                                UpdateTenmp = UpdateTenmp + string.Format(tempstring, "应付账款", UseExcuteDataTable.Rows[i]["APFEE"].ToString().Trim(), tempvalue);
                            }
                            #endregion
                            #region 比较第12步：MARKETVALUE
                            // Market value, bank value and area come from the header inputs, not
                            // from the posted row. Every detail row therefore takes the header's
                            // values, and a change in the header marks every stored row as
                            // changed.
                            tempvalue = tbMARKETVALUE.Text.Trim() == "" ? "0" : tbMARKETVALUE.Text.Trim();
                            temp_entity.MARKETVALUE = decimal.Parse(tempvalue);
                            if (!UseExcuteDataTable.Rows[i]["MARKETVALUE"].ToString().Trim().Equals(tempvalue))
                            {
                                tempstring = _Instance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE);
                                UpdateTenmp = UpdateTenmp + string.Format(tempstring, "市场货值", UseExcuteDataTable.Rows[i]["MARKETVALUE"].ToString().Trim(), tempvalue);
                            }
                            #endregion
                            #region 比较第12步：BANKVALUE
                            tempvalue = tbBANKVALUE.Text.Trim() == "" ? "0" : tbBANKVALUE.Text.Trim();
                            temp_entity.BANKVALUE = decimal.Parse(tempvalue);
                            if (!UseExcuteDataTable.Rows[i]["BANKVALUE"].ToString().Trim().Equals(tempvalue))
                            {
                                tempstring = _Instance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE);
                                UpdateTenmp = UpdateTenmp + string.Format(tempstring, "银行货值", UseExcuteDataTable.Rows[i]["BANKVALUE"].ToString().Trim(), tempvalue);
                            }
                            #endregion
                            #region 比较第12步：AREANAME
                            tempvalue = tbAREANAME.Text.Trim();
                            temp_entity.AREANAME = tempvalue;
                            if (!UseExcuteDataTable.Rows[i]["AREANAME"].ToString().Trim().Equals(tempvalue))
                            {
                                tempstring = _Instance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE);
                                UpdateTenmp = UpdateTenmp + string.Format(tempstring, "库位", UseExcuteDataTable.Rows[i]["AREANAME"].ToString().Trim(), tempvalue);
                            }
                            #endregion
                            #region 比较最后一步：REMARK
                            tempvalue = item.WmsIn15.ToString().Trim().ToLower().Equals("null") ? "" : item.WmsIn15.ToString().Trim();
                            temp_entity.REMARK = tempvalue;
                            if (!UseExcuteDataTable.Rows[i]["REMARK"].ToString().Trim().Equals(tempvalue))
                            {
                                tempstring = _Instance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE);
                                UpdateTenmp = UpdateTenmp + string.Format(tempstring, "备注", UseExcuteDataTable.Rows[i]["REMARK"].ToString().Trim(), tempvalue);
                            }
                            #endregion
                            //最后修改人
                            temp_entity.MODIFIEDUSER = strUserID;
                            #region 主表传值
                            // A row is queued for update only when at least one compared field
                            // differs. An unchanged row is only dropped from the posted list, with
                            // no write.
                            if (UpdateTenmp.Trim().Length > 1)
                            {
                                temp_entity.ASSOCIATEDNO = hdGID.Value.Trim();
                                // The customer code is looked up again for each changed row. The
                                // remaining fields come from the header inputs and fixed defaults
                                // (empty codes, zero dimensions, unlocked, not deleted), because
                                // the whole entity goes to UpdateFromGrid.
                                string strcopde = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 CODENAME from info_client where SHORTNAME='" + SqlEscape(hd_comboCUSTOMERNAME.Value.Trim()) + "'");
                                temp_entity.CLIENTCODE = strcopde;
                                temp_entity.CLIENTNAME = hd_comboCUSTOMERNAME.Value.Trim();
                                temp_entity.CLIENTCODEOLD = strcopde;
                                temp_entity.CLIENTNAMEOLD = hd_comboCUSTOMERNAME.Value.Trim();
                                temp_entity.STORAGECODE = "";
                                temp_entity.AREACODE = "";
                                temp_entity.GOODSCODE = "";
                                temp_entity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
                                temp_entity.GOODSMODEL = tbGOODSMODEL.Text.Trim();
                                temp_entity.CHARGEUNIT = ddlCHARGEUNIT.Text.Trim();
                                temp_entity.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();
                                temp_entity.BLNO = tbBLNO.Text.Trim();
                                temp_entity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
                                temp_entity.BSNO = tbWMSNO.Text.Trim();
                                temp_entity.FREESTORAGEPERIOD = tbFREESTORAGEPERIOD.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIOD.Text.Trim());
                                temp_entity.GOODSTYPE = "";
                                temp_entity.GOODSSTANDARD = ddlGOODSSTANDARD.Text.Trim();
                                temp_entity.GOODSKGS = 0;
                                temp_entity.KINDPKGS = "";
                                temp_entity.ISLOCK = false;
                                temp_entity.LOCKUSER = "";
                                temp_entity.ISDELETE = false;
                                temp_entity.DELETEUSER = "";
                                temp_entity.GOODSTHICKNESS = 0;
                                temp_entity.GOODSWIDTH = 0;
                                temp_entity.GOODSLENGTH = 0;
                                temp_entity.GOODSSLICE = 0;
                                temp_entity.GOODSGRADE = "";
                                temp_entity.STACKLOCATION = "";
                                temp_entity.DODATE = System.DateTime.Parse(tbWMSDATE.Text.Trim());
                                temp_entity.CORPID = strCompanyID;

                                tempWmsInEntities.Add(temp_entity);
                                // Records one line per changed row, holding its GID and the
                                // accumulated change text.
                                UpdateAccList.Add(string.Format("更新账户标识 {0} {1}", item.WmsIn1.Trim(), UpdateTenmp));
                            }
                            #endregion

                            //移除此项
                            tempGroupEntity.JsonWmsInEntities.Remove(item);
                            break;
                        }
                    }
                }

                int temp_rowInt;
                if (tempWmsInEntities.Count > 0)
                {
                    // All changed rows are sent in one UpdateFromGrid call, before any new row is
                    // inserted.
                    temp_rowInt = temp_WmsInDA.UpdateFromGrid(tempWmsInEntities);
                }

                // Whatever is still in the posted list had no stored row with the same GID.
                if (tempGroupEntity.JsonWmsInEntities.Count > 0)
                {
                    InsertWmsInfo(tempGroupEntity.JsonWmsInEntities);
                }
                #endregion           
                // Totals are rebuilt only after both the updates and the inserts, so they reflect
                // the final set of detail rows.
                updateWMS();

                recvJSON = "";
                recvContainer.Value = "";
            }
            else
            {
                recvJSON = "";
                recvContainer.Value = "";
            }
        }
        #endregion

        #region//更新主表
        /// <summary>
        /// Recomputes the eight header totals as sums over the wms_in rows whose ASSOCIATEDNO is
        /// the header GID. isnull makes a header without details read 0 instead of NULL; for
        /// example, two details with GOODSPACK 3 and 5 give 8. The where clause skips headers whose
        /// ISLOCK is set, so a locked header keeps its totals.
        /// </summary>
        public void updateWMS()
        {
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            //关联金额
            string strSQL = "update wms set GOODSPACK=(select isnull(sum(GOODSPACK),0) from wms_in where ASSOCIATEDNO=wms.gid),GOODSPACKSTOCK=(select isnull(sum(GOODSPACKSTOCK),0) from wms_in where ASSOCIATEDNO=wms.gid),GOODSRKSL=(select isnull(sum(GOODSRKSL),0) from wms_in where ASSOCIATEDNO=wms.gid),GOODSSTOCK=(select isnull(sum(GOODSSTOCK),0) from wms_in where ASSOCIATEDNO=wms.gid),GOODSPACKACTUAL=(select isnull(sum(GOODSPACKACTUAL),0) from wms_in where ASSOCIATEDNO=wms.gid),GOODSRKSLACTUAL=(select isnull(sum(GOODSRKSLACTUAL),0) from wms_in where ASSOCIATEDNO=wms.gid),ARFEE=(select isnull(sum(ARFEE),0) from wms_in where ASSOCIATEDNO=wms.gid),APFEE=(select isnull(sum(APFEE),0) from wms_in where ASSOCIATEDNO=wms.gid) where isnull(ISLOCK,0)=0 and GID='" + SqlEscape(hdGID.Value.Trim()) + "'";
            bool temp = T_ALL_DA.GetExecuteSqlCommand(strSQL);
        }
        #endregion

        #region InsertWmsInfo()
        /// <summary>
        /// Inserts posted rows that had no stored match. Each row gets the header's fields, the
        /// current user, the header key in ASSOCIATEDNO and its own number from the detail code
        /// rule. A row whose GID already exists in wms_in is skipped and its GID is appended to
        /// FailedBillcodes. reloadParent is registered at the end, so it runs only when at least
        /// one new row was posted.
        /// </summary>
        public void InsertWmsInfo(List<JsonWmsInEntity2> WmsInEntities)
        {
            ArrayList Arraylst = new ArrayList();
            WmsInDA WmsInDA = new WmsInDA();
            WmsInEntity model = new WmsInEntity();
            String FailedBillcodes = "";
            foreach (JsonWmsInEntity2 item in WmsInEntities)
            {
                WmsInEntity WmsInEntity = new WmsInEntity();
                // The posted GID becomes the detail key, and the existence check at the end of the
                // loop looks it up.
                WmsInEntity.GID = item.WmsIn1.Trim().Equals("null") ? "" : item.WmsIn1.Trim();
                WmsInEntity.LINENUM = item.WmsIn2.ToString().Trim().ToLower().Equals("null") ? 0 : int.Parse(item.WmsIn2.ToString().Trim());
                string tempvalue = item.WmsIn3.Trim().ToLower().Equals("null") ? "" : item.WmsIn3.Trim();
                WmsInEntity.CTNALL = tempvalue;
                tempvalue = item.WmsIn4.Trim().ToLower().Equals("null") ? "" : item.WmsIn4.Trim();
                WmsInEntity.CNTRNO = tempvalue;
                tempvalue = item.WmsIn5.Trim().ToLower().Equals("null") ? "" : item.WmsIn5.Trim();
                WmsInEntity.SEALNO = tempvalue;
                tempvalue = item.WmsIn6.ToString().Trim().Equals("null") ? "" : item.WmsIn6.ToString().Trim();
                // Blank, 0 and 0.0000 map straight to 0. Any other text must parse as a decimal,
                // or the insert loop throws. Pack and quantity values also seed their stock
                // columns.
                if (tempvalue.Trim() == "" || tempvalue.Trim() == "0" || tempvalue.Trim() == "0.0000")
                {
                    WmsInEntity.GOODSPACK = 0;
                    WmsInEntity.GOODSPACKSTOCK = 0;
                }
                else
                {
                    WmsInEntity.GOODSPACK = decimal.Parse(tempvalue);
                    WmsInEntity.GOODSPACKSTOCK = decimal.Parse(tempvalue);
                }
                tempvalue = item.WmsIn7.ToString().Trim().Equals("null") ? "" : item.WmsIn7.ToString().Trim();
                if (tempvalue.Trim() == "" || tempvalue.Trim() == "0" || tempvalue.Trim() == "0.0000")
                {
                    WmsInEntity.GOODSRKSL = 0;
                    WmsInEntity.GOODSSTOCK = 0;
                }
                else
                {
                    WmsInEntity.GOODSRKSL = decimal.Parse(tempvalue);
                    WmsInEntity.GOODSSTOCK = decimal.Parse(tempvalue);
                }
                tempvalue = item.WmsIn8.ToString().Trim().Equals("null") ? "" : item.WmsIn8.ToString().Trim();
                if (tempvalue.Trim() == "" || tempvalue.Trim() == "0" || tempvalue.Trim() == "0.0000")
                {
                    WmsInEntity.GOODSPACKACTUAL = 0;
                }
                else
                {
                    WmsInEntity.GOODSPACKACTUAL = decimal.Parse(tempvalue);
                }
                tempvalue = item.WmsIn9.ToString().Trim().Equals("null") ? "" : item.WmsIn9.ToString().Trim();
                if (tempvalue.Trim() == "" || tempvalue.Trim() == "0" || tempvalue.Trim() == "0.0000")
                {
                    WmsInEntity.GOODSRKSLACTUAL = 0;
                }
                else
                {
                    WmsInEntity.GOODSRKSLACTUAL = decimal.Parse(tempvalue);
                }
                tempvalue = item.WmsIn10.ToString().Trim().Equals("null") ? "" : item.WmsIn10.ToString().Trim();
                if (tempvalue.Trim() == "" || tempvalue.Trim() == "0" || tempvalue.Trim() == "0.00")
                {
                    WmsInEntity.ARFEE = 0;
                }
                else
                {
                    // Fees are rounded to two decimals by formatting with F2 and parsing back, so
                    // 12.346 becomes 12.35. Market and bank values below are rounded the same way,
                    // while quantity columns keep full precision.
                    WmsInEntity.ARFEE = decimal.Parse(decimal.Parse(tempvalue.Trim()).ToString("F2"));
                }
                tempvalue = item.WmsIn11.ToString().Trim().Equals("null") ? "" : item.WmsIn11.ToString().Trim();
                if (tempvalue.Trim() == "" || tempvalue.Trim() == "0" || tempvalue.Trim() == "0.00")
                {
                    WmsInEntity.APFEE = 0;
                }
                else
                {
                    WmsInEntity.APFEE = decimal.Parse(decimal.Parse(tempvalue.Trim()).ToString("F2"));
                }
                WmsInEntity.MARKETVALUE = tbMARKETVALUE.Text.Trim() == "" ? 0 : decimal.Parse(decimal.Parse(tbMARKETVALUE.Text.Trim()).ToString("F2"));
                WmsInEntity.BANKVALUE = tbBANKVALUE.Text.Trim() == "" ? 0 : decimal.Parse(decimal.Parse(tbBANKVALUE.Text.Trim()).ToString("F2"));
                WmsInEntity.AREANAME = tbAREANAME.Text.Trim();
                WmsInEntity.REMARK = item.WmsIn15.ToString().Trim().ToLower().Equals("null") ? "" : item.WmsIn15.ToString().Trim();
                WmsInEntity.CREATEUSER = strUserID;
                WmsInEntity.MODIFIEDUSER = strUserID;
                // Links the detail to the header key that SaveRecvWmsInfo wrote into hdGID.
                WmsInEntity.ASSOCIATEDNO = hdGID.Value.Trim();
                string strcopde = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 CODENAME from info_client where SHORTNAME='" + SqlEscape(hd_comboCUSTOMERNAME.Value.Trim()) + "'");
                WmsInEntity.CLIENTCODE = strcopde;
                WmsInEntity.CLIENTNAME = hd_comboCUSTOMERNAME.Value.Trim();
                WmsInEntity.CLIENTCODEOLD = strcopde;
                WmsInEntity.CLIENTNAMEOLD = hd_comboCUSTOMERNAME.Value.Trim();
                WmsInEntity.STORAGECODE = "";
                WmsInEntity.AREACODE = "";
                WmsInEntity.GOODSCODE = "";
                WmsInEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
                WmsInEntity.GOODSMODEL = tbGOODSMODEL.Text.Trim();
                WmsInEntity.CHARGEUNIT = ddlCHARGEUNIT.Text.Trim();
                WmsInEntity.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();
                WmsInEntity.BLNO = tbBLNO.Text.Trim();
                WmsInEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
                // The detail number comes from the 入库明细单号 rule, counting from the highest WMSNO
                // already in wms_in. Because this call passes field WMSNO, getCodeRuleEnabled also
                // sets tbWMSNO's enabled state from this rule's ISALLOWEDITS.
                WmsInEntity.BSNO = getCodeRule("入库明细单号", "WMSNO", "wms_in").Trim();
                WmsInEntity.FREESTORAGEPERIOD = tbFREESTORAGEPERIOD.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIOD.Text.Trim());
                WmsInEntity.GOODSTYPE = "";
                WmsInEntity.GOODSSTANDARD = ddlGOODSSTANDARD.Text.Trim();
                WmsInEntity.GOODSKGS = 0;
                WmsInEntity.KINDPKGS = "";
                WmsInEntity.ISLOCK = false;
                WmsInEntity.LOCKUSER = "";
                WmsInEntity.ISDELETE = false;
                WmsInEntity.DELETEUSER = "";
                WmsInEntity.GOODSTHICKNESS = 0;
                WmsInEntity.GOODSWIDTH = 0;
                WmsInEntity.GOODSLENGTH = 0;
                WmsInEntity.GOODSSLICE = 0;
                WmsInEntity.GOODSGRADE = "";
                WmsInEntity.STACKLOCATION = "";
                // bool.Parse accepts True or False in any casing and throws on any other text in
                // hdISCHANGE.
                WmsInEntity.ISCHANGE = bool.Parse(hdISCHANGE.Value.Trim());
                WmsInEntity.DODATE = System.DateTime.Parse(tbWMSDATE.Text.Trim());
                WmsInEntity.CORPID = strCompanyID;

                // Only when the lookup result carries no GID is the row inserted. An existing GID
                // is left as stored, not overwritten.
                model = WmsInDA.GetID(WmsInEntity.GID);
                if (model.GID == null)
                {
                    int row = WmsInDA.InserInfo(WmsInEntity);
                }
                else
                {
                    FailedBillcodes = FailedBillcodes + WmsInEntity.GID + ",";
                }
            }
            // The key, handle and link are encoded as JavaScript string content before being
            // placed between the quotes of the reloadParent call.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(hdGID.Value.Trim()) + "','" + HttpUtility.JavaScriptStringEncode(hdHandle.Value.Trim()) + "','" + HttpUtility.JavaScriptStringEncode(hid_associatedno.Value) + "');</script>");
        }
        #endregion

        #region GetPostEntity()
        /// <summary>
        /// Deserialises the grid JSON with Json.NET. TypeNameHandling.None means $type properties
        /// do not choose the created types, so only the declared entity types are built. Malformed
        /// JSON throws, and the save for this request does not happen.
        /// </summary>
        public JsonWmsInGroupEntity2 GetPostEntity(string tempValue)
        {
            JsonWmsInGroupEntity2 tempInEntity = JsonConvert.DeserializeObject<JsonWmsInGroupEntity2>(tempValue, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
            return tempInEntity;
        }
        #endregion

        #region 自动生成
        /// <summary>
        /// Returns "Wms" followed by a new GUID's 32 hex digits without dashes, 35 characters in
        /// all. It makes no database call; uniqueness rests on the GUID.
        /// </summary>
        protected string getWMSNO()
        {
            string strMAXColEDOIECD = System.Guid.NewGuid().ToString();
            strMAXColEDOIECD = strMAXColEDOIECD.Replace("-", "");
            strMAXColEDOIECD = "Wms" + strMAXColEDOIECD;

            return strMAXColEDOIECD;
        }

        /// <summary>
        /// Reads the same code_rule row as getCodeRule. When the rule is enabled and the field is
        /// WMSNO, tbWMSNO becomes editable exactly when ISALLOWEDITS is True. Boolean columns are
        /// compared through their text "True".
        /// </summary>
        protected void getCodeRuleEnabled(string strRULENAME, string strfield)
        {
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            DataSet DataSet = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + SqlEscape(strRULENAME.Trim()) + "' and RULETYPE=3");
            if (DataSet != null)
            {
                if (DataSet.Tables[0].Rows.Count > 0)
                {
                    if (DataSet.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        if (strfield == "WMSNO")
                        {
                            if (DataSet.Tables[0].Rows[0]["ISALLOWEDITS"].ToString().Trim().Equals("True")) { tbWMSNO.Enabled = true; } else { tbWMSNO.Enabled = false; }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the next number for a rule as a prefix plus a counter. The prefix is the company
        /// BANKSHEAD, then RULECONTENT with 《COMPANY》 and 《DEPT》 filled in, then a date part. The
        /// counter is one above the highest existing value with that prefix, left-padded with zeros
        /// to RULENOLENGTH. Example: prefix P, highest stored P000041 and length 6 give P000042;
        /// with nothing stored it gives P000001. Returns an empty string when the rule is missing,
        /// is disabled, or needs an empty business date.
        /// </summary>
        protected string getCodeRule(string strRULENAME, string strfield, string tablename)
        {
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            string tempRULEDATE = "";
            string strRULEDATE = "";
            string strTOPCODENAME = "";
            string strMIDDLECODENAME = "";
            string strLASTCODENAME = "";
            int IntRULENOLENGTH = 0;
            int IntLASTCODENAME = 0;
            string StrSubstring = "";

            DataSet DataSet = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + SqlEscape(strRULENAME.Trim()) + "' and RULETYPE=3");
            if (DataSet != null)
            {
                if (DataSet.Tables[0].Rows.Count > 0)
                {
                    if (DataSet.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        getCodeRuleEnabled(strRULENAME, strfield);

                        DateTime SafeWebServerDate;                       
                        DateTime DataCenterDate;                       
                        // RULEDATE 业务日期 takes the date from tbWMSDATE, 自然月份 from the database
                        // server clock, and any other value leaves the date part empty. RULEYEAR 4
                        // or 2 selects the year width, and any other value gives no date part.
                        // With ISCLEAREDINEARLY True the month is appended, so the prefix changes
                        // each month and the counter starts again at 1.
                        if (DataSet.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            // An empty business date makes the whole method return an empty
                            // string, and the caller then stores an empty number.
                            if (tbWMSDATE.Text.Trim() == "") { return ""; }
                            DataCenterDate = Convert.ToDateTime(tbWMSDATE.Text.Trim());
                            if (DataSet.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (DataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strRULEDATE = DataCenterDate.ToString("yyyy") + DataCenterDate.ToString("MM");
                                }
                                else if (DataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strRULEDATE = DataCenterDate.ToString("yy") + DataCenterDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (DataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strRULEDATE = DataCenterDate.ToString("yyyy");
                                }
                                else if (DataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strRULEDATE = DataCenterDate.ToString("yy");
                                }
                            }
                        }
                        else if (DataSet.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // getdate is read through SQL, so month-based numbering follows the
                            // database clock rather than the web server's.
                            SafeWebServerDate = Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (DataSet.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (DataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strRULEDATE = SafeWebServerDate.ToString("yyyy") + SafeWebServerDate.ToString("MM");
                                }
                                else if (DataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strRULEDATE = SafeWebServerDate.ToString("yy") + SafeWebServerDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (DataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strRULEDATE = SafeWebServerDate.ToString("yyyy");
                                }
                                else if (DataSet.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strRULEDATE = SafeWebServerDate.ToString("yy");
                                }
                            }
                        }

                        // ISCOMPANY fills 《COMPANY》 with the CODENAME of the user's first company.
                        // ISDEPT fills 《DEPT》 with a DEPTNO from sys_dept linked to that company.
                        // When a flag is off, its placeholder is replaced by an empty string and
                        // so disappears.
                        if (DataSet.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            tempRULEDATE = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + SqlEscape(hdUserID.Value.Trim()) + "')");
                        }
                        if (DataSet.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            strMIDDLECODENAME = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + SqlEscape(hdUserID.Value.Trim()) + "')");
                        }
                        strTOPCODENAME = DataSet.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strTOPCODENAME = strTOPCODENAME.Replace("《COMPANY》", tempRULEDATE);
                        strTOPCODENAME = strTOPCODENAME.Replace("《DEPT》", strMIDDLECODENAME);

                        // A blank RULENOLENGTH means no zero padding.
                        if (DataSet.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            IntRULENOLENGTH = 0;
                        }
                        else
                        {
                            IntRULENOLENGTH = int.Parse(DataSet.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }
                        StrSubstring = strTOPCODENAME + strRULEDATE;
                        // BANKSHEAD of the session company goes in front of the whole prefix
                        // before the counter search, so companies with different BANKSHEAD values
                        // count separately.
                        string strBANKSHEAD = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + SqlEscape(strCompanyID.Trim()) + "'");
                        StrSubstring = strBANKSHEAD + StrSubstring;
                        // The highest existing value is picked by descending text order among rows
                        // with ISDELETE 0. Zero padding to a fixed width keeps text order in line
                        // with numeric order.
                        strLASTCODENAME = T_ALL_DA.GetStrSQL(strfield, "select top 1 " + strfield + " from [" + tablename + "] where " + strfield + " like '" + SqlEscape(StrSubstring.Trim()) + "%' and ISDELETE=0 order by " + strfield + " DESC");
                        if (strLASTCODENAME == "")
                        {
                            strLASTCODENAME = "1";
                        }
                        else
                        {
                            // Removing the prefix must leave only digits, or int.Parse throws.
                            // Example: P000041 without P leaves 000041, which parses as 41.
                            strLASTCODENAME = strLASTCODENAME.Replace(StrSubstring.Trim(), "");
                            IntLASTCODENAME = int.Parse(strLASTCODENAME.Trim());
                            IntLASTCODENAME = IntLASTCODENAME + 1;
                            strLASTCODENAME = IntLASTCODENAME.ToString();
                        }
                        // i is the shortfall between RULENOLENGTH and the counter's length. A
                        // counter that is already as long or longer gets no zeros and is never
                        // cut. Example: length 6 and counter 42 give four zeros, so 000042.
                        for (int i = IntRULENOLENGTH - strLASTCODENAME.Length, j = 1; j <= i; j++)
                        {
                            strLASTCODENAME = "0" + strLASTCODENAME;
                        }
                        StrSubstring = StrSubstring + strLASTCODENAME;
                        return StrSubstring;
                    }
                }
            }
            return "";
        }
        #endregion
  
        #region//getinfo
        /// <summary>
        /// Finds a sea-import shipment by the bill number and/or CUSTOMNO typed in txt_blno2 and
        /// txt_customno2 and copies its values into a blank form. It does nothing when the page is
        /// already linked through hid_associatedno. The form is reset first, so a search with no
        /// match leaves an empty form with the default dates and 吨 as charge unit.
        /// </summary>
        protected void Button2_Click(object sender, EventArgs e)
        {
            if (hid_associatedno.Value.Trim() == "")
            {
                //帐户信息  
                hdGID.Value = "";
                tbWMSNO.Text = "";
                tbWMSDATE.Text = this.strdate;
                tbSTARTBILLINGDATE.Value = this.strdate;
                tbSTARTBILLINGDATEAP.Text = this.strdate;
                tbFREESTORAGEPERIOD.Text = "0";
                tbFREESTORAGEPERIODAP.Text = "0";
                hdISCHANGE.Value = "False";
                hd_comboCUSTOMERNAME.Value = "";
                tbBLNO.Text = "";
                tbCONTRACTNO.Text = "";
                hd_comboGOODSNAME.Value = "";
                tbGOODSMODEL.Text = "";
                ddlCHARGEUNIT.Text = "吨";
                tbCUSTNO.Text = "";
                tbCUSTOMNO.Text = "";
                tbMARKETVALUE.Text = "";
                tbBANKVALUE.Text = "";
                tbAREANAME.Text = "";
                tbBZTCHNO.Text = "";

                ddlGOODSSTANDARD.Text = "";
                lbPKGS.Text = "";
                lbBALES.Text = "";
                lbKGS.Text = "";
                lbNETWEIGHT.Text = "";
                lbCBM.Text = "";

                // Each filled search box adds an equality condition with its single quotes
                // doubled. With neither box filled the filter becomes 1<0, which matches nothing,
                // instead of returning the table's first row.
                hdSelect.Value = "";
                if (txt_blno2.Value.Trim() != "")
                {
                    hdSelect.Value = hdSelect.Value + " and mblno = '" + SqlEscape(txt_blno2.Value.Trim()) + "'";
                }
                if (txt_customno2.Value.Trim() != "")
                {
                    hdSelect.Value = hdSelect.Value + " and CUSTOMNO = '" + SqlEscape(txt_customno2.Value.Trim()) + "'";
                }
                if (hdSelect.Value.Trim() == "")
                {
                    hdSelect.Value = " and 1<0";
                }
                string tempString = "select top 1 * from op_zenmerio where 1=1 " + hdSelect.Value.Trim();
                DataSet DataSet = T_ALL_DA.GetAllSQL(tempString);
                // Only the first matching row is used. As in the add prefill, IMPORTVALUE seeds
                // both the market value and the bank value.
                if (DataSet != null && DataSet.Tables.Count > 0 && DataSet.Tables[0].Rows.Count > 0)
                {
                    //帐户信息  
                    hd_comboCUSTOMERNAME.Value = DataSet.Tables[0].Rows[0]["CUSTOMERNAME"].ToString().Trim();
                    tbBLNO.Text = DataSet.Tables[0].Rows[0]["MBLNO"].ToString().Trim();
                    tbCONTRACTNO.Text = DataSet.Tables[0].Rows[0]["CONTRACTNO"].ToString().Trim();
                    hd_comboGOODSNAME.Value = DataSet.Tables[0].Rows[0]["GOODSNAME"].ToString().Trim();
                    tbGOODSMODEL.Text = DataSet.Tables[0].Rows[0]["NUMBERPLATE"].ToString().Trim();
                    tbCUSTNO.Text = DataSet.Tables[0].Rows[0]["CUSTNO"].ToString().Trim();
                    ddlCHARGEUNIT.Text = DataSet.Tables[0].Rows[0]["UNITOFWEIGHT"].ToString().Trim();
                    tbCUSTOMNO.Text = DataSet.Tables[0].Rows[0]["CUSTOMNO"].ToString().Trim();
                    tbMARKETVALUE.Text = DataSet.Tables[0].Rows[0]["IMPORTVALUE"].ToString().Trim();
                    tbBANKVALUE.Text = DataSet.Tables[0].Rows[0]["IMPORTVALUE"].ToString().Trim();
                    ddlGOODSSTANDARD.Text = "";
                    lbPKGS.Text = DataSet.Tables[0].Rows[0]["PKGS"].ToString().Trim();
                    lbBALES.Text = DataSet.Tables[0].Rows[0]["BALES"].ToString().Trim();
                    lbKGS.Text = DataSet.Tables[0].Rows[0]["KGS"].ToString().Trim();
                    lbNETWEIGHT.Text = DataSet.Tables[0].Rows[0]["NETWEIGHT"].ToString().Trim();
                    lbCBM.Text = DataSet.Tables[0].Rows[0]["CBM"].ToString().Trim();
                }
            }
        }

        #endregion

        #region//getinfokongbai
        /// <summary>
        /// Resets the form to the same blank state as Button2_Click and also clears both search
        /// boxes and the stored filter. Like Button2_Click, it does nothing on a linked page.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (hid_associatedno.Value.Trim() == "")
            {
                //帐户信息  
                hdGID.Value = "";
                tbWMSNO.Text = "";
                tbWMSDATE.Text = this.strdate;
                tbSTARTBILLINGDATE.Value = this.strdate;
                tbSTARTBILLINGDATEAP.Text = this.strdate;
                tbFREESTORAGEPERIOD.Text = "0";
                tbFREESTORAGEPERIODAP.Text = "0";
                hdISCHANGE.Value = "False";
                hd_comboCUSTOMERNAME.Value = "";
                tbBLNO.Text = "";
                tbCONTRACTNO.Text = "";
                hd_comboGOODSNAME.Value = "";
                tbGOODSMODEL.Text = "";
                ddlCHARGEUNIT.Text = "吨";
                tbCUSTNO.Text = "";
                tbCUSTOMNO.Text = "";
                tbMARKETVALUE.Text = "";
                tbBANKVALUE.Text = "";
                tbAREANAME.Text = "";
                tbBZTCHNO.Text = "";

                ddlGOODSSTANDARD.Text = "";
                lbPKGS.Text = "";
                lbBALES.Text = "";
                lbKGS.Text = "";
                lbNETWEIGHT.Text = "";
                lbCBM.Text = "";
                //主单隐藏域
                txt_blno2.Value = "";
                txt_customno2.Value = "";
                hdSelect.Value = "";
            }
        }

        #endregion


        public string UnicodeToGB(string text)
        {
            UnicodeEncoding unicodeEncoding = new UnicodeEncoding();
            text = unicodeEncoding.GetString(unicodeEncoding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(text.Trim())));
            return text;
        }

        public string UnicodeToGB_Old(string text)
        {
            System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(text, "([\\w]+)|(\\\\u([\\w]{4}))");
            if (mc != null && mc.Count > 0)
            {
                System.Text.StringBuilder resultSB = new System.Text.StringBuilder();
                foreach (System.Text.RegularExpressions.Match ma in mc)
                {
                    string group = ma.Value;
                    if (group.IndexOf("\\") > -1)
                    {
                        string tempGroup = group.Substring(2);

                        byte[] bts = new byte[2];
                        int temp1 = Convert.ToInt32(tempGroup.Substring(0, 2), 16);
                        int temp2 = Convert.ToInt32(tempGroup.Substring(2), 16);
                        bts[0] = (byte)(temp2);
                        bts[1] = (byte)(temp1);
                        resultSB.Append(System.Text.Encoding.Unicode.GetString(bts));
                    }
                    else
                    {
                        resultSB.Append(group);
                    }
                }
                return resultSB.ToString();
            }
            else
            {
                return text;
            }
        }

        /// <summary>
        /// Doubles single quotes so that a value can sit inside a quoted SQL literal: a'b becomes
        /// a''b. null is returned as null. It applies only to values placed between quotes.
        /// </summary>
        private string SqlEscape(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
        #endregion //方法
}
}
