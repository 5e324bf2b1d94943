/*
 * Answers grid requests for rows of the wms table. Page_Load reads the session user and the query
 * string, builds one SQL filter fragment in ViewState["hid_sel"], then dispatches on the handle
 * parameter and writes the handler's text or JSON-like result straight to the response. The filter
 * combines a fixed associatedno prefix, the user's visible range from RangeDA, and optional
 * associatedno and WMSNO search text. Every list, page-count and totals query appends this filter,
 * so it must be built before any handler runs. The per-user grid layout is stored as XML:
 * GetSettingXml reads it and GetUserSettingXml writes it, both by element position;
 * GetSqlDataIndex uses it to reorder list columns and the rename handler edits it. The lock,
 * unlock, edit and delete checks work on the comma-separated GIDs in strgids and return either an
 * empty string or a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml;
using System.Text;

using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.ZenmerioInfoLCL
{
    /// <summary>
    /// Derives from Page but answers only through Response.Write; every field is filled afresh in
    /// Page_Load, so values live for one request.
    /// </summary>
    public class WmsLCLListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Session user ID; Page_Load leaves the request for the error page when the session has
        /// none, so every handler below runs with it set.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Setting type passed with strUserID to every GetUserSettingByUserIDType call, so the
        /// settings, rename and column-order code all read the same stored layout.
        /// </summary>
        private string strType = "46";
        /// <summary>
        /// Both page fields stay 0 when cur_page or show_page is absent, which sends GetLogContent
        /// and getfpk2 to their empty-result branch.
        /// </summary>
        private int iCurrentPage;//当前显示的页码
        private int iShowPage;//当前缺省页面显示数据行数
        /// <summary>
        /// Trimmed and lowercased in Page_Load; null when the handle parameter is missing, in which
        /// case nothing is written.
        /// </summary>
        private string strHandle;//判断请求的类型
        private string strOldHeader;//原始显示列头名称
        private string strNewHeader;//新显示列头名称
        /// <summary>
        /// Comma-separated GIDs with single quotes doubled; handlers wrap the value and turn each
        /// comma into ',' to make an in(...) list.
        /// </summary>
        public string strgids = "";//选取的GID
        /// <summary>
        /// Range clause added to the filter; an empty value adds no restriction.
        /// </summary>
        public string strRange = "";
      

        protected void Page_Load(object sender, EventArgs e)
        {

            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // The return stops Page_Load here, so no handler runs without a session user.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // cur_page and show_page must be integers; int.Parse throws on any other text
                // before any handler is reached.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            if (Request.QueryString["gids"] != null)
            {
                if (Request.QueryString["gids"].ToString().Trim() != "")
                {
                    // Quotes are doubled so that a quote inside a GID stays inside the SQL string
                    // literals the handlers wrap around the list.
                    strgids = Request.QueryString["gids"].ToString().Trim().Replace("'", "''");
                }
            }
            // Base filter for every query; later steps only append clauses of the form " and ...",
            // so each piece must begin with a space and "and".
            ViewState["hid_sel"] = " and associatedno like 'topseailcl%' ";
            {
                {
                    RangeDA cmCommon = new RangeDA();
                    // GetVISIBLERANGE returns a code for this module, and each code maps to one
                    // clause below; any code other than 0 to 3 falls to " and 1<0", which matches
                    // no row.
                    strRange = cmCommon.GetVISIBLERANGE(strUserID.Trim(), "modSeaImportLCLList");            //可视范围
                    if (strRange.Trim().Equals("0"))
                    {
                        strRange = "";                       //全部
                    }
                    else
                        if (strRange.Trim().Equals("1"))
                        {
                            // The lists from RangeDA are placed inside in(...) as returned, so
                            // they must already be in SQL list form.
                            strRange = " and associatedno in(" + cmCommon.GetSeaImportLCLListCompany(strUserID.Trim()) + ")";                       //同公司
                        }
                        else
                            if (strRange.Trim().Equals("2"))
                            {
                                strRange = " and associatedno in(" + cmCommon.GetSeaImportLCLListDEPT(strUserID.Trim()) + ")";                       //同部门
                            }
                            else
                                if (strRange.Trim().Equals("3"))
                                {
                                    strRange = " and associatedno in(" + cmCommon.GetSeaImportLCLListPerson(strUserID.Trim()) + ")";                       //仅个人
                                }
                                else
                                    if (strRange.Trim().Equals("4"))     //不可视
                                    {
                                        strRange = " and 1<0" ;
                                    }
                                    else
                                    {strRange = " and 1<0";
                                    }
                    // The range is appended after the prefix clause, so even code 0 still sees
                    // only rows whose associatedno matches the prefix.
                    ViewState["hid_sel"] = ViewState["hid_sel"].ToString() + strRange;
                    if (Request.QueryString["associatedno"] != null)
                    {
                        if (Request.QueryString["associatedno"].ToString().Trim() != "")
                        {
                            string strassno = Request.QueryString["associatedno"].ToString().Trim();
                            // Contains-match on associatedno, and every clause must hold; for
                            // example, code 3 plus the text X keeps only the user's own rows whose
                            // associatedno contains X.
                            ViewState["hid_sel"] = ViewState["hid_sel"].ToString() + " and associatedno like '%" + strassno.Replace("'", "''") + "%'";
                        }
                    }
                }}
            if (Request.QueryString["wmsno"] != null)
            {
                if (Request.QueryString["wmsno"].ToString().Trim() != "")
                {
                    string strbgno = Request.QueryString["wmsno"].ToString().Trim();
                    // The WMSNO search does not depend on the range block and is appended last.
                    ViewState["hid_sel"] = ViewState["hid_sel"].ToString() + " and WMSNO like '%" + strbgno.Replace("'", "''") + "%'";
                }
            }
            string msg = "";
            // Handles are tested in two groups: setting, page, list and rename each have their own
            // if, while isdel through getfpk2 form one else-if chain. A handle matches at most one
            // branch, so one body is written, or none for an unknown handle.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))//获取列表数据
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        msg = "-2";
                    }
                }
                if (strHandle.Trim().ToLower().Equals("setting"))//获取用户设置
                {
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))//获取分页数
                {
                    // Writes the integer from GetPageInfo as text.
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))//获取列表数据
                {
                    // Page size comes first, then page number, matching GetLogContent's parameter
                    // order.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))//修改列名
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        // Headers arrive with backslash-u escapes from the client; Regex.Unescape
                        // turns them back into characters before they are matched against column
                        // descriptions.
                        System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                        //客户端中文转码
                        strOldHeader = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // -1 means one of the two headers was missing; UpdateColumnHeader itself
                        // returns -3 or the update result.
                        Response.Write("-1");
                    }
                }
                if (strHandle.Trim().ToLower().Equals("isdel"))//删除
                {
                    // isdel and every handle after it work on strgids, so they need the gids
                    // parameter.
                    Response.Write(getisdel());
                }
                else if (strHandle.Trim().ToLower().Equals("isedit"))//确定能否修改
                {

                    Response.Write(getisEdit());
                }
                else if (strHandle.Trim().ToLower().Equals("islock")) //锁定操作
                {
                    Response.Write(setislock());
                }
                else if (strHandle == "notlock") //取消锁定操作
                {
                    Response.Write(setnotlock());
                }
                else if (strHandle == "getislock") //判断是否锁定
                {
                    Response.Write(getislock());
                }
                else if (strHandle == "getfpk") //获取分批合计信息
                {
                    // getfpk totals the whole filtered set; getfpk2 totals only the rows of the
                    // requested page.
                    Response.Write(getfpk());

                }
                else if (strHandle == "getfpk2") //获取分批合计信息
                {
                    Response.Write(getfpk2(iShowPage, iCurrentPage));
                    
                }
            }
            else
            {
                msg = "-1";
            }
        }

        /// <summary>
        /// Sums ARFEE, APFEE, GOODSPACK and GOODSRKSL over exactly the rows GetLogContent lists for
        /// the same page, using the same filter, order and skip logic, and returns them as one
        /// comma-joined string.
        /// </summary>
        private string getfpk2(int tempShowPage, int tempCurPage)
        {
            LogDA cda = new LogDA();
            StringBuilder builder = new StringBuilder();
            string strsql = "";
            string strSelect = "";
            string strWhere = "";


            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)//首页
                {
                     // Page 1 needs no skip: the inner query takes the first tempShowPage rows by
                     // WMSDATE and then WMSNO, newest first, and the outer query sums them.
                     strsql = string.Format(
                        "select isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACK),0) as GOODSPACK,isnull(sum(GOODSRKSL),0) as GOODSRKSL " +
                         "from (SELECT {0} * FROM wms WHERE 1=1 and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY WMSDATE desc,WMSNO desc) as z ",
                            "top " + tempShowPage);
                }
                else//第N页
                {
                     // Earlier pages are skipped by excluding the GIDs of the first
                     // tempShowPage*(tempCurPage-1) rows. For example, size 20 on page 3 excludes
                     // 40 GIDs and takes the next 20, rows 41 to 60. Both ORDER BY clauses must
                     // match, or pages overlap.
                     strWhere = "top " + (tempShowPage * (tempCurPage - 1));
                     strSelect = "top " + tempShowPage;

                     strsql = "select isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACK),0) as GOODSPACK,isnull(sum(GOODSRKSL),0) as GOODSRKSL "
                        + "from (SELECT * FROM (SELECT {1} * FROM wms WHERE GID NOT IN (SELECT {0} GID FROM wms where 1=1 and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY WMSDATE desc,WMSNO desc) and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY WMSDATE desc,WMSNO desc) AS A) as z ";


                    // {0} receives the skip count and {1} the page size; the filter text is
                    // already joined into the format string before Format runs.
                    strsql = string.Format(
                              strsql, strWhere, strSelect);


                }
            }
            else
            {
                // With a missing or non-positive page or size, 1<0 selects nothing, so the sums
                // come back as 0,0,0,0.
                strsql = string.Format(
                        "select isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACK),0) as GOODSPACK,isnull(sum(GOODSRKSL),0) as GOODSRKSL " +
                         "from (SELECT {0} * FROM wms WHERE 1<0 and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY WMSDATE desc,WMSNO desc) as z ",
                            "top " + tempShowPage);

            }
            // An aggregate without GROUP BY always yields one row, and isnull turns the sums of an
            // empty set into 0, so Rows[0] always exists.
            DataTable tableDataIndex = cda.GetExcuteSql(strsql).Tables[0];
            // The four totals are joined in select order; for example, sums 10.5, 3, 7 and 7 give
            // "10.5,3,7,7".
            string msg = tableDataIndex.Rows[0][0].ToString().Trim() + "," +
                tableDataIndex.Rows[0][1].ToString().Trim() + "," +
                tableDataIndex.Rows[0][2].ToString().Trim() + "," +
                tableDataIndex.Rows[0][3].ToString().Trim();
            return msg;
        }
        private string getfpk()
        {
            //--首先保发送 列表数据
            LogDA cda = new LogDA();
            // No TOP and no ordering here: the totals cover every non-deleted row that matches the
            // filter.
            string strsql = "select isnull(sum(ARFEE),0) as ARFEE,isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACK),0) as GOODSPACK,isnull(sum(GOODSRKSL),0) as GOODSRKSL " +
                "from (SELECT * FROM wms WHERE 1=1 and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim() + ") as z ";
            DataTable tableDataIndex = cda.GetExcuteSql(strsql).Tables[0];
            string msg = tableDataIndex.Rows[0][0].ToString().Trim() + "," +
                tableDataIndex.Rows[0][1].ToString().Trim() + "," +
                tableDataIndex.Rows[0][2].ToString().Trim() + "," +
                tableDataIndex.Rows[0][3].ToString().Trim();
            return msg;
        }

        private string getislock()
        {
            // Turns a,b into 'a','b' for the in(...) list; the quotes inside GIDs were already
            // doubled in Page_Load.
            string gids = "'" + strgids.Replace(",", "','") + "'";
            T_ALL_DA WMSIN = new T_ALL_DA();

            // Returns the count of locked rows in the selection as text, so "0" means none is
            // locked; the alias nums is the name passed as the first argument.
            string str = WMSIN.GetStrSQL("nums", "select count(gid) nums from wms where ISLOCK=1 and gid in (" + gids + ")");

            return str;
        }

        /// <summary>
        /// Unlocking is allowed only when three checks, run in order, each return "0"; a later
        /// check runs only after the earlier one passes, and WmsDA.setnotlock is called only when
        /// all three pass.
        /// </summary>
        private string setnotlock()
        {
            string gids = "'" + strgids.Replace(",", "','") + "'"; //入库Gid

            T_ALL_DA WMSIN = new T_ALL_DA();
            // A fee tied to the selection through bsno or WMSOUTBSNO blocks unlocking if any
            // listed condition holds; FEESTATUS 0 and 1 are the only status values that do not
            // block.
            string str = WMSIN.GetStrSQL("nums", "select count(gid) nums from ch_fee where (bsno in (" + gids + ") or WMSOUTBSNO in ("+gids+")) and (ISINVOICE=1 or AUDITSTATUS=1 or ORDERINVOICE<>0.00 or DEBITNO is not null or (FEESTATUS<>0 and FEESTATUS<>1))");
            if (str.Trim() == "0")
            {
                // The subquery takes every fee of the selection, whatever its status, and counts
                // the ch_fee_do rows that point at them.
                str = WMSIN.GetStrSQL("nums", "select count(gid) nums from ch_fee_do where feeid in (select gid nums from ch_fee where (bsno in (" + gids + ") or WMSOUTBSNO in (" + gids + ")))");
                if (str.Trim() == "0")
                {
                    // Any wms_out_detail row whose INBSNO is a selected GID blocks unlocking.
                    str = WMSIN.GetStrSQL("nums", "select count(gid) nums from wms_out_detail where INBSNO in (" + gids + ")");
                    if (str.Trim() == "0")
                    {
                        WmsDA ca = new WmsDA();
                        // Receives the raw comma-separated strgids, not the quoted list built
                        // above.
                        int strno = ca.setnotlock(strgids, strUserID);
                        if (strno < 0)
                        {
                            // A negative result from setnotlock is the only failure case here;
                            // success falls through to an empty string.
                            return "操作有误，请重新操作！";
                        }
                    }
                    else
                    {
                        return "有“已做出库”的入账数据，不允许取消入账，请重新操作！";
                    }
                }
                else
                {
                    return "有“未申请开票、未开发票或未对帐”的入账数据，不允许取消入账，请重新操作！";
                }
            }
            else
            {
                // Failure of the first fee check; it shares its message with the ch_fee_do check.
                return "有“未申请开票、未开发票或未对帐”的入账数据，不允许取消入账，请重新操作！";
            }
            return "";
        }


        /// <summary>
        /// Locks with no pre-checks; returns an empty string unless WmsDA.setislock returns a
        /// negative value.
        /// </summary>
        private string setislock()
        {

            WmsDA ca = new WmsDA();
            int strno = ca.setislock(strgids, strUserID);
            if (strno < 0)
            {
                return "操作有误，请重新操作！";
            }
            else return "";
        }



        /// <summary>
        /// Returns "true" when every matching non-deleted wms_in row has no out-detail line,
        /// "false" as soon as one has, and an empty string when no row matches. For example, hj
        /// values 0, 2, 0 give "false" at the second row.
        /// </summary>
        private string getisEdit()
        {
            string strout = "";
            // Produces the inner form g1','g2; the query text adds the outer quotes.
            string strgidnew = strgids.Replace(",", "','");
            WmsDA WMSAPBLL = new WmsDA();
            // hj counts the wms_out_detail lines whose INBSNO is this wms_in row's GID.
            string strs = "select *,hj=(select count(gid) as hj from wms_out_detail where INBSNO=wms_in.gid) from wms_in where gid in('" + strgidnew + "') and ISDELETE=0";
            DataSet TempDataSet = WMSAPBLL.GetRateListByCondition(strs);

            if (TempDataSet != null)
            {
                if (TempDataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < TempDataSet.Tables[0].Rows.Count; i++)
                    {
                        if (TempDataSet.Tables[0].Rows[i]["hj"].ToString().Trim() == "0")
                        {
                            strout = "true";
                        }
                        else
                        {
                            strout = "false";
                            break;
                        }
                    }}}
            return strout.Trim();
        }


        /// <summary>
        /// Deletes the selected wms_in rows that have no out-detail lines and reports the rest by
        /// BSNO; unlike getisEdit, the query does not filter on ISDELETE.
        /// </summary>
        private string getisdel()
        {
            string strout = "";
            string giddel = "";
            string strgidnew = strgids.Replace(",", "','");
            WmsDA WMSAPBLL = new WmsDA();
            string strsW = "select *,hj=(select count(gid) as hj from wms_out_detail where INBSNO=wms_in.gid) from wms_in where gid in('" + strgidnew + "')";
            DataSet TempDataSetW = WMSAPBLL.GetRateListByCondition(strsW);
            if (TempDataSetW != null)
            {
                if (TempDataSetW.Tables[0].Rows.Count > 0)
                {
                    // Reset so that only deletable GIDs are collected. If the query returns null
                    // or no rows, strgidnew keeps the whole selection from above, and GetWmsDel is
                    // then called with all of it.
                    strgidnew = "";
                    for (int i = 0; i < TempDataSetW.Tables[0].Rows.Count; i++)
                    {
                        if (TempDataSetW.Tables[0].Rows[i]["hj"].ToString().Trim() == "0")
                        {
                            // Each GID is prefixed with ',' so the list reads ','g1','g2;
                            // Substring(3) below drops the first three characters to leave
                            // g1','g2.
                            strgidnew = strgidnew + "','" + TempDataSetW.Tables[0].Rows[i]["GID"].ToString().Trim();
                        }
                        else
                        {
                            // Blocked rows are collected by BSNO, each with a leading comma that
                            // Substring(1) removes below.
                            strout = strout + "," + TempDataSetW.Tables[0].Rows[i]["BSNO"].ToString().Trim();
                        }
                    }
                    if (strgidnew.Length > 0)
                    {
                        strgidnew = strgidnew.Substring(3);
                    }
                }
            }
            if (strgidnew.Length > 0)
            {
                // Runs before the message is chosen, so deletable rows are deleted even when
                // others in the selection are blocked.
                giddel = WMSAPBLL.GetWmsDel(strgidnew, strUserID);
            }
            if (strout.Length > 0)
            {
                strout = strout.Substring(1);
                // When any row is blocked, this message replaces GetWmsDel's result; for example,
                // blocked BSNOs A and B give the message with "A,B" in it.
                strout = "入库单： " + strout + " ，已有出库信息，不允许删除！";
            }
            else
            {
                // With nothing blocked, the result is GetWmsDel's text, or empty when GetWmsDel
                // was not called.
                strout = giddel.Trim();
            }

            return strout.Trim();
        }

        /// <summary>
        /// 修改列名
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int num = 0;
            UserSettingDA dataAccess = new UserSettingDA();
            // Only the first column whose Description equals the old header is renamed; if none
            // matches, the layout is still rebuilt and saved unchanged.
            UserSettingEntity userSetting = dataAccess.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSetting != null)
            {
                // -3 marks a user with no stored layout, which the client can tell apart from an
                // update result.
                if (userSetting.GID != null) //--已存在
                {
                    gridEntity = GetSettingXml(userSetting.Xml);
                    foreach (GridColumnEntity columnEntity in gridEntity.Columns)
                    {
                        if (columnEntity.Description.Equals(tempOldHeader))
                        {
                            columnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The XML is rebuilt from the entity by GetUserSettingXml, so the element
                    // order stays what GetSettingXml expects.
                    userSetting.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    num = dataAccess.UpdateUserSetting(userSetting);
                }
                else{
                    num = -3;
                }
            }
            else
            {
                num = -3;
            }
            return num;
        }

        /// <summary>
        /// Returns {"show":PagePreCount,"columns":[...]} with columns in ascending Index order, or
        /// -3 when the user has no stored layout.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA dataAccess = new UserSettingDA();
            UserSettingEntity userSetting = dataAccess.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder builder = new StringBuilder();
            if (userSetting != null)
            {
                if (userSetting.GID != null) //--已存在
                {
                    gridEntity = GetSettingXml(userSetting.Xml);
                    builder.Append("{");
                    builder.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    builder.Append("\"columns\":");
                    //--将列按下标排序
                    int j = 0;
                    StringBuilder columnJson = new StringBuilder();
                    StringBuilder json;
                    // For each position j from 0 to Count-1, the first column with Index j is
                    // emitted; an index no column has is skipped, and a duplicate index is never
                    // emitted. For example, indexes 1, 0, 3 emit index 0 and index 1, and drop
                    // index 3 because j stops at 2.
                    for (; gridEntity.Columns.Count > j; j++)
                    {
                        foreach (GridColumnEntity columnEntity in gridEntity.Columns)
                        {
                            if (columnEntity.Index == j)
                            {
                                json = new StringBuilder();
                                json.Append("{\"name\":\"" + columnEntity.Name + "\",");
                                json.Append("\"description\":\"" + columnEntity.Description + "\",");
                                json.Append("\"index\":" + columnEntity.Index + ",");
                                json.Append("\"width\":" + columnEntity.Width + ",");
                                json.Append("\"visible\":" + columnEntity.VisibleState);
                                columnJson.Append(json.ToString() + "},");
                                break;
                            }
                        }
                    }
                    // Drops the trailing comma left by the last column; with no columns the result
                    // is [].
                    string strc = columnJson.ToString().Trim();
                    if (strc.EndsWith(","))
                    {
                        strc = strc.Substring(0, strc.Length - 1);
                    }
                    strc = "[" + strc + "]";
                    builder.Append(strc);
                    builder.Append("}");

                }
                else
                {
                    builder.Append("-3");
                }
            }
            else
            {
                builder.Append("-3");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Reads the layout by position, not by element name. Under the root, children 0 to 5 must
        /// be GID, userid, create-time, columns, group-by and page (page-default, page-pre), the
        /// order GetUserSettingXml writes. ChildNodes[0] must be the root element itself.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument settingDoc = new XmlDocument();
            GridEntity setting = new GridEntity();
            try
            {
                settingDoc.LoadXml(strXml);
                setting.GID = settingDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                setting.UserID = settingDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // create-time is parsed from the text GetUserSettingXml wrote with
                // DateTime.ToString.
                setting.CreateTime = DateTime.Parse(settingDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                int j = settingDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;//columns
                for (int n = 0; n < j; n++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    // Only children 0 to 3 of each column are read, as name, description, index
                    // and width.
                    columnEntity.Name = settingDoc.ChildNodes[0].ChildNodes[3].ChildNodes[n].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = settingDoc.ChildNodes[0].ChildNodes[3].ChildNodes[n].ChildNodes[1].InnerText.Trim();
                    columnEntity.Index = int.Parse(settingDoc.ChildNodes[0].ChildNodes[3].ChildNodes[n].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = int.Parse(settingDoc.ChildNodes[0].ChildNodes[3].ChildNodes[n].ChildNodes[3].InnerText.Trim());
                    columns.Add(columnEntity);
                }
                setting.Columns = columns;
                setting.GroupBy = settingDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // Child 0 of page is page-default and child 1 is page-pre; PagePreCount becomes
                // the "show" value in GetUserSettingJson.
                setting.DefaultPrePageCount = int.Parse(settingDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                setting.PagePreCount = int.Parse(settingDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return setting;
        }

        /// <summary>
        /// Sends a COUNT(*) over the same filter as the list to LogDA.GetPageTotal and returns its
        /// integer result, which the page handle writes out.
        /// </summary>
        private int GetPageInfo()
        {
            //--首先保发送 列表数据
            LogDA cda = new LogDA();
            StringBuilder builder = new StringBuilder();
            string strsql = string.Format("SELECT COUNT(*) FROM wms WHERE 1=1 and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim()); 

            int pageRowCount = cda.GetPageTotal(strsql);
            return pageRowCount;//--总页数
        }

        /// <summary>
        /// Builds one page of grid rows with the same filter, order and skip logic as getfpk2,
        /// reorders the columns by the user's layout, and writes
        /// {rows:[{id:"GID",data:["0",...]},...]}.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA cda = new LogDA();
            StringBuilder builder = new StringBuilder();
            string strsql = "";
            string strSelect = "";
            string strWhere = "";
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)//首页
                {
                    // ISLOCK is returned as '1' or '0', and WMSDATE as char(10) of style 20, which
                    // keeps only the year-month-day part.
                    strsql = string.Format(
                         "SELECT {0} GID,ISLOCK=(case ISLOCK when 'True' then '1' when 'False' then '0' end),blno,WMSNO,CUSTOMERNAME,STORAGENAME,TRUCKNAME,GOODSNAME,GOODSMODEL,isnull(GOODSPACK,0),isnull(GOODSPACKSTOCK,0),isnull(GOODSRKSL,0),isnull(GOODSSTOCK,0),isnull(ARFEE,0),isnull(APFEE,0),WMSOP,convert(char(10),WMSDATE,20) AS WMSDATE "
                         + "FROM wms "
                         + "WHERE 1=1 and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY WMSDATE desc,WMSNO desc",
                            "top " + tempShowPage);
                }
                else//第N页
                {
                    // Same skip as getfpk2: size 20 on page 3 excludes the first 40 GIDs and
                    // returns rows 41 to 60.
                    strWhere = "top " + (tempShowPage * (tempCurPage - 1));
                    strSelect = "top " + tempShowPage;

                    strsql = "SELECT GID,ISLOCK=(case ISLOCK when 'True' then '1' when 'False' then '0' end),blno,WMSNO,CUSTOMERNAME,STORAGENAME,TRUCKNAME,GOODSNAME,GOODSMODEL,isnull(GOODSPACK,0),isnull(GOODSPACKSTOCK,0),isnull(GOODSRKSL,0),isnull(GOODSSTOCK,0),isnull(ARFEE,0),isnull(APFEE,0),WMSOP,convert(char(10),WMSDATE,20) AS WMSDATE "
                        + "FROM (SELECT {1} * FROM wms WHERE "
                        + "GID NOT IN (SELECT {0} GID FROM wms where 1=1 and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY WMSDATE desc,WMSNO desc) "
                        + "and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY WMSDATE desc,WMSNO desc) AS A";


                    strsql = string.Format(
                              strsql, strWhere, strSelect); 


                }
            }
            else
            {
                 // 1>1 returns the columns but no rows, so the output is {rows:[]}.
                 strsql = " SELECT GID,ISLOCK=(case ISLOCK when 'True' then '1' when 'False' then '0' end),blno,WMSNO,CUSTOMERNAME,STORAGENAME,TRUCKNAME,GOODSNAME,GOODSMODEL,isnull(GOODSPACK,0),isnull(GOODSPACKSTOCK,0),isnull(GOODSRKSL,0),isnull(GOODSSTOCK,0),isnull(ARFEE,0),isnull(APFEE,0),WMSOP,convert(char(10),WMSDATE,20) AS WMSDATE "
                + "FROM wms "
                + "WHERE 1>1 and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY WMSDATE desc,WMSNO desc";
            }
            // GetSqlDataIndex keeps GID at column 0 and orders the other columns by the user's
            // layout, so the data array follows that order.
            DataTable tableDataIndex = GetSqlDataIndex(cda.GetExcuteSql(strsql).Tables[0]);
            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < tableDataIndex.Rows.Count; i++)
            {

                // Column 0 becomes the row id; the data array starts with a fixed "0" cell before
                // the reordered columns.
                builder.Append("{id:\"" + tableDataIndex.Rows[i][0].ToString() + "\",");
                builder.Append("data:[");
                builder.Append("\"0\",");
                for (int j = 1; j < tableDataIndex.Columns.Count; j++)
                {
                    string strsd = tableDataIndex.Rows[i][j].ToString();
                    // Backslashes are doubled before quotes are escaped, or the backslash added
                    // for a quote would be doubled too; line breaks become two spaces so each
                    // value stays on one line.
                    strsd = strsd.Replace("\\", "\\\\").Replace("\"", "\\\"");
                    strsd = strsd.Replace("\r\n", "  ");
                    strsd = strsd.Replace("\n", "  ");

                    if (j == tableDataIndex.Columns.Count - 1)
                    {
                        builder.Append("\"" + strsd + "\"");
                    }
                    else
                    {
                        builder.Append("\"" + strsd + "\",");
                    }
                }
                // The last cell and the last row get no trailing comma.
                if (i == tableDataIndex.Rows.Count - 1)
                {
                    builder.Append("]}");
                }
                else
                {
                    builder.Append("]},");
                }
            }
            builder.Append("]");
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// Wraps the COUNT(*) result in the same rows format and adds a userdata object keyed by
        /// column name. The count query has one column, so the inner loop never runs, and the
        /// output is {rows:[{id:"N",userdata:{},data:[]}]} with N the count.
        /// </summary>
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            //--首先保发送 列表数据
            LogDA cda = new LogDA();
            StringBuilder builder = new StringBuilder();
            StringBuilder userData = new StringBuilder();
            StringBuilder sbRow = new StringBuilder();
            string strsql = string.Format("SELECT COUNT(*) FROM wms WHERE 1=1 and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim()); 

            DataTable tableDataIndex = cda.GetExcuteSql(strsql).Tables[0];
            builder.Append("{");
            builder.Append("rows:[");

            for (int i = 0; i < tableDataIndex.Rows.Count; i++)
            {
                builder.Append("{id:\"" + tableDataIndex.Rows[i][0].ToString() + "\",");
                userData.Append("userdata:{");
                sbRow.Append("data:[");
                for (int j = 1; j < tableDataIndex.Columns.Count; j++)
                {
                    if (j == tableDataIndex.Columns.Count - 1)
                    {
                        userData.Append("\"" + tableDataIndex.Columns[j].ColumnName + "\":\"" + tableDataIndex.Rows[i][j].ToString() + "\"");
                        sbRow.Append("\"" + tableDataIndex.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        userData.Append("\"" + tableDataIndex.Columns[j].ColumnName + "\":\"" + tableDataIndex.Rows[i][j].ToString() + "\",");
                        sbRow.Append("\"" + tableDataIndex.Rows[i][j].ToString() + "\",");
                    }
                }
                userData.Append("}");
                sbRow.Append("]");
                builder.Append(userData.ToString() + ",");
                builder.Append(sbRow);
                if (i == tableDataIndex.Rows.Count - 1)
                {
                    builder.Append("}");
                }
                else
                {
                    builder.Append("},");
                }
            }
            builder.Append("]");
            builder.Append("}");
            return builder.ToString();
        }

        /// <summary>
        /// 获取排序后的表
        /// 按大小的下标排序
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA dataAccess = new UserSettingDA();
            // Without a stored layout, or with one whose GID is null, the table is returned
            // exactly as queried.
            UserSettingEntity userSetting = dataAccess.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder builder = new StringBuilder();
            DataTable tableDataIndex = new DataTable();
            if (userSetting != null)
            {
                if (userSetting.GID != null) //--已存在
                {
                    gridEntity = GetSettingXml(userSetting.Xml);
                    int j = 0;
                    StringBuilder columnJson = new StringBuilder();
                    //--将列按下标排序
                    tableDataIndex.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                        DataRow row = tableDataIndex.NewRow();
                        row[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
                        tableDataIndex.Rows.Add(row);
                    }
                    // Columns follow the layout's Index order from 0 and are matched to query
                    // columns by name, never against column 0. Layout entries with no matching
                    // column and query columns the layout omits are left out; for example, layout
                    // WMSNO=0, blno=1 gives GID, WMSNO, blno.
                    for (; gridEntity.Columns.Count > j; j++)
                    {
                        foreach (GridColumnEntity columnEntity in gridEntity.Columns)
                        {
                            if (columnEntity.Index == j)
                            {
                                for (int n = 1; n < tempTable.Columns.Count; n++)
                                {
                                    if (tempTable.Columns[n].ColumnName.Equals(columnEntity.Name))
                                    {
                                        tableDataIndex.Columns.Add(tempTable.Columns[n].ColumnName, tempTable.Columns[n].DataType);
                                        for (int i = 0; i < tempTable.Rows.Count; i++)
                                        {
                                            // Every value is copied through ToString;
                                            // GetLogContent reads the cells back as text.
                                            tableDataIndex.Rows[i][tempTable.Columns[n].ColumnName] = tempTable.Rows[i][tempTable.Columns[n].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }else{
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }
            return tableDataIndex;
        }

        /// <summary>
        /// Writes the layout as user-settings with children in the fixed order GID, userid,
        /// create-time, columns, group-by, page. GetSettingXml reads them by position, so any
        /// change to the order here must be made there too.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument settingDoc = new XmlDocument();
            XmlElement setting = settingDoc.CreateElement("user-settings");
            XmlElement GID = settingDoc.CreateElement("GID");
            GID.InnerText = gridEntity.GID;
            setting.AppendChild(GID);
            XmlElement userID = settingDoc.CreateElement("userid");
            userID.InnerText = gridEntity.UserID;
            setting.AppendChild(userID);
            XmlElement createTime = settingDoc.CreateElement("create-time");
            createTime.InnerText = gridEntity.CreateTime.ToString();
            setting.AppendChild(createTime);
            XmlElement columns = settingDoc.CreateElement("columns");
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                XmlElement column = settingDoc.CreateElement("column");

                XmlElement columnName = settingDoc.CreateElement("name");
                columnName.InnerText = columnEntity.Name;
                column.AppendChild(columnName);

                XmlElement description = settingDoc.CreateElement("description");
                description.InnerText = columnEntity.Description;
                column.AppendChild(description);

                XmlElement index = settingDoc.CreateElement("index");
                index.InnerText = columnEntity.Index.ToString();
                column.AppendChild(index);

                XmlElement width = settingDoc.CreateElement("width");
                width.InnerText = columnEntity.Width.ToString();
                column.AppendChild(width);

                XmlElement visible = settingDoc.CreateElement("visible");
                visible.InnerText = columnEntity.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }
            setting.AppendChild(columns);
            XmlElement group = settingDoc.CreateElement("group-by");
            group.InnerText = gridEntity.GroupBy;
            setting.AppendChild(group);
            XmlElement pageType = settingDoc.CreateElement("page");
            XmlElement defaultType = settingDoc.CreateElement("page-default");
            defaultType.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageType.AppendChild(defaultType);
            XmlElement preType = settingDoc.CreateElement("page-pre");
            preType.InnerText = gridEntity.PagePreCount.ToString();
            pageType.AppendChild(preType);
            setting.AppendChild(pageType);
            // The root is appended only after it is fully built; the document gets no declaration,
            // so the root is ChildNodes[0] when read back.
            settingDoc.AppendChild(setting);
            return settingDoc;
        }

    }
}
