/*
 * Backs the page for one record's bill-of-lading grid. Every request needs a user id in the
 * session, and the record id is fixed from the query string on the first load. Any grid layout the
 * client posts through hidden fields is saved, and then the add, edit and delete controls are
 * turned off when the user's operate range forbids them. Layouts are kept per user as XML:
 * SaveColumnSetting parses the posted JSON with GetPostEntity, merges it into what GetSettingXml
 * reads (or builds a new grid), and writes it back through SaveUserSetting. btDel_Click turns the
 * selected ids into an OR chain of AS_ID conditions for the delete.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CalbeRo.Models; 
using CalbeRo.EntityDA;
using JsonHelper;




namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoHBL : System.Web.UI.Page
    {
        /// <summary>
        /// Data-access instance used by btDel_Click to run the delete.
        /// </summary>
        TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        /// <summary>
        /// Supplies the permission range codes and the record-scoped company, department and person
        /// checks that Page_Load uses.
        /// </summary>
        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Filled from the session on every request before any other work, so each method below
        /// reads a non-empty id only after Page_Load has passed its session check.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Type key passed with the user id when the saved layout is looked up; new rows are
        /// inserted with Type = 2, which keeps the lookup and the insert in step.
        /// </summary>
        private string strType = "2";
        private string strColumnVal;

        public enum SqlName : int
        {
            NAME = 0,
            LOGTYPE = 1,
            LOGTIME = 2,
            LOGCONTENT = 3,
            USERNAME = 4,
        }
        
        #region 事件
        /// <summary>
        /// Order matters: session check, record id, pending layout saves, then permission ranges.
        /// Click handlers such as btDel_Click run after this and rely on the Disabled flags it
        /// sets.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request is transferred to the error page, and the return
            // stops permission lookups from running with an empty id.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // The id is read only on the first load; on postbacks hid_BSNO keeps its posted value,
            // so later requests keep working on the same record.
            if (!IsPostBack)
            {
                //id
                if (Request.QueryString["id"] != null && Request.QueryString["id"].ToString().Trim() != "")
                {
                    hid_BSNO.Value = Request.QueryString["id"].ToString().Trim();
                }
                else
                {
                    // With a missing or blank id, a fixed record key is used instead.
                    hid_BSNO.Value = "topseaeusername129481962859531250";
                }
            }
            //修改后保存设置
            if (hid_setting.Value.Trim() != "")
            {
                //strColumnVal记录配置值
                strColumnVal = hid_setting.Value.Trim().ToString();
                //保存配置
                SaveColumnSetting(strColumnVal);
                // Clearing the field after saving keeps the same layout from being saved again on
                // the next postback.
                hid_setting.Value = "";
            }
            if (hid_header.Value.Trim() != "")
            {
                //strColumnVal记录配置值
                strColumnVal = hid_header.Value.Trim().ToString();
                //保存配置
                SaveColumnSetting(strColumnVal);
                // Both hidden fields can arrive on one postback. If no row existed, the
                // hid_setting save inserts one, and this second save then finds it and updates it.
                hid_header.Value = "";
            }

            //获取是否有显示权限
            hdRangeV.Value = this.RangeDA.GetVISIBLERANGE(this.strUserID.Trim(), "modOrderManagement");

            //获取是否有操作权限
            hdRangeO.Value = this.RangeDA.GetOPERATERANGE(this.strUserID.Trim(), "modOrderManagement");
            // hdenabled=false forces the operate range to "4". That disables editing only through
            // the branch below, which runs only when the two ranges differ, for example visible
            // "0" with forced operate "4".
            if (Request.QueryString["hdenabled"] != null)
            {
                if (Request.QueryString["hdenabled"].ToString() == "false")
                {
                    hdRangeO.Value = "4";
                }
            }
            String strRange = "";            
            // When the visible and operate codes are equal, nothing is disabled. Otherwise "0"
            // leaves everything enabled, "1" to "3" check this record against the user's company,
            // department or person scope, and "4" disables the four controls outright.
            if (!hdRangeV.Value.Trim().Equals(hdRangeO.Value.Trim()))
            {
                if (hdRangeO.Value.Trim().Equals("0"))
                {
                    //操作权限：全部
                }
                else if (hdRangeO.Value.Trim().Equals("1"))
                {
                    // An empty string from the company-scope lookup for this user and record
                    // disables add, edit, delete and btNpsesa. The department and person branches
                    // below follow the same rule.
                    strRange = this.RangeDA.GetOrderManagementCompany(this.strUserID.Trim(), this.hid_BSNO.Value.Trim());
                    if ("".Equals(strRange))
                    {
                        this.imgAdd.Disabled = true;
                        this.imgEdit.Disabled = true;
                        this.imgDel.Disabled = true;
                        this.btNpsesa.Disabled = true;
                    }

                }
                else if (hdRangeO.Value.Trim().Equals("2"))
                {
                    strRange = this.RangeDA.GetOrderManagementDEPT(this.strUserID.Trim(), this.hid_BSNO.Value.Trim());
                    if ("".Equals(strRange))
                    {
                        this.imgAdd.Disabled = true;
                        this.imgEdit.Disabled = true;
                        this.imgDel.Disabled = true;
                        this.btNpsesa.Disabled = true;
                    }
                }
                else if (hdRangeO.Value.Trim().Equals("3"))
                {
                    strRange = this.RangeDA.GetOrderManagementPerson(this.strUserID.Trim(), this.hid_BSNO.Value.Trim());
                    if ("".Equals(strRange))
                    {
                        this.imgAdd.Disabled = true;
                        this.imgEdit.Disabled = true;
                        this.imgDel.Disabled = true;
                        this.btNpsesa.Disabled = true;
                    }
                }
                else if (hdRangeO.Value.Trim().Equals("4"))
                {
                    this.imgAdd.Disabled = true;
                    this.imgEdit.Disabled = true;
                    this.imgDel.Disabled = true;
                    this.btNpsesa.Disabled = true;
                }
            }              
        }
        protected void btDel_Click(object sender, EventArgs e)
        {
            // Page_Load has already set this flag for the current request, so a delete posted
            // while the image is disabled does nothing.
            if (this.imgDel.Disabled)
            {
                return;
            }
            //删除
            String strWhere = "";
            if (hid_id.Value.Trim() != "")
            {
                // hid_id holds comma-separated ids, and empty entries are dropped, so "7,,9"
                // yields two ids. An empty hid_id skips the whole delete.
                String[] str = hid_id.Value.Trim().Split(new String[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < str.Length; i++)
                {
                    // Every condition starts with " or", so "7,9" produces " or AS_ID='7' or
                    // AS_ID='9'", which is handed as-is to the data layer.
                    strWhere = strWhere + " or AS_ID='" + str[i].ToString().Trim() + "'";
                }

                strWhere = TopSeaeBillmanageDA.GetTopSeaeBillmanageDel(strWhere);
                // The returned string reuses strWhere. An empty result returns silently, and any
                // other value shows the failure alert.
                if ("" == strWhere)
                {
                    return;
                }

                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>alert('删除失败！');</script>");
           }
        }
        #endregion

        #region (方法)保存配置
        /// <summary>
        /// 保存拖拽配置
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(String tempColumnVal)
        {
            // The posted JSON is parsed first. An existing row for this user and type is merged
            // and updated; otherwise a new grid is built from the post alone and inserted.
            JsonColumnGroupEntity postEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> JsonColumnEntity = new List<JsonColumnEntity>();
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSetEntity = userSettingDA.GetUserSettingByUserIDType(this.strUserID, this.strType);
            // A null GID marks that no saved layout exists yet for this user and type.
            if (userSetEntity.GID != null)
            {
                userSetEntity.ModifiedUser = this.strUserID;
                GridEntity gridSetting = null;
                IList<GridColumnEntity> GridColumnEntity = new List<GridColumnEntity>();
                gridSetting = GetSettingXml(userSetEntity.Xml);
                // The page size posted by the client always replaces the stored one.
                gridSetting.PagePreCount = postEntity.ShowCount;

                // Posted columns are matched to stored ones by equal Description, and the first
                // match wins through the break. Posted columns with no match are ignored, and
                // stored columns that were not posted keep their old width, index and visibility.
                foreach (JsonColumnEntity item2 in postEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity item1 in gridSetting.Columns)
                    {
                        if (item1.Description.Equals(item2.col3))
                        {
                            item1.Description = item2.col3;
                            item1.Width = item2.col5;
                            item1.Index = item2.col4;
                            // A posted col6 of -1 leaves the stored visibility unchanged.
                            if (item2.col6 != -1)
                            {
                                item1.VisibleState = item2.col6;
                            }
                            break;
                        }
                    }
                }

                // The whole XML is regenerated from the merged entity and replaces the stored
                // text. GID, user and create time are carried over from the parsed XML.
                userSetEntity.Xml = this.SaveUserSetting(gridSetting).OuterXml;
                int result = userSettingDA.UpdateUserSetting(userSetEntity);
            }
            else
            {
                // A row is created only when the post parsed to a non-null entity.
                if (postEntity != null)
                {
                    userSetEntity = new UserSettingEntity();

                    // The same new GID is written to the setting row and to the gid element of its
                    // XML.
                    userSetEntity.GID = System.Guid.NewGuid().ToString();
                    //一个模块一套配置
                    userSetEntity.Name = "SeaExportInfoBillOfLadingGridSetting";
                    userSetEntity.Description = "提单管理Grid设置";
                    userSetEntity.UserID = this.strUserID;
                    userSetEntity.Type = 2;

                    // The URL is split at its last slash. For
                    // ".../Shipping/SeaExportInfoHBL.aspx?id=5", Url becomes ".../Shipping" and
                    // Page becomes "SeaExportInfoHBL.aspx?id=5", query string included.
                    String url = Request.Url.ToString();
                    String path = url.Substring(0, url.LastIndexOf("/"));
                    String page = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    userSetEntity.Url = path;
                    userSetEntity.Page = page;
                    userSetEntity.CreateUser = this.strUserID;

                    GridEntity gridSetting = new GridEntity();
                    gridSetting.GID = userSetEntity.GID;
                    gridSetting.UserID = this.strUserID;
                    gridSetting.GroupBy = "";
                    // New grids start with a default page size of 15, while the current page size
                    // comes from the post.
                    gridSetting.DefaultPrePageCount = 15;
                    gridSetting.PagePreCount = postEntity.ShowCount;
                    IList<GridColumnEntity> GridColumnEntity = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity item in postEntity.JsonColumnEntities)
                    {
                        GridColumnEntity tempGrid = new GridColumnEntity();
                        // A col6 other than -1 supplies the name (col2) and visibility. For -1,
                        // the name comes from the header text, where only the four known headers
                        // map to BILLTYPE, TEMPLATE, MBLNO and HBLNO and any other header leaves
                        // Name unset, and visibility is 0.
                        if (item.col6 != -1)
                        {
                            tempGrid.Name = item.col2;
                            tempGrid.VisibleState = item.col6;
                        }
                        else
                        {
                            switch (item.col3.Trim())
                            {
                                case "类型":
                                    tempGrid.Name = "BILLTYPE";
                                    break;
                                case "模板名称":
                                    tempGrid.Name = "TEMPLATE";
                                    break;
                                case "主提单号":
                                    tempGrid.Name = "MBLNO";
                                    break;
                                case "分提单号":
                                    tempGrid.Name = "HBLNO";
                                    break;
                                default: break;
                            }
                            tempGrid.VisibleState = 0;
                        }
                        tempGrid.Description = item.col3;
                        tempGrid.Index = item.col4;
                        tempGrid.Width = item.col5;
                        GridColumnEntity.Add(tempGrid);
                    }
                    gridSetting.Columns = GridColumnEntity;
                    userSetEntity.Xml = this.SaveUserSetting(gridSetting).OuterXml;
                    int result = userSettingDA.InsertUserSetting(userSetEntity);
                    // The insert result is shown in dvSaveState; the update path writes nothing
                    // there.
                    dvSaveState.InnerHtml = result.ToString();
                }
            }


        }

        /// <summary>
        /// 反序列化.
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(String tempValue)
        {
            JsonColumnGroupEntity jsonColGroupEntity = new JsonColumnGroupEntity();

            try
            {
                // The parsed object is cast to the group entity, so JSON of another shape fails
                // here and the exception reaches Page_Load.
                jsonColGroupEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return jsonColGroupEntity;
        }

        /// <summary>
        /// Gid,UserID,CreateTime,Columns. 
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Element order is a contract with GetSettingXml, which reads by position: gid,
            // userid, create-time, columns, group-by, page under the root, and name, description,
            // index, width, visible under each column. Reordering or inserting elements breaks
            // reading.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlRoot = xmlDoc.CreateElement("user-settings");

            XmlElement gidElement = xmlDoc.CreateElement("gid");
            gidElement.InnerText = gridEntity.GID;
            xmlRoot.AppendChild(gidElement);

            XmlElement userIDElement = xmlDoc.CreateElement("userid");
            userIDElement.InnerText = gridEntity.UserID;
            xmlRoot.AppendChild(userIDElement);

            XmlElement createTimeElement = xmlDoc.CreateElement("create-time");
            // Written with the current culture's date format, which DateTime.Parse in
            // GetSettingXml reads back under the same culture.
            createTimeElement.InnerText = gridEntity.CreateTime.ToString();
            xmlRoot.AppendChild(createTimeElement);

            XmlElement columnsElement = xmlDoc.CreateElement("columns");

            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                XmlElement columnElement = xmlDoc.CreateElement("column");

                XmlElement columnNameElement = xmlDoc.CreateElement("name");
                columnNameElement.InnerText = item.Name;
                columnElement.AppendChild(columnNameElement);

                XmlElement columnDescriptionElement = xmlDoc.CreateElement("description");
                columnDescriptionElement.InnerText = item.Description;
                columnElement.AppendChild(columnDescriptionElement);

                XmlElement columnIndexElement = xmlDoc.CreateElement("index");
                columnIndexElement.InnerText = item.Index.ToString();
                columnElement.AppendChild(columnIndexElement);

                XmlElement columnWidthElement = xmlDoc.CreateElement("width");
                columnWidthElement.InnerText = item.Width.ToString();
                columnElement.AppendChild(columnWidthElement);

                XmlElement columnVisibleElement = xmlDoc.CreateElement("visible");
                columnVisibleElement.InnerText = item.VisibleState.ToString();
                columnElement.AppendChild(columnVisibleElement);

                columnsElement.AppendChild(columnElement);
            }

            xmlRoot.AppendChild(columnsElement);

            XmlElement groupByElement = xmlDoc.CreateElement("group-by");
            groupByElement.InnerText = gridEntity.GroupBy;
            xmlRoot.AppendChild(groupByElement);

            // Holds page-default then page-pre, read back as children 0 and 1.
            XmlElement pageElement = xmlDoc.CreateElement("page");

            XmlElement pagedefaultElement = xmlDoc.CreateElement("page-default");
            pagedefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(pagedefaultElement);
            XmlElement pageelement = xmlDoc.CreateElement("page-pre");
            pageelement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(pageelement);

            xmlRoot.AppendChild(pageElement);
            xmlDoc.AppendChild(xmlRoot);

            return xmlDoc;
        }

        /// <summary>
        ///  读取保存的Grid配置XML.
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(String strXml)
        {
            // ChildNodes[0] must be the root element, which holds because SaveUserSetting writes
            // no XML declaration. A missing element or a non-numeric index, width, visibility or
            // page value throws, and the exception is passed on to the caller.
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);

                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> GridColumnEntity = new List<GridColumnEntity>();
                // The number of column elements drives the loop, so an empty columns element
                // yields an empty column list.
                int cnt = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < cnt; i++)
                {
                    GridColumnEntity tempEntity = new GridColumnEntity();
                    tempEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    tempEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    tempEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    tempEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    tempEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());

                    GridColumnEntity.Add(tempEntity);
                }

                gridEntity.Columns = GridColumnEntity;
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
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
