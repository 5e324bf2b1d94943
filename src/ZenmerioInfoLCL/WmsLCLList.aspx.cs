/*
 * Serves a list page that limits its toolbar actions according to the user's operate range and
 * saves each user's grid column layout. Page_Load needs a session user. When an id comes in the
 * query string and the visible and operate ranges differ, it asks RangeDA for an ownership value
 * for that record and calls getEnabled to disable the editing controls when that value is empty.
 * It then passes JSON layout payloads from two hidden fields to SaveColumnSetting, which either
 * merges a payload into the stored GridEntity or builds a new one. Layouts move between the
 * database and GridEntity as XML: SaveUserSetting writes a fixed element order and GetSettingXml
 * reads it back purely by position, so the two must stay in step.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Xml;
using System.Collections.Generic;
using JsonHelper;

namespace CalbeRo.ZenmerioInfoLCL
{
    public partial class WmsLCLList : System.Web.UI.Page
    {
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Holds the JSON payload being saved, taken from whichever hidden field Page_Load is
        /// handling at the time.
        /// </summary>
        private string strColumnVal;
        /// <summary>
        /// Settings type key that is passed with the user id to find this user's stored grid
        /// layout.
        /// </summary>
        private string strType = "46";
        #region 重写

        /// <summary>
        /// These are filled from session values in Page_Load, and each stays an empty string when
        /// its session key is missing.
        /// </summary>
        public string strUserID = "";
        public string strCompanyID = "";
        public string strShowName = "";
        public string strDeptName = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing USERID transfers the request to the error page and returns, so none of the
            // ownership or layout steps run without a user id.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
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
            
            //获取传值
            if (Request.QueryString["id"] != null)
            {
                // The id is kept in a hidden field, so the ownership lookups below and later
                // postbacks work on the same record number.
                hid_associatedno.Value = Request.QueryString["id"].ToString();

                #region 判断所有权
                RangeDA rangeDA = new RangeDA();
                //获取数据可视范围
                string RANGE = rangeDA.GetVISIBLERANGE(strUserID.Trim(), "modSeaImportLCLList");

                //获取操作范围
                string RANGEOPERATE = rangeDA.GetOPERATERANGE(strUserID.Trim(), "modSeaImportLCLList");

                string OWNERSHIP = "";
                // No per-record check runs when the two ranges are equal, and the controls keep
                // their rendered state. For example, visible "1" with operate "1" skips this
                // block, while visible "0" with operate "1" runs the company lookup.
                if (RANGE.Trim() != RANGEOPERATE.Trim())
                {
                    #region 判断对象所有权
                    // Operate range "0" leaves the controls enabled and makes no lookup.
                    if (RANGEOPERATE.Trim().Equals("0"))
                    {
                    }
                    else if (RANGEOPERATE.Trim().Equals("1"))//公司
                    {
                        // An empty lookup result counts as not owning the record and disables
                        // editing. Any non-empty string leaves the controls enabled, and the
                        // department and person branches below follow the same rule.
                        OWNERSHIP = rangeDA.GetSeaImportLCLListCompany(strUserID, hid_associatedno.Value.Trim());

                        if (OWNERSHIP == "")
                        {
                            getEnabled();
                        }
                    }
                    else if (RANGEOPERATE.Trim().Equals("2"))//部门
                    {
                        OWNERSHIP = rangeDA.GetSeaImportLCLListDEPT(strUserID, hid_associatedno.Value.Trim());

                        if (OWNERSHIP == "")
                        {
                            getEnabled();
                        }
                    }
                    else if (RANGEOPERATE.Trim().Equals("3"))//个人
                    {
                        OWNERSHIP = rangeDA.GetSeaImportLCLListPerson(strUserID, hid_associatedno.Value.Trim());

                        if (OWNERSHIP == "")
                        {
                            getEnabled();
                        }
                    }
                    else if (RANGEOPERATE.Trim().Equals("4"))//无权限
                    {
                        // Operate range "4" disables the controls without a lookup. Any value
                        // outside "0" to "4" matches no branch and leaves them enabled.
                        getEnabled();
                    }
                    #endregion
                }
                #endregion
            }
            else
            {
                // Without an id no ownership check runs, so the editing controls stay as rendered.
                hid_associatedno.Value = "";
            }

            // Both hidden fields can carry a payload in one request, and each is saved in turn.
            // When both are set, the header payload is applied after the settings payload for the
            // same user.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                // Clearing the field makes it render empty, so the same payload is not saved again
                // on the next postback.
                hid_setting.Value = "";
            }

            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
           
        }
        #endregion

        #region 所有权限控制
        /// <summary>
        /// Puts the page into read-only mode: hdIsEnabled becomes "false" and the add, copy-add,
        /// edit, delete, refresh and both lock buttons are disabled. getNotEnabled below is its
        /// exact inverse and resets the flag to an empty string.
        /// </summary>
        public void getEnabled()
        {
            hdIsEnabled.Value = "false";
            imgAdd.Disabled = true;
            divcopyadd.Disabled = true;
            imgEdit.Disabled = true;
            imgDel.Disabled = true;
            imgFresh.Disabled = true;
            btislock.Disabled = true;
            btnotislock.Disabled = true;
        }

        public void getNotEnabled()
        {
            hdIsEnabled.Value = "";
            imgAdd.Disabled = false;
            divcopyadd.Disabled = false;
            imgEdit.Disabled = false;
            imgDel.Disabled = false;
            imgFresh.Disabled = false;
            btislock.Disabled = false;
            btnotislock.Disabled = false;
        }
        #endregion
        #region 保存grid设置
        /// <summary>
        /// A non-null GID on the looked-up setting is taken to mean a layout is already stored. In
        /// that case the stored XML is parsed, the page size and matching columns are updated, and
        /// the XML is written back; incoming columns with no match are ignored. Otherwise a new
        /// GridEntity is built from every incoming column and inserted.
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity jsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> aa = new List<JsonColumnEntity>();
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                IList<GridColumnEntity> columnEntity = new List<GridColumnEntity>();
                gridEntity = GetSettingXml(userSettingEntity.Xml);
                // The page size from the payload always replaces the stored one.
                gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;

                foreach (JsonColumnEntity jsonEntity in jsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity entity in gridEntity.Columns)
                    {
                        // Columns are matched by header text (col3), not by Name, so a stored
                        // column whose header differs from the incoming text is left unchanged.
                        if (entity.Description.Equals(jsonEntity.col3))
                        {
                            entity.Description = jsonEntity.col3;
                            entity.Width = jsonEntity.col5;
                            entity.Index = jsonEntity.col4;
                            // A col6 of -1 means the payload carries no visibility, so the stored
                            // VisibleState is kept. Any other value overwrites it.
                            if (jsonEntity.col6 != -1)
                            {
                                entity.VisibleState = jsonEntity.col6;
                            }
                            // Only the first stored column with a matching header is updated.
                            break;
                        }
                    }
                }
                // The layout is serialised again in stored column order, and the updated Index
                // values carry the user's new ordering.
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int Flag = userSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                // A payload that parsed to null saves nothing.
                if (jsonColumnGroupEntity != null)
                {
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = System.Guid.NewGuid().ToString();//设置GID
                    userSettingEntity.Name = "WmsLCLListGridSetting";//表格标识
                    userSettingEntity.Description = "入库Grid设置";//表格描述
                    userSettingEntity.UserID = strUserID;//设置UserID
                    userSettingEntity.Type = 1;//设置查看类型
                    string Url = Request.Url.ToString();
                    string Path = Url.Substring(0, Url.LastIndexOf("/"));
                    string strCurrentPage = Url.Substring(Url.LastIndexOf("/") + 1, Url.Length - Url.LastIndexOf("/") - 1);
                    userSettingEntity.Url = Path;//设置页面地址
                    userSettingEntity.Page = strCurrentPage;//设置页面名称

                    userSettingEntity.CreateUser = strUserID;//设置创建人

                    GridEntity gridEntity = new GridEntity();
                    // The same new GUID serves as the setting row's GID and as the gid written
                    // into the XML.
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // A new layout starts with a default page size of 15, while PagePreCount takes
                    // the count from the payload.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;

                    List<GridColumnEntity> columnEntity = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity jsonEntity in jsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity entity = new GridColumnEntity();
                        // With an explicit visibility the column keeps the name sent as col2. With
                        // -1 the name is derived from the header text below and the column is
                        // stored with VisibleState 0.
                        if (jsonEntity.col6 != -1)
                        {
                            entity.Name = jsonEntity.col2;
                            entity.VisibleState = jsonEntity.col6;                            
                        }
                        else
                        {
                            // A header text not listed here leaves Name unassigned, and the column
                            // is still added.
                            switch (jsonEntity.col3.Trim())
                            {
                                case "入库单号":
                                    entity.Name = "BSNO";
                                    break;
                                case "货主":
                                    entity.Name = "CLIENTNAME";
                                    break;
                                case "合同号":
                                    entity.Name = "CONTRACTNO";
                                    break;
                                case "提单号":
                                    entity.Name = "BLNO";
                                    break;
                                case "箱号":
                                    entity.Name = "CNTRNO";
                                    break;
                                case "品名":
                                    entity.Name = "GOODSNAME";
                                    break;
                                case "型号":
                                    entity.Name = "GOODSMODEL";
                                    break;
                                case "件数":
                                    entity.Name = "GOODSPACK";
                                    break;
                                case "重量":
                                    entity.Name = "GOODSKGS";
                                    break;
                                case "仓库名称":
                                    entity.Name = "STORAGENAME";
                                    break;
                                case "入库数量":
                                    entity.Name = "GOODSRKSL";
                                    break;
                                case "出库数量":
                                    entity.Name = "GOODSPFSL";
                                    break;
                                case "入库日期":
                                    entity.Name = "DODATE";
                                    break;
                            }

                            entity.VisibleState = 0;
                        }
                        entity.Description = jsonEntity.col3;
                        entity.Index = jsonEntity.col4;
                        entity.Width = jsonEntity.col5;                                            
                        columnEntity.Add(entity);
                    }

                    // Columns are stored in the order they arrive in the payload.
                    gridEntity.Columns = columnEntity;
                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int Flag = userSettingDA.InsertUserSetting(userSettingEntity);
                    // Only the insert path writes its result flag to the page; the update path
                    // leaves dvSaveState untouched.
                    dvSaveState.InnerHtml = Flag.ToString();
                }
            }
        }
        /// <summary>
        /// Deserialises the posted JSON with the JsonHelper serializer and casts the result. A
        /// parse failure or a payload of another type is rethrown, which aborts the save in
        /// SaveColumnSetting.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonColumnGroupEntity = new JsonColumnGroupEntity();
            try
            {
                jsonColumnGroupEntity = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jsonColumnGroupEntity;
        }

        /// <summary>
        /// 从实体类中解析出Xml,便于保存到数据库中
        /// </summary>
        /// <param name="gridEntity">实体类</param>
        /// <returns>解析出的Xml</returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // The element order here is a contract with GetSettingXml, which reads by index: gid,
            // userid, create-time, columns, group-by and page at the root, and name, description,
            // index, width and visible inside each column.
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement rootElement = xmlDocument.CreateElement("user-settings");//根元素
            XmlElement gidElement = xmlDocument.CreateElement("gid");//gid元素
            gidElement.InnerText = gridEntity.GID;
            rootElement.AppendChild(gidElement);

            XmlElement useridElement = xmlDocument.CreateElement("userid");//userid元素
            useridElement.InnerText = gridEntity.UserID;
            rootElement.AppendChild(useridElement);

            XmlElement createtimeElement = xmlDocument.CreateElement("create-time");//createtime元素
            createtimeElement.InnerText = gridEntity.CreateTime.ToString();
            rootElement.AppendChild(createtimeElement);

            XmlElement columnsElement = xmlDocument.CreateElement("columns");//Columns元素
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                XmlElement columnElement = xmlDocument.CreateElement("column");//Column元素

                XmlElement columnName = xmlDocument.CreateElement("name");//Column的Name
                columnName.InnerText = columnEntity.Name;
                columnElement.AppendChild(columnName);

                XmlElement columnDescription = xmlDocument.CreateElement("description");//Column的Description
                columnDescription.InnerText = columnEntity.Description;
                columnElement.AppendChild(columnDescription);

                XmlElement columnIndex = xmlDocument.CreateElement("index");//Column的Index
                columnIndex.InnerText = columnEntity.Index.ToString();
                columnElement.AppendChild(columnIndex);

                XmlElement columnWidth = xmlDocument.CreateElement("width");//Column的Width
                columnWidth.InnerText = columnEntity.Width.ToString();
                columnElement.AppendChild(columnWidth);

                XmlElement columnVisible = xmlDocument.CreateElement("visible");//Column的VisibleState
                columnVisible.InnerText = columnEntity.VisibleState.ToString();
                columnElement.AppendChild(columnVisible);

                columnsElement.AppendChild(columnElement);
            }
            rootElement.AppendChild(columnsElement);

            XmlElement groupByElement = xmlDocument.CreateElement("group-by");//GroupBy元素
            groupByElement.InnerText = gridEntity.GroupBy;
            rootElement.AppendChild(groupByElement);

            XmlElement pageElement = xmlDocument.CreateElement("page");//Page元素
            XmlElement pageDefaultElement = xmlDocument.CreateElement("page-default");//Page的DefaultPrePageCount
            pageDefaultElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            pageElement.AppendChild(pageDefaultElement);

            XmlElement pagePreElement = xmlDocument.CreateElement("page-pre");//Page的PagePreCount
            pagePreElement.InnerText = gridEntity.PagePreCount.ToString();
            pageElement.AppendChild(pagePreElement);

            rootElement.AppendChild(pageElement);
            xmlDocument.AppendChild(rootElement);

            return xmlDocument;
        }

        /// <summary>
        /// 从Xml中解析出实体类
        /// </summary>
        /// <param name="strXml">Xml字符串</param>
        /// <returns>实体类</returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument doc = new XmlDocument();
            // A null XmlResolver stops LoadXml from resolving external entities or DTDs referenced
            // by the stored XML.
            doc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                doc.LoadXml(strXml);
                // ChildNodes[0] is taken as the root element, which holds for documents written by
                // SaveUserSetting because nothing is appended before the root.
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // The create-time text is parsed with the current culture, the same
                // culture-dependent form that ToString writes when saving.
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> columnEntities = new List<GridColumnEntity>();
                int ColumnCount = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;

                for (int i = 0; i < ColumnCount; i++)
                {
                    GridColumnEntity tempEntity = new GridColumnEntity();
                    tempEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    tempEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Index, width and visibility must be integer text. A missing or non-numeric
                    // node throws, and the exception is rethrown to SaveColumnSetting.
                    tempEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    tempEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    tempEntity.VisibleState = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    columnEntities.Add(tempEntity);
                }
                gridEntity.Columns = columnEntities;
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element holds page-default and then page-pre, in the order
                // SaveUserSetting appends them.
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
        #endregion

        /// <summary>
        /// Assigns the names NAME through USERNAME the integer positions 0 to 4.
        /// </summary>
        public enum SqlName : int
        {
            NAME = 0,
            LOGTYPE = 1,
            LOGTIME = 2,
            LOGCONTENT = 3,
            USERNAME = 4,
        }
    }
}
