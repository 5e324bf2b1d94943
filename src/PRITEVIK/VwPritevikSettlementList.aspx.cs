/*
 * Serves a settlement list page. On each load it requires a signed-in user from session, reads the
 * database server's current date, and saves any grid column layout the browser posted in hidden
 * fields. Posted layouts arrive as JSON and are merged into, or created as, a per-user setting
 * record. That record is stored as XML which SaveUserSetting writes and GetSettingXml reads back
 * by node position, so both must keep the same element order. The Excel button runs a SQL text
 * held in session and streams the rows as tab-separated text, with an .xls name built from the
 * chosen date range.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Data;
using System.Xml;
using System.Xml.Schema;
using System.Text;
using System.IO;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using JsonHelper;

namespace CalbeRo.PRITEVIK
{
    public class VwPritevikSettlementList : System.Web.UI.Page
    {   
        /// <summary>
        /// Server controls declared in the page markup; ASP.NET assigns these fields by matching
        /// control IDs, so renaming a field requires renaming the matching markup ID as well.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.DropDownList ddlFEEYEAR;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.DropDownList ddlFEEMONTH;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.HtmlControls.HtmlInputText tbENTERDATE;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.HtmlControls.HtmlInputText tbENTERDATE2;
        protected System.Web.UI.HtmlControls.HtmlInputButton imgAdd;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divexcel;
        protected System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_associatedno;
        protected System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
        protected System.Web.UI.HtmlControls.HtmlGenericControl div3;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divPACKT2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divPACKV2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divjfslt2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divjfslv2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divFeeT2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divFeeV2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divKGST2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divKGSV2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl div1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divPACKT;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divPACKV;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divjfslt;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divjfslv;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divFeeT;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divFeeV;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divKGST;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divKGSV;
        protected System.Web.UI.HtmlControls.HtmlGenericControl div4;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divPACKTH2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divPACKVH2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divjfslth2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divjfslvh2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divFeeTH2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divFeeVH2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divKGSTH2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divKGSVH2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl div2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divPACKTH;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divPACKVH;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divjfslth;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divjfslvh;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divFeeTH;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divFeeVH;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divKGSTH;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divKGSVH;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_sel;
        /// <summary>
        /// Its trimmed value is written unchanged as the first line of the Excel export, so it
        /// serves as the column header row.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdNAMES;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSQL;
        protected System.Web.UI.WebControls.ImageButton ibExcel;

        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Holds the most recent hidden-field value handed to SaveColumnSetting during this
        /// request.
        /// </summary>
        private string strColumnVal;


        //GRID的TYPE
        private string strType = "51";

        /// <summary>
        /// Filled from session in Page_Load; strUserID is always set before any handler runs, while
        /// the name, company and department fields stay null when their session keys are absent.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        

        /// <summary>
        /// Runs on every request, postbacks included, and Load comes before postback event
        /// handlers, so a posted column layout is saved before ibExcel_Click runs.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            //权限控制
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a user ID no setting can be keyed, so the request is handed to the error
                // page; the return stops the rest of this method if control ever comes back.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Session["SHOWNAME"] != null)
            {
                this.strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                this.strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                this.strDeptName = Session["DEPTNAME"].ToString();
            }

            T_ALL_DA db = new T_ALL_DA();
            // The date comes from the database server, not the web server, as a yyyy-mm-dd string
            // (SQL Server style 20 cut to 10 characters); getddlDataSet parses it for the default
            // year and month.
            strdate = db.GetStrSQL("rq", "select convert(char(10),getdate(),20) as rq");
            if (!IsPostBack)
            {

            }

            //选择列

            if (hid_setting.Value.Trim() != "")
            {
                // hid_setting is handled before hid_header. If both are filled in one postback,
                // both are saved in that order, and the second call looks the record up again, so
                // it merges into whatever the first call inserted or updated.
                strColumnVal = hid_setting.Value.Trim();

                SaveColumnSetting(strColumnVal);
                // Hidden inputs keep their value across round trips, so clearing it stops the same
                // layout from being saved again on the next postback.
                hid_setting.Value = "";
            }

            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();

                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
        }
        /// <summary>
        /// Set in Page_Load before any handler, so getddlDataSet can rely on it holding a parseable
        /// date string.
        /// </summary>
        public string strdate;
        protected void getddlDataSet()
        {
            //当前年月
            int nowYear = int.Parse(DateTime.Parse(strdate).Year.ToString());
            ddlFEEYEAR.Items.Clear();
            // Fills eleven years, newest first: for server year Y the items run Y, Y-1, down to
            // Y-10.
            for (int i = nowYear; i > nowYear - 11; i--)
            {
                ddlFEEYEAR.Items.Add(new System.Web.UI.WebControls.ListItem(i.ToString(), i.ToString()));
            }
            // Setting Text selects the item whose value matches; the current year is always among
            // the items just added.
            ddlFEEYEAR.Text = nowYear.ToString();
            string monthvalue = DateTime.Parse(strdate).Month.ToString();
            // Months are padded to two digits, e.g. 3 becomes "03", so the selected value takes
            // the two-digit form; a value absent from the month list makes the Text assignment
            // throw.
            if (monthvalue.Length == 1)
            {
                monthvalue = "0" + monthvalue;
            }
            ddlFEEMONTH.Text = monthvalue;
        }

 
        protected void ibExcel_Click(object sender, System.EventArgs e)
        {
            setExcelReport();
        }

        protected void setExcelReport()
        {
            string line = "";


            string filename = "客户结算明细统计";
            // The file name reflects which date boxes hold text. Both empty gives the all-records
            // name, both filled names the range, and one filled names an open range, either from
            // that start onward or up to that end.
            if (tbENTERDATE.Value.Trim() == "" && tbENTERDATE2.Value.Trim() == "")
            {
                filename = "客户全部结算明细统计";
            }
            else
            {
                if (tbENTERDATE.Value.Trim() != "" && tbENTERDATE2.Value.Trim() != "")
                {
                    filename = "客户结算明细统计（" + tbENTERDATE.Value.Trim() + "至" + tbENTERDATE2.Value.Trim() + "）";
                }
                else
                {
                    if (tbENTERDATE.Value.Trim() != "" && tbENTERDATE2.Value.Trim() == "")
                    {
                        filename = "客户结算明细统计（" + tbENTERDATE.Value.Trim() + "起至今）";
                    }
                    else if (tbENTERDATE.Value.Trim() == "" && tbENTERDATE2.Value.Trim() != "")
                    {
                        filename = "客户结算明细统计（从最初到" + tbENTERDATE2.Value.Trim() + "止）";
                    }
                }
            }


        

                StringWriter sw = new StringWriter();
            // The header line is written before any data, so it stays first even when the query
            // returns several tables.
            sw.WriteLine(hdNAMES.Value.Trim());

            T_ALL_DA db = new T_ALL_DA();
            

            // The query text is not rebuilt here; the export runs whatever SQL was last stored
            // under this session key. An absent key converts to an empty string.
            DataSet ds = db.GetAllSQL(Convert.ToString(Session["PritevikSettlementListExcelSQL"]));
            // When the query yields no DataSet, nothing is written, the response is not ended, and
            // the page renders normally.
            if (ds != null)
            {
                // Every table in the result is exported one after another, all under the single
                // header line.
                foreach (System.Data.DataTable dt in ds.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        line = "";
                        // Each row becomes one output line; non-empty cell values are trimmed and
                        // separated by tabs so spreadsheet programs split them into columns.
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            if (line.Trim() != "")
                                line += "\t";
                            if (dr[i].ToString() == null || dr[i].ToString() == "")
                            {
                                if (line == null)
                                {
                                    line = "";
                                }
                                if (line.Trim() == "")
                                {
                                    line += "\t";
                                }
                            }
                            else
                            {
                                line += dr[i].ToString().Trim();
                            }
                        }
                        sw.WriteLine(line);
                    }
                }
                sw.Close();
                // The name is URL-encoded so its non-ASCII characters survive in the header, and
                // the .xls extension lets a spreadsheet program open the tab-separated text.
                Response.AddHeader("Content-Disposition", "attachment; filename=" + System.Web.HttpUtility.UrlEncode(filename) + ".xls");
                Response.ContentType = "application/ms-excel";
                // The body is encoded as GB2312, so any character outside that set cannot be
                // represented in the file.
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(sw);
                // Response.End stops page processing, so no page HTML is appended after the
                // exported rows.
                Response.End();
            }

        }

        #region GRID设置
        /// <summary>
        /// 用户保存显示列及顺序和每页显示行
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // The posted JSON carries the page size (ShowCount) and one entry per column. Each
            // entry has name col2, caption col3, index col4, width col5 and visibility col6. Here
            // -1 in col6 means: keep the stored visibility on update, or derive the name and hide
            // the column on insert.
            JsonColumnGroupEntity JsonColumnGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> list = new List<JsonColumnEntity>();

            UserSettingDA da = new UserSettingDA();
            // The lookup is by user and grid type; a returned record whose GID is null counts as
            // none found and leads to an insert.
            UserSettingEntity userSettingEntity = da.GetUserSettingByUserIDType(strUserID, strType);
            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                IList<GridColumnEntity> columns = new List<GridColumnEntity>();

                // The stored layout is loaded first, so columns missing from the post keep their
                // saved width, index and visibility.
                gridEntity = GetSettingXml(userSettingEntity.Xml);
                gridEntity.PagePreCount = JsonColumnGroupEntity.ShowCount;

                foreach (JsonColumnEntity jsonColumnEntity in JsonColumnGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
                    {
                        // Columns are matched by caption, not by name. A posted caption with no
                        // stored match is dropped, and only the first stored column with that
                        // caption is updated.
                        if (gridColumnEntity.Description.Equals(jsonColumnEntity.col3))
                        {
                            gridColumnEntity.Description = jsonColumnEntity.col3;
                            gridColumnEntity.Width = jsonColumnEntity.col5;
                            gridColumnEntity.Index = jsonColumnEntity.col4;
                            if (jsonColumnEntity.col6 != -1)
                            {
                                gridColumnEntity.VisibleState = jsonColumnEntity.col6;
                            }
                            break;
                        }
                    }
                }

                // The merged layout is serialized in full and replaces the stored XML.
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int r1 = da.UpdateUserSetting(userSettingEntity);

            }
            else
            {
                // A JSON value that deserializes to null saves nothing and leaves dvSaveState
                // unchanged.
                if (JsonColumnGroupEntity != null)
                {
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = Guid.NewGuid().ToString();
                    userSettingEntity.Name = "VwWmsStocktakeListGridSetting";
                    userSettingEntity.Description = "库存盘点Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 51;

                    string strUrl = Request.Url.ToString();
                    // The request URL is split at its last slash: for a URL ending in
                    // /PRITEVIK/Page.aspx, Url keeps everything up to PRITEVIK and Page gets
                    // Page.aspx, together with any query string.
                    string strUrlSub = strUrl.Substring(0, strUrl.LastIndexOf("/"));
                    string strUrlPage = strUrl.Substring(strUrl.LastIndexOf("/") + 1, strUrl.Length - strUrl.LastIndexOf("/") - 1);

                    userSettingEntity.Url = strUrlSub;
                    userSettingEntity.Page = strUrlPage;


                    userSettingEntity.CreateUser = strUserID;

                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // New records start with a default page size of 15, stored alongside the size
                    // the user chose.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = JsonColumnGroupEntity.ShowCount;

                    IList<GridColumnEntity> columns = new List<GridColumnEntity>();
                    //状态栏属性存入XML
                    foreach (JsonColumnEntity jsonColumnEntity in JsonColumnGroupEntity.JsonColumnEntities)
                    {

                        GridColumnEntity gridColumnEntity = new GridColumnEntity();
                        // A visibility other than -1 means the client also supplied the column
                        // name; otherwise the name is derived from the caption and the column is
                        // saved with visibility 0.
                        if (jsonColumnEntity.col6 != -1)
                        {
                            gridColumnEntity.Name = jsonColumnEntity.col2;
                            gridColumnEntity.VisibleState = jsonColumnEntity.col6;
                        }
                        else
                        {
                            // Captions are mapped to data column names, e.g. the warehouse caption
                            // to STORAGENAME; a caption not listed here leaves Name at the new
                            // entity's default.
                            switch (jsonColumnEntity.col3.Trim())
                            {
                                case "货主":
                                    gridColumnEntity.Name = "CLIENTNAME";
                                    break;
                                case "仓库":
                                    gridColumnEntity.Name = "STORAGENAME";
                                    break;
                                case "品名":
                                    gridColumnEntity.Name = "GOODSNAME";
                                    break;
                                case "入库数量":
                                    gridColumnEntity.Name = "hj_GOODSRKSL";
                                    break;
                                case "出库数量":
                                    gridColumnEntity.Name = "hj_GOODSPFSL_OUT";
                                    break;
                                case "库存数量":
                                    gridColumnEntity.Name = "hj_GOODSSTOCK";
                                    break;
                                case "入库件数":
                                    gridColumnEntity.Name = "hj_GOODSPACK";
                                    break;
                                case "出库件数":
                                    gridColumnEntity.Name = "hj_GOODSPACKPFSL";
                                    break;
                                case "库存件数":
                                    gridColumnEntity.Name = "hj_GOODSPACKSTOCK";
                                    break;
                                    
                                    
                            }
                            gridColumnEntity.VisibleState = 0;
                        }
                        // Caption, index and width are copied in both branches, so every posted
                        // column is kept, whichever way its name was set.
                        gridColumnEntity.Description = jsonColumnEntity.col3;
                        gridColumnEntity.Index = jsonColumnEntity.col4;
                        gridColumnEntity.Width = jsonColumnEntity.col5;
                        columns.Add(gridColumnEntity);
                    }
                    gridEntity.Columns = columns;

                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int result = da.InsertUserSetting(userSettingEntity);
                    // The insert result is written as text into dvSaveState.
                    this.dvSaveState.InnerHtml = result.ToString();
                }
            }
        }

        /// <summary>
        /// Deserializes with JsonHelper and casts the result. If the JSON does not describe a
        /// JsonColumnGroupEntity the cast throws, and any error propagates through
        /// SaveColumnSetting and out of Page_Load.
        /// </summary>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonColumnGroupEntity = new JsonColumnGroupEntity();
            try
            {
                jsonColumnGroupEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return jsonColumnGroupEntity;
        }

        /// <summary>
        /// 生成GridGid Xml格式
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // The element order built here is the contract GetSettingXml reads by position: gid,
            // userid, create-time, columns, group-by, then page holding page-default and page-pre.
            XmlDocument xmldoc = new XmlDocument();
            XmlElement xmlprofile = xmldoc.CreateElement("user-settings");

            XmlElement gtemp1 = xmldoc.CreateElement("gid");
            gtemp1.InnerText = gridEntity.GID;
            xmlprofile.AppendChild(gtemp1);

            XmlElement gtemp2 = xmldoc.CreateElement("userid");
            gtemp2.InnerText = gridEntity.UserID;
            xmlprofile.AppendChild(gtemp2);

            XmlElement gtemp3 = xmldoc.CreateElement("create-time");
            // CreateTime is written in the current culture's format and later parsed with
            // DateTime.Parse, so writing and reading must run under compatible cultures.
            gtemp3.InnerText = gridEntity.CreateTime.ToString();
            xmlprofile.AppendChild(gtemp3);



            XmlElement xmlColumns = xmldoc.CreateElement("columns");
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                // Each column element holds name, description, index, width and visible, in that
                // order; GetSettingXml reads these children by position.
                XmlElement xmlColumn = xmldoc.CreateElement("column");

                XmlElement gtemp = xmldoc.CreateElement("name");
                gtemp.InnerText = gridColumnEntity.Name;
                xmlColumn.AppendChild(gtemp);

                XmlElement gtempDescription = xmldoc.CreateElement("description");
                gtempDescription.InnerText = gridColumnEntity.Description;
                xmlColumn.AppendChild(gtempDescription);

                XmlElement gtempIndex = xmldoc.CreateElement("index");
                gtempIndex.InnerText = gridColumnEntity.Index.ToString();
                xmlColumn.AppendChild(gtempIndex);

                XmlElement gtemp4 = xmldoc.CreateElement("width");
                gtemp4.InnerText = gridColumnEntity.Width.ToString();
                xmlColumn.AppendChild(gtemp4);

                XmlElement gtemp5 = xmldoc.CreateElement("visible");
                gtemp5.InnerText = gridColumnEntity.VisibleState.ToString();
                xmlColumn.AppendChild(gtemp5);

                xmlColumns.AppendChild(xmlColumn);
            }
            xmlprofile.AppendChild(xmlColumns);
            XmlElement gtemp4g = xmldoc.CreateElement("group-by");
            gtemp4g.InnerText = gridEntity.GroupBy;
            // An empty GroupBy still produces an empty group-by element, which keeps page at the
            // sixth position.
            xmlprofile.AppendChild(gtemp4g);


            XmlElement gtemp5g = xmldoc.CreateElement("page");
            XmlElement gtemp51 = xmldoc.CreateElement("page-default");
            gtemp51.InnerText = gridEntity.DefaultPrePageCount.ToString();
            gtemp5g.AppendChild(gtemp51);

            XmlElement gtemp52 = xmldoc.CreateElement("page-pre");
            gtemp52.InnerText = gridEntity.PagePreCount.ToString();
            gtemp5g.AppendChild(gtemp52);

            xmlprofile.AppendChild(gtemp5g);

            // No XML declaration is added, so the root element is the document's first child,
            // which GetSettingXml relies on.
            xmldoc.AppendChild(xmlprofile);

            return xmldoc;
        }

        /// <summary>
        /// 分析GRID XMl
        /// </summary>
        /// <param name="strXml"></param>
        /// 每页记录数
        /// GroupBy
        /// 排序顺序
        ///  <column>
        ///     <name>合同编号</name>
        ///     <description>合同编号</description>
        ///     <index>0</index>
        ///     <width>-1</width>
        ///  </column>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument gridXml = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                // Every node below is found by index, not by element name. A missing or reordered
                // element shifts the later reads or throws, and int.Parse throws on non-numeric
                // text.
                gridXml.LoadXml(strXml);

                // For the XML SaveUserSetting writes, child 0 is gid, 1 userid, 2 create-time, 3
                // columns, 4 group-by and 5 page.
                gridEntity.GID = gridXml.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = gridXml.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(gridXml.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> list = new List<GridColumnEntity>();

                //列属性TUPLE
                int columnCount = gridXml.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < columnCount; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = gridXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = gridXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(gridXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(gridXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    // A column with only four children has no visible element; VisibleState then
                    // keeps the entity's default value.
                    if (gridXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes.Count > 4)
                    {
                        gridColumnEntity.VisibleState = int.Parse(gridXml.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    }
                    list.Add(gridColumnEntity);
                }

                gridEntity.Columns = list;
                gridEntity.GroupBy = gridXml.ChildNodes[0].ChildNodes[4].InnerText.Trim();

                // Inside page, child 0 is page-default and child 1 is page-pre, matching the write
                // order in SaveUserSetting.
                gridEntity.DefaultPrePageCount = int.Parse(gridXml.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(gridXml.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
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
            USERNAME,


        }
    }
}
