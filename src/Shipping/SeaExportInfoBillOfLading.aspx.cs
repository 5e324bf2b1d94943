/*
 * Code-behind for the sea-export bill-of-lading grid page. Page_Load needs a session user id and
 * otherwise sends the request to the error page. It then saves any grid column layout the page
 * posted back in hidden fields and sets the add, edit and delete buttons from the user's visible
 * and operate ranges. Saved layouts are JSON parsed by GetPostEntity and kept per user as XML: an
 * existing row is read back with GetSettingXml, merged and updated, and a missing one is built
 * from scratch and inserted. SaveUserSetting writes that XML and GetSettingXml reads it by child
 * position, so the two must keep the same element order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using JsonHelper;
using CalbeRo.Models;
using System.Xml;


namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBillOfLading : System.Web.UI.Page
    {
        #region 变量声明实例化

        /// <summary>
        /// Used only by btDel_Click to run the delete.
        /// </summary>
        private TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();

        RangeDA RangeDA = new RangeDA();

        //公共用户ID变量
        public string strUserID = "";

        public enum SqlName
        {
            NAME, LOGTYPE, LOGTIME, LOGCONTENT, USERNAME

        }

        /// <summary>
        /// Passed as the type when looking up a stored setting; new rows are inserted with the
        /// literal Type = 2, so both must stay in step or saved layouts will never be found again.
        /// </summary>
        private string strType = "2";

        /// <summary>
        /// Holds whichever hidden-field JSON is being saved; it is reused for both the setting and
        /// the header paths.
        /// </summary>
        private string strColumnVal;

        #endregion


        #region 页面初始化

        protected void Page_Load(object sender, EventArgs e)
        {

            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // The return ensures nothing below runs without a user id, since every range
                // lookup and setting save is keyed on strUserID.
                Server.Transfer("~/Error/FriendError.aspx");////页面地址更改为错误提示页面
                return;
            }

            // hid_BSNO is set only on the first load; on postbacks the hidden input keeps the
            // posted value.
            if (!IsPostBack)
            {


                if (Request.QueryString["id"] != null && Request.QueryString["id"].ToString().Trim() != "")
                {
                    hid_BSNO.Value = Request.QueryString["id"].ToString().Trim();
                }
                else
                {
                    // With no usable id a fixed value is used, so the range lookups below still
                    // get a non-empty key.
                    hid_BSNO.Value = "topseaeusername129481962859531250";
                }
            }


            // Checked on every request: a non-empty value means a column layout was posted.
            // Clearing it afterwards stops the same JSON, which hidden inputs carry back, from
            // being saved again on the next postback.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();//接收列设置值

                //根据客户编号与GID判断是插入还是修改数据
                SaveColumnSetting(strColumnVal);

                hid_setting.Value = "";

            }

            //列头顺序保存
            if (hid_header.Value.Trim() != "")
            {
                // The header order is saved through the same path as the column settings.
                strColumnVal = hid_header.Value.Trim();//接收列设置值

                SaveColumnSetting(strColumnVal);

                hid_header.Value = "";

            }



            //获取权限
            hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modOrderManagement");
            hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modOrderManagement");
            // hdenabled=false forces operate range "4", which disables all three buttons below,
            // but only when the visible range is not also "4".
            if (Request.QueryString["hdenabled"] != null)
            {
                if (Request.QueryString["hdenabled"].ToString() == "false")
                {
                    hdRangeO.Value = "4";
                }
            }
            string strWhere = "";
            // The buttons are changed only when the visible and operate ranges differ; for example
            // V "1" with O "4" disables them, while V "3" with O "3" leaves them enabled.
            if (hdRangeV.Value.Trim() != hdRangeO.Value.Trim())
            {
                // Range "0" leaves the buttons enabled and strWhere empty.
                if (hdRangeO.Value.Trim().Equals("0"))
                {
                }
                else if (hdRangeO.Value.Trim().Equals("1"))
                {
                    // Company level: an empty result for this user and BSNO means the order is
                    // outside the user's company, so editing is disabled.
                    strWhere = RangeDA.GetOrderManagementCompany(strUserID.Trim(), hid_BSNO.Value.Trim());
                    if (strWhere == "")
                    {
                        imgAdd.Disabled = true;
                        imgEdit.Disabled = true;
                        imgDel.Disabled = true;
                    }
                }
                else if (hdRangeO.Value.Trim().Equals("2"))
                {
                    // Department level, same rule as the company check.
                    strWhere = RangeDA.GetOrderManagementDEPT(strUserID.Trim(), hid_BSNO.Value.Trim());
                    if (strWhere == "")
                    {
                        imgAdd.Disabled = true;
                        imgEdit.Disabled = true;
                        imgDel.Disabled = true;
                    }
                }
                else if (hdRangeO.Value.Trim().Equals("3"))
                {
                    // Personal level, same rule again.
                    strWhere = RangeDA.GetOrderManagementPerson(strUserID.Trim(), hid_BSNO.Value.Trim());
                    if (strWhere == "")
                    {
                        imgAdd.Disabled = true;
                        imgEdit.Disabled = true;
                        imgDel.Disabled = true;
                    }
                }
                else if (hdRangeO.Value.Trim().Equals("4"))
                {
                    // Range "4" disables editing without any lookup.
                    imgAdd.Disabled = true;
                    imgEdit.Disabled = true;
                    imgDel.Disabled = true;
                }
            }

        }

        #endregion


        #region 表格删除操作 触发按钮

        protected void btDel_Click(object sender, EventArgs e)
        {
            // Page_Load runs before this click handler, so this repeats on the server the disabled
            // state it set for this request.
            if (imgDel.Disabled)
            {
                return;
            }
            if (hid_id.Value.Trim() != "")
            {
                // The condition is passed as a fragment that starts with " or", with single quotes
                // doubled. An empty return is success; any other text is shown in an alert and the
                // browser goes back.
                string returnValue = TopSeaeBillmanageDA.GetTopSeaeBillmanageDel(" or AS_ID='" + hid_id.Value.Trim().Replace("'", "''") + "'");

                if (returnValue != "")
                {
                    Response.Write("<script>alert('" + returnValue + "');history.back();</script>");
                }

            }

        }

        #endregion

        #region 自定义列方法
        /// <summary>
        /// 保存列类显示设置
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // GetPostEntity rethrows parse errors, so malformed JSON propagates out of Page_Load.
            JsonColumnGroupEntity jsonColumnGroupEntities = GetPostEntity(tempColumnVal);


            IList<JsonColumnEntity> jsonentities = new List<JsonColumnEntity>();

            UserSettingDA UserSettingDA = new UserSettingDA();

            UserSettingEntity userEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            // A null GID means no stored row exists for this user and type, so the else branch
            // inserts one.
            if (userEntity.GID != null)
            {
                ////根据主键更新用户数据表
                userEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                IList<GridColumnEntity> settingEntities = new List<GridColumnEntity>();

                // The stored XML is rebuilt into a GridEntity so that only the posted values
                // overwrite it.
                gridEntity = GetSettingXml(userEntity.Xml);

                gridEntity.PagePreCount = jsonColumnGroupEntities.ShowCount;


                // Columns are matched by Description, the caption, and only the first match is
                // used. Posted columns with no stored match are ignored, and stored columns that
                // were not posted keep their old values.
                foreach (JsonColumnEntity js in jsonColumnGroupEntities.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridEntities in gridEntity.Columns)
                    {
                        if (gridEntities.Description.Equals(js.col3))//固定列也是用文字传的
                        {
                            gridEntities.Description = js.col3;
                            gridEntities.Width = js.col5;
                            gridEntities.Index = js.col4;
                            // col6 of -1 marks a fixed column, which keeps its stored visibility.
                            if (!js.col6.Equals(-1))//固定行没有这列
                            {
                                gridEntities.VisibleState = js.col6;
                            }

                            break;
                        }

                    }


                }

                // CreateTime, GroupBy and the default page size come from the stored XML, so they
                // survive the update.
                userEntity.Xml = SaveUserSetting(gridEntity).OuterXml;

                int temp = UserSettingDA.UpdateUserSetting(userEntity);
            }
            else
            {

                // A row is inserted only when the JSON parsed to a non-null entity.
                if (jsonColumnGroupEntities != null)
                {
                    userEntity = new UserSettingEntity();

                    userEntity.GID = Guid.NewGuid().ToString();//GID的唯一约束

                    userEntity.Name = "SeaExportInfoBillOfLadingGridSetting";

                    userEntity.Description = "提单管理Grid设置";
                    userEntity.UserID = strUserID;
                    userEntity.Type = 2;//表示是列设置

                    string url = Request.Url.ToString();

                    // For a URL ending ".../Shipping/SeaExportInfoBillOfLading.aspx?id=5", strUrl
                    // is everything before the last slash and strPage is
                    // "SeaExportInfoBillOfLading.aspx?id=5", query string included.
                    string strUrl = url.Substring(0, url.LastIndexOf("/"));

                    string strPage = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);

                    userEntity.Url = strUrl;

                    userEntity.Page = strPage;

                    userEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    //设置保存条件
                    gridEntity.GID = userEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // New layouts always start with a default page size of 15; only PagePreCount
                    // comes from the post.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonColumnGroupEntities.ShowCount;


                    IList<GridColumnEntity> list = new List<GridColumnEntity>();

                    //必须循环进行设置，因为列重新排序了，所以名称和标题得不到
                    foreach (JsonColumnEntity js in jsonColumnGroupEntities.JsonColumnEntities)
                    {
                        GridColumnEntity gridEntities = new GridColumnEntity();

                        // Ordinary columns take their name and visibility from the post. Fixed
                        // columns (col6 -1) get a name from their caption and are stored as
                        // hidden; a caption not in the switch leaves Name unset.
                        if (!js.col6.Equals(-1))
                        {

                            gridEntities.Name = js.col2;//这里会产生问题：最新点击的列显示为最左边第一列，颜色为没有设置的数颜色
                            gridEntities.VisibleState = js.col6;
                            
                        }
                        else
                        {
                            switch (js.col3.Trim())
                            {
                                case "提单类型":
                                    gridEntities.Name = "BILLTYPE";
                                    break;
                                case "模板名称":
                                    gridEntities.Name = "TEMPLATE";
                                    break;
                                case "主提单号":
                                    gridEntities.Name = "MBLNO";
                                    break;
                                case "分提单号":
                                    gridEntities.Name = "HBLNO";
                                    break;
                            }

                            gridEntities.VisibleState = 0;//不可见
                        }

                        gridEntities.Description = js.col3;
                        gridEntities.Index = js.col4;
                        gridEntities.Width = js.col5;

                        list.Add(gridEntities);

                    }

                    gridEntity.Columns = list;


                    userEntity.Xml = SaveUserSetting(gridEntity).OuterXml;

                    int temp = UserSettingDA.InsertUserSetting(userEntity);

                    // The insert's return value is written into dvSaveState; the update branch
                    // writes nothing there.
                    dvSaveState.InnerHtml = temp.ToString();

                }


            }


        }


        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonColumnGroupEntities = new JsonColumnGroupEntity();//记录

            try
            {
                // Any result that is not a JsonColumnGroupEntity fails the cast, and that
                // exception is rethrown like a parse error.
                jsonColumnGroupEntities = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception e)
            {
                throw e;
            }


            return jsonColumnGroupEntities;
        }


        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {

            // The child order gid, userid, create-time, columns, group-by, page is what
            // GetSettingXml reads by index, so reordering or inserting elements breaks reading.
            XmlDocument doc = new XmlDocument();

            XmlElement rootElement = doc.CreateElement("user-settings");

            #region gid
            XmlElement gridElement = doc.CreateElement("gid");

            gridElement.InnerText = gridEntity.GID;

            rootElement.AppendChild(gridElement);

            #endregion

            #region userid
            XmlElement useridElement = doc.CreateElement("userid");

            useridElement.InnerText = gridEntity.UserID;

            rootElement.AppendChild(useridElement);
            #endregion

            #region create-time
            XmlElement createTimeElement = doc.CreateElement("create-time");

            // Written with DateTime.ToString and read back with DateTime.Parse, both using the
            // current culture.
            createTimeElement.InnerText = gridEntity.CreateTime.ToString();

            rootElement.AppendChild(createTimeElement);
            #endregion

            #region columns
            XmlElement columnsElement = doc.CreateElement("columns");

            foreach (GridColumnEntity gridEntities in gridEntity.Columns)
            {
                XmlElement columnElement = doc.CreateElement("column");

                XmlElement nameElement = doc.CreateElement("name");

                nameElement.InnerText = gridEntities.Name;

                columnElement.AppendChild(nameElement);




                XmlElement descriptionElement = doc.CreateElement("description");

                descriptionElement.InnerText = gridEntities.Description;

                columnElement.AppendChild(descriptionElement);




                // Index and width are written as integers and parsed back with int.Parse.
                XmlElement indexElement = doc.CreateElement("index");

                indexElement.InnerText = gridEntities.Index.ToString();

                columnElement.AppendChild(indexElement);


                XmlElement widthElement = doc.CreateElement("width");

                widthElement.InnerText = gridEntities.Width.ToString();

                columnElement.AppendChild(widthElement);

                ////表格设置界面会遇到toubu没有传递这个状态的问题
                XmlElement visibleElement = doc.CreateElement("visible");

                // GetSettingXml treats this fifth child as optional, so column entries without it
                // still load.
                visibleElement.InnerText = gridEntities.VisibleState.ToString();

                columnElement.AppendChild(visibleElement);

                columnsElement.AppendChild(columnElement);
            }

            rootElement.AppendChild(columnsElement);
            #endregion

            #region group-by
            XmlElement groupByElement = doc.CreateElement("group-by");

            groupByElement.InnerText = gridEntity.GroupBy;

            rootElement.AppendChild(groupByElement);
            #endregion

            #region page
            XmlElement pageElement = doc.CreateElement("page");

            XmlElement pageDefaultElement = doc.CreateElement("page-default");

            pageDefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();

            pageElement.AppendChild(pageDefaultElement);

            XmlElement pagePreElement = doc.CreateElement("page-pre");

            pagePreElement.InnerText = gridEntity.PagePreCount.ToString();

            pageElement.AppendChild(pagePreElement);

            rootElement.AppendChild(pageElement);
            #endregion

            doc.AppendChild(rootElement);
            return doc;

        }

        private GridEntity GetSettingXml(string strXml)
        {
            // Every value is read by position under the root, not by element name, matching the
            // order SaveUserSetting writes.
            XmlDocument doc = new XmlDocument();

            GridEntity gridEntity = new GridEntity();

            try
            {
                doc.LoadXml(strXml);

                // Children 0 to 2 are gid, userid and create-time; a bad date or missing node
                // throws and is rethrown to the caller.
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();

                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();

                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());


                IList<GridColumnEntity> gridEntities = new List<GridColumnEntity>();

                // i1 takes the column count once, before the loop, from the fourth child
                // ("columns").
                for (int i1 = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count, i = 0; i < i1; i++)
                {
                    GridColumnEntity gridEntity1 = new GridColumnEntity();

                    gridEntity1.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();

                    gridEntity1.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();

                    gridEntity1.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());

                    gridEntity1.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());

                    // Entries with only four children keep GridColumnEntity's default
                    // VisibleState.
                    if (doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        gridEntity1.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }

                    gridEntities.Add(gridEntity1);

                }

                gridEntity.Columns = gridEntities;

                // Child 4 is group-by; child 5 holds page-default then page-pre.
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());

                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());

            }
            catch (Exception e)
            {
                throw e;
            }

            return gridEntity;

        }

        #endregion




    }
}
