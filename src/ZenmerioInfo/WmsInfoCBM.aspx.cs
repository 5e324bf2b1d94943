/*
 * Runs the edit page for one warehouse inbound header row in wms, together with its detail rows in
 * wms_in and its rate rows. Page_Load reads the session identity and query string, prefills the
 * controls on first load according to the handle mode, and then locks controls according to the
 * user's operate range. Last, it saves any grid data the client posted as JSON in two hidden
 * fields. The detail payload flows through SaveRecvWmsInfo, which writes the header, updates
 * changed detail rows, inserts new ones through InsertWmsInfo and recomputes header totals in
 * updateWMS. The rate payload is hand-parsed by ResolverecvJSON_2 and upserted by SaveRateAction.
 * The hidden field hdGID carries the header key between these steps, and the noOperate flag set
 * during the permission checks must be final before either save runs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using CalbeRo.Log;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using JsonHelper;
using CalbeRo.EntityDA;
using System.Text;
using CalbeRo.Models;
using System.Data;

namespace CalbeRo.ZenmerioInfo
{
    public partial class WmsInfoCBM : System.Web.UI.Page
    {
        /// <summary>
        /// Range lookups used only in edit mode to read the user's visible and operate ranges for
        /// the list key modWmsList and to test ownership of the current record.
        /// </summary>
        CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();
        /// <summary>
        /// Shared helper for ad-hoc SQL: GetStrSQL returns one named column as a string and
        /// GetAllSQL returns a DataSet; most lookups in the save paths go through this instance.
        /// </summary>
        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        /// <summary>
        /// Detail-grid JSON copied from recvContainer on every request; it is processed only when
        /// non-empty and noOperate is false, and then reset so a single request never saves it
        /// twice.
        /// </summary>
        private string recvJSON = "";
        /// <summary>
        /// Rate-grid JSON copied from recvContainer_2; it follows the same non-empty and noOperate
        /// gate as recvJSON.
        /// </summary>
        private string recvJSON_2 = "";
        /// <summary>
        /// Set to true only by getEnabled_2; once true, Page_Load skips both JSON save paths, so a
        /// user who fails the ownership check cannot write even when the client still posts grid
        /// data.
        /// </summary>
        private bool noOperate = false;

        /// <summary>
        /// strdate holds the database server's current date as yyyy-MM-dd text; the other four come
        /// from session values and stay null when their session key is absent.
        /// </summary>
        public string strdate, strUserID, strCompanyID, strShowName, strDeptName;

        /// <summary>
        /// Doubles every single quote so the value can be embedded inside a quoted SQL literal,
        /// e.g. O'Brien becomes O''Brien; null yields an empty string rather than throwing.
        /// </summary>
        private static string SafeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Empty or null text gives 0; anything else goes to decimal.Parse under the current
        /// culture, so non-numeric text throws FormatException.
        /// </summary>
        private static decimal ParseDec(string value)
        {
            return string.IsNullOrEmpty(value) ? 0 : decimal.Parse(value);
        }

        /// <summary>
        /// Step order matters: session and query values come first, then the first-load prefill,
        /// then the permission locks, and only then the JSON saves, because the locks decide
        /// noOperate and the saves read the prefilled hidden fields.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing USERID means no signed-in user, so the request is handed to the error page
            // and nothing below runs.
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
            if (Session["SHOWNAME"] != null) strShowName = Session["SHOWNAME"].ToString();
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
                // The company id is mirrored into a hidden field so it round-trips with the form.
                hdCompanyID.Value = strCompanyID;
            }
            if (Session["DEPTNAME"] != null) strDeptName = Session["DEPTNAME"].ToString();
            // An isenabled value of false later puts the whole page into the read-only state
            // through getEnabled.
            if (Request.QueryString["isenabled"] != null)
                hdEnabled.Value = Request.QueryString["isenabled"].ToString();
            CalbeRo.EntityDA.T_ALL_DA da = new CalbeRo.EntityDA.T_ALL_DA();
            // convert style 20 truncated to 10 characters yields the date part as yyyy-MM-dd,
            // which becomes the default for the three date boxes in add mode.
            strdate = da.GetStrSQL("rq", "select convert(char(10),getdate(),20) as rq");
            // These query values are re-read on every request, postbacks included, so when present
            // they overwrite whatever the hidden fields posted back.
            if (Request.QueryString["handle"] != null)
                hdHandle.Value = Request.QueryString["handle"].ToString();
            if (Request.QueryString["id"] != null)
                hdGID.Value = Request.QueryString["id"].ToString();
            if (Request.QueryString["associatedno"] != null)//关联单号
                hid_associatedno.Value = Request.QueryString["associatedno"].ToString();

            // Prefill runs only on the first request; on postbacks the controls keep their posted
            // state, which the save methods then read.
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    CalbeRo.EntityDA.WmsDA pda = new CalbeRo.EntityDA.WmsDA();
                    CalbeRo.Models.WmsEntity m_JPKWarehousingEntity = new CalbeRo.Models.WmsEntity();
                    CalbeRo.EntityDA.SeaImportInfoDA seaimpa = new CalbeRo.EntityDA.SeaImportInfoDA();
                    CalbeRo.Models.TopZenmerioEntity topimporter = new CalbeRo.Models.TopZenmerioEntity();
                    // Only add, addfull and edit are handled; any other handle value leaves the
                    // controls at their markup defaults.
                    switch (hdHandle.Value.Trim())
                    {
                        // Starts a blank header: empty key and number, today for the document and
                        // both billing-start dates, zero free-storage days and ISCHANGE False,
                        // which later decides whether the AP fields are editable.
                        case "add":
                            hdGID.Value = "";
                            tbWMSNO.Text = "";
                            tbWMSDATE.Text = this.strdate;
                            tbSTARTBILLINGDATE.Text = this.strdate;
                            tbSTARTBILLINGDATEAP.Text = this.strdate;
                            tbFREESTORAGEPERIOD.Text = "0";
                            tbFREESTORAGEPERIODAP.Text = "0";
                            hdISCHANGE.Value = "False";
                            // When the page is opened from an import record, that record's
                            // customer, bill, contract, goods, unit and cargo figures are copied
                            // in; a null BSNO on the returned object is treated as not found.
                            if (hid_associatedno.Value.Trim() != "")//如果是从进口明细进入，带出信息
                            {
                                topimporter = seaimpa.GetID(hid_associatedno.Value.Trim());
                                if (topimporter.BSNO != null)
                                {
                                    hd_comboCUSTOMERNAME.Value = topimporter.CUSTOMERNAME.ToString().Trim();
                                    tbBLNO.Text = topimporter.MBLNO.ToString().Trim();
                                    tbCONTRACTNO.Text = topimporter.CONTRACTNO.ToString().Trim();
                                    hd_comboGOODSNAME.Value = topimporter.GOODSNAME.ToString().Trim();
                                    ddlCHARGEUNIT.Text = topimporter.UNITOFWEIGHT.ToString().Trim();
                                    tbCUSTNO.Text = topimporter.CUSTNO.ToString().Trim();
                                    tbCUSTOMNO.Text = topimporter.CUSTOMNO.ToString().Trim();
                                    lbPKGS.Text = topimporter.PKGS.ToString().Trim();
                                    lbBALES.Text = topimporter.BALES.ToString().Trim();
                                    lbKGS.Text = topimporter.KGS.ToString().Trim();
                                    lbNETWEIGHT.Text = topimporter.NETWEIGHT.ToString().Trim();
                                    lbCBM.Text = topimporter.CBM.ToString().Trim();
                                }
                            }
                            break;
                        // Performs exactly the same initialisation and import prefill as add; the
                        // two modes differ only later, where handle is compared with edit.
                        case "addfull":
                            hdGID.Value = "";
                            tbWMSNO.Text = "";
                            tbWMSDATE.Text = this.strdate;
                            tbSTARTBILLINGDATE.Text = this.strdate;
                            tbSTARTBILLINGDATEAP.Text = this.strdate;
                            tbFREESTORAGEPERIOD.Text = "0";
                            tbFREESTORAGEPERIODAP.Text = "0";
                            hdISCHANGE.Value = "False";
                            if (hid_associatedno.Value.Trim() != "")//如果是从进口明细进入，带出信息
                            {
                                topimporter = seaimpa.GetID(hid_associatedno.Value.Trim());
                                if (topimporter.BSNO != null)
                                {
                                    hd_comboCUSTOMERNAME.Value = topimporter.CUSTOMERNAME.ToString().Trim();
                                    tbBLNO.Text = topimporter.MBLNO.ToString().Trim();
                                    tbCONTRACTNO.Text = topimporter.CONTRACTNO.ToString().Trim();
                                    hd_comboGOODSNAME.Value = topimporter.GOODSNAME.ToString().Trim();
                                    ddlCHARGEUNIT.Text = topimporter.UNITOFWEIGHT.ToString().Trim();
                                    tbCUSTNO.Text = topimporter.CUSTNO.ToString().Trim();
                                    tbCUSTOMNO.Text = topimporter.CUSTOMNO.ToString().Trim();
                                    lbPKGS.Text = topimporter.PKGS.ToString().Trim();
                                    lbBALES.Text = topimporter.BALES.ToString().Trim();
                                    lbKGS.Text = topimporter.KGS.ToString().Trim();
                                    lbNETWEIGHT.Text = topimporter.NETWEIGHT.ToString().Trim();
                                    lbCBM.Text = topimporter.CBM.ToString().Trim();
                                }
                            }
                            break;
                        // Loads the header by the key from the query string; a null GID on the
                        // returned model is treated as not found and leaves the controls empty.
                        case "edit":
                            if (hdGID.Value.Trim() != "")
                            {
                                m_JPKWarehousingEntity = pda.GetModel(hdGID.Value.Trim());
                                if (m_JPKWarehousingEntity.GID != null) // 查询到的结果不为空 
                                {
                                    tbWMSNO.Text = m_JPKWarehousingEntity.WMSNO.ToString().Trim();
                                    hd_comboCUSTOMERNAME.Value = m_JPKWarehousingEntity.CUSTOMERNAME.ToString().Trim();
                                    // An empty free-storage value is shown as 0 so the box always
                                    // holds a number that int.Parse accepts on save.
                                    tbFREESTORAGEPERIOD.Text = m_JPKWarehousingEntity.FREESTORAGEPERIOD.ToString().Trim() == "" ? "0" : m_JPKWarehousingEntity.FREESTORAGEPERIOD.ToString().Trim();
                                    tbFREESTORAGEPERIODAP.Text = m_JPKWarehousingEntity.FREESTORAGEPERIODAP.ToString().Trim() == "" ? "0" : m_JPKWarehousingEntity.FREESTORAGEPERIODAP.ToString().Trim();

                                    tbBLNO.Text = m_JPKWarehousingEntity.BLNO.ToString().Trim();
                                    tbCONTRACTNO.Text = m_JPKWarehousingEntity.CONTRACTNO.ToString().Trim();
                                    tbWMSDATE.Text = m_JPKWarehousingEntity.WMSDATE.ToString("yyyy-MM-dd").Trim();
                                    // An unset DateTime formats as 0001-01-01, the only yyyy-MM-dd
                                    // text that contains 0001, so unset billing dates display as
                                    // blank instead of year one.
                                    tbSTARTBILLINGDATE.Text = m_JPKWarehousingEntity.STARTBILLINGDATE.ToString("yyyy-MM-dd").Trim().IndexOf("0001") > -1 ? "" : m_JPKWarehousingEntity.STARTBILLINGDATE.ToString("yyyy-MM-dd").Trim();
                                    tbSTARTBILLINGDATEAP.Text = m_JPKWarehousingEntity.STARTBILLINGDATEAP.ToString("yyyy-MM-dd").Trim().IndexOf("0001") > -1 ? "" : m_JPKWarehousingEntity.STARTBILLINGDATEAP.ToString("yyyy-MM-dd").Trim();
                                    hdISCHANGE.Value = m_JPKWarehousingEntity.ISCHANGE.ToString().Trim();
                                    hd_comboGOODSNAME.Value = m_JPKWarehousingEntity.GOODSNAME.ToString().Trim();
                                    tbCUSTNO.Text = m_JPKWarehousingEntity.CUSTNO.ToString().Trim();
                                    ddlCHARGEUNIT.Text = m_JPKWarehousingEntity.CHARGEUNIT.ToString().Trim();
                                    hd_comboSTORAGENAME.Value = m_JPKWarehousingEntity.STORAGENAME.ToString().Trim();
                                    hd_comboARCLIENT.Value = m_JPKWarehousingEntity.ARCLIENT.ToString().Trim();
                                    hd_comboTRUCKNAME.Value = m_JPKWarehousingEntity.TRUCKNAME.ToString().Trim();
                                    tbCUSTOMNO.Text = m_JPKWarehousingEntity.CUSTOMNO.ToString().Trim();


                                    // One row of sums over the detail rows whose ASSOCIATEDNO
                                    // equals this header's gid; SQL SUM over zero rows gives NULL,
                                    // which shows as empty text in the four summary divs.
                                    DataSet dsSum = da.GetAllSQL("select top 1 GOODSPACK=(select sum(GOODSPACK) from wms_in where ASSOCIATEDNO=wms.gid),GOODSRKSL=(select sum(GOODSRKSL) from wms_in where ASSOCIATEDNO=wms.gid),ARFEE=(select sum(ARFEE) from wms_in where ASSOCIATEDNO=wms.gid),APFEE=(select sum(APFEE) from wms_in where ASSOCIATEDNO=wms.gid) from wms where gid='" + SafeSql(hdGID.Value.Trim()) + "'");
                                    if (dsSum != null)
                                    {
                                        this.dvGOODSPACKVal.InnerText = dsSum.Tables[0].Rows[0]["GOODSPACK"].ToString().Trim();
                                        this.dvProfitTotalVal.InnerText = dsSum.Tables[0].Rows[0]["GOODSRKSL"].ToString().Trim();
                                        this.dvRecvTotalVal.InnerText = dsSum.Tables[0].Rows[0]["ARFEE"].ToString().Trim();
                                        this.dvPaySumVal.InnerText = dsSum.Tables[0].Rows[0]["APFEE"].ToString().Trim();
                                    }
                                }
                                // The read-only cargo figures are refreshed from the linked import
                                // record on every first load in edit mode.
                                if (m_JPKWarehousingEntity.ASSOCIATEDNO.ToString().Trim() != "")
                                {
                                    topimporter = seaimpa.GetID(m_JPKWarehousingEntity.ASSOCIATEDNO.ToString().Trim());
                                    if (topimporter.BSNO != null)
                                    {
                                        lbPKGS.Text = topimporter.PKGS.ToString().Trim();
                                        lbBALES.Text = topimporter.BALES.ToString().Trim();
                                        lbKGS.Text = topimporter.KGS.ToString().Trim();
                                        lbNETWEIGHT.Text = topimporter.NETWEIGHT.ToString().Trim();
                                        lbCBM.Text = topimporter.CBM.ToString().Trim();
                                    }
                                }
                            }
                            break;

                    }
                }
            }
            // Read-only mode from the query string takes precedence; otherwise a True ISCHANGE
            // locks only the AP free-storage and AP billing-start fields.
            if (hdEnabled.Value.Trim() == "false")
            {
                getEnabled();
            }
            else
            {
                if (hdISCHANGE.Value.Trim() == "True")
                {
                    tbFREESTORAGEPERIODAP.Enabled = false;
                    tbSTARTBILLINGDATEAP.Enabled = false;
                }
            }
            // In edit mode the number box is locked here; getCodeRuleEnabled can still change that
            // later in the same request when a save generates a number.
            if (hdHandle.Value.Trim() == "edit")
            {
                tbWMSNO.Enabled = false;
                hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modWmsList");//获取当前视野范围
                hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modWmsList");//获取当前操作范围
                string strRights = "";//保存当前归属信息
                // When the visible range equals the operate range, no ownership check runs and the
                // page stays editable.
                if (hdRangeV.Value.Trim() != hdRangeO.Value.Trim())
                {
                    // Operate code 0 applies no restriction; codes 1 to 3 ask RangeDA whether this
                    // record belongs to the user's company, department or person, and an empty
                    // answer locks the page; code 4 always locks it.
                    if (hdRangeO.Value.Trim().Equals("0"))
                    {
                    }
                    else if (hdRangeO.Value.Trim().Equals("1"))
                    {
                        strRights = RangeDA.GetWmsListCompany(strCompanyID, hdGID.Value.Trim());
                        if (strRights == "")
                        {
                            getEnabled_2();
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("2"))
                    {
                        strRights = RangeDA.GetWmsListDEPT(this.strDeptName, hdGID.Value.Trim(), strCompanyID, this.strShowName);
                        if (strRights == "")
                        {
                            getEnabled_2();
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("3"))
                    {
                        strRights = RangeDA.GetWmsListPerson(this.strShowName, hdGID.Value.Trim(), strCompanyID);
                        if (strRights == "")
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
                tbWMSNO.Enabled = true;
            }

            // The payloads are read only after the permission block, so noOperate already reflects
            // the ownership result when the save gates test it.
            this.recvJSON = "";
            recvJSON = this.recvContainer.Value.Trim();

            this.recvJSON_2 = "";
            recvJSON_2 = this.recvContainer_2.Value.Trim();


            // The detail payload is deserialized into a group entity and handed to
            // SaveRecvWmsInfo, which also writes the header before touching the detail rows.
            if (!this.recvJSON.Trim().Equals("") && !noOperate)
            {
                JsonWmsInGroupEntity4 tempGroupEntity = GetPostEntity(this.recvJSON);
                List<JsonWmsInEntity4> tempWmsInListEntities = new List<JsonWmsInEntity4>();
                tempWmsInListEntities = tempGroupEntity.JsonWmsInEntities;
                SaveRecvWmsInfo(tempGroupEntity);//处理接收和应收参数
                this.recvJSON = "";
            }

            // Rates are saved after the detail payload, so for a new header they receive the GID
            // that SaveRecvWmsInfo has just assigned to hdGID.
            if (!this.recvJSON_2.Trim().Equals("") && !noOperate)
            {
                //处理梱单信息
                SaveRateAction();
                recvJSON_2 = "";
                recvContainer_2.Value = "";
            }

            // The combo initialisers are registered on every request, first load and postbacks
            // alike, under one fixed key, so each response includes them exactly once.
            string strComboScript = "<script>initComboCUSTOMERNAME();initComboSTORAGENAME();initComboARCLIENT();initComboTRUCKNAME();initComboGOODSNAME();</script>";
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", strComboScript);
        }

        /// <summary>
        /// Read-only state for the isenabled=false case: it disables the first toolbar, the receive
        /// grid and the header inputs, but leaves noOperate false and leaves the lock buttons and
        /// the second grid alone.
        /// </summary>
        protected void getEnabled()
        {
            divadd.Disabled = true;
            divsave.Disabled = true;
            divdel.Disabled = true;
            divrollback.Disabled = true;
            divrefresh.Disabled = true;
            this.mygrid_recv.Disabled = true;
            tbWMSNO.Enabled = false;
            tbBLNO.Enabled = false;
            tbCONTRACTNO.Enabled = false;
            tbFREESTORAGEPERIOD.Enabled = false;
            tbFREESTORAGEPERIODAP.Enabled = false;
            tbCUSTNO.Enabled = false;
            tbCUSTOMNO.Enabled = false;
            this.ddlCHARGEUNIT.Enabled = false;
            tbWMSDATE.Enabled = false;
            tbSTARTBILLINGDATE.Enabled = false;
            tbSTARTBILLINGDATEAP.Enabled = false;
        }
        /// <summary>
        /// Full lock after a failed ownership check: besides everything getEnabled disables, it
        /// sets noOperate so nothing is saved, stores false in hdEnabled so the state persists
        /// across postbacks, and disables the lock buttons and the second grid.
        /// </summary>
        protected void getEnabled_2()
        {
            hdEnabled.Value = "false";
            noOperate = true;
            divadd.Disabled = true;
            divsave.Disabled = true;
            divdel.Disabled = true;
            divrollback.Disabled = true;
            divrefresh.Disabled = true;
            this.mygrid_recv.Disabled = true;
            btislock.Disabled = true;
            btnotislock.Disabled = true;
            tbWMSNO.Enabled = false;
            tbBLNO.Enabled = false;
            tbCONTRACTNO.Enabled = false;
            tbFREESTORAGEPERIOD.Enabled = false;
            tbFREESTORAGEPERIODAP.Enabled = false;
            tbCUSTNO.Enabled = false;
            tbCUSTOMNO.Enabled = false;
            this.ddlCHARGEUNIT.Enabled = false;
            tbWMSDATE.Enabled = false;
            tbSTARTBILLINGDATE.Enabled = false;
            tbSTARTBILLINGDATEAP.Enabled = false;

            divadd2.Disabled = true;
            divsave2.Disabled = true;
            divdel2.Disabled = true;
            divrefresh2.Disabled = true;
            this.mygrid_recv_2.Disabled = true;
        }

        /// <summary>
        /// Upserts each parsed rate row keyed by GID: a count of 1 updates, 0 inserts, and any
        /// other count, such as duplicate GIDs, leaves that row untouched; the Add and Update
        /// results are not checked.
        /// </summary>
        private void SaveRateAction()
        {
            IList<WmsRateEntity> tempRateEntities = new List<WmsRateEntity>();
            if (!this.recvJSON_2.Trim().Equals(""))
            {
                tempRateEntities = ResolverecvJSON_2(this.recvJSON_2.Trim(), tempRateEntities);
                // The hidden field is cleared as soon as it has been parsed so the same rows are
                // not posted again on the next postback.
                recvContainer_2.Value = "";
            }
            CalbeRo.EntityDA.WmsRateDA tempClientAreaMDA = new CalbeRo.EntityDA.WmsRateDA();
            string strSql;
            int tempCount;
            foreach (var item in tempRateEntities)
            {
                strSql = string.Format(" GID='{0}' ", SafeSql(item.GID));
                //根据实际情况处理 
                tempCount = tempClientAreaMDA.GetRecordCount(strSql);
                if (tempCount == 1)
                {
                    bool isSuccess = tempClientAreaMDA.Update(item);
                }
                else if (tempCount == 0)
                {
                    bool isSuccess = tempClientAreaMDA.Add(item);
                }
            }
        }

        /// <summary>
        /// Hand-parses a JSON array of flat objects with string values into rate entities appended
        /// to the list passed in. Example: [{"id":"R1","fprice":"2.5"},{"id":"R2"}] is cut to the
        /// text between the first [ and the first ], split on "},{" into two pieces, stripped of
        /// braces and split into "id":"R1" and "fprice":"2.5", which set GID R1 and FEEPRICE 2.5.
        /// Values must not contain ], { or }, or the cut and the split go astray.
        /// </summary>
        private IList<WmsRateEntity> ResolverecvJSON_2(string tempJSON, IList<WmsRateEntity> tempRateEntities)
        {
            string strValueOfID = "";
            // Input without both brackets yields no new rows and returns the list unchanged.
            if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            {
                //获取中括号中的消息
                strValueOfID = tempJSON.Substring(tempJSON.IndexOf("[") + 1, tempJSON.IndexOf("]") - tempJSON.IndexOf("[") - 1);
                //将此时的格式转换成正常的字符串格式，方便下面解析
                string[] result = strValueOfID.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);

                if (result.Length > 0)
                {
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = result[i].ToString().Replace("{", "");
                        result[i] = result[i].ToString().Replace("}", "");
                        // Splits only on commas followed by a quoted key and a colon, so a comma
                        // inside a value such as "remark":"a,b" stays within that value.
                        string[] resultDetail = Regex.Split(result[i], ",(?=\"[^\"]*\":)");
                        if (resultDetail.Length > 0)
                        {
                            WmsRateEntity tempRateEntity = new WmsRateEntity();
                            for (int j = 0; j < resultDetail.Length; j++)
                            {
                                // The split limit of 2 keeps any further colons inside the value,
                                // for example a time in a remark.
                                string[] iresult = resultDetail[j].Split(new char[] { ':' }, 2);
                                // Keys are compared after quote removal; unknown keys are ignored,
                                // and an empty or non-numeric value for an int or decimal key
                                // throws from Parse.
                                switch (iresult[0].Replace("\"", ""))
                                {
                                    case "id":
                                        tempRateEntity.GID = iresult[1].ToString().Replace("\"", "");
                                        break;
                                    case "cus":
                                        tempRateEntity.CUSTOMERNAME = UnicodeToGB(iresult[1].ToString().Replace("\"", ""));
                                        break;
                                    case "feetype":
                                        tempRateEntity.FEETYPE = int.Parse(iresult[1].ToString().Replace("\"", ""));
                                        break;
                                    case "fgrade":
                                        tempRateEntity.FEEGRADE = int.Parse(iresult[1].ToString().Replace("\"", ""));
                                        break;
                                    case "fscale":
                                        tempRateEntity.FEESCALE = int.Parse(iresult[1].ToString().Replace("\"", ""));
                                        break;
                                    case "funit":
                                        tempRateEntity.FEEUNIT = UnicodeToGB(iresult[1].ToString().Replace("\"", ""));
                                        break;
                                    case "fprice":
                                        tempRateEntity.FEEPRICE = decimal.Parse(iresult[1].ToString().Replace("\"", ""));
                                        break;
                                    case "addprice":
                                        tempRateEntity.ADDPRICE = decimal.Parse(iresult[1].ToString().Replace("\"", ""));
                                        break;
                                    case "capprice":
                                        tempRateEntity.CAPPRICE = decimal.Parse(iresult[1].ToString().Replace("\"", ""));
                                        break;
                                    case "endbillingdate":
                                        // An empty end date is stored as year one, the same unset
                                        // value that Page_Load displays as blank.
                                        tempRateEntity.ENDBILLINGDATE = iresult[1].ToString().Replace("\"", "") == "" ? DateTime.Parse("0001-01-01") : DateTime.Parse(iresult[1].ToString().Replace("\"", ""));
                                        break;
                                    case "remark":
                                        tempRateEntity.REMARK = UnicodeToGB(iresult[1].ToString().Replace("\"", ""));
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // Every rate row is tied to the current header key and stamped with
                            // the show name as both creator and modifier, whether it ends up being
                            // updated or inserted.
                            tempRateEntity.BSNO = hdGID.Value.Trim();
                            tempRateEntity.CREATEUSER = this.strShowName;
                            tempRateEntity.MODIFIEDUSER = this.strShowName;
                            tempRateEntities.Add(tempRateEntity);
                        }
                    }
                }
            }

            return tempRateEntities;
        }

        /// <summary>
        /// Writes the header first and then the detail rows, because new detail rows take hdGID as
        /// their ASSOCIATEDNO and updateWMS sums by that key; a null group entity only clears the
        /// payload.
        /// </summary>
        private void SaveRecvWmsInfo(JsonWmsInGroupEntity4 tempGroupEntity)
        {
            //保存修改部分的数据
            if (tempGroupEntity != null)
            {
                // Only an edit request that already has a key updates the existing header; every
                // other case, including edit without a key, creates a new one in the else branch.
                if ((hdGID.Value.Trim() != "") & hdHandle.Value.Trim() == "edit") //第二次保存
                {
                    //更新库存信息
                    CalbeRo.EntityDA.WmsDA tempHibernateEntityMDA = new CalbeRo.EntityDA.WmsDA();
                    CalbeRo.Models.WmsEntity tempEntity = new WmsEntity();
                    tempEntity.GID = hdGID.Value.Trim();
                    // A blank number is generated from the code rule; getCodeRule returns an empty
                    // string when no active rule exists or the document date is blank.
                    if (tbWMSNO.Text.Trim() == "")
                    {
                        tempEntity.WMSNO = getCodeRule("入库单号", "WMSNO", "WMS");
                    }
                    else { tempEntity.WMSNO = tbWMSNO.Text.Trim(); }
                    // Uniqueness check that excludes the record itself, so saving an unchanged
                    // number passes while a number used by any other header fails.
                    string confirmwmsno = T_ALL_DA.GetStrSQL("WMSNO", "select WMSNO from wms where wmsno='" + SafeSql(tempEntity.WMSNO.ToString().Trim()) + "' and gid<>'" + SafeSql(hdGID.Value.Trim()) + "'");
                    if (confirmwmsno.Trim() != "")
                    {
                        // The found number is escaped for a JavaScript string literal before it
                        // goes into the alert, and the early return skips every write, the detail
                        // rows included.
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('入库单" + HttpUtility.JavaScriptStringEncode(confirmwmsno) + "已经生成，不允许重复生成！');</script>");
                        return;
                    }
                    tempEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();
                    // Empty boxes become 0; any other non-integer text makes int.Parse throw.
                    tempEntity.FREESTORAGEPERIOD = tbFREESTORAGEPERIOD.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIOD.Text.Trim());
                    tempEntity.FREESTORAGEPERIODAP = tbFREESTORAGEPERIODAP.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIODAP.Text.Trim());
                    tempEntity.BLNO = tbBLNO.Text.Trim();
                    tempEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();

                    // All three date boxes must hold parseable dates at save time, or
                    // DateTime.Parse throws FormatException.
                    tempEntity.WMSDATE = DateTime.Parse(tbWMSDATE.Text.Trim());
                    tempEntity.STARTBILLINGDATE = DateTime.Parse(tbSTARTBILLINGDATE.Text.Trim());
                    tempEntity.STARTBILLINGDATEAP = DateTime.Parse(tbSTARTBILLINGDATEAP.Text.Trim());

                    tempEntity.WMSOP = strShowName.Trim();
                    tempEntity.STOREMAN = strShowName.Trim();
                    tempEntity.MODIFIEDUSER = strUserID;



                    // The header totals are written as zero here and then recomputed from the
                    // detail rows by updateWMS at the end of this method.
                    tempEntity.GOODSPACK = 0;//件数
                    tempEntity.GOODSPACKSTOCK = 0;//实际进库件数【删装后为负数】
                    tempEntity.GOODSRKSL = 0;//实际进库计费单位重量
                    tempEntity.GOODSSTOCK = 0;//货物库存量
                    tempEntity.ARFEE = 0;//影响货价金额
                    tempEntity.APFEE = 0;//影响货价金额
                    tempEntity.GOODSPACKACTUAL = 0;//实际件数
                    tempEntity.GOODSRKSLACTUAL = 0;//实际入库计费单位重量
                    // With no linked import record but a bill number present, the first import
                    // record whose MBLNO matches is linked; no match leaves the link empty.
                    if (hid_associatedno.Value.Trim() == "" && tbBLNO.Text.Trim() != "")
                    {
                        hid_associatedno.Value = T_ALL_DA.GetStrSQL("bsno", "select top 1 bsno from op_zenmerio where MBLNO='" + SafeSql(tbBLNO.Text.Trim()) + "'");
                    }
                    tempEntity.ASSOCIATEDNO = hid_associatedno.Value.Trim();//关联单号

                    tempEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();//货物名称

                    tempEntity.GOODSMODEL = "";//品牌编号 

                    tempEntity.CUSTNO = tbCUSTNO.Text.Trim();//客户合同编号
                    tempEntity.CHARGEUNIT = ddlCHARGEUNIT.Text.Trim();//计费单位

                    // The client code is looked up by the customer short name; an unknown name
                    // stores an empty code.
                    string clientcodetemp = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 CODENAME from info_client where SHORTNAME='" + SafeSql(hd_comboCUSTOMERNAME.Value.Trim()) + "'");
                    tempEntity.CLIENTCODEOLD = clientcodetemp;
                    tempEntity.CLIENTNAMEOLD = hd_comboCUSTOMERNAME.Value.Trim();
                    tempEntity.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();//库区名称
                    tempEntity.ARCLIENT = hd_comboARCLIENT.Value.Trim();
                    tempEntity.TRUCKNAME = hd_comboTRUCKNAME.Value.Trim();


                    tempEntity.CUSTOMNO = tbCUSTOMNO.Text.Trim();
                    tempEntity.CORPID = strCompanyID;

                    tempEntity.BZTCHNO = "";
                    tempEntity.CLIENTBSNO = "";

                    // The header update result is not checked; the next call passes header-level
                    // values with ASSOCIATEDNO set to this header's key to UpdateWmsInCBMInfo.
                    int ia = tempHibernateEntityMDA.Update(tempEntity);//wms更新
                    WmsInDA tempWmsInDA = new WmsInDA();
                    WmsInEntity wmsInEntity = new WmsInEntity();
                    wmsInEntity.ASSOCIATEDNO = hdGID.Value.Trim();//关联单号
                    wmsInEntity.CLIENTCODE = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 CODENAME from info_client where SHORTNAME='" + SafeSql(hd_comboCUSTOMERNAME.Value.Trim()) + "'");
                    wmsInEntity.CLIENTNAME = hd_comboCUSTOMERNAME.Value.Trim();//客户名称
                    wmsInEntity.AREANAME = tempEntity.AREANAME.ToString().Trim();//库区名称
                    wmsInEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();//货物名称

                    wmsInEntity.CHARGEUNIT = ddlCHARGEUNIT.Text.Trim();//计费单位
                    wmsInEntity.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();//库区名称
                    wmsInEntity.BLNO = tbBLNO.Text.Trim();
                    wmsInEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
                    wmsInEntity.BSNO = tbWMSNO.Text.Trim();
                    wmsInEntity.FREESTORAGEPERIOD = tbFREESTORAGEPERIOD.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIOD.Text.Trim());
                    int ib = tempWmsInDA.UpdateWmsInCBMInfo(wmsInEntity);
                }
                else
                {
                    CalbeRo.EntityDA.WmsDA tempHibernateEntityMDA = new CalbeRo.EntityDA.WmsDA();
                    CalbeRo.Models.WmsEntity tempEntity = new WmsEntity();
                    // A new 35-character key from getWMSNO is stored in hdGID before anything
                    // else, so the duplicate check, the detail rows, updateWMS and the reload
                    // script all use it, and it stays in hdGID even if the duplicate check below
                    // returns.
                    hdGID.Value = getWMSNO();
                    tempEntity.GID = hdGID.Value.Trim();
                    if (tbWMSNO.Text.Trim() == "")
                    {
                        tempEntity.WMSNO = getCodeRule("入库单号", "WMSNO", "WMS");
                    }
                    else { tempEntity.WMSNO = tbWMSNO.Text.Trim(); }
                    // For a new header any existing row with the same number counts as a
                    // duplicate, since no own row exists yet to exclude.
                    string confirmwmsno = T_ALL_DA.GetStrSQL("WMSNO", "select WMSNO from wms where wmsno='" + SafeSql(tempEntity.WMSNO.ToString().Trim()) + "'");
                    if (confirmwmsno.Trim() != "")
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('入库单" + HttpUtility.JavaScriptStringEncode(confirmwmsno) + "已经生成，不允许重复生成！');</script>");
                        return;
                    }
                    tempEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();
                    tempEntity.FREESTORAGEPERIOD = tbFREESTORAGEPERIOD.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIOD.Text.Trim());
                    tempEntity.FREESTORAGEPERIODAP = tbFREESTORAGEPERIODAP.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIODAP.Text.Trim());
                    tempEntity.BLNO = tbBLNO.Text.Trim().Trim();
                    tempEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
                    tempEntity.WMSOP = strShowName.Trim();//操作员
                    tempEntity.STOREMAN = strShowName.Trim();//保管员
                    tempEntity.CREATEUSER = strUserID;//创建人
                    tempEntity.MODIFIEDUSER = strUserID;

                    tempEntity.WMSDATE = DateTime.Parse(tbWMSDATE.Text.Trim());
                    tempEntity.STARTBILLINGDATE = DateTime.Parse(tbSTARTBILLINGDATE.Text.Trim());
                    tempEntity.STARTBILLINGDATEAP = DateTime.Parse(tbSTARTBILLINGDATEAP.Text.Trim());

                    tempEntity.GOODSPACK = 0;//件数
                    tempEntity.GOODSPACKSTOCK = 0;//实际进库件数【删装后为负数】
                    tempEntity.GOODSRKSL = 0;//实际进库计费单位重量
                    tempEntity.GOODSSTOCK = 0;//货物库存量
                    tempEntity.ARFEE = 0;//影响货价金额
                    tempEntity.APFEE = 0;//影响货价金额
                    tempEntity.GOODSPACKACTUAL = 0;//实际件数
                    tempEntity.GOODSRKSLACTUAL = 0;//实际入库计费单位重量
                    if (hid_associatedno.Value.Trim() == "" && tbBLNO.Text.Trim() != "")
                    {
                        hid_associatedno.Value = T_ALL_DA.GetStrSQL("bsno", "select top 1 bsno from op_zenmerio where MBLNO='" + SafeSql(tbBLNO.Text.Trim()) + "'");
                    }

                    tempEntity.ASSOCIATEDNO = hid_associatedno.Value.Trim();//关联单号

                    tempEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();//货物名称

                    tempEntity.GOODSMODEL = "";//品牌编号 

                    tempEntity.CUSTNO = tbCUSTNO.Text.Trim();//客户合同编号
                    tempEntity.CHARGEUNIT = ddlCHARGEUNIT.Text.Trim();//计费单位

                    string clientcodetemp = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 CODENAME from info_client where SHORTNAME='" + SafeSql(hd_comboCUSTOMERNAME.Value.Trim()) + "'");
                    tempEntity.CLIENTCODEOLD = clientcodetemp;
                    tempEntity.CLIENTNAMEOLD = hd_comboCUSTOMERNAME.Value.Trim();
                    tempEntity.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();//库区名称
                    tempEntity.ARCLIENT = hd_comboARCLIENT.Value.Trim();
                    tempEntity.TRUCKNAME = hd_comboTRUCKNAME.Value.Trim();


                    tempEntity.CUSTOMNO = tbCUSTOMNO.Text.Trim();
                    // bool.Parse accepts only True or False in any letter case; add mode sets
                    // False, so an empty hidden value here would throw.
                    tempEntity.ISCHANGE = bool.Parse(this.hdISCHANGE.Value.Trim());
                    tempEntity.CORPID = strCompanyID;

                    tempEntity.BZTCHNO = "";
                    tempEntity.CLIENTBSNO = "";

                    // Only this insert branch writes CREATEUSER and ISCHANGE; the update branch
                    // leaves both untouched.
                    int ret = tempHibernateEntityMDA.Add(tempEntity);
                }

                List<WmsInEntity> tm_WmsInEntities = new List<WmsInEntity>();
                List<JsonWmsInEntity4> tempWmsInListEntities = new List<JsonWmsInEntity4>();
                tempWmsInListEntities = tempGroupEntity.JsonWmsInEntities;

                DataTable WmsInTable = new DataTable();
                ArrayList lstWmsIn = new ArrayList();
                WmsInDA wmsInDA = new WmsInDA();
                WmsInEntity Entity = new WmsInEntity();
                string sql = "";
                // An empty detail list clears the payload and returns early, so updateWMS does not
                // run and the header totals stay at the zeros written above.
                if (tempGroupEntity.JsonWmsInEntities.Count > 0)
                {
                    if (hdGID.Value.Trim() == "")//新增
                    {
                        // The 1<0 condition returns an empty table with the right columns, which
                        // sends every posted row to the insert path.
                        sql = " SELECT GID,CTNALL,CNTRNO,SEALNO,GOODSGRADE,GOODSMODEL,GOODSSTANDARD,GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,GOODSSLICE,GOODSPACK,GOODSRKSL,ARFEE,APFEE,STACKLOCATION,REMARK,ASSOCIATEDNO,MODIFIEDTIME,GOODSPACKSTOCK FROM wms_in WHERE 1<0";
                    }
                    else//修改或者复制
                    {
                        // Loads the existing detail rows of this header, newest first, so posted
                        // rows can be matched to them by GID.
                        sql = " SELECT GID,CTNALL,CNTRNO,SEALNO,GOODSGRADE,GOODSMODEL,GOODSSTANDARD,GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,GOODSSLICE,GOODSPACK,GOODSRKSL,ARFEE,APFEE,STACKLOCATION,REMARK,ASSOCIATEDNO,MODIFIEDTIME,GOODSPACKSTOCK FROM wms_in WHERE 1=1 and ASSOCIATEDNO='" + SafeSql(hdGID.Value.Trim()) + "' ORDER BY MODIFIEDTIME desc";
                    }
                }
                else
                {
                    recvJSON = "";
                    recvContainer.Value = "";
                    return;
                }
                WmsInTable = wmsInDA.GetExcuteSql(sql).Tables[0];


                ArrayList lstgid = new ArrayList();
                ArrayList lstlog = new ArrayList();
                Logger logger = Logger.Instance;
                // Each stored row is matched against the posted rows by GID in WmsIn1; a matched
                // posted row is compared field by field, queued for update if anything differs,
                // and removed so that only unmatched rows reach InsertWmsInfo.
                for (int i = 0; i < WmsInTable.Rows.Count; i++)
                {
                    foreach (var item in tempWmsInListEntities)
                    {
                        if (WmsInTable.Rows[i]["GID"].ToString().Trim().Equals(item.WmsIn1.Trim()))
                        {
                            
                            WmsInEntity importInfo = new WmsInEntity();
                            string isUpdate = "";
                            string content_log="";
                            LogEntity logEntity =new LogEntity();
                            // The literal text null from the client is treated as empty; text
                            // fields compare it case-insensitively, while the numeric fields
                            // further down match only lower-case null.
                            string str_0 = item.WmsIn1.ToString().Trim().ToLower().Equals("null") ? "" : item.WmsIn1.ToString().Trim(); importInfo.GID = str_0;
                            string str_1 = item.WmsIn2.Trim().ToLower().Equals("null") ? "" : item.WmsIn2.Trim(); importInfo.CTNALL = str_1;
                            if (!WmsInTable.Rows[i]["CTNALL"].ToString().Trim().Equals(str_1))
                            {
                                // Each changed field adds one formatted entry built from the
                                // logger's update template with the field label, the stored value
                                // and the posted value.
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "箱型", WmsInTable.Rows[i]["CTNALL"].ToString().Trim(), str_1);     
                            }
                            
                            string str_2 = item.WmsIn3.Trim().ToLower().Equals("null") ? "" : item.WmsIn3.Trim(); importInfo.CNTRNO = str_2;
                            if (!WmsInTable.Rows[i]["CNTRNO"].ToString().Trim().Equals(str_2))
                            {
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "箱号", WmsInTable.Rows[i]["CNTRNO"].ToString().Trim(), str_2);
                            }
                            string str_3 = item.WmsIn4.Trim().ToLower().Equals("null") ? "" : item.WmsIn4.Trim(); importInfo.SEALNO = str_3;
                            if (!WmsInTable.Rows[i]["SEALNO"].ToString().Trim().Equals(str_3))
                            {
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "封号", WmsInTable.Rows[i]["SEALNO"].ToString().Trim(), str_3);
                            }
                            string str_4 = item.WmsIn5.Trim().ToLower().Equals("null") ? "" : item.WmsIn5.Trim(); importInfo.GOODSGRADE = str_4;
                            if (!WmsInTable.Rows[i]["GOODSGRADE"].ToString().Trim().Equals(str_4))
                            {
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "等级", WmsInTable.Rows[i]["GOODSGRADE"].ToString().Trim(), str_4);
                            }

                            string str_5 = item.WmsIn6.Trim().ToLower().Equals("null") ? "" : item.WmsIn6.Trim(); importInfo.GOODSMODEL = str_5;
                            if (!WmsInTable.Rows[i]["GOODSMODEL"].ToString().Trim().Equals(str_5))
                            {
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "品牌", WmsInTable.Rows[i]["GOODSMODEL"].ToString().Trim(), str_5);
                            }
                            string str_6 = item.WmsIn7.Trim().ToLower().Equals("null") ? "" : item.WmsIn7.Trim(); importInfo.GOODSSTANDARD = str_6;
                            if (!WmsInTable.Rows[i]["GOODSSTANDARD"].ToString().Trim().Equals(str_6))
                            {
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "规格", WmsInTable.Rows[i]["GOODSSTANDARD"].ToString().Trim(), str_6);
                            }

                            // GOODSSTOCK is overwritten by thickness, width and length in turn,
                            // and finally by the billing quantity, which is assigned last and
                            // therefore wins; e.g. values 2, 3, 4 and 10 leave GOODSSTOCK at 10.
                            string str_7 = item.WmsIn8.ToString().Trim().Equals("null") ? "" : item.WmsIn8.ToString().Trim(); importInfo.GOODSTHICKNESS = ParseDec(str_7);importInfo.GOODSSTOCK = ParseDec(str_7);
                            // Comparison is on text, so a numerically equal value written
                            // differently, such as 5 against a stored 5.0000, still counts as a
                            // change and queues the row.
                            if (!WmsInTable.Rows[i]["GOODSTHICKNESS"].ToString().Trim().Equals(str_7))
                            {
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "厚度", WmsInTable.Rows[i]["GOODSTHICKNESS"].ToString().Trim(), str_7);
                            }
                            string str_8 = item.WmsIn9.ToString().Trim().Equals("null") ? "" : item.WmsIn9.ToString().Trim(); importInfo.GOODSWIDTH = ParseDec(str_8);importInfo.GOODSSTOCK = ParseDec(str_8);
                            if (!WmsInTable.Rows[i]["GOODSWIDTH"].ToString().Trim().Equals(str_8))
                            {
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "宽度", WmsInTable.Rows[i]["GOODSWIDTH"].ToString().Trim(), str_8);
                            }
                            string str_9 = item.WmsIn10.ToString().Trim().Equals("null") ? "" : item.WmsIn10.ToString().Trim(); importInfo.GOODSLENGTH = ParseDec(str_9);importInfo.GOODSSTOCK = ParseDec(str_9);
                            if (!WmsInTable.Rows[i]["GOODSLENGTH"].ToString().Trim().Equals(str_9))
                            {
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "长度", WmsInTable.Rows[i]["GOODSLENGTH"].ToString().Trim(), str_9);
                            }
                            string str_10 = item.WmsIn11.ToString().Trim().Equals("null") ? "" : item.WmsIn11.ToString().Trim(); importInfo.GOODSSLICE = ParseDec(str_10);
                            if (!WmsInTable.Rows[i]["GOODSSLICE"].ToString().Trim().Equals(str_10))
                            {
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "【片数/件】", WmsInTable.Rows[i]["GOODSSLICE"].ToString().Trim(), str_10);
                            }
                            // The posted pack count sets the nominal, actual and stock pack counts
                            // to the same value.
                            string str_11 = item.WmsIn12.ToString().Trim().Equals("null") ? "" : item.WmsIn12.ToString().Trim(); importInfo.GOODSPACK = ParseDec(str_11);importInfo.GOODSPACKACTUAL = ParseDec(str_11);importInfo.GOODSPACKSTOCK = ParseDec(str_11);
                            if (!WmsInTable.Rows[i]["GOODSPACK"].ToString().Trim().Equals(str_11))
                            {
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "件数", WmsInTable.Rows[i]["GOODSPACK"].ToString().Trim(), str_11);
                            }
                            // The billing quantity likewise sets the nominal and actual quantities
                            // as well as the stock, as noted above.
                            string str_12 = item.WmsIn13.ToString().Trim().Equals("null") ? "" : item.WmsIn13.ToString().Trim(); importInfo.GOODSRKSL = ParseDec(str_12);importInfo.GOODSRKSLACTUAL = ParseDec(str_12);importInfo.GOODSSTOCK = ParseDec(str_12);
                            if (!WmsInTable.Rows[i]["GOODSRKSL"].ToString().Trim().Equals(str_12))
                            {
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "计费数量", WmsInTable.Rows[i]["GOODSRKSL"].ToString().Trim(), str_12);
                            }



                            string str_13 = item.WmsIn14.ToString().Trim().Equals("null") ? "" : item.WmsIn14.ToString().Trim(); importInfo.ARFEE = ParseDec(str_13);
                            if (!WmsInTable.Rows[i]["ARFEE"].ToString().Trim().Equals(str_13))
                            {
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "应收账款", WmsInTable.Rows[i]["ARFEE"].ToString().Trim(), str_13);
                            }
                            string str_14 = item.WmsIn15.ToString().Trim().Equals("null") ? "" : item.WmsIn15.ToString().Trim(); importInfo.APFEE = ParseDec(str_14);
                            if (!WmsInTable.Rows[i]["APFEE"].ToString().Trim().Equals(str_14))
                            {
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "应付账款", WmsInTable.Rows[i]["APFEE"].ToString().Trim(), str_14);
                            }
                            string str_15 = item.WmsIn16.ToString().Trim().ToLower().Equals("null") ? "" : item.WmsIn16.ToString().Trim(); importInfo.STACKLOCATION = str_15;
                            if (!WmsInTable.Rows[i]["STACKLOCATION"].ToString().Trim().Equals(str_15))
                            {
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "码放位置", WmsInTable.Rows[i]["STACKLOCATION"].ToString().Trim(), str_15);
                            }
                            string str_16 = item.WmsIn17.ToString().Trim().ToLower().Equals("null") ? "" : item.WmsIn17.ToString().Trim(); importInfo.REMARK = str_16;
                            if (!WmsInTable.Rows[i]["REMARK"].ToString().Trim().Equals(str_16))
                            {
                                content_log += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "备注", WmsInTable.Rows[i]["REMARK"].ToString().Trim(), str_16);
                            }
                            importInfo.MODIFIEDUSER = strUserID;
                            if (isUpdate.Trim() != "")
                            {
                                content_log = content_log + string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "最后一次更改操作人", WmsInTable.Rows[i]["MODIFIEDUSER"].ToString().Trim(), strUserID);
                                content_log = content_log + string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "最后一次更改操作时间", WmsInTable.Rows[i]["MODIFIEDTIME"].ToString().Trim(), System.DateTime.Now.ToString().Trim());
                            }
                            // Rows without any difference are neither updated nor inserted; rows
                            // with a difference get the header-level fields copied from the form
                            // before being queued.
                            if (content_log.Trim().Length > 1)
                            {
                                importInfo.ASSOCIATEDNO = hdGID.Value.Trim();
                                string tempclientcode = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 CODENAME from info_client where SHORTNAME='" + SafeSql(hd_comboCUSTOMERNAME.Value.Trim()) + "'");

                                importInfo.CLIENTCODE = tempclientcode;
                                importInfo.CLIENTNAME = hd_comboCUSTOMERNAME.Value.Trim();
                                importInfo.CLIENTCODEOLD = tempclientcode;
                                importInfo.CLIENTNAMEOLD = hd_comboCUSTOMERNAME.Value.Trim();
                                importInfo.STORAGECODE = "";
                                importInfo.AREACODE = "";
                                importInfo.AREANAME = "";
                                importInfo.GOODSCODE = "";
                                importInfo.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
                                importInfo.CHARGEUNIT = ddlCHARGEUNIT.Text.Trim();
                                importInfo.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();
                                importInfo.BLNO = tbBLNO.Text.Trim();
                                importInfo.CONTRACTNO = tbCONTRACTNO.Text.Trim();
                                importInfo.BSNO = tbWMSNO.Text.Trim();
                                importInfo.FREESTORAGEPERIOD = tbFREESTORAGEPERIOD.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIOD.Text.Trim());

                                importInfo.GOODSTYPE = "";
                                importInfo.GOODSKGS = 0;
                                importInfo.KINDPKGS = "";
                                importInfo.ISLOCK = false;
                                importInfo.LOCKUSER = "";
                                importInfo.ISDELETE = false;
                                importInfo.DELETEUSER = "";

                                // The document date box must hold a parseable date here too, or
                                // DateTime.Parse throws.
                                importInfo.DODATE = DateTime.Parse(tbWMSDATE.Text.Trim());
                                importInfo.CORPID = strCompanyID;
                              

                                if (content_log != "")
                                {
                                    tm_WmsInEntities.Add(importInfo);
                                    lstlog.Add("更新账户标识 " + item.WmsIn1.Trim()+" "+content_log);
                                }
                            }
                            // The matched row is removed from the list being enumerated, so the
                            // break right after is required; continuing the foreach would throw
                            // InvalidOperationException on the next step.
                            tempWmsInListEntities.Remove(item);
                            break;
                        }
                    }
                }

                if (tm_WmsInEntities.Count > 0)
                {
                    // All changed rows are written in one call, and the result is not checked.
                    int ret = wmsInDA.UpdateFromGrid(tm_WmsInEntities);
                }
                // Posted rows left over after matching have no stored counterpart and are inserted
                // as new rows.
                if (tempWmsInListEntities.Count > 0)
                {
                    InsertWmsInfo(tempWmsInListEntities);
                }
                // Recomputes the header totals after both the updates and the inserts, so the sums
                // include every detail row of this header.
                updateWMS();//更新货物重量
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
        /// One UPDATE sets eight header totals to sums over the detail rows whose ASSOCIATEDNO
        /// equals the header gid, with isnull turning an empty set into 0; e.g. detail pack counts
        /// 3 and 5 give GOODSPACK 8. The ISLOCK=0 condition leaves locked headers unchanged.
        /// </summary>
        public void updateWMS()
        {
            CalbeRo.EntityDA.T_ALL_DA TALLDA = new CalbeRo.EntityDA.T_ALL_DA();
            string sql = "update wms set GOODSPACK=(select isnull(sum(GOODSPACK),0) from wms_in where ASSOCIATEDNO=wms.gid),GOODSPACKACTUAL=(select isnull(sum(GOODSPACKACTUAL),0) from wms_in where ASSOCIATEDNO=wms.gid),GOODSPACKSTOCK=(select isnull(sum(GOODSPACKSTOCK),0) from wms_in where ASSOCIATEDNO=wms.gid),GOODSRKSL=(select isnull(sum(GOODSRKSL),0) from wms_in where ASSOCIATEDNO=wms.gid),GOODSRKSLACTUAL=(select isnull(sum(GOODSRKSLACTUAL),0) from wms_in where ASSOCIATEDNO=wms.gid),GOODSSTOCK=(select isnull(sum(GOODSSTOCK),0) from wms_in where ASSOCIATEDNO=wms.gid),ARFEE=(select isnull(sum(ARFEE),0) from wms_in where ASSOCIATEDNO=wms.gid),APFEE=(select isnull(sum(APFEE),0) from wms_in where ASSOCIATEDNO=wms.gid) where ISLOCK=0 and GID='" + SafeSql(hdGID.Value.Trim()) + "'";
            bool b = TALLDA.GetExecuteSqlCommand(sql);
        }
        /// <summary>
        /// Builds one new detail entity per posted row from the grid values and the header form,
        /// gives it its own document number from the detail code rule, and inserts it only when no
        /// row with that GID exists yet. When the loop ends, the parent is reloaded through a
        /// startup script.
        /// </summary>
        public  void InsertWmsInfo(List<JsonWmsInEntity4> WmsInEntities)
        {
            ArrayList lstWmsSetInfo = new ArrayList();
            
         
            WmsInDA wmsInDA = new WmsInDA();
            WmsInEntity Entity = new WmsInEntity();
            string IsRepeat = "";
            foreach (var item in WmsInEntities)
            {
                WmsInEntity WmsInEntity = new WmsInEntity();
                // The posted GID is kept as the row key; an empty GID can still be inserted only
                // if GetID finds no row under that key.
                WmsInEntity.GID = item.WmsIn1.Trim().Equals("null") ? "" : item.WmsIn1.Trim();
                string str_2 = item.WmsIn2.Trim().ToLower().Equals("null") ? "" : item.WmsIn2.Trim(); WmsInEntity.CTNALL = str_2;
                string str_3 = item.WmsIn3.Trim().ToLower().Equals("null") ? "" : item.WmsIn3.Trim(); WmsInEntity.CNTRNO = str_3;
                string str_4 = item.WmsIn4.Trim().ToLower().Equals("null") ? "" : item.WmsIn4.Trim(); WmsInEntity.SEALNO = str_4;
                string str_5 = item.WmsIn5.Trim().ToLower().Equals("null") ? "" : item.WmsIn5.Trim(); WmsInEntity.GOODSGRADE = str_5;
                string str_6 = item.WmsIn6.Trim().ToLower().Equals("null") ? "" : item.WmsIn6.Trim(); WmsInEntity.GOODSMODEL = str_6;

                string str_7 = item.WmsIn7.Trim().ToLower().Equals("null") ? "" : item.WmsIn7.Trim(); WmsInEntity.GOODSSTANDARD = str_7;

                // Blank, 0 and 0.0000 short-circuit to zero; other text goes through decimal.Parse
                // and throws when it is not a number.
                string str_8 = item.WmsIn8.ToString().Trim().Equals("null") ? "" : item.WmsIn8.ToString().Trim(); if (str_8.Trim() == "" || str_8.Trim() == "0" || str_8.Trim() == "0.0000")
                {
                    WmsInEntity.GOODSTHICKNESS = 0;
                }
                else
                {
                    WmsInEntity.GOODSTHICKNESS = decimal.Parse(str_8);
                }

                 string str_9 = item.WmsIn9.ToString().Trim().Equals("null") ? "" : item.WmsIn9.ToString().Trim(); if (str_9.Trim() == "" || str_9.Trim() == "0" || str_9.Trim() == "0.0000")
                {
                    WmsInEntity.GOODSWIDTH = 0;
                }
                else
                {
                    WmsInEntity.GOODSWIDTH = decimal.Parse(str_9);
                }

                 string str_10 = item.WmsIn10.ToString().Trim().Equals("null") ? "" : item.WmsIn10.ToString().Trim(); if (str_10.Trim() == "" || str_10.Trim() == "0" || str_10.Trim() == "0.0000")
                {
                    WmsInEntity.GOODSLENGTH = 0;
                }
                else
                {
                    WmsInEntity.GOODSLENGTH = decimal.Parse(str_10);
                }

                 string str_11 = item.WmsIn11.ToString().Trim().Equals("null") ? "" : item.WmsIn11.ToString().Trim(); if (str_11.Trim() == "" || str_11.Trim() == "0" || str_11.Trim() == "0.0000")
                {
                    WmsInEntity.GOODSSLICE = 0;
                }
                else
                {
                    WmsInEntity.GOODSSLICE = decimal.Parse(str_11);
                }

                 // One posted pack count sets the nominal, actual and stock pack counts alike,
                 // matching the update path.
                 string str_12 = item.WmsIn12.ToString().Trim().Equals("null") ? "" : item.WmsIn12.ToString().Trim(); if (str_12.Trim() == "" || str_12.Trim() == "0" || str_12.Trim() == "0.0000")
                {
                    WmsInEntity.GOODSPACK = 0;
                    WmsInEntity.GOODSPACKACTUAL = 0;
                    WmsInEntity.GOODSPACKSTOCK = 0;
                }
                else
                {
                    WmsInEntity.GOODSPACK = decimal.Parse(str_12); WmsInEntity.GOODSPACKACTUAL = decimal.Parse(str_12); WmsInEntity.GOODSPACKSTOCK = decimal.Parse(str_12);
                }

                // The billing quantity sets the nominal, actual and stock quantities, so a new row
                // starts with its whole quantity in stock.
                string str_13 = item.WmsIn13.ToString().Trim().Equals("null") ? "" : item.WmsIn13.ToString().Trim(); if (str_13.Trim() == "" || str_13.Trim() == "0" || str_13.Trim() == "0.0000")
                {
                    WmsInEntity.GOODSRKSL = 0;
                    WmsInEntity.GOODSRKSLACTUAL = 0;
                    WmsInEntity.GOODSSTOCK = 0;
                }
                else
                {
                    WmsInEntity.GOODSRKSL = decimal.Parse(str_13);WmsInEntity.GOODSRKSLACTUAL = decimal.Parse(str_13);WmsInEntity.GOODSSTOCK = decimal.Parse(str_13);
                }






                string str_14 = item.WmsIn14.ToString().Trim().Equals("null") ? "" : item.WmsIn14.ToString().Trim(); 
                // Fees treat blank, 0 and 0.00 as zero; other values are rounded to two decimals
                // by formatting with F2 and parsing back, e.g. 12.3456 becomes 12.35.
                if (str_14.Trim() == "" || str_14.Trim() == "0" || str_14.Trim() == "0.00")
                {
                    WmsInEntity.ARFEE = 0;
                }
                else
                {
                    WmsInEntity.ARFEE = decimal.Parse(decimal.Parse(str_14.Trim()).ToString("F2"));
                }
                string str_15 = item.WmsIn15.ToString().Trim().Equals("null") ? "" : item.WmsIn15.ToString().Trim(); if (str_15.Trim() == "" || str_15.Trim() == "0" || str_15.Trim() == "0.00")
                {
                    WmsInEntity.APFEE = 0;
                }
                else
                {
                    WmsInEntity.APFEE = decimal.Parse(decimal.Parse(str_15.Trim()).ToString("F2"));
                }
                string str_16 = item.WmsIn16.ToString().Trim().ToLower().Equals("null") ? "" : item.WmsIn16.ToString().Trim(); WmsInEntity.STACKLOCATION = str_16;
                string str_17 = item.WmsIn17.ToString().Trim().ToLower().Equals("null") ? "" : item.WmsIn17.ToString().Trim(); WmsInEntity.REMARK = str_17;

                WmsInEntity.CREATEUSER = strUserID;
                WmsInEntity.MODIFIEDUSER = strUserID;
                WmsInEntity.ASSOCIATEDNO = hdGID.Value.Trim();
                // The client code is looked up again for every row, by the same customer short
                // name as the header.
                string tempclientcode = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 CODENAME from info_client where SHORTNAME='" + SafeSql(hd_comboCUSTOMERNAME.Value.Trim()) + "'");

                 WmsInEntity.CLIENTCODE = tempclientcode;
                                WmsInEntity.CLIENTNAME = hd_comboCUSTOMERNAME.Value.Trim();
                                WmsInEntity.CLIENTCODEOLD = tempclientcode;
                                WmsInEntity.CLIENTNAMEOLD =hd_comboCUSTOMERNAME.Value.Trim();
                                WmsInEntity.STORAGECODE = "";
                                WmsInEntity.AREACODE = "";
                                WmsInEntity.AREANAME = "";
                                WmsInEntity.GOODSCODE = "";
                                WmsInEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
                                WmsInEntity.CHARGEUNIT = ddlCHARGEUNIT.Text.Trim();
                                WmsInEntity.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();
                                WmsInEntity.BLNO = tbBLNO.Text.Trim();
                                WmsInEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
                                // Each detail row gets its own number from the detail code rule,
                                // built from wms_in's existing WMSNO values; as a side effect,
                                // getCodeRule can also toggle the number box's enabled state.
                                WmsInEntity.BSNO = getCodeRule("入库明细单号", "WMSNO", "wms_in");
                                WmsInEntity.FREESTORAGEPERIOD = tbFREESTORAGEPERIOD.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIOD.Text.Trim());

                                WmsInEntity.GOODSTYPE = "";
                                WmsInEntity.GOODSKGS = 0;
                                WmsInEntity.KINDPKGS = "";
                                WmsInEntity.ISLOCK = false;
                                WmsInEntity.LOCKUSER = "";
                                WmsInEntity.ISDELETE = false;
                                WmsInEntity.DELETEUSER = "";
                                // Requires hdISCHANGE to hold True or False, as in the header
                                // insert.
                                WmsInEntity.ISCHANGE = bool.Parse(this.hdISCHANGE.Value.Trim());

                WmsInEntity.DODATE = DateTime.Parse(tbWMSDATE.Text.Trim());
                WmsInEntity.CORPID = strCompanyID;

                // A GID that already exists is skipped rather than inserted a second time.
                Entity = wmsInDA.GetID(WmsInEntity.GID);
                if (Entity.GID == null)
                {
                int ret = wmsInDA.InserInfo(WmsInEntity);
                }
                else
                {
                    IsRepeat += WmsInEntity.GID + ",";
                }
            }
            // The reload script uses the same key3 as the duplicate alerts and is registered even
            // when every row was skipped; all three values are escaped for JavaScript string
            // literals.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(hdGID.Value.Trim()) + "','" + HttpUtility.JavaScriptStringEncode(hdHandle.Value.Trim())  + "','" + HttpUtility.JavaScriptStringEncode(hid_associatedno.Value) + "');</script>");
            
        }
        /// <summary>
        /// Deserializes the posted detail payload and casts it, so a payload that yields any other
        /// type throws InvalidCastException.
        /// </summary>
        public JsonWmsInGroupEntity4 GetPostEntity(string tempValue)
        {
            JsonWmsInGroupEntity4 m_GroupEntity = (JsonWmsInGroupEntity4)JSON.Instance.ToObject(tempValue);
            return m_GroupEntity;
        }

        /// <summary>
        /// The new key is Wms followed by the 32 hex digits of a new Guid with the hyphens removed,
        /// 35 characters in all.
        /// </summary>
        protected string getWMSNO()
        {
            string s = System.Guid.NewGuid().ToString();
            s = s.Replace("-", "");
            s = "Wms" + s;
            return s;
        }

        /// <summary>
        /// Sets whether the number box is editable from the code_rule row with this name and
        /// RULETYPE 3: only an active rule for field WMSNO changes it, following ISALLOWEDITS.
        /// Because it runs during a save, after Page_Load has set tbWMSNO.Enabled, its setting is
        /// the one that is rendered.
        /// </summary>
        protected void getCodeRuleEnabled(string strRULENAME, string strfield)//获取自动编码信息,返回是否可编辑
        {
            DataSet ds = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim() + "' and RULETYPE=3");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))//是自动编码
                    {
                        if (strfield == "WMSNO")
                        {
                            if (ds.Tables[0].Rows[0]["ISALLOWEDITS"].ToString().Trim().Equals("True"))
                            {
                                tbWMSNO.Enabled = true;
                            }
                            else
                            {
                                tbWMSNO.Enabled = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the next document number as BANKSHEAD of the user's company, then RULECONTENT
        /// with its company and department tokens filled, then an optional date part, then a
        /// zero-padded sequence. Example: prefix P with highest existing P0041 strips to 41, adds
        /// one to give 42 and pads to RULENOLENGTH 4, returning P0042; with no existing match it
        /// returns P0001.
        /// </summary>
        protected string getCodeRule(string strRULENAME, string strfield, string tablename)
        {
            string rule = "";
            string rulecontent = "";
            string rulecompany = "";
            string ruledept = "";
            string fieldno = "";
            int codelenth = 0;
            int fieldnolenth = 0;
            string fieldvalue = "";
            DataSet ds = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim() + "' and RULETYPE=3");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))//是自动编码
                    {
                        getCodeRuleEnabled(strRULENAME, strfield);//获取自动编码信息,返回是否可编辑
                        // The date part comes either from the document date box or from the
                        // database server's clock, depending on RULEDATE; with the first source
                        // and a blank box, no number can be formed and an empty string is
                        // returned.
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (tbWMSDATE.Text.Trim() == "")
                            {
                                return "";
                            }
                            DateTime createdate = Convert.ToDateTime(tbWMSDATE.Text.Trim());

                            // With ISCLEAREDINEARLY the month is appended after the year, so the
                            // prefix changes each month and the sequence search restarts at 1;
                            // RULEYEAR picks four or two year digits, and any other value adds no
                            // date part.
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))//按月清零
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    rule = createdate.ToString("yyyy") + createdate.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    rule = createdate.ToString("yy") + createdate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    rule = createdate.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    rule = createdate.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // The server clock is read through SQL getdate, so the date part
                            // follows the database host rather than the web server.
                            DateTime s_date = Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))//按月清零
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    rule = s_date.ToString("yyyy") + s_date.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    rule = s_date.ToString("yy") + s_date.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    rule = s_date.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    rule = s_date.ToString("yy");
                                }
                            }
                        }
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            // The company and department codes come from the first company link of
                            // the current user, and only when the rule flags them.
                            rulecompany = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + SafeSql(this.hdUserID.Value.Trim()) + "')");
                        }
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            ruledept = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + SafeSql(this.hdUserID.Value.Trim()) + "')");
                        }


                        // The company and department tokens inside RULECONTENT are replaced, and
                        // they become empty text when the rule does not request them.
                        rulecontent = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        rulecontent = rulecontent.Replace("《COMPANY》", rulecompany);
                        rulecontent = rulecontent.Replace("《DEPT》", ruledept);
                        // A blank RULENOLENGTH means no padding at all, so the sequence keeps its
                        // natural length.
                        if (ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            codelenth = 0;
                        }
                        else
                        {
                            codelenth = int.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }
                        fieldvalue = rulecontent + rule;//建单日期
                        string banksheadTemp = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + SafeSql(this.strCompanyID.Trim()) + "'");
                        fieldvalue = banksheadTemp + fieldvalue;//公司
                        // Finds the highest existing value with this prefix among rows not marked
                        // deleted; the order is by text, which matches numeric order only while
                        // the sequences are padded to the same length.
                        fieldno = T_ALL_DA.GetStrSQL(strfield, "select top 1 " + strfield + " from [" + tablename + "] where " + strfield + " like '" + fieldvalue.Trim() + "%' and ISDELETE=0 order by " + strfield + " DESC");
                        if (fieldno == "")
                        {
                            fieldno = "1";
                        }
                        else
                        {
                            // Removing the prefix leaves only the sequence digits; a remainder
                            // that is not an integer makes int.Parse throw.
                            fieldno = fieldno.Replace(fieldvalue.Trim(), "");
                            fieldnolenth = int.Parse(fieldno.Trim());
                            fieldnolenth += 1;
                            fieldno = fieldnolenth.ToString();
                        }
                        // Left-pads with zeros up to codelenth; a sequence already that long or
                        // longer is left as it is, never truncated.
                        for (int i = codelenth - fieldno.Length; i > 0; i--)
                        {
                            fieldno = "0" + fieldno;
                        }
                        fieldvalue = fieldvalue + fieldno;
                        return fieldvalue;
                    }
                }
            }
            // Reached when the rule is missing or inactive; the callers then keep an empty number.
            return "";
        }

        /// <summary>
        /// Search-and-fill for a header not yet linked to an import record: the form is reset, then
        /// the first import record matching the bill number and/or customs number fills it. Without
        /// either criterion the 1&lt;0 condition makes the query return no row.
        /// </summary>
        protected void Button2_Click(object sender, EventArgs e)
        {
            if (hid_associatedno.Value.Trim() == "")
            {
                hdGID.Value = "";
                tbWMSNO.Text = "";
                tbWMSDATE.Text = this.strdate;
                tbSTARTBILLINGDATE.Text = this.strdate;
                tbSTARTBILLINGDATEAP.Text = this.strdate;
                tbFREESTORAGEPERIOD.Text = "0";
                tbFREESTORAGEPERIODAP.Text = "0";
                hdISCHANGE.Value = "False";

                hd_comboCUSTOMERNAME.Value = "";
                tbBLNO.Text = "";
                tbCONTRACTNO.Text = "";
                hd_comboGOODSNAME.Value = "";
                // The charge unit is reset to CBM, the default this page starts from.
                ddlCHARGEUNIT.Text = "CBM";
                tbCUSTNO.Text = "";
                tbCUSTOMNO.Text = "";
                lbPKGS.Text = "";
                lbBALES.Text = "";
                lbKGS.Text = "";
                lbNETWEIGHT.Text = "";
                lbCBM.Text = "";

                hdSelect.Value = "";
                if (txt_blno2.Value.Trim() != "")
                {
                    // The search values go through SafeSql before being added to the WHERE text
                    // that hdSelect keeps.
                    hdSelect.Value += " and mblno = '" + SafeSql(txt_blno2.Value.Trim()) + "'";
                }
                if (txt_customno2.Value.Trim() != "")
                {
                    hdSelect.Value += " and CUSTOMNO = '" + SafeSql(txt_customno2.Value.Trim()) + "'";
                }
                if (hdSelect.Value.Trim() == "")
                {
                    hdSelect.Value = " and 1<0";
                }

                // With top 1 and no ORDER BY, which of several matching records is returned is not
                // fixed by the query.
                string sql_select = "select top 1 * from op_zenmerio where 1=1 " + hdSelect.Value.Trim();
                DataSet ds = T_ALL_DA.GetAllSQL(sql_select);
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    hd_comboCUSTOMERNAME.Value = ds.Tables[0].Rows[0]["CUSTOMERNAME"].ToString().Trim();
                    tbBLNO.Text = ds.Tables[0].Rows[0]["MBLNO"].ToString().Trim();
                    tbCONTRACTNO.Text = ds.Tables[0].Rows[0]["CONTRACTNO"].ToString().Trim();
                    hd_comboGOODSNAME.Value = ds.Tables[0].Rows[0]["GOODSNAME"].ToString().Trim();
                    ddlCHARGEUNIT.Text = ds.Tables[0].Rows[0]["UNITOFWEIGHT"].ToString().Trim();
                    tbCUSTNO.Text = ds.Tables[0].Rows[0]["CUSTNO"].ToString().Trim();
                    tbCUSTOMNO.Text = ds.Tables[0].Rows[0]["CUSTOMNO"].ToString().Trim();
                    lbPKGS.Text = ds.Tables[0].Rows[0]["PKGS"].ToString().Trim();
                    lbBALES.Text = ds.Tables[0].Rows[0]["BALES"].ToString().Trim();
                    lbKGS.Text = ds.Tables[0].Rows[0]["KGS"].ToString().Trim();
                    lbNETWEIGHT.Text = ds.Tables[0].Rows[0]["NETWEIGHT"].ToString().Trim();
                    lbCBM.Text = ds.Tables[0].Rows[0]["CBM"].ToString().Trim();
                }
            }
        }

        /// <summary>
        /// Resets the header form to its add-mode state and also clears both search boxes and the
        /// stored filter; a header already linked to an import record is left unchanged.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (hid_associatedno.Value.Trim() == "")
            {
                hdGID.Value = "";
                tbWMSNO.Text = "";
                tbWMSDATE.Text = this.strdate;
                tbSTARTBILLINGDATE.Text = this.strdate;
                tbSTARTBILLINGDATEAP.Text = this.strdate;
                tbFREESTORAGEPERIOD.Text = "0";
                tbFREESTORAGEPERIODAP.Text = "0";
                hdISCHANGE.Value = "False";

                hd_comboCUSTOMERNAME.Value = "";
                tbBLNO.Text = "";
                tbCONTRACTNO.Text = "";
                hd_comboGOODSNAME.Value = "";
                ddlCHARGEUNIT.Text = "CBM";
                tbCUSTNO.Text = "";
                tbCUSTOMNO.Text = "";
                lbPKGS.Text = "";
                lbBALES.Text = "";
                lbKGS.Text = "";
                lbNETWEIGHT.Text = "";
                lbCBM.Text = "";

                txt_blno2.Value = "";
                txt_customno2.Value = "";
                hdSelect.Value = "";

            }
        }
        public string UnicodeToGB(string text)
        {
            System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
            text = converter.GetString(converter.GetBytes(Regex.Unescape(text.Trim())));
            return text;
        }
        public string UnicodeToGB_Old(string text)
        {
            MatchCollection mc = Regex.Matches(text, @"([\w]+)|(\\u([\w]{4}))");
            // Matches never returns null, so this branch depends only on whether anything matched;
            // with no match the input comes back unchanged.
            if (mc != null && mc.Count > 0)
            {
                StringBuilder bufferStr = new StringBuilder();
                foreach (Match ma in mc)
                {
                    string temp = ma.Value;
                    if (temp.IndexOf("\\") < 0)
                    {
                        bufferStr.Append(temp);
                    }
                    else
                    {
                        //去掉头上的\u    
                        string tm = temp.Substring(2);
                        byte[] charBytes = new byte[2];
                        int first = Convert.ToInt32(tm.Substring(0, 2), 16);//将16进制的字符转换成10进制   
                        int second = Convert.ToInt32(tm.Substring(2), 16);
                        charBytes[0] = (byte)second;
                        charBytes[1] = (byte)first;
                        bufferStr.Append(System.Text.UnicodeEncoding.Unicode.GetString(charBytes));
                    }
                }
                return bufferStr.ToString();
            }
            else
            {
                return text;
            }
        }
    }
}
