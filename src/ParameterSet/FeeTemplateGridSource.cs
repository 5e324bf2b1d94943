/*
 * Serves data for fee template grids and keeps a per-session selection of template detail rows.
 * Page_Load copies every query-string value into fields, and the handle value then picks one
 * method whose result is written straight to the response. List methods build paged T-SQL from an
 * optional search string, turn code columns into labels through getStatusNameTable, and write each
 * row as an id plus a data array. The check and import handles keep the chosen detail rows in a
 * Session DataTable under a client-supplied name: CacheTemplate and CacheFee change it,
 * GetPopFeeTemplateDetailList reads it to mark rows, and ImportTemplateFee reports whether it
 * holds any.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Text;
using CalbeRo.EntityDA;

namespace CalbeRo.ParameterSet
{
    /// <summary>
    /// A new instance serves each request, so the fields below are filled in Page_Load and last
    /// only for that request. The only state kept between requests is the selection DataTable
    /// stored in Session under the name the client sends.
    /// </summary>
    public class FeeTemplateGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Selects the single method that Page_Load runs. Each accepted value is compared exactly
        /// and with case sensitivity, and a missing or unknown value writes nothing to the
        /// response.
        /// </summary>
        string strHandle ;	//操作类型
        /// <summary>
        /// One-based page number. The list queries switch to TOP paging only when this and
        /// iShowPage are both above zero. The default of 0, used when cur_page is absent, returns
        /// every matching row.
        /// </summary>
        int iCurrentPage;
        /// <summary>
        /// Rows per page. For example, page 3 with 20 rows per page skips the first 40 rows (20 *
        /// (3 - 1)) and returns the next 20.
        /// </summary>
        int iShowPage;
        /// <summary>
        /// Search filter text after unescaping, in key:value pairs such as "cus":"ab". It stays
        /// null when the search parameter is absent, and then every query runs without extra
        /// conditions.
        /// </summary>
        string strSearch;
        /// <summary>
        /// Template GID used by the detail lists, template deletion and template-level selection.
        /// SQL text receives it only after EscapeSql has doubled any single quote.
        /// </summary>
        string strFeeTemplateGID;
        /// <summary>
        /// GID of one detail row, used by the deletedetail and checkfee handles.
        /// </summary>
        string strFeeTemplateDetailID;
        /// <summary>
        /// Zero when the type parameter is absent. Both popup template handles need a value of at
        /// least 1, so the 0 default stops them from running.
        /// </summary>
        int iFeeType;               //费用类型 --- 1：收费    2：付费
        /// <summary>
        /// Session key of the DataTable that holds the selected detail rows. The name is used
        /// exactly as the client sends it, so separate names keep separate selections.
        /// </summary>
        string strCacheName;
        /// <summary>
        /// Session key of an earlier selection table. Only CacheTemplate reads it, and it reads it
        /// from this field rather than through a parameter.
        /// </summary>
        string strOldCacheName;
        /// <summary>
        /// Expected to be check or uncheck, compared after trimming and lower-casing, so CHECK also
        /// matches. Any other value makes the cache methods return 0 without changing the
        /// selection.
        /// </summary>
        string strCheckType;
        /// <summary>
        /// All parameters are read before any handler is chosen, because the handlers read
        /// strSearch, iCurrentPage, iShowPage and strOldCacheName directly from fields instead of
        /// taking them as arguments.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            
            if (Request.QueryString["id"] != null)
            {
                strFeeTemplateGID = Request.QueryString["id"].ToString();
            }
            if (Request.QueryString["handle"] != null)
            {
                strHandle= Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric or empty value, so a malformed cur_page fails
                // the request instead of falling back to 0. Leading and trailing spaces are
                // trimmed first.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }
            if (Request.QueryString["show_page"] != null)
            {
                // Same parsing rule as cur_page: spaces are trimmed and a non-numeric show_page
                // throws.
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
            }
            if (Request.QueryString["search"] != null)
            {
                System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                strSearch = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString())));
            }

            if (Request.QueryString["detailid"] != null)
            {
                strFeeTemplateDetailID = Request.QueryString["detailid"].ToString();
            }

            if (Request.QueryString["type"] != null)
            {
                // Parsed without trimming, so a value with spaces or any non-numeric type makes
                // int.Parse throw.
                iFeeType = int.Parse(Request.QueryString["type"].ToString());
            }
            else
            {
                iFeeType = 0;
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

            // These are separate if statements, not else-if, but each compares against a different
            // literal, so at most one handler writes to the response. A handler that also needs an
            // id, cache name or op is skipped without output when that value is missing.
            if (strHandle != null)
            {
                if (strHandle == "templatelist")   //费用模板主表
                {
                    // Returns the rows of the current page, or every row when paging values are
                    // absent. The templatelistpage handle returns the matching total under the
                    // same search.
                    Response.Write(GetFeeTemplateList());
                }
                if (strHandle == "templatelistpage")
                {
                    Response.Write(GetFeeTemplateListPage());
                }
                // Detail rows are always limited to one template, so both detail handles need the
                // id parameter.
                if (strHandle == "detaillist" && (strFeeTemplateGID != null))   //费用模板明细表
                {
                    Response.Write(GetFeeTemplateDetailList(strFeeTemplateGID));
                }
                if (strHandle == "detaillistpage" && (strFeeTemplateGID != null))
                {
                    Response.Write(GetFeeTemplateDetailListPage(strFeeTemplateGID));
                }
                if (strHandle == "deletedetail" && (strFeeTemplateDetailID != null))   //删除FeeTemplateDetailID记录
                {
                    // Writes the integer from FeeTemplateDetailDA.Delete as plain text.
                    Response.Write(DeleteFeeTemplateDetailByGID(strFeeTemplateDetailID).ToString());
                }
                if (strHandle == "deletetemplate" && (strFeeTemplateGID != null))     //删除FeeTemplateID记录
                {
                    Response.Write(DeleteFeeTemplateByGID(strFeeTemplateGID).ToString());
                }
                // The popup lists filter templates by FEETYPE, so they run only when type is 1 or
                // more.
                if (strHandle == "poptemplate" && (iFeeType >= 1))       //弹出费用模板主表
                {
                    Response.Write(GetPopFeeTemplateList(iFeeType));
                }
                if (strHandle == "poptemplatepage" && (iFeeType >= 1))
                {
                    Response.Write(GetPopFeeTemplateListPage(iFeeType));
                }
                // Unlike the other list handles, popfee also needs cachename, because it marks
                // each row that is already held in that Session table.
                if (strHandle == "popfee" && (strFeeTemplateGID != null) && (strCacheName != null))      //弹出费用模板明细表
                {
                    Response.Write(GetPopFeeTemplateDetailList(strFeeTemplateGID, strCacheName));
                }
                // Writes 1 when the op was handled and 0 otherwise. The target cache is cachename,
                // and an oldcache name may be merged in.
                if (strHandle == "checktemplate" && (strFeeTemplateGID != null) && (strCacheName != null) && (strCheckType != null))   //模板中的checkbox缓存
                {
                    Response.Write(CacheTemplate(strCacheName, strFeeTemplateGID, strCheckType).ToString());
                }
                // Same result codes as checktemplate, but it adds or removes a single detail row
                // chosen by detailid.
                if (strHandle == "checkfee" && (strFeeTemplateDetailID != null) && (strCacheName != null) && (strCheckType != null))   //明细中的checkbox缓存
                {
                    Response.Write(CacheFee(strCacheName, strFeeTemplateDetailID, strCheckType).ToString());
                }
                // Writes 1, -1 or -2 as text, according to the state of the selection table.
                if (strHandle == "importfee" && (strCacheName != null))
                {
                    Response.Write(ImportTemplateFee(strCacheName).ToString());
                }
            }
            
        }

        /// <summary>
        /// 导入费用到订舱单
        /// </summary>
        /// <param name="tempCacheName"></param>
        /// <returns></returns>
        private int ImportTemplateFee(string tempCacheName)
        {
            // Only inspects the Session table named by the client and reports its state. It copies
            // nothing and leaves the table in place. It returns 1 when the table holds rows, -2
            // when the table exists but is empty, and -1 when nothing is stored under that name.
            int iReturn = 0;
            if (Session[tempCacheName] != null)
            {
                // The cast assumes the Session entry is a DataTable. Any other object stored under
                // this key throws InvalidCastException.
                DataTable cacheDataTable = (DataTable)Session[tempCacheName];
                if (cacheDataTable.Rows.Count > 0)
                {
                    iReturn = 1;
                }
                else
                {
                    // An empty table reaches this point when CacheFee stores a query result that
                    // has no rows, or when CacheTemplate unchecks every row but still writes the
                    // table back.
                    iReturn = -2;    //没有选择有效模板费用
                }
            }
            else
            {
                iReturn = -1;    //没有选择有效模板费用
            }
            return iReturn;
        }

        /// <summary>
        /// 模板费用明细表选中后的操作，被选中的明细加入缓存
        /// </summary>
        /// <param name="tempCacheName"></param>
        /// <param name="tempTemplateDetailID"></param>
        /// <param name="tempCheckType"></param>
        /// <returns></returns>
        private int CacheFee(string tempCacheName, string tempTemplateDetailID, string tempCheckType)
        {
            // Adds or removes one detail row in the Session selection table. It returns 1 when a
            // check or uncheck was handled. It returns 0 for any other op, and also for an uncheck
            // when no table exists yet.
            int iReturn = 0;
            DataTable tempDTAdd = null;
            if (Session[tempCacheName] != null)
            {
                // The table is taken from Session without a copy, and the rows below are added to
                // that same DataTable object.
                tempDTAdd = (DataTable)Session[tempCacheName];
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    // Fetches the detail row whose GID equals the requested id, with the same ten
                    // columns that the selection table is built from. When the table was created
                    // by this class, every column name written below therefore exists in it.
                    string strSql = string.Format(" SELECT A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY, "
                                          + " A.EXCHANGERATE,A.REMARK,A.FEETYPE FROM code_fee_templatedetail as A WHERE A.GID = '{0}' ORDER BY A.CREATETIME DESC", EscapeSql(tempTemplateDetailID));
                    DataTable tmpDTFee = new DataTable();
                    FeeDA daFee = new FeeDA();
                    tmpDTFee = daFee.GetExcuteSql(strSql).Tables[0];

                    int index1 = 0, i1 = 0;
                    // If the id matches no detail row, nothing is added and nothing is written
                    // back, yet the method still returns 1.
                    if (tmpDTFee.Rows.Count > 0)
                    {
                        for (index1 = 0; index1 < tmpDTFee.Rows.Count; index1++)    //更新tempDTAdd
                        {
                            int iEx = 0;
                            int j1 = 0;
                            for (; j1 < tempDTAdd.Rows.Count; j1++)
                            {
                                // The duplicate test compares each cached GID, trimmed, with the
                                // requested id, not with the fetched row's GID. A detail row that
                                // is already present, for example after its whole template was
                                // checked, is therefore not added a second time.
                                if (tempDTAdd.Rows[j1]["GID"].ToString().Trim().Equals(tempTemplateDetailID))
                                {
                                    iEx++;
                                    break;
                                }
                            }
                            if (iEx == 0)
                            {
                                // Each value goes through ToString and is assigned by column name.
                                // The cached table's own column types decide how the text is
                                // stored.
                                DataRow dr1 = tempDTAdd.NewRow();

                                dr1["GID"] = tmpDTFee.Rows[index1]["GID"].ToString();
                                dr1["FEENAME"] = tmpDTFee.Rows[index1]["FEENAME"].ToString();
                                dr1["CLIENT"] = tmpDTFee.Rows[index1]["CLIENT"].ToString();
                                dr1["CUSTOMERNAME"] = tmpDTFee.Rows[index1]["CUSTOMERNAME"].ToString();
                                dr1["UNIT"] = tmpDTFee.Rows[index1]["UNIT"].ToString();
                                dr1["UNITPRICE"] = tmpDTFee.Rows[index1]["UNITPRICE"].ToString();
                                dr1["CURRENCY"] = tmpDTFee.Rows[index1]["CURRENCY"].ToString();
                                dr1["EXCHANGERATE"] = tmpDTFee.Rows[index1]["EXCHANGERATE"].ToString();
                                dr1["REMARK"] = tmpDTFee.Rows[index1]["REMARK"].ToString();
                                dr1["FEETYPE"] = tmpDTFee.Rows[index1]["FEETYPE"].ToString();

                                tempDTAdd.Rows.Add(dr1);
                            }
                        }
                        // Writes the table back under the same key after any row has been added,
                        // so later requests see the combined selection.
                        Session[tempCacheName] = tempDTAdd;
                    }
                    iReturn = 1;

                }
                else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
                {
                    // Removes only the first row whose trimmed GID matches the id, then stops. The
                    // break also ends the loop before it can go on over a collection that has just
                    // shifted.
                    int i1 = 0;
                    for (; i1 < tempDTAdd.Rows.Count; i1++)
                    {
                        if (tempDTAdd.Rows[i1]["GID"].ToString().Trim().Equals(tempTemplateDetailID))
                        {
                            tempDTAdd.Rows.Remove(tempDTAdd.Rows[i1]);
                            break;
                        }
                    }
                    // An emptied selection is removed from Session rather than kept as an empty
                    // table, so ImportTemplateFee reports -1 after the last row is unchecked here.
                    if (tempDTAdd.Rows.Count == 0)
                    {
                        Session.Remove(tempCacheName);
                    }
                    else
                    {
                        Session[tempCacheName] = tempDTAdd;
                    }
                    iReturn = 1;
                }
            }
            else
            {
                // With no table yet, a check stores the query result itself as the new selection
                // table, and that result fixes the columns for later additions. An uncheck at this
                // point changes nothing and returns 0.
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    string strSql = string.Format(" SELECT A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY, "
                                          + "A.EXCHANGERATE,A.REMARK,A.FEETYPE FROM code_fee_templatedetail as A WHERE A.GID = '{0}' ORDER BY A.CREATETIME DESC", EscapeSql(tempTemplateDetailID));
                    DataTable tmpDTFee = new DataTable();
                    FeeDA daFee = new FeeDA();
                    tmpDTFee = daFee.GetExcuteSql(strSql).Tables[0];
                    // The result is stored even when it has no rows. ImportTemplateFee then
                    // reports -2 for this key.
                    Session[tempCacheName] = tmpDTFee;
                    iReturn = 1;
                }
            }
            return iReturn;
        }

        /// <summary>
        /// 模板主表选中后的操作，被选中的明细加入缓存
        /// </summary>
        /// <param name="tempCacheName"></param>
        /// <param name="tempTemplateID"></param>
        /// <param name="tempCheckType"></param>
        /// <returns></returns>
        private int CacheTemplate(string tempCacheName, string tempTemplateID, string tempCheckType)
        {
            // Selects or clears every detail row of one template at once. When a current table
            // exists, rows from the strOldCacheName table are first merged into it by GID, and
            // then the template's details are added or removed. When no table exists, a check
            // builds one from the template's details plus all rows of the old table. Returns 1 for
            // a handled check or uncheck, otherwise 0.
            int iReturn = 0;
            DataTable tempDTAdd = null;
            DataTable tempOldCache = null;
            if (Session[tempCacheName] != null)
            {
                // The old selection is read here only when a current table exists. The else branch
                // further down reads it again, and only for a check.
                if (strOldCacheName != null)
                {
                    if (Session[strOldCacheName] != null)
                    {
                        tempOldCache = (DataTable)Session[strOldCacheName];
                    }
                }
                // Same cast rule as in the other cache methods: the Session entry must be a
                // DataTable.
                tempDTAdd = (DataTable)Session[tempCacheName];

                if (tempOldCache != null)
                {
                    if (tempOldCache.Rows.Count > 0)
                    {
                        // Old rows whose GID is already present are skipped, so merging the same
                        // old table again leaves one row per GID. For example, a current table
                        // {g1} and an old table {g1, g2} merge to {g1, g2}. The merge runs before
                        // the op is checked, so it also happens when the op is neither check nor
                        // uncheck.
                        for (int i = 0; i < tempOldCache.Rows.Count; i++)    //更新tempDTAdd
                        {
                            bool bOldEx = false;
                            for (int k = 0; k < tempDTAdd.Rows.Count; k++)
                            {
                                if (tempDTAdd.Rows[k]["GID"].ToString().Trim().Equals(tempOldCache.Rows[i]["GID"].ToString().Trim()))
                                {
                                    bOldEx = true;
                                    break;
                                }
                            }
                            if (bOldEx)
                            {
                                continue;
                            }
                            // The new row is created from the current table's schema, so the old
                            // table must have the same ten column names. Otherwise the lookups by
                            // name on the old row throw.
                            DataRow dr1 = tempDTAdd.NewRow();

                            dr1["GID"] = tempOldCache.Rows[i]["GID"].ToString();
                            dr1["FEENAME"] = tempOldCache.Rows[i]["FEENAME"].ToString();
                            dr1["CLIENT"] = tempOldCache.Rows[i]["CLIENT"].ToString();
                            dr1["CUSTOMERNAME"] = tempOldCache.Rows[i]["CUSTOMERNAME"].ToString();
                            dr1["UNIT"] = tempOldCache.Rows[i]["UNIT"].ToString();
                            dr1["UNITPRICE"] = tempOldCache.Rows[i]["UNITPRICE"].ToString();
                            dr1["CURRENCY"] = tempOldCache.Rows[i]["CURRENCY"].ToString();
                            dr1["EXCHANGERATE"] = tempOldCache.Rows[i]["EXCHANGERATE"].ToString();
                            dr1["REMARK"] = tempOldCache.Rows[i]["REMARK"].ToString();
                            dr1["FEETYPE"] = tempOldCache.Rows[i]["FEETYPE"].ToString();

                            tempDTAdd.Rows.Add(dr1);
                        }
                    }
                }
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    // The TEMPLATEID filter returns every detail row of the template, newest first
                    // by CREATETIME. Each row missing from the table is appended in that order.
                    string strSql = string.Format(" SELECT A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY, "
                                          + " A.EXCHANGERATE,A.REMARK,A.FEETYPE FROM code_fee_templatedetail as A WHERE A.TEMPLATEID = '{0}' ORDER BY A.CREATETIME DESC", EscapeSql(tempTemplateID));
                    DataTable tmpDTFee = new DataTable();
                    FeeDA daFee = new FeeDA();
                    tmpDTFee = daFee.GetExcuteSql(strSql).Tables[0];

                    if (tmpDTFee.Rows.Count > 0)
                    {
                        int index1 = 0, i1 = 0;
                        for (index1 = 0; index1 < tmpDTFee.Rows.Count; index1++)    //更新tempDTAdd
                        {
                            int iEx = 0;
                            int j1 = 0;
                            for (; j1 < tempDTAdd.Rows.Count; j1++)
                            {
                                // Unlike CacheFee, this check compares trimmed GIDs on both sides,
                                // and it compares against each fetched row in turn.
                                if (tempDTAdd.Rows[j1]["GID"].ToString().Trim().Equals(tmpDTFee.Rows[index1]["GID"].ToString().Trim()))
                                {
                                    iEx++;
                                    break;
                                }
                            }
                            if (iEx == 0)
                            {
                                DataRow dr1 = tempDTAdd.NewRow();

                                dr1["GID"] = tmpDTFee.Rows[index1]["GID"].ToString();
                                dr1["FEENAME"] = tmpDTFee.Rows[index1]["FEENAME"].ToString();
                                dr1["CLIENT"] = tmpDTFee.Rows[index1]["CLIENT"].ToString();
                                dr1["CUSTOMERNAME"] = tmpDTFee.Rows[index1]["CUSTOMERNAME"].ToString();
                                dr1["UNIT"] = tmpDTFee.Rows[index1]["UNIT"].ToString();
                                dr1["UNITPRICE"] = tmpDTFee.Rows[index1]["UNITPRICE"].ToString();
                                dr1["CURRENCY"] = tmpDTFee.Rows[index1]["CURRENCY"].ToString();
                                dr1["EXCHANGERATE"] = tmpDTFee.Rows[index1]["EXCHANGERATE"].ToString();
                                dr1["REMARK"] = tmpDTFee.Rows[index1]["REMARK"].ToString();
                                dr1["FEETYPE"] = tmpDTFee.Rows[index1]["FEETYPE"].ToString();

                                tempDTAdd.Rows.Add(dr1);
                            }
                        }
                        // Written back only when the template has at least one detail row. A
                        // template with no details still returns 1.
                        Session[tempCacheName] = tempDTAdd;
                    }
                    iReturn = 1;

                }
                else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
                {

                    // An uncheck reads the template's detail rows again and, for each of their
                    // GIDs, removes the first matching cached row. Rows from other templates and
                    // rows merged from the old table stay. For example, a cache {a1, a2, b1} loses
                    // template A's details a1 and a2 and keeps {b1}.
                    string strSql = string.Format(" SELECT A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY, "
                                          + " A.EXCHANGERATE,A.REMARK,A.FEETYPE FROM code_fee_templatedetail as A WHERE A.TEMPLATEID = '{0}' ORDER BY A.CREATETIME DESC", EscapeSql(tempTemplateID));
                    DataTable tmpDTFee = new DataTable();
                    FeeDA daFee = new FeeDA();
                    tmpDTFee = daFee.GetExcuteSql(strSql).Tables[0];

                    if (tmpDTFee.Rows.Count > 0)
                    {
                        int index1 = 0, i1 = 0;
                        for (index1 = 0; index1 < tmpDTFee.Rows.Count; index1++)    //更新tempDTAdd
                        {
                            // The inner index is reset for every fetched row because it is
                            // declared outside the loop. Without the reset, only the first fetched
                            // GID would be searched.
                            i1 = 0;
                            for (; i1 < tempDTAdd.Rows.Count; i1++)
                            {
                                if (tempDTAdd.Rows[i1]["GID"].ToString().Trim().Equals(tmpDTFee.Rows[index1]["GID"].ToString().Trim()))
                                {
                                    tempDTAdd.Rows.Remove(tempDTAdd.Rows[i1]);
                                    break;
                                }
                            }
                        }
                        // The table is written back even when it becomes empty, so the key stays
                        // in Session with zero rows and ImportTemplateFee reports -2 rather than
                        // -1.
                        Session[tempCacheName] = tempDTAdd;
                    }
                    iReturn = 1;

                }
            }
            else
            {
                // Only a check can create the table. An uncheck with no current table falls
                // through and returns 0.
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    string strSql = string.Format(" SELECT A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY, "
                                          + "A.EXCHANGERATE,A.REMARK,A.FEETYPE FROM code_fee_templatedetail as A WHERE A.TEMPLATEID = '{0}' ORDER BY A.CREATETIME DESC", EscapeSql(tempTemplateID));
                    DataTable tmpDTFee = new DataTable();
                    FeeDA daFee = new FeeDA();
                    tmpDTFee = daFee.GetExcuteSql(strSql).Tables[0];

                    // The old selection name comes from the oldcache field, and it is used only
                    // when that Session entry exists.
                    if (strOldCacheName != null)
                    {
                        if (Session[strOldCacheName] != null)
                        {
                            tempOldCache = (DataTable)Session[strOldCacheName];
                        }
                    }
                    if (tempOldCache != null)
                    {
                        if (tempOldCache.Rows.Count > 0)
                        {
                            // Old rows are appended to the fetched table without the GID test used
                            // in the other branch, so a detail row held both by the template and
                            // by the old table appears twice.
                            for (int i = 0; i < tempOldCache.Rows.Count; i++)    //更新tempDTAdd
                            { 
                                // The new row follows the fetched table's schema, which has the
                                // same ten columns that the old table is read by.
                                DataRow dr1 = tmpDTFee.NewRow();

                                dr1["GID"] = tempOldCache.Rows[i]["GID"].ToString();
                                dr1["FEENAME"] = tempOldCache.Rows[i]["FEENAME"].ToString();
                                dr1["CLIENT"] = tempOldCache.Rows[i]["CLIENT"].ToString();
                                dr1["CUSTOMERNAME"] = tempOldCache.Rows[i]["CUSTOMERNAME"].ToString();
                                dr1["UNIT"] = tempOldCache.Rows[i]["UNIT"].ToString();
                                dr1["UNITPRICE"] = tempOldCache.Rows[i]["UNITPRICE"].ToString();
                                dr1["CURRENCY"] = tempOldCache.Rows[i]["CURRENCY"].ToString();
                                dr1["EXCHANGERATE"] = tempOldCache.Rows[i]["EXCHANGERATE"].ToString();
                                dr1["REMARK"] = tempOldCache.Rows[i]["REMARK"].ToString();
                                dr1["FEETYPE"] = tempOldCache.Rows[i]["FEETYPE"].ToString();

                                tmpDTFee.Rows.Add(dr1);
                            }
                        }
                    }
                    // The fetched result becomes the new selection table, with any old rows added
                    // and possibly with no rows at all.
                    Session[tempCacheName] = tmpDTFee;
                    iReturn = 1;

                }
            }
            return iReturn;
        }

        /// <summary>
        /// 弹出费用模板明细表
        /// </summary>
        /// <param name="tempFeeTemplateID"></param>
        /// <param name="tempCacheName"></param>
        /// <returns></returns>
        private string GetPopFeeTemplateDetailList(string tempFeeTemplateID,string tempCacheName)
        {
            // Lists one template's detail rows like GetFeeTemplateDetailList. The first data value
            // of each row is "1" when its GID is in the Session table named by tempCacheName and
            // "0" otherwise, so earlier choices come back marked.
            FeeTemplateDetailDA da = new FeeTemplateDetailDA();
            DataTable dt;
            string strExt = "";
            string strAfter = "";
            string strBefore = "";
            // Every list and count method parses the search text the same way. Braces and brackets
            // are dropped, EscapeSql doubles the quotes, and the text is split at each comma
            // followed by a key and a colon with no comma between them. For example,
            // {"cus":"ab","no":"X1"} becomes "cus":"ab" and "no":"X1".
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strTemp = strSearch;
                    strTemp = strTemp.Replace("{", "");
                    strTemp = strTemp.Replace("}", "");
                    strTemp = strTemp.Replace("[", "");
                    strTemp = strTemp.Replace("]", "");
                    strTemp = EscapeSql(strTemp);
                    string[] arrSearchCondition = System.Text.RegularExpressions.Regex.Split(strTemp, ",(?=[^,:]*:)");
                    for (int i = 0; i < arrSearchCondition.Length; i++)
                    {
                        string strSearchTemp = arrSearchCondition[i];
                        // Split(':') keeps only the text between the first and second colon as the
                        // value. A segment with no colon throws IndexOutOfRangeException on the
                        // second index.
                        string[] arrSearchConditionTemp = strSearchTemp.Split(':');

                        // Empty values and unknown keys add nothing. btime and etime compare the
                        // yyyy-mm-dd text of APPLYTIME that style 120 truncated to ten characters
                        // gives. cus and no match substrings through LIKE with % on both sides.
                        if (!arrSearchConditionTemp[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (arrSearchConditionTemp[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strExt += string.Format(" AND convert(char(10),A.APPLYTIME,120) >= '{0}' ", arrSearchConditionTemp[1].Replace("\"", ""));
                                    break;

                                case "etime":
                                    strExt += string.Format(" AND convert(char(10),A.APPLYTIME,120) <= '{0}' ", arrSearchConditionTemp[1].Replace("\"", ""));

                                    break;

                                case "cus":
                                    strExt += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", arrSearchConditionTemp[1].Replace("\"", ""));

                                    break;

                                case "no":
                                    strExt += string.Format(" AND A.BILLNO LIKE '%{0}%'", arrSearchConditionTemp[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                }
            }

            string strSql = "";
            // Paging applies only when both values are above zero. Page 1 uses a plain TOP. Later
            // pages skip earlier rows by excluding the GIDs returned by a TOP subquery that uses
            // the same ordering.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                   
                    // In this format string, {0} receives "top N", where N is the page size.
                    strSql = string.Format(" SELECT {0} A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY,A.EXCHANGERATE,A.REMARK " 
                        + " FROM code_fee_templatedetail as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID " 
                        + " WHERE TEMPLATEID = '" + EscapeSql(tempFeeTemplateID) + "' " + strExt + " ORDER BY A.CREATETIME DESC ", "top " + iShowPage.ToString());
                }
                else
                {
                    // For example, a page size of 10 on page 4 gives strBefore "top 30" and
                    // strAfter "top 10", which returns rows 31 to 40. Placeholder {0} receives
                    // strAfter and {1} receives strBefore.
                    strBefore = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strAfter = "top " + iShowPage.ToString();
                    strSql = string.Format(" SELECT {0} A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY,A.EXCHANGERATE,A.REMARK "
                        + " FROM code_fee_templatedetail as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID "
                        + " WHERE TEMPLATEID = '" + EscapeSql(tempFeeTemplateID) + "' AND A.GID NOT IN " 
                        + " (SELECT {1} GID FROM code_fee_templatedetail as A WHERE TEMPLATEID = '" + EscapeSql(tempFeeTemplateID) + "' " + strExt + " ORDER BY CREATETIME DESC ) " 
                        + strExt + " ORDER BY A.CREATETIME DESC ", strAfter, strBefore);
                }
            }
            else
            {
                // Without paging, every detail row of the template that matches the filters is
                // returned, newest first.
                strSql = " SELECT "
                + " A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY,A.EXCHANGERATE,A.REMARK "
                + " FROM code_fee_templatedetail as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID "
                + " WHERE TEMPLATEID = '" + EscapeSql(tempFeeTemplateID) + "' " + strExt + " ORDER BY A.CREATETIME DESC ";
            }
            // getStatusNameTable rebuilds the result and turns the CLIENT codes into labels. When
            // the query returns no rows, the rebuilt table has no columns and the loop below
            // writes rows:[].
            dt = getStatusNameTable(da.GetExcuteSql(strSql).Tables[0]);
            
            DataTable tmpDTFee = null;
            // Reading the selection is optional. When no table is stored, every row gets "0".
            if (Session[tempCacheName] != null)
            {
                tmpDTFee = (DataTable)Session[tempCacheName];
                
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            // Column 0, the GID, becomes id, and data holds the selection flag followed by columns
            // 1 onward, each passed through JsonText. The keys id, rows and data are not quoted,
            // so the reader must accept object-literal syntax.
            for(int i=0;i<dt.Rows.Count;i++)
            {
                sb.Append("{id:\"" + JsonText(dt.Rows[i][0]) + "\",");
                sb.Append("data:[");

                if (tmpDTFee != null)
                {
                    if (tmpDTFee.Rows.Count > 0 )
                    {
                        int iEx = 0;
                        int j = 0;
                        for (; j < tmpDTFee.Rows.Count; j++)
                        {
                            // The GIDs here are compared without trimming, unlike the trimmed
                            // comparisons in the cache methods.
                            if (tmpDTFee.Rows[j]["GID"].ToString() == dt.Rows[i]["GID"].ToString())
                            {
                                sb.Append("\"1\",");
                                iEx++;
                                break;
                            }
                        }
                        if (iEx == 0)
                        {
                            sb.Append("\"0\",");
                        }
                    }
                    else
                    {
                         sb.Append("\"0\",");
                    }
                }
                else
                {
                    sb.Append("\"0\",");
                }
                
                
                // Starts at column 1 because column 0 was already written as id. The last column
                // gets no trailing comma, so the array stays well formed.
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == (dt.Columns.Count - 1))
                    {
                        sb.Append("\"" + JsonText(dt.Rows[i][j]) + "\"");
                        continue;
                    }
                    sb.Append("\"" + JsonText(dt.Rows[i][j]) + "\",");
                }
                // The last row ends without a comma, and every other row ends with "]},". For
                // example, two rows give {rows:[{id:"g1",data:[...]},{id:"g2",data:[...]}]}.
                if (i == dt.Rows.Count - 1)
                {
                    sb.Append("]}");
                    continue;
                }
                sb.Append("]},");
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }


        /// <summary>
        /// 弹出费用模板主表页数
        /// </summary>
        /// <param name="tempFeeType"></param>
        /// <returns></returns>
        private int GetPopFeeTemplateListPage(int tempFeeType)
        {
            // Returns the number of templates of the given fee type that match the search, as
            // COUNT(*), not a number of pages. The filter columns carry no A. alias because this
            // query has no join.
            FeeTemplateDA da = new FeeTemplateDA();
            // tempFeeType is an int, so only digits are joined into the SQL here.
            string strSqlPage = "SELECT COUNT(*) FROM code_fee_template WHERE FEETYPE = " + tempFeeType + " ";
            string strExt = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strTemp = strSearch;
                    strTemp = strTemp.Replace("{", "");
                    strTemp = strTemp.Replace("}", "");
                    strTemp = strTemp.Replace("[", "");
                    strTemp = strTemp.Replace("]", "");
                    strTemp = EscapeSql(strTemp);
                    string[] arrSearchCondition = System.Text.RegularExpressions.Regex.Split(strTemp, ",(?=[^,:]*:)");
                    for (int i = 0; i < arrSearchCondition.Length; i++)
                    {
                        string strSearchTemp = arrSearchCondition[i];
                        string[] arrSearchConditionTemp = strSearchTemp.Split(':');

                        if (!arrSearchConditionTemp[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (arrSearchConditionTemp[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strExt += string.Format(" AND convert(char(10),APPLYTIME,120) >= '{0}' ", arrSearchConditionTemp[1].Replace("\"", ""));
                                    break;

                                case "etime":
                                    strExt += string.Format(" AND convert(char(10),APPLYTIME,120) <= '{0}' ", arrSearchConditionTemp[1].Replace("\"", ""));

                                    break;

                                case "cus":
                                    strExt += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", arrSearchConditionTemp[1].Replace("\"", ""));

                                    break;

                                case "no":
                                    strExt += string.Format(" AND BILLNO LIKE '%{0}%'", arrSearchConditionTemp[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                    // The filter is appended only when the search text is non-blank. Otherwise the
                    // count covers every template of the fee type.
                    strSqlPage += strExt;
                }
            }
            // COUNT(*) without grouping always yields exactly one row, and int.Parse reads its
            // single cell.
            int iPageMax = int.Parse(da.GetExcuteSql(strSqlPage).Tables[0].Rows[0][0].ToString());
            return iPageMax;
        }

        /// <summary>
        /// 弹出费用模板主表内容
        /// </summary>
        /// <param name="tempFeeType"></param>
        /// <returns></returns>
        private string GetPopFeeTemplateList(int tempFeeType)
        {
            // Pages templates of one fee type for the popup. Every row's flag is always "0",
            // because this list is not compared with the Session selection.
            FeeTemplateDA da = new FeeTemplateDA();
            DataTable dt;
            string strExt = "";
            string strAfter = "";
            string strBefore = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strTemp = strSearch;
                    strTemp = strTemp.Replace("{", "");
                    strTemp = strTemp.Replace("}", "");
                    strTemp = strTemp.Replace("[", "");
                    strTemp = strTemp.Replace("]", "");
                    strTemp = EscapeSql(strTemp);
                    string[] arrSearchCondition = System.Text.RegularExpressions.Regex.Split(strTemp, ",(?=[^,:]*:)");
                    for (int i = 0; i < arrSearchCondition.Length; i++)
                    {
                        string strSearchTemp = arrSearchCondition[i];
                        string[] arrSearchConditionTemp = strSearchTemp.Split(':');

                        if (!arrSearchConditionTemp[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (arrSearchConditionTemp[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strExt += string.Format(" AND convert(char(10),A.APPLYTIME,120) >= '{0}' ", arrSearchConditionTemp[1].Replace("\"", ""));
                                    break;

                                case "etime":
                                    strExt += string.Format(" AND convert(char(10),A.APPLYTIME,120) <= '{0}' ", arrSearchConditionTemp[1].Replace("\"", ""));

                                    break;

                                case "cus":
                                    strExt += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", arrSearchConditionTemp[1].Replace("\"", ""));

                                    break;

                                case "no":
                                    strExt += string.Format(" AND A.BILLNO LIKE '%{0}%'", arrSearchConditionTemp[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                }
            }

            string strSql ="";
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // Page 1 takes the newest N templates of the fee type under the search filter.
                    strSql = string.Format(" SELECT {0} A.GID,A.OPTYPE,A.FEETYPE,A.NAME,A.DESCRIPTION,B.SHOWNAME,A.CREATETIME,A.REMARK "
                        + " FROM code_fee_template as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID " 
                        + " WHERE FEETYPE = " + tempFeeType + " " + strExt + " ORDER BY A.CREATETIME DESC ", "top " + iShowPage.ToString());
                }
                else
                {
                    strBefore = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strAfter = "top " + iShowPage.ToString();
                    // strExt is applied both inside the NOT IN subquery and after it, so the
                    // skipped rows and the returned page are filtered the same way.
                    strSql = string.Format(" SELECT {0} A.GID,A.OPTYPE,A.FEETYPE,A.NAME,A.DESCRIPTION,B.SHOWNAME,A.CREATETIME,A.REMARK "
                        + " FROM code_fee_template as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID "
                        + " WHERE FEETYPE = " + tempFeeType + " and A.GID NOT IN " 
                        + " (SELECT {1} GID FROM code_fee_template as A WHERE FEETYPE = " + tempFeeType + " " + strExt + " ORDER BY CREATETIME DESC ) " 
                        + strExt + " ORDER BY A.CREATETIME DESC ", strAfter, strBefore);

                }
            }
            else
            { 
                // Without both paging values, the WHERE 1<0 condition matches nothing. This popup
                // list therefore returns rows:[] unless the client sends cur_page and show_page,
                // and the search filter is not applied in this case.
                strSql = "SELECT "
            + " A.GID,A.OPTYPE,A.FEETYPE,A.NAME,A.DESCRIPTION,B.SHOWNAME,A.CREATETIME,A.REMARK "
            + " FROM code_fee_template as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID "
            + " WHERE 1<0";
            }
            // For this column list, getStatusNameTable turns both OPTYPE and FEETYPE into labels.
            // A null or non-numeric code in either column makes int.Parse throw.
            dt = getStatusNameTable(da.GetExcuteSql(strSql).Tables[0]);
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("{id:\"" + JsonText(dt.Rows[i][0]) + "\",");
                sb.Append("data:[");
                // Template rows always start unselected. Selection state is tracked only for
                // detail rows.
                sb.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == (dt.Columns.Count - 1))
                    {
                        sb.Append("\"" + JsonText(dt.Rows[i][j]) + "\"");
                        continue;
                    }
                    sb.Append("\"" + JsonText(dt.Rows[i][j]) + "\",");
                }
                if (i == dt.Rows.Count - 1)
                {
                    sb.Append("]}");
                    continue;
                }
                sb.Append("]},");
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }


        /// <summary>
        /// 根据GID删除一条费用模板详情记录
        /// </summary>
        /// <param name="tempFeeTemplateDetailID"></param>
        /// <returns></returns>
        private int DeleteFeeTemplateDetailByGID(string tempFeeTemplateDetailID)
        {
            // Passes the id straight to FeeTemplateDetailDA.Delete and returns its integer result
            // unchanged.
            int iReturn = 0;
            FeeTemplateDetailDA da = new FeeTemplateDetailDA();
            iReturn = da.Delete(tempFeeTemplateDetailID);
            return iReturn;
        }

        /// <summary>
        /// 根据GID删除一条费用模板记录
        /// </summary>
        /// <param name="tempFeeTemplateID"></param>
        /// <returns></returns>
        private int DeleteFeeTemplateByGID(string tempFeeTemplateID)
        {
            // Passes the template id to FeeTemplateDA.Delete and returns its integer result
            // unchanged.
            int iReturn=0;
            FeeTemplateDA da = new FeeTemplateDA();
            iReturn = da.Delete(tempFeeTemplateID);
            return iReturn;
        }

        /// <summary>
        /// 获取费用模板主表页数
        /// </summary>
        /// <returns></returns>
        private int GetFeeTemplateListPage()
        {
            FeeTemplateDA da = new FeeTemplateDA();
            // The always-true 1 > 0 gives the query a WHERE clause, so each filter can begin with
            // AND.
            string strSqlPage = "SELECT COUNT(*) FROM code_fee_template WHERE 1 > 0 ";
            string strExt = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strTemp = strSearch;
                    strTemp = strTemp.Replace("{", "");
                    strTemp = strTemp.Replace("}", "");
                    strTemp = strTemp.Replace("[", "");
                    strTemp = strTemp.Replace("]", "");
                    strTemp = EscapeSql(strTemp);
                    string[] arrSearchCondition = System.Text.RegularExpressions.Regex.Split(strTemp, ",(?=[^,:]*:)");
                    for (int i = 0; i < arrSearchCondition.Length; i++)
                    {
                        string strSearchTemp = arrSearchCondition[i];
                        string[] arrSearchConditionTemp = strSearchTemp.Split(':');

                        if (!arrSearchConditionTemp[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (arrSearchConditionTemp[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strExt += string.Format(" AND convert(char(10),APPLYTIME,120) >= '{0}' ", arrSearchConditionTemp[1].Replace("\"", ""));
                                    break;

                                case "etime":
                                    strExt += string.Format(" AND convert(char(10),APPLYTIME,120) <= '{0}' ", arrSearchConditionTemp[1].Replace("\"", ""));

                                    break;

                                case "cus":
                                    strExt += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", arrSearchConditionTemp[1].Replace("\"", ""));

                                    break;

                                case "no":
                                    strExt += string.Format(" AND BILLNO LIKE '%{0}%'", arrSearchConditionTemp[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                    strSqlPage += strExt;
                }
            }
            // This matches the filter of GetFeeTemplateList, so the count equals the number of
            // rows that list returns without paging.
            int iPageMax = int.Parse(da.GetExcuteSql(strSqlPage).Tables[0].Rows[0][0].ToString());
            return iPageMax;
        }

        /// <summary>
        /// 获取费用模板明细表页数
        /// </summary>
        /// <param name="tempFeeTemplateID"></param>
        /// <returns></returns>
        private int GetFeeTemplateDetailListPage(string tempFeeTemplateID)
        {
            // Counts one template's detail rows under the same search filter that the detail list
            // uses.
            FeeTemplateDetailDA da = new FeeTemplateDetailDA();
            // The template id is quoted and escaped the same way as in the detail list queries.
            string strSqlPage = "SELECT COUNT(*) FROM code_fee_templatedetail WHERE TEMPLATEID = '" + EscapeSql(tempFeeTemplateID) + "' ";
            string strExt = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strTemp = strSearch;
                    strTemp = strTemp.Replace("{", "");
                    strTemp = strTemp.Replace("}", "");
                    strTemp = strTemp.Replace("[", "");
                    strTemp = strTemp.Replace("]", "");
                    strTemp = EscapeSql(strTemp);
                    string[] arrSearchCondition = System.Text.RegularExpressions.Regex.Split(strTemp, ",(?=[^,:]*:)");
                    for (int i = 0; i < arrSearchCondition.Length; i++)
                    {
                        string strSearchTemp = arrSearchCondition[i];
                        string[] arrSearchConditionTemp = strSearchTemp.Split(':');

                        if (!arrSearchConditionTemp[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (arrSearchConditionTemp[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strExt += string.Format(" AND convert(char(10),APPLYTIME,120) >= '{0}' ", arrSearchConditionTemp[1].Replace("\"", ""));
                                    break;

                                case "etime":
                                    strExt += string.Format(" AND convert(char(10),APPLYTIME,120) <= '{0}' ", arrSearchConditionTemp[1].Replace("\"", ""));

                                    break;

                                case "cus":
                                    strExt += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", arrSearchConditionTemp[1].Replace("\"", ""));

                                    break;

                                case "no":
                                    strExt += string.Format(" AND BILLNO LIKE '%{0}%'", arrSearchConditionTemp[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                    strSqlPage += strExt;
                }
            }
            int iPageMax = int.Parse(da.GetExcuteSql(strSqlPage).Tables[0].Rows[0][0].ToString());
            return iPageMax;
        }

        /// <summary>
        /// 获取费用模板主表
        /// </summary>
        /// <returns></returns>
        private string GetFeeTemplateList()
        {
            // Lists all templates, one page at a time when both paging values are above zero and
            // in full otherwise, with every row flagged "0".
            FeeTemplateDA da = new FeeTemplateDA();
            DataTable dt;
            string strExt = "";
            string strAfter = "";
            string strBefore = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strTemp = strSearch;
                    strTemp = strTemp.Replace("{", "");
                    strTemp = strTemp.Replace("}", "");
                    strTemp = strTemp.Replace("[", "");
                    strTemp = strTemp.Replace("]", "");
                    strTemp = EscapeSql(strTemp);
                    string[] arrSearchCondition = System.Text.RegularExpressions.Regex.Split(strTemp, ",(?=[^,:]*:)");
                    for (int i = 0; i < arrSearchCondition.Length; i++)
                    {
                        string strSearchTemp = arrSearchCondition[i];
                        string[] arrSearchConditionTemp = strSearchTemp.Split(':');

                        if (!arrSearchConditionTemp[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (arrSearchConditionTemp[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strExt += string.Format(" AND convert(char(10),A.APPLYTIME,120) >= '{0}' ", arrSearchConditionTemp[1].Replace("\"", ""));
                                    break;

                                case "etime":
                                    strExt += string.Format(" AND convert(char(10),A.APPLYTIME,120) <= '{0}' ", arrSearchConditionTemp[1].Replace("\"", ""));

                                    break;

                                case "cus":
                                    strExt += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", arrSearchConditionTemp[1].Replace("\"", ""));

                                    break;

                                case "no":
                                    strExt += string.Format(" AND A.BILLNO LIKE '%{0}%'", arrSearchConditionTemp[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                }
            }

            string strSql = "";
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // The join with [user] adds B.SHOWNAME, the sixth column of the output. A
                    // template whose CREATEUSER has no matching user row is left out.
                    strSql = string.Format(" SELECT {0} A.GID,A.OPTYPE,A.FEETYPE,A.NAME,A.DESCRIPTION,B.SHOWNAME,A.CREATETIME,A.REMARK "
                        + " FROM code_fee_template as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID "
                        + " WHERE 1 > 0 " + strExt + " ORDER BY A.CREATETIME DESC ", "top " + iShowPage.ToString());
                }
                else
                {
                    strBefore = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strAfter = "top " + iShowPage.ToString();
                    // The outer WHERE starts directly with NOT IN. strExt follows the subquery's
                    // closing parenthesis as well as appearing inside it, so the filter limits
                    // both the skipped rows and the returned page.
                    strSql = string.Format(" SELECT {0} A.GID,A.OPTYPE,A.FEETYPE,A.NAME,A.DESCRIPTION,B.SHOWNAME,A.CREATETIME,A.REMARK "
                        + " FROM code_fee_template as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID "
                        + " WHERE A.GID NOT IN " 
                        + " (SELECT {1} GID FROM code_fee_template as A WHERE 1>0 " + strExt + " ORDER BY CREATETIME DESC ) " + strExt
                        + " ORDER BY A.CREATETIME DESC ", strAfter, strBefore);
                }
            }
            else
            {
                // Without paging, every template that matches the filters is returned, newest
                // first.
                strSql = " SELECT"
                + " A.GID,A.OPTYPE,A.FEETYPE,A.NAME,A.DESCRIPTION,B.SHOWNAME,A.CREATETIME,A.REMARK " 
                + " FROM code_fee_template as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID " 
                + " WHERE 1>0 " + strExt + " ORDER BY A.CREATETIME DESC ";
            
            }
            // OPTYPE and FEETYPE arrive here as labels, and the other columns keep their database
            // values.
            dt = getStatusNameTable(da.GetExcuteSql(strSql).Tables[0]);
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for(int i=0;i<dt.Rows.Count;i++)
            {
                // The data array holds the flag and then OPTYPE, FEETYPE, NAME, DESCRIPTION,
                // SHOWNAME, CREATETIME and REMARK, in query order.
                sb.Append("{id:\"" + JsonText(dt.Rows[i][0]) + "\",");
                sb.Append("data:[");
                sb.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == (dt.Columns.Count - 1))
                    {
                        sb.Append("\"" + JsonText(dt.Rows[i][j]) + "\"");
                        continue;
                    }
                    sb.Append("\"" + JsonText(dt.Rows[i][j]) + "\",");
                }
                if (i == dt.Rows.Count - 1)
                {
                    sb.Append("]}");
                    continue;
                }
                sb.Append("]},");
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }


        /// <summary>
        /// 获取费用模板详细
        /// </summary>
        /// <param name="tempFeeTemplateID"></param>
        /// <returns></returns>
        private string GetFeeTemplateDetailList(string tempFeeTemplateID)
        {
            // Lists one template's detail rows with the same search and paging rules as the other
            // lists. Its flags are always "0", unlike the popup version, which reads the Session
            // selection.
            FeeTemplateDetailDA da = new FeeTemplateDetailDA();
            DataTable dt;
           
            string strExt = "";
            string strAfter = "";
            string strBefore = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    string strTemp = strSearch;
                    strTemp = strTemp.Replace("{", "");
                    strTemp = strTemp.Replace("}", "");
                    strTemp = strTemp.Replace("[", "");
                    strTemp = strTemp.Replace("]", "");
                    strTemp = EscapeSql(strTemp);
                    string[] arrSearchCondition = System.Text.RegularExpressions.Regex.Split(strTemp, ",(?=[^,:]*:)");
                    for (int i = 0; i < arrSearchCondition.Length; i++)
                    {
                        string strSearchTemp = arrSearchCondition[i];
                        string[] arrSearchConditionTemp = strSearchTemp.Split(':');

                        if (!arrSearchConditionTemp[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (arrSearchConditionTemp[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strExt += string.Format(" AND convert(char(10),A.APPLYTIME,120) >= '{0}' ", arrSearchConditionTemp[1].Replace("\"", ""));
                                    break;

                                case "etime":
                                    strExt += string.Format(" AND convert(char(10),A.APPLYTIME,120) <= '{0}' ", arrSearchConditionTemp[1].Replace("\"", ""));

                                    break;

                                case "cus":
                                    strExt += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", arrSearchConditionTemp[1].Replace("\"", ""));

                                    break;

                                case "no":
                                    strExt += string.Format(" AND A.BILLNO LIKE '%{0}%'", arrSearchConditionTemp[1].Replace("\"", ""));
                                    break;
                            }
                        }
                    }
                }
            }

            string strSql = "";
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    strSql = string.Format(" SELECT {0} A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY,A.EXCHANGERATE,A.REMARK "
                        + " FROM code_fee_templatedetail as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID "
                        + " WHERE TEMPLATEID = '" + EscapeSql(tempFeeTemplateID) + "' " + strExt + " ORDER BY A.CREATETIME DESC ", "top " + iShowPage.ToString());
                }
                else
                {
                    strBefore = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strAfter = "top " + iShowPage.ToString();
                    // For example, page 2 with 15 rows per page excludes the GIDs of the first 15
                    // detail rows of the template and returns the next 15.
                    strSql = string.Format(" SELECT {0} A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY,A.EXCHANGERATE,A.REMARK "
                        + " FROM code_fee_templatedetail as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID "
                        + " WHERE TEMPLATEID = '" + EscapeSql(tempFeeTemplateID) + "' AND A.GID NOT IN "
                        + " (SELECT {1} GID FROM code_fee_templatedetail as A WHERE TEMPLATEID = '" + EscapeSql(tempFeeTemplateID) + "' " + strExt + " ORDER BY CREATETIME DESC ) "
                        + strExt + " ORDER BY A.CREATETIME DESC ", strAfter, strBefore);
                }
            }
            else
            {
                // Without paging, the query returns every matching detail row of the template.
                strSql = " SELECT  "
                + " A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY,A.EXCHANGERATE,A.REMARK "
                + " FROM code_fee_templatedetail as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID "
                + " WHERE TEMPLATEID = '" + EscapeSql(tempFeeTemplateID) + "' " + strExt + " ORDER BY A.CREATETIME DESC ";
            }
            // Only CLIENT is converted here. A CLIENT code outside 1 to 11 becomes an empty label.
            dt = getStatusNameTable( da.GetExcuteSql(strSql).Tables[0]);
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("{id:\"" + JsonText(dt.Rows[i][0]) + "\",");
                sb.Append("data:[");
                sb.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == (dt.Columns.Count - 1))
                    {
                        sb.Append("\"" + JsonText(dt.Rows[i][j]) + "\"");
                        continue;
                    }
                    sb.Append("\"" + JsonText(dt.Rows[i][j]) + "\",");
                }
                if (i == dt.Rows.Count - 1)
                {
                    sb.Append("]}");
                    continue;
                }
                sb.Append("]},");
            }
            sb.Append("]");
            sb.Append("}");
            return sb.ToString();
        }


        /// <summary>
        /// 转换状态
        /// </summary>
        /// <param name="tempTable">原表</param>
        /// <returns>转换后表</returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            // Copies the input row by row into a new table. OPTYPE, FEETYPE and CLIENT become
            // string columns that hold labels, and all other columns keep their type and value.
            // Column order does not change, which keeps the GID first for the serializers.
            DataTable tempT = tempTable;
            DataTable tempDT = new DataTable();
            int flag = 0;
            for (int i = 0; i < tempT.Rows.Count; i++)
            {
                // Columns are created only while processing the first row, guarded by flag. An
                // input with zero rows therefore gives back a table with zero columns.
                if (flag == 0)
                {
                    for (int j = 0; j < tempT.Columns.Count; j++)
                    {
                        if (tempT.Columns[j].ColumnName.Equals("OPTYPE"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = tempT.Columns[j].ColumnName;
                            // The converted columns are declared as strings because they receive
                            // label text in place of numeric codes.
                            dc.DataType = System.Type.GetType("System.String");
                            tempDT.Columns.Add(dc);
                            continue;

                        }
                        else if (tempT.Columns[j].ColumnName.Equals("FEETYPE"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = tempT.Columns[j].ColumnName;
                            dc.DataType = System.Type.GetType("System.String");
                            tempDT.Columns.Add(dc);
                            continue;

                        }
                        else if (tempT.Columns[j].ColumnName.Equals("CLIENT"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = tempT.Columns[j].ColumnName;
                            dc.DataType = System.Type.GetType("System.String");
                            tempDT.Columns.Add(dc);
                            continue;

                        }
                        else
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = tempT.Columns[j].ColumnName;
                            // All other columns keep their source type, so their values can be
                            // copied without conversion.
                            dc.DataType = tempT.Columns[j].DataType;
                            tempDT.Columns.Add(dc);
                        }
                    }
                    flag = 1;
                }

                DataRow drNew = tempDT.NewRow();
                for (int j = 0; j < tempT.Columns.Count; j++)
                {
                    if (tempT.Columns[j].ColumnName.Equals("OPTYPE"))
                    {
                        // OPTYPE codes 1 to 4 map to fixed labels. Any other number gets an empty
                        // label, because strStatusName starts empty and the switch has no default.
                        // A null or non-numeric value makes int.Parse throw.
                        int iStatus = int.Parse(tempT.Rows[i][j].ToString());
                        string strStatusName = "";
                        switch (iStatus)
                        {
                            case 1: strStatusName = "海运出口"; break;                             
                            case 2: strStatusName = "海运进口"; break;
                            case 3: strStatusName = "CRM报价单费用"; break;
                            case 4: strStatusName = "报关业务"; break;
                        }
                        drNew[tempT.Columns[j].ColumnName] = strStatusName;
                    }
                    else if (tempT.Columns[j].ColumnName.Equals("FEETYPE"))
                    {
                        // FEETYPE uses the same 1 and 2 codes as the type parameter. Any other
                        // number gets an empty label.
                        int iStatus = int.Parse(tempT.Rows[i][j].ToString());
                        string strStatusName = "";
                        switch (iStatus)
                        {
                            case 1: strStatusName = "收费"; break;
                            case 2: strStatusName = "付费"; break;
                        }
                        drNew[tempT.Columns[j].ColumnName] = strStatusName;
                    }
                    else if (tempT.Columns[j].ColumnName.Equals("CLIENT"))
                    {
                        // CLIENT codes 1 to 11 map to fixed labels, and the explicit default gives
                        // an empty label for any other number.
                        int iStatus = int.Parse(tempT.Rows[i][j].ToString());
                        string strStatusName = "";
                        switch (iStatus)
                        {
                            case 1: strStatusName = "船公司"; break;
                            case 2: strStatusName = "订舱代理"; break;
                            case 3: strStatusName = "场站"; break;
                            case 4: strStatusName = "车队"; break;
                            case 5: strStatusName = "委托单位"; break;
                            case 6: strStatusName = "报关行"; break;
                            case 7: strStatusName = "代理"; break;
                            case 8: strStatusName = "航空公司"; break;
                            case 9: strStatusName = "发货人"; break;
                            case 10: strStatusName = "收货人"; break;
                            case 11: strStatusName = "通知人"; break;
                            default: strStatusName = ""; break;
                        }
                        drNew[tempT.Columns[j].ColumnName] = strStatusName;
                    }
                    else
                    {
                        // Other values, DBNull included, are copied unchanged into the matching
                        // column.
                        drNew[tempT.Columns[j].ColumnName] = tempT.Rows[i][j];
                    }
                }
                tempDT.Rows.Add(drNew);
            }
            return tempDT;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal, for
            // example ab'c becomes ab''c. Null stays null. No other character is touched, so % and
            // _ in search values still act as LIKE wildcards.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 将字段值编码为JSON字符串内容
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string JsonText(object value)
        {
            // Converts the value to text, with null becoming an empty string, and escapes quotes,
            // backslashes and control characters through HttpUtility.JavaScriptStringEncode. No
            // surrounding quotes are added, so the callers add them.
            return HttpUtility.JavaScriptStringEncode(value == null ? "" : value.ToString());
        }

    }
}
