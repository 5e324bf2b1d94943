/*
 * Gates a list page's add, edit and delete buttons by the signed-in user's range codes, deletes a
 * chosen record along with its attachment files and rows, and stores the user's grid column
 * layout. Page_Load needs USERID in session first, because every later step keys on it. It then
 * saves any column setting posted in hid_setting or hid_header, reads the id query string and
 * applies the range rules. btDel_Click deletes through InfoClientContractDA and, on success, hands
 * the ids to setDel. SaveColumnSetting parses posted JSON with GetPostEntity, merges it into the
 * grid read back by GetSettingXml or builds a new one, and stores the XML made by SaveUserSetting.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using CalbeRo.EntityDA;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using JsonHelper;
using CalbeRo.Models;
using System.Data.SqlClient;
namespace CalbeRo.Shipping
{
    public partial class ExchangesUnitContractList : System.Web.UI.Page
    {
        public enum SqlName
        {
            /// <summary>
            /// 姓名
            /// </summary>
            NAME,
            /// <summary>
            /// 操作类型
            /// </summary>
            LOGTYPE,
            /// <summary>
            /// 时间
            /// </summary>
            LOGTIME,
            /// <summary>
            /// 操作内容
            /// </summary>
            LOGCONTENT,
            /// <summary>
            /// 操作人ID
            /// </summary>
            USERNAME
        }
        /// <summary>
        /// 列名称的值
        /// </summary>
        private string strColumnVal;

        /// <summary>
        /// Trimmed session USERID, set at the start of every Page_Load; the range lookups, the user
        /// setting lookup and the created or modified user fields all use it.
        /// </summary>
        public string strUserID;
        /// <summary>
        /// Source of the visible and operate range codes and of the company and person checks, all
        /// keyed by user ID and the module name modExchangesUnit.
        /// </summary>
        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// 设置权限类型
        /// </summary>
        private string strType = "15";
        /// <summary>
        /// The button rules here only ever set Disabled to true and never re-enable a button, so
        /// each branch can only narrow what the user may do.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // The transfer hands the request to the error page; the return keeps the rest of
                // the handler from running with strUserID unset.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (!IsPostBack)
            {
            }
            #region save column setting
            //保存列设置信息
            if (hid_setting.Value.Trim() != "")
            {
                // Hidden inputs keep their value across postbacks, so each posted JSON setting is
                // saved once and then cleared; otherwise every later postback would save the same
                // layout again.
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";

            }
            //保存列设置信息
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";

            }
            #endregion
            //页面带过来的值
            if (Request.QueryString["id"] != null && Request.QueryString["id"].ToString() != "")
            {
                // GID in ViewState feeds the company and person lookups below, and hd_LINKID
                // passes the same id to the client page.
                this.ViewState["GID"] = Request.QueryString["id"].ToString();
                hd_LINKID.Value = this.ViewState["GID"].ToString().Trim();
            }
            else
            {
                // With no id, all three buttons are disabled. The lookups below then get an empty
                // string, because Convert.ToString turns the missing ViewState entry into an empty
                // string.
                imgAdd.Disabled = true;
                imgEdit.Disabled = true;
                imgDel.Disabled = true;
            }
            // The visible range code picks the outer branch and the operate range code the inner
            // one; any pair of codes not matched below leaves the buttons as they are.
            string strVISIBLERANGE = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modExchangesUnit");

            //权限关系
            string strOPERATERANGE = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modExchangesUnit");
                string strUnitGid = string.Empty;
                // Visible range 4 disables add and delete and leaves edit alone.
                if (strVISIBLERANGE.Trim().Equals("4"))
                {
                    imgAdd.Disabled = true;
                    imgDel.Disabled = true;
                }

                else if (strVISIBLERANGE.Trim().Equals("1"))
                {
                    //操作权限
                    if (strOPERATERANGE.Trim().Equals("1"))
                    {
                        //新增编辑权限所属公司
                        strUnitGid = RangeDA.GetUnitCompany(strUserID.Trim(), Convert.ToString(this.ViewState["GID"]).Trim());
                        // An empty company result for this user and GID disables add and delete;
                        // edit stays as it was.
                        if (strUnitGid == "")
                        {
                            imgAdd.Disabled = true;
                            imgDel.Disabled = true;
                        }
                    }
                    else if (strOPERATERANGE.Trim().Equals("3"))
                    {
                        //新增编辑权限所属公司
                        strUnitGid = RangeDA.GetUnitPerson(strUserID.Trim(), Convert.ToString(this.ViewState["GID"]).Trim());
                        // Same rule as the company check, but on the person lookup for this user
                        // and GID.
                        if (strUnitGid == "")
                        {
                            imgAdd.Disabled = true;
                            imgDel.Disabled = true;
                        }
                    }
                }
                else if (strVISIBLERANGE.Trim().Equals("3"))
                {
                    //操作权限
                    if (strOPERATERANGE.Trim().Equals("3"))
                    {
                        //新增编辑权限所属公司
                        strUnitGid = RangeDA.GetUnitPerson(strUserID.Trim(), Convert.ToString(this.ViewState["GID"]).Trim());
                        // Visible range 3 with operate range 3 uses the same person check as the
                        // branch above.
                        if (strUnitGid == "")
                        {
                            imgAdd.Disabled = true;
                            imgDel.Disabled = true;
                        }
                    }
                    else if (strOPERATERANGE.Trim().Equals("4"))
                    {
                        // Visible 3 with operate 4 is the only range pair that also disables edit.
                        imgAdd.Disabled = true;
                        imgEdit.Disabled = true;
                        imgDel.Disabled = true;
                    }

                }
        }
        /// <summary>
        /// 删除合同记录信息 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btDel_Click(object sender, EventArgs e)
        {
            // Page_Load runs before this click handler and has already applied the id and range
            // rules for this request, so a posted delete is refused whenever those rules disabled
            // the button.
            if (imgDel.Disabled)
            {
                return;
            }
            // hid_id carries the id or ids chosen on the client; an empty value does nothing.
            if (hid_id.Value.Trim() != "")
            {
                InfoClientContractDA bl = new InfoClientContractDA();
                // Only exactly one affected row counts as success; zero or several rows lead to
                // the failure alert.
                int iCount = bl.Delete(hid_id.Value);
                
                if (iCount == 1)
                {
                    // Attachments are removed only after the main delete succeeded; the raw hid_id
                    // value is passed on, and setDel splits it on commas.
                    setDel(hid_id.Value);
                    
                }
                else
                {
                    // The script is written straight into the response: it shows the alert and
                    // then history.back() returns the browser to the previous page.
                    Response.Write("<script>alert('删除失败！');history.back();</script>");
                }
            } 
        }
        //操作数据库
        /// <summary>
        /// 删除合同附件记录
        /// </summary>
        /// <param name="sGids"></param>
        /// <returns></returns>
        private string  setDel(string sGids)
        {
            string sWhere = "";
            string sStr="";
            // Empty entries are dropped, so "a,,b" yields two ids and an empty input yields none.
            string[] strGID = sGids.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            for (int iGID = 0; iGID < strGID.Length;iGID++ )
            {
                // Each id gets its single quotes doubled and adds one OR term; for "a,b" sWhere
                // becomes " or LINKGID='a' or LINKGID='b'".
                sWhere = sWhere + " or LINKGID='" + strGID[iGID].ToString().Trim().Replace("'", "''") + "'";
            }
            T_ALL_DA baa = new T_ALL_DA();
            // The leading 1<0 is always false, which lets every id term start with "or"; the
            // example gives (1<0 or LINKGID='a' or LINKGID='b'), and with no ids the clause
            // matches nothing. Only rows whose TABLENAME is info_client_contract are taken.
            string strAA = "select * from op_sailingdateurl where (1<0 " + sWhere + ") and TABLENAME='info_client_contract'";
            DataSet DSA = baa.GetAllSQL(strAA);
            // Files are removed before their rows so AFFIXNAME can still be read; when no DataSet
            // comes back no file is touched, but the row delete below still runs.
            if (DSA != null)
            {
                string strFile = "";
                for (int iA = 0; iA < DSA.Tables[0].Rows.Count; iA++)
                {
                    strFile = DSA.Tables[0].Rows[iA]["AFFIXNAME"].ToString().Trim();
                    // MapPath resolves FTPFiles relative to this page's folder and AFFIXNAME is
                    // appended. File.Delete does not throw when the file is already gone.
                    string tempUploadFolder = Server.MapPath("FTPFiles/"); //服务器上的绝对路径
                    string path = tempUploadFolder + strFile;
                    File.Delete(path);
                }
            }
            // Same WHERE clause as the select, so it removes the rows whose files were just
            // deleted.
            strAA = "delete from op_sailingdateurl where (1<0 " + sWhere + ") and TABLENAME='info_client_contract'";
            bool ifDOCUMENT = baa.GetExecuteSqlCommand(strAA);
            // The result is an empty string on success and an error text when the delete command
            // reports failure.
            if (!ifDOCUMENT)
            {
                sStr = "操作出错！";
            }
            return sStr;
        }
        
        #region Save column setting

        /// <summary>
        /// Save column setting
        /// </summary>
        /// <param name="tempColumnVal">Setting parameter</param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // The setting is looked up by user ID and strType. A non-null GID means a stored
            // record exists and is merged with the post; otherwise a new record is built from the
            // posted columns alone.
            JsonColumnGroupEntity jsonGroup = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> listColumn = new List<JsonColumnEntity>();
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            if (userSetting.GID != null)
            {
                //there is setting record in system
                userSetting.ModifiedUser = strUserID;
                GridEntity gridSetting = null;
                List<GridColumnEntity> gridColumns = new List<GridColumnEntity>();
                // The stored XML is parsed back into a GridEntity, so only the posted values
                // change and the rest of the stored layout is kept.
                gridSetting = GetSettingXml(userSetting.Xml);
                gridSetting.PagePreCount = jsonGroup.ShowCount;

                // Posted columns are matched to stored ones by description (col3), and only the
                // first match is updated: index from col4, width from col5. Posted columns with no
                // stored match are ignored, and stored columns not posted keep their old values.
                foreach (JsonColumnEntity jsonEntity in jsonGroup.JsonColumnEntities)
                {
                    foreach (GridColumnEntity goridEntity in gridSetting.Columns)
                    {
                        if (goridEntity.Description.Equals(jsonEntity.col3))
                        {
                            goridEntity.Description = jsonEntity.col3;
                            goridEntity.Width = jsonEntity.col5;
                            goridEntity.Index = jsonEntity.col4;
                            // A col6 of -1 leaves the stored visible state unchanged; any other
                            // value replaces it.
                            if (jsonEntity.col6!=-1)
                            {
                                goridEntity.VisibleState = jsonEntity.col6;
                            }
                            
                            break;
                        }
                    }
                }
                // The merged grid is serialized again and updated in place; the update count is
                // not written to the page here, unlike the insert branch.
                userSetting.Xml = SaveUserSetting(gridSetting).OuterXml;
                int iCount = userSettingDA.UpdateUserSetting(userSetting);
                    
            }
            else
            {
                // A null parse result skips saving. GetPostEntity rethrows on bad JSON, so this
                // test only covers a null result.
                if (jsonGroup != null)
                {
                    userSetting = new UserSettingEntity();
                    userSetting.GID = Guid.NewGuid().ToString();
                    userSetting.Name = "ExchangesUnitContractGridSetting";
                    userSetting.Description = "客户联系人Grid设置";
                    userSetting.UserID = strUserID;
                    userSetting.Type = 1;
                    string strURl = Request.Url.ToString();
                    // The request URL is split at its last slash: for one ending in
                    // /Shipping/Page.aspx?id=5, Url gets everything before "/Page.aspx" and Page
                    // gets "Page.aspx?id=5", query string included. A slash inside the query
                    // string would move the split point into the query.
                    string strPageURL = strURl.Substring(0, strURl.LastIndexOf("/"));
                    string strPage = strURl.Substring(strURl.LastIndexOf("/") + 1, strURl.Length - strURl.LastIndexOf("/") - 1);
                    userSetting.Url = strPageURL;
                    userSetting.Page = strPage;
                    userSetting.CreateUser = strUserID;

                    //创建新Grid
                    GridEntity gridSetting = new GridEntity();
                    gridSetting.GID = userSetting.GID;
                    gridSetting.UserID = strUserID;
                    gridSetting.GroupBy = "";
                    // A new grid starts with a default page size of 15, the posted ShowCount as
                    // the current page size, and an empty GroupBy.
                    gridSetting.DefaultPrePageCount = 15;
                    gridSetting.PagePreCount = jsonGroup.ShowCount;

                    List<GridColumnEntity> gridColumns = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity jsonEntity in jsonGroup.JsonColumnEntities)
                    { 
                        GridColumnEntity goridEntity = new GridColumnEntity();                        
                        // Columns with a col6 value take their name from col2 and keep that
                        // visible state. Columns with -1 are named by mapping their heading col3
                        // to a ContactList member and are saved with VisibleState 0; a heading
                        // missing from the switch leaves Name unset.
                        if (jsonEntity.col6!=-1)
                        {
                            goridEntity.Name = jsonEntity.col2;
                            goridEntity.VisibleState = jsonEntity.col6;
                        }
                        else
                        {
                            switch (jsonEntity.col3.Trim())
                            {
                                case "名称":
                                    goridEntity.Name = ContactList.SHOWNAME.ToString();
                                    break;
                                case "电话":
                                    goridEntity.Name = ContactList.TEL.ToString();
                                    break;
                                case "邮箱":
                                    goridEntity.Name = ContactList.EMAIL.ToString();
                                    break;
                                case "是否财务":
                                    goridEntity.Name = ContactList.ISFINANCIALSTAFF.ToString();
                                    break;
                                case "是否操作":
                                    goridEntity.Name = ContactList.ISOPERATOR.ToString();
                                    break;
                                case "是否销售":
                                    goridEntity.Name = ContactList.ISSALEMAN.ToString();
                                    break;
                                case "是否其他":
                                    goridEntity.Name = ContactList.ISOTHER.ToString();
                                    break;
                                case "是否停用":
                                    goridEntity.Name = ContactList.ISSTOP.ToString();
                                    break;
                                case "更新人":
                                    goridEntity.Name = ContactList.MODIFIEDUSER.ToString();
                                    break;
                                case "更新时间":
                                    goridEntity.Name = ContactList.MODIFIEDTIME.ToString();
                                    break;
                            }
                            goridEntity.VisibleState = 0;
                        }
                      
                        // Description, index and width come from col3, col4 and col5 on both
                        // paths.
                        goridEntity.Description = jsonEntity.col3;
                        goridEntity.Index = jsonEntity.col4;
                        goridEntity.Width = jsonEntity.col5;
                        gridColumns.Add(goridEntity);
                    }

                    gridSetting.Columns = gridColumns;
                    userSetting.Xml = SaveUserSetting(gridSetting).OuterXml;
                    int iCount = userSettingDA.InsertUserSetting(userSetting);
                    // The insert count is written into dvSaveState for the client page to read.
                    dvSaveState.InnerHtml = iCount.ToString();
                }
            }
        }
        #endregion
        #region 将JSon格式数据转换成Entity
        /// <summary>
        /// 将JSon格式数据转换成Entity
        /// </summary>
        /// <param name="tempValue">Post过来的字符串</param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonEntity = new JsonColumnGroupEntity();
            try
            {
                // ToObject must yield a JsonColumnGroupEntity; any other type fails the cast, and
                // that error, like a parse error, is rethrown to the caller.
                jsonEntity = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
                return jsonEntity;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        #endregion
        #region 保存用户的GridXml配置情况
        /// <summary>
        /// 保存用户的GridXml配置情况
        /// </summary>
        /// <param name="gridEntity">Grid实体</param>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // The root children are written in a fixed order: gid, userid, create-time, columns,
            // group-by, then page holding page-default and page-pre. GetSettingXml reads them by
            // position, so this order must stay as it is.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement userSettingsNode = xmlDoc.CreateElement("user-settings");
            XmlElement gid = xmlDoc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            userSettingsNode.AppendChild(gid);
            XmlElement userID = xmlDoc.CreateElement("userid");
            userID.InnerText = gridEntity.UserID;
            userSettingsNode.AppendChild(userID);
            XmlElement createTime = xmlDoc.CreateElement("create-time");
            // CreateTime is formatted with the current culture and read back with DateTime.Parse;
            // a new grid never sets it, so its default value is what gets stored.
            createTime.InnerText = (gridEntity.CreateTime).ToString();
            userSettingsNode.AppendChild(createTime);
            XmlElement columns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                // Each column holds five children in the order name, description, index, width,
                // visible, which GetSettingXml also reads by position.
                XmlElement column = xmlDoc.CreateElement("column");
                XmlElement name = xmlDoc.CreateElement("name");
                name.InnerText = columnEntity.Name;
                column.AppendChild(name);
                XmlElement description = xmlDoc.CreateElement("description");
                description.InnerText = columnEntity.Description;
                column.AppendChild(description);
                XmlElement index = xmlDoc.CreateElement("index");
                index.InnerText = columnEntity.Index.ToString();
                column.AppendChild(index);
                XmlElement width = xmlDoc.CreateElement("width");
                width.InnerText = columnEntity.Width.ToString();
                column.AppendChild(width);
                XmlElement visible = xmlDoc.CreateElement("visible");
                visible.InnerText = columnEntity.VisibleState.ToString();
                column.AppendChild(visible);
                columns.AppendChild(column);
            }
            userSettingsNode.AppendChild(columns);
            XmlElement groupBy = xmlDoc.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            userSettingsNode.AppendChild(groupBy);
            XmlElement page = xmlDoc.CreateElement("page");
            XmlElement pageDefault = xmlDoc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);
            XmlElement pagePre = xmlDoc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);
            userSettingsNode.AppendChild(page);
            xmlDoc.AppendChild(userSettingsNode);
            return xmlDoc;
        }
        #endregion
        #region 将XML的值放入Grid实体
        /// <summary>
        /// 将Xml的值放入Grid实体
        /// </summary>
        /// <param name="strXml">配置信息XML</param>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            GridEntity entity = new GridEntity();
            try
            {
                // Elements are read by position, not by name: root children 0 to 5 and column
                // children 0 to 4 must match the order SaveUserSetting writes. A missing or
                // reordered element throws, and the exception is rethrown.
                xmlDoc.LoadXml(strXml);
                entity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();   //GID           
                entity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();    //UserID
                // The date parse relies on the same culture format that SaveUserSetting used when
                // writing create-time.
                entity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());    //CreateTime

                //column
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                int columnsCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int j = 0; j < columnsCount; j++)
                {
                    GridColumnEntity columnentity = new GridColumnEntity();
                    columnentity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[0].InnerText.Trim();    //Name
                    columnentity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[1].InnerText.Trim();    //Description
                    // int.Parse throws on empty or non-numeric index, width or visible text, so
                    // one bad column makes the whole read fail.
                    columnentity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[2].InnerText.Trim());    //Index
                    columnentity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[3].InnerText.Trim());   //Width
                    columnentity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[j].ChildNodes[4].InnerText.Trim());   //Visible
                    columns.Add(columnentity);
                }
                entity.Columns = columns;
                entity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();    //GroupBy
                entity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());  //DefaultPrePageCount
                entity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());    //PagePreCount

                return entity;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        #endregion
    }
}
