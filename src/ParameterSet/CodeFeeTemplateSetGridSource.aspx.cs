/*
 * Answers the AJAX calls of a fee template grid page. Page_Load reads the logged-in user from
 * Session and the request parameters from the query string, builds a visibility SQL fragment, then
 * dispatches on the lowercased "handle" value to one method whose return value is written straight
 * into the response. The list methods page SQL Server queries with a TOP / NOT IN pattern and
 * hand-build a "{rows:[{id:..,data:[..]}]}" object-literal string whose first data cell is a
 * checkbox flag. Column order and headers come from a per-user XML setting that GetSettingXml
 * reads by position and GetUserSettingXml writes back in the same order. The check, popup and
 * import handlers share a DataTable of picked fee rows across requests through Session, under a
 * cache name the client supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Xml;
using System.Text;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Text.RegularExpressions;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.ParameterSet
{
    /// <summary>
    /// Code-behind whose Page_Load never renders markup for these handles: each request runs at
    /// most one handler, because strHandle holds a single value, and that handler's text is the
    /// whole response body.
    /// </summary>
    public class CodeFeeTemplateSetGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Trimmed Session["USERID"]. It keys every user-setting lookup and the person-range
        /// fragment. Page_Load transfers away before anything else runs when it is absent.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Setting type passed together with strUserID to GetUserSettingByUserIDType. The rename,
        /// setting and list paths all read the same setting row through it.
        /// </summary>
        private string strType = "51";

        /// <summary>
        /// 1-based page number ("cur_page") used with iShowPage. It stays 0 when the parameter is
        /// absent, which sends every paged query down its empty "1&lt;0" branch.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page ("show_page"). In the list handles, 0 or below makes the query return no
        /// rows. For page N it skips size*(N-1) rows.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Already trimmed and lowercased in Page_Load, so the plain == comparisons in the dispatch
        /// match case-insensitively.
        /// </summary>
        private string strHandle;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        private string strOldHeader;
        private string strNewHeader;
        /// <summary>
        /// Template GID from "id". GetFeeTemplateDetailList, GetPopFeeTemplateDetailList and
        /// CacheTemplate double its single quotes before putting it inside a quoted SQL literal.
        /// </summary>
        private string strFeeTemplateGID;
        private string strFeeTemplateDetailID;
        /// <summary>
        /// FEETYPE filter from "type". It defaults to 0 so that the popup handlers, which require 1
        /// or more, write nothing when it is missing.
        /// </summary>
        private int iFeeType;
        /// <summary>
        /// Session key under which the picked fee rows live between requests. The client picks it,
        /// so several popups can keep separate selections.
        /// </summary>
        private string strCacheName;
        /// <summary>
        /// "op" value. CacheTemplate and CacheFee act only on "check" or "uncheck", compared
        /// trimmed and case-insensitively, and return 0 for anything else.
        /// </summary>
        private string strCheckType;
        /// <summary>
        /// Optional second Session key whose rows CacheTemplate merges into the target cache before
        /// applying the check or uncheck.
        /// </summary>
        private string strOldCacheName;

        public string strgids = "";

        /// <summary>
        /// SQL fragment appended after each "WHERE 1=1" in the main grid count and list queries. It
        /// is either empty or starts with " and", so it can be concatenated directly.
        /// </summary>
        public string strRange = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // No user in Session means no handler runs. Server.Transfer ends the current response
            // once it has executed the error page, and the return keeps the remaining code from
            // being reached.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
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
            // Company ID is optional here, but range code "1" calls Trim on it, so that path needs
            // COMPANYID in Session.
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
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            // int.Parse throws FormatException on empty or non-numeric text, so a malformed
            // "cur_page" fails the whole request rather than defaulting.
            if (Request.QueryString["cur_page"] != null)
            {
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            if (Request.QueryString["id"] != null)
            {
                strFeeTemplateGID = Request.QueryString["id"].ToString();
            }

            if (Request.QueryString["detailid"] != null)
            {
                strFeeTemplateDetailID = Request.QueryString["detailid"].ToString();
            }

            if (Request.QueryString["type"] != null)
            {
                // Same int.Parse rule as the paging values: a non-numeric "type" fails the
                // request.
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

            if (Request.QueryString["op"] != null)
            {
                strCheckType = Request.QueryString["op"].ToString();
            }

            if (Request.QueryString["oldcache"] != null)
            {
                strOldCacheName = Request.QueryString["oldcache"].ToString();
            }


            string strmodname = "modCodeFeeTemplateSet";
            RangeDA mRangeDA = new RangeDA();
            // GetVISIBLERANGE returns a code string for this module. It is replaced below by the
            // SQL fragment that limits which templates the grid count and list may see.
            strRange = mRangeDA.GetVISIBLERANGE(strUserID.Trim(), strmodname);

            // Code "0" means no extra restriction, so the queries see every row that passes
            // hid_sel.
            if (strRange.Trim().Equals("0"))
            {

                strRange = "";

            }
            else if (strRange.Trim().Equals("1"))
            {

                // Codes "1" to "3" each ask RangeDA for a fragment built from company, department
                // or user values. The fragment is appended verbatim after the other conditions.
                strRange = mRangeDA.GetCodeFeeTemplateSetCompany(strCompanyID.Trim());

            }
            else if (strRange.Trim().Equals("2"))
            {

                strRange = mRangeDA.GetCodeFeeTemplateSetDEPT(strCompanyID, strUserID, strDeptName);

            }
            else if (strRange.Trim().Equals("3"))
            {

                strRange = mRangeDA.GetCodeFeeTemplateSetPerson(strCompanyID, strUserID);
            }
            else if (strRange.Trim().Equals("4"))
            {

                // "1<0" is never true, so for code "4" the count is 0 and the list is empty.
                strRange = " and 1<0";

            }
            else
            {
                // Any other code, including a missing or unexpected value, also falls back to the
                // always-false condition.
                strRange = " and 1<0";
            }




            // Starts as an empty string so that the later ViewState["hid_sel"].ToString() calls
            // never see null when no filter is sent. ViewState serves here as per-request storage
            // shared by the query builders.
            this.ViewState["hid_sel"] = "";
            if (Request.QueryString["hid_sel"] != null
               && Request.QueryString["hid_sel"].ToString().Trim() != "")
            {
                System.Text.UnicodeEncoding decode = new System.Text.UnicodeEncoding();
                //查询条件：and 之后的条件经 SqlCondition 检查，整体作为一项
                this.ViewState["hid_sel"] = SqlCondition.CheckedAnd(decode.GetString(decode.GetBytes(Regex.Unescape(Request.QueryString["hid_sel"].ToString().Trim()))));


            }

            string strflag = "";


            // The handle checks are separate ifs rather than else-ifs. They are exclusive only
            // because strHandle holds one value; a request with no handle produces an empty
            // response.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strflag = "-2";
                    }
                }

                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    //载入Grid配置数据
                    this.Response.Write(GetUserSettingJson());
                }

                // Writes the filtered template total as bare integer text, which the client uses
                // together with the "list" rows to size its pager.
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    //合计
                    this.Response.Write(GetPageInfo().ToString());
                }

                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    this.Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }

                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers must be present. Otherwise the response is "-1", which is
                    // distinct from UpdateColumnHeader's own "-3" for a missing setting.
                    if (Request.QueryString["old_header"] != null
                        && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding decode = new System.Text.UnicodeEncoding();
                        strOldHeader = decode.GetString(decode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = decode.GetString(decode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        this.Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        this.Response.Write("-1");
                    }
                }

                // Each handler below writes nothing when its required parameter is missing, so the
                // client gets an empty body rather than an error code.
                if (strHandle == "detaillist")
                {
                    if (strFeeTemplateGID != null)
                    {
                        this.Response.Write(GetFeeTemplateDetailList(strFeeTemplateGID));
                    }
                }

                if (strHandle == "deletedetail")
                {
                    if (strFeeTemplateDetailID != null)
                    {
                        this.Response.Write(DeleteFeeTemplateDetailByGID(strFeeTemplateDetailID).ToString());
                    }
                }

                if (strHandle == "poptemplate")
                {
                    // The popup list and its count share the FEETYPE filter and hid_sel, so the
                    // "poptemplatepage" total matches the rows that "poptemplate" pages through.
                    if (iFeeType >= 1)
                    {
                        this.Response.Write(GetPopFeeTemplateList(iFeeType));
                    }
                }

                if (strHandle == "poptemplatepage")
                {
                    if (iFeeType >= 1)
                    {
                        this.Response.Write(GetPopFeeTemplateListPage(iFeeType));
                    }
                }

                if (strHandle == "checktemplate")
                {
                    if (strFeeTemplateGID != null && strCacheName != null && strCheckType != null)
                    {
                        // Writes 1 when the cache was updated and 0 when nothing was done: an
                        // unknown op, or "uncheck" with no cache.
                        this.Response.Write(CacheTemplate(strCacheName, strFeeTemplateGID, strCheckType).ToString());
                    }
                }

                if (strHandle == "popfee")
                {
                    if (strFeeTemplateGID != null && strCacheName != null)
                    {
                        // Returns every detail row of the template, each flagged by whether its
                        // GID is already in the Session cache named by cachename.
                        this.Response.Write(GetPopFeeTemplateDetailList(strFeeTemplateGID, strCacheName));
                    }
                }

                if (strHandle == "checkfee")
                {
                    if (strFeeTemplateDetailID != null && strCacheName != null && strCheckType != null)
                    {
                        // Same 1/0 result rule as checktemplate, applied to a single detail row.
                        this.Response.Write(CacheFee(strCacheName, strFeeTemplateDetailID, strCheckType).ToString());
                    }
                }

                if (strHandle == "importfee")
                {
                    if (strCacheName != null)
                    {
                        // Writes the cache status from ImportTemplateFee: 1, -2 or -1.
                        this.Response.Write(ImportTemplateFee(strCacheName).ToString());
                    }
                }
            }
            else
            {
                strflag = "-1";
            }
        }

        /// <summary>
        /// 编辑表头
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {

            // Renames the grid column whose stored description equals the old header. It reads the
            // user's setting XML, edits the in-memory GridEntity, serializes it back and saves. It
            // returns UpdateUserSetting's result, or -3 when there is no setting row or its GID is
            // null.
            int iFlag = 0;
            UserSettingDA mUserSettingDA = new UserSettingDA();
            UserSettingEntity mUserSettingEntity = mUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity mGridEntity = null;

            if (mUserSettingEntity != null)
            {
                if (mUserSettingEntity.GID != null)
                {
                    mGridEntity = this.GetSettingXml(mUserSettingEntity.Xml);

                    // The break means only the first column with that description is renamed. If
                    // none matches, the unchanged layout is still re-serialized and saved.
                    foreach (GridColumnEntity tempGridColumnEntity in mGridEntity.Columns)
                    {
                        if (tempGridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            tempGridColumnEntity.Description = tempNewHeader;
                            break;
                        }

                    }

                    // Re-serializing through GetUserSettingXml keeps the element order that
                    // GetSettingXml later reads by position.
                    mUserSettingEntity.Xml = GetUserSettingXml(mGridEntity).OuterXml;

                    iFlag = mUserSettingDA.UpdateUserSetting(mUserSettingEntity);

                }
                else
                {
                    iFlag = -3;
                }
            }
            else
            {
                iFlag = -3;
            }

            return iFlag;
        }

        /// <summary>
        /// GetUserSettingJson
        /// </summary>
        private string GetUserSettingJson()
        {
            // Returns {"show":PagePreCount,"columns":[...]} with the columns ordered by their
            // Index. It returns the text -3 when the user has no setting row or the row has no
            // GID.
            UserSettingDA mUserSettingDA = new UserSettingDA();
            UserSettingEntity mUserSettingEntity = mUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity mGridEntity = null;

            StringBuilder jsonstr = new StringBuilder();

            if (mUserSettingEntity != null)
            {
                if (mUserSettingEntity.GID != null)
                {

                    mGridEntity = this.GetSettingXml(mUserSettingEntity.Xml);

                    jsonstr.Append("{");
                    jsonstr.Append("\"show\":" + mGridEntity.PagePreCount + ",");
                    jsonstr.Append("\"columns\":");

                    int count = 0;
                    StringBuilder sbcolumn = new StringBuilder();

                    // Emits columns in Index order by looking, for each count from 0 to
                    // Columns.Count-1, for the first column with that Index. Indexes outside that
                    // range or repeated are dropped. Example: three columns with indexes 0, 2 and
                    // 3 give count 0 → index 0, count 1 → nothing, count 2 → index 2, and index 3
                    // never appears.
                    while (mGridEntity.Columns.Count > count)
                    {
                        foreach (GridColumnEntity tempGridColumnEntity in mGridEntity.Columns)
                        {
                            if (tempGridColumnEntity.Index == count)
                            {
                                StringBuilder sbjson = new StringBuilder();
                                // JavaScriptStringEncode escapes quotes, backslashes and control
                                // characters so that names and descriptions stay valid inside the
                                // double-quoted JSON strings.
                                sbjson.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(tempGridColumnEntity.Name) + "\",");
                                sbjson.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(tempGridColumnEntity.Description) + "\",");
                                sbjson.Append("\"index\":" + tempGridColumnEntity.Index.ToString() + ",");
                                sbjson.Append("\"width\":" + tempGridColumnEntity.Width.ToString() + ",");
                                sbjson.Append("\"visible\":" + tempGridColumnEntity.VisibleState.ToString());
                                sbcolumn.Append(sbjson.ToString() + "},");

                                break;
                            }
                        }
                        count++;
                    }

                    string strcolumn = sbcolumn.ToString().Trim();
                    // Drops the comma after the last column object. With no columns emitted, the
                    // result is "[]".
                    if (strcolumn.EndsWith(","))
                    {
                        strcolumn = strcolumn.Substring(0, strcolumn.Length - 1);
                    }

                    strcolumn = "[" + strcolumn + "]";
                    jsonstr.Append(strcolumn);

                    jsonstr.Append("}");
                }
                else
                {
                    jsonstr.Append("-3");
                }
            }
            else
            {
                jsonstr.Append("-3");
            }
            return jsonstr.ToString();
        }

        /// <summary>
        /// GetXml
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            // Parses the stored layout XML by child position, not by element name. The root's
            // children must be, in order: GID, userid, create-time, columns, group-by, page. Each
            // column holds name, description, index, width and an optional visible. Anything
            // before the root element (a declaration, for example) would shift every index.
            XmlDocument doc = new XmlDocument();
            GridEntity tempGridEntity = new GridEntity();
            try
            {
                doc.LoadXml(strXml);

                tempGridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                tempGridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, which matches the CreateTime.ToString()
                // that GetUserSettingXml writes under the same culture.
                tempGridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();

                // i holds the column count and j walks the column elements.
                for (int i = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count, j = 0; j < i; j++)
                {
                    GridColumnEntity tempGridColumnEntity = new GridColumnEntity();

                    tempGridColumnEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                    tempGridColumnEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                    tempGridColumnEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                    tempGridColumnEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                    // Older column entries may lack the fifth "visible" child. For those,
                    // VisibleState keeps whatever value a new GridColumnEntity starts with.
                    if (doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes.Count > 4)
                    {
                        tempGridColumnEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());
                    }

                    gridColumns.Add(tempGridColumnEntity);
                }

                tempGridEntity.Columns = gridColumns;

                tempGridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // Both page counts come from the sixth root child: page-default first, then
                // page-pre.
                tempGridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                tempGridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());


            }
            catch (Exception ex)
            {
                // Any failure (malformed XML, a missing node, a non-numeric index or width, an
                // unparsable date) propagates. None of the callers shown here catch it, so the
                // request fails.
                throw ex;
            }

            return tempGridEntity;
        }

        /// <summary>
        /// GetPageInfo
        /// </summary>
        private int GetPageInfo()
        {
            // Counts templates with exactly the filters the list uses, hid_sel then strRange, so
            // the total agrees with the pages the client can request.
            LogDA mlogda = new LogDA();
            StringBuilder jsonstr = new StringBuilder();
            // "WHERE 1=1" lets both fragments, each empty or starting with " and", be appended
            // without deciding which one comes first.
            string allSql = "select COUNT(*) FROM code_fee_template WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + strRange;
            int iTotal = mlogda.GetPageTotal(allSql);
            return iTotal;
        }

        /// <summary>
        /// GetLogContent
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Builds one grid page of templates, newest first. Rows go through GetSqlDataIndex so
            // their column order follows the user's layout. Each row becomes
            // {id:GID,data:["0",col1,...]}, where "0" is the unchecked checkbox cell.
            LogDA mlogda = new LogDA();
            StringBuilder jsonstr = new StringBuilder();

            string strSql = "";
            string strTemp = "";
            string strTemp2 = "";

            if (tempShowPage > 0 && tempCurPage > 0)
            {

                // The first page needs no exclusion subquery: TOP pageSize after ORDER BY
                // CREATETIME DESC is enough.
                if (tempCurPage == 1)
                {
                    strSql =
                    string.Format(" SELECT {0} " +
                    " GID,(case when OPTYPE=1 then '海运出口' when OPTYPE=2 then '海运进口' else '报关业务' end) as OPTYPE,(case when FEETYPE=1 then '收' else '付' end) as FEETYPE,NAME,DESCRIPTION,CREATEUSER=(select top 1 SHOWNAME from [user] where GID=code_fee_template.CREATEUSER),CREATETIME,REMARK FROM code_fee_template WHERE 1=1 " +
                    this.ViewState["hid_sel"].ToString().Trim() + strRange + " order by CREATETIME DESC ", ("top " + tempShowPage.ToString()));

                }
                else
                {
                    // Example for page 3 with size 20: the inner query takes the first 40 GIDs in
                    // CREATETIME order, the outer query excludes them and takes the next 20,
                    // giving rows 41 to 60. Here {1} is the outer page size and {0} the inner
                    // offset.
                    strTemp2 = "top " + (tempShowPage * (tempCurPage - 1)).ToString();
                    strTemp = "top " + tempShowPage.ToString();

                    strSql = string.Format(" SELECT {1} GID,(case when OPTYPE=1 then '海运出口' when OPTYPE=2 then '海运进口' else '报关业务' end) as OPTYPE,(case when FEETYPE=1 then '收' else '付' end) as FEETYPE,NAME,DESCRIPTION,CREATEUSER=(select top 1 SHOWNAME from [user] where GID=code_fee_template.CREATEUSER),CREATETIME,REMARK FROM code_fee_template " +
                    " WHERE GID NOT IN (SELECT {0} GID FROM code_fee_template WHERE 1=1 " + this.ViewState["hid_sel"].ToString().Trim() + strRange + " order by CREATETIME DESC) " + this.ViewState["hid_sel"].ToString().Trim() + strRange + " order by CREATETIME DESC"
                    , strTemp2, strTemp);
                }
            }
            else
            {
                // When either paging value is 0 or below, the always-false query still returns the
                // column schema but no rows, so the output is "{rows:[]}".
                strSql = " SELECT GID,(case when OPTYPE=1 then '海运出口' when OPTYPE=2 then '海运进口' else '报关业务' end) as OPTYPE,(case when FEETYPE=1 then '收' else '付' end) as FEETYPE,NAME,DESCRIPTION,CREATEUSER=(select top 1 SHOWNAME from [user] where GID=code_fee_template.CREATEUSER),CREATETIME,REMARK FROM code_fee_template WHERE 1<0 ";
            }


            // Only the first table of the DataSet is used, which holds the single SELECT result.
            DataTable tableData = GetSqlDataIndex(mlogda.GetExcuteSql(strSql).Tables[0]);

            jsonstr.Append("{");
            jsonstr.Append("rows:[");
            for (int i = 0; i < tableData.Rows.Count; i++)
            {
                // Column 0 is always GID after GetSqlDataIndex, which is why it becomes the row id
                // and the data cells start at index 1.
                jsonstr.Append("{id:\"" + tableData.Rows[i][0].ToString() + "\",");
                jsonstr.Append("data:[");

                jsonstr.Append("\"0\",");

                for (int j = 1; j < tableData.Columns.Count; j++)
                {
                    if (j == tableData.Columns.Count - 1)
                    {
                        jsonstr.Append("\"" + tableData.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        jsonstr.Append("\"" + tableData.Rows[i][j].ToString() + "\",");
                    }
                }

                // The comma is left off after the last row, so the rows array stays well formed
                // for the client's parser.
                if (i == tableData.Rows.Count - 1)
                {
                    jsonstr.Append("]}");
                }
                else
                {
                    jsonstr.Append("]},");
                }
            }
            jsonstr.Append("]");
            jsonstr.Append("}");


            return jsonstr.ToString();
        }

        /// <summary>
        /// 索引排序
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Rebuilds the query result with GID first, followed only by the columns named in the
            // user's layout, in Index order. Query columns with no matching layout Name are
            // dropped. Example: query columns GID, OPTYPE, FEETYPE, NAME with a layout of NAME at
            // index 0 and OPTYPE at index 1 give GID, NAME, OPTYPE. With no setting row, or one
            // without a GID, the input table is returned unchanged.
            UserSettingDA mUserSettingDA = new UserSettingDA();
            UserSettingEntity mUserSettingEntity = mUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity mGridEntity = null;

            StringBuilder jsonstr = new StringBuilder();

            DataTable newtable = new DataTable();

            if (mUserSettingEntity != null)
            {
                if (mUserSettingEntity.GID != null)
                {

                    mGridEntity = this.GetSettingXml(mUserSettingEntity.Xml);

                    int count = 0;
                    StringBuilder sbcolumn = new StringBuilder();

                    // The key column and one row per source row are created first, so the later
                    // column copies can assign by row position k.
                    newtable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);

                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow newdr = newtable.NewRow();
                        newdr[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        newtable.Rows.Add(newdr);
                    }

                    while (mGridEntity.Columns.Count > count)
                    {

                        foreach (GridColumnEntity tempGridColumnEntity in mGridEntity.Columns)
                        {
                            if (tempGridColumnEntity.Index == count)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(tempGridColumnEntity.Name))
                                    {
                                        newtable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);


                                        for (int k = 0; k < tempTable.Rows.Count; k++)
                                        {
                                            // Values are copied as ToString() text into a column
                                            // of the source DataType, which relies on DataRow
                                            // converting that text back to the column's type.
                                            newtable.Rows[k][tempTable.Columns[j].ColumnName] = tempTable.Rows[k][tempTable.Columns[j].ColumnName].ToString();

                                        }
                                        // Only the first query column whose name matches is
                                        // copied. The outer break then moves on to the next Index.
                                        break;
                                    }
                                }

                                break;
                            }
                        }
                        count++;
                    }
                }
                else
                {
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }

            return newtable;
        }

        /// <summary>
        /// GetUserSettingXml
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Serializes a GridEntity into the user-settings XML, writing elements in exactly the
            // order GetSettingXml reads them by position. Reordering or inserting an element here
            // would break that reader.
            XmlDocument doc = new XmlDocument();

            XmlElement root = doc.CreateElement("user-settings");

            XmlElement gridid = doc.CreateElement("GID");
            gridid.InnerText = gridEntity.GID;
            root.AppendChild(gridid);
            XmlElement userid = doc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);
            XmlElement createtime = doc.CreateElement("create-time");
            // Written with the current culture's default format. GetSettingXml parses it back with
            // DateTime.Parse under the same culture.
            createtime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createtime);

            XmlElement columns = doc.CreateElement("columns");
            foreach (GridColumnEntity tempGridColumnEntity in gridEntity.Columns)
            {
                XmlElement column = doc.CreateElement("column");
                XmlElement name = doc.CreateElement("name");
                name.InnerText = tempGridColumnEntity.Name;
                column.AppendChild(name);
                XmlElement description = doc.CreateElement("description");
                description.InnerText = tempGridColumnEntity.Description;
                column.AppendChild(description);
                XmlElement index = doc.CreateElement("index");
                index.InnerText = tempGridColumnEntity.Index.ToString();
                column.AppendChild(index);
                XmlElement width = doc.CreateElement("width");
                width.InnerText = tempGridColumnEntity.Width.ToString();
                column.AppendChild(width);

                // "visible" is always written, so layouts saved through here always have the fifth
                // child that GetSettingXml reads as optional.
                XmlElement isvisible = doc.CreateElement("visible");
                isvisible.InnerText = tempGridColumnEntity.VisibleState.ToString();
                column.AppendChild(isvisible);

                columns.AppendChild(column);
            }
            root.AppendChild(columns);

            XmlElement groupby = doc.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupby);

            XmlElement page = doc.CreateElement("page");
            XmlElement defaultshow = doc.CreateElement("page-default");
            defaultshow.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(defaultshow);
            XmlElement preshow = doc.CreateElement("page-pre");
            preshow.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(preshow);

            root.AppendChild(page);

            doc.AppendChild(root);

            return doc;
        }

        /// <summary>
        /// 业务模板费用明细
        /// </summary>
        private string GetFeeTemplateDetailList(string tempFeeTemplateID)
        {
            // Returns one page of detail rows for a single template, ordered by SORT then
            // CREATETIME, in the same rows/data shape as the main grid. Paging needs both
            // iCurrentPage and iShowPage above 0.
            FeeTemplateDetailDA mFeeTemplateDetailDA = new FeeTemplateDetailDA();

            StringBuilder strbJsonstr = new StringBuilder();

            // Doubling single quotes keeps the ID inside the quoted TEMPLATEID literal.
            tempFeeTemplateID = tempFeeTemplateID.Replace("'", "''");

            string strsql = "";

            string strTemp = "";
            string strTemp2 = "";

            string strSqlData = "";


            if (iCurrentPage > 0 && iShowPage > 0)
            {

                if (iCurrentPage == 1)
                {
                    strSqlData =
                    string.Format(
                    "SELECT {0} GID,FEENAME,CLIENT,CUSTOMERNAME,UNIT,UNITPRICE,CURRENCY,EXCHANGERATE,REMARK,SORT " +
                    "FROM code_fee_templatedetail WHERE TEMPLATEID = '" + tempFeeTemplateID + "' " + strsql +
                    " ORDER BY sort,CREATETIME "
                    , "top " + iShowPage.ToString());

                }
                else
                {

                    // Here the format arguments run the other way round: {0} is the outer page
                    // size and {1} the inner offset. Example for page 2 with size 10: the subquery
                    // takes the first 10 GIDs, and the outer TOP 10 returns rows 11 to 20.
                    strTemp2 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTemp = "top " + iShowPage.ToString();
                    strSqlData =
                    string.Format(
                    " SELECT {0} GID,FEENAME,CLIENT,CUSTOMERNAME,UNIT,UNITPRICE,CURRENCY,EXCHANGERATE,REMARK,SORT " +
                    " FROM code_fee_templatedetail WHERE TEMPLATEID = '" + tempFeeTemplateID + "' " +
                    " AND GID NOT IN " +
                    " (SELECT {1} GID FROM code_fee_templatedetail WHERE TEMPLATEID = '" + tempFeeTemplateID + "' " + strsql + " ORDER BY sort,CREATETIME ) " +
                    strsql +
                    " ORDER BY sort,CREATETIME "
                    , strTemp, strTemp2);

                }
            }
            else
            {
                strSqlData = " SELECT GID,FEENAME,CLIENT,CUSTOMERNAME,UNIT,UNITPRICE,CURRENCY,EXCHANGERATE,REMARK,SORT FROM code_fee_templatedetail WHERE 1<0";

            }

            // getStatusNameTable turns the numeric CLIENT code into its label. The other selected
            // columns keep their values.
            DataTable tableData = getStatusNameTable(mFeeTemplateDetailDA.GetExcuteSql(strSqlData).Tables[0]);

            strbJsonstr.Append("{");
            strbJsonstr.Append("rows:[");
            for (int i = 0; i < tableData.Rows.Count; i++)
            {
                strbJsonstr.Append("{id:\"" + tableData.Rows[i][0].ToString() + "\",");
                strbJsonstr.Append("data:[");

                strbJsonstr.Append("\"0\",");

                for (int j = 1; j < tableData.Columns.Count; j++)
                {
                    if (j == tableData.Columns.Count - 1)
                    {
                        strbJsonstr.Append("\"" + tableData.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strbJsonstr.Append("\"" + tableData.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == tableData.Rows.Count - 1)
                {
                    strbJsonstr.Append("]}");
                }
                else
                {
                    strbJsonstr.Append("]},");
                }
            }
            strbJsonstr.Append("]");
            strbJsonstr.Append("}");

            return strbJsonstr.ToString();
        }

        /// <summary>
        /// Copies a table while replacing the numeric codes in any OPTYPE, FEETYPE or CLIENT column
        /// with text labels. Those three columns become string columns in the copy. Columns are
        /// created only while processing the first row, so an empty input yields a table with no
        /// columns, which the JSON loops render as "{rows:[]}".
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable table = tempTable;

            DataTable newtable = new DataTable();

            int addCol = 0;

            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (addCol == 0)
                {
                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        if (table.Columns[j].ColumnName.Equals("OPTYPE"))
                        {
                            DataColumn newdc = new DataColumn();
                            newdc.ColumnName = table.Columns[j].ColumnName;
                            newdc.DataType = Type.GetType("System.String");
                            newtable.Columns.Add(newdc);
                        }
                        else if (table.Columns[j].ColumnName.Equals("FEETYPE"))
                        {
                            DataColumn newdc = new DataColumn();
                            newdc.ColumnName = table.Columns[j].ColumnName;
                            newdc.DataType = Type.GetType("System.String");
                            newtable.Columns.Add(newdc);
                        }
                        else if (table.Columns[j].ColumnName.Equals("CLIENT"))
                        {
                            DataColumn newdc = new DataColumn();
                            newdc.ColumnName = table.Columns[j].ColumnName;
                            newdc.DataType = Type.GetType("System.String");
                            newtable.Columns.Add(newdc);
                        }
                        else
                        {
                            DataColumn newdc = new DataColumn();
                            newdc.ColumnName = table.Columns[j].ColumnName;
                            newdc.DataType = table.Columns[j].DataType;
                            newtable.Columns.Add(newdc);
                        }
                    }

                    addCol = 1;
                }


                DataRow dr = newtable.NewRow();

                for (int j = 0; j < table.Columns.Count; j++)
                {

                    if (table.Columns[j].ColumnName.Equals("OPTYPE"))
                    {
                        string strstatus = "";
                        // int.Parse throws on NULL or non-numeric values, so every row must hold
                        // an integer code in each of these three columns.
                        int istatus = int.Parse(table.Rows[i][j].ToString());
                        // Codes 1 to 4 map to fixed labels. Any other integer leaves the cell as
                        // the empty string.
                        switch (istatus)
                        {
                            case 1: strstatus = "海运出口"; break;
                            case 2: strstatus = "海运进口"; break;
                            case 3: strstatus = "CRM报价单费用"; break;
                            case 4: strstatus = "报关业务"; break;
                        }

                        dr[table.Columns[j].ColumnName] = strstatus;
                    }
                    else if (table.Columns[j].ColumnName.Equals("FEETYPE"))
                    {
                        string strstatus = "";
                        int istatus = int.Parse(table.Rows[i][j].ToString());
                        // Only codes 1 and 2 have labels. Other values produce an empty cell.
                        switch (istatus)
                        {
                            case 1: strstatus = "收费"; break;
                            case 2: strstatus = "付费"; break;
                        }

                        dr[table.Columns[j].ColumnName] = strstatus;
                    }
                    else if (table.Columns[j].ColumnName.Equals("CLIENT"))
                    {
                        string strstatus = "";
                        int istatus = int.Parse(table.Rows[i][j].ToString());
                        // Fourteen party-type codes map to labels, and anything else maps to "".
                        switch (istatus)
                        {
                            case 1: strstatus = "船公司"; break;
                            case 2: strstatus = "订舱代理"; break;
                            case 3: strstatus = "场站"; break;
                            case 4: strstatus = "车队"; break;
                            case 5: strstatus = "委托单位"; break;
                            case 6: strstatus = "报关行"; break;
                            case 7: strstatus = "代理"; break;
                            case 8: strstatus = "航空公司"; break;
                            case 9: strstatus = "发货人"; break;
                            case 10: strstatus = "收货人"; break;
                            case 11: strstatus = "通知人"; break;
                            case 12: strstatus = "船代"; break;
                            case 13: strstatus = "码头"; break;
                            case 14: strstatus = "其他"; break;

                            default: strstatus = ""; break;
                        }

                        dr[table.Columns[j].ColumnName] = strstatus;
                    }
                    else
                    {
                        dr[table.Columns[j].ColumnName] = table.Rows[i][j];
                    }
                }

                newtable.Rows.Add(dr);
            }


            return newtable;
        }

        /// <summary>
        /// 删除业务模板费用明细
        /// </summary>
        private int DeleteFeeTemplateDetailByGID(string tempFeeTemplateDetailID)
        {
            // Deletes one detail row by GID through FeeTemplateDetailDA and returns its integer
            // result unchanged, which Page_Load writes as text.
            int iResult = 0;

            FeeTemplateDetailDA mFeeTemplateDetailDA = new FeeTemplateDetailDA();

            iResult = mFeeTemplateDetailDA.Delete(tempFeeTemplateDetailID);

            return iResult;
        }

        /// <summary>
        /// 业务模板弹出窗口查询
        /// </summary>
        private string GetPopFeeTemplateList(int tempFeeType)
        {
            // Pages templates of one FEETYPE for the popup, adding hid_sel and the creator's
            // SHOWNAME. Because of the INNER JOIN, a template whose CREATEUSER has no matching
            // user row is not listed. Paging works as in GetLogContent, with {0} the outer size
            // and {1} the inner offset.
            FeeTemplateDA mFeeTemplateDA = new FeeTemplateDA();

            StringBuilder strbJsonstr = new StringBuilder();

            string strsql = "";

            string strTemp = "";
            string strTemp2 = "";

            string strSqlData = "";

            if (iCurrentPage > 0 && iShowPage > 0)
            {

                if (iCurrentPage == 1)
                {
                    strSqlData =
                    string.Format(
                    " SELECT {0} A.GID,A.OPTYPE,A.FEETYPE,A.NAME,A.DESCRIPTION,B.SHOWNAME,A.CREATETIME,A.REMARK " +
                    " FROM code_fee_template as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID " +
                    " WHERE FEETYPE = " + tempFeeType + " " + strsql + this.ViewState["hid_sel"].ToString().Trim() +
                    " ORDER BY A.CREATETIME DESC "
                    , "top " + iShowPage.ToString());

                }
                else
                {

                    strTemp2 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTemp = "top " + iShowPage.ToString();
                    strSqlData =
                    string.Format(
                    " SELECT {0} A.GID,A.OPTYPE,A.FEETYPE,A.NAME,A.DESCRIPTION,B.SHOWNAME,A.CREATETIME,A.REMARK " +
                    " FROM code_fee_template as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID " +
                    " WHERE FEETYPE = " + tempFeeType + "" +
                    " and A.GID NOT IN " +
                    " (SELECT {1} GID FROM code_fee_template  WHERE FEETYPE = " + tempFeeType + " " + strsql + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY CREATETIME DESC ) " +
                    strsql + this.ViewState["hid_sel"].ToString().Trim() +
                    " ORDER BY A.CREATETIME DESC "
                    , strTemp, strTemp2);
                }
            }
            else
            {
                strSqlData = "SELECT  A.GID,A.OPTYPE,A.FEETYPE,A.NAME,A.DESCRIPTION,B.SHOWNAME,A.CREATETIME,A.REMARK FROM code_fee_template as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID  WHERE 1<0";

            }

            // OPTYPE and FEETYPE come back as codes in this query, and getStatusNameTable swaps
            // them for their labels before serialization.
            DataTable tableData = getStatusNameTable(mFeeTemplateDA.GetExcuteSql(strSqlData).Tables[0]);

            strbJsonstr.Append("{");
            strbJsonstr.Append("rows:[");
            for (int i = 0; i < tableData.Rows.Count; i++)
            {
                strbJsonstr.Append("{id:\"" + tableData.Rows[i][0].ToString() + "\",");
                strbJsonstr.Append("data:[");

                strbJsonstr.Append("\"0\",");

                for (int j = 1; j < tableData.Columns.Count; j++)
                {
                    if (j == tableData.Columns.Count - 1)
                    {
                        strbJsonstr.Append("\"" + tableData.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strbJsonstr.Append("\"" + tableData.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == tableData.Rows.Count - 1)
                {
                    strbJsonstr.Append("]}");
                }
                else
                {
                    strbJsonstr.Append("]},");
                }
            }
            strbJsonstr.Append("]");
            strbJsonstr.Append("}");

            return strbJsonstr.ToString();
        }

        /// <summary>
        /// 业务模板弹出窗口记录总数
        /// </summary>
        private int GetPopFeeTemplateListPage(int tempFeeType)
        {
            // Counts templates of the given FEETYPE under hid_sel, which is the same filter
            // GetPopFeeTemplateList pages through. The count has no user join.
            FeeTemplateDA mFeeTemplateDA = new FeeTemplateDA();

            string strsql = "SELECT COUNT(*) FROM code_fee_template WHERE FEETYPE = " + tempFeeType + this.ViewState["hid_sel"].ToString().Trim();

            // The COUNT(*) scalar is read from the first cell of the first table and parsed as an
            // int.
            int iTotal = int.Parse(mFeeTemplateDA.GetExcuteSql(strsql).Tables[0].Rows[0][0].ToString());

            return iTotal;
        }

        /// <summary>
        /// 缓存模板费用明细
        /// </summary>
        private int CacheTemplate(string tempCacheName, string tempTemplateID, string tempCheckType)
        {
            // Adds or removes every detail row of one template in the Session DataTable named
            // tempCacheName. Rows are matched by trimmed GID, so a row already present is not
            // added twice. Rows from the optional old cache are merged in first. Returns 1 after a
            // check, or after an uncheck on an existing cache. Returns 0 for any other op, or for
            // uncheck when no cache exists yet.
            int iresult = 0;

            DataTable tableTemp = null;
            DataTable oldtableTemp = null;

            tempTemplateID = tempTemplateID.Replace("'", "''");

            // The two branches differ. With an existing cache, rows are merged and matched by GID.
            // Without one, only "check" is handled, and it creates the cache from the query
            // result.
            if (Session[tempCacheName] != null)
            {
                if (strOldCacheName != null)
                {
                    if (Session[strOldCacheName] != null)
                    {
                        oldtableTemp = (DataTable)Session[strOldCacheName];
                    }
                }

                tableTemp = (DataTable)Session[tempCacheName];

                // Old-cache rows whose GID is not yet present are appended. Example: cache {A,B}
                // with old cache {B,C} ends up as {A,B,C}.
                if (oldtableTemp != null)
                {
                    if (oldtableTemp.Rows.Count > 0)
                    {
                        for (int i = 0; i < oldtableTemp.Rows.Count; i++)
                        {
                            bool bOldEx = false;
                            for (int k = 0; k < tableTemp.Rows.Count; k++)
                            {
                                if (tableTemp.Rows[k]["GID"].ToString().Trim().Equals(oldtableTemp.Rows[i]["GID"].ToString().Trim()))
                                {
                                    bOldEx = true;
                                    break;
                                }
                            }
                            if (bOldEx)
                            {
                                continue;
                            }
                            // NewRow uses tableTemp's schema, so the cached table must have all
                            // ten named columns. Otherwise the assignments throw
                            // ArgumentException.
                            DataRow dr = tableTemp.NewRow();
                            dr["GID"] = oldtableTemp.Rows[i]["GID"].ToString();
                            dr["FEENAME"] = oldtableTemp.Rows[i]["FEENAME"].ToString();
                            dr["CLIENT"] = oldtableTemp.Rows[i]["CLIENT"].ToString();
                            dr["CUSTOMERNAME"] = oldtableTemp.Rows[i]["CUSTOMERNAME"].ToString();
                            dr["UNIT"] = oldtableTemp.Rows[i]["UNIT"].ToString();
                            dr["UNITPRICE"] = oldtableTemp.Rows[i]["UNITPRICE"].ToString();
                            dr["CURRENCY"] = oldtableTemp.Rows[i]["CURRENCY"].ToString();
                            dr["EXCHANGERATE"] = oldtableTemp.Rows[i]["EXCHANGERATE"].ToString();
                            dr["REMARK"] = oldtableTemp.Rows[i]["REMARK"].ToString();
                            dr["FEETYPE"] = oldtableTemp.Rows[i]["FEETYPE"].ToString();

                            tableTemp.Rows.Add(dr);
                        }
                    }
                }

                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    string strsql =
                        string.Format(
                        " SELECT "
                        + " A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY, A.EXCHANGERATE,A.REMARK,A.FEETYPE "
                        + " FROM code_fee_templatedetail as A " +
                        " WHERE A.TEMPLATEID = '{0}' ORDER BY A.SORT,A.CREATETIME DESC", tempTemplateID);

                    DataTable tableData = new DataTable();
                    FeeDA mFeeDA = new FeeDA();
                    tableData = mFeeDA.GetExcuteSql(strsql).Tables[0];

                    // When the template has no detail rows, Session is not reassigned, yet the
                    // method still reports 1.
                    if (tableData.Rows.Count > 0)
                    {
                        for (int i = 0; i < tableData.Rows.Count; i++)
                        {
                            // count works only as a found flag: it goes from 0 to 1 at the first
                            // matching GID, and the search stops there.
                            int count = 0;

                            for (int j = 0; j < tableTemp.Rows.Count; j++)
                            {
                                if (tableTemp.Rows[j]["GID"].ToString().Trim()
                                    .Equals(tableData.Rows[i]["GID"].ToString().Trim()))
                                {
                                    count++;

                                    break;
                                }
                            }

                            if (count == 0)
                            {
                                DataRow dr = tableTemp.NewRow();
                                dr["GID"] = tableData.Rows[i]["GID"].ToString();
                                dr["FEENAME"] = tableData.Rows[i]["FEENAME"].ToString();
                                dr["CLIENT"] = tableData.Rows[i]["CLIENT"].ToString();
                                dr["CUSTOMERNAME"] = tableData.Rows[i]["CUSTOMERNAME"].ToString();
                                dr["UNIT"] = tableData.Rows[i]["UNIT"].ToString();
                                dr["UNITPRICE"] = tableData.Rows[i]["UNITPRICE"].ToString();
                                dr["CURRENCY"] = tableData.Rows[i]["CURRENCY"].ToString();
                                dr["EXCHANGERATE"] = tableData.Rows[i]["EXCHANGERATE"].ToString();
                                dr["REMARK"] = tableData.Rows[i]["REMARK"].ToString();
                                dr["FEETYPE"] = tableData.Rows[i]["FEETYPE"].ToString();

                                tableTemp.Rows.Add(dr);
                            }
                        }

                        Session[tempCacheName] = tableTemp;


                    }

                    iresult = 1;


                }
                else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
                {
                    string strsql =
                        string.Format(
                        " SELECT "
                        + " A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY, A.EXCHANGERATE,A.REMARK,A.FEETYPE "
                        + " FROM code_fee_templatedetail as A " +
                        " WHERE A.TEMPLATEID = '{0}' ORDER BY A.SORT,A.CREATETIME DESC", tempTemplateID);

                    DataTable tableData = new DataTable();
                    FeeDA mFeeDA = new FeeDA();
                    tableData = mFeeDA.GetExcuteSql(strsql).Tables[0];

                    if (tableData.Rows.Count > 0)
                    {

                        for (int i = 0; i < tableData.Rows.Count; i++)
                        {
                            for (int j = 0; j < tableTemp.Rows.Count; j++)
                            {
                                if (tableTemp.Rows[j]["GID"].ToString().Trim()
                                    .Equals(tableData.Rows[i]["GID"].ToString().Trim()))
                                {
                                    // Removes the first cached row with this GID, then breaks out.
                                    // Removing inside the loop is acceptable only because the loop
                                    // stops at once.
                                    tableTemp.Rows.Remove(tableTemp.Rows[j]);

                                    break;
                                }
                            }
                        }

                        Session[tempCacheName] = tableTemp;
                    }

                    iresult = 1;
                }
            }
            else
            {
                // Without an existing cache only "check" does anything. An uncheck falls through
                // and returns 0.
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {

                    string strsql =
                        string.Format(
                        " SELECT "
                        + " A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY, A.EXCHANGERATE,A.REMARK,A.FEETYPE "
                        + " FROM code_fee_templatedetail as A " +
                        " WHERE A.TEMPLATEID = '{0}' ORDER BY A.SORT,A.CREATETIME DESC", tempTemplateID);

                    DataTable tableData = new DataTable();
                    FeeDA mFeeDA = new FeeDA();
                    tableData = mFeeDA.GetExcuteSql(strsql).Tables[0];

                    if (strOldCacheName != null)
                    {
                        if (Session[strOldCacheName] != null)
                        {
                            oldtableTemp = (DataTable)Session[strOldCacheName];
                        }
                    }

                    if (oldtableTemp != null)
                    {
                        if (oldtableTemp.Rows.Count > 0)
                        {
                            for (int i = 0; i < oldtableTemp.Rows.Count; i++)
                            {
                                // Old-cache rows are appended to the fresh query result as they
                                // are, without comparing GIDs, so a GID present in both appears
                                // twice.
                                DataRow dr = tableData.NewRow();
                                dr["GID"] = oldtableTemp.Rows[i]["GID"].ToString();
                                dr["FEENAME"] = oldtableTemp.Rows[i]["FEENAME"].ToString();
                                dr["CLIENT"] = oldtableTemp.Rows[i]["CLIENT"].ToString();
                                dr["CUSTOMERNAME"] = oldtableTemp.Rows[i]["CUSTOMERNAME"].ToString();
                                dr["UNIT"] = oldtableTemp.Rows[i]["UNIT"].ToString();
                                dr["UNITPRICE"] = oldtableTemp.Rows[i]["UNITPRICE"].ToString();
                                dr["CURRENCY"] = oldtableTemp.Rows[i]["CURRENCY"].ToString();
                                dr["EXCHANGERATE"] = oldtableTemp.Rows[i]["EXCHANGERATE"].ToString();
                                dr["REMARK"] = oldtableTemp.Rows[i]["REMARK"].ToString();
                                dr["FEETYPE"] = oldtableTemp.Rows[i]["FEETYPE"].ToString();

                                tableData.Rows.Add(dr);
                            }
                        }
                    }

                    // The new cache keeps the column types of the SQL result. Later NewRow calls
                    // on it assign string values into those columns.
                    Session[tempCacheName] = tableData;

                    iresult = 1;

                }
            }

            return iresult;
        }

        /// <summary>
        /// 获取模板费用明细
        /// </summary>
        private string GetPopFeeTemplateDetailList(string tempFeeTemplateID, string tempCacheName)
        {
            // Lists every detail row of one template, without paging, for the fee popup. The first
            // data cell is "1" when the row's GID is already in the Session cache and "0"
            // otherwise. Example: cache {X} with detail rows X and Y gives X "1" and Y "0".
            // Details whose CREATEUSER has no user row are left out by the INNER JOIN.
            FeeTemplateDetailDA mFeeTemplateDetailDA = new FeeTemplateDetailDA();

            tempFeeTemplateID = tempFeeTemplateID.Replace("'", "''");

            string strsql = "";
            string strSqlData = "";

            strSqlData = "SELECT A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY,A.EXCHANGERATE,A.REMARK "
            + " FROM code_fee_templatedetail as A INNER JOIN [user] as B ON A.CREATEUSER = B.GID "
                + " WHERE TEMPLATEID = '" + tempFeeTemplateID + "' " + strsql + " ORDER BY A.SORT,A.CREATETIME DESC ";

            // Only CLIENT is converted to a label here. The cache keeps raw codes, and the GID
            // comparison below does not depend on the converted columns.
            DataTable tableData = getStatusNameTable(mFeeTemplateDetailDA.GetExcuteSql(strSqlData).Tables[0]);

            DataTable tableTemp = null;

            if (Session[tempCacheName] != null)
            {
                tableTemp = (DataTable)Session[tempCacheName];
            }

            StringBuilder jsonstr = new StringBuilder();
            jsonstr.Append("{");
            jsonstr.Append("rows:[");
            for (int i = 0; i < tableData.Rows.Count; i++)
            {
                jsonstr.Append("{id:\"" + tableData.Rows[i][0].ToString() + "\",");
                jsonstr.Append("data:[");
                if (tableTemp != null)
                {
                    if (tableTemp.Rows.Count > 0)
                    {
                        int count = 0;

                        for (int k = 0; k < tableTemp.Rows.Count; k++)
                        {
                            // This is an exact string comparison with no Trim, whereas the cache
                            // methods trim GIDs before comparing.
                            if (tableTemp.Rows[k]["GID"].ToString() == tableData.Rows[i]["GID"].ToString())
                            {
                                jsonstr.Append("\"1\",");

                                count++;

                                break;
                            }
                        }

                        if (count == 0)
                        {
                            jsonstr.Append("\"0\",");
                        }

                    }
                    else
                    {
                        jsonstr.Append("\"0\",");
                    }
                }
                else
                {
                    jsonstr.Append("\"0\",");
                }

                for (int j = 1; j < tableData.Columns.Count; j++)
                {
                    if (j == tableData.Columns.Count - 1)
                    {
                        jsonstr.Append("\"" + tableData.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        jsonstr.Append("\"" + tableData.Rows[i][j].ToString() + "\",");
                    }
                }

                if (i == tableData.Rows.Count - 1)
                {
                    jsonstr.Append("]}");
                }
                else
                {
                    jsonstr.Append("]},");
                }
            }
            jsonstr.Append("]");
            jsonstr.Append("}");

            return jsonstr.ToString();
        }

        /// <summary>
        /// 缓存费用明细
        /// </summary>
        private int CacheFee(string tempCacheName, string tempTemplateDetailID, string tempCheckType)
        {
            // Adds or removes a single detail row, by GID, in the Session cache. The quote-doubled
            // ID goes into the SQL, and the raw ID is compared with the trimmed GIDs already
            // cached. Return values are as in CacheTemplate: 1 after a handled op, 0 for an
            // unknown op or for uncheck with no cache.
            int iresult = 0;

            DataTable tableTemp = null;

            string strSafeDetailID = tempTemplateDetailID.Replace("'", "''");

            if (Session[tempCacheName] != null)
            {
                tableTemp = (DataTable)Session[tempCacheName];

                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    string strsql =
                        string.Format(
                        " SELECT "
                        + " A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY, A.EXCHANGERATE,A.REMARK,A.FEETYPE "
                        + " FROM code_fee_templatedetail as A "
                        + " WHERE A.GID = '{0}' ORDER BY A.SORT,A.CREATETIME DESC", strSafeDetailID);

                    DataTable tableData = new DataTable();
                    FeeDA mFeeDA = new FeeDA();
                    tableData = mFeeDA.GetExcuteSql(strsql).Tables[0];

                    if (tableData.Rows.Count > 0)
                    {
                        for (int i = 0; i < tableData.Rows.Count; i++)
                        {
                            int count = 0;

                            // The query is filtered by this same GID, so the requested ID is
                            // compared in place of the fetched row's GID to detect a duplicate.
                            for (int j = 0; j < tableTemp.Rows.Count; j++)
                            {
                                if (tableTemp.Rows[j]["GID"].ToString().Trim()
                                    .Equals(tempTemplateDetailID))
                                {
                                    count++;

                                    break;
                                }
                            }

                            if (count == 0)
                            {
                                DataRow dr = tableTemp.NewRow();
                                dr["GID"] = tableData.Rows[i]["GID"].ToString();
                                dr["FEENAME"] = tableData.Rows[i]["FEENAME"].ToString();
                                dr["CLIENT"] = tableData.Rows[i]["CLIENT"].ToString();
                                dr["CUSTOMERNAME"] = tableData.Rows[i]["CUSTOMERNAME"].ToString();
                                dr["UNIT"] = tableData.Rows[i]["UNIT"].ToString();
                                dr["UNITPRICE"] = tableData.Rows[i]["UNITPRICE"].ToString();
                                dr["CURRENCY"] = tableData.Rows[i]["CURRENCY"].ToString();
                                dr["EXCHANGERATE"] = tableData.Rows[i]["EXCHANGERATE"].ToString();
                                dr["REMARK"] = tableData.Rows[i]["REMARK"].ToString();
                                dr["FEETYPE"] = tableData.Rows[i]["FEETYPE"].ToString();

                                tableTemp.Rows.Add(dr);
                            }
                        }

                        Session[tempCacheName] = tableTemp;
                    }

                    iresult = 1;
                }
                else if (tempCheckType.Trim().ToLower().Equals("uncheck"))
                {
                    // Removes the first cached row whose trimmed GID equals the requested ID. An
                    // ID that is not cached leaves the table unchanged and still returns 1.
                    for (int j = 0; j < tableTemp.Rows.Count; j++)
                    {
                        if (tableTemp.Rows[j]["GID"].ToString().Trim()
                            .Equals(tempTemplateDetailID))
                        {
                            tableTemp.Rows.Remove(tableTemp.Rows[j]);

                            break;
                        }
                    }

                    // Removing the last row drops the Session entry itself, so a later import
                    // reports -1 (no cache) rather than -2 (empty cache).
                    if (tableTemp.Rows.Count == 0)
                    {
                        Session.Remove(tempCacheName);
                    }
                    else
                    {
                        Session[tempCacheName] = tableTemp;
                    }

                    iresult = 1;
                }
            }
            else
            {
                if (tempCheckType.Trim().ToLower().Equals("check"))
                {
                    string strsql =
                        string.Format(
                        " SELECT "
                        + " A.GID,A.FEENAME,A.CLIENT,A.CUSTOMERNAME,A.UNIT,A.UNITPRICE,A.CURRENCY, A.EXCHANGERATE,A.REMARK,A.FEETYPE "
                        + " FROM code_fee_templatedetail as A "
                        + " WHERE A.GID = '{0}' ORDER BY A.SORT,A.CREATETIME DESC", strSafeDetailID);

                    DataTable tableData = new DataTable();
                    FeeDA mFeeDA = new FeeDA();
                    tableData = mFeeDA.GetExcuteSql(strsql).Tables[0];

                    // The cache is created straight from the query result. If the GID does not
                    // exist, it holds an empty table, and ImportTemplateFee then returns -2.
                    Session[tempCacheName] = tableData;

                    iresult = 1;

                }
            }

            return iresult;
        }

        /// <summary>
        /// 导入模板费用明细
        /// </summary>
        private int ImportTemplateFee(string tempCacheName)
        {
            // Reports only the state of the Session cache and changes nothing: 1 when it holds at
            // least one row, -2 when it exists but is empty, -1 when there is no entry under that
            // name.
            int iResult = 0;
            if (Session[tempCacheName] != null)
            {
                DataTable tableData = (DataTable)Session[tempCacheName];

                if (tableData.Rows.Count > 0)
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
    }
}
