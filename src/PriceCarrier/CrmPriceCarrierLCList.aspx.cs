/*
 * Server side of a carrier price grid. Page_Load checks the session, copies user and company data
 * into fields and hidden inputs, turns off toolbar controls when the operate range is "4", and
 * saves any column layout posted in hid_setting or hid_header. The button handlers delete the
 * selected rows by GID, stream the result of the query held in hdSQL as a tab-separated .xls
 * download, and import Sheet1 of an uploaded .xls through OLE DB. Posted layouts arrive as JSON,
 * are merged into or create the user's stored setting, and are kept as XML. SaveUserSetting writes
 * that XML and GetSettingXml reads it back by position, so both must keep the same element order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Data.OleDb;

using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Xml.XPath;
using System.IO;

namespace CalbeRo.PriceCarrier
{
    public partial class CrmPriceCarrierLCList : System.Web.UI.Page
    {
        /// <summary>
        /// Data access objects created once per page instance and used by the handlers below.
        /// </summary>
        private CrmPriceCarrierDA CrmPriceCarrierDA = new CrmPriceCarrierDA();
        private RangeDA RangeDA = new RangeDA();
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        private string strColumnVal;
        /// <summary>
        /// Setting type passed with the user ID to find this grid's saved layout.
        /// </summary>
        private string strType = "31";

        #region 头部信息
        protected void Page_Load(object sender, EventArgs e)
        {
            //用户设置远程激活
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // These session values are optional; a missing COMPANYID leaves strCompanyID null, and
            // the import passes it on unchanged.
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
                hdCompanyid.Value = strCompanyID.Trim();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            //权限取得
            hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCrmPriceCarrierList");
            // Both ranges are written into hidden inputs, so they also reach the browser.
            hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modCrmPriceCarrierList");
            hdRange.Value = "";
            hdRange.Value = "";
            // Only an operate range of exactly "4", after trimming, turns off delete, refresh,
            // export, lock, issue, import and batch controls.
            if (hdRangeO.Value.Trim().Equals("4"))//4
            {
                //9.删除
                imgDel.Disabled = true;
                //10.刷新
                imgFresh.Disabled = true;
                //11.导出
                divexcel.Disabled = true;
                //13.锁定
                anylinkmenu1.Disabled = true;
                btLOCKFLAG0.Disabled = true;
                btLOCKFLAG1.Disabled = true;
                btLOCKFLAG2.Disabled = true;
                btLOCKFLAG3.Disabled = true;
                //14.发布
                anylinkmenu2.Disabled = true;
                ibIssue0.Disabled = true;
                ibIssue1.Disabled = true;
                ibIssue2.Disabled = true;
                ibIssue3.Disabled = true;
                //15.导入
                import_file.Disabled = true;
                // btExcel2 is a server Button, so it is switched off through Enabled instead of
                // Disabled.
                btExcel2.Enabled = false;
                //16.批量
                btERAR.Disabled = true;
            }

            //没有远程激活时
            if (!IsPostBack)
            {
                //设定用户名
                strUserID = strUserID.Trim();
            }

            //处理开始
            if (hid_setting.Value.Trim() != "")
            {
                // Each posted layout is saved once and its hidden field cleared, so the next
                // postback does not save it again. When both fields are filled, both are saved,
                // header last.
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
            //处理结束
        }
        #endregion

        #region 头部事件
        /// <summary>
        /// 删除
        /// </summary>
        protected void btDel_Click(object sender, EventArgs e)//删除
        {
            string strMessage = "";

            // hid_id holds GIDs separated by commas; empty entries are dropped.
            if (hid_id.Value.Trim() != "")
            {
                string strGID = "";
                string[] tempStrID = hid_id.Value.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < tempStrID.Length; i++)
                {
                    // Builds a chain of OR conditions with quotes doubled. For "a,b" the loop
                    // yields " or GID='a' or GID='b'", and after Trim the delete method receives
                    // "or GID='a' or GID='b'".
                    strGID = strGID + " or GID='" + tempStrID[i].ToString().Trim().Replace("'", "''") + "'";

                }
                strMessage = CrmPriceCarrierDA.GetCrmPriceCarrierDel(strGID.Trim(), strUserID.Trim());
                // A non-empty message from the delete is shown as an alert when the page renders.
                if (strMessage != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('" + strMessage + "');</script>");
                }
            }
        }

        /// <summary>
        /// 取得GID
        /// </summary>
        protected string getBSNO()
        {
            // Returns "EBPQ" followed by the 32 hex digits of a new GUID with its hyphens removed,
            // 36 characters in all.
            string uuid;
            uuid = Guid.NewGuid().ToString();
            uuid = uuid.Replace("-", "");
            uuid = "EBPQ" + uuid;
            return uuid;
        }
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME,
        }

        /// <summary>
        /// 明细出力
        /// </summary>
        protected void btExcel1_Click(object sender, EventArgs e)
        {
            setExcelReport();
        }

        /// <summary>
        /// 导入
        /// </summary>
        protected void btExcel2_Click(object sender, EventArgs e)
        {
            string saveNameE = "";
            string saveNameS = "";
            string saveNameT = "";
            string saveName = "TempFiles";
            saveName += "/";
            // The path is relative to the current page, so uploads go to a TempFiles folder beside
            // it, created when missing.
            string RealFullPath = Server.MapPath(saveName);

            files = HttpContext.Current.Request.Files;

            if (!Directory.Exists(Server.MapPath(saveName)))
            {
                Directory.CreateDirectory(Server.MapPath(saveName));
            }

            // files and fileCount are page fields, so this loop counter lives on the instance.
            for (fileCount = 0; fileCount < files.Count; fileCount++)
            {
                HttpPostedFile file = files[fileCount];
                var fileNameF = Path.GetFileName(file.FileName);
                // A file input left empty posts a blank name and is skipped.
                if (fileNameF != string.Empty)
                {
                    //是否为.xls
                    saveNameE = Path.GetExtension(fileNameF);
                    // The comparison is exact and case-sensitive, so ".XLS" or ".xlsx" ends the
                    // whole loop, and later files are not read either.
                    if (saveNameE != ".xls")
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('选择的文件类型不正确，只能为*.xls！');</script>");
                        return;
                    }

                    try
                    {
                        //上传文件+新时间名
                        saveNameS = Path.GetFileName(fileNameF);
                        // A timestamp prefix down to the second keeps repeated uploads of one name
                        // apart; for example 20240101093015 plus rates.xls.
                        saveNameT = String.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
                        file.SaveAs(RealFullPath + saveNameT + saveNameS);

                        string conStr, sheetName;
                        // The Jet 4.0 provider with Excel 5.0 properties reads the legacy binary
                        // .xls format from the saved copy.
                        conStr = @"Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=Excel 5.0;" + "Data Source=" + RealFullPath + saveNameT + saveNameS;
                        sheetName = "Sheet1$";

                        OleDbConnection myConn = new OleDbConnection(conStr);

                        // Only rows whose FLAG column holds 'Y' are read. The sheet must be named
                        // Sheet1 and must carry every listed header, or Fill throws.
                        OleDbDataAdapter myCommand = new OleDbDataAdapter("SELECT [FLAG],[CARRIER],[CARRIERCN],[LANE],[EFFECTIVEDATE],[BOOKINGFEE],[CTNFEE],[THCFEE],[FILEFEE],[REMARK],[REMARK2] FROM [" + sheetName + "] where FLAG='Y'", myConn);

                        DataSet myDataSet = new DataSet();

                        myCommand.Fill(myDataSet);

                        if (myDataSet == null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('无符合条件的数据！');</script>");
                        }
                        else
                        {
                            // A positive count gives the completion alert and a negative one the
                            // format error; zero shows nothing.
                            int i = CrmPriceCarrierDA.InsertInfoExcelLC(myDataSet, strUserID, strCompanyID);
                            if (i > 0)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('导入完毕！');</script>");
                            }
                            else if (i < 0)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key7", "<script>alert('格式错误，不能导入！');</script>");
                            }
                        }

                        //最后删除上传文件
                        File.Delete(RealFullPath + saveNameT + saveNameS);
                    }
                    catch (Exception ex)
                    {
                        // The alert is registered before the exception is rethrown to the caller.
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key11", "<script>alert('格式错误，不能导入！');</script>");
                        throw ex;
                    }
                }
            }
        }

        #region Column 设定

        #region Excel导出

        protected void setExcelReport()
        {
            // The first line is the header text from hdNAMES; each data row of every returned
            // table then becomes one tab-separated line.
            StringWriter temp = new StringWriter();
            string strColumnName = "";
            temp.WriteLine(hdNAMES.Value.Trim());
            //取得内容
            EntityDA.T_ALL_DA t_all_da = new EntityDA.T_ALL_DA();
            // The query text is whatever the posted hidden field hdSQL holds.
            System.Data.DataSet myDataSet = t_all_da.GetAllSQL(hdSQL.Value.Trim());

            if (myDataSet != null)
            {
                #region
                foreach (DataTable dt in myDataSet.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        strColumnName = "";
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {

                            if (strColumnName.Trim() != "")
                            {
                                strColumnName = strColumnName + "\t";
                            }

                            // A tab is added only when the line so far is non-blank after Trim,
                            // and Trim also strips tabs, so leading empty cells each add one tab
                            // here instead. For the row ("", "", "x"): "\t", then "\t\t", then
                            // "\t\tx", which is still three cells.
                            if (dr[i].ToString() == null || dr[i].ToString() == "")
                            {
                                strColumnName = strColumnName + "";

                                if (strColumnName.Trim() == "")
                                {
                                    strColumnName = strColumnName + "\t";
                                }
                            }
                            else
                            {
                                strColumnName = strColumnName + dr[i].ToString().Trim();
                            }
                        }

                        temp.WriteLine(strColumnName);
                    }
                }
                #endregion

                temp.Close();

                HttpContext.Current.Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                HttpContext.Current.Response.ContentType = "application/ms-excel";
                // GB2312 keeps the Chinese header and cell text readable in the download.
                HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(temp);
                // Ends the response so that no page markup follows the report; when the query
                // returns null, nothing is sent and the page renders normally.
                Response.End();
            }
        }
        #endregion

        /// <summary>
        /// Save column setting
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            //set page columns
            JsonColumnGroupEntity jcge = GetPostEntity(tempColumnVal);

            //Json串数组
            List<JsonColumnEntity> JsonColumnEntities = new List<JsonColumnEntity>();

            //user-setting设定
            UserSettingDA userSettingDA = new UserSettingDA();
            // The layout is looked up by user and strType.
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            // A non-null GID marks an existing setting; the lookup must return an entity, not
            // null, for this test to work.
            if (userSettingEntity.GID != null)
            {
                //修改用户最终变更人
                userSettingEntity.ModifiedUser = strUserID;

                //从XML当中得到详细信息
                GridEntity myGridEntity = null;
                IList<GridColumnEntity> myColumns = new List<GridColumnEntity>();

                //取得XML
                myGridEntity = GetSettingXml(userSettingEntity.Xml);

                //计算出 每页行数
                myGridEntity.PagePreCount = jcge.ShowCount;

                //计算出 列宽、隐藏、顺序
                foreach (JsonColumnEntity jce in jcge.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gce in myGridEntity.Columns)
                    {
                        // Posted columns are matched to stored ones by caption (col3), only the
                        // first match is changed, and posted columns with no match are ignored.
                        if (gce.Description.Equals(jce.col3))
                        {
                            gce.Description = jce.col3;
                            gce.Width = jce.col5;
                            gce.Index = jce.col4;
                            // A col6 of -1 keeps the stored visibility.
                            if (!jce.col6.Equals(-1)) { gce.VisibleState = jce.col6; }
                            break;
                        }
                    }
                }
                // The merged entity is serialized again in full and replaces the stored XML.
                userSettingEntity.Xml = SaveUserSetting(myGridEntity).OuterXml;
                int i = userSettingDA.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                if (jcge != null)
                {
                    //处理user-setting
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = Guid.NewGuid().ToString();
                    userSettingEntity.Name = "CrmPriceCarrierLCListGridSetting";
                    userSettingEntity.Description = "海运代订舱运价管理Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 1;
                    string URL = Request.Url.ToString();
                    // Everything before the last slash of the request URL becomes Url and the rest
                    // becomes Page; any query string stays in Page.
                    string Page_URL = URL.Substring(0, URL.LastIndexOf("/"));
                    string Page_Name = URL.Substring(URL.LastIndexOf("/") + 1, URL.Length - URL.LastIndexOf("/") - 1);
                    userSettingEntity.Url = Page_URL;
                    userSettingEntity.Page = Page_Name;
                    userSettingEntity.CreateUser = strUserID;

                    //生成xmlDocument
                    GridEntity myGridEntity = new GridEntity();
                    myGridEntity.GID = userSettingEntity.GID;
                    myGridEntity.UserID = strUserID;
                    myGridEntity.GroupBy = "";
                    // The default page size is fixed at 15, while the current page size comes from
                    // the posted ShowCount.
                    myGridEntity.DefaultPrePageCount = 15;
                    myGridEntity.PagePreCount = jcge.ShowCount;

                    IList<GridColumnEntity> myColumns = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity jce in jcge.JsonColumnEntities)
                    {
                        //每个列
                        GridColumnEntity myColumn = new GridColumnEntity();

                        // A col6 other than -1 marks a checkbox column, named by col2 with the
                        // posted visibility; every other column is named by mapping its caption to
                        // a data field.
                        if (!jce.col6.Equals(-1))
                        {
                            //checkbox指定
                            myColumn.Name = jce.col2;
                            myColumn.VisibleState = jce.col6;
                        }
                        else
                        {
                            //对应关系
                            switch (jce.col3.Trim())
                            {
                                case "锁定":
                                    myColumn.Name = "LOCKFLAG";
                                    break;
                                case "发布":
                                    myColumn.Name = "ISISSUE";
                                    break;
                                case "船公司（英文名）":
                                    myColumn.Name = "CARRIER";
                                    break;
                                case "船公司（中文名）":
                                    myColumn.Name = "CARRIERCN";
                                    break;
                                case "航线":
                                    myColumn.Name = "LANE";
                                    break;
                                case "生效期":
                                    myColumn.Name = "EFFECTIVEDATE";
                                    break;
                                case "订舱费":
                                    myColumn.Name = "BOOKINGFEE";
                                    break;
                                case "箱封费":
                                    myColumn.Name = "CTNFEE";
                                    break;
                                case "THC":
                                    myColumn.Name = "THCFEE";
                                    break;
                                case "文件费":
                                    myColumn.Name = "FILEFEE";
                                    break;
                                case "备注1":
                                    myColumn.Name = "REMARK";
                                    break;
                                case "备注2":
                                    myColumn.Name = "REMARK2";
                                    break;
                                case "分公司":
                                    myColumn.Name = "CORPID";
                                    break;
                            }

                            // A caption with no case leaves Name unset, and all mapped columns
                            // start with visibility 0.
                            myColumn.VisibleState = 0;
                        }
                        myColumn.Description = jce.col3;
                        myColumn.Index = jce.col4;
                        myColumn.Width = jce.col5;

                        myColumns.Add(myColumn);
                    }
                    myGridEntity.Columns = myColumns;

                    //保存xml
                    userSettingEntity.Xml = SaveUserSetting(myGridEntity).OuterXml;

                    //保存处理
                    int i = userSettingDA.InsertUserSetting(userSettingEntity);
                    // The insert result is written into dvSaveState on the page.
                    dvSaveState.InnerHtml = i.ToString();
                }
            }
        }

        /// <summary>
        /// tempValue
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity tempJsonColumnGroupEntity = new JsonColumnGroupEntity();
            try
            {
                // JsonHelper parses the posted text and the result is cast to the group entity, so
                // text of another shape fails here and the exception goes to SaveColumnSetting's
                // caller.
                tempJsonColumnGroupEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception e)
            {
                throw e;
            }
            return tempJsonColumnGroupEntity;
        }

        /// <summary>
        /// save user setting
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            XmlDocument doc = new XmlDocument();

            // Children go in the fixed order gid, userid, create-time, columns, group-by, page,
            // and each column holds name, description, index, width, visible; GetSettingXml reads
            // them back by these positions.
            XmlElement xml = doc.CreateElement("user-settings");

            XmlElement gid = doc.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            xml.AppendChild(gid);

            XmlElement userid = doc.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            xml.AppendChild(userid);

            XmlElement ct = doc.CreateElement("create-time");
            // Written with the current culture and read back with DateTime.Parse, so both steps
            // depend on the same culture.
            ct.InnerText = gridEntity.CreateTime.ToString();
            xml.AppendChild(ct);

            XmlElement columns = doc.CreateElement("columns");

            foreach (GridColumnEntity gce in gridEntity.Columns)
            {
                XmlElement column = doc.CreateElement("column");

                XmlElement name = doc.CreateElement("name");
                name.InnerText = gce.Name;
                column.AppendChild(name);

                XmlElement description = doc.CreateElement("description");
                description.InnerText = gce.Description;
                column.AppendChild(description);

                XmlElement index = doc.CreateElement("index");
                index.InnerText = gce.Index.ToString();
                column.AppendChild(index);

                XmlElement width = doc.CreateElement("width");
                width.InnerText = gce.Width.ToString();
                column.AppendChild(width);

                XmlElement visiable = doc.CreateElement("visible");
                visiable.InnerText = gce.VisibleState.ToString();
                column.AppendChild(visiable);

                columns.AppendChild(column);
            }

            xml.AppendChild(columns);

            XmlElement groupby = doc.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            xml.AppendChild(groupby);

            XmlElement page = doc.CreateElement("page");

            XmlElement default_prepage = doc.CreateElement("page-default");
            default_prepage.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(default_prepage);

            XmlElement pre_prepage = doc.CreateElement("page-pre");
            pre_prepage.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pre_prepage);

            xml.AppendChild(page);

            doc.AppendChild(xml);

            return doc;

        }

        /// <summary>
        /// set grid setting from xml by hand
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmldoc.LoadXml(strXml);
                // ChildNodes[0] must be the root element, which holds for documents built by
                // SaveUserSetting, since they carry no declaration.
                gridEntity.GID = xmldoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmldoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmldoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> myColumns = new List<GridColumnEntity>();
                // The column count is read once into j; each column's five values are then read by
                // position.
                for (int i = 0, j = xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count; i < j; i++)
                {
                    GridColumnEntity gce = new GridColumnEntity();

                    gce.Name = xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gce.Description = xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // int.Parse throws on empty or non-numeric text, and the catch rethrows it.
                    gce.Index = int.Parse(xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gce.Width = int.Parse(xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gce.VisibleState = int.Parse(xmldoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    myColumns.Add(gce);
                }
                gridEntity.Columns = myColumns;

                gridEntity.GroupBy = xmldoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                gridEntity.DefaultPrePageCount = int.Parse(xmldoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmldoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());

            }
            catch (Exception e)
            {
                throw e;
            }

            return gridEntity;
        }
        #endregion
        /// <summary>
        /// Set and used only by btExcel2_Click.
        /// </summary>
        private HttpFileCollection files;
        private int fileCount;
        #endregion
    }
}
