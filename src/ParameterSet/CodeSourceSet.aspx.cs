/*
 * Backs a page that manages market source categories and their detail rows. It requires a
 * logged-in session user and carries the handle and source id from the query string into hidden
 * fields and the session. Button handlers insert, delete or update records through T_ALL_DA. On
 * every request Page_Load also checks four hidden fields that the client fills with JSON column
 * layouts; each non-empty one is saved as a per-user grid setting, the first pair under strType
 * and the second under strType2. Each layout goes through its own chain of deserialize, merge or
 * create, and XML-serialize methods, and the stored XML is read back by element position, so each
 * writer and its reader must keep the same element order.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;

using JsonHelper;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

using Newtonsoft.Json;


namespace CalbeRo.ParameterSet
{
    public partial class CodeSourceSet : System.Web.UI.Page
    {
        private TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        /// <summary>
        /// Shared data-access object that every button handler uses for counts, inserts, deletes
        /// and updates; the conditions it receives are built as strings in this class.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Filled from the session in Page_Load, which runs before any click handler, so the
        /// handlers and the column-setting methods read this field rather than the session.
        /// </summary>
        public string strUserID = ""; //当前用户
        /// <summary>
        /// Setting-type key for the first grid's layout: it is passed as a string to the lookup and
        /// parsed with int.Parse when a new setting row is created, so it must stay a numeric
        /// string.
        /// </summary>
        private string strType = "44";//市场来源大类
        /// <summary>
        /// Same role as strType for the second grid; the two keys must differ, or both grids would
        /// look up and overwrite one stored layout.
        /// </summary>
        private string strType2 = "45";//市场来源细类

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
        /// Runs before the button handlers on every request, so this session check guards them all:
        /// without USERID the request is transferred to the error page and nothing below runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hid_userid.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx"); return;
            }

            // Only the first GET copies handle and SOURCEID from the query string; on postbacks
            // the hidden fields keep their posted values. A missing parameter resets both the
            // field and the session entry to empty, so a value from an earlier visit is not
            // reused.
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    hid_handle.Value = Request.QueryString["handle"].ToString().Trim();
                    Session["handle"] = hid_handle.Value;
                }
                else
                {
                    Session["handle"] = "";
                    hid_handle.Value = "";
                }

                if (Request.QueryString["SOURCEID"] != null)
                {
                    hid_SOURCEID.Value = Request.QueryString["SOURCEID"].ToString().Trim();
                    Session["SOURCEID"] = hid_SOURCEID.Value;
                }
                else
                {
                    Session["SOURCEID"] = "";
                    hid_SOURCEID.Value = "";
                }
            }

            // The client writes a JSON column layout into one of these hidden fields before
            // posting back. Each non-empty field is saved and then cleared, so the same layout is
            // not saved again on the next postback. hid_setting and hid_header both feed the first
            // grid's setting.
            if (hid_setting.Value.Trim() != "")
            {
                // strColumnVal only carries the value into the save call; it holds nothing between
                // requests.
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

            // The second pair feeds SaveColumnSetting2, which stores under strType2 instead of
            // strType.
            if (hid_setting2.Value.Trim() != "")
            {
                strColumnVal = hid_setting2.Value.Trim();
                SaveColumnSetting2(strColumnVal);
                hid_setting2.Value = "";
            }
            if (hid_header2.Value.Trim() != "")
            {
                strColumnVal = hid_header2.Value.Trim();
                SaveColumnSetting2(strColumnVal);
                hid_header2.Value = "";
            }
        }

        /// <summary>
        /// Treats hid_SOURCEID as a comma-separated list and calls GetOpBlissueInsert once per
        /// entry, passing both the whole trimmed field and the single entry.
        /// </summary>
        protected void btAdd_Click(object sender, EventArgs e)
        {
            string strValue = "";
            string strSOURCEID = hid_SOURCEID.Value.Trim();

            string[] myArraySOURCEDETAIL = hid_SOURCEID.Value.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            // RemoveEmptyEntries drops blanks, so an empty field or one holding only commas gives
            // length zero and the "select data first" alert.
            if (myArraySOURCEDETAIL.Length > 0)
            { 
                for (int i = 0; i < myArraySOURCEDETAIL.Length; i++)
                {
                    string SMsg = "";
                    SMsg = T_ALL_DA.GetOpBlissueInsert(hid_userid.Value, strSOURCEID, myArraySOURCEDETAIL[i].Trim());
                    // Return code "1" or "2" stops the loop at once with an error alert and
                    // history.back(), so later entries are not attempted.
                    if (SMsg == "1")
                    {
                        Response.Write("<script>alert('市场来源大类市场来源细类管理表code_source_detail插入(删除回复)操作出错！');history.back();</script>");
                        return;
                    }
                    else if (SMsg == "2")
                    {
                        Response.Write("<script>alert('市场来源大类市场来源细类管理表code_source_detail插入操作出错！');history.back();</script>");
                        return;
                    }
                    else
                    {
                        // Any other non-empty return is collected with a trailing comma; the alert
                        // below reports these entries as already generated.
                        if (SMsg != "" && SMsg != "1" && SMsg != "2")
                        {
                            strValue = strValue + SMsg + ",";
                        }
                    }
                }

                // Example: returns "A", "" and "B" build "A,B,", and Substring drops the last
                // comma to give "A,B". When every entry returns empty, nothing is written to the
                // response.
                if (strValue != "")
                {
                    strValue = strValue.Substring(0, strValue.Length - 1).Trim();
                    Response.Write("<script>alert('数据成功生成，其中提单“" + strValue + "”已经生成，因此不再重复生成！');history.back();</script>");
                }
                else
                {
                }
            }
            else
            {
                Response.Write("<script>alert('请先选中要生成的数据！');history.back();</script>");
            }
        }

        /// <summary>
        /// Deletes one code_source row by hid_id, but only when the count query finds no
        /// code_source_detail rows with that SOURCEID; otherwise the user is told to delete the
        /// related rows first.
        /// </summary>
        protected void btDel_Click(object sender, EventArgs e)
        {
            if (hid_id.Value.Trim() != "")
            {
                // Single quotes are doubled before the id goes into the literal. The count comes
                // back as a string and is compared with "0" after trimming.
                string strSetDel = T_ALL_DA.GetStrSQL("snum", "select count(*) as snum from code_source_detail where SOURCEID='" + hid_id.Value.Trim().Replace("'", "''") + "'");
                if (strSetDel.Trim() != "0")
                {
                    Response.Write("<script>alert('请先删除相关的航线信息！');history.back();</script>");
                }
                else
                {
                    bool blnDel = T_ALL_DA.GetExecuteSqlCommand("delete from code_source where SOURCEID='" + hid_id.Value.Trim().Replace("'", "''") + "'");
                    // Success writes nothing, so the page simply renders again.
                    if (blnDel == false)
                    {
                        Response.Write("<script>alert('操作失败！');history.back();</script>");
                    }
                }
            }
            else
            {
                Response.Write("<script>alert('请先选中要删除的数据！');history.back();</script>");
            }
        }

        /// <summary>
        /// Deletes, in one statement, every detail row whose id appears in the comma-separated
        /// hid_id2. An empty hid_id2 does nothing at all and shows no alert.
        /// </summary>
        protected void btDel2_Click(object sender, EventArgs e)
        {
            if (hid_id2.Value.Trim() != "")
            {
                string strSetDelWhere = "";
                string[] myArraySOURCEDETAIL = hid_id2.Value.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                if (myArraySOURCEDETAIL.Length > 0)
                {
                    for (int i = 0; i < myArraySOURCEDETAIL.Length; i++)
                    {
                        // Each id appends " SOURCEDETAILID='x' or", so the string starts with a
                        // space and ends with "or".
                        strSetDelWhere = strSetDelWhere + " SOURCEDETAILID='" + myArraySOURCEDETAIL[i].Trim().Replace("'", "''") + "' or";
                    }

                    if (strSetDelWhere != "")
                    {
                        // For "a,b" the text is " SOURCEDETAILID='a' or SOURCEDETAILID='b' or" of
                        // length L. Trim removes the leading space, leaving L-1 chars, and
                        // Substring(0, L-3) then drops only the final "or". This leaves a trailing
                        // space that the Trim in the next line removes. The cut lands correctly
                        // only because the length is taken from the untrimmed string, which has
                        // exactly one leading space.
                        strSetDelWhere = strSetDelWhere.Trim().Substring(0, strSetDelWhere.Length - 3);
                        bool blnDel = T_ALL_DA.GetExecuteSqlCommand("delete from code_source_detail where " + strSetDelWhere.Trim());
                        if (blnDel == false)
                        {
                            Response.Write("<script>alert('操作失败！');history.back();</script>");
                        }
                    }
                    else
                    {
                    }
                }
                else
                {
                    Response.Write("<script>alert('请先选中要删除的数据！');history.back();</script>");
                }
            }
        }

        /// <summary>
        /// Passes the checked selection to GetOpBlissueUpdate and shows any message it returns. An
        /// empty hid_strSel or an empty message produces no output.
        /// </summary>
        protected void btBLORDERNO_Click(object sender, EventArgs e)
        {
            string strMsg = "";

            if (hid_strSel.Value.Trim() != "")
            {
                //选中的条件：and 之后的条件经 SqlCondition 检查，整体作为一项
                string strSel = SqlCondition.CheckedAnd(hid_strSel.Value.Trim());
                strMsg = T_ALL_DA.GetOpBlissueUpdate(strSel, strUserID.Trim());

                if (strMsg != "")
                {
                    Response.Write("<script>alert('" + strMsg + "');history.back();</script>");
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// Runs two updates in order. The bill update is narrowed to the current SOURCEID and the
        /// status in the literal. Only when it returns an empty message does the booking update
        /// run, and that update gets the selection alone, not the narrowed condition.
        /// </summary>
        protected void btISSUETYPE_Click(object sender, EventArgs e)
        {
            string strMsg = "";

            if (hid_strSel.Value.Trim() != "")
            {
                //选中的条件：and 之后的条件经 SqlCondition 检查，整体作为一项
                string strSel = SqlCondition.CheckedAnd(hid_strSel.Value.Trim());
                // hid_SOURCEID has its quotes doubled here but is not trimmed, unlike the other
                // reads of that field.
                strMsg = T_ALL_DA.GetOpBlissueUpdate(strSel + " and SOURCEID='" + hid_SOURCEID.Value.Replace("'", "''") + "' and BLSTATUS='申请提单'", strUserID.Trim()); //------SOURCEID为后加，其目的是为了解决：例如当前页面显示市场来源大类是AMV，则不允许选中其它市场来源大类数据生成提单。
                if (strMsg == "")
                {
                    strMsg = T_ALL_DA.GetOpSeaeUpdate(strSel, strUserID.Trim());//没问题时，就进行航次订艙

                    if (strMsg != "")
                    {
                        Response.Write("<script>alert('" + strMsg + "');history.back();</script>");
                    }
                    else
                    {
                    }
                }
                else
                {
                    Response.Write("<script>alert('" + strMsg + "');history.back();</script>");
                }
            }
        }

        /// <summary>
        /// Same steps as btBLORDERNO_Click: one GetOpBlissueUpdate call with the checked selection,
        /// with an alert only when a message comes back.
        /// </summary>
        protected void btREMARK_Click(object sender, EventArgs e)
        {
            string strMsg = "";

            if (hid_strSel.Value.Trim() != "")
            {
                //选中的条件：and 之后的条件经 SqlCondition 检查，整体作为一项
                string strSel = SqlCondition.CheckedAnd(hid_strSel.Value.Trim());
                strMsg = T_ALL_DA.GetOpBlissueUpdate(strSel, strUserID.Trim());

                if (strMsg != "")
                {
                    Response.Write("<script>alert('" + strMsg + "');history.back();</script>");
                }
                else
                {
                }
            }
        }

        #region 保存列设置
        /// <summary>
        /// Merges a posted JSON layout into the first grid's stored setting, or creates that
        /// setting when none exists. The lookup is keyed by strUserID and strType, and a non-null
        /// GID marks an existing row.
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity tempEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> modEntity = new List<JsonColumnEntity>();

            UserSettingDA setDA = new UserSettingDA();

            UserSettingEntity setEntity = setDA.GetUserSettingByUserIDType(strUserID, strType);

            if (setEntity.GID != null)
            {
                setEntity.ModifiedUser = strUserID;

                GridEntity oldGridEntity = null;

                List<GridColumnEntity> modGridEntity = new List<GridColumnEntity>();
                oldGridEntity = GetSettingXml(setEntity.Xml);//获取旧实体

                // The posted page size replaces the stored one outright; columns are merged one by
                // one below.
                oldGridEntity.PagePreCount = tempEntity.ShowCount;
                //修改的值
                foreach (JsonColumnEntity v1 in tempEntity.JsonColumnEntities)
                {
                    // Columns match when the stored Description equals col3. On the first match,
                    // width comes from col5, index from col4, and visibility from col6 unless col6
                    // is -1, which keeps the stored state. Example: col3 matching, col4 3, col5
                    // 120, col6 -1 gives index 3, width 120, visibility unchanged. Posted columns
                    // with no match are ignored, and stored columns that were not posted keep
                    // their values.
                    foreach (GridColumnEntity v2 in oldGridEntity.Columns)
                    {
                        if (v2.Description.Equals(v1.col3))
                        {
                            v2.Description = v1.col3;
                            v2.Width = v1.col5;
                            v2.Index = v1.col4;
                            if (v1.col6 != -1)
                            {
                                v2.VisibleState = v1.col6;
                            }

                            break;
                        }
                    }
                }

                // The merged entity is serialized with SaveUserSetting, so the stored XML keeps
                // the element order that GetSettingXml reads by position.
                setEntity.Xml = SaveUserSetting(oldGridEntity).OuterXml;

                int a = setDA.UpdateUserSetting(setEntity);


            }
            else
            {
                // New setting: the generated GID is reused as the grid GID, so the row and its XML
                // share it. The default page count is 15, and the posted count becomes the current
                // one.
                if (tempEntity != null)
                {
                    setEntity = new UserSettingEntity();
                    setEntity.GID = Guid.NewGuid().ToString();
                    setEntity.Name = "CodeSourceSetGridSetting";
                    setEntity.Description = "市场来源大类管理Grid设置";
                    setEntity.UserID = strUserID;
                    setEntity.Type = int.Parse(strType);
                    string strUrl = Request.Url.ToString();
                    string strDirUrl = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    string strPage = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);
                    setEntity.Url = strDirUrl;
                    setEntity.Page = strPage;
                    setEntity.CreateUser = strUserID;

                    //插入GridSetting
                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = setEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = tempEntity.ShowCount;
                    List<GridColumnEntity> modGridEntity = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity v1 in tempEntity.JsonColumnEntities)
                    {
                        GridColumnEntity columnEntity = new GridColumnEntity();
                        //原值需要改成英文值
                        if (v1.col6 != -1)
                        {
                            columnEntity.Name = v1.col2;
                            columnEntity.VisibleState = v1.col6;
                        }
                        else
                        {
                            switch (v1.col3.Trim())
                            {

                                case "市场来源大类":
                                    columnEntity.Name = "SOURCENAME";
                                    break;
                                case "中文名称":
                                    columnEntity.Name = "CNAME";
                                    break;
                                case "船公司":
                                    columnEntity.Name = "CARRIER";
                                    break;
                                case "EDICODE":
                                    columnEntity.Name = "EDI船舶呼号";
                                    break;
                            }

                            columnEntity.VisibleState = 0;
                        }
                        columnEntity.Description = v1.col3;
                        columnEntity.Index = v1.col4;
                        columnEntity.Width = v1.col5;

                        modGridEntity.Add(columnEntity);
                    }

                    gridEntity.Columns = modGridEntity;

                    setEntity.Xml = SaveUserSetting(gridEntity).OuterXml;

                    int a = setDA.InsertUserSetting(setEntity);

                    // Only the insert path writes its returned count into dvSaveState.
                    this.dvSaveState.InnerHtml = a.ToString();
                }

            }

        }

        /// <summary>
        /// Deserializes the posted text with JSON.Instance.ToObject and casts the result, so the
        /// text must produce a JsonColumnGroupEntity or the cast throws. Any failure is rethrown to
        /// the caller, which is Page_Load.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity postEntity = new JsonColumnGroupEntity();

            try
            {
                postEntity = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw (ex);
            }

            return postEntity;
        }

        /// <summary>
        /// Builds the stored XML: a user-settings root with children in the fixed order gid,
        /// userid, create-time, columns, group-by, page. Each column holds name, description,
        /// index, width and visible. GetSettingXml reads these by position, not by name, so
        /// reordering or inserting an element here breaks reading.
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement rootElement = xmlDoc.CreateElement("user-settings");
            XmlElement infoElement = xmlDoc.CreateElement("gid");
            infoElement.InnerText = gridEntity.GID;
            rootElement.AppendChild(infoElement);

            XmlElement useridElement = xmlDoc.CreateElement("userid");
            useridElement.InnerText = gridEntity.UserID;
            rootElement.AppendChild(useridElement);

            XmlElement createtimeElement = xmlDoc.CreateElement("create-time");
            // CreateTime is written with the default ToString and read back with DateTime.Parse,
            // so the round trip depends on both using the same current culture.
            createtimeElement.InnerText = gridEntity.CreateTime.ToString();
            rootElement.AppendChild(createtimeElement);

            XmlElement columnsElement = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity gc in gridEntity.Columns)
            {
                XmlElement columnElement = xmlDoc.CreateElement("column");
                XmlElement columnNameElement = xmlDoc.CreateElement("name");
                columnNameElement.InnerText = gc.Name;
                columnElement.AppendChild(columnNameElement);
                XmlElement columnDescriptionElement = xmlDoc.CreateElement("description");
                columnDescriptionElement.InnerText = gc.Description;
                columnElement.AppendChild(columnDescriptionElement);
                XmlElement columnIndexElement = xmlDoc.CreateElement("index");
                columnIndexElement.InnerText = gc.Index.ToString();
                columnElement.AppendChild(columnIndexElement);
                XmlElement columnWidthElement = xmlDoc.CreateElement("width");
                columnWidthElement.InnerText = gc.Width.ToString();
                columnElement.AppendChild(columnWidthElement);
                XmlElement columnVisibleElement = xmlDoc.CreateElement("visible");
                columnVisibleElement.InnerText = gc.VisibleState.ToString();
                columnElement.AppendChild(columnVisibleElement);

                columnsElement.AppendChild(columnElement);
            }
            rootElement.AppendChild(columnsElement);

            XmlElement groupbyElement = xmlDoc.CreateElement("group-by");
            groupbyElement.InnerText = gridEntity.GroupBy;
            rootElement.AppendChild(groupbyElement);

            XmlElement pageElement = xmlDoc.CreateElement("page");
            XmlElement defaultElement = xmlDoc.CreateElement("page-default");
            defaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(defaultElement);
            XmlElement preElement = xmlDoc.CreateElement("page-pre");
            preElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(preElement);

            rootElement.AppendChild(pageElement);

            xmlDoc.AppendChild(rootElement);

            return xmlDoc;
        }

        /// <summary>
        /// Rebuilds a GridEntity from stored XML purely by child position under the root, in the
        /// order SaveUserSetting writes. Any missing element or unparsable number throws, and the
        /// exception is passed to the caller.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external resources that the document
            // references.
            xmlDoc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);

                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> gceList = new List<GridColumnEntity>();
                int ColumnCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < ColumnCount; i++)
                {
                    GridColumnEntity gcEntity = new GridColumnEntity();
                    gcEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gcEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gcEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gcEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // The visible element is optional here: a column with only four children keeps
                    // the VisibleState that a new GridColumnEntity starts with.
                    if (xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        gcEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }

                    gceList.Add(gcEntity);
                }

                gridEntity.Columns = gceList;

                // Position 4 is group-by, and position 5 is the page element, whose first child is
                // the default count and whose second is the current count.
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw (ex);
            }

            return gridEntity;
        }

        /// <summary>
        /// Scratch holder set in Page_Load just before each save call.
        /// </summary>
        private string strColumnVal;

        #endregion

        #region 保存列设置2
        /// <summary>
        /// Same merge-or-create flow as SaveColumnSetting, but keyed by strType2 and using the
        /// second set of helpers. It also uses its own setting name, description and
        /// display-text-to-field table for the second grid.
        /// </summary>
        private void SaveColumnSetting2(string tempColumnVal)
        {
            JsonColumnGroupEntity tempEntity = GetPostEntity2(tempColumnVal);
            List<JsonColumnEntity> modEntity = new List<JsonColumnEntity>();

            UserSettingDA setDA = new UserSettingDA();

            UserSettingEntity setEntity = setDA.GetUserSettingByUserIDType(strUserID, strType2);

            if (setEntity.GID != null)
            {
                setEntity.ModifiedUser = strUserID;

                GridEntity oldGridEntity = null;

                List<GridColumnEntity> modGridEntity = new List<GridColumnEntity>();
                oldGridEntity = GetSettingXml2(setEntity.Xml);//获取旧实体

                oldGridEntity.PagePreCount = tempEntity.ShowCount;
                //修改的值
                foreach (JsonColumnEntity v1 in tempEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity v2 in oldGridEntity.Columns)
                    {
                        if (v2.Description.Equals(v1.col3))
                        {
                            v2.Description = v1.col3;
                            v2.Width = v1.col5;
                            v2.Index = v1.col4;
                            if (v1.col6 != -1)
                            {
                                v2.VisibleState = v1.col6;
                            }

                            break;
                        }
                    }
                }

                // Serialized with SaveUserSetting2 so GetSettingXml2 can read it back; that reader
                // needs the visible element, which this writer always emits.
                setEntity.Xml = SaveUserSetting2(oldGridEntity).OuterXml;

                int a = setDA.UpdateUserSetting(setEntity);


            }
            else
            {
                if (tempEntity != null)
                {
                    setEntity = new UserSettingEntity();
                    setEntity.GID = Guid.NewGuid().ToString();
                    setEntity.Name = "CodeSourceSetGridSetting_2";
                    setEntity.Description = "市场来源细类管理_2Grid设置";
                    setEntity.UserID = strUserID;
                    setEntity.Type = int.Parse(strType2);
                    string strUrl = Request.Url.ToString();
                    string strDirUrl = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    string strPage = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);
                    setEntity.Url = strDirUrl;
                    setEntity.Page = strPage;
                    setEntity.CreateUser = strUserID;

                    //插入GridSetting
                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = setEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = tempEntity.ShowCount;
                    List<GridColumnEntity> modGridEntity = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity v1 in tempEntity.JsonColumnEntities)
                    {
                        GridColumnEntity columnEntity = new GridColumnEntity();
                        //原值需要改成英文值
                        if (v1.col6 != -1)
                        {
                            columnEntity.Name = v1.col2;
                            columnEntity.VisibleState = v1.col6;
                        }
                        else
                        {
                            // The second grid's display texts map to these field names. As in the
                            // first table, unmatched text leaves Name unset by this code.
                            switch (v1.col3.Trim())
                            {

                                case "市场来源大类":
                                    columnEntity.Name = "SOURCEID";
                                    break;
                                case "市场来源细类":
                                    columnEntity.Name = "SOURCEDETAIL";
                                    break;
                                case "装货港":
                                    columnEntity.Name = "PORTLOAD";
                                    break;
                                case "中转港":
                                    columnEntity.Name = "ENTREPORT";
                                    break;
                                case "卸货港":
                                    columnEntity.Name = "PORTDISCHARGE";
                                    break;
                                case "开船日期":
                                    columnEntity.Name = "ETD";
                                    break;
                                case "截港日期":
                                    columnEntity.Name = "CLOSINGDATE";
                                    break;
                                case "预抵日期":
                                    columnEntity.Name = "ETA";
                                    break;
                                case "默认场站（码头）":
                                    columnEntity.Name = "YARDID";
                                    break;
                            }

                            columnEntity.VisibleState = 0;
                        }
                        columnEntity.Description = v1.col3;
                        columnEntity.Index = v1.col4;
                        columnEntity.Width = v1.col5;

                        modGridEntity.Add(columnEntity);
                    }

                    gridEntity.Columns = modGridEntity;

                    setEntity.Xml = SaveUserSetting2(gridEntity).OuterXml;

                    int a = setDA.InsertUserSetting(setEntity);

                    this.dvSaveState.InnerHtml = a.ToString();
                }

            }

        }

        /// <summary>
        /// Same deserialize, cast and rethrow steps as GetPostEntity, used only by
        /// SaveColumnSetting2.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity2(string tempValue)
        {
            JsonColumnGroupEntity postEntity = new JsonColumnGroupEntity();

            try
            {
                postEntity = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw (ex);
            }

            return postEntity;
        }

        /// <summary>
        /// Writes exactly the element layout of SaveUserSetting, so XML from either writer has the
        /// same shape.
        /// </summary>
        private XmlDocument SaveUserSetting2(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement rootElement = xmlDoc.CreateElement("user-settings");
            XmlElement infoElement = xmlDoc.CreateElement("gid");
            infoElement.InnerText = gridEntity.GID;
            rootElement.AppendChild(infoElement);

            XmlElement useridElement = xmlDoc.CreateElement("userid");
            useridElement.InnerText = gridEntity.UserID;
            rootElement.AppendChild(useridElement);

            XmlElement createtimeElement = xmlDoc.CreateElement("create-time");
            createtimeElement.InnerText = gridEntity.CreateTime.ToString();
            rootElement.AppendChild(createtimeElement);

            XmlElement columnsElement = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity gc in gridEntity.Columns)
            {
                XmlElement columnElement = xmlDoc.CreateElement("column");
                XmlElement columnNameElement = xmlDoc.CreateElement("name");
                columnNameElement.InnerText = gc.Name;
                columnElement.AppendChild(columnNameElement);
                XmlElement columnDescriptionElement = xmlDoc.CreateElement("description");
                columnDescriptionElement.InnerText = gc.Description;
                columnElement.AppendChild(columnDescriptionElement);
                XmlElement columnIndexElement = xmlDoc.CreateElement("index");
                columnIndexElement.InnerText = gc.Index.ToString();
                columnElement.AppendChild(columnIndexElement);
                XmlElement columnWidthElement = xmlDoc.CreateElement("width");
                columnWidthElement.InnerText = gc.Width.ToString();
                columnElement.AppendChild(columnWidthElement);
                XmlElement columnVisibleElement = xmlDoc.CreateElement("visible");
                columnVisibleElement.InnerText = gc.VisibleState.ToString();
                columnElement.AppendChild(columnVisibleElement);

                columnsElement.AppendChild(columnElement);
            }
            rootElement.AppendChild(columnsElement);

            XmlElement groupbyElement = xmlDoc.CreateElement("group-by");
            groupbyElement.InnerText = gridEntity.GroupBy;
            rootElement.AppendChild(groupbyElement);

            XmlElement pageElement = xmlDoc.CreateElement("page");
            XmlElement defaultElement = xmlDoc.CreateElement("page-default");
            defaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(defaultElement);
            XmlElement preElement = xmlDoc.CreateElement("page-pre");
            preElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(preElement);

            rootElement.AppendChild(pageElement);

            xmlDoc.AppendChild(rootElement);

            return xmlDoc;
        }

        /// <summary>
        /// Same positional read as GetSettingXml, except the visible element is read
        /// unconditionally, so every stored column here must have five children.
        /// </summary>
        private GridEntity GetSettingXml2(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);

                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> gceList = new List<GridColumnEntity>();
                int ColumnCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < ColumnCount; i++)
                {
                    GridColumnEntity gcEntity = new GridColumnEntity();
                    gcEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gcEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gcEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gcEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gcEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());

                    gceList.Add(gcEntity);
                }

                gridEntity.Columns = gceList;

                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw (ex);
            }

            return gridEntity;
        }

        #endregion

    }
}
