/*
 * Code-behind for the goods grid page. On every load, JSON that the client has left in hid_setting
 * or hid_header is parsed by JsonHelper into a JsonColumnGroupEntity. It is either merged into the
 * user's stored layout of type "50" or turned into a new one, then saved as XML through
 * UserSettingDA. btDel_Click deletes code_goods rows whose GIDs arrive comma-separated in hid_id.
 * The layout XML written by SaveUserSetting and read by GetSettingXml is positional, in the same
 * order the grid source page uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using CalbeRo.EntityDA;
using JsonHelper;
using CalbeRo.Models;


namespace CalbeRo.ParameterSet
{
    public class CodeGoodsSet : System.Web.UI.Page
    {
        /// <summary>
        /// Holds whichever hidden-field JSON is being saved on this request.
        /// </summary>
        private string strColumnVal;
        public string strUserID;

        /// <summary>
        /// ASP.NET fills these protected fields from the markup controls with the same IDs.
        /// </summary>
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox tbGOODNAME;
        protected HtmlGenericControl mygrid_container_log;
        protected HtmlInputHidden hid_setting;
        protected HtmlInputHidden hid_header;
        protected HtmlInputHidden hid_id;
        protected Button btDel;
        protected HtmlGenericControl dvSaveState;

        /// <summary>
        /// Runs the delete statement in btDel_Click.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        //用户自定义Grid属性表Type值
        private String strType = "50";
        protected void Page_Load(object sender, EventArgs e)
        {

            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {

                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }



            if (!IsPostBack)
            {
            }

            // hid_setting is handled before hid_header, and both can run in one postback as
            // separate read-merge-save passes. Each field is cleared after saving so a later
            // postback does not apply the same JSON again.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }

            //保存Header 
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
        }

        #region 转发事件
        //保存用户GRID设置
        private void SaveColumnSetting(String tempColumnVal)
        {
            // The JSON is parsed before the stored setting is looked up, so bad JSON throws from
            // here and nothing is saved.
            JsonColumnGroupEntity json_obj = GetPostEntity(tempColumnVal);

            List<JsonColumnEntity> list_column = new List<JsonColumnEntity>();

            UserSettingDA usersetting_da = new UserSettingDA();
            UserSettingEntity usersetting_entity = usersetting_da.GetUserSettingByUserIDType(strUserID, strType);
            //如果该用户的该Grid有设置则更新
            if (usersetting_entity.GID != null)
            {
                usersetting_entity.ModifiedUser = strUserID;
                //1、先取到之前的设置XML
                GridEntity gridEntity = null;
                List<GridColumnEntity> list_gridcolumn = new List<GridColumnEntity>();
                gridEntity = GetSettingXml(usersetting_entity.Xml);
                //2、将传过来的参数值进行转换
                gridEntity.PagePreCount = json_obj.ShowCount;
                // Merges by caption: a JSON column whose col3 equals a stored Description sets
                // that column's Width from col5 and Index from col4. JSON columns with no matching
                // caption are ignored.
                foreach (JsonColumnEntity json_c in json_obj.JsonColumnEntities)
                {
                    foreach (GridColumnEntity grid_c in gridEntity.Columns)
                    {
                        if (grid_c.Description.Equals(json_c.col3))
                        {
                            grid_c.Description = json_c.col3;
                            grid_c.Width = json_c.col5;
                            grid_c.Index = json_c.col4;
                            // A col6 of -1 means "keep the stored visibility".
                            if (json_c.col6 != -1)
                            {
                                grid_c.VisibleState = json_c.col6;
                            }
                            break;
                        }
                    }
                }
                //3、将得到的当前设置保存XML
                usersetting_entity.Xml = SaveUserSetting(gridEntity).OuterXml;
                // In this update path the count is not shown. Only the insert path writes to
                // dvSaveState.
                int count = usersetting_da.UpdateUserSetting(usersetting_entity);
            }
            else
            {
                // A new setting is created only when parsing produced an object.
                if (json_obj != null)
                {
                    //从传过来的参数值构造一个个entity对象，准备存储XML和表信息。
                    usersetting_entity = new UserSettingEntity();
                    // The same GUID becomes the GridEntity GID, so the record and its XML carry
                    // one identifier.
                    usersetting_entity.GID = System.Guid.NewGuid().ToString();
                    usersetting_entity.Name = "CodeGoodsSetGridSetting";
                    usersetting_entity.Description = "品名Grid设置";
                    usersetting_entity.UserID = strUserID;
                    usersetting_entity.Type = int.Parse(strType);
                    string url = this.Request.Url.ToString();
                    // The URL is split at its last slash. A URL ending in
                    // /ParameterSet/CodeGoodsSet.aspx gives Url as everything before that slash
                    // and Page as CodeGoodsSet.aspx.
                    string tempurl = url.Substring(0, url.LastIndexOf("/"));
                    string temppage = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    usersetting_entity.Url = tempurl;
                    usersetting_entity.Page = temppage;
                    usersetting_entity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = usersetting_entity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // New layouts start with a default page size of 15. The user's own count from
                    // the JSON goes in PagePreCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = json_obj.ShowCount;
                    List<GridColumnEntity> list_gridcolumn = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity json_c in json_obj.JsonColumnEntities)
                    {
                        GridColumnEntity grid_c = new GridColumnEntity();
                        // When col6 carries a visibility, col2 supplies the data column name.
                        // Otherwise the name is taken from the caption in the switch below and the
                        // column is stored with VisibleState 0.
                        if (json_c.col6 != -1)
                        {
                            grid_c.Name = json_c.col2;
                            grid_c.VisibleState = json_c.col6;
                        }
                        else
                        {

                            // Maps the three known captions to GOODCODE, GOODNAME and DESCRIP. Any
                            // other caption leaves Name unset.
                            switch (json_c.col3.Trim())
                            {
                                case "品名编码":
                                    grid_c.Name = "GOODCODE";
                                    break;
                                case "品名名称":
                                    grid_c.Name = "GOODNAME";
                                    break;
                                case "品名描述":
                                    grid_c.Name = "DESCRIP";
                                    break;
                            }

                            grid_c.VisibleState = 0;
                        }
                        grid_c.Description = json_c.col3;
                        grid_c.Index = json_c.col4;
                        grid_c.Width = json_c.col5;
                        list_gridcolumn.Add(grid_c);
                        }

                    gridEntity.Columns = list_gridcolumn;
                    //自定义Grid设置转换为XML
                    usersetting_entity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    // The insert's return count is written into dvSaveState for the client to
                    // read.
                    int count1 = usersetting_da.InsertUserSetting(usersetting_entity);
                    //返回保存成功失败的状态信息（失败：返回0；成功：返回>0；）
                    dvSaveState.InnerHtml = count1.ToString();
                }
            }
        }



        //将字符串根据JSON转换为实例化工具实体对象
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {


            // ToObject's result is cast. JSON that yields another type throws
            // InvalidCastException, which is rethrown.
            JsonColumnGroupEntity entity = new JsonColumnGroupEntity();
            try
            {
                entity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return entity;
        }


        //构建指定User指定Page 指定Grid的XML输出

        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            //XML文档
            XmlDocument xmlDoc = new XmlDocument();


            //第一个节点

            XmlElement userSettings = xmlDoc.CreateElement("user-settings");
            //gid节点

            XmlElement gid = xmlDoc.CreateElement("gid");
            // This element is written lowercase "gid". The readers locate it by position, so
            // either spelling works.
            gid.InnerText = gridEntity.GID;

            userSettings.AppendChild(gid);


            //userid节点

            XmlElement userid = xmlDoc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;

            userSettings.AppendChild(userid);


            //create-time节点

            XmlElement createTime = xmlDoc.CreateElement("create-time");
            // Written with ToString and read back with DateTime.Parse in GetSettingXml.
            createTime.InnerText = gridEntity.CreateTime.ToString();

            userSettings.AppendChild(createTime);


            //creat-time节点

            //columns节点 
            XmlElement columns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity c in gridEntity.Columns)
            {
                //column节点

                XmlElement column = xmlDoc.CreateElement("column");

                XmlElement cName = xmlDoc.CreateElement("name");
                cName.InnerText = c.Name;
                column.AppendChild(cName);

                XmlElement cDescription = xmlDoc.CreateElement("description");
                cDescription.InnerText = c.Description;
                column.AppendChild(cDescription);
                XmlElement cIndex = xmlDoc.CreateElement("index");
                cIndex.InnerText = c.Index.ToString();
                column.AppendChild(cIndex);

                XmlElement cWidth = xmlDoc.CreateElement("width");
                cWidth.InnerText = c.Width.ToString();
                column.AppendChild(cWidth);

                XmlElement cVisible = xmlDoc.CreateElement("visible");
                cVisible.InnerText = c.VisibleState.ToString();
                column.AppendChild(cVisible);

                columns.AppendChild(column);
            }

            userSettings.AppendChild(columns);
            //columns节点   

            //group-by节点

            XmlElement groupBy = xmlDoc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;

            userSettings.AppendChild(groupBy);


            //group-by节点


            //page节点 

            XmlElement page = xmlDoc.CreateElement("page");

            XmlElement pageDefault = xmlDoc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();

            page.AppendChild(pageDefault);

            XmlElement pagePre = xmlDoc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();

            page.AppendChild(pagePre);

            userSettings.AppendChild(page);
            //page节点  End
            xmlDoc.AppendChild(userSettings);

            return xmlDoc;
        }




        //读取用户指定设置GRID自定义XML返回GridEntity对象
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();

            try
            {
                xmlDoc.LoadXml(strXml);

                //创建GID 
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                int j = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < j; i++)
                {
                    GridColumnEntity gridColumn_entity = new GridColumnEntity();
                    gridColumn_entity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumn_entity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumn_entity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumn_entity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // Unlike the grid source page's reader, this one requires the fifth visible
                    // child on every column. A column stored with four children throws here.
                    gridColumn_entity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columns.Add(gridColumn_entity);
                }

                gridEntity.Columns = columns;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount =int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());


            }
            catch (Exception ex)
            {
                throw ex;
            }


            return gridEntity;

        }
        #endregion

        protected void btDel_Click(object sender, EventArgs e)
        {
            if (hid_id.Value.Trim() != "")
            {
                // hid_id holds comma-separated GIDs. "a1,b'2" becomes "'a1','b''2'" for the IN
                // list, with quotes doubled before the commas are expanded.
                string s_sql = hid_id.Value.Trim();

                s_sql = s_sql.Replace("'", "''");
                s_sql = s_sql.Replace(",", "','");
                s_sql = "'" + s_sql + "'";

                bool type6 = T_ALL_DA.GetExecuteSqlCommand("delete from code_goods where GID in (" + s_sql.Trim() + ")");

                // A failed delete writes an alert script that goes back one page. A successful
                // delete writes nothing extra.
                if (type6 == false)
                {
                    Response.Write("<script>alert('删除失败！');history.back();</script>");
                    return;
                }
            }
        }

        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }
    }
}
