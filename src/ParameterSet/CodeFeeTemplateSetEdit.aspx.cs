/*
 * Backs a popup page that creates or edits a fee template and its detail rows, gating loads and
 * saves on RangeDA range values. Page_Load reads session and query values. It then either runs the
 * save chosen by hidden h_post or, when h_post is empty, loads the record and disables the form
 * for users without rights. Hidden h_templateid carries the template GID between requests: saves
 * update when it is set, or insert under a new GUID and write that GID back. Detail rows arrive as
 * JSON-like text in h_feecache, split by SplitFeeFields and decoded by UnicodeToGB before
 * FeeTemplateDetailDA saves them as one list.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Collections.Generic;

using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.ParameterSet
{
    public partial class CodeFeeTemplateSetEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Session user id; stays null when USERID is missing from the session, and is passed as is
        /// to every RangeDA lookup and stamped as creator or modifier on saves.
        /// </summary>
        public string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        /// <summary>
        /// Template id from the query string, used by Page_Load's edit-mode range lookups;
        /// CanSaveFeeTemplate reads h_templateid instead.
        /// </summary>
        public string strGID = "";
        /// <summary>
        /// Set only when the query string carries id, and its presence is what lets the edit branch
        /// run.
        /// </summary>
        private string strFeeTemplateID;
        /// <summary>
        /// Lowercased on read, so "Add" or "EDIT" in the query string still match the "add" and
        /// "edit" checks.
        /// </summary>
        private string strHandle;

        /// <summary>
        /// Every request passes through here, and the save branch and the load-and-restrict branch
        /// are exclusive, so a save response never reloads the form from the database.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session value is read only when present, so a missing key leaves its field null
            // instead of throwing.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString();
            }
            if (Session["SHOWNAME"] != null)
            {
                this.strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                this.strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                this.strDeptName = Session["DEPTNAME"].ToString();
            }
            if (Request.QueryString["id"] != null)
            {
                this.strFeeTemplateID = Request.QueryString["id"].ToString();
                // The id is written into the hidden field on every request, so a save posted from
                // an edit page targets this record; on an add page the field keeps its posted
                // value, empty until the first insert fills it.
                this.h_templateid.Value = strFeeTemplateID;
                this.strGID = strFeeTemplateID;
            }
            if (Request.QueryString["handle"] != null)
            {
                this.strHandle = Request.QueryString["handle"].ToString().ToLower();
            }
            if (!IsPostBack)
            {
            }

            // A non-empty h_post marks a save request from the client script, and its value picks
            // the save: "3" template plus details, "2" template only, "1" details only, anything
            // else template only.
            if (this.h_post.Value.Trim() != "")
            {
                // Rights are checked again on the server for each save, because disabling controls
                // on load only changes the rendered page.
                if (!CanSaveFeeTemplate())
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>alert('无操作权限!');</script>");
                    return;
                }
                // "3" and "1" also need a non-empty h_feecache; without it they fall through to
                // the final else, so "1" with an empty cache saves only the template.
                if (h_post.Value.Trim().Equals("3") && h_feecache.Value.Trim() != "")
                {
                    SaveFeeTemplateAndDetail();
                }
                else if (h_post.Value.Trim().Equals("2"))
                {
                    SaveFeeTemplate();
                }
                else if (h_post.Value.Trim().Equals("1") && h_feecache.Value.Trim() != "")
                {
                    SaveFeeTemplateDetail();
                }
                else
                {
                    SaveFeeTemplate();
                }
            }
            else
            {
                // Reached on the first load and on any postback whose h_post is empty.
                RangeDA rangeDA = new RangeDA();
                string strranges;

                //前台是否可见权限
                strranges = rangeDA.GetVISIBLERANGE(strUserID, "modCodeFeeTemplateSet");

                //操作权限
                string strrangecontrol = rangeDA.GetOPERATERANGE(strUserID, "modCodeFeeTemplateSet");
                // In add mode, an operate range of "4" means the user may not add, so the form is
                // disabled and the popup closes itself; otherwise only the creator label is filled
                // with the session display name.
                if (strHandle == "add")
                {
                    //添加权限
                    if (strrangecontrol.Trim().Equals("4"))
                    {
                        getEnabled();
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('无添加权限!');window.close();</script>");
                        return;
                    }
                    txt_createuser.InnerHtml = strShowName;
                }
                else if (strHandle == "edit" && strFeeTemplateID != null)
                {
                    // The record is loaded before the range check so a read-only view still shows
                    // its data. No lookup runs when the visible and operate ranges are equal or
                    // the operate range is "0", so the form stays editable.
                    InitFeeTemplate(strFeeTemplateID);
                    #region 参数设置权限
                    //将操作权限跟前台权限做对比
                    string result = "";
                    //当操作权限 大于前台权限
                    if (strranges.Trim() != strrangecontrol.Trim())
                    {
                        //操作权限 个人
                        if (strrangecontrol.Trim().Equals("0"))
                        {
                        }
                        //操作权限 公司
                        else if (strrangecontrol.Trim().Equals("1"))
                        {
                            // Company range: a non-empty result for this user and template allows
                            // editing, and an empty string disables the form.
                            result = rangeDA.GetCodeFeeTemplateSetCompany(strUserID, strGID);
                            if (result == "")
                            {
                                getEnabled();
                            }
                        }
                        //操作权限 部门
                        else if (strrangecontrol.Trim().Equals("2"))
                        {
                            // The department lookup matches on session department name and company
                            // as well as user and template; an empty result disables the form.
                            result = rangeDA.GetCodeFeeTemplateSetDEPT(strDeptName, strGID, strCompanyID, strUserID);
                            if (result == "")
                            {
                                getEnabled();
                            }
                        }
                        //操作权限 群组
                        else if (strrangecontrol.Trim().Equals("3"))
                        {
                            // The group lookup checks the user against the template within the
                            // session company; an empty result disables the form.
                            result = rangeDA.GetCodeFeeTemplateSetPerson(strUserID, strGID, strCompanyID);
                            if (result == "")
                            {
                                getEnabled();
                            }
                        }
                        //操作权限 自己创建
                        else if (strrangecontrol.Trim().Equals("4"))
                        {
                            // Range "4" disables editing of any template reaching this branch,
                            // without a lookup.
                            getEnabled();
                        }
                    }
                    #endregion
                }
            }
        }

        //禁用所有控件
        protected void getEnabled()
        {
            // Sets Disabled on every input, the grid container and the save button so the page
            // renders read-only; callers add their own alert.
            dvOptype.Disabled = true;
            sel_optype.Disabled = true;
            sel_feetype.Disabled = true;
            txt_name.Disabled = true;

            txt_description.Disabled = true;
            txt_createuser.Disabled = true;
            txt_createtime.Disabled = true;
            txt_remark.Disabled = true;
            btn_update.Disabled = true;
            dvAf.Disabled = true;
            dvStl.Disabled = true;
            dvDf.Disabled = true;
            dvRfl.Disabled = true;
            mygrid_container_fee.Disabled = true;
        }

        /// <summary>
        /// 初始化 费用模版资料
        /// </summary>
        /// <param name="tempFeeTemplateID">模版GID</param>
        private void InitFeeTemplate(string tempFeeTemplateID)
        {
            // Fetches the template by GID, then its creator's record to get the display name.
            FeeTemplateEntity feeTemplateEntity = new FeeTemplateEntity();
            FeeTemplateDA feeTemplateDA = new FeeTemplateDA();
            feeTemplateEntity = feeTemplateDA.GetFeeTemplateByGID(tempFeeTemplateID);

            UserEntity userEntity = new UserEntity();
            UserDA userDA = new UserDA();
            userEntity = userDA.GetUserSignByID(feeTemplateEntity.CreateUser);

            // A null GID means no record was found for the id, and the form fields keep their
            // rendered defaults.
            if (feeTemplateEntity.GID != null)
            {
                // OpType and FeeType are integers written as select values; the save methods parse
                // them back with int.Parse.
                this.sel_optype.Value = feeTemplateEntity.OpType.ToString();
                this.sel_feetype.Value = feeTemplateEntity.FeeType.ToString();
                this.txt_name.Value = feeTemplateEntity.Name;

                this.txt_description.Value = feeTemplateEntity.Description;
                this.txt_createuser.InnerHtml = userEntity.ShowName;
                // Creation time is shown as text and is never posted back; saves do not set it.
                this.txt_createtime.InnerHtml = feeTemplateEntity.CreateTime.ToString();
                this.txt_remark.Value = feeTemplateEntity.Remark;
            }
        }

        /// <summary>
        /// 保存 费用模版资料
        /// </summary>
        private void SaveFeeTemplate()
        {
            // Only a return of 1 from the DA counts as success; any other value shows no alert.
            int result = 0;
            FeeTemplateDA feeTemplateDA = new FeeTemplateDA();
            FeeTemplateEntity feeTemplateEntity = new FeeTemplateEntity();

            // A non-empty hidden id means the template exists, so it is updated and ModifiedUser
            // is stamped; otherwise a new GUID is generated and CreateUser is stamped.
            if (h_templateid.Value.Trim() != "")
            {
                feeTemplateEntity.GID = h_templateid.Value.Trim();
                // int.Parse throws FormatException if a select posts a non-numeric value.
                feeTemplateEntity.OpType = int.Parse(sel_optype.Value);
                feeTemplateEntity.FeeType = int.Parse(sel_feetype.Value);
                feeTemplateEntity.Name = txt_name.Value.Trim();

                feeTemplateEntity.Description = txt_description.Value.Trim();
                feeTemplateEntity.ModifiedUser = this.strUserID;
                feeTemplateEntity.Remark = txt_remark.Value.Trim();
                feeTemplateEntity.CORPID = strCompanyID;
                result = feeTemplateDA.UpdateFeeTemplate(feeTemplateEntity);
                if (result == 1)
                {
                    // Reloads the opener by assigning its own URL, so the list there shows the
                    // change.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('保存成功');window.opener.location.href=window.opener.location.href;</script>");
                }
            }
            else
            {
                feeTemplateEntity.GID = System.Guid.NewGuid().ToString();
                feeTemplateEntity.OpType = int.Parse(sel_optype.Value);
                feeTemplateEntity.FeeType = int.Parse(sel_feetype.Value);
                feeTemplateEntity.Name = txt_name.Value.Trim();

                feeTemplateEntity.Description = txt_description.Value.Trim();
                feeTemplateEntity.CreateUser = this.strUserID;
                feeTemplateEntity.Remark = txt_remark.Value.Trim();
                feeTemplateEntity.CORPID = strCompanyID;
                result = feeTemplateDA.InsertFeeTemplate(feeTemplateEntity);
                if (result == 1)
                {
                    // The new GID goes back into the hidden field, so the rendered page carries it
                    // and a second save updates this template instead of inserting another.
                    h_templateid.Value = feeTemplateEntity.GID;
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('保存成功');window.opener.location.href=window.opener.location.href;</script>");
                }
            }
        }

        /// <summary>
        /// 同时保存费用显示模版与订单费用
        /// </summary>
        private void SaveFeeTemplateAndDetail()
        {
            #region 保存订费用显示模版
            // Uses the same insert-or-update steps as SaveFeeTemplate but shows no alert here,
            // because the final message also depends on the detail save.
            FeeTemplateDA feeTemplateDA = new FeeTemplateDA();
            FeeTemplateEntity feeTemplateEntity = new FeeTemplateEntity();

            int result = 0;

            if (h_templateid.Value.Trim() != "")
            {
                feeTemplateEntity.GID = h_templateid.Value.Trim();
                feeTemplateEntity.OpType = int.Parse(sel_optype.Value);
                feeTemplateEntity.FeeType = int.Parse(sel_feetype.Value);
                feeTemplateEntity.Name = txt_name.Value.Trim();

                feeTemplateEntity.Description = txt_description.Value.Trim();
                feeTemplateEntity.ModifiedUser = this.strUserID;
                feeTemplateEntity.Remark = txt_remark.Value.Trim();
                feeTemplateEntity.CORPID = strCompanyID;

                result = feeTemplateDA.UpdateFeeTemplate(feeTemplateEntity);
            }
            else
            {
                feeTemplateEntity.GID = System.Guid.NewGuid().ToString();
                feeTemplateEntity.OpType = int.Parse(sel_optype.Value);
                feeTemplateEntity.FeeType = int.Parse(sel_feetype.Value);
                feeTemplateEntity.Name = txt_name.Value.Trim();

                feeTemplateEntity.Description = txt_description.Value.Trim();
                feeTemplateEntity.CreateUser = this.strUserID;
                feeTemplateEntity.Remark = txt_remark.Value.Trim();
                feeTemplateEntity.CORPID = strCompanyID;
                result = feeTemplateDA.InsertFeeTemplate(feeTemplateEntity);
                if (result == 1)
                {
                    // The new GID is kept in the hidden field and in feeTemplateEntity; the
                    // entity's GID later becomes each detail row's TemplateID.
                    h_templateid.Value = feeTemplateEntity.GID;
                }
            }
            #endregion

            #region 保存费用显示模版子表
            // Detail rows are parsed and saved only after the template write returned 1, so rows
            // are never stored against a template that failed to save.
            if (result == 1)
            {

                if (h_feecache.Value.Trim() != "")
                {
                    string strDetailCache = "";
                    string strDetailInfo = "";

                    IList<FeeTemplateDetailEntity> addcache = new List<FeeTemplateDetailEntity>();

                    strDetailCache = h_feecache.Value.Trim();
                    // Parsing takes the text between the first '[' and the first ']'. For
                    // [{"id":"a","sort":"1"},{"id":"b","sort":"2"}], splitting on "},{" gives
                    // {"id":"a","sort":"1" and "id":"b","sort":"2"}, and the trims below remove
                    // the leftover braces.
                    if ((strDetailCache.IndexOf("[") >= 0) && (strDetailCache.IndexOf("]") > 0))
                    {
                        strDetailInfo = strDetailCache.Substring(strDetailCache.IndexOf("[") + 1, strDetailCache.IndexOf("]") - strDetailCache.IndexOf("[") - 1);
                        string[] strRows = strDetailInfo.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                        if (strRows.Length > 0)
                        {
                            for (int i = 0; i < strRows.Length; i++)
                            {
                                // Only braces at the ends of a row are trimmed, so braces inside a
                                // value survive.
                                strRows[i] = strRows[i].ToString().TrimStart('{');
                                strRows[i] = strRows[i].ToString().TrimEnd('}');
                                // Fields are split on commas outside double quotes, so a comma
                                // inside a quoted value stays in its field.
                                string[] strRow = SplitFeeFields(strRows[i]);
                                if (strRow.Length > 0)
                                {
                                    FeeTemplateDetailEntity feeTemplateDetailEntity = new FeeTemplateDetailEntity();

                                    for (int j = 0; j < strRow.Length; j++)
                                    {
                                        // The key is the text before the first colon with quotes
                                        // stripped; "sort":"2" gives key sort. Unmatched keys are
                                        // skipped, leaving that property at its default.
                                        switch (strRow[j].Split(':')[0].Replace("\"", ""))
                                        {
                                            case "id":
                                                feeTemplateDetailEntity.GID = strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim();
                                                break;
                                            case "type":
                                                // type, exchange and sort go straight into int.Parse
                                                // or decimal.Parse. An empty or non-numeric value
                                                // throws, and then no rows are saved.
                                                feeTemplateDetailEntity.FeeType = int.Parse(strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim());
                                                break;
                                            case "fname":
                                                // fname and remark split at most once, keeping any
                                                // colons inside the value. An empty name is stored
                                                // as "" without decoding.
                                                feeTemplateDetailEntity.FeeName = (strRow[j].Split(new char[] { ':' }, 2)[1].ToString().Replace("\"", "").Trim().Equals("")) ? "" : UnicodeToGB(strRow[j].Split(new char[] { ':' }, 2)[1].ToString().Replace("\"", "").Trim());
                                                break;
                                            case "cust":
                                                feeTemplateDetailEntity.CustomerName = (strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim().ToLower().Equals("null")) ? "" : UnicodeToGB(strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim());
                                                break;
                                            case "client":
                                                // The client name is decoded and mapped to its
                                                // numeric code; empty or unknown names map to 0.
                                                feeTemplateDetailEntity.Client = (strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim().Equals("")) ? GetClientIdByName("") : GetClientIdByName(UnicodeToGB(strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim()));
                                                break;
                                            case "unit":
                                                feeTemplateDetailEntity.Unit = (strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim().Equals("")) ? "" : UnicodeToGB(strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim());
                                                break;
                                            case "price":
                                                // An empty price becomes 0 instead of failing in
                                                // decimal.Parse.
                                                feeTemplateDetailEntity.UnitPrice = (strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim().Equals("")) ? 0 : decimal.Parse(strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim());
                                                break;
                                            case "cur":
                                                feeTemplateDetailEntity.Currency = strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim();
                                                break;
                                            case "exchange":
                                                feeTemplateDetailEntity.ExchangeRate = decimal.Parse(strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim());
                                                break;
                                            case "remark":
                                                feeTemplateDetailEntity.Remark = strRow[j].Split(new char[] { ':' }, 2)[1].ToString().Replace("\"", "").Trim();
                                                break;
                                            case "sort":
                                                feeTemplateDetailEntity.Sort = int.Parse(strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim());
                                                break;
                                            default:
                                                break;
                                        }
                                    }

                                    feeTemplateDetailEntity.CreateUser = this.strUserID;
                                    feeTemplateDetailEntity.ModifiedUser = this.strUserID;
                                    // TemplateID comes from the entity just inserted or updated,
                                    // so rows of a new template get its fresh GUID.
                                    feeTemplateDetailEntity.TemplateID = feeTemplateEntity.GID;
                                    // FeeCode is always saved as an empty string here.
                                    feeTemplateDetailEntity.FeeCode = "";

                                    addcache.Add(feeTemplateDetailEntity);
                                }
                            }
                        }
                    }

                    // If the cache held no bracketed rows, nothing is saved and no message is
                    // shown.
                    if (addcache.Count > 0)
                    {
                        FeeTemplateDetailDA feeTemplateDetailDA = new FeeTemplateDetailDA();
                        int resultsub = 0;
                        // All rows go to the DA in one call, and only a return of 1 counts as
                        // success.
                        resultsub = feeTemplateDetailDA.SaveFeeTemplateDetail(addcache);
                        // Resetting h_post to "0" means the rendered page no longer requests a
                        // detail save. A later post still carrying "0" takes Page_Load's final
                        // else and saves only the template.
                        h_post.Value = "0";
                        if (resultsub == 1)
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('保存成功');window.opener.location.href=window.opener.location.href;</script>");
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('操作出错');</script>");
                        }
                    }
                }
                else
                {
                    if (result == 1)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('保存成功');window.opener.location.href=window.opener.location.href;</script>");
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key7", "<script>alert('操作出错');</script>");
                    }
                }

            }
            else
            {
                // The template write did not return 1, so the details are skipped and an error
                // alert is shown.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('操作出错');</script>");
            }
            #endregion
        }

        /// <summary>
        /// 保存费用显示模版子表
        /// </summary>
        private void SaveFeeTemplateDetail()
        {
            // Saves detail rows only, attaching them to the GID currently in h_templateid; with an
            // empty hidden id the rows get an empty TemplateID.
            if (h_feecache.Value.Trim() != "")
            {
                string strDetailCache = "";
                string strDetailInfo = "";

                IList<FeeTemplateDetailEntity> addcache = new List<FeeTemplateDetailEntity>();

                strDetailCache = h_feecache.Value.Trim();
                if ((strDetailCache.IndexOf("[") >= 0) && (strDetailCache.IndexOf("]") > 0))
                {
                    strDetailInfo = strDetailCache.Substring(strDetailCache.IndexOf("[") + 1, strDetailCache.IndexOf("]") - strDetailCache.IndexOf("[") - 1);
                    string[] strRows = strDetailInfo.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                    if (strRows.Length > 0)
                    {
                        for (int i = 0; i < strRows.Length; i++)
                        {
                            // Every '{' and '}' in the row is removed here, including any inside
                            // values, whereas the combined save trims only the ends.
                            strRows[i] = strRows[i].ToString().Replace("{", "");
                            strRows[i] = strRows[i].ToString().Replace("}", "");
                            string[] strRow = SplitFeeFields(strRows[i]);
                            if (strRow.Length > 0)
                            {
                                FeeTemplateDetailEntity feeTemplateDetailEntity = new FeeTemplateDetailEntity();

                                for (int j = 0; j < strRow.Length; j++)
                                {
                                    switch (strRow[j].Split(':')[0].Replace("\"", ""))
                                    {
                                        case "id":
                                            feeTemplateDetailEntity.GID = strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        case "type":
                                            feeTemplateDetailEntity.FeeType = int.Parse(strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        case "fname":
                                            // fname and unit are decoded here even when empty;
                                            // UnicodeToGB returns an empty string unchanged.
                                            feeTemplateDetailEntity.FeeName = UnicodeToGB(strRow[j].Split(new char[] { ':' }, 2)[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        case "cust":
                                            feeTemplateDetailEntity.CustomerName = (strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim().ToLower().Equals("null")) ? "" : UnicodeToGB(strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        case "client":
                                            feeTemplateDetailEntity.Client = (strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim().Equals("")) ? GetClientIdByName("") : GetClientIdByName(UnicodeToGB(strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim()));
                                            break;
                                        case "unit":
                                            feeTemplateDetailEntity.Unit = UnicodeToGB(strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        case "price":
                                            feeTemplateDetailEntity.UnitPrice = (strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim().Equals("")) ? 0 : decimal.Parse(strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        case "cur":
                                            feeTemplateDetailEntity.Currency = strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        case "exchange":
                                            feeTemplateDetailEntity.ExchangeRate = decimal.Parse(strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        case "remark":
                                            feeTemplateDetailEntity.Remark = strRow[j].Split(new char[] { ':' }, 2)[1].ToString().Replace("\"", "").Trim();
                                            break;
                                        case "sort":
                                            feeTemplateDetailEntity.Sort = int.Parse(strRow[j].Split(':')[1].ToString().Replace("\"", "").Trim());
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                feeTemplateDetailEntity.TemplateID = h_templateid.Value.Trim();
                                feeTemplateDetailEntity.CreateUser = this.strUserID;
                                feeTemplateDetailEntity.ModifiedUser = this.strUserID;
                                feeTemplateDetailEntity.FeeCode = "";
                                addcache.Add(feeTemplateDetailEntity);
                            }
                        }
                    }
                }

                if (addcache.Count > 0)
                {
                    FeeTemplateDetailDA feeTemplateDetailDA = new FeeTemplateDetailDA();
                    int resultsub = 0;
                    // Success shows an alert and reloads the opener; any other result shows
                    // nothing, and h_post is left as posted.
                    resultsub = feeTemplateDetailDA.SaveFeeTemplateDetail(addcache);
                    if (resultsub == 1)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key9", "<script>alert('保存成功');window.opener.location.href=window.opener.location.href;</script>");
                    }
                }
            }
        }

        /// <summary>  
        /// Unicode字符\uXXXX解码  
        /// </summary>  
        public string UnicodeToGB(string text)
        {
            UnicodeEncoding ue = new UnicodeEncoding();
            text = ue.GetString(ue.GetBytes(Regex.Unescape(text.Trim())));
            return text;
        }

        /// <summary>  
        /// Unicode字符\uXXXX解码  
        /// </summary>  
        public string UnicodeToGB_Old(string text)
        {
            MatchCollection mc = Regex.Matches(text, @"([\w]+)|(\\u([\w]{4}))");
            if (mc != null && mc.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (Match ma in mc)
                {
                    string v = ma.Value;
                    if (v.IndexOf(@"\") < 0)
                    {
                        sb.Append(v); continue;
                    }
                    string word = v.Substring(2);
                    byte[] codes = new byte[2];
                    int code = Convert.ToInt32(word.Substring(0, 2), 16);
                    int code2 = Convert.ToInt32(word.Substring(2), 16);
                    codes[0] = (byte)code2;
                    codes[1] = (byte)code;
                    sb.Append(Encoding.Unicode.GetString(codes));
                }
                return sb.ToString();
            }
            else
            {
                // With no matches the input is returned unchanged.
                return text;
            }
        }

        /// <summary>
        /// Maps each of the fourteen fixed client-role names to codes 1 through 14 in the listed
        /// order; any other text, including an empty string, returns 0.
        /// </summary>
        private int GetClientIdByName(string strClientName)
        {
            int clientId = 0;
            switch (strClientName)
            {
                case "船公司":
                    clientId = 1;
                    break;
                case "订舱代理":
                    clientId = 2;
                    break;
                case "场站":
                    clientId = 3;
                    break;
                case "车队":
                    clientId = 4;
                    break;
                case "委托单位":
                    clientId = 5;
                    break;
                case "报关行":
                    clientId = 6;
                    break;
                case "代理":
                    clientId = 7;
                    break;
                case "航空公司":
                    clientId = 8;
                    break;
                case "发货人":
                    clientId = 9;
                    break;
                case "收货人":
                    clientId = 10;
                    break;
                case "通知人":
                    clientId = 11;
                    break;
                case "船代":
                    clientId = 12;
                    break;
                case "码头":
                    clientId = 13;
                    break;
                case "其他":
                    clientId = 14;
                    break;
                default:
                    clientId = 0;
                    break;
            }
            return clientId;
        }

        /// <summary>
        /// Repeats Page_Load's range rules for the id in h_templateid. Equal visible and operate
        /// ranges allow any edit, and ranges "1", "2" and "3" need a non-empty result from the
        /// company, department or group lookup. Any other value is allowed unless it is "4". For
        /// example, range "2" with an empty department result returns false.
        /// </summary>
        private bool CanSaveFeeTemplate()
        {
            RangeDA rangeDA = new RangeDA();
            string strranges = rangeDA.GetVISIBLERANGE(strUserID, "modCodeFeeTemplateSet").Trim();
            string strrangecontrol = rangeDA.GetOPERATERANGE(strUserID, "modCodeFeeTemplateSet").Trim();
            string strid = h_templateid.Value.Trim();
            // An empty hidden id means the save will insert, so only the add rule applies: allowed
            // unless the operate range is "4".
            if (strid == "")
                return !strrangecontrol.Equals("4");
            if (strranges == strrangecontrol)
                return true;
            if (strrangecontrol.Equals("1"))
                return rangeDA.GetCodeFeeTemplateSetCompany(strUserID, strid) != "";
            if (strrangecontrol.Equals("2"))
                return rangeDA.GetCodeFeeTemplateSetDEPT(strDeptName, strid, strCompanyID, strUserID) != "";
            if (strrangecontrol.Equals("3"))
                return rangeDA.GetCodeFeeTemplateSetPerson(strUserID, strid, strCompanyID) != "";
            return !strrangecontrol.Equals("4");
        }

        /// <summary>
        /// Scans once, toggling inQuote on each double quote and splitting on commas outside
        /// quotes. A backslash skips the next character, so an escaped quote does not toggle. For
        /// example, "a":"x,y","b":"1" gives "a":"x,y" and "b":"1".
        /// </summary>
        private string[] SplitFeeFields(string row)
        {
            List<string> fields = new List<string>();
            bool inQuote = false;
            int start = 0;
            for (int k = 0; k < row.Length; k++)
            {
                if (row[k] == '\\') { k++; }
                else if (row[k] == '"') { inQuote = !inQuote; }
                else if (row[k] == ',' && !inQuote) { fields.Add(row.Substring(start, k - start)); start = k + 1; }
            }
            // The text after the last comma is always added, so the result has at least one
            // element, even for an empty row.
            fields.Add(row.Substring(start));
            return fields.ToArray();
        }
    }
}
