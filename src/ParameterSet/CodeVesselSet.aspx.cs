/*
 * Code-behind for a WebForms page that manages vessel records (code_vessel), their voyage rows
 * (code_voyno) and two user-adjustable grid layouts. Page_Load requires a USERID in session and,
 * on first load, copies the handle and VSID query values into hidden fields and session; on every
 * request it saves any column layout JSON posted in four hidden fields. Button handlers read
 * selected ids or condition text from hidden fields, run the work through T_ALL_DA, and report
 * problems by writing an alert script followed by history.back(). Grid layouts are stored as XML
 * in UserSettingEntity records keyed by user ID and type, 39 for the vessel grid and 40 for the
 * voyage grid; the XML writers and readers agree only by element position, so they must change
 * together.
 */
#region 引用命名空间
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Collections;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using JsonHelper;
#endregion

namespace CalbeRo.ParameterSet
{
    public partial class CodeVesselSet : System.Web.UI.Page
    {
        private TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        /// <summary>
        /// Every button handler on this page does its database work through this object; the grid
        /// layout code uses UserSettingDA instead.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// SqlName2 repeats these five members in the same order.
        /// </summary>
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }
        public enum SqlName2
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }
        /// <summary>
        /// Holds the JSON text from whichever layout hidden field Page_Load is currently handling;
        /// it is overwritten for each of the four fields in turn.
        /// </summary>
        private string strColumnVal;
        /// <summary>
        /// Filled from Session in Page_Load, which WebForms runs before any click handler, so
        /// handlers and layout saves can rely on it; it is the UserID key for layout records and
        /// the user passed to the update calls.
        /// </summary>
        public String strUserID = "";
        /// <summary>
        /// Setting type of the vessel grid layout, kept as text for the lookup and turned into an
        /// int with int.Parse when a new record is inserted; strType2 does the same for the voyage
        /// grid.
        /// </summary>
        string strType = "39";
        string strType2 = "40";

        /// <summary>
        /// Runs on every request: checks the session, captures query values on first load only,
        /// then saves any pending layout changes before click handlers run.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a USERID in session the request is transferred to the error page, and
            // nothing below runs.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                this.hid_userid.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // Query values are read only on the first load; on postbacks the hidden fields carry
            // handle and VSID back through the form, so the query string is no longer needed.
            if (!IsPostBack)
            {
                // A missing handle resets both the hidden field and Session to empty text, so a
                // value left in Session from an earlier visit is not reused.
                if (Request.QueryString["handle"] != null)
                {
                    hid_handle.Value = Request.QueryString["handle"].ToString().Trim();
                    Session["handle"] = this.hid_handle.Value;
                }
                else
                {
                    Session["handle"] = "";
                    hid_handle.Value = "";
                }
                // VSID follows the same rule as handle; btAdd and btISSUETYPE read it later from
                // hid_VSID.
                if (Request.QueryString["VSID"] != null)
                {
                    this.hid_VSID.Value = Request.QueryString["VSID"].ToString().Trim();
                    Session["VSID"] = this.hid_VSID.Value;
                }
                else
                {
                    Session["VSID"] = "";
                    this.hid_VSID.Value = "";
                }
            }
            // The client fills these four fields with layout JSON. Each non-empty one is saved and
            // then cleared, so the same JSON is not saved again on the next postback. The first
            // two go to the vessel grid (type 39) and the last two to the voyage grid (type 40).
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = this.hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = this.hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
            if (hid_setting2.Value.Trim() != "")
            {
                strColumnVal = this.hid_setting2.Value.Trim();
                SaveColumnSetting2(strColumnVal);
                hid_setting2.Value = "";
            }
            if (hid_header2.Value.Trim() != "")
            {
                strColumnVal = this.hid_header2.Value.Trim();
                SaveColumnSetting2(strColumnVal);
                hid_header2.Value = "";
            }
        }
        #region 右边按钮
        /// <summary>
        /// Splits the comma list in hid_VSID and calls GetOpBlissueInsert once per item. The first
        /// call that returns "1" or "2" stops the loop with an error alert. Items handled before it
        /// have already been processed. Any other non-empty return is collected and reported as
        /// already generated. If every call returns empty text, no alert is written and the page
        /// simply re-renders.
        /// </summary>
        protected void btAdd_Click(object sender, EventArgs e)
        {
            string strMessage = "";
            // The whole untrimmed list is passed as the second argument on every call, and the
            // single item as the third.
            string strA = this.hid_VSID.Value.Trim();
            // RemoveEmptyEntries drops blank pieces, so "a,,b," gives two items, while an empty
            // value or one made only of commas gives none and reaches the select-first alert.
            string[] strResA = hid_VSID.Value.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            if (strResA.Length > 0)
            {
                for (int i = 0, strLen = strResA.Length; i < strLen; i++)
                {
                    string strValue = T_ALL_DA.GetOpBlissueInsert(this.hid_userid.Value, strA, strResA[i].Trim());
                    // "1" and "2" are the two error returns; each alert names the code_voyno
                    // insert step that failed.
                    if (strValue == "1")
                    {
                        Response.Write("<script>alert('船名航次管理表code_voyno插入(删除回复)操作出错！');history.back();</script>");
                        return;
                    }
                    else if (strValue == "2")
                    {
                        Response.Write("<script>alert('船名航次管理表code_voyno插入操作出错！');history.back();</script>");
                        return;
                    }
                    else
                    {
                        // Example: returns of "A1", "", "B2" build strMessage "A1,B2,", and the
                        // trailing comma is cut below to give "A1,B2".
                        if (strValue != "" && strValue != "1" && strValue != "2")
                        {
                            strMessage = strMessage + strValue + ",";
                        }
                    }
                }
                if (strMessage != "")
                {
                    // Removes the final comma added by the loop before the text goes into the
                    // alert.
                    strMessage = strMessage.Substring(0, strMessage.Length - 1).Trim();
                    Response.Write("<script>alert('数据成功生成，其中提单“" + strMessage + "”已经生成，因此不再重复生成！');history.back();</script>");
                }
            }
            else
            {
                Response.Write("<script>alert('请先选中要生成的数据！');history.back();</script>");
            }
        }
        /// <summary>
        /// Deletes one vessel, identified by hid_id, but only when no code_voyno row still refers
        /// to its VSID. Single quotes are doubled so the id stays inside the SQL string literal.
        /// </summary>
        protected void btDel_Click(object sender, EventArgs e)
        {
            if (hid_id.Value.Trim() != "")
            {
                // The count comes back as text and is compared with "0", so any non-zero count
                // blocks the delete and asks the user to remove the voyage rows first.
                string strCount = T_ALL_DA.GetStrSQL("snum", @"select count(*) as snum from code_voyno where VSID='" + hid_id.Value.Trim().Replace("'", "''") + "'");
                if (strCount.Trim() != "0")
                {
                    Response.Write("<script>alert('请先删除相关的航线信息！');history.back();</script>");
                    return;
                }
                else
                {
                    // Reached only when the count is "0"; a false result from the delete shows the
                    // failure alert.
                    bool strResult = T_ALL_DA.GetExecuteSqlCommand(@"delete from code_vessel where VSID='" + hid_id.Value.Trim().Replace("'", "''") + "'");
                    if (!strResult)
                    {
                        Response.Write("<script>alert('操作失败！');history.back();</script>");
                        return;
                    }
                }
            }
            else
            {
                // An empty hid_id means nothing was selected, so no SQL runs.
                Response.Write("<script>alert('请先选中要删除的数据！');history.back();</script>");
            }
        }
        #endregion

        #region 左边按钮
        /// <summary>
        /// Deletes every voyage row whose VOID is in the comma list in hid_id2, using one DELETE
        /// with an OR chain. An empty hid_id2 does nothing and shows no message; the select-first
        /// alert appears only when the value holds nothing but commas.
        /// </summary>
        protected void btDel2_Click(object sender, EventArgs e)
        {
            if (hid_id2.Value.Trim() != "")
            {
                string strWhere = "";
                string[] strResA = hid_id2.Value.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                if (strResA.Length > 0)
                {
                    for (int i = 0, strLen = strResA.Length; i < strLen; i++)
                    {
                        // Each id, with quotes doubled, adds " VOID='id' or". For "7,9" this
                        // builds " VOID='7' or VOID='9' or".
                        strWhere = strWhere + " VOID='" + strResA[i].Trim().Replace("'", "''") + "' or";
                    }
                    if (strWhere != "")
                    {
                        // Trim removes the leading space first, so cutting at the untrimmed length
                        // minus 3 drops only the final "or". For the example this leaves "VOID='7'
                        // or VOID='9' ", and the trailing space is trimmed when the SQL is built.
                        strWhere = strWhere.Trim().Substring(0, strWhere.Length - 3);
                        bool strResult = T_ALL_DA.GetExecuteSqlCommand(@"delete from code_voyno where " + strWhere.Trim());
                        if (!strResult)
                        {
                            Response.Write("<script>alert('操作失败！');history.back();</script>");
                            return;
                        }
                    }
                }
                else
                {
                    Response.Write("<script>alert('请先选中要删除的数据！');history.back();</script>");
                }
            }
        }
        #endregion
        #region 右边按钮
        /// <summary>
        /// Passes the checked selection and the current user to GetOpBlissueUpdate. Any non-empty
        /// text it returns is put into the alert as it is and the browser goes back. Empty text
        /// counts as success and shows nothing.
        /// </summary>
        protected void btBLORDERNO_Click(object sender, EventArgs e)
        {
            string strMessage = "";
            if (hid_strSel.Value.Trim() != "")
            {
                //选中的条件：and 之后的条件经 SqlCondition 检查，整体作为一项
                string strSel = SqlCondition.CheckedAnd(hid_strSel.Value.Trim());
                // Same call, selection and message handling as btREMARK.
                strMessage = T_ALL_DA.GetOpBlissueUpdate(strSel, this.strUserID.Trim());
                if (strMessage != "")
                {
                    Response.Write("<script>alert('" + strMessage + "');history.back();</script>");
                    return;
                }
            }
        }
        /// <summary>
        /// A two-step update in a fixed order. GetOpBlissueUpdate runs first, limited to the
        /// current VSID and the status '申请提单'. GetOpSeaeUpdate follows only when the first step
        /// returns empty text. A non-empty return from either step is shown in an alert.
        /// </summary>
        protected void btISSUETYPE_Click(object sender, EventArgs e)
        {
            string strMessage = "";
            if (hid_strSel.Value.Trim() != "")
            {
                //选中的条件：and 之后的条件经 SqlCondition 检查，整体作为一项
                string strSel = SqlCondition.CheckedAnd(hid_strSel.Value.Trim());
                //注意，生成后，先更改提单，就不可以再次生成
                strMessage = T_ALL_DA.GetOpBlissueUpdate(strSel + " and VSID='" + this.hid_VSID.Value.Replace("'", "''") + "' and BLSTATUS='申请提单'", this.strUserID.Trim());
                // GetOpSeaeUpdate receives the selection alone, without the VSID and status
                // filters added to the first step.
                if (strMessage == "")
                {
                    strMessage = T_ALL_DA.GetOpSeaeUpdate(strSel, this.strUserID.Trim());
                    if (strMessage != "")
                    {
                        Response.Write("<script>alert('" + strMessage + "');history.back();</script>");
                        return;
                    }
                }
                else
                {
                    Response.Write("<script>alert('" + strMessage + "');history.back();</script>");
                }
            }
        }
        /// <summary>
        /// Identical in behaviour to btBLORDERNO: same update call, same arguments and same alert
        /// on a non-empty return.
        /// </summary>
        protected void btREMARK_Click(object sender, EventArgs e)
        {
            string strMessage = "";
            if (hid_strSel.Value.Trim() != "")
            {
                //选中的条件：and 之后的条件经 SqlCondition 检查，整体作为一项
                string strSel = SqlCondition.CheckedAnd(hid_strSel.Value.Trim());
                strMessage = T_ALL_DA.GetOpBlissueUpdate(strSel, this.strUserID.Trim());
                if (strMessage != "")
                {
                    Response.Write("<script>alert('" + strMessage + "');history.back();</script>");
                    return;
                }
            }
        }
        #endregion

        #region 列表画面设置栏位
        /// <summary>
        /// Saves the vessel grid layout (type 39). If the user already has a record (GID not null),
        /// the stored XML is parsed, and each posted column updates the stored column whose
        /// Description equals col3. Posted columns with no match are ignored, and stored columns
        /// never matched keep their values. The record is then rewritten. With no record, a new
        /// layout is built from the posted columns and inserted, but only when parsing gave a
        /// non-null result.
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            var jsonMessage = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> varPaperJsonEntityList = new List<JsonColumnEntity>();
            UserSettingDA tempUserSettingDA = new UserSettingDA();
            UserSettingEntity tempUserSettingEntity = tempUserSettingDA.GetUserSettingByUserIDType(strUserID,strType);
            // A record with a null GID is treated as "no saved layout yet" and leads to the insert
            // branch.
            if (tempUserSettingEntity.GID != null)
            {
                tempUserSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                gridEntity = GetSettingXml(tempUserSettingEntity.Xml);
                // Only the page size in use changes here; DefaultPrePageCount keeps its stored
                // value.
                gridEntity.PagePreCount = jsonMessage.ShowCount;
                foreach (var json in jsonMessage.JsonColumnEntities)
                {
                    foreach (var column in gridEntity.Columns)
                    {
                        if (column.Description.Equals(json.col3))
                        {
                            column.Description = json.col3;
                            column.Width = json.col5;
                            column.Index = json.col4;
                            // A col6 of -1 leaves the stored visibility as it was; any other value
                            // replaces it.
                            if (json.col6 != -1)
                            {
                                column.VisibleState = json.col6;
                            }
                            // Only the first stored column with a matching description is updated.
                            break;
                        }
                    }
                }
                // Rebuilt through SaveUserSetting so the stored XML keeps the element order that
                // GetSettingXml reads by position.
                tempUserSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int strCount = tempUserSettingDA.UpdateUserSetting(tempUserSettingEntity);
            }
            else
            {
                if (jsonMessage != null)
                {
                    //添加
                    tempUserSettingEntity = new UserSettingEntity();
                    // The same new GUID goes into both the record and the grid XML, so the gid
                    // element matches the record it belongs to.
                    tempUserSettingEntity.GID = Guid.NewGuid().ToString();
                    tempUserSettingEntity.Name = "CodeVesselSetGridSetting";
                    tempUserSettingEntity.Description = "船名管理Grid设置";
                    tempUserSettingEntity.UserID = strUserID;
                    tempUserSettingEntity.Type = int.Parse(strType);
                    // The URL is split at its last slash. For
                    // ".../ParameterSet/CodeVesselSet.aspx" the text before the slash becomes Url
                    // and "CodeVesselSet.aspx" becomes Page; a query string with no slash stays
                    // part of Page.
                    string strUrl = Request.Url.ToString();
                    string tempUrl = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    // The length argument, the total length minus the slash index minus 1, is
                    // exactly the number of characters after the slash.
                    string tempPage = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);
                    tempUserSettingEntity.Url = tempUrl;
                    tempUserSettingEntity.Page = tempPage;
                    tempUserSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = tempUserSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // A new layout starts with a default page size of 15, while the size in use
                    // comes from the posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonMessage.ShowCount;
                    IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                    foreach (var json in jsonMessage.JsonColumnEntities)
                    {
                        GridColumnEntity column = new GridColumnEntity();
                        // With col6 other than -1, the column name comes from col2 and visibility
                        // from col6. With -1, the name is chosen from the header text in col3 and
                        // visibility is set to 0. A header not in the switch leaves Name at
                        // GridColumnEntity's default.
                        if (json.col6 != -1)
                        {
                            column.Name = json.col2;
                            column.VisibleState = json.col6;
                        }
                        else
                        {
                            switch (json.col3.Trim())
                            {
                                case "船名"://船名
                                    column.Name = "VESSEL";
                                    break;
                                case "中文名称"://中文名称
                                    column.Name = "CNAME";
                                    break;
                                case "船公司"://船公司 
                                    column.Name = "CARRIER";
                                    break;
                                case "EDICODE"://EDI船舶呼号 
                                    column.Name = "EDI船舶呼号";
                                    break;
                            }
                            column.VisibleState = 0;
                        }
                        // Description, index and width are taken from col3, col4 and col5 in both
                        // cases; later updates match on Description, so col3 is the key for this
                        // column.
                        column.Description = json.col3;
                        column.Index = json.col4;
                        column.Width = json.col5;
                        columns.Add(column);
                    }
                    gridEntity.Columns = columns;
                    tempUserSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    //执行SQL语句
                    int strCount = tempUserSettingDA.InsertUserSetting(tempUserSettingEntity);
                    // The insert count is written into dvSaveState for the page to show. The
                    // update branch writes nothing there.
                    this.dvSaveState.InnerHtml = strCount.ToString();
                }
            }
        }
        /// <summary>
        /// Deserialises the posted layout JSON with JSON.Instance. A parse error reaches
        /// SaveColumnSetting, so nothing is saved for that field.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity JsonMassage = new JsonColumnGroupEntity();
            try
            {
                JsonMassage = JSON.Instance.ToObject<JsonColumnGroupEntity>(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return JsonMassage;
        }
        /// <summary>
        /// Writes the layout XML in a fixed order. The user-settings root holds gid, userid,
        /// create-time, columns, group-by and page (page-default, page-pre). Each column holds
        /// name, description, index, width and visible. GetSettingXml reads these back by position,
        /// so adding, removing or reordering an element here breaks reading of saved layouts.
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument xml = new XmlDocument();
            XmlElement root = xml.CreateElement("user-settings");
            XmlElement gid = xml.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);
            XmlElement userid = xml.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);
            XmlElement createtime = xml.CreateElement("create-time");
            // Written with the current culture's date format; GetSettingXml reads it with
            // DateTime.Parse in the same culture, so both must run under one culture for the round
            // trip to work.
            createtime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createtime);
            XmlElement columns = xml.CreateElement("columns");
            foreach (var item in gridEntity.Columns)
            {
                XmlElement column = xml.CreateElement("column");
                XmlElement name = xml.CreateElement("name");
                name.InnerText = item.Name;
                column.AppendChild(name);
                XmlElement description = xml.CreateElement("description");
                description.InnerText = item.Description;
                column.AppendChild(description);
                XmlElement index = xml.CreateElement("index");
                index.InnerText = item.Index.ToString();
                column.AppendChild(index);
                XmlElement width = xml.CreateElement("width");
                width.InnerText = item.Width.ToString();
                column.AppendChild(width);
                XmlElement visible = xml.CreateElement("visible");
                // Visibility is stored as the integer state, 0 for columns created through the
                // header mapping.
                visible.InnerText = item.VisibleState.ToString();
                column.AppendChild(visible);
                columns.AppendChild(column);
            }
            root.AppendChild(columns);
            XmlElement groupby = xml.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupby);
            XmlElement pagesize = xml.CreateElement("page");
            XmlElement defaultpage = xml.CreateElement("page-default");
            defaultpage.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pagesize.AppendChild(defaultpage);
            XmlElement prepage = xml.CreateElement("page-pre");
            prepage.InnerText = gridEntity.PagePreCount.ToString();
            pagesize.AppendChild(prepage);
            root.AppendChild(pagesize);
            // No XML declaration is added, so the root becomes ChildNodes[0], the node
            // GetSettingXml starts from.
            xml.AppendChild(root);
            return xml;
        }
        /// <summary>
        /// Reads the layout XML written by SaveUserSetting purely by child position. Indexes 0 to 5
        /// of the root are gid, userid, create-time, columns, group-by and page. Any missing
        /// element, extra leading node or non-numeric value throws, and the exception reaches
        /// SaveColumnSetting, so the stored record is not updated.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xml = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xml.LoadXml(strXml);
                // ChildNodes[0] is taken as the root element, which holds only while nothing
                // precedes it in the stored text.
                gridEntity.GID = xml.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xml.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xml.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                int tempCount = xml.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < tempCount; i++)
                {
                    GridColumnEntity column = new GridColumnEntity();
                    // Children 0 to 4 of each column are name, description, index, width and
                    // visible; the last three must be integers for int.Parse.
                    column.Name = xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    column.Description = xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    column.Index = int.Parse(xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    column.Width = int.Parse(xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    column.VisibleState = int.Parse(xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columns.Add(column);
                }
                gridEntity.Columns = columns;
                gridEntity.GroupBy = xml.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // Child 5 is the page element: its first child is the default page size and its
                // second the size in use.
                gridEntity.DefaultPrePageCount = int.Parse(xml.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xml.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
        #endregion
        #region 列表画面设置栏位
        /// <summary>
        /// Saves the voyage grid layout (type 40) with the same update-or-insert flow as
        /// SaveColumnSetting. It uses its own record name and description, its own header-to-field
        /// map, and GetSettingXml2/SaveUserSetting2 for the XML.
        /// </summary>
        private void SaveColumnSetting2(string tempColumnVal)
        {
            var jsonMessage = GetPostEntity2(tempColumnVal);
            List<JsonColumnEntity> varPaperJsonEntityList = new List<JsonColumnEntity>();
            UserSettingDA tempUserSettingDA = new UserSettingDA();
            // Looks up strType2, so the two grids keep separate records for the same user.
            UserSettingEntity tempUserSettingEntity = tempUserSettingDA.GetUserSettingByUserIDType(strUserID, strType2);
            if (tempUserSettingEntity.GID != null)
            {
                tempUserSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                gridEntity = GetSettingXml2(tempUserSettingEntity.Xml);
                gridEntity.PagePreCount = jsonMessage.ShowCount;
                foreach (var json in jsonMessage.JsonColumnEntities)
                {
                    foreach (var column in gridEntity.Columns)
                    {
                        if (column.Description.Equals(json.col3))
                        {
                            column.Description = json.col3;
                            column.Width = json.col5;
                            column.Index = json.col4;
                            // As in the vessel grid, -1 keeps the stored visibility.
                            if (json.col6 != -1)
                            {
                                column.VisibleState = json.col6;
                            }
                            break;
                        }
                    }
                }
                // Must stay in step with GetSettingXml2, which reads this XML back by position.
                tempUserSettingEntity.Xml = SaveUserSetting2(gridEntity).OuterXml;
                int strCount = tempUserSettingDA.UpdateUserSetting(tempUserSettingEntity);
            }
            else
            {
                if (jsonMessage != null)
                {
                    //添加
                    tempUserSettingEntity = new UserSettingEntity();
                    tempUserSettingEntity.GID = Guid.NewGuid().ToString();
                    // A name distinct from the vessel grid's record name, paired with type 40.
                    tempUserSettingEntity.Name = "CodeVesselSetGridSetting_2";
                    tempUserSettingEntity.Description = "航次管理_2Grid设置";
                    tempUserSettingEntity.UserID = strUserID;
                    tempUserSettingEntity.Type = int.Parse(strType2);
                    string strUrl = Request.Url.ToString();
                    string tempUrl = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    string tempPage = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);
                    tempUserSettingEntity.Url = tempUrl;
                    tempUserSettingEntity.Page = tempPage;
                    tempUserSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = tempUserSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonMessage.ShowCount;
                    IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                    foreach (var json in jsonMessage.JsonColumnEntities)
                    {
                        GridColumnEntity column = new GridColumnEntity();
                        if (json.col6 != -1)
                        {
                            column.Name = json.col2;
                            column.VisibleState = json.col6;
                        }
                        else
                        {
                            // Maps voyage grid headers to field names. The header "船名" maps to
                            // VSID here, whereas in the vessel grid it maps to VESSEL. A header
                            // not listed leaves Name unset.
                            switch (json.col3.Trim())
                            {
                                case "船名"://船名
                                    column.Name = "VSID";
                                    break;
                                case "航次"://航次
                                    column.Name = "VOYNO";
                                    break;
                                case "装货港"://装货港
                                    column.Name = "PORTLOAD";
                                    break;
                                case "中转港"://中转港
                                    column.Name = "ENTREPORT";
                                    break;
                                case "卸货港"://卸货港 
                                    column.Name = "PORTDISCHARGE";
                                    break;
                                case "开船日期"://开船日期
                                    column.Name = "ETD";
                                    break;
                                case "截港日期"://截港日期
                                    column.Name = "CLOSINGDATE";
                                    break;
                                case "预抵日期"://预抵日期
                                    column.Name = "ETA";
                                    break;
                                case "默认场站（码头）"://默认场站（码头）
                                    column.Name = "YARDID";
                                    break;
                            }
                            // Columns named through this map start with visibility 0.
                            column.VisibleState = 0;
                        }
                        column.Description = json.col3;
                        column.Index = json.col4;
                        column.Width = json.col5;
                        columns.Add(column);
                    }
                    gridEntity.Columns = columns;
                    tempUserSettingEntity.Xml = SaveUserSetting2(gridEntity).OuterXml;
                    //执行SQL语句
                    int strCount = tempUserSettingDA.InsertUserSetting(tempUserSettingEntity);
                    // As in the vessel grid, only the insert count is written to dvSaveState.
                    this.dvSaveState.InnerHtml = strCount.ToString();
                }
            }
        }
        /// <summary>
        /// Same deserialisation as GetPostEntity; a failure likewise stops SaveColumnSetting2
        /// before anything is stored.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity2(string tempValue)
        {
            JsonColumnGroupEntity JsonMassage = new JsonColumnGroupEntity();
            try
            {
                JsonMassage = JSON.Instance.ToObject<JsonColumnGroupEntity>(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return JsonMassage;
        }
        /// <summary>
        /// Produces the same element layout as SaveUserSetting; any change must be matched in
        /// GetSettingXml2.
        /// </summary>
        private XmlDocument SaveUserSetting2(GridEntity gridEntity)
        {
            XmlDocument xml = new XmlDocument();
            XmlElement root = xml.CreateElement("user-settings");
            XmlElement gid = xml.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);
            XmlElement userid = xml.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);
            XmlElement createtime = xml.CreateElement("create-time");
            createtime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createtime);
            XmlElement columns = xml.CreateElement("columns");
            foreach (var item in gridEntity.Columns)
            {
                XmlElement column = xml.CreateElement("column");
                XmlElement name = xml.CreateElement("name");
                name.InnerText = item.Name;
                column.AppendChild(name);
                XmlElement description = xml.CreateElement("description");
                description.InnerText = item.Description;
                column.AppendChild(description);
                XmlElement index = xml.CreateElement("index");
                index.InnerText = item.Index.ToString();
                column.AppendChild(index);
                XmlElement width = xml.CreateElement("width");
                width.InnerText = item.Width.ToString();
                column.AppendChild(width);
                XmlElement visible = xml.CreateElement("visible");
                visible.InnerText = item.VisibleState.ToString();
                column.AppendChild(visible);
                columns.AppendChild(column);
            }
            root.AppendChild(columns);
            XmlElement groupby = xml.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupby);
            XmlElement pagesize = xml.CreateElement("page");
            XmlElement defaultpage = xml.CreateElement("page-default");
            defaultpage.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pagesize.AppendChild(defaultpage);
            XmlElement prepage = xml.CreateElement("page-pre");
            prepage.InnerText = gridEntity.PagePreCount.ToString();
            pagesize.AppendChild(prepage);
            root.AppendChild(pagesize);
            // Appending the root to an empty document with no declaration makes it ChildNodes[0],
            // the node GetSettingXml2 starts from.
            xml.AppendChild(root);
            return xml;
        }
        /// <summary>
        /// Same positional read as GetSettingXml. It expects exactly the structure from
        /// SaveUserSetting2, and a failure reaches SaveColumnSetting2, so the stored layout is not
        /// updated.
        /// </summary>
        private GridEntity GetSettingXml2(string strXml)
        {
            XmlDocument xml = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xml.LoadXml(strXml);
                gridEntity.GID = xml.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xml.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xml.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                int tempCount = xml.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < tempCount; i++)
                {
                    GridColumnEntity column = new GridColumnEntity();
                    // Per column, children 0 to 4 are name, description, index, width and visible,
                    // in the order SaveUserSetting2 writes them.
                    column.Name = xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    column.Description = xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    column.Index = int.Parse(xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    column.Width = int.Parse(xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    column.VisibleState = int.Parse(xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columns.Add(column);
                }
                gridEntity.Columns = columns;
                gridEntity.GroupBy = xml.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element holds the default size first and the size in use second; both
                // must parse as integers.
                gridEntity.DefaultPrePageCount = int.Parse(xml.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xml.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
        #endregion
    }
}
