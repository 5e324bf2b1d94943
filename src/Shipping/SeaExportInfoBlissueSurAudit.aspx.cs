/*
 * Code-behind for a page where an approver confirms bill-of-lading requests and where the user's
 * grid layout is stored. Page_Load first requires a USERID session value and fills strUserID, then
 * saves any grid settings posted in hid_setting or hid_header. btSQDF_Click runs later in the same
 * postback and relies on that user id. It reads comma-separated record ids from hdSur and hdPut.
 * For each record not yet approved, it inserts a new op_blissue row with an approved status,
 * notifies the record's original operator and reports failed bill numbers in one alert. Grid
 * settings travel as posted JSON, are merged into a GridEntity and are stored as positional XML
 * that SaveUserSetting writes and GetSettingXml reads back.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Xml;
using CalbeRo.Models;
using JsonHelper;
using CalbeRo.EntityDA;
using System.Linq;

namespace CalbeRo.Shipping
{
/// <summary>
/// Page for the approval step. Ids waiting for approval arrive in hdSur (telex release) and hdPut
/// (release), each as a comma-separated list filled on the client.
/// </summary>
public class SeaExportInfoBlissueSurAudit : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected HtmlForm form1;
    protected DropDownList ddlBLSTATUS;
    protected HtmlInputButton imgApply;
    protected HtmlGenericControl mygrid_container_log;
    protected HtmlInputHidden hid_setting;
    protected HtmlInputHidden hid_header;
    protected HtmlInputHidden hid_id;
    protected HtmlInputHidden hid_BSNO;
    protected HtmlGenericControl dvSaveState;
    protected HtmlInputHidden hdRangeV;
    protected HtmlInputHidden hdRangeO;
    protected HtmlInputHidden hdFEESTATUS;
    protected HtmlInputHidden hdDisabled;
    protected HtmlInputHidden hdqx;
    protected HtmlInputHidden hdPut;
    protected HtmlInputHidden hdSur;
    protected Button btSQDF;

    /// <summary>
    /// Data-access helpers created once per request. T_ALL_DA is replaced with a fresh instance
    /// inside each approval block of btSQDF_Click.
    /// </summary>
    CalbeRo.EntityDA.TopSeaeBillmanageDA TopSeaeBillmanageDA = new CalbeRo.EntityDA.TopSeaeBillmanageDA();
    CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
    CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();
    /// <summary>
    /// Empty until Page_Load reads the session. Both the settings lookup and the approver name in
    /// btSQDF_Click depend on it, so Page_Load must run first, which the ASP.NET lifecycle ensures
    /// because Load precedes postback events.
    /// </summary>
    public string strUserID = "";

    /// <summary>
    /// Key used to find this page's grid setting. The insert path in SaveColumnSetting writes the
    /// numeric Type 24, and the two must stay equal or a second setting row would be created on
    /// each save.
    /// </summary>
    private string strType = "24";
    private string strColumnVal;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a logged-in user nothing else on the page can run, so the request is handed to
        // the error page.
        if (Session["USERID"] != null)
        {
            strUserID = Session["USERID"].ToString().Trim();
        }
        else
        {
            Server.Transfer("~/Error/FriendError.aspx");
            return;
        }

        #region  保存用户Grid设置
        // hid_setting and hid_header can both arrive in one postback and are saved one after the
        // other. Each is cleared after saving so the rendered hidden field comes back empty and
        // the same JSON is not saved again on the next postback.
        if (hid_setting.Value.Trim() != "")
        {
            strColumnVal = hid_setting.Value.Trim();
            SaveColumnSetting(strColumnVal);
            hid_setting.Value = "";
        }

        if (hid_header.Value.Trim() != "")
        {
            strColumnVal = hid_header.Value.Trim();
            SaveColumnSetting(strColumnVal);
            hid_header.Value = "";
        }
        #endregion
    }


    /// <summary>
    /// 申请
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btSQDF_Click(object sender, EventArgs e)
    {
        // Collect the bill numbers whose insert failed, each with a leading comma. For example,
        // failures on B1 and B2 give ",B1,B2", which is trimmed after both blocks.
        string tempSB = "";
        string tempRB = "";
        if (hdSur.Value.Trim() != "")
        {
            int iRows=0;

            T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
            // Display name of the approving user. It is stored as OPNAME on the new row and used
            // in the notification text.
            string strOpname = T_ALL_DA.GetSHOWNAME(strUserID);

            CalbeRo.EntityDA.OpBlissueDA OpBlissueDA = new CalbeRo.EntityDA.OpBlissueDA();
            CalbeRo.Models.OpBlissueEntity OpBlissueEntity = new CalbeRo.Models.OpBlissueEntity();
            // OpBlissueEntity is one instance reused for every id, so a property not assigned in
            // the loop keeps its value from the previous pass. OpBlissueEntity1 holds the source
            // record looked up for the current id.
            CalbeRo.Models.OpBlissueEntity OpBlissueEntity1 = new CalbeRo.Models.OpBlissueEntity();

            // RemoveEmptyEntries drops blanks from stray commas: "12,,34," yields "12" and "34".
            // Each piece is trimmed only when it is looked up.
            string[] strsid = hdSur.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < strsid.Length; i++)
            {

                OpBlissueEntity1 = OpBlissueDA.GetOpBlissueID(strsid[i].ToString().Trim());
                //查询总审核的是否审核过了
                string strBLSTATUS = "";
                // Skip any BSNO that already has a row with the approved status. Re-posting the
                // same id does nothing, and a second id with the same BSNO is skipped once the
                // first is inserted. Skipped ids are not added to the failure list.
                strBLSTATUS = T_ALL_DA.GetStrSQL("BLSTATUS", "select BLSTATUS from op_blissue where bsno='" + OpBlissueEntity1.BSNO.ToString().Trim() + "' and BLSTATUS='批准电放'");
                if (strBLSTATUS != "")
                {
                    continue;
                }

                // Approval is recorded as a new row copied from the source record rather than an
                // update, so the request row stays as it was.
                OpBlissueEntity.BSNO = OpBlissueEntity1.BSNO;
                OpBlissueEntity.BLNO = OpBlissueEntity1.BLNO;

                OpBlissueEntity.BLNAME = "提单";
                OpBlissueEntity.BLSTATUS = "批准电放";

                // Order, sink, remark and express fields are cleared on the approval row. Issue
                // type, add flag, release and payment fields are carried over from the request.
                OpBlissueEntity.BLORDERNO = "" ;
                OpBlissueEntity.ISSUETYPE = OpBlissueEntity1.ISSUETYPE;
                OpBlissueEntity.OPNAME = strOpname;
                OpBlissueEntity.BSINKNO ="";
                OpBlissueEntity.REMARK = "";
                OpBlissueEntity.DElFLAG = false;

                OpBlissueEntity.EXPRESSCORP = "" ;
                OpBlissueEntity.EXPRESSNO = ""  ;

                OpBlissueEntity.ISADD = OpBlissueEntity1.ISADD;

                OpBlissueEntity.PUTSINGLETIME = OpBlissueEntity1.PUTSINGLETIME;
                OpBlissueEntity.PUTSINGLE = OpBlissueEntity1.PUTSINGLE;

                OpBlissueEntity.PAYTIME = OpBlissueEntity1.PAYTIME;
                OpBlissueEntity.PAYRMB = OpBlissueEntity1.PAYRMB;
                OpBlissueEntity.PAYUSD = OpBlissueEntity1.PAYUSD;

                // InserInfo returns the affected row count. Only a positive count sends the
                // notification; anything else records the bill number as failed.
                iRows = OpBlissueDA.InserInfo(OpBlissueEntity);
                if (iRows > 0)
                {
                    string tempReceiver = "";
                    List<CalbeRo.Models.MessageEntity> list = new List<CalbeRo.Models.MessageEntity>();
                    CalbeRo.EntityDA.MessageDA DaMessage = new CalbeRo.EntityDA.MessageDA();
                    CalbeRo.Models.MessageEntity MessageEntity = new CalbeRo.Models.MessageEntity();

                    // The receiver is the GID of the active user whose SHOWNAME equals the
                    // operator on the source record. Single quotes in that name are doubled so the
                    // name stays inside the SQL literal.
                    tempReceiver = T_ALL_DA.GetStrSQL("GID", "select GID from [user] where SHOWNAME='" + OpBlissueEntity1.OPNAME.ToString().Replace("'", "''") + "' and ISDELETED=0");

                    MessageEntity.GID = Guid.NewGuid().ToString();

                    // Name, Description and MessageType separate this telex-release notice from
                    // the release notice in the second block.
                    MessageEntity.Name = "BLISSUESURRETURN";

                    MessageEntity.Description = "申请电放审核通过";
                    MessageEntity.IsRead = false;
                    MessageEntity.ReadCount = 0;
                    MessageEntity.MessageContent = strOpname + " 审核通过了您申请的提单电放，提单号为："+OpBlissueEntity.BLNO.ToString()+"！";
                    MessageEntity.TaskID = OpBlissueEntity.BSNO.ToString();
                    // The link opens the request page for the same BSNO, which is also stored as
                    // TaskID.
                    MessageEntity.TaskUrl = "Shipping/SeaExportInfoBlissueSur.aspx?id="+OpBlissueEntity.BSNO.ToString();
                    MessageEntity.Type = DaMessage.GetMessageType(MessageType.BLISSUESUR);
                    MessageEntity.Receiver = tempReceiver;
                    MessageEntity.RecvType = 3;
                    list.Add(MessageEntity);

                    // The list always holds exactly one message here, so CreateMessage runs once
                    // per successful insert.
                    if (list.Count > 0)
                    {
                        DaMessage.CreateMessage(MessageType.BLISSUESUR, list);
                    }
                }
                else
                { tempSB += "," + OpBlissueEntity1.BLNO.ToString().Trim(); }

            }

        }

        // Same steps as the hdSur block, but with status "批准放单", the BLISSUEPUT message type and
        // failures collected in tempRB. Both blocks run when both hidden fields carry ids.
        if (hdPut.Value.Trim() != "")
        {
            int iRows = 0;

            T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
            string strOpname = T_ALL_DA.GetSHOWNAME(strUserID);

            CalbeRo.EntityDA.OpBlissueDA OpBlissueDA = new CalbeRo.EntityDA.OpBlissueDA();
            CalbeRo.Models.OpBlissueEntity OpBlissueEntity = new CalbeRo.Models.OpBlissueEntity();
            CalbeRo.Models.OpBlissueEntity OpBlissueEntity1 = new CalbeRo.Models.OpBlissueEntity();

            string[] strsid = hdPut.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < strsid.Length; i++)
            {

                OpBlissueEntity1 = OpBlissueDA.GetOpBlissueID(strsid[i].ToString().Trim());
                //查询总审核的是否审核过了
                string strBLSTATUS = "";
                // Duplicate check for release approval, by BSNO and the release status.
                strBLSTATUS = T_ALL_DA.GetStrSQL("BLSTATUS", "select BLSTATUS from op_blissue where bsno='" + OpBlissueEntity1.BSNO.ToString().Trim() + "' and BLSTATUS='批准放单'");
                if (strBLSTATUS != "")
                {
                    continue;
                }

                OpBlissueEntity.BSNO = OpBlissueEntity1.BSNO;
                OpBlissueEntity.BLNO = OpBlissueEntity1.BLNO;

                OpBlissueEntity.BLNAME = "提单";
                OpBlissueEntity.BLSTATUS = "批准放单";

                OpBlissueEntity.BLORDERNO = "";
                OpBlissueEntity.ISSUETYPE = OpBlissueEntity1.ISSUETYPE;
                OpBlissueEntity.OPNAME = strOpname;
                OpBlissueEntity.BSINKNO = "";
                OpBlissueEntity.REMARK = "";
                OpBlissueEntity.DElFLAG = false;

                OpBlissueEntity.EXPRESSCORP = "";
                OpBlissueEntity.EXPRESSNO = "";

                OpBlissueEntity.ISADD = OpBlissueEntity1.ISADD;
                OpBlissueEntity.PUTSINGLETIME = OpBlissueEntity1.PUTSINGLETIME;
                OpBlissueEntity.PUTSINGLE = OpBlissueEntity1.PUTSINGLE;

                OpBlissueEntity.PAYTIME = OpBlissueEntity1.PAYTIME;
                OpBlissueEntity.PAYRMB = OpBlissueEntity1.PAYRMB;
                OpBlissueEntity.PAYUSD = OpBlissueEntity1.PAYUSD;

                iRows = OpBlissueDA.InserInfo(OpBlissueEntity);
                if (iRows > 0)
                {
                    string tempReceiver = "";
                    List<CalbeRo.Models.MessageEntity> list = new List<CalbeRo.Models.MessageEntity>();
                    CalbeRo.EntityDA.MessageDA DaMessage = new CalbeRo.EntityDA.MessageDA();
                    CalbeRo.Models.MessageEntity MessageEntity = new CalbeRo.Models.MessageEntity();

                    tempReceiver = T_ALL_DA.GetStrSQL("GID", "select GID from [user] where SHOWNAME='" + OpBlissueEntity1.OPNAME.ToString().Replace("'", "''") + "' and ISDELETED=0");

                    MessageEntity.GID = Guid.NewGuid().ToString();

                    MessageEntity.Name = "BLISSUEPUTRETURN";

                    MessageEntity.Description = "放单申请审核通过";
                    MessageEntity.IsRead = false;
                    MessageEntity.ReadCount = 0;
                    MessageEntity.MessageContent = strOpname + " 审核通过了您申请的放单申请，提单号为：" + OpBlissueEntity.BLNO.ToString() + "！";
                    MessageEntity.TaskID = OpBlissueEntity.BSNO.ToString();
                    MessageEntity.TaskUrl = "Shipping/SeaExportInfoBlissueSur.aspx?id=" + OpBlissueEntity.BSNO.ToString();
                    MessageEntity.Type = DaMessage.GetMessageType(MessageType.BLISSUEPUT);
                    MessageEntity.Receiver = tempReceiver;
                    MessageEntity.RecvType = 3;
                    list.Add(MessageEntity);

                    if (list.Count > 0)
                    {
                        DaMessage.CreateMessage(MessageType.BLISSUEPUT, list);
                    }
                }
                else
                { tempRB += "," + OpBlissueEntity1.BLNO.ToString().Trim(); }

            }

        }

        // Drop the leading comma: ",B1,B2" becomes "B1,B2".
        if (tempSB !="")
        {
            tempSB = tempSB.Trim().Substring(1);
        }
        if (tempRB != "")
        {
            tempRB = tempRB.Trim().Substring(1);
        }

        // Both lists go into one quoted string with nothing between them. For example, tempSB "B1"
        // and tempRB "B2" give "“B1B2”操作失败！".
        const string strMsg = "“{0}{1}”操作失败！";
        if (!tempSB.Equals("") || !tempRB.Equals(""))
        {
            // JavaScriptStringEncode escapes quotes and backslashes in the bill numbers so the
            // text stays a valid single-quoted script string. The fixed key means at most one
            // alert is registered per request.
            Page.ClientScript.RegisterStartupScript(GetType(), "key", "<script>alert('" + HttpUtility.JavaScriptStringEncode(string.Format(strMsg, tempSB, tempRB)) + "');</script>");
        }

    }


    /// <summary>
    /// 保存相应的xml到数据库中
    /// </summary>
    /// <param name="tempColumnVal"></param>
    private void SaveColumnSetting(string tempColumnVal)
    {
        // Posted JSON becomes a JsonColumnGroupEntity. For each column, col3 is the header text,
        // col4 the index, col5 the width and col6 the visibility, with -1 meaning no visibility
        // was sent.
        JsonColumnGroupEntity JsonColumnGroupEntity = GetPostEntity(tempColumnVal);
        List<JsonColumnEntity> JsonColumnEntities = new List<JsonColumnEntity>();
        UserSettingDA UserSettingDA = new UserSettingDA();

        //获得当前Grid设置
        UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
        // A stored setting is recognised by a non-null GID on the entity returned by the lookup.
        // Otherwise a new setting is built below.
        if(UserSettingEntity.GID != null)//更新
        {
            GridEntity GridEntity = null;
            UserSettingEntity.ModifiedUser = strUserID;
            List<GridColumnEntity> GridColumnEntities = new List<GridColumnEntity>();
           
            // Rebuild the grid from the stored XML, so the GID, user, create time and group-by
            // values are carried over unchanged into the rewritten XML.
            GridEntity = GetSettingXml(UserSettingEntity.Xml);
            GridEntity.PagePreCount =JsonColumnGroupEntity.ShowCount ;
            // Posted columns are matched to stored ones by header text. A posted column with no
            // match is ignored, and a stored column that is not posted keeps its old values.
            foreach (JsonColumnEntity temp in JsonColumnGroupEntity.JsonColumnEntities)
            {
               foreach (GridColumnEntity temp2 in GridEntity.Columns)
               {
                   if (temp2.Description .Equals((temp.col3)))
                   {
                       temp2.Description = temp.col3;
                       temp2.Width = temp.col5;
                       temp2.Index = temp.col4;
                       // -1 leaves the stored visibility as it was. Any other value replaces it.
                       if (temp.col6 != -1)
                       {
                           temp2.VisibleState = temp.col6;
                       }
                       break;
                   }
               }
            }
            UserSettingEntity.Xml = SaveUserSetting(GridEntity).OuterXml;
            int iRow = UserSettingDA.UpdateUserSetting(UserSettingEntity);
        }
        else//添加
        {
            // Only this insert path checks for a null parse result. The update path above reads
            // the posted entity directly.
            if (JsonColumnGroupEntity != null)
            {
                UserSettingEntity = new UserSettingEntity();
                UserSettingEntity.GID = Guid.NewGuid().ToString();
                UserSettingEntity.Name = "SeaExportInfoBlissueSurAuditGridSetting";
                UserSettingEntity.Description = "提单电放审核Grid设置";
                UserSettingEntity.UserID = strUserID;
                UserSettingEntity.Type = 24;

                string strBaseUrl = Request.Url.ToString();
                string strUrlPath = strBaseUrl.Substring(0, strBaseUrl.LastIndexOf("/"));
                string strPageName = strBaseUrl.Substring(strBaseUrl.LastIndexOf("/") + 1, strBaseUrl.Length - strBaseUrl.LastIndexOf("/") - 1);

                UserSettingEntity.Url = strUrlPath;
                UserSettingEntity.Page = strPageName;
                UserSettingEntity.CreateUser = strUserID;

                GridEntity GridEntity = new GridEntity();
                GridEntity.GID = UserSettingEntity.GID;
                GridEntity.UserID = strUserID;
                GridEntity.GroupBy = "";
                // New settings start with a default page size of 15, while the current page size
                // comes from the posted ShowCount.
                GridEntity.DefaultPrePageCount = 15;
                GridEntity.PagePreCount = JsonColumnGroupEntity.ShowCount;
                List<GridColumnEntity> GridColumnEntities = new List<GridColumnEntity>();

                foreach (JsonColumnEntity temp in JsonColumnGroupEntity.JsonColumnEntities)
                {
                    GridColumnEntity GridColumnEntity = new GridColumnEntity();
                    // If a visibility was posted, col2 is used as the field name. Otherwise the
                    // header text is mapped to a field name and the column gets visibility 0. A
                    // header not in the switch leaves Name unset.
                    if (temp.col6 != -1)
                    {
                        GridColumnEntity.Name = temp.col2;
                        GridColumnEntity.VisibleState = temp.col6;
                    }
                    else
                    {
                        switch (temp.col3.Trim()) 
                        {
                            case "处理状态":
                                GridColumnEntity.Name = "BLSTATUS";
                                break;
                            case "主提单号":
                                GridColumnEntity.Name = "MBLNO";
                                break;
                            case "委托单位":
                                GridColumnEntity.Name = "CUSTOMERNAME";
                                break;
                            case "处理人":
                                GridColumnEntity.Name = "OPNAME";
                                break;
                            case "处理时间":
                                GridColumnEntity.Name = "OPTIME";
                                break;
                            case "备注":
                                GridColumnEntity.Name = "REMARK";
                                break;
                        }
                        GridColumnEntity.VisibleState = 0;
                    }
                    GridColumnEntity.Description = temp.col3;
                    GridColumnEntity.Index = temp.col4;
                    GridColumnEntity.Width = temp.col5;
                    GridColumnEntities.Add(GridColumnEntity);
                }
                GridEntity.Columns = GridColumnEntities;
                UserSettingEntity.Xml = SaveUserSetting(GridEntity).OuterXml;

                int iRow = UserSettingDA.InsertUserSetting(UserSettingEntity);
                // Only the insert path reports its row count in dvSaveState. The update path shows
                // nothing.
                dvSaveState.InnerHtml = iRow.ToString();
            }           
        }
        

    }

    /// <summary>
    /// The parser result is cast to JsonColumnGroupEntity. A parse error or a wrong type is
    /// rethrown through SaveColumnSetting to Page_Load.
    /// </summary>
    private JsonColumnGroupEntity GetPostEntity(string tempValue)
    {
        JsonColumnGroupEntity JsonColumnGroupEntity = new JsonColumnGroupEntity();
        try
        {
             JsonColumnGroupEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return JsonColumnGroupEntity;
    }
    
    /// <summary>
    /// 产生XML
    /// </summary>
    /// <param name="gridEntity"></param>
    /// <returns></returns>
    private XmlDocument SaveUserSetting(GridEntity gridEntity)
    {
        // Element order here is a contract with GetSettingXml, which reads children by position:
        // gid, userid, create-time, columns, group-by, then page with page-default and page-pre.
        // Reordering or inserting an element breaks the next load.
        XmlDocument strDoc = new XmlDocument();
        XmlElement userSettingEle = strDoc.CreateElement("user-settings");

        #region GID
        XmlElement gidEle = strDoc.CreateElement("gid");
        gidEle.InnerText = gridEntity.GID;
        userSettingEle.AppendChild(gidEle);
        #endregion

        #region UserID
        XmlElement userIDEle = strDoc.CreateElement("userid");
        userIDEle.InnerText = gridEntity.UserID;
        userSettingEle.AppendChild(userIDEle);
        #endregion

        #region CreateTime
        XmlElement createTimeEle = strDoc.CreateElement("create-time");
        // Written with the current culture's default format and read back with DateTime.Parse, so
        // both must run under a compatible culture.
        createTimeEle.InnerText = gridEntity.CreateTime.ToString();
        userSettingEle.AppendChild(createTimeEle);
        #endregion

        #region Columns

        XmlElement columnsEle = strDoc.CreateElement("columns");
        foreach (GridColumnEntity temp in gridEntity.Columns)
        {
            // Each column has five children in a fixed order: name, description, index, width,
            // visible. GetSettingXml reads them as positions 0 to 4.
            XmlElement columnEle = strDoc.CreateElement("column");
            //Column Name
            XmlElement nameEle = strDoc.CreateElement("name");
            nameEle.InnerText = temp.Name;
            columnEle.AppendChild(nameEle);
            //Column Description
            XmlElement descriptionEle = strDoc.CreateElement("description");
            descriptionEle.InnerText = temp.Description;
            columnEle.AppendChild(descriptionEle);
            //Column Index
            XmlElement indexEle = strDoc.CreateElement("index");
            indexEle.InnerText = temp.Index.ToString();
            columnEle.AppendChild(indexEle);
            //Column Width
            XmlElement widthEle = strDoc.CreateElement("width");
            widthEle.InnerText = temp.Width.ToString();
            columnEle.AppendChild(widthEle);
            XmlElement visibleEle = strDoc.CreateElement("visible");
            visibleEle.InnerText = temp.VisibleState.ToString();
            columnEle.AppendChild(visibleEle);
            columnsEle.AppendChild(columnEle);
        }
        userSettingEle.AppendChild(columnsEle);

        #endregion

        #region GroupBy

        XmlElement groupByEle = strDoc.CreateElement("group-by");
        groupByEle.InnerText = gridEntity.GroupBy;
        userSettingEle.AppendChild(groupByEle);

        #endregion

        #region PageCount
        XmlElement pageEle = strDoc.CreateElement("page");
        XmlElement defaultPageCountEle = strDoc.CreateElement("page-default");
        defaultPageCountEle.InnerText = gridEntity.DefaultPrePageCount.ToString();
        pageEle.AppendChild(defaultPageCountEle);
        XmlElement prePageCountEle = strDoc.CreateElement("page-pre");
        prePageCountEle.InnerText = gridEntity.PagePreCount.ToString();
        pageEle.AppendChild(prePageCountEle);
        userSettingEle.AppendChild(pageEle);
        #endregion

        strDoc.AppendChild(userSettingEle);

        return strDoc;
    }

    private GridEntity GetSettingXml(string strXml)
    {
        XmlDocument doc = new XmlDocument();
        // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
        // stored text.
        doc.XmlResolver = null;
        GridEntity GridEntity = new GridEntity();
        try
        {
            doc.LoadXml(strXml);
            // ChildNodes[0] is the root only because SaveUserSetting writes no XML declaration or
            // comment before it. GID, user id and create time are the root's first three children.
            GridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
            GridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
            GridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
            IList<GridColumnEntity> GridColumnEntities = new List<GridColumnEntity>();
            // The fourth root child holds one node per column. Index, width and visibility are
            // parsed as integers, so non-numeric text throws.
            int iCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
            for (int i = 0; i < iCount; i++)
            {
                GridColumnEntity GridColumnEntity = new GridColumnEntity();
                GridColumnEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                GridColumnEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                GridColumnEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                GridColumnEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                GridColumnEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                GridColumnEntities.Add(GridColumnEntity);
            }
            GridEntity.Columns = GridColumnEntities;
            // The fifth child is group-by. The sixth holds the default page size, then the current
            // page size.
            GridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
            GridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
            GridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return GridEntity;
    }

    public enum SqlName
    {
        NAME,//字段名称
        LOGTYPE,//日志类型 
        LOGTIME,
        LOGCONTENT,//内容
        USERNAME//由谁进行的操作
    }
}
}
