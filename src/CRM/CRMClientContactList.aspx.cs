/*
 * Code-behind for a client-contact list page. On each load it requires a session user ID and takes
 * the client id from the query string. It then enables or disables the add, edit and delete images
 * from the user's visible and operate range codes for modCRMClientList and from the isenabled
 * flag. When the browser posts grid layout JSON in hid_setting or hid_header, SaveColumnSetting
 * merges it into the user's stored XML setting, or builds a new one, and writes it through
 * UserSettingDA. SaveUserSetting writes the XML layout that GetSettingXml reads back by position,
 * so their element order must stay in step.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Xml;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.CRM
{
/// <summary>
/// Every field is refilled on each request, and the client id survives postbacks only through
/// ViewState. Page_Load must set strUserID before btDel_Click or SaveColumnSetting runs, and
/// postback event handlers run after Page_Load.
/// </summary>
public class CRMClientContactList : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected HtmlForm form1;
    protected HtmlImage imgAdd;
    protected HtmlImage imgEdit;
    protected HtmlImage imgDel;
    protected HtmlImage imgFresh;
    protected HtmlGenericControl mygrid_container_log;
    protected HtmlInputHidden hid_setting;
    protected HtmlInputHidden hid_header;
    protected HtmlInputHidden hid_id;
    protected Button btDel;
    protected HtmlGenericControl dvSaveState;
    protected HtmlInputHidden hd_LINKID;
    protected HtmlInputHidden hdRangeV;
    protected HtmlInputHidden hdRangeO;
    protected HtmlInputHidden hdEnabled;

    /// <summary>
    /// Data access object used only by btDel_Click to delete contacts.
    /// </summary>
    T_ALL_DA T_ALL_DA = new T_ALL_DA();

    public string strUserID;
    public enum SqlName
    {
        NAME,
        LOGTYPE,
        LOGTIME,
        LOGCONTENT,
        USERNAME
    }
    /// <summary>
    /// Supplies the user's visible and operate range codes and the per-client lookups used in the
    /// permission region of Page_Load.
    /// </summary>
    RangeDA RangeDA = new RangeDA();
    private string strColumnVal;
    /// <summary>
    /// Key for this page's grid layout row in the user settings store; the insert path in
    /// SaveColumnSetting writes the same value 15 as the row's Type.
    /// </summary>
    private string strType = "15"; //保存设置用到

    /// <summary>
    /// 页面初始化
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        //设置EC的用户ID
        if ((Session["USERID"]) != null)
        {
            // Every later step passes this trimmed ID, including range lookups, saving settings
            // and deleting, so it must be set before anything else.
            this.strUserID = Session["USERID"].ToString().Trim(); 
        }
        else
        {
            // Without a session user the request is handed to the error page, and the return keeps
            // the rest of Page_Load from running with a null strUserID.
            this.Server.Transfer("~/Error/FriendError.aspx");
            return;
        }

        //如果是首次加载则进行以下操作
        if (!IsPostBack)
        {

        }

        //保存用户数据
        //列表表头数据
        if (hid_setting.Value.Trim() != "")
        {
            // The grid posts its column settings here as JSON. Clearing the field after saving
            // keeps the same JSON from being saved again on the next postback.
            strColumnVal = hid_setting.Value.Trim();
            SaveColumnSetting(strColumnVal);
            hid_setting.Value = "";
        }

        //管理grid表头大小、位置数据
        if (hid_header.Value.Trim() != "")
        {
            // Header size and position changes arrive in a second field but go through the same
            // SaveColumnSetting path. If both fields are filled, hid_setting is saved first and
            // this one is merged on top of it.
            strColumnVal = hid_header.Value.Trim();
            SaveColumnSetting(strColumnVal);
            hid_header.Value = "";
        }



        //保存页面参数

        if (Request.QueryString["id"] != null && Request.QueryString["id"].ToString() != "")
        {
            // The client id is kept in ViewState so the range checks below can test it, and it is
            // copied into the hidden field hd_LINKID so it posts back with the form.
            this.ViewState["GID"] = Request.QueryString["id"].ToString();
            hd_LINKID.Value = this.ViewState["GID"].ToString().Trim();

        }
        else
        {
            // Without a client id all three actions start disabled. Every later check only sets
            // Disabled to true, so nothing further down can turn them back on.
            imgAdd.Disabled = true;
            imgEdit.Disabled = true;
            imgDel.Disabled = true;
        }

        if (Request.QueryString["isenabled"] != null)
        {
            // Only the value "false" has an effect, in the check at the end of this method; any
            // other value leaves the buttons as the range checks set them.
            this.ViewState["isenabled"] = Request.QueryString["isenabled"].ToString();
            hdEnabled.Value = this.ViewState["isenabled"].ToString().Trim();
        }

        #region 权限控制

        string RangeV; string RangeO;
        // Both codes come from the modCRMClientList module, so this page follows the client list's
        // permissions. They are compared as trimmed strings against "1", "3" and "4".
        RangeV = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientList");
        RangeO = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modCRMClientList");

        // Holds the per-client lookup result. An empty string disables add and delete but leaves
        // edit as it was.
        string strRange = "";
        //可见范围为自己
        if (RangeV.Trim().Equals("4"))
        {
            // Edit stays enabled here while add and delete are turned off, whatever the operate
            // range is.
            this.imgAdd.Disabled = true;
            this.imgDel.Disabled = true;
        }
        else if (RangeV.Trim().Equals("1"))//可见范围为公司
        {
            // The per-client lookups only run when a client id was given; without one the buttons
            // were already disabled above.
            if (RangeO.Trim().Equals("1") && this.ViewState["GID"] != null)//可操作范围公司
            {
                strRange = RangeDA.GetCRMClientListCompany(strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                if (strRange == "")
                {
                    this.imgAdd.Disabled = true;
                    this.imgDel.Disabled = true;
                }
            }
            else if (RangeO.Trim().Equals("3") && this.ViewState["GID"] != null)//可操作范围是个人
            {
                // Example: visible "1", operate "3" and id "abc" call GetCRMClientListPerson(user,
                // "abc"). An empty result disables add and delete, and edit keeps its earlier
                // state.
                strRange = RangeDA.GetCRMClientListPerson(strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                if (strRange == "")
                {
                    this.imgAdd.Disabled = true;
                    this.imgDel.Disabled = true;
                }

            }
        }
        else if (RangeV.Trim().Equals("3"))
        {
            // With visible "3", operate "3" repeats the per-person check, while operate "4"
            // disables all three actions even without a client id. Other operate codes change
            // nothing.
            if (RangeO.Trim().Equals("3") && this.ViewState["GID"] != null)
            {
                strRange = RangeDA.GetCRMClientListPerson(strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                if (strRange == "")
                {
                    this.imgAdd.Disabled = true;
                    this.imgDel.Disabled = true;
                }
            }
            else if (RangeO.Trim().Equals("4"))
            {
                this.imgAdd.Disabled = true;
                this.imgEdit.Disabled = true;
                this.imgDel.Disabled = true;
            }
        }
        // The comparison is exact and case-sensitive, so "False" or "0" from the query string
        // leave the buttons alone. The value "false" disables all three after the range checks
        // have run.
        if (hdEnabled.Value.Trim() == "false")
        {
            this.imgAdd.Disabled = true;
            this.imgEdit.Disabled = true;
            this.imgDel.Disabled = true;
        }

        #endregion
    }

    /// <summary>
    /// Runs on postback after Page_Load. The value of hid_id is handed to GetInfoClientContactDel
    /// together with the user id, and an empty value does nothing.
    /// </summary>
    protected void btDel_Click(object sender, EventArgs e)
    {
        if (hid_id.Value.Trim() != "")
        {
            string errMsg = T_ALL_DA.GetInfoClientContactDel(hid_id.Value, strUserID.Trim());
            // An empty message ends the handler with no output. Otherwise the message is shown in
            // an alert and the browser steps back one page.
            if (errMsg == "")
            {
                return;
            }
            else
            {
                Response.Write("<script>alert('" + errMsg + "')" + ";history.back();</script>");
            }
        }
    }

    #region 表头设置

    /// <summary>
    /// Reads the user's stored row for strType first. A row with a GID is updated in place by
    /// merging the posted columns into its XML; otherwise a new row is built from the posted
    /// columns alone.
    /// </summary>
    private void SaveColumnSetting(string tempColumnVal)
    {
        // Parse errors from the JSON leave this method, so malformed input fails the request
        // before the settings store is read or written.
        JsonColumnGroupEntity jsonColGroupEntity = GetPostEntity(tempColumnVal);
        List<JsonColumnEntity> jsonColList = new List<JsonColumnEntity>();
        UserSettingDA userSettingDA = new UserSettingDA();
        UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType); 

        if (userSettingEntity.GID != null)
        {
            //更新
            userSettingEntity.ModifiedUser = strUserID;

            GridEntity gridEntity = null;
            List<GridColumnEntity> lis = new List<GridColumnEntity>();
            // The stored XML is parsed back into a GridEntity, so only fields the post carries
            // change. GroupBy, DefaultPrePageCount and CreateTime keep their stored values.
            gridEntity = GetSettingXml(userSettingEntity.Xml);
            gridEntity.PagePreCount = jsonColGroupEntity.ShowCount;
            foreach (JsonColumnEntity entity in jsonColGroupEntity.JsonColumnEntities)
            {
                foreach (GridColumnEntity g in gridEntity.Columns)
                {
                    // Posted and stored columns are matched by display header (col3 against
                    // Description), not by Name. A posted column with no match is dropped, and a
                    // stored column nobody posted keeps its width, index and visibility. Example:
                    // stored "电话" width 80, posted col3 "电话" with col5 120 and col6 -1, gives
                    // width 120 and the old visibility.
                    if (g.Description.Equals(entity.col3))
                    {
                        g.Description = entity.col3;
                        g.Width = entity.col5;
                        g.Index = entity.col4;
                        // A col6 of -1 keeps the stored visibility.
                        if (entity.col6 != -1)
                        {
                            g.VisibleState = entity.col6;
                        }
                        // Stops at the first stored column with that header, so a later column
                        // with the same header is never updated.
                        break;
                    }
                }
            }

            // The whole XML is regenerated from the merged entity and written back over the stored
            // text.
            userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;           
            int result = userSettingDA.UpdateUserSetting(userSettingEntity);
        }
        else
        {
            // Nothing is written when the posted JSON parsed to null.
            if (jsonColGroupEntity != null)
            {
                userSettingEntity = new UserSettingEntity();
                userSettingEntity.GID = System.Guid.NewGuid().ToString();
                userSettingEntity.Name = "ExchangesUnitContactGridSetting";
                userSettingEntity.Description = "客户联系人Grid设置";
                userSettingEntity.UserID = strUserID;
                // Type gets the same value as strType, so the row is stored under this page's key.
                userSettingEntity.Type = 15;

                // The full URL, query included, is split at its last '/'. For
                // .../CRM/CRMClientContactList.aspx?id=7, Url ends in /CRM and Page is
                // CRMClientContactList.aspx?id=7. A '/' inside the query string would move the
                // split there.
                string url = Request.Url.ToString(); //带参数的url地址
                string url0 = url.Substring(0, url.LastIndexOf("/"));
                string urlRight = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1); //.aspx后的部分
                userSettingEntity.Url = url0;
                userSettingEntity.Page = urlRight;

                userSettingEntity.CreateUser = strUserID;
                GridEntity gridEntity = new GridEntity();
                gridEntity.GID = userSettingEntity.GID;
                gridEntity.UserID = strUserID;
                gridEntity.GroupBy = "";
                // New rows start with a default page size of 15 and no grouping, and the user's
                // own page size comes from the posted ShowCount.
                gridEntity.DefaultPrePageCount = 15;
                gridEntity.PagePreCount = jsonColGroupEntity.ShowCount;
                List<GridColumnEntity> lis = new List<GridColumnEntity>();
                foreach (JsonColumnEntity entity in jsonColGroupEntity.JsonColumnEntities)
                {
                    GridColumnEntity g = new GridColumnEntity();
                    // When col6 is not -1, the field name is taken from col2 and the posted
                    // visibility is kept. Otherwise the name is chosen from the header text below
                    // and VisibleState starts at 0.
                    if (entity.col6 != -1)
                    {
                        g.Name = entity.col2;
                        g.VisibleState = entity.col6;
                    }
                    else
                    {

                        // Maps each known display header to its data field name. A header not
                        // listed here leaves Name unassigned, and SaveUserSetting then writes
                        // whatever Name holds.
                        switch (entity.col3.Trim())
                        {
                            case "名称":
                                g.Name = "SHOWNAME";
                                break;
                            case "电话":
                                g.Name = "TEL";
                                break;
                            case "邮箱":
                                g.Name = "EMAIL";
                                break;
                            case "是否财务":
                                g.Name = "ISFINANCIALSTAFF";
                                break;
                            case "是否操作":
                                g.Name = "ISOPERATOR";
                                break;
                            case "是否销售":
                                g.Name = "ISSALEMAN";
                                break;
                            case "是否其他":
                                g.Name = "ISOTHER";
                                break;
                            case "是否停用":
                                g.Name = "ISSTOP";
                                break;
                            case "更新人":
                                g.Name = "MODIFIEDUSER";
                                break;
                            case "更新时间":
                                g.Name = "MODIFIEDTIME";
                                break;
                        }
                        g.VisibleState = 0;
                    }
                    // Header, position and width come from the post in both branches.
                    g.Description = entity.col3;
                    g.Index = entity.col4;
                    g.Width = entity.col5;
                    lis.Add(g);
                }
                gridEntity.Columns = lis;
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int result = userSettingDA.InsertUserSetting(userSettingEntity);
                // The insert result is shown in dvSaveState; the update path leaves that element
                // unchanged.
                dvSaveState.InnerHtml = result.ToString();
            }

        }

        
    }

    /// <summary>
    /// Deserializes the posted JSON with JsonHelper and casts the result, so JSON that yields
    /// another type throws InvalidCastException. Any error is rethrown to SaveColumnSetting.
    /// </summary>
    private JsonColumnGroupEntity GetPostEntity(string tempValue)
    {
        JsonColumnGroupEntity jsonColumn = new JsonColumnGroupEntity();
        try
        {
            jsonColumn = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
        }
        catch (Exception exp)
        {
            throw exp;
        }
        return jsonColumn;
    }

    /// <summary>
    /// Writes the layout in a fixed element order: gid, userid, create-time, columns, group-by,
    /// page. GetSettingXml reads these children by position, so any element added, removed or
    /// reordered here must be matched there.
    /// </summary>
    private XmlDocument SaveUserSetting(GridEntity gridEntity)
    {
        XmlDocument xDom = new XmlDocument();
        XmlElement root = xDom.CreateElement("user-settings");
        XmlElement gid = xDom.CreateElement("gid");
        gid.InnerText = gridEntity.GID;
        root.AppendChild(gid); //g.id节点的父节点为root
        XmlElement userid = xDom.CreateElement("userid"); //会创建该节点，只是没有被包括在DOM中
        userid.InnerText = gridEntity.UserID;
        root.AppendChild(userid);
        XmlElement createtime = xDom.CreateElement("create-time");
        // CreateTime is written with the current culture's default format, and GetSettingXml
        // parses it back with DateTime.Parse under the current culture.
        createtime.InnerText = gridEntity.CreateTime.ToString();
        root.AppendChild(createtime);
        XmlElement columns = xDom.CreateElement("columns");
        // Each column gets five children in the order name, description, index, width, visible,
        // which is the order GetSettingXml indexes them by.
        foreach (GridColumnEntity entity in gridEntity.Columns)
        {
            XmlElement column = xDom.CreateElement("column");
            XmlElement name = xDom.CreateElement("name");
            name.InnerText = entity.Name;
            column.AppendChild(name);
            XmlElement description = xDom.CreateElement("description");
            description.InnerText = entity.Description;
            column.AppendChild(description);
            XmlElement index = xDom.CreateElement("index");
            index.InnerText = entity.Index.ToString();
            column.AppendChild(index);
            XmlElement width = xDom.CreateElement("width");
            width.InnerText = entity.Width.ToString();
            column.AppendChild(width);
            XmlElement visible = xDom.CreateElement("visible");
            visible.InnerText = entity.VisibleState.ToString();
            column.AppendChild(visible);
            columns.AppendChild(column);
        }
        root.AppendChild(columns);
        XmlElement groupBy = xDom.CreateElement("group-by");
        groupBy.InnerText = gridEntity.GroupBy;
        root.AppendChild(groupBy);
        // The page element holds page-default first and page-pre second; GetSettingXml reads them
        // as child 0 and child 1.
        XmlElement page = xDom.CreateElement("page");
        XmlElement pre = xDom.CreateElement("page-default");
        pre.InnerText = gridEntity.DefaultPrePageCount.ToString();
        page.AppendChild(pre);
        XmlElement preUser = xDom.CreateElement("page-pre");
        preUser.InnerText = gridEntity.PagePreCount.ToString();
        page.AppendChild(preUser);
        root.AppendChild(page);
        xDom.AppendChild(root);//root加入DOM
        return xDom;
    }

    /// <summary>
    /// Reads the layout by position, not by element name. Children 0 to 5 are gid, userid,
    /// create-time, columns, group-by and page. Each column child is read as name, description,
    /// index, width and visible.
    /// </summary>
    private GridEntity GetSettingXml(string strXml)
    {
        XmlDocument xmlDoc = new XmlDocument();
        GridEntity gridEntity = new GridEntity();
        try
        {
            // LoadXml throws on malformed text. ChildNodes[0] is the user-settings root only
            // because SaveUserSetting writes no XML declaration; a declaration or comment before
            // the root would shift every index here.
            xmlDoc.LoadXml(strXml);
            gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
            gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
            gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
            IList<GridColumnEntity> lis = new List<GridColumnEntity>();
            // i is fixed to the number of column elements before the loop, and j walks them in
            // document order, so the list keeps the stored column order.
            for (int i = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count, j = 0; j < i; j++)
            {
                GridColumnEntity gridColumnEntity = new GridColumnEntity();
                gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                // int.Parse throws on an empty or non-numeric value and the catch rethrows it, so
                // one bad column fails the whole read.
                gridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                // The visible element (child 4) is read into VisibleState.
                gridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());
                gridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                lis.Add(gridColumnEntity);
            }
            gridEntity.Columns = lis;
            gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
            gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
            gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
        }
        catch (Exception exp)
        {
            throw exp;
        }
        return gridEntity;
    }
    #endregion

}
}
