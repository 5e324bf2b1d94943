/*
 * Code-behind for the client visit list page. Each load reads the user from session, or transfers
 * to the error page when no user ID is present. It then loads the module's visible and operate
 * ranges into hidden fields and carries the client id from the query string into the page. It also
 * saves any grid column layout the client posted as JSON in hid_setting or hid_header.
 * SaveColumnSetting parses that JSON with GetPostEntity, then either merges it into the user's
 * stored layout (read back by GetSettingXml) or builds a new one, and stores the XML produced by
 * SaveUserSetting; those two methods must keep the same element order.
 */
using System;
using System.Data;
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

namespace CalbeRo.CRM
{
    public partial class CRMClientVisitList : System.Web.UI.Page
    {
        /// <summary>
        /// Data-access object used only by ddlVISITWAY_Load to run the visit-way query.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Supplies the visible and operate ranges for the current user and module key.
        /// </summary>
        RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// Filled from session on each load; strShowName, strCompanyID and strDeptName stay null
        /// when their session key is missing.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        /// <summary>
        /// Type key passed to GetUserSettingByUserIDType to find this user's stored grid layout
        /// record.
        /// </summary>
        private string strType = "46";
        /// <summary>
        /// Holds the JSON text most recently taken from hid_setting or hid_header before it is
        /// saved.
        /// </summary>
        private string strColumnVal="";         //当前列索引

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a user ID the request goes to the error page, and the return stops the rest
            // of Page_Load from running with a null user.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else { Server.Transfer("~/Error/FriendError.aspx"); return; }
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
            //权限range
            hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCRMClientVisitList");
            hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modCRMClientVisitList");
            hdRange.Value = "";

            // Only an operate range of exactly "4" after trimming disables the three buttons; any
            // other value leaves them enabled.
            if (hdRangeO.Value.Trim().Equals("4")) //如果是只读权限
            {
                imgAdd.Disabled = true;
                imgEdit.Disabled = true;
                imgDel.Disabled = true;
            }
            //客户档案
            if (Request.QueryString["id"] != null && Request.QueryString["id"].ToString() != "")
            {
                // The client id is kept in ViewState and copied to hd_clientgid; a missing or
                // empty id leaves hd_clientgid empty.
                ViewState["GID"] = Request.QueryString["id"].ToString();
                hd_clientgid.Value = ViewState["GID"].ToString().Trim();
            }
            else
            {
                hd_clientgid.Value = "";
            }

            // Each hidden field is cleared after saving so the same layout is not saved again on
            // the next postback. If both fields carry JSON, both are saved in turn, so the header
            // value is applied last.
            if (hid_setting.Value.Trim()!="")
            {
                strColumnVal = hid_setting.Value.Trim();
                //设置Grid
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }
            if (hid_header.Value.Trim()!="")
            {
                strColumnVal = hid_header.Value.Trim();
                //设置Grid
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }

            // Registered on every load so initComboSALE runs in the browser each time the page is
            // rendered.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key", "<script>initComboSALE();</script>");
        }

        /// <summary>
        /// Saves one posted column layout for the current user and strType. An existing record is
        /// updated by merging; when none exists a new record is inserted.
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity Entity = GetPostEntity(tempColumnVal);
            UserSettingDA UserSettingDA=new UserSettingDA();
            // A record counts as present only when its GID is non-null; the returned entity itself
            // is used without a null check.
            UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            //设置列表排序
            if (UserSettingEntity.GID!=null)//更新当前设置
            {
                GridEntity gridEntity = null;
                UserSettingEntity.ModifiedUser = strUserID;
                // The stored XML is parsed back into a GridEntity so posted values can be merged
                // onto it.
                gridEntity = GetSettingXml(UserSettingEntity.Xml);
                gridEntity.PagePreCount = Entity.ShowCount;
                // Posted columns are matched to stored ones by caption (col3 against Description),
                // not by name. Unmatched posted columns are ignored, and stored columns that were
                // not posted keep their values. Example: stored "件数" with index 3, width 80,
                // visible 1, posted with col4 5, col5 120, col6 -1, becomes index 5, width 120,
                // visible 1.
                foreach (JsonColumnEntity tempEntity in Entity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity tempGridColumnEntity in gridEntity.Columns)
                    {
                        if (tempGridColumnEntity.Description.Equals(tempEntity.col3))
                        {
                            tempGridColumnEntity.Description = tempEntity.col3;
                            tempGridColumnEntity.Width = tempEntity.col5;
                            tempGridColumnEntity.Index = tempEntity.col4;
                            // A col6 of -1 means the posted column carries no visibility, so the
                            // stored one is kept.
                            if (tempEntity.col6 != -1)
                            {
                                tempGridColumnEntity.VisibleState = tempEntity.col6;
                            }
                            break;
                        }
                    }
                }
                // The whole XML document is regenerated from the merged entity before the record
                // is updated.
                UserSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int tipCount = UserSettingDA.UpdateUserSetting(UserSettingEntity);
            }
            else
            {
                //新一个Grid默认设置
                if (Entity != null)
                {
                    // First save for this user and type: a new record gets a fresh GUID, and its
                    // grid is built only from the posted columns.
                    UserSettingEntity = new UserSettingEntity();
                    UserSettingEntity.GID = Guid.NewGuid().ToString();
                    UserSettingEntity.Name = "WmsListGridSetting";
                    UserSettingEntity.Description = "入库Grid设置";
                    UserSettingEntity.UserID = strUserID;
                    UserSettingEntity.Type = 1;
                    // The request URL is split at its last slash. For a URL ending in
                    // /CRM/CRMClientVisitList.aspx, Url keeps everything before that slash and
                    // Page is CRMClientVisitList.aspx; any query string stays in Page.
                    string strurl = Request.Url.ToString();
                    string temp = strurl.Substring(0, strurl.LastIndexOf("/"));
                    string strPage = strurl.Substring(strurl.LastIndexOf("/") + 1, strurl.Length - strurl.LastIndexOf("/")-1);
                   
                    UserSettingEntity.Url =temp;
                    UserSettingEntity.Page = strPage;
                    UserSettingEntity.CreateUser = strUserID;
                    GridEntity tempGridEntity = new GridEntity();
                    tempGridEntity.GID = UserSettingEntity.GID;
                    tempGridEntity.UserID = strUserID;
                    tempGridEntity.GroupBy = "";//默认String.Empty
                    // Default page size is fixed at 15, while the current page size comes from the
                    // posted ShowCount.
                    tempGridEntity.DefaultPrePageCount = 15;// 如果修改固定行数，ListView重新设置一次默认值15
                    tempGridEntity.PagePreCount = Entity.ShowCount;
                    List<GridColumnEntity> tempList = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity tempEntity in Entity.JsonColumnEntities)
                    {
                        GridColumnEntity tempGridColumnEntity = new GridColumnEntity();
                        // A col6 other than -1 supplies both the field name (col2) and visibility.
                        // Otherwise the name comes from the caption switch below and the column
                        // starts hidden; a caption not listed there leaves Name unset.
                        if (tempEntity.col6!=-1)//原有数据
                        {
                            tempGridColumnEntity.Name = tempEntity.col2;
                            tempGridColumnEntity.VisibleState = tempEntity.col6;
        
                        }
                        else//需要设置 col1 col2 col6 三个属性
                        {
                            switch (tempEntity.col3.Trim())
                            {
                                case "入库单号":
                                    tempGridColumnEntity.Name = "BSNO";
                                    break;
                                case "货主":
                                    tempGridColumnEntity.Name = "CLIENTNAME";
                                    break;
                                case "合同号":
                                    tempGridColumnEntity.Name = "CONTRACTNO";
                                    break;
                                case "提单号":
                                    tempGridColumnEntity.Name = "BLNO";
                                    break;
                                case "箱号":
                                    tempGridColumnEntity.Name = "CNTRNO";
                                    break;
                                case "品名":
                                    tempGridColumnEntity.Name = "GOODSNAME";
                                    break;
                                case "型号":
                                    tempGridColumnEntity.Name = "GOODSMODEL";
                                    break;
                                case "件数":
                                    tempGridColumnEntity.Name = "GOODSPACK";
                                    break;
                                case "重量":
                                    tempGridColumnEntity.Name = "GOODSKGS";
                                    break;
                                case "仓库名称":
                                    tempGridColumnEntity.Name = "STORAGENAME";
                                    break;
                                case "入库数量":
                                    tempGridColumnEntity.Name = "GOODSRKSL";
                                    break;
                                case "出库数量":
                                    tempGridColumnEntity.Name = "GOODSPFSL";
                                    break;
                                case "入库日期":
                                    tempGridColumnEntity.Name = "DODATE";
                                    break;                               
                           }
                            tempGridColumnEntity.VisibleState =0;//设置列不可见
                            
                        }
                        
                        // Caption, index and width are taken from col3, col4 and col5 in both
                        // branches.
                        tempGridColumnEntity.Description = tempEntity.col3;
                        tempGridColumnEntity.Index =tempEntity.col4;
                        tempGridColumnEntity.Width = tempEntity.col5;
                       
                        tempList.Add(tempGridColumnEntity);
                    }
                    tempGridEntity.Columns = tempList;
                    UserSettingEntity.Xml = SaveUserSetting(tempGridEntity).OuterXml;
                    int tipCount = UserSettingDA.InsertUserSetting(UserSettingEntity);
                    // The count returned by the insert is written into dvSaveState for the page to
                    // show.
                    dvSaveState.InnerHtml = tipCount.ToString();
                }
            }
        }

        /// <summary>
        /// Deserializes the posted JSON with JsonHelper and casts it to JsonColumnGroupEntity. A
        /// parse error or a failed cast is rethrown, so malformed hidden-field content fails the
        /// request.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(String tempValue)
        {
            JsonColumnGroupEntity Entity = new JsonColumnGroupEntity();
            try
            {
                Entity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Entity;
        }

        /// <summary>
        /// Builds the layout XML with root user-settings and children in a fixed order: gid,
        /// userid, create-time, columns, group-by, page. Each column holds name, description,
        /// index, width and visible in that order. GetSettingXml reads these by position, so adding
        /// or reordering elements here breaks reading them back.
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument xml = new XmlDocument();

            XmlElement root = xml.CreateElement("user-settings");

            XmlElement gid = xml.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);

            XmlElement userID = xml.CreateElement("userid");
            userID.InnerText = gridEntity.UserID;
            root.AppendChild(userID);

            XmlElement createTime = xml.CreateElement("create-time");
            // Written with the current culture's DateTime format, which GetSettingXml reads back
            // with DateTime.Parse.
            createTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createTime);

            XmlElement columns = xml.CreateElement("columns");
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                XmlElement col = xml.CreateElement("column");
                XmlElement name = xml.CreateElement("name");
                name.InnerText = column.Name;
                col.AppendChild(name);

                XmlElement desc = xml.CreateElement("description");
                desc.InnerText = column.Description;
                col.AppendChild(desc);

                XmlElement index = xml.CreateElement("index");
                index.InnerText = column.Index.ToString();
                col.AppendChild(index);

                XmlElement width = xml.CreateElement("width");
                width.InnerText = column.Width.ToString();
                col.AppendChild(width);

                //第5项是“可见性属性”
                XmlElement visible = xml.CreateElement("visible");
                visible.InnerText = column.VisibleState.ToString();
                col.AppendChild(visible);

                columns.AppendChild(col);
            }
            root.AppendChild(columns);

            XmlElement groupBy = xml.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupBy);

            //记录数
            XmlElement page = xml.CreateElement("page");

            XmlElement pageDefault = xml.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            XmlElement pagePre = xml.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);

            root.AppendChild(page);

            xml.AppendChild(root);

            return xml;
        }

        /// <summary>
        /// 使用UserSetting实体的Xml，自动转为GridEntity的Xml 
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the layout by child position rather than by element name. No XML declaration
            // is written by SaveUserSetting, so ChildNodes[0] is the user-settings root. A missing
            // element, a reordered child or non-numeric text for index, width, visible or the page
            // counts throws, and the exception is rethrown to SaveColumnSetting.
            XmlDocument xml = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xml.LoadXml(strXml);

                gridEntity.GID = xml.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xml.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xml.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> list = new List<GridColumnEntity>();
                // Child 3 is the columns element. Each column is read as name, description, index,
                // width, visible in that order.
                int columnCount = xml.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < columnCount; i++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    columnEntity.Name = xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    columnEntity.Index = int.Parse(xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = int.Parse(xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    columnEntity.VisibleState = int.Parse(xml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    list.Add(columnEntity);
                }
                gridEntity.Columns = list;
                // Child 4 is group-by; child 5 is page, holding page-default then page-pre.
                gridEntity.GroupBy = xml.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xml.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xml.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;

        }
        //绑定员工业务拜访方式
        protected void ddlVISITWAY_Load(object sender, EventArgs e)
        {
            // Rebuilds the visit-way list on every Load of the control. Only non-empty, non-null
            // key values from the 客户拜访方式 key type are bound; when the query returns null, only the
            // blank item is added.
            ddlVISITWAY.Items.Clear();
            DataSet visittype = T_ALL_DA.GetAllSQL("select KEYVALUE from crm_key_code where KEYTYPE='客户拜访方式' and KEYVALUE<>'' and KEYVALUE is not null");
            if (visittype != null)
            {
                ddlVISITWAY.DataSource = visittype.Tables[0];
                ddlVISITWAY.DataTextField = "KEYVALUE";
                ddlVISITWAY.DataValueField = "KEYVALUE";
                ddlVISITWAY.DataBind();
            }
            // A blank item is appended and selected by value, so the list always starts with no
            // visit way chosen.
            ddlVISITWAY.Items.Add("");
            ddlVISITWAY.Text = "";
        }

        /// <summary>
        /// Names five visit-record fields, each described by the caption in its summary.
        /// </summary>
        public enum SqlName
        {
            /// <summary>
            /// 联系人
            /// </summary>
            NAME,
            /// <summary>
            /// 拜访方式
            /// </summary>
            LOGTYPE,
            /// <summary>
            /// 拜访时间
            /// </summary>
            LOGTIME,
            /// <summary>
            /// 拜访目的
            /// </summary>
            LOGCONTENT,
            /// <summary>
            /// 业务员
            /// </summary>
            USERNAME,
              
        }
    }
}
