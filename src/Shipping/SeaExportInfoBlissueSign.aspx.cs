// System Libraries
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Collections.Generic;//枚举

using CalbeRo.EntityDA;
using CalbeRo.Models;
using CalbeRo.Log;

namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBlissueSign : System.Web.UI.Page
    {
        private TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        public string strUserID = "";
        /// <summary>
        /// Lookup key for this page's saved grid setting; the insert path sets Type to the matching
        /// number 7.
        /// </summary>
        private string strType = "7";
        /// <summary>
        /// Holds whichever hidden-field JSON is being saved on this request.
        /// </summary>
        private string strColumnVal;
        public SeaExportInfoBlissueSign()
        {
        }

        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }



        #region 页面显示
        /// <summary>
        /// Without a USERID in session the request is transferred to the error page; otherwise the
        /// user id is also copied into hid_userid for the click handler.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                this.hid_userid.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (!IsPostBack)
            {
            }


            // The client posts column settings as JSON in these hidden fields; clearing them after
            // saving keeps the next postback from saving the same data again.
            if (this.hid_setting.Value.Trim() != "")
            {
                //Grid xml list
                strColumnVal = this.hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                this.hid_setting.Value = "";
            }

            // Goes through the same save path as hid_setting, so when both fields are filled the
            // setting is saved twice in one request, the second save overwriting the first.
            if (this.hid_header.Value.Trim() != "")
            {
                //Grid xml data
                strColumnVal = this.hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                this.hid_header.Value = "";
            }
        }
        #endregion


        protected void btAdd_Click(object sender, EventArgs e)
        {
            string strMBLNOExist = ""; //保单“已经生成”
            string strMBLNONoSign = "";   //一票多提时提单签发方式不一致   
            

            //===============================
            #region 主提单签收数据到op_blissue表
            string tempMblnoGids = this.hid_id.Value.Trim();
            string[] arrMblnoGids;
            // RemoveEmptyEntries drops blanks, so "a,,b," yields two ids and an empty field yields
            // none, which leads to the select-first alert.
            arrMblnoGids = tempMblnoGids.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries); //以逗号为分隔符分割得到数组
            if (arrMblnoGids.Length > 0)
            {
                int iMblnoGid;
                string strReturnState;
                for (iMblnoGid = 0; iMblnoGid < arrMblnoGids.Length; iMblnoGid++)
                {
                    // Each id is processed with the selected issue mode; a "1" or "2" result stops
                    // the loop with an alert, and ids handled before it are not undone.
                    strReturnState = T_ALL_DA.GetOpBlissueSignInsert(this.hid_userid.Value, arrMblnoGids[iMblnoGid].Trim(), this.RadioButtonList1.SelectedValue.ToString().Trim());

                    if (strReturnState == "1")
                    {
                        Response.Write("<script>alert('提单签发管理表op_blissue插入(删除回复)操作出错！');history.back();</script>");
                        return;
                    }
                    else if (strReturnState == "2")
                    {
                        Response.Write("<script>alert('提单签发管理表op_blissue插入操作出错！');history.back();</script>");
                        return;
                    }
                    else if (strReturnState.Trim().IndexOf(",3,") > -1)//这种情况不允许
                    {
                        // Substring(3) drops a three-character prefix, so ",3,ABC" adds "ABC," to
                        // the mismatch list.
                        strMBLNONoSign = strMBLNONoSign + strReturnState.Trim().Substring(3) + ",";
                    }
                    else if (strReturnState.Trim().IndexOf(",4,") > -1)
                    {
                        strMBLNOExist = strMBLNOExist + strReturnState.Trim().Substring(3) + ",";
                    }
                }

                if (strMBLNOExist != "")
                {
                    // Removes the trailing comma, so "A,B," becomes "A,B".
                    strMBLNOExist = strMBLNOExist.Substring(0, strMBLNOExist.Length - 1).Trim();

                    if (strMBLNONoSign != "")
                    {
                        strMBLNONoSign = strMBLNONoSign.Substring(0, strMBLNONoSign.Length - 1).Trim();

                        Response.Write("<script>alert('数据操作成功，其中提单“" + strMBLNOExist + "”已经生成，因此不再重复生成！“" + strMBLNONoSign + "”的签单方式与委托业务中的不同，因此不允许签收！');history.back();</script>");
                    }
                    else
                    {
                        Response.Write("<script>alert('数据操作成功，其中提单“" + strMBLNOExist + "”已经生成，因此不再重复生成！');history.back();</script>");
                    }
                }
                else
                {
                    // When both lists are empty nothing is written, so a fully successful run
                    // shows no alert.
                    if (strMBLNONoSign != "")
                    {
                        strMBLNONoSign = strMBLNONoSign.Substring(0, strMBLNONoSign.Length - 1).Trim();

                        Response.Write("<script>alert('提单“" + strMBLNONoSign + "”的签收方式与委托中的签单方式不一致，请通知操作修改之后再做签收，点击确定系统将自动提醒给操作！');history.back();</script>");
                    }
                }
            }
            else
            {
                Response.Write("<script>alert('请先选中要操作的数据！');history.back();</script>");
            }

            


            #endregion
        }


        #region 保存Grid表头设置

        /// <summary>
        /// 保存Grid表头设置    
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            //1,get user setting xml
            JsonColumnGroupEntity jcge = GetPostEntity(tempColumnVal);

            //2,save user set for xml
            List<JsonColumnEntity> entityColumnsSorted = new List<JsonColumnEntity>();

            UserSettingDA userSettingDA = new UserSettingDA();
            // A setting with a null GID means nothing is saved yet; the code reads GID directly,
            // so this lookup must return an entity rather than null.
            UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            if (userSetting.GID != null)
            {
                userSetting.ModifiedUser = strUserID;
                //set default setting xml
                GridEntity gridEntity = null;
                IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();
                gridEntity = GetSettingXml(userSetting.Xml);
                // The posted page size replaces the saved one before the columns are merged.
                gridEntity.PagePreCount = jcge.ShowCount;
                foreach (JsonColumnEntity jce in jcge.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gce in gridEntity.Columns)
                    {
                        // Columns are matched by their description text (col3); posted columns
                        // with no saved match are ignored, and saved columns that are not posted
                        // keep their old values.
                        if (gce.Description.Equals(jce.col3))
                        {
                            gce.Description = jce.col3; //set new
                            gce.Width = jce.col5;   //set new
                            gce.Index = jce.col4;   //set new
                            // A col6 of -1 leaves the saved visibility unchanged.
                            if (jce.col6 != -1)     //if exist
                            {
                                gce.VisibleState = jce.col6;
                            }
                            break;
                        }
                    }
                }
                userSetting.Xml = SaveUserSetting(gridEntity).OuterXml;
                int i = userSettingDA.UpdateUserSetting(userSetting);
            }
            else
            {
                if (jcge != null)
                {
                    userSetting = new UserSettingEntity();

                    userSetting.GID = Guid.NewGuid().ToString();
                    userSetting.Name = "SeaExportInfoBlissueSignGridSetting";
                    userSetting.Description = "提单签收Grid设置";
                    userSetting.UserID = strUserID;
                    userSetting.Type = 7;
                    string url = Request.Url.ToString();
                    string tempUrl = url.Substring(0, url.LastIndexOf("/"));
                    string tempPage = url.Substring(url.LastIndexOf("/") + 1, (url.Length - url.LastIndexOf("/") - 1));
                    userSetting.Url = tempUrl;
                    userSetting.Page = tempPage;
                    userSetting.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSetting.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jcge.ShowCount;

                    IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity jce in jcge.JsonColumnEntities)
                    {
                        GridColumnEntity gce = new GridColumnEntity();
                        // When col6 is set, the column name comes from col2; otherwise the name is
                        // taken from the header text and the column starts with visibility 0, and
                        // a header outside the list leaves the name unset.
                        if (jce.col6 != -1)
                        {
                            gce.Name = jce.col2;
                            gce.VisibleState = jce.col6;
                        }
                        else
                        {
                            switch (jce.col3.Trim())
                            {
                                case "主提单号":
                                    gce.Name = "MBLNO";
                                    break;
                                case "船名":
                                    gce.Name = "VESSEL";
                                    break;
                                case "航次":
                                    gce.Name = "VOYNO";
                                    break;
                                case "ETD":
                                    gce.Name = "ETD";
                                    break;
                                case "客户名称":
                                    gce.Name = "CUSTOMERNAME";
                                    break;
                                case "结算方式":
                                    gce.Name = "STLNAME";
                                    break;
                                case "目的港":
                                    gce.Name = "PORTDISCHARGE";
                                    break;
                                case "船公司":
                                    gce.Name = "CARRIER";
                                    break;
                                case "签单方式":
                                    gce.Name = "ISSUETYPE";
                                    break;
                            }
                            gce.VisibleState = 0;
                        }
                        gce.Description = jce.col3;
                        gce.Index = jce.col4;
                        gce.Width = jce.col5;
                        gridColumns.Add(gce);
                    }
                    gridEntity.Columns = gridColumns;
                    userSetting.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int i = userSettingDA.InsertUserSetting(userSetting);
                    // Shows the insert result on the page.
                    dvSaveState.InnerHtml = "" + i;
                }
            }
        }

        /// <summary>
        /// 反序列化Grid列设置
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jcgpe = new JsonColumnGroupEntity();
            try
            {
                // Parses the posted JSON into a column group; any parse error is rethrown to the
                // caller.
                jcgpe = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jcgpe;
        }

        /// <summary>
        /// Element order matters: GetSettingXml reads back by position (gid, userid, create-time,
        /// columns, group-by, page), and each column's children go in the order name, description,
        /// index, width, visible.
        /// </summary>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument xDoc = new XmlDocument();

            XmlElement xeUserSettings = xDoc.CreateElement("user-settings");

            XmlElement xeGID = xDoc.CreateElement("gid");
            xeGID.InnerText = gridEntity.GID;
            xeUserSettings.AppendChild(xeGID);

            XmlElement xeUserID = xDoc.CreateElement("userid");
            xeUserID.InnerText = gridEntity.UserID;
            xeUserSettings.AppendChild(xeUserID);

            XmlElement xeCreateTime = xDoc.CreateElement("create-time");
            // Written with the default ToString format and read back with DateTime.Parse, so both
            // sides must use the same culture.
            xeCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xeUserSettings.AppendChild(xeCreateTime);

            XmlElement xeColmuns = xDoc.CreateElement("columns");
            foreach (GridColumnEntity gce in gridEntity.Columns)
            {
                XmlElement xeColmun = xDoc.CreateElement("column");

                XmlElement xeColmun_Name = xDoc.CreateElement("name");
                xeColmun_Name.InnerText = gce.Name;
                xeColmun.AppendChild(xeColmun_Name);

                XmlElement xeColmun_Description = xDoc.CreateElement("description");
                xeColmun_Description.InnerText = gce.Description;
                xeColmun.AppendChild(xeColmun_Description);

                XmlElement xeColmun_Index = xDoc.CreateElement("index");
                xeColmun_Index.InnerText = gce.Index.ToString();
                xeColmun.AppendChild(xeColmun_Index);

                XmlElement xeColmun_Width = xDoc.CreateElement("width");
                xeColmun_Width.InnerText = gce.Width.ToString();
                xeColmun.AppendChild(xeColmun_Width);

                XmlElement xeColmun_Visible = xDoc.CreateElement("visible");
                xeColmun_Visible.InnerText = gce.VisibleState.ToString();
                xeColmun.AppendChild(xeColmun_Visible);

                xeColmuns.AppendChild(xeColmun);
            }
            xeUserSettings.AppendChild(xeColmuns);

            XmlElement xeGroupBy = xDoc.CreateElement("group-by");
            xeGroupBy.InnerText = gridEntity.GroupBy;
            xeUserSettings.AppendChild(xeGroupBy);

            XmlElement xePage = xDoc.CreateElement("page");

            XmlElement xePage_Default = xDoc.CreateElement("page-default");
            xePage_Default.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xePage.AppendChild(xePage_Default);

            XmlElement xePage_Pre = xDoc.CreateElement("page-pre");
            xePage_Pre.InnerText = gridEntity.PagePreCount.ToString();
            xePage.AppendChild(xePage_Pre);

            xeUserSettings.AppendChild(xePage);

            xDoc.AppendChild(xeUserSettings);

            return xDoc;
        }

        /// <summary>
        /// 从xml读取Grid设置
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads purely by child position, so a missing or reordered element misreads values or
            // throws; ChildNodes[0] is the root only because SaveUserSetting writes no XML
            // declaration.
            XmlDocument xDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xDoc.LoadXml(strXml);
                gridEntity.GID = xDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // A value that DateTime.Parse cannot read throws, and the exception reaches
                // SaveColumnSetting.
                gridEntity.CreateTime = DateTime.Parse(xDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();
                int iCount = xDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < iCount; i++)
                {
                    GridColumnEntity gce = new GridColumnEntity();
                    gce.Name = xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gce.Description = xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gce.Index = int.Parse(xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gce.Width = int.Parse(xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gce.VisibleState = int.Parse(xDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    gridColumns.Add(gce);
                }
                gridEntity.Columns = gridColumns;
                gridEntity.GroupBy = xDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                // The page block's first child is the default size and its second the per-page
                // size, the same order SaveUserSetting writes them in.
                gridEntity.PagePreCount = int.Parse(xDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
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
