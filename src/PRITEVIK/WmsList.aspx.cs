/*
 * Code-behind for a list page that stores each user's grid layout. Every request needs a USERID in
 * session. It copies optional session values and the id query value into fields and a hidden
 * input, and shows the database server's current date. When the client posts column layout JSON in
 * hid_setting or hid_header, SaveColumnSetting parses it, merges it into the user's stored setting
 * or builds a new one, and writes it back as XML. SaveUserSetting writes that XML and
 * GetSettingXml reads it, so the two must agree on element order.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using System.Collections;
using CalbeRo.Models;

namespace CalbeRo.PRITEVIK
{
    public partial class WmsList : System.Web.UI.Page
    {
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Setting type key used to look up this page's stored grid setting. The insert path writes
        /// the same value as the integer 46, so the two must change together.
        /// </summary>
        private string strType = "46";
        /// <summary>
        /// Holds the most recent hidden-field JSON and is passed straight to SaveColumnSetting.
        /// </summary>
        private string strColumnVal;
        /// <summary>
        /// Trimmed session user id. SaveColumnSetting uses it as owner, creator and modifier of the
        /// setting, so it must be set before any save runs.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing USERID sends the request to the error page. The return stops the rest of
            // the load, including any column save, from running without a user.
            if(Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // The remaining session values are optional, and each field stays null when its key is
            // absent.
            if(Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if(Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if(Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            // The id query value goes into a hidden input. Without it, the input is set explicitly
            // to an empty string so a value posted back earlier does not carry over.
            if(Request.QueryString["id"] != null)
            {
                hid_associatedno.Value = Request.QueryString["id"].ToString();
            }
            else
            {
                hid_associatedno.Value = "";
            }

            CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
            // Asks the database for its current date using style 20 cut to char(10), which keeps
            // only the year-month-day part. This runs on every request, postbacks included, so the
            // box always shows the server's date rather than an edited value.
            tbislockdate.Text = T_ALL_DA.GetStrSQL("rq", "select convert(char(10),getdate(),20) as rq");
            if(!IsPostBack)
            {

            }

            //保存Grid列的信息 start
            if(hid_setting.Value.Trim() != "")
            {
                // Each hidden field carries layout JSON only when the client has posted a change.
                // After saving, the field is emptied so the same JSON is not applied again on the
                // next postback. Both fields can be handled in one request, with hid_setting
                // first.
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }
            if(hid_header.Value.Trim() != "")
            {
                // hid_header takes the same path. If both fields are posted, this save reloads the
                // result of the one above, so its values win for any column that both name.
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
            //保存Grid列的信息 end
        }
        /// <summary>
        ///保存Grid设置 
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // GetPostEntity rethrows parse errors, so malformed JSON aborts the request before
            // anything is read or written.
            JsonColumnGroupEntity _JsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> _List_JsonColumnEntity = new List<JsonColumnEntity>();
            UserSettingDA userSettingDA = new UserSettingDA();
            // The lookup is keyed by user and strType. The code expects an entity back in both
            // cases, with GID null when the user has no setting yet, because a null entity would
            // throw on the next line.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            if(userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                List<GridColumnEntity> gridColumnEntities = new List<GridColumnEntity>();
                // Update path: the grid is rebuilt from the stored XML, then only posted values
                // are overwritten. The page size always takes the posted ShowCount.
                gridEntity = GetSettingXml(userSettingEntity.Xml);
                gridEntity.PagePreCount = _JsonColumnGroupEntity.ShowCount;
                // Posted columns are matched to stored ones by caption text (col3). A posted
                // caption with no stored match is ignored, and stored columns that were not posted
                // keep their old index, width and visibility. The break stops at the first match,
                // so with duplicate captions only the first stored column is updated.
                foreach(JsonColumnEntity _JsonColumnEntity in _JsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach(GridColumnEntity _GridColumnEntity in gridEntity.Columns)
                    {
                        if(_GridColumnEntity.Description.Equals(_JsonColumnEntity.col3))
                        {
                            _GridColumnEntity.Description = _JsonColumnEntity.col3;
                            _GridColumnEntity.Width = _JsonColumnEntity.col5;
                            _GridColumnEntity.Index = _JsonColumnEntity.col4;
                            // A col6 of -1 leaves the stored VisibleState in place, and any other
                            // value replaces it.
                            if(_JsonColumnEntity.col6 != -1)
                            {
                                _GridColumnEntity.VisibleState = _JsonColumnEntity.col6;
                            }
                            break;
                        }
                    }
                }
                // Serializes the merged grid back to XML and updates the row. The returned count
                // is not written to the page, unlike in the insert path.
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int IntResult = userSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                // Insert path, taken only when the JSON produced an object. A null parse result
                // leaves the user with no stored setting.
                if(_JsonColumnGroupEntity != null)
                {
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = Guid.NewGuid().ToString();
                    userSettingEntity.Name = "WmsListGridSetting";
                    userSettingEntity.Description = "入库Grid设置";
                    userSettingEntity.UserID = strUserID;
                    // Must equal strType so the next lookup finds this row.
                    userSettingEntity.Type = 46;
                    // The request URL is split at its last slash. For
                    // .../PRITEVIK/WmsList.aspx?id=7, Url gets .../PRITEVIK and Page gets
                    // WmsList.aspx?id=7, so any query string is stored with the page name.
                    string Url = Request.Url.ToString();
                    string strustr = Url.Substring(0, Url.LastIndexOf("/"));
                    string strpagestr = Url.Substring(Url.LastIndexOf("/") + 1, Url.Length - Url.LastIndexOf("/") - 1);
                    userSettingEntity.Url = strustr;
                    userSettingEntity.Page = strpagestr;
                    userSettingEntity.CreateUser = strUserID;
                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // New settings start with a default page size of 15, while the active page
                    // size comes from the posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = _JsonColumnGroupEntity.ShowCount;
                    List<GridColumnEntity> gridColumnEntities = new List<GridColumnEntity>();
                    foreach(JsonColumnEntity _JsonColumnEntity in _JsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity _GridColumnEntity = new GridColumnEntity();
                        // When col6 is sent, the field name comes from col2 and col6 sets
                        // visibility. Otherwise the name is chosen from the caption text below and
                        // the column is stored with VisibleState 0.
                        if(_JsonColumnEntity.col6 != -1)
                        {
                            _GridColumnEntity.Name = _JsonColumnEntity.col2;
                            _GridColumnEntity.VisibleState = _JsonColumnEntity.col6;
                        }
                        else
                        {
                            // Maps each known caption to its data field name. A caption not listed
                            // here leaves Name unset.
                            switch(_JsonColumnEntity.col3.Trim())
                            {
                                case "入库单号":
                                    _GridColumnEntity.Name = "BSNO";
                                    break;
                                case "货主":
                                    _GridColumnEntity.Name = "CLIENTNAME";
                                    break;
                                case "合同号":
                                    _GridColumnEntity.Name = "CONTRACTNO";
                                    break;
                                case "提单号":
                                    _GridColumnEntity.Name = "BLNO";
                                    break;
                                case "箱号":
                                    _GridColumnEntity.Name = "CNTRNO";
                                    break;
                                case "品名":
                                    _GridColumnEntity.Name = "GOODSNAME";
                                    break;
                                case "型号":
                                    _GridColumnEntity.Name = "GOODSMODEL";
                                    break;
                                case "件数":
                                    _GridColumnEntity.Name = "GOODSPACK";
                                    break;
                                case "重量":
                                    _GridColumnEntity.Name = "GOODSKGS";
                                    break;
                                case "仓库名称":
                                    _GridColumnEntity.Name = "STORAGENAME";
                                    break;
                                case "入库数量":
                                    _GridColumnEntity.Name = "GOODSRKSL";
                                    break;
                                case "出库数量":
                                    _GridColumnEntity.Name = "GOODSPFSL";
                                    break;
                                case "入库日期":
                                    _GridColumnEntity.Name = "DODATE";
                                    break;
                            }
                            _GridColumnEntity.VisibleState = 0;
                        }
                        // Caption, index and width are copied in both cases, and the caption is
                        // what the update path later matches on.
                        _GridColumnEntity.Description = _JsonColumnEntity.col3;
                        _GridColumnEntity.Index = _JsonColumnEntity.col4;
                        _GridColumnEntity.Width = _JsonColumnEntity.col5;
                        gridColumnEntities.Add(_GridColumnEntity);
                    }
                    gridEntity.Columns = gridColumnEntities;

                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int IntResult = userSettingDA.InsertUserSetting(userSettingEntity);
                    // The insert count is written into dvSaveState and rendered back to the
                    // client.
                    dvSaveState.InnerHtml = IntResult.ToString();
                }
            }
        }
        /// <summary>
        /// Deserializes the posted JSON with JsonHelper and casts the result, replacing the initial
        /// instance. A null result comes back as null, and an object of another type throws
        /// InvalidCastException, which is rethrown to the caller.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity _JsonColumnGroupEntity = new JsonColumnGroupEntity();
            try
            {
                _JsonColumnGroupEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch(Exception ex)
            {
                throw ex;
            }
            return _JsonColumnGroupEntity;
        }
        /// <summary>
        /// Builds the user-settings XML in a fixed order: gid, userid, create-time, columns,
        /// group-by, page. Each column is written as name, description, index, width, visible,
        /// because GetSettingXml reads them back by those positions.
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement settingElement = xmlDoc.CreateElement("user-settings");

            //gid
            XmlElement gidElement = xmlDoc.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            settingElement.AppendChild(gidElement);
            //userid
            XmlElement useridElement = xmlDoc.CreateElement("userid");
            useridElement.InnerText = gridEntity.UserID;
            settingElement.AppendChild(useridElement);
            //create-time
            XmlElement createTimeElement = xmlDoc.CreateElement("create-time");
            // CreateTime is written in the current culture's default format and read back with
            // DateTime.Parse, so both must run under compatible cultures.
            createTimeElement.InnerText = gridEntity.CreateTime.ToString();
            settingElement.AppendChild(createTimeElement);
            //columns
            XmlElement columnsElement = xmlDoc.CreateElement("columns");
            // Columns are written in list order, not sorted by Index.
            foreach(GridColumnEntity _GridColumnEntity in gridEntity.Columns)
            {
                XmlElement columnElement = xmlDoc.CreateElement("column");
                //name
                XmlElement nameElement = xmlDoc.CreateElement("name");
                nameElement.InnerText = _GridColumnEntity.Name;
                columnElement.AppendChild(nameElement);
                //description
                XmlElement descriptionElement = xmlDoc.CreateElement("description");
                descriptionElement.InnerText = _GridColumnEntity.Description;
                columnElement.AppendChild(descriptionElement);
                //index
                XmlElement indexElement = xmlDoc.CreateElement("index");
                indexElement.InnerText = _GridColumnEntity.Index.ToString();
                columnElement.AppendChild(indexElement);
                //width
                XmlElement widthElement = xmlDoc.CreateElement("width");
                widthElement.InnerText = _GridColumnEntity.Width.ToString();
                columnElement.AppendChild(widthElement);
                // visible is the fifth child of a column. The reader treats it as optional, so it
                // must stay last.
                XmlElement VisibleElement = xmlDoc.CreateElement("visible");
                VisibleElement.InnerText = _GridColumnEntity.VisibleState.ToString();
                columnElement.AppendChild(VisibleElement);


                columnsElement.AppendChild(columnElement);
            }
            settingElement.AppendChild(columnsElement);
            //group-by
            XmlElement groupByElement = xmlDoc.CreateElement("group-by");
            groupByElement.InnerText = gridEntity.GroupBy;
            settingElement.AppendChild(groupByElement);
            //page
            XmlElement pageElement = xmlDoc.CreateElement("page");
            //defaultpre
            XmlElement defaultPreElement = xmlDoc.CreateElement("page-default");
            // page holds the default size first and the current size second, and the reader takes
            // them in that order.
            defaultPreElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(defaultPreElement);
            //pre
            XmlElement preElement = xmlDoc.CreateElement("page-pre");
            preElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(preElement);
            settingElement.AppendChild(pageElement);

            // No XML declaration is added, so the root element is the document's first child,
            // which GetSettingXml relies on.
            xmlDoc.AppendChild(settingElement);

            return xmlDoc;
        }
        /// <summary>
        /// Reads elements by position, not by name, so reordering the XML breaks this parse. The
        /// visible element is read back when present; otherwise the default VisibleState is kept.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // stored text.
            xmlDoc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                // ChildNodes[0] is the user-settings root only because the writer adds no
                // declaration. A declaration or comment before the root would shift every index.
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // Any failure here, such as a missing node or a non-numeric value, reaches the
                // catch and is rethrown, so SaveColumnSetting stops without updating.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> gridColumnEntities = new List<GridColumnEntity>();
                int intTemp = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                // i is fixed at the column count and j runs from 0 to count minus 1. With zero
                // columns the list stays empty.
                for(int i = intTemp, j = 0; j < i; j++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                    if(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes.Count > 4)
                    {
                        gridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());
                    }
                    gridColumnEntities.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnEntities;
                // group-by and page follow columns at positions 4 and 5.
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch(Exception ex)
            {

                throw ex;
            }
            return gridEntity;
        }
    }
}
