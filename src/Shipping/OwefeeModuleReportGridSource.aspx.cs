/*
 * Serves a paged report grid over VW_SUMDR and picks the action from the "handle" query value and
 * a SQL filter fragment "hid_sel". Page_Load requires a session user, unescapes the filter into
 * ViewState and dispatches. "setting" returns the saved column layout, "page" the row count,
 * "list" one page of rows, "rename" changes a column caption, "excel" returns export SQL text and
 * "getsum" returns the totals. Column layouts are user settings of type strType, stored as XML.
 * GetSettingXml reads that XML by position, GetUserSettingXml writes it back in the same order,
 * and GetSqlDataIndex uses it to reorder and drop columns before GetLogContent renders them. When
 * the filter is empty, the count and list queries use "1<0" and return nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Xml;

namespace CalbeRo.Shipping
{
    public class OwefeeModuleReportGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Page number and page size from the query string; both stay 0 when absent, which sends
        /// GetLogContent to its empty-result query.
        /// </summary>
        private int iCurrentPage;
        private int iShowPage;
        private string strHandle;
        private string strOldHeader;
        private string strNewHeader;

        protected void Page_Load(object sender, EventArgs e)
        {
            //用于分页显示排序而传得值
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
                // int.Parse throws on non-numeric text, so cur_page and show_page must be whole
                // numbers.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }

            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            // Reset on every request so every later concatenation reads a string and never a null.
            ViewState["hid_sel"] = "";
            if (Request.QueryString["hid_sel"] != null && Request.QueryString["hid_sel"].ToString().Trim() != "")
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                ViewState["hid_sel"] = encoding.GetString(encoding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["hid_sel"].ToString().Trim())));
            }
            string outString = "";

            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        outString = "-2";
                    }
                }
                // Each recognised handle writes its reply and returns; an unknown handle writes
                // nothing.
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    Response.Write(GetUserSettingJson());
                    return;
                }
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    Response.Write(GetPageInfo());
                    return;
                }
                if (strHandle.Trim().ToLower().Equals("list"))
                {

                    Response.Write(GetLogContent(iShowPage, iCurrentPage));

                    return;
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding encoding = new UnicodeEncoding();
                        // The header names are unescaped the same way as the filter, so they match
                        // the stored descriptions character for character.
                        strOldHeader = encoding.GetString(encoding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = encoding.GetString(encoding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        // "-1" tells the client that one of the two header names was missing.
                        Response.Write("-1");
                    }
                    return;
                }
                if (strHandle.Trim().ToLower().Equals("excel"))
                {
                    string sqlStr = "";
                    //日审判断
                    if (ViewState["hid_sel"].ToString().Trim().IndexOf("and ACCDATE=") > -1)
                    {
                        // The reply is the SQL text itself, not its result. Rows are grouped per
                        // customer, business type and ACCDATE, with nid+ACCDATE as the key, and a
                        // final UNION ALL row labelled "总计：" sums the three amount columns with
                        // ISNULL so that nulls count as zero.
                        sqlStr = @"select bstype,customername,ACCDATE,getdate() as rqdate,hjRMB,hjUSD,hj from (SELECT nid+ACCDATE as nid,bstype,customername,ACCDATE,sum(hjRMB) as hjRMB,sum(hjUSD) as hjUSD,sum(hj) as hj FROM VW_SUMDR WHERE 1=1  "
                            + ViewState["hid_sel"].ToString().Trim() + " group by customername,bstype,ACCDATE,nid) as a "
                            + " union all select '总计：' as bstype,'','',null,sum(isnull(hjRMB,0)) as hjRMB,sum(isnull(hjUSD,0)) as hjUSD,sum(isnull(hj,0)) as hj from (SELECT nid+ACCDATE as nid,bstype,customername,ACCDATE,sum(hjRMB) as hjRMB,sum(hjUSD) as hjUSD,sum(hj) as hj FROM VW_SUMDR WHERE 1=1  "
                            + ViewState["hid_sel"].ToString().Trim() + " group by customername,bstype,ACCDATE,nid) as b ORDER BY bstype,customername,ACCDATE ";

                    }
                    else
                    {
                        // Without a date condition, ACCDATE is emitted as an empty column and the
                        // grouping drops it, giving one row per customer and type plus the totals
                        // row.
                        sqlStr = @"select bstype,customername,'' as ACCDATE,getdate() as rqdate,hjRMB,hjUSD,hj from (SELECT nid as nid,bstype,customername,sum(hjRMB) as hjRMB,sum(hjUSD) as hjUSD,sum(hj) as hj FROM VW_SUMDR WHERE 1=1  "
                            + ViewState["hid_sel"].ToString().Trim() + " group by customername,bstype,nid) as a "
                            + " union all  select '总计：' as bstype,'','' as ACCDATE,null,sum(isnull(hjRMB,0)) as hjRMB,sum(isnull(hjUSD,0)) as hjUSD,sum(isnull(hj,0)) as hj from (SELECT nid as nid,bstype,customername,sum(hjRMB) as hjRMB,sum(hjUSD) as hjUSD,sum(hj) as hj FROM VW_SUMDR WHERE 1=1  "
                            + ViewState["hid_sel"].ToString().Trim() + " group by customername,bstype,nid) as b ORDER BY bstype,customername ";
                    }
                    Response.Write(sqlStr);
                    return;
                }
                if (strHandle.Trim().ToLower().Equals("getsum"))
                {
                    Response.Write(getsum());
                    return;
                }
            }
            else
            {
                outString = "-1";
            }
        }
        /// <summary>
        /// 用于前台获取top汇总数据
        /// </summary>
        /// <returns></returns>
        protected string getsum()
        {
            T_ALL_DA dd = new T_ALL_DA();
            string resurt = "";

            // The caller-supplied filter is appended after "WHERE 1=1", the same way as in every
            // other query in this page.
            string str = "SELECT sum(hjRMB) hjRMB,sum(hjUSD) hjUSD,sum(hj) hj FROM VW_SUMDR WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim();

            System.Data.DataSet ds = dd.GetAllSQL(str);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The three sums are joined with full-width commas; when no rows match, SUM
                    // still returns one row of nulls, so the reply is "，，". A null dataset gives
                    // an empty string.
                    resurt += ds.Tables[0].Rows[0]["hjRMB"].ToString().Trim() + "，" + ds.Tables[0].Rows[0]["hjUSD"].ToString().Trim() + "，" + ds.Tables[0].Rows[0]["hj"].ToString().Trim();
                }
            }
            return resurt;

        }
        #region 列头操作相关方法

        /// <summary>
        /// 修改表头属性
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iResult = 0;

            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity settingEntity = null;

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    settingEntity = GetSettingXml(userSettingEntity.Xml);

                    foreach (GridColumnEntity tempEntity in settingEntity.Columns)
                    {
                        if (tempEntity.Description.Equals(tempOldHeader))
                        {
                            tempEntity.Description = tempNewHeader;
                            break;
                        }
                    }

                    // The whole settings document is regenerated from the entity, so element order
                    // and content come from GetUserSettingXml.
                    userSettingEntity.Xml = GetUserSettingXml(settingEntity).OuterXml;

                    iResult = userSettingDA.UpdateUserSetting(userSettingEntity);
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

        #endregion

        #region UserSetting相关

        /// <summary>
        /// 获取用户配置JSON
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            UserSettingDA settingDA = new UserSettingDA();
            UserSettingEntity settingEntity = settingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity xmlEntity = null;

            StringBuilder builder = new StringBuilder();

            if (settingEntity != null)
            {
                if (settingEntity.GID != null)
                {
                    xmlEntity = GetSettingXml(settingEntity.Xml);

                    builder.Append("{");
                    builder.Append("\"show\":" + xmlEntity.PagePreCount + ",");

                    builder.Append("\"columns\":");
                    int i = 0;
                    StringBuilder columnsBuilder = new StringBuilder();
                    while (xmlEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity columnEntity in xmlEntity.Columns)
                        {
                            if (columnEntity.Index == i)
                            {
                                StringBuilder oneColumnbuilder = new StringBuilder();
                                oneColumnbuilder.Append("{\"name\":\"" + columnEntity.Name + "\",");
                                oneColumnbuilder.Append("\"description\":\"" + columnEntity.Description + "\",");
                                oneColumnbuilder.Append("\"index\":" + columnEntity.Index.ToString() + ",");
                                oneColumnbuilder.Append("\"width\":" + columnEntity.Width.ToString() + ",");
                                oneColumnbuilder.Append("\"visible\":" + columnEntity.VisibleState.ToString());

                                columnsBuilder.Append(oneColumnbuilder.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    string tempString = columnsBuilder.ToString().Trim();
                    // Drops the comma after the last column object; with no columns the array is
                    // just "[]".
                    if (tempString.EndsWith(","))
                    {
                        tempString = tempString.Substring(0, tempString.Length - 1);
                    }
                    tempString = "[" + tempString + "]";
                    builder.Append(tempString);
                    builder.Append("}");
                }
                else
                {
                    // "-3" means there is no settings row for this user and type.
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
        /// 读取xml得到GridEntity
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDocument = new XmlDocument();

            GridEntity gridEntity = new GridEntity();

            try
            {
                xmlDocument.LoadXml(strXml);

                gridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();

                // Parsed with DateTime.Parse, which matches the culture-dependent ToString used
                // when the value is written.
                gridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columns = new List<GridColumnEntity>();

                int childNodeCount = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int i = 0; i < childNodeCount; i++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    columnEntity.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    columnEntity.Index = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());

                    columns.Add(columnEntity);
                }

                gridEntity.Columns = columns;

                gridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // page-default and page-pre are the two children of the page element, in that
                // order.
                gridEntity.DefaultPrePageCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return gridEntity;
        }

        #endregion

        /// <summary>
        /// 取得总笔数
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            LogDA logDA = new LogDA();
            StringBuilder builder = new StringBuilder();

            string strSql = string.Format("SELECT COUNT(*) FROM VW_SUMDR WHERE 1=1  "
                    + ViewState["hid_sel"].ToString().Trim());
            if (ViewState["hid_sel"].ToString().Trim() == "")
            {
                strSql = string.Format("SELECT COUNT(*) FROM VW_SUMDR WHERE 1<0  "
                    + ViewState["hid_sel"].ToString().Trim());
            }
            int temp = logDA.GetPageTotal(strSql);

            return temp;
        }

        /// <summary>
        /// 获取绑定内容
        /// </summary>
        /// <param name="tempShowPage">每页显示</param>
        /// <param name="tempCurPage">当前页</param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {

            LogDA logDA = new LogDA();
            StringBuilder builder = new StringBuilder();

            string strSql = "";
            string strTop = "";
            string strTopLow = "";

            if (tempShowPage > 0 && tempCurPage > 0 && ViewState["hid_sel"].ToString().Trim() != "")
            {
                if (tempCurPage == 1)
                {
                    strSql = string.Format("SELECT {0} nid,bstype,customername,getdate() as rqdate,hjRMB,hjUSD,hj FROM VW_SUMDR WHERE 1=1  "
                    + ViewState["hid_sel"].ToString().Trim() + " ORDER BY customername,bstype ", "top " + tempShowPage);
                }
                else
                {
                    strTopLow = "top " + (tempShowPage * (tempCurPage - 1));
                    strTop = "top " + tempShowPage;
                    strSql = string.Format("SELECT nid,bstype,customername,getdate() as rqdate,hjRMB,hjUSD,hj FROM (SELECT {1} * FROM VW_SUMDR WHERE NID NOT IN (SELECT {0} NID FROM VW_SUMDR where 1=1  "
                     + ViewState["hid_sel"].ToString().Trim() + " ORDER BY customername,bstype)  " + ViewState["hid_sel"].ToString().Trim() + " ORDER BY customername,bstype) AS A", strTopLow, strTop);
                }
            }
            else
            {
                // A page size or page number of 0 or less, or an empty filter, still runs a query,
                // but one that returns no rows, so the reply is "{rows:[]}".
                strSql = " SELECT nid,bstype,customername,getdate() as rqdate,hjRMB,hjUSD,hj FROM VW_SUMDR WHERE 1<0  "
                    + ViewState["hid_sel"].ToString().Trim() + " ORDER BY customername,bstype";
            }

            // Columns are reordered and trimmed to the user's layout before rendering; column 0,
            // nid, stays first and becomes the row id.
            System.Data.DataTable tempTable = GetSqlDataIndex(logDA.GetExcuteSql(strSql).Tables[0]);

            // Emits a JavaScript object literal with unquoted keys, for example
            // {rows:[{id:"7",data:["a","b"]}]}, not strict JSON.
            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < tempTable.Rows.Count; i++)
            {
                builder.Append("{id:\"" + tempTable.Rows[i][0].ToString() + "\",");

                builder.Append("data:[");
                for (int j = 1; j < tempTable.Columns.Count; j++)
                {
                    if (j == tempTable.Columns.Count - 1)
                    {
                        builder.Append("\"" + tempTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        builder.Append("\"" + tempTable.Rows[i][j].ToString() + "\",");
                    }
                }

                // The last row gets no trailing comma, so the array stays well-formed.
                if (i == tempTable.Rows.Count - 1)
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
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            LogDA logDA = new LogDA();
            StringBuilder builder = new StringBuilder();
            StringBuilder useInfo = new StringBuilder();
            StringBuilder dataInfo = new StringBuilder();

            string strSql = string.Format("SELECT COUNT(*) FROM VW_SUMDR WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim());

            System.Data.DataTable tempTable = logDA.GetExcuteSql(strSql).Tables[0];

            builder.Append("{");
            builder.Append("rows:[");
            for (int i = 0; i < tempTable.Rows.Count; i++)
            {
                builder.Append("{id:\"" + tempTable.Rows[i][0].ToString() + "\",");

                useInfo.Append("userdata:{");
                dataInfo.Append("data:[");
                for (int j = 1; j < tempTable.Columns.Count; j++)
                {
                    if (j == tempTable.Columns.Count - 1)
                    {
                        useInfo.Append("\"" + tempTable.Columns[j].ColumnName + "\":\"" + tempTable.Rows[i][j].ToString() + "\"");
                        dataInfo.Append("\"" + tempTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        useInfo.Append("\"" + tempTable.Columns[j].ColumnName + "\":\"" + tempTable.Rows[i][j].ToString() + "\",");
                        dataInfo.Append("\"" + tempTable.Rows[i][j].ToString() + "\",");
                    }
                }
                useInfo.Append("}");
                dataInfo.Append("]");
                builder.Append(useInfo.ToString() + ",");
                builder.Append(dataInfo);
                if (i == tempTable.Rows.Count - 1)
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

        private System.Data.DataTable GetSqlDataIndex(System.Data.DataTable tempTable)
        {
            //获取用户配置
            UserSettingDA settingDA = new UserSettingDA();
            UserSettingEntity settingEntity = settingDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity xmlEntity = null;

            StringBuilder builder = new StringBuilder();

            System.Data.DataTable returnTable = new System.Data.DataTable();

            if (settingEntity != null)
            {
                if (settingEntity.GID != null)
                {
                    xmlEntity = GetSettingXml(settingEntity.Xml);

                    int i = 0;
                    StringBuilder columnsBuilder = new StringBuilder();

                    // The id column and one row per source row are created first, so the later
                    // columns can be filled by row position k.
                    returnTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow newDataRow = returnTable.NewRow();
                        newDataRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();
                        returnTable.Rows.Add(newDataRow);
                    }

                    while (xmlEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity columnEntity in xmlEntity.Columns)
                        {
                            if (columnEntity.Index == i)
                            {
                                //GID不能被替换掉
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(columnEntity.Name))
                                    {
                                        // A setting naming a column the query did not return is
                                        // skipped, and the next index is tried.
                                        returnTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);

                                        for (int k = 0; k < tempTable.Rows.Count; k++)
                                        {
                                            // Values are stored through ToString, while the new
                                            // column keeps the source column's data type.
                                            returnTable.Rows[k][tempTable.Columns[j].ColumnName] = tempTable.Rows[k][tempTable.Columns[j].ColumnName].ToString();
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

            return returnTable;
        }

        #region 获取参数相关相关

        /// <summary>
        /// 获取用户配置XML
        /// </summary>
        /// <returns></returns>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xmlDocument = new XmlDocument();

            XmlElement tagRoot = xmlDocument.CreateElement("user-settings");

            XmlElement tagGID = xmlDocument.CreateElement("GID");
            tagGID.InnerText = gridEntity.GID;
            tagRoot.AppendChild(tagGID);

            XmlElement tagUserID = xmlDocument.CreateElement("userid");
            tagUserID.InnerText = gridEntity.UserID;
            tagRoot.AppendChild(tagUserID);

            XmlElement tagCreateTime = xmlDocument.CreateElement("create-time");
            tagCreateTime.InnerText = gridEntity.CreateTime.ToString();
            tagRoot.AppendChild(tagCreateTime);

            XmlElement tagColumns = xmlDocument.CreateElement("columns");
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                XmlElement tagColumn = xmlDocument.CreateElement("column");

                XmlElement tagName = xmlDocument.CreateElement("name");
                tagName.InnerText = columnEntity.Name;
                tagColumn.AppendChild(tagName);

                XmlElement tagDescription = xmlDocument.CreateElement("description");
                tagDescription.InnerText = columnEntity.Description;
                tagColumn.AppendChild(tagDescription);

                XmlElement tagIndex = xmlDocument.CreateElement("index");
                tagIndex.InnerText = columnEntity.Index.ToString();
                tagColumn.AppendChild(tagIndex);

                XmlElement tagWidth = xmlDocument.CreateElement("width");
                tagWidth.InnerText = columnEntity.Width.ToString();
                tagColumn.AppendChild(tagWidth);

                XmlElement tagVisible = xmlDocument.CreateElement("visible");
                tagVisible.InnerText = columnEntity.VisibleState.ToString();
                tagColumn.AppendChild(tagVisible);

                tagColumns.AppendChild(tagColumn);
            }
            tagRoot.AppendChild(tagColumns);


            XmlElement tagGroupBy = xmlDocument.CreateElement("group-by");
            tagGroupBy.InnerText = gridEntity.GroupBy;
            tagRoot.AppendChild(tagGroupBy);

            XmlElement tagPage = xmlDocument.CreateElement("page");
            XmlElement tagPageDefault = xmlDocument.CreateElement("page-default");
            tagPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            tagPage.AppendChild(tagPageDefault);

            XmlElement tagPagePre = xmlDocument.CreateElement("page-pre");
            tagPagePre.InnerText = gridEntity.PagePreCount.ToString();
            tagPage.AppendChild(tagPagePre);
            tagRoot.AppendChild(tagPage);

            xmlDocument.AppendChild(tagRoot);
            return xmlDocument;
        }



        #endregion
        /// <summary>
        /// Set from the session in Page_Load and used, together with strType, to look up the user's
        /// grid settings.
        /// </summary>
        public string strUserID = "";
        //参数类型
        private string strType = "51";
        public string strgids = "";

    }
}
