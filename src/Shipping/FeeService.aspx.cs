/*
 * Handles the fee pages' background requests and writes each answer straight into the response as
 * plain text, a number or a JSON-like string. Page_Load first copies session values and
 * query-string parameters into instance fields, then the handle parameter picks one handler.
 * Handlers build SQL text by concatenation, run it through the data-access classes, and narrow the
 * rows with visibility clauses from Authority.UserAuthorityManage, chosen by the oplb value.
 * Selected fees persist between requests as DataTables in Session under a cache name the caller
 * supplies. CacheOpSeae and CacheFee fill that table, GetFeeDataSource reads it to mark rows as
 * checked, and ImportHistoryFee and InitImportFeeHistoryCache inspect or clear it. Several
 * handlers read the fields rather than their own parameters, so Page_Load must set every field
 * before it dispatches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Shipping
{
    /// <summary>
    /// The page has no postback logic of its own. Every request runs Page_Load, which answers
    /// exactly one handle value per request and keeps no state in the instance beyond that request;
    /// anything that must survive between calls is stored in Session.
    /// </summary>
    public class FeeService : System.Web.UI.Page
    {
        /// <summary>
        /// Starts as an empty string rather than null, so the comparisons with "op_Seae",
        /// "op_Zenmerio", "op_Brinolor" and "wms_out", and the stroplb.Trim() call in
        /// GetOpSeaeList, work when the oplb parameter is absent. In that case every oplb-specific
        /// branch is skipped unless GetOpSeaeList fills the value from the search text.
        /// </summary>
        private string stroplb = "";
        /// <summary>
        /// Every method below that returns a status declares its own local iResult, which hides
        /// this constant inside that method's body.
        /// </summary>
        private const int iResult = -99;

        private string strFeeGid;
        private string strHandle;
        private string strBSNO;
        private string strCrmOrderFeeID;
        private decimal dAmount;
        /// <summary>
        /// Selects the fee branch throughout the page: 1 takes the branches commented 收 and 2 takes
        /// those commented 付. Page_Load sets it to 0 when feetype is missing, and GetFeeDataSource
        /// and GetFeeListPage then match neither branch.
        /// </summary>
        private int iFeeType;
        private string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        private string strOperateName;
        private string strTemplateID;
        private string strTemplateCacheName;
        /// <summary>
        /// Together with iShowPage, controls TOP-based paging in GetFeeDataSource and
        /// GetOpSeaeList. Paging applies only when both values are above zero, and a missing
        /// parameter leaves 0.
        /// </summary>
        private int iCurrentPage;
        private int iShowPage;
        /// <summary>
        /// Holds the search box contents as quoted key:value pairs inside braces. GetOpSeaeList and
        /// GetOpSeaeListPage strip the brackets, split the pairs and turn each known key into an
        /// AND clause.
        /// </summary>
        private string strSearch;
        /// <summary>
        /// Session key of the DataTable holding the currently selected fees. The caller chooses the
        /// name, so different grids can keep separate selections.
        /// </summary>
        private string strCacheName;
        /// <summary>
        /// Session key of an earlier selection table. CacheOpSeae copies its rows into the current
        /// selection before it applies a check or an uncheck.
        /// </summary>
        private string strOldCacheName;
        /// <summary>
        /// Compared after Trim and ToLower against "check" and "uncheck" in CacheOpSeae and
        /// CacheFee. Any other value makes those methods change nothing and return 0.
        /// </summary>
        private string strCheckType;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session value is copied only when present. A missing USERID leaves strUserID
            // null, and that alone stops the delete, recover and validate handlers below from
            // running.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }

            if (Session["SHOWNAME"]!=null)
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

            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
            }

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
                // int.Parse throws FormatException for a non-numeric feetype, which ends the
                // request before any handler runs. The same holds for amount, cur_page and
                // show_page below.
                iFeeType = int.Parse(Request.QueryString["feetype"].ToString());
            }
            else
            {
                iFeeType = 0;
            }

            if (Request.QueryString["amount"]!=null)
            {
                dAmount = decimal.Parse(Request.QueryString["amount"].ToString());
            }
            else
            {
                dAmount = 0;
            }

            if (Request.QueryString["opname"] != null) 
            {
                // Trimmed and lowercased, so ValidateFeeOperatePower can compare with lowercase
                // names only. A parameter of just spaces becomes "" and so matches the empty-name
                // case there.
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
                UnicodeEncoding encoding = new UnicodeEncoding();
                strSearch = encoding.GetString(encoding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString())));
            }

            if (Request.QueryString["cachename"]!=null)
            {
                strCacheName = Request.QueryString["cachename"].ToString();
            }

            if (Request.QueryString["oldcache"]!=null)
            {
                strOldCacheName = Request.QueryString["oldcache"].ToString();
            }

            if (Request.QueryString["op"]!=null)
            {
                strCheckType = Request.QueryString["op"].ToString();
            }

            // Each if below tests a different handle value, so at most one handler writes to the
            // response. An unknown handle, or a known one whose required fields are missing,
            // leaves the response body empty. The conditions list exactly the fields each handler
            // reads.
            if (strHandle != null)
            {
                //检查操作帐款状态
                if (strHandle == "checkopstatus" && strBSNO != null)
                {
                    // ValidateOpStatus returns an empty string when oplb is not one of its three
                    // values, so the client then receives nothing.
                    Response.Write(ValidateOpStatus(strBSNO));
                }

                //删除CRM帐款
                if (strHandle == "deletecrmfee" && strCrmOrderFeeID != null && strUserID != null)
                {
                    // The result is DeleteFeeByGid's return value, or 0 when no CRM fee has that
                    // ID.
                    Response.Write(DeleteCrmOrderFee(strCrmOrderFeeID));
                }

                //恢复CRM帐款
                if (strHandle == "recovercrmfee" && strCrmOrderFeeID != null && strUserID != null)
                {
                    // Answers "0" when the CRM fee is not found. Otherwise it answers the 14-field
                    // comma-separated record built by RecoverCrmOrderFee.
                    Response.Write(RecoverCrmOrderFee(strCrmOrderFeeID).ToString());
                }

                //删除指定帐款
                if (strHandle == "delete" && strFeeGid != null && strUserID != null)
                {
                    // Answers 2 when the fee is not found, 0 when its status blocks deletion, and
                    // otherwise DeleteFeeByGid's result.
                    Response.Write(DeleteOpSeaeFee(strFeeGid));
                }

                //恢复帐款
                if (strHandle == "recover" && strFeeGid != null && strUserID != null)
                {
                    // Answers "-3" when no fee has that ID.
                    Response.Write(RecoveOpSeaeFee(strFeeGid));
                }

                //验证帐款是否有操作权限
                if (strHandle == "validateop" && strFeeGid != null && strUserID != null && iFeeType != 0)
                {
                    Response.Write(ValidateFeeOperatePower(strFeeGid,iFeeType));
                }

                //移除缓存的模版
                if (strHandle == "removeimport" && strTemplateCacheName != null && strTemplateID != null)
                {
                    // Both the template ID and the cache name come trimmed from Page_Load, and the
                    // handler matches them against trimmed stored GIDs.
                    Response.Write(RemoveFeeImportTemplateFromCache(strTemplateID, strTemplateCacheName));
                }

                //获取费用
                if (strHandle == "getfee" && iFeeType > 0 && strBSNO != null)
                {
                    Response.Write(GetFeeDataSource(iFeeType,strBSNO));
                }

                //获取费用列表页面数
                if (strHandle == "getfeepage" && strBSNO!=null) 
                {
                    Response.Write(GetFeeListPage(strBSNO,iFeeType));
                }

                //初始化操作单
                if (strHandle == "getopseae") 
                {
                    Response.Write(GetOpSeaeList());
                }

                //初始化操作单单页
                if (strHandle == "getopseaepage") 
                {
                    Response.Write(GetOpSeaeListPage());
                }

                //添加剔除操作单缓存
                if (strHandle == "checkopseae" && strBSNO!=null && strCacheName!=null && strCheckType!=null) 
                {
                    Response.Write(CacheOpSeae(strCacheName,strBSNO,strCheckType).ToString());
                }

                //添加剔除当天费用缓存
                if (strHandle == "checkfee" && strFeeGid != null && strCacheName != null && strCheckType != null)
                {
                    Response.Write(CacheFee(strCacheName, strFeeGid, strCheckType).ToString());
                }

                //导入缓存里录入的费用
                if (strHandle == "importhistory" && strCacheName != null)
                {
                    // Only reports the state of the selection cache; the fee rows themselves are
                    // neither read nor written here.
                    Response.Write(ImportHistoryFee(strCacheName).ToString());
                }

                //初始化导入帐款历史缓存
                if (strHandle == "inithistory" && strCacheName != null)
                {
                    Response.Write(InitImportFeeHistoryCache(strCacheName));
                }
             }
        }

        //转义SQL字符串中的单引号
        private static string EscapeSqlValue(string tempValue)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal: ab'c
            // becomes ab''c. Null passes through as null, and string concatenation then treats it
            // as empty.
            return tempValue == null ? null : tempValue.Replace("'", "''");
        }

        /// <summary>
        /// 移除费用导入模版
        /// </summary>
        /// <param name="tempTemplateID">模版ID</param>
        /// <param name="tempCacheName">缓存名称</param>
        /// <returns>操作结果</returns>
        private int RemoveFeeImportTemplateFromCache(string tempTemplateID, string tempCacheName)
        {
            // Removes one template row, matched by GID, from the DataTable stored under
            // tempCacheName. The method answers 1 whenever it finishes, whether or not a row
            // matched.
            int iResult = 0;
            // When the session key is missing, this empty table is used. It has no rows, so the
            // loop below does nothing and the Remove call further down only removes a key that
            // does not exist.
            DataTable dtTemplate = new DataTable();

            //读取Session
            if (Session[tempCacheName]!=null)
            {
                dtTemplate = (DataTable)Session[tempCacheName];
            }

            if (dtTemplate!=null)
            {
                //检查并移除
                for (int i = 0; i < dtTemplate.Rows.Count; i++)
                {
                    // The stored GID is trimmed and then compared with a tid that was already
                    // trimmed, so surrounding spaces on either side do not prevent a match. The
                    // break stops after the first match, which also avoids skipping a row when
                    // RemoveAt shifts later rows down one index.
                    if (dtTemplate.Rows[i]["GID"].ToString().Trim().Equals(tempTemplateID))
                    {
                        dtTemplate.Rows.RemoveAt(i);
                        break;
                    }
                }

                //存储Session
                if (dtTemplate.Rows.Count>0)
                {
                    Session[tempCacheName] = dtTemplate;
                    iResult = 1;
                }
                else
                {
                    Session.Remove(tempCacheName);
                    iResult = 1;
                }
            }
            else
            {
                iResult = 2;
            }

            return iResult;
        }

        //获取帐款页面数
        private int GetFeeListPage(string tempBSNO,int tempType)
        {
            // Returns the number of matching fee rows, not a number of pages. It reads the fields
            // iFeeType and strBSNO; Page_Load passes the same values in as arguments.
            FeeDA cls_DA = new FeeDA();
            // The always-true 1 > 0 lets every later clause start with AND, whether or not an
            // earlier clause was added.
            string strSql = "SELECT COUNT(*) FROM ch_fee as A WHERE 1 > 0 ";
            string strVisibleCondition = "";

            if (iFeeType == 1)
            {
                Authority.UserAuthorityManage cls_ExportFeeAuthorityManage = new Authority.UserAuthorityManage(strUserID,"modRecvFeeManagement");
                Authority.UserAuthorityManage cls_ImportFeeAuthorityManage = new Authority.UserAuthorityManage(strUserID, "modZenmerioRecvFeeManagement");

                // The visibility clause is added only when the export-side authority for this fee
                // type has an OperateType other than NULL. That gate also decides the op_Zenmerio
                // case, even though op_Zenmerio takes its VisibleType from the import-side object.
                // Any other oplb value leaves the clause empty.
                if (cls_ExportFeeAuthorityManage.OperateType!= Authority.AuthorityType.NULL)
                {
                    if (stroplb == "op_Seae")
                    {
                        strVisibleCondition = cls_ExportFeeAuthorityManage.GetVisibleRangeSql(cls_ExportFeeAuthorityManage.VisibleType, Authority.ModuleType.RECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                    else if (stroplb == "op_Zenmerio")
                    {
                        strVisibleCondition = cls_ImportFeeAuthorityManage.GetVisibleRangeSql(cls_ImportFeeAuthorityManage.VisibleType, Authority.ModuleType.SEAIRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                    else if (stroplb == "op_Brinolor")
                    {
                        strVisibleCondition = cls_ExportFeeAuthorityManage.GetVisibleRangeSql(cls_ExportFeeAuthorityManage.VisibleType, Authority.ModuleType.SEANRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }

                // strVisibleCondition is placed directly after the quoted BSNO, so
                // GetVisibleRangeSql must return either an empty string or text that begins with
                // AND.
                strSql += " AND A.FEETYPE = 1 AND A.BSNO = '" + EscapeSqlValue(strBSNO) + "' " + strVisibleCondition;
            }
            else if (iFeeType == 2)
            {
                Authority.UserAuthorityManage cls_ExportFeeAuthorityManage = new Authority.UserAuthorityManage(strUserID, "modPayFeeManagement");
                Authority.UserAuthorityManage cls_ImportFeeAuthorityManage = new Authority.UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");

                // Same gate as the 收 branch, but built from the pay-fee modules and mapped to
                // PAYFEE, SEAIPAYFEE and SEANPAYFEE.
                if (cls_ExportFeeAuthorityManage.OperateType!= Authority.AuthorityType.NULL)
                {
                    if (stroplb == "op_Seae")
                    {
                        strVisibleCondition = cls_ExportFeeAuthorityManage.GetVisibleRangeSql(cls_ExportFeeAuthorityManage.VisibleType, Authority.ModuleType.PAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                    else if (stroplb == "op_Zenmerio")
                    {
                        strVisibleCondition = cls_ImportFeeAuthorityManage.GetVisibleRangeSql(cls_ImportFeeAuthorityManage.VisibleType, Authority.ModuleType.SEAIPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                    else if (stroplb == "op_Brinolor")
                    {
                        strVisibleCondition = cls_ExportFeeAuthorityManage.GetVisibleRangeSql(cls_ExportFeeAuthorityManage.VisibleType, Authority.ModuleType.SEANPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                    }
                }

                strSql += " AND A.FEETYPE = 2 AND A.BSNO = '" + EscapeSqlValue(strBSNO) + "' " + strVisibleCondition;
            }

            // COUNT(*) returns one row with one column. Its value is read as text and parsed, so a
            // count of 37 becomes the integer 37.
            int iPageTotal = int.Parse(cls_DA.GetExcuteSql(strSql).Tables[0].Rows[0][0].ToString());
            return iPageTotal;
        }

        //转换表格中状态字段和费项类型字段
        private DataTable getBillStatusNameTable(DataTable tempTable) 
        {
            // Returns a copy of tempTable in which the FEETYPE and FEESTATUS columns become
            // strings holding Chinese labels; every other column keeps its type and value. Codes
            // outside the switch cases become an empty string.
            DataTable srcTable = tempTable;
            DataTable dt = new DataTable();
            int columnvalue = 0;
            for (int i = 0; i < srcTable.Rows.Count; i++)
            {
                // The schema is built while the first row is handled, so a source table with no
                // rows returns a table with no columns at all.
                if(columnvalue==0)
                {
                    for (int m = 0; m < srcTable.Columns.Count; m++)
                    {
                        if (srcTable.Columns[m].ColumnName.Equals("FEETYPE"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = srcTable.Columns[m].ColumnName;
                            dc.DataType = Type.GetType("System.String");
                            dt.Columns.Add(dc);
                        }
                        else if (srcTable.Columns[m].ColumnName.Equals("FEESTATUS"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = srcTable.Columns[m].ColumnName;
                            dc.DataType = Type.GetType("System.String");
                            dt.Columns.Add(dc);
                        }
                        else
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = srcTable.Columns[m].ColumnName;
                            dc.DataType = srcTable.Columns[m].DataType;
                            dt.Columns.Add(dc);
                        }
                    }
                    columnvalue = 1;
                }

                DataRow dr = dt.NewRow();
                for (int j = 0; j < srcTable.Columns.Count; j++)
                {
                    if (srcTable.Columns[j].ColumnName.Equals("FEETYPE"))
                    {
                        // The cell is parsed through ToString. A DBNull value gives "" and
                        // int.Parse then throws FormatException. Example: FEETYPE 2 becomes "付".
                        int feeType = int.Parse(srcTable.Rows[i][j].ToString());
                        string strValue = "";
                        switch (feeType)
                        {
                            case 1://收
                                strValue = "收";
                                break;
                            case 2://付
                                strValue = "付";
                                break;
                            default:
                                break;
                        }
                        dr[srcTable.Columns[j].ColumnName] = strValue;
                    }
                    else if (srcTable.Columns[j].ColumnName.Equals("FEESTATUS"))
                    {
                        // Example: FEESTATUS 6 becomes "驳回提交" and 10 becomes "申请通过".
                        // DeleteOpSeaeFee permits deletion only for codes 1 and 6.
                        int opfeeStatus = int.Parse(srcTable.Rows[i][j].ToString());
                        string strValue = "";
                        switch (opfeeStatus)
                        {
                            case 0://审核通过
                                strValue = "审核通过";
                                break;
                            case 1://录入
                                strValue = "录入状态";
                                break;
                            case 2://提交
                                strValue = "提交审核";
                                break;
                            case 3://修改
                                strValue = "申请修改";
                                break;
                            case 4://删除
                                strValue = "申请删除";
                                break;
                            case 5://取消
                                strValue = "取消申请";
                                break;
                            case 6://驳回录入
                                strValue = "驳回提交";
                                break;
                            case 7://驳回申请
                                strValue = "驳回申请";
                                break;
                            case 8://部分结算
                                strValue = "部分结算";
                                break;
                            case 9://结算完毕
                                strValue = "结算完毕";
                                break;
                            case 10://通过申请
                                strValue = "申请通过";
                                break;
                            default:
                                break;
                        }
                        dr[srcTable.Columns[j].ColumnName] = strValue;
                    }
                    else
                    {
                        dr[srcTable.Columns[j].ColumnName] = srcTable.Rows[i][j];
                    }
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }

        //获取操作单单页
        private int GetOpSeaeListPage()
        {
            // Counts order rows for the grid with the same visibility and search rules as
            // GetOpSeaeList. This lets the client size its pager from the same filtered set that
            // the list returns.
            SeaExportInfoDA cls_DA = new SeaExportInfoDA();
            // The table is chosen from oplb: op_Zenmerio and op_Brinolor map to their own tables,
            // and any other value, including an empty one, counts op_seae.
            string strSql = "SELECT COUNT(*) FROM " + (stroplb == "op_Zenmerio" ? "op_zenmerio" : stroplb == "op_Brinolor" ? "op_brinolor" : "op_seae") + " WHERE 1 > 0 ";
            string strFilterCondition = "";
            string strVisibleCondition = "";
            Authority.UserAuthorityManage cls_UserAuthorityManage = new Authority.UserAuthorityManage(strUserID, "modOrderManagement");

            // Unlike GetOpSeaeList, this method does not read an oplb key from the search text. An
            // order list whose oplb came only from the search therefore gets a count with no
            // visibility clause.
            if (cls_UserAuthorityManage.OperateType!=Authority.AuthorityType.NULL)
            {
                if (stroplb == "op_Seae")
                {
                    strVisibleCondition = cls_UserAuthorityManage.GetVisibleRangeSql(cls_UserAuthorityManage.VisibleType, Authority.ModuleType.OPSEAELIST, strShowName, strCompanyID, strDeptName, strUserID);
                }
                else if (stroplb == "op_Zenmerio")
                {
                    strVisibleCondition = cls_UserAuthorityManage.GetVisibleRangeSql(cls_UserAuthorityManage.VisibleType, Authority.ModuleType.OPSEAILIST, strShowName, strCompanyID, strDeptName, strUserID);
                }
                else if (stroplb == "op_Brinolor")
                {
                    strVisibleCondition = cls_UserAuthorityManage.GetVisibleRangeSql(cls_UserAuthorityManage.VisibleType, Authority.ModuleType.OPSEANLIST, strShowName, strCompanyID, strDeptName, strUserID);
                }
                

                strSql += strVisibleCondition;
            }

            if (strSearch!=null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    // Quotes are doubled before the brackets are removed. Example:
                    // {"cus":"ABC","no":"12"} becomes "cus":"ABC","no":"12". Splitting on ," then
                    // yields "cus":"ABC" and no":"12".
                    string strSearchValue = EscapeSqlValue(strSearch);
                    strSearchValue = strSearchValue.Replace("{","");
                    strSearchValue = strSearchValue.Replace("}", "");
                    strSearchValue = strSearchValue.Replace("[", "");
                    strSearchValue = strSearchValue.Replace("]", "");

                    string[] Contions = strSearchValue.Split(new string[] { ",\"" }, StringSplitOptions.None);
                    for (int i = 0; i < Contions.Length; i++)
                    {
                        // The limit of 2 splits only at the first colon, so a value that itself
                        // contains colons, such as a time, stays whole in Values[1]. A piece with
                        // no colon gives a one-element array, and Values[1] then throws
                        // IndexOutOfRangeException.
                        string[] Values = Contions[i].Split(new char[] { ':' }, 2);
                        // Pairs whose value is empty after removing quotes and trimming add no
                        // clause, so blank search boxes do not filter.
                        if (!Values[1].Replace("\"","").Trim().Equals(""))
                        {
                            // The key is matched exactly after removing its quotes. Example:
                            // "cus":"ABC" adds AND CUSTOMERNAME LIKE '%ABC%'. Unknown keys fall
                            // through the switch and add nothing.
                            switch (Values[0].Replace("\"",""))
                            {
                                //field 搜索关键字段 
                                //value 搜索文本框取值
                                case "btime":
                                    strFilterCondition += string.Format(" AND ETD >= '{0}' ", Values[1].Replace("\"", ""));
                                    break;

                                case "etime":
                                    strFilterCondition += string.Format(" AND ETD <= '{0}' ", Values[1].Replace("\"", ""));
                                    break;

                                case "cus":
                                    strFilterCondition += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", Values[1].Replace("\"", ""));
                                    break;

                                case "no":
                                    // The one no value is searched across the four
                                    // reference-number columns at once, and the OR group is
                                    // wrapped in parentheses so it combines with the other AND
                                    // clauses as a single condition.
                                    strFilterCondition += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR ORDERNO like '%{0}%')", Values[1].Replace("\"", ""));
                                    break;

                                case "op":
                                    strFilterCondition += string.Format(" AND OP LIKE '%{0}%' ", Values[1].Replace("\"", ""));
                                    break;

                                case "vessel":
                                    strFilterCondition += string.Format(" AND VESSEL LIKE '%{0}%' ", Values[1].Replace("\"", ""));
                                    break;

                                case "voyno":
                                    strFilterCondition += string.Format(" AND VOYNO LIKE '%{0}%' ", Values[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }

                    strSql += strFilterCondition;
                }
            }
            
            // Like GetFeeListPage, this returns a row count rather than a number of pages.
            int iPageTotal = int.Parse(cls_DA.GetExcuteSql(strSql).Tables[0].Rows[0][0].ToString());

            return iPageTotal;
        }

        //获取验证帐款信息的操作状态
        private string ValidateOpStatus(string tempBSNO)
        {
            // Returns {"valid":[{"opstatus":X,"feestatus":Y}]}, where each of X and Y is 1 or -1,
            // and returns an empty string when oplb is not one of the three handled values.
            string strResult = "";
            int iOpStatus = 0;
            int iFeeStatus = 0;

            OpStatusDA cls_OpStatusMethod = new OpStatusDA();
            IList<OpStatusEntity> list_OpStatusEntity = new List<OpStatusEntity>();
            list_OpStatusEntity = cls_OpStatusMethod.GetOpStatusByBSNO(tempBSNO);
            // opstatus becomes -1 as soon as any status record reads 退载 after trimming. Otherwise
            // it is 1, and that includes a business number with no status records at all.
            if (list_OpStatusEntity.Count > 0)
            {
                foreach (OpStatusEntity item in list_OpStatusEntity)
                {
                    if (item.Status.Trim().Equals("退载"))
                    {
                        iOpStatus = -1;
                        break;
                    }
                }

                if (iOpStatus == 0)
                {
                    iOpStatus = 1;
                }
            }
            else 
            {
                iOpStatus = 1;
            }

            // feestatus becomes -1 only when a record exists with a non-null BSNO and FEESTATUS
            // true. A missing record, or one with a null BSNO, gives 1.
            if (stroplb == "op_Seae")
            {
                TopSeaeEntity cls_TopSeae = new TopSeaeEntity();
                SeaExportInfoDA cls_SeaExportInfo = new SeaExportInfoDA();
                cls_TopSeae = cls_SeaExportInfo.GetID(tempBSNO);
                if (cls_TopSeae!=null)
                {
                    if (cls_TopSeae.BSNO!=null)
                    {
                        if (cls_TopSeae.FEESTATUS)
                        {
                            iFeeStatus = -1;
                        }
                        else
                        {
                            iFeeStatus = 1;
                        }
                    }
                    else
                    {
                        iFeeStatus = 1;
                    }
                }
                else
                {
                    iFeeStatus = 1;
                }
                strResult = GetJosonResult(iOpStatus, iFeeStatus);
            }
            else if (stroplb == "op_Zenmerio") 
            {
                TopZenmerioEntity cls_TopZenmerio = new TopZenmerioEntity();
                SeaImportInfoDA cls_SeaExportInfo = new SeaImportInfoDA();
                cls_TopZenmerio = cls_SeaExportInfo.GetID(tempBSNO);
                if (cls_TopZenmerio != null)
                {
                    if (cls_TopZenmerio.BSNO != null)
                    {
                        if (cls_TopZenmerio.FEESTATUS)
                        {
                            iFeeStatus = -1;
                        }
                        else
                        {
                            iFeeStatus = 1;
                        }
                    }
                    else
                    {
                        iFeeStatus = 1;
                    }
                }
                else
                {
                    iFeeStatus = 1;
                }
                strResult = GetJosonResult(iOpStatus, iFeeStatus);
            }
            else if (stroplb == "op_Brinolor")
            {
                OpseanEntity cls_OpsEntity = new OpseanEntity();
                Opsean optEntity = new Opsean();
                // This branch looks up the field strBSNO rather than tempBSNO. Page_Load passes
                // that same field as the argument, so both hold the same value.
                cls_OpsEntity = optEntity.GetAllBrinolorInfo(strBSNO);
                if (cls_OpsEntity != null)
                {
                    if (cls_OpsEntity.BSNO != null)
                    {
                        if (cls_OpsEntity.FEESTATUS)
                        {
                            iFeeStatus = -1;
                        }
                        else
                        {
                            iFeeStatus = 1;
                        }
                    }
                    else
                    {
                        iFeeStatus = 1;
                    }
                }
                else
                {
                    iFeeStatus = 1;
                }
                strResult = GetJosonResult(iOpStatus, iFeeStatus);
            }
            return strResult;
        }

        //组合JSon格式字符串
        private string GetJosonResult(int tempOpStatus, int tempOpSeaeFeeStatus)
        {
            // Example: GetJosonResult(-1, 1) gives {"valid":[{"opstatus":-1,"feestatus":1}]}. Both
            // values are written as bare integers.
            StringBuilder strResult = new StringBuilder();
            strResult.Append("{");
            strResult.Append("\"valid\":");
            strResult.Append("[");
            strResult.Append("{");
            strResult.Append("\"opstatus\":" + tempOpStatus + ",");
            strResult.Append("\"feestatus\":" + tempOpSeaeFeeStatus);
            strResult.Append("}");
            strResult.Append("]");
            strResult.Append("}");
            return strResult.ToString();
        }

        //获取费用
        private string GetFeeDataSource(int tempFeeType, string tempBSNO)
        {
            // Returns one page of fees for the business number as a grid object with rows, ids and
            // data arrays. Each row carries a leading "1" or "0" telling whether its GID is in the
            // selection cache. It reads the fields iFeeType and strBSNO, which Page_Load passes in
            // as these arguments.
            FeeDA cls_DA = new FeeDA();
            DataTable dt;
            string strTopLimitCondition = "";
            string strBottomLimitCondition = "";
            string strSql = "";
            string strVisibleCondition = "";

            // When either paging value is 0, no branch runs and strSql stays empty before being
            // passed to GetExcuteSql. The same happens when iFeeType is neither 1 nor 2.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                //首页
                if (iCurrentPage == 1)
                {
                    if (iFeeType == 1)
                    {
                        Authority.UserAuthorityManage cls_UserAuthorityManage = new Authority.UserAuthorityManage(strUserID, "modRecvFeeManagement");
                        Authority.UserAuthorityManage cls_UserAuthorityManageImport = new Authority.UserAuthorityManage(strUserID, "modZenmerioRecvFeeManagement");
                        if (cls_UserAuthorityManage.OperateType!=Authority.AuthorityType.NULL)
                        {
                            if (stroplb == "op_Seae")
                            {
                                strVisibleCondition = cls_UserAuthorityManage.GetVisibleRangeSql(cls_UserAuthorityManage.VisibleType, Authority.ModuleType.RECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            }
                            else if (stroplb == "op_Zenmerio")
                            {
                                strVisibleCondition = cls_UserAuthorityManageImport.GetVisibleRangeSql(cls_UserAuthorityManageImport.VisibleType, Authority.ModuleType.SEAIRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            }
                            else if (stroplb == "op_Brinolor")
                            {
                                strVisibleCondition = cls_UserAuthorityManage.GetVisibleRangeSql(cls_UserAuthorityManage.VisibleType, Authority.ModuleType.SEANRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            }
                        }

                        // {0} receives "top N", so page 1 is simply the newest N fees by
                        // ENTERDATE.
                        strSql = string.Format(@" SELECT {0} A.GID, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, 
                            A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE 
                            FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID 
                            WHERE A.FEETYPE = 1 AND A.BSNO = '" + EscapeSqlValue(strBSNO) + "' " + strVisibleCondition + " ORDER BY A.ENTERDATE DESC ", "top " + iShowPage);
                    }
                    else if (iFeeType == 2)
                    {
                        Authority.UserAuthorityManage cls_UserAuthorityManage = new Authority.UserAuthorityManage(strUserID, "modPayFeeManagement");
                        Authority.UserAuthorityManage cls_UserAuthorityManageImport = new Authority.UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");
                        if (cls_UserAuthorityManage.OperateType!=Authority.AuthorityType.NULL)
                        {
                            if (stroplb == "op_Seae")
                            {
                                strVisibleCondition = cls_UserAuthorityManage.GetVisibleRangeSql(cls_UserAuthorityManage.VisibleType, Authority.ModuleType.PAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            }
                            else if (stroplb == "op_Zenmerio")
                            {
                                strVisibleCondition = cls_UserAuthorityManageImport.GetVisibleRangeSql(cls_UserAuthorityManageImport.VisibleType, Authority.ModuleType.SEAIPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            }
                            else if (stroplb == "op_Brinolor")
                            {
                                strVisibleCondition = cls_UserAuthorityManage.GetVisibleRangeSql(cls_UserAuthorityManage.VisibleType, Authority.ModuleType.SEANPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            }
                        }

                        strSql = string.Format(@" SELECT {0} A.GID,A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, 
                            A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE 
                            FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID 
                            WHERE A.FEETYPE = 2 AND A.BSNO = '" + EscapeSqlValue(strBSNO) + "' " + strVisibleCondition + " ORDER BY A.ENTERDATE DESC ", "top " + iShowPage);
                    }
                }
                else
                {
                    // Later pages skip the rows of earlier pages with NOT IN. Example: page 3 with
                    // 20 per page gives top 20 WHERE GID NOT IN (top 40), which is rows 41 to 60
                    // in ENTERDATE DESC order.
                    strBottomLimitCondition = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTopLimitCondition = "top " + iShowPage;
                    if (iFeeType == 1)
                    {

                        Authority.UserAuthorityManage cls_UserAuthorityManage = new Authority.UserAuthorityManage(strUserID, "modRecvFeeManagement");
                        Authority.UserAuthorityManage cls_UserAuthorityManageImport = new Authority.UserAuthorityManage(strUserID, "modZenmerioRecvFeeManagement");
                        if (cls_UserAuthorityManage.OperateType!=Authority.AuthorityType.NULL)
                        {
                            if (stroplb == "op_Seae")
                            {
                                strVisibleCondition = cls_UserAuthorityManage.GetVisibleRangeSql(cls_UserAuthorityManage.VisibleType, Authority.ModuleType.RECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            }
                            else if (stroplb == "op_Zenmerio")
                            {
                                strVisibleCondition = cls_UserAuthorityManageImport.GetVisibleRangeSql(cls_UserAuthorityManageImport.VisibleType, Authority.ModuleType.SEAIRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            }
                            else if (stroplb == "op_Brinolor")
                            {
                                strVisibleCondition = cls_UserAuthorityManage.GetVisibleRangeSql(cls_UserAuthorityManage.VisibleType, Authority.ModuleType.SEANRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            }
                        }

                        // The inner SELECT repeats the fee type, BSNO and visibility clause of the
                        // outer query, so both count through the same filtered set. Rows with
                        // equal ENTERDATE may fall on either side of a page boundary.
                        strSql = string.Format(@" SELECT {0} A.GID,A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY,  
                            A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE 
                            FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID 
                            WHERE A.FEETYPE = 1 AND A.BSNO = '" + EscapeSqlValue(strBSNO) + "' " + strVisibleCondition + @" AND A.GID NOT IN ( SELECT {1} GID 
                            FROM ch_fee WHERE FEETYPE = 1 AND BSNO = '" + EscapeSqlValue(strBSNO) + "' " + strVisibleCondition + @"  ORDER BY ENTERDATE DESC) 
                            ORDER BY A.ENTERDATE DESC ", strTopLimitCondition, strBottomLimitCondition);
                    }
                    else if (iFeeType == 2)
                    {
                        Authority.UserAuthorityManage cls_UserAuthorityManage = new Authority.UserAuthorityManage(strUserID, "modPayFeeManagement");
                        Authority.UserAuthorityManage cls_UserAuthorityManageImport = new Authority.UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");
                        if (cls_UserAuthorityManage.OperateType!=Authority.AuthorityType.NULL)
                        {
                            if (stroplb == "op_Seae")
                            {
                                strVisibleCondition = cls_UserAuthorityManage.GetVisibleRangeSql(cls_UserAuthorityManage.VisibleType, Authority.ModuleType.PAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            }
                            else if (stroplb == "op_Zenmerio")
                            {
                                strVisibleCondition = cls_UserAuthorityManageImport.GetVisibleRangeSql(cls_UserAuthorityManageImport.VisibleType, Authority.ModuleType.SEAIPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            }
                            else if (stroplb == "op_Brinolor")
                            {
                                strVisibleCondition = cls_UserAuthorityManage.GetVisibleRangeSql(cls_UserAuthorityManage.VisibleType, Authority.ModuleType.SEANPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                            }
                        }

                        strSql = string.Format(@" SELECT {0} A.GID,A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY,  
                        A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE 
                         FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID 
                        WHERE A.FEETYPE = 2 AND A.BSNO = '" + EscapeSqlValue(strBSNO) + "' " + strVisibleCondition + @" AND A.GID NOT IN ( SELECT {1} GID 
                        FROM ch_fee WHERE FEETYPE = 2 AND BSNO = '" + EscapeSqlValue(strBSNO) + "' " + strVisibleCondition + @"  ORDER BY ENTERDATE DESC) 
                        ORDER BY A.ENTERDATE DESC ", strTopLimitCondition, strBottomLimitCondition);
                    }
                }
            }

            // Column 0 of the result is GID. It becomes the row id below, and the data array
            // starts from column 1.
            dt = cls_DA.GetExcuteSql(strSql).Tables[0];

            //获取缓冲费用数据并匹配勾选状态
            DataTable CurrentTable = null;
            // strCacheName holds the selection built by CacheOpSeae or CacheFee. When no table is
            // stored under it, every row below is marked "0".
            if (Session[strCacheName]!=null) 
            {
                CurrentTable = (DataTable)Session[strCacheName];
            }

            //重新组装数据
            StringBuilder strBuilder = new StringBuilder();
            // The keys rows, id and data are written without quotes, so the client must read this
            // as a JavaScript object literal rather than with a strict JSON parser.
            strBuilder.Append("{");
            strBuilder.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strBuilder.Append("data:[");

                //检查缓冲费用列表
                if (CurrentTable != null)
                {
                    // Each row is checked by a linear scan over the cached GIDs, comparing GIDs
                    // without trimming, so the cost grows with page size times cache size.
                    if (CurrentTable.Rows.Count > 0)
                    {
                        int itemValue = 0;
                        for (int k = 0; k < CurrentTable.Rows.Count; k++)
                        {
                            if (CurrentTable.Rows[k]["GID"].ToString()==dt.Rows[i]["GID"].ToString())
                            {
                                strBuilder.Append("\"1\",");
                                itemValue++;
                                break;
                            }
                        }

                        if (itemValue==0)
                        {
                            strBuilder.Append("\"0\",");
                        }
                    }
                    else
                    {
                        strBuilder.Append("\"0\",");
                    }
                }
                else
                {
                    strBuilder.Append("\"0\",");
                }

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    string strValue = dt.Rows[i][j].ToString();
                    // CRLF is replaced before lone LF so that a Windows line break becomes two
                    // spaces. Doing LF first would leave a stray carriage return behind.
                    // JavaScriptStringEncode then escapes quotes and backslashes for the
                    // double-quoted value.
                    strValue = strValue.Replace("\r\n", "  ");
                    strValue = strValue.Replace("\n", "  ");
                    strValue = HttpUtility.JavaScriptStringEncode(strValue);
                    if (j == dt.Columns.Count - 1)
                    {
                        strBuilder.Append("\"" + strValue + "\"");
                    }
                    else
                    {
                        strBuilder.Append("\"" + strValue + "\",");
                    }
                }
                // Commas are written between rows and between cells but never after the last one,
                // so the output has no trailing commas.
                if (i == dt.Rows.Count - 1)
                {
                    strBuilder.Append("]}");
                }
                else
                {
                    strBuilder.Append("]},");
                }
            }
            strBuilder.Append("]");
            strBuilder.Append("}");
            return strBuilder.ToString();
        }

        //获取操作单
        private string GetOpSeaeList()
        {
            // Returns the order list for the grid as a rows/id/data object: id is BSNO and the
            // first data cell is always "0". A non-empty search clears the selection cache before
            // filtering, and the search may also supply oplb when the query string did not.
            SeaExportInfoDA cls_SeaExportInfo = new SeaExportInfoDA();
            DataTable dt;
            string strTopLimitCondition = "";
            string strBottomLimitCondition = "";
            string strFilterCondition = "";
            string strVisibleCondition = "";

            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    // Starting a new search drops the selected-fee table named by strCacheName, so
                    // the selection never includes rows that came from an earlier result set.
                    if (strCacheName!=null)
                    {
                        if (Session[strCacheName]!=null)
                        {
                            Session.Remove(strCacheName);
                        }
                    }

                    string strSearchValue = EscapeSqlValue(strSearch);
                    strSearchValue = strSearchValue.Replace("{", "");
                    strSearchValue = strSearchValue.Replace("}", "");
                    strSearchValue = strSearchValue.Replace("[", "");
                    strSearchValue = strSearchValue.Replace("]", "");

                    string[] Contions = strSearchValue.Split(new string[] { ",\"" }, StringSplitOptions.None);
                    for (int i = 0; i < Contions.Length; i++)
                    {
                        string[] Values = Contions[i].Split(new char[] { ':' }, 2);
                        if (!Values[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (Values[0].Replace("\"", ""))
                            {
                                //field 搜索关键字段 
                                //value 搜索文本框取值
                                case "btime":
                                    strFilterCondition += string.Format(" AND ETD >= '{0}' ", Values[1].Replace("\"", ""));
                                    break;

                                case "etime":
                                    strFilterCondition += string.Format(" AND ETD <= '{0}' ", Values[1].Replace("\"", ""));
                                    break;

                                case "cus":
                                    strFilterCondition += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", Values[1].Replace("\"", ""));
                                    break;

                                case "no":
                                    strFilterCondition += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' OR ORDERNO like '%{0}%')", Values[1].Replace("\"", ""));
                                    break;

                                case "op":
                                    strFilterCondition += string.Format(" AND OP LIKE '%{0}%' ", Values[1].Replace("\"", ""));
                                    break;

                                case "vessel":
                                    strFilterCondition += string.Format(" AND VESSEL LIKE '%{0}%' ", Values[1].Replace("\"", ""));
                                    break;

                                case "voyno":
                                    strFilterCondition += string.Format(" AND VOYNO LIKE '%{0}%' ", Values[1].Replace("\"", ""));
                                    break;
                                // Fills stroplb from the search text only when the query string
                                // gave none. This must happen before the visibility clause and the
                                // table choice below, because both depend on stroplb.
                                case "oplb":
                                    if (stroplb.Trim() == "")
                                    {
                                        stroplb += Values[1].Replace("\"", "");
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            // Built after the search has been parsed so that an oplb taken from the search still
            // selects the matching list module and table.
            Authority.UserAuthorityManage cls_UserAuthorityManage = new Authority.UserAuthorityManage(strUserID, "modOrderManagement");
            if (cls_UserAuthorityManage.OperateType!=Authority.AuthorityType.NULL)
            {
                if (stroplb == "op_Seae")
                {
                    strVisibleCondition = cls_UserAuthorityManage.GetVisibleRangeSql(cls_UserAuthorityManage.VisibleType, Authority.ModuleType.OPSEAELIST, strShowName, strCompanyID, strDeptName, strUserID);
                }
                else if (stroplb == "op_Zenmerio")
                {
                    strVisibleCondition = cls_UserAuthorityManage.GetVisibleRangeSql(cls_UserAuthorityManage.VisibleType, Authority.ModuleType.OPSEAILIST, strShowName, strCompanyID, strDeptName, strUserID);
                }
                else if (stroplb == "op_Brinolor")
                {
                    strVisibleCondition = cls_UserAuthorityManage.GetVisibleRangeSql(cls_UserAuthorityManage.VisibleType, Authority.ModuleType.OPSEANLIST, strShowName, strCompanyID, strDeptName, strUserID);
                }
               
            }

            string strSql = "";
            // Both paging values must be above zero for TOP paging. Otherwise the whole filtered
            // list is returned, and with an unhandled oplb strSql stays empty.
            if (iCurrentPage > 0 && iShowPage > 0) 
            {
                if (iCurrentPage == 1)
                {
                    if (stroplb == "op_Seae")
                    {
                        strSql = string.Format(
                        " SELECT {0} BSNO,MBLNO,HBLNO,CUSTNO,CUSTOMERNAME,FORWARDER,VESSEL,VOYNO,ETD,PORTLOAD,PORTDISCHARGE,CNTRTOTAL,INPUTBY,BSDATE,OP,SALE " + 
                        "  FROM op_seae where 1>0 "
                        + strVisibleCondition + strFilterCondition + " ORDER BY ETD DESC ", "top " + iShowPage);
                    }
                    else if (stroplb == "op_Zenmerio")
                    {
                        strSql = string.Format(
                       " SELECT {0} BSNO,MBLNO,HBLNO,CUSTNO,CUSTOMERNAME,FORWARDER,VESSEL,VOYNO,ETD,PORTLOAD,PORTDISCHARGE,CNTRTOTAL,INPUTBY,BSDATE,OP,SALE " +
                       "  FROM op_zenmerio where 1>0 "
                       + strVisibleCondition + strFilterCondition + " ORDER BY ETD DESC ", "top " + iShowPage);
                    }
                    else if (stroplb == "op_Brinolor")
                    {
                        // op_brinolor lacks some of the columns, so empty literals and INPUTTIME
                        // AS BSDATE keep the same 16 columns in the same order as the other two
                        // tables. That lets the grid read every list the same way.
                        strSql = string.Format(
                         " SELECT {0} BSNO,MBLNO,'' AS HBLNO,CUSTNO,CUSTOMERNAME,'' AS FORWARDER,VESSEL,VOYNO,ETD,PORTLOAD,PORTDISCHARGE,'' AS CNTRTOTAL,INPUTBY,INPUTTIME AS BSDATE,OP,SALE " +
                         "  FROM op_brinolor WHERE 1>0 "
                         + strVisibleCondition + strFilterCondition + " ORDER BY ETD DESC ", "TOP " + iShowPage);
                    }
                }
                else
                {
                    strTopLimitCondition = "top " + iShowPage;
                    // Example: page 2 with 50 per page selects top 50 WHERE BSNO NOT IN (top 50 by
                    // ETD DESC), which gives rows 51 to 100.
                    strBottomLimitCondition = "top " + (iShowPage * (iCurrentPage - 1)).ToString();

                    if (stroplb == "op_Seae")
                    {
                        // The visibility and filter clauses appear twice: once inside the subquery
                        // and once after the closing parenthesis for the outer query. Both must
                        // begin with AND because they directly follow a condition.
                        strSql = string.Format(
                        " SELECT {0} BSNO,MBLNO,HBLNO,CUSTNO,CUSTOMERNAME,FORWARDER,VESSEL,VOYNO,ETD,PORTLOAD,PORTDISCHARGE,CNTRTOTAL,INPUTBY,BSDATE,OP,SALE " + 
                        "  FROM op_seae WHERE BSNO NOT IN " + 
                        " (SELECT {1} BSNO FROM op_seae " +
                        " WHERE 1>0 "
                        + strVisibleCondition + strFilterCondition + " ORDER BY ETD DESC ) "
                        + strVisibleCondition + strFilterCondition + " ORDER BY ETD DESC ", strTopLimitCondition, strBottomLimitCondition);
                    }
                    else if (stroplb == "op_Zenmerio")
                    {
                        strSql = string.Format(
                       " SELECT {0} BSNO,MBLNO,HBLNO,CUSTNO,CUSTOMERNAME,FORWARDER,VESSEL,VOYNO,ETD,PORTLOAD,PORTDISCHARGE,CNTRTOTAL,INPUTBY,BSDATE,OP,SALE " +
                       "  FROM op_zenmerio WHERE BSNO NOT IN " +
                       " (SELECT {1} BSNO FROM op_zenmerio " +
                       " WHERE 1>0 "
                       + strVisibleCondition + strFilterCondition + " ORDER BY ETD DESC ) "
                       + strVisibleCondition + strFilterCondition + " ORDER BY ETD DESC ", strTopLimitCondition, strBottomLimitCondition);
                    }
                    else if (stroplb == "op_Brinolor")
                    {
                        strSql = string.Format(
                            " SELECT {0} BSNO,MBLNO,'' AS HBLNO,CUSTNO,CUSTOMERNAME,'' AS FORWARDER,VESSEL,VOYNO,ETD,PORTLOAD,PORTDISCHARGE,'' AS CNTRTOTAL,INPUTBY,INPUTTIME AS BSDATE,OP,SALE " +
                            "  FROM [op_brinolor]  WHERE BSNO NOT IN (SELECT {1} BSNO FROM [op_brinolor] WHERE 1>0 " +
                            strVisibleCondition + strFilterCondition + " ORDER BY ETD DESC )" +
                            strVisibleCondition + strFilterCondition + " ORDER BY ETD DESC ", strTopLimitCondition, strBottomLimitCondition);
                    }
                }
            }
            else 
            {
                if (stroplb == "op_Seae")
                {
                    strSql = string.Format(" SELECT BSNO,MBLNO,HBLNO,CUSTNO,CUSTOMERNAME,FORWARDER,VESSEL,VOYNO,ETD,PORTLOAD,PORTDISCHARGE,CNTRTOTAL,INPUTBY,BSDATE,OP,SALE " + 
                        "FROM op_seae where 1>0 " +
                        strVisibleCondition + strFilterCondition + "  ORDER BY ETD DESC ");
                }
                else if (stroplb == "op_Zenmerio")
                {
                    strSql = string.Format(" SELECT BSNO,MBLNO,HBLNO,CUSTNO,CUSTOMERNAME,FORWARDER,VESSEL,VOYNO,ETD,PORTLOAD,PORTDISCHARGE,CNTRTOTAL,INPUTBY,BSDATE,OP,SALE " +
                        "FROM op_zenmerio where 1>0 " +
                        strVisibleCondition + strFilterCondition + "  ORDER BY ETD DESC ");
                }
                else if (stroplb == "op_Brinolor")
                {
                    strSql = string.Format(" SELECT BSNO,MBLNO,'' AS HBLNO,CUSTNO,CUSTOMERNAME,'' AS FORWARDER,VESSEL,VOYNO,ETD,PORTLOAD,PORTDISCHARGE,'' AS CNTRTOTAL,INPUTBY,INPUTTIME AS BSDATE,OP,SALE " +
                        "FROM [op_brinolor] WHERE 1>0 " +
                        strVisibleCondition + strFilterCondition + "  ORDER BY ETD DESC ");
                }
            }
            dt = cls_SeaExportInfo.GetExcuteSql(strSql).Tables[0];

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("{");
            strBuilder.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                strBuilder.Append("data:[");
                // Order rows always start unchecked. Only fee rows in GetFeeDataSource are matched
                // against the selection cache.
                strBuilder.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        strBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        strBuilder.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    strBuilder.Append("]}");
                }
                else
                {
                    strBuilder.Append("]},");
                }
            }
            strBuilder.Append("]");
            strBuilder.Append("}");
            return strBuilder.ToString();
        }

        //添加 或 剔除 操作单缓存
        private int CacheOpSeae(string tempCacheName, string tempBSNO, string tempCheckType)
        {
            // Adds ("check") or removes ("uncheck") every fee of type iFeeType on business number
            // tempBSNO in the selection table Session[tempCacheName]. Rows from
            // Session[strOldCacheName] are merged in first. The method returns 1 when a check or
            // uncheck branch ran and 0 otherwise.
            int iResult = 0;
            DataTable CurrentTable = null;
            DataTable OldTable = null;

            if (Session[tempCacheName] != null)
            {
                if (strOldCacheName!=null)
                {
                    if (Session[strOldCacheName]!=null)
                    {
                        OldTable = (DataTable)Session[strOldCacheName];
                    }
                }

                CurrentTable = (DataTable)Session[tempCacheName];

                // When the current table exists, rows from the old cache are added only if their
                // trimmed GID is not already present. The copies keep the same 16 columns, which
                // is why CurrentTable must come from the same SELECT column list used below.
                if (OldTable!=null)
                {
                    if (OldTable.Rows.Count>0)
                    {
                        for (int i = 0; i < OldTable.Rows.Count; i++)
                        {
                            if (CurrentTable.Rows.Cast<DataRow>().Any(r => r["GID"].ToString().Trim().Equals(OldTable.Rows[i]["GID"].ToString().Trim()))) continue;
                            DataRow dataRow = CurrentTable.NewRow();
                            dataRow["GID"] = OldTable.Rows[i]["GID"].ToString();
                            dataRow["FEENAME"] = OldTable.Rows[i]["FEENAME"].ToString();
                            dataRow["CUSTOMERNAME"] = OldTable.Rows[i]["CUSTOMERNAME"].ToString();
                            dataRow["UNIT"] = OldTable.Rows[i]["UNIT"].ToString();
                            dataRow["UNITPRICE"] = OldTable.Rows[i]["UNITPRICE"].ToString();
                            dataRow["QUANTITY"] = OldTable.Rows[i]["QUANTITY"].ToString();
                            dataRow["QUANTITY"] = OldTable.Rows[i]["QUANTITY"].ToString();
                            dataRow["COMMISSIONRATE"] = OldTable.Rows[i]["COMMISSIONRATE"].ToString();
                            dataRow["AMOUNT"] = OldTable.Rows[i]["AMOUNT"].ToString();
                            dataRow["CURRENCY"] = OldTable.Rows[i]["CURRENCY"].ToString();
                            dataRow["EXCHANGERATE"] = OldTable.Rows[i]["EXCHANGERATE"].ToString();
                            dataRow["FEEFRT"] = OldTable.Rows[i]["FEEFRT"].ToString();
                            dataRow["REMARK"] = OldTable.Rows[i]["REMARK"].ToString();
                            dataRow["ISADVANCEDPAY"] = OldTable.Rows[i]["ISADVANCEDPAY"].ToString();
                            dataRow["SHOWNAME"] = OldTable.Rows[i]["SHOWNAME"].ToString();
                            dataRow["ENTERDATE"] = OldTable.Rows[i]["ENTERDATE"].ToString();
                            dataRow["FEETYPE"] = OldTable.Rows[i]["FEETYPE"].ToString();
                            CurrentTable.Rows.Add(dataRow);
                        }
                    }
                }

                // Only the check branch runs this query. The rows come from ch_fee for the current
                // iFeeType field, ordered oldest first, and a row is appended only when its GID is
                // not already in the table.
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    //检索现有数据并追加到Session中
                    string strQuerySql = string.Format(
                     @" SELECT A.GID, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, 
                        A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE,A.FEETYPE 
                        FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID 
                        WHERE A.FEETYPE = " + iFeeType + " AND A.BSNO = '{0}' ORDER BY ENTERDATE ASC ", EscapeSqlValue(tempBSNO));
                    DataTable dtTemp = new DataTable();
                    FeeDA cls_DAFee = new FeeDA();
                    dtTemp = cls_DAFee.GetExcuteSql(strQuerySql).Tables[0];
                    if (dtTemp.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            int iExistValue = 0;
                            for (int j = 0; j < CurrentTable.Rows.Count; j++)
                            {
                                if (CurrentTable.Rows[j]["GID"].ToString().Trim().Equals(dtTemp.Rows[i]["GID"].ToString().Trim()))
                                {
                                    iExistValue++;
                                    break;
                                }
                            }

                            if (iExistValue == 0)
                            {
                                DataRow dataRow = CurrentTable.NewRow();
                                dataRow["GID"] = dtTemp.Rows[i]["GID"].ToString();
                                dataRow["FEENAME"] = dtTemp.Rows[i]["FEENAME"].ToString();
                                dataRow["CUSTOMERNAME"] = dtTemp.Rows[i]["CUSTOMERNAME"].ToString();
                                dataRow["UNIT"] = dtTemp.Rows[i]["UNIT"].ToString();
                                dataRow["UNITPRICE"] = dtTemp.Rows[i]["UNITPRICE"].ToString();
                                dataRow["QUANTITY"] = dtTemp.Rows[i]["QUANTITY"].ToString();
                                dataRow["QUANTITY"] = dtTemp.Rows[i]["QUANTITY"].ToString();
                                dataRow["COMMISSIONRATE"] = dtTemp.Rows[i]["COMMISSIONRATE"].ToString();
                                dataRow["AMOUNT"] = dtTemp.Rows[i]["AMOUNT"].ToString();
                                dataRow["CURRENCY"] = dtTemp.Rows[i]["CURRENCY"].ToString();
                                dataRow["EXCHANGERATE"] = dtTemp.Rows[i]["EXCHANGERATE"].ToString();
                                dataRow["FEEFRT"] = dtTemp.Rows[i]["FEEFRT"].ToString();
                                dataRow["REMARK"] = dtTemp.Rows[i]["REMARK"].ToString();
                                dataRow["ISADVANCEDPAY"] = dtTemp.Rows[i]["ISADVANCEDPAY"].ToString();
                                dataRow["SHOWNAME"] = dtTemp.Rows[i]["SHOWNAME"].ToString();
                                dataRow["ENTERDATE"] = dtTemp.Rows[i]["ENTERDATE"].ToString();
                                dataRow["FEETYPE"] = dtTemp.Rows[i]["FEETYPE"].ToString();
                                CurrentTable.Rows.Add(dataRow);
                            }
                        }
                        // The table is written back only when the query returned rows. With no
                        // rows the merged old-cache rows are not reassigned here, but the method
                        // still returns 1.
                        Session[tempCacheName] = CurrentTable;
                    }
                    iResult = 1;
                }
                else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
                {

                    //检索现有数据剔除现有的数据
                    string strQuerySql = string.Format(
                       @" SELECT A.GID, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, 
                        A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE,A.FEETYPE 
                        FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID 
                        WHERE A.FEETYPE = " + iFeeType + " AND A.BSNO = '{0}' ORDER BY ENTERDATE ASC ", EscapeSqlValue(tempBSNO));
                    DataTable dtTemp = new DataTable();
                    FeeDA cls_DAFee = new FeeDA();
                    dtTemp = cls_DAFee.GetExcuteSql(strQuerySql).Tables[0];
                    if (dtTemp.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            for (int j = 0; j < CurrentTable.Rows.Count; j++)
                            {
                                if (CurrentTable.Rows[j]["GID"].ToString().Trim().Equals(dtTemp.Rows[i]["GID"].ToString().Trim()))
                                {
                                    // For each fee on the business number, the first cached row
                                    // with a matching trimmed GID is removed. The break then
                                    // restarts the scan for the next fee instead of continuing
                                    // with shifted indexes.
                                    CurrentTable.Rows.Remove(CurrentTable.Rows[j]);
                                    break;
                                }
                            }
                        }

                        // An emptied table stays in Session here, whereas CacheFee removes the key
                        // when the table becomes empty.
                        Session[tempCacheName] = CurrentTable;
                    }
                    iResult = 1;
                }

            }
            else 
            {
                // With no current table, only check does anything. The query result becomes the
                // new selection, and uncheck falls through to return 0.
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    //检索现有数据并初始化Session
                    string strQuerySql = string.Format(
                         @" SELECT A.GID, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, 
                            A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE,A.FEETYPE 
                            FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID 
                            WHERE A.FEETYPE = " + iFeeType + " AND A.BSNO = '{0}' ORDER BY ENTERDATE ASC ", EscapeSqlValue(tempBSNO));
                    DataTable dtTemp = new DataTable();
                    FeeDA cls_DAFee = new FeeDA();
                    dtTemp = cls_DAFee.GetExcuteSql(strQuerySql).Tables[0];

                    if (strOldCacheName != null)
                    {
                        if (Session[strOldCacheName] != null)
                        {
                            OldTable = (DataTable)Session[strOldCacheName];
                        }
                    }

                    // Here old-cache rows are appended to the query result without any GID check,
                    // so a fee present in both appears twice in the new table.
                    if (OldTable != null)
                    {
                        if (OldTable.Rows.Count > 0)
                        {
                            for (int i = 0; i < OldTable.Rows.Count; i++)
                            {
                                DataRow dataRow = dtTemp.NewRow();
                                dataRow["GID"] = OldTable.Rows[i]["GID"].ToString();
                                dataRow["FEENAME"] = OldTable.Rows[i]["FEENAME"].ToString();
                                dataRow["CUSTOMERNAME"] = OldTable.Rows[i]["CUSTOMERNAME"].ToString();
                                dataRow["UNIT"] = OldTable.Rows[i]["UNIT"].ToString();
                                dataRow["UNITPRICE"] = OldTable.Rows[i]["UNITPRICE"].ToString();
                                dataRow["QUANTITY"] = OldTable.Rows[i]["QUANTITY"].ToString();
                                dataRow["QUANTITY"] = OldTable.Rows[i]["QUANTITY"].ToString();
                                dataRow["COMMISSIONRATE"] = OldTable.Rows[i]["COMMISSIONRATE"].ToString();
                                dataRow["AMOUNT"] = OldTable.Rows[i]["AMOUNT"].ToString();
                                dataRow["CURRENCY"] = OldTable.Rows[i]["CURRENCY"].ToString();
                                dataRow["EXCHANGERATE"] = OldTable.Rows[i]["EXCHANGERATE"].ToString();
                                dataRow["FEEFRT"] = OldTable.Rows[i]["FEEFRT"].ToString();
                                dataRow["REMARK"] = OldTable.Rows[i]["REMARK"].ToString();
                                dataRow["ISADVANCEDPAY"] = OldTable.Rows[i]["ISADVANCEDPAY"].ToString();
                                dataRow["SHOWNAME"] = OldTable.Rows[i]["SHOWNAME"].ToString();
                                dataRow["ENTERDATE"] = OldTable.Rows[i]["ENTERDATE"].ToString();
                                dataRow["FEETYPE"] = OldTable.Rows[i]["FEETYPE"].ToString();
                                dtTemp.Rows.Add(dataRow);
                            }
                        }
                    }

                    // Stored even when it has no rows, so the cache key exists after any check.
                    Session[tempCacheName] = dtTemp;
                    iResult = 1;
                }
            }
            return iResult;
        }

        //添加 或 剔除 其他费用缓存
        private int CacheFee(string tempCacheName, string tempFeeID, string tempCheckType) 
        {
            // Adds ("check") or removes ("uncheck") a single fee, matched by GID, in
            // Session[tempCacheName]. With no stored table, a check stores the one-row query
            // result as the new selection. The method returns 1 when a branch ran and 0 otherwise.
            int iResult = 0;
            DataTable CurrentTable = null;

            if (Session[tempCacheName]!=null) 
            {
                CurrentTable = (DataTable)Session[tempCacheName];             

                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    //检索现有数据并追加到Session中
                    string strQuerySql = string.Format(
                     @" SELECT A.GID, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, 
                        A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE,A.FEETYPE 
                        FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID 
                        WHERE A.GID = '{0}' ORDER BY ENTERDATE ASC ", EscapeSqlValue(tempFeeID));
                    DataTable dtTemp = new DataTable();
                    FeeDA cls_DAFee = new FeeDA();
                    dtTemp = cls_DAFee.GetExcuteSql(strQuerySql).Tables[0];
                    if (dtTemp.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            int iExistValue = 0;
                            for (int j = 0; j < CurrentTable.Rows.Count; j++)
                            {
                                // The stored GID is trimmed but tempFeeID is not, so a gid
                                // parameter carrying spaces never matches and the fee is added
                                // again.
                                if (CurrentTable.Rows[j]["GID"].ToString().Trim().Equals(tempFeeID))
                                {
                                    iExistValue++;
                                    break;
                                }
                            }

                            if (iExistValue == 0)
                            {
                                DataRow dataRow = CurrentTable.NewRow();
                                dataRow["GID"] = dtTemp.Rows[i]["GID"].ToString();
                                dataRow["FEENAME"] = dtTemp.Rows[i]["FEENAME"].ToString();
                                dataRow["CUSTOMERNAME"] = dtTemp.Rows[i]["CUSTOMERNAME"].ToString();
                                dataRow["UNIT"] = dtTemp.Rows[i]["UNIT"].ToString();
                                dataRow["UNITPRICE"] = dtTemp.Rows[i]["UNITPRICE"].ToString();
                                dataRow["QUANTITY"] = dtTemp.Rows[i]["QUANTITY"].ToString();
                                dataRow["QUANTITY"] = dtTemp.Rows[i]["QUANTITY"].ToString();
                                dataRow["COMMISSIONRATE"] = dtTemp.Rows[i]["COMMISSIONRATE"].ToString();
                                dataRow["AMOUNT"] = dtTemp.Rows[i]["AMOUNT"].ToString();
                                dataRow["CURRENCY"] = dtTemp.Rows[i]["CURRENCY"].ToString();
                                dataRow["EXCHANGERATE"] = dtTemp.Rows[i]["EXCHANGERATE"].ToString();
                                dataRow["FEEFRT"] = dtTemp.Rows[i]["FEEFRT"].ToString();
                                dataRow["REMARK"] = dtTemp.Rows[i]["REMARK"].ToString();
                                dataRow["ISADVANCEDPAY"] = dtTemp.Rows[i]["ISADVANCEDPAY"].ToString();
                                dataRow["SHOWNAME"] = dtTemp.Rows[i]["SHOWNAME"].ToString();
                                dataRow["ENTERDATE"] = dtTemp.Rows[i]["ENTERDATE"].ToString();
                                dataRow["FEETYPE"] = dtTemp.Rows[i]["FEETYPE"].ToString();
                                CurrentTable.Rows.Add(dataRow);
                            }
                        }
                        Session[tempCacheName] = CurrentTable;
                    }
                    iResult = 1;
                }
                else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
                {

                    //检索现有数据剔除现有的数据
                    for (int j = 0; j < CurrentTable.Rows.Count; j++)
                    {
                        if (CurrentTable.Rows[j]["GID"].ToString().Trim().Equals(tempFeeID))
                        {
                            CurrentTable.Rows.Remove(CurrentTable.Rows[j]);
                            break;
                        }
                    }

                    if (CurrentTable.Rows.Count==0)
                    {
                        Session.Remove(tempCacheName);
                    }
                    else
                    {
                        Session[tempCacheName] = CurrentTable;
                    }
                    iResult = 1;
                }

            }
            else 
            {
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    //检索现有数据并初始化Session
                    string strQuerySql = string.Format(
                         @" SELECT A.GID, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, 
                            A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY,B.SHOWNAME,A.ENTERDATE,A.FEETYPE 
                            FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID 
                            WHERE A.GID = '{0}' ORDER BY ENTERDATE ASC ", EscapeSqlValue(tempFeeID));
                    DataTable dtTemp = new DataTable();
                    FeeDA cls_DAFee = new FeeDA();
                    dtTemp = cls_DAFee.GetExcuteSql(strQuerySql).Tables[0];
                    // Stored even when no fee has that GID. The empty table still keeps the key's
                    // columns, so a later check can add rows to it.
                    Session[tempCacheName] = dtTemp;
                    iResult = 1;
                }
            }

            return iResult;
        }

        //导入费用
        private int ImportHistoryFee(string tempCacheName)
        {
            // Reports the selection state: 1 when the cached table has rows, -2 when it exists but
            // is empty, and -1 when the key is missing.
            int iResult = 0;
            if (Session[tempCacheName] != null)
            {
                DataTable CurrentTable = (DataTable)Session[tempCacheName];
                if (CurrentTable.Rows.Count>0)
                {
                    iResult = 1;
                }
                else
                {
                    iResult = -2;
                }
            }
            else
            {
                iResult = -1;
            }

            return iResult;
        }

        //初始化导入帐款历史缓存
        private int InitImportFeeHistoryCache(string tempCacheName)
        {
            // Always answers 1. The cache key is removed when it exists, so the next check in
            // CacheOpSeae or CacheFee starts a fresh table.
            int iResult = 0;
            if (Session[tempCacheName]!=null) 
            {
                Session.Remove(tempCacheName);
                iResult = 1;
            }
            else 
            {
                iResult = 1;
            }
            return iResult;
        }

        //组合删除CRM帐款返回信息
        private int DeleteCrmOrderFee(string tempCrmOrderFeeID)
        {
            // Looks up the CRM fee and passes its currency, fee type, amount, exchange rate and
            // BSNO to DeleteFeeByGid, returning that call's result. It returns 0 when the fee is
            // missing or has a null GID.
            int iResult = 0;
            CrmOrderFeeEntity cls_Entity = new CrmOrderFeeEntity();
            CrmOrderFeeDA cls_DA = new CrmOrderFeeDA();
            cls_Entity = cls_DA.GetFeeByID(tempCrmOrderFeeID);
            if (cls_Entity != null)
            {
                if (cls_Entity.GID != null)
                {
                    iResult = cls_DA.DeleteFeeByGid(cls_Entity.GID,
                        cls_Entity.Currency, cls_Entity.FeeType,
                        cls_Entity.Amount,
                        cls_Entity.ExchangeRate,
                        cls_Entity.BSNO);
                }
            }
            return iResult;
        }

        //组合恢复CRM帐款返回信息
        private string RecoverCrmOrderFee(string tempCrmOrderFeeID)
        {
            // Builds a 14-field comma-separated record: GID, an empty field, name, customer, unit,
            // unit price, quantity, commission rate, amount, currency, exchange rate, an empty
            // field, remark, and 1 or 0 for IsAdvancePay. A comma inside any text value shifts all
            // later fields for the reader.
            string strResult = "0";
            CrmOrderFeeEntity cls_FeeEntity = new CrmOrderFeeEntity();
            CrmOrderFeeDA cls_FeeDA = new CrmOrderFeeDA();
            cls_FeeEntity = cls_FeeDA.GetFeeByID(tempCrmOrderFeeID);
            if (cls_FeeEntity != null)
            {
                if (cls_FeeEntity.GID != null)
                {
                    StringBuilder strBuilder = new StringBuilder();
                    strBuilder.Append(cls_FeeEntity.GID + ",");
                    strBuilder.Append(",");
                    strBuilder.Append(cls_FeeEntity.FeeName + ",");
                    strBuilder.Append(cls_FeeEntity.CustomerName + ",");
                    strBuilder.Append(cls_FeeEntity.Unit + ",");
                    strBuilder.Append((cls_FeeEntity.UnitPrice.ToString()) + ",");
                    strBuilder.Append((cls_FeeEntity.Quantity.ToString()) + ",");
                    strBuilder.Append(cls_FeeEntity.CommissionRate.ToString() + ",");
                    strBuilder.Append(cls_FeeEntity.Amount.ToString() + ",");
                    strBuilder.Append(cls_FeeEntity.Currency + ",");
                    strBuilder.Append(cls_FeeEntity.ExchangeRate.ToString() + ",");
                    strBuilder.Append(",");
                    strBuilder.Append(cls_FeeEntity.Remark + ",");
                    // The Append(int) overload writes 1 or 0 as the last field, with no trailing
                    // comma.
                    strBuilder.Append(cls_FeeEntity.IsAdvancePay ? 1 : 0);
                    strResult = strBuilder.ToString();
                }
            }
            return strResult;
        }

        //组合恢复操作单帐款返回信息
        private string RecoveOpSeaeFee(string tempFeeID)
        {
            // Uses the same 14-field layout as RecoverCrmOrderFee but answers "-3" when no entity
            // comes back. An entity with a null GID still produces a record, whose first field is
            // empty.
            string strResult = "";
            FeeDA cls_DA = new FeeDA();
            FeeEntity cls_Entity = new FeeEntity();

            cls_Entity = cls_DA.GetFeeByID(tempFeeID);

            if (cls_Entity!=null)
            {
                //获取帐款实体并返回特定格式数据
                StringBuilder strBuilder = new StringBuilder();
                strBuilder.Append(cls_Entity.GID + ",");
                strBuilder.Append(",");
                strBuilder.Append(cls_Entity.FeeName + ",");
                strBuilder.Append(cls_Entity.CustomerName + ",");
                strBuilder.Append(cls_Entity.Unit + ",");
                // Numeric fields are written with ToString under the current culture, so the
                // client's parsing must use the same decimal separator.
                strBuilder.Append((cls_Entity.UnitPrice.ToString()) + ",");
                strBuilder.Append((cls_Entity.Quantity.ToString()) + ",");
                strBuilder.Append(cls_Entity.CommissionRate.ToString() + ",");
                strBuilder.Append(cls_Entity.Amount.ToString() + ",");
                strBuilder.Append(cls_Entity.Currency + ",");
                strBuilder.Append(cls_Entity.ExchangeRate.ToString() + ",");
                strBuilder.Append(",");
                strBuilder.Append(cls_Entity.Remark + ",");
                strBuilder.Append(cls_Entity.IsAdvancePay ? 1 : 0);
                strResult = strBuilder.ToString();
            }
            else
            {
                strResult = "-3";
            }
            return strResult;
        }

        /// <summary>
        /// 删除指定帐款
        /// </summary>
        /// <param name="tempFeeID">帐款ID</param>
        /// <returns>操作结果</returns>
        private int DeleteOpSeaeFee(string tempFeeID)
        {
            // Answers 2 when the fee is not found, either as a null entity or as one with a null
            // GID. It answers 0 when the fee exists but its status does not allow deletion, and
            // otherwise DeleteFeeByGid's result.
            int iResult = 0;
            FeeDA cls_DA = new FeeDA();
            FeeEntity cls_Entity = new FeeEntity();
      
            cls_Entity = cls_DA.GetFeeByID(tempFeeID);

            if (cls_Entity!=null)
            {
                if (cls_Entity.GID!=null)
                {
                    // Only statuses 1 and 6 can be deleted; getBillStatusNameTable labels them
                    // 录入状态 and 驳回提交. Example: a fee in status 2 (提交审核) returns 0 and stays in
                    // place.
                    if (cls_Entity.FeeStatus == 1 || cls_Entity.FeeStatus == 6)
                    {
                        iResult = cls_DA.DeleteFeeByGid(cls_Entity.GID,
                            cls_Entity.Currency, cls_Entity.FeeType,
                            cls_Entity.Amount,
                            cls_Entity.ExchangeRate,
                            cls_Entity.BSNO);

                    }
                }
                else
                {
                    iResult = 2;
                }
            }
            else 
            {
                iResult=2;
            }
            return iResult;
        }

        //验证帐款是否由操作权限
        private int ValidateFeeOperatePower(string strFeeID, int tempFeeType)
        {
            // Decides whether the user may act on a fee. For an existing fee it checks the fee
            // module's range with the fee ID. For a fee that does not exist yet it checks the
            // order list's range with strBSNO, and only for the allowed operation names. It
            // answers 0 when no check applies and otherwise the CheckOperateRange result.
            int iResult = 0;
            FeeDA cls_DA = new FeeDA();
            FeeEntity cls_Entity = cls_DA.GetFeeByID(strFeeID);

            // Only tempFeeType 1 selects this branch; every other value reaches the 付 branch at
            // the else below.
            if (tempFeeType == 1) //收
            {
                if (cls_Entity != null) //修改
                {
                    if (cls_Entity.GID != null)
                    {

                        Authority.UserAuthorityManage cls_UserExportFeeAuthority =
                            new Authority.UserAuthorityManage(strUserID, "modRecvFeeManagement");
                        Authority.UserAuthorityManage cls_UserImportFeeAuthority =
                          new Authority.UserAuthorityManage(strUserID, "modZenmerioRecvFeeManagement");

                        // The gate uses the import-side authority for op_Zenmerio and the
                        // export-side one for all other oplb values, including wms_out and
                        // op_Brinolor.
                        if ((stroplb == "op_Zenmerio" ? cls_UserImportFeeAuthority : cls_UserExportFeeAuthority).OperateType!=Authority.AuthorityType.NULL)
                        {
                            if (stroplb == "op_Seae")
                            {
                                // For an existing fee, the BSNO argument is passed as "" and the
                                // fee ID as strFeeID, so the range is checked against the fee
                                // record itself.
                                iResult = cls_UserExportFeeAuthority.CheckOperateRange(Authority.ModuleType.RECVFEE,
                                       cls_UserExportFeeAuthority.OperateType,
                                       strShowName,
                                       strCompanyID,
                                       strDeptName, "", strFeeID,
                                       strUserID);
                            }
                            else if (stroplb == "op_Zenmerio")
                            {
                                iResult = cls_UserImportFeeAuthority.CheckOperateRange(Authority.ModuleType.SEAIRECVFEE,
                                       cls_UserImportFeeAuthority.OperateType,
                                       strShowName,
                                       strCompanyID,
                                       strDeptName, "", strFeeID,
                                       strUserID);
                            }
                            else if (stroplb == "wms_out")
                            {
                                iResult = cls_UserExportFeeAuthority.CheckOperateRange(Authority.ModuleType.WMSOUTRECVFEE,
                                      cls_UserExportFeeAuthority.OperateType,
                                      strShowName,
                                      strCompanyID,
                                      strDeptName, "", strFeeID,
                                      strUserID);
                            }
                            else if (stroplb == "op_Brinolor")
                            {
                                iResult = cls_UserExportFeeAuthority.CheckOperateRange(Authority.ModuleType.SEANRECVFEE,
                                cls_UserExportFeeAuthority.OperateType,
                                strShowName,
                                strCompanyID,
                                strDeptName, "", strFeeID,
                                strUserID);
                            }
                            
                        }
                    }
                    else
                    {
                        // An entity that comes back with a null GID is allowed without any range
                        // check.
                        iResult = 1;
                    }
                }
                else //录入
                {
                    // A null entity means the fee is being entered. The check then runs only for
                    // the listed operation names, and any other opname, or none at all, leaves the
                    // answer at 0.
                    if (strOperateName != null)
                    {
                        if (strOperateName == "add" || strOperateName == "gain"
                            || strOperateName == "print"
                            || strOperateName == "import" || strOperateName == "save"
                            || strOperateName == "select"
                            || strOperateName == "")  //弹窗内操作页面
                        {
                            Authority.UserAuthorityManage cls_OrderAuthority = new Authority.UserAuthorityManage(strUserID, "modOrderManagement");
                            Authority.UserAuthorityManage cls_UserExportFeeAuthority =
                                 new Authority.UserAuthorityManage(strUserID, "modRecvFeeManagement");
                            Authority.UserAuthorityManage cls_UserImportFeeAuthority =
                                 new Authority.UserAuthorityManage(strUserID, "modZenmerioRecvFeeManagement");
                            if ((stroplb == "op_Zenmerio" ? cls_UserImportFeeAuthority : cls_UserExportFeeAuthority).OperateType != Authority.AuthorityType.NULL)
                            {
                                if (stroplb == "op_Seae")
                                {
                                    // For a new fee the order list's module is checked with
                                    // strBSNO and an empty fee ID, because no fee record exists
                                    // yet to check against.
                                    iResult = cls_UserExportFeeAuthority.CheckOperateRange(Authority.ModuleType.OPSEAELIST,
                                        cls_UserExportFeeAuthority.OperateType,
                                        strShowName,
                                        strCompanyID,
                                        strDeptName,
                                        strBSNO, "",
                                        strUserID);
                                }
                                else if (stroplb == "op_Zenmerio")
                                {
                                    iResult = cls_UserImportFeeAuthority.CheckOperateRange(Authority.ModuleType.OPSEAILIST,
                                        cls_UserImportFeeAuthority.OperateType,
                                        strShowName,
                                        strCompanyID,
                                        strDeptName,
                                        strBSNO, "",
                                        strUserID);
                                }
                                else if (stroplb == "wms_out")
                                {
                                    // For wms_out and op_Brinolor, the call is made on the
                                    // order-management authority object but passes the export fee
                                    // authority's OperateType.
                                    iResult = cls_OrderAuthority.CheckOperateRange(Authority.ModuleType.WMSOUTLIST,
                                       cls_UserExportFeeAuthority.OperateType,
                                       strShowName,
                                       strCompanyID,
                                       strDeptName,
                                       strBSNO, "",
                                       strUserID);
                                }
                                else if (stroplb == "op_Brinolor")
                                {
                                    iResult = cls_OrderAuthority.CheckOperateRange(Authority.ModuleType.OPSEANLIST,
                                    cls_UserExportFeeAuthority.OperateType,
                                    strShowName,
                                    strCompanyID,
                                    strDeptName,
                                    strBSNO, "",
                                    strUserID);
                                }
                                
                            }
                        }
                    }
                }
            }
            else  //付
            {
                if (cls_Entity != null) //修改
                {
                    if (cls_Entity.GID != null)
                    {
                        Authority.UserAuthorityManage cls_ExportFeeAuthority =
                            new Authority.UserAuthorityManage(strUserID, "modPayFeeManagement");
                        Authority.UserAuthorityManage cls_ImportFeeAuthority =
                          new Authority.UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");

                        if ((stroplb == "op_Zenmerio" ? cls_ImportFeeAuthority : cls_ExportFeeAuthority).OperateType!=Authority.AuthorityType.NULL)
                        {
                            if (stroplb == "op_Seae")
                            {
                                iResult = cls_ExportFeeAuthority.CheckOperateRange(Authority.ModuleType.PAYFEE,
                                       cls_ExportFeeAuthority.OperateType,
                                       strShowName,
                                       strCompanyID,
                                       strDeptName, "", strFeeID,
                                       strUserID);
                            }
                            else if (stroplb == "op_Zenmerio")
                            {
                                iResult = cls_ImportFeeAuthority.CheckOperateRange(Authority.ModuleType.SEAIPAYFEE, 
                                    cls_ImportFeeAuthority.OperateType,
                                    strShowName,
                                    strCompanyID,
                                    strDeptName, "", strFeeID,
                                    strUserID);
                            }
                            else if (stroplb == "wms_out")
                            {
                                iResult = cls_ExportFeeAuthority.CheckOperateRange(Authority.ModuleType.WMSOUTPAYFEE,
                                    cls_ExportFeeAuthority.OperateType,
                                    strShowName,
                                    strCompanyID,
                                    strDeptName, "", strFeeID,
                                    strUserID);
                            }
                            else if (stroplb == "op_Brinolor")
                            {
                                iResult = cls_ExportFeeAuthority.CheckOperateRange(Authority.ModuleType.SEANPAYFEE,
                                    cls_ExportFeeAuthority.OperateType,
                                    strShowName,
                                    strCompanyID,
                                    strDeptName, "", strFeeID,
                                    strUserID);
                            }
                            
                        }
                    }
                    else
                    {
                        iResult = 1;
                    }
                }
                else //录入
                {
                    if (strOperateName!=null)
                    {
                        if (strOperateName == "add" || strOperateName == "gain"
                            || strOperateName == "print"
                            || strOperateName == "import" || strOperateName == "save"
                            || strOperateName == "select"
                            || strOperateName == "")  //弹窗内操作页面
                        {
                            Authority.UserAuthorityManage cls_OrderAuthority = new Authority.UserAuthorityManage(strUserID, "modOrderManagement");
                            Authority.UserAuthorityManage cls_ExportFeeAuthority =
                                 new Authority.UserAuthorityManage(strUserID, "modPayFeeManagement");
                            Authority.UserAuthorityManage cls_ImportFeeAuthority =
                                 new Authority.UserAuthorityManage(strUserID, "modZenmerioPayFeeManagement");
                            Authority.UserAuthorityManage cls_ImportLclFeeAuthority =
                                 new Authority.UserAuthorityManage(strUserID, "modZenmerioLCLPayFeeManagement");
                            if ((stroplb == "op_Zenmerio" ? cls_ImportFeeAuthority : cls_ExportFeeAuthority).OperateType!=Authority.AuthorityType.NULL)
                            {
                                if (stroplb == "op_Seae")
                                {
                                    // In the 付 new-fee path, op_Seae is checked through the
                                    // order-management object, whereas the 收 path calls the same
                                    // module through the receivable fee object.
                                    iResult = cls_OrderAuthority.CheckOperateRange(Authority.ModuleType.OPSEAELIST,
                                        cls_ExportFeeAuthority.OperateType,
                                        strShowName,
                                        strCompanyID,
                                        strDeptName,
                                        strBSNO, "",
                                        strUserID);
                                }
                                else if (stroplb == "op_Zenmerio")
                                {
                                    iResult = cls_ImportFeeAuthority.CheckOperateRange(Authority.ModuleType.OPSEAILIST,
                                        cls_ImportFeeAuthority.OperateType,
                                        strShowName,
                                        strCompanyID,
                                        strDeptName,
                                        strBSNO, "",
                                        strUserID);
                                }
                                else if (stroplb == "wms_out")
                                {
                                    iResult = cls_OrderAuthority.CheckOperateRange(Authority.ModuleType.WMSOUTLIST,
                                        cls_ExportFeeAuthority.OperateType,
                                        strShowName,
                                        strCompanyID,
                                        strDeptName,
                                        strBSNO, "",
                                        strUserID);
                                }
                                // This is a separate if rather than an else-if, but since stroplb
                                // cannot equal two of these values at once, only one branch ever
                                // assigns iResult.
                                if (stroplb == "op_Brinolor")
                                {
                                    iResult = cls_OrderAuthority.CheckOperateRange(Authority.ModuleType.OPSEANLIST,
                                        cls_ExportFeeAuthority.OperateType,
                                        strShowName,
                                        strCompanyID,
                                        strDeptName,
                                        strBSNO, "",
                                        strUserID);
                                }
                            }
                        }
                    }
                }
            }

            // 0 means no check was applied: the authority gate failed, the oplb value was
            // unhandled, or the opname was not allowed. Otherwise the value is whatever
            // CheckOperateRange, or the null-GID rule above, produced.
            return iResult;
        }
    }
}
