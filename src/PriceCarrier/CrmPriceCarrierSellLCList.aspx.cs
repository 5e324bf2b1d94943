/*
 * Serves a carrier price list page: every load reads the user's identity from session, and saves
 * any grid column layout posted in two hidden fields. SaveColumnSetting turns posted JSON into a
 * GridEntity, using GetPostEntity for parsing and GetSettingXml for any stored record.
 * SaveUserSetting writes it back as XML, one record per user and screen type. btExcel1 streams a
 * tab-separated export built from the header in hdNAMES and the rows returned for the text in
 * hdSQL. btExcel2 saves uploaded .xls files to a temp folder, reads their Sheet1 rows flagged Y
 * through Jet OLE DB, hands them to InsertInfoExcelLC and deletes each file.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.Collections;
using System.Xml;
using NPOI.HSSF.UserModel;
using NPOI.HPSF;
using NPOI.POIFS.FileSystem;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using System.Web.Security;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using Newtonsoft.Json;


namespace CalbeRo.PriceCarrier
{
      public partial class CrmPriceCarrierSellLCList : System.Web.UI.Page
       {
        #region 属性构造
        CrmPriceCarrierDA CrmPriceCarrierDA = new CrmPriceCarrierDA();
        RangeDA RangeDA = new RangeDA();
        public String strUserID;
        public String strCompanyID;
        public string strShowName;//姓名
        public string strDeptName;//部门名称
        /// <summary>
        /// Passed with strUserID to GetUserSettingByUserIDType, so each user has at most one layout
        /// record looked up for this screen.
        /// </summary>
        private string strType = "31";        //界面设置类型，该界面为31
        /// <summary>
        /// Shared by the two hidden-field branches in Page_Load; each assigns it just before
        /// calling SaveColumnSetting.
        /// </summary>
        private string strColumnVal;    //界面设置值
        /// <summary>
        /// Filled from the request in btExcel2_Click; both this and fileCount are only meaningful
        /// during that handler.
        /// </summary>
        private HttpFileCollection files; //接收文件的集合
        /// <summary>
        /// Serves as the loop counter in btExcel2_Click, so after an early return it holds the
        /// index of the rejected file.
        /// </summary>
        private int fileCount;	//文件个数
      #endregion


       #region 界面加载
        protected void Page_Load(object sender, EventArgs e)
        {

            // Every later step needs strUserID, so a request without it is sent to the error page
            // and returns before touching the hidden fields.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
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

            // The trimmed company ID goes into hdCompanyid for page script, while strCompanyID
            // keeps the untrimmed value that is passed to the Excel import.
            if (Session["COMPANYID"] != null)
            {
                this.strCompanyID = Session["COMPANYID"].ToString();
                this.hdCompanyid.Value = this.strCompanyID.Trim();
            }

            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            if (!IsPostBack)
            {
                this.strUserID = strUserID.Trim();
            }

            // Both hidden fields carry the same JSON layout format; each is saved and then cleared
            // so a later postback does not save the same layout again.
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }

            // If both fields are set in one request, the first call may insert the record, so this
            // second call finds its GID and takes the update path.
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
            
        }
        #endregion

        #region 数据初始化
        protected void btExcel1_Click(object sender, EventArgs e)
        {

            setExcelReport();
        }

        /// <summary>
        /// The header line from hdNAMES is written first, then one line per row of every table in
        /// the result, so several tables run on with no separator between them.
        /// </summary>
        protected void setExcelReport()
        {
            StringWriter myWrite = new StringWriter();
            string strTest2 = "";

            myWrite.WriteLine(hdNAMES.Value.Trim());

            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            DataSet ds = T_ALL_DA.GetAllSQL(hdSQL.Value.Trim());
            if (ds != null)
            {
                foreach (DataTable dt in ds.Tables)
                {
                    //在这里把表格里的值放到Excel里
                    foreach (DataRow listheaderrow in dt.Rows)
                    {
                        strTest2 = "";
                        for (int cellcount = 0; cellcount < dt.Columns.Count; cellcount++)
                        {
                            // A tab is added before a cell only when the line so far is non-blank
                            // after trimming, so a blank leading cell has to write its own tab
                            // below.
                            if (strTest2.Trim() != "")
                            {
                                strTest2 = strTest2 + "\t";
                            }

                            // A DBNull cell turns into an empty string here. Trace "", "B": cell 0
                            // is empty, so it writes "\t". Cell 1 sees a blank line and adds no
                            // separator, giving "\tB". For "A", "", "C" the line goes "A", "A\t",
                            // "A\t\tC".
                            if (listheaderrow[cellcount].ToString() == null || listheaderrow[cellcount].ToString() == "")
                            {
                                strTest2 = (strTest2 ?? "");
                                if (strTest2.Trim() == "")
                                {
                                    strTest2 = strTest2 + "\t";
                                }

                            }
                            else
                            {
                                strTest2 = strTest2 + listheaderrow[cellcount].ToString().Trim();
                            }
                        }
                        myWrite.WriteLine(strTest2);
                    }
                }

                myWrite.Close();

                // The response is labelled as an .xls attachment but its body is the tab-separated
                // text encoded as GB2312; Response.End stops the page from rendering after it.
                // When ds is null none of this runs and the page renders normally.
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                Response.ContentEncoding = Encoding.GetEncoding("GB2312");
                Response.Write(myWrite);
                Response.End();
            }
        }

        /// <summary>
        /// Each posted file is handled on its own: save, read, import, delete. An input left empty
        /// is skipped. The first file whose extension is not exactly ".xls" (case-sensitive, so
        /// ".XLS" fails) stops the loop, and files before it have already been imported.
        /// </summary>
        protected void btExcel2_Click(object sender, EventArgs e)
        {
            string strFilename1 = "";
            string strShuffix1 = "";
            string strFilename2 = "";
            string strFilenames = "";
            string strFilenames1 = "";
            string strFilename_1 = "";
            string strFilename_2 = "";
            string strTempFile = "TempFiles";

            strTempFile += "/";

            string pressDir = Server.MapPath(strTempFile);
            files = HttpContext.Current.Request.Files;         //接收文件集合

            // pressDir is the mapped TempFiles/ folder; it is created on first use so SaveAs has a
            // place to write.
            if (!Directory.Exists(Server.MapPath(strTempFile))) //是否存在该物理路径
            {
                Directory.CreateDirectory(Server.MapPath(strTempFile));
            }

            for (fileCount = 0; fileCount < files.Count; fileCount++)
            {
                HttpPostedFile postedFile = files[fileCount];
                string fileName = Path.GetFileName(postedFile.FileName);
                if (fileName != string.Empty)
                {
                    strShuffix1 = Path.GetExtension(fileName);
                    if (strShuffix1 != ".xls")
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('选择的文件类型不正确，只能为*.xls！');</script>");
                        return;
                    }
                    else
                    {
                        strFilename2 = Path.GetFileName(fileName);
                        // The 14-digit yyyyMMddHHmmss prefix keeps uploads of the same file name
                        // in different seconds from overwriting each other in the shared folder.
                        strFilename1 = string.Format("{0:yyyyMMddHHmmss}", System.DateTime.Now);
                        postedFile.SaveAs(pressDir + strFilename1 + strFilename2);

                        //成功的话把文件名写到一个字符串。以逗号间隔.
                        strFilenames = strFilenames + strTempFile + strFilename1 + strFilename2 + ",";
                        strFilenames1 = strFilenames1 + strFilename2 + ",";
                        strFilename_1 = strFilename_2;
                        // The Jet provider with Excel 5.0 reads the saved workbook as a database,
                        // and it takes the first sheet row as column headers by default.
                        string excelpath = "Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=Excel 5.0;Data Source=";
                        string pathfilename = pressDir + strFilename1 + strFilename2;
                        OleDbConnection myConnection = new OleDbConnection(excelpath + pressDir + strFilename1 +strFilename2);
                        // Only Sheet1 is read, and it must have header cells with exactly these
                        // eleven names; a missing name makes Fill throw. Only rows whose FLAG is
                        // 'Y' are returned.
                        OleDbDataAdapter oada = new OleDbDataAdapter("SELECT [FLAG],[CARRIER],[CARRIERCN],[LANE],[EFFECTIVEDATE],[BOOKINGFEE],[CTNFEE],[THCFEE],[FILEFEE],[REMARK],[REMARK2] FROM [Sheet1$] where FLAG='Y'", myConnection);

                        DataSet ds = new DataSet();
                        // Fill opens the closed connection itself and closes it again afterwards,
                        // which releases the workbook before File.Delete runs.
                        oada.Fill(ds);

                        if (ds == null)
                        {
                            ClientScript.RegisterStartupScript(GetType(), "key5", "<script>alert('无符合条件的数据！');</script>");
                           
                        }
                        else
                        {
                            CrmPriceCarrierDA ds1 = new CrmPriceCarrierDA();
                            // A positive result shows the import-finished alert, a negative one
                            // the format-error alert, and zero shows nothing.
                            int intID = ds1.InsertInfoExcelLC(ds, strUserID, strCompanyID);
                            if (intID > 0)//成功插入库了
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('导入完毕！');</script>");
                            }
                            else if (intID < 0)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key7", "<script>alert('格式错误，不能导入！');</script>");
                                
                            }

                        }

                        // Runs only if reading and importing did not throw; an exception above
                        // leaves the timestamped copy in TempFiles.
                        File.Delete(pressDir + strFilename1 + strFilename2);

                    }

                }
            }
        }
        #endregion

        #region 保存设置，获取设置定义
        /// <summary>
        /// With an existing record, posted values are merged onto the stored columns, matched by
        /// caption. Stored columns that were not posted keep their values, and posted captions with
        /// no stored match are dropped. Without a record, a new layout is built from the posted
        /// columns alone and inserted.
        /// </summary>
        private void SaveColumnSetting(String tempColumnVal)
        {
            JsonColumnGroupEntity jsonColumnGroupEntity = GetPostEntity(tempColumnVal);

            List<JsonColumnEntity> list = new List<JsonColumnEntity>();//存放保存信息
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSetting = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);

            // The lookup result is dereferenced without a null check, so "no record" shows up as
            // an entity whose GID is null.
            if (userSetting.GID != null)//判断是否为空GID？如果为空则是保存时删除之前的
            {
                userSetting.ModifiedUser = strUserID;
                GridEntity grid = null;
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                // The stored XML supplies GID, user, CreateTime, GroupBy and the page default
                // unchanged; only the page size and matched columns change.
                grid = GetSettingXml(userSetting.Xml);
                grid.PagePreCount = jsonColumnGroupEntity.ShowCount;

                foreach (JsonColumnEntity jsonColumn in jsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity dbcolumn in grid.Columns)
                    {
                        // Equals is an exact, case-sensitive match, and the break means only the
                        // first stored column with a given caption is updated.
                        if (dbcolumn.Description.Equals(jsonColumn.col3))//如果名称一样
                        {
                            dbcolumn.Description = jsonColumn.col3;
                            dbcolumn.Width = jsonColumn.col5;
                            dbcolumn.Index = jsonColumn.col4;
                            // A col6 of -1 means the client sent no visibility, so the stored
                            // state is kept.
                            if (jsonColumn.col6 != -1)
                            {
                                dbcolumn.VisibleState = jsonColumn.col6;
                            }
                            break;
                        }
                    }
                }
                userSetting.Xml = SaveUserSetting(grid).OuterXml;
                int result = userSettingDA.UpdateUserSetting(userSetting);
            }
            else
            {
                if (jsonColumnGroupEntity != null)
                {
                    //保存的时候不管登陆id是否和保存数据的gid匹配 都要插入界面设置实体的 原因防止是第一次保存需要插一条新数据
                    userSetting = new UserSettingEntity();
                    // The same GID is copied into the grid XML below, so the record and the gid
                    // element inside its XML agree.
                    userSetting.GID = System.Guid.NewGuid().ToString();
                    //将新数据的gid绑定到界面保存对象里面 原因：前台传进来的参数是一个非常大的实体，保存需要循环才能拿到Gid的值 
                    //所以设置界面保存实体的用户名和描述和类型和设置的网页代码网址
                    userSetting.Name = "CrmPriceCarrierSellLCListGridSetting";
                    userSetting.Description = "海运代订舱运价销售管理Grid设置";
                    userSetting.UserID = strUserID;
                    userSetting.Type = 1; //设置界面定义的类型，查询表tb_systemcode

                    // The URL is split at its last slash. For a URL ending in
                    // /PriceCarrier/CrmPriceCarrierSellLCList.aspx?id=1, Url gets everything
                    // before that slash, and Page gets CrmPriceCarrierSellLCList.aspx?id=1, query
                    // string included.
                    String urlName = Request.Url.ToString();
                    String url = urlName.Substring(0, urlName.LastIndexOf("/"));
                    String Page = urlName.Substring(urlName.LastIndexOf("/") + 1, urlName.Length - urlName.LastIndexOf("/") - 1);

                    userSetting.Url = url;  //设置url
                    userSetting.Page = Page;//页面aspx后缀名
                    userSetting.CreateUser = strUserID;

                    //新建列表实体类GRID
                    GridEntity gridDefault = new GridEntity();
                    gridDefault.GID = userSetting.GID;
                    gridDefault.UserID = strUserID;
                    gridDefault.GroupBy = "";
                    // The default page size is fixed at 15, while the current page size comes from
                    // the posted ShowCount.
                    gridDefault.DefaultPrePageCount = 15; //默认为15行每页
                    gridDefault.PagePreCount = jsonColumnGroupEntity.ShowCount;

                    //用foreach实现动态添加grid显示列表的列实体类
                    IList<GridColumnEntity> columns1 = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity jsonColumnEntity in jsonColumnGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gridColumn = new GridColumnEntity();

                        // When visibility is posted, the column name comes from col2. Otherwise
                        // the name is derived from the caption in col3 by the switch below, and
                        // visibility is set to 0.
                        if (jsonColumnEntity.col6 != -1)//如果该列有隐藏
                        {
                            gridColumn.Name = jsonColumnEntity.col2;
                            gridColumn.VisibleState = jsonColumnEntity.col6;
                        }
                        else
                        {
                            // Captions map to the same field names the Excel import selects, plus
                            // LOCKFLAG, ISISSUE and CORPID.
                            switch (jsonColumnEntity.col3.Trim())
                            {
                                case "锁定": gridColumn.Name = "LOCKFLAG";
                                    break;
                                case "发布":
                                    gridColumn.Name = "ISISSUE";
                                    break;
                                case "船公司（英文名）": gridColumn.Name = "CARRIER";
                                    break;
                                case "船公司（中文名）": gridColumn.Name = "CARRIERCN";
                                    break;
                                case "航线":
                                    gridColumn.Name = "LANE";
                                    break;
                                case "生效期":
                                    gridColumn.Name = "EFFECTIVEDATE";
                                    break;
                                case "订舱费":
                                    gridColumn.Name = "BOOKINGFEE";
                                    break;
                                case "箱封费":
                                    gridColumn.Name = "CTNFEE";
                                    break;
                                case "THC":
                                    gridColumn.Name = "THCFEE";
                                    break;
                                case "文件费":
                                    gridColumn.Name = "FILEFEE";
                                    break;
                                case "备注1":
                                    gridColumn.Name = "REMARK";
                                    break;
                                case "备注2":
                                    gridColumn.Name = "REMARK2";
                                    break;
                                case "分公司":
                                    gridColumn.Name = "CORPID";
                                    break;

                            }
                           
                            gridColumn.VisibleState = 0;
                        }

                        //一定要循环设置一些Grid的参数 要不会出错！
                        gridColumn.Description = jsonColumnEntity.col3;
                        gridColumn.Index = jsonColumnEntity.col4;
                        gridColumn.Width = jsonColumnEntity.col5;
                        columns1.Add(gridColumn);
                    }
                    gridDefault.Columns = columns1;//列表实体类里添加一个列实体类集合
                    userSetting.Xml = SaveUserSetting(gridDefault).OuterXml;

                    //插入数据库DB
                    int result = userSettingDA.InsertUserSetting(userSetting);
                    // Only the insert path writes its result here; an update leaves dvSaveState
                    // unchanged.
                    dvSaveState.InnerHtml = result.ToString();
                }
            }
        }

        /// <summary>
        /// 根据传过来的value字符串转换为一个类
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(String tempValue)
        {
            // The fresh entity is replaced by the parsed result. A malformed string or a result of
            // another type throws, and the exception propagates out of Page_Load through
            // SaveColumnSetting.
            JsonColumnGroupEntity jsonEntity = new JsonColumnGroupEntity();
            try
            {
                jsonEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jsonEntity;
        }

        /// <summary>
        /// 保存设置的XML
        /// </summary>
        /// <param name="gridEntity"></param>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Element order is part of the format. GetSettingXml reads purely by position: gid,
            // userid, create-time, columns, group-by, then page with page-default and page-pre.
            // Inside each column it expects name, description, index, width, visible. Reordering
            // or inserting an element here breaks reading.
            XmlDocument settingXml = new XmlDocument();
            XmlElement root = settingXml.CreateElement("user-settings");
            //gid
            XmlElement gid = settingXml.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);
            //userid
            XmlElement userid = settingXml.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);
            //CreateTime
            XmlElement createTime = settingXml.CreateElement("create-time");
            // Written with the server's current culture and read back by DateTime.Parse, so both
            // sides must run under the same culture to round-trip.
            createTime.InnerText = gridEntity.CreateTime.ToString();//当前时间创建时间
            root.AppendChild(createTime);

            XmlElement columns = settingXml.CreateElement("columns");
            XmlElement column;
            foreach (GridColumnEntity columnEntity in gridEntity.Columns)
            {
                column = settingXml.CreateElement("column");

                XmlElement name = settingXml.CreateElement("name");
                name.InnerText = columnEntity.Name;
                column.AppendChild(name);

                XmlElement description = settingXml.CreateElement("description");
                description.InnerText = columnEntity.Description;
                column.AppendChild(description);

                XmlElement index = settingXml.CreateElement("index");
                index.InnerText = columnEntity.Index.ToString();
                column.AppendChild(index);

                XmlElement width = settingXml.CreateElement("width");
                width.InnerText = columnEntity.Width.ToString();
                column.AppendChild(width);

                XmlElement visible = settingXml.CreateElement("visible");
                visible.InnerText = columnEntity.VisibleState.ToString();
                column.AppendChild(visible);

                columns.AppendChild(column);
            }

            root.AppendChild(columns);

            XmlElement groupBy = settingXml.CreateElement("group-by");
            groupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupBy);

            XmlElement page = settingXml.CreateElement("page");

            XmlElement defaultCount = settingXml.CreateElement("page-default");
            defaultCount.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(defaultCount);

            XmlElement perCount = settingXml.CreateElement("page-pre");
            perCount.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(perCount);

            root.AppendChild(page);

            // No XML declaration is added, so the root element stays ChildNodes[0] of the loaded
            // document in GetSettingXml.
            settingXml.AppendChild(root);

            return settingXml;
        }


        /// <summary>
        /// 获取设置的XML
        /// </summary>
        /// <param name="strXml"></param>
        private GridEntity GetSettingXml(String strXml)
        {
            XmlDocument tempDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // stored string.
            tempDoc.XmlResolver = null;
            GridEntity gridEntity = new GridEntity();
            try
            {
                // LoadXml drops whitespace-only text nodes by default, so the fixed child indexes
                // below land on elements as SaveUserSetting wrote them. An XML comment or extra
                // node would shift every index.
                tempDoc.LoadXml(strXml);

                // root/gid
                gridEntity.GID = tempDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                // root/userid
                gridEntity.UserID = tempDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // root/create-time
                gridEntity.CreateTime = DateTime.Parse(tempDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                //root/columns/column(子节点) 记录字段定义的列表

                IList<GridColumnEntity> columns = new List<GridColumnEntity>();

                // Each column node is read by child position. Index, width and visible must be
                // integers, or int.Parse throws and the exception propagates to SaveColumnSetting.
                int nodeLength2 = tempDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int a = 0; a < nodeLength2; a++)
                {
                    GridColumnEntity column = new GridColumnEntity();
                    column.Name = tempDoc.ChildNodes[0].ChildNodes[3].ChildNodes[a].ChildNodes[0].InnerText.Trim();
                    column.Description = tempDoc.ChildNodes[0].ChildNodes[3].ChildNodes[a].ChildNodes[1].InnerText.Trim();
                    column.Index = int.Parse(tempDoc.ChildNodes[0].ChildNodes[3].ChildNodes[a].ChildNodes[2].InnerText.Trim());
                    column.Width = int.Parse(tempDoc.ChildNodes[0].ChildNodes[3].ChildNodes[a].ChildNodes[3].InnerText.Trim());
                    column.VisibleState = int.Parse(tempDoc.ChildNodes[0].ChildNodes[3].ChildNodes[a].ChildNodes[4].InnerText.Trim());
                    columns.Add(column);
                }

                //实体类里添加一个列表的列表字段的集合
                gridEntity.Columns = columns;
                // root/group-by
                gridEntity.GroupBy = tempDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // root/page/page-default
                gridEntity.DefaultPrePageCount = int.Parse(tempDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                // root/page/page-pre
                gridEntity.PagePreCount = int.Parse(tempDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }
      #endregion
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }

    }
}
