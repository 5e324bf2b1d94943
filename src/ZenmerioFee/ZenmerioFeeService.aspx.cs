/*
 * Serves requests from a fee-management screen. Page_Load copies the session user and the
 * query-string parameters into fields, then the handle parameter picks one handler, and that
 * handler's return value is written straight to the response. The handlers read fees (ch_fee) and
 * business records (op_zenmerio) through the DA classes, check rights through UserAuthorityManage,
 * and build comma-separated strings, numeric codes or row lists as text. Selection state is kept
 * in Session DataTables under cache names the client supplies: check/uncheck handlers add or
 * remove rows, and list handlers read them to mark rows as selected. Handlers read the fields as
 * well as their arguments, so Page_Load must fill every field before any handler runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web.UI;
using System.Web;
using System.Web.UI.WebControls;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql; 
using CalbeRo.EntityDA;
using CalbeRo.Authority;
using CalbeRo.Models;


namespace CalbeRo.ZenmerioFee
{
    //单证SERVICE  
    public class ZenmerioFeeService : System.Web.UI.Page
    {
        private const int iResult = -99;
        //定义进行处理的请求   
        private string strFeeGid;
        /// <summary>
        /// Holds the handle query parameter. Page_Load compares it with a fixed set of names, so an
        /// unknown or missing name writes nothing to the response.
        /// </summary>
        private string strHandle;
        /// <summary>
        /// Business number from the bsno parameter. The status, fee list, count and cache handlers
        /// read this field and put it into SQL text after SqlEscape.
        /// </summary>
        private string strBSNO;
        /// <summary>
        /// GID of a CRM order fee from the crmfee parameter, used only by the deletecrmfee and
        /// recovercrmfee handlers.
        /// </summary>
        private string strCrmOrderFeeID; 
        private decimal dAmount;
        /// <summary>
        /// Fee type from the feetype parameter, 0 when absent. A value of 1 selects the receivable
        /// module names and FEETYPE = 1 rows; 2 selects the payable ones. GetFeeDataSource,
        /// GetFeeListPage and CacheOpSeae read this field rather than an argument.
        /// </summary>
        private int iFeeType;
        /// <summary>
        /// Session user id, null when the session has no USERID. The delete, deletecrmfee and
        /// validateop handlers run only when it is set.
        /// </summary>
        private string strUserID;
        private string strCompanyID;
        /// <summary>
        /// Display name, company and department from Session. They are passed unchanged into every
        /// CheckOperateRange and GetVisibleRangeSql call, which use them to scope rights and
        /// visible rows.
        /// </summary>
        private string strShowName;
        private string strDeptName;
        /// <summary>
        /// Operation name from opname, trimmed and lower-cased. ValidateFeeOperatePower compares it
        /// with a fixed list when the fee record is not found.
        /// </summary>
        private string strOperateName;
        /// <summary>
        /// Template id and the Session key of the import-template table. removeimport needs both to
        /// drop one template row.
        /// </summary>
        private string strTemplateID;
        private string strTemplateCacheName;
        //页面翻页参数
        private int iCurrentPage;
        /// <summary>
        /// Rows per page, from show_page. Together with iCurrentPage it drives the TOP-based
        /// paging; when either is 0, no paged SQL is built.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Search criteria text, unescaped in Page_Load. The op_zenmerio list and count handlers
        /// parse it into LIKE and range filters.
        /// </summary>
        private string strSearch;
        /// <summary>
        /// Session key of the current selection cache (a DataTable of fee rows). The cache, list
        /// and history handlers read and write it.
        /// </summary>
        private string strCacheName;
        /// <summary>
        /// Session key of a second selection table. CacheOpSeae merges its rows into the current
        /// cache.
        /// </summary>
        private string strOldCacheName;
        /// <summary>
        /// Value of op. CacheOpSeae and CacheFee act only on "check" or "uncheck", trimmed and
        /// case-insensitive; any other value returns 0.
        /// </summary>
        private string strCheckType;
        
        /// <summary>
        /// Fills the fields in a fixed order, then dispatches. The handler tests are separate if
        /// statements, but each needs a different handle value, so at most one handler writes to
        /// the response per request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session value is copied only when present, so a missing key leaves its field
            // null, and the handler guards below test for that.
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
           
            // Query-string values are copied as given. Only opname, tempcache, tid, cur_page and
            // show_page are trimmed.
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
                // Int32.Parse throws FormatException for a non-numeric feetype, which ends the
                // request before any handler runs; the same applies to amount, cur_page and
                // show_page.
                iFeeType = Int32.Parse(Request.QueryString["feetype"].ToString());
            }
            else
            {
                iFeeType = 0;
            }
            if (Request.QueryString["amount"] != null)
            {
                // Decimal.Parse uses the server's current culture, so the decimal separator in
                // amount must match it.
                dAmount = Decimal.Parse(Request.QueryString["amount"].ToString());
            }
            else
            {
                dAmount = 0;
            }
            if (Request.QueryString["opname"] != null)
            {
                // Lower-casing here lets " Add" match "add" in ValidateFeeOperatePower.
                strOperateName = Request.QueryString["opname"].ToString().Trim().ToLower();
            }
            //模版ID和模版数据源
            if (Request.QueryString["tempcache"] != null)
            {
                strTemplateCacheName = Request.QueryString["tempcache"].ToString().Trim();
            }
            if (Request.QueryString["tid"] != null)
            {
                strTemplateID = Request.QueryString["tid"].ToString().Trim();
            }
            //分页参数
            if (Request.QueryString["cur_page"] != null)
            {
                // The page number is 1-based. GetFeeDataSource and GetOpSeaeList treat 1 as the
                // first page and skip (page - 1) × pageSize rows for later pages.
                iCurrentPage = Int32.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = Int32.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
            }
            if (Request.QueryString["search"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                strSearch = encoding.GetString(encoding.GetBytes(
                    System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString())));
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
            //加载费用缓存
            if (strHandle != null)
            {
                // checkopstatus answers with the JSON status object from ValidateOpStatus.
                if (strHandle == "checkopstatus" && strBSNO != null)
                {
                    Response.Write(ValidateOpStatus(strBSNO));
                }
                // Deleting a CRM fee needs a logged-in user. Recovering one needs only the fee id.
                if (strHandle == "deletecrmfee" && strCrmOrderFeeID != null && strUserID != null)
                {
                    Response.Write(DeleteCrmOrderFee(strCrmOrderFeeID));
                }
                if (strHandle == "recovercrmfee" && strCrmOrderFeeID != null)
                {
                    Response.Write(RecoverCrmOrderFee(strCrmOrderFeeID));
                }
                // Deleting a fee needs a logged-in user. DeleteOpSeaeFee adds its own status check
                // before deleting.
                if (strHandle == "delete" && strFeeGid != null && strUserID != null)
                {
                    Response.Write(DeleteOpSeaeFee(strFeeGid));//操作部费用删除
                }
                if (strHandle == "recover" && strFeeGid != null) //操作还原
                {
                    Response.Write(RecoveOpSeaeFee(strFeeGid));
                }
                // feetype must be non-zero here. Inside ValidateFeeOperatePower, 1 means
                // receivable and any other non-zero value takes the payable branch.
                if (strHandle == "validateop" && strFeeGid != null && strUserID != null && iFeeType != 0) //单个费用操作权限
                {
                    Response.Write(ValidateFeeOperatePower(strFeeGid,iFeeType));
                }
                if (strHandle == "removeimport" && strTemplateCacheName != null && strTemplateID != null)//费用导入模版数据源缓存
                {
                    Response.Write(RemoveFeeImportTemplateFromCache(strTemplateID, strTemplateCacheName));
                }
                // getfee returns one page of rows and getfeepage returns the matching row count.
                // The client needs both calls to page through the fees.
                if (strHandle == "getfee" && iFeeType > 0 && strBSNO != null)//操作部费用翻页
                {
                    Response.Write(GetFeeDataSource(iFeeType,strBSNO));
                }
                if (strHandle == "getfeepage" && strBSNO != null)
                {
                    Response.Write(GetFeeListPage(strBSNO,iFeeType));
                }
                // getopseae returns the op_zenmerio list and getopseaepage its row count. Neither
                // needs a parameter, because paging and search are read from the fields.
                if (strHandle == "getopseae")//提单列表
                {
                    Response.Write(GetOpSeaeList());
                }
                if (strHandle == "getopseaepage")
                {
                    Response.Write(GetOpZenmerioListPage());
                }
                // checkopseae adds or removes every fee of one business number in the selection
                // cache; checkfee does the same for one fee GID.
                if (strHandle == "checkopseae" && strBSNO != null && strCacheName != null && strCheckType != null)
                {
                    Response.Write(CacheOpSeae(strCacheName, strBSNO, strCheckType));
                }
                if (strHandle == "checkfee" && strFeeGid != null && strCacheName != null && strCheckType != null)
                {
                    Response.Write(CacheFee(strCacheName, strFeeGid, strCheckType));
                }
                // importhistory reports whether the selection cache holds rows. inithistory clears
                // it afterwards.
                if (strHandle == "importhistory" && strCacheName != null)//导入历史费用
                {
                    Response.Write(ImportHistoryFee(strCacheName));
                }
                if (strHandle == "inithistory" && strCacheName != null)//导入历史费用
                {
                    Response.Write(InitImportFeeHistoryCache(strCacheName));
                }
                
            }//end null
        }//end page load

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private static string SqlEscape(string tempValue)
        {
            // Doubles each single quote, so O'Neil becomes O''Neil, which SQL Server reads inside
            // a quoted literal as one quote character. Null passes through as null.
            return tempValue == null ? null : tempValue.Replace("'", "''");
        }

        #region 导入费用模版----主要用在费用导入模版窗口上，减少与服务器的交互
        /// <summary>
        /// 从缓存中根据模版编号，移除对应的模版数据记录
        /// </summary>
        /// <param name="tempTemplateID"></param>
        /// <param name="tempCacheName"></param>
        /// <returns></returns>
        private int RemoveFeeImportTemplateFromCache(string tempTemplateID, string tempCacheName)
        {
            // Returns 1 once the template row is gone or was never there, and 2 only if dtTemp
            // were null.
            int iRetrun = 0;
            // dtTemp starts as an empty table. When the Session key is missing, the loop finds
            // nothing, the Rows.Count == 0 branch removes the key, and the method returns 1.
            DataTable dtTemp = new DataTable();
            if (Session[tempCacheName] != null)
            {
                dtTemp = (DataTable)Session[tempCacheName];
            }
            if (dtTemp != null)
            {
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    // The cell is trimmed but the argument is not, and the loop stops at the first
                    // match, so at most one row is removed per call.
                    if (dtTemp.Rows[i]["GID"].ToString().Trim().Equals(tempTemplateID))
                    {
                        dtTemp.Rows.RemoveAt(i);
                        break;
                    }
                }
                // A table that is now empty is dropped from Session rather than stored. Later
                // readers then see a missing key instead of an empty table.
                if (dtTemp.Rows.Count > 0)
                {
                    Session[tempCacheName] = dtTemp;
                    iRetrun = 1;
                }
                else
                {
                    Session.Remove(tempCacheName);
                    iRetrun = 1;
                }
            }
            else
            {
                iRetrun = 2;
            }
            return iRetrun;
        }
        #endregion

        #region 验证当前操作员是否具有修改/删除等权限
        /// <summary>
        /// 验证当前操作员是具有修改/删除等权限
        /// </summary>
        /// <param name="strFeeID"></param>
        /// <returns></returns>
        private int ValidateFeeOperatePower(string strFeeID,int tempFeeType)
        {
            // Returns the CheckOperateRange result when a check runs, 1 for a fee record whose GID
            // is null, and 0 when no check applies (no rights, or an operation name outside the
            // list).
            int iRetrun = 0;
            FeeDA feeService = new FeeDA();
            // The fee is looked up first, because whether it exists decides the check: an existing
            // fee is checked by its own id, and a missing one by the business number it would
            // belong to.
            FeeEntity feeModel = feeService.GetFeeByID(strFeeID);
            UserAuthorityManage optionRight; //操作权限
            UserAuthorityManage optionRight1;
            // Type 1 uses the receivable module name and ModuleType.SEAIRECVFEE. The else branch
            // mirrors it with the payable name and SEAIPAYFEE.
            if (tempFeeType == 1)
            {
                if (feeModel != null)
                {
                    if (feeModel.GID != null)
                    {
                        // CheckOperateRange gets an empty business number and the fee id, so the
                        // range check is made against the existing fee.
                        optionRight = new UserAuthorityManage(strUserID, "modZenmerioRecvFeeManagement");
                        if (!optionRight.OperateType.Equals(AuthorityType.NULL))
                        {
                            iRetrun = optionRight.CheckOperateRange(ModuleType.SEAIRECVFEE, optionRight.OperateType,
                                strShowName,strCompanyID, strDeptName, "", strFeeID,strUserID);
                        }
                    }
                    else
                    {
                        iRetrun = 1;
                    }
                }
                else
                {
                    // With no fee record, only adding, gaining, printing, importing, saving,
                    // selecting or an empty operation name is checked. Any other name leaves the
                    // result at 0.
                    if (strOperateName != null)
                    {
                        if (strOperateName == "add" || strOperateName == "gain"
                                || strOperateName == "print" || strOperateName == "import"
                                || strOperateName == "save" || strOperateName == "select" || strOperateName == "")
                        {
                            // The range is checked against the sea import list module for strBSNO.
                            // The operate type passed in still comes from the fee module's
                            // authority, so the user needs fee-module rights as well.
                            optionRight1 = new UserAuthorityManage(strUserID, "modSeaImportList");
                            optionRight = new UserAuthorityManage(strUserID, "modZenmerioRecvFeeManagement");
                            if (!optionRight.OperateType.Equals(AuthorityType.NULL))
                            {
                                iRetrun = optionRight1.CheckOperateRange(ModuleType.OPSEAILIST, optionRight.OperateType,
                                    strShowName, strCompanyID, strDeptName, strBSNO, "", strUserID);
                            }
                        }
                    }
                }
            }
            else
            {
                if (feeModel != null)
                {
                    if (feeModel.GID != null)
                    {
                        optionRight = new UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");
                        if (!optionRight.OperateType.Equals(AuthorityType.NULL))
                        {
                            iRetrun = optionRight.CheckOperateRange(ModuleType.SEAIPAYFEE, optionRight.OperateType,
                               strShowName, strCompanyID, strDeptName, "", strFeeID,strUserID);
                        }
                    }
                    else
                    {
                        iRetrun = 1;
                    }
                }
                else
                {
                    if (strOperateName != null)
                    {
                        if (strOperateName == "add" || strOperateName == "gain"
                                || strOperateName == "print" || strOperateName == "import"
                                || strOperateName == "save" || strOperateName == "select" || strOperateName == "")
                        {
                            optionRight1 = new UserAuthorityManage(strUserID, "modSeaImportList");
                            optionRight = new UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");
                            if (!optionRight.OperateType.Equals(AuthorityType.NULL))
                            {
                                iRetrun = optionRight1.CheckOperateRange(ModuleType.OPSEAILIST, optionRight.OperateType,
                                    strShowName, strCompanyID, strDeptName, strBSNO, "", strUserID);
                            }
                        }
                    }
                }
            }
            return iRetrun;
        }
        #endregion

        #region 删除CRM操作费
        /// <summary>
        /// 更加GID来删除CRM操作费的记录
        /// </summary>
        /// <param name="tempCrmOrderFeeID"></param>
        /// <returns></returns>
        private int DeleteCrmOrderFee(string tempCrmOrderFeeID)
        {
            // Returns whatever DeleteFeeByGid returns, or 0 when the fee or its GID is not found.
            int iReturn = 0;
            CrmOrderFeeEntity feeModel=new CrmOrderFeeEntity();
            CrmOrderFeeDA feeService=new CrmOrderFeeDA();
            feeModel = feeService.GetFeeByID(tempCrmOrderFeeID);
            if (feeModel != null)
            {
                if (feeModel.GID != null)
                {
                    // Currency, fee type, amount, exchange rate and business number go along with
                    // the GID, so the DA layer receives the deleted fee's values with the call.
                    iReturn = feeService.DeleteFeeByGid(feeModel.GID, feeModel.Currency, feeModel.FeeType,
                        feeModel.Amount, feeModel.ExchangeRate, feeModel.BSNO);
                }
            }
            return iReturn;
        }
        /// <summary>
        /// Returns "0" when the CRM fee is not found. Otherwise it returns one comma-separated line
        /// in the same field order as RecoveOpSeaeFee, so the client can rebuild the grid row
        /// either way.
        /// </summary>
        private string RecoverCrmOrderFee(string tempCrmOrderFeeID)
        {
            string strReturn = "0";
            CrmOrderFeeEntity feeModel = new CrmOrderFeeEntity();
            CrmOrderFeeDA feeService = new CrmOrderFeeDA();
            feeModel = feeService.GetFeeByID(tempCrmOrderFeeID);
            if (feeModel != null)
            {
                if (feeModel.GID != null)
                {
                    StringBuilder strResult = new StringBuilder();
                    strResult.Append(feeModel.GID + ",");
                    // The second and twelfth fields are always empty, which keeps the positions
                    // fixed at 14 fields. Example:
                    // GID,,name,customer,unit,price,qty,rate,amount,currency,exrate,,remark,1.
                    strResult.Append("" + ",");
                    strResult.Append(feeModel.FeeName + ",");
                    strResult.Append(feeModel.CustomerName + ",");
                    strResult.Append(feeModel.Unit + ",");
                    strResult.Append(feeModel.UnitPrice.ToString() + ",");
                    strResult.Append(feeModel.Quantity.ToString() + ",");
                    strResult.Append(feeModel.CommissionRate.ToString() + ",");
                    strResult.Append(feeModel.Amount.ToString() + ",");
                    strResult.Append(feeModel.Currency + ",");
                    strResult.Append(feeModel.ExchangeRate.ToString() + ",");
                    strResult.Append("" + ",");
                    strResult.Append(feeModel.Remark + ",");
                    // The last field is 1 when IsAdvancePay is true and 0 otherwise, with no
                    // trailing comma.
                    strResult.Append(feeModel.IsAdvancePay == true ? 1 : 0);
                    strReturn = strResult.ToString();
                }
            }
            return strReturn;
        }
        #endregion
        #region 操作费删除还原
        /// <summary>
        /// 还原操作费
        /// </summary>
        /// <param name="tempFeeID"></param>
        /// <returns></returns>
        private string RecoveOpSeaeFee(string tempFeeID)
        {
            // Returns "-3" when the fee id matches no record, otherwise the 14-field
            // comma-separated line described for RecoverCrmOrderFee.
            string strResult = "";
            FeeDA feeService = new FeeDA();
            FeeEntity feeModel = new FeeEntity();
            feeModel = feeService.GetFeeByID(tempFeeID);
            if (feeModel != null)
            {
                StringBuilder sbResult = new StringBuilder();
                sbResult.Append(feeModel.GID + ",");
                sbResult.Append("" + ",");
                sbResult.Append(feeModel.FeeName + ",");
                sbResult.Append(feeModel.CustomerName + ",");
                sbResult.Append(feeModel.Unit + ",");
                sbResult.Append(feeModel.UnitPrice.ToString() + ",");
                sbResult.Append(feeModel.Quantity.ToString() + ",");
                sbResult.Append(feeModel.CommissionRate.ToString() + ",");
                sbResult.Append(feeModel.Amount.ToString() + ",");
                sbResult.Append(feeModel.Currency + ",");
                sbResult.Append(feeModel.ExchangeRate.ToString() + ",");
                sbResult.Append("" + ",");
                sbResult.Append(feeModel.Remark + ",");
                sbResult.Append(feeModel.IsAdvancePay == true ? 1 : 0);
                strResult = sbResult.ToString();
            }
            else
            {
                strResult = "-3";
            }
            return strResult;
        }
        /// <summary>
        /// 删除操作费
        /// </summary>
        /// <param name="tempFeeID"></param>
        /// <returns></returns>
        private int DeleteOpSeaeFee(string tempFeeID)
        {
            // Result codes: 2 when the fee or its GID is missing, 0 when its status blocks
            // deletion, otherwise the value returned by DeleteFeeByGid.
            int iResult = 0;
            FeeDA feeService = new FeeDA();
            FeeEntity feeModel = new FeeEntity();
            feeModel = feeService.GetFeeByID(tempFeeID);
            if (feeModel != null)
            {
                if (feeModel.GID != null)
                {
                    // Only status 1 and status 6 may be deleted. getBillStatusNameTable labels
                    // these as the entry state and the rejected-submission state.
                    if (feeModel.FeeStatus == 1 || feeModel.FeeStatus == 6)
                    {
                        iResult = feeService.DeleteFeeByGid(feeModel.GID, feeModel.Currency, feeModel.FeeType, feeModel.Amount, feeModel.ExchangeRate, feeModel.BSNO);
                    }
                }
                else
                {
                    iResult = 2;
                }
            }
            else
            {
                iResult = 2;
            }
            return iResult;
        }
        #endregion

        #region 验证从表是否被锁定
        /// <summary>
        /// 验证业务状态和费用锁定状态
        /// </summary>
        /// <param name="tempBSNO"></param>
        /// <returns></returns>
        private string ValidateOpStatus(string tempBSNO)
        {
            // Produces two flags of 1 or -1 and returns them through GetJosonResult. A business
            // number with no status rows and no op_zenmerio record gives opstatus 1 and feestatus
            // 1.
            string strReturn = "";
            int iOpStatusReturn = 0;
            int iZenmerioFeeStatus = 0;
            OpStatusDA opService = new OpStatusDA();
            IList<OpStatusEntity> iStatusList = new List<OpStatusEntity>();
            iStatusList = opService.GetOpStatusByBSNO(tempBSNO);
            // opstatus is -1 as soon as one status row's trimmed text equals the single literal
            // compared below. It is 1 when no row matches or when there are no rows.
            if (iStatusList.Count > 0)
            {
                foreach (OpStatusEntity statusModel in iStatusList)
                {
                    if (statusModel.Status.Trim().Equals("退载"))
                    {
                        iOpStatusReturn = -1;
                        break;
                    }
                }
                if (iOpStatusReturn == 0)
                {
                    iOpStatusReturn = 1;
                }
            }
            else
            {
                iOpStatusReturn = 1;  
            }
            TopZenmerioEntity zenmerioModel = new TopZenmerioEntity();
            SeaImportInfoDA zenmerioService = new SeaImportInfoDA();
            // feestatus is -1 only when the record exists, has a BSNO and its FEESTATUS flag is
            // true. A missing record counts as unlocked (1).
            zenmerioModel = zenmerioService.GetID(tempBSNO);
            if (zenmerioModel != null)
            {
                if (zenmerioModel.BSNO != null)
                {
                    if (zenmerioModel.FEESTATUS)
                    {
                        iZenmerioFeeStatus = -1;
                    }
                    else
                    {
                        iZenmerioFeeStatus = 1;
                    }
                }
                else
                {
                    iZenmerioFeeStatus = 1;
                }
            }
            else
            {
                iZenmerioFeeStatus = 1;
            }
            strReturn = GetJosonResult(iOpStatusReturn, iZenmerioFeeStatus);
            return strReturn;
        }
        /// <summary>
        /// 构建JSON
        /// </summary>
        /// <param name="tempOpStatus"></param>
        /// <param name="tempOpSeaeFeeStatus"></param>
        /// <returns></returns>
        private string GetJosonResult(int tempOpStatus,int tempOpSeaeFeeStatus)
        {
            // Builds the JSON text by hand, for example {"valid":[{"opstatus":1,"feestatus":-1}]}.
            // Both values are integers, so no escaping is needed.
            StringBuilder jsonBuilder = new StringBuilder();
            jsonBuilder.Append("{");
            jsonBuilder.Append("\"valid\":");
            jsonBuilder.Append("[");
            jsonBuilder.Append("{");
            jsonBuilder.Append("\"opstatus\":" + tempOpStatus + ",");
            jsonBuilder.Append("\"feestatus\":" + tempOpSeaeFeeStatus);
            jsonBuilder.Append("}");
            jsonBuilder.Append("]");
            jsonBuilder.Append("}");
            return jsonBuilder.ToString();
        }
        #endregion

        #region 操作部费用列表部分
        /// <summary>
        /// 费用列表翻页操作
        /// </summary>
        /// <param name="tempFeeType"></param>
        /// <param name="tempBSNO"></param>
        /// <returns></returns>
        private string GetFeeDataSource(int tempFeeType,string tempBSNO)
        {
            // Pages through the fees of strBSNO and iFeeType, newest ENTERDATE first. It reads the
            // fields, not its arguments; Page_Load set them from the same query values.
            FeeDA feeDao = new FeeDA();
            DataTable feeTable;
            string strTop = "";
            string strTop1 = "";
            string strFeeSql = "";
            string strVisbleSql = "";
            // When either paging value is 0, or the fee type is neither 1 nor 2, strFeeSql stays
            // empty and is still passed to GetExcuteSql.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    if (iFeeType == 1)
                    {
                        UserAuthorityManage optionRight = new UserAuthorityManage(strUserID, "modZenmerioRecvFeeManagement");
                        if (!optionRight.OperateType.Equals(AuthorityType.NULL))
                        {
                            // The visibility clause from GetVisibleRangeSql is appended after the
                            // BSNO condition. It is empty when the user has no authority for the
                            // module.
                            strVisbleSql = optionRight.GetVisibleRangeSql(optionRight.VisibleType, ModuleType.SEAIRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                        // Page 1 just takes TOP pageSize, for example "top 10", ordered by
                        // ENTERDATE descending.
                        strFeeSql = string.Format(" SELECT {0} A.GID, A.FEENAME, A.CUSTOMERNAME, " +
                              " A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT," +
                              " A.CURRENCY,  A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE " +
                              " FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                              " WHERE A.FEETYPE = 1 AND A.BSNO = '" + SqlEscape(strBSNO) + "' " +
                              strVisbleSql + " ORDER BY A.ENTERDATE DESC ", "top " + iShowPage.ToString());
                    }
                    else if (iFeeType == 2)
                    {
                        UserAuthorityManage optionRight = new UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");
                        if (!optionRight.OperateType.Equals(AuthorityType.NULL))
                        {
                            strVisbleSql = optionRight.GetVisibleRangeSql(optionRight.VisibleType, ModuleType.SEAIPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                        strFeeSql = string.Format(" SELECT {0} A.GID,A.FEENAME, A.CUSTOMERNAME, " +
                              " A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT," +
                              " A.CURRENCY,  A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE " +
                              " FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                              " WHERE A.FEETYPE = 2 AND A.BSNO = '" + SqlEscape(strBSNO) + "' " +
                              strVisbleSql + " ORDER BY A.ENTERDATE DESC ", "top " + iShowPage.ToString());
                    }
                }
                else
                {
                    // Later pages skip earlier rows with NOT IN. For page 3 at 10 rows, strTop1 is
                    // "top 20" for the subquery and strTop is "top 10" for the outer query, giving
                    // rows 21–30.
                    strTop1 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTop = "top " + iShowPage.ToString();
                    if (iFeeType == 1)
                    {
                        UserAuthorityManage optionRight = new UserAuthorityManage(strUserID, "modZenmerioRecvFeeManagement");
                        if (!optionRight.OperateType.Equals(AuthorityType.NULL))
                        {
                            strVisbleSql = optionRight.GetVisibleRangeSql(optionRight.VisibleType, ModuleType.SEAIRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                        // The subquery repeats the type, BSNO and visibility filters and the same
                        // ordering, so the rows it skips are exactly the earlier pages of the
                        // outer query.
                        strFeeSql = string.Format(
                             " SELECT {0} A.GID,A.FEENAME, A.CUSTOMERNAME, " +
                             " A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, " +
                             " A.CURRENCY,  A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE" +
                             " FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                             " WHERE A.FEETYPE = 1 AND A.BSNO = '" + SqlEscape(strBSNO) + "' " + strVisbleSql +
                             " AND A.GID NOT IN ( SELECT {1} GID " +
                             " FROM ch_fee WHERE FEETYPE = 1 AND BSNO = '" + SqlEscape(strBSNO) + "' " + strVisbleSql +
                             "  ORDER BY ENTERDATE DESC) " +
                             " ORDER BY A.ENTERDATE DESC ", strTop, strTop1);
                    }
                    else if (iFeeType == 2)
                    {
                        UserAuthorityManage optionRight = new UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");
                        if (!optionRight.OperateType.Equals(AuthorityType.NULL))
                        {
                            strVisbleSql = optionRight.GetVisibleRangeSql(optionRight.VisibleType, ModuleType.SEAIPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                        strFeeSql = string.Format(
                                " SELECT {0} A.GID,A.FEENAME, A.CUSTOMERNAME, " +
                                " A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, " +
                                " A.CURRENCY,  A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE" +
                                " FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                                " WHERE A.FEETYPE = 2 AND A.BSNO = '" + SqlEscape(strBSNO) + "' " + strVisbleSql +
                                " AND A.GID NOT IN ( SELECT {1} GID " +
                                " FROM ch_fee WHERE FEETYPE = 2 AND BSNO = '" + SqlEscape(strBSNO) + "' " + strVisbleSql +
                                "  ORDER BY ENTERDATE DESC) " +
                                " ORDER BY A.ENTERDATE DESC ", strTop, strTop1);
                    }
                }
            }
            feeTable = feeDao.GetExcuteSql(strFeeSql).Tables[0];
            // The selection cache is optional. Without it, or when it is empty, every row's first
            // data cell is "0".
            DataTable cacheTable=null;
            if(Session[strCacheName]!=null)
            {
                cacheTable = (DataTable)Session[strCacheName];
            }
            StringBuilder strResult = new StringBuilder();
            // The output has unquoted keys rows, id and data, for example
            // {rows:[{id:"g1",data:["1","Fee",...]}]}. Column 0 (GID) becomes the id and the
            // columns after it become the data cells.
            strResult.Append("{");
            strResult.Append("rows:[");
            for (int i = 0; i < feeTable.Rows.Count; i++)
            {
                strResult.Append("{id:\"" + feeTable.Rows[i][0].ToString() + "\",");
                strResult.Append("data:[");
                if(cacheTable!=null)
                {
                    if(cacheTable.Rows.Count>0)
                    {
                        int check = 0;
                        for(int j = 0; j < cacheTable.Rows.Count; j++)
                        {
                            // A row is marked "1" when its GID equals a GID in the cached table.
                            // The comparison is exact, with no trimming.
                            if (cacheTable.Rows[j]["GID"].ToString() == feeTable.Rows[i]["GID"].ToString())
                            {
                                strResult.Append("\"1\",");
                                check = check+1;
                                break;
                            }
                        }
                        if(check==0)
                        {
                            strResult.Append("\"0\",");
                        }
                    }else
                    {
                        strResult.Append("\"0\",");
                    }
                }else
                {
                    strResult.Append("\"0\",");
                }
                for (int j = 1; j < feeTable.Columns.Count; j++)
                {
                    string strValue = feeTable.Rows[i][j].ToString();
                    // Line breaks inside values are replaced by two spaces. "\r\n" is replaced
                    // first so that a CRLF turns into two spaces, not into a stray "\r" plus
                    // spaces.
                    if (strValue.Contains("\r\n"))
                    {
                        strValue = strValue.Replace("\r\n", "  ");
                    }
                    if (strValue.Contains("\n"))
                    {
                        strValue = strValue.Replace("\n", "  ");
                    }
                    if (j == feeTable.Columns.Count - 1)
                    {
                        // Each value is HTML-encoded first and then JavaScript-string-encoded, so
                        // it fits inside the double quotes and is shown as text. The id cell is
                        // written without encoding.
                        strResult.Append("\"" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(strValue)) + "\"");
                    }
                    else
                    {
                        strResult.Append("\"" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(strValue)) + "\",");
                    }
                }
                // The comma separators are added by index, because the last cell and the last row
                // must not end with a comma.
                if (i == feeTable.Rows.Count - 1)
                {
                    strResult.Append("]}");
                }
                else
                {
                    strResult.Append("]},");
                }
            }
            strResult.Append("]");
            strResult.Append("}");
            return strResult.ToString();
        }
        /// <summary>
        /// 统计费用行数量
        /// </summary>
        /// <param name="tempBSNO"></param>
        /// <param name="tempType"></param>
        /// <returns></returns>
        private int GetFeeListPage(string tempBSNO, int tempType)
        {
            // Returns a row count, not a page count: the number of fees the getfee handler can
            // page through for the same type, business number and visibility.
            FeeDA feeDao = new FeeDA();
            // "WHERE 1 > 0" lets every filter be appended as "AND ...". When iFeeType is neither 1
            // nor 2, nothing is appended and the count covers all of ch_fee.
            string strFeeSql = "SELECT COUNT(*) FROM ch_fee as A WHERE 1 > 0 ";
            string strVisbleSql = "";
            int iReturnPageCount;
            if (iFeeType == 1)
            {
                UserAuthorityManage optionRight = new UserAuthorityManage(strUserID, "modZenmerioRecvFeeManagement");
                if (!optionRight.OperateType.Equals(AuthorityType.NULL))
                {
                    strVisbleSql = optionRight.GetVisibleRangeSql(optionRight.VisibleType, ModuleType.SEAIRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                }
                strFeeSql = strFeeSql + " AND A.FEETYPE = 1 AND A.BSNO = '" + SqlEscape(strBSNO) + "' "+ strVisbleSql;
            }
            else if (iFeeType == 2)
            {
                UserAuthorityManage optionRight = new UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");
                if (!optionRight.OperateType.Equals(AuthorityType.NULL))
                {
                    strVisbleSql = optionRight.GetVisibleRangeSql(optionRight.VisibleType, ModuleType.SEAIPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                }
                strFeeSql = strFeeSql + " AND A.FEETYPE = 2 AND A.BSNO = '" + SqlEscape(strBSNO) + "' " + strVisbleSql;
            }
            // COUNT(*) always returns one row, so Rows[0][0] is present, and its text is parsed as
            // Int32.
            iReturnPageCount = Int32.Parse(feeDao.GetExcuteSql(strFeeSql).Tables[0].Rows[0][0].ToString());
            return iReturnPageCount;
        }
        /// <summary>
        /// 转换单据状态和类型，区别正常写入缓存
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable getBillStatusNameTable(DataTable tempTable)
        {
            // Copies tempTable into a new table in which FEETYPE and FEESTATUS are string columns,
            // so the numeric codes can be replaced by labels. Other columns keep their original
            // types.
            DataTable oriTable = tempTable;
            DataTable newTable = new DataTable();
            int isNew = 0;
            for (int i = 0; i < oriTable.Rows.Count; i++)
            {
                // The schema is built when the first row is processed, so an input with no rows
                // returns a table with no columns.
                if (isNew == 0)
                {
                    for (int j = 0; j < oriTable.Columns.Count; j++)
                    {
                        if (oriTable.Columns[j].ColumnName.Equals("FEETYPE"))
                        {
                            DataColumn dceColumn = new DataColumn();
                            dceColumn.ColumnName = oriTable.Columns[j].ColumnName;
                            dceColumn.DataType = Type.GetType("System.String");
                            newTable.Columns.Add(dceColumn);
                        }
                        else if (oriTable.Columns[j].ColumnName.Equals("FEESTATUS"))
                        {
                            DataColumn dceColumn = new DataColumn();
                            dceColumn.ColumnName = oriTable.Columns[j].ColumnName;
                            dceColumn.DataType = Type.GetType("System.String");
                            newTable.Columns.Add(dceColumn); 
                        }
                        else
                        {
                            DataColumn dceColumn = new DataColumn();
                            dceColumn.ColumnName = oriTable.Columns[j].ColumnName;
                            dceColumn.DataType = oriTable.Columns[j].DataType;
                            newTable.Columns.Add(dceColumn); 
                        }
                    }
                    isNew = 1;
                }
                DataRow newRow = newTable.NewRow();
                for (int j = 0; j < oriTable.Columns.Count; j++)
                {
                    if (oriTable.Columns[j].ColumnName.Equals("FEETYPE"))
                    {
                        // Codes other than the listed ones fall to default and map to an empty
                        // string. Int32.Parse requires the cell to hold an integer.
                        int iType = Int32.Parse(oriTable.Rows[i][j].ToString());
                        string strType = "";
                        switch (iType)
                        {
                            case 1: strType = "收";
                                break;
                            case 2: strType = "付";
                                break;
                            default: break;
                        }
                        newRow[oriTable.Columns[j].ColumnName] = strType;
                    }
                    if (oriTable.Columns[j].ColumnName.Equals("FEESTATUS"))
                    {
                        int stauts = Int32.Parse(oriTable.Rows[i][j].ToString());
                        string strSatus = "";
                        switch (stauts)
                        {
                            // FEESTATUS codes 0 to 10 map to fixed labels. DeleteOpSeaeFee allows
                            // deletion only for codes 1 and 6 from this list.
                            case 0: strSatus = "审核通过";
                                break;
                            case 1: strSatus = "录入状态";
                                break;
                            case 2: strSatus = "提交审核";
                                break;
                            case 3: strSatus = "申请修改";
                                break;
                            case 4: strSatus = "申请删除";
                                break;
                            case 5: strSatus = "取消申请";
                                break;
                            case 6: strSatus = "驳回提交";
                                break;
                            case 7: strSatus = "驳回申请";
                                break;
                            case 8: strSatus = "部分结算";
                                break;
                            case 9: strSatus = "结算完毕";
                                break;
                            case 10: strSatus = "申请通过";
                                break;
                            default: break;
                        }
                        newRow[oriTable.Columns[j].ColumnName] = strSatus; 
                    }
                    else
                    {
                        newRow[oriTable.Columns[j].ColumnName] = oriTable.Rows[i][j]; 
                    }
                }
                newTable.Rows.Add(newRow);
            }
            return newTable;
        }
        #endregion

        #region 提单列表
        /// <summary>
        /// 统计提单列表行数量
        /// </summary>
        /// <returns></returns>
        private int GetOpZenmerioListPage()
        {
            // Counts op_zenmerio rows with the same visibility and search filters that
            // GetOpSeaeList uses, so the client's page count matches the rows it can fetch.
            SeaImportInfoDA zenmerioDao = new SeaImportInfoDA();
            string strZenmerioSql = "SELECT COUNT(*) FROM op_zenmerio WHERE 1 > 0 ";
            string strLikeSql = "";
            string strVisbleSql = "";
            UserAuthorityManage optionRight = new UserAuthorityManage(strUserID, "modSeaImportList");
            if (!optionRight.OperateType.Equals(AuthorityType.NULL))
            {
                strVisbleSql = optionRight.GetVisibleRangeSql(optionRight.VisibleType, ModuleType.OPSEAILIST, 
                    strShowName, strCompanyID, strDeptName, strUserID);
                strZenmerioSql = strZenmerioSql + strVisbleSql;
            }
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    // The search text is read as flat "key":"value" pairs. Braces and brackets are
                    // dropped, the text is split on the quote-comma-quote sequence, and each piece
                    // is split at its first colon only.
                    string copyJson = strSearch;
                    copyJson = copyJson.Replace("{", "");
                    copyJson = copyJson.Replace("}", "");
                    copyJson = copyJson.Replace("[", "");
                    copyJson = copyJson.Replace("]", "");
                    // Example: {"cus":"ABC","no":"X1"} splits into "cus":"ABC and no":"X1". After
                    // the quotes are removed, the keys are cus and no and the values are ABC and
                    // X1.
                    string[] arrayJson = copyJson.Split(new string[] { "\",\"" }, StringSplitOptions.None);
                    for (int i = 0; i < arrayJson.Length; i++)
                    {
                        string strArray = arrayJson[i];
                        string[] valueArray = strArray.Split(new char[] { ':' }, 2);
                        // Pieces without a colon, or whose value is blank after quote removal, add
                        // no filter. Unknown keys fall through the switch and are ignored too.
                        if (valueArray.Length > 1 && !valueArray[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (valueArray[0].Replace("\"", ""))
                            {
                                // btime and etime bound ETD inclusively. The other keys become
                                // LIKE '%value%' matches, and no searches four number columns at
                                // once.
                                case "btime": strLikeSql += string.Format(" AND ETD >= '{0}' ", SqlEscape(valueArray[1].Replace("\"", ""))); break;
                                case "etime": strLikeSql += string.Format(" AND ETD <= '{0}' ", SqlEscape(valueArray[1].Replace("\"", ""))); break;
                                case "cus": strLikeSql += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", SqlEscape(valueArray[1].Replace("\"", ""))); break;
                                case "no": strLikeSql += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' " + 
                                                              " OR HBLNO LIKE '%{0}%' OR ORDERNO like '%{0}%')", 
                                                              SqlEscape(valueArray[1].Replace("\"", ""))); break;
                                case "op": strLikeSql += string.Format(" AND OP LIKE '%{0}%' ", SqlEscape(valueArray[1].Replace("\"", ""))); break;
                                case "vessel": strLikeSql += string.Format(" AND VESSEL LIKE '%{0}%' ", SqlEscape(valueArray[1].Replace("\"", ""))); break;
                                case "voyno": strLikeSql += string.Format(" AND VOYNO LIKE '%{0}%' ", SqlEscape(valueArray[1].Replace("\"", ""))); break;
                            }
                        }
                    }
                    strZenmerioSql = strZenmerioSql + strLikeSql;
                }
            }
            int iReturnPageCount = Int32.Parse(zenmerioDao.GetExcuteSql(strZenmerioSql).Tables[0].Rows[0][0].ToString());
            return iReturnPageCount;
        }
        /// <summary>
        /// 费用导入提单列表
        /// </summary>
        /// <returns></returns>
        private string GetOpSeaeList()
        {
            // Returns the op_zenmerio rows as the same rows/id/data text as GetFeeDataSource,
            // ordered by ETD ascending. With no paging values, it returns every matching row.
            SeaImportInfoDA zenmerioDao = new SeaImportInfoDA(); 
            DataTable zenmerioTable;
            string strLikeSql = "";
            string strCurrentTop = "";
            string strCurrentTop1 = "";
            string strZenmerioSql="";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    // A non-blank search clears the selection cache held under strCacheName, so a
                    // new search starts with nothing selected.
                    if (strCacheName != null)
                    {
                        if (Session[strCacheName] != null)
                        {
                            Session.Remove(strCacheName);
                        }
                    }
                    string copyJson = strSearch;
                    copyJson = copyJson.Replace("{", "");
                    copyJson = copyJson.Replace("}", "");
                    copyJson = copyJson.Replace("[", "");
                    copyJson = copyJson.Replace("]", "");
                    string[] arrayJson = copyJson.Split(new string[] { "\",\"" }, StringSplitOptions.None);
                    for (int i = 0; i < arrayJson.Length; i++)
                    {
                        string strArray = arrayJson[i];
                        string[] valueArray = strArray.Split(new char[] { ':' }, 2);
                        if (valueArray.Length > 1 && !valueArray[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (valueArray[0].Replace("\"", ""))
                            {
                                case "btime": strLikeSql += string.Format(" AND ETD >= '{0}' ", SqlEscape(valueArray[1].Replace("\"", ""))); break;
                                case "etime": strLikeSql += string.Format(" AND ETD <= '{0}' ", SqlEscape(valueArray[1].Replace("\"", ""))); break;
                                case "cus": strLikeSql += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", SqlEscape(valueArray[1].Replace("\"", ""))); break;
                                case "no": strLikeSql += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' " +
                                            " OR HBLNO LIKE '%{0}%' OR ORDERNO like '%{0}%')",
                                            SqlEscape(valueArray[1].Replace("\"", ""))); break;
                                case "op": strLikeSql += string.Format(" AND OP LIKE '%{0}%' ", SqlEscape(valueArray[1].Replace("\"", ""))); break;
                                case "vessel": strLikeSql += string.Format(" AND VESSEL LIKE '%{0}%' ", SqlEscape(valueArray[1].Replace("\"", ""))); break;
                                case "voyno": strLikeSql += string.Format(" AND VOYNO LIKE '%{0}%' ", SqlEscape(valueArray[1].Replace("\"", ""))); break;
                            }
                        }
                    }
                }
            }
            string strVisbleSql = "";
            // The visibility clause is added to both the inner and outer queries below. It is
            // empty when the user has no authority for the list module.
            UserAuthorityManage optionRight = new UserAuthorityManage(strUserID, "modSeaImportList");
            if (!optionRight.OperateType.Equals(AuthorityType.NULL))
            {
                strVisbleSql = optionRight.GetVisibleRangeSql(optionRight.VisibleType, ModuleType.OPSEAILIST, 
                    strShowName, strCompanyID, strDeptName, strUserID);
            }
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    strZenmerioSql = string.Format(" SELECT {0} BSNO,MBLNO,HBLNO,CUSTNO,CUSTOMERNAME,FORWARDER,VESSEL,VOYNO,ETD,PORTLOAD,PORTDISCHARGE,CNTRTOTAL,INPUTBY,BSDATE,OP,SALE " +
                        " FROM op_zenmerio where 1>0 "+strVisbleSql+strLikeSql+" ORDER BY ETD ASC ", "top " + iShowPage.ToString());
                }
                else
                {
                    // Same skip scheme as the fee list. For page 2 at 20 rows, the subquery takes
                    // the first 20 BSNOs by ETD and the outer query takes the next 20.
                    strCurrentTop1 = "top " + (iShowPage * (iCurrentPage - 1)).ToString(); ;
                    strCurrentTop = "top " + iShowPage.ToString();
                    strZenmerioSql = string.Format(" SELECT {0} BSNO,MBLNO,HBLNO,CUSTNO,CUSTOMERNAME,FORWARDER,VESSEL,VOYNO,ETD,PORTLOAD,PORTDISCHARGE,CNTRTOTAL,INPUTBY,BSDATE,OP,SALE " +
                            " FROM op_zenmerio WHERE BSNO NOT IN "+
                            " (SELECT {1} BSNO FROM op_zenmerio " +
                            " WHERE 1>0 "+ strVisbleSql + strLikeSql + " ORDER BY ETD ASC ) " +  strVisbleSql + strLikeSql +
                            " ORDER BY ETD ASC ", strCurrentTop, strCurrentTop1);
                }
            }
            else
            {
                strZenmerioSql = string.Format(" SELECT BSNO,MBLNO,HBLNO,CUSTNO,CUSTOMERNAME,FORWARDER,VESSEL,VOYNO,ETD,PORTLOAD,PORTDISCHARGE,CNTRTOTAL,INPUTBY,BSDATE,OP,SALE " +
                     " FROM op_zenmerio where 1>0 "+strVisbleSql + strLikeSql+ " ORDER BY ETD ASC ");
            }
            zenmerioTable = zenmerioDao.GetExcuteSql(strZenmerioSql).Tables[0];
            StringBuilder strResult = new StringBuilder();
            strResult.Append("{");
            strResult.Append("rows:[");
            for (int i = 0; i < zenmerioTable.Rows.Count; i++)
            {
                strResult.Append("{id:\"" + zenmerioTable.Rows[i][0].ToString() + "\",");
                strResult.Append("data:[");
                // The first data cell is always "0". This list does not look up the selection
                // cache.
                strResult.Append("\"0\",");
                for (int j = 1; j < zenmerioTable.Columns.Count; j++)
                {
                    if (j == zenmerioTable.Columns.Count - 1)
                    {
                        strResult.Append("\"" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(zenmerioTable.Rows[i][j].ToString())) + "\"");
                    }
                    else
                    {
                        strResult.Append("\"" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(zenmerioTable.Rows[i][j].ToString())) + "\",");
                    }
                }
                if (i == zenmerioTable.Rows.Count - 1)
                {
                    strResult.Append("]}");
                }
                else
                {
                    strResult.Append("]},");
                }
            }
            strResult.Append("]");
            strResult.Append("}");
            return strResult.ToString();
        }

        /// <summary>
        /// 添加和移除操作部费用到缓存，检查编号
        /// </summary>
        /// <param name="tempCacheName"></param>
        /// <param name="tempBSNO"></param>
        /// <param name="tempCheckType"></param>
        /// <returns></returns>
        private int CacheOpSeae(string tempCacheName, string tempBSNO, string tempCheckType)
        {
            // Returns 1 after a check, or after an uncheck on an existing cache. It returns 0 for
            // any other op value, and for an uncheck when no cache exists yet.
            int iReturn = 0;
            DataTable cacheTable = null;
            DataTable hiddentable = null;
            // When a cache exists, rows from the strOldCacheName table are merged in first,
            // skipping GIDs already present, before the check or uncheck is applied.
            if (Session[tempCacheName] != null)
            {
                if (strOldCacheName != null)
                {
                    if (Session[strOldCacheName] != null)
                    {
                        hiddentable = (DataTable)Session[strOldCacheName];
                    }
                }
                cacheTable = (DataTable)Session[tempCacheName];
                if (hiddentable != null)
                {
                    if (hiddentable.Rows.Count > 0)
                    {
                        for (int j = 0; j < hiddentable.Rows.Count; j++)
                        {
                            int check = 0;
                            for (int f = 0; f < cacheTable.Rows.Count; f++)
                            {
                                if (cacheTable.Rows[f]["GID"].ToString().Trim().Equals(hiddentable.Rows[j]["GID"].ToString().Trim()))
                                {
                                    check++;
                                    break;
                                }
                            }
                            if (check > 0)
                            {
                                continue;
                            }
                            // Rows are copied column by column as text into the cache table's
                            // typed columns. Both tables must therefore have all of these columns
                            // from GID to FEETYPE.
                            DataRow newRow = cacheTable.NewRow();
                            newRow["GID"] = hiddentable.Rows[j]["GID"].ToString();
                            newRow["FEENAME"] = hiddentable.Rows[j]["FEENAME"].ToString();
                            newRow["CUSTOMERNAME"] = hiddentable.Rows[j]["CUSTOMERNAME"].ToString();
                            newRow["UNIT"] = hiddentable.Rows[j]["UNIT"].ToString();
                            newRow["UNITPRICE"] = hiddentable.Rows[j]["UNITPRICE"].ToString();
                            newRow["QUANTITY"] = hiddentable.Rows[j]["QUANTITY"].ToString();
                            newRow["QUANTITY"] = hiddentable.Rows[j]["QUANTITY"].ToString();
                            newRow["COMMISSIONRATE"] = hiddentable.Rows[j]["COMMISSIONRATE"].ToString();
                            newRow["AMOUNT"] = hiddentable.Rows[j]["AMOUNT"].ToString();
                            newRow["CURRENCY"] = hiddentable.Rows[j]["CURRENCY"].ToString();
                            newRow["EXCHANGERATE"] = hiddentable.Rows[j]["EXCHANGERATE"].ToString();
                            newRow["FEEFRT"] = hiddentable.Rows[j]["FEEFRT"].ToString();
                            newRow["REMARK"] = hiddentable.Rows[j]["REMARK"].ToString();
                            newRow["ISADVANCEDPAY"] = hiddentable.Rows[j]["ISADVANCEDPAY"].ToString();
                            newRow["SHOWNAME"] = hiddentable.Rows[j]["SHOWNAME"].ToString();
                            newRow["ENTERDATE"] = hiddentable.Rows[j]["ENTERDATE"].ToString();
                            newRow["FEETYPE"] = hiddentable.Rows[j]["FEETYPE"].ToString();
                            cacheTable.Rows.Add(newRow);
                        }
                    }
                }
                // check adds every fee of strBSNO with FEETYPE equal to iFeeType, oldest first,
                // skipping GIDs already cached.
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    string strFeeSql = string.Format(" SELECT A.GID, A.FEENAME, A.CUSTOMERNAME, " +
                              " A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, " +
                              " A.CURRENCY, A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE,A.FEETYPE " +
                              " FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                              " WHERE A.FEETYPE = " + iFeeType + " AND A.BSNO = '{0}' ORDER BY ENTERDATE ASC ", SqlEscape(strBSNO));
                    DataTable feeTable = new DataTable();
                    FeeDA feeDao=new FeeDA();
                    feeTable = feeDao.GetExcuteSql(strFeeSql).Tables[0];
                    if (feeTable.Rows.Count > 0)
                    {
                        for (int j = 0; j < feeTable.Rows.Count; j++)
                        {
                            int check = 0;
                            for (int f = 0; f < cacheTable.Rows.Count; f++)
                            {
                                if (cacheTable.Rows[f]["GID"].ToString().Trim().Equals(feeTable.Rows[j]["GID"].ToString().Trim()))
                                {
                                    check++;
                                    break;
                                }
                            }
                            // Comparing trimmed GIDs keeps each fee at most once in the cache, so
                            // a repeated check does not duplicate rows.
                            if (check == 0)
                            {
                                DataRow newRow = cacheTable.NewRow();
                                newRow["GID"] = feeTable.Rows[j]["GID"].ToString();
                                newRow["FEENAME"] = feeTable.Rows[j]["FEENAME"].ToString();
                                newRow["CUSTOMERNAME"] = feeTable.Rows[j]["CUSTOMERNAME"].ToString();
                                newRow["UNIT"] = feeTable.Rows[j]["UNIT"].ToString();
                                newRow["UNITPRICE"] = feeTable.Rows[j]["UNITPRICE"].ToString();
                                newRow["QUANTITY"] = feeTable.Rows[j]["QUANTITY"].ToString();
                                newRow["QUANTITY"] = feeTable.Rows[j]["QUANTITY"].ToString();
                                newRow["COMMISSIONRATE"] = feeTable.Rows[j]["COMMISSIONRATE"].ToString();
                                newRow["AMOUNT"] = feeTable.Rows[j]["AMOUNT"].ToString();
                                newRow["CURRENCY"] = feeTable.Rows[j]["CURRENCY"].ToString();
                                newRow["EXCHANGERATE"] = feeTable.Rows[j]["EXCHANGERATE"].ToString();
                                newRow["FEEFRT"] = feeTable.Rows[j]["FEEFRT"].ToString();
                                newRow["REMARK"] = feeTable.Rows[j]["REMARK"].ToString();
                                newRow["ISADVANCEDPAY"] = feeTable.Rows[j]["ISADVANCEDPAY"].ToString();
                                newRow["SHOWNAME"] = feeTable.Rows[j]["SHOWNAME"].ToString();
                                newRow["ENTERDATE"] = feeTable.Rows[j]["ENTERDATE"].ToString();
                                newRow["FEETYPE"] = feeTable.Rows[j]["FEETYPE"].ToString();
                                cacheTable.Rows.Add(newRow);
                            }
                        }
                        // Session is written back only when the query returned rows. The merged
                        // cacheTable object is the one read from Session.
                        Session[tempCacheName] = cacheTable;
                    }
                    iReturn = 1;
                }
                else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
                {
                    string strFeeSql = string.Format(" SELECT A.GID, A.FEENAME, A.CUSTOMERNAME, " +
                               " A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, " +
                               " A.CURRENCY, A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE,A.FEETYPE " +
                               " FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                               " WHERE A.FEETYPE = " + iFeeType + " AND A.BSNO = '{0}' ORDER BY ENTERDATE ASC ", SqlEscape(strBSNO));
                    DataTable feeTable = new DataTable();
                    FeeDA feeDao = new FeeDA();
                    feeTable = feeDao.GetExcuteSql(strFeeSql).Tables[0];
                    if (feeTable.Rows.Count > 0)
                    {
                        for (int j = 0; j < feeTable.Rows.Count; j++)
                        {
                            // uncheck removes the first cache row with each fee's GID. Because
                            // check never inserts a GID twice, one removal per fee clears it.
                            for (int f = 0; f < cacheTable.Rows.Count; f++)
                            {
                                if (cacheTable.Rows[f]["GID"].ToString().Trim().Equals(feeTable.Rows[j]["GID"].ToString().Trim()))
                                {
                                    cacheTable.Rows.Remove(cacheTable.Rows[f]);
                                    break;
                                }
                            }
                        }
                        Session[tempCacheName] = cacheTable;
                    }
                    iReturn = 1;
                }
            }
            else
            {
                // Without an existing cache, check stores the business number's fees plus every
                // row of the old-cache table. Those extra rows are appended without the duplicate
                // check used above.
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    string strFeeSql = string.Format(" SELECT A.GID, A.FEENAME, A.CUSTOMERNAME, " +
                               " A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, " +
                               " A.CURRENCY, A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE,A.FEETYPE " +
                               " FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                               " WHERE A.FEETYPE = " + iFeeType + " AND A.BSNO = '{0}' ORDER BY ENTERDATE ASC ", SqlEscape(strBSNO));
                    DataTable feeTable = new DataTable();
                    FeeDA feeDao = new FeeDA();
                    feeTable = feeDao.GetExcuteSql(strFeeSql).Tables[0];
                    if (strOldCacheName != null)
                    {
                        if (Session[strOldCacheName] != null)
                        {
                            hiddentable = (DataTable)Session[strOldCacheName];
                        }
                    }
                    if (hiddentable != null)
                    {
                        if (hiddentable.Rows.Count > 0)
                        {
                            for (int j = 0; j < hiddentable.Rows.Count; j++)
                            {
                                DataRow newRow = feeTable.NewRow();
                                newRow["GID"] = hiddentable.Rows[j]["GID"].ToString();
                                newRow["FEENAME"] = hiddentable.Rows[j]["FEENAME"].ToString();
                                newRow["CUSTOMERNAME"] = hiddentable.Rows[j]["CUSTOMERNAME"].ToString();
                                newRow["UNIT"] = hiddentable.Rows[j]["UNIT"].ToString();
                                newRow["UNITPRICE"] = hiddentable.Rows[j]["UNITPRICE"].ToString();
                                newRow["QUANTITY"] = hiddentable.Rows[j]["QUANTITY"].ToString();
                                newRow["QUANTITY"] = hiddentable.Rows[j]["QUANTITY"].ToString();
                                newRow["COMMISSIONRATE"] = hiddentable.Rows[j]["COMMISSIONRATE"].ToString();
                                newRow["AMOUNT"] = hiddentable.Rows[j]["AMOUNT"].ToString();
                                newRow["CURRENCY"] = hiddentable.Rows[j]["CURRENCY"].ToString();
                                newRow["EXCHANGERATE"] = hiddentable.Rows[j]["EXCHANGERATE"].ToString();
                                newRow["FEEFRT"] = hiddentable.Rows[j]["FEEFRT"].ToString();
                                newRow["REMARK"] = hiddentable.Rows[j]["REMARK"].ToString();
                                newRow["ISADVANCEDPAY"] = hiddentable.Rows[j]["ISADVANCEDPAY"].ToString();
                                newRow["SHOWNAME"] = hiddentable.Rows[j]["SHOWNAME"].ToString();
                                newRow["ENTERDATE"] = hiddentable.Rows[j]["ENTERDATE"].ToString();
                                newRow["FEETYPE"] = hiddentable.Rows[j]["FEETYPE"].ToString();
                                feeTable.Rows.Add(newRow);
                            }
                        }
                    }
                    Session[tempCacheName] = feeTable;
                    iReturn = 1;
                }
            }
            return iReturn;
        }
        /// <summary>
        /// 添加和移除费用到缓存，检查编号 和缓存名称是为了增删改操作后，JS窗口弹开时候的折中处理（BUG太长时间无法修改了）
        /// </summary>
        /// <param name="tempCacheName"></param>
        /// <param name="tempFeeID"></param>
        /// <param name="tempCheckType"></param>
        /// <returns></returns>
        private int CacheFee(string tempCacheName, string tempFeeID, string tempCheckType)
        {
            // Same check/uncheck contract as CacheOpSeae, but for a single fee GID. It returns 1
            // after any check, or after an uncheck on an existing cache, and 0 otherwise.
            int iReturn = 0;
            DataTable cacheTable = null;
            if (Session[tempCacheName] != null)
            {
                cacheTable = (DataTable)Session[tempCacheName];
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    string strFeeSql = string.Format(" SELECT A.GID, A.FEENAME, A.CUSTOMERNAME, " +
                               " A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, " +
                               " A.CURRENCY, A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE,A.FEETYPE " +
                               " FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                               " WHERE A.GID = '{0}' ORDER BY ENTERDATE ASC ",SqlEscape(tempFeeID));
                    DataTable feeTable = new DataTable();
                    FeeDA feeDao = new FeeDA();
                    feeTable = feeDao.GetExcuteSql(strFeeSql).Tables[0];
                    if (feeTable.Rows.Count > 0)
                    {
                        for (int j = 0; j < feeTable.Rows.Count; j++)
                        {
                            int check = 0;
                            for (int f = 0; f < cacheTable.Rows.Count; f++)
                            {
                                // The cached GID is trimmed, but tempFeeID is compared as given.
                                if (cacheTable.Rows[f]["GID"].ToString().Trim().Equals(tempFeeID))
                                {
                                    check++;
                                    break;
                                }
                            }
                            if (check == 0)
                            {
                                DataRow newRow = cacheTable.NewRow();
                                newRow["GID"] = feeTable.Rows[j]["GID"].ToString();
                                newRow["FEENAME"] = feeTable.Rows[j]["FEENAME"].ToString();
                                newRow["CUSTOMERNAME"] = feeTable.Rows[j]["CUSTOMERNAME"].ToString();
                                newRow["UNIT"] = feeTable.Rows[j]["UNIT"].ToString();
                                newRow["UNITPRICE"] = feeTable.Rows[j]["UNITPRICE"].ToString();
                                newRow["QUANTITY"] = feeTable.Rows[j]["QUANTITY"].ToString();
                                newRow["QUANTITY"] = feeTable.Rows[j]["QUANTITY"].ToString();
                                newRow["COMMISSIONRATE"] = feeTable.Rows[j]["COMMISSIONRATE"].ToString();
                                newRow["AMOUNT"] = feeTable.Rows[j]["AMOUNT"].ToString();
                                newRow["CURRENCY"] = feeTable.Rows[j]["CURRENCY"].ToString();
                                newRow["EXCHANGERATE"] = feeTable.Rows[j]["EXCHANGERATE"].ToString();
                                newRow["FEEFRT"] = feeTable.Rows[j]["FEEFRT"].ToString();
                                newRow["REMARK"] = feeTable.Rows[j]["REMARK"].ToString();
                                newRow["ISADVANCEDPAY"] = feeTable.Rows[j]["ISADVANCEDPAY"].ToString();
                                newRow["SHOWNAME"] = feeTable.Rows[j]["SHOWNAME"].ToString();
                                newRow["ENTERDATE"] = feeTable.Rows[j]["ENTERDATE"].ToString();
                                newRow["FEETYPE"] = feeTable.Rows[j]["FEETYPE"].ToString();
                                cacheTable.Rows.Add(newRow);
                            }
                        }
                        Session[tempCacheName] = cacheTable;
                    }
                    iReturn = 1;
                }
                else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
                {
                    for (int f = 0; f < cacheTable.Rows.Count; f++)
                    {
                        if (cacheTable.Rows[f]["GID"].ToString().Trim().Equals(tempFeeID))
                        {
                            cacheTable.Rows.Remove(cacheTable.Rows[f]);
                            break;
                        }
                    }
                    // After an uncheck, an emptied cache is removed from Session. ImportHistoryFee
                    // then reports -1 rather than -2.
                    if (cacheTable.Rows.Count == 0)
                    {
                        Session.Remove(tempCacheName);
                    }
                    else
                    {
                        Session[tempCacheName] = cacheTable;
                    }
                    iReturn = 1;
                }
            }
            else
            {
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    string strFeeSql = string.Format(" SELECT A.GID, A.FEENAME, A.CUSTOMERNAME, " +
                               " A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, " +
                               " A.CURRENCY, A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE,A.FEETYPE " +
                               " FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID " +
                               " WHERE A.GID = '{0}' ORDER BY ENTERDATE ASC ", SqlEscape(tempFeeID));
                    DataTable feeTable = new DataTable();
                    FeeDA feeDao = new FeeDA();
                    feeTable = feeDao.GetExcuteSql(strFeeSql).Tables[0];
                    // With no cache yet, the query result becomes the cache as it is, even when it
                    // has no rows.
                    Session[tempCacheName] = feeTable;
                    iReturn = 1;
                }
            }
            return iReturn;
        }
        /// <summary>
        /// 检查是否存在历史费用数据在缓存中
        /// </summary>
        /// <param name="tempCacheName"></param>
        /// <returns></returns>
        private int ImportHistoryFee(string tempCacheName)
        {
            // Returns 1 when the cache holds rows, -2 when it exists but is empty, and -1 when the
            // Session key is missing.
            int iReturn = 0;
            if (Session[tempCacheName] !=null)
            {
                DataTable cacheTable = (DataTable)Session[tempCacheName];
                if (cacheTable.Rows.Count > 0)
                {
                    iReturn = 1;
                }
                else
                {
                    iReturn = -2;
                }
            }
            else
            {
                iReturn = -1;
            }
            
            return iReturn;
        }
        /// <summary>
        /// 移除缓存，导入历史费用后
        /// </summary>
        /// <param name="tempCacheName"></param>
        /// <returns></returns>
        private int InitImportFeeHistoryCache(string tempCacheName)
        {
            // Removes the cache if present and returns 1 whether or not the key existed, so the
            // client can call it unconditionally after an import.
            int iReturn = 0;
            if (Session[tempCacheName] != null)
            {
                Session.Remove(tempCacheName);
                iReturn = 1;
            }
            else
            {
                iReturn = 1;
            }
            return iReturn;
        }
        #endregion
    }
}
