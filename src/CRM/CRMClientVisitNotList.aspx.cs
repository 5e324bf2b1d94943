/*
 * Code-behind for a client visit list page. On each load it requires a session user ID, copies the
 * show name, company ID and department name from the session into public fields, and puts the
 * user's visible and operate range codes for modCRMClientVisitList into hidden fields. The client
 * id from the query string goes to ViewState and hd_clientgid. Grid layout JSON posted in
 * hid_setting or hid_header is saved by SaveColumnSetting, which merges it into the user's stored
 * XML setting under strType or inserts a new row. SaveUserSetting writes the XML layout that
 * GetSettingXml reads back by position.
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
/// Page_Load must set strUserID before SaveColumnSetting runs, and every field is refilled on each
/// request.
/// </summary>
public class CRMClientVisitNotList : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected HtmlForm form1;
    protected TextBox tbDay;
    protected HtmlImage imgFresh;
    protected HtmlGenericControl mygrid_log;
    protected HtmlInputHidden hid_setting;
    protected HtmlInputHidden hid_header;
    protected HtmlGenericControl dvSaveState;
    protected HtmlInputHidden hdRangeV;
    protected HtmlInputHidden hdRangeO;
    protected HtmlInputHidden hdRange;
    protected HtmlInputHidden hd_clientgid;
    protected HtmlInputHidden hd_exceltitle;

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
    RangeDA RangeDA = new RangeDA();
    private string strColumnVal;
    /// <summary>
    /// Key under which SaveColumnSetting looks up this user's grid layout row.
    /// </summary>
    private string strType = "46"; //保存设置用到
    /// <summary>
    /// These three are filled from the session when present and stay null otherwise.
    /// </summary>
    public string strCompanyID;  
    public string strShowName;
    public string strDeptName;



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
            // Range lookups and settings saves all pass this trimmed ID, so it must be set first.
            this.strUserID = Session["USERID"].ToString().Trim(); 
        }
        else
        {
            // Without a session user the request goes to the error page, and the return stops
            // Page_Load from running with a null strUserID.
            this.Server.Transfer("~/Error/FriendError.aspx");
            return;
        }


        // Each of these session values is optional; a missing one leaves its field null instead of
        // redirecting.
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


        // The range codes are not applied to any control here. They go into hidden fields so they
        // post with the form, and hdRange is reset to empty on every load.
        this.hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientVisitList");
        this.hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modCRMClientVisitList");
        this.hdRange.Value = "";

        this.hdRange.Value = "";
        if (this.hdRangeO.Value.Trim().Equals("4"))
        {
        }

        //保存页面参数
        if (Request.QueryString["id"] != null && Request.QueryString["id"].ToString() != "")
        {
            // The client id is kept in ViewState and copied to hd_clientgid. Without an id the
            // field is emptied, so an id from an earlier request never carries over.
            this.ViewState["GID"] = Request.QueryString["id"].ToString();
            hd_clientgid.Value = this.ViewState["GID"].ToString().Trim();
        }
        else
        {
            hd_clientgid.Value = "";
        }

        //如果是首次加载则进行以下操作
        if (!IsPostBack)
        {
        }

        //保存用户数据
        //列表表头数据
        if (hid_setting.Value.Trim() != "")
        {
            // Column settings arrive as JSON in this hidden field. Clearing it after saving keeps
            // the same JSON from being saved again on the next postback.
            strColumnVal = hid_setting.Value.Trim();
            SaveColumnSetting(strColumnVal);
            hid_setting.Value = "";
        }

        //管理grid表头大小、位置数据
        if (hid_header.Value.Trim() != "")
        {
            // Header size and position changes use the same save path. If both fields are filled,
            // hid_setting is saved first and this one is merged on top.
            strColumnVal = hid_header.Value.Trim();
            SaveColumnSetting(strColumnVal);
            hid_header.Value = "";
        }
    }



    #region 表头设置

    /// <summary>
    /// Reads the user's stored row first. A row with a GID is updated by merging the posted columns
    /// into its XML; otherwise a new row is built from the posted columns alone.
    /// </summary>
    private void SaveColumnSetting(string tempColumnVal)
    {
        // Parse errors leave this method, so malformed JSON fails the request before the settings
        // store is touched.
        JsonColumnGroupEntity jsonColGroupEntity = GetPostEntity(tempColumnVal);
        List<JsonColumnEntity> jsonColList = new List<JsonColumnEntity>();
        UserSettingDA userSettingDA = new UserSettingDA();
        // The row is looked up by user id and strType "46", and a GID on the result marks an
        // existing row to update.
        UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);


        if (userSettingEntity.GID != null)
        {
            //更新
            userSettingEntity.ModifiedUser = strUserID;
            GridEntity gridEntity = null;
            List<GridColumnEntity> lis = new List<GridColumnEntity>();
            // Parsing the stored XML keeps every field the post does not carry, such as GroupBy,
            // DefaultPrePageCount and CreateTime.
            gridEntity = GetSettingXml(userSettingEntity.Xml);
            gridEntity.PagePreCount = jsonColGroupEntity.ShowCount;
            foreach (JsonColumnEntity entity in jsonColGroupEntity.JsonColumnEntities)
            {
                foreach (GridColumnEntity g in gridEntity.Columns)
                {
                    // Columns are matched by display header (col3 against Description). Example:
                    // stored "货主" width 100, posted col3 "货主" with col4 2, col5 150 and col6 1,
                    // gives index 2, width 150 and visibility 1. Unmatched posted columns are
                    // dropped.
                    if (g.Description.Equals(entity.col3))
                    {
                        g.Description = entity.col3;
                        g.Width = entity.col5;
                        g.Index = entity.col4;
                        if (entity.col6 != -1)
                        {
                            g.VisibleState = entity.col6;
                        }
                        // Only the first stored column with that header is updated.
                        break;
                    }
                }
            }

            // The XML is regenerated from the merged entity and written back over the stored text.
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
                userSettingEntity.Name = "WmsListGridSetting";
                userSettingEntity.Description = "入库Grid设置";
                userSettingEntity.UserID = strUserID;
                userSettingEntity.Type = 1;

                // The URL, query included, is split at its last '/'. For
                // .../CRM/CRMClientVisitNotList.aspx?id=7, Url ends in /CRM and Page is
                // CRMClientVisitNotList.aspx?id=7.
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
                // New rows get a default page size of 15 and no grouping, and the user's page size
                // comes from ShowCount.
                gridEntity.DefaultPrePageCount = 15;
                gridEntity.PagePreCount = jsonColGroupEntity.ShowCount;
                List<GridColumnEntity> lis = new List<GridColumnEntity>();
                foreach (JsonColumnEntity entity in jsonColGroupEntity.JsonColumnEntities)
                {
                    GridColumnEntity g = new GridColumnEntity();
                    // When col6 is not -1, the name comes from col2 and the posted visibility is
                    // kept. Otherwise the name is chosen from the header text and VisibleState
                    // starts at 0.
                    if (entity.col6 != -1)
                    {
                        g.Name = entity.col2;
                        g.VisibleState = entity.col6;
                    }
                    else
                    {

                        // Maps display headers such as "入库单号" to field names such as BSNO. A
                        // header not listed leaves Name unassigned.
                        switch (entity.col3.Trim())
                        {
                            case "入库单号":
                                g.Name = "BSNO";
                                break;
                            case "货主":
                                g.Name = "CLIENTNAME";
                                break;
                            case "合同号":
                                g.Name = "CONTRACTNO";
                                break;
                            case "提单号":
                                g.Name = "BLNO";
                                break;
                            case "箱号":
                                g.Name = "CNTRNO";
                                break;
                            case "品名":
                                g.Name = "GOODSNAME";
                                break;
                            case "型号":
                                g.Name = "GOODSMODEL";
                                break;
                            case "件数":
                                g.Name = "GOODSPACK";
                                break;
                            case "重量":
                                g.Name = "GOODSKGS";
                                break;
                            case "仓库名称":
                                g.Name = "STORAGENAME";
                                break;
                            case "入库数量":
                                g.Name = "GOODSRKSL";
                                break;
                            case "出库数量":
                                g.Name = "GOODSPFSL";
                                break;
                            case "入库日期":
                                g.Name = "DODATE";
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
                // Only the insert path reports its result in dvSaveState.
                dvSaveState.InnerHtml = result.ToString();
            }

        }


    }

    /// <summary>
    /// Deserializes the JSON with JsonHelper and casts it, so JSON yielding another type throws
    /// InvalidCastException. Errors are rethrown to the caller.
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
    /// Element order is fixed (gid, userid, create-time, columns, group-by, page) because
    /// GetSettingXml reads children by position.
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
        createtime.InnerText = gridEntity.CreateTime.ToString();
        root.AppendChild(createtime);
        XmlElement columns = xDom.CreateElement("columns");
        foreach (GridColumnEntity entity in gridEntity.Columns)
        {
            // Each column's children are name, description, index, width and visible, in that
            // order.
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
        // page-default and page-pre are read back as child 0 and child 1.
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
    /// Reads children by position: gid, userid, create-time, columns, group-by and page. The
    /// visible element is read back as well.
    /// </summary>
    private GridEntity GetSettingXml(string strXml)
    {
        XmlDocument xmlDoc = new XmlDocument();
        GridEntity gridEntity = new GridEntity();
        try
        {
            // LoadXml throws on malformed text. ChildNodes[0] is the root only because no XML
            // declaration is written before it.
            xmlDoc.LoadXml(strXml);
            gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
            gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
            gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
            IList<GridColumnEntity> lis = new List<GridColumnEntity>();
            // The column count is taken once, and columns are read in document order.
            for (int i = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count, j = 0; j < i; j++)
            {
                GridColumnEntity gridColumnEntity = new GridColumnEntity();
                gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                gridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                gridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                // Each read uses a fixed child index, so the order of these assignments does not
                // matter; int.Parse throws on non-numeric text.
                gridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());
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
