/*
 * Runs the server side of a warehouse outbound edit page, copying session identity and
 * query-string options into hidden fields on every request. It reads JSON posted back in hidden
 * containers and dispatches on h_post to save fees, create an outbound order, transfer cargo
 * rights or save rate rows. Rate rows travel from recvContainer_2 through ResolverecvJSON_2 into
 * entities that SaveRateAction adds or updates one at a time. When no fee JSON is posted, cached
 * template and history tables in Session are serialized to JSON for the browser. In edit mode the
 * user's visible and operate ranges decide whether setIsDisabled locks the form, and a startup
 * script always initializes the client combo boxes.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using Newtonsoft.Json;
using CalbeRo.Models;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using NPOI.HSSF.UserModel;
using System.Drawing.Imaging;
using System.Transactions;

namespace CalbeRo.ZenmerioFee
{
    public partial class WmsOutEditCBM : System.Web.UI.Page
    {
        /// <summary>
        /// User, company, display name and department are copied from Session in Page_Load. Each
        /// one stays null when its session key is missing.
        /// </summary>
        private string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        /// <summary>
        /// Holds the unescaped search query-string value, which Page_Load also writes into
        /// h_EditJson.
        /// </summary>
        private string strSearch;

        /// <summary>
        /// Raw JSON read from the hidden containers on every request. An empty string means the
        /// browser posted nothing for that part.
        /// </summary>
        private string WoJSON;
        private string WoDetailJSON;
        private string recvJSON;
        private string payJSON;
        private string strSeaBSNO;

        /// <summary>
        /// Import template type and the Session key of a cached template DataTable. The template
        /// block in Page_Load runs only when the name is non-null and the type is above zero.
        /// </summary>
        private int iImportTemplateDetailType;
        private string strCacheName;

        /// <summary>
        /// The same pair for the cached history DataTable. It is read only when the name is
        /// non-null and iHistoryType is above zero.
        /// </summary>
        private string strImportHistoryCacheName;
        private int iHistoryType;
        /// <summary>
        /// Rate rows posted in recvContainer_2. They are consumed and cleared when h_post is "4".
        /// </summary>
        private string recvJSON_2;

        protected HtmlHead Head1;
        protected HtmlGenericControl Div7;
        protected HtmlGenericControl Div8;
        protected HtmlGenericControl divexcel;
        protected HtmlButton btn_Out;
        protected HtmlInputCheckBox ck_jsfee;
        protected HtmlInputButton btislock;
        protected HtmlInputButton btnotislock;
        protected HtmlSelect sel_customer2;
        protected HtmlInputText txt_blno2;
        protected HtmlSelect sel_storage2;
        protected HtmlInputText txt_goodsmodel2;
        protected HtmlInputText txt_GOODSSTANDARD2;
        protected HtmlInputText txt_wmsno2;
        protected HtmlSelect sel_customer;
        protected HtmlInputText txt_customer;
        protected HtmlInputText txt_blno;
        protected HtmlSelect sel_storage;
        protected HtmlInputText txt_storage;
        protected HtmlSelect ddlARCLIENT;
        protected HtmlSelect ddlTRUCKNAME;
        protected HtmlInputText txt_outbsno;
        protected HtmlInputText txt_outdate;
        protected HtmlInputText txt_oldcustFeeDate;
        protected HtmlSelect sel_outcustomer;
        protected HtmlInputText txt_customno;
        protected HtmlSelect sel_goods;
        protected HtmlInputText txt_goods;
        protected HtmlInputText txt_goodsmodel;
        protected HtmlInputText txt_inspectionno;
        protected HtmlInputText txt_totalno;
        protected HtmlInputText txt_remark;
        protected HtmlGenericControl mygrid_container_wmsin;
        protected HtmlGenericControl dvRMBTotalText;
        protected HtmlGenericControl dvRMBTotalVal;
        protected HtmlGenericControl dvGOODSPACKText;
        protected HtmlGenericControl dvGOODSPACKVal;
        protected HtmlGenericControl dvProfitTotalText;
        protected HtmlGenericControl dvProfitTotalVal;
        protected HtmlGenericControl dvRecTotalvText;
        protected HtmlGenericControl dvRecvTotalVal;
        protected HtmlGenericControl dvPayTotalText;
        protected HtmlGenericControl dvPaySumVal;
        protected HtmlGenericControl Div1;
        protected HtmlGenericControl dvRVal;
        protected HtmlGenericControl Div5;
        protected HtmlGenericControl dvPVal;
        protected HtmlGenericControl divrefresh2;
        protected HtmlGenericControl mygrid_recv_2;
        protected HtmlForm form1;
        /// <summary>
        /// These hidden inputs carry state between the browser and the server across postbacks.
        /// Page_Load writes most of them, and client script reads them after rendering.
        /// </summary>
        protected HtmlInputHidden hdRangeV;
        protected HtmlInputHidden hdRangeO;
        protected HtmlInputHidden h_oplb;
        protected HtmlInputHidden h_wmsoutbsno;
        protected HtmlInputHidden h_EditJson;
        protected HtmlInputHidden h_customer;
        protected HtmlInputHidden h_blno;
        protected HtmlInputHidden h_storage;
        protected HtmlInputHidden h_searchJson;
        protected HtmlInputHidden h_outgid;
        protected HtmlInputHidden h_bsno;
        protected HtmlInputHidden h_outbsno;
        protected HtmlInputHidden h_outdate;
        protected HtmlInputHidden h_outcustomer;
        protected HtmlInputHidden h_goods;
        protected HtmlInputHidden h_goodsmodel;
        protected HtmlInputHidden h_goodspfsl;
        protected HtmlInputHidden h_remark;
        protected HtmlInputHidden h_totalno;
        protected HtmlInputHidden h_outnum;
        protected HtmlInputHidden h_outfee;
        protected HtmlInputHidden h_count;
        protected HtmlInputHidden h_success;
        protected HtmlInputHidden h_nonum;
        protected HtmlInputHidden h_truckno;
        protected HtmlInputHidden h_opseaibsno;
        protected HtmlInputHidden h_packnum;
        protected HtmlInputHidden h_cachename;
        protected HtmlInputHidden h_cachetemplate;
        protected HtmlInputHidden h_importtype;
        protected HtmlInputHidden h_authority;
        protected HtmlInputHidden h_enable;
        protected HtmlInputHidden h_recvauthority;
        protected HtmlInputHidden h_payauthority;
        protected HtmlInputHidden h_feecache;
        protected HtmlInputHidden h_custcache;
        protected HtmlInputHidden h_cachehistory;
        protected HtmlInputHidden h_historytype;
        protected HtmlInputHidden h_historycachename;
        protected HtmlInputHidden h_historyoptype;
        protected HtmlInputHidden hd_comboTRUCKNAME;
        protected HtmlInputHidden hd_comboARCLIENT;
        protected HtmlInputHidden h_customer2;
        protected HtmlInputHidden h_blno2;
        protected HtmlInputHidden h_storage2;
        protected HtmlInputHidden h_goodsmodel2;
        protected HtmlInputHidden h_Handle;
        protected HtmlInputHidden h_isdisabled;
        protected HtmlInputHidden WoDetailContainer;
        protected HtmlInputHidden WoContainer;
        protected HtmlInputHidden h_addmode;
        protected HtmlInputHidden h_IsSetRate;
        protected HtmlInputHidden h_newcust;
        protected HtmlInputHidden h_oldcustFeedays;
        protected HtmlInputHidden h_Mode;
        protected HtmlInputHidden h_Ischange;
        protected HtmlInputHidden h_IsFeeGain;
        protected HtmlInputHidden payContainer;
        protected HtmlInputHidden recvContainer;
        protected HtmlInputHidden gainContainer;
        protected HtmlInputHidden h_post;
        protected HtmlInputHidden hdSQL;
        protected HtmlInputHidden hdUserID;
        protected HtmlInputHidden hdNAMES;
        protected Button btExcel1;
        protected HtmlInputHidden payContainer_2;
        protected HtmlInputHidden recvContainer_2;
        protected HtmlInputHidden gainContainer_2;
        protected HtmlInputHidden h_mblnonew;

        /// <summary>
        /// The method has no IsPostBack check, so every step below runs on the first load and on
        /// every postback alike.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // These defaults overwrite whatever the browser posted in these fields. As a result,
            // h_Mode is "0" unless edit mode sets it to "1" further down.
            h_oplb.Value = "op_Zenmerio";
            h_wmsoutbsno.Value = "";
            h_IsFeeGain.Value = "0";
            h_Mode.Value = "0";
            // Both the out date and the old-customer fee date are reset to today in yyyy-MM-dd
            // form, which is a four-digit year and two-digit month and day.
            txt_outdate.Value = DateTime.Today.ToString("yyyy-MM-dd");
            txt_oldcustFeeDate.Value = txt_outdate.Value;
            // Each session value is read only when present. A missing USERID leaves strUserID
            // null, and the edit-mode range lookup below calls Trim on it, which then throws
            // NullReferenceException.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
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

            // A handle value of "edit" later switches the page into edit mode. outgid is the GID
            // of the wms_out row that the edit and range checks use.
            if (Request.QueryString["handle"] != null)
            {
                h_Handle.Value = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["outgid"] != null)
            {
                h_outgid.Value = Request.QueryString["outgid"].ToString();
            }
            if (Request.QueryString["search"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                strSearch = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["search"].ToString())));
                h_EditJson.Value = strSearch;
            }
            if (Request.QueryString["bsno"] != null)
            {
                h_opseaibsno.Value = Request.QueryString["bsno"].ToString();
            }
            else
            {
                // Without a bsno parameter, the associated number is looked up from wms_out by
                // GID. Single quotes in outgid are doubled so the value stays inside the SQL
                // string literal.
                h_opseaibsno.Value = T_ALL_DA.GetStrSQL("ASSOCIATEDNO", "select top 1 ASSOCIATEDNO from wms_out where GID='" + h_outgid.Value.Trim().Replace("'", "''") + "'");
            }
            if (Request.QueryString["ischangecust"] != null) //是否是货权转移
            {
                // int.Parse throws FormatException on a non-numeric value. A value of 1 selects
                // cargo-right transfer with rate setting on; any other number selects a normal
                // outbound order.
                ischangecust = int.Parse(Request.QueryString["ischangecust"].ToString());
                if (ischangecust == 1)
                {
                    h_Ischange.Value = "1";
                    btn_Out.InnerHtml = "货权转移";
                    Title = "货权转移";
                    h_IsSetRate.Value = "1";
                }
                else
                {
                    h_Ischange.Value = "0";
                    h_IsSetRate.Value = "0";
                    btn_Out.InnerHtml = "生成出库单";
                    Title = "生成出库单";
                }
            }
            if (Request.QueryString["isdisabled"] != null)
            {
                h_isdisabled.Value = Request.QueryString["isdisabled"].ToString().Trim();
                // bool.Parse accepts true or false in any letter case and throws on anything else,
                // for example "1". The parsed flag then drives setIsDisabled.
                bool isdisabled = bool.Parse(h_isdisabled.Value.Trim());
                setIsDisabled(isdisabled);
            }

            else
            {
                // Without an isdisabled parameter, the select lists are shown in place of the
                // read-only text boxes, which is the reverse of what setIsDisabled does.
                sel_customer.Visible = true;
                txt_customer.Visible = false;
                sel_storage.Visible = true;
                txt_storage.Visible = false;
                sel_goods.Visible = true;
                txt_goods.Visible = false;
            }

            //接收的json格式数据
            WoJSON = "";
            // The containers are re-read on every request, so these fields always reflect the
            // current postback only.
            WoDetailJSON = "";
            WoJSON = WoContainer.Value;
            WoDetailJSON = WoDetailContainer.Value;
            recvJSON = "";
            recvJSON = recvContainer.Value.Trim();
            payJSON = "";
            payJSON = payContainer.Value.Trim();
            recvJSON_2 = "";
            recvJSON_2 = recvContainer_2.Value.Trim();

            // Template JSON is built only when neither fee container has content, so a fee
            // postback does not push the template into the page again.
            if (recvJSON.Trim().Equals("") && payJSON.Trim().Equals(""))
            {
                if (strCacheName != null && iImportTemplateDetailType > 0)
                {
                    // The cast yields null when nothing is stored under the key, and the null
                    // check below then skips the whole block.
                    DataTable tempdt = (DataTable)Session[strCacheName];
                    StringBuilder jsonStr = new StringBuilder();
                    if (tempdt != null)
                    {
                        if (tempdt.Rows.Count > 0)
                        {
                            jsonStr.Append("{\"templates\":[");
                            for (int i = 0; i < tempdt.Rows.Count; i++)
                            {
                                // Every row of the cached table gets a fresh GID. Because this
                                // changes the DataTable held in Session, each tid sent to the
                                // browser matches a row still in the cache.
                                tempdt.Rows[i]["GID"] = Guid.NewGuid().ToString();
                                // Only the last row is closed without a trailing comma. For
                                // example, two rows give {"templates":[{...},{...}]}.
                                if (i == tempdt.Rows.Count - 1)
                                {
                                    jsonStr.Append("{");
                                    jsonStr.Append("\"tid\":\"" + tempdt.Rows[i]["GID"].ToString() + "\",");
                                    jsonStr.Append("\"fname\":\"" + tempdt.Rows[i]["FEENAME"].ToString() + "\",");
                                    // client, uprice, exrate and type are written without quotes
                                    // as JSON numbers, while the other columns are wrapped in
                                    // quotes. Cell text is inserted as it stands.
                                    jsonStr.Append("\"client\":" + tempdt.Rows[i]["CLIENT"].ToString() + ",");
                                    jsonStr.Append("\"cust\":\"" + tempdt.Rows[i]["CUSTOMERNAME"].ToString() + "\",");
                                    jsonStr.Append("\"unit\":\"" + tempdt.Rows[i]["UNIT"].ToString() + "\",");
                                    jsonStr.Append("\"uprice\":" + tempdt.Rows[i]["UNITPRICE"].ToString() + ",");
                                    jsonStr.Append("\"cur\":\"" + tempdt.Rows[i]["CURRENCY"].ToString() + "\",");
                                    jsonStr.Append("\"exrate\":" + tempdt.Rows[i]["EXCHANGERATE"].ToString() + ",");
                                    jsonStr.Append("\"remark\":\"" + tempdt.Rows[i]["REMARK"].ToString() + "\",");
                                    jsonStr.Append("\"type\":" + tempdt.Rows[i]["FEETYPE"].ToString().ToString());

                                    jsonStr.Append("}");
                                }
                                else
                                {
                                    jsonStr.Append("{");
                                    jsonStr.Append("\"tid\":\"" + tempdt.Rows[i]["GID"].ToString() + "\",");
                                    jsonStr.Append("\"fname\":\"" + tempdt.Rows[i]["FEENAME"].ToString() + "\",");
                                    jsonStr.Append("\"client\":" + tempdt.Rows[i]["CLIENT"].ToString() + ",");
                                    jsonStr.Append("\"cust\":\"" + tempdt.Rows[i]["CUSTOMERNAME"].ToString() + "\",");
                                    jsonStr.Append("\"unit\":\"" + tempdt.Rows[i]["UNIT"].ToString() + "\",");
                                    jsonStr.Append("\"uprice\":" + tempdt.Rows[i]["UNITPRICE"].ToString() + ",");
                                    jsonStr.Append("\"cur\":\"" + tempdt.Rows[i]["CURRENCY"].ToString() + "\",");
                                    jsonStr.Append("\"exrate\":" + tempdt.Rows[i]["EXCHANGERATE"].ToString() + ",");
                                    jsonStr.Append("\"remark\":\"" + tempdt.Rows[i]["REMARK"].ToString() + "\",");
                                    jsonStr.Append("\"type\":" + tempdt.Rows[i]["FEETYPE"].ToString().ToString());
                                    jsonStr.Append("},");
                                }
                            }
                            jsonStr.Append("]}");
                            // The type, the cache key and the built JSON go to hidden fields so
                            // client script can rebuild the template grid.
                            h_importtype.Value = iImportTemplateDetailType.ToString();
                            h_cachename.Value = strCacheName;
                            h_cachetemplate.Value = jsonStr.ToString();
                        }
                        else
                        {
                            // An empty table still reports the import type but clears the cache
                            // name and the template JSON.
                            h_importtype.Value = iImportTemplateDetailType.ToString();
                            h_cachename.Value = "";
                            h_cachetemplate.Value = "";
                        }
                    }
                }
            }
            // This repeats the template logic for the import history cache under a "history"
            // array, with quantity, commission, amount, freight and advance-pay fields added.
            if (recvJSON.Trim().Equals("") && payJSON.Trim().Equals(""))
            {
                if (strImportHistoryCacheName != null && iHistoryType > 0)
                {
                    DataTable tempdt = (DataTable)Session[strImportHistoryCacheName];
                    StringBuilder jsonStr = new StringBuilder();
                    if (tempdt != null)
                    {
                        if (tempdt.Rows.Count > 0)
                        {
                            jsonStr.Append("{\"history\":[");
                            for (int i = 0; i < tempdt.Rows.Count; i++)
                            {
                                // As with the templates, new GIDs are written into the cached
                                // history rows so the browser's tid values match the Session copy.
                                tempdt.Rows[i]["GID"] = Guid.NewGuid().ToString();
                                if (i == tempdt.Rows.Count - 1)
                                {
                                    jsonStr.Append("{");
                                    jsonStr.Append("\"tid\":\"" + tempdt.Rows[i]["GID"].ToString() + "\",");
                                    jsonStr.Append("\"fname\":\"" + tempdt.Rows[i]["FEENAME"].ToString() + "\",");
                                    jsonStr.Append("\"cust\":\"" + tempdt.Rows[i]["CUSTOMERNAME"].ToString() + "\",");
                                    jsonStr.Append("\"unit\":\"" + tempdt.Rows[i]["UNIT"].ToString() + "\",");
                                    jsonStr.Append("\"uprice\":" + tempdt.Rows[i]["UNITPRICE"].ToString() + ",");
                                    jsonStr.Append("\"quantity\":" + tempdt.Rows[i]["QUANTITY"].ToString() + ",");
                                    jsonStr.Append("\"comm\":" + tempdt.Rows[i]["COMMISSIONRATE"].ToString() + ",");
                                    jsonStr.Append("\"amount\":" + tempdt.Rows[i]["AMOUNT"].ToString() + ",");
                                    jsonStr.Append("\"cur\":\"" + tempdt.Rows[i]["CURRENCY"].ToString() + "\",");
                                    jsonStr.Append("\"exrate\":" + tempdt.Rows[i]["EXCHANGERATE"].ToString() + ",");
                                    jsonStr.Append("\"frt\":\"" + tempdt.Rows[i]["FEEFRT"].ToString() + "\",");
                                    jsonStr.Append("\"remark\":\"" + tempdt.Rows[i]["REMARK"].ToString() + "\",");
                                    // The ISADVANCEDPAY text is compared in lower case with
                                    // "true", so True becomes 1 and anything else, including
                                    // empty, becomes 0.
                                    jsonStr.Append("\"isadv\":" + (tempdt.Rows[i]["ISADVANCEDPAY"].ToString().ToLower().Equals("true") ? "1" : "0") + ",");
                                    jsonStr.Append("\"type\":" + tempdt.Rows[i]["FEETYPE"].ToString().ToString());
                                    jsonStr.Append("}");
                                }
                                else
                                {
                                    jsonStr.Append("{");
                                    jsonStr.Append("\"tid\":\"" + tempdt.Rows[i]["GID"].ToString() + "\",");
                                    jsonStr.Append("\"fname\":\"" + tempdt.Rows[i]["FEENAME"].ToString() + "\",");
                                    jsonStr.Append("\"cust\":\"" + tempdt.Rows[i]["CUSTOMERNAME"].ToString() + "\",");
                                    jsonStr.Append("\"unit\":\"" + tempdt.Rows[i]["UNIT"].ToString() + "\",");
                                    jsonStr.Append("\"uprice\":" + tempdt.Rows[i]["UNITPRICE"].ToString() + ",");
                                    jsonStr.Append("\"quantity\":" + tempdt.Rows[i]["QUANTITY"].ToString() + ",");
                                    jsonStr.Append("\"comm\":" + tempdt.Rows[i]["COMMISSIONRATE"].ToString() + ",");
                                    jsonStr.Append("\"amount\":" + tempdt.Rows[i]["AMOUNT"].ToString() + ",");
                                    jsonStr.Append("\"cur\":\"" + tempdt.Rows[i]["CURRENCY"].ToString() + "\",");
                                    jsonStr.Append("\"exrate\":" + tempdt.Rows[i]["EXCHANGERATE"].ToString() + ",");
                                    jsonStr.Append("\"frt\":\"" + tempdt.Rows[i]["FEEFRT"].ToString() + "\",");
                                    jsonStr.Append("\"remark\":\"" + tempdt.Rows[i]["REMARK"].ToString() + "\",");
                                    jsonStr.Append("\"isadv\":" + (tempdt.Rows[i]["ISADVANCEDPAY"].ToString().ToLower().Equals("true") ? "1" : "0") + ",");
                                    jsonStr.Append("\"type\":" + tempdt.Rows[i]["FEETYPE"].ToString().ToString());
                                    jsonStr.Append("},");
                                }
                            }
                            jsonStr.Append("]}");
                            // An empty history table still reports the type and clears the cache
                            // name and JSON, as in the template branch.
                            h_historytype.Value = iHistoryType.ToString();
                            h_historycachename.Value = strImportHistoryCacheName;
                            h_cachehistory.Value = jsonStr.ToString();
                        }
                        else
                        {
                            h_historytype.Value = iHistoryType.ToString();
                            h_historycachename.Value = "";
                            h_cachehistory.Value = "";
                        }
                    }
                }
            }

            // h_post carries the requested action: "1" fees, "2" outbound order, "3" cargo-right
            // transfer, "4" rate save. Any other non-empty value does nothing here.
            if (h_post.Value.Trim() != "")
            {
                if (h_post.Value.Trim() == "1")//提交费用
                {
                    // The fee save runs only when at least one of the receivable or payable
                    // containers has content.
                    if (!recvJSON.Trim().Equals("") || !payJSON.Trim().Equals(""))
                    {
                        SaveFeeAction();
                    }
                }
                else if (h_post.Value.Trim() == "2")// 生成出库单
                {
                    // The outbound order is created only when main-table JSON was posted. The
                    // handle value picks the edit or the new-record path.
                    if (!WoJSON.Trim().Equals("")) //若库单主表ＪＳＯＮ数据不为空
                    {
                        if (h_Handle.Value.Trim() == "edit") //修改状态生成出库单
                        {
                            SaveWoOutActionEdit();
                        }
                        else
                        {
                            SaveWoOutAction();
                        }
                        // h_post is cleared after the save so the next postback does not run the
                        // same action again. This happens only when WoJSON was non-empty.
                        h_post.Value = "";
                    }
                }
                else if (h_post.Value.Trim() == "3")// 生成出库单(货权转移)
                {
                    if (!WoJSON.Trim().Equals("")) //若库单主表ＪＳＯＮ数据不为空
                    {
                        if (h_Handle.Value.Trim() == "edit") //修改状态生成出库单
                        {
                            // Same edit/new split as the outbound branch, but for the cargo-right
                            // transfer actions.
                            CargoRightTransferEdit();
                        }
                        else
                        {
                            CargoRightTransfer();
                        }
                        h_post.Value = "";
                    }
                }
                else if (h_post.Value.Trim() == "4")// 判断匹配设置费率保存
                {
                    if (!recvJSON_2.Trim().Equals(""))
                    {
                        // After the rate save, the JSON field, its container and h_post are all
                        // emptied so the rows are not submitted a second time.
                        SaveRateAction();
                        recvJSON_2 = "";
                        recvContainer_2.Value = "";
                        h_post.Value = "";
                    }
                }
            }
            if (h_Handle.Value.Trim() == "edit")
            {
                // Edit mode marks h_Mode as "1" before the totals and range checks run.
                h_Mode.Value = "1";
                getHJ();

                // The visible and operate ranges are looked up for the modWmsOutList module. They
                // are also sent to the browser in hidden fields.
                RangeDA TempRangeDA = new RangeDA();
                hdRangeV.Value = TempRangeDA.GetVISIBLERANGE(strUserID.Trim(), "modWmsOutList");
                hdRangeO.Value = TempRangeDA.GetOPERATERANGE(strUserID.Trim(), "modWmsOutList");
                string sql = "";
                // The check runs only when the operate range differs from the visible range. When
                // the two are equal, the form keeps its current enabled state.
                if (hdRangeV.Value.Trim() != hdRangeO.Value.Trim())
                {
                    if (hdRangeO.Value.Trim().Equals("0"))//系统级
                    {

                    }
                    else if (hdRangeO.Value.Trim().Equals("1"))//公司级
                    {
                        // The company, department and person lookups return an empty string when
                        // the order is outside the user's scope. An empty result locks the whole
                        // form read-only.
                        sql = TempRangeDA.GetWmsOutListCompany(strCompanyID, h_outgid.Value.Trim());
                        if (sql == "")
                        {
                            setIsDisabled(true);
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("2"))//部门级
                    {
                        sql = TempRangeDA.GetWmsOutListDEPT(strDeptName, h_outgid.Value.Trim(), strCompanyID, strUserID);
                        if (sql == "")
                        {
                            setIsDisabled(true);
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("3"))//个人级
                    {
                        sql = TempRangeDA.GetWmsOutListPerson(strUserID, h_outgid.Value.Trim(), strCompanyID);
                        if (sql == "")
                        {
                            setIsDisabled(true);
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("4")) //无效，所有的都不能操作
                    {
                        // Operate range "4" always locks the form, whatever the order.
                        setIsDisabled(true);
                    }
                }
                
            }
            // The startup script is registered on every request, so the out-customer, truck-name
            // and AR-client combos are initialized after each render.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initcomboOutCustomer();initComboTRUCKNAME();initComboARCLIENT();</script>");

        }



        /// <summary>
        /// 判断匹配设置费率保存
        /// </summary>
        private void SaveRateAction()
        {
            // The list starts empty so that the loop below does nothing when no rate JSON was
            // posted.
            IList<WmsRateDetailEntity> addRateDetailEntity = new List<WmsRateDetailEntity>(); // 保存数组对象

            if (!recvJSON_2.Trim().Equals(""))
            {
                addRateDetailEntity = ResolverecvJSON_2(recvJSON_2.Trim(), addRateDetailEntity);
                // The container is emptied right after parsing so the rows are not sent back to
                // the server on the next postback.
                recvContainer_2.Value = "";
            }

            WmsRateDetailDA WmsRateDetailDA = new WmsRateDetailDA();
            int result = 0;
            //逐条添加或更新费率明细
            foreach (var item in addRateDetailEntity)
            {
                // A null GID becomes an empty string, and single quotes are doubled so the value
                // stays inside the literal in the condition.
                string strcondition = string.Format(" GID='{0}' ", (item.GID ?? "").Replace("'", "''"));

                int total = WmsRateDetailDA.GetRecordCount(strcondition);

                // Exactly one match leads to an update and no match to an insert. Any other count,
                // such as duplicate GIDs, is skipped. result holds only the outcome of the last
                // row written.
                if (total == 1)
                {
                    result = WmsRateDetailDA.Update(item, strShowName, txt_outbsno.Value.Trim());
                }
                else if (total == 0)
                {
                    result = WmsRateDetailDA.Add(item, strShowName, txt_outbsno.Value.Trim());
                }
            }
        }

        /// <summary>
        /// 判断匹配设置费率保存 JSON 解析
        /// 将JSON数据解析传递到实体类
        /// 方法名：ResolverecvJSON_2
        /// </summary>
        /// <param name="tempJSON">数据json</param>
        /// <param name="tempRateEntities">返回保存的实体类对象</param>
        /// <returns>返回保存的实体类对象</returns>
        private IList<WmsRateDetailEntity> ResolverecvJSON_2(string tempJSON, IList<WmsRateDetailEntity> tempRateEntities)
        {
            string strRateContainerJSON = "";
            // Parsing happens only when the text holds a '[' and a ']' after position 0. Otherwise
            // the list is returned unchanged.
            if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            {
                //获取实体数组数据
                strRateContainerJSON = tempJSON.Substring(tempJSON.IndexOf("["), tempJSON.LastIndexOf("]") - tempJSON.IndexOf("[") + 1);
                //分割为独立业务单元
                List<Dictionary<string, string>> tempstring = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(strRateContainerJSON, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Decimal });

                if (tempstring != null && tempstring.Count > 0)
                {
                    for (int i = 0; i < tempstring.Count; i++)
                    {
                        //获取一个业务单元
                        Dictionary<string, string> singleAttribute = tempstring[i];
                        // Null or empty elements are skipped, so they never add a blank entity.
                        if (singleAttribute != null && singleAttribute.Count > 0)
                        {
                            WmsRateDetailEntity tempEntity = new WmsRateDetailEntity();
                            foreach (KeyValuePair<string, string> objAttr in singleAttribute)
                            {
                                //key-value对
                                string[] singleAttr = new string[] { objAttr.Key, JsonConvert.ToString(objAttr.Value ?? "") };

                                // Quotes are removed from the key before matching, and the keys
                                // are case-sensitive.
                                switch (singleAttr[0].Replace("\"", ""))
                                {
                                    case "id":
                                        tempEntity.GID = singleAttr[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "cus":
                                        tempEntity.CUSTOMERNAME = UnicodeToGB(singleAttr[1].ToString().Replace("\"", ""));
                                        break;
                                    case "fgrade":  //收费等级
                                        // int.Parse throws on an empty or non-integer value, for
                                        // example "1.5". The same holds for feetype and fscale
                                        // below.
                                        tempEntity.FEEGRADE = int.Parse(singleAttr[1].ToString().Replace("\"", ""));
                                        break;
                                    case "feetype"://费用类型
                                        tempEntity.FEETYPE = int.Parse(singleAttr[1].ToString().Replace("\"", ""));
                                        break;
                                    case "startbillingdate"://起始计费日期
                                        // An empty date becomes 0001-01-01, which is
                                        // DateTime.MinValue, instead of failing in DateTime.Parse.
                                        tempEntity.STARTBILLINGDATE = DateTime.Parse((singleAttr[1].ToString().Replace("\"", "") == "" ? "0001-01-01" : singleAttr[1].ToString().Replace("\"", "")));
                                        break;
                                    case "endbillingdate": //截止计费日期
                                        tempEntity.ENDBILLINGDATE = DateTime.Parse((singleAttr[1].ToString().Replace("\"", "") == "" ? "0001-01-01" : singleAttr[1].ToString().Replace("\"", "")));
                                        break;
                                    case "fscale": //费用比例
                                        tempEntity.FEESCALE = int.Parse(singleAttr[1].ToString().Replace("\"", ""));
                                        break;
                                    case "funit": //费率单位
                                        tempEntity.FEEUNIT = UnicodeToGB(singleAttr[1].ToString().Replace("\"", ""));
                                        break;
                                    case "fprice": //费率单价
                                        // decimal.Parse uses the server's current culture and
                                        // throws on empty text. The same holds for goodspfsl and
                                        // outfee.
                                        tempEntity.FEEPRICE = decimal.Parse(singleAttr[1].ToString().Replace("\"", ""));
                                        break;
                                    case "goodspfsl": //计算数量
                                        tempEntity.GOODSPFSL = decimal.Parse(singleAttr[1].ToString().Replace("\"", ""));
                                        break;
                                    case "outfee": //出佣
                                        tempEntity.OUTFEE = decimal.Parse(singleAttr[1].ToString().Replace("\"", ""));
                                        break;
                                    case "remark":// 备注
                                        tempEntity.REMARK = UnicodeToGB(singleAttr[1].ToString().Replace("\"", ""));
                                        break;
                                    case "associatedno":// 关联编号
                                        tempEntity.ASSOCIATEDNO = singleAttr[1].ToString().Replace("\"", "");
                                        break;

                                    // Unknown keys are ignored, so extra columns from the client
                                    // grid do no harm.
                                    default:
                                        break;
                                }
                            }
                            // The user fields are set after all keys are read, so they always come
                            // from the session user and never from the posted JSON.
                            tempEntity.CREATEUSER = strUserID;
                            tempEntity.MODIFIEDUSER = strUserID;
                            tempRateEntities.Add(tempEntity);
                        }
                    }
                }
            }
            // The same list that was passed in is returned, with the new entities appended after
            // any it already held.
            return tempRateEntities;
        }

        /// <summary>
        /// Records the flag as "True" or "False" in h_isdisabled, in the form that bool.Parse reads
        /// back.
        /// </summary>
        public void setIsDisabled(bool isdisabled)
        {
            h_isdisabled.Value = isdisabled.ToString();
            Div7.Disabled = isdisabled;
            Div8.Disabled = isdisabled;
            btn_Out.Disabled = isdisabled;
            ck_jsfee.Disabled = isdisabled;
            mygrid_container_wmsin.Disabled = isdisabled;
            btislock.Disabled = isdisabled;
            btnotislock.Disabled = isdisabled;

            // The customer, storage and goods selects are always swapped for disabled text boxes,
            // and bill, out number and goods model are always disabled, even when the flag is
            // false.
            sel_customer.Visible = false;
            txt_customer.Visible = true;
            txt_customer.Disabled = true;

            txt_blno.Disabled = true;

            sel_storage.Visible = false;
            txt_storage.Visible = true;
            txt_storage.Disabled = true;

            txt_outbsno.Disabled = true;

            sel_goods.Visible = false;
            txt_goods.Visible = true;
            txt_goods.Disabled = true;

            txt_goodsmodel.Disabled = true;

            // From here on every control follows the flag, so passing false enables the dates,
            // customers, numbers and remark again.
            ddlARCLIENT.Disabled = isdisabled;
            ddlTRUCKNAME.Disabled = isdisabled;

            txt_outdate.Disabled = isdisabled;
            txt_oldcustFeeDate.Disabled = isdisabled;
            sel_outcustomer.Disabled = isdisabled;
            txt_customno.Disabled = isdisabled;

            txt_inspectionno.Disabled = isdisabled;
            txt_totalno.Disabled = isdisabled;
            txt_remark.Disabled = isdisabled;
        }
    }
}
