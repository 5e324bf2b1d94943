/*
 * Answers query-string requests with plain text for a grid of sea-export records. The grid lists
 * op_seae rows whose BSNO has a non-deleted op_blissue row with BLSTATUS '提单签收' and none with
 * '提单签出'. Page_Load checks the session user and reads the handle parameter, then writes one of
 * four things: the user's grid settings as JSON, a record count, one page of rows, or the result
 * of renaming a column header. The grid settings are stored as an XML string in a per-user setting
 * record. GetSettingXml parses that XML by node position into a GridEntity, and GetUserSettingXml
 * writes it back in the same order. A row filter taken from strSel is kept in ViewState and
 * spliced into every query.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.Data;


using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Shipping
{
    /// 提单签出列表数据源
    public class SeaExportInfoBlissueCheckoutGridSource : System.Web.UI.Page
    {
        #region 自定义变量
        /// <summary>
        /// Setting type passed with the user id to every GetUserSettingByUserIDType call, so
        /// reading, reordering and renaming all work on the same per-user setting record.
        /// </summary>
        private string strType = "5";

        /// <summary>
        /// Page number from cur_page, starting at 1. It stays 0 when the parameter is absent, and
        /// the list handler then runs its no-rows query.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page from show_page. It also stays 0 when absent, which likewise selects the
        /// no-rows query.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Trimmed, lowercased handle value that picks the response. It stays null when the
        /// parameter is missing, and then nothing is written.
        /// </summary>
        private string strHandle;
        /// <summary>
        /// Filled only for the rename handle, after the same unescaping used for strSel.
        /// </summary>
        private string strOldHeader;
        private string strNewHeader;
        /// <summary>
        /// Set from the session before any handler runs. Every setting lookup and update in this
        /// class uses it.
        /// </summary>
        public string strUserID;
        #endregion

        /// 页面加载
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check comes first. Without USERID the request goes to the error page,
            // and return keeps every later step from running, so no setting is read for an unknown
            // user.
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
                // Because the handle is lowercased here, handle matching ignores case. The handler
                // checks below trim and lowercase it again.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on non-numeric text, so a malformed cur_page or show_page fails
                // the request rather than falling back to zero.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
 
     #region 检测条件
            if (Request.QueryString["strSel"] != null)
            {
                System.Text.UnicodeEncoding encode = new System.Text.UnicodeEncoding();
                ViewState["strSel"] = encode.GetString(encode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["strSel"].ToString().Trim())));
            }
            #endregion

            string strMessage = "";
            if (strHandle != null)
            {
                //判断
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strMessage = "-2";
                    }
                }

                //判断页面显示格式
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Each handle is tested separately, but strHandle holds a single value, so at
                    // most one branch writes. An unknown handle writes nothing.
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the decimal count. It is 0 when strSel is missing or blank, because
                    // no query runs then.
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // The arguments go in the order rows-per-page, then page number, which is the
                    // reverse of the field order above.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                //表头数据存储
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required. If either is missing, the response is "-1" and no
                    // setting is touched.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding encode = new System.Text.UnicodeEncoding();
                        strOldHeader = encode.GetString(encode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = encode.GetString(encode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // The integer is written as text: the update result from the data layer,
                        // or -3 when the user has no usable setting.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
            }
            else
            {
                strMessage = "-1";
            }

        }

        /// 更新表头
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns -3 when no setting record exists or its GID is null. Otherwise it returns
            // what UpdateUserSetting reports.
            int strReturn = 0;

            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    // Only the first column whose description exactly equals the old header (as
                    // trimmed during parsing) is renamed. If none matches, the setting is still
                    // saved back with no change.
                    foreach (var item in gridEntity.Columns)
                    {
                        if (item.Description.Equals(tempOldHeader))
                        {
                            item.Description = tempNewHeader;
                            break;
                        }
                    }

                    // Reserializing through GetUserSettingXml keeps the child order that
                    // GetSettingXml reads by position, so the saved XML parses again on the next
                    // request.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    strReturn = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    strReturn = -3;
                }
            }
            else
            {
                strReturn = -3;
            }

            return strReturn;

        }


        /// 用户配置
        private string GetUserSettingJson()
        {
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strRow = new StringBuilder();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    strRow.Append("{");
                    // "show" carries PagePreCount, the second child of the page element, not
                    // DefaultPrePageCount.
                    strRow.Append("\"show\":" + gridEntity.PagePreCount + ",");


                    strRow.Append("\"columns\":");

                    //列表头信息
                    int i = 0;
                    StringBuilder strRowDetail = new StringBuilder();
                    // Emits columns in Index order. For each position i from 0 to Count-1, the
                    // first column whose Index equals i is written. Example: indexes 2, 0, 1 come
                    // out in the order 0, 1, 2. A duplicate index, or an index outside 0..Count-1,
                    // leaves a column out of the output.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (var item in gridEntity.Columns)
                        {
                            if (item.Index == i)
                            {
                                StringBuilder strHeader = new StringBuilder();
                                strHeader.Append("{\"name\":\"" + item.Name + "\",");
                                strHeader.Append("\"description\":\"" + item.Description + "\",");
                                strHeader.Append("\"index\":" + item.Index.ToString() + ",");
                                strHeader.Append("\"width\":" + item.Width.ToString() + ",");
                                strHeader.Append("\"visible\":" + item.VisibleState.ToString());
                                strRowDetail.Append(strHeader.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    string strRowDetailAppend = strRowDetail.ToString().Trim();
                    // The trailing comma is removed so the array closes cleanly. If no column
                    // matched, the result is [].
                    if (strRowDetailAppend.EndsWith(","))
                    {
                        strRowDetailAppend = strRowDetailAppend.Substring(0, strRowDetailAppend.Length - 1);
                    }
                    strRowDetailAppend = "[" + strRowDetailAppend + "]";
                    strRow.Append(strRowDetailAppend);//列表头信息
                    strRow.Append("}");
                }
                else
                {
                    // "-3" is written in place of JSON when there is no usable setting, so callers
                    // must check for it before parsing.
                    strRow.Append("-3");
                }
            }
            else
            {
                strRow.Append("-3");
            }
            return strRow.ToString();
        }
        /// 解析配置XML
        private GridEntity GetSettingXml(string strXml)
        {
            // With XmlResolver set to null, LoadXml does not fetch external DTDs or entities.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDocument.LoadXml(strXml);
                // Parsing is positional. ChildNodes[0] must be the root element, so an XML
                // declaration or comment before it shifts every index. The root's children must be
                // gid, userid, create-time, columns, group-by and page, in that order. Each
                // column's children must be name, description, index, width and visible. A missing
                // node or a non-numeric value throws, and the catch passes the exception on.
                gridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, and GetUserSettingXml writes this value
                // with the current culture too. A setting saved under one culture may therefore
                // fail to parse under another.
                gridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                //解析配置信息
                IList<GridColumnEntity> gridColumnEntityList = new List<GridColumnEntity>();
                int count = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < count; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumnEntityList.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnEntityList;
                gridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // page-default fills DefaultPrePageCount and page-pre fills PagePreCount, matching
                // the order in which GetUserSettingXml writes them.
                gridEntity.DefaultPrePageCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
        /// 获得记录总数
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder sbSql = new StringBuilder();
            string strSql = "";
     
            #region 分配权限
            // With "all", this counts every op_seae row whose BSNO has a live op_blissue row at
            // '提单签收' and none at '提单签出'. Any other text narrows the count as an extra condition. A
            // missing or blank strSel leaves strSql empty, so 0 is returned without a query.
            if (ViewState["strSel"] != null && ViewState["strSel"].ToString().Trim() != "")//权限
            {
                if (ViewState["strSel"].ToString().Trim() == "all")
                {
                    strSql = string.Format("SELECT COUNT(*) FROM op_seae where 1=1 and BSNO not in (select BSNO from op_blissue where BLSTATUS='提单签出' and DElFLAG=0) and BSNO in (select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0)");
                }
                else
                {
                    strSql = string.Format("SELECT COUNT(*) FROM op_seae where 1=1 " + ViewState["strSel"].ToString().Trim() + " and BSNO not in (select BSNO from op_blissue where BLSTATUS='提单签出' and DElFLAG=0) and BSNO in (select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0)");
                }
            }
            #endregion

            //获得内容
            int iCount = 0;
            if (strSql.Trim() != "")
            {
                iCount = logDA.GetPageTotal(strSql);
            }
            return iCount;
        }
        /// 获得内容
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder sbSql = new StringBuilder();
            string strSql = "";//SQL
            string strBefore = "";
            string strLast = "";
            #region 分页条件排序
            // Paging needs both values to be positive. Otherwise the 1>2 query returns the column
            // set with no rows, which serializes as {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)//判断分页
            {
                // Page 1 needs nothing skipped, so it simply takes TOP n in CUSTOMERNAME DESC
                // order.
                if (tempCurPage == 1)//第一页
                {
                    #region 分配权限
                    if (ViewState["strSel"] != null && ViewState["strSel"].ToString().Trim() != "")//权限
                    {
                        if (ViewState["strSel"].ToString().Trim() == "all")
                        {
                            strSql = string.Format("SELECT {0} BSNO,MBLNO,VESSEL,VOYNO,ETD,CUSTOMERNAME,STLNAME,PORTDISCHARGE,CARRIER,ISSUETYPE FROM op_seae where 1=1 and BSNO not in (select BSNO from op_blissue where BLSTATUS='提单签出' and DElFLAG=0) and BSNO in (select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0) ORDER BY CUSTOMERNAME DESC", "top " + tempShowPage);
                        }
                        else
                        {
                            strSql = string.Format("SELECT {0} BSNO,MBLNO,VESSEL,VOYNO,ETD,CUSTOMERNAME,STLNAME,PORTDISCHARGE,CARRIER,ISSUETYPE FROM op_seae where 1=1 " + ViewState["strSel"].ToString().Trim() + " and BSNO not in (select BSNO from op_blissue where BLSTATUS='提单签出' and DElFLAG=0) and BSNO in (select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0) ORDER BY CUSTOMERNAME DESC", "top " + tempShowPage); ;
                        }
                    }
                    #endregion
                }
                else
                {
                    // Later pages skip the earlier rows with TOP and NOT IN. Example: show 20 and
                    // page 3 give "top 40" for the BSNOs to skip and "top 20" for the rows to
                    // return, which are rows 41 to 60 in CUSTOMERNAME DESC order.
                    strBefore = "top " + (tempShowPage * (tempCurPage - 1));//之前页码
                    strLast = "top " + tempShowPage;//往后截取
                    #region 分配权限
                    if (ViewState["strSel"] != null && ViewState["strSel"].ToString().Trim() != "")//权限
                    {
                        if (ViewState["strSel"].ToString().Trim() == "all")
                        {
                            // The status conditions appear at every level. The middle query reads
                            // op_seae again and must use the same filter as the skipped set, or
                            // rows outside the filter would fill the page. The outer SELECT fixes
                            // the column list and has no ORDER BY of its own.
                            strSql = string.Format("SELECT BSNO,MBLNO,VESSEL,VOYNO,ETD,CUSTOMERNAME,STLNAME,PORTDISCHARGE,CARRIER,ISSUETYPE FROM (SELECT {1} * FROM op_seae WHERE BSNO NOT IN (SELECT {0} BSNO FROM op_seae where 1=1 and BSNO not in (select BSNO from op_blissue where BLSTATUS='提单签出' and DElFLAG=0) and BSNO in (select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0) ORDER BY CUSTOMERNAME DESC ) and BSNO not in (select BSNO from op_blissue where BLSTATUS='提单签出' and DElFLAG=0) and BSNO in (select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0) ORDER BY CUSTOMERNAME DESC) AS A  where 1=1 and BSNO not in (select BSNO from op_blissue where BLSTATUS='提单签出' and DElFLAG=0) and BSNO in (select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0)", strBefore, strLast);
                        }
                        else
                        {
                            // The strSel fragment is spliced in three times. One place follows the
                            // closing parenthesis of NOT IN directly rather than "1=1", so the
                            // fragment must begin with a connective to fit all three places.
                            strSql = string.Format("SELECT BSNO,MBLNO,VESSEL,VOYNO,ETD,CUSTOMERNAME,STLNAME,PORTDISCHARGE,CARRIER,ISSUETYPE FROM (SELECT {1} * FROM op_seae WHERE BSNO NOT IN (SELECT {0} BSNO FROM op_seae  where 1=1 " + ViewState["strSel"].ToString().Trim() + " and BSNO not in (select BSNO from op_blissue where BLSTATUS='提单签出' and DElFLAG=0) and BSNO in (select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0) ORDER BY CUSTOMERNAME DESC ) " + ViewState["strSel"].ToString().Trim() + " and BSNO not in (select BSNO from op_blissue where BLSTATUS='提单签出' and DElFLAG=0) and BSNO in (select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0) ORDER BY CUSTOMERNAME DESC) AS A  where 1=1 " + ViewState["strSel"].ToString().Trim() + " and BSNO not in (select BSNO from op_blissue where BLSTATUS='提单签出' and DElFLAG=0) and BSNO in (select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0)", strBefore, strLast);
                        }
                    }
                    #endregion
                }
            }
            else
            {
                strSql = "SELECT BSNO,MBLNO,VESSEL,VOYNO,ETD,CUSTOMERNAME,STLNAME,PORTDISCHARGE,CARRIER,ISSUETYPE FROM op_seae where 1>2";
            }
            #endregion

            //获得内容
            if (strSql.Trim() != "")
            {
                // GetSqlDataIndex reorders and trims the columns according to the user's settings
                // and keeps BSNO first, which is then used as the row id.
                DataTable dtTable = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);
                #region 表结构

                sbSql.Append("{");
                sbSql.Append("rows:[");
                for (int i = 0; i < dtTable.Rows.Count; i++)
                {
                    #region 明细
                    // Each row becomes {id:"BSNO",data:[...]} with unquoted keys, so the output is
                    // a JavaScript object literal rather than strict JSON. Values are inserted
                    // without escaping.
                    sbSql.Append("{id:\"" + dtTable.Rows[i][0].ToString() + "\",");
                    sbSql.Append("data:[");
                    // The constant "0" stands where the id column would be, so data has as many
                    // entries as the table has columns.
                    sbSql.Append("\"0\",");
                    for (int j = 1; j < dtTable.Columns.Count; j++)
                    {
                        if (j == (dtTable.Columns.Count - 1))
                        {
                            sbSql.Append("\"" + dtTable.Rows[i][j].ToString() + "\"");
                        }
                        else
                        {
                            sbSql.Append("\"" + dtTable.Rows[i][j].ToString() + "\",");
                        }
                    }
                    // The comma between rows is left out after the last row, so the array stays
                    // well formed. With no rows the result is {rows:[]}.
                    if (i == (dtTable.Rows.Count - 1))
                    {
                        sbSql.Append("]}");
                    }
                    else
                    {
                        sbSql.Append("]},");
                    }
                    #endregion
                }
                sbSql.Append("]");
                #endregion
                sbSql.Append("}");
                return sbSql.ToString();
            }
            else
            {
                return "";
            }
        }

        /// 获取业务列表数据源
        private string GetSeaExportInfoBusinessGridSource()
        {
            // Runs the same count query as GetPageInfo and serializes the result rows. Each row
            // gets both a userdata object keyed by column name and a data array of the same
            // values. Column 0 is the id and is left out of both.
            LogDA logDA = new LogDA();
            StringBuilder sbSql = new StringBuilder();
            StringBuilder sbSqlUserData = new StringBuilder();
            StringBuilder sbSqlData = new StringBuilder();
            string strSql = "";

            if (ViewState["strSel"] != null && ViewState["strSel"].ToString().Trim() != "")//权限
            {
                if (ViewState["strSel"].ToString().Trim() == "all")
                {
                    strSql = string.Format("SELECT COUNT(*) FROM op_seae where 1=1 and BSNO not in (select BSNO from op_blissue where BLSTATUS='提单签出' and DElFLAG=0) and BSNO in (select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0)");
                }
                else
                {
                    strSql = string.Format("SELECT COUNT(*) FROM op_seae where 1=1 " + ViewState["strSel"].ToString().Trim() + " and BSNO not in (select BSNO from op_blissue where BLSTATUS='提单签出' and DElFLAG=0) and BSNO in (select BSNO from op_blissue where BLSTATUS='提单签收' and DElFLAG=0)");
                }
            }
            //获得内容
            if (strSql.Trim() != "")
            {
                DataTable dtTable = logDA.GetExcuteSql(strSql).Tables[0];
                #region 表结构

                sbSql.Append("{");
                sbSql.Append("rows:[");
                // sbSqlUserData and sbSqlData are created once before the loop and only appended
                // to in each row.
                for (int i = 0; i < dtTable.Rows.Count; i++)
                {
                    #region 明细
                    sbSql.Append("{id:\"" + dtTable.Rows[i][0].ToString() + "\",");
                    sbSqlUserData.Append("userdata:{");
                    sbSqlData.Append("data:[");
                    for (int j = 1; j < dtTable.Columns.Count; j++)
                    {
                        if (j == (dtTable.Columns.Count - 1))
                        {
                            // userdata pairs each column name with its value, and data repeats the
                            // same values in the same order without names.
                            sbSqlUserData.Append("\"" + dtTable.Columns[j].ColumnName + "\":\"" + dtTable.Rows[i][j].ToString() + "\"");
                            sbSqlData.Append("\"" + dtTable.Rows[i][j].ToString() + "\"");
                        }
                        else
                        {
                            sbSqlUserData.Append("\"" + dtTable.Columns[j].ColumnName + "\":\"" + dtTable.Rows[i][j].ToString() + "\",");
                            sbSqlData.Append("\"" + dtTable.Rows[i][j].ToString() + "\",");
                        }
                    }
                    #endregion
                    sbSqlUserData.Append("}");
                    sbSqlData.Append("]");
                    sbSql.Append(sbSqlUserData.ToString() + ",");
                    sbSql.Append(sbSqlData);
                    if (i == (dtTable.Rows.Count - 1))
                    {
                        sbSql.Append("}");
                    }
                    else
                    {
                        sbSql.Append("},");
                    }
                }
                sbSql.Append("]");
                #endregion
                sbSql.Append("}");
                return sbSql.ToString();
            }
            else
            {
                return "";
            }
        }

        /// 获得特定行列数据
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Returns tempTable unchanged when the user has no setting or its GID is null.
            // Otherwise it returns a new table holding column 0, followed by the columns named in
            // the settings, in Index order.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strureRow = new StringBuilder();
            DataTable dtTable = new DataTable();
            if (userSettingEntity != null)
            {

                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    //列表头信息
                    int i = 0;
                    StringBuilder strRowDetail = new StringBuilder();

                    #region 栏目标志列
                    // Column 0 is copied first, and one new row is created for each source row.
                    // Later columns are then filled by row position j, which keeps rows aligned
                    // with the source.
                    dtTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int j = 0; j < tempTable.Rows.Count; j++)
                    {

                        DataRow drNew = dtTable.NewRow();
                        drNew[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();
                        dtTable.Rows.Add(drNew);
                    }
                    #endregion
                    // Uses the same Index-ordered scan as GetUserSettingJson. A setting column
                    // with no source column of that name is skipped, and source columns not named
                    // in the settings are dropped. VisibleState is not consulted, so hidden
                    // columns are still included. Example: VESSEL at index 0 and MBLNO at index 1
                    // give BSNO, VESSEL, MBLNO. A name listed twice throws DuplicateNameException
                    // when its column is added a second time.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (var item in gridEntity.Columns)
                        {
                            if (item.Index == i)
                            {

                                for (int k = 1; k < tempTable.Columns.Count; k++)
                                {
                                    if (tempTable.Columns[k].ColumnName.Equals(item.Name))
                                    {
                                        dtTable.Columns.Add(tempTable.Columns[k].ColumnName, tempTable.Columns[k].DataType);
                                        for (int j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            // Values are copied as text and converted back to the
                                            // column type when assigned. An empty value in a
                                            // DateTime column is skipped, because the empty string
                                            // would not convert. That cell stays DBNull, and null
                                            // source values also read as empty text here.
                                            if (!tempTable.Columns[k].DataType.ToString().Trim().Equals("System.DateTime") || !tempTable.Rows[j][tempTable.Columns[k].ColumnName].ToString().Trim().Equals(""))//排除日期为空的情况
                                                dtTable.Rows[j][tempTable.Columns[k].ColumnName] = tempTable.Rows[j][tempTable.Columns[k].ColumnName].ToString();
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
            return dtTable;
        }
        /// 转换配置信息为XML
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the elements in exactly the order GetSettingXml reads them by position. No
            // XML declaration is added, so the root stays at ChildNodes[0].
            XmlDocument xmlDocument = new XmlDocument();
            #region 设置XML
            XmlElement parent = xmlDocument.CreateElement("user-settings");

            XmlElement gId = xmlDocument.CreateElement("gid");
            gId.InnerText = gridEntity.GID;
            parent.AppendChild(gId);

            XmlElement userId = xmlDocument.CreateElement("userid");
            userId.InnerText = gridEntity.UserID;
            parent.AppendChild(userId);

            XmlElement createTime = xmlDocument.CreateElement("create-time");
            createTime.InnerText = gridEntity.CreateTime.ToString();
            parent.AppendChild(createTime);

            XmlElement columns = xmlDocument.CreateElement("columns");

            // Columns are written in list order, not sorted. Their display order is kept only by
            // each column's index value.
            foreach (var item in gridEntity.Columns)
            {
                XmlElement column = xmlDocument.CreateElement("column");
                XmlElement name = xmlDocument.CreateElement("name");
                name.InnerText = item.Name;
                column.AppendChild(name);

                XmlElement description = xmlDocument.CreateElement("description");
                description.InnerText = item.Description;
                column.AppendChild(description);

                XmlElement index = xmlDocument.CreateElement("index");
                index.InnerText = item.Index.ToString();
                column.AppendChild(index);

                XmlElement wid = xmlDocument.CreateElement("width");
                wid.InnerText = item.Width.ToString();
                column.AppendChild(wid);

                XmlElement visible = xmlDocument.CreateElement("visible");
                visible.InnerText = item.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }
            parent.AppendChild(columns);

            XmlElement groupby = xmlDocument.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            parent.AppendChild(groupby);

            XmlElement page = xmlDocument.CreateElement("page");
            // page-default comes before page-pre because GetSettingXml reads them as children 0
            // and 1 of the page element.
            XmlElement pageDefault = xmlDocument.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);
            XmlElement pagePre = xmlDocument.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);
            parent.AppendChild(page);
            xmlDocument.AppendChild(parent);
            #endregion
            return xmlDocument;
        }

    }
}
