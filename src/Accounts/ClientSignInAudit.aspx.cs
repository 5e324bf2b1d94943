/*
 * Serves a grid page for a signed-in user and does two jobs. On every load it takes any
 * column-layout JSON posted in the hid_setting or hid_header hidden fields and stores it as
 * per-user XML. The stored setting is looked up by user ID and strType. The btSQDF button reads
 * comma-separated IDs from hid_id. For each ID it writes a new issue record stamped with the
 * current user's show name, and on success it messages the original operator. Bill numbers that
 * fail to insert are collected into one alert. SaveUserSetting and GetSettingXml must stay paired,
 * because the reader finds elements only by position.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Xml;
using System.Data.SqlClient;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Accounts
{
    public partial class ClientSignInAudit : Page
    {
        #region DA实体类申明
        TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();

         /// <summary>
         /// btSQDF declares a local variable with the same name, which hides this field inside that
         /// method.
         /// </summary>
         T_ALL_DA T_ALL_DA = new T_ALL_DA();

         RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// Holds the raw JSON most recently read from a hidden field before it is passed to
        /// SaveColumnSetting.
        /// </summary>
        string strColumnVal;
        /// <summary>
        /// Filled from Session["USERID"] in Page_Load. It is the owner and modifier of grid
        /// settings and the key used to look up the show name stamped on records.
        /// </summary>
        public string strUserID = "";
        /// <summary>
        /// Type key passed to GetUserSettingByUserIDType when loading this user's stored grid
        /// setting.
        /// </summary>
        private string strType = "30";
        #endregion
        #region 枚举
        /// <summary>
        /// 枚举
        /// </summary>
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check runs before anything else, so strUserID is always set for the
            // postback event handlers that run after Page_Load.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                //当用户确认信息失效的提示栏页面
                Server.Transfer("~/Error/FriendError.aspx");
                // Server.Transfer(path) normally ends the request itself. The return keeps the
                // rest of Page_Load from running in any case.
                return;
            }
            if (!IsPostBack)
            {
               
            }
            #region 保存Grid列头信息
            // Page_Load runs before control events in a postback, so a posted layout is saved
            // before btSQDF_Click runs.
            if (hid_setting.Value.Trim() != "")
            {

                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);

                // Hidden inputs post their value back on every round trip. Clearing it stops the
                // same layout from being saved again on the next postback.
                hid_setting.Value = "";

            }

            // Handled the same way as hid_setting. If both fields are filled, both are saved in
            // turn, and the second update is applied on top of the first.
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);

                hid_header.Value = "";

            }
            #endregion
        }


        protected void btSQDF_Click(object sender, EventArgs e)
        {
            // Collects failed bill numbers, each one prefixed by a comma. For example, failures A1
            // and B2 give ",A1,B2", which becomes "A1,B2" after the leading comma is cut.
            string str = "";
            int d = 0;
            CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
            string SHOWNAME = T_ALL_DA.GetSHOWNAME(strUserID);
            OpBlissueDA opbd = new OpBlissueDA();
            // bs is created once and refilled on every pass. Every property must therefore be set
            // inside the loop, or a value from the previous ID would carry into the next insert.
            OpBlissueEntity bs = new OpBlissueEntity();
            OpBlissueEntity s = new OpBlissueEntity();
            // RemoveEmptyEntries drops the gaps, so "12,,13," yields exactly two IDs.
            string[] id = hid_id.Value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < id.Length; i++)
            {
                // s is the source record. bs keeps its bill numbers, issue type, put-single and
                // payment fields, blanks the remaining text fields, and records the current user's
                // show name as OPNAME.
                s = opbd.GetOpBlissueID(id[i].ToString().Trim());
                bs.BSNO = s.BSNO;
                bs.BLNO = s.BLNO;
                bs.BLNAME = "提单";
                bs.BLORDERNO = "";
                bs.ISSUETYPE = s.ISSUETYPE;
                bs.OPNAME = SHOWNAME;
                bs.BSINKNO = "";
                bs.REMARK = "";
                bs.DElFLAG = false;
                bs.EXPRESSCORP = "";
                bs.EXPRESSNO = "";
                bs.ISADD = s.ISADD;
                bs.PUTSINGLETIME = s.PUTSINGLETIME;
                bs.PUTSINGLE = s.PUTSINGLE;
                bs.PAYTIME = s.PAYTIME;
                bs.PAYRMB = s.PAYRMB;
                bs.PAYUSD = s.PAYUSD;
                d = opbd.InserInfo(bs);

                // A positive count from InserInfo is treated as success. Anything else adds the
                // bill number to the failure list.
                if (d > 0)//代表插入提单操作记录成功
                {
                    #region 发送消息
                    IList<MessageEntity> _list = new List<MessageEntity>();
                    MessageDA _messageDa = new MessageDA();
                    MessageEntity _entity = new MessageEntity();
                    // The message receiver is found from the source record's OPNAME, matched
                    // against SHOWNAME among non-deleted users, with quotes doubled.
                    string GID = T_ALL_DA.GetStrSQL("GID", "select GID from [user] where SHOWNAME='" + s.OPNAME.ToString().Replace("'", "''") + "' and ISDELETED=0");


                    _entity.GID = Guid.NewGuid().ToString();
                    _entity.Name = "BLISSUESURRETURN";
                    _entity.Description = "申请审核通过";
                    _entity.IsRead = false;
                    _entity.ReadCount = 0;
                    _entity.MessageContent = SHOWNAME + " 审核通过了您申请的，提单号为：" + bs.BLNO.ToString() + "！";
                    _entity.TaskID = bs.BSNO.ToString();
                    _entity.Receiver = GID;
                    // The task link opens the bill page for this BSNO.
                    _entity.TaskUrl = _entity.TaskUrl = "Shipping/SeaExportInfoBlissueSur.aspx?id=" + bs.BSNO.ToString();
                    _entity.Type = _messageDa.GetMessageType(MessageType.BLISSUESUR);
                    _entity.RecvType = 3;
                    _list.Add(_entity);
                    // The list always holds exactly one message here, so each successful ID sends
                    // one message.
                    if (_list.Count > 0)
                    {
                        _messageDa.CreateMessage(MessageType.BLISSUESUR, _list);
                    }

                    #endregion
                }
                else
                {
                    // The bill number is JavaScript-encoded because it ends up inside the alert
                    // string registered below.
                    str += "," + HttpUtility.JavaScriptStringEncode(s.BLNO.ToString().Trim());
                }
            }
            if (str == "")
            {
            }
            else
            {
                str = str.Trim().Substring(1);
                // All failures are joined into one alert, registered once under the key "key".
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key", "<script>alert('“" + str + "”操作失败！');</script>");
            }
        }

        /// <summary>
        /// 保存列设置信息
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // Merges into the user's existing setting when one is stored. Otherwise it builds a
            // new setting from the posted columns.
            JsonColumnGroupEntity jsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<CalbeRo.Models.JsonColumnEntity> jsonColumnEntitys = new List<JsonColumnEntity>();
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            // A null GID means no setting is stored yet for this user and strType.
            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                IList<GridColumnEntity> gridColumnEntitys = new List<GridColumnEntity>();

                // Rebuilds the stored layout from its XML so the posted values can overwrite the
                // matching columns.
                gridEntity = GetSettingXml(userSettingEntity.Xml);

                gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount;
                foreach (JsonColumnEntity item in jsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        // Posted columns are matched to stored ones by description (col3). The
                        // first match takes the width from col5 and the index from col4. A col6 of
                        // -1 keeps the stored visibility. Posted columns with no stored match are
                        // ignored.
                        if (gridColumnEntity.Description.Equals(item.col3))
                        {
                            gridColumnEntity.Description = item.col3;
                            gridColumnEntity.Width = item.col5;
                            gridColumnEntity.Index = item.col4;
                            if (item.col6 != -1)
                            {
                                gridColumnEntity.VisibleState = item.col6;
                            }
                            break;
                        }
                    }
                }
                // The whole XML is regenerated from the merged GridEntity and replaces the stored
                // text.
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int returnValue = userSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                // A parse failure in GetPostEntity throws before this point, so this branch only
                // ever sees a parsed entity.
                if (jsonColumnGroupEntity != null)
                {
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = Guid.NewGuid().ToString();
                    userSettingEntity.Name = "ClientSignInAuditGridSetting";
                    userSettingEntity.Description = "审核客户注册Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 1;
                    string str = Request.Url.ToString();
                    string strUrl = str.Substring(0, str.LastIndexOf("/"));
                    string strPage = str.Substring(str.LastIndexOf("/") + 1, str.Length - str.LastIndexOf("/") - 1);
                    userSettingEntity.Url = strUrl;
                    userSettingEntity.Page = strPage;

                    userSettingEntity.CreateUser = strUserID;
                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // A new setting starts with a default of 15 rows per page. The current page
                    // size comes from the posted ShowCount.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonColumnGroupEntity.ShowCount; ;

                    IList<GridColumnEntity> gridColumnEntitys = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity item in jsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gridColumnEntity = new GridColumnEntity();
                        // When col6 is not -1, the name comes from col2 and the visibility from
                        // col6. When col6 is -1, the name is derived from the Chinese display
                        // description and the column is stored with visibility 0.
                        if (item.col6 != -1)
                        {
                            gridColumnEntity.Name = item.col2;
                            gridColumnEntity.VisibleState = item.col6;
                        }
                        else
                        {
                            // Maps each display description to its field name. A description
                            // outside this list leaves Name unset.
                            switch (item.col3.Trim())
                            {
                                case "客户代码":
                                    gridColumnEntity.Name = "LOGINNAME";
                                    break;
                                case "客户名称":
                                    gridColumnEntity.Name = "DESCRIPTION";
                                    break;
                                case "电子邮箱":
                                    gridColumnEntity.Name = "EMAIL";
                                    break;
                                case "电话":
                                    gridColumnEntity.Name = "TEL";
                                    break;
                                case "通讯地址":
                                    gridColumnEntity.Name = "ADDR";
                                    break;
                                case "QQ":
                                    gridColumnEntity.Name = "QQ";
                                    break;
                                case "MSN":
                                    gridColumnEntity.Name = "MSN";
                                    break;
                                case "揽货人":
                                    gridColumnEntity.Name = "SALE";
                                    break;
                                case "注册时间":
                                    gridColumnEntity.Name = "CREATETIME";
                                    break;
                            }
                            gridColumnEntity.VisibleState = 0;
                        }
                        gridColumnEntity.Description = item.col3;
                        gridColumnEntity.Index = item.col4;
                        gridColumnEntity.Width = item.col5;
                        gridColumnEntitys.Add(gridColumnEntity);
                    }
                    gridEntity.Columns = gridColumnEntitys;
                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int returnValue = userSettingDA.InsertUserSetting(userSettingEntity);
                    // The value returned by the insert is written into dvSaveState for the page to
                    // read.
                    dvSaveState.InnerHtml = returnValue.ToString();
                }
            }
        }
        /// <summary>
        /// 解析提交的列设置
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonColumnGroupEntity = new JsonColumnGroupEntity();
            try
            {
                // The parser's result is cast to JsonColumnGroupEntity. JSON that parses to
                // another type throws an InvalidCastException, which reaches the caller.
                jsonColumnGroupEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception e)
            {

                throw e;
            }
            return jsonColumnGroupEntity;
        }

        /// <summary>
        /// 生成列设置XML
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Writes children in the fixed order gid, userid, create-time, columns, group-by,
            // page. GetSettingXml reads them back by those positions, so the order must not
            // change.
            XmlDocument xmlDocument = new XmlDocument();

            XmlElement userSettings = xmlDocument.CreateElement("user-settings");

            #region Setting Main element
            XmlElement element = xmlDocument.CreateElement("gid");
            element.InnerText = gridEntity.GID;
            userSettings.AppendChild(element);

            element = xmlDocument.CreateElement("userid");
            element.InnerText = gridEntity.UserID;
            userSettings.AppendChild(element);

            element = xmlDocument.CreateElement("create-time");
            // Written with the current culture's format and read back with DateTime.Parse, so the
            // round trip depends on both running under the same culture.
            element.InnerText = gridEntity.CreateTime.ToString();
            userSettings.AppendChild(element);

            element = xmlDocument.CreateElement("columns");
            XmlElement column;
            XmlElement name;
            XmlElement description;
            XmlElement index;
            XmlElement width;
            XmlElement visible;
            foreach (GridColumnEntity item in gridEntity.Columns)
            {
                // Each column holds name, description, index, width and visible in this order.
                // GetSettingXml reads them as child positions 0 to 4.
                column = xmlDocument.CreateElement("column");
                name = xmlDocument.CreateElement("name");
                name.InnerText = item.Name;
                column.AppendChild(name);

                description = xmlDocument.CreateElement("description");
                description.InnerText = item.Description;
                column.AppendChild(description);

                index = xmlDocument.CreateElement("index");
                index.InnerText = item.Index.ToString();
                column.AppendChild(index);

                width = xmlDocument.CreateElement("width");
                width.InnerText = item.Width.ToString();
                column.AppendChild(width);

                visible = xmlDocument.CreateElement("visible");
                visible.InnerText = item.VisibleState.ToString();
                column.AppendChild(visible);

                element.AppendChild(column);
            }
            userSettings.AppendChild(element);

            element = xmlDocument.CreateElement("group-by");
            element.InnerText = gridEntity.GroupBy;
            userSettings.AppendChild(element);

            // page-default and page-pre are read back as the first and second children of page.
            XmlElement page = xmlDocument.CreateElement("page");
            XmlElement pageDefault = xmlDocument.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);
            XmlElement pagePre = xmlDocument.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);
            userSettings.AppendChild(page);
            #endregion

            // The root is attached last, after all its children are built, so the document
            // contains a single element and no declaration.
            xmlDocument.AppendChild(userSettings);
            return xmlDocument;

        }
        /// <summary>
        /// 解析列设置XML
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the stored XML purely by position. ChildNodes[0] is the root element because
            // SaveUserSetting writes nothing before it.
            XmlDocument xmlDoc = new System.Xml.XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // Parsed with the current culture, matching how SaveUserSetting wrote it.
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                int columnCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                IList<GridColumnEntity> gridColumnEntitys = new List<GridColumnEntity>();
                for (int i = 0; i < columnCount; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // int.Parse throws on any non-numeric index, width or visibility, and the
                    // exception reaches the caller.
                    gridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumnEntitys.Add(gridColumnEntity);
                }
                gridEntity.Columns = gridColumnEntitys;
                // Group-by is the fifth child of the root, and the page counts are the two
                // children of the sixth.
                gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception e)
            {
                throw e;
            }
            return gridEntity;
        }




    }
}
