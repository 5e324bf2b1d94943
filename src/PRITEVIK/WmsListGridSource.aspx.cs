/*
 * Serves the AJAX requests of a paged warehouse-record grid: the query string's handle picks one
 * action, and its result is written straight into the response as plain text, JSON-like markup or
 * a number. Page_Load first copies the session user and request parameters into fields and builds
 * a SQL filter fragment in ViewState["hid_sel"]; the count and list queries append it after their
 * fixed WHERE clause. Each user's grid layout is stored as XML in a user setting row, and
 * GetSettingXml and GetUserSettingXml convert it to and from GridEntity for the JSON, rename and
 * column-reordering steps. The lock, unlock, edit and delete actions take a comma-separated gid
 * list and check related fee or outbound records before calling the data-access layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.Models;
using System.Xml;
using System.Text;
using CalbeRo.EntityDA;
using CalbeRo.DataAccess;
using System.Data;

namespace CalbeRo.PRITEVIK
{
    /// <summary>
    /// All work happens within one request: Page_Load fills the fields before any action method
    /// reads them, so every private method assumes Page_Load has already run.
    /// </summary>
    public class WmsListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Trimmed session user ID, passed to the setting lookups and to the lock, unlock and
        /// delete calls.
        /// </summary>
        public string strUserID = "";

        /// <summary>
        /// Setting type key used with the user ID to find this grid's saved layout; the JSON,
        /// rename and reorder lookups all use it, so they read the same row.
        /// </summary>
        private string strType = "46";
        /// <summary>
        /// Comma-separated gids from the query string, such as "a,b"; the action methods quote it
        /// into an SQL IN list.
        /// </summary>
        public string strgids = "";  
        /// <summary>
        /// Page number and rows per page; both stay 0 when their parameters are absent, which sends
        /// GetLogContent to its empty-result branch.
        /// </summary>
        private int iCurrentPage;
        private int iShowPage;
        /// <summary>
        /// Lowercased handle that selects the action; it stays null when no handle parameter is
        /// sent.
        /// </summary>
        private string strHandle;
        private string strOldHeader;      //多语言替换
        private string strNewHeader;
        /// <summary>
        /// Lock date read from the query string and handed unchanged to setislockzx.
        /// </summary>
        public string strislockdate = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user nothing else runs, and the request goes to the error page.
            if (Session["USERID"] != null)                          //检查用户会话是否终止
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
                 // int.Parse throws FormatException on a non-numeric cur_page or show_page; there
                 // is no guard.
                 iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                 iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            if (Request.QueryString["gids"] != null && Request.QueryString["gids"].ToString().Trim() != "")
            {
                strgids = Request.QueryString["gids"].ToString().Trim();
            }
            if (Request.QueryString["islockdate"] != null && Request.QueryString["islockdate"].ToString().Trim() != "")
            {
                strislockdate = Request.QueryString["islockdate"].ToString().Trim();
            }
            // Starts empty on every request, and each present parameter appends one " and ..."
            // clause; for example, wmsno=A1 adds " and WMSNO like '%A1%'".
            ViewState["hid_sel"] = "";
            if (Request.QueryString["wmsno"] != null && Request.QueryString["wmsno"].ToString().Trim() != "")
            {
                string wmsno = Request.QueryString["wmsno"].ToString().Trim();
                // EscapeSql doubles single quotes so the value stays inside its quoted literal.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and WMSNO like '%" + EscapeSql(wmsno) + "%'";
            }
            if (Request.QueryString["CLIENTBSNO"] != null && Request.QueryString["CLIENTBSNO"].ToString().Trim() != "")
            {
                string clientbsno = Request.QueryString["CLIENTBSNO"].ToString().Trim();
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and CLIENTBSNO like '%" + EscapeSql(clientbsno) + "%'";
            }
            if (Request.QueryString["cbislock"] != null && Request.QueryString["cbislock"].ToString().Trim() != "")
            {
                string islock = Request.QueryString["cbislock"].ToString().Trim();
                // Only "false", in any case, adds a clause, which limits the list to unlocked
                // rows; "true" or any other value lists locked and unlocked rows alike.
                if (islock.Trim().ToLower() == "false")
                {
                    ViewState["hid_sel"] = ViewState["hid_sel"] + string.Format(" AND ISLOCK='{0}'", islock);
                }
            }
            if (Request.QueryString["customername"] != null && Request.QueryString["customername"].ToString().Trim() != "")
            {
                System.Text.UnicodeEncoding converter = new UnicodeEncoding();
                string customername = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["customername"].ToString())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and customername='" + EscapeSql(customername) + "'";
            }
            if (Request.QueryString["wmsdate"] != null && Request.QueryString["wmsdate"].ToString().Trim() != "")
            {
                string date = Request.QueryString["wmsdate"].ToString().Trim();
                // Convert style 20 yields yyyy-mm-dd text, so the bound is compared as a string
                // and must use that format; both date bounds are inclusive.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),wmsdate,20)>='" + EscapeSql(date) + "'";
            }
            if (Request.QueryString["wmsdate2"] != null && Request.QueryString["wmsdate2"].ToString().Trim() != "")
            {
                string date2 = Request.QueryString["wmsdate2"].ToString().Trim();
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),wmsdate,20)<='" + EscapeSql(date2) + "'";
            }

            string strFlag="";
            //根据类型分发请求
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strFlag = "-2" ;
                    }
                }
                // These ifs are independent, but the handles are distinct values, so at most one
                // matches; the else-if chain below covers the remaining handles.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the total count of matching non-deleted wms rows so the client can
                    // work out the page count.
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // Note the argument order: rows per page first, then the current page.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers must be present; otherwise "-1" is written and no setting is
                    // touched.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding converter = new UnicodeEncoding();
                        strOldHeader = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                if (strHandle.Trim().ToLower().Equals("isdel"))
                {
                    Response.Write(getisdel());
                }
                else if (strHandle.Trim().ToLower().Equals("isedit"))
                {
                    Response.Write(getisEdit());
                }
                else if (strHandle.Trim().ToLower().Equals("islock"))
                {
                    Response.Write(setislock());
                }
                else if (strHandle == "notlock")
                {
                    Response.Write(setnotlock());                
                }
                else if (strHandle == "getislock")
                {
                    Response.Write(getislock());
                }
            }
            else
            {
                strFlag = "-1";
            }

        }

        /// <summary>
        /// Doubles every single quote, so a'b becomes a''b and fits inside an SQL string literal;
        /// null passes through as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private string getislock()
        {
            // For example, gids "a,b" becomes "'a','b'". The count of selected rows that are
            // locked is returned as text.
            string str = "'" + EscapeSql(strgids).Replace(",", "','") + "'";
            T_ALL_DA tda1 = new T_ALL_DA();
            string istrue = tda1.GetStrSQL("nums", "select count(gid) nums from wms where ISLOCK=1 and gid in (" + str + ")");
            return istrue;
        }

        /// <summary>
        /// Unlocks the selected records only when no linked fee blocks it; returns "" on success
        /// and a message string otherwise.
        /// </summary>
        private string setnotlock()
        {
            string str = "'" + EscapeSql(strgids).Replace(",", "','") + "'";
            T_ALL_DA tda1 = new T_ALL_DA();
            // A fee blocks unlocking when it is linked by bsno or WMSOUTBSNO and is invoiced or
            // audited, has a nonzero ORDERINVOICE, has a DEBITNO, or has a FEESTATUS other than 0
            // or 1.
            string istrue = tda1.GetStrSQL("nums", "select count(gid) nums from ch_fee where (bsno in (" + str + ") or WMSOUTBSNO in (" + str + ")) and (ISINVOICE=1 or AUDITSTATUS=1 or ORDERINVOICE<>0.00 or DEBITNO is not null or (FEESTATUS<>0 and FEESTATUS<>1))");
            if (istrue.Trim() == "0")
            {
                // Second check: any ch_fee_do row that refers to any linked fee also blocks,
                // whatever that fee's status.
                string sno = tda1.GetStrSQL("nums", "select count(gid) nums from ch_fee_do where feeid in (select gid nums from ch_fee where (bsno in (" + str + ") or WMSOUTBSNO in (" + str + ")))");
                if (sno.Trim() == "0")
                {
                    WmsDA da = new WmsDA();
                    // The raw gid list, not the quoted one, goes to the data layer; a negative
                    // return is reported as a failure message.
                    int i = da.setnotlock(strgids, strUserID);
                    if (i < 0)
                    {
                        return "操作有误，请重新操作！";
                    }
                }
                else
                {
                    return "有“未申请开票、未开发票或未对帐”的入账数据，不允许取消入账，请重新操作！";
                }
            }
            else 
            {
                return "有“未申请开票、未开发票或未对帐”的入账数据，不允许取消入账，请重新操作！";
            }
            return "";
        }

        private string setislock()
        {
            // There are no outer quotes here because the SQL supplies them, so "a,b" ends up as
            // ('a','b').
            string str = EscapeSql(strgids).Replace(",", "','");
            T_ALL_DA tda1 = new T_ALL_DA();
            string csql = "select isnull(count(*),0) as lsnum from wms where (CUSTOMERNAME is null or CUSTOMERNAME='') and gid in ('" + str + "')";
            string num = tda1.GetStrSQL("lsnum", csql);
            // A single selected row without a customer name blocks the whole request, and nothing
            // is locked.
            if (num.Trim() != "0")
            {
                return "应收客户有为空数据，不允许操作!";
            }
            else
            {
                WmsDA da = new WmsDA();
                int i= da.setislockzx(strgids, strUserID, strislockdate);
                if (i < 0)
                {
                    return "操作有误，请重新操作！";
                }
                return "";
            }
        }

        /// <summary>
        /// Returns "true" when the inbound row has no outbound detail line referring to it and
        /// "false" when it has; returns "" when nothing matches or the query returns null.
        /// </summary>
        private string getisEdit()
        {
            string strchannel = "";
            string str = EscapeSql(strgids).Replace(",", "','");
            WmsDA tda = new WmsDA();

            // hj counts the wms_out_detail rows whose INBSNO is the inbound gid; deleted inbound
            // records are excluded.
            string sql = "select *,hj=(select count(gid) as hj from wms_out_detail where INBSNO=wms_in.gid) from wms_in where gid in('" + str + "') and ISDELETE=0";
            DataSet DataSet = tda.GetRateListByCondition(sql);
            if (DataSet != null)
            {
                if (DataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < DataSet.Tables[0].Rows.Count; i++)
                    {
                        if (DataSet.Tables[0].Rows[i]["hj"].ToString().Trim() == "0")
                        {
                            strchannel = "true";
                        }
                        else
                        {
                            strchannel = "false";
                        }
                    }
                }
            }
            return strchannel.Trim();
        }

        /// <summary>
        /// Deletes the selected inbound records that have no outbound detail and reports the BSNO
        /// of those that do.
        /// </summary>
        private string getisdel()
        {
            string strno = "";
            string strchannel = "";
            string str = EscapeSql(strgids).Replace(",", "','");
            WmsDA tda = new WmsDA();

            // Unlike getisEdit, this query does not filter on ISDELETE.
            string sql = "select *,hj=(select count(gid) as hj from wms_out_detail where INBSNO=wms_in.gid) from wms_in where gid in('" + str + "')";
            DataSet DataSet = tda.GetRateListByCondition(sql);
            if (DataSet != null)
            {
                if (DataSet.Tables[0].Rows.Count > 0)
                {
                    // str is reused to collect the deletable gids. Each one is prefixed with
                    // "','", so after the first three characters are dropped, "a','b" remains.
                    str = "";
                    for (int i = 0; i < DataSet.Tables[0].Rows.Count; i++)
                    {
                        if (DataSet.Tables[0].Rows[i]["hj"].ToString().Trim() == "0")
                        {
                            str = str + "','" + DataSet.Tables[0].Rows[i]["GID"].ToString().Trim();
                        }
                        else
                        {
                            // Blocked records are gathered by BSNO with a leading comma, which is
                            // stripped before the message is built.
                            strno = strno + "," + DataSet.Tables[0].Rows[i]["BSNO"].ToString().Trim();
                        }
                    }
                    if (str.Length > 0)
                    {
                        str = str.Substring(3);
                    }
                }
            }
            if (str.Length > 0)
            {
                // Deletion of the free records runs before the blocked list is checked, so a mixed
                // selection deletes the free ones and still returns the refusal message.
                strchannel = tda.GetWmsDel(str, strUserID);
            }
            if (strno.Length > 0)
            {
                strno = strno.Substring(1);
                strno = "入库单： " + strno + " ，已有出库信息，不允许删除！";
            }
            else {
                // When nothing is blocked, the text returned by GetWmsDel becomes the result.
                strno = strchannel.Trim();            
            }
            return strno.Trim();
        }

        /// <summary>
        /// 更新列表列对应名称：一、先插入原值和替换值；二、在替换
        /// </summary>
        /// <param name="tempOldHeader">原始值</param>
        /// <param name="tempNewHeader">替换后值</param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Loads the saved layout, renames a column, re-serialises the layout and saves it.
            // Returns -3 when there is no setting or its GID is null; otherwise returns
            // UpdateUserSetting's result.
            int iResult = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    // The Description match is exact and case-sensitive, and break stops at the
                    // first match; if nothing matches, the unchanged layout is still saved.
                    foreach (GridColumnEntity columnEntity in gridEntity.Columns)
                    {
                        if (columnEntity.Description.Equals(tempOldHeader))
                        {
                            columnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Re-serialised through GetUserSettingXml, so the stored element order stays
                    // the one GetSettingXml reads by position.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    iResult = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    iResult = -3;   //文档有误
                }
            }
            else
            {
                iResult = -3;       //文档有误
            }

            return iResult;
        }

        /// <summary>
        /// 列表封装成Json格式
        /// </summary>
        private string GetUserSettingJson()
        {
            // The output looks like
            // {"show":20,"columns":[{"name":"WMSNO","description":"...","index":0,"width":80,"visible":1}]},
            // with "show" taken from PagePreCount; it is "-3" when no usable setting exists.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;

            StringBuilder strBulider = new StringBuilder();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    strBulider.Append("{");

                    //pagesize
                    strBulider.Append("\"show\":" + gridEntity.PagePreCount + ",");

                    //列表
                    strBulider.Append("\"columns\":");

                    int j = 0;
                    StringBuilder strColumns = new StringBuilder();
                    StringBuilder strLocColumns;
                    // The outer loop walks positions 0 to Count-1, and the inner loop takes the
                    // first column whose Index equals the position, so columns come out in Index
                    // order. For example, indexes 2,0,1 are emitted as 0,1,2, while a column with
                    // Index 5 among three columns, or a second column sharing an index, is never
                    // emitted.
                    for (; gridEntity.Columns.Count > j; j++)
                    {
                        foreach (GridColumnEntity columnEntity in gridEntity.Columns)
                        {
                            if (columnEntity.Index == j)
                            {
                                strLocColumns = new StringBuilder();
                                strLocColumns.Append("{\"name\":\"" + HttpUtility.JavaScriptStringEncode(columnEntity.Name) + "\",");
                                strLocColumns.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(columnEntity.Description) + "\",");
                                strLocColumns.Append("\"index\":" + columnEntity.Index.ToString() + ",");
                                strLocColumns.Append("\"width\":" + columnEntity.Width.ToString() + ",");
                                // VisibleState is written without quotes, so it appears as a bare
                                // number.
                                strLocColumns.Append("\"visible\":" + columnEntity.VisibleState.ToString());
                                strColumns.Append(strLocColumns.ToString() + "},");
                                break;
                            }
                        }
                    }

                    string strTemp = strColumns.ToString().Trim();
                    // Drops the trailing comma left by the last column; with no columns the array
                    // is "[]".
                    if (strTemp.EndsWith(","))
                    {
                        strTemp = strTemp.Substring(0, strTemp.Length - 1);
                    }
                    strTemp = "[" + strTemp + "]";

                    strBulider.Append(strTemp);

                    strBulider.Append("}");
                }
                else
                {
                    strBulider.Append("-3");        //文档有误
                }
            }
            else
            {
                strBulider.Append("-3");        //文档有误
            }

            return strBulider.ToString();
        }

        /// <summary>
        /// 解析列设置XML文档
        /// </summary>
        /// <param name="strXml">XML文档</param>
        /// <returns>实体类</returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads purely by position: the root's children must be GID, userid, create-time,
            // columns, group-by and page (page-default, then page-pre), the order
            // GetUserSettingXml writes. ChildNodes[0] is the root only when no declaration or
            // comment comes before it.
            XmlDocument xmlSetting = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlSetting.LoadXml(strXml);

                //用户唯一标识
                gridEntity.GID = xmlSetting.ChildNodes[0].ChildNodes[0].InnerText.Trim();

                //用户ID
                gridEntity.UserID = xmlSetting.ChildNodes[0].ChildNodes[1].InnerText.Trim();

                //创建时间
                gridEntity.CreateTime = DateTime.Parse(xmlSetting.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                //列
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                for (int i = xmlSetting.ChildNodes[0].ChildNodes[3].ChildNodes.Count, j = 0; j < i; j++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    //列名
                    columnEntity.Name = xmlSetting.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                    //显示名
                    columnEntity.Description = xmlSetting.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                    //输出顺序
                    columnEntity.Index = int.Parse(xmlSetting.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                    //列宽
                    columnEntity.Width = int.Parse(xmlSetting.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                    // visible is optional: a column entry with only four children keeps the
                    // entity's default VisibleState.
                    if (xmlSetting.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes.Count > 4)
                    {
                        columnEntity.VisibleState = int.Parse(xmlSetting.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());
                    }

                    columns.Add(columnEntity);
                }
                gridEntity.Columns = columns;

                //分组依据
                gridEntity.GroupBy = xmlSetting.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                //页数
                gridEntity.DefaultPrePageCount = int.Parse(xmlSetting.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlSetting.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any load or parse failure propagates to the caller and from there out of
                // Page_Load.
                throw ex;
            }
            return gridEntity;
        }

        //后台获取总记录数
        private int GetPageInfo()
        {
            // Counts with the same filter and ISDELETE condition as the list query, so the page
            // count and the listed rows agree.
            LogDA logDA = new LogDA();
            StringBuilder strBuilder = new StringBuilder();

            string strSql = string.Format("SELECT COUNT(*) " +
                                            "FROM wms " +
                                            "WHERE 1=1 and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim() + ""
                                         );

            int count = logDA.GetPageTotal(strSql);
            return count;
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="tempShowPage">显示行数</param>
        /// <param name="tempCurPage">当前页</param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logDA = new LogDA();
            StringBuilder strBuilder = new StringBuilder();

            string strSql = "";
            string strTopCurPage = "";        //前当页总条数
            string strTopBetweenCurShow = "";       //除当页上页面的总条数

            // Page 1 uses a plain TOP. Later pages skip the first N*(p-1) GIDs in the same ORDER
            // BY and take the next N; for example, N=20 and p=3 exclude the top 40 and return rows
            // 41 to 60.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    strSql = string.Format("SELECT {0} GID,ISLOCK=(case ISLOCK when 'True' then '1' when 'False' then '0' end),WMSNO,CLIENTBSNO,convert(char(10),WMSDATE,20) AS WMSDATE,CUSTOMERNAME,WMSOP,STOREMAN " +
                                            "FROM wms " +
                                            "WHERE 1=1 and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim() + "" +
                                                                    " ORDER BY WMSDATE desc,WMSNO desc"
                                         , "top " + tempShowPage);
                }
                else
                {
                    strTopBetweenCurShow = "top " + (tempShowPage * (tempCurPage - 1));
                    strTopCurPage = "top " + tempShowPage;

                    // The filter appears twice, in the subquery that picks the skipped GIDs and in
                    // the outer query, so both rank the same set of rows.
                    strSql = string.Format("SELECT GID,ISLOCK=(case ISLOCK when 'True' then '1' when 'False' then '0' end),WMSNO,CLIENTBSNO,convert(char(10),WMSDATE,20) AS WMSDATE,CUSTOMERNAME,WMSOP,STOREMAN FROM (SELECT {1} * " +
                                        "FROM wms " +
                                        "WHERE GID NOT IN (SELECT {0} GID FROM wms where 1=1 and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim() + "" +
                                                                    " ORDER BY WMSDATE desc,WMSNO desc" +
                                                                   ") and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim() + "" +
                                                                    " ORDER BY WMSDATE desc,WMSNO desc" +
                                                                ") AS A"
                                        , strTopBetweenCurShow, strTopCurPage);
                }
            }
            else
            {
                // 1>1 is never true, so this returns no rows but keeps the same columns; it runs
                // whenever the page size or page number is zero or negative.
                strSql = " SELECT GID,ISLOCK=(case ISLOCK when 'True' then '1' when 'False' then '0' end),WMSNO,CLIENTBSNO,convert(char(10),WMSDATE,20) AS WMSDATE,CUSTOMERNAME,WMSOP,STOREMAN FROM wms " +
                         "WHERE 1>1 and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim() +
                                    " ORDER BY WMSDATE desc,WMSNO desc"
                         ;
            }
            // Columns are reordered to the user's saved layout before output, with GID kept first.
            DataTable dt = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);
            //jqGrid形式
            strBuilder.Append("{");
            strBuilder.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + "\",");
                strBuilder.Append("data:[");
                // Each row starts with a constant "0" cell before the real columns; column 0 (GID)
                // goes to id instead of data.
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

        /// <summary>
        /// Runs the filtered count query and renders its rows in the same rows layout, adding
        /// beside each data array a userdata object that maps column names to values.
        /// </summary>
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder strBuilder = new StringBuilder();
            StringBuilder sbUser = new StringBuilder();
            StringBuilder sbData = new StringBuilder();

            string strSql = string.Format("SELECT COUNT(*) " +
                                            "FROM wms " +
                                            "WHERE 1=1 and ISDELETE=0 " + ViewState["hid_sel"].ToString().Trim() + ""
                                         );


            DataTable dt = logDA.GetExcuteSql(strSql).Tables[0];
            //jqGrid形式
            strBuilder.Append("{");
            strBuilder.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strBuilder.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sbUser.Append("userdata:{");
                sbData.Append("data:[");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sbUser.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
                        sbData.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sbUser.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
                        sbData.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                sbUser.Append("}");
                sbData.Append("]");
                strBuilder.Append(sbUser.ToString() + ",");
                strBuilder.Append(sbData);
                if (i == dt.Rows.Count - 1)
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
        /// 显示数据格式化，但不显示数据页数
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns>实现index显示的结果</returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Returns the table with the first query column (GID) first, then the query columns in
            // the saved Index order. Query columns missing from the layout are dropped, and layout
            // columns missing from the query are skipped; with no usable setting the input table
            // is returned unchanged.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;

            StringBuilder strBulider = new StringBuilder();
            DataTable dNewtable = new DataTable();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    int j = 0;
                    StringBuilder strColumns = new StringBuilder();

                    // The first column is copied for every row first, so that the later columns
                    // can be filled by row index k.
                    dNewtable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int k = 0; k < tempTable.Rows.Count; k++)
                    {
                        DataRow newRow = dNewtable.NewRow();
                        newRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[k][tempTable.Columns[0].ColumnName].ToString(); ;
                        dNewtable.Rows.Add(newRow);
                    }

                    // Uses the same position scan as GetUserSettingJson: position j takes the
                    // first layout column with Index j and then looks for the query column with
                    // that Name. The break at the end stops the search for this position even when
                    // no query column matched.
                    for (; gridEntity.Columns.Count > j; j++)
                    {
                        foreach (GridColumnEntity columnEntity in gridEntity.Columns)
                        {
                            if (columnEntity.Index == j)
                            {
                                for (int i = 1; i < tempTable.Columns.Count; i++)
                                {
                                    if (tempTable.Columns[i].ColumnName.Equals(columnEntity.Name))
                                    {
                                        dNewtable.Columns.Add(tempTable.Columns[i].ColumnName, tempTable.Columns[i].DataType);
                                        for (int k = 0; k < tempTable.Rows.Count; k++)
                                        {
                                            // Values are stored as strings into a column that
                                            // keeps the source column's data type.
                                            dNewtable.Rows[k][tempTable.Columns[i].ColumnName] = tempTable.Rows[k][tempTable.Columns[i].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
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

            return dNewtable;
        }

        /// <summary>
        /// 生成列表XML文档
        /// </summary>
        /// <param name="gridEntity">实体类</param>
        /// <returns>XML文档</returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the elements in the fixed order that GetSettingXml reads by position, with no
            // XML declaration, so the root is ChildNodes[0]. visible is always written, so every
            // re-saved column entry has five children.
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement settingEle = xmlDoc.CreateElement("user-settings");

            //唯一键
            XmlElement guidEle = xmlDoc.CreateElement("GID");
            guidEle.InnerText = gridEntity.GID;
            settingEle.AppendChild(guidEle);

            //用户ID
            XmlElement userIdEle = xmlDoc.CreateElement("userid");
            userIdEle.InnerText = gridEntity.UserID;
            settingEle.AppendChild(userIdEle);

            //创建时间
            XmlElement timeEle = xmlDoc.CreateElement("create-time");
            // Uses current-culture formatting, which DateTime.Parse in GetSettingXml reads back
            // under the same culture.
            timeEle.InnerText = gridEntity.CreateTime.ToString();
            settingEle.AppendChild(timeEle);

            //列
            XmlElement columnsEle = xmlDoc.CreateElement("columns");

            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                XmlElement columnEle = xmlDoc.CreateElement("column");

                //列名
                XmlElement nameEle = xmlDoc.CreateElement("name");
                nameEle.InnerText = columnEntity.Name;
                columnEle.AppendChild(nameEle);

                //显示名
                XmlElement desEle = xmlDoc.CreateElement("description");
                desEle.InnerText = columnEntity.Description;
                columnEle.AppendChild(desEle);

                //输出顺序
                XmlElement indexEle = xmlDoc.CreateElement("index");
                indexEle.InnerText = columnEntity.Index.ToString();
                columnEle.AppendChild(indexEle);

                //列宽
                XmlElement widthEle = xmlDoc.CreateElement("width");
                widthEle.InnerText = columnEntity.Width.ToString();
                columnEle.AppendChild(widthEle);

                //列显示状态
                XmlElement visibleEle = xmlDoc.CreateElement("visible");
                visibleEle.InnerText = columnEntity.VisibleState.ToString();
                columnEle.AppendChild(visibleEle);

                columnsEle.AppendChild(columnEle);
            }

            settingEle.AppendChild(columnsEle);

            //分组依据
            XmlElement groupEle = xmlDoc.CreateElement("group-by");
            groupEle.InnerText = gridEntity.GroupBy;
            settingEle.AppendChild(groupEle);

            //页码设置
            XmlElement pageEle = xmlDoc.CreateElement("page");

            //默认最大显示页
            XmlElement pageDefaultEle = xmlDoc.CreateElement("page-default");
            // page-default must come before page-pre because GetSettingXml reads the page children
            // at indexes 0 and 1.
            pageDefaultEle.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageEle.AppendChild(pageDefaultEle);

            //页码选择
            XmlElement pagePreEle = xmlDoc.CreateElement("page-pre");
            pagePreEle.InnerText = gridEntity.PagePreCount.ToString();
            pageEle.AppendChild(pagePreEle);

            settingEle.AppendChild(pageEle);

            xmlDoc.AppendChild(settingEle);

            return xmlDoc;
        }
    }
}
