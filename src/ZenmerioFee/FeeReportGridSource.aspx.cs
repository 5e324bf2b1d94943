/*
 * Serves a fee report grid over HTTP. Each request names an action in the handle query parameter,
 * and the page writes one plain-text or JSON-like reply for it. Page_Load reads the user, company,
 * department and display name from session, turns the user's visibility code into an extra SQL
 * WHERE fragment, and decodes the caller's filter fragment into ViewState. Every query method then
 * appends both fragments to a query over VW_FEE. Per-user grid settings are stored as XML:
 * GetSettingXml reads them by node position and GetUserSettingXml writes them back in the same
 * order, and row and header output follows the column order held there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Text;
using System.Xml;
using System.Data;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Text.RegularExpressions;

namespace CalbeRo.ZenmerioFee
{
    /// <summary>
    /// All request state lives in the fields below. Page_Load fills them before any handle branch
    /// calls a helper, so the helpers read them instead of taking parameters.
    /// </summary>
    public class FeeReportGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Trimmed session user ID. It is the key for both the visibility lookup and the grid
        /// setting lookup.
        /// </summary>
        public string strUserID = "";

        /// <summary>
        /// Setting type key passed with the user ID to GetUserSettingByUserIDType. Because rename,
        /// column JSON and row reordering all pass the same key, they read and write the same
        /// stored record.
        /// </summary>
        private string strType = "51";
        /// <summary>
        /// Page number from cur_page. It stays 0 when absent, and GetLogContent then returns an
        /// empty rows array.
        /// </summary>
        private int iCurrentPage = 0;
        /// <summary>
        /// Rows per page from show_page. It also defaults to 0, which gives the same empty result.
        /// </summary>
        private int iShowPage = 0;

        /// <summary>
        /// Action name, lowercased when read. When it is null, no branch runs and nothing is
        /// written.
        /// </summary>
        private string strHandle = null;
        private string strCompanyID = null;
        private string strShowName = null;
        private string strDeptName = null;
        private string strOldHeader = null;
        private string strNewHeader = null;
        public string strgids = "";
        public string strRange = "";

        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing USERID transfers the request to the error page before any query runs. The
            // return stops the handler here in any case.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // These session values are optional at this point, but the range branches below pass
            // them on. Code 1 calls Trim on the company ID, so that code needs COMPANYID in
            // session.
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

            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            // int.Parse throws on a non-numeric cur_page or show_page, so callers must send digits
            // only.
            if (Request.QueryString["cur_page"] != null)
            {
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
           
            #region 获取查询范围
            RangeDA da = new RangeDA();
            // The visibility code stored for this user under modImportReceiptRange picks the WHERE
            // fragment appended to every VW_FEE query. Code 0 adds no filter. Codes 1 to 3 take a
            // fragment built by RangeDA from company, display name and department. Code 4 or any
            // other value adds " and 1<0", which no row satisfies, so counts, sums and lists all
            // come back empty.
            strRange = da.GetVISIBLERANGE(strUserID.Trim(), "modImportReceiptRange");
            if (strRange.Trim().Equals("0"))
            {
                //查询本人
                strRange = "";
            }
            else if (strRange.Trim().Equals("1"))
            {
                //查询本公司
                strRange = da.GetImportReceiptListCompany(strCompanyID.Trim());
            }
            else if (strRange.Trim().Equals("2"))
            {
                //查询本部门

                strRange = da.GetImportReceiptListDEPT(strCompanyID, strShowName, strDeptName);
            }
            else if (strRange.Trim().Equals("3"))
            {
                //查询权限内
                strRange = da.GetImportReceiptListPerson(strCompanyID, strShowName);
            }
            else if (strRange.Trim().Equals("4"))
            {
                strRange = " and 1<0";

            }
            else
            {
                strRange = " and 1<0";
            }
            #endregion
            
            // hid_sel is first stored as an empty string so every later
            // ViewState["hid_sel"].ToString() call has a value. Several methods treat that empty
            // value as "no filter chosen" and return nothing rather than all rows.
            this.ViewState["hid_sel"] = "";
            if (Request.QueryString["hid_sel"] != null && Request.QueryString["hid_sel"].ToString().Trim() != "")
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                this.ViewState["hid_sel"] = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["hid_sel"].ToString().Trim())));
            }
            String errorHandle = "";
            // Each handle value matches at most one branch below, so only one writer runs. An
            // unknown handle writes nothing.
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        errorHandle = "-2";
                    }
                }
                if (strHandle.Trim().ToLower().Equals("setting"))
                {
                    // setting writes the column layout JSON, or -3 when the user has no stored
                    // setting.
                    Response.Write(GetUserSettingJson());
                }
                if (strHandle.Trim().ToLower().Equals("page"))
                {
                    // page writes the integer from GetPageInfo as text.
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))
                {
                    // list writes one page of rows. Note that show_page comes first in the
                    // argument order.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("rename"))
                {
                    // rename needs both headers. When either is missing the reply is -1; otherwise
                    // it is the number returned by UpdateColumnHeader.
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        UnicodeEncoding encoding = new UnicodeEncoding();
                        strOldHeader = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));

                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                if (strHandle.Trim().ToLower().Equals("excel"))
                {
                    // excel unions the filtered detail rows with one total row. That row puts the
                    // label in CUSTOMERNAME, zeros or empty strings in most columns, and summed
                    // RMB, USD and total RMB amounts in their own columns. Both halves repeat the
                    // same filter, so the total covers the same rows as the detail. Their column
                    // lists must keep the same length and order for the union to hold. LINENUM is
                    // selected inside only so the outer query can sort by it.
                    string sql = "select OPLBNAME,CUSTOMERNAME,MBLNO,CONTRACTNO,ETD,GOODSNAME,NUMBERPLATE,NETWEIGHT,KGS,FEETYPE,FEESTATUS,FEENAME,SETTLEMENTNAME,UNIT,QUANTITY,UNITPRICE,AMOUNTRMB,AMOUNTUSD,CURRENCY,EXCHANGERATE,TOTALRMB,SETTLEMENT,INVOICE,INVOICENUM,REMARK,ENTEROPERATOR,ENTERDATE from (select OPLBNAME,CUSTOMERNAME,MBLNO,CONTRACTNO,ETD,GOODSNAME,NUMBERPLATE,NETWEIGHT,KGS,FEETYPE,FEESTATUS,FEENAME,SETTLEMENTNAME,UNIT,QUANTITY,UNITPRICE,AMOUNTRMB,AMOUNTUSD,CURRENCY,EXCHANGERATE,TOTALRMB,SETTLEMENT,INVOICE,INVOICENUM,REMARK,ENTEROPERATOR,ENTERDATE,LINENUM FROM VW_FEE WHERE 1=1 "
                    + ViewState["hid_sel"].ToString().Trim() + strRange + " union all select '','总计：' as CUSTOMERNAME,'','','','','',0,0,'','','','','',0,0,isnull(sum(AMOUNTRMB),0) as AMOUNTRMB,isnull(sum(AMOUNTUSD),0) as AMOUNTUSD,'',0,isnull(sum(TOTALRMB),0) as TOTALRMB,0,0,'','','','','' FROM VW_FEE WHERE 1=1 "
                    + ViewState["hid_sel"].ToString().Trim() + strRange + ") as a order by CUSTOMERNAME,MBLNO,LINENUM,FEETYPE";
                    // The composed query text itself is written out rather than run here. Unlike
                    // list and getsum, it is produced even when hid_sel is empty.
                    Response.Write(sql);
                }
                if (strHandle.Trim().ToLower().Equals("getsum"))
                {
                    // getsum writes six totals split by fee type, or an empty string when no
                    // filter was sent.
                    Response.Write(getsum());
                }
            }
            else
            {
                errorHandle = "-1";
            }
        }
        #endregion

        #region 求合计
        /// <summary>
        /// Sums the amounts of the filtered rows into one line of six values. It returns an empty
        /// string when no filter is set or the data call returns null.
        /// </summary>
        protected string getsum()
        {
            T_ALL_DA tall = new T_ALL_DA();
            string strReturn = "";

            if (ViewState["hid_sel"].ToString().Trim() != "")
            {

                // The inner query groups by FEETYPE, giving one row per fee type. The CASE columns
                // send sums for the first FEETYPE literal to hjRMB, hjUSD and TOTALRMB, and sums
                // for the second to the columns ending in 2, with zero elsewhere; the outer sums
                // then fold everything into one row. For example, first-type rows of 100 and 50
                // RMB plus one second-type row of 30 RMB give hjRMB 150 and hjRMB2 30. Any other
                // fee type adds nothing.
                String hjsql = "select isnull(sum(hjRMB),0) as hjRMB,isnull(sum(hjUSD),0) as hjUSD,isnull(sum(TOTALRMB),0) as TOTALRMB,isnull(sum(hjRMB2),0) as hjRMB2,isnull(sum(hjUSD2),0) as hjUSD2,isnull(sum(TOTALRMB2),0) as TOTALRMB2 from (SELECT (case when FEETYPE='收' then isnull(sum(AMOUNTRMB),0) else 0 end) as hjRMB,(case when FEETYPE='收' then isnull(sum(AMOUNTUSD),0) else 0 end) hjUSD,(case when FEETYPE='收' then isnull(sum(TOTALRMB),0) else 0 end) as TOTALRMB,(case when FEETYPE='付' then isnull(sum(AMOUNTRMB),0) else 0 end) as hjRMB2,(case when FEETYPE='付' then isnull(sum(AMOUNTUSD),0) else 0 end) hjUSD2,(case when FEETYPE='付' then isnull(sum(TOTALRMB),0) else 0 end) as TOTALRMB2 FROM VW_FEE WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + strRange + " group by FEETYPE) as A";
                DataSet hjds = tall.GetAllSQL(hjsql);
                if (hjds != null)
                {
                    if (hjds.Tables[0].Rows.Count > 0)
                    {
                        // Values are joined with the full-width comma in the order hjRMB, hjUSD,
                        // TOTALRMB, hjRMB2, hjUSD2, TOTALRMB2. A reader must split on that
                        // character, not on an ASCII comma.
                        strReturn = strReturn + hjds.Tables[0].Rows[0]["hjRMB"].ToString().Trim() + "，" + hjds.Tables[0].Rows[0]["hjUSD"].ToString().Trim() + "，" + hjds.Tables[0].Rows[0]["TOTALRMB"].ToString().Trim() + "，" + hjds.Tables[0].Rows[0]["hjRMB2"].ToString().Trim() + "，" + hjds.Tables[0].Rows[0]["hjUSD2"].ToString().Trim() + "，" + hjds.Tables[0].Rows[0]["TOTALRMB2"].ToString().Trim();
                    }
                }
            }
            return strReturn;
        }
        #endregion
        #region 更改列表列头名称
        /// <summary>
        /// 更改列表列名称
        /// UpdateColumnHeader
        /// </summary>

        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns -3 when the user has no setting record or the record has no GID; otherwise
            // it returns whatever UpdateUserSetting returns.
            int temp = 0;

            UserSettingDA userDA = new UserSettingDA();

            UserSettingEntity userEntity = userDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;
            if (userEntity != null)
            {
                if (userEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userEntity.Xml);
                    // Only the first column whose description equals the old header is renamed. If
                    // none matches, the setting is still written back unchanged.
                    foreach (GridColumnEntity tempColumnEntity in gridEntity.Columns)
                    {
                        if (tempColumnEntity.Description.Equals(tempOldHeader))
                        {
                            tempColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }

                    // The whole setting is rebuilt from the parsed entity, so any node that
                    // GetSettingXml does not read is dropped on save.
                    userEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;

                    temp = userDA.UpdateUserSetting(userEntity);
                }
                else
                {
                    temp = -3;
                }
            }
            else
            {
                temp = -3;
            }
            return temp;
        }
        #endregion

        #region 列表设置相关
        /// <summary>
        /// 列表设置相关/GetUserSettingJson
        /// </summary>
        #region GetUserSettingJson
        private string GetUserSettingJson()
        {
            // Emits the user's grid layout as {"show":n,"columns":[...]}. The GID checks decide
            // between that JSON and the -3 reply.
            UserSettingDA userDA = new UserSettingDA();

            UserSettingEntity userEntity = userDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder sbReturn = new StringBuilder();
            if (userEntity != null)
            {
                if (userEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userEntity.Xml);
                    sbReturn.Append("{");
                    // show is PagePreCount, read from the page-pre node, not page-default.
                    sbReturn.Append("\"show\":" + gridEntity.PagePreCount + ",");

                    sbReturn.Append("\"columns\":");
                    int i = 0;
                    StringBuilder sbJoin = new StringBuilder();
                    StringBuilder sbColumn;
                    // Columns are emitted in ascending Index order: for each position i from 0 to
                    // count-1, the first column with that Index is taken. Indexes must run 0..n-1
                    // without gaps. With indexes 0, 1 and 3 over three columns, the column at 3 is
                    // never emitted, and a duplicated index emits only its first column.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity tempColumnEntity in gridEntity.Columns)
                        {
                            if (tempColumnEntity.Index == i)
                            {
                                sbColumn = new StringBuilder();
                                sbColumn.Append("{\"name\":\"" + tempColumnEntity.Name + "\",");
                                sbColumn.Append("\"description\":\"" + tempColumnEntity.Description + "\",");
                                sbColumn.Append("\"index\":" + tempColumnEntity.Index.ToString() + ",");
                                sbColumn.Append("\"width\":" + tempColumnEntity.Width.ToString() + ",");
                                sbColumn.Append("\"visible\":" + tempColumnEntity.VisibleState.ToString());
                                sbJoin.Append(sbColumn.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    // The trailing comma left by the last column is removed before bracketing.
                    // With no matching columns the result is [].
                    String strboble = sbJoin.ToString().Trim();
                    if (strboble.EndsWith(","))
                    {
                        strboble = strboble.Substring(0, strboble.Length - 1);
                    }
                    strboble = "[" + strboble + "]";
                    sbReturn.Append(strboble);
                    sbReturn.Append("}");
                }
                else
                {
                    sbReturn.Append("-3");
                }
            }
            else
            {
                sbReturn.Append("-3");
            }
            return sbReturn.ToString();
        }
        #endregion
        #region GetXml
        /// <summary>
        /// Parses the stored setting XML by child position, not by element name. Under the root the
        /// nodes are GID, user ID, creation time, columns, group-by and page; each column holds
        /// name, description, index, width and an optional visible node. This matches the order
        /// GetUserSettingXml writes, so reordering elements in either method breaks the other.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With XmlResolver cleared, external entities and DTDs referenced by the text are not
            // fetched while loading.
            xmlDoc.XmlResolver = null;
            GridEntity gridEntityReturn = new GridEntity();
            try
            {
                // ChildNodes[0] is the root only while the text starts with that element, with no
                // declaration or comment before it. CreateTime is parsed with the current culture,
                // which must match the culture that wrote it.
                xmlDoc.LoadXml(strXml);
                //标识
                gridEntityReturn.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                //用户ID
                gridEntityReturn.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                //写入日期
                gridEntityReturn.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                //列信息
                IList<GridColumnEntity> listColumns = new List<GridColumnEntity>();
                int iCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iCount; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // A column with only four child nodes keeps the VisibleState a new
                    // GridColumnEntity starts with.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        gridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }

                    listColumns.Add(gridColumnEntity);
                }
                gridEntityReturn.Columns = listColumns;

                gridEntityReturn.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // A missing node or a non-numeric value throws here, and the catch passes the
                // exception on to the caller.
                gridEntityReturn.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntityReturn.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntityReturn;
        }
        #endregion
        #endregion
        #region 获取列表页信息
        /// <summary>
        /// GetPageInfo
        /// </summary>
        #region GetPageInfo
        private int GetPageInfo()
        {
            // Passes a COUNT(*) query over the filtered view to GetPageTotal and returns its
            // integer. With no filter, the 1<0 condition makes the query count zero rows.
            LogDA userLoginLogDA = new LogDA();
            StringBuilder sbData = new StringBuilder();

            String strsql = "";
            if (ViewState["hid_sel"].ToString().Trim() != "")
            {
                strsql = "select COUNT(*) FROM VW_FEE WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + strRange;
            }
            else
            {
                strsql = "select COUNT(*) from VW_FEE where 1<0";
            }
            int iPageCount = userLoginLogDA.GetPageTotal(strsql);
            return iPageCount;
        }
        #endregion
        /// <summary>
        /// GetLogContent
        /// </summary>
        #region GetLogContent
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            LogDA logda = new LogDA();
            StringBuilder sbData = new StringBuilder();
            string strSql = "";
            // Rows are fetched only when page size, page number and filter are all set. Otherwise
            // a query that matches nothing keeps the column shape, and the output is an empty rows
            // array.
            if (tempShowPage > 0 && tempCurPage > 0 && ViewState["hid_sel"].ToString().Trim() != "")
            {
                if (tempCurPage == 1)
                {
                    // The first page is simply the top page-size rows in the sort order.
                    strSql = String.Format("select {0} GID,OPLBNAME,CUSTOMERNAME,MBLNO,CONTRACTNO,ETD,GOODSNAME,NUMBERPLATE,NETWEIGHT,KGS,FEETYPE,FEESTATUS,FEENAME,SETTLEMENTNAME,UNIT,QUANTITY,UNITPRICE,AMOUNTRMB,AMOUNTUSD,CURRENCY,EXCHANGERATE,TOTALRMB,SETTLEMENT,INVOICE,INVOICENUM,REMARK,ENTEROPERATOR,ENTERDATE FROM VW_FEE WHERE 1=1 " 
                    + ViewState["hid_sel"].ToString().Trim() + strRange + " order by CUSTOMERNAME,MBLNO,LINENUM ", "top " + tempShowPage);
                }
                else
                {
                    // Later pages skip earlier rows by GID. With show_page 20 and cur_page 3, the
                    // inner query takes the first 40 GIDs in the same order, and the outer TOP 20
                    // returns rows 41 to 60. Both queries must share filter and sort, and GID must
                    // identify one row, or pages overlap or skip rows.
                    string strwhere1 = "top " + tempShowPage * (tempCurPage - 1);
                    string strwhere2 = "top " + tempShowPage;
                    strSql = string.Format(" SELECT {1} GID,OPLBNAME,CUSTOMERNAME,MBLNO,CONTRACTNO,ETD,GOODSNAME,NUMBERPLATE,NETWEIGHT,KGS,FEETYPE,FEESTATUS,FEENAME,SETTLEMENTNAME,UNIT,QUANTITY,UNITPRICE,AMOUNTRMB,AMOUNTUSD,CURRENCY,EXCHANGERATE,TOTALRMB,SETTLEMENT,INVOICE,INVOICENUM,REMARK,ENTEROPERATOR,ENTERDATE FROM VW_FEE  WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + strRange
                    + " AND GID NOT IN (SELECT {0} GID FROM VW_FEE WHERE 1=1 " + ViewState["hid_sel"].ToString().Trim() + strRange + " order by CUSTOMERNAME,MBLNO,LINENUM ) order by CUSTOMERNAME,MBLNO,LINENUM ",
                    strwhere1, strwhere2);


                }
            }
            else
            {
                strSql = " SELECT GID,OPLBNAME,CUSTOMERNAME,MBLNO,CONTRACTNO,ETD,GOODSNAME,NUMBERPLATE,NETWEIGHT,KGS,FEETYPE,FEESTATUS,FEENAME,SETTLEMENTNAME,UNIT,QUANTITY,UNITPRICE,AMOUNTRMB,AMOUNTUSD,CURRENCY,EXCHANGERATE,TOTALRMB,SETTLEMENT,INVOICE,INVOICENUM,REMARK,ENTEROPERATOR,ENTERDATE FROM VW_FEE WHERE 1<0 ";
            }

            // GetSqlDataIndex narrows and reorders the columns to the user's setting, keeping GID
            // first.
            DataTable dtDemo = logda.GetExcuteSql(strSql).Tables[0];
            DataTable dtReturn = GetSqlDataIndex(dtDemo);
            sbData.Append("{");
            sbData.Append("rows:[");
            for (int j = 0; j < dtReturn.Rows.Count; j++)
            {
                // The keys rows, id and data are unquoted, so the output is a JavaScript object
                // literal rather than strict JSON. id is the GID, the first data cell is always
                // "0", and the remaining cells follow in setting order, each escaped with
                // JavaScriptStringEncode.
                sbData.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dtReturn.Rows[j][0].ToString()) + "\",");
                sbData.Append("data:[");
                sbData.Append("\"" + "0" + "\",");
                for (int k = 1; k < dtReturn.Columns.Count; k++)
                {
                    if (k == (dtReturn.Columns.Count - 1))
                    {
                        sbData.Append("\"" + HttpUtility.JavaScriptStringEncode(dtReturn.Rows[j][k].ToString()) + "\"");
                    }
                    else
                    {

                        sbData.Append("\"" + HttpUtility.JavaScriptStringEncode(dtReturn.Rows[j][k].ToString()) + "\",");
                    }
                }
                // The last row closes without a trailing comma, so the array stays valid.
                if (j == (dtReturn.Rows.Count - 1))
                {
                    sbData.Append("]}");
                }
                else
                {
                    sbData.Append("]},");
                }
            }
            sbData.Append("]");
            sbData.Append("}");
            return sbData.ToString();
        }
        /// <summary>
        /// GetSeaExPKGSInfoBusinessListGridSource
        /// </summary>
        #endregion
        #region GetSeaExPKGSInfoBusinessListGridSource
        private string GetSeaExPKGSInfoBusinessListGridSource()
        {
            // Builds the rows/id/data shape of GetLogContent plus a userdata object of column-name
            // and value pairs, from a COUNT(*) query over the filtered view. That query returns
            // one column, so the loops starting at column 1 add no cells or pairs.
            LogDA vwLogDA = new LogDA();

            StringBuilder sbData = new StringBuilder();
            StringBuilder sbUser = new StringBuilder();
            StringBuilder sbCell = new StringBuilder();
            String strsql = string.Format("SELECT COUNT(*) FROM VW_FEE WHERE 1=1  " + ViewState["hid_sel"].ToString().Trim() + strRange, new object[0]);

            DataTable dtDemo = vwLogDA.GetExcuteSql(strsql).Tables[0];
            sbData.Append("{");
            sbData.Append("rows:[");
            for (int i = 0; i < dtDemo.Rows.Count; i++)
            {
                sbData.Append("{id:\"" + dtDemo.Rows[i][0].ToString() + "\",");
                sbUser.Append("userdata:{");
                sbCell.Append("data:[");
                for (int j = 1; j < dtDemo.Columns.Count; j++)
                {
                    if (j == (dtDemo.Columns.Count - 1))
                    {
                        sbUser.Append("\"" + dtDemo.Columns[j].ColumnName + "\":\"" + dtDemo.Rows[i][j].ToString() + "\"");
                        sbCell.Append("\"" + dtDemo.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {

                        sbUser.Append("\"" + dtDemo.Columns[j].ColumnName + "\":\"" + dtDemo.Rows[i][j].ToString() + "\",");
                        sbCell.Append("\"" + dtDemo.Rows[i][j].ToString() + "\",");
                    }
                }
                sbUser.Append("}");
                sbCell.Append("]");
                sbData.Append(sbUser.ToString() + ",");
                sbData.Append(sbCell);
                if (i == (dtDemo.Rows.Count - 1))
                {
                    sbData.Append("}");
                }
                else
                {
                    sbData.Append("},");
                }
            }
            sbData.Append("]");
            sbData.Append("}");
            return sbData.ToString();
        }
        #endregion
        #region 根据设置获取实际的DataTable
        /// <summary>
        /// 根据设置获取实际的DataTable
        /// </summary>
        /// <param name="tempTable">传入的实际SQL取得DataTable</param>
        /// <returns>实际的DataTable</returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Builds a new table whose first column is column 0 of the input (GID in the list
            // query). Its other columns are the input columns named in the setting, in setting
            // Index order. Input columns not in the setting are dropped, and setting columns with
            // no matching input column are skipped. Without a usable setting record, the input
            // table is returned unchanged.
            UserSettingDA userDA = new UserSettingDA();

            UserSettingEntity userEntity = userDA.GetUserSettingByUserIDType(strUserID, strType);

            GridEntity gridEntity = null;
            StringBuilder sbReturn = new StringBuilder();
            DataTable dtReturn = new DataTable();
            if (userEntity != null)
            {
                if (userEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userEntity.Xml);
                    int i = 0;
                    StringBuilder sbJoin = new StringBuilder();

                    // Rows are created up front with only the key column filled, so each later
                    // column can be written into the existing rows by index m.
                    dtReturn.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int m = 0; m < tempTable.Rows.Count; m++)
                    {
                        DataRow re = dtReturn.NewRow();
                        re[tempTable.Columns[0].ColumnName] = tempTable.Rows[m][tempTable.Columns[0].ColumnName].ToString();
                        dtReturn.Rows.Add(re);
                    }

                    // This is the same ascending Index walk as GetUserSettingJson: position i
                    // takes the first setting column whose Index is i, and gaps in the indexes
                    // drop columns.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity tempColumnEntity in gridEntity.Columns)
                        {
                            if (tempColumnEntity.Index == i)
                            {
                                // The search starts at 1 so the key column is never added twice. A
                                // setting column named like column 0 is therefore ignored.
                                for (int j = 1; j < tempTable.Columns.Count; j++)
                                {
                                    if (tempTable.Columns[j].ColumnName.Equals(tempColumnEntity.Name))
                                    {
                                        dtReturn.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);

                                        for (int m = 0; m < tempTable.Rows.Count; m++)
                                        {

                                            // Each value passes through ToString before being
                                            // stored in a column that keeps the source DataType.
                                            dtReturn.Rows[m][tempTable.Columns[j].ColumnName] = tempTable.Rows[m][tempTable.Columns[j].ColumnName].ToString();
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
            return dtReturn;
        }
        #endregion
        #region 设置-XML设置拼装
        /// <summary>
        /// GetUserSettingXml
        /// </summary>
        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the setting back in the fixed element order that GetSettingXml reads by
            // position: GID, userid, create-time, columns, group-by, page. The document gets no
            // XML declaration, which keeps the root at ChildNodes[0] on reload.
            XmlDocument xmlReturn = new XmlDocument();
            #region 创建JobNoteBase
            XmlElement xmlThis = xmlReturn.CreateElement("user-settings");
            //GID标识
            XmlElement newUserSettingsGIDElement = xmlReturn.CreateElement("GID");
            newUserSettingsGIDElement.InnerText = gridEntity.GID;
            xmlThis.AppendChild(newUserSettingsGIDElement);
            //创建用户ID
            XmlElement newUserSettingsUserIDElement = xmlReturn.CreateElement("userid");
            newUserSettingsUserIDElement.InnerText = gridEntity.UserID;
            xmlThis.AppendChild(newUserSettingsUserIDElement);
            //创建时间
            XmlElement newUserSettingsCreateTimeElement = xmlReturn.CreateElement("create-time");
            // CreateTime uses the current culture's default format, which DateTime.Parse in
            // GetSettingXml reads back under the same culture.
            newUserSettingsCreateTimeElement.InnerText = gridEntity.CreateTime.ToString();
            xmlThis.AppendChild(newUserSettingsCreateTimeElement);
            #region 栏目设置
            XmlElement newUserSettingsColumnsElement = xmlReturn.CreateElement("columns");
            // Columns are written in list order, not Index order; the index node carries the
            // display position. visible is always written, so a saved setting has five nodes per
            // column.
            foreach (GridColumnEntity tempColumnEntity in gridEntity.Columns)
            {
                XmlElement newUserSettingsColumnElement = xmlReturn.CreateElement("column");
                XmlElement newUserSettingsColumnNameElement = xmlReturn.CreateElement("name");
                newUserSettingsColumnNameElement.InnerText = tempColumnEntity.Name;
                newUserSettingsColumnElement.AppendChild(newUserSettingsColumnNameElement);
                XmlElement newUserSettingsColumnDescriptionElement = xmlReturn.CreateElement("description");
                newUserSettingsColumnDescriptionElement.InnerText = tempColumnEntity.Description;
                newUserSettingsColumnElement.AppendChild(newUserSettingsColumnDescriptionElement);
                XmlElement newUserSettingsColumnIndexElement = xmlReturn.CreateElement("index");
                newUserSettingsColumnIndexElement.InnerText = tempColumnEntity.Index.ToString();
                newUserSettingsColumnElement.AppendChild(newUserSettingsColumnIndexElement);
                XmlElement newUserSettingsColumnWidthElement = xmlReturn.CreateElement("width");
                newUserSettingsColumnWidthElement.InnerText = tempColumnEntity.Width.ToString();
                newUserSettingsColumnElement.AppendChild(newUserSettingsColumnWidthElement);
                XmlElement newUserSettingsColumnVisibleElement = xmlReturn.CreateElement("visible");
                newUserSettingsColumnVisibleElement.InnerText = tempColumnEntity.VisibleState.ToString();
                newUserSettingsColumnElement.AppendChild(newUserSettingsColumnVisibleElement);
                newUserSettingsColumnsElement.AppendChild(newUserSettingsColumnElement);
            }
            xmlThis.AppendChild(newUserSettingsColumnsElement);
            #endregion

            #region 组和排序栏目条件
            XmlElement newUserSettingsGroupElement = xmlReturn.CreateElement("group-by");
            newUserSettingsGroupElement.InnerText = gridEntity.GroupBy;
            xmlThis.AppendChild(newUserSettingsGroupElement);
            #endregion
            #region 单页数量设置
            // page-default is written before page-pre, matching the reads of positions 0 and 1
            // under the sixth root child.
            XmlElement newUserSettingsPageInfoElement = xmlReturn.CreateElement("page");
            XmlElement newUserSettingsPageDefaultCountElement = xmlReturn.CreateElement("page-default");
            newUserSettingsPageDefaultCountElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            newUserSettingsPageInfoElement.AppendChild(newUserSettingsPageDefaultCountElement);
            XmlElement newUserSettingsPagePreCountElement = xmlReturn.CreateElement("page-pre");
            newUserSettingsPagePreCountElement.InnerText = gridEntity.PagePreCount.ToString();
            newUserSettingsPageInfoElement.AppendChild(newUserSettingsPagePreCountElement);
            xmlThis.AppendChild(newUserSettingsPageInfoElement);
            #endregion
            #endregion
            // The root is attached last, after all its children were appended to the detached
            // element.
            xmlReturn.AppendChild(xmlThis);
            return xmlReturn;
        }
        #endregion
        #endregion
    }
}
