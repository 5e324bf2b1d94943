/*
 * Answers AJAX-style requests about system announcements for one client user and writes each
 * result straight into the response. Page_Load first resolves the user, either from the session or
 * from the clientgid query value. It then reads paging, search and filter parameters into fields
 * and builds the shared SQL suffix strType. Finally it calls the handler chosen by the handle
 * value. The handlers build SQL text against sys_announce and the per-user table sys_announce_set:
 * the listing and counting handlers filter on that table's ISCLOSE and ISDELETE flags, while the
 * read, delete and close handlers insert or update its rows. Results are hand-built JSON-like
 * strings or plain numbers, and every handler depends on the fields Page_Load has already filled.
 */
using System;
using System.Text;
using System.Configuration;
using System.Data;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Message 
{
 public partial class SysAnnounceClientGridSource : System.Web.UI.Page
 {
  /// <summary>
  /// Matched against fixed names such as messagelist, setread or getconfig. A value that matches
  /// none of them makes the page write nothing.
  /// </summary>
  private string strHandle = null;                             //代表你要干什么
  /// <summary>
  /// Taken from Session USERID, or else from the clientgid query value. It ends up inside every
  /// per-user sys_announce_set filter and write.
  /// </summary>
  private string strUserID = null;
  private string strCompanyID = null;
  private string strShowName = null;
  private string strDeptName = null;
  /// <summary>
  /// Holds the unescaped search query. GetMessageList and GetMakeOutListPage parse it as a list of
  /// key:value pairs.
  /// </summary>
  private string strSearch = null;
  private int iCurrentPage = 0;                                //当前页
  private int iShowPage = 0;                                   //每页显示条数
  public string strMessageGID = null;
  protected void Page_Load(object sender, System.EventArgs e)
  {
   // The session value wins over the query value. A clientgid value is copied into the session so
   // that later requests can find USERID there.
   if (Session["USERID"] != null)
   {
    this.strUserID = Session["USERID"].ToString();
   }
   else if (Request.QueryString["clientgid"] != null)
   {
    this.strUserID = Request.QueryString["clientgid"].ToString();
    Session["USERID"] = this.strUserID;
   }
   else
   {
    // When the request has no user id at all, it goes to the error page and nothing below runs.
    Server.Transfer("~/Error/FriendError.aspx");
    return;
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
   if (Request.QueryString["handle"] != null)
   {
    this.strHandle = Request.QueryString["handle"].ToString();
   }
   // A missing cur_page or show_page leaves 0, and GetMessageList then skips paging and returns
   // every matching row. int.Parse throws on text that is not a number.
   if (Request.QueryString["cur_page"] != null)
   {
    this.iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
   }
   else
   {
    this.iCurrentPage = 0;
   }
   if (Request.QueryString["show_page"] != null)
   {
    this.iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
   }
   else
   {
    this.iShowPage = 0;
   }
   if (Request.QueryString["id"] != null)
   {
    this.strMessageGID = Request.QueryString["id"].ToString();
   }
            if (Request.QueryString["rowId"] != null)
   {
    this.strRowId = Request.QueryString["rowId"].ToString();
   }
   if (Request.QueryString["search"] != null)
   {
    UnicodeEncoding encod = new UnicodeEncoding();
    this.strSearch = encod.GetString(encod.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString())));
   }
   if (Request.QueryString["type"] != null)
   {
    this.iType = int.Parse(Request.QueryString["type"].ToString());
   }
   else
   {
    this.iType = 0;
   }
   if (Request.QueryString["billno"] != null)
   {
    this.strBillNO = Request.QueryString["billno"].ToString();
   }
  
   // include is the number of rows GetMessagePageList takes, and uninclude is the number of newest
   // rows it skips first. Both fall back to 0 when absent.
   if (Request.QueryString["include"] != null)
   {
    this.iIncludeTop = int.Parse(Request.QueryString["include"].ToString());
   }
   else
   {
    this.iIncludeTop = 0;
   }
   if (Request.QueryString["uninclude"] != null)
   {
    this.iNotIncludeTop = int.Parse(Request.QueryString["uninclude"].ToString());
   }
   else
   {
    this.iNotIncludeTop = 0;
   }
   
   // checktype picks the sys_announce_set filter (1, 2 or 4) used by GetMessagePageList and the
   // two count handlers. Any other value adds no filter.
   if (Request.QueryString["checktype"] != null)
   {
    this.iCheckType = int.Parse(Request.QueryString["checktype"].ToString());
   }
   else
   {
    this.iCheckType = 0;
   }
         // times is the interval stored by saveuserset. That handler runs only when this value is
         // above zero.
         if (Request.QueryString["times"] != null)
   {
    this.iMsgInterval = int.Parse(Request.QueryString["times"].ToString());
   }
   else
   {
    this.iMsgInterval = 0;
   }
   SysAnnounceDA MessageDA = new SysAnnounceDA();
   // The value returned for this user with argument 2 is read as a type number. "0" means no type
   // filter; anything else is parsed with int.Parse, so "3" becomes " AND TYPE = 3" and only
   // digits can reach the SQL.
   strType = MessageDA.GetTYPENUM(this.strUserID,2);
   if (strType != "0")
   {
    strType = string.Format(" AND TYPE = {0}",int.Parse(strType));
   }
   else
   {
    strType = "";
   }

   // Style 20 of convert(char(10), ...) gives yyyy-mm-dd, so the comparison works on whole days.
   // An announcement is therefore visible from the day of BEGINTIME through the day of ENDTIME,
   // both included. Every query that appends strType carries this date filter as well.
   strType += " and convert(char(10),BEGINTIME,20)<=convert(char(10),getdate(),20) and convert(char(10),ENDTIME,20)>=convert(char(10),getdate(),20)";
   // The handle values compared here are all different, so at most one branch writes, and a
   // request gets a single response body.
   if (this.strHandle != null)
   {
    if (this.strHandle == "messagelist")
    {
     Response.Write(GetMessageList());
    }
    if (this.strHandle == "messagelistpage")
    {
     Response.Write(GetMakeOutListPage());
    }
    // getmessageinfo, setread and the two count handlers need the id query value. Without it they
    // write nothing.
    if((this.strHandle == "getmessageinfo")&&(this.strMessageGID != null))
    {
     Response.Write(GetMessageInfo(this.strMessageGID));
    }
   
    if ((this.strHandle == "setread") && (this.strMessageGID != null))
    {
     Response.Write(SetMessageRead(this.strMessageGID));
    }
    if (this.strHandle == "deletemessage")
    {
     Response.Write(DeleteMessage(this.strRowId,this.strUserID));
    }
    if ((this.strHandle == "getmessagecount") && (this.strMessageGID != null))
    {
     Response.Write(GetMessageTopCount(this.strMessageGID));
    }
    if ((this.strHandle == "getmessagecount2") && (this.strMessageGID != null))
    {
     Response.Write(GetMessageTopCount2(this.strMessageGID));
    }
    if (this.strHandle == "messagepagelist")
    {
     Response.Write(GetMessagePageList());
    }
    if( this.strHandle=="saveuserset" && this.iMsgInterval > 0 )
    {
     Response.Write(SaveUserMessageSetting(this.iMsgInterval,this.strUserID));
    }
    if( this.strHandle=="deleteuserset" )
    {
     Response.Write(DeleteUserMessageSetting(this.strUserID));
    }
    if( this.strHandle=="isclose" )
    {
     Response.Write(getISCLOSE());
    }
    if (this.strHandle == "getannouncetotal")
    {
     Response.Write(GetAnnounceTotal(this.strUserID));
    }
    if (this.strHandle == "getlbgg")
    {
     //右侧浮动栏显示公告个数
     Response.Write(getlbGG());
    }
    if (this.strHandle == "getconfig")
    {
     Response.Write(getConfig());
    }
   }
  }

  //获取公告的间隔 毫秒数
  private int getConfig()
  {
   // The setting is in milliseconds. Anything below 1000 is replaced by 4000: "500" gives 4000,
   // while "6000" stays 6000.
   string sMessageInterval = ConfigurationSettings.AppSettings["announceinterval"].ToString();
   if (sMessageInterval != null)
   {
    int i = int.Parse(sMessageInterval);
    if (i < 1000)
    {
     sMessageInterval = "4000";
    } 
   }
   else
   {
    sMessageInterval = "4000";
   }
   return int.Parse(sMessageInterval);
  }
  //个人公告管理
  private string getlbGG()
  {
   SysAnnounceDA MessageDA = new SysAnnounceDA();
   string sl = "";
   // The trimmed value for argument 1 is wrapped as a label, so "5" becomes 公告(5). A blank result
   // becomes 公告(0).
   sl = MessageDA.GetTYPENUM(strUserID, 1);//最新的公告
   if (sl.Trim() != "")
   { 
     sl = "公告(" + sl.Trim() + ")"; 
   }
   else
   {
    sl = "公告(0)"; 
   }

   return sl;
  }
  private string GetAnnounceTotal(string tempUserID)
  {
   StringBuilder tempStr = new StringBuilder();
   SysAnnounceSetDA CMD = new SysAnnounceSetDA();
   // The same per-user number is repeated as unread in every item of the output.
   int TIMENUM = int.Parse(new SysAnnounceDA().GetTYPENUM(tempUserID, 1));

   SysAnnounceDA MessageDA = new SysAnnounceDA();
   IList<SysAnnounceEntity> list = MessageDA.GetALLTYPE(tempUserID);
   if (list.Count > 0)
   {
    tempStr.Append("{");
    tempStr.Append("\"totals\":");
    tempStr.Append("[");
    // i caps the output at 10 items and j walks through them. total always carries the full list
    // size, so 14 entries produce 10 objects that each report total 14.
    for (int i = (list.Count > 10) ? 10 : list.Count, j = 0; j < i; j++)
    {
     // Only the last object is written without a trailing comma, which keeps the array well
     // formed.
     if (j + 1 == i)
     {
      tempStr.Append("{");
      tempStr.Append("\"gid\":\"" + list[j].GID + "\",");
      tempStr.Append("\"unread\":" + TIMENUM + ",");
      tempStr.Append("\"description\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(list[j].DESCRIPTION) + "\",");
      tempStr.Append("\"total\":" + list.Count + ",");
      tempStr.Append("\"begintime\":\"" + list[j].BEGINTIME + "\",");
      tempStr.Append("\"interval\":1");
      tempStr.Append("}");
     }
     else
     {
      tempStr.Append("{");
      tempStr.Append("\"gid\":\"" + list[j].GID + "\",");
      tempStr.Append("\"unread\":" + TIMENUM + ",");
      tempStr.Append("\"description\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(list[j].DESCRIPTION) + "\",");
      tempStr.Append("\"total\":" + list.Count + ",");
      tempStr.Append("\"begintime\":\"" + list[j].BEGINTIME + "\",");
      tempStr.Append("\"interval\":1");
      tempStr.Append("},");
     }
    }
    tempStr.Append("]");
    tempStr.Append("}");
   }
   else
   {
    // An empty list still returns one placeholder object with empty strings and zeros, so a client
    // can always read totals[0].
    tempStr.Append("{");
    tempStr.Append("\"totals\":");
    tempStr.Append("[");
    tempStr.Append("{");
    tempStr.Append("\"gid\":\"\",");
    tempStr.Append("\"unread\":0,");
    tempStr.Append("\"description\":\"\",");
    tempStr.Append("\"total\":0,");
    tempStr.Append("\"begintime\":\"\",");
    tempStr.Append("\"interval\":0");
    tempStr.Append("}");
    tempStr.Append("]");
    tempStr.Append("}");
   }
   return tempStr.ToString() ;
  }
  private int getISCLOSE()
  {
   T_ALL_DA TALL = new T_ALL_DA();
   int strRetu = 0;
   // For each published, undeleted announcement that passes strType and has no sys_announce_set
   // row for this user yet, inserts a row with ISCLOSE true and a new id. Announcements that
   // already have a row are left alone.
   string strSQL = "insert into sys_announce_set(GID,CLIENTGID,InterVal,ANNOUNCEGID,DELETEUSER,ISCLOSE) SELECT newid(),'" + SqlEscape(strUserID.Trim()) + "',1,GID,'" + SqlEscape(strUserID.Trim()) + "','true' FROM sys_announce WHERE GID not in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(strUserID) + "') and ISDELETE=0 and ISISSUE=1 " + strType;
   bool CHECK_VALUE = TALL.GetExecuteSqlCommand(strSQL);
   // Returns 1 when the data layer reports that the command succeeded, otherwise 0.
   if (CHECK_VALUE)
   {
    strRetu = 1;
   }
   return strRetu;
  }
  private int DeleteUserMessageSetting(string tempUserID)
  {
   int strRetu = 0;
   UserMessageSettingDA UserMessageSettingDA = new UserMessageSettingDA();
   UserMessageSettingEntity UserMessageSettingEntity = UserMessageSettingDA.GetUserMsgSettingByUserID(tempUserID);
   // Deletes only when a setting with a GID exists. Otherwise it returns 0 without touching the
   // database.
   if (UserMessageSettingEntity != null)
   {
    if (UserMessageSettingEntity.GID != null)
    {
     strRetu = UserMessageSettingDA.DeleteUserMsgSetting(tempUserID);
    }
   }
   return strRetu;
  }
  private int SaveUserMessageSetting(int tempMsgInterval,string tempUserID)
  {
   int strRetu = 0;
   UserMessageSettingDA UserMessageSettingDA = new UserMessageSettingDA();
   UserMessageSettingEntity UserMessageSettingEntity = UserMessageSettingDA.GetUserMsgSettingByUserID(tempUserID);
   // Works as an upsert: an existing setting with a GID gets its interval updated. An entity
   // without a GID, or no entity at all, leads to an insert with a fresh GUID.
   if (UserMessageSettingEntity != null)
   {
    if (UserMessageSettingEntity.GID != null)
    {
     UserMessageSettingEntity.MessageInterVal = tempMsgInterval;
     strRetu = UserMessageSettingDA.UpdateUserMsgSetting(UserMessageSettingEntity);
    }
    else
    {
     UserMessageSettingEntity.GID = System.Guid.NewGuid().ToString();
     UserMessageSettingEntity.UserID = tempUserID;
     UserMessageSettingEntity.MessageInterVal = tempMsgInterval;
     strRetu = UserMessageSettingDA.InsertUserMsgSetting(UserMessageSettingEntity); 
    }
   }
   else
   {
    UserMessageSettingEntity = new UserMessageSettingEntity();
    UserMessageSettingEntity.GID = System.Guid.NewGuid().ToString();
    UserMessageSettingEntity.UserID = tempUserID;
    UserMessageSettingEntity.MessageInterVal = tempMsgInterval;
    strRetu = UserMessageSettingDA.InsertUserMsgSetting(UserMessageSettingEntity);
   }
   return strRetu;
  }
    
  //**读取公告，带分页及滚动条功能
  public string GetMessagePageList()
  { 
   string strRetu = "";
   SysAnnounceSetDA CMD = new SysAnnounceSetDA();
   string ISDELETE = "";
   // Filters by this user's sys_announce_set rows. 1 keeps announcements that have no row with
   // ISCLOSE=0 or ISDELETE=1. 2 keeps those with a row where both flags are 0. 4 keeps those with
   // ISDELETE=1. Any other value applies no filter.
   switch (this.iCheckType)
   {
    case 1:
          ISDELETE = " AND gid not in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(this.strUserID) + "' and (ISCLOSE=0 or ISDELETE=1))";
     break;
    case 2:
     ISDELETE = " AND gid in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(this.strUserID) + "' and ISDELETE=0 and ISCLOSE=0)";
     break;
    case 4:
     ISDELETE = " AND gid in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(this.strUserID) + "' and ISDELETE=1)";
     break;
   }
   StringBuilder jsonArray = new StringBuilder();
   // Both include and uninclude must be at least 1; otherwise the placeholder is returned. The
   // query takes the newest include rows, always excluding the announcement given by id. When
   // uninclude is above 1, it also skips the newest uninclude matching rows, so include=1 with
   // uninclude=3 returns the fourth newest. uninclude=1 skips nothing.
   if (this.iIncludeTop >= 1 && this.iNotIncludeTop >= 1)
   { 
    strRetu = string.Format(" SELECT TOP {0} GID,NAME,DESCRIPTION,ANNOUNCECONTENT,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,BEGINTIME,ENDTIME,ISDELETE,DELETETIME,DELETEUSER,INTERVAL,TYPE,ISISSUE  FROM sys_announce WHERE ISISSUE=1 and ISDELETE=0 AND GID NOT IN ('" + SqlEscape(this.strMessageGID) + "') {1} " + ISDELETE + strType + " ORDER BY CREATETIME DESC ", this.iIncludeTop, (this.iNotIncludeTop > 1) ? " AND GID NOT IN(SELECT TOP " + this.iNotIncludeTop + " GID FROM sys_announce WHERE  ISISSUE=1 and ISDELETE=0 AND ISNULL(ISDELETE,0) <> 1 " + ISDELETE + strType + " AND GID NOT IN ('" + SqlEscape(this.strMessageGID) + "')  ORDER BY CREATETIME DESC) " : "");
    DataTable tempdata = CMD.GetExcuteSql(strRetu).Tables[0];
    if (tempdata != null)
    {
     if (tempdata.Rows.Count > 0)
     {
      // Only the first returned row is written out, so the result holds one announcement even when
      // include is larger.
      jsonArray.Append("{");
      jsonArray.Append("\"message\":");
      jsonArray.Append("[");
      jsonArray.Append("{");
      jsonArray.Append("\"id\":\"" + tempdata.Rows[0]["GID"].ToString() + "\",");
      jsonArray.Append("\"desc\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(tempdata.Rows[0]["DESCRIPTION"].ToString()) + "\",");
      jsonArray.Append("\"content\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(tempdata.Rows[0]["ANNOUNCECONTENT"].ToString()) + "\",");
      jsonArray.Append("\"type\":" + tempdata.Rows[0]["TYPE"].ToString() + ",");
      jsonArray.Append("\"url\":\"\"");
      jsonArray.Append("}");
      jsonArray.Append("]");
      jsonArray.Append("}");
      if (jsonArray.ToString().Trim() != "")
      {
       SysAnnounceSetDA SysAnnounceSetDA = new SysAnnounceSetDA();
       SysAnnounceSetEntity SysAnnounceSetEntity = new SysAnnounceSetEntity();
       int IexecNum = 0;
       T_ALL_DA TALL = new T_ALL_DA();
       // The announcement just returned is recorded for this user. A missing sys_announce_set row
       // is inserted with ISCLOSE false, and an existing row gets ISCLOSE set to false. Either
       // way, checktype 2 will find it afterwards and checktype 1 will no longer return it.
       string strGID = TALL.GetStrSQL("ANNOUNCEGID", "SELECT ANNOUNCEGID FROM sys_announce_set WHERE CLIENTGID = '" + SqlEscape(this.strUserID) + "' and ANNOUNCEGID='" + tempdata.Rows[0]["GID"].ToString().Trim() + "'");
       if (strGID == "")
       {
        SysAnnounceSetEntity.GID = getBSNO();
        SysAnnounceSetEntity.CLIENTGID = this.strUserID.Trim();
        SysAnnounceSetEntity.InterVal = 1;
        SysAnnounceSetEntity.ANNOUNCEGID = tempdata.Rows[0]["GID"].ToString().Trim();
        SysAnnounceSetEntity.DELETEUSER = this.strUserID.Trim();
        SysAnnounceSetEntity.ISCLOSE = false;
        IexecNum = SysAnnounceSetDA.InsertUserMsgSetting(SysAnnounceSetEntity);
       }
       else
       {
        SysAnnounceSetEntity.GID = strGID;
        SysAnnounceSetEntity.CLIENTGID = this.strUserID.Trim();
        SysAnnounceSetEntity.InterVal = 1;
        SysAnnounceSetEntity.ANNOUNCEGID = tempdata.Rows[0]["GID"].ToString().Trim();
        SysAnnounceSetEntity.DELETEUSER = this.strUserID.Trim();
        SysAnnounceSetEntity.ISCLOSE = false;
        IexecNum = SysAnnounceSetDA.UpdateUserMsgISCLOSE(SysAnnounceSetEntity);
       }
      }
     }
     else
     {
      jsonArray.Append("{");
      jsonArray.Append("\"message\":");
      jsonArray.Append("[");
      jsonArray.Append("{");
      jsonArray.Append("\"id\":\"\",");
      jsonArray.Append("\"desc\":\"\",");
      jsonArray.Append("\"content\":\"\",");
      jsonArray.Append("\"type\":0,");
      jsonArray.Append("\"url\":\"\"");
      jsonArray.Append("}");
      jsonArray.Append("]");
      jsonArray.Append("}");
     }
    }
    else
    {
     jsonArray.Append("{");
     jsonArray.Append("\"message\":");
     jsonArray.Append("[");
     jsonArray.Append("{");
     jsonArray.Append("\"id\":\"\",");
     jsonArray.Append("\"desc\":\"\",");
     jsonArray.Append("\"content\":\"\",");
     jsonArray.Append("\"type\":0,");
     jsonArray.Append("\"url\":\"\"");
     jsonArray.Append("}");
     jsonArray.Append("]");
     jsonArray.Append("}");
    }    
   }
   else
   {
    jsonArray.Append("{");
    jsonArray.Append("\"message\":");
    jsonArray.Append("[");
    jsonArray.Append("{");
    jsonArray.Append("\"id\":\"\",");
    jsonArray.Append("\"desc\":\"\",");
    jsonArray.Append("\"content\":\"\",");
    jsonArray.Append("\"type\":0,");
    jsonArray.Append("\"url\":\"\"");
    jsonArray.Append("}");
    jsonArray.Append("]");
    jsonArray.Append("}");
   }
   return jsonArray.ToString();
  }
  protected string getBSNO()
  {
   // Builds "Ann" followed by the 32 hex digits of a new GUID with its dashes removed, giving 35
   // characters in total. It serves as the id of new sys_announce_set rows.
   string gGID = System.Guid.NewGuid().ToString();
   gGID = gGID.Replace("-", "");
   gGID = "Ann" + gGID;
   return gGID;
  }
  private static string SqlEscape(string value)
  {
   // Doubles each single quote so the value stays inside a T-SQL quoted literal: O'Neil becomes
   // O''Neil. A null input returns null, which concatenates as empty text.
   return value == null ? null : value.Replace("'", "''");
  }
  private int GetMessageTopCount(string tempMessageGID)
  {
   //获取公告中前几条的公告数量
   int returnval = 0;
   SysAnnounceSetDA CMD = new SysAnnounceSetDA();
   string ISDELETE = "";
   // These filters differ from GetMessagePageList's: case 1 here excludes only announcements the
   // user has deleted, and case 2 ignores ISCLOSE.
   switch (this.iCheckType)
   {
    case 1:
     ISDELETE = " AND gid not in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(this.strUserID) + "' and ISDELETE=1)";
     break;
    case 2:
     ISDELETE = " AND gid in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(this.strUserID) + "' and ISDELETE=0)";
     break;
    case 4:
     ISDELETE = " AND gid in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(this.strUserID) + "' and ISDELETE=1)";
     break;
   }
   // Counts the other matching announcements created at or after the given one, ties included.
   // When the given GID is not a published, undeleted announcement, the subquery yields NULL, no
   // row compares true, and the count is 0. COUNT(*) always returns one row, so Rows[0] exists.
   string strSQL = string.Format(" SELECT COUNT(*) FROM (SELECT * FROM sys_announce WHERE  ISISSUE=1 and ISDELETE=0 AND CREATETIME>=(SELECT CREATETIME FROM sys_announce WHERE  ISISSUE=1 and ISDELETE=0 AND GID = '{0}')  AND GID NOT IN ('{0}') " + ISDELETE + strType + ") as A ", SqlEscape(tempMessageGID));
   DataTable tempdata = CMD.GetExcuteSql(strSQL).Tables[0];
   if (tempdata != null)
   {
    returnval = int.Parse(tempdata.Rows[0][0].ToString());
   }
   return returnval;
  }
  private int GetMessageTopCount2(string tempMessageGID)
  {
   //获取公告中前几条的公告数量
   int returnval = 0;
   SysAnnounceSetDA CMD = new SysAnnounceSetDA();
   string ISDELETE = "";
   switch (this.iCheckType)
   {
    case 1:
     ISDELETE = " AND gid not in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(this.strUserID) + "' and ISDELETE=1)";
     break;
    case 2:
     ISDELETE = " AND gid in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(this.strUserID) + "' and ISDELETE=0)";
     break;
    case 4:
     ISDELETE = " AND gid in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(this.strUserID) + "' and ISDELETE=1)";
     break;
   }
   // Mirrors GetMessageTopCount but uses a strict less-than on CREATETIME. For a given
   // announcement, each other matching announcement therefore falls into exactly one of the two
   // counts.
   string strSQL = string.Format(" SELECT COUNT(*) FROM (SELECT * FROM sys_announce WHERE  ISISSUE=1 and ISDELETE=0 AND CREATETIME < (SELECT CREATETIME FROM sys_announce WHERE  ISISSUE=1 and ISDELETE=0 AND GID = '{0}')  AND GID NOT IN ('{0}') " + ISDELETE + strType + ") as A ", SqlEscape(tempMessageGID));
   DataTable tempdata = CMD.GetExcuteSql(strSQL).Tables[0];
   if (tempdata != null)
   {
    returnval = int.Parse(tempdata.Rows[0][0].ToString());
   }
   return returnval;
  }
  public int DeleteMessage(string strRowId,string tempUserID)
  {
   int returnval = 0;
   SysAnnounceSetDA CMD = new SysAnnounceSetDA();
   // strRowId is a comma-separated list of announcement GIDs. The split drops empty entries, so
   // "a,,b" yields two ids.
   string RowIDs = strRowId.Trim();
   //将数据插入sys_announce_set ---- delete
   string[] outId;
   outId = RowIDs.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
   for (int i = 0;i < outId.Length;i++)
   { 
    SysAnnounceSetEntity SysAnnounceSetEntity = new SysAnnounceSetEntity();
    int IexecNum = 0;
    T_ALL_DA TALL = new T_ALL_DA();
    // Makes sure every id has a sys_announce_set row for this user, either by inserting one or by
    // resetting ISCLOSE to false. This gives the bulk UPDATE below a row to mark.
    string strGID = TALL.GetStrSQL("GID", "SELECT GID FROM sys_announce_set WHERE CLIENTGID = '" + SqlEscape(tempUserID) + "' and ANNOUNCEGID='" + SqlEscape(outId[i].ToString().Trim()) + "'");
    if (strGID == "")
    {
     SysAnnounceSetEntity.GID = getBSNO();
     SysAnnounceSetEntity.CLIENTGID = this.strUserID.Trim();
     SysAnnounceSetEntity.InterVal = 1;
     SysAnnounceSetEntity.ANNOUNCEGID = outId[i].ToString().Trim();
     SysAnnounceSetEntity.DELETEUSER = this.strUserID.Trim();
     SysAnnounceSetEntity.ISCLOSE = false;
     IexecNum = CMD.InsertUserMsgSetting(SysAnnounceSetEntity);
    }
    else
    {
     SysAnnounceSetEntity.GID = strGID;
     SysAnnounceSetEntity.CLIENTGID = this.strUserID.Trim();
     SysAnnounceSetEntity.InterVal = 1;
     SysAnnounceSetEntity.ANNOUNCEGID = outId[i].ToString().Trim();
     SysAnnounceSetEntity.DELETEUSER = this.strUserID.Trim();
     SysAnnounceSetEntity.ISCLOSE = false;
     IexecNum = CMD.UpdateUserMsgISCLOSE(SysAnnounceSetEntity);
    }
   } 
   //修改
   strRowId = SqlEscape(strRowId.Trim()).Replace(",", "' or ANNOUNCEGID='"); 
   // The commas become an OR chain, so "a,b" turns into (ANNOUNCEGID='a' or ANNOUNCEGID='b').
   // Every row of this user in that chain gets ISDELETE=1, the current time and the deleting user.
   // The return value is whatever the data layer reports for this UPDATE.
   returnval = CMD.DeleteGID("UPDATE sys_announce_set SET ISDELETE=1,DELETETIME = GETDATE(),DELETEUSER='" + SqlEscape(tempUserID) + "' where (ANNOUNCEGID='"  + strRowId + "') and CLIENTGID='" + SqlEscape(tempUserID) + "'");
   return returnval;
  }
  public int SetMessageRead(string tempMessageGID)
  {
   //设置消息为已读
   int returnval = 0;
   SysAnnounceSetDA SysAnnounceSetDA = new SysAnnounceSetDA();
   SysAnnounceSetEntity SysAnnounceSetEntity = new SysAnnounceSetEntity();
   T_ALL_DA TALL = new T_ALL_DA();
   // Looks up this user's row for the announcement. If there is none, a new row with ISCLOSE false
   // is inserted; otherwise the existing row's ISCLOSE is set to false. A row with ISCLOSE=0 and
   // ISDELETE=0 is what the read filter 2 matches.
   string strGID = TALL.GetStrSQL("GID", "SELECT GID FROM sys_announce_set WHERE CLIENTGID = '" + SqlEscape(this.strUserID) + "' and ANNOUNCEGID='" + SqlEscape(tempMessageGID.Trim()) + "'");
   if (strGID == "")
   {
    SysAnnounceSetEntity.GID = getBSNO();
    SysAnnounceSetEntity.CLIENTGID = this.strUserID.Trim();
    SysAnnounceSetEntity.InterVal = 1;
    SysAnnounceSetEntity.ANNOUNCEGID = tempMessageGID.Trim();
    SysAnnounceSetEntity.DELETEUSER = this.strUserID.Trim();
    SysAnnounceSetEntity.ISCLOSE = false;
    returnval = SysAnnounceSetDA.InsertUserMsgSetting(SysAnnounceSetEntity);
   }
   else
   {
    SysAnnounceSetEntity.GID = strGID;
    SysAnnounceSetEntity.CLIENTGID = this.strUserID.Trim();
    SysAnnounceSetEntity.InterVal = 1;
    SysAnnounceSetEntity.ANNOUNCEGID = tempMessageGID.Trim();
    SysAnnounceSetEntity.DELETEUSER = this.strUserID.Trim();
    SysAnnounceSetEntity.ISCLOSE = false;
    returnval = SysAnnounceSetDA.UpdateUserMsgISCLOSE(SysAnnounceSetEntity);
   }

   return returnval;
  }

  private string GetMessageInfo(string strMessageGID)
  {
   bool isExecute = true;
   StringBuilder jsonArray = new StringBuilder();
   SysAnnounceDA MessageDA = new SysAnnounceDA();
   SysAnnounceSetDA SysAnnounceSetDA = new SysAnnounceSetDA();
   SysAnnounceEntity SysAnnounceEntity = new SysAnnounceEntity();
   SysAnnounceEntity = MessageDA.GetID(strMessageGID);

   if(SysAnnounceEntity != null)
   {
    if(SysAnnounceEntity.GID != null)
    {
     jsonArray.Append("{");
     jsonArray.Append("\"message\":");
     jsonArray.Append("[");
     jsonArray.Append("{");
     jsonArray.Append("\"id\":\""+SysAnnounceEntity.GID+"\",");
     jsonArray.Append("\"desc\":\""+SysAnnounceEntity.DESCRIPTION+"\",");
     jsonArray.Append("\"content\":\""+SysAnnounceEntity.ANNOUNCECONTENT+"\",");
     jsonArray.Append("\"type\":"+SysAnnounceEntity.TYPE+",");
     jsonArray.Append("\"url\":\"\"");
     jsonArray.Append("}");
     jsonArray.Append("]");
     jsonArray.Append("}");
     isExecute = false;
    }
   }
   if(isExecute)
   {
    jsonArray.Append("{");
    jsonArray.Append("\"message\":");
    jsonArray.Append("[");
    jsonArray.Append("{");
    jsonArray.Append("\"id\":\"\",");
    jsonArray.Append("\"desc\":\"\",");
    jsonArray.Append("\"content\":\"\",");
    jsonArray.Append("\"type\":0,");
    jsonArray.Append("\"url\":\"\"");
    jsonArray.Append("}");
    jsonArray.Append("]");
    jsonArray.Append("}");
    isExecute = false;
   }
   // The response is the announcement's content text as stored, or an empty string when GetID
   // returns null.
   return SysAnnounceEntity == null ? "" : Convert.ToString(SysAnnounceEntity.ANNOUNCECONTENT) ;
  }

  //**分页及滚动条
  private int GetMakeOutListPage()
  {
   SysAnnounceDA chekgroupDA = new SysAnnounceDA();
   SysAnnounceSetDA SysAnnounceSetDA = new SysAnnounceSetDA();
   // Counts published, undeleted announcements that pass strType, optionally narrowed by the read
   // filter taken from the search text. Its filters match those of GetMessageList without paging.
   string strSQL = "SELECT COUNT(*) FROM sys_announce as A WHERE ISISSUE=1 and ISDELETE=0 AND ISNULL(ISDELETE,0) <> 1 " + strType;
   string WHERE = "";
   if (this.strSearch != null)
   {
    if (!this.strSearch.Trim().Equals(""))
    {
     // Braces and brackets are removed, then the text is split on commas and each piece on its
     // first colon, so {"read":"2"} yields the key read with the value 2. Keys and values
     // therefore cannot contain commas or colons. Keys other than read are ignored.
     string VALUE = this.strSearch;
     VALUE = VALUE.Replace("{", "");
     VALUE = VALUE.Replace("}", "");
     VALUE = VALUE.Replace("[", "");
     VALUE = VALUE.Replace("]", "");
     String[] json = VALUE.Split(',');
     for (int i = 0;i < json.Length;i++)
     {
      String[] ss = json[i].Split(':');
      if (!ss[1].Replace("\"", "").Trim().Equals(""))
      {
       switch (ss[0].Replace("\"", ""))
       {
        case "read":
         int iStatus = int.Parse(ss[1].Replace("\"", "").Trim());
         if (iStatus == 1)
         {
          // read 1 keeps announcements with no ISCLOSE=0 or ISDELETE=1 row for the user, 2 keeps
          // those with a row where both flags are 0, and 4 keeps deleted ones. Any other number
          // adds nothing.
          WHERE += string.Format(" AND A.gid not in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(this.strUserID) + "'  and (ISCLOSE=0 or ISDELETE=1))", (iStatus == 1) ? 0 : 1);
         }
         else if (iStatus == 2)
         {
          WHERE += string.Format(" AND A.gid in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(this.strUserID) + "' and ISDELETE=0 and ISDELETE=0 and ISCLOSE=0)", (iStatus == 1) ? 0 : 1);
         }
         else if (iStatus == 4)
         {
          WHERE += string.Format(" AND A.gid in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(this.strUserID) + "' and ISDELETE=1 and ISDELETE=1)", (iStatus == 1) ? 0 : 1);
         }
         break;
       }
      }
     }
     strSQL += WHERE;
    }
   }

   return int.Parse(SysAnnounceSetDA.GetExcuteSql(strSQL).Tables[0].Rows[0][0].ToString());
  }
  private string GetMessageList()
  {
   SysAnnounceDA CHKGROUD = new SysAnnounceDA();
   SysAnnounceSetDA SysAnnounceSetDA = new SysAnnounceSetDA();
   DataTable table;
   string WHERE = "";
   string strSQLwhere = "";
   string strTopSQL = "";
   if (this.strSearch != null)
   {
    if (!this.strSearch.Trim().Equals(""))
    {
     string VALUE = this.strSearch;
     VALUE = VALUE.Replace("{", "");
     VALUE = VALUE.Replace("}", "");
     VALUE = VALUE.Replace("[", "");
     VALUE = VALUE.Replace("]", "");
     String[] json = VALUE.Split(',');
     for (int k = 0;k < json.Length;k++)
     {
      String[] ss = json[k].Split(':');
      if (!ss[1].Replace("\"", "").Trim().Equals(""))
      {
       switch (ss[0].Replace("\"", ""))
       {
        case "read":
         int iStatus = int.Parse(ss[1].Replace("\"", "").Trim());
         if (iStatus == 1)
         {
          WHERE += string.Format(" AND A.gid not in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(this.strUserID) + "'  and (ISCLOSE=0 or ISDELETE=1))", (iStatus == 1) ? 0 : 1);
         }
         else if (iStatus == 2)
         {
          WHERE += string.Format(" AND A.gid in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(this.strUserID) + "' and ISDELETE=0 and ISDELETE=0 and ISCLOSE=0)", (iStatus == 1) ? 0 : 1);
         }
         else if (iStatus == 4)
         {
          WHERE += string.Format(" AND A.gid in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + SqlEscape(this.strUserID) + "' and ISDELETE=1 and ISDELETE=1)", (iStatus == 1) ? 0 : 1);
         }
         break;
       }
      }
     }
    }
   }
   string strSQL;
   // Paging uses a NOT IN skip. Page 1 takes the top show_page rows. Page n excludes the GIDs of
   // the first show_page*(n-1) rows in the same order and takes the next show_page rows, so
   // show_page=10 with cur_page=3 returns rows 21 to 30.
   if (this.iCurrentPage > 0 && this.iShowPage > 0)
   {
    if (this.iCurrentPage == 1)
    {
     strSQL = string.Format(" SELECT {0} A.GID,A.DESCRIPTION,A.BEGINTIME  FROM sys_announce as A WHERE A.ISISSUE=1 and A.ISDELETE=0 AND ISNULL(ISDELETE,0) <> 1 " + WHERE + strType + " ORDER BY A.CREATETIME DESC ", "top " + this.iShowPage.ToString());
    }
    else
    {
     strTopSQL = "top " + (this.iShowPage * (this.iCurrentPage - 1)).ToString();
     strSQLwhere = "top " + this.iShowPage.ToString();
     // Here {0} is the page size and {1} is the number of rows to skip. Both parts carry the same
     // WHERE and strType filters, so the skipped set lines up with the earlier pages.
     strSQL = string.Format(" SELECT {0} A.GID,A.DESCRIPTION,A.BEGINTIME  FROM sys_announce as A WHERE A.ISISSUE=1 and A.ISDELETE=0 AND A.GID NOT IN (SELECT {1} GID FROM sys_announce as A WHERE ISISSUE=1 and ISDELETE=0 AND ISNULL(ISDELETE,0) <> 1 " + WHERE + strType + " ORDER BY CREATETIME DESC ) AND ISNULL(ISDELETE,0) <> 1 " + WHERE + strType + " ORDER BY A.CREATETIME DESC ", strSQLwhere, strTopSQL); 
    }
   }
   else
   {
    strSQL = " SELECT A.GID,A.DESCRIPTION,A.BEGINTIME  FROM sys_announce as A WHERE  ISISSUE=1 and ISDELETE=0 AND ISNULL(ISDELETE,0) <> 1 " + WHERE + strType + " ORDER BY A.CREATETIME DESC ";
   }
   table = SysAnnounceSetDA.GetExcuteSql(strSQL).Tables[0];
   // The columns selected here include no TYPE column, so the copy keeps every value unchanged.
   table = getStatusNameTable(table);
   StringBuilder jsonArray = new StringBuilder();
   // Writes unquoted keys in a dhtmlx-grid-like shape. Column 0 (GID) becomes id, and data starts
   // with a fixed "0" followed by the remaining columns, for example
   // {id:"g1",data:["0","desc","begin"]}. An empty result gives {rows:[]}.
   jsonArray.Append("{");
   jsonArray.Append("rows:[");
   int i = 0;//第几行
   for (; i < table.Rows.Count; i++)
   {
    jsonArray.Append("{id:\"" + table.Rows[i][0].ToString() + "\",");
    jsonArray.Append("data:[");
    jsonArray.Append("\"0\",");
    int j = 1;//填到第几列
    for (; j < table.Columns.Count; j++)
    {
     if (j == table.Columns.Count - 1)
     {
      jsonArray.Append("\"" + System.Web.HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\"");
     }
     else
     {
      jsonArray.Append("\"" + System.Web.HttpUtility.JavaScriptStringEncode(table.Rows[i][j].ToString()) + "\",");
     }
    }

    // Every row except the last is followed by a comma, which keeps the list well formed.
    if (i == table.Rows.Count - 1)
    {
     jsonArray.Append("]}");
    }
    else
    {
     jsonArray.Append("]},");
    }
   }
   jsonArray.Append("]");
   jsonArray.Append("}");
   return jsonArray.ToString();
  }
  #region

  /// <summary>
  /// Shared SQL suffix filled by Page_Load: either empty or " AND TYPE = n", always followed by the
  /// day-range clause. Each query builder appends it to its WHERE clause.
  /// </summary>
  public string strType = null;                               //公告的类型 
  private string strBillNO = null;
  private int iType = 0;
  private int iIncludeTop = 0;
  private int iNotIncludeTop = 0;
  private int iCheckType = 0;
  private int iMsgInterval = 0;
  /// <summary>
  /// Comma-separated announcement GIDs taken from the rowId query value and consumed by
  /// DeleteMessage.
  /// </summary>
  public string strRowId;


  /// <summary>
  /// Returns a new table with the same column names. The TYPE column becomes a string column
  /// holding display text in place of the numeric code. Codes 1 to 10 map to labels, and any other
  /// code becomes an empty string. The schema is built while the first row is copied, so an empty
  /// input returns a table with no columns.
  /// </summary>
  private DataTable getStatusNameTable(DataTable tempTable)
  {
   DataTable tempdata = tempTable;
   DataTable returntable = new DataTable();
   int ColCount = 0;
   for (int i = 0; i < tempdata.Rows.Count; i++)
   {
    if (ColCount == 0)
    {
     for (int j = 0; j < tempdata.Columns.Count; j++)
     {
      if (tempdata.Columns[j].ColumnName.Equals("TYPE"))
      {
       DataColumn myDataColumn = new DataColumn();
       myDataColumn.ColumnName = tempdata.Columns[j].ColumnName;
       myDataColumn.DataType = System.Type.GetType("System.String");
       returntable.Columns.Add(myDataColumn);
      }
      else
      {
       DataColumn myDataColumn = new DataColumn();
       myDataColumn.ColumnName = tempdata.Columns[j].ColumnName;
       myDataColumn.DataType = tempdata.Columns[j].DataType;
       returntable.Columns.Add(myDataColumn);
      }
     }
     ColCount = 1;
    }
    // Each value is copied by column name into a new row, so the column order stays the same as in
    // the source table.
    DataRow tempRow = returntable.NewRow();
    for (int j = 0; j < tempdata.Columns.Count; j++)
    {
     if (tempdata.Columns[j].ColumnName.Equals("TYPE"))
     {
      int temptype = int.Parse(tempdata.Rows[i][j].ToString());
      string tempstr = "";
      switch (temptype)
      {
       case 1:
        tempstr = "应收应付费用审核";
        break;
       case 2:
        tempstr = "付费结算";
        break;
       case 3:
        tempstr = "付费申请审核";
        break;
       case 4:
        tempstr = "发票开出";
        break;
       case 5:
        tempstr = "发票申请";
        break;
       case 6:
        tempstr = "申请电放审核";
        break;
       case 7:
        tempstr = "费用审核通过";
        break;
       case 8:
        tempstr = "费用审核驳回";
        break;
       case 9:
        tempstr = "费用更改申请";
        break;
       case 10:
        tempstr = "销售订舱审核申请";
        break;
      }
      tempRow[tempdata.Columns[j].ColumnName] = tempstr;
     }
     else
     {
      tempRow[tempdata.Columns[j].ColumnName] = tempdata.Rows[i][j];
     }
    }
    returntable.Rows.Add(tempRow);
   }
   return returntable;
  }
  #endregion
 }
}
