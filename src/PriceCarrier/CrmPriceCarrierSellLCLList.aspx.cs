/*
 * Backs the carrier LCL price list page. Each request first reads the signed-in user from session
 * state, then saves any grid column layout the browser posted in hidden fields. Export runs the
 * query held in a hidden field and streams the rows as tab-separated text named as an .xls
 * download. Import saves each uploaded .xls file to a temporary folder, reads the flagged rows of
 * its first sheet through the Jet OLE DB provider and passes them to CrmPriceCarrierDA. A layout
 * moves from client JSON to a GridEntity to an XML string stored per user and strType, and
 * SaveUserSetting and GetSettingXml must keep the same element order.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Text;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data.OleDb;
using JsonHelper;
using System.IO;
using System.Xml;


namespace CalbeRo.PriceCarrier
{
    /// <summary>
    /// 海运拼箱运价销售管理
    /// </summary>
    public partial class CrmPriceCarrierSellLCLList : System.Web.UI.Page
    {
        #region 全局变量

        public string strUserID;        //当前用户ID
        public string strCompanyID;     //公司ID
        public string strShowName;      //当前用户姓名
        public string strDeptName;      //当前用户部门
        /// <summary>
        /// Together with the user ID, strType is the key under which this page's grid layout is
        /// looked up in the user settings store.
        /// </summary>
        private string strType = "33";  //当前设置评估对象
        private string strColumnVal;    //当前设置Grid列的列表值
        /// <summary>
        /// files and fileCount hold the current request's uploads and the position of the import
        /// loop.
        /// </summary>
        private HttpFileCollection files;
        private int fileCount;

        CrmPriceCarrierDA CrmPriceCarrierDA = new CrmPriceCarrierDA();
        RangeDA RangeDA = new RangeDA();

        #endregion

        #region 事件
        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a USERID in session, the request is transferred to the error page and the
            // rest of Page_Load does not run, so later code can rely on strUserID being set.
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
                // The company ID is also copied into the hdCompanyid hidden field, which is
                // rendered to the page.
                hdCompanyid.Value = strCompanyID.Trim();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            if (IsPostBack == false)
            {
                strUserID = strUserID.Trim();
            }

            //判断grid的列表是否改变
            if (hid_setting.Value.Trim() != "")
            {
                // A non-empty hid_setting carries a newly posted column layout as JSON. It is
                // saved, then cleared, so the same layout is not saved again on the next postback.
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }
            if (hid_header.Value.Trim() != "")
            {
                // hid_header is handled in the same way; when both fields are posted, both are
                // saved in turn, and the second save works on the result of the first.
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <returns></returns>
        protected void btExcel1_Click(object sender, EventArgs e)
        {

            setExcelReport();
            
        }

        protected void setExcelReport()
        {
            StringWriter strWriter = new StringWriter();
            string strTmp = "";

            // The first output line is the header text from hdNAMES, taken as it is; each data row
            // follows as one line.
            strWriter.WriteLine(hdNAMES.Value.Trim());
            T_ALL_DA obj = new T_ALL_DA();
            // The SQL text comes from the hdSQL hidden field and is run unchanged; every table in
            // the returned DataSet is written, one after another, under the single header line.
            DataSet dsTmp = obj.GetAllSQL(hdSQL.Value.Trim());
            // If no DataSet comes back, nothing is sent and the page renders as usual.
            if (dsTmp != null)
            {
                
                foreach (DataTable dt in dsTmp.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        strTmp = "";
                        // Trim also strips tabs, so a row whose cells so far are all empty still
                        // counts as empty. Cells "" and "A" give a tab and then "A" with no
                        // separator between them; cells "A", "" and "B" give "A", a tab, a second
                        // tab and "B".
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            if (strTmp.Trim() != "")
                            {
                                strTmp += "\t";
                            }
                            if (dr[i].ToString() == null || dr[i].ToString() == "")
                            {
                                strTmp = strTmp == null ? "" : strTmp;
                                if (strTmp.Trim() == "")
                                { strTmp += "\t"; }
                            }
                            else
                            {
                                // Non-empty values are trimmed before they are appended.
                                strTmp += dr[i].ToString().Trim();
                            }
                        }
                        strWriter.WriteLine(strTmp);
                    }
                }

                strWriter.Close();

                // The text is sent as an Excel attachment named report.xls and encoded as GB2312.
                // Response.End stops the page here, so no page markup is appended to the file.
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(strWriter);
                Response.End();
            }
            
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <returns></returns>
        protected void btExcel2_Click(object sender, EventArgs e)
        {
            
            string fileExtension = "";
            string dirName = "";
            string fileName = "";
            string strPath = "";
            string sNames = "";
            string filePath = "";
            string sPaths = "";

            string tempPath = "TempFiles";
            tempPath += "/";
            // Uploads go to the TempFiles folder under the current path, which is created if it
            // does not exist.
            string tempPath2 = Server.MapPath(tempPath);

            files = HttpContext.Current.Request.Files;

            //判断文件夹是否存在，不存在则创建
            if (!Directory.Exists(Server.MapPath(tempPath)))
            {
                Directory.CreateDirectory(Server.MapPath(tempPath));
            }
            for (fileCount = 0; fileCount < files.Count; fileCount++) //读取上传的每一个文件
            {
                HttpPostedFile file = files[fileCount];
                string fileNameTmp = System.IO.Path.GetFileName(file.FileName);
                if (fileNameTmp != String.Empty)
                {
                    fileExtension = System.IO.Path.GetExtension(fileNameTmp);
                    // The comparison is exact and case-sensitive, so ".XLS" is rejected. On a
                    // mismatch an alert is queued and the method returns, while files handled
                    // earlier in the loop stay imported.
                    if (fileExtension != ".xls")
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('选择的文件类型不正确，只能为*.xls！');</script>");
                        return;
                    }
                    fileName = System.IO.Path.GetFileName(fileNameTmp);
                    // A fourteen-digit prefix, from the year down to the second, keeps uploads
                    // with the same name apart unless they arrive within the same second.
                    dirName = String.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
                    file.SaveAs(tempPath2 + dirName + fileName);
                    filePath = filePath + tempPath + dirName + fileName + ",";
                    sNames = sNames + fileName + ",";
                    sPaths = strPath;
                    // The Jet provider opens the saved workbook from disk. The query reads only
                    // the listed columns from Sheet1, and only rows whose FLAG is Y, so the sheet
                    // needs those column headers or the Fill call throws.
                    string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=Excel 5.0;Data Source=" + tempPath2 + dirName + fileName;//Excel 5.0也可以换成"Excel 8.0"
                    OleDbConnection conn = new OleDbConnection(strConn);
                    OleDbDataAdapter ada = new OleDbDataAdapter("SELECT [FLAG],[LANE],[DESTINATION],[CARRIER],[LCLCOST],[LCLPRICE],[ETD],[TT],[VIA],[EFFECTIVEDATE],[CISF],[REMARK],[REMARK2],[PIRICEVIAPORT] FROM [Sheet1$] where FLAG='Y'", conn);
                    DataSet ds = new DataSet();
                    ada.Fill(ds);
                    if (ds == null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('无符合条件的数据！');</script>");
                    }
                    else
                    {
                        CrmPriceCarrierDA = new CrmPriceCarrierDA();
                        // The rows are inserted together with the current user and company. A
                        // positive result shows a success alert, a negative one shows a format
                        // error, and zero shows nothing.
                        int temp = CrmPriceCarrierDA.InsertInfoExcelLCL(ds, strUserID, strCompanyID);
                        if (temp > 0)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('导入完毕！');</script>");
                        }
                        else if (temp < 0)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key7", "<script>alert('格式错误，不能导入！');</script>");
                        }
                    }
                    // The temporary copy is removed after each import; if reading or inserting
                    // throws, this line is not reached and the file stays in TempFiles.
                    File.Delete(tempPath2 + dirName + fileName);
                }
            }
        }
        #endregion

        #region 用户Grid列表设置
        /// <summary>
        /// 保存用户Grid列表设置
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // The posted JSON is parsed first; then the stored record for this user and strType
            // decides whether the saved layout is updated or a new one is created.
            JsonColumnGroupEntity budgetEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> list = new List<JsonColumnEntity>();
            UserSettingDA userSettingDa = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDa.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            List<GridColumnEntity> list1;

            // A record with a GID means a layout is already stored. Its XML is turned back into a
            // GridEntity, the page size is replaced, and each posted column is matched to a stored
            // one by its description text.
            if ((userSettingEntity.GID != null))
            {
                userSettingEntity.ModifiedUser = strUserID;

                list1 = new List<GridColumnEntity>();
                gridEntity = GetSettingXml(userSettingEntity.Xml);
                gridEntity.PagePreCount = budgetEntity.ShowCount;

                foreach (JsonColumnEntity jsonColumn in budgetEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridColumn in gridEntity.Columns)
                    {
                        // Matching on the description is exact. A posted column with no match is
                        // ignored, and stored columns that were not posted keep their old values.
                        // A col6 of -1 keeps the stored visibility: a column posted with col6 -1
                        // and col5 120 gets width 120 but keeps its old visible value.
                        if (gridColumn.Description.Equals(jsonColumn.col3))
                        {
                            gridColumn.Description = jsonColumn.col3;
                            gridColumn.Width = jsonColumn.col5;
                            gridColumn.Index = jsonColumn.col4;
                            if (jsonColumn.col6 != -1)
                            {
                                gridColumn.VisibleState = jsonColumn.col6;
                            }
                            break;
                        }
                    }
                }

                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int tempState = userSettingDa.UpdateUserSetting(userSettingEntity);
            }
            else
            {
                // With no stored record, a new layout is built from the posted columns and
                // inserted, and the value the insert returns is written into dvSaveState.
                if (budgetEntity != null)
                {
                    #region 当前用户一设置

                    userSettingEntity = new UserSettingEntity();

                    userSettingEntity.GID = System.Guid.NewGuid().ToString();
                    userSettingEntity.Name = "CrmPriceCarrierSellLCLListGridSetting";
                    userSettingEntity.Description = "海运拼箱运价销售管理Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 1;

                    string tempUrl = Request.Url.ToString(); //获取完整url
                    // The request URL is split at its last slash: a/b/List.aspx?x=1 gives Url a/b
                    // and Page List.aspx?x=1, so any query string stays with Page.
                    string start = tempUrl.Substring(0, tempUrl.LastIndexOf("/")); //获取最后一个/的左边字符
                    string end = tempUrl.Substring(tempUrl.LastIndexOf("/") + 1, tempUrl.Length - tempUrl.LastIndexOf("/") - 1); //获取最后一个/的右边字符

                    userSettingEntity.Url = start;
                    userSettingEntity.Page = end;
                    userSettingEntity.CreateUser = strUserID;

                    gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = budgetEntity.ShowCount;

                    list1 = new List<GridColumnEntity>();

                    foreach (JsonColumnEntity jsonColumn in budgetEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gridColumn = new GridColumnEntity();
                        // When col6 is not -1, the column takes its name from col2 and its
                        // visibility from col6. When col6 is -1, the name is chosen from the
                        // header caption below and visibility starts at 0, and a caption missing
                        // from the list leaves Name unset.
                        if (jsonColumn.col6 != -1)
                        {
                            gridColumn.Name = jsonColumn.col2;
                            gridColumn.VisibleState = jsonColumn.col6;
                        }
                        else
                        {

                            switch (jsonColumn.col3.Trim())
                            {

                                case "锁定": gridColumn.Name = "LOCKFLAG"; break;
                                case "发布": gridColumn.Name = "ISISSUE"; break;
                                case "航线": gridColumn.Name = "LANE"; break;
                                case "起运港": gridColumn.Name = "PODLOAD"; break;
                                case "目的港": gridColumn.Name = "DESTINATION"; break;
                                case "船公司": gridColumn.Name = "CARRIE"; break;

                                case "成本": gridColumn.Name = "LCLCOST"; break;
                                case "卖价": gridColumn.Name = "LCLPRICE"; break;
                                case "ETD": gridColumn.Name = "ETD"; break;
                                case "航程": gridColumn.Name = "TT"; break;
                                case "转运港": gridColumn.Name = "VIA"; break;
                                case "生效期": gridColumn.Name = "EFFECTIVEDATE"; break;
                                case "CISF（USD）": gridColumn.Name = "CISF"; break;
                                case "备注1": gridColumn.Name = "REMARK"; break;
                                case "备注2": gridColumn.Name = "REMARK2"; break;
                                case "分公司": gridColumn.Name = "CORPID"; break;

                            }

                            gridColumn.VisibleState = 0;
                        }


                        gridColumn.Description = jsonColumn.col3;
                        gridColumn.Index = jsonColumn.col4;
                        gridColumn.Width = jsonColumn.col5;

                        list1.Add(gridColumn);
                    }

                    gridEntity.Columns = list1; ;
                    #endregion
                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;

                    int tempState = userSettingDa.InsertUserSetting(userSettingEntity);

                    dvSaveState.InnerHtml = tempState.ToString();
                }
            }
        }

        /// <summary>
        /// 获得客户端传回来的值
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity budgetEntity = new JsonColumnGroupEntity();
            try
            {
                // The JSON helper returns an object that is cast to JsonColumnGroupEntity; a parse
                // or cast failure passes to the caller and stops the settings save.
                budgetEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return budgetEntity;
        }

        /// <summary>
        /// 获取Grid设置xml
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Elements are written in a fixed order: gid, userid, create-time, columns, group-by
            // and page, with each column as name, description, index, width and visible.
            // GetSettingXml reads them back by position, so any change to this order must be made
            // in both methods.
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement userSetting = xmlDoc.CreateElement("user-settings");

            XmlElement objGuid = xmlDoc.CreateElement("gid");
            objGuid.InnerText = gridEntity.GID;
            userSetting.AppendChild(objGuid);

            XmlElement objUserid = xmlDoc.CreateElement("userid");
            objUserid.InnerText = gridEntity.UserID;
            userSetting.AppendChild(objUserid);

            XmlElement objCreateTime = xmlDoc.CreateElement("create-time");
            // The creation time is written in the server culture's default DateTime format, which
            // DateTime.Parse in GetSettingXml reads under the same culture.
            objCreateTime.InnerText = gridEntity.CreateTime.ToString();
            userSetting.AppendChild(objCreateTime);

            XmlElement objColumns = xmlDoc.CreateElement("columns");
            foreach (GridColumnEntity column in gridEntity.Columns)
            {
                XmlElement singleColumn = xmlDoc.CreateElement("column");

                XmlElement eName = xmlDoc.CreateElement("name");
                eName.InnerText = column.Name;
                singleColumn.AppendChild(eName);

                XmlElement eDescription = xmlDoc.CreateElement("description");
                eDescription.InnerText = column.Description;
                singleColumn.AppendChild(eDescription);

                XmlElement eIndex = xmlDoc.CreateElement("index");
                eIndex.InnerText = column.Index.ToString();
                singleColumn.AppendChild(eIndex);

                XmlElement eWidth = xmlDoc.CreateElement("width");
                eWidth.InnerText = column.Width.ToString();
                singleColumn.AppendChild(eWidth);

                XmlElement eVisible = xmlDoc.CreateElement("visible");
                eVisible.InnerText = column.VisibleState.ToString();
                singleColumn.AppendChild(eVisible);

                objColumns.AppendChild(singleColumn);
            }
            userSetting.AppendChild(objColumns);

            XmlElement objGroupBy = xmlDoc.CreateElement("group-by");
            objGroupBy.InnerText = gridEntity.GroupBy;
            userSetting.AppendChild(objGroupBy);

            XmlElement page = xmlDoc.CreateElement("page");

            XmlElement pageDefault = xmlDoc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pageDefault);

            XmlElement pagePre = xmlDoc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagePre);


            userSetting.AppendChild(page);
            xmlDoc.AppendChild(userSetting);
            return xmlDoc;
        }

        /// <summary>
        /// 获取Grid设置实体
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With XmlResolver cleared, LoadXml does not fetch any external DTD or entity that the
            // stored text refers to.
            xmlDoc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDoc.LoadXml(strXml);
                // Every value is read by child position under the root, not by element name:
                // ChildNodes[3] is columns, and ChildNodes[5] holds page-default and then
                // page-pre. An extra or reordered element shifts every later index.
                gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> list = new List<GridColumnEntity>();
                int count = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < count; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Index, width and visibility are parsed with int.Parse, so a non-numeric
                    // entry throws, and the exception passes up through SaveColumnSetting.
                    gridColumnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    list.Add(gridColumnEntity);
                }

                gridEntity.Columns = list;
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

        #region 枚举类型

        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }

        #endregion


    }
}
