/*
 * Serves grid data for a page of FCL price-query rows (eb_pricequery) and keeps each user's saved
 * grid layout, answering requests selected by the handle query value. Page_Load reads session
 * identity and query filters, then assembles a shared SQL WHERE fragment from CORPID, the user's
 * LEVEL and the hid_sel view-state filters. The list, page and excel handles all reuse that
 * fragment. The user's grid setting, stored as XML, is parsed by GetSettingXml and written back by
 * GetUserSettingXml in the same element order. It decides the column order, captions and widths of
 * both the settings JSON and the list rows.
 */
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
namespace CalbeRo.PriceCarrier
{
    /// <summary>
    /// Each request is handled within one Page_Load call. All fields are filled there from the
    /// session and query string, so nothing carries over between requests except what the session
    /// holds.
    /// </summary>
    public class EBPricequeryListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Settings record type key passed to every UserSettingDA lookup, so the setting, rename
        /// and list handles all read the same saved grid layout.
        /// </summary>
        private string strType = "27";
        /// <summary>
        /// Appended after the LEVEL fragment in every WHERE clause. It starts empty.
        /// </summary>
        private string strRange = string.Empty;
        private int iCurrentPage;
        private int iShowPage;
        private string strHandle;
        public string strUserID;
        private string strLEVEL = string.Empty;
        private string strOldHeader;
        private string strNewHeader;

        /// <summary>
        /// Filter text taken from the strsel query value. Here it is only tested for emptiness:
        /// list returns no rows and excel writes nothing while it is empty.
        /// </summary>
        public string strSel = "";

        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// UTF-16 encoder used to round-trip the unescaped query values. For well-formed text,
        /// GetBytes followed by GetString gives back the same string.
        /// </summary>
        private UnicodeEncoding unicode = new UnicodeEncoding();

        /// <summary>
        /// 加载方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Session values are copied only when present, so any of them can stay null. strUserID
            // and strCompanyID are trimmed later without a null check.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            if (Session["SHOWNAME"] != null)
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
            // Looks up the user's LEVEL among active info_client rows (ISSTOP=0). The GetStrSQL
            // result is treated as an empty string when nothing is found.
            strLEVEL = new EntityDA.T_ALL_DA().GetStrSQL("LEVEL", "select LEVEL FROM info_client where GID='" + strUserID.Trim() + "' and ISSTOP=0");
            // With no LEVEL found, the user falls back to level 3 rather than being left
            // unfiltered.
            if (strLEVEL.Trim().Equals(""))
            {
                strLEVEL = "3";
            }
            // From here on strLEVEL holds a ready SQL fragment, for example " and LEVEL='3'", and
            // is concatenated straight after the CORPID condition.
            strLEVEL = " and LEVEL='" + strLEVEL + "'";
            // For this one user ID the level fragment is cleared, so that user's queries filter by
            // company only.
            if (strUserID.Trim().Equals("1BEC90E1-9780-472F-90C2-0C6390C044A4"))
            { strLEVEL = ""; }
            #region 获取参数
            // handle is lower-cased here, so the comparisons below match regardless of the case
            // used in the URL.
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            // cur_page and show_page are parsed with Int32.Parse, so a non-numeric value throws.
            // When absent they stay 0, which makes list return no rows.
            if (Request.QueryString["cur_page"] != null)
            {
                iCurrentPage = Int32.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = Int32.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            // hid_sel is reset on every request and then rebuilt from the filters present. Filters
            // are AND-ed in this order: carrier, podload, portdischarge, destination, lane.
            this.ViewState["hid_sel"] = "";
            if (Request.QueryString["carrier"] != null && Request.QueryString["carrier"].ToString().Trim() != "")
            {
                string carrier = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["carrier"].ToString().Trim())));
                // Doubling single quotes keeps the value inside its quoted SQL literal. For
                // example, O'Neil becomes carrier='O''Neil'.
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and carrier='" + carrier.Replace("'", "''") + "'";
            }
            if (Request.QueryString["podload"] != null && Request.QueryString["podload"].ToString().Trim() != "")
            {
                string podload = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["podload"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and podload='" + podload.Replace("'", "''") + "'";
            }
            if (Request.QueryString["portdischarge"] != null && Request.QueryString["portdischarge"].ToString().Trim() != "")
            {
                string portdischarge = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["portdischarge"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and portdischarge='" + portdischarge.Replace("'", "''") + "'";
            }
            if (Request.QueryString["destination"] != null && Request.QueryString["destination"].ToString().Trim() != "")
            {
                string destination = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["destination"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and DESTINATION='" + destination.Replace("'", "''") + "'";
            }
            if (Request.QueryString["lane"] != null && Request.QueryString["lane"].ToString().Trim() != "")
            {
                string lane = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["lane"].ToString().Trim())));
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and lane='" + lane.Replace("'", "''") + "'";
            }
            //获取URL传过来的查询条件
            if (Request.QueryString["strsel"] != null && Request.QueryString["strsel"].ToString().Trim() != "")
            {
                // The same unescape step as the filters. No quote doubling is applied, since
                // strSel is not concatenated into SQL in this page.
                strSel = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["strsel"].ToString().Trim())));
            }           
            #endregion
            #region 获取服务器数据
            string strError = "";
            // Exactly one of the handle branches below can match, because handle is a single
            // value. The response body is whatever that branch writes.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strError = "-2";
                    }
                }

                // setting returns the saved grid layout as JSON, or -3 when the user has no
                // setting record.
                if (strHandle.Trim().ToLower().Equals("setting"))//获取自定义grid列信息
                {
                    Response.Write(GetUserSettingJson());
                }

                // page writes the total number of matching rows for the current filters, as a
                // plain integer.
                if (strHandle.Trim().ToLower().Equals("page"))//获取分页后总页面数      
                {
                    Response.Write(GetPageInfo().ToString());
                }

                // list writes one page of rows. The show_page argument comes first, then cur_page,
                // matching GetLogContent's parameter order.
                if (strHandle.Trim().ToLower().Equals("list"))//获取日志列表数据
                {
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }

                // rename needs both old_header and new_header. It writes the UpdateColumnHeader
                // result, or -1 if either value is missing.
                if (strHandle.Trim().ToLower().Equals("rename"))//修改列名
                {
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding unicode;						
						unicode = new UnicodeEncoding();
                        strOldHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }

                // excel responds with the text of the SELECT statement itself, built with the same
                // filters and ETD ordering as list but without GID and without paging. Nothing is
                // written while strSel is empty.
                if (strHandle.Trim().ToLower().Equals("excel") && strSel.Trim() != "")
                {
                    string strInfo = "";
                    strInfo = "SELECT LANE,PORTDISCHARGE,DESTINATION,CARRIER,[20GP] as D_20GP,[40GP] as D_40GP,[40HQ] as D_40HQ,[45HQ] as D_45HQ,VIA,ETD,TT,POC,SVC,OWS,EFFECTIVEDATE,VALIDDATE,REMARK,COMMODITY FROM eb_pricequery where TYPE='FCL' and CORPID='" + strCompanyID.Trim() + "' " + strLEVEL + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC";
                    Response.Write(strInfo);
                }

            }
            else
            {
                strError = "-1";
            }
            #endregion
        }

        #region 内部方法
        /// <summary>
        /// Renames a column caption in the saved layout. It returns the DA update result, or -3
        /// when the user has no setting or its GID is null.
        /// </summary>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            int iResult = 0;
            UserSettingDA DA = new UserSettingDA();

            UserSettingEntity settingEntity = DA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (settingEntity != null)
            {
                if (settingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(settingEntity.Xml);
                    // Only the first column whose Description equals the old header is renamed. If
                    // none matches, the unchanged layout is still serialized and saved.
                    foreach (GridColumnEntity item in gridEntity.Columns)
                    {
                        if (item.Description.Equals(tempOldHeader))
                        {
                            item.Description = tempNewHeader;
                            break;
                        }
                    }
                    // Re-serializing through GetUserSettingXml keeps the element order that
                    // GetSettingXml reads by position.
                    settingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    iResult = DA.UpdateUserSetting(settingEntity);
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
        /// Builds {"show":PagePreCount,"columns":[...]} from the saved layout, or returns -3 when
        /// there is no setting or its GID is null.
        /// </summary>
        private string GetUserSettingJson()
        {
            UserSettingDA DA = new UserSettingDA();

            UserSettingEntity settingEntity = DA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strBld = new StringBuilder();
            if (settingEntity != null)
            {
                if (settingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(settingEntity.Xml);
                    #region 拚合成json
                    strBld.Append("{");
                    strBld.Append("\"show\":" + gridEntity.PagePreCount + ",");//拚合成json

                    strBld.Append("\"columns\":");

                    int index = 0;
                    StringBuilder strColBld = new StringBuilder();
                    // Columns are emitted in ascending Index order by probing index 0, 1, 2 and so
                    // on up to Count-1. Indexes outside that range are never reached. For example,
                    // three columns indexed 0, 1 and 3 produce only the first two.
                    while (gridEntity.Columns.Count > index)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == index)
                            {
                                StringBuilder strTem = new StringBuilder();
                                strTem.Append("{\"name\":\"" + item.Name + "\",");
                                // Only the description is JavaScript-escaped, because it is
                                // user-editable through rename. Name and the numeric fields are
                                // written raw.
                                strTem.Append("\"description\":\"" + HttpUtility.JavaScriptStringEncode(item.Description) + "\",");
                                strTem.Append("\"index\":" + item.Index + ",");
                                strTem.Append("\"width\":" + item.Width + ",");
                                strTem.Append("\"visible\":" + item.VisibleState + "");
                                strColBld.Append(strTem.ToString() + "},");
                                break;
                            }
                        }
                        index++;
                    }

                    // Removes the comma left after the last column object. With no columns, the
                    // result is an empty array [].
                    string strCol = strColBld.ToString().Trim();
                    if (strCol.EndsWith(","))
                    {
                        strCol = strCol.Substring(0, strCol.Length - 1);
                    }
                    strCol = "[" + strCol + "]";
                    strBld.Append(strCol);
                    strBld.Append("}");
                    #endregion
                }
                else
                {
                    strBld.Append("-3");
                }
            }
            else
            {
                strBld.Append("-3");
            }
            return strBld.ToString();
        }
        /// <summary>
        /// Parses the layout XML purely by child position: gid, userid, create-time, columns,
        /// group-by, then page with page-default and page-pre. This is the order GetUserSettingXml
        /// writes.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            #region xml
            try
            {
                // ChildNodes[0] must be the root element, so the stored XML must not begin with a
                // declaration or another node.
                xmlDoc.LoadXml(strXml);                
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse reads back text written by DateTime.ToString in
                // GetUserSettingXml. Both use the current culture.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> list = new List<GridColumnEntity>();
                // Each column node must have name, description, index, width and visible children,
                // in that order. The last three must parse as integers.
                int index = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < index; i++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    columnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    columnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    columnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    list.Add(columnEntity);
                }
                gridEntity.Columns = list;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = Int32.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception e)
            {
                throw e;
            }
            #endregion
            return gridEntity;
        }
        /// <summary>
        /// Counts matching rows with the same WHERE clause that list uses, so the client can work
        /// out the page count. For example, 45 rows at 20 per page means 3 pages.
        /// </summary>
        private int GetPageInfo()
        {
            EBPricequeryDA DA = new EBPricequeryDA();
            StringBuilder strBld = new StringBuilder();
            string pagetotal1 = string.Format("SELECT COUNT(*) FROM eb_pricequery  where TYPE='FCL' and CORPID='" + strCompanyID.Trim() + "' " + strLEVEL + strRange  + this.ViewState["hid_sel"].ToString().Trim());
            int totalCount = DA.GetPageTotal(pagetotal1);
            return totalCount;
        }
        /// <summary>
        /// 查询数据内容
        /// </summary>
        /// <param name="tempShowPage"></param>
        /// <param name="tempCurPage"></param>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // While strSel is empty, the always-false 1<0 condition is added so the query returns
            // its columns but no rows.
            if (strSel.Trim() == "")
            {
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and 1<0 ";
            }

            EBPricequeryDA DA = new EBPricequeryDA();
            #region sql
            StringBuilder strBld = new StringBuilder();
            string strSql = "";
            string strNo = "";
            string strNoNot = "";
            // Paging needs both values positive. Otherwise the else branch runs a query that
            // returns no rows.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                // The first page is simply the top N rows by ETD descending, for example top 20.
                if (tempCurPage == 1)
                {
                    strSql = string.Format("SELECT {0} GID,LANE,PORTDISCHARGE,DESTINATION,CARRIER,[20GP] as D_20GP,[40GP] as D_40GP,[40HQ] as D_40HQ,[45HQ] as D_45HQ,VIA,ETD,TT,POC,SVC,OWS,EFFECTIVEDATE,VALIDDATE,REMARK,COMMODITY FROM eb_pricequery  where TYPE='FCL' and CORPID='" + strCompanyID.Trim() + "' " + strLEVEL + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC",
                        "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip the first N*(page-1) rows. With show_page 20 and cur_page
                    // 3, the subquery excludes the top 40 GIDs and the outer query takes the top
                    // 20, which are rows 41 to 60.
                    strNo = "top " + (tempShowPage * (tempCurPage - 1));
                    strNoNot = "top " + tempShowPage;

                    // The filter fragment appears twice, in the exclusion subquery and in the
                    // outer query, so both must see the same rows and ETD order for the pages to
                    // line up.
                    strSql = string.Format(@"SELECT GID,LANE,PORTDISCHARGE,DESTINATION,CARRIER,[20GP] as D_20GP,[40GP] as D_40GP,[40HQ] as D_40HQ,[45HQ] as D_45HQ,VIA,ETD,TT,POC,SVC,OWS,EFFECTIVEDATE,VALIDDATE,REMARK,COMMODITY FROM (SELECT {1} * FROM eb_pricequery WHERE GID NOT IN (SELECT {0} GID FROM eb_pricequery  where TYPE='FCL' and CORPID='" + strCompanyID.Trim() + "' " + strLEVEL + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC ) and TYPE='FCL' and CORPID='" + strCompanyID.Trim() + "' " + strLEVEL + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC) AS A ", strNo, strNoNot);
                }
            }
            else
            {
                // 1>2 is always false. The query returns the column schema with no rows.
                strSql = "SELECT GID,LANE,PORTDISCHARGE,DESTINATION,CARRIER,[20GP] as D_20GP,[40GP] as D_40GP,[40HQ] as D_40HQ,[45HQ] as D_45HQ,VIA,ETD,TT,POC,SVC,OWS,EFFECTIVEDATE,VALIDDATE,REMARK,COMMODITY FROM eb_pricequery where 1>2";
            }
            #endregion
            // GetSqlDataIndex reorders and trims the columns to the user's saved layout. Column 0
            // remains GID either way.
            DataTable dt = GetSqlDataIndex(DA.GetExcuteSql(strSql).Tables[0]);
            #region 拚合成json
            strBld.Append("{");

            // Writes rows:[{id:"...",data:[...]}]. The keys rows, id and data are left unquoted.
            strBld.Append("rows:[");
            int m;
            for (m = 0; m < dt.Rows.Count; m++)
            {
                // The row id is column 0, which is GID in both the raw and the reordered table.
                strBld.Append("{id:\"" + dt.Rows[m][0].ToString() + "\",");
                strBld.Append("data:[");
                // A constant "0" takes the first data slot, so the grid's first column gets that
                // value and the table columns start from slot two.
                strBld.Append("\"" + "0" + "\",");
                int n;
                for (n = 1; n < dt.Columns.Count; n++)
                {
                    // Backslashes are escaped before quotes, so the backslash added for a quote is
                    // not doubled again. \r\n is replaced before \n so that a Windows line break
                    // becomes exactly two spaces.
                    string str = dt.Rows[m][n].ToString();
                    str = str.Replace("\\", "\\\\").Replace("\"", "\\\"");
                    str = str.Replace("\r\n", "  ");
                    str = str.Replace("\n", "  ");
                    // The last cell and the last row get no trailing comma, so an empty table
                    // produces rows:[].
                    if (n == dt.Columns.Count - 1)
                    {
                        strBld.Append("\"" + str + "\"");
                    }
                    else
                    {
                        strBld.Append("\"" + str + "\"" + ",");
                    }
                }
                if (m == dt.Rows.Count - 1)
                {
                    strBld.Append("]}");
                }
                else
                {
                    strBld.Append("]},");
                }
            }

            strBld.Append("]");
            strBld.Append("}");
            #endregion
            return strBld.ToString();
        }
        /// <summary>
        /// 获取总数以及查询数据
        /// </summary>
        /// <returns></returns>
        private string GetSeaExportInfoBusinessListGridSource()
        {
            // Same empty-strSel guard as GetLogContent. It appends 1<0, so the count below is 0.
            if (strSel.Trim() == "")
            {
                this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and 1<0 ";
            }

            EBPricequeryDA DA = new EBPricequeryDA();
            StringBuilder strBld = new StringBuilder();
            StringBuilder strData = new StringBuilder();
            StringBuilder strDataColumn = new StringBuilder();
            // The COUNT(*) query returns one row with a single column. The id below therefore
            // carries the count, and the column loop starting at 1 adds no cells.
            string strSql = string.Format(@"SELECT COUNT(*) FROM eb_pricequery where TYPE='FCL' and CORPID='" + strCompanyID.Trim() + "' " + strLEVEL + strRange + this.ViewState["hid_sel"].ToString().Trim());
            DataTable dt = DA.GetExcuteSql(strSql).Tables[0];

            #region 拚合成json
            strBld.Append("{");

            strBld.Append("rows:[");
            int m;
            for (m = 0; m < dt.Rows.Count; m++)
            {
                strBld.Append("{id:\"" + dt.Rows[m][0].ToString() + "\",");

                // Each row is meant to carry both a userdata object keyed by column name and a
                // positional data array holding the same values.
                strData.Append("userdata:{");
                strDataColumn.Append("data:[");
                int n;
                for (n = 1; n < dt.Columns.Count; n++)
                {
                    if (n == dt.Columns.Count - 1)
                    {
                        strData.Append("\"" + dt.Columns[n].ColumnName + "\":\"" + dt.Rows[m][n].ToString() + "\"");
                        strDataColumn.Append("\"" + dt.Rows[m][n].ToString() + "\"");
                    }
                    else
                    {
                        strData.Append("\"" + dt.Columns[n].ColumnName + "\":\"" + dt.Rows[m][n].ToString() + "\",");
                        strDataColumn.Append("\"" + dt.Rows[m][n].ToString() + "\"" + ",");
                    }
                }
                strData.Append("}");
                strDataColumn.Append("]");

                // strData and strDataColumn are declared once outside the row loop and are
                // appended to on every row.
                strBld.Append(strData.ToString() + ",");
                strBld.Append(strDataColumn);
                if (m == dt.Rows.Count - 1)
                {
                    strBld.Append("}");
                }
                else
                {
                    strBld.Append("},");
                }
            }

            strBld.Append("]");
            strBld.Append("}");
            #endregion
            return strBld.ToString();
        }


        /// <summary>
        /// Returns a copy of the query table with GID first and then only the columns named in the
        /// saved layout, in layout Index order. It returns the input unchanged when the user has no
        /// setting or its GID is null.
        /// </summary>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            UserSettingDA DA = new UserSettingDA();

            // This performs a separate settings lookup, so the list handle reads the user's
            // setting here independently of the setting handle.
            UserSettingEntity settingEntity = DA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strBld = new StringBuilder();
            DataTable returnTable = new DataTable();
            if (settingEntity != null)
            {
                if (settingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(settingEntity.Xml);
                    #region 重组Table
                    int index = 0;
                    StringBuilder strColBld = new StringBuilder();
                    // Rows are created up front with only the key value. Each later column fills
                    // returnTable.Rows[j] by the same j, which relies on both tables keeping the
                    // same row order.
                    returnTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow drInsert = returnTable.NewRow();
                        drInsert[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();
                        returnTable.Rows.Add(drInsert);
                    }
                    // Same ascending Index probe as GetUserSettingJson. Layout columns whose Name
                    // matches no query column, from column 1 onward, are skipped, and query
                    // columns absent from the layout are dropped.
                    while (gridEntity.Columns.Count > index)
                    {
                        foreach (GridColumnEntity item in gridEntity.Columns)
                        {
                            if (item.Index == index)
                            {
                                // The search starts at 1 so the key column, already copied, is
                                // never added twice.
                                for (int k = 1; k < tempTable.Columns.Count; k++)
                                {
                                    if (tempTable.Columns[k].ColumnName.Equals(item.Name))
                                    {
                                        returnTable.Columns.Add(tempTable.Columns[k].ColumnName, tempTable.Columns[k].DataType);
                                        for (int j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            // An empty DateTime value is left as DBNull. Assigning
                                            // an empty string to a DateTime column would fail
                                            // conversion.
                                            if (tempTable.Columns[k].DataType.ToString().Trim().Equals("System.DateTime") &&
                                                tempTable.Rows[j][tempTable.Columns[k].ColumnName].ToString().Trim().Equals(""))
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                returnTable.Rows[j][tempTable.Columns[k].ColumnName] = tempTable.Rows[j][tempTable.Columns[k].ColumnName].ToString();
                                            }
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        index++;
                    }
                    #endregion
                }
                else
                {
                    // Without a usable setting, the raw column order from the SELECT is used as
                    // is.
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }
            // When a setting exists but none of its names match, this table holds only the key
            // column.
            return returnTable;
        }

        /// <summary>
        /// Serializes the layout in the fixed element order that GetSettingXml reads by position.
        /// Changing the order or adding elements before columns would break parsing.
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();
            #region xml
            // No XML declaration is added, so the root element stays ChildNodes[0] when parsed
            // back.
            XmlElement xmlRoot = xmlDoc.CreateElement("user-settings");//创建父节点

            XmlElement xmlGid = xmlDoc.CreateElement("gid");//创建子节点
            xmlGid.InnerText = gridEntity.GID;
            xmlRoot.AppendChild(xmlGid);//将子节点添加到父节点中

            XmlElement xmlUserID = xmlDoc.CreateElement("userid");//创建子节点
            xmlUserID.InnerText = gridEntity.UserID;
            xmlRoot.AppendChild(xmlUserID);//将子节点添加到父节点中

            XmlElement xmlCreateTime = xmlDoc.CreateElement("create-time");//创建子节点
            // Written in current-culture format and read back with DateTime.Parse under the same
            // culture.
            xmlCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlRoot.AppendChild(xmlCreateTime);//将子节点添加到父节点中

            // Columns are written in their list order, not sorted by Index. Display order comes
            // only from the index element.
            XmlElement xmlColumns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                XmlElement column = xmlDoc.CreateElement("column");
                XmlElement xmlName = xmlDoc.CreateElement("name");
                xmlName.InnerText = item.Name;
                column.AppendChild(xmlName);
                XmlElement xmlDescription = xmlDoc.CreateElement("description");
                xmlDescription.InnerText = item.Description;
                column.AppendChild(xmlDescription);
                XmlElement xmlIndex = xmlDoc.CreateElement("index");
                xmlIndex.InnerText = item.Index.ToString();
                column.AppendChild(xmlIndex);
                XmlElement xmlWidth = xmlDoc.CreateElement("width");
                xmlWidth.InnerText = item.Width.ToString();
                column.AppendChild(xmlWidth);
                XmlElement xmlVisible = xmlDoc.CreateElement("visible");
                xmlVisible.InnerText = item.VisibleState.ToString();
                column.AppendChild(xmlVisible);
                xmlColumns.AppendChild(column);
            }

            xmlRoot.AppendChild(xmlColumns);

            // group-by is round-tripped unchanged. Neither handle reads it.
            XmlElement xmlGroupBy = xmlDoc.CreateElement("group-by");//创建子节点
            xmlGroupBy.InnerText = gridEntity.GroupBy;
            xmlRoot.AppendChild(xmlGroupBy);//将子节点添加到父节点中

            // page-default comes before page-pre. GetSettingXml reads them as page children 0 and
            // 1 into DefaultPrePageCount and PagePreCount.
            XmlElement xmlPage = xmlDoc.CreateElement("page");
            XmlElement xmlPageDefault = xmlDoc.CreateElement("page-default");
            xmlPageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlPage.AppendChild(xmlPageDefault);
            XmlElement xmlPagePre = xmlDoc.CreateElement("page-pre");
            xmlPagePre.InnerText = gridEntity.PagePreCount.ToString();
            xmlPage.AppendChild(xmlPagePre);
            xmlRoot.AppendChild(xmlPage);
            // The root is attached last, after all of its children have been built.
            xmlDoc.AppendChild(xmlRoot);//将父节点添加到文档中
            #endregion
            return xmlDoc;
        }
        #endregion
    }
}
