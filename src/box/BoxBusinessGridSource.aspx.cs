/*
 * Serves text to a client-side grid of container business records; the lowercased handle query
 * value picks one action. setting returns the user's saved column layout as JSON, page returns the
 * number of matching records, list returns one page of rows, and rename changes a column caption
 * in the saved layout. Page_Load first builds an SQL filter fragment from optional request values
 * into ViewState hid_sel, which GetPageInfo and GetLogContent append after where 1=1. The saved
 * layout is an XML document stored per user under type 12: GetSettingXml parses it by position,
 * and GetUserSettingXml writes it back in the same order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.box
{
    public partial class BoxBusinessGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Both values stay 0 when their query values are absent, and list returns nothing unless
        /// both are positive.
        /// </summary>
        int iCurrentPage;   //当前页数
        int iShowPage;   //每页显示记录数
        /// <summary>
        /// Lowercased handle value; when it is absent, no action runs.
        /// </summary>
        string strHandle;
        /// <summary>
        /// Session user id; together with strType it selects the saved layout that every setting
        /// method loads.
        /// </summary>
        public string strUserID;

        //更新列头名称
        private string strOldHeader;    //要改的列头名称
        private string strNewHeader;   //修改后的列头名称

        //子页面类别标识码
        private string strType = "12";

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
                this.strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on a non-numeric value, so a malformed cur_page or show_page
                // fails the request.
                this.iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                this.iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }

            // The filter fragment is rebuilt from empty on every request, so it reflects only this
            // request's values. Each clause begins with and, so the fragment can follow where 1=1.
            // For example, tdh=A1 and xh=7 give and blno like '%A1%' and box_no like '%7%'.
            ViewState["hid_sel"] = "";

            // Request's indexer checks the query string, form, cookies and server variables in
            // turn, so a filter value can arrive by any of them.
            string tdh = Request["tdh"];
            string cm = Request["cm"];
            string hc = Request["hc"];
            string xh = Request["xh"];

            string dsdate = Request["dsdate"];
            string dedate = Request["dedate"];

            string asdate = Request["asdate"];
            string aedate = Request["aedate"];

            string isdate = Request["isdate"];
            string iedate = Request["iedate"];

            if (!string.IsNullOrEmpty(tdh))
            {
                // Text filters are substring matches; a single quote in the value is doubled so it
                // stays inside the SQL literal.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and blno like '%" + tdh.Replace("'", "''") + "%'";
            }

            if (!string.IsNullOrEmpty(cm))
            {
                // Only the vessel value gets an extra UrlDecode on top of the decoding ASP.NET
                // already applies to request values.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and vessel like '%" + Server.UrlDecode(cm).Replace("'", "''") + "%'";
            }

            if (!string.IsNullOrEmpty(hc))
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and voyage like '%" + hc.Replace("'", "''") + "%'";
            }

            if (!string.IsNullOrEmpty(xh))
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and box_no like '%" + xh.Replace("'", "''") + "%'";
            }

            if (!string.IsNullOrEmpty(dsdate))
            {
                // datediff(dd, etd, start) is the start day minus etd in days, so <= 0 keeps rows
                // whose etd falls on or after the start day. The matching >= 0 clause keeps rows
                // on or before the end day, so both ends are inclusive. For example, etd on day 5
                // with start day 3 gives -2 and passes.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and datediff(dd,etd,'" + dsdate.Replace("'", "''") + "')<=0";
            }
            if (!string.IsNullOrEmpty(dedate))
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and datediff(dd,etd,'" + dedate.Replace("'", "''") + "')>=0";
            }

            if (!string.IsNullOrEmpty(asdate))
            {
                // The same inclusive day range, applied to reachtime.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and datediff(dd,reachtime,'" + asdate.Replace("'", "''") + "')<=0";
            }
            if (!string.IsNullOrEmpty(aedate))
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and datediff(dd,reachtime,'" + aedate.Replace("'", "''") + "')>=0";
            }

            if (!string.IsNullOrEmpty(isdate))
            {
                // The same inclusive day range, applied to inputdate.
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and datediff(dd,inputdate,'" + isdate.Replace("'", "''") + "')<=0";
            }
            if (!string.IsNullOrEmpty(iedate))
            {
                ViewState["hid_sel"] = ViewState["hid_sel"] + " and datediff(dd,inputdate,'" + iedate.Replace("'", "''") + "')>=0";
            }

            string str_where = "";

            if (strHandle != null)
            {
                if (this.strHandle.Equals("list"))
                {
                    if (this.iCurrentPage <= 0 && this.iShowPage < 0)
                    {
                        str_where = "-2";
                    }
                }

                //读取用户自定义信息
                if (this.strHandle.Trim().ToLower().Equals("setting"))
                {
                    // Writes the saved layout JSON, or -3 when the user has no saved layout for
                    // this grid.
                    Response.Write(this.GetUserSettingJson());
                }

                //返回总页数信息
                if (this.strHandle.Trim().ToLower().Equals("page"))
                {
                    // Writes the number of records that match the current filter.
                    Response.Write(GetPageInfo().ToString());
                }

                //生成Grid数据字符串
                if (this.strHandle.Trim().ToLower().Equals("list"))
                {
                    // Writes one page of rows, or an empty string when the page number or page
                    // size is not positive.
                    Response.Write(this.GetLogContent(this.iShowPage, this.iCurrentPage));
                }

                //更新列头的显示名称
                if (this.strHandle.Trim().ToLower().Equals("rename"))
                {
                    // Both headers are required; otherwise -1 is written.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        System.Text.UnicodeEncoding enc = new System.Text.UnicodeEncoding();
                        this.strOldHeader = enc.GetString(enc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        this.strNewHeader = enc.GetString(enc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // Writes UpdateColumnHeader's result: the data layer's return value, or -3
                        // when no layout is saved.
                        Response.Write(this.UpdateColumnHeader(this.strOldHeader, this.strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
            }
            else
            {
                str_where = "-1";
            }
        }

        //更新列名称
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Only the first column whose caption equals the old header is renamed; when none
            // matches, the layout is still saved unchanged. A result of -3 means no saved layout
            // exists for this user and type, either no entity at all or one whose GID is null.
            int returnIndex = 0;

            UserSettingDA myUserSettingDA = new UserSettingDA();
            UserSettingEntity myUserSettingEntity = myUserSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity myGridEntity = null;

            if (myUserSettingEntity != null)
            {
                if (myUserSettingEntity.GID != null)
                {
                    myGridEntity = this.GetSettingXml(myUserSettingEntity.Xml);

                    foreach (GridColumnEntity myGridColumnEntity in myGridEntity.Columns)
                    {
                        if (myGridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            myGridColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }

                    // The edited layout is serialized by GetUserSettingXml, whose element order
                    // matches what GetSettingXml reads back.
                    myUserSettingEntity.Xml = this.GetUserSettingXml(myGridEntity).OuterXml;

                    returnIndex = myUserSettingDA.UpdateUserSetting(myUserSettingEntity);
                }
                else
                {
                    returnIndex = -3;
                }
            }
            else
            {
                returnIndex = -3;
            }
            
            return returnIndex;
        }

        //获取某页的Grid信息
        private string GetUserSettingJson()
        {
            // Builds {"show":page size,"columns":[...]} from the saved layout, or returns -3 when
            // there is none.
            UserSettingDA myUserSettingDA = new UserSettingDA();
            UserSettingEntity myUserSettingEntity = myUserSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity myGridEntity = null;
            System.Text.StringBuilder returnString = new System.Text.StringBuilder();

            if (myUserSettingEntity != null)
            {
                if (myUserSettingEntity.GID != null)
                {
                    myGridEntity = this.GetSettingXml(myUserSettingEntity.Xml);

                    returnString.Append("{");
                    returnString.Append("\"show\":" + myGridEntity.PagePreCount + ",");
                    returnString.Append("\"columns\":");

                    // Columns are emitted in Index order: for each i from 0 to the column count
                    // minus one, the first column whose Index equals i is written. A column whose
                    // Index is repeated, or not below the count, is left out. For example, three
                    // columns with indexes 0, 2 and 5 produce only the ones at 0 and 2.
                    int i = 0;
                    System.Text.StringBuilder strColumns = new System.Text.StringBuilder();
                    while (myGridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity myGridColumnEntity in myGridEntity.Columns)
                        {
                            if (myGridColumnEntity.Index == i)
                            {
                                System.Text.StringBuilder strColumn = new System.Text.StringBuilder();
                                // The name is written as is, while the caption is escaped for a
                                // JavaScript string.
                                strColumn.Append("{\"name\":\"" + myGridColumnEntity.Name + "\",");
                                strColumn.Append("\"description\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(myGridColumnEntity.Description) + "\",");
                                strColumn.Append("\"index\":" + myGridColumnEntity.Index.ToString() + ",");
                                strColumn.Append("\"width\":" + myGridColumnEntity.Width.ToString() + ",");
                                strColumn.Append("\"visible\":" + myGridColumnEntity.VisibleState.ToString());
                                strColumns.Append(strColumn.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }

                    // Each column ends with a comma, so the last comma is trimmed before the array
                    // brackets are added; with no columns the result is [].
                    string strTemp = strColumns.ToString().Trim();
                    if (strTemp.EndsWith(","))
                    {
                        strTemp = strTemp.Substring(0, strTemp.Length - 1);
                    }
                    strTemp = "[" + strTemp + "]";

                    returnString.Append(strTemp);
                    returnString.Append("}");
                }
                else
                {
                    returnString.Append("-3");
                }
            }
            else
            {
                returnString.Append("-3");
            }

            return returnString.ToString();
        }

        //分解xml数据
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the layout purely by child position. Under the root, 0 is gid, 1 userid, 2
            // create-time, 3 columns, 4 group-by and 5 page, whose children 0 and 1 are
            // page-default and page-pre. Element names are never checked, so the stored XML must
            // keep exactly the order GetUserSettingXml writes. Nothing may precede the root,
            // because a declaration or comment would also count as a child node.
            System.Xml.XmlDocument myXmlDocument = new System.Xml.XmlDocument();
            GridEntity myGridEntity = new GridEntity();

            try
            {
                myXmlDocument.LoadXml(strXml);

                myGridEntity.GID = myXmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                myGridEntity.UserID = myXmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse reads the text that DateTime.ToString wrote in GetUserSettingXml,
                // and both use the current culture.
                myGridEntity.CreateTime = DateTime.Parse(myXmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> myColumnList = new List<GridColumnEntity>();
                int totalColumns = myXmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int j = 0; j < totalColumns; j++)
                {
                    GridColumnEntity myGridColumnEntity = new GridColumnEntity();
                    myGridColumnEntity.Name = myXmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                    myGridColumnEntity.Description = myXmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                    // Within a column, child 0 is name, 1 description, 2 index and 3 width. Index
                    // and width must be integers or parsing throws.
                    myGridColumnEntity.Index = int.Parse(myXmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                    myGridColumnEntity.Width = int.Parse(myXmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                    // The visible value is read only when a fifth child exists, so layouts without
                    // it still load, and VisibleState keeps whatever a new GridColumnEntity starts
                    // with.
                    if (myXmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes.Count > 4)
                        myGridColumnEntity.VisibleState = int.Parse(myXmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());
                    myColumnList.Add(myGridColumnEntity);
                }
                myGridEntity.Columns = myColumnList;

                myGridEntity.GroupBy = myXmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                myGridEntity.DefaultPrePageCount = int.Parse(myXmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                myGridEntity.PagePreCount = int.Parse(myXmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // Any load or parse error is passed on to the caller, and none of the callers here
                // catch it.
                throw ex;
            }

            return myGridEntity;
        }

        //获取page信息
        private int GetPageInfo()
        {
            // Counts container_business rows that match the filter fragment Page_Load stored in
            // hid_sel, so it must run after that fragment is built.
            LogDA myLogDA = new LogDA();
            
            StringBuilder returnSqlString = new StringBuilder();

            string strGetDetailByTotal = string.Format("SELECT COUNT(*) FROM container_business where 1=1 " + ViewState["hid_sel"].ToString().Trim() + "");

            int totalCountIndex = myLogDA.GetPageTotal(strGetDetailByTotal);
            return totalCountIndex;
        }
        //获取某页的Grid信息
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // cur_page=1&show_page=50&handle=list
            LogDA myLogDA = new LogDA();
            StringBuilder returnSqlString = new StringBuilder();

            string strGetDetail = "";
            string strTopShow = "";
            string strTopNoShow = "";

            //获取指定页以及页面大小的记录集合，并绑定为XML字符串输出
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // Page 1 takes the first tempShowPage matching rows directly.
                if (tempCurPage == 1)
                {
                    // The select lists b_id first, then the business fields. The port subqueries
                    // turn port ids into names, and convert with style 120 cut to 10 characters
                    // gives yyyy-mm-dd dates. State 1 and 2 map to fixed labels, and the last
                    // column reports whether container_info has a row for this box number. The
                    // expression columns carry no alias, so their DataTable names are generated by
                    // the data adapter, and a saved layout column must use that generated name to
                    // be matched in GetSqlDataIndex.
                    strGetDetail = String.Format(@"SELECT {0} b_id,Box_No,BLNO,Vessel,Voyage,(select port from code_disport where portid=fobport),convert(varchar(10),Etd,120),(select port from code_disport where portid=position),convert(varchar(10),ReachTime,120),OperMan,convert(varchar(10),OperTime,120),(case when State=1 then '空箱' when state=2 then '重箱' end),remarks,(case when (select count(*) from container_info where cntrno=box_no)>0 then '有' else '无' end) FROM container_business where 1=1 " + ViewState["hid_sel"].ToString().Trim() + "", "top " + tempShowPage + "");
                }
                else
                {
                    // Later pages skip the b_ids of the first size times (page minus one) matching
                    // rows, then take the next size rows that also match the filter. For example,
                    // size 50 and page 3 exclude the top 100 ids and return the top 50 of the
                    // rest. The inner and outer selects carry the same filter, so skipped and
                    // returned rows come from the same set.
                    strTopNoShow = "top " + (tempShowPage * (tempCurPage - 1));
                    strTopShow = "top " + tempShowPage;

                    strGetDetail = String.Format(@"SELECT b_id,Box_No,BLNO,Vessel,Voyage,(select port from code_disport where portid=fobport),convert(varchar(10),Etd,120),(select port from code_disport where portid=position),convert(varchar(10),ReachTime,120),OperMan,convert(varchar(10),OperTime,120),(case when State=1 then '空箱' when state=2 then '重箱' end),remarks,(case when (select count(*) from container_info where cntrno=box_no)>0 then '有' else '无' end) FROM (SELECT {1} * FROM container_business WHERE b_id NOT IN (SELECT {0} b_id FROM container_business where 1=1 " + ViewState["hid_sel"].ToString().Trim() + ") " + ViewState["hid_sel"].ToString().Trim() + ") AS A ", strTopNoShow, strTopShow);
                }
            }
            else
            {
                // A non-positive page number or size yields an empty response, and no query is
                // run.
                return "";
            }
            
            // The raw page is reshaped to the user's saved column order before output; with no
            // saved layout it is written as returned.
            DataTable myDataTable = this.GetSqlDataIndex(myLogDA.GetExcuteSql(strGetDetail).Tables[0]);

            // Output is a JavaScript object literal with unquoted keys, shaped
            // {rows:[{id:"...",data:["0",...]}]}. The id is column 0, and data starts with a fixed
            // "0" cell followed by the remaining columns, each escaped for a JavaScript string.
            // Commas are placed by checking for the last cell and the last row, and an empty table
            // gives {rows:[]}.
            returnSqlString.Append("{");
            returnSqlString.Append("rows:[");
            for (int myRecord = 0; myRecord < myDataTable.Rows.Count; myRecord++)
            {
                returnSqlString.Append("{id:\"" + myDataTable.Rows[myRecord][0].ToString() + "\",");
                returnSqlString.Append("data:[");
                returnSqlString.Append("\"0\",");

                for (int myCell = 1; myCell < myDataTable.Columns.Count; myCell++)
                {
                    if (myCell == (myDataTable.Columns.Count - 1))
                    {
                        returnSqlString.Append("\"" + System.Web.HttpUtility.JavaScriptStringEncode(myDataTable.Rows[myRecord][myCell].ToString()) + "\"");
                    }
                    else
                    {
                        returnSqlString.Append("\"" + System.Web.HttpUtility.JavaScriptStringEncode(myDataTable.Rows[myRecord][myCell].ToString()) + "\",");
                    }
                }

                if (myRecord == (myDataTable.Rows.Count - 1))
                {
                    returnSqlString.Append("]}");
                }
                else
                {
                    returnSqlString.Append("]},");
                }
            }

            returnSqlString.Append("]");
            returnSqlString.Append("}");

            return returnSqlString.ToString();
        }

        private string GetSeaExportInfoBusinessListGridSource()
        {
            LogDA myLogDA = new LogDA();
            StringBuilder returnSqlString = new StringBuilder();
            StringBuilder userdataStr = new StringBuilder();
            StringBuilder dataStr = new StringBuilder();

            string strGetDetail = string.Format("SELECT COUNT(*) FROM container_business where 1=1 " + ViewState["hid_sel"].ToString().Trim() + "");
            DataTable myDataTable = myLogDA.GetExcuteSql(strGetDetail).Tables[0];

            returnSqlString.Append("{");
            returnSqlString.Append("rows:[");
            for (int myRecord = 0; myRecord < myDataTable.Rows.Count; myRecord++)
            {
                returnSqlString.Append("{id:\"" + myDataTable.Rows[myRecord][0].ToString() + "\",");
                userdataStr.Append("userdata:{");
                dataStr.Append("data:[");

                for (int myCell = 1; myCell < myDataTable.Columns.Count; myCell++)
                {
                    if (myCell == (myDataTable.Columns.Count - 1))
                    {
                        userdataStr.Append("\"" + myDataTable.Columns[myCell].ColumnName + "\":\"" + myDataTable.Rows[myRecord][myCell].ToString() + "\"");
                        dataStr.Append("\"" + myDataTable.Rows[myRecord][myCell].ToString() + "\"");
                    }
                    else
                    {
                        userdataStr.Append("\"" + myDataTable.Columns[myCell].ColumnName + "\":\"" + myDataTable.Rows[myRecord][myCell].ToString() + "\",");
                        dataStr.Append("\"" + myDataTable.Rows[myRecord][myCell].ToString() + "\",");
                    }
                }
                userdataStr.Append("}");
                dataStr.Append("]");

                returnSqlString.Append(userdataStr.ToString() + ",");
                returnSqlString.Append(dataStr);

                if (myRecord == (myDataTable.Rows.Count - 1))
                {
                    returnSqlString.Append("}");
                }
                else
                {
                    returnSqlString.Append("},");
                }
            }

            returnSqlString.Append("]");
            returnSqlString.Append("}");

            return returnSqlString.ToString();
        }

        //获取当前页数据表内容
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Builds a table with column 0 first, then the source columns in the saved layout's
            // Index order, matched by name against source columns 1 onward. Source columns that no
            // layout entry names are dropped, and layout entries with no matching source column
            // are skipped. For example, a layout with Vessel at index 0 and BLNO at index 1, over
            // b_id, Box_No, BLNO, Vessel, gives b_id, Vessel, BLNO. Without a saved layout the
            // source table is returned unchanged.
            UserSettingDA myUserSettingDA = new UserSettingDA();
            UserSettingEntity myUserSettingEntity = myUserSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            GridEntity myGridEntity = null;
            StringBuilder returnString = new StringBuilder();
            DataTable returnDataTable = new DataTable();
            
            if (myUserSettingEntity != null)
            {
                if (myUserSettingEntity.GID != null)
                {
                    myGridEntity = this.GetSettingXml(myUserSettingEntity.Xml);

                    int i = 0;
                    StringBuilder strColumns = new StringBuilder();
                    // Column 0 is copied first so every row exists before later columns are filled
                    // in by row position m.
                    returnDataTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int m = 0; m < tempTable.Rows.Count; m++)
                    {
                        DataRow newRow = returnDataTable.NewRow();
                        newRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[m][tempTable.Columns[0].ColumnName].ToString();
                        returnDataTable.Rows.Add(newRow);
                    }
                    // The same Index-order walk as in GetUserSettingJson: for each i the first
                    // layout column with that index is used, and repeated or out-of-range indexes
                    // are passed over.
                    while (myGridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity myGridColumnEntity in myGridEntity.Columns)
                        {
                            if (myGridColumnEntity.Index == i)
                            {
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(myGridColumnEntity.Name))
                                    {
                                        returnDataTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                                        for (int m = 0; m < tempTable.Rows.Count; m++)
                                        {
                                            // Values are copied in their string form into a column
                                            // of the source type, so the DataTable converts them
                                            // back to that type.
                                            returnDataTable.Rows[m][tempTable.Columns[j].ColumnName] = tempTable.Rows[m][tempTable.Columns[j].ColumnName].ToString();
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

            return returnDataTable;
        }

        //更新xml内容
        private System.Xml.XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the layout as a user-settings root holding gid, userid, create-time, columns,
            // group-by and page, in the order GetSettingXml reads by position. Each column holds
            // name, description, index, width and visible, in that order. The document has no
            // declaration, so the root is its first child. Reordering elements here without
            // changing GetSettingXml would load saved layouts into the wrong fields or make
            // parsing fail.
            System.Xml.XmlDocument myXmlDocument = new System.Xml.XmlDocument();
            System.Xml.XmlElement xmlUserSetting = myXmlDocument.CreateElement("user-settings");

            System.Xml.XmlElement xmlGID = myXmlDocument.CreateElement("gid");
            xmlGID.InnerText = gridEntity.GID;
            xmlUserSetting.AppendChild(xmlGID);

            System.Xml.XmlElement xmlUserID = myXmlDocument.CreateElement("userid");
            xmlUserID.InnerText = gridEntity.UserID;
            xmlUserSetting.AppendChild(xmlUserID);

            System.Xml.XmlElement xmlCreateTime = myXmlDocument.CreateElement("create-time");
            xmlCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlUserSetting.AppendChild(xmlCreateTime);

            System.Xml.XmlElement xmlColumns = myXmlDocument.CreateElement("columns");
            foreach (GridColumnEntity myGridColumnEntity in gridEntity.Columns)
            {
                System.Xml.XmlElement xmlColumn = myXmlDocument.CreateElement("column");

                System.Xml.XmlElement xmlName = myXmlDocument.CreateElement("name");
                xmlName.InnerText = myGridColumnEntity.Name;
                xmlColumn.AppendChild(xmlName);

                System.Xml.XmlElement xmlDescription = myXmlDocument.CreateElement("description");
                xmlDescription.InnerText = myGridColumnEntity.Description;
                xmlColumn.AppendChild(xmlDescription);

                System.Xml.XmlElement xmlIndex = myXmlDocument.CreateElement("index");
                xmlIndex.InnerText = myGridColumnEntity.Index.ToString();
                xmlColumn.AppendChild(xmlIndex);

                System.Xml.XmlElement xmlWidth = myXmlDocument.CreateElement("width");
                xmlWidth.InnerText = myGridColumnEntity.Width.ToString();
                xmlColumn.AppendChild(xmlWidth);

                System.Xml.XmlElement xmlVisible = myXmlDocument.CreateElement("visible");
                xmlVisible.InnerText = myGridColumnEntity.VisibleState.ToString();
                xmlColumn.AppendChild(xmlVisible);

                xmlColumns.AppendChild(xmlColumn);
            }

            xmlUserSetting.AppendChild(xmlColumns);

            System.Xml.XmlElement xmlGroupBy = myXmlDocument.CreateElement("group-by");
            xmlGroupBy.InnerText = gridEntity.GroupBy;
            xmlUserSetting.AppendChild(xmlGroupBy);

            System.Xml.XmlElement xmlPage = myXmlDocument.CreateElement("page");

            System.Xml.XmlElement xmlPageDefault = myXmlDocument.CreateElement("page-default");
            xmlPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlPage.AppendChild(xmlPageDefault);

            System.Xml.XmlElement xmlPagePre = myXmlDocument.CreateElement("page-pre");
            xmlPagePre.InnerText = gridEntity.PagePreCount.ToString();
            xmlPage.AppendChild(xmlPagePre);

            xmlUserSetting.AppendChild(xmlPage);
            myXmlDocument.AppendChild(xmlUserSetting);

            return myXmlDocument;
        }
    }
}
