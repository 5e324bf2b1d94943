/*
 * Serves a sea-export order grid over AJAX-style query-string requests. Page_Load first checks the
 * session user and turns the user's visible range into a SQL filter. It then adds filters for
 * status and search fields, and the "handle" parameter picks one reply to write. The replies are
 * the saved grid settings, the row count, one page of rows, or a column rename. Grid settings are
 * stored per user as positional XML; GetSettingXml and GetUserSettingXml read and write that
 * layout. The list path uses those settings to reorder and trim the queried columns before writing
 * them out.
 */
using System;
using System.Data;
using System.Xml;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Shipping
{
    public class SeaeOrderListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Page number taken from "cur_page"; it stays 0 when the parameter is absent, which makes
        /// GetLogContent return no rows.
        /// </summary>
        int iCurrentPage;
        /// <summary>
        /// Rows per page taken from "show_page"; it stays 0 when absent, with the same empty-result
        /// effect as iCurrentPage.
        /// </summary>
        int iShowPage;
        /// <summary>
        /// Trimmed, lower-cased "handle" value; it stays null when absent, and then Page_Load
        /// writes nothing.
        /// </summary>
        string strHandle;
        public string strUserID;
        string strOldHeader;
        string strNewHeader;
        /// <summary>
        /// Setting type passed to every GetUserSettingByUserIDType call, so reads, renames and
        /// column layout all use the same stored record for this user.
        /// </summary>
        string strType = "13";
        /// <summary>
        /// SQL fragment for the status filter, set on every request in Page_Load; it is empty for
        /// "ALL" or when the parameter is missing.
        /// </summary>
        string strORSTATUS;

        //资料权限
        string strRange = String.Empty;
        /// <summary>
        /// Supplies the visible-range code and the ORDNO lists that Page_Load turns into strRange.
        /// </summary>
        CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();


        //汉字转unicode
        UnicodeEncoding unicode = new UnicodeEncoding();

        /// <summary>
        /// Builds the WHERE fragments before any handle runs, because the count, list and layout
        /// methods all read strORSTATUS, strRange and ViewState["hid_sel"].
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request is transferred to the error page and nothing else
            // runs, so strUserID is never null in the methods below.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // The range code decides the row filter: "0" adds no filter, and "1" to "3" limit
            // ORDNO to the list returned by the matching RangeDA method. "4" and any other value
            // add " and 1<0", which matches no rows.
            strRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modSeaeOrderList");
            if (strRange.Trim().Equals("0"))
            {
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                strRange = " and ORDNO in(" + RangeDA.GetCrmSeaeOrderCompany(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("2"))
            {
                strRange = " and ORDNO in(" + RangeDA.GetCrmSeaeOrderDEPT(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("3"))
            {
                strRange = " and ORDNO in(" + RangeDA.GetCrmSeaeOrderPerson(strUserID.Trim()) + ")";
            }
            else if (strRange.Trim().Equals("4"))
            {
                strRange = " and 1<0";
            }
            else
            {
                strRange = " and 1<0";
            }

            

     
            // Every handle comparison below can use this lower-cased value, so "LIST" and "list"
            // act the same.
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            // int.Parse throws FormatException when "cur_page" or "show_page" is present but not
            // numeric.
            if (Request.QueryString["cur_page"] != null)
            {
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            // Single quotes are doubled so the value stays inside the SQL string literal; "ALL"
            // means no status filter at all.
            if (Request.QueryString["ORSTATUS"] != null)
            {
                if (Request.QueryString["ORSTATUS"].ToString().Trim().Equals("ALL"))
                {
                    strORSTATUS = "";
                }
                else
                {
                    strORSTATUS = " and ORSTATUS='" + Request.QueryString["ORSTATUS"].ToString().Trim().Replace("'", "''") + "'";
                }
            }
            else
            {
                strORSTATUS = "";
            }

            // Reset on every request, then extended with one " and ..." clause per non-empty
            // search field, so all given fields must match together.
            ViewState["hid_sel"] = "";
            if (Request.QueryString["VESSEL"] != null && Request.QueryString["VESSEL"].ToString().Trim() != "")
            {
                string VESSEL = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["VESSEL"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and VESSEL='" + VESSEL.Replace("'", "''") + "'";
            }
            if (Request.QueryString["VOYNO"] != null && Request.QueryString["VOYNO"].ToString().Trim() != "")
            {
                string VOYNO = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["VOYNO"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and VOYNO='" + VOYNO.Replace("'", "''") + "'";
            }
            // ETD is compared as a 'yyyy-mm-dd' string (style 20, first 10 characters), so tbETD
            // and tbETD2 are inclusive day bounds only if the client sends that format.
            if (Request.QueryString["tbETD"] != null && Request.QueryString["tbETD"].ToString().Trim() != "")
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),ETD,20)>='" + Request.QueryString["tbETD"].ToString().Trim().Replace("'", "''") + "'";
            }
            if (Request.QueryString["tbETD2"] != null && Request.QueryString["tbETD2"].ToString().Trim() != "")
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and convert(char(10),ETD,20)<='" + Request.QueryString["tbETD2"].ToString().Trim().Replace("'", "''") + "'";
            }
            if (Request.QueryString["CUSTOMERNAME"] != null && Request.QueryString["CUSTOMERNAME"].ToString().Trim() != "")
            {
                string CUSTOMERNAME  = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["CUSTOMERNAME"].ToString().Trim())));
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and CUSTOMERNAME='" + CUSTOMERNAME.Replace("'", "''") + "'";
            }
      

            // Each handle is tested on its own; an unknown handle falls through and the response
            // body stays empty.
            if (strHandle != null)
            {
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
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                // Rename needs both headers; if either one is missing the reply is "-1", and
                // otherwise it is the result of UpdateColumnHeader.
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        strOldHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
            }
        }

        /// <summary>
        /// Loads the user's grid settings and changes the Description of the first column whose
        /// Description equals tempOldHeader. It serializes the whole grid back to XML and saves it.
        /// It returns -3 when no setting record exists or its GID is null, and otherwise whatever
        /// UpdateUserSetting returns. The save also runs when no column matched, which rewrites the
        /// XML unchanged.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iResult = 0;

            UserSettingDA entityDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = entityDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    foreach (GridColumnEntity data in gridEntity.Columns)
                    {
                        if (data.Description.Equals(tempOldHeader))
                        {
                            data.Description = tempNewHeader;
                            // Only the first matching header is renamed; later columns with the
                            // same description keep it.
                            break;
                        }
                    }

                    // The XML is rebuilt from the entity, so the stored layout always follows
                    // GetUserSettingXml's element order, which GetSettingXml relies on.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    iResult = entityDA.UpdateUserSetting(userSettingEntity);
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

        //获取用户配置XML信息
        private string GetUserSettingJson()
        {
            // Returns the text "-3" instead of an object when the user has no stored setting or
            // its GID is null.
            UserSettingDA entityDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = entityDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder oStb = new StringBuilder();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    oStb.Append("{");
                    // PagePreCount, read from the page-pre element, becomes the "show" value.
                    oStb.Append("\"show\":" + gridEntity.PagePreCount + ",");

                    oStb.Append("\"columns\":");
                    int iIndex = 0;
                    StringBuilder strTemp = new StringBuilder();
                    // Columns are written in Index order 0, 1, 2 … up to Count-1, not in storage
                    // order. For Indexes 1, 0 and 5 with Count 3, it writes Index 0, then 1, and
                    // skips slot 2; Index 5 is never reached. With duplicate Indexes, only the
                    // first column of each Index is written.
                    while (gridEntity.Columns.Count > iIndex)
                    {
                        foreach (GridColumnEntity data in gridEntity.Columns)
                        {
                            if (data.Index == iIndex)
                            {
                                StringBuilder tempStb = new StringBuilder();
                                // Name and Description are concatenated without escaping, so they
                                // go into the reply exactly as stored.
                                tempStb.Append("{\"name\":\"" + data.Name + "\",");
                                tempStb.Append("\"description\":\"" + data.Description + "\",");
                                tempStb.Append("\"index\":" + data.Index.ToString() + ",");
                                tempStb.Append("\"width\":" + data.Width.ToString() + ",");
                                tempStb.Append("\"visible\":" + data.VisibleState.ToString());

                                strTemp.Append(tempStb.ToString() + "},");
                                break;
                            }
                        }
                        iIndex++;
                    }
                    string strHeader = strTemp.ToString().Trim();
                    // Drops the comma left after the last column object; with no columns written
                    // the result is "[]".
                    if (strHeader.EndsWith(","))
                    {
                        strHeader = strHeader.Substring(0, strHeader.Length - 1);
                    }
                    strHeader = "[" + strHeader + "]";
                    oStb.Append(strHeader);
                    oStb.Append("}");
                }
                else
                {
                    oStb.Append("-3");
                }
            }
            else
            {
                oStb.Append("-3");
            }
            return oStb.ToString();
        }

        //获取XML
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            // With a null resolver, no external resources such as DTDs are fetched while loading
            // the stored XML.
            doc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                // Parsing is positional: the root's children must be gid, userid, create-time,
                // columns, group-by and page, in that order. Each column must hold name,
                // description, index, width and visible in that order. ChildNodes[0] is taken as
                // the root, so a leading XML declaration or comment would shift every lookup.
                doc.LoadXml(strXml);

                //gid
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                //userid
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                //create-time
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                //Columns
                IList<GridColumnEntity> items = new List<GridColumnEntity>();
                // Every child of the columns element is read as a column, so extra nodes there
                // would be parsed as columns too.
                int iColumns = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iColumns; i++)
                {
                    GridColumnEntity item = new GridColumnEntity();
                    item.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    item.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    item.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    item.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    item.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    items.Add(item);
                }
                gridEntity.Columns = items;
                //group-by
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                //page
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                // The page element holds page-default then page-pre; page-pre feeds PagePreCount,
                // which the "setting" reply sends as "show".
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return gridEntity;
        }

        //总页数
        private int GetPageInfo()
        {
            // Uses the same status, range and search fragments as GetLogContent, so the count
            // covers exactly the rows the list pages through. The result of GetPageTotal is
            // returned as is.
            LogDA da = new LogDA();
            string sql = String.Format("SELECT COUNT(*) FROM crm_seaeorder where 1=1 " +
                strORSTATUS.Trim() + strRange + ViewState["hid_sel"].ToString().Trim() );
            int iResult = da.GetPageTotal(sql);
            return iResult;
        }


        /// <summary>
        /// Builds one page of rows as a JavaScript object literal with unquoted keys:
        /// {rows:[{id:"…",data:["…",…]},…]}. The first column (ORDNO) becomes id, and the other
        /// columns, after GetSqlDataIndex has reordered them, become data.
        /// </summary>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA da = new LogDA();
            StringBuilder oStb = new StringBuilder();

            string strSql = "";
            string strRowCount = "";
            string strRowCounts = "";

            // Both paging values must be positive; otherwise the else branch runs a query whose
            // where 1>2 returns no rows but the same columns, and the reply is {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    // The CASE turns ORSTATUS codes 1, 0, 2 and 9 into display labels; any other
                    // code comes back as NULL and is written as an empty string.
                    strSql = "SELECT {0} ORDNO,ORSTATUS=(case ORSTATUS when 1 then '提交审核' when 0 then '审核通过' when 2 then '驳回' when 9 then '录入状态' end)," +
                        "CUSTOMERNAME,SALE,OP,DOC,ETD,CNTRTOTAL,CARRIER,FORWARDER,INPUTBY,BSDATE " +
                        "FROM crm_seaeorder where 1=1 " +
                        strORSTATUS.Trim() + strRange + ViewState["hid_sel"].ToString().Trim()
                        +" ORDER BY ETD DESC";
                    // Page 1 is simply the first tempShowPage rows in ETD-descending order; for
                    // example show_page=20 gives "top 20".
                    strSql = String.Format(strSql, "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip rows with NOT IN. For show_page=20 and cur_page=3, the
                    // inner query picks the first 40 ORDNOs (top 20*(3-1)) in ETD-descending
                    // order. The outer query then takes the top 20 remaining rows under the same
                    // filters. Pages stay in step only while ORDNO is unique and ETD ordering is
                    // stable.
                    strRowCounts = "top " + tempShowPage * (tempCurPage - 1);
                    strRowCount = "top " + tempShowPage;

                    strSql = "SELECT ORDNO,ORSTATUS=(case ORSTATUS when 1 then '提交审核' when 0 then '审核通过' when 2 then '驳回' when 9 then '录入状态' end),CUSTOMERNAME,SALE,OP,DOC,ETD,CNTRTOTAL,CARRIER,FORWARDER,INPUTBY,BSDATE" +
                        " FROM " +
                        "(SELECT {1} * FROM crm_seaeorder" +
                        " WHERE ORDNO NOT IN (SELECT {0} ORDNO FROM crm_seaeorder where 1=1 " 

                        + strORSTATUS.Trim() + strRange + ViewState["hid_sel"].ToString().Trim() +
                        " ORDER BY ETD DESC ) " +
                        strORSTATUS.Trim() + strRange + ViewState["hid_sel"].ToString().Trim() +
                         " ORDER BY ETD DESC) AS A ";
                    strSql = String.Format(strSql, strRowCounts, strRowCount);
                }
            }
            else
            {
                strSql = "SELECT ORDNO,ORSTATUS=(case ORSTATUS when 1 then '提交审核' when 0 then '审核通过' when 2 then '驳回' when 9 then '录入状态' end)," +
                        "CUSTOMERNAME,SALE,OP,DOC,ETD,CNTRTOTAL,CARRIER,FORWARDER,INPUTBY,BSDATE " +
                        "FROM crm_seaeorder where 1>2";
            }

            // The query result is reshaped to the user's saved column order before it is written
            // out.
            DataTable dt = GetSqlDataIndex(da.GetExcuteSql(strSql).Tables[0]);

            //分别以id、data唯一标识资料集的内容

            oStb.Append("{");
            oStb.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each value goes through JavaScriptStringEncode so that quotes and control
                // characters cannot break the string literal.
                oStb.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + "\",");
                oStb.Append("data:[");

                // Starts at 1 because column 0 is used as the row id; the last value gets no
                // trailing comma.
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        oStb.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\"");
                    }
                    else
                    {
                        oStb.Append("\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "\",");
                    }
                }
                // Only the last row omits the trailing comma, so the array stays valid for any row
                // count, including zero.
                if (i == dt.Rows.Count - 1)
                {
                    oStb.Append("]}");
                }
                else
                {
                    oStb.Append("]},");
                }
            }
            oStb.Append("]");
            oStb.Append("}");
            return oStb.ToString();
        }


        //设置数据与数据资料集一对一

        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA da = new LogDA();

            StringBuilder oStb = new StringBuilder();
            StringBuilder oStbTr = new StringBuilder();
            StringBuilder userdataStb = new StringBuilder();
            // Builds a count query from the same filter fragments as GetPageInfo and writes every
            // returned column after the first into both a userdata object, keyed by column name,
            // and a data array.
            string sql = String.Format("SELECT COUNT(*) FROM crm_seaeorder where " +
                " 1=1 " + strORSTATUS.Trim() + strRange + ViewState["hid_sel"].ToString().Trim());
            DataTable dt = da.GetExcuteSql(sql).Tables[0];

            //分别以id、data唯一标识资料集的内容

            oStb.Append("{");
            oStb.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                oStb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                userdataStb.Append("userdata:{");
                oStbTr.Append("data:[");

                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        userdataStb.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
                        oStbTr.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        userdataStb.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
                        oStbTr.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }

                }
                userdataStb.Append("}");
                oStbTr.Append("]");
                oStb.Append(userdataStb.ToString() + ",");
                oStb.Append(oStbTr);

                if (i == dt.Rows.Count - 1)
                {
                    oStb.Append("}");
                }
                else
                {
                    oStb.Append("},");
                }
            }
            oStb.Append("]");
            oStb.Append("}");
            return oStb.ToString();
        }

        //根据配置获取数据表
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA entityDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = entityDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            DataTable _DataTable = new DataTable();

            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);

                    int iIndex = 0;


                    // All rows are created first with only the id column filled, so each later
                    // column can fill cells by row position h.
                    _DataTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);

                    for (int h = 0; h < tempTable.Rows.Count; h++)
                    {
                        DataRow dr1 = _DataTable.NewRow();
                        dr1[tempTable.Columns[0].ColumnName] = tempTable.Rows[h][tempTable.Columns[0].ColumnName].ToString();
                        _DataTable.Rows.Add(dr1);
                    }

                    // Uses the same Index walk as GetUserSettingJson, so the data array lines up
                    // with the column list sent by the "setting" handle.
                    while (gridEntity.Columns.Count > iIndex)
                    {
                        foreach (GridColumnEntity data in gridEntity.Columns)
                        {
                            if (data.Index == iIndex)
                            {
                                // Starts at 1 so the id column is never added twice; a setting
                                // that names the first column is ignored.
                                for (int i1 = 1; i1 < tempTable.Columns.Count; i1++)
                                {
                                    if (tempTable.Columns[i1].ColumnName.Equals(data.Name))
                                    {
                                        _DataTable.Columns.Add(tempTable.Columns[i1].ColumnName, tempTable.Columns[i1].DataType);

                                        for (int h = 0; h < tempTable.Rows.Count; h++)
                                        {
                                            // An empty DateTime value is skipped and the cell
                                            // stays DBNull, because assigning an empty string to a
                                            // DateTime column cannot be converted. Other values
                                            // are stored as strings and converted back to the
                                            // column's type by the DataTable.
                                            if (tempTable.Columns[i1].DataType.ToString().Trim().Equals("System.DateTime")
                                                && tempTable.Rows[h][tempTable.Columns[i1].ColumnName].ToString().Trim().Equals(""))
                                            {
                                            }
                                            else
                                            {
                                                _DataTable.Rows[h][tempTable.Columns[i1].ColumnName] = tempTable.Rows[h][tempTable.Columns[i1].ColumnName].ToString();
                                            }

                                        }
                                        break;
                                    }
                                }

                                // Only the first setting column with this Index is used, even if
                                // more share it.
                                break;
                            }
                        }
                        iIndex++;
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

            return _DataTable;
        }


        /// <summary>
        /// Writes the grid settings in exactly the element order GetSettingXml reads by position.
        /// It adds no XML declaration, so when the text is parsed back the root is ChildNodes[0].
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument doc = new XmlDocument();

            //root
            XmlElement userSettingsElement = doc.CreateElement("user-settings");

            //gid
            XmlElement gidElement = doc.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            userSettingsElement.AppendChild(gidElement);

            //userid
            XmlElement useridElement = doc.CreateElement("userid");
            useridElement.InnerText = gridEntity.UserID;
            userSettingsElement.AppendChild(useridElement);

            //create-time
            XmlElement createtimeElement = doc.CreateElement("create-time");
            // CreateTime is written with the current culture's default format and read back with
            // DateTime.Parse, so both sides must use a compatible culture.
            createtimeElement.InnerText = gridEntity.CreateTime.ToString();
            userSettingsElement.AppendChild(createtimeElement);

            //columns
            XmlElement columnsElement = doc.CreateElement("columns");
            // Columns are written in list order, not by Index; order on screen comes from the
            // index element, which readers sort by.
            foreach (GridColumnEntity data in gridEntity.Columns)
            {
                XmlElement columnElement = doc.CreateElement("column");

                XmlElement nameElement = doc.CreateElement("name");
                nameElement.InnerText = data.Name;
                columnElement.AppendChild(nameElement);

                XmlElement descriptionElement = doc.CreateElement("description");
                descriptionElement.InnerText = data.Description;
                columnElement.AppendChild(descriptionElement);

                XmlElement indexElement = doc.CreateElement("index");
                indexElement.InnerText = data.Index.ToString();
                columnElement.AppendChild(indexElement);

                XmlElement widthElement = doc.CreateElement("width");
                widthElement.InnerText = data.Width.ToString();
                columnElement.AppendChild(widthElement);

                XmlElement visibleElement = doc.CreateElement("visible");
                visibleElement.InnerText = data.VisibleState.ToString();
                columnElement.AppendChild(visibleElement);

                columnsElement.AppendChild(columnElement);
            }
            userSettingsElement.AppendChild(columnsElement);

            //group-by
            XmlElement groupByElement = doc.CreateElement("group-by");
            groupByElement.InnerText = gridEntity.GroupBy;
            userSettingsElement.AppendChild(groupByElement);

            //page
            XmlElement pageElement = doc.CreateElement("page");

            // page-default must come before page-pre, because GetSettingXml reads them as the page
            // element's children 0 and 1.
            XmlElement pageDefaultElement = doc.CreateElement("page-default");
            pageDefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(pageDefaultElement);

            XmlElement pagePreElement = doc.CreateElement("page-pre");
            pagePreElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(pagePreElement);

            userSettingsElement.AppendChild(pageElement);

            // The root is attached last, after all children are built, and it is the only
            // top-level node.
            doc.AppendChild(userSettingsElement);

            return doc;
        }
    }
}
