/*
 * Backs a country-code list page. It requires a logged-in user, deletes one country row by GID
 * when the delete button posts, and saves per-user grid column settings that the browser posts as
 * JSON in two hidden fields. The posted JSON goes through GetPostEntity into a
 * JsonColumnGroupEntity, then into SaveColumnSetting. That method looks up the user's stored
 * settings of type "41". If a row exists, GetSettingXml parses its XML, the posted widths, indexes
 * and visibility are merged in, and SaveUserSetting writes the XML back. Otherwise a new
 * GridEntity is built and inserted. GetSettingXml reads nodes by position, so it depends on the
 * exact element order SaveUserSetting writes.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Xml;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Collections.Generic;


namespace CalbeRo.ParameterSet
{
    /// <summary>
    /// 国家代码设置
    /// </summary>
    public partial class CodeCountrySet : System.Web.UI.Page
    {
        TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        /// <summary>
        /// Runs the raw SQL delete in btDel_Click.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();       
        string strColumnVal;
        /// <summary>
        /// Settings type key. It is used to look up the user's settings row and is stored as Type
        /// through int.Parse when a new row is inserted, so it must stay numeric.
        /// </summary>
        string strType = "41";     
        /// <summary>
        /// Set in Page_Load before any event handler runs. SaveColumnSetting uses it as both the
        /// lookup key and the create/modify user.
        /// </summary>
        public string strUserID;

        public enum SqlName
        { NAME = 0, LOGTYPE, LOGTIME, LOGCONTENT, USERNAME };

        protected void Page_Load(object sender, EventArgs e)
        {

            // Server.Transfer ends the current request, so nothing below runs, and no settings are
            // saved, for a session without USERID.
            if (Session["USERID"] != null)
            { strUserID = Session["USERID"].ToString().Trim(); }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (!IsPostBack)
            {
                
            }
                       
            // Both hidden fields are checked on every request, postbacks included. Each is cleared
            // after saving so the same JSON is not saved again on the next postback. If both are
            // filled, hid_header is saved second, so its values win for columns that both list.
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
        }

        protected void btDel_Click(object sender, EventArgs e)
        {
            // An empty hid_id does nothing. A successful delete writes no response of its own.
            if (hid_id.Value.Trim() != "")
            {
                // Single quotes in the posted GID are doubled so the value stays one SQL string
                // literal.
                bool blResult = T_ALL_DA.GetExecuteSqlCommand("delete from code_country where GID='" + hid_id.Value.Trim().Replace("'", "''") + "'");
                if (!blResult)
                {
                    // On failure the script alerts and sends the browser back one history step.
                    // The return skips any further handler code.
                    Response.Write("<script>alert('删除失败！');history.back();</script>");                    
                    return;
                }
            }
        }

        /// <summary>
        /// 处理栏位设置
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // GetPostEntity rethrows parse errors, so malformed JSON propagates out of Page_Load
            // and nothing is saved.
            JsonColumnGroupEntity tempJsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            IList<JsonColumnEntity> lstJsonColumnEntity = new List<JsonColumnEntity>();

            UserSettingDA tempUserSettingDA = new UserSettingDA();
            //1.根据用户查询配置
            UserSettingEntity tempUserSettingEntity = tempUserSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            //2.没有用户配置信息需要插入，有则更新
            if (tempUserSettingEntity.GID != null)
            {
                // A non-null GID marks an existing settings row for this user and type. The lookup
                // result is dereferenced without a null check.
                tempUserSettingEntity.ModifiedUser = strUserID;
                GridEntity tempGridEntity = null;
                IList<GridColumnEntity> ObjGridColumnEntity = new List<GridColumnEntity>();
                // Stored settings are rebuilt from XML. Only the page size is replaced outright;
                // the columns are merged below.
                tempGridEntity = GetSettingXml(tempUserSettingEntity.Xml);
                tempGridEntity.PagePreCount = tempJsonColumnGroupEntity.ShowCount;

                //拿选择栏位去遍历
                foreach (JsonColumnEntity selectobj in tempJsonColumnGroupEntity.JsonColumnEntities)
                {
                    //按栏位描述从老XML找出相对应栏位
                    foreach (GridColumnEntity grididobj in tempGridEntity.Columns)
                    {
                        // Posted columns are matched to stored ones by description (col3), not by
                        // name. Posted columns with no stored match are ignored, and stored
                        // columns that were not posted keep their old values. The break updates
                        // only the first stored column with a given description.
                        if (grididobj.Description.Equals(selectobj.col3))
                        {
                            grididobj.Description = selectobj.col3;
                            grididobj.Width = selectobj.col5;
                            // col4 carries the column index and col5 the width. For example, a
                            // posted {col3:"首都", col4:2, col5:120} moves the stored column with
                            // that description to index 2 with width 120.
                            grididobj.Index = selectobj.col4;
                            //论客户端传-1默认保留原数据库
                            if (selectobj.col6 != -1)
                                grididobj.VisibleState = selectobj.col6;
                            break;
                        }
                    }                   
                }
                //重新构建用户设置表XML
                tempUserSettingEntity.Xml = SaveUserSetting(tempGridEntity).OuterXml;
                //更新XML
                int intcount = tempUserSettingDA.UpdateUserSetting(tempUserSettingEntity);
            }
            else
            {
                // A new row is inserted only when the JSON parsed to a non-null entity.
                if (tempJsonColumnGroupEntity != null)
                {
                    tempUserSettingEntity = new UserSettingEntity();
                    // The same new GUID identifies the settings row and is written as the gid
                    // inside its XML, through tempGridEntity.GID below.
                    tempUserSettingEntity.GID = System.Guid.NewGuid().ToString();
                    tempUserSettingEntity.Name = "CodeCountrySetGridSetting";
                    tempUserSettingEntity.Description = "国家Grid设置";
                    tempUserSettingEntity.UserID = strUserID;
                    tempUserSettingEntity.Type = int.Parse(strType);
                    string strURL = Request.Url.ToString();

                    // Splits the request URL at its last slash. A URL ending in
                    // /ParameterSet/CodeCountrySet.aspx gives Url = everything before that last
                    // slash and Page = "CodeCountrySet.aspx". Any query string stays in Page, and
                    // a slash inside the query string would move the split point.
                    string url = strURL.Substring(0, strURL.LastIndexOf("/"));
                    string page = strURL.Substring(strURL.LastIndexOf("/") + 1, strURL.Length - strURL.LastIndexOf("/") - 1);
                    tempUserSettingEntity.Url = url;
                    tempUserSettingEntity.Page = page;
                    tempUserSettingEntity.CreateUser = strUserID;

                    GridEntity tempGridEntity = new GridEntity();
                    tempGridEntity.GID = tempUserSettingEntity.GID;
                    tempGridEntity.UserID = strUserID;
                    tempGridEntity.GroupBy = "";
                    // The default page size is fixed at 15. The current page size comes from the
                    // posted ShowCount.
                    tempGridEntity.DefaultPrePageCount = 15;
                    tempGridEntity.PagePreCount = tempJsonColumnGroupEntity.ShowCount;

                    IList<GridColumnEntity> ObjGridColumnEntity = new List<GridColumnEntity>();

                    foreach (JsonColumnEntity obj in tempJsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity ObjTemp = new GridColumnEntity();
                        // A col6 other than -1 means the client sent both the column name (col2)
                        // and its visibility. With -1, the name is looked up from the description,
                        // and visibility defaults to 0.
                        if (obj.col6 != -1)     //通用栏位，内置栏位都传回来
                        {
                            ObjTemp.Name = obj.col2;
                            ObjTemp.VisibleState = obj.col6;
                        }
                        else
                        {
                            // Only the descriptions listed here get a column name. Any other
                            // description leaves Name unassigned. The description is trimmed for
                            // matching but stored untrimmed below.
                            switch (obj.col3.Trim())
                            {
                                case "国家代码":
                                    ObjTemp.Name = "COUNTRYID";
                                    break;
                                case "国家名称":
                                    ObjTemp.Name = "COUNTRY";
                                    break;
                                case "首都":
                                    ObjTemp.Name = "CAPITAL";
                                    break;
                                case "洲":
                                    ObjTemp.Name = "CHAU";
                                    break;
                                case "简介":
                                    ObjTemp.Name = "EXPLAIN";
                                    break;
                            }
                            ObjTemp.VisibleState = 0;
                        }
                        ObjTemp.Description = obj.col3;
                        ObjTemp.Index = obj.col4;
                        ObjTemp.Width = obj.col5;

                        ObjGridColumnEntity.Add(ObjTemp);
                    }

                    tempGridEntity.Columns = ObjGridColumnEntity;

                    tempUserSettingEntity.Xml = SaveUserSetting(tempGridEntity).OuterXml;
                    int intCount = tempUserSettingDA.InsertUserSetting(tempUserSettingEntity);
                    // Puts the inserted row count into dvSaveState for the page to read. Only the
                    // insert path writes it.
                    dvSaveState.InnerHtml = intCount.ToString();
                }
            }
        }

        /// <summary>
        /// 反序列化Json Get the post date
        /// </summary>
        /// <param name="tempValue">Json Format string </param>
        /// <returns>IList<JsonColumnEntity> </returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            //result = {"ShowCount":"2","JsonColumnEntities":[{"col1":"13","col2":"13","col3":"11","col6":"22"}]}
            JsonColumnGroupEntity tempJsonColumnGroupEntity = new JsonColumnGroupEntity();
            // Any deserialization or cast failure propagates to the caller, so the preset empty
            // entity is never returned on error.
            try
            {
                // The cast requires JsonHelper to return a JsonColumnGroupEntity. Any other result
                // type throws InvalidCastException.
                tempJsonColumnGroupEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception err)
            {
                throw err;
            }            

            return tempJsonColumnGroupEntity;
        }

        /// <summary>
        /// 将用户设置转为XML
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Element order under user-settings is gid, userid, create-time, columns, group-by,
            // page. GetSettingXml reads these by index 0 to 5, so reordering or inserting elements
            // here breaks reading stored settings.
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement root = xmlDocument.CreateElement("user-settings");

            XmlElement xmlObject = xmlDocument.CreateElement("gid");
            xmlObject.InnerText = gridEntity.GID;
            root.AppendChild(xmlObject);

            xmlObject = xmlDocument.CreateElement("userid");
            xmlObject.InnerText = gridEntity.UserID;
            root.AppendChild(xmlObject);

            xmlObject = xmlDocument.CreateElement("create-time");
            // Written with the current culture's default format. GetSettingXml reads it back with
            // DateTime.Parse, so both must run under a culture that round-trips it.
            xmlObject.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(xmlObject);

            //构建栏位信息
            XmlElement columns = xmlDocument.CreateElement("columns");
            XmlElement columnsObj, name, description, index, width, visible;
            foreach (GridColumnEntity obj in gridEntity.Columns)
            {
                // Each column's children are always name, description, index, width, visible, in
                // that order, matching the positional reads in GetSettingXml.
                columnsObj = xmlDocument.CreateElement("column");

                name = xmlDocument.CreateElement("name");
                name.InnerText = obj.Name;
                columnsObj.AppendChild(name);

                description = xmlDocument.CreateElement("description");
                description.InnerText = obj.Description;
                columnsObj.AppendChild(description);

                index = xmlDocument.CreateElement("index");
                index.InnerText = obj.Index.ToString();
                columnsObj.AppendChild(index);

                width = xmlDocument.CreateElement("width");
                width.InnerText = obj.Width.ToString();
                columnsObj.AppendChild(width);

                visible = xmlDocument.CreateElement("visible");
                visible.InnerText = obj.VisibleState.ToString();
                columnsObj.AppendChild(visible);

                columns.AppendChild(columnsObj);
            }

            root.AppendChild(columns);

            XmlElement groupBy = xmlDocument.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupBy);

            XmlElement page = xmlDocument.CreateElement("page");
            // page-default and page-pre are read back as the first and second child of page.
            XmlElement pageDefaultCount = xmlDocument.CreateElement("page-default");
            pageDefaultCount.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefaultCount);

            XmlElement pagePreCount = xmlDocument.CreateElement("page-pre");
            pagePreCount.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePreCount);

            root.AppendChild(page);

            xmlDocument.AppendChild(root);
            return xmlDocument;
        }

        /// <summary>
        /// Inverse of SaveUserSetting: it rebuilds a GridEntity purely by node position. A missing
        /// node throws, and int.Parse or DateTime.Parse throws on non-numeric or unparsable text;
        /// every such error is rethrown to SaveColumnSetting.
        /// </summary>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // stored XML.
            xmlDocument.XmlResolver = null;
            GridEntity tempGridEntity = new GridEntity();
            try
            {
                xmlDocument.LoadXml(strXml);

                // ChildNodes[0] is assumed to be the user-settings root. Stored XML that began
                // with a declaration or comment would shift every index.
                tempGridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                tempGridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                tempGridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> Columns = new List<GridColumnEntity>();
                // ChildNodes[3] is the columns element. Each of its children is one column, read
                // in stored order.
                int columnCount = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < columnCount; i++)
                {
                    GridColumnEntity listColumn = new GridColumnEntity();
                    listColumn.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    listColumn.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    listColumn.Index = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    listColumn.Width = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    listColumn.VisibleState = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());

                    Columns.Add(listColumn);
                }
                tempGridEntity.Columns = Columns;

                // The result is group-by (index 4) and then page (index 5), whose two children
                // hold the default and current page sizes.
                tempGridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                tempGridEntity.DefaultPrePageCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                tempGridEntity.PagePreCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());

            }
            catch (Exception err)
            {
                throw err;
            }
            return tempGridEntity;
        }
    }
}
