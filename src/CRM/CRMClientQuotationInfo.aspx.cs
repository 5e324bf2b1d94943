/*
 * Runs the page that creates or edits one customer quotation together with its two fee grids.
 * Page_Load reads the session user, the query string and ViewState. On the first request it either
 * fills defaults (getnull) or loads the saved record and locks the form (getEnabled) when the
 * permission checks fail. On every request it takes the grid JSON from two hidden fields and may
 * build an import template from a session DataTable. When h_post is "1", SaveFeeAction calls
 * getAdd or getEdit, and these parse the grid JSON with ResolveFeeJSON into detail entities. A
 * successful save removes the session cache and switches the page to edit mode.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace CalbeRo.CRM
{
    /// <summary>
    /// 报盘管理
    /// </summary>
    public partial class CRMClientQuotationInfo : PageBase
    {
        /// <summary>
        /// The field has the same name as its type, so inside this class RangeDA refers to this
        /// instance, which supplies the visible and operate range checks.
        /// </summary>
        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Both fields are refilled on every request from recvContainer and payContainer, and
        /// getAdd and getEdit read them later in the same request.
        /// </summary>
        private string recvJSON, payJSON;//应收JSON数据、应付JSON数据
        private string strUserID;//登陆用户ID
        /// <summary>
        /// Holds 0 when there is no type parameter. Otherwise it holds the parsed type, with 3
        /// mapped to 1 and 4 mapped to 2, so import runs only for values above zero.
        /// </summary>
        private int iImportTemplateDetailType = 0;//导入进来的详细数据的类型
        /// <summary>
        /// Session key of the imported fee DataTable; it is removed from the session after a
        /// successful save.
        /// </summary>
        private string strCacheName;
        private string strCompanyID;//当前操作员所在公司编号User.Identity.Name=GID
        private string strShowName;//当前操作员姓名
        private string strDeptName;//当前操作员部门名称
        /// <summary>
        /// Enabled unless the hdenabled query value is "false"; hdEnabled carries the result to the
        /// client as "1" or "0".
        /// </summary>
        private bool bEnable = false;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Set on every request, postbacks included, so the client always sees "1".
            h_IsFeeGain.Value = "1";

            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString();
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
            if (Request.QueryString["hdenabled"] != null)
            {
                // The comparison ignores case and surrounding spaces, and any other value counts
                // as enabled: "False " gives false, while "no" or "" gives true.
                bEnable = Request.QueryString["hdenabled"].ToString().Trim().ToLower().Equals("false") ? false : true;
                hdEnabled.Value = bEnable ? "1" : "0";
            }
            else
            {
                bEnable = true;
                hdEnabled.Value = bEnable ? "1" : "0";
            }
            if (Request.QueryString["id"] != null)
            {
                // Kept in ViewState so that postbacks, which may carry no query string, still know
                // the record; getAdd overwrites it with a new key.
                this.ViewState["GID"] = Request.QueryString["id"].ToString().Trim();
                hdGID.Value = this.ViewState["GID"].ToString().Trim();
            }
            if (Request.QueryString["type"] != null)
            {
                // Example: type=4 becomes 2 and type=3 becomes 1, while 1 and 2 stay as they are;
                // int.Parse throws on text that is not a number.
                iImportTemplateDetailType = int.Parse(Request.QueryString["type"].ToString());
                if (iImportTemplateDetailType == 3)
                {
                    iImportTemplateDetailType = 1;
                }
                else if (iImportTemplateDetailType == 4)
                {
                    iImportTemplateDetailType = 2;
                }
            }
            else
            {
                iImportTemplateDetailType = 0;
            }
            if (Request.QueryString["handle"] != null)
            {
                // Stored in ViewState because SaveFeeAction decides between add and edit from this
                // value, and a successful add changes it to "edit".
                this.ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();
            }
            if (Request.QueryString["cachename"] != null)
            {
                strCacheName = Request.QueryString["cachename"].ToString();
            }
            if (!IsPostBack)
            {
                // The first request expects a handle parameter, since this reads the ViewState
                // entry written only from the query string.
                if (this.ViewState["strHandleType"].ToString().Trim() != "")
                {
                    //从客户过来->新增
                    if (Request.QueryString["clientgid"] != null && Request.QueryString["clientgid"].ToString().Trim() != "")
                    {
                        UnicodeEncoding unicode = new UnicodeEncoding();
                        hdCLIENTGID.Value = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["clientgid"].ToString().Trim())));
                        T_ALL_DA da = new T_ALL_DA();
                        // Preselects the customer short name by the given client GID; single
                        // quotes are doubled before the value is put into the SQL text.
                        this.hd_comboSHORTNAME.Value = da.GetStrSQL("SHORTNAME", "select SHORTNAME from crm_info_client where gid='" + hdCLIENTGID.Value.Trim().Replace("'", "''") + "'");
                        // "1" marks that the customer came in from the client page, and stays
                        // empty when the GID is blank.
                        hdISCLIENTGID.Value = hdCLIENTGID.Value.Trim() == "" ? "" : "1";
                    }
                    else
                    {
                        this.hd_comboSHORTNAME.Value = "";
                        hdISCLIENTGID.Value = "";
                    }
                    switch (this.ViewState["strHandleType"].ToString().Trim())
                    {
                        case "add":
                            //执行新增的初始化
                            getnull();
                            break;
                        case "edit":
                            //执行修改的初始化
                            CRMClientQuotationDA editda = new CRMClientQuotationDA();
                            CRMClientQuotationEntity subEntity = new CRMClientQuotationEntity();
                            // Edit mode loads the saved header by GID and copies each field into
                            // the hidden combo values and text boxes; when no record is found, the
                            // add defaults are used instead.
                            subEntity = editda.GetModel(this.ViewState["GID"].ToString().Trim());
                            if (subEntity != null)
                            {
                                this.hd_comboSHORTNAME.Value = subEntity.SHORTNAME.ToString().Trim();
                                this.hd_comboCONTACTNAME.Value = subEntity.CONTACTNAME.ToString().Trim();
                                this.hd_comboSALE.Value = subEntity.SALE.ToString().Trim();
                                this.hd_comboCARRIER.Value = subEntity.CARRIER.ToString().Trim();
                                this.hd_comboPORTLOAD.Value = subEntity.PORTLOAD.ToString().Trim();
                                this.hd_comboPORTDISCHARGE.Value = subEntity.PORTDISCHARGE.ToString().Trim();
                                this.hd_comboENTREPORT.Value = subEntity.ENTREPORT.ToString().Trim();
                                this.hd_comboLANE.Value = subEntity.LANE.ToString().Trim();

                                // DateTime.MinValue is the stored marker for an empty date, and
                                // its text contains "0001", so such dates show as blank; other
                                // dates are shortened to yyyy-MM-dd on the next line.
                                tbQUOTATIONDATE.Text = subEntity.QUOTATIONDATE.ToString().Trim().IndexOf("0001") > -1 ? "" : subEntity.QUOTATIONDATE.ToString().Trim();
                                tbQUOTATIONDATE.Text = tbQUOTATIONDATE.Text.Trim() == "" ? "" : DateTime.Parse(tbQUOTATIONDATE.Text.Trim()).ToString("yyyy-MM-dd");
                                this.tbETD.Text = subEntity.ETD.ToString().Trim().IndexOf("0001") > -1 ? "" : subEntity.ETD.ToString().Trim();
                                this.tbETD.Text = this.tbETD.Text.Trim() == "" ? "" : DateTime.Parse(this.tbETD.Text.Trim()).ToString("yyyy-MM-dd");
                                this.lbWEEK.Value = subEntity.WEEK.ToString().Trim();
                                this.tbVALIDDATE.Text = subEntity.VALIDDATE.ToString().Trim().IndexOf("0001") > -1 ? "" : subEntity.VALIDDATE.ToString().Trim();
                                this.tbVALIDDATE.Text = this.tbVALIDDATE.Text.Trim() == "" ? "" : DateTime.Parse(this.tbVALIDDATE.Text.Trim()).ToString("yyyy-MM-dd");
                                this.tbTT.Text = subEntity.TT.ToString().Trim();
                                this.tbGOODSNAME.Text = subEntity.GOODSNAME.ToString().Trim();
                                this.tbREMARK.Text = subEntity.REMARK.ToString().Trim();
                            }
                            else
                            {
                                getnull();
                            }
                            if (this.ViewState["GID"] != null && this.ViewState["GID"].ToString().Trim() != "")
                            {
                                // The ranges are read for the list module. Visible range "4"
                                // leaves the form editable. Ranges "1"/"1" check company access
                                // and "1"/"3" or "3"/"3" check personal access, and an empty
                                // result locks the form. Range "3"/"4" always locks it.
                                string visibleRange = RangeDA.GetVISIBLERANGE(this.strUserID.Trim(), "modCRMClientQuotationList");
                                string operateRange = RangeDA.GetOPERATERANGE(this.strUserID.Trim(), "modCRMClientQuotationList");
                                string multiID = "";
                                if (visibleRange.Trim().Equals("4"))
                                {
                                }
                                else if (visibleRange.Trim().Equals("1"))
                                {
                                    if (operateRange.Trim().Equals("1"))
                                    {
                                        multiID = RangeDA.GetCRMClientQuotationListCompany(this.strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                                        if (multiID == "")
                                        {
                                            getEnabled();
                                        }
                                    }
                                    else if (operateRange.Trim().Equals("3"))
                                    {
                                        multiID = RangeDA.GetCRMClientQuotationListPerson(this.strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                                        if (multiID == "")
                                        {
                                            getEnabled();
                                        }
                                    }
                                }
                                else if (visibleRange.Trim().Equals("3"))
                                {
                                    if (operateRange.Trim().Equals("3"))
                                    {
                                        multiID = RangeDA.GetCRMClientQuotationListPerson(this.strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                                        if (multiID == "")
                                        {
                                            getEnabled();
                                        }
                                    }
                                    else if (operateRange.Trim().Equals("4"))
                                    {
                                        getEnabled();
                                    }
                                }
                            }
                            break;
                    }
                }
                else
                {
                }
            }
            // The grids post their rows as JSON in these hidden fields, so they are read on every
            // request, including the first.
            recvJSON = "";
            payJSON = "";
            recvJSON = recvContainer.Value.Trim();
            payJSON = payContainer.Value.Trim();

            #region 导入应收应付
            //导入
            if (payJSON.Trim().Equals("") && strCacheName != null && iImportTemplateDetailType > 0)
            {
                // The cast gives the same DataTable object that is held in the session, so the new
                // GIDs written below also change the cached rows.
                DataTable tempTable = (DataTable)Session[strCacheName];
                StringBuilder templateJSON = new StringBuilder();
                if (tempTable != null)
                {
                    if (tempTable.Rows.Count > 0)
                    {
                        templateJSON.Append("{\"templates\":[");
                        // Writes one JSON object per row, with a comma after every object except
                        // the last. client, uprice and exrate are written without quotes, so they
                        // go in as raw values.
                        for (int i = 0; i < tempTable.Rows.Count; i++)
                        {
                            tempTable.Rows[i]["GID"] = Guid.NewGuid().ToString();
                            if (i == tempTable.Rows.Count - 1)
                            {
                                templateJSON.Append("{");
                                templateJSON.Append("\"tid\":\"" + tempTable.Rows[i]["GID"].ToString() + "\",");
                                templateJSON.Append("\"fname\":\"" + tempTable.Rows[i]["FEENAME"].ToString() + "\",");
                                templateJSON.Append("\"client\":" + tempTable.Rows[i]["CLIENT"].ToString() + ",");
                                templateJSON.Append("\"cust\":\"" + tempTable.Rows[i]["CUSTOMERNAME"].ToString() + "\",");
                                templateJSON.Append("\"unit\":\"" + tempTable.Rows[i]["UNIT"].ToString() + "\",");
                                templateJSON.Append("\"uprice\":" + tempTable.Rows[i]["UNITPRICE"].ToString() + ",");
                                templateJSON.Append("\"cur\":\"" + tempTable.Rows[i]["CURRENCY"].ToString() + "\",");
                                templateJSON.Append("\"exrate\":" + tempTable.Rows[i]["EXCHANGERATE"].ToString() + ",");
                                templateJSON.Append("\"remark\":\"" + tempTable.Rows[i]["REMARK"].ToString() + "\",");
                                // Fee type 3 is written as 1 and 4 as 2, matching the mapping used
                                // for the type query parameter.
                                string feetype = tempTable.Rows[i]["FEETYPE"].ToString().Trim();
                                if (feetype == "3")
                                {
                                    feetype = "1";
                                }
                                else if (feetype == "4")
                                {
                                    feetype = "2";
                                }
                                templateJSON.Append("\"type\":" + feetype.Trim());
                                templateJSON.Append("}");
                            }
                            else
                            {
                                templateJSON.Append("{");
                                templateJSON.Append("\"tid\":\"" + tempTable.Rows[i]["GID"].ToString() + "\",");
                                templateJSON.Append("\"fname\":\"" + tempTable.Rows[i]["FEENAME"].ToString() + "\",");
                                templateJSON.Append("\"client\":" + tempTable.Rows[i]["CLIENT"].ToString() + ",");
                                templateJSON.Append("\"cust\":\"" + tempTable.Rows[i]["CUSTOMERNAME"].ToString() + "\",");
                                templateJSON.Append("\"unit\":\"" + tempTable.Rows[i]["UNIT"].ToString() + "\",");
                                templateJSON.Append("\"uprice\":" + tempTable.Rows[i]["UNITPRICE"].ToString() + ",");
                                templateJSON.Append("\"cur\":\"" + tempTable.Rows[i]["CURRENCY"].ToString() + "\",");
                                templateJSON.Append("\"exrate\":" + tempTable.Rows[i]["EXCHANGERATE"].ToString() + ",");
                                templateJSON.Append("\"remark\":\"" + tempTable.Rows[i]["REMARK"].ToString() + "\",");
                                string feetype = tempTable.Rows[i]["FEETYPE"].ToString().Trim();
                                if (feetype == "3")
                                {
                                    feetype = "1";
                                }
                                else if (feetype == "4")
                                {
                                    feetype = "2";
                                }
                                templateJSON.Append("\"type\":" + feetype.Trim());
                                templateJSON.Append("},");
                            }
                        }
                        templateJSON.Append("]}");
                        this.h_importtype.Value = iImportTemplateDetailType.ToString();
                        this.h_cachename.Value = strCacheName;
                        this.h_cachetemplate.Value = templateJSON.ToString();
                    }
                    else
                    {
                        // An empty table still passes the import type on but clears the cache name
                        // and template, so the client has nothing to load.
                        this.h_importtype.Value = iImportTemplateDetailType.ToString();
                        this.h_cachename.Value = "";
                        this.h_cachetemplate.Value = "";
                    }
                }
            }
            #endregion

            //保存费用
            if (h_post.Value.Trim() != "")
            {
                // A save needs h_post set to "1" and at least one grid with data; getAdd clears
                // h_post after a successful add.
                if (h_post.Value.Trim() == "1")
                {
                    if (!recvJSON.Trim().Equals("") || !payJSON.Trim().Equals(""))
                    {
                        SaveFeeAction();
                    }
                }
            }
            //客户列表
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboSHORTNAME();initComboCONTACTNAME();initComboSALE();initComboPORTLOAD(); initComboPORTDISCHARGE();initComboENTREPORT();initComboLANE();initComboCARRIER();</script>");
        }
        //查看权限相关
        private void getEnabled()
        {
            // hdEnabled "0" tells client script that the form is read-only. The date, text fields,
            // both grids and their buttons are disabled on the server side as well.
            this.hdEnabled.Value = "0";
            this.tbQUOTATIONDATE.Enabled = false;
            this.tbETD.Enabled = false;
            this.lbWEEK.Disabled = true;
            this.tbVALIDDATE.Enabled = false;
            this.tbTT.Enabled = false;
            this.tbGOODSNAME.Enabled = false;
            this.tbREMARK.Enabled = false;
            this.Div2.Disabled = true;
            this.Div6.Disabled = true;
            this.btn_recvadd.Disabled = true;
            this.btn_recvsave.Disabled = true;
            this.btn_recvdel.Disabled = true;
            this.btn_recvrefresh.Disabled = true;
            this.mygrid_container_recv.Disabled = true;
            this.btn_payadd.Disabled = true;
            this.btn_paysave.Disabled = true;
            this.btn_paydel.Disabled = true;
            this.btn_payrefresh.Disabled = true;
            this.mygrid_container_pay.Disabled = true;
        }
        //操作权限判断
        private bool HasOperateRight()
        {
            // Repeats the range rules of the edit branch in Page_Load so that a save is refused
            // wherever that branch locks the form. A combination that branch does not check
            // returns true.
            string gid = this.ViewState["GID"].ToString().Trim();
            string visibleRange = RangeDA.GetVISIBLERANGE(this.strUserID.Trim(), "modCRMClientQuotationList").Trim();
            string operateRange = RangeDA.GetOPERATERANGE(this.strUserID.Trim(), "modCRMClientQuotationList").Trim();
            if (visibleRange.Equals("1") && operateRange.Equals("1"))
            {
                return RangeDA.GetCRMClientQuotationListCompany(this.strUserID.Trim(), gid) != "";
            }
            if ((visibleRange.Equals("1") || visibleRange.Equals("3")) && operateRange.Equals("3"))
            {
                return RangeDA.GetCRMClientQuotationListPerson(this.strUserID.Trim(), gid) != "";
            }
            if (visibleRange.Equals("3") && operateRange.Equals("4"))
            {
                return false;
            }
            return true;
        }
        private void getnull()
        {
            this.hd_comboCONTACTNAME.Value = "";
            // A new quotation gets the current operator's display name as salesperson.
            this.hd_comboSALE.Value = strShowName;
            this.hd_comboCARRIER.Value = "";
            this.hd_comboPORTLOAD.Value = "";
            T_ALL_DA daComp = new T_ALL_DA();
            // The port of loading defaults to the company setting; when strCompanyID is null, the
            // concatenation puts an empty value between the quotes.
            this.hd_comboPORTLOAD.Value = daComp.GetStrSQL("PORTLOAD", "select PORTLOAD from subcomp_seae_def where CORPID='" + (strCompanyID == null ? null : strCompanyID.Replace("'", "''")) + "'");
            this.hd_comboPORTDISCHARGE.Value = "";
            this.hd_comboENTREPORT.Value = "";
            this.hd_comboLANE.Value = "";
            // Style 20 of convert gives yyyy-mm-dd hh:mi:ss, and char(10) keeps the date part, so
            // the quotation date defaults to the database server's current day.
            this.tbQUOTATIONDATE.Text = daComp.GetStrSQL("rq", "select convert(char(10),getdate(),20) rq");
            this.tbETD.Text = "";
            this.lbWEEK.Value = "";
            this.tbVALIDDATE.Text = "";
            this.tbTT.Text = "";
            this.tbGOODSNAME.Text = "";
            this.tbREMARK.Text = "";
        }
        //保存应收应付
        private void SaveFeeAction()
        {
            bool flag = false;
            // An add always saves, while an edit saves only when HasOperateRight passes; otherwise
            // flag stays false and the error alert is shown.
            if (this.ViewState["strHandleType"].ToString().Trim().Equals("add"))
            {
                flag = getAdd();
            }
            else if (this.ViewState["strHandleType"].ToString().Trim().Equals("edit"))
            {
                if (HasOperateRight())
                {
                    flag = getEdit();
                }
            }

            if (flag)
            {
                // After a save, the imported template is consumed, so the hidden fields and the
                // session entry are cleared to stop the same rows from being imported again.
                if (Session[strCacheName] != null)
                {
                    this.h_importtype.Value = iImportTemplateDetailType.ToString();
                    this.h_cachename.Value = "";
                    this.h_cachetemplate.Value = "";
                    Session.Remove(strCacheName);
                }
                // Switching to edit means that later postbacks update the record just saved
                // instead of inserting a second one.
                this.ViewState["strHandleType"] = "edit";
                hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();
                // Both values are JavaScript-string-encoded before they are placed inside the
                // quoted arguments of reloadParent.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(this.ViewState["strHandleType"].ToString().Trim()) + "');</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('出错，请重新填写！');</script>");
            }
        }
        //获取新增时GID
        protected string getBSNO()
        {
            // Example: a GUID loses its four hyphens and leaves 32 hex characters, so the key is
            // "Quotation" plus 32 characters, 41 characters in all.
            string sGID = System.Guid.NewGuid().ToString();
            sGID = sGID.Replace("-", "");
            sGID = "Quotation" + sGID;
            return sGID;
        }
        //点击新增
        protected bool getAdd()
        {
            CRMClientQuotationDA gDA = new CRMClientQuotationDA();
            CRMClientQuotationEntity gEntity = new CRMClientQuotationEntity();
            T_ALL_DA daComp = new T_ALL_DA();

            // The new key must be in ViewState before ResolveFeeJSON runs, because each detail row
            // takes its LINKGID from ViewState["GID"].
            this.ViewState["GID"] = this.getBSNO();
            this.hdGID.Value = this.ViewState["GID"].ToString().Trim();
            gEntity.GID = this.ViewState["GID"].ToString().Trim();
            gEntity.LANE = hd_comboLANE.Value.Trim();
            gEntity.CARRIER = this.hd_comboCARRIER.Value.Trim();
            // A blank date is stored as DateTime.MinValue, the marker that Page_Load shows again
            // as blank; other text goes through DateTime.Parse and throws if it is not a date.
            gEntity.ETD = this.tbETD.Text.Trim() == "" ? DateTime.Parse("0001-01-01 00:00:00") : DateTime.Parse(this.tbETD.Text.Trim());
            gEntity.WEEK = this.lbWEEK.Value.Trim();
            gEntity.VALIDDATE = this.tbVALIDDATE.Text.Trim() == "" ? DateTime.Parse("0001-01-01 00:00:00") : DateTime.Parse(this.tbVALIDDATE.Text.Trim());
            gEntity.ENTREPORT = this.hd_comboENTREPORT.Value.Trim();
            gEntity.TT = this.tbTT.Text.Trim();
            gEntity.GOODSNAME = this.tbGOODSNAME.Text.Trim();
            gEntity.REMARK = this.tbREMARK.Text.Trim();
            gEntity.CREATEUSER = this.strUserID.Trim();
            gEntity.MODIFIEDUSER = this.strUserID.Trim();
            gEntity.SHORTNAME = this.hd_comboSHORTNAME.Value.Trim();
            // CLIENTGID and DESCRIPTION are looked up by the chosen short name, with single quotes
            // doubled in the SQL text.
            gEntity.CLIENTGID = daComp.GetStrSQL("gid", "select gid from crm_info_client where SHORTNAME='" + this.hd_comboSHORTNAME.Value.Trim().Replace("'", "''") + "'");
            gEntity.DESCRIPTION = daComp.GetStrSQL("DESCRIPTION", "select DESCRIPTION from crm_info_client where SHORTNAME='" + this.hd_comboSHORTNAME.Value.Trim().Replace("'", "''") + "'");
            gEntity.CONTACTNAME = this.hd_comboCONTACTNAME.Value.Trim();
            gEntity.SALE = this.hd_comboSALE.Value.Trim();
            gEntity.QUOTATIONDATE = this.tbQUOTATIONDATE.Text.Trim() == "" ? DateTime.Parse("0001-01-01 00:00:00") : DateTime.Parse(this.tbQUOTATIONDATE.Text.Trim());
            // strCompanyID comes from the session; Trim throws when it is missing.
            gEntity.CORPID = strCompanyID.Trim();
            gEntity.PORTLOAD = this.hd_comboPORTLOAD.Value.Trim();
            gEntity.PORTDISCHARGE = this.hd_comboPORTDISCHARGE.Value.Trim();

            //费用
            IList<CRMClientQuotationDetailEntity> feeList = new List<CRMClientQuotationDetailEntity>();
            if (!recvJSON.Trim().Equals(""))
            {
                // The first grid's rows are tagged with a fixed fee-type label and USD, and the
                // second grid's rows with another label and RMB.
                feeList = ResolveFeeJSON(recvJSON.Trim(), feeList, "海运费及附加费", "USD");

                // The container is emptied after it is parsed, so the next render does not send
                // the same rows back for another save.
                this.recvContainer.Value = "";
            }

            IList<CRMClientQuotationDetailEntity> feeList2 = new List<CRMClientQuotationDetailEntity>();
            if (!payJSON.Trim().Equals(""))
            {
                feeList2 = ResolveFeeJSON(payJSON.Trim(), feeList2, "人民币费用", "RMB");

                this.payContainer.Value = "";
            }

            // AddAll receives the header and both detail lists together; any result above zero
            // counts as success.
            int sGID = gDA.AddAll(gEntity, feeList, feeList2);
            if (sGID > 0)
            {
                // Clearing h_post means a refresh or a later postback does not trigger another
                // save by itself.
                this.h_post.Value = "";
                return true;
            }
            else
            {
                return false;
            }
        }
        //点击修改
        protected bool getEdit()
        {
            CRMClientQuotationDA gDA = new CRMClientQuotationDA();
            CRMClientQuotationEntity gEntity = new CRMClientQuotationEntity();
            T_ALL_DA daComp = new T_ALL_DA();

            // Unlike getAdd, the existing key is kept, so the details link to the record that is
            // being updated.
            gEntity.GID = this.ViewState["GID"].ToString().Trim();
            this.hdGID.Value = this.ViewState["GID"].ToString().Trim();
            gEntity.LANE = hd_comboLANE.Value.Trim();
            gEntity.CARRIER = this.hd_comboCARRIER.Value.Trim();
            gEntity.ETD = this.tbETD.Text.Trim() == "" ? DateTime.Parse("0001-01-01 00:00:00") : DateTime.Parse(this.tbETD.Text.Trim());
            gEntity.WEEK = this.lbWEEK.Value.Trim();
            gEntity.VALIDDATE = this.tbVALIDDATE.Text.Trim() == "" ? DateTime.Parse("0001-01-01 00:00:00") : DateTime.Parse(this.tbVALIDDATE.Text.Trim());
            gEntity.ENTREPORT = this.hd_comboENTREPORT.Value.Trim();
            gEntity.TT = this.tbTT.Text.Trim();
            gEntity.GOODSNAME = this.tbGOODSNAME.Text.Trim();
            gEntity.REMARK = this.tbREMARK.Text.Trim();
            // CREATEUSER is also set to the current user on update; how UpdateAll uses it depends
            // on that method.
            gEntity.CREATEUSER = this.strUserID.Trim();
            gEntity.MODIFIEDUSER = this.strUserID.Trim();
            gEntity.SHORTNAME = this.hd_comboSHORTNAME.Value.Trim();
            gEntity.CLIENTGID = daComp.GetStrSQL("gid", "select gid from crm_info_client where SHORTNAME='" + this.hd_comboSHORTNAME.Value.Trim().Replace("'", "''") + "'");
            gEntity.DESCRIPTION = daComp.GetStrSQL("DESCRIPTION", "select DESCRIPTION from crm_info_client where SHORTNAME='" + this.hd_comboSHORTNAME.Value.Trim().Replace("'", "''") + "'");
            gEntity.CONTACTNAME = this.hd_comboCONTACTNAME.Value.Trim();
            gEntity.SALE = this.hd_comboSALE.Value.Trim();
            gEntity.QUOTATIONDATE = this.tbQUOTATIONDATE.Text.Trim() == "" ? DateTime.Parse("0001-01-01 00:00:00") : DateTime.Parse(this.tbQUOTATIONDATE.Text.Trim());
            gEntity.CORPID = strCompanyID.Trim();
            gEntity.PORTLOAD = this.hd_comboPORTLOAD.Value.Trim();
            gEntity.PORTDISCHARGE = this.hd_comboPORTDISCHARGE.Value.Trim();

            //费用
            IList<CRMClientQuotationDetailEntity> feeList = new List<CRMClientQuotationDetailEntity>();
            if (!recvJSON.Trim().Equals(""))
            {
                feeList = ResolveFeeJSON(recvJSON.Trim(), feeList, "海运费及附加费", "USD");

                this.recvContainer.Value = "";
            }

            IList<CRMClientQuotationDetailEntity> feeList2 = new List<CRMClientQuotationDetailEntity>();
            if (!payJSON.Trim().Equals(""))
            {
                feeList2 = ResolveFeeJSON(payJSON.Trim(), feeList2, "人民币费用", "RMB");

                this.payContainer.Value = "";
            }

            // UpdateAll gets the same header and two lists as AddAll; any result above zero counts
            // as success.
            int sGID = gDA.UpdateAll(gEntity, feeList, feeList2);
            if (sGID > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        //报价临时应收数据转换方法
        private IList<CRMClientQuotationDetailEntity> ResolveFeeJSON(string tempJSON, IList<CRMClientQuotationDetailEntity> tempFeeEntities, string strFEETYPE, string strCURRENCY)
        {
            //应收数据JSON转为实体
            string FeeJSON = "";
            // Parsing is plain text matching: it takes the text between the first "[" and the
            // first "]", splits the rows on "},{", removes the braces, splits the fields on ","
            // and splits each field on ":". Values are therefore expected to hold none of these
            // characters.
            if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            {
                FeeJSON = tempJSON.Substring(tempJSON.IndexOf("[") + 1, tempJSON.IndexOf("]") - tempJSON.IndexOf("[") - 1);
                //拆分出每条应收费用数据JSON
                string[] arrayTISIN = FeeJSON.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);

                if (arrayTISIN.Length > 0)
                {
                    for (int i = 0; i < arrayTISIN.Length; i++)
                    {
                        arrayTISIN[i] = arrayTISIN[i].ToString().Replace("{", "");
                        arrayTISIN[i] = arrayTISIN[i].ToString().Replace("}", "");
                        string[] arraySecond = arrayTISIN[i].Split(',');
                        if (arraySecond.Length > 0)
                        {
                            CRMClientQuotationDetailEntity FEEEntity = new CRMClientQuotationDetailEntity();
                            // Set beforehand so that a row without a "cust" field stores an empty
                            // carrier.
                            FEEEntity.CARRIER = "";
                            for (int j = 0; j < arraySecond.Length; j++)
                            {
                                string[] arrayThreeFEE = arraySecond[j].Split(':');
                                // Only the keys id, fname, cust, unit, price and remark are read,
                                // and any other key is ignored; the cust value goes into CARRIER.
                                switch (arrayThreeFEE[0].Replace("\"", ""))
                                {
                                    case "id":
                                        FEEEntity.GID = arrayThreeFEE[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "fname":
                                        FEEEntity.FEENAME = UnicodeToGB(arrayThreeFEE[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "cust":
                                        FEEEntity.CARRIER = UnicodeToGB(arrayThreeFEE[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "unit":
                                        FEEEntity.UNIT = UnicodeToGB(arrayThreeFEE[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "price":
                                        // decimal.Parse throws when the price text is not a
                                        // number.
                                        FEEEntity.UNITPRICE = decimal.Parse(arrayThreeFEE[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "remark":
                                        FEEEntity.REMARK = UnicodeToGB(arrayThreeFEE[1].ToString().Replace("\"", "").Trim());
                                        break;
                                }
                            }
                            // Fields the grid does not send are filled from the page: LINKGID from
                            // the current record, and the fee type and currency from the caller.
                            FEEEntity.LINKGID = this.ViewState["GID"].ToString().Trim();
                            this.hdGID.Value = this.ViewState["GID"].ToString().Trim();
                            FEEEntity.FEETYPE = strFEETYPE.Trim();
                            FEEEntity.CURRENCY = strCURRENCY.Trim();
                            FEEEntity.CREATEUSER = this.strUserID.Trim();
                            FEEEntity.MODIFIEDUSER = this.strUserID.Trim();
                            
                            // The caller's list is filled in place and also returned, so the
                            // caller's assignment points at the same list.
                            tempFeeEntities.Add(FEEEntity);
                        }
                    }
                }
            }
            return tempFeeEntities;
        }
        //unicode转中文
        public string UnicodeToGB(string text)
        {
            UnicodeEncoding unicode = new UnicodeEncoding();
            text = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(text.Trim())));
            return text;
        }
        //unicode转中文
        public string UnicodeToGB_Old(string text)
        {
            System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(text, @"([\w]+)|(\\u([\w]{4}))"); // 分离数字、字母和\u0000格式的文本
            if (mc != null && mc.Count > 0)
            {
                System.Text.StringBuilder sbText = new System.Text.StringBuilder();
                foreach (System.Text.RegularExpressions.Match mm in mc)
                {
                    string temp = mm.Value;
                    if (temp.IndexOf("\\") < 0)
                    {
                        sbText.Append(temp);
                    }
                    else
                    {
                        string code = temp.Substring(2);
                        byte[] cc = new byte[2];

                        int hex = Convert.ToInt32(code.Substring(0, 2), 16);
                        int dex = Convert.ToInt32(code.Substring(2), 16);
                        cc[0] = (byte)dex;
                        cc[1] = (byte)hex;

                        sbText.Append(System.Text.Encoding.Unicode.GetString(cc));
                    }
                }

                return sbText.ToString();
            }
            else
            {
                // When nothing matches, the input comes back unchanged.
                return text;
            }
        }
    }
}
