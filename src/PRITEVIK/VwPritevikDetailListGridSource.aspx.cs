/*
 * Answers grid requests against the VW_WMS_DETAIL_ZX view, and the handle query value picks what
 * is written back. The reply can be the user's column settings as JSON, a row count, one page of
 * rows, page-level or overall sums of eight quantity and fee columns, a column-header rename, or
 * the export SQL text. Page_Load first requires a session user id and turns the sel query value
 * into a filter kept in ViewState, which every query appends after WHERE 1=1. Row data passes
 * through GetSqlDataIndex, which reorders columns by the user's saved grid settings. Those
 * settings are stored as XML, read by GetSettingXml and written back by GetUserSettingXml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.PRITEVIK
{
    public partial class VwPritevikDetailListGridSource : System.Web.UI.Page
    {
        public string strUserID = "";
        private int iCurrentPage;
        private int iShowPage;
        private string strHandle;
        /// <summary>
        /// Settings type key passed, together with the user id, on every settings lookup in this
        /// class.
        /// </summary>
        private string strType = "51";
        private string strOldHeader;
        private string strNewHeader;
        public string strgids = "";

        /// <summary>
        /// 加载Grid数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {             
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric value. When absent, both paging values stay 0,
                // which GetLogContent answers with an empty row set.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            // Reset on every request so the filter is always a string, empty when no sel is given,
            // and the ToString calls in the query builders always have a value.
            this.ViewState["hid_sel"] = "";
            if (Request.QueryString["sel"] != null && Request.QueryString["sel"].ToString().Trim() != "")
            {
                UnicodeEncoding enc = new UnicodeEncoding();
                String strNewHeader = enc.GetString(enc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["sel"].ToString().Trim())));
                //查询条件：and 之后的条件经 SqlCondition 检查，整体作为一项
                this.ViewState["hid_sel"] = SqlCondition.CheckedAnd(strNewHeader);
            }

            string strRet = "";
            // strHandle was lower-cased when read and each test compares against a different word,
            // so at most one of the independent branches below writes a reply.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strRet = "-2";
                    }
                }
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Arguments go page size first, then page number.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers must be present, or -1 is written. They are unescaped the same
                    // way as sel.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding enc = new UnicodeEncoding();
                        strOldHeader = enc.GetString(enc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = enc.GetString(enc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }

                if (strHandle == "getfpk2")
                {
                    Response.Write(getfpk2(iShowPage, iCurrentPage));
                }
                if (strHandle == "getfpk")
                {
                    Response.Write(getfpk());
                }

                if (strHandle.Trim().ToLower().Equals("excel"))
                {          
                    strRet = "";
                    // Writes back the SQL text itself, not data: the list columns without NID, the
                    // current filter, and the same sort order the list uses.
                    strRet = "SELECT CUSTOMERNAME, STORAGENAME,AREANAME, GOODSNAME, GOODSMODEL, WMSNO, CLIENTBSNO, OUTBSNO, CLIENTBSNO_OUT, WMSDATE, DODATE_OUT, GOODSRKSL, GOODSPFSL_OUT,GOODSSTOCK,GOODSPACK,GOODSPACKPFSL_OUT,GOODSPACKSTOCK, CHARGEUNIT, ARFEE, APFEE, ARFEE_OUT, APFEE_OUT, REMARK, REMARK_OUT, TRUCKNAME, TRUCKNAME_OUT, TRUCKNO_OUT, WMSOP, STOREMAN, WMSOP_OUT, STOREMAN_OUT FROM VW_WMS_DETAIL_ZX WHERE 1=1  "+ this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY DODATE_OUT desc,CREATETIME_OUT desc,WMSNO, CLIENTBSNO, OUTBSNO, CLIENTBSNO_OUT, GOODSNAME, GOODSMODEL";
                    Response.Write(strRet);
                }
            }
            else
            {
                strRet = "-1";
            }
        }
        //取分页求和
        private String getfpk2(int tempShowPage, int tempCurPage)
        {
            // Sums eight columns over only the rows of the requested page, using the same page
            // selection as GetLogContent. Page 1 takes the first tempShowPage rows. A later page
            // drops the first tempShowPage*(tempCurPage-1) NIDs in grid order and takes the next
            // tempShowPage. Example: 20 rows per page on page 3 skips 40 NIDs and sums rows 41 to
            // 60.
            LogDA log = new LogDA();
            string strsql = "";
            string strsql2 = "";
            string strsql3 = "";
            strsql3 = "top " + (tempShowPage * (tempCurPage - 1)).ToString();
            strsql2 = "top " + tempShowPage;           
            if (tempCurPage == 1)
            {
                // isnull turns the sum over an empty page into 0, so the reply still holds numbers
                // rather than blanks.
                strsql = string.Format("SELECT isnull(sum(GOODSPACK),0) as GOODSPACK,isnull(sum(GOODSRKSL),0) as OODSRKSL,isnull(sum(ARFEE),0) as ARFEE, isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACKPFSL_OUT),0) as GOODSPACKPFSL_OUT, isnull(sum(GOODSPFSL_OUT),0) as GOODSPFSL_OUT, isnull(sum(ARFEE_OUT),0) as ARFEE_OUT,isnull(sum(APFEE_OUT),0) as  APFEE_OUT FROM (SELECT " + "top " + tempShowPage + @" * from VW_WMS_DETAIL_ZX WHERE 1=1  "+ this.ViewState["hid_sel"].ToString().Trim()+ " ORDER BY DODATE_OUT desc,CREATETIME_OUT desc,WMSNO, CLIENTBSNO, OUTBSNO, CLIENTBSNO_OUT, GOODSNAME, GOODSMODEL ) as a");
            }
            else
            {
                strsql = string.Format("SELECT isnull(sum(GOODSPACK),0) as GOODSPACK,isnull(sum(GOODSRKSL),0) as OODSRKSL,isnull(sum(ARFEE),0) as ARFEE, isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACKPFSL_OUT),0) as GOODSPACKPFSL_OUT, isnull(sum(GOODSPFSL_OUT),0) as GOODSPFSL_OUT, isnull(sum(ARFEE_OUT),0) as ARFEE_OUT,isnull(sum(APFEE_OUT),0) as  APFEE_OUT FROM (select * from (SELECT " + "top " + tempShowPage + @" * FROM VW_WMS_DETAIL_ZX " +
                    "WHERE NID NOT IN (SELECT " + strsql3 + " NID FROM VW_WMS_DETAIL_ZX where 1=1  " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY DODATE_OUT desc,CREATETIME_OUT desc,WMSNO, CLIENTBSNO, OUTBSNO, CLIENTBSNO_OUT, GOODSNAME, GOODSMODEL)  " +
                    this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY DODATE_OUT desc,CREATETIME_OUT desc,WMSNO, CLIENTBSNO, OUTBSNO, CLIENTBSNO_OUT, GOODSNAME, GOODSMODEL) AS A) as v");
            }
            // Values are read by position after GetSqlDataIndex. When the user has saved settings,
            // their column order decides which sum lands in which slot; with no settings the
            // SELECT order holds, GOODSPACK first. The reply is the eight values joined by commas.
            System.Data.DataTable objDT = GetSqlDataIndex(log.GetExcuteSql(strsql).Tables[0]);
            strsql = objDT.Rows[0][0].ToString().Trim() + "," + objDT.Rows[0][1].ToString().Trim() + "," + objDT.Rows[0][2].ToString().Trim() + "," + objDT.Rows[0][3].ToString().Trim() + "," + objDT.Rows[0][4].ToString().Trim() + "," + objDT.Rows[0][5].ToString().Trim() + "," + objDT.Rows[0][6].ToString().Trim() + "," + objDT.Rows[0][7].ToString().Trim();
            return strsql;
        }
        //不取分页
        private String getfpk()
        {
            LogDA log = new LogDA();
            // Same eight sums as getfpk2, but over every row matching the filter, ignoring paging.
            // The positional read follows the same column-order rule.
            string strsql = "SELECT isnull(sum(GOODSPACK),0) as GOODSPACK,isnull(sum(GOODSRKSL),0) as OODSRKSL,isnull(sum(ARFEE),0) as ARFEE, isnull(sum(APFEE),0) as APFEE,isnull(sum(GOODSPACKPFSL_OUT),0) as GOODSPACKPFSL_OUT, isnull(sum(GOODSPFSL_OUT),0) as GOODSPFSL_OUT, isnull(sum(ARFEE_OUT),0) as ARFEE_OUT,isnull(sum(APFEE_OUT),0) as  APFEE_OUT FROM VW_WMS_DETAIL_ZX WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim();
            System.Data.DataTable objDT = GetSqlDataIndex(log.GetExcuteSql(strsql).Tables[0]);
            strsql = objDT.Rows[0][0].ToString().Trim() + "," + objDT.Rows[0][1].ToString().Trim() + "," + objDT.Rows[0][2].ToString().Trim() + "," + objDT.Rows[0][3].ToString().Trim()
                + "," + objDT.Rows[0][4].ToString().Trim() + "," + objDT.Rows[0][5].ToString().Trim() + "," + objDT.Rows[0][6].ToString().Trim() + "," + objDT.Rows[0][7].ToString().Trim();
            return strsql;
        }
        /// <summary>
        /// 修改Grid列的名称
        /// </summary>
        /// <param name="tempOldHeader">旧的列的名称</param>
        /// <param name="tempNewHeader">新的列的名称</param>
        /// <returns>1：更改成功；-3：更改失败</returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Loads the user's settings and renames the first column whose description equals the
            // old header. It then serializes the whole grid back to XML, saves it and returns the
            // save's result. When no description matches, the settings are still saved unchanged.
            // -3 means there is no settings row or the row has no GID.
            int iResult = 0;
            UserSettingDA eUserSettingDA = new UserSettingDA();
            //获取该用户的Grid显示设置
            UserSettingEntity objUserSetting = eUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity objGrid = null;
            //如果该用户没有Grid显示设置则直接返回-3
            if (objUserSetting != null)
            {
                if (objUserSetting.GID != null)
                {
                    objGrid = GetSettingXml(objUserSetting.Xml);
                    foreach (GridColumnEntity tempItem in objGrid.Columns)
                    {
                        // The comparison is exact and case-sensitive, and break leaves any later
                        // column with the same description untouched.
                        if (tempItem.Description.Equals(tempOldHeader))
                        {
                            tempItem.Description = tempNewHeader;
                            break;
                        }
                    }
                    objUserSetting.Xml = GetUserSettingXml(objGrid).OuterXml;
                    iResult = eUserSettingDA.UpdateUserSetting(objUserSetting);
                }
                else
                {
                    iResult = -3;
                }
            }
            else
            {
                iResult = -3;
            }
            return iResult;
        }

        /// <summary>
        /// 返回给客户端的用户对日志查询显示设置的JSON格式字符串
        /// </summary>
        /// <returns>用户对日志查询显示设置的JSON格式字符串</returns>
        private string GetUserSettingJson()
        {
            // Builds {"show":page size,"columns":[...]} with the columns in display order, or
            // returns -3 when the user has no usable settings.
            UserSettingDA eUserSettingDA = new UserSettingDA();
            //获取该用户的Grid显示设置
            UserSettingEntity objUserSetting = eUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity objGrid = null;
            StringBuilder strBuilder = new StringBuilder();
            //如果该用户没有Grid显示设置则返回-3
            if (objUserSetting != null)
            {
                if (objUserSetting.GID != null)
                {
                    objGrid = GetSettingXml(objUserSetting.Xml);
                    strBuilder.Append("{");
                    strBuilder.Append("\"show\":" + objGrid.PagePreCount + ",");
                    strBuilder.Append("\"columns\":");
                    int i = 0;
                    StringBuilder temp = new StringBuilder();
                    // Walks i from 0 to Count-1 and emits the first column whose Index equals i,
                    // so the output follows Index, not storage order. Indexes outside that range
                    // are left out: with three columns indexed 0, 1 and 3, only the first two
                    // appear.
                    while (objGrid.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gcItem in objGrid.Columns)
                        {
                            if (gcItem.Index == i)
                            {
                                StringBuilder cellBuilder = new StringBuilder();
                                cellBuilder.Append("{\"name\":\"" + gcItem.Name + "\",");
                                // Only the description is escaped for JavaScript. The name goes in
                                // as stored, and visible is written as the raw integer.
                                cellBuilder.Append("\"description\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(gcItem.Description) + "\",");
                                cellBuilder.Append("\"index\":" + gcItem.Index.ToString() + ",");
                                cellBuilder.Append("\"width\":" + gcItem.Width.ToString() + ",");
                                cellBuilder.Append("\"visible\":" + gcItem.VisibleState.ToString());
                                temp.Append(cellBuilder.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    string strTempColumns = temp.ToString().Trim();
                    // Drops the comma after the last column before wrapping the list in brackets.
                    // If no column matched, the result is [].
                    if (strTempColumns.EndsWith(","))
                    {
                        strTempColumns = strTempColumns.Substring(0, strTempColumns.Length - 1);
                    }
                    strTempColumns = "[" + strTempColumns + "]";
                    strBuilder.Append(strTempColumns);
                    strBuilder.Append("}");
                }
                else
                {
                    strBuilder.Append("-3");
                }
            }
            else
            {
                strBuilder.Append("-3");
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// 读取保存在数据库中的XML数据
        /// </summary>
        /// <param name="strXml">要分析的XML字符串</param>
        /// <returns>GridEntity</returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the settings XML by node position, not by element name, so the layout must
            // match GetUserSettingXml. The root must be the document's first node, followed in
            // order by GID, userid, create-time, columns, group-by and page (page-default, then
            // page-pre). Each column holds name, description, index and width, plus an optional
            // fifth visible node; without that node, VisibleState is not set here.
            XmlDocument doc = new XmlDocument();
            GridEntity eGridEntity = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                eGridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                eGridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // Parsed with the current culture, matching the culture-dependent ToString that
                // GetUserSettingXml uses when writing it.
                eGridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                System.Collections.Generic.IList<GridColumnEntity> iCol = new System.Collections.Generic.List<GridColumnEntity>();
                int iColumnCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int iNum = 0; iNum < iColumnCount; iNum++)
                {
                    GridColumnEntity eGridColumn = new GridColumnEntity();
                    eGridColumn.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[iNum].ChildNodes[0].InnerText.Trim();
                    eGridColumn.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[iNum].ChildNodes[1].InnerText.Trim();
                    eGridColumn.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[iNum].ChildNodes[2].InnerText.Trim());
                    eGridColumn.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[iNum].ChildNodes[3].InnerText.Trim());
                    if (doc.ChildNodes[0].ChildNodes[3].ChildNodes[iNum].ChildNodes.Count > 4)
                    {
                        eGridColumn.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[iNum].ChildNodes[4].InnerText.Trim());
                    }
                    iCol.Add(eGridColumn);
                }
                eGridEntity.Columns = iCol;
                eGridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                eGridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                eGridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception e)
            {
                throw e;
            }
            return eGridEntity;
        }

        /// <summary>
        /// 获取总行数
        /// </summary>
        /// <returns>返回符合条件的总行数</returns>
        private int GetPageInfo()
        {
            // Counts every row matching the filter; Page_Load writes the number as text for the
            // page handle.
            LogDA logExcute = new LogDA();
            StringBuilder strReturn = new StringBuilder();
            string strSql = string.Empty;
            strSql = string.Format("SELECT COUNT(*) FROM VW_WMS_DETAIL_ZX WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim());
            int rowCount = logExcute.GetPageTotal(strSql);          
             return rowCount;
        }

        /// <param name="tempShowPage">每页显示行数</param>
        /// <param name="tempCurPage">当前页</param>
        /// <returns>返回用户查询日志的的JSON格式字符串</returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logExcute = new LogDA();
            StringBuilder strBuilder = new StringBuilder();
            string strSql = "";
            string strSql2 = "";
            string strSql3 = "";
            // Paging needs a positive page size and page number. Otherwise WHERE 1<0 returns no
            // rows but keeps the column list, giving {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
               
                if (tempCurPage == 1)
                {
                    strSql = string.Format(@"SELECT " + "top " + tempShowPage + " NID, CUSTOMERNAME, STORAGENAME,AREANAME, GOODSNAME, GOODSMODEL, WMSNO, CLIENTBSNO, OUTBSNO, CLIENTBSNO_OUT, WMSDATE, DODATE_OUT, GOODSRKSL, GOODSPFSL_OUT,GOODSSTOCK,GOODSPACK,GOODSPACKPFSL_OUT,GOODSPACKSTOCK, CHARGEUNIT, ARFEE, APFEE, ARFEE_OUT, APFEE_OUT, REMARK, REMARK_OUT, TRUCKNAME, TRUCKNAME_OUT, TRUCKNO_OUT, WMSOP, STOREMAN, WMSOP_OUT, STOREMAN_OUT FROM VW_WMS_DETAIL_ZX WHERE 1=1  "+ this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY DODATE_OUT desc,CREATETIME_OUT desc,WMSNO, CLIENTBSNO, OUTBSNO, CLIENTBSNO_OUT, GOODSNAME, GOODSMODEL");
                }
                else
                {
                    // Later pages skip the first tempShowPage*(tempCurPage-1) NIDs in grid order
                    // and take the next tempShowPage. The filter is applied to both the inner and
                    // the outer query, so the skipped set and the page come from the same rows.
                    // Example: page 2 at 50 rows skips 50 NIDs.
                    strSql3 = "top " + (tempShowPage * (tempCurPage - 1)).ToString();
                    strSql2 = "top " + tempShowPage;
                    strSql = string.Format("SELECT " + "top " + tempShowPage + @" NID, CUSTOMERNAME, STORAGENAME,AREANAME, GOODSNAME, GOODSMODEL, WMSNO, CLIENTBSNO, OUTBSNO, CLIENTBSNO_OUT, WMSDATE, DODATE_OUT, GOODSRKSL, GOODSPFSL_OUT,GOODSSTOCK,GOODSPACK,GOODSPACKPFSL_OUT,GOODSPACKSTOCK, CHARGEUNIT, ARFEE, APFEE, ARFEE_OUT, APFEE_OUT, REMARK, REMARK_OUT, TRUCKNAME, TRUCKNAME_OUT, TRUCKNO_OUT, WMSOP, STOREMAN, WMSOP_OUT, STOREMAN_OUT 
                                           FROM VW_WMS_DETAIL_ZX " +
                                            " WHERE NID NOT IN (SELECT " + strSql3 + " NID FROM VW_WMS_DETAIL_ZX where 1=1  " + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY DODATE_OUT desc,CREATETIME_OUT desc,WMSNO, CLIENTBSNO, OUTBSNO, CLIENTBSNO_OUT, GOODSNAME, GOODSMODEL)  " +
                                            this.ViewState["hid_sel"].ToString().Trim() +" ORDER BY DODATE_OUT desc,CREATETIME_OUT desc,WMSNO, CLIENTBSNO, OUTBSNO, CLIENTBSNO_OUT, GOODSNAME, GOODSMODEL");
                }
            }
            else
            {
             
                strSql = @" SELECT NID, CUSTOMERNAME, STORAGENAME,AREANAME, GOODSNAME, GOODSMODEL,WMSNO, CLIENTBSNO, OUTBSNO, CLIENTBSNO_OUT, WMSDATE, DODATE_OUT, GOODSRKSL, GOODSPFSL_OUT,GOODSSTOCK,GOODSPACK,GOODSPACKPFSL_OUT,GOODSPACKSTOCK, CHARGEUNIT, ARFEE, APFEE, ARFEE_OUT, APFEE_OUT, REMARK, REMARK_OUT, TRUCKNAME, TRUCKNAME_OUT, TRUCKNO_OUT, WMSOP, STOREMAN, WMSOP_OUT, STOREMAN_OUT FROM VW_WMS_DETAIL_ZX WHERE 1<0";
            }
            // NID stays column 0 through GetSqlDataIndex and becomes each row's id. The remaining
            // columns follow the order in the user's settings.
            DataTable tempTable = GetSqlDataIndex(logExcute.GetExcuteSql(strSql).Tables[0]);          
            // The reply is a JavaScript object literal with unquoted keys rows, id and data, not
            // strict JSON.
            strBuilder.Append("{");
            strBuilder.Append("rows:[");
            for (int iRow = 0; iRow < tempTable.Rows.Count; iRow++)
            {
                strBuilder.Append("{id:\"" + tempTable.Rows[iRow][0].ToString() + "\",");
                strBuilder.Append("data:[");
                for (int z = 1; z < tempTable.Columns.Count; z++)
                {
                    String cells = tempTable.Rows[iRow][z].ToString();
                    // CRLF pairs are replaced first, then lone line feeds, each by two spaces, so
                    // every cell stays on one line inside its quoted string.
                    cells = cells.Replace("\r\n","  ");
                    cells = cells.Replace("\n", "  ");
                    if (z == tempTable.Columns.Count - 1)
                    {                       
                        strBuilder.Append("\"" + cells +"\"");
                    }
                    else
                    {                      
                        strBuilder.Append("\"" + cells + "\",");
                    }
                }
                // Commas go only between rows, so the last row closes with ]} alone.
                if (iRow == (tempTable.Rows.Count - 1))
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

        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            // Builds rows that carry both a userdata object of column name to value and a data
            // array, from a query that returns only the filtered row count. With that single
            // column the inner loop never runs, so the result is
            // {rows:[{id:"<count>",userdata:{},data:[]}]}.
            LogDA logExcute = new LogDA();
            StringBuilder strBuilder = new StringBuilder();
            StringBuilder sbudRow = new StringBuilder();
            StringBuilder sbudCell = new StringBuilder();
            string strSql = string.Format("SELECT COUNT(*) FROM VW_WMS_DETAIL_ZX WHERE 1=1  " + this.ViewState["hid_sel"].ToString().Trim());
            DataTable dtbl = logExcute.GetExcuteSql(strSql).Tables[0];
            strBuilder.Append("{");
            strBuilder.Append("rows:[");
            for (int iRow = 0; iRow < dtbl.Rows.Count; iRow++)
            {
                strBuilder.Append("{id:\"" + dtbl.Rows[iRow][0].ToString() + "\",");
                sbudRow.Append("userdata:{");
                sbudCell.Append("data:[");
                for (int z = 1; z < dtbl.Columns.Count; z++)
                {
                    if (z == dtbl.Columns.Count - 1)
                    {
                        //最后一列不加","
                        sbudRow.Append("\"" + dtbl.Columns[z].ColumnName + "\":\"" + dtbl.Rows[iRow][z].ToString() + "\"");
                        sbudCell.Append("\"" + dtbl.Rows[iRow][z].ToString() + "\"");
                    }
                    else
                    {
                        sbudRow.Append("\"" + dtbl.Columns[z].ColumnName + "\":\"" + dtbl.Rows[iRow][z].ToString() + "\",");
                        sbudCell.Append("\"" + dtbl.Rows[iRow][z].ToString() + "\",");
                    }
                }
                sbudRow.Append("}");
                sbudCell.Append("]");
                strBuilder.Append(sbudRow.ToString() + ",");
                strBuilder.Append(sbudCell);
                if (iRow == (dtbl.Rows.Count - 1))
                {
                    strBuilder.Append("}");
                }
                else
                {
                    strBuilder.Append("},");
                }
            }
            strBuilder.Append("]");
            strBuilder.Append("}");
            return strBuilder.ToString();
        }

        /// <summary>
        /// 根据用户在Grid中的显示列的设置重构可显示DataTabel
        /// </summary>
        /// <param name="tempTable">要重构的DataTabel</param>
        /// <returns>重构后的DataTabel</returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Rebuilds the table with column 0 first, followed only by the columns named in the
            // user's settings, in Index order. Data columns the settings do not name are dropped,
            // and setting names with no matching column are skipped. Without settings, or with
            // settings lacking a GID, the original table is returned untouched.
            UserSettingDA eUserSettingDA = new UserSettingDA();
            //获取该用户的Grid显示设置
            UserSettingEntity objUserSetting = eUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity objGrid = null;
            StringBuilder strBuilder = new StringBuilder();
            DataTable objReturn = new DataTable();
            //如果该用户没有Grid显示设置则直接返回原数据
            if (objUserSetting != null)
            {
                if (objUserSetting.GID != null)
                {
                    objGrid = GetSettingXml(objUserSetting.Xml);
                    int i = 0;
                    StringBuilder temp = new StringBuilder();
                    // Column 0 is copied first so that every row exists and later columns can be
                    // filled by row position.
                    objReturn.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int a = 0; a < tempTable.Rows.Count; a++)
                    {
                        DataRow drID = objReturn.NewRow();
                        drID[tempTable.Columns[0].ColumnName] = tempTable.Rows[a][tempTable.Columns[0].ColumnName].ToString();
                        objReturn.Rows.Add(drID);
                    }
                    // Same Index walk as GetUserSettingJson: i runs from 0 to Count-1 and the
                    // first setting with that Index wins. Example: settings ARFEE at 0 and
                    // GOODSNAME at 1 give NID, ARFEE, GOODSNAME.
                    while (objGrid.Columns.Count > i)
                    {
                        foreach (GridColumnEntity gcItem in objGrid.Columns)
                        {
                            if (gcItem.Index == i)
                            {
                                // The search starts at 1, so column 0, already copied, is never
                                // added a second time. Values are written as strings into columns
                                // that keep the source data type.
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(gcItem.Name))
                                    {
                                        objReturn.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int a = 0; a < tempTable.Rows.Count; a++)
                                        {
                                            objReturn.Rows[a][tempTable.Columns[j].ColumnName] = tempTable.Rows[a][tempTable.Columns[j].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        i++;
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
            return objReturn;
        }

        /// <summary>
        /// 返回用户显示设置的XmlDocument
        /// </summary>
        /// <param name="gridEntity">用户显示设置</param>
        /// <returns>XmlDocument</returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the grid settings in exactly the node order GetSettingXml reads. The visible
            // node is always included, so every saved column reloads with five child nodes.
            XmlDocument documnet = new XmlDocument();
            XmlElement root = documnet.CreateElement("user-settings");
            XmlElement gid = documnet.CreateElement("GID");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);
            XmlElement userid = documnet.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);
            XmlElement createTime = documnet.CreateElement("create-time");
            createTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTime);
            XmlElement columns = documnet.CreateElement("columns");
            foreach (GridColumnEntity gridColumn in gridEntity.Columns)
            {
                XmlElement column = documnet.CreateElement("column");
                XmlElement columnName = documnet.CreateElement("name");
                columnName.InnerText = gridColumn.Name;
                column.AppendChild(columnName);
                XmlElement description = documnet.CreateElement("description");
                description.InnerText = gridColumn.Description;
                column.AppendChild(description);
                XmlElement index = documnet.CreateElement("index");
                index.InnerText = gridColumn.Index.ToString();
                column.AppendChild(index);
                XmlElement width = documnet.CreateElement("width");
                width.InnerText = gridColumn.Width.ToString();
                column.AppendChild(width);
                XmlElement visible = documnet.CreateElement("visible");
                visible.InnerText = gridColumn.VisibleState.ToString();
                column.AppendChild(visible);
                columns.AppendChild(column);
            }
            root.AppendChild(columns);
            XmlElement groupBy = documnet.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupBy);
            XmlElement page = documnet.CreateElement("page");
            XmlElement pageDefault = documnet.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);
            XmlElement pagePre = documnet.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);
            root.AppendChild(page);

            // The root is the document's only child, so GetSettingXml finds it as ChildNodes[0].
            documnet.AppendChild(root);
            return documnet;
        }
   }
}
