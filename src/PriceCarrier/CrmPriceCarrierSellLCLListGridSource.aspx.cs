/*
 * Serves a price list grid page through AJAX calls, choosing the work by the "handle" query value:
 * grid settings, a total row count, one page of rows, a column rename, or the export SQL.
 * Page_Load runs first on every request. It reads the session user, builds a visibility filter in
 * strRange, and collects the query-string filters into ViewState["hid_sel"]; the query builders
 * then read both of these. Per-user grid settings are stored as XML, read by GetSettingXml and
 * written by GetUserSettingXml. The two must keep the same element order, because the reader finds
 * elements by position only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using CalbeRo.Models;
using System.Text;
using CalbeRo.EntityDA;
using System.Text.RegularExpressions;
using System.Xml;

namespace CalbeRo.PriceCarrier
{
  /// <summary>
  /// 功能：拼箱运价清单列表数据源；
  /// 描述：包括分页数据源、列头显示配置、列标题修改、Excel导出语句；
  /// </summary>
  public class CrmPriceCarrierSellLCLListGridSource : System.Web.UI.Page
  {
    private int iCurrentPage;                //当前页码
    private int iShowPage;                   //每页显示记录数
    private string strHandle;                //操作句柄
    /// <summary>
    /// Setting type passed with the user ID to every UserSettingDA lookup and update in this page.
    /// </summary>
    private string strType = "33";
    public string strUserID;                 //登录账户
    private string strOldHeader;             //待修改列名
    private string strNewHeader;             //修改后列名
    public string strCompanyID;
    public string strShowName;
    public string strDeptName;
    public string strSel = "";
    /// <summary>
    /// WHERE fragment, starting with " and", built in Page_Load from the visible-range code; every
    /// query appends it right after TYPE='LCL'.
    /// </summary>
    private string strRange = string.Empty;
    private RangeDA RangeDA = new RangeDA();
    UnicodeEncoding unicode = new UnicodeEncoding();

    /// <summary>
    /// 加载页面触发
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
      //获取登录账户
      if (Session["USERID"] != null)
      {
        this.strUserID = Session["USERID"].ToString().Trim();
      }
      if (Session["SHOWNAME"] != null)
      {
        this.strShowName = Session["SHOWNAME"].ToString();
      }
      if (Session["COMPANYID"] != null)
      {
        this.strCompanyID = Session["COMPANYID"].ToString();
      }
      if (Session["DEPTNAME"] != null)
      {
        this.strDeptName = Session["DEPTNAME"].ToString();
      }

      // Without a session user, the page writes "-1" and stops, so no handler runs and no query is
      // built.
      if (this.strUserID == null)
      {
        Response.Write("-1");
        return;
      }
      // Turns the range code into SQL. "0" adds no limit; "1", "2" and "3" limit GID to the list
      // from the matching RangeDA method. "4" and any other value add " and 1<0", which matches no
      // row.
      strRange = RangeDA.GetVISIBLERANGE(this.strUserID.Trim(), "modCrmPriceCarrierSellList");
      if (strRange.Trim().Equals("0"))
      {
        strRange = "";
      }
      else if (strRange.Trim().Equals("1"))
      {
        strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListCompany(this.strUserID.Trim()) + ")";
      }
      else if (strRange.Trim().Equals("2"))
      {
        strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListDEPT(this.strUserID.Trim()) + ")";
      }
      else if (strRange.Trim().Equals("3"))
      {
        strRange = " and GID in(" + RangeDA.GetCrmPriceCarrierListPerson(this.strUserID.Trim()) + ")";
      }
      else if (strRange.Trim().Equals("4"))
      {
        strRange = " and 1<0";
      }
      else
      {
        strRange = " and 1<0";
      }

      //获取页面ajax调用参数
      if (Request.QueryString["handle"] != null)
      {
        // Lower-cased here, so the handle checks below match whatever case the client sends; only
        // one branch can match a given value.
        strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
      }
      if (Request.QueryString["cur_page"] != null)
      {
        // int.Parse throws on a non-numeric value, and the exception is not caught here. A missing
        // value leaves the field at 0, which GetLogContent treats as the empty query.
        iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
      }
      if (Request.QueryString["show_page"] != null)
      {
        iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
      }

      #region 查询栏位
      // Reset on every request, then used as shared state: the filters append to it here,
      // GetLogContent may append more, and every query builder reads it.
      this.ViewState["hid_sel"] = "";
      if (Request.QueryString["carrier"] != null && Request.QueryString["carrier"].ToString().Trim() != "")
      {
        string carrier = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["carrier"].ToString().Trim())));
        // Single quotes are doubled so the value stays inside its SQL string literal; for example
        // O'Neil becomes O''Neil.
        this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and carrier='" + carrier.Replace("'", "''") + "'";
      }
      if (Request.QueryString["podload"] != null && Request.QueryString["podload"].ToString().Trim() != "")
      {
        string podload = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["podload"].ToString().Trim())));
        this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and podload='" + podload.Replace("'", "''") + "'";
      }
      if (Request.QueryString["destination"] != null && Request.QueryString["destination"].ToString().Trim() != "")
      {
        string destination = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["destination"].ToString().Trim())));
        this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and DESTINATION='" + destination.Replace("'", "''") + "'";
      }
      if (Request.QueryString["lane"] != null && Request.QueryString["lane"].ToString().Trim() != "")
      {
        string lane = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["lane"].ToString().Trim())));
        this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and lane='" + lane.Replace("'", "''") + "'";
      }
      // Always appended, so every count, list and export query returns only rows with
      // lockflag='1'.
      this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and lockflag='1'";

      //选中查询
      if (Request.QueryString["strsel"] != null && Request.QueryString["strsel"].ToString().Trim() != "")
      {
        // strsel only acts as a switch: GetLogContent returns no rows while it is empty, and the
        // excel handler writes nothing.
        strSel = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["strsel"].ToString().Trim())));
      }
      #endregion

      string strMessage = "";
      if (strHandle != null)
      {
        //填充运价清单
        if (strHandle.Equals("list"))
        {
          if (iCurrentPage <= 0 && iShowPage < 0)
          {
            strMessage = "-2";
          }
        }

        //获取用户个性化配置
        if (strHandle.Trim().ToLower().Equals("setting"))
        {
          this.Response.Write(GetUserSettingJson());
        }

        //获取数据源中总记录数
        if (strHandle.Trim().ToLower().Equals("page"))
        {
          this.Response.Write(GetPageInfo().ToString());
        }

        //获取运价清单数据源
        if (strHandle.Trim().ToLower().Equals("list"))
        {
          this.Response.Write(GetLogContent(iShowPage,iCurrentPage));
        }
        
        //修改列标题
        if (strHandle.Trim().ToLower().Equals("rename"))
        {
          if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
          {
            UnicodeEncoding unicode = new UnicodeEncoding();
            strOldHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["old_header"].ToString())));
            strNewHeader = unicode.GetString(unicode.GetBytes(Regex.Unescape(Request.QueryString["new_header"].ToString())));
            this.Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
          }
          else
          {
            this.Response.Write("-1");
          }
        }

        //EXCEL
        if (strHandle.Trim().ToLower().Equals("excel"))
        {
          if (strSel.Trim() != "")
          {
            string strsql = "";

            // Writes the SQL text itself, not the data. It has the same filters as the list but no
            // paging and no GID column.
            strsql = "SELECT ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),LANE,PODLOAD,DESTINATION,CARRIER,LCLCOST,LCLPRICE,ETD,TT,VIA,EFFECTIVEDATE,CISF,REMARK,REMARK2,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where TYPE='LCL' " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC";
            Response.Write(strsql);
          }
        }
      }
      else
      {
        strMessage = "-1";
      }
    }

    /// <summary>
    /// 修改清单列标题
    /// </summary>
    /// <param name="tempOldHeader">清单原标题</param>
    /// <param name="tempNewHeader">清单修改标题</param>
    /// <returns>操作标识</returns>
    private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
    {
      // Result is -3 when the user has no stored setting; otherwise it is whatever
      // UpdateUserSetting returns.
      int UpdateFlag = 0;

      //底图个性化配置
      UserSettingDA UserSettingDA = new UserSettingDA();
      UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
      GridEntity GridEntity = null;
      if (UserSettingEntity != null)
      {
        if (UserSettingEntity.GID != null)
        {
          GridEntity = GetSettingXml(UserSettingEntity.Xml);
          // Only the first column whose description equals the old header is renamed. If none
          // matches, the unchanged settings are still saved.
          foreach (GridColumnEntity column in GridEntity.Columns)
          {
            if (column.Description.Equals(tempOldHeader))
            {
              column.Description = tempNewHeader;
              break;
            }
          }
          // The settings are written back through GetUserSettingXml, so the stored XML keeps the
          // element order that GetSettingXml reads.
          UserSettingEntity.Xml = GetUserSettingXml(GridEntity).OuterXml;
          UpdateFlag = UserSettingDA.UpdateUserSetting(UserSettingEntity);
        }
        else
        {
          UpdateFlag = -3;
        }
      }
      else
      {
        UpdateFlag = -3;
      }
      return UpdateFlag;
    }

    /// <summary>
    /// 获取页面清单个性化配置json格式
    /// </summary>
    /// <returns>json字符串</returns>
    private string GetUserSettingJson()
    {
      UserSettingDA UserSettingDA = new UserSettingDA();
      // Builds {"show":PagePreCount,"columns":[...]}, or the text "-3" when the user has no
      // setting.
      UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
      GridEntity GridEntity = null;
      StringBuilder strSql = new StringBuilder();
      if (UserSettingEntity != null)
      {
        if (UserSettingEntity.GID != null)
        {
          GridEntity = GetSettingXml(UserSettingEntity.Xml);
          strSql.Append("{");
          strSql.Append("\"show\":" + GridEntity.PagePreCount + ",");
          strSql.Append("\"columns\":");

          int len = 0;
          StringBuilder json = new StringBuilder();
          // Lists the columns in Index order by scanning for Index 0, 1, 2 … up to Count-1. With
          // indexes 0, 1 and 3 (Count 3), the column with index 3 is never written. For duplicate
          // indexes, only the first match is written.
          while (GridEntity.Columns.Count > len)
          {
            foreach (GridColumnEntity column in GridEntity.Columns)
            {
              if (column.Index == len)
              {
                StringBuilder item = new StringBuilder();
                item.Append("{\"name\":\"" + column.Name + "\",");
                item.Append("\"description\":\"" + column.Description + "\",");
                item.Append("\"index\":" + column.Index.ToString() + ",");
                item.Append("\"width\":" + column.Width.ToString() + ",");
                item.Append("\"visible\":" + column.VisibleState.ToString());
                json.Append(item.ToString() + "},");
                break;
              }
            }
            len++;
          }
          string Json = json.ToString().Trim();
          // Removes the trailing comma added after the last item, so "{…},{…}," becomes "{…},{…}"
          // before the brackets are added.
          if (Json.EndsWith(","))
          {
            Json = Json.Substring(0, (Json.Length - 1));
          }
          Json = "[" + Json + "]";
          strSql.Append(Json);
          strSql.Append("}");
        }
        else
        {
          strSql.Append("-3");
        }
      }
      else
      {
        strSql.Append("-3");
      }
      return strSql.ToString();
    }

    /// <summary>
    /// 读取个性化设置Xml
    /// </summary>
    /// <param name="strXml">个性化设置Xml字符串</param>
    /// <returns>GridEntity实体</returns>
    private GridEntity GetSettingXml(string strXml)
    {
      // Reads by position, not by name. Under the root, child 0 is gid, 1 is userid, 2 is
      // create-time, 3 is columns, 4 is group-by, and 5 is page with page-default and page-pre.
      // The root must be the document's first node.
      XmlDocument settings = new XmlDocument();
      GridEntity gridEntity = new GridEntity();
      try
      {
        settings.LoadXml(strXml);
        gridEntity.GID = settings.ChildNodes[0].ChildNodes[0].InnerText.Trim();
        gridEntity.UserID = settings.ChildNodes[0].ChildNodes[1].InnerText.Trim();
        gridEntity.CreateTime = DateTime.Parse(settings.ChildNodes[0].ChildNodes[2].InnerText.Trim());
        IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();
        int totail = settings.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
        for (int idx = 0; idx < totail; idx++)
        {
          GridColumnEntity column = new GridColumnEntity();
          column.Name = settings.ChildNodes[0].ChildNodes[3].ChildNodes[idx].ChildNodes[0].InnerText.Trim();
          column.Description = settings.ChildNodes[0].ChildNodes[3].ChildNodes[idx].ChildNodes[1].InnerText.Trim();
          column.Index = int.Parse(settings.ChildNodes[0].ChildNodes[3].ChildNodes[idx].ChildNodes[2].InnerText.Trim());
          column.Width = int.Parse(settings.ChildNodes[0].ChildNodes[3].ChildNodes[idx].ChildNodes[3].InnerText.Trim());
          // The fifth column child, visible, is optional; when it is missing, VisibleState keeps
          // the value GridColumnEntity starts with.
          if (settings.ChildNodes[0].ChildNodes[3].ChildNodes[idx].ChildNodes.Count > 4)
          {
            column.VisibleState = int.Parse(settings.ChildNodes[0].ChildNodes[3].ChildNodes[idx].ChildNodes[4].InnerText.Trim());
          }
          gridColumns.Add(column);
        }
        gridEntity.Columns = gridColumns;
        gridEntity.GroupBy = settings.ChildNodes[0].ChildNodes[4].InnerText.Trim();
        gridEntity.DefaultPrePageCount = int.Parse(settings.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
        gridEntity.PagePreCount = int.Parse(settings.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
      }
      catch (Exception error)
      {
        throw error;
      }
      return gridEntity;
    }

    /// <summary>
    /// 获取数据源中总记录数
    /// </summary>
    /// <returns>记录总数</returns>
    private int GetPageInfo()
    {
      //取得数据库连接对像
      LogDA LogDA = new LogDA();
      //sql查询语句
      string strSql = String.Format(@"SELECT COUNT(*) FROM crm_price_carrier where TYPE='LCL' " + strRange + this.ViewState["hid_sel"].ToString().Trim());
      
      int intPageTotal = LogDA.GetPageTotal(strSql);
      return intPageTotal;
    }

    /// <summary>
    /// 获取运价清单数据源
    /// </summary>
    /// <returns>运价清单json数据源</returns>
    private string GetLogContent(int tempShowPage, int tempCurPage)
    {
      // With no strsel, " and 1<0 " is added to the shared filter, so the list returns no rows.
      if (strSel.Trim() == "")
      {
        this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and 1<0 ";
      }
      //取得数据库连接对像
      LogDA LogDA = new LogDA();
      //创建最终Json显示StringBuilder
      StringBuilder sb = new StringBuilder();
      //导出数据集SQL
      string strsql = "";
      // Both values must be at least 1; otherwise the query ends in "where 1<0", which returns the
      // column layout with no rows.
      if (tempShowPage > 0 && tempCurPage > 0)
      {
        if (tempCurPage == 1)
        {
          strsql = string.Format(@"SELECT {0} GID,
ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),LANE,PODLOAD,DESTINATION,CARRIER,LCLCOST,LCLPRICE,ETD,TT,VIA,EFFECTIVEDATE,CISF,REMARK,REMARK2,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where TYPE='LCL' " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC", "top " + tempShowPage);
        }
        else
        {
          // Later pages skip the GIDs of the earlier pages, by ETD descending, with NOT IN. For 20
          // rows per page on page 3, strA is "top 40" and strTop is "top 20": the first 40 GIDs
          // are skipped and the next 20 are taken.
          string strA = "top " + (tempShowPage * (tempCurPage - 1));
          string strTop = "top " + tempShowPage;

          strsql = @"SELECT GID,ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),LANE,PODLOAD,DESTINATION,CARRIER,LCLCOST,LCLPRICE,ETD,TT,VIA,EFFECTIVEDATE,CISF,REMARK,REMARK2,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM (SELECT {1} * FROM crm_price_carrier WHERE GID NOT IN (SELECT {0} GID FROM crm_price_carrier where TYPE='LCL' " + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC ) and TYPE='LCL'" + strRange + this.ViewState["hid_sel"].ToString().Trim() + " ORDER BY ETD DESC) AS A ";

          strsql = string.Format(strsql, strA, strTop);
        }
      }
      else
      {
        strsql = "SELECT GID,ISISSUE=(case ISISSUE when 'True' then '是' when 'False' then '否' end),LANE,PODLOAD,DESTINATION,CARRIER,LCLCOST,LCLPRICE,ETD,TT,VIA,EFFECTIVEDATE,CISF,REMARK,REMARK2,CORPID=(select [name] from [company] where gid=crm_price_carrier.CORPID) FROM crm_price_carrier where 1<0";
      }
      // Column 0 is always GID. GetSqlDataIndex keeps it first and then reorders the other columns
      // by the user's settings before the rows are written out.
      DataTable dt = GetSqlDataIndex(LogDA.GetExcuteSql(strsql).Tables[0]);
      sb.Append("{");
      // Output has the form {rows:[{id:"GID",data:["v1",…]},…]}, with the keys written unquoted.
      sb.Append("rows:[");
      for (int i = 0; i < dt.Rows.Count; i++)
      {
        sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
        sb.Append("data:[");
        for (int j = 1; j < dt.Columns.Count; j++)
        {
          string strTemp = dt.Rows[i][j].ToString();
          // Backslashes are escaped before quotes. In the other order, the backslash added before
          // each quote would be doubled again and the quote would end the string.
          strTemp=strTemp.Replace("\\","\\\\").Replace("\"","\\\"");
          // CRLF is replaced before a lone LF; in the other order, a lone CR would be left in
          // front of the two spaces.
          strTemp=strTemp.Replace("\r\n","  ");
          strTemp=strTemp.Replace("\n","  ");
          // No comma goes after the last value or the last row, so no trailing comma is written in
          // either array.
          if (j == dt.Columns.Count - 1)
          {
            sb.Append("\"" + strTemp + "\"");
          }
          else
          {
            sb.Append("\"" + strTemp + "\",");
          }
        }
        if (i == dt.Rows.Count - 1)
        {
          sb.Append("]}");
        }
        else
        {
          sb.Append("]},");
        }
      }
      sb.Append("]");
      sb.Append("}");
      return sb.ToString();
    }

    private string GetSeaExportInfoBusinessListGridSource()
    {
      if (strSel.Trim() == "")
      {
        this.ViewState["hid_sel"] = this.ViewState["hid_sel"] + " and 1<0 ";
      }

      //取得数据库连接对像
      LogDA LogDA = new LogDA();
      //创建最终Json显示StringBuilder
      StringBuilder sb = new StringBuilder();
      StringBuilder strUserdata = new StringBuilder();
      StringBuilder strRow = new StringBuilder();
      //sql查询语句
      string strCountSql = string.Format(@"SELECT COUNT(*) FROM crm_price_carrier where TYPE='LCL' " + strRange + this.ViewState["hid_sel"].ToString().Trim());

      DataTable dt = LogDA.GetExcuteSql(strCountSql).Tables[0];
      sb.Append("{");
      sb.Append("rows:[");

      for (int i = 0; i < dt.Rows.Count; i++)
      {
        sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
        strUserdata.Append("userdata:{");
        strRow.Append("data:[");
        for (int j = 1; j < dt.Columns.Count; j++)
        {
          if (j == dt.Columns.Count - 1)
          {
            strUserdata.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\"");
            strRow.Append("\"" + dt.Rows[i][j].ToString() + "\"");
          }
          else
          {
            strUserdata.Append("\"" + dt.Columns[j].ColumnName + "\":\"" + dt.Rows[i][j].ToString() + "\",");
            strRow.Append("\"" + dt.Rows[i][j].ToString() + "\",");
          }
        }
        strUserdata.Append("}");
        strRow.Append("]");

        sb.Append(strUserdata.ToString() + ",");
        sb.Append(strRow);
        if (i == dt.Rows.Count - 1)
        {
          sb.Append("}");
        }
        else
        {
          sb.Append("},");
        }
      }
      sb.Append("]");
      sb.Append("}");
      return sb.ToString();
    }

    /// <summary>
    /// 获取数据集修改列名后列标题显示数据
    /// </summary>
    /// <param name="tempTable">项目信息源数据集</param>
    /// <returns>修改列名后列标题显示数据</returns>
    private DataTable GetSqlDataIndex(DataTable tempTable)
    {
      //底图个性化配置
      UserSettingDA UserSettingDA = new UserSettingDA();
      // Returns the source table unchanged when the user has no setting. Otherwise, it builds a
      // new table with GID first and then the setting columns in Index order.
      UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
      GridEntity GridEntity = null;
      StringBuilder strSql = new StringBuilder();
      DataTable NewTable = new DataTable();
      if (UserSettingEntity != null)
      {
        if (UserSettingEntity.GID != null)
        {
          GridEntity = GetSettingXml(UserSettingEntity.Xml);
          int len = 0;
          StringBuilder json = new StringBuilder();
          // The GID column and all rows are created first, so each later column can be filled by
          // row index i.
          NewTable.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
          for (int i = 0; i < tempTable.Rows.Count; i++)
          {
            DataRow row = NewTable.NewRow();
            row[tempTable.Columns[0].ColumnName] = tempTable.Rows[i][tempTable.Columns[0].ColumnName].ToString();
            NewTable.Rows.Add(row);
          }
          // Same Index-ordered scan as GetUserSettingJson. Setting columns with no matching query
          // column are skipped, and query columns not named in the settings are dropped.
          while (GridEntity.Columns.Count > len)
          {
            foreach (GridColumnEntity column in GridEntity.Columns)
            {
              if (column.Index == len)
              {
                for (int j = 1; j < tempTable.Columns.Count; j++)
                {
                  if (tempTable.Columns[j].ColumnName.Equals(column.Name))
                  {
                    NewTable.Columns.Add(tempTable.Columns[j].ColumnName, tempTable.Columns[j].DataType);
                    for (int i = 0; i < tempTable.Rows.Count; i++)
                    {
                      // Empty values in DateTime columns are left unset (DBNull), because the
                      // empty string cannot be converted to a date.
                      if (tempTable.Columns[j].DataType.ToString().Trim().Equals("System.DateTime") && tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString().Trim().Equals(""))
                      {

                      }
                      else
                      {
                        // Values are copied as strings; the DataTable converts them back to each
                        // column's type.
                        NewTable.Rows[i][tempTable.Columns[j].ColumnName] = tempTable.Rows[i][tempTable.Columns[j].ColumnName].ToString();
                      }
                    }
                    break;
                  }
                }
                // The scan stops at the first column with this Index, even when its name matched
                // no query column.
                break;
              }
            }
            len++;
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
      return NewTable;
    }

    /// <summary>
    /// 生成个性化配置Xml
    /// </summary>
    /// <param name="gridEntity">个性化配置实体</param>
    /// <returns>个性化配置Xml</returns>
    private XmlDocument GetUserSettingXml(GridEntity gridEntity)
    {
      // Writes elements in exactly the order GetSettingXml reads them by position: gid, userid,
      // create-time, columns, group-by, then page. Each column always gets all five children,
      // including visible.
      XmlDocument settings = new XmlDocument();
      XmlElement root = settings.CreateElement("user-settings");
      XmlElement gid = settings.CreateElement("gid");
      gid.InnerText = gridEntity.GID;
      root.AppendChild(gid);
      XmlElement userId = settings.CreateElement("userid");
      userId.InnerText = gridEntity.UserID;
      root.AppendChild(userId);
      XmlElement crateTime = settings.CreateElement("create-time");
      // CreateTime is written with ToString and read back with DateTime.Parse, so both run under
      // the same culture formatting.
      crateTime.InnerText = gridEntity.CreateTime.ToString();
      root.AppendChild(crateTime);
      XmlElement columns = settings.CreateElement("columns");
      foreach (GridColumnEntity column in gridEntity.Columns)
      {
        XmlElement columnItem = settings.CreateElement("column");
        XmlElement columnName = settings.CreateElement("name");
        columnName.InnerText = column.Name;
        columnItem.AppendChild(columnName);
        XmlElement columnDescription = settings.CreateElement("description");
        columnDescription.InnerText = column.Description;
        columnItem.AppendChild(columnDescription);
        XmlElement columnIndex = settings.CreateElement("index");
        columnIndex.InnerText = column.Index.ToString();
        columnItem.AppendChild(columnIndex);
        XmlElement columnWidth = settings.CreateElement("width");
        columnWidth.InnerText = column.Width.ToString();
        columnItem.AppendChild(columnWidth);
        XmlElement columnVisible = settings.CreateElement("visible");
        columnVisible.InnerText = column.VisibleState.ToString();
        columnItem.AppendChild(columnVisible);
        columns.AppendChild(columnItem);
      }
      root.AppendChild(columns);
      XmlElement groupBy = settings.CreateElement("group-by");
      groupBy.InnerText = gridEntity.GroupBy;
      root.AppendChild(groupBy);   
      XmlElement page = settings.CreateElement("page");
      XmlElement pageDefault = settings.CreateElement("page-default");
      pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
      page.AppendChild(pageDefault);
      XmlElement pagePre = settings.CreateElement("page-pre");
      pagePre.InnerText = gridEntity.PagePreCount.ToString();
      page.AppendChild(pagePre);
      root.AppendChild(page);
      settings.AppendChild(root);
      return settings;
    }
  }
}
