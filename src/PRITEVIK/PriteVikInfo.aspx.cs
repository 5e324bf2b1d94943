/*
 * Runs the server side of a page that edits one warehouse inbound order: a header row in wms and
 * its detail rows in wms_in, joined by wms_in.ASSOCIATEDNO = wms.GID. Every request copies session
 * identity and the handle, id and isenabled query values into fields and hidden inputs, and the
 * first request also fills the header controls for add, addfull or edit. When client script posts
 * the grid as JSON in recvContainer, SaveRecvPriteVikInfo first inserts or updates the header. It
 * then compares the posted rows with the stored ones by GID, updates the changed rows in one batch
 * and passes the unmatched rows to InsertPriteVikInfo. hdGID and hdHandle carry the order's
 * identity and mode across postbacks, and hdGID must hold the header GID before any detail row is
 * written. When the number box is empty, getCodeRule builds the next order number from a code_rule
 * row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using JsonHelper;
using System.Collections;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using CalbeRo.Log;

namespace CalbeRo.PRITEVIK
{
    public partial class PriteVikInfo : System.Web.UI.Page
    {
        RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// As the calls in this class use it, GetStrSQL takes a column name and a SQL text and
        /// yields that column of the first row as a string, and GetAllSQL yields a DataSet.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// The page framework assigns each of these protected fields the control with the same ID,
        /// and the methods below read and write those controls directly.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlHead Head2;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divadd;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divsave;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divdel;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divrollback;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divrefresh;
        protected System.Web.UI.HtmlControls.HtmlImage ibPrint;
        protected Label Label3;
        protected TextBox tbWMSNO;
        protected Label Label2;
        protected HtmlSelect ddlCUSTOMERNAME;
        protected Label Label6;
        protected HtmlSelect ddlTRUCK;
        protected Label Label4;
        protected HtmlSelect ddlWMSOP;
        protected Label Label7;
        protected TextBox tbCLIENTBSNO;
        protected Label Label1;
        protected TextBox tbWMSDATE;
        protected Label Label5;
        protected HtmlSelect ddlSTOREMAN;
        protected HtmlGenericControl mygrid_recv;
        /// <summary>
        /// recvContainer is the hidden input that client script fills with the grid rows as JSON.
        /// Page_Load starts a save whenever it is non-empty, and the save empties it again.
        /// </summary>
        protected HtmlInputHidden payContainer;
        protected HtmlInputHidden recvContainer;
        protected HtmlInputHidden gainContainer;
        /// <summary>
        /// dvProfitTotalVal receives the summed GOODSRKSL, dvRecvTotalVal the summed ARFEE and
        /// dvPaySumVal the summed APFEE of the order's wms_in rows. The matching *Text divs are not
        /// written in this class.
        /// </summary>
        protected HtmlGenericControl dvRMBTotalText;
        protected HtmlGenericControl dvRMBTotalVal;
        protected HtmlGenericControl dvProfitTotalText;
        protected HtmlGenericControl dvProfitTotalVal;
        protected HtmlGenericControl dvRecTotalvText;
        protected HtmlGenericControl dvRecvTotalVal;
        protected HtmlGenericControl dvPayTotalText;
        protected HtmlGenericControl dvPaySumVal;
        protected HtmlInputHidden hdRangeV;
        protected HtmlInputHidden hdRangeO;
        /// <summary>
        /// hdGID holds the GID of the wms header row. It is copied from the id query value, cleared
        /// for add and addfull, and replaced by a fresh getWMSNO value when a header is inserted.
        /// Detail rows copy it into ASSOCIATEDNO.
        /// </summary>
        protected HtmlInputHidden hdGID;
        /// <summary>
        /// hdHandle holds the handle query value. Only the exact text "edit", combined with a
        /// non-empty hdGID, selects the update path when saving.
        /// </summary>
        protected HtmlInputHidden hdHandle;
        protected HtmlInputHidden hdCompanyID;
        /// <summary>
        /// The hd_combo inputs hold the combo selections as plain text. The header save and the
        /// code lookups read the customer, truck, operator and storeman names from these inputs,
        /// not from the select controls.
        /// </summary>
        protected HtmlInputHidden hd_comboCUSTOMERNAME;
        protected HtmlInputHidden hd_comboTRUCK;
        protected HtmlInputHidden hd_comboWMSOP;
        protected HtmlInputHidden hd_comboSTOREMAN;
        protected HtmlInputHidden hdUserID;
        /// <summary>
        /// hdEnabled comes from the isenabled query value. The text "false" makes Page_Load call
        /// getEnabled.
        /// </summary>
        protected HtmlInputHidden hdEnabled;

        /// <summary>
        /// Holds the database server's current date as yyyy-MM-dd text. CONVERT style 20 gives
        /// yyyy-mm-dd hh:mi:ss, and char(10) keeps only the first ten characters.
        /// </summary>
        public string strdate;
        /// <summary>
        /// strUserID becomes CREATEUSER and MODIFIEDUSER on saved rows. strCompanyID becomes CORPID
        /// and also selects the BANKSHEAD prefix in getCodeRule.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        /// <summary>
        /// 保存客户端传过来的值
        /// </summary>
        private string recvJSON;

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted T-SQL literal; for
        /// example it's becomes it''s. A null input returns an empty string, so callers can pass
        /// control values without checking them first.
        /// </summary>
        private static string SqlSafe(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// The order of steps matters: identity and query values first, header filling on the first
        /// request, then totals, the read-only switch, the save of any posted JSON, and the combo
        /// start-up script last.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without USERID in the session the request goes to the error page. The return ends
            // Page_Load there, so no later step runs with strUserID unset.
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
            // The query values are read again on every request, postbacks included.
            if (Request.QueryString["isenabled"] != null)
            {
                hdEnabled.Value = Request.QueryString["isenabled"].ToString();
            }
            T_ALL_DA DA = new T_ALL_DA();
            strdate = DA.GetStrSQL("rq", "select convert(char(10),getdate(),20) as rq");
            if (Request.QueryString["handle"] != null)
            {
                hdHandle.Value = Request.QueryString["handle"].ToString();
            }
            // A present id query value overwrites hdGID on every request, postbacks included, so
            // any GID that an earlier save placed in hdGID is replaced by the URL's id.
            if (Request.QueryString["id"] != null)
            {
                hdGID.Value = Request.QueryString["id"].ToString();
            }
            // The header controls are filled only on the first request. On postbacks they keep the
            // values the user posted, and the save reads those values.
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    CalbeRo.EntityDA.WmsDA addDA = new CalbeRo.EntityDA.WmsDA();
                    CalbeRo.Models.WmsEntity addmodel = new CalbeRo.Models.WmsEntity();
                    switch (hdHandle.Value.Trim())
                    {
                        // "add" and "addfull" clear the GID and number. Saving then takes the
                        // insert branch of SaveRecvPriteVikInfo, which creates a fresh GID.
                        case "add":
                            hdGID.Value = "";
                            tbWMSNO.Text = "";
                            tbCLIENTBSNO.Text = "";
                            // New orders default to the database date and to the signed-in user's
                            // display name as operator. This relies on SHOWNAME being set in the
                            // session, because strShowName stays null otherwise.
                            tbWMSDATE.Text = strdate;
                            hd_comboWMSOP.Value = strShowName.Trim();
                            if (hdGID.Value.Trim() != "")
                            {
                                addmodel = addDA.GetModel(hdGID.Value.Trim());
                                if (addmodel.GID != null)
                                {
                                    hd_comboCUSTOMERNAME.Value = addmodel.CUSTOMERNAME.ToString().Trim();
                                    hd_comboTRUCK.Value = addmodel.TRUCKNAME.ToString().Trim();
                                    hd_comboWMSOP.Value = addmodel.WMSOP.ToString().Trim();
                                    hd_comboSTOREMAN.Value = addmodel.STOREMAN.ToString().Trim();
                                }
                            }
                            break;
                        case "addfull":
                            hdGID.Value = "";
                            tbWMSNO.Text = "";
                            tbCLIENTBSNO.Text = "";
                            tbWMSDATE.Text = strdate;
                            hd_comboWMSOP.Value = strShowName.Trim();
                            if (hdGID.Value.Trim() != "")
                            {
                                addmodel = addDA.GetModel(hdGID.Value.Trim());
                                if (addmodel.GID != null)
                                {
                                    hd_comboCUSTOMERNAME.Value = addmodel.CUSTOMERNAME.ToString().Trim();
                                    hd_comboTRUCK.Value = addmodel.TRUCKNAME.ToString().Trim();
                                    hd_comboWMSOP.Value = addmodel.WMSOP.ToString().Trim();
                                    hd_comboSTOREMAN.Value = addmodel.STOREMAN.ToString().Trim();
                                }
                            }
                            break;
                        case "edit":
                            //修改
                            if (hdGID.Value.Trim() != "")
                            {
                                // GetModel is asked for the header by GID. A model whose GID is
                                // null counts as not found, and the controls are then left empty.
                                addmodel = addDA.GetModel(hdGID.Value.Trim());
                                if (addmodel.GID != null)
                                {
                                    tbWMSNO.Text = addmodel.WMSNO.ToString().Trim();
                                    tbCLIENTBSNO.Text = addmodel.CLIENTBSNO.ToString().Trim();
                                    hd_comboCUSTOMERNAME.Value = addmodel.CUSTOMERNAME.ToString().Trim();
                                    hd_comboTRUCK.Value = addmodel.TRUCKNAME.ToString().Trim();
                                    hd_comboWMSOP.Value = addmodel.WMSOP.ToString().Trim();
                                    hd_comboSTOREMAN.Value = addmodel.STOREMAN.ToString().Trim();
                                    // The date is written as yyyy-MM-dd, the same text form as
                                    // strdate, and the save reads it back with DateTime.Parse.
                                    tbWMSDATE.Text = addmodel.WMSDATE.ToString("yyyy-MM-dd").Trim();
                                    // Each total is a SUM over the wms_in rows whose ASSOCIATEDNO
                                    // equals the header GID. With no detail rows, SUM gives NULL,
                                    // and DBNull.ToString() turns that into an empty text in the
                                    // div.
                                    DataSet ds = DA.GetAllSQL("select top 1 GOODSRKSL=(select sum(GOODSRKSL) from wms_in where ASSOCIATEDNO=wms.gid),ARFEE=(select sum(ARFEE) from wms_in where ASSOCIATEDNO=wms.gid),APFEE=(select sum(APFEE) from wms_in where ASSOCIATEDNO=wms.gid) from wms where gid='" + SqlSafe(hdGID.Value.Trim()) + "'");
                                    if (ds != null)
                                    {
                                        dvProfitTotalVal.InnerText = ds.Tables[0].Rows[0]["GOODSRKSL"].ToString().Trim();
                                        dvRecvTotalVal.InnerText = ds.Tables[0].Rows[0]["ARFEE"].ToString().Trim();
                                        dvPaySumVal.InnerText = ds.Tables[0].Rows[0]["APFEE"].ToString().Trim();
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            // This runs on every edit request, postbacks included. It runs before the save further
            // down, so on a save postback the totals show the rows as they stood before this
            // request's changes.
            if (hdHandle.Value.Trim() == "edit")
            {
                DataSet ds = DA.GetAllSQL("select top 1 GOODSRKSL=(select sum(GOODSRKSL) from wms_in where ASSOCIATEDNO=wms.gid),ARFEE=(select sum(ARFEE) from wms_in where ASSOCIATEDNO=wms.gid),APFEE=(select sum(APFEE) from wms_in where ASSOCIATEDNO=wms.gid) from wms where gid='" + SqlSafe(hdGID.Value.Trim()) + "'");
                if (ds != null)
                {
                    dvProfitTotalVal.InnerText = ds.Tables[0].Rows[0]["GOODSRKSL"].ToString().Trim();
                    dvRecvTotalVal.InnerText = ds.Tables[0].Rows[0]["ARFEE"].ToString().Trim();
                    dvPaySumVal.InnerText = ds.Tables[0].Rows[0]["APFEE"].ToString().Trim();
                }
            }
            else
            {
            }
            // getEnabled only changes control state. The save below depends on recvContainer
            // alone.
            if (hdEnabled.Value.Trim() == "false")
            {
                getEnabled();
            }
            // The JSON is read only after the header controls have their posted values, so the
            // save stores the user's edits. An empty container means a postback with nothing to
            // store.
            recvJSON = "";
            recvJSON = recvContainer.Value.Trim();
            if (!recvJSON.Trim().Equals(""))
            {
                //接收客户端的值,存储
                CalbeRo.Models.JsonWmsInGroupEntity tempGroupEntity = GetPostEntity(recvJSON);
                List<CalbeRo.Models.JsonWmsInEntity> WmsInEntities = new List<CalbeRo.Models.JsonWmsInEntity>();
                WmsInEntities = tempGroupEntity.JsonWmsInEntities;
                // The header and details are saved in this call. It also resets recvContainer,
                // except when the posted list holds no rows.
                SaveRecvPriteVikInfo(tempGroupEntity);
                recvJSON = "";
            }
            // The script is registered on every request, after any save, so the combo initialisers
            // run in the browser each time the page renders. Reusing the key "key0" stops a second
            // copy from being added within one request.
            Page.ClientScript.RegisterStartupScript(GetType(), "key0", "<script>initComboCUSTOMERNAME();initComboWMSOP();initComboSTOREMAN();initComboTRUCK();</script>");
        }
        /// <summary>
        /// Switches the page to read-only: the toolbar divs, the print image and the grid container
        /// get the disabled attribute, and the client reference box is disabled on the server.
        /// tbWMSNO and the select controls are not touched.
        /// </summary>
        protected void getEnabled()
        {
            divadd.Disabled = true;
            divsave.Disabled = true;
            divdel.Disabled = true;
            divrollback.Disabled = true;
            divrefresh.Disabled = true;
            ibPrint.Disabled = true;
            mygrid_recv.Disabled = true;
            tbCLIENTBSNO.Enabled = false;
        }

        /// <summary>
        /// 接收客户端传过来的值,存储
        /// </summary>
        /// <param name="tempGroupEntity"></param>
        private void SaveRecvPriteVikInfo(CalbeRo.Models.JsonWmsInGroupEntity tempGroupEntity)
        {
            // The header is written first and the details second. The details compare the posted
            // rows with the stored wms_in rows of this header and split them into changed rows,
            // which are updated together, and unmatched rows, which are inserted. A null group
            // stores nothing and only empties the container.
            if (tempGroupEntity != null)
            {
                // The single & evaluates both tests. Only an edit with a known GID updates; any
                // other handle, or an edit with an empty GID, falls to the insert branch and
                // creates a new header.
                if (hdGID.Value.Trim() != "" & hdHandle.Value.Trim() == "edit")
                {
                    //修改状态
                    CalbeRo.EntityDA.WmsDA addDA = new CalbeRo.EntityDA.WmsDA();
                    CalbeRo.Models.WmsEntity addmodel = new CalbeRo.Models.WmsEntity();
                    addmodel.GID = hdGID.Value.Trim();
                    // A blank number box asks getCodeRule for the next number from the rule. The
                    // result is written back to the box so the page shows it after the postback.
                    if (tbWMSNO.Text.Trim() == "")
                    {
                        addmodel.WMSNO = getCodeRule("入库单号", "WMSNO");
                        tbWMSNO.Text = addmodel.WMSNO;
                    }
                    else
                    {
                        addmodel.WMSNO = tbWMSNO.Text.Trim();
                    }
                    // This duplicate check leaves out the header's own GID, so saving an unchanged
                    // number passes. A number held by any other wms row stops the whole save,
                    // detail rows included, with an alert.
                    string code = T_ALL_DA.GetStrSQL("WMSNO", "select WMSNO from wms where wmsno='" + SqlSafe(addmodel.WMSNO.ToString().Trim()) + "' and gid<>'" + SqlSafe(hdGID.Value.Trim()) + "'");
                    if (code.Trim() != "")
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "key3", "<script>alert('入库单" + HttpUtility.JavaScriptStringEncode(code) + "已经生成，不允许重复生成！');</script>");
                        return;
                    }
                    // DateTime.Parse uses the current culture. The yyyy-MM-dd text that the page
                    // writes parses, but an empty box throws FormatException.
                    addmodel.WMSDATE = DateTime.Parse(tbWMSDATE.Text.Trim());
                    addmodel.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();
                    addmodel.TRUCKNAME = hd_comboTRUCK.Value.ToString().Trim();
                    addmodel.WMSOP = hd_comboWMSOP.Value.Trim();
                    addmodel.STOREMAN = hd_comboSTOREMAN.Value.Trim();
                    addmodel.MODIFIEDUSER = strUserID;
                    // The header's quantity and fee columns are written as zero and blank. The
                    // totals shown on the page are summed from wms_in, not read from these
                    // columns.
                    addmodel.GOODSPACK = 0;
                    addmodel.GOODSPACKSTOCK = 0;
                    addmodel.GOODSRKSL = 0;
                    addmodel.GOODSSTOCK = 0;
                    addmodel.ARFEE = 0;
                    addmodel.APFEE = 0;
                    addmodel.GOODSPACKACTUAL = 0;
                    addmodel.GOODSRKSLACTUAL = 0;
                    addmodel.ASSOCIATEDNO = "";
                    addmodel.FREESTORAGEPERIOD = 0;
                    addmodel.BLNO = "";
                    addmodel.CONTRACTNO = "";
                    addmodel.GOODSNAME = "";
                    addmodel.GOODSMODEL = "";
                    addmodel.CLIENTCODEOLD = "";
                    addmodel.CLIENTNAMEOLD = "";
                    addmodel.STORAGENAME = "";
                    addmodel.CHARGEUNIT = "";
                    addmodel.CUSTNO = "";
                    addmodel.CUSTOMNO = "";
                    addmodel.FREESTORAGEPERIODAP = 0;
                    // Both billing start dates simply copy the order date.
                    addmodel.STARTBILLINGDATEAP = addmodel.WMSDATE;
                    addmodel.STARTBILLINGDATE = addmodel.WMSDATE;
                    addmodel.CORPID = strCompanyID;
                    addmodel.CLIENTBSNO = tbCLIENTBSNO.Text.Trim();
                    int ret = addDA.Update(addmodel);
                }
                else
                {
                    //添加状态
                    CalbeRo.EntityDA.WmsDA addDA = new CalbeRo.EntityDA.WmsDA();
                    CalbeRo.Models.WmsEntity addmodel = new CalbeRo.Models.WmsEntity();
                    // The new GID goes into hdGID before the number check. If the check rejects
                    // the number, the field still holds that unsaved GID, and the next save with
                    // the same handle takes this branch again and generates another GID.
                    hdGID.Value = getWMSNO();
                    addmodel.GID = hdGID.Value.Trim();
                    if (tbWMSNO.Text.Trim() == "")
                    {
                        addmodel.WMSNO = getCodeRule("入库单号", "WMSNO");
                        tbWMSNO.Text = addmodel.WMSNO;
                    }
                    else
                    {
                        addmodel.WMSNO = tbWMSNO.Text.Trim();
                    }
                    // Unlike the edit check, no GID is left out here, so any existing wms row with
                    // this number blocks the insert.
                    string code = T_ALL_DA.GetStrSQL("WMSNO", "select WMSNO from wms where wmsno='" + SqlSafe(addmodel.WMSNO.ToString().Trim()) + "'");
                    if (code.Trim() != "")
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "key3", "<script>alert('入库单" + HttpUtility.JavaScriptStringEncode(code) + "已经生成，不允许重复生成！');</script>");
                        return;
                    }
                    addmodel.WMSDATE = DateTime.Parse(tbWMSDATE.Text.Trim());
                    addmodel.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();
                    addmodel.TRUCKNAME = hd_comboTRUCK.Value.Trim();
                    addmodel.WMSOP = hd_comboWMSOP.Value.Trim();
                    addmodel.STOREMAN = hd_comboSTOREMAN.Value.Trim();
                    addmodel.MODIFIEDUSER = strUserID;
                    addmodel.GOODSPACK = 0;
                    addmodel.GOODSPACKSTOCK = 0;
                    addmodel.GOODSRKSL = 0;
                    addmodel.GOODSSTOCK = 0;
                    addmodel.ARFEE = 0;
                    addmodel.APFEE = 0;
                    addmodel.GOODSPACKACTUAL = 0;
                    addmodel.GOODSRKSLACTUAL = 0;
                    addmodel.ASSOCIATEDNO = "";
                    addmodel.FREESTORAGEPERIOD = 0;
                    addmodel.BLNO = "";
                    addmodel.CONTRACTNO = "";
                    addmodel.GOODSNAME = "";
                    addmodel.GOODSMODEL = "";
                    addmodel.CLIENTCODEOLD = "";
                    addmodel.CLIENTNAMEOLD = "";
                    addmodel.STORAGENAME = "";
                    addmodel.CHARGEUNIT = "";
                    addmodel.CUSTNO = "";
                    addmodel.CUSTOMNO = "";
                    addmodel.ARCLIENT = "";
                    addmodel.FREESTORAGEPERIODAP = 0;
                    addmodel.STARTBILLINGDATEAP = addmodel.WMSDATE;
                    addmodel.STARTBILLINGDATE = addmodel.WMSDATE;
                    addmodel.ISCHANGE = false;
                    addmodel.CORPID = strCompanyID;
                    addmodel.CLIENTBSNO = tbCLIENTBSNO.Text.Trim();
                    int ret = addDA.Add(addmodel);
                }
                List<CalbeRo.Models.WmsInEntity> tempWmsInEntities = new List<CalbeRo.Models.WmsInEntity>();
                List<CalbeRo.Models.JsonWmsInEntity> tempJsonWmsInEntities = new List<CalbeRo.Models.JsonWmsInEntity>();
                // This assigns a reference, not a copy: removals below shrink tempGroupEntity's
                // list too. Whatever remains after the matching loop is the set of rows to insert.
                tempJsonWmsInEntities = tempGroupEntity.JsonWmsInEntities;
                //入库库存明细
                DataTable lscktempdt = new DataTable();
                ArrayList ls_parameter = new ArrayList();
                CalbeRo.EntityDA.WmsInDA wmsInDa = new CalbeRo.EntityDA.WmsInDA();
                CalbeRo.Models.WmsInEntity wmsInModel = new CalbeRo.Models.WmsInEntity();
                string sql = "";
                // With no posted rows the method ends here, after the header has already been
                // saved.
                if (tempGroupEntity.JsonWmsInEntities.Count > 0)
                {
                    if (hdGID.Value.Trim() == "")
                    {
                        // WHERE 1<0 matches no rows but still returns the column list, giving an
                        // empty table with the wms_in schema.
                        sql = " SELECT GID,STORAGENAME,AREANAME,GOODSNAME,GOODSMODEL,CHARGEUNIT,GOODSPACK,GOODSRKSL,ARFEE,APFEE,REMARK,ASSOCIATEDNO,MODIFIEDTIME,GOODSPACKSTOCK FROM wms_in WHERE 1<0";
                    }
                    else
                    {
                        // Otherwise all stored detail rows of this header are loaded, newest
                        // MODIFIEDTIME first, as the baseline for the comparison.
                        sql = " SELECT GID,STORAGENAME,AREANAME,GOODSNAME,GOODSMODEL,CHARGEUNIT,GOODSPACK,GOODSRKSL,ARFEE,APFEE,REMARK,ASSOCIATEDNO,MODIFIEDTIME,GOODSPACKSTOCK FROM wms_in WHERE 1=1 and ASSOCIATEDNO='" + SqlSafe(hdGID.Value.Trim()) + "' ORDER BY MODIFIEDTIME desc";
                    }
                }
                else return;
                lscktempdt = wmsInDa.GetExcuteSql(sql).Tables[0];
                ArrayList ls_parameter1 = new ArrayList();
                ArrayList ls_his = new ArrayList();
                // The logger's UPDATE template formats each changed field from three arguments:
                // field label, old value and new value.
                CalbeRo.Log.Logger Log = CalbeRo.Log.Logger.Instance;
                // Rows are matched by GID: for each stored row, the posted list is searched for an
                // entity whose WmsIn1 equals the row's GID. Example: with stored A and B and
                // posted A (changed) and C, A is updated, C is inserted, and B is neither changed
                // nor deleted.
                for (int i = 0; i < lscktempdt.Rows.Count; i++)
                {
                    foreach (CalbeRo.Models.JsonWmsInEntity tempmodel in tempJsonWmsInEntities)
                    {
                        if (lscktempdt.Rows[i]["GID"].ToString().Trim().Equals(tempmodel.WmsIn1.Trim()))
                        {
                            wmsInModel = new CalbeRo.Models.WmsInEntity();
                            string str_insert_his = "";
                            string str_update_his = "";
                            CalbeRo.Models.LogEntity log_model = new CalbeRo.Models.LogEntity();
                            // WmsIn1 to WmsIn11 map in order to GID, STORAGENAME, AREANAME,
                            // GOODSNAME, GOODSMODEL, CHARGEUNIT, GOODSPACK, GOODSRKSL, ARFEE,
                            // APFEE and REMARK. For GID, storage, area, goods name and remark,
                            // "null" in any letter case becomes an empty string.
                            string tempstrGID = tempmodel.WmsIn1.ToString().Trim().ToLower().Equals("null") ? "" : tempmodel.WmsIn1.ToString().Trim();
                            wmsInModel.GID = tempstrGID;
                            string tempstrSTORAGENAME = tempmodel.WmsIn2.ToString().Trim().ToLower().Equals("null") ? "" : tempmodel.WmsIn2.ToString().Trim();
                            wmsInModel.STORAGENAME = tempstrSTORAGENAME;
                            // Each field is compared as trimmed text. Every difference appends one
                            // formatted old/new entry to str_update_his.
                            if (!lscktempdt.Rows[i]["STORAGENAME"].ToString().Trim().Equals(tempstrSTORAGENAME))
                            {
                                str_update_his += String.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "仓库名称", lscktempdt.Rows[i]["STORAGENAME"].ToString().Trim(), tempstrSTORAGENAME);
                            }
                            string tempstrAREANAME = tempmodel.WmsIn3.Trim().ToLower().Equals("null") ? "" : tempmodel.WmsIn3.Trim();
                            wmsInModel.AREANAME = tempstrAREANAME;
                            if (!lscktempdt.Rows[i]["AREANAME"].ToString().Trim().Equals(tempstrAREANAME))
                            {
                                str_update_his += String.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "库位名称", lscktempdt.Rows[i]["AREANAME"].ToString().Trim(), tempstrAREANAME);
                            }
                            string tempstrGOODSNAME = tempmodel.WmsIn4.Trim().ToLower().Equals("null") ? "" : tempmodel.WmsIn4.Trim();
                            wmsInModel.GOODSNAME = tempstrGOODSNAME;
                            if (!lscktempdt.Rows[i]["GOODSNAME"].ToString().Trim().Equals(tempstrGOODSNAME))
                            {
                                str_update_his += String.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "货物名称", lscktempdt.Rows[i]["GOODSNAME"].ToString().Trim(), tempstrGOODSNAME);
                            }
                            // From GOODSMODEL to APFEE the "null" test has no ToLower, so only the
                            // lower-case text "null" is blanked for these fields.
                            string tempstrGOODSMODEL = tempmodel.WmsIn5.ToString().Trim().Equals("null") ? "" : tempmodel.WmsIn5.ToString().Trim();
                            wmsInModel.GOODSMODEL = tempstrGOODSMODEL;
                            if (!lscktempdt.Rows[i]["GOODSMODEL"].ToString().Trim().Equals(tempstrGOODSMODEL))
                            {
                                str_update_his += String.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "型号", lscktempdt.Rows[i]["GOODSMODEL"].ToString().Trim(), tempstrGOODSMODEL);
                            }
                            string tempstrCHARGEUNIT = tempmodel.WmsIn6.ToString().Trim().Equals("null") ? "" : tempmodel.WmsIn6.ToString().Trim();
                            wmsInModel.CHARGEUNIT = tempstrCHARGEUNIT;
                            if (!lscktempdt.Rows[i]["CHARGEUNIT"].ToString().Trim().Equals(tempstrCHARGEUNIT))
                            {
                                str_update_his += String.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "计费单位", lscktempdt.Rows[i]["CHARGEUNIT"].ToString().Trim(), tempstrCHARGEUNIT);
                            }
                            // The numeric fields must parse as decimals: an empty or "null" value
                            // reaches Decimal.Parse as "" and throws FormatException. The stock
                            // columns are set equal to the posted amounts.
                            string tempstrGOODSPACK = tempmodel.WmsIn7.ToString().Trim().Equals("null") ? "" : tempmodel.WmsIn7.ToString().Trim();
                            wmsInModel.GOODSPACK = Decimal.Parse(tempstrGOODSPACK);
                            wmsInModel.GOODSPACKSTOCK = Decimal.Parse(tempstrGOODSPACK);
                            // The comparison is on text, so a stored value that prints as 5.0000
                            // and a posted 5 differ, and the row counts as changed even though the
                            // amount is the same.
                            if (!lscktempdt.Rows[i]["GOODSPACK"].ToString().Trim().Equals(tempstrGOODSPACK))
                            {
                                str_update_his += String.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "件数", lscktempdt.Rows[i]["GOODSPACK"].ToString().Trim(), tempstrGOODSPACK);
                            }
                            string tempstrGOODSRKSL = tempmodel.WmsIn8.ToString().Trim().Equals("null") ? "" : tempmodel.WmsIn8.ToString().Trim();
                            wmsInModel.GOODSRKSL = Decimal.Parse(tempstrGOODSRKSL);
                            wmsInModel.GOODSSTOCK = Decimal.Parse(tempstrGOODSRKSL);
                            if (!lscktempdt.Rows[i]["GOODSRKSL"].ToString().Trim().Equals(tempstrGOODSRKSL))
                            {
                                str_update_his += String.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "计费数量", lscktempdt.Rows[i]["GOODSRKSL"].ToString().Trim(), tempstrGOODSRKSL);
                            }
                            string tempstrARFEE = tempmodel.WmsIn9.ToString().Trim().Equals("null") ? "" : tempmodel.WmsIn9.ToString().Trim();
                            wmsInModel.ARFEE = Decimal.Parse(tempstrARFEE);
                            if (!lscktempdt.Rows[i]["ARFEE"].ToString().Trim().Equals(tempstrARFEE))
                            {
                                str_update_his += String.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "应收账款", lscktempdt.Rows[i]["ARFEE"].ToString().Trim(), tempstrARFEE);
                            }
                            string tempstrAPFEE = tempmodel.WmsIn10.ToString().Trim().Equals("null") ? "" : tempmodel.WmsIn10.ToString().Trim();
                            wmsInModel.APFEE = Decimal.Parse(tempstrAPFEE);
                            if (!lscktempdt.Rows[i]["APFEE"].ToString().Trim().Equals(tempstrAPFEE))
                            {
                                str_update_his += String.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "应付账款", lscktempdt.Rows[i]["APFEE"].ToString().Trim(), tempstrAPFEE);
                            }
                            string tempstrREMARK = tempmodel.WmsIn11.ToString().Trim().ToLower().Equals("null") ? "" : tempmodel.WmsIn11.ToString().Trim();
                            wmsInModel.REMARK = tempstrREMARK;
                            if (!lscktempdt.Rows[i]["REMARK"].ToString().Trim().Equals(tempstrREMARK))
                            {
                                str_update_his += String.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "备注", lscktempdt.Rows[i]["REMARK"].ToString().Trim(), tempstrREMARK);
                            }
                            wmsInModel.MODIFIEDUSER = strUserID;
                            if (str_insert_his.Trim() != "")
                            {

                                str_update_his += String.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "最后一次更改操作人", lscktempdt.Rows[i]["MODIFIEDUSER"].ToString().Trim(), strUserID);
                                str_update_his += String.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "最后一次更改操作时间", lscktempdt.Rows[i]["MODIFIEDTIME"].ToString().Trim(), DateTime.Now.ToString().Trim());
                            }
                            // Only rows with at least one difference are rebuilt and queued.
                            // Matched rows without differences are still removed from the posted
                            // list, so they are neither updated nor inserted.
                            if (str_update_his.Trim().Length > 1)
                            {
                                //对比不相同仅仅更新部分
                                wmsInModel.ASSOCIATEDNO = hdGID.Value.Trim();
                                // The codes are looked up from names on each save: the client code
                                // from info_client by customer short name, the storage code also
                                // from info_client by storage name, the area code from
                                // wms_storage_area by storage and area name, and the goods code
                                // from code_goods by goods name.
                                string tempCLIENTCODE = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 isnull(CODENAME,'') as CODENAME from info_client where SHORTNAME='" + SqlSafe(hd_comboCUSTOMERNAME.Value.Trim()) + "'");
                                wmsInModel.CLIENTCODE = tempCLIENTCODE;
                                wmsInModel.CLIENTNAME = hd_comboCUSTOMERNAME.Value.Trim();
                                wmsInModel.CLIENTCODEOLD = tempCLIENTCODE;
                                wmsInModel.CLIENTNAMEOLD = hd_comboCUSTOMERNAME.Value.Trim();
                                string tempSTORAGECODE = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 isnull(CODENAME,'') as CODENAME from info_client where SHORTNAME='" + SqlSafe(tempstrSTORAGENAME.Trim()) + "'");
                                wmsInModel.STORAGECODE = tempSTORAGECODE;
                                string tempAREACODE = T_ALL_DA.GetStrSQL("AREACODE", "select top 1 isnull(AREACODE,'') as AREACODE from wms_storage_area where STORAGENAME='" + SqlSafe(tempstrSTORAGENAME.Trim()) + "' and AREANAME='" + SqlSafe(tempstrAREANAME.Trim()) + "'");
                                wmsInModel.AREACODE = tempAREACODE;
                                string tempGOODSCODE = T_ALL_DA.GetStrSQL("GOODCODE", "select top 1 isnull(GOODCODE,'') as GOODCODE from code_goods where GOODNAME='" + SqlSafe(tempstrGOODSNAME.Trim()) + "'");
                                wmsInModel.GOODSCODE = tempGOODSCODE;
                                wmsInModel.BLNO = "";
                                wmsInModel.CONTRACTNO = "";
                                wmsInModel.CNTRNO = "";
                                wmsInModel.SEALNO = "";
                                wmsInModel.BSNO = "";
                                wmsInModel.GOODSTYPE = "";
                                wmsInModel.GOODSSTANDARD = "";
                                wmsInModel.FREESTORAGEPERIOD = 0;
                                wmsInModel.GOODSKGS = 0;
                                wmsInModel.KINDPKGS = "";
                                wmsInModel.ISLOCK = false;
                                wmsInModel.LOCKUSER = "";
                                wmsInModel.ISDELETE = false;
                                wmsInModel.DELETEUSER = "";
                                wmsInModel.CTNALL = "";
                                wmsInModel.GOODSTHICKNESS = 0;
                                wmsInModel.GOODSWIDTH = 0;
                                wmsInModel.GOODSLENGTH = 0;
                                wmsInModel.GOODSSLICE = 0;
                                wmsInModel.GOODSGRADE = "";
                                wmsInModel.STACKLOCATION = "";
                                wmsInModel.CORPID = strCompanyID;
                                tempWmsInEntities.Add(wmsInModel);
                                // A text naming the row GID and its field changes is collected in
                                // ls_parameter1 alongside each queued update.
                                ls_parameter1.Add(string.Format("更新账户标识 {0} {1}", tempmodel.WmsIn1.Trim(), str_update_his));
                            }
                            // Removing from the list being enumerated is allowed only because
                            // break follows at once. Continuing the foreach after Remove would
                            // throw InvalidOperationException.
                            tempJsonWmsInEntities.Remove(tempmodel);
                            break;
                        }
                    }
                }
                if (tempWmsInEntities.Count > 0)
                {
                    // All changed rows go to the database in one UpdateFromGrid call.
                    int result = wmsInDa.UpdateFromGrid(tempWmsInEntities);
                    if (result == 1)
                    {
                    }
                }
                // The rows left here had no stored row with the same GID and are treated as new.
                if (tempJsonWmsInEntities.Count > 0)
                {
                    InsertPriteVikInfo(tempJsonWmsInEntities);
                }
                // Emptying recvContainer keeps the JSON from being rendered back into the page, so
                // the next postback does not store the same rows again.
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
        /// 插入入库明细及之后重新加载入库令
        /// </summary>
        /// <param name="WmsInEntities"></param>
        public void InsertPriteVikInfo(List<CalbeRo.Models.JsonWmsInEntity> WmsInEntities)
        {
            // Each posted row is turned into a WmsInEntity linked to the header in hdGID, and it
            // is inserted only when no wms_in row with its GID exists yet. Unlike the update path,
            // blank numeric values become zero here instead of throwing. After the loop the
            // browser is told to reload through reloadParent.
            ArrayList ls_parameter = new ArrayList();
            CalbeRo.EntityDA.WmsInDA WmsInDA = new CalbeRo.EntityDA.WmsInDA();
            CalbeRo.Models.WmsInEntity WmsInEntity = new CalbeRo.Models.WmsInEntity();
            string repeatGID = "";
            foreach (CalbeRo.Models.JsonWmsInEntity tempmodel in WmsInEntities)
            {
                CalbeRo.Models.WmsInEntity tempWmsInEntity = new CalbeRo.Models.WmsInEntity();
                // Here the "null" test for GID is case-sensitive.
                string tempstrGID = tempmodel.WmsIn1.Trim().Equals("null") ? "" : tempmodel.WmsIn1.Trim();
                tempWmsInEntity.GID = tempstrGID;
                string tempstrSTORAGENAME = tempmodel.WmsIn2.ToString().Trim().ToLower().Equals("null") ? "" : tempmodel.WmsIn2.ToString().Trim();
                tempWmsInEntity.STORAGENAME = tempstrSTORAGENAME;
                string tempstrAREANAME = tempmodel.WmsIn3.Trim().ToLower().Equals("null") ? "" : tempmodel.WmsIn3.Trim();
                tempWmsInEntity.AREANAME = tempstrAREANAME;
                string tempstrGOODSNAME = tempmodel.WmsIn4.Trim().ToLower().Equals("null") ? "" : tempmodel.WmsIn4.Trim();
                tempWmsInEntity.GOODSNAME = tempstrGOODSNAME;
                string tempstrGOODSMODEL = tempmodel.WmsIn5.ToString().Trim().Equals("null") ? "" : tempmodel.WmsIn5.ToString().Trim();
                tempWmsInEntity.GOODSMODEL = tempstrGOODSMODEL;
                string tempstrCHARGEUNIT = tempmodel.WmsIn6.ToString().Trim().Equals("null") ? "" : tempmodel.WmsIn6.ToString().Trim();
                tempWmsInEntity.CHARGEUNIT = tempstrCHARGEUNIT;
                string tempstrGOODSPACK = tempmodel.WmsIn7.ToString().Trim().Equals("null") ? "" : tempmodel.WmsIn7.ToString().Trim();
                // Blank, "0" and "0.0000" go straight to zero; any other text must parse as a
                // decimal. The stock columns start equal to the entered amounts.
                if (tempstrGOODSPACK.Trim() == "" || tempstrGOODSPACK.Trim() == "0" || tempstrGOODSPACK.Trim() == "0.0000")
                {
                    tempWmsInEntity.GOODSPACK = 0;
                    tempWmsInEntity.GOODSPACKSTOCK = 0;
                }
                else
                {
                    tempWmsInEntity.GOODSPACK = Decimal.Parse(tempstrGOODSPACK);
                    tempWmsInEntity.GOODSPACKSTOCK = Decimal.Parse(tempstrGOODSPACK);
                }
                string tempstrGOODSRKSL = tempmodel.WmsIn8.ToString().Trim().Equals("null") ? "" : tempmodel.WmsIn8.ToString().Trim();
                if (tempstrGOODSRKSL.Trim() == "" || tempstrGOODSRKSL.Trim() == "0" || tempstrGOODSRKSL.Trim() == "0.0000")
                {
                    tempWmsInEntity.GOODSRKSL = 0;
                    tempWmsInEntity.GOODSSTOCK = 0;
                }
                else
                {
                    tempWmsInEntity.GOODSRKSL = Decimal.Parse(tempstrGOODSRKSL);
                    tempWmsInEntity.GOODSSTOCK = Decimal.Parse(tempstrGOODSRKSL);
                }
                string tempstrARFEE = tempmodel.WmsIn9.ToString().Trim().Equals("null") ? "" : tempmodel.WmsIn9.ToString().Trim();
                if (tempstrARFEE.Trim() == "" || tempstrARFEE.Trim() == "0" || tempstrARFEE.Trim() == "0.00")
                {
                    tempWmsInEntity.ARFEE = 0;
                }
                else
                {
                    // Fees are rounded to two decimals by formatting with F2 and parsing the
                    // result back, for example "12.3456" gives "12.35" and then 12.35.
                    tempWmsInEntity.ARFEE = Decimal.Parse(Decimal.Parse(tempstrARFEE.Trim()).ToString("F2"));
                }
                string tempstrAPFEE = tempmodel.WmsIn10.ToString().Trim().Equals("null") ? "" : tempmodel.WmsIn10.ToString().Trim();
                if (tempstrAPFEE.Trim() == "" || tempstrAPFEE.Trim() == "0" || tempstrAPFEE.Trim() == "0.00")
                {
                    tempWmsInEntity.APFEE = 0;
                }
                else
                {
                    tempWmsInEntity.APFEE = Decimal.Parse(Decimal.Parse(tempstrAPFEE.Trim()).ToString("F2"));
                }
                string tempstrREMARK = tempmodel.WmsIn11.ToString().Trim().ToLower().Equals("null") ? "" : tempmodel.WmsIn11.ToString().Trim();
                tempWmsInEntity.REMARK = tempstrREMARK;
                tempWmsInEntity.CREATEUSER = strUserID;
                tempWmsInEntity.MODIFIEDUSER = strUserID;
                // The detail row links to the header through ASSOCIATEDNO, so hdGID must already
                // hold the header's GID. On a new order that is the one generated in
                // SaveRecvPriteVikInfo.
                tempWmsInEntity.ASSOCIATEDNO = hdGID.Value.Trim();
                // These are the same name-to-code lookups as in the update path, run once per
                // inserted row.
                string tempCLIENTCODE = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 isnull(CODENAME,'') as CODENAME from info_client where SHORTNAME='" + SqlSafe(hd_comboCUSTOMERNAME.Value.Trim()) + "'");
                tempWmsInEntity.CLIENTCODE = tempCLIENTCODE;
                tempWmsInEntity.CLIENTNAME = hd_comboCUSTOMERNAME.Value.Trim();
                tempWmsInEntity.CLIENTCODEOLD = tempCLIENTCODE;
                tempWmsInEntity.CLIENTNAMEOLD = hd_comboCUSTOMERNAME.Value.Trim();
                string tempSTORAGECODE = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 isnull(CODENAME,'') as CODENAME from info_client where SHORTNAME='" + SqlSafe(tempstrSTORAGENAME.Trim()) + "'");
                tempWmsInEntity.STORAGECODE = tempSTORAGECODE;
                string tempAREACODE = T_ALL_DA.GetStrSQL("AREACODE", "select top 1 isnull(AREACODE,'') as AREACODE from wms_storage_area where STORAGENAME='" + SqlSafe(tempstrSTORAGENAME.Trim()) + "' and AREANAME='" + SqlSafe(tempstrAREANAME.Trim()) + "'");
                tempWmsInEntity.AREACODE = tempAREACODE;
                string tempGOODSCODE = T_ALL_DA.GetStrSQL("GOODCODE", "select top 1 isnull(GOODCODE,'') as GOODCODE from code_goods where GOODNAME='" + SqlSafe(tempstrGOODSNAME.Trim()) + "'");
                tempWmsInEntity.GOODSCODE = tempGOODSCODE;
                tempWmsInEntity.BLNO = "";
                tempWmsInEntity.CONTRACTNO = "";
                tempWmsInEntity.CNTRNO = "";
                tempWmsInEntity.SEALNO = "";
                // BSNO takes the order number from the text box. If the number was generated
                // during this save, the box already holds the generated number.
                tempWmsInEntity.BSNO = tbWMSNO.Text.Trim();
                tempWmsInEntity.GOODSTYPE = "";
                tempWmsInEntity.GOODSSTANDARD = "";
                tempWmsInEntity.FREESTORAGEPERIOD = 0;
                tempWmsInEntity.GOODSKGS = 0;
                tempWmsInEntity.KINDPKGS = "";
                tempWmsInEntity.ISLOCK = false;
                tempWmsInEntity.LOCKUSER = "";
                tempWmsInEntity.ISDELETE = false;
                tempWmsInEntity.DELETEUSER = "";
                tempWmsInEntity.CTNALL = "";
                tempWmsInEntity.GOODSTHICKNESS = 0;
                tempWmsInEntity.GOODSWIDTH = 0;
                tempWmsInEntity.GOODSLENGTH = 0;
                tempWmsInEntity.GOODSSLICE = 0;
                tempWmsInEntity.GOODSGRADE = "";
                tempWmsInEntity.STACKLOCATION = "";
                tempWmsInEntity.ISCHANGE = false;
                tempWmsInEntity.CORPID = strCompanyID;
                // GetID reads any existing wms_in row with this GID. A result whose GID is null
                // means no such row, and only then is the row inserted.
                WmsInEntity = WmsInDA.GetID(tempWmsInEntity.GID);
                if (WmsInEntity.GID == null)
                {
                    int result = WmsInDA.InserInfo(tempWmsInEntity);
                    if (result == 1)
                    {
                    }
                }
                else
                {
                    // Rows whose GID already exists are skipped, and their GIDs are collected as a
                    // comma-terminated list such as "A,B,".
                    repeatGID = repeatGID + tempWmsInEntity.GID + ",";
                }
            }
            // This is registered once, after the loop, and only when the method runs, that is when
            // unmatched rows exist; a save that only updates rows does not register it. The key
            // "key3" is shared with the duplicate-number alert, but that path returns before this
            // method is called. Both values are JavaScript-encoded because they sit inside quoted
            // literals.
            Page.ClientScript.RegisterStartupScript(GetType(), "key3", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(hdGID.Value.Trim()) + "','" + HttpUtility.JavaScriptStringEncode(hdHandle.Value.Trim()) + "');</script>");
        }
        /// <summary>
        /// 得到客户端传过来的值
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        public CalbeRo.Models.JsonWmsInGroupEntity GetPostEntity(string tempValue)
        {
            // JsonHelper parses the text into an object, and the cast then requires a
            // JsonWmsInGroupEntity: any other type throws InvalidCastException. A null result
            // passes through, and SaveRecvPriteVikInfo treats it as nothing to save.
            CalbeRo.Models.JsonWmsInGroupEntity tempEntity = (CalbeRo.Models.JsonWmsInGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            return tempEntity;
        }

        //GID的产生规则     
        protected string getWMSNO()
        {
            // The default Guid text has 36 characters including four hyphens. Removing the hyphens
            // leaves 32 hex digits, so each GID is "WmsZ" plus 32 hex characters, 36 in all.
            string guid = System.Guid.NewGuid().ToString();
            guid = guid.Replace("-", "");
            guid = "WmsZ" + guid;
            return guid;
        }
        /// <summary>
        /// This reads the same code_rule row as getCodeRule (matched by name, RULETYPE 3). When the
        /// rule is in use and the field is WMSNO, tbWMSNO stays editable only if ISALLOWEDITS is
        /// set. Bit columns print as "True" or "False", hence the text comparison. getCodeRule
        /// calls this, so it runs only when a number is being generated.
        /// </summary>
        protected void getCodeRuleEnabled(string strRULENAME, string strfield)
        {
            DataSet RULEds = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + SqlSafe(strRULENAME.Trim()) + "' and RULETYPE=3");
            if (RULEds != null)
            {
                if (RULEds.Tables[0].Rows.Count > 0)
                {
                    if (RULEds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        if (strfield == "WMSNO")
                        {
                            if (RULEds.Tables[0].Rows[0]["ISALLOWEDITS"].ToString().Trim().Equals("True"))
                            {
                                //允许修改手动输入编号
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
        //除去已经作废的编号
        /// <summary>
        /// 得到编码
        /// </summary>
        /// <param name="strfield">得到编码值</param>
        /// <returns></returns>
        protected string getCodeRule(string strRULENAME, string strfield)
        {
            // The number is built as BANKSHEAD + RULECONTENT (with placeholders filled) + a date
            // part + a zero-padded counter. An empty string comes back when no rule matches, when
            // the rule is not in use, or when a business-date rule meets an empty date box.
            string TempSTART = "";
            string rulecontent = "";
            string strcompanyname = "";
            string strdeptname = "";
            string temp = "";
            string tempstr = "";
            int tempnolen = 0;
            int tempstrno = 0;
            string tempglideno = "";
            // Only the first row returned for this name and RULETYPE 3 is used.
            DataSet RULEds = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + SqlSafe(strRULENAME.Trim()) + "' and RULETYPE=3");
            if (RULEds != null)
            {
                if (RULEds.Tables[0].Rows.Count > 0)
                {
                    if (RULEds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        getCodeRuleEnabled(strRULENAME, strfield);
                        // RULEDATE selects where the date part comes from: the date box or the
                        // database server's clock. Any other RULEDATE value leaves the date part
                        // empty.
                        if (RULEds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (tbWMSDATE.Text.Trim() == "")
                            {
                                return "";
                            }
                            DateTime bussdate = System.Convert.ToDateTime(tbWMSDATE.Text.Trim());
                            // ISCLEAREDINEARLY adds the month after the year, giving yyyyMM or
                            // yyMM; otherwise the year stands alone as yyyy or yy. RULEYEAR is
                            // compared with the numeric values of the RuleYear enum, and a value
                            // matching neither leaves the date part empty.
                            if (RULEds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (RULEds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == ((int)CalbeRo.Models.CODEEnumHelper.RuleYear.Year_Four).ToString())
                                {
                                    TempSTART = bussdate.ToString("yyyy") + bussdate.ToString("MM");
                                }
                                else if (RULEds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == ((int)CalbeRo.Models.CODEEnumHelper.RuleYear.Year_Two).ToString())
                                {
                                    TempSTART = bussdate.ToString("yy") + bussdate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (RULEds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == ((int)CalbeRo.Models.CODEEnumHelper.RuleYear.Year_Four).ToString())
                                {
                                    TempSTART = bussdate.ToString("yyyy");
                                }
                                else if (RULEds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == ((int)CalbeRo.Models.CODEEnumHelper.RuleYear.Year_Two).ToString())
                                {
                                    TempSTART = bussdate.ToString("yy");
                                }
                            }
                        }
                        else if (RULEds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // The current date is read from the database server, not from the web
                            // server.
                            DateTime systemdate = System.Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (RULEds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (RULEds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == ((int)CalbeRo.Models.CODEEnumHelper.RuleYear.Year_Four).ToString())
                                {
                                    TempSTART = systemdate.ToString("yyyy") + systemdate.ToString("MM");
                                }
                                else if (RULEds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == ((int)CalbeRo.Models.CODEEnumHelper.RuleYear.Year_Two).ToString())
                                {
                                    TempSTART = systemdate.ToString("yy") + systemdate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (RULEds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == ((int)CalbeRo.Models.CODEEnumHelper.RuleYear.Year_Four).ToString())
                                {
                                    TempSTART = systemdate.ToString("yyyy");
                                }
                                else if (RULEds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == ((int)CalbeRo.Models.CODEEnumHelper.RuleYear.Year_Two).ToString())
                                {
                                    TempSTART = systemdate.ToString("yy");
                                }
                            }
                        }
                        //定义编号的公司和部分(非用递推的部分就是不用递推的效果一样)，可以选择用不用
                        if (RULEds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            // The company code and department number both come from the first
                            // company linked to the user in user_company. When their flags are
                            // off, the placeholders are filled with empty strings.
                            strcompanyname = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + SqlSafe(hdUserID.Value.Trim()) + "')");
                        }
                        if (RULEds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            strdeptname = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + SqlSafe(hdUserID.Value.Trim()) + "')");
                        }
                
                        rulecontent = RULEds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        // The 《COMPANY》 and 《DEPT》 markers in RULECONTENT are replaced; rule text
                        // without them is kept unchanged.
                        rulecontent = rulecontent.Replace("《COMPANY》", strcompanyname);
                        rulecontent = rulecontent.Replace("《DEPT》", strdeptname);
                        // An empty RULENOLENGTH means a length of 0, so the counter gets no
                        // padding.
                        if (RULEds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            tempnolen = 0;
                        }
                        else
                        {
                            tempnolen = int.Parse(RULEds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }
                        tempglideno = rulecontent + TempSTART;
                        // The company's BANKSHEAD goes in front of everything else, making the
                        // prefix BANKSHEAD + RULECONTENT + date part.
                        string BANKSHEAD = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + SqlSafe(strCompanyID.Trim()) + "'");
                        tempglideno = BANKSHEAD + tempglideno;
                        // strfield is inserted unquoted as a column name of wms, so callers pass a
                        // column such as WMSNO. The latest number with this prefix among rows with
                        // ISDELETE=0 is found by a descending text sort, and the fixed-width
                        // padding is what makes text order follow counter order.
                        temp = T_ALL_DA.GetStrSQL(strfield, "select top 1 " + strfield + " from [wms] where " + strfield + " like '" + SqlSafe(tempglideno.Trim()) + "%' and ISDELETE=0 order by " + strfield + " DESC");
                        if (temp == "")
                        {
                            // When no number with this prefix exists yet, the counter starts at 1.
                            temp = "1";
                        }
                        else
                        {
                            // The counter is what remains once the prefix is removed, and it must
                            // be all digits, or int.Parse throws FormatException. Example: with
                            // prefix "BINX" and latest "BINX0041", "0041" becomes 41 and then 42.
                            temp = temp.Replace(tempglideno.Trim(), "");
                            tempstrno = int.Parse(temp.Trim());
                            tempstrno = tempstrno + 1;
                            temp = tempstrno.ToString();
                        }
                        //计算初末尾的长度是否相同，len代表总长度，为了生成尾号的长度一致
                        for (int i = tempnolen - temp.Length; i > 0; --i)
                        {
                            // Zeros are added on the left up to RULENOLENGTH. Example: length 4
                            // turns "42" into "0042", giving "BINX0042", and the first number "1"
                            // into "0001". A counter already longer than the length is left as it
                            // is.
                            temp = "0" + temp;
                        }
                        tempglideno = tempglideno + temp;
                        return tempglideno;
                    }
                }
            }
            // Reached when no rule row matches or the rule is not in use. The caller then stores
            // an empty number and the box stays empty.
            return "";
        }
    }
}
