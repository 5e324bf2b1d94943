/*
 * Drives the edit form for an outbound record and its receivable and payable fees. Page_Load reads
 * identity from session and switches from the query string, then acts on two hidden post codes.
 * The code in h_post_2 picks one of four actions and h_post can trigger a fee save, each working
 * on JSON the browser left in hidden containers. In edit mode it compares the user's visible and
 * operate ranges and locks the form when the record falls outside the operate scope. Cached
 * template or history rows in session are turned back into JSON for the client. Two export paths
 * run the SQL text held in hdSQL and send the result as a spreadsheet. The recvJSON and payJSON
 * fields are shared state: Page_Load fills them and SaveFeeAction reads only them, so they must be
 * set before that call.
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
using System.IO;

namespace CalbeRo.ZenmerioFee
{
    public partial class WmsOutEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Server-side handles for elements of the page markup. The hidden inputs among them carry
        /// mode flags, post codes and JSON between browser and server across postbacks.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl Div7;
        protected System.Web.UI.HtmlControls.HtmlGenericControl Div8;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divexcel;
        protected System.Web.UI.HtmlControls.HtmlButton btn_Out;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox ck_jsfee;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox cbISCOLLECTING;
        protected System.Web.UI.HtmlControls.HtmlInputButton btislock;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnotislock;
        protected System.Web.UI.HtmlControls.HtmlInputButton btOldCustFeeDate;
        protected System.Web.UI.HtmlControls.HtmlInputButton btUpdateGOODSOUTFEE;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_oldcustFeeDate1;
        protected System.Web.UI.HtmlControls.HtmlSelect sel_customer2;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_blno2;
        protected System.Web.UI.HtmlControls.HtmlSelect sel_storage2;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_goodsmodel2;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_customno2;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_bztchno2;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_outbsno;
        protected System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_customer;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_blno;
        protected System.Web.UI.HtmlControls.HtmlSelect sel_storage;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_storage;
        protected System.Web.UI.HtmlControls.HtmlSelect sel_goods;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_goods;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_goodsmodel;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_outdate;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_oldcustFeeDate;
        protected System.Web.UI.HtmlControls.HtmlSelect sel_outcustomer;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlARCLIENTWMSOUT;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlARCLIENT;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlTRUCKNAME;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_customno;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_inspectionno;
        protected System.Web.UI.HtmlControls.HtmlSelect sel_mblnonew;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_remark;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_bztchno;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_clientbsno;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_validdate;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_totalno;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_remark2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_wmsin;
        protected System.Web.UI.HtmlControls.HtmlGenericControl dvRMBTotalText;
        protected System.Web.UI.HtmlControls.HtmlGenericControl dvRMBTotalVal;
        protected System.Web.UI.HtmlControls.HtmlGenericControl dvGOODSPACKText;
        protected System.Web.UI.HtmlControls.HtmlGenericControl dvGOODSPACKVal;
        protected System.Web.UI.HtmlControls.HtmlGenericControl dvProfitTotalText;
        protected System.Web.UI.HtmlControls.HtmlGenericControl dvProfitTotalVal;
        protected System.Web.UI.HtmlControls.HtmlGenericControl dvRecTotalvText;
        protected System.Web.UI.HtmlControls.HtmlGenericControl dvRecvTotalVal;
        protected System.Web.UI.HtmlControls.HtmlGenericControl dvPayTotalText;
        protected System.Web.UI.HtmlControls.HtmlGenericControl dvPaySumVal;
        protected System.Web.UI.HtmlControls.HtmlGenericControl Div1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl dvRVal;
        protected System.Web.UI.HtmlControls.HtmlGenericControl Div5;
        protected System.Web.UI.HtmlControls.HtmlGenericControl dvPVal;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divrefresh2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl mygrid_recv_2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divchfee;
        protected System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_recv;
        protected System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_pay;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_post_2;
        protected System.Web.UI.HtmlControls.HtmlInputHidden WoContainer;
        protected System.Web.UI.HtmlControls.HtmlInputHidden payContainer_3;
        protected System.Web.UI.HtmlControls.HtmlInputHidden recvContainer_3;
        protected System.Web.UI.HtmlControls.HtmlInputHidden WoDetailContainer;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_Mode;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_Ischange;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_IsSetRate;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_mblnonew;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_newcust;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_outfee;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_outdate;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_outcustomer;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_goods;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_goodsmodel;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_goodspfsl;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_outnum;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_remark;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_storage;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_searchJson;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_truckno;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_packnum;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_customer2;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_blno2;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_storage2;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboTRUCKNAME;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboARCLIENT;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboARCLIENTWMSOUT;
        protected System.Web.UI.HtmlControls.HtmlInputHidden recvContainer_2;
        protected System.Web.UI.HtmlControls.HtmlInputHidden payContainer;
        protected System.Web.UI.HtmlControls.HtmlInputHidden recvContainer;
        protected System.Web.UI.HtmlControls.HtmlInputHidden gainContainer;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_post;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_bsno;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_cachename;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_cachetemplate;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_importtype;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_authority;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_enable;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_recvauthority;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_payauthority;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_feecache;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_custcache;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_cachehistory;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_historytype;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_historycachename;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_historyoptype;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_checked;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_oplb;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_wmsoutbsno;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSQL;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdNAMES;
        protected System.Web.UI.WebControls.Button btExcel1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_isdisabled;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_Handle;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_blno;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_outbsno;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_associatedno;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_opseaibsno;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_isOldCustFeeDate;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_isOldCustFeeDateEnter;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_islock;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_isUpdateSTARTBILLINGDATE;

        /// <summary>
        /// Filled from session in Page_Load; when a session key is missing, the matching field
        /// stays null rather than empty.
        /// </summary>
        private string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_outgid;
        private string strSearch;

        /// <summary>
        /// Outbound header and detail JSON, read from WoContainer and WoDetailContainer on every
        /// load. Only the header's emptiness decides whether post codes 2 and 3 act.
        /// </summary>
        private string WoJSON;
        private string WoDetailJSON;

        /// <summary>
        /// Fee JSON from recvContainer_3 and payContainer_3. It is used only when h_post_2 carries
        /// code 1.
        /// </summary>
        private string recvJSON_3 = "";
        private string payJSON_3 = "";

        /// <summary>
        /// Rating JSON for post code 4. It is cleared after SaveRateAction so the next postback
        /// starts empty.
        /// </summary>
        private string recvJSON_2 = "";

        /// <summary>
        /// The fee JSON that SaveFeeAction parses. Page_Load reloads these from recvContainer and
        /// payContainer after the h_post_2 dispatch, so values copied in for code 1 do not outlive
        /// that call.
        /// </summary>
        private string recvJSON = "";
        private string payJSON = "";

        /// <summary>
        /// Gate for template serialization in Page_Load. It runs only when this is above zero and
        /// strCacheName is non-null and names a session DataTable.
        /// </summary>
        private int iImportTemplateDetailType = 0;
        private string strCacheName;

        /// <summary>
        /// Same gate for history rows: iHistoryType must be above zero and the name must point at a
        /// session DataTable.
        /// </summary>
        private string strImportHistoryCacheName = "";
        private int iHistoryType = 0;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // These resets run on every request, postbacks included. The mode starts at 0 and is
            // raised to 1 further down only when the handle is edit.
            h_oplb.Value = "op_Zenmerio";
            h_wmsoutbsno.Value = "";
            h_Mode.Value = "0";

            // Page_Load runs after posted values are loaded, so this replaces any submitted out
            // date with today's date in yyyy-MM-dd form. The old-customer fee date then copies the
            // same text.
            txt_outdate.Value = System.DateTime.Today.ToString("yyyy-MM-dd");

            txt_oldcustFeeDate.Value = txt_outdate.Value;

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
                System.Text.UnicodeEncoding objGBEncoding = new System.Text.UnicodeEncoding();
                strSearch = objGBEncoding.GetString(objGBEncoding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString())));
            }

            // Without bsno, h_bsno takes the trimmed outgid, which is the key SaveFeeAction passes
            // to DoFee. With bsno present, h_bsno keeps whatever value the page posted.
            if (Request.QueryString["bsno"] != null)
            {
                h_opseaibsno.Value = Request.QueryString["bsno"].ToString();
            }
            else
            {
                h_opseaibsno.Value = "";
                h_bsno.Value = h_outgid.Value.Trim();
            }

            if (Request.QueryString["ischangecust"] != null)
            {
                // int.Parse throws FormatException on a non-numeric value. Only 1 selects the
                // transfer caption and title and sets h_IsSetRate to 1, so 0, 2 or any other
                // number gives the out-order caption. When the parameter is absent, the caption,
                // title and both flags keep their markup values.
                ischangecust = int.Parse(Request.QueryString["ischangecust"].ToString());
                if (ischangecust == 1)
                {
                    h_Ischange.Value = "1";
                    btn_Out.InnerHtml = "货权转移";
                    this.Title = "货权转移";
                    h_IsSetRate.Value = "1";
                }
                else
                {
                    h_Ischange.Value = "0";
                    h_IsSetRate.Value = "0";
                    btn_Out.InnerHtml = "生成出库单";
                    this.Title = "生成出库单";
                }
            }

            // The lock flag defaults to false and is read from the query only inside the
            // isdisabled branch, so islock on its own is ignored.
            h_islock.Value = "false";
            if (Request.QueryString["isdisabled"] != null)
            {
                h_isdisabled.Value = Request.QueryString["isdisabled"].ToString().Trim();
                bool command;
                // bool.Parse accepts true or false in any letter case and throws for anything
                // else, such as 1 or an empty string. The same rule applies to h_islock on the
                // next call.
                command = bool.Parse(h_isdisabled.Value.Trim());
                if (Request.QueryString["islock"] != null)
                {
                    h_islock.Value = Request.QueryString["islock"].ToString().Trim();
                }

                setIsDisabled(command, false, bool.Parse(h_islock.Value.Trim()));
            }
            else
            {
                // Without isdisabled the dropdowns are shown and the text inputs hidden, leaving
                // customer, storage and goods selectable.
                sel_customer.Visible = true;
                txt_customer.Visible = false;
                sel_storage.Visible = true;
                txt_storage.Visible = false;
                sel_goods.Visible = true;
                txt_goods.Visible = false;
            }

            WoJSON = "";
            WoDetailJSON = "";
            WoJSON = WoContainer.Value;
            WoDetailJSON = WoDetailContainer.Value;

            recvJSON_3 = recvContainer_3.Value.Trim();
            payJSON_3 = payContainer_3.Value.Trim();

            recvJSON_2 = "";
            recvJSON_2 = recvContainer_2.Value.Trim();

            // Only one action runs per postback. Each is skipped when its JSON is empty, and a
            // code outside 1 to 4 does nothing.
            if (h_post_2.Value.Trim() != "")
            {
                if (h_post_2.Value.Trim() == "1")
                {
                    if (!recvJSON_3.Trim().Equals("") || !payJSON_3.Trim().Equals(""))
                    {
                        // SaveFeeAction reads recvJSON and payJSON, not the _3 fields, so the
                        // values are copied across first.
                        recvJSON = recvJSON_3;
                        payJSON = payJSON_3;
                        SaveFeeAction();
                    }
                }
                else if (h_post_2.Value.Trim() == "2") // 保存出库单
                {
                    if (!WoJSON.Trim().Equals(""))
                    {
                        // Any handle value other than edit, including none, takes the create
                        // variant.
                        if (h_Handle.Value.Trim() == "edit")
                        {
                            SaveWoOutActionEdit();
                        }
                        else
                        {
                            SaveWoOutAction();
                        }
                    }
                }
                else if (h_post_2.Value.Trim() == "3") // 转移货权
                {
                    if (!WoJSON.Trim().Equals(""))
                    {
                        if (h_Handle.Value.Trim() == "edit")
                        {
                            CargoRightTransferEdit();
                        }
                        else
                        {
                            CargoRightTransfer();
                        }
                    }
                }
                else if (h_post_2.Value.Trim() == "4") // 计费按钮
                {
                    if (!recvJSON_2.Trim().Equals(""))
                    {
                        SaveRateAction();
                        // Clearing the rating JSON, its container and the post code means the
                        // re-rendered hidden fields do not apply the same rating again on the next
                        // postback.
                        recvJSON_2 = "";
                        recvContainer_2.Value = "";
                        h_post_2.Value = "";
                    }
                }
            }

            // Edit handling runs after the h_post_2 dispatch above, so it executes whether or not
            // an action ran on this request.
            if (h_Handle.Value.Trim() == "edit")
            {
                h_Mode.Value = "1";
                getHJ();
                this.divchfee.Visible = true;

                CalbeRo.EntityDA.RangeDA objRangeDA = new CalbeRo.EntityDA.RangeDA();
                // Both ranges are fetched for the modWmsOutList module. When the two strings are
                // equal, no record-level check is made at all.
                hdRangeV.Value = objRangeDA.GetVISIBLERANGE(strUserID.Trim(), "modWmsOutList");
                hdRangeO.Value = objRangeDA.GetOPERATERANGE(strUserID.Trim(), "modWmsOutList");

                string result;
                result = "";
                // Operate range 0 leaves the form as is. Ranges 1, 2 and 3 look the record up at
                // company, department or personal scope and lock the form when the lookup returns
                // an empty string. Range 4 always locks it, and other values change nothing. For
                // example, visible 1 and operate 3 with no personal match leads to
                // setIsDisabled(true, true, lock).
                if (hdRangeV.Value.Trim() != hdRangeO.Value.Trim())
                {
                    if (hdRangeO.Value.Trim().Equals("0"))
                    {
                    }
                    else if (hdRangeO.Value.Trim().Equals("1"))
                    {
                        //分公司级别
                        result = objRangeDA.GetWmsOutListCompany(strCompanyID, h_outgid.Value.Trim());
                        if (result == "")
                        {
                            // The second argument is true here, unlike the query-string call
                            // above. The lock flag already resolved from the query is passed
                            // through unchanged.
                            setIsDisabled(true, true, bool.Parse(h_islock.Value.Trim()));

                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("2"))
                    {
                        //部门级别
                        result = objRangeDA.GetWmsOutListDEPT(strDeptName, h_outgid.Value.Trim(), strCompanyID, strUserID);
                        if (result == "")
                        {
                            setIsDisabled(true, true, bool.Parse(h_islock.Value.Trim()));
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("3"))
                    {
                        //个人级别
                        result = objRangeDA.GetWmsOutListPerson(strUserID, h_outgid.Value.Trim(), strCompanyID);
                        if (result == "")
                        {
                            setIsDisabled(true, true, bool.Parse(h_islock.Value.Trim()));
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("4"))
                    {
                        //无权限
                        setIsDisabled(true, true, bool.Parse(h_islock.Value.Trim()));
                    }
                }
            }
            else
            {
                // Outside edit mode the fee panel and the lock, unlock, old-fee-date and out-fee
                // update buttons are hidden.
                divchfee.Visible = false;
                btislock.Visible = false;
                btnotislock.Visible = false;
                btOldCustFeeDate.Visible = false;
                btUpdateGOODSOUTFEE.Visible = false;
            }
            
            // The fee fields are reloaded from the plain containers here, replacing whatever the
            // h_post_2 branch copied in.
            recvJSON = "";
            payJSON = "";
            recvJSON = recvContainer.Value.Trim();
            payJSON = payContainer.Value.Trim();

            // Cached templates are offered only when no fee JSON is pending, so a fee-save
            // postback does not also reload the template.
            if (recvJSON.Trim().Equals("") && payJSON.Trim().Equals("")
                && strCacheName != null && iImportTemplateDetailType > 0)
            {
                if (Session[strCacheName] != null)
                {
                    DataTable dt_template = (DataTable)Session[strCacheName];
                    System.Text.StringBuilder rows = new System.Text.StringBuilder();
                    if (dt_template != null)
                    {
                        if (dt_template.Rows.Count > 0)
                        {
                            // Each row gets a fresh GID, written into the cached table before
                            // serialization so the tid in the JSON matches the row. The last row
                            // closes without a trailing comma, so two rows give
                            // {"templates":[{...},{...}]}.
                            rows.Append("{\"templates\":[");
                            for (int i = 0; i < dt_template.Rows.Count; i++)
                            {
                                dt_template.Rows[i]["GID"] = System.Guid.NewGuid().ToString();
                                if (i == dt_template.Rows.Count - 1)
                                {
                                    rows.Append("{");
                                    rows.Append(@"""tid"":""" + dt_template.Rows[i]["GID"].ToString() + @""",");
                                    rows.Append(@"""fname"":""" + dt_template.Rows[i]["FEENAME"].ToString() + @""",");
                                    // client, uprice, exrate and type are written without quotes,
                                    // so the cell text must already be a valid JSON number or
                                    // literal. An empty cell leaves a bare key such as "client":,
                                    // which no JSON parser accepts.
                                    rows.Append(@"""client"":" + dt_template.Rows[i]["CLIENT"].ToString() + @",");
                                    rows.Append(@"""cust"":""" + dt_template.Rows[i]["CUSTOMERNAME"].ToString() + @""",");
                                    rows.Append(@"""unit"":""" + dt_template.Rows[i]["UNIT"].ToString() + @""",");
                                    rows.Append(@"""uprice"":" + dt_template.Rows[i]["UNITPRICE"].ToString() + @",");
                                    rows.Append(@"""cur"":""" + dt_template.Rows[i]["CURRENCY"].ToString() + @""",");
                                    rows.Append(@"""exrate"":" + dt_template.Rows[i]["EXCHANGERATE"].ToString() + @",");
                                    rows.Append(@"""remark"":""" + dt_template.Rows[i]["REMARK"].ToString() + @""",");
                                    rows.Append(@"""type"":" + dt_template.Rows[i]["FEETYPE"].ToString().ToString());
                                    rows.Append("}");
                                }
                                else
                                {
                                    rows.Append("{");
                                    rows.Append(@"""tid"":""" + dt_template.Rows[i]["GID"].ToString() + @""",");
                                    rows.Append(@"""fname"":""" + dt_template.Rows[i]["FEENAME"].ToString() + @""",");
                                    rows.Append(@"""client"":" + dt_template.Rows[i]["CLIENT"].ToString() + @",");
                                    rows.Append(@"""cust"":""" + dt_template.Rows[i]["CUSTOMERNAME"].ToString() + @""",");
                                    rows.Append(@"""unit"":""" + dt_template.Rows[i]["UNIT"].ToString() + @""",");
                                    rows.Append(@"""uprice"":" + dt_template.Rows[i]["UNITPRICE"].ToString() + @",");
                                    rows.Append(@"""cur"":""" + dt_template.Rows[i]["CURRENCY"].ToString() + @""",");
                                    rows.Append(@"""exrate"":" + dt_template.Rows[i]["EXCHANGERATE"].ToString() + @",");
                                    rows.Append(@"""remark"":""" + dt_template.Rows[i]["REMARK"].ToString() + @""",");
                                    rows.Append(@"""type"":" + dt_template.Rows[i]["FEETYPE"].ToString().ToString());
                                    rows.Append("},");
                                }
                            }
                            rows.Append("]}");
                            // The import type, cache name and JSON travel together in hidden
                            // fields so the client can match the template to its session entry.
                            h_importtype.Value = iImportTemplateDetailType.ToString();
                            h_cachename.Value = strCacheName;
                            h_cachetemplate.Value = rows.ToString();
                        }
                        else
                        {
                            // An empty cached table still records the import type but clears the
                            // cache name and template, so the client finds nothing to load.
                            h_importtype.Value = iImportTemplateDetailType.ToString();
                            h_cachename.Value = "";
                            h_cachetemplate.Value = "";
                        }
                    }
                }
            }

            if (recvJSON.Trim().Equals("") && payJSON.Trim().Equals("")
                && strImportHistoryCacheName != null && iHistoryType > 0)
            {
                if (Session[strImportHistoryCacheName] != null)
                {
                    DataTable dt_history = (DataTable)Session[strImportHistoryCacheName];
                    System.Text.StringBuilder historyrows = new System.Text.StringBuilder();
                    if (dt_history != null)
                    {
                        if (dt_history.Rows.Count > 0)
                        {
                            // Mirrors the template loop with extra quantity, commission, amount
                            // and FEEFRT values, and regenerates GIDs the same way.
                            historyrows.Append("{\"history\":[");
                            for (int i = 0; i < dt_history.Rows.Count; i++)
                            {
                                dt_history.Rows[i]["GID"] = System.Guid.NewGuid().ToString();
                                if (i == dt_history.Rows.Count - 1)
                                {
                                    historyrows.Append("{");
                                    historyrows.Append(@"""tid"":""" + dt_history.Rows[i]["GID"].ToString() + @""",");
                                    historyrows.Append(@"""fname"":""" + dt_history.Rows[i]["FEENAME"].ToString() + @""",");
                                    historyrows.Append(@"""cust"":""" + dt_history.Rows[i]["CUSTOMERNAME"].ToString() + @""",");
                                    historyrows.Append(@"""unit"":""" + dt_history.Rows[i]["UNIT"].ToString() + @""",");
                                    historyrows.Append(@"""uprice"":" + dt_history.Rows[i]["UNITPRICE"].ToString() + @",");
                                    historyrows.Append(@"""quantity"":" + dt_history.Rows[i]["QUANTITY"].ToString() + @",");
                                    historyrows.Append(@"""comm"":" + dt_history.Rows[i]["COMMISSIONRATE"].ToString() + @",");
                                    historyrows.Append(@"""amount"":" + dt_history.Rows[i]["AMOUNT"].ToString() + @",");
                                    historyrows.Append(@"""cur"":""" + dt_history.Rows[i]["CURRENCY"].ToString() + @""",");
                                    historyrows.Append(@"""exrate"":" + dt_history.Rows[i]["EXCHANGERATE"].ToString() + @",");
                                    historyrows.Append(@"""frt"":""" + dt_history.Rows[i]["FEEFRT"].ToString() + @""",");
                                    historyrows.Append(@"""remark"":""" + dt_history.Rows[i]["REMARK"].ToString() + @""",");
                                    // ISADVANCEDPAY becomes 1 only when its text reads true in any
                                    // letter case; False, an empty cell or DBNull all give 0.
                                    historyrows.Append(@"""isadv"":" + (dt_history.Rows[i]["ISADVANCEDPAY"].ToString().ToLower().Equals("true") ? 1 : 0) + @",");
                                    historyrows.Append(@"""type"":" + dt_history.Rows[i]["FEETYPE"].ToString().ToString());
                                    historyrows.Append("}");
                                }
                                else
                                {
                                    historyrows.Append("{");
                                    historyrows.Append(@"""tid"":""" + dt_history.Rows[i]["GID"].ToString() + @""",");
                                    historyrows.Append(@"""fname"":""" + dt_history.Rows[i]["FEENAME"].ToString() + @""",");
                                    historyrows.Append(@"""cust"":""" + dt_history.Rows[i]["CUSTOMERNAME"].ToString() + @""",");
                                    historyrows.Append(@"""unit"":""" + dt_history.Rows[i]["UNIT"].ToString() + @""",");
                                    historyrows.Append(@"""uprice"":" + dt_history.Rows[i]["UNITPRICE"].ToString() + @",");
                                    historyrows.Append(@"""quantity"":" + dt_history.Rows[i]["QUANTITY"].ToString() + @",");
                                    historyrows.Append(@"""comm"":" + dt_history.Rows[i]["COMMISSIONRATE"].ToString() + @",");
                                    historyrows.Append(@"""amount"":" + dt_history.Rows[i]["AMOUNT"].ToString() + @",");
                                    historyrows.Append(@"""cur"":""" + dt_history.Rows[i]["CURRENCY"].ToString() + @""",");
                                    historyrows.Append(@"""exrate"":" + dt_history.Rows[i]["EXCHANGERATE"].ToString() + @",");
                                    historyrows.Append(@"""frt"":""" + dt_history.Rows[i]["FEEFRT"].ToString() + @""",");
                                    historyrows.Append(@"""remark"":""" + dt_history.Rows[i]["REMARK"].ToString() + @""",");
                                    historyrows.Append(@"""isadv"":" + (dt_history.Rows[i]["ISADVANCEDPAY"].ToString().ToLower().Equals("true") ? 1 : 0) + @",");
                                    historyrows.Append(@"""type"":" + dt_history.Rows[i]["FEETYPE"].ToString().ToString());
                                    historyrows.Append("},");
                                }
                            }
                            historyrows.Append("]}");
                            h_historytype.Value = iHistoryType.ToString();
                            h_historycachename.Value = strImportHistoryCacheName;
                            h_cachehistory.Value = historyrows.ToString();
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

            // h_post is checked after the template and history blocks. Only code 1 acts, saving
            // fees from recvContainer and payContainer.
            if (h_post.Value.Trim() != "")
            {
                if (h_post.Value.Trim() == "1")
                {
                    if (!recvJSON.Trim().Equals("") || !payJSON.Trim().Equals(""))
                    {
                        SaveFeeAction();
                    }
                }
            }
            // The combo initializers are registered on every request so the client-side dropdowns
            // are rebuilt after each postback.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initcomboOutCustomer();initComboTRUCKNAME();initComboARCLIENT();initcombomblnonew();initComboARCLIENTWMSOUT()</script>");
 
        }

        

        /// <summary>
        /// Server button handler; the work is done by setExcelReport2.
        /// </summary>
        protected void btExcel1_Click(object sender, EventArgs e)
        {
            setExcelReport2();
        }

        /// <summary>
        /// Runs the SQL text held in hdSQL and renders the first result table through ExcelDA with
        /// hdNAMES as the header. The file is streamed to the browser as report.xls. Nothing is
        /// sent when hdSQL is blank or the query returns null, and a result with no tables makes
        /// Tables[0] throw.
        /// </summary>
        protected void setExcelReport2()
        {
            if (hdSQL.Value.Trim() != "")
            {
                CalbeRo.EntityDA.T_ALL_DA objDA = new CalbeRo.EntityDA.T_ALL_DA();
                DataSet ds;
                ds = objDA.GetAllSQL(hdSQL.Value.Trim());
                if (ds != null)
                {
                    
                    CalbeRo.EntityDA.ExcelDA stream = new CalbeRo.EntityDA.ExcelDA();
                    System.IO.MemoryStream ms = CalbeRo.EntityDA.ExcelDA.RenderToExcel(ds.Tables[0], hdNAMES.Value.Trim());

                    CalbeRo.EntityDA.ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
                }
            }
        }

        /// <summary>
        /// Builds tab-separated text with hdNAMES as the first line and one line per row of every
        /// table in the result. It sends the text as report.xls in GB2312 and ends the response.
        /// Nothing is sent when the query returns null.
        /// </summary>
        protected void setExcelReport()
        {
            //导出excel
            System.IO.StringWriter data = new System.IO.StringWriter();
            string sTmp = "";
            data.WriteLine(hdNAMES.Value.Trim());

            CalbeRo.EntityDA.T_ALL_DA objDA = new CalbeRo.EntityDA.T_ALL_DA();
            DataSet ds;
            ds = objDA.GetAllSQL(hdSQL.Value.Trim());
            if (ds != null)
            {

                foreach (DataTable dt in ds.Tables)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // Separators rely on Trim, which also strips tabs. A row of a, empty, b
                        // gives a\t\tb. A row of empty, x gives \tx, because the tab added for the
                        // blank first cell trims away when testing for a separator, so each column
                        // boundary still gets one tab.
                        sTmp = "";
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            if (sTmp.Trim() != "")
                                sTmp += "\t";

                            if (row[i].ToString() == null || row[i].ToString() == "")
                            {
                                sTmp = sTmp ?? "";
                                
                                if (sTmp.Trim() == "")
                                    sTmp += "\t";
                            }
                            else
                            {
                                string s;
                                s = row[i].ToString().Trim();

                                // In the column at index 17, spaces become full-width commas and
                                // CRLF becomes a full-width full stop, so a multi-line cell cannot
                                // split the row across lines.
                                if (i == 17)
                                {
                                    s = s.Replace(" ", "，");
                                    s = s.Replace("\r\n", "。");
                                }

                                sTmp += s.Trim();
                            }
                        }
                        // Rows from every table share the single header line written at the start.
                        data.WriteLine(sTmp);
                    }
                }
                data.Close();
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(data);
                // Response.End stops the page by throwing ThreadAbortException, so nothing after
                // the export runs on this request.
                Response.End();
            }
        }

        /// <summary>
        /// Collects receivable then payable fees into one list and saves them under h_bsno and the
        /// current user. A successful save clears gainContainer and drops the template cache from
        /// session.
        /// </summary>
        private void SaveFeeAction()
        {
            System.Collections.Generic.IList<CalbeRo.Models.FeeEntity> feeList = new System.Collections.Generic.List<CalbeRo.Models.FeeEntity>();
            // ResolveFeeJSON is handed the list and returns it, so the payable entries are added
            // after the receivable ones.
            if (!recvJSON.Trim().Equals(""))
            {
                feeList = ResolveFeeJSON(recvJSON.Trim(), feeList);
                // Clearing each container once it is parsed keeps the re-rendered page from
                // posting the same fees again.
                recvContainer.Value = "";
            }
            if (!payJSON.Trim().Equals(""))
            {
                feeList = ResolveFeeJSON(payJSON.Trim(), feeList);
                payContainer.Value = "";
            }

            CalbeRo.EntityDA.FeeDA feeDA = new CalbeRo.EntityDA.FeeDA();
            // Either authority check passing is enough. When both fail, the parsed list is not
            // saved, yet the containers above are already cleared.
            if (ValidateUserFeeAuthority(1) || ValidateUserFeeAuthority(2))
            {
                int result = feeDA.DoFee(feeList, h_bsno.Value.Trim(), strUserID);
                // Only a DoFee result of 1 clears the gain JSON and removes the cached template;
                // any other result leaves both in place.
                if (result == 1)
                {
                    gainContainer.Value = "";
                    if (Session[strCacheName] != null)
                    {
                        Session.Remove(strCacheName);
                    }
                }
            }

            // h_post is cleared whatever the outcome, so the next postback does not repeat the fee
            // save.
            h_post.Value = "";
        }
    }
}
