/*
 * Handles requests from the sea-import fee screens and writes each answer straight to the
 * response. Page_Load copies the logged-in user from Session and the action and its arguments from
 * the query string into instance fields, then picks one handler by the handle value. Handlers read
 * and delete fee and CRM fee records through the data-access classes, check the user's rights
 * through UserAuthorityManage, and build paged SQL for fee lists and bill lists with the user's
 * visible-range condition appended. A set of fee rows the user has picked is kept in Session as a
 * DataTable under a cache name chosen by the client. CacheOpSeae and CacheFee add and remove rows
 * in that set, GetFeeDataSource marks listed fees already in it, and ImportHistoryFee and
 * InitImportFeeHistoryCache test and clear it. Several handlers read the fields rather than their
 * own parameters, so the fields must be filled before any handler runs.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;

using CalbeRo.EntityDA;
using CalbeRo.Models;
using CalbeRo.Authority;

namespace CalbeRo.ZenmerioInfoLCL
{
    public partial class ZenmerioFeeLCLService : System.Web.UI.Page
    {
        private const int iResult = -99;

        //客户端传过来的费用GID
        private string strFeeGid;
        /// <summary>
        /// Names the operation Page_Load dispatches to; it is compared exactly and is
        /// case-sensitive.
        /// </summary>
        private string strHandle;
        /// <summary>
        /// Bill number from the bsno query value; it is escaped before being put into any SQL
        /// literal.
        /// </summary>
        private string strBSNO;
        /// <summary>
        /// GID of a CRM order fee, used only by the deletecrmfee and recovercrmfee operations.
        /// </summary>
        private string strCrmOrderFeeID;
        private decimal dAmount;

        //1：代表应收，2：代表应付
        private int iFeeType;
        /// <summary>
        /// Session-derived identity values (user, company, display name, department) that
        /// UserAuthorityManage uses for range checks and visible-range SQL; each stays null when
        /// its Session entry is missing.
        /// </summary>
        private string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        /// <summary>
        /// Trimmed, lower-cased opname value, matched in ValidateFeeOperatePower against a fixed
        /// set of words when the fee does not exist yet.
        /// </summary>
        private string strOperateName;

        //使用模板里的费用名称ID
        private string strTemplateID;
        //使用模板的缓存名字
        private string strTemplateCacheName;

        //当前页
        private int iCurrentPage;
        //每页显示多少条记录
        private int iShowPage;
        //搜索条件
        private string strSearch;
        //缓存的名字
        private string strCacheName;
        /// <summary>
        /// Session key of an earlier selection whose rows CacheOpSeae copies into the current
        /// selection.
        /// </summary>
        private string strOldCacheName;
        /// <summary>
        /// Comes from the op query value and holds "check" or "uncheck" for the caching handlers,
        /// not an operation name.
        /// </summary>
        private string strCheckType;


        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each Session value is copied only when present, so a missing entry leaves its field
            // null; validateop tests strUserID and does not run without it.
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

            // Query values that are absent leave their fields null, and those nulls keep the
            // matching handlers below from running.
            if (Request.QueryString["gid"] != null)
            {
                strFeeGid = Request.QueryString["gid"].ToString();
            }

            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }

            if (Request.QueryString["bsno"] != null)
            {
                strBSNO = Request.QueryString["bsno"].ToString();
            }

            if (Request.QueryString["crmfee"] != null)
            {
                strCrmOrderFeeID = Request.QueryString["crmfee"].ToString();
            }

            if (Request.QueryString["feetype"] != null)
            {
                // int.Parse throws on a non-numeric feetype. When feetype is absent the value is
                // 0, and that blocks validateop and getfee.
                iFeeType = int.Parse(Request.QueryString["feetype"].ToString());
            }
            else
            {
                iFeeType = 0;
            }

            if (Request.QueryString["amount"] != null)
            {
                dAmount = decimal.Parse(Request.QueryString["amount"].ToString());
            }
            else
            {
                dAmount = 0M;
            }

            if (Request.QueryString["opname"] != null)
            {
                // Trimming and lower-casing let ValidateFeeOperatePower compare against lowercase
                // words such as "add" whatever case the client sends; an empty opname is accepted
                // there as well.
                strOperateName = Request.QueryString["opname"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["tempcache"] != null)
            {
                strTemplateCacheName = Request.QueryString["tempcache"].ToString().Trim();
            }

            if (Request.QueryString["tid"] != null)
            {
                strTemplateID = Request.QueryString["tid"].ToString().Trim();
            }


            if (Request.QueryString["cur_page"] != null)
            {
                // cur_page and show_page default to 0. A 0 in either one makes GetOpSeaeList
                // return every row unpaged and leaves GetFeeDataSource with no paged query.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }

            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
            }

            if (Request.QueryString["search"] != null)
            {
                UnicodeEncoding converter = new UnicodeEncoding();
                // Regex.Unescape turns escape sequences in the search text, such as a backslash-u
                // code, into real characters before the text is split into search conditions.
                strSearch = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString())));
            }

            if (Request.QueryString["cachename"] != null)
            {
                strCacheName = Request.QueryString["cachename"].ToString();
            }

            if (Request.QueryString["oldcache"] != null)
            {
                strOldCacheName = Request.QueryString["oldcache"].ToString();
            }

            if (Request.QueryString["op"] != null)
            {
                strCheckType = Request.QueryString["op"].ToString();
            }

            // At most one branch can match because handle holds a single value. Each branch also
            // needs its own arguments; if they are missing nothing is written and the response
            // body is empty. Integer results are written as their decimal text.
            if (strHandle != null)
            {
                if (strHandle == "checkopstatus" && strBSNO != null)
                {
                    Response.Write(ValidateOpStatus(strBSNO));
                }

                if (strHandle == "deletecrmfee" && strCrmOrderFeeID != null)
                {
                    Response.Write(DeleteCrmOrderFee(strCrmOrderFeeID));
                }

                if (strHandle == "recovercrmfee" && strCrmOrderFeeID != null)
                {
                    Response.Write(RecoverCrmOrderFee(strCrmOrderFeeID));
                }

                if (strHandle == "delete" && strFeeGid != null)
                {
                    Response.Write(DeleteOpSeaeFee(strFeeGid));
                }

                if (strHandle == "recover" && strFeeGid != null)
                {
                    Response.Write(RecoveOpSeaeFee(strFeeGid));
                }

                if (strHandle == "validateop" && strFeeGid != null && strUserID != null && iFeeType != 0)
                {
                    Response.Write(ValidateFeeOperatePower(strFeeGid, iFeeType));
                }

                if (strHandle == "removeimport" && strTemplateCacheName != null && strTemplateID != null)
                {
                    Response.Write(RemoveFeeImportTemplateFromCache(strTemplateID, strTemplateCacheName));
                }

                // getfee requires a positive feetype, but getfeepage does not. With feetype
                // absent, GetFeeListPage falls into neither type branch, so its count has no type
                // or bill filter.
                if (strHandle == "getfee" && iFeeType > 0 && strBSNO != null)
                {
                    Response.Write(GetFeeDataSource(iFeeType, strBSNO));
                }

                if (strHandle == "getfeepage" && strBSNO != null)
                {
                    Response.Write(GetFeeListPage(strBSNO, iFeeType));
                }

                // getopseae and getopseaepage take no required arguments; paging, search and cache
                // name come from the fields.
                if (strHandle == "getopseae")
                {
                    Response.Write(GetOpSeaeList());
                }

                if (strHandle == "getopseaepage")
                {
                    Response.Write(GetOpZenmerioListPage());
                }

                // Both caching handlers need a cache name and a check type. CacheOpSeae also reads
                // iFeeType and strOldCacheName from the fields.
                if (strHandle == "checkopseae" && strBSNO != null && strCacheName != null && strCheckType != null)
                {
                    Response.Write(CacheOpSeae(strCacheName, strBSNO, strCheckType));
                }

                if (strHandle == "checkfee" && strFeeGid != null && strCacheName != null && strCheckType != null)
                {
                    Response.Write(CacheFee(strCacheName, strFeeGid, strCheckType));
                }

                if (strHandle == "importhistory" && strCacheName != null)
                {
                    Response.Write(ImportHistoryFee(strCacheName));
                }

                if (strHandle == "inithistory" && strCacheName != null)
                {
                    Response.Write(InitImportFeeHistoryCache(strCacheName));
                }
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns></returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubles every single quote, so a value such as O'Neil becomes O''Neil and stays one
            // string inside the quoted SQL literals built below. A null input returns null.
            return value == null ? null : value.Replace("'", "''");
        }

        #region 删除、还原费用，验证费用的操作权限
        /// <summary>
        /// 删除费用模板里的项目
        /// </summary>
        /// <param name="tempTemplateID">客户端传过来的模板ID</param>
        /// <param name="tempCacheName">缓存费用模板明细的名字</param>
        /// <returns>成功(1),失败(2)</returns>
        private int RemoveFeeImportTemplateFromCache(string tempTemplateID, string tempCacheName)
        {
            // Removes the first cached template row whose trimmed GID equals the template id and
            // writes the table back, or drops the Session key once no rows remain. Returns 1 in
            // both cases.
            int iReturnValue = 0;
            // Starting from an empty table means a missing Session entry goes through the loop
            // with no rows, reaches Session.Remove, and still returns 1.
            DataTable tableCache = new DataTable();
            if (Session[tempCacheName] != null)
            {
                tableCache = (DataTable)Session[tempCacheName];
            }

            if (tableCache != null)
            {
                for (int i = 0; i < tableCache.Rows.Count; i++)
                {
                    // Only the cached GID is trimmed here; tempTemplateID was already trimmed in
                    // Page_Load, so both sides compare without surrounding spaces.
                    if (tableCache.Rows[i]["GID"].ToString().Trim().Equals(tempTemplateID))
                    {
                        tableCache.Rows.RemoveAt(i);
                        // The loop breaks after the first match, so duplicate GIDs in the cache
                        // lose only one row per call.
                        break;
                    }
                }

                if (tableCache.Rows.Count > 0)
                {
                    Session[tempCacheName] = tableCache;
                    iReturnValue = 1;
                }
                else
                {
                    // Dropping the key when the table empties makes later null checks on this
                    // Session entry treat the template list as absent rather than as an empty
                    // table.
                    Session.Remove(tempCacheName);
                    iReturnValue = 1;
                }
            }
            else
            {
                iReturnValue = 2;
            }
            return iReturnValue;
        }

        /// <summary>
        /// 验证费用的操作权限
        /// </summary>
        /// <param name="strFeeID">费用GID</param>
        /// <param name="tempFeeType">费用类型：应收费用或者应付费用</param>
        /// <returns>
        /// 操作范围的验证结果,1代表该编辑的费用已经被删除
        /// </returns>
        private int ValidateFeeOperatePower(string strFeeID, int tempFeeType)
        {
            // Loads the fee and chooses the check by whether it exists. An existing fee with a GID
            // is checked against the fee module for edits, returning what CheckOperateRange
            // returns. A fee whose record came back without a GID returns 1, meaning deleted. A
            // missing fee is treated as a new fee and checked against the bill list for strBSNO.
            // The result stays 0 when the user has no operate type or the opname is not
            // recognised.
            int iReturnValue = 0;
            FeeDA oFeeDA = new FeeDA();
            FeeEntity oFeeEntity = oFeeDA.GetFeeByID(strFeeID);
            
            //验证权限
            if (tempFeeType == 1)
            {
                if (oFeeEntity != null)
                {
                    if (oFeeEntity.GID != null)
                    {
                        //编辑费用
                        UserAuthorityManage Authority = new UserAuthorityManage(strUserID, "modZenmerioLCLRecvFeeManagement");
                        if (Authority.OperateType != AuthorityType.NULL)
                        {
                            // For an edit, the fee id is passed as the record to check and the
                            // bill number argument is empty.
                            iReturnValue = Authority.CheckOperateRange(ModuleType.SEAIRECVFEE, Authority.OperateType,
                                strShowName, strCompanyID, strDeptName, "", strFeeID, strUserID);
                        }
                    }
                    else
                    {
                        iReturnValue = 1;
                    }
                }
                else
                {
                    if (strOperateName != null)
                    {
                        // A missing fee counts as a new fee only for these operation names or an
                        // empty name; any other name leaves the result at 0.
                        if (strOperateName == "add" || strOperateName == "gain" || strOperateName == "print"
                            || strOperateName == "import" || strOperateName == "save" || strOperateName == "select" || strOperateName == "")
                        {
                            // The operate type comes from the fee module, but the range check runs
                            // on the bill-list module with the bill number. The user therefore
                            // needs both a fee right and access to the bill.
                            UserAuthorityManage AuthorityList = new UserAuthorityManage(strUserID, "modSeaImportLCLList");
                            UserAuthorityManage Authority = new UserAuthorityManage(strUserID, "modZenmerioLCLRecvFeeManagement");
                            if (Authority.OperateType != AuthorityType.NULL)
                            {
                                //新增费用
                                iReturnValue = AuthorityList.CheckOperateRange(ModuleType.OPSEAILIST, Authority.OperateType,
                                       strShowName, strCompanyID, strDeptName, strBSNO, "", strUserID);
                            }
                        }
                    }
                }

            }
            else
            {
                // Mirrors the receivable branch above, but uses the payable module name and
                // ModuleType.SEAIPAYFEE for the edit check.
                if (oFeeEntity != null)
                {
                    if (oFeeEntity.GID != null)
                    {
                        //编辑费用
                        UserAuthorityManage Authority = new UserAuthorityManage(strUserID, "modZenmerioLCLPayFeeManagement");
                        if (Authority.OperateType != AuthorityType.NULL)
                        {
                            iReturnValue = Authority.CheckOperateRange(ModuleType.SEAIPAYFEE, Authority.OperateType,
                                strShowName, strCompanyID, strDeptName, "", strFeeID, strUserID);
                        }
                    }
                    else
                    {
                        iReturnValue = 1;
                    }
                }
                else
                {
                    if (strOperateName != null)
                    {
                        if (strOperateName == "add" || strOperateName == "gain" || strOperateName == "print"
                            || strOperateName == "import" || strOperateName == "save" || strOperateName == "select" || strOperateName == "")
                        {
                            UserAuthorityManage AuthorityList = new UserAuthorityManage(strUserID, "modSeaImportLCLList");
                            UserAuthorityManage Authority = new UserAuthorityManage(strUserID, "modZenmerioLCLPayFeeManagement");
                            if (Authority.OperateType != AuthorityType.NULL)
                            {
                                //新增费用
                                iReturnValue = AuthorityList.CheckOperateRange(ModuleType.OPSEAILIST, Authority.OperateType,
                                       strShowName, strCompanyID, strDeptName, strBSNO, "", strUserID);
                            }
                        }
                    }
                }
            }

            return iReturnValue;
        }

        /// <summary>
        /// 删除CRM费用
        /// </summary>
        /// <param name="tempCrmOrderFeeID">费用的GID</param>
        /// <returns>失败返回0;大于0成功</returns>
        private int DeleteCrmOrderFee(string tempCrmOrderFeeID)
        {
            // Looks up the CRM fee and deletes it by GID, passing its currency, type, amount, rate
            // and bill number along. The return value is whatever DeleteFeeByGid returns; it is 0
            // when the fee is not found or has no GID.
            int iReturnValue = 0;
            CrmOrderFeeEntity oCrmOrderFeeEntity = new CrmOrderFeeEntity();
            CrmOrderFeeDA oCrmOrderFeeDA = new CrmOrderFeeDA();
            oCrmOrderFeeEntity = oCrmOrderFeeDA.GetFeeByID(tempCrmOrderFeeID);

            if (oCrmOrderFeeEntity != null)
            {
                if (oCrmOrderFeeEntity.GID != null)
                {
                    iReturnValue = oCrmOrderFeeDA.DeleteFeeByGid(oCrmOrderFeeEntity.GID, oCrmOrderFeeEntity.Currency,
                        oCrmOrderFeeEntity.FeeType, oCrmOrderFeeEntity.Amount, oCrmOrderFeeEntity.ExchangeRate, oCrmOrderFeeEntity.BSNO);
                }
            }
            return iReturnValue;
        }

        /// <summary>
        /// 还原CRM费用
        /// </summary>
        /// <param name="tempCrmOrderFeeID">费用的GID</param>
        /// <returns>失败返回0;大于0返回费用展现</returns>
        private string RecoverCrmOrderFee(string tempCrmOrderFeeID)
        {
            // Reads the CRM fee and returns it as one comma-separated line for the client to
            // rebuild a grid row; nothing is written to the database. The string "0" means the fee
            // is not found or has no GID.
            string strReturnValue = "0";
            CrmOrderFeeEntity oCrmOrderFeeEntity = new CrmOrderFeeEntity();
            CrmOrderFeeDA oCrmOrderFeeDA = new CrmOrderFeeDA();
            oCrmOrderFeeEntity = oCrmOrderFeeDA.GetFeeByID(tempCrmOrderFeeID);

            if (oCrmOrderFeeEntity != null)
            {
                if (oCrmOrderFeeEntity.GID != null)
                {
                    // The field order must match the client grid: GID, empty, fee name, customer,
                    // unit, unit price, quantity, commission rate, amount, currency, exchange
                    // rate, empty, remark, and advance-pay flag. That makes 14 values and 13
                    // commas.
                    StringBuilder sbtemp = new StringBuilder();

                    sbtemp.Append(oCrmOrderFeeEntity.GID + ",");
                    sbtemp.Append("" + ",");
                    sbtemp.Append(oCrmOrderFeeEntity.FeeName + ",");
                    sbtemp.Append(oCrmOrderFeeEntity.CustomerName + ",");

                    sbtemp.Append(oCrmOrderFeeEntity.Unit + ",");
                    sbtemp.Append(oCrmOrderFeeEntity.UnitPrice.ToString() + ",");
                    sbtemp.Append(oCrmOrderFeeEntity.Quantity.ToString() + ",");
                    sbtemp.Append(oCrmOrderFeeEntity.CommissionRate.ToString() + ",");

                    sbtemp.Append(oCrmOrderFeeEntity.Amount.ToString() + ",");
                    sbtemp.Append(oCrmOrderFeeEntity.Currency + ",");
                    sbtemp.Append(oCrmOrderFeeEntity.ExchangeRate.ToString() + ",");
                    sbtemp.Append("" + ",");

                    sbtemp.Append(oCrmOrderFeeEntity.Remark + ",");
                    // The advance-pay flag is written as 1 or 0 with no trailing comma, so it
                    // closes the line.
                    sbtemp.Append(oCrmOrderFeeEntity.IsAdvancePay == true ? 1 : 0);

                    strReturnValue = sbtemp.ToString();
                }
            }

            return strReturnValue;
        }

        /// <summary>
        /// 还原费用
        /// </summary>
        /// <param name="tempFeeID"></param>
        /// <returns>返回-3失败 </returns>
        private string RecoveOpSeaeFee(string tempFeeID)
        {
            // Same line layout as RecoverCrmOrderFee, built from a ch_fee record. Returns "-3"
            // when no record comes back, and it is also read-only.
            string strReturnValue = "";
            FeeDA oFeeDA = new FeeDA();
            FeeEntity oFeeEntity = new FeeEntity();
            oFeeEntity = oFeeDA.GetFeeByID(tempFeeID);

            // Unlike the CRM version, there is no GID check here, so a record returned without a
            // GID still produces a line that starts with an empty first value.
            if (oFeeEntity != null)
            {
                StringBuilder sbtemp = new StringBuilder();

                sbtemp.Append(oFeeEntity.GID + ",");
                sbtemp.Append("" + ",");
                sbtemp.Append(oFeeEntity.FeeName + ",");
                sbtemp.Append(oFeeEntity.CustomerName + ",");

                sbtemp.Append(oFeeEntity.Unit + ",");
                sbtemp.Append(oFeeEntity.UnitPrice.ToString() + ",");
                sbtemp.Append(oFeeEntity.Quantity.ToString() + ",");
                sbtemp.Append(oFeeEntity.CommissionRate.ToString() + ",");

                sbtemp.Append(oFeeEntity.Amount.ToString() + ",");
                sbtemp.Append(oFeeEntity.Currency + ",");
                sbtemp.Append(oFeeEntity.ExchangeRate.ToString() + ",");
                sbtemp.Append("" + ",");

                sbtemp.Append(oFeeEntity.Remark + ",");
                sbtemp.Append(oFeeEntity.IsAdvancePay == true ? 1 : 0);

                strReturnValue = sbtemp.ToString();
            }
            else
            {
                strReturnValue = "-3";
            }

            return strReturnValue;
        }

        /// <summary>
        /// 删除费用
        /// </summary>
        /// <param name="tempFeeID">费用GID</param>
        /// <returns>返回0失败,2代表费用不存在</returns>
        private int DeleteOpSeaeFee(string tempFeeID)
        {
            // Returns 2 when the fee is missing or has no GID, 0 when its status forbids deletion,
            // and otherwise the value from DeleteFeeByGid.
            int iReturnValue = 0;
            FeeDA oFeeDA = new FeeDA();
            FeeEntity oFeeEntity = new FeeEntity();
            oFeeEntity = oFeeDA.GetFeeByID(tempFeeID);

            if (oFeeEntity != null)
            {
                if (oFeeEntity.GID != null)
                {
                    // Only statuses 1 and 6 may be deleted; getBillStatusNameTable labels these
                    // 录入状态 and 驳回提交. Any other status leaves the result at 0.
                    if (oFeeEntity.FeeStatus == 1 || oFeeEntity.FeeStatus == 6)
                    {
                        iReturnValue = oFeeDA.DeleteFeeByGid(oFeeEntity.GID, oFeeEntity.Currency, oFeeEntity.FeeType, oFeeEntity.Amount, oFeeEntity.ExchangeRate, oFeeEntity.BSNO);
                    }
                }
                else
                {
                    iReturnValue = 2;
                }
            }
            else
            {
                iReturnValue = 2;
            }
            return iReturnValue;
        }
        #endregion

        /// <summary>
        /// 操作业务状态和海进是否录入费用状态
        /// </summary>
        /// <returns></returns>
        private string ValidateOpStatus(string tempBSNO)
        {
            // Combines two checks on a bill into the JSON from GetJosonResult. opstatus is -1 when
            // any status row for the bill reads 退载 and 1 otherwise. feestatus is -1 when the
            // sea-import record has FEESTATUS set and 1 otherwise.
            string strReturnValue = "";
            int opstatus = 0;
            int opseaifeestatus = 0;

            OpStatusDA oOpStatusDA = new OpStatusDA();
            IList<OpStatusEntity> oOpStatusEntityList = new List<OpStatusEntity>();
            oOpStatusEntityList = oOpStatusDA.GetOpStatusByBSNO(tempBSNO);

            if (oOpStatusEntityList.Count > 0)
            {
                foreach (OpStatusEntity oOpStatusEntity in oOpStatusEntityList)
                {
                    // Status text is trimmed before the exact comparison, and the first match is
                    // enough to stop the scan.
                    if (oOpStatusEntity.Status.Trim().Equals("退载"))
                    {
                        opstatus = -1;
                        break;
                    }
                }

                if (opstatus == 0)
                {
                    opstatus = 1;
                }
            }
            else
            {
                // A bill with no status rows counts as operable, so the result is 1 rather than 0.
                opstatus = 1;
            }

            TopZenmerioEntity opseai = new TopZenmerioEntity();
            SeaImportInfoDA oSeaImportInfoDA = new SeaImportInfoDA();
            opseai = oSeaImportInfoDA.GetID(tempBSNO);

            if (opseai != null)
            {
                if (opseai.BSNO != null)
                {
                    // A missing record and a record without a bill number both fall to 1, the same
                    // as a record whose fee flag is not set.
                    if (opseai.FEESTATUS == true)
                    {
                        opseaifeestatus = -1;
                    }
                    else
                    {
                        opseaifeestatus = 1;
                    }
                }
                else
                {
                    opseaifeestatus = 1;
                }
            }
            else
            {
                opseaifeestatus = 1;
            }

            strReturnValue = GetJosonResult(opstatus, opseaifeestatus);
            return strReturnValue;
        }

        /// <summary>
        /// 返回结果
        /// </summary>
        /// <param name="tempOpStatus">操作单业务状态</param>
        /// <param name="tempOpSeaeFeeStatus">操作单海进是否录入费用标识</param>
        /// <returns></returns>
        private string GetJosonResult(int tempOpStatus, int tempOpSeaeFeeStatus)
        {
            // Output shape: {"valid":[{"opstatus":1,"feestatus":-1}]}. This is one object inside
            // an array, with keys quoted and integer values written as-is.
            StringBuilder sbrResult = new StringBuilder();
            sbrResult.Append("{");
            sbrResult.Append("\"valid\":");
            sbrResult.Append("[");
            {
                sbrResult.Append("{");
                //业务状态
                //-1不相符,1可以操作
                sbrResult.Append("\"opstatus\":" + tempOpStatus + ",");
                //海进是否录入费用标识
                //-1已经录入费用,1未录入费用
                sbrResult.Append("\"feestatus\":" + tempOpSeaeFeeStatus + "");
                sbrResult.Append("}");
            }
            sbrResult.Append("]");
            sbrResult.Append("}");
            return sbrResult.ToString();
        }

        /// <summary>
        /// 获取费用
        /// </summary>
        /// <param name="tempFeeType">费用类型：1应收，2应付</param>
        /// <param name="tempBSNO">工作单票号</param>
        /// <returns></returns>
        private string GetFeeDataSource(int tempFeeType, string tempBSNO)
        {
            // Returns one page of fees for the bill as {rows:[{id:"GID",data:["1" or "0", ...]}]}.
            // The id is column 0 (GID). data starts with a selected flag taken from the Session
            // selection, followed by columns 1 to n-1 in SELECT order. The page size and page
            // number come from the fields.
            FeeDA oFeeDA = new FeeDA();
            //获取费用数据源
            DataTable tableFee;
            tempBSNO = EscapeSqlValue(tempBSNO);

            #region 前N条记录
            string strsql1 = "";
            string strsql2 = "";
            //IN查询到的列表
            string strsql3 = "";

            string strFeeWhere = "";

            // When cur_page or show_page is 0, or iFeeType is neither 1 nor 2, strsql1 stays empty
            // and no paged query is built.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    if (iFeeType == 1)
                    {
                        UserAuthorityManage oUserAuthorityManage = new UserAuthorityManage(strUserID, "modZenmerioLCLRecvFeeManagement");
                        if (oUserAuthorityManage.OperateType != AuthorityType.NULL)
                        {
                            // GetVisibleRangeSql adds the user's visibility condition; it is
                            // appended right after the bill filter, so it is expected to start
                            // with its own AND.
                            string strwheresql = oUserAuthorityManage.GetVisibleRangeSql(oUserAuthorityManage.VisibleType,
                                ModuleType.SEAIRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            strFeeWhere = strwheresql;
                        }
                        strsql1 = string.Format(" SELECT {0} A.GID, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, " +
                            " A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE " +
                            " FROM ch_fee as A " +
                            " LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                            " WHERE A.FEETYPE = 1 AND A.BSNO = '" + tempBSNO + "' " + strFeeWhere + " ORDER BY A.ENTERDATE DESC "
                            , "top " + iShowPage.ToString());

                    }
                    else if (iFeeType == 2)
                    {
                        UserAuthorityManage oUserAuthorityManage = new UserAuthorityManage(strUserID, "modZenmerioLCLPayFeeManagement");
                        if (oUserAuthorityManage.OperateType != AuthorityType.NULL)
                        {
                            string strwheresql = oUserAuthorityManage.GetVisibleRangeSql(oUserAuthorityManage.VisibleType, 
                                ModuleType.SEAIPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            strFeeWhere = strwheresql;
                        }
                        strsql1 = string.Format(" SELECT {0} A.GID,A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, " +
                            " A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE " +
                            " FROM ch_fee as A " +
                            " LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                            " WHERE A.FEETYPE = 2 AND A.BSNO = '" + tempBSNO + "' " + strFeeWhere + " ORDER BY A.ENTERDATE DESC "
                            , "top " + iShowPage.ToString());
                    }
                }
                else
                {
                    // Pages after the first use TOP with NOT IN. For example, page 3 with 10 per
                    // page gives strsql2 "top 20" and strsql3 "top 10", so the query takes the
                    // newest 10 fees that are not among the newest 20, which are rows 21 to 30 by
                    // ENTERDATE DESC.
                    strsql2 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strsql3 = "top " + iShowPage.ToString();

                    if (iFeeType == 1)
                    {
                        UserAuthorityManage oUserAuthorityManage = new UserAuthorityManage(strUserID, "modZenmerioLCLRecvFeeManagement");
                        if (oUserAuthorityManage.OperateType != AuthorityType.NULL)
                        {
                            string strwheresql = oUserAuthorityManage.GetVisibleRangeSql(oUserAuthorityManage.VisibleType, 
                                ModuleType.SEAIRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            strFeeWhere = strwheresql;
                        }

                        strsql1 = string.Format(" SELECT {0} A.GID,A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, "
                            + " A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE "
                            + " FROM ch_fee as A "
                            + " LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID "
                            + " WHERE A.FEETYPE = 1 AND A.BSNO = '" + tempBSNO + "' " + strFeeWhere 
                            + " AND A.GID NOT IN ( SELECT {1} GID FROM ch_fee WHERE FEETYPE = 1 AND BSNO = '" + tempBSNO + "' " + strFeeWhere + "  ORDER BY ENTERDATE DESC)" 
                            + " ORDER BY A.ENTERDATE DESC ", strsql3, strsql2);
                    }
                    else if (iFeeType == 2)
                    {
                        UserAuthorityManage oUserAuthorityManage = new UserAuthorityManage(strUserID, "modZenmerioLCLPayFeeManagement");
                        if (oUserAuthorityManage.OperateType != AuthorityType.NULL)
                        {
                            string strwheresql = oUserAuthorityManage.GetVisibleRangeSql(oUserAuthorityManage.VisibleType, 
                                ModuleType.SEAIPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            strFeeWhere = strwheresql;
                        }

                        strsql1 = string.Format(" SELECT {0} A.GID,A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, "
                            + " A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE "
                            + " FROM ch_fee as A "
                            + " LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID "
                            + " WHERE A.FEETYPE = 2 AND A.BSNO = '" + tempBSNO + "' " + strFeeWhere
                            + " AND A.GID NOT IN ( SELECT {1} GID FROM ch_fee WHERE FEETYPE = 2 AND BSNO = '" + tempBSNO + "' " + strFeeWhere + "  ORDER BY ENTERDATE DESC)"
                            + " ORDER BY A.ENTERDATE DESC ", strsql3, strsql2);
                    }
                }
            }
            #endregion

            tableFee = oFeeDA.GetExcuteSql(strsql1).Tables[0];
            DataTable tableCacheFee = null;
            // strCacheName may name no Session entry, and then every row is sent as unselected.
            if (Session[strCacheName] != null)
            {
                tableCacheFee = (DataTable)Session[strCacheName];
            }

            StringBuilder stbReturnValue = new StringBuilder();
            //开始轮回费用
            stbReturnValue.Append("{");
            stbReturnValue.Append("rows:[");
            for (int i = 0; i < tableFee.Rows.Count; i++)
            {
                stbReturnValue.Append("{id:\"" + tableFee.Rows[i][0].ToString() + "\",");
                stbReturnValue.Append("data:[");

                //判读是否已经选中
                if (tableCacheFee != null)
                {
                    if (tableCacheFee.Rows.Count > 0)
                    {
                        // A fee is marked "1" when its GID appears in the cached selection. The
                        // comparison is exact with no trimming, unlike the trimmed comparisons in
                        // CacheOpSeae.
                        int iCheck = 0;
                        for (int o = 0; o < tableCacheFee.Rows.Count; o++)
                        {
                            if (tableCacheFee.Rows[o]["GID"].ToString() == tableFee.Rows[i]["GID"].ToString())
                            {
                                stbReturnValue.Append("\"1\",");
                                iCheck++;
                                break;
                            }
                        }
                        if (iCheck == 0)
                        {
                            stbReturnValue.Append("\"0\",");
                        }
                    }
                    else
                    {
                        stbReturnValue.Append("\"0\",");
                    }
                }
                else
                {
                    stbReturnValue.Append("\"0\",");
                }

                //开始轮回列
                for (int j = 1; j < tableFee.Columns.Count; j++)
                {
                    string strvalue = tableFee.Rows[i][j].ToString();
                    // Line breaks in a value become two spaces so each cell stays on one line
                    // inside its quoted string. \r\n is replaced before \n, so Windows line
                    // endings become one pair of spaces and not two.
                    strvalue = strvalue.Replace("\r\n", "  ");
                    strvalue = strvalue.Replace("\n", "  ");
                    // The last column gets no trailing comma, and the last row below gets no
                    // trailing comma after its closing brace.
                    if (j == tableFee.Columns.Count - 1)
                    {
                        stbReturnValue.Append("\"" + strvalue + "\"");
                    }
                    else
                    {
                        stbReturnValue.Append("\"" + strvalue + "\",");
                    }
                }

                if (i == tableFee.Rows.Count - 1)
                {
                    stbReturnValue.Append("]}");
                }
                else
                {
                    stbReturnValue.Append("]},");
                }
            }
            stbReturnValue.Append("]");
            stbReturnValue.Append("}");

            return stbReturnValue.ToString();
        }

        /// <summary>
        /// 获取费用的分页
        /// </summary>
        /// <returns></returns>
        private int GetFeeListPage(string tempBSNO, int tempType)
        {
            //正常的SQL查询
            #region 正常查询
            FeeDA oFeeDA = new FeeDA();
            // Counts the fees the user may see for the bill, giving the total the client uses for
            // paging. The type filter reads the field iFeeType set in Page_Load.
            string strsql1 = "SELECT COUNT(*) FROM ch_fee as A WHERE 1 > 0 ";
            string strfeewheresql = "";
            tempBSNO = EscapeSqlValue(tempBSNO);

            if (iFeeType == 1)
            {
                UserAuthorityManage oUserAuthorityManage = new UserAuthorityManage(strUserID, "modZenmerioLCLRecvFeeManagement");
                if (oUserAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    string strwheresql = oUserAuthorityManage.GetVisibleRangeSql(oUserAuthorityManage.VisibleType, 
                        ModuleType.SEAIRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                    strfeewheresql = strwheresql;
                }

                // The type and bill conditions are appended only inside the two type branches, so
                // for any other type the count covers every ch_fee row.
                strsql1 += " AND A.FEETYPE = 1 AND A.BSNO = '" + tempBSNO + "' " + strfeewheresql;
            }
            else if (iFeeType == 2)
            {
                UserAuthorityManage oUserAuthorityManage = new UserAuthorityManage(strUserID, "modZenmerioLCLPayFeeManagement");
                if (oUserAuthorityManage.OperateType != AuthorityType.NULL)
                {
                    string strwheresql = oUserAuthorityManage.GetVisibleRangeSql(oUserAuthorityManage.VisibleType, ModuleType.SEAIPAYFEE,
                        strShowName, strCompanyID, strDeptName, strUserID);
                    strfeewheresql = strwheresql;
                }

                strsql1 += " AND A.FEETYPE = 2 AND A.BSNO = '" + tempBSNO + "' " + strfeewheresql;
            }
            #endregion
            // COUNT(*) returns a single cell, which is read as text and parsed to an int.
            int iReturnValue = int.Parse(oFeeDA.GetExcuteSql(strsql1).Tables[0].Rows[0][0].ToString());
            return iReturnValue;
        }

        /// <summary>
        /// 获取业务状态名称和费用类型和费用状态的表
        /// </summary>
        /// <param name="tempTable">原始表</param>
        /// <returns></returns>
        private DataTable getBillStatusNameTable(DataTable tempTable)
        {
            // Copies a fee table into a new one in which FEETYPE and FEESTATUS become text labels;
            // all other columns keep their values and types. For example, a row with FEETYPE 2 and
            // FEESTATUS 9 comes out as 付 and 结算完毕.
            DataTable oTablea = tempTable;
            DataTable oTableb = new DataTable();

            int iCreateRow = 0;
            for (int i = 0; i < oTablea.Rows.Count; i++)
            {
                // Columns are created while handling the first row, so an input with no rows
                // returns a table with no columns at all.
                if (iCreateRow == 0)
                {
                    for (int j = 0; j < oTablea.Columns.Count; j++)
                    {
                        // IF(status=0,'审核通过',IF(status=1,'录入状态',IF(status=2,'提交审核',
                        // IF(status=3,'申请修改',IF(status=4,'申请删除',IF(status=5,'取消申请',
                        // IF(status=6,'驳回提交',IF(status=7,'驳回申请',
                        // IF(status=8，'部分结算',IF(status=9，'结算完毕',IF(status=10，'申请通过','')))))))))))
                        if (oTablea.Columns[j].ColumnName.Equals("FEETYPE"))
                        {
                            DataColumn oColumna = new DataColumn();
                            oColumna.ColumnName = oTablea.Columns[j].ColumnName;
                            // The two coded columns are rebuilt as strings because the labels
                            // written into them later are text, not the original numeric type.
                            oColumna.DataType = System.Type.GetType("System.String");
                            oTableb.Columns.Add(oColumna);
                        }
                        else if (oTablea.Columns[j].ColumnName.Equals("FEESTATUS"))
                        {
                            DataColumn oColumna = new DataColumn();
                            oColumna.ColumnName = oTablea.Columns[j].ColumnName;
                            oColumna.DataType = System.Type.GetType("System.String");
                            oTableb.Columns.Add(oColumna);
                        }
                        else
                        {
                            DataColumn oColumna = new DataColumn();
                            oColumna.ColumnName = oTablea.Columns[j].ColumnName;
                            oColumna.DataType = oTablea.Columns[j].DataType;
                            oTableb.Columns.Add(oColumna);
                        }
                    }
                    iCreateRow = 1;
                }

                DataRow oRow = oTableb.NewRow();
                for (int k = 0; k < oTablea.Columns.Count; k++)
                {
                    if (oTablea.Columns[k].ColumnName.Equals("FEETYPE"))
                    {
                        // int.Parse throws when the cell is DBNull or not numeric. Codes outside
                        // the cases listed give an empty label.
                        int btemp = int.Parse(oTablea.Rows[i][k].ToString());
                        string bstatusname = "";
                        switch (btemp)
                        {
                            case 1:
                                bstatusname = "收";
                                break;
                            case 2:
                                bstatusname = "付";
                                break;
                        }

                        oRow[oTablea.Columns[k].ColumnName] = bstatusname;
                    }
                    else if (oTablea.Columns[k].ColumnName.Equals("FEESTATUS"))
                    {
                        int atemp = int.Parse(oTablea.Rows[i][k].ToString());
                        string astatusname = "";
                        switch (atemp)
                        {
                            case 0:
                                astatusname = "审核通过";
                                break;
                            case 1:
                                astatusname = "录入状态";
                                break;
                            case 2:
                                astatusname = "提交审核";
                                break;
                            case 3:
                                astatusname = "申请修改";
                                break;
                            case 4:
                                astatusname = "申请删除";
                                break;
                            case 5:
                                astatusname = "取消申请";
                                break;
                            case 6:
                                astatusname = "驳回提交";
                                break;
                            case 7:
                                astatusname = "驳回申请";
                                break;
                            case 8:
                                astatusname = "部分结算";
                                break;
                            case 9:
                                astatusname = "结算完毕";
                                break;
                            case 10:
                                astatusname = "申请通过";
                                break;
                        }

                        oRow[oTablea.Columns[k].ColumnName] = astatusname;
                    }
                    else
                    {
                        oRow[oTablea.Columns[k].ColumnName] = oTablea.Rows[i][k];
                    }
                }
                oTableb.Rows.Add(oRow);
            }

            return oTableb;
        }

        /// <summary>
        /// 获取海进单的分页数量
        /// </summary>
        /// <returns></returns>
        private int GetOpZenmerioListPage()
        {
            // Counts the sea-import bills the user may see that match the search, giving the total
            // for the bill list's paging. Its filters must stay the same as those in
            // GetOpSeaeList, or the page count and the rows will disagree.
            SeaImportInfoDA oSeaImportInfoDA = new SeaImportInfoDA();
            string strsqla1 = "SELECT COUNT(*) FROM op_zenmerio WHERE 1 > 0 ";

            #region 生成搜索条件
            string strsqlb = "";
            string strvisiblesql = "";

            UserAuthorityManage oUserAuthorityManage = new UserAuthorityManage(strUserID, "modSeaImportLCLList");
            if (oUserAuthorityManage.OperateType != AuthorityType.NULL)
            {
                string strwheresql = oUserAuthorityManage.GetVisibleRangeSql(oUserAuthorityManage.VisibleType, ModuleType.OPSEAILIST, strShowName, strCompanyID, strDeptName, strUserID);
                strvisiblesql = strwheresql;
                // The visible-range condition is appended only when the user has an operate type
                // for the bill list; otherwise the count has no visibility restriction.
                strsqla1 = strsqla1 + strvisiblesql;
            }
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    // The search arrives as a JSON-like object, for example
                    // {"cus":"ABC","op":"Li"}. Braces and brackets are stripped, quotes are
                    // doubled for SQL, and the text is split on the quote-comma-quote between
                    // pairs.
                    string strvalue = strSearch;
                    strvalue = strvalue.Replace("{", "");
                    strvalue = strvalue.Replace("}", "");
                    strvalue = strvalue.Replace("[", "");
                    strvalue = strvalue.Replace("]", "");
                    strvalue = EscapeSqlValue(strvalue);

                    string[] tempArray = strvalue.Split(new string[] { "\",\"" }, StringSplitOptions.None);
                    for (int i = 0; i < tempArray.Length; i++)
                    {
                        // Each pair splits on ':'. Quotes are removed from the key and the value,
                        // so "cus":"ABC becomes key cus and value ABC. A value that itself
                        // contains ':' keeps only the part before the second colon.
                        string[] stemp = tempArray[i].Split(':');
                        // Pairs with an empty or missing value add no condition, and keys not
                        // listed below are ignored.
                        if (stemp.Length > 1 && !stemp[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (stemp[0].Replace("\"", ""))
                            {
                                //开船日
                                case "btime": strsqlb += string.Format(" AND ETD >= '{0}' ", stemp[1].Replace("\"", "")); break;
                                //截止日
                                case "etime": strsqlb += string.Format(" AND ETD <= '{0}' ", stemp[1].Replace("\"", "")); break;
                                //客户
                                case "cus": strsqlb += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", stemp[1].Replace("\"", "")); break;
                                //委托客户编号
                                case "no": strsqlb += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR ORDERNO like '%{0}%')", stemp[1].Replace("\"", "")); break;
                                case "op": strsqlb += string.Format(" AND OP LIKE '%{0}%' ", stemp[1].Replace("\"", "")); break;
                                case "vessel": strsqlb += string.Format(" AND VESSEL LIKE '%{0}%' ", stemp[1].Replace("\"", "")); break;
                                case "voyno": strsqlb += string.Format(" AND VOYNO LIKE '%{0}%' ", stemp[1].Replace("\"", "")); break;
                            }
                        }
                    }

                    strsqla1 = strsqla1 + strsqlb;
                }
            }

            #endregion

            int iReturnValue = int.Parse(oSeaImportInfoDA.GetExcuteSql(strsqla1).Tables[0].Rows[0][0].ToString());
            return iReturnValue;
        }

        /// <summary>
        /// 获取海进单
        /// </summary>
        /// <returns></returns>
        private string GetOpSeaeList()
        {
            // Returns the bill list in the same {rows:[{id,data}]} shape as GetFeeDataSource, with
            // BSNO as the id. The paging rule matches GetFeeDataSource but orders by ETD DESC, and
            // with no paging every matching bill is returned.
            SeaImportInfoDA oSeaImportInfoDA = new SeaImportInfoDA();

            #region 生成搜索条件
            DataTable tableOpSeae;
            string strsqlb = "";
            string strvisiblesql = "";
            #endregion

            #region 生成搜索条件
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {

                    //清除缓存
                    if (strCacheName != null)
                    {
                        // A new non-empty search clears the user's cached selection under
                        // strCacheName, because the bills listed may change.
                        if (Session[strCacheName] != null)
                        {
                            Session.Remove(strCacheName);
                        }
                    }

                    // The search is parsed the same way as in GetOpZenmerioListPage; the two
                    // copies must stay in step so the count matches the list.
                    string strvalue = strSearch;
                    strvalue = strvalue.Replace("{", "");
                    strvalue = strvalue.Replace("}", "");
                    strvalue = strvalue.Replace("[", "");
                    strvalue = strvalue.Replace("]", "");
                    strvalue = EscapeSqlValue(strvalue);

                    string[] tempArray = strvalue.Split(new string[] { "\",\"" }, StringSplitOptions.None);
                    for (int i = 0; i < tempArray.Length; i++)
                    {
                        string[] stemp = tempArray[i].Split(':');
                        if (stemp.Length > 1 && !stemp[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (stemp[0].Replace("\"", ""))
                            {
                                //开船日
                                case "btime": strsqlb += string.Format(" AND ETD >= '{0}' ", stemp[1].Replace("\"", "")); break;
                                //截止日
                                case "etime": strsqlb += string.Format(" AND ETD <= '{0}' ", stemp[1].Replace("\"", "")); break;
                                //客户
                                case "cus": strsqlb += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", stemp[1].Replace("\"", "")); break;
                                //委托客户编号
                                case "no": strsqlb += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR ORDERNO like '%{0}%')", stemp[1].Replace("\"", "")); break;
                                case "op": strsqlb += string.Format(" AND OP LIKE '%{0}%' ", stemp[1].Replace("\"", "")); break;
                                case "vessel": strsqlb += string.Format(" AND VESSEL LIKE '%{0}%' ", stemp[1].Replace("\"", "")); break;
                                case "voyno": strsqlb += string.Format(" AND VOYNO LIKE '%{0}%' ", stemp[1].Replace("\"", "")); break;
                            }
                        }
                    }
                }
            }
            #endregion

            string strsqla1 = "";
            string strsqla2 = "";
            string strsqla3 = "";

            UserAuthorityManage oUserAuthorityManage = new UserAuthorityManage(strUserID, "modSeaImportLCLList");
            if (oUserAuthorityManage.OperateType != AuthorityType.NULL)
            {
                string strwheresql = oUserAuthorityManage.GetVisibleRangeSql(oUserAuthorityManage.VisibleType, 
                    ModuleType.OPSEAILIST, strShowName, strCompanyID, strDeptName, strUserID);
                strvisiblesql = strwheresql;
            }

            #region 通过第一次进来的值IS NULL的情况来控制进入排除法的逻辑
            strsqla1 = "";
            // Page 1 uses a plain TOP. Later pages exclude the first (page-1) x size bills with
            // NOT IN; for example, page 2 with 15 per page excludes the top 15 and takes the next
            // 15.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    strsqla1 = string.Format(" SELECT {0} BSNO,MBLNO,HBLNO,CUSTNO,CUSTOMERNAME,FORWARDER,VESSEL,VOYNO,ETD,"
                        + "PORTLOAD,PORTDISCHARGE,CNTRTOTAL,INPUTBY,BSDATE,OP,SALE  FROM op_zenmerio where 1>0 " + strvisiblesql + strsqlb + " ORDER BY ETD DESC "
                        , "top " + iShowPage.ToString());
                }
                else
                {
                    strsqla2 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strsqla3 = "top " + iShowPage.ToString();

                    // The inner and outer queries repeat the same visibility and search conditions
                    // so the excluded bills are exactly the earlier pages of this same filtered
                    // list.
                    strsqla1 = string.Format(" SELECT {0} BSNO,MBLNO,HBLNO,CUSTNO,CUSTOMERNAME,FORWARDER,VESSEL,VOYNO,ETD,"
                        + "PORTLOAD,PORTDISCHARGE,CNTRTOTAL,INPUTBY,BSDATE,OP,SALE  FROM op_zenmerio WHERE BSNO NOT IN " 
                        + " (SELECT {1} BSNO FROM op_zenmerio  WHERE 1>0 " + strvisiblesql + strsqlb + " ORDER BY ETD DESC ) "
                        + strvisiblesql + strsqlb + " ORDER BY ETD DESC ", strsqla3, strsqla2);
                }
            }
            else
            {
                strsqla1 = string.Format(" SELECT BSNO,MBLNO,HBLNO,CUSTNO,CUSTOMERNAME,FORWARDER,VESSEL,VOYNO,ETD,"
                        + "PORTLOAD,PORTDISCHARGE,CNTRTOTAL,INPUTBY,BSDATE,OP,SALE FROM op_zenmerio where 1>0 " + strvisiblesql + strsqlb + " ORDER BY ETD DESC ");
            }
            #endregion

            tableOpSeae = oSeaImportInfoDA.GetExcuteSql(strsqla1).Tables[0];

            StringBuilder stbReturnValue = new StringBuilder();
            //开始轮回海进单
            stbReturnValue.Append("{");
            stbReturnValue.Append("rows:[");
            for (int i = 0; i < tableOpSeae.Rows.Count; i++)
            {
                stbReturnValue.Append("{id:\"" + tableOpSeae.Rows[i][0].ToString() + "\",");
                stbReturnValue.Append("data:[");
                // Every bill is sent as unselected; the selection state lives only at fee level.
                stbReturnValue.Append("\"0\",");
                for (int j = 1; j < tableOpSeae.Columns.Count; j++)
                {
                    // Unlike the fee list, cell values are written without line-break replacement.
                    if (j == tableOpSeae.Columns.Count - 1)
                    {
                        stbReturnValue.Append("\"" + tableOpSeae.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        stbReturnValue.Append("\"" + tableOpSeae.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == tableOpSeae.Rows.Count - 1)
                {
                    stbReturnValue.Append("]}");
                }
                else
                {
                    stbReturnValue.Append("]},");
                }
            }
            stbReturnValue.Append("]");
            stbReturnValue.Append("}");

            return stbReturnValue.ToString();
        }

        /// <summary>
        /// 缓存海进单的费用
        /// </summary>
        /// <param name="tempCacheName">缓存的名字</param>
        /// <param name="tempBSNO">委托单票号</param>
        /// <param name="tempCheckType">check代表选中,uncheck代表取消选中</param>
        /// <returns></returns>
        private int CacheOpSeae(string tempCacheName, string tempBSNO, string tempCheckType)
        {
            // Adds or removes, in the Session selection, all fees of type iFeeType for one bill.
            // Returns 1 when a check or uncheck was handled and 0 otherwise, including uncheck
            // when no selection exists yet.
            int iReturnValue = 0;
            DataTable tableCache = null;
            DataTable tableOldCache = null;
            if (Session[tempCacheName] != null)
            {
                if (strOldCacheName != null)
                {
                    if (Session[strOldCacheName] != null)
                    {
                        tableOldCache = (DataTable)Session[strOldCacheName];
                    }
                }

                // When a selection exists, rows from the earlier selection under strOldCacheName
                // are merged in first. Rows are skipped when their trimmed GID is already present,
                // so repeated calls add no duplicates.
                tableCache = (DataTable)Session[tempCacheName];
                if (tableOldCache != null)
                {
                    if (tableOldCache.Rows.Count > 0)
                    {
                        for (int k = 0; k < tableOldCache.Rows.Count; k++)
                        {
                            bool bExists = false;
                            for (int m = 0; m < tableCache.Rows.Count; m++)
                            {
                                if (tableCache.Rows[m]["GID"].ToString().Trim().Equals(tableOldCache.Rows[k]["GID"].ToString().Trim()))
                                {
                                    bExists = true;
                                    break;
                                }
                            }
                            if (bExists)
                            {
                                continue;
                            }
                            // The copy writes every column by name, so the cached table must have
                            // the columns of the SELECT used below, GID through FEETYPE. Both
                            // caching handlers build it from that same column list.
                            DataRow oRow = tableCache.NewRow();
                            oRow["GID"] = tableOldCache.Rows[k]["GID"].ToString();
                            oRow["FEENAME"] = tableOldCache.Rows[k]["FEENAME"].ToString();
                            oRow["CUSTOMERNAME"] = tableOldCache.Rows[k]["CUSTOMERNAME"].ToString();
                            oRow["UNIT"] = tableOldCache.Rows[k]["UNIT"].ToString();
                            oRow["UNITPRICE"] = tableOldCache.Rows[k]["UNITPRICE"].ToString();
                            oRow["QUANTITY"] = tableOldCache.Rows[k]["QUANTITY"].ToString();
                            oRow["QUANTITY"] = tableOldCache.Rows[k]["QUANTITY"].ToString();
                            oRow["COMMISSIONRATE"] = tableOldCache.Rows[k]["COMMISSIONRATE"].ToString();
                            oRow["AMOUNT"] = tableOldCache.Rows[k]["AMOUNT"].ToString();
                            oRow["CURRENCY"] = tableOldCache.Rows[k]["CURRENCY"].ToString();
                            oRow["EXCHANGERATE"] = tableOldCache.Rows[k]["EXCHANGERATE"].ToString();
                            oRow["FEEFRT"] = tableOldCache.Rows[k]["FEEFRT"].ToString();
                            oRow["REMARK"] = tableOldCache.Rows[k]["REMARK"].ToString();
                            oRow["ISADVANCEDPAY"] = tableOldCache.Rows[k]["ISADVANCEDPAY"].ToString();
                            oRow["SHOWNAME"] = tableOldCache.Rows[k]["SHOWNAME"].ToString();
                            oRow["ENTERDATE"] = tableOldCache.Rows[k]["ENTERDATE"].ToString();
                            oRow["FEETYPE"] = tableOldCache.Rows[k]["FEETYPE"].ToString();
                            tableCache.Rows.Add(oRow);
                        }
                    }
                }
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    // The bill's fees of the requested type are read oldest first, so newly added
                    // rows keep their entry order in the selection.
                    string strSQl = string.Format(" SELECT A.GID, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, " +
                        "A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE,A.FEETYPE " +
                        " FROM ch_fee as A " +
                        "LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                        " WHERE A.FEETYPE = " + iFeeType.ToString() + " AND A.BSNO = '{0}' ORDER BY ENTERDATE ASC ", EscapeSqlValue(tempBSNO));


                    DataTable tableOpSeae = new DataTable();
                    FeeDA oFeeDA = new FeeDA();
                    tableOpSeae = oFeeDA.GetExcuteSql(strSQl).Tables[0];

                    if (tableOpSeae.Rows.Count > 0)
                    {
                        for (int i = 0; i < tableOpSeae.Rows.Count; i++)
                        {
                            int check = 0;
                            for (int j = 0; j < tableCache.Rows.Count; j++)
                            {
                                if (tableCache.Rows[j]["GID"].ToString().Trim().Equals(tableOpSeae.Rows[i]["GID"].ToString().Trim()))
                                {
                                    check++;
                                    break;
                                }
                            }
                            // A fee is added only when no cached row has the same trimmed GID.
                            if (check == 0)
                            {
                                DataRow oRow = tableCache.NewRow();
                                oRow["GID"] = tableOpSeae.Rows[i]["GID"].ToString();
                                oRow["FEENAME"] = tableOpSeae.Rows[i]["FEENAME"].ToString();
                                oRow["CUSTOMERNAME"] = tableOpSeae.Rows[i]["CUSTOMERNAME"].ToString();
                                oRow["UNIT"] = tableOpSeae.Rows[i]["UNIT"].ToString();
                                oRow["UNITPRICE"] = tableOpSeae.Rows[i]["UNITPRICE"].ToString();
                                oRow["QUANTITY"] = tableOpSeae.Rows[i]["QUANTITY"].ToString();
                                oRow["QUANTITY"] = tableOpSeae.Rows[i]["QUANTITY"].ToString();
                                oRow["COMMISSIONRATE"] = tableOpSeae.Rows[i]["COMMISSIONRATE"].ToString();
                                oRow["AMOUNT"] = tableOpSeae.Rows[i]["AMOUNT"].ToString();
                                oRow["CURRENCY"] = tableOpSeae.Rows[i]["CURRENCY"].ToString();
                                oRow["EXCHANGERATE"] = tableOpSeae.Rows[i]["EXCHANGERATE"].ToString();
                                oRow["FEEFRT"] = tableOpSeae.Rows[i]["FEEFRT"].ToString();
                                oRow["REMARK"] = tableOpSeae.Rows[i]["REMARK"].ToString();
                                oRow["ISADVANCEDPAY"] = tableOpSeae.Rows[i]["ISADVANCEDPAY"].ToString();
                                oRow["SHOWNAME"] = tableOpSeae.Rows[i]["SHOWNAME"].ToString();
                                oRow["ENTERDATE"] = tableOpSeae.Rows[i]["ENTERDATE"].ToString();
                                oRow["FEETYPE"] = tableOpSeae.Rows[i]["FEETYPE"].ToString();
                                tableCache.Rows.Add(oRow);
                            }
                        }
                        // The table is written back only when the bill had fees; 1 is returned
                        // even when it had none.
                        Session[tempCacheName] = tableCache;
                    }
                    iReturnValue = 1;
                }
                else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
                {
                    string strSQl = string.Format(" SELECT A.GID, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, " +
                        "A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE,A.FEETYPE " +
                        " FROM ch_fee as A " +
                        "LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                        " WHERE A.FEETYPE = " + iFeeType.ToString() + " AND A.BSNO = '{0}' ORDER BY ENTERDATE ASC ", EscapeSqlValue(tempBSNO));


                    DataTable tableOpSeae = new DataTable();
                    FeeDA oFeeDA = new FeeDA();
                    tableOpSeae = oFeeDA.GetExcuteSql(strSQl).Tables[0];

                    if (tableOpSeae.Rows.Count > 0)
                    {
                        for (int i = 0; i < tableOpSeae.Rows.Count; i++)
                        {
                            // Uncheck removes the first cached row matching each of the bill's
                            // fees. Unlike CacheFee, an emptied table stays in Session rather than
                            // being removed.
                            for (int j = 0; j < tableCache.Rows.Count; j++)
                            {
                                if (tableCache.Rows[j]["GID"].ToString().Trim().Equals(tableOpSeae.Rows[i]["GID"].ToString().Trim()))
                                {
                                    tableCache.Rows.Remove(tableCache.Rows[j]);
                                    break;
                                }
                            }
                        }
                        Session[tempCacheName] = tableCache;
                    }
                    iReturnValue = 1;
                }
            }
            else
            {
                // Without an existing selection only check is handled: the query result becomes
                // the new selection. Rows from the earlier selection are appended with no
                // duplicate test, so a fee present in both appears twice.
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    string strSQl = string.Format(" SELECT A.GID, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, " +
                        "A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE,A.FEETYPE " +
                        " FROM ch_fee as A " +
                        "LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                        " WHERE A.FEETYPE = " + iFeeType.ToString() + " AND A.BSNO = '{0}' ORDER BY ENTERDATE ASC ", EscapeSqlValue(tempBSNO));


                    DataTable tableOpSeae = new DataTable();
                    FeeDA oFeeDA = new FeeDA();
                    tableOpSeae = oFeeDA.GetExcuteSql(strSQl).Tables[0];

                    if (strOldCacheName != null)
                    {
                        if (Session[strOldCacheName] != null)
                        {
                            tableOldCache = (DataTable)Session[strOldCacheName];
                        }
                    }
                    if (tableOldCache != null)
                    {
                        if (tableOldCache.Rows.Count > 0)
                        {
                            for (int k = 0; k < tableOldCache.Rows.Count; k++)
                            {
                                DataRow oRow = tableOpSeae.NewRow();
                                oRow["GID"] = tableOldCache.Rows[k]["GID"].ToString();
                                oRow["FEENAME"] = tableOldCache.Rows[k]["FEENAME"].ToString();
                                oRow["CUSTOMERNAME"] = tableOldCache.Rows[k]["CUSTOMERNAME"].ToString();
                                oRow["UNIT"] = tableOldCache.Rows[k]["UNIT"].ToString();
                                oRow["UNITPRICE"] = tableOldCache.Rows[k]["UNITPRICE"].ToString();
                                oRow["QUANTITY"] = tableOldCache.Rows[k]["QUANTITY"].ToString();
                                oRow["QUANTITY"] = tableOldCache.Rows[k]["QUANTITY"].ToString();
                                oRow["COMMISSIONRATE"] = tableOldCache.Rows[k]["COMMISSIONRATE"].ToString();
                                oRow["AMOUNT"] = tableOldCache.Rows[k]["AMOUNT"].ToString();
                                oRow["CURRENCY"] = tableOldCache.Rows[k]["CURRENCY"].ToString();
                                oRow["EXCHANGERATE"] = tableOldCache.Rows[k]["EXCHANGERATE"].ToString();
                                oRow["FEEFRT"] = tableOldCache.Rows[k]["FEEFRT"].ToString();
                                oRow["REMARK"] = tableOldCache.Rows[k]["REMARK"].ToString();
                                oRow["ISADVANCEDPAY"] = tableOldCache.Rows[k]["ISADVANCEDPAY"].ToString();
                                oRow["SHOWNAME"] = tableOldCache.Rows[k]["SHOWNAME"].ToString();
                                oRow["ENTERDATE"] = tableOldCache.Rows[k]["ENTERDATE"].ToString();
                                oRow["FEETYPE"] = tableOldCache.Rows[k]["FEETYPE"].ToString();
                                tableOpSeae.Rows.Add(oRow);
                            }
                        }
                    }

                    // The selection is stored even when the bill has no fees and no earlier
                    // selection exists, leaving an empty table under the key.
                    Session[tempCacheName] = tableOpSeae;
                    iReturnValue = 1;
                }
            }
            return iReturnValue;
        }

        /// <summary>
        /// 缓存海进单费用
        /// </summary>
        /// <param name="tempCacheName">缓存的名字</param>
        /// <param name="tempFeeID">费用ID</param>
        /// <param name="tempCheckType">check代表选中,uncheck代表取消选中</param>
        /// <returns></returns>
        private int CacheFee(string tempCacheName, string tempFeeID, string tempCheckType)
        {
            // Adds or removes one fee by GID in the Session selection. Returns 1 when a check or
            // uncheck was handled and 0 otherwise, including uncheck when no selection exists.
            int iReturnValue = 0;
            DataTable tableCache = null;
            if (Session[tempCacheName] != null)
            {
                tableCache = (DataTable)Session[tempCacheName];
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    string strSQl = string.Format(" SELECT A.GID, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, " +
                        "A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE,A.FEETYPE " +
                        " FROM ch_fee as A " +
                        "LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                        " WHERE A.GID = '{0}' ORDER BY ENTERDATE ASC ",
                        EscapeSqlValue(tempFeeID));


                    DataTable tableOpSeae = new DataTable();
                    FeeDA oFeeDA = new FeeDA();
                    tableOpSeae = oFeeDA.GetExcuteSql(strSQl).Tables[0];

                    if (tableOpSeae.Rows.Count > 0)
                    {
                        for (int i = 0; i < tableOpSeae.Rows.Count; i++)
                        {
                            int check = 0;
                            for (int j = 0; j < tableCache.Rows.Count; j++)
                            {
                                // The duplicate test compares the trimmed cached GID with
                                // tempFeeID as received; a GID sent with surrounding spaces would
                                // not match and would be added again.
                                if (tableCache.Rows[j]["GID"].ToString().Trim().Equals(tempFeeID))
                                {
                                    check++;
                                    break;
                                }
                            }
                            if (check == 0)
                            {
                                DataRow oRow = tableCache.NewRow();
                                oRow["GID"] = tableOpSeae.Rows[i]["GID"].ToString();
                                oRow["FEENAME"] = tableOpSeae.Rows[i]["FEENAME"].ToString();
                                oRow["CUSTOMERNAME"] = tableOpSeae.Rows[i]["CUSTOMERNAME"].ToString();
                                oRow["UNIT"] = tableOpSeae.Rows[i]["UNIT"].ToString();
                                oRow["UNITPRICE"] = tableOpSeae.Rows[i]["UNITPRICE"].ToString();
                                oRow["QUANTITY"] = tableOpSeae.Rows[i]["QUANTITY"].ToString();
                                oRow["QUANTITY"] = tableOpSeae.Rows[i]["QUANTITY"].ToString();
                                oRow["COMMISSIONRATE"] = tableOpSeae.Rows[i]["COMMISSIONRATE"].ToString();
                                oRow["AMOUNT"] = tableOpSeae.Rows[i]["AMOUNT"].ToString();
                                oRow["CURRENCY"] = tableOpSeae.Rows[i]["CURRENCY"].ToString();
                                oRow["EXCHANGERATE"] = tableOpSeae.Rows[i]["EXCHANGERATE"].ToString();
                                oRow["FEEFRT"] = tableOpSeae.Rows[i]["FEEFRT"].ToString();
                                oRow["REMARK"] = tableOpSeae.Rows[i]["REMARK"].ToString();
                                oRow["ISADVANCEDPAY"] = tableOpSeae.Rows[i]["ISADVANCEDPAY"].ToString();
                                oRow["SHOWNAME"] = tableOpSeae.Rows[i]["SHOWNAME"].ToString();
                                oRow["ENTERDATE"] = tableOpSeae.Rows[i]["ENTERDATE"].ToString();
                                oRow["FEETYPE"] = tableOpSeae.Rows[i]["FEETYPE"].ToString();
                                tableCache.Rows.Add(oRow);
                            }
                        }

                        // The write-back only happens when the fee was found; an unknown GID
                        // leaves the selection unchanged but still returns 1.
                        Session[tempCacheName] = tableCache;
                    }

                    iReturnValue = 1;
                }
                else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
                {
                    // Only the first matching row is removed. When the last row goes, the key is
                    // dropped so that ImportHistoryFee reports -1 rather than -2.
                    for (int j = 0; j < tableCache.Rows.Count; j++)
                    {
                        if (tableCache.Rows[j]["GID"].ToString().Trim().Equals(tempFeeID))
                        {
                            tableCache.Rows.Remove(tableCache.Rows[j]);
                            break;
                        }
                    }
                    if (tableCache.Rows.Count == 0)
                    {
                        Session.Remove(tempCacheName);
                    }
                    else
                    {
                        Session[tempCacheName] = tableCache;
                    }
                    iReturnValue = 1;
                }
            }
            else
            {
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    string strSQl = string.Format(" SELECT A.GID, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, " +
                        "A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE,A.FEETYPE " +
                        " FROM ch_fee as A " +
                        "LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                        " WHERE A.GID = '{0}' ORDER BY ENTERDATE ASC ",
                        EscapeSqlValue(tempFeeID));

                    DataTable tableOpSeae = new DataTable();
                    FeeDA oFeeDA = new FeeDA();
                    tableOpSeae = oFeeDA.GetExcuteSql(strSQl).Tables[0];

                    // With no selection yet, the one-row query result becomes the selection. An
                    // unknown GID stores an empty table, which ImportHistoryFee then reports as
                    // -2.
                    Session[tempCacheName] = tableOpSeae;

                    iReturnValue = 1;
                }
            }
            return iReturnValue;
        }

        /// <summary>
        /// 同步历史纪录的费用
        /// </summary>
        /// <param name="tempCacheName">缓存的名字</param>
        /// <returns></returns>
        private int ImportHistoryFee(string tempCacheName)
        {
            // Reports the state of the selection without changing it: 1 when it has rows, -2 when
            // it exists but is empty, and -1 when the key is missing.
            int iReturnValue = 0;
            if (Session[tempCacheName] != null)
            {
                DataTable tableCache = (DataTable)Session[tempCacheName];
                if (tableCache.Rows.Count > 0)
                {
                    iReturnValue = 1;
                }
                else
                {
                    iReturnValue = -2;
                }
            }
            else
            {
                iReturnValue = -1;
            }
            return iReturnValue;
        }

        /// <summary>
        /// 初始化导入纪录的费用
        /// </summary>
        /// <param name="tempCacheName">缓存的名字</param>
        /// <returns></returns>
        private int InitImportFeeHistoryCache(string tempCacheName)
        {
            // Clears the selection under the given name. Always returns 1, whether or not anything
            // was stored, so the client can call it before starting a new import.
            int iReturnValue = 0;
            if (Session[tempCacheName] != null)
            {
                Session.Remove(tempCacheName);
                iReturnValue = 1;
            }
            else
            {
                iReturnValue = 1;
            }
            return iReturnValue;
        }

    }
}
