/*
 * Saves the signed-in user's grid column layout. The page requires USERID in session, then reads a
 * JSON column description posted in hid_setting or hid_header. It stores that description as XML
 * in a user-setting record keyed by user ID and type "51". SaveColumnSetting deserializes the JSON
 * with GetPostEntity. It then either parses the stored XML with GetSettingXml and merges the
 * posted values into it, or builds a new column list. Both paths write the result back through
 * SaveUserSetting, and SaveUserSetting and GetSettingXml must keep the same element order because
 * parsing is by position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Xml;

namespace CalbeRo.ParameterSet
{
    public partial class CodeFeeTemplateSet : System.Web.UI.Page
    {
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }

        private CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        public string strUserID;  //用户帐号
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        private string strColumnVal;

        //本页面处理的Websercice类型
        private string strType = "51"; //对应webservice中类型


        /// <summary>
        /// Runs on every request, including postbacks; Server.Transfer ends the current response,
        /// so nothing below runs without a USERID in session.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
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
            if (Request.QueryString["id"] != null)
            {
                hid_associatedno.Value = Request.QueryString["id"].ToString();
            }
            else
            {
                hid_associatedno.Value = "";
            }

            // Each non-empty hidden field triggers one save and is then emptied, so the same JSON
            // is not saved again when the page posts back for another reason. If both fields are
            // filled, hid_header is applied after hid_setting, and its values win for the columns
            // they share.
            if (hid_setting.Value.Trim() != "")
            {
                //保存列的设置
                //保存列设置部分//
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }

            if (hid_header.Value.Trim() != "")
            {
                //保存列的设置
                //保存列设置部分//
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
        }

        #region 列的显示设置
        /// <summary>
        /// 保存列的设置
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            //解析列
            JsonColumnGroupEntity jcge = GetPostEntity(tempColumnVal);
            //Grid设定
            UserSettingDA dbusersetting = new UserSettingDA();
            //依据用户ID和类型，获得该条记录保存的xml格式值
            UserSettingEntity userSettingEntity = dbusersetting.GetUserSettingByUserIDType(strUserID, strType);
            //判断是否是空，如果是空，重新创建；反之更新
            if (userSettingEntity.GID != null)
            {
                // A record exists for this user and type "51". The stored XML is parsed and the
                // posted ShowCount replaces PagePreCount. Each posted entry is matched to a stored
                // column whose Description equals col3 exactly. Posted entries with no match are
                // ignored, and stored columns that were not posted keep their values, so this
                // branch never adds or removes columns.
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                //解析xml格式的Columns
                gridEntity = GetSettingXml(userSettingEntity.Xml);
                //设置要保存的数据
                gridEntity.PagePreCount = jcge.ShowCount;
                //循环传入的值
                foreach (JsonColumnEntity stc in jcge.JsonColumnEntities)
                {
                    //依据已有记录，循环处理该条记录
                    foreach (GridColumnEntity gct in gridEntity.Columns)
                    {
                        // The inner loop breaks at the first match, so if two stored columns share
                        // a description only the first is updated.
                        if (gct.Description.Equals(stc.col3))
                        {
                            //浏览器传入的序号，和修改后的序号
                            //要和数据库中保存的序号对应上
                            //以便于后台组装表格
                            gct.Description = stc.col3;
                            gct.Width = stc.col5;
                            gct.Index = stc.col4;//接收已改变过的序号

                            // A col6 of -1 means no visibility was sent, so the stored
                            // VisibleState is kept; any other value overwrites it.
                            if (stc.col6 != -1)
                            {
                                gct.VisibleState = stc.col6;
                            }

                            break;
                        }
                    }
                }

                //设置Grid配置重新保存之
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                // The update count is not shown on the page; only the insert branch writes its
                // result to dvSaveState.
                int i = dbusersetting.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                //重新组装自定义Grid列
                if (jcge != null)
                {
                    // No record yet. The new record gets a fresh GUID, which is shared by the
                    // setting row and the XML gid element, a Type parsed from strType (51), and
                    // the request URL split at its last slash.
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = System.Guid.NewGuid().ToString();
                    userSettingEntity.Name = "VwWmsStocktakeListGridSetting";
                    userSettingEntity.Description = "库存盘点Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = int.Parse(strType);
                    //处理URl
                    string streUrl = this.Request.Url.ToString();
                    string strUrl0 = streUrl.Substring(0, streUrl.LastIndexOf("/"));
                    string strUrl1 = streUrl.Substring(streUrl.LastIndexOf("/") + 1, streUrl.Length - streUrl.LastIndexOf("/") - 1);

                    userSettingEntity.Url = strUrl0;
                    userSettingEntity.Page = strUrl1;

                    userSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // DefaultPrePageCount is fixed at 15 while PagePreCount takes the posted
                    // ShowCount; CreateTime is not set, so the XML receives the default DateTime
                    // text.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jcge.ShowCount;
                    //要操作的列
                    IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();

                    foreach (JsonColumnEntity stc in jcge.JsonColumnEntities)
                    {
                        GridColumnEntity userGridColumnEntity = new GridColumnEntity();
                        // With a col6 other than -1, the column keeps the posted name col2 and
                        // that visibility. With -1, the name is looked up from the caption in col3
                        // and the column starts with VisibleState 0.
                        if (stc.col6 != -1)
                        {
                            userGridColumnEntity.Name = stc.col2;
                            userGridColumnEntity.VisibleState = stc.col6;
                        }
                        else
                        {
                            // The caption is trimmed before matching; a caption outside these
                            // eight cases leaves Name unset, while Description still takes the
                            // untrimmed col3.
                            switch (stc.col3.Trim())
                            {
                                case "货主":
                                    userGridColumnEntity.Name = "CUSTOMERNAME";
                                    break;
                                case "品名":
                                    userGridColumnEntity.Name = "GOODSNAME";
                                    break;
                                case "入库数量":
                                    userGridColumnEntity.Name = "hj_GOODSRKSL";
                                    break;
                                case "出库数量":
                                    userGridColumnEntity.Name = "hj_GOODSPFSL_OUT";
                                    break;
                                case "库存数量":
                                    userGridColumnEntity.Name = "hj_GOODSSTOCK";
                                    break;
                                case "入库件数":
                                    userGridColumnEntity.Name = "hj_GOODSPACK";
                                    break;
                                case "出库件数":
                                    userGridColumnEntity.Name = "hj_GOODSPACKPFSL";
                                    break;
                                case "库存件数":
                                    userGridColumnEntity.Name = "hj_GOODSPACKSTOCK";
                                    break;
                            }
                            userGridColumnEntity.VisibleState = 0;
                        }
                        userGridColumnEntity.Description = stc.col3;
                        userGridColumnEntity.Index = stc.col4;//接收已改变过的序号
                        userGridColumnEntity.Width = stc.col5;
                        gridColumns.Add(userGridColumnEntity);

                    }
                    gridEntity.Columns = gridColumns;

                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int i = dbusersetting.InsertUserSetting(userSettingEntity);
                    // The insert's return value is written into dvSaveState as text for the client
                    // to read.
                    dvSaveState.InnerHtml = i.ToString();
                }
            }
        }

        /// <summary>
        /// 得到列值（如果为空返回空对象）
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(String tempValue)
        {
            //基本视图对象初始化
            JsonColumnGroupEntity jcge = new JsonColumnGroupEntity();
            // Any failure, such as malformed JSON or a result that is not a JsonColumnGroupEntity,
            // is rethrown to the caller and stops the save.
            try
            {
                //前台发送序列化的对象转换，重新转换成json集合对象
                //将json字符串变成集合对象
                jcge = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jcge;
        }

        /// <summary>
        /// 生成列设置的xml
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            //创建XMLDocument对象
            XmlDocument xmldoc = new XmlDocument();

            // The element order built here is the layout GetSettingXml reads by position: gid,
            // userid, create-time, columns, group-by, then page with page-default before page-pre.
            // Each column holds name, description, index, width and visible, in that order.
            // Reordering or inserting an element on either side breaks the other.
            XmlElement root = xmldoc.CreateElement("user-settings");

            XmlElement columnsGid = xmldoc.CreateElement("gid");
            columnsGid.InnerText = gridEntity.GID;
            root.AppendChild(columnsGid);

            XmlElement columnsUserid = xmldoc.CreateElement("userid");
            columnsUserid.InnerText = gridEntity.UserID;
            root.AppendChild(columnsUserid);

            XmlElement createTime = xmldoc.CreateElement("create-time");
            // Written with the current culture's default format and read back by DateTime.Parse,
            // so the two sides depend on the same culture.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTime);

            XmlElement columns = xmldoc.CreateElement("columns");
            foreach (GridColumnEntity ce in gridEntity.Columns)
            {
                XmlElement column = xmldoc.CreateElement("column");

                XmlElement name = xmldoc.CreateElement("name");
                name.InnerText = ce.Name;
                column.AppendChild(name);

                XmlElement description = xmldoc.CreateElement("description");
                description.InnerText = ce.Description;
                column.AppendChild(description);

                XmlElement index = xmldoc.CreateElement("index");
                index.InnerText = ce.Index.ToString();
                column.AppendChild(index);

                XmlElement width = xmldoc.CreateElement("width");
                width.InnerText = ce.Width.ToString();
                column.AppendChild(width);

                XmlElement visible = xmldoc.CreateElement("visible");
                visible.InnerText = ce.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }
            root.AppendChild(columns);

            XmlElement userid = xmldoc.CreateElement("group-by");
            userid.InnerText = gridEntity.GroupBy;
            root.AppendChild(userid);

            XmlElement page = xmldoc.CreateElement("page");

            XmlElement defaultPrePageCount = xmldoc.CreateElement("page-default");
            defaultPrePageCount.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(defaultPrePageCount);

            XmlElement pagePreCount = xmldoc.CreateElement("page-pre");
            pagePreCount.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePreCount);

            root.AppendChild(page);

            xmldoc.AppendChild(root);
            return xmldoc;
        }

        /// <summary>
        /// 解析列设置的xml
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, loading the stored text does not fetch any external DTD or entity.
            xmldoc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmldoc.LoadXml(strXml);
                // Every value is read by child position under the root, not by element name, so it
                // matches only the layout SaveUserSetting writes.
                gridEntity.GID = xmldoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmldoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmldoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();
                // i holds the column count, taken once before the loop, and j walks from 0 to i -
                // 1; a stored document with no columns gives an empty list.
                for (int i = xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count, j = 0; j < i; j++)
                {
                    GridColumnEntity gridColumn = new GridColumnEntity();
                    gridColumn.Name = xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();
                    gridColumn.Description = xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();
                    // int.Parse throws on empty or non-numeric text, which the catch rethrows, so
                    // one bad column aborts the whole save.
                    gridColumn.Index = int.Parse(xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());
                    gridColumn.Width = int.Parse(xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());
                    gridColumn.VisibleState = int.Parse(xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());
                    gridColumns.Add(gridColumn);
                }
                gridEntity.Columns = gridColumns;
                gridEntity.GroupBy = xmldoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmldoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmldoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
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
