/*
 * Serves a sell-price list page: Page_Load requires a logged-in user, copies session values into
 * fields and a hidden field, then saves any grid column layout posted in the hid_setting or
 * hid_header hidden fields. A posted layout is JSON; GetPostEntity parses it and SaveColumnSetting
 * merges it into the user's stored layout or builds a new one. SaveUserSetting turns the layout
 * into XML, and GetSettingXml reads that XML back by child position, so both must keep the same
 * element order. The delete button refuses locked records, and the Excel button streams query rows
 * as tab-separated text.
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
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Xml;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace CalbeRo.PriceCarrier
{
    public partial class CrmPriceCarrierSellList : System.Web.UI.Page
    {
        #region  定义变量
        /// <summary>
        /// btDel_Click declares its own local with this same name, so this field is not the
        /// instance used there.
        /// </summary>
        CrmPriceCarrierDA CrmPriceCarrierDA = new CrmPriceCarrierDA();
        /// <summary>
        /// Page_Load fills strUserID on every request before any click handler runs, and
        /// SaveColumnSetting and btDel_Click both rely on it.
        /// </summary>
        public string strUserID,strCompanyID, strShowName, strDeptName;
        private string strColumnVal ;
        /// <summary>
        /// Passed with strUserID to GetUserSettingByUserIDType to find this page's stored grid
        /// layout; the value is used as it stands.
        /// </summary>
        private string strType = "26";
        private RangeDA RangeDA = new RangeDA();
        public enum SqlName
        {
            NAME = 0,
            LOGTYPE = 1,
            LOGTIME = 2,
            LOGCONTENT = 3,
            USERNAME = 4
        }; 
        
        #endregion

        
        #region  系统方法
        /// <summary>
        /// ASP.NET runs Page_Load before postback click handlers, so a layout posted together with
        /// a button click is saved before that handler runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)//验证用户登录
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Server.Transfer ends the current request, so without USERID no later code or
                // click handler runs; the return is only reached if that does not happen.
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
               // Copied into a hidden field so the rendered page carries the trimmed company id.
               hdCompanyid.Value = strCompanyID.Trim();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

             if (!IsPostBack)
            {
                this.strUserID = this.strUserID.Trim();                
            }
               
            // Both hidden fields carry the same JSON layout format; each one is saved and then
            // cleared so the posted value is not saved again on the next postback. If both are
            // filled, the header layout is saved second and its values win.
            if (hid_setting.Value.Trim() != "")
            {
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
        }
        #endregion

        #region  业务方法

        /// <summary>
        /// Does nothing when hid_id is blank; otherwise it loads the record first so a missing or
        /// locked record can be reported instead of deleted.
        /// </summary>
        protected void btDel_Click(object sender, EventArgs e)
        {
            if (hid_id.Value.Trim() != "")
            {
                CrmPriceCarrierEntity CrmPriceCarrierEntity = new CrmPriceCarrierEntity();
                CrmPriceCarrierDA CrmPriceCarrierDA = new CrmPriceCarrierDA();
                CrmPriceCarrierEntity = CrmPriceCarrierDA.GetID(hid_id.Value.Trim());
                // A null GID is how a lookup that found no record is recognised here, and it
                // produces the generic delete error alert.
                if (CrmPriceCarrierEntity.GID != null)
                {
                    // The flag is compared as text with bool.TrueString, which is "True"; a
                    // boolean true converts to exactly that, while a stored "true" in lower case
                    // would not match because Equals is case-sensitive.
                    string strLockFlag=CrmPriceCarrierEntity.LOCKFLAG.ToString().Trim();
                    if (strLockFlag.Trim().Equals(bool.TrueString))
                    {
                        Response.Write("<script>alert('业务已锁定，不允许删除！');history.back();</script>");
                    }
                    else
                    {
                        // The id is placed inside a condition fragment with each single quote
                        // doubled, so ab'c becomes " or GID='ab''c'". A non-empty return is
                        // treated as an error message, and an empty one as success, in which case
                        // nothing is written.
                        string strSql = CrmPriceCarrierDA.GetCrmPriceCarrierDel(" or GID='" + hid_id.Value.Trim().Replace("'", "''") + "'", strUserID.Trim());
                        if (strSql != "")
                        {
                            // The returned message goes into the alert text as it is.
                            Response.Write("<script>alert('" + strSql + "');history.back();</script>");
                        }
                        else
                        {
                        }
                    }
                }
                else
                {
                    Response.Write("<script>alert('删除出错！');history.back();</script>");
                }

            }
        }

        /// <summary>
        /// Builds a key from a new GUID with its hyphens removed (32 hex digits) behind the "EBPQ"
        /// prefix, giving 36 characters.
        /// </summary>
        protected string getBSNO()
        {
            string pk = Guid.NewGuid().ToString();
            pk = pk.Replace("-", "");
            pk = "EBPQ" + pk;
            return pk;
        }
        #endregion       
        #region Excel output
        protected void btExcel1_Click(object sender, EventArgs e)
        {
            setExcelReport();
        }
        /// <summary>
        /// Writes the hdNAMES text as the first line, then every row of every returned table as one
        /// tab-separated line. When GetAllSQL returns null, nothing is written and the page renders
        /// normally.
        /// </summary>
        protected void setExcelReport()
        {
            StringWriter tw = new StringWriter();
            string dmcContent = "";
            tw.WriteLine(hdNAMES.Value.Trim());

            T_ALL_DA dt = new T_ALL_DA();
            DataSet ds = new DataSet();
            // The statement text is taken from the hdSQL hidden field and passed to GetAllSQL with
            // only surrounding spaces trimmed.
            ds = dt.GetAllSQL(hdSQL.Value.Trim());
            if (ds != null)
            {
                foreach (DataTable table in ds.Tables)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        dmcContent = "";
                        for (int i = 0; i < table.Columns.Count; i++)
                        {
                            // Trim also strips tabs, so a tab is added only once real content
                            // exists, and empty cells add their own tab instead. Trace for cells
                            // "", "A", "": the first gives "\t", the second "\tA", and the third
                            // adds the separator, giving "\tA\t", which is three fields.
                            if (dmcContent.Trim() != "")
                            {
                                dmcContent = dmcContent + "\t";
                            }
                            // DBNull.ToString returns an empty string, so database nulls take this
                            // branch just like empty text.
                            if (row[i].ToString() == null || row[i].ToString() == "")
                            {
                                dmcContent = dmcContent + "";
                                if (dmcContent.Trim() == "")
                                {
                                    dmcContent = dmcContent + "\t";
                                }
                            }
                            else
                            {
                                // Values are trimmed, so leading and trailing spaces never reach
                                // the output.
                                dmcContent = dmcContent + row[i].ToString().Trim();
                            }
                        }
                        tw.WriteLine(dmcContent);
                    }
                }
                // The text is sent as an .xls attachment in GB2312 so Excel opens the
                // tab-separated lines as cells. Response.End stops the page so no page HTML is
                // added after the data.
                tw.Close();
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                Response.ContentEncoding = Encoding.GetEncoding("GB2312");
                Response.Write(tw.ToString());
                Response.End();
            }
        }
        #endregion
        #region 保存设置的列
        /// <summary>
        /// With a stored layout, posted columns are matched to stored ones by caption and update
        /// their width, index and, unless col6 is -1, visibility. Posted captions with no match are
        /// ignored, and stored columns that were not posted keep their values. Without a stored
        /// layout, a new one is built from the posted columns only.
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity jcg = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> jcgss = new List<JsonColumnEntity>();
            UserSettingDA data = new UserSettingDA();
            // A null GID on the returned entity means no layout is stored yet for this user and
            // type, which selects the insert branch.
            UserSettingEntity dataentity = data.GetUserSettingByUserIDType(strUserID, strType);
            if (dataentity.GID != null)//修改
            {
                dataentity.ModifiedUser = strUserID;
                GridEntity gridentity = null;
                List<GridColumnEntity> list = new List<GridColumnEntity>();


                // The whole stored XML is parsed first so that group-by, default page count and
                // create time survive the rewrite unchanged.
                gridentity = GetSettingXml(dataentity.Xml);
                gridentity.PagePreCount = jcg.ShowCount;
                foreach (var jsoncol in jcg.JsonColumnEntities)
                {
                    foreach (var gridcol in gridentity.Columns)
                    {
                        // The caption in col3 is the matching key, so the assignment below leaves
                        // the description as it was; only the first stored column with that
                        // caption is updated.
                        if (gridcol.Description.Equals(jsoncol.col3))
                        {
                            gridcol.Description = jsoncol.col3;
                            gridcol.Width = jsoncol.col5;
                            gridcol.Index = jsoncol.col4;
                            // A col6 of -1 means the post carries no visibility for this column,
                            // so the stored state is kept.
                            if (jsoncol.col6 != -1) gridcol.VisibleState = jsoncol.col6;
                            break;
                        }
                    }
                }
                // The XML is rebuilt completely from the merged entity rather than edited in
                // place.
                dataentity.Xml = SaveUserSetting(gridentity).OuterXml;
                int result = data.UpdateUserSetting(dataentity);

            }
            else //插入
            {

                //判断是否为空（第一次进入此页面）
                if (jcg != null)
                {
                    dataentity = new UserSettingEntity();
                    dataentity.GID = System.Guid.NewGuid().ToString();
                    dataentity.Name = "CrmPriceCarrierSellListGridSetting";
                    dataentity.Description = "销售运价查询Grid设置";
                    dataentity.UserID = strUserID;
                    dataentity.Type = 1;
                    // Everything before the last slash of the full request URL goes to Url and the
                    // rest, including any query string, goes to Page.
                    string url = Request.Url.ToString(), stringUrl, stringPage;
                    stringUrl = url.Substring(0, url.LastIndexOf("/"));
                    stringPage = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    dataentity.Url = stringUrl;
                    dataentity.Page = stringPage;
                    dataentity.CreateUser = strUserID;
                    GridEntity gridentity = new GridEntity();
                    gridentity.GID = dataentity.GID;
                    gridentity.UserID = strUserID;
                    gridentity.GroupBy = "";
                    // The default page size is fixed at 15, while the current page size comes from
                    // the posted ShowCount.
                    gridentity.DefaultPrePageCount = 15;
                    gridentity.PagePreCount = jcg.ShowCount;
                    List<GridColumnEntity> list = new List<GridColumnEntity>();

                    foreach (var jsoncol in jcg.JsonColumnEntities)
                    {
                        GridColumnEntity colum = new GridColumnEntity();
                        // With a visibility value, col2 is used as the field name; with -1, the
                        // name is derived from the caption below and the column starts with
                        // visibility 0.
                        if (jsoncol.col6 != -1)
                        {
                            colum.Name = jsoncol.col2;
                            colum.VisibleState = jsoncol.col6;
                        }
                        else
                        {
                            // Maps each displayed caption to its data field, for example "起运港" to
                            // PODLOAD. A caption missing from this list leaves Name at the default
                            // GridColumnEntity gives it.
                            switch (jsoncol.col3.Trim())
                            {
                                case "发布":
                                    colum.Name = "ISISSUE";
                                    break;
                                case "航线":
                                    colum.Name = "LANE";
                                    break;
                                case "起运港":
                                    colum.Name = "PODLOAD";
                                    break;
                                case "卸货港":
                                    colum.Name = "PORTDISCHARGE";
                                    break;
                                case "目的地":
                                    colum.Name = "DESTINATION";
                                    break;
                                case "船公司":
                                    colum.Name = "CARRIE";
                                    break;
                                case "20GP":
                                    colum.Name = "D_20GP1";
                                    break;
                                case "40GP":
                                    colum.Name = "D_40GP1";
                                    break;
                                case "40HQ":
                                    colum.Name = "D_40HQ1";
                                    break;
                                case "45HQ":
                                    colum.Name = "D_45HQ1";
                                    break;
                                case "中转港":
                                    colum.Name = "VIA";
                                    break;
                                case "开航日":
                                    colum.Name = "ETD";
                                    break;
                                case "航程":
                                    colum.Name = "TT";
                                    break;
                                case "挂靠港":
                                    colum.Name = "POC";
                                    break;
                                case "服务":
                                    colum.Name = "SVC";
                                    break;
                                case "超重费":
                                    colum.Name = "OWS";
                                    break;
                                case "生效期":
                                    colum.Name = "EFFECTIVEDATE";
                                    break;
                                case "有效期":
                                    colum.Name = "VALIDDATE";
                                    break;
                                case "品名":
                                    colum.Name = "COMMODITY";
                                    break;
                                case "备注":
                                    colum.Name = "REMARK";
                                    break;
                                case "分公司":
                                    colum.Name = "CORPID";
                                    break;

                            }
                            colum.VisibleState = 0;
                        }
                        // Caption, index and width always come from the posted column, whichever
                        // branch set the name.
                        colum.Description = jsoncol.col3;

                        colum.Index = jsoncol.col4;
                        colum.Width = jsoncol.col5;
                        list.Add(colum);
                    }
                    gridentity.Columns = list;

                    dataentity.Xml = SaveUserSetting(gridentity).OuterXml;
                    int result = data.InsertUserSetting(dataentity);
                    // Only the insert path reports its result in dvSaveState; the update path
                    // shows nothing.
                    dvSaveState.InnerHtml = result.ToString();
                }
            }

        }
        //解析提交的列设置
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            // Any parse failure is rethrown, so bad JSON in a hidden field surfaces as an
            // exception from Page_Load.
            JsonColumnGroupEntity entity = new JsonColumnGroupEntity();
            try
            {
                entity = JsonHelper.JSON.Instance.ToObject<JsonColumnGroupEntity>(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return entity;
        }
        //保存数据到xml方法
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // The element order gid, userid, create-time, columns, group-by, page must match the
            // positions GetSettingXml reads (0 to 5), and each column must keep name, description,
            // index, width, visible in that order.
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("user-settings");

            XmlElement gid = document.CreateElement("gid");
            gid.InnerText = gridEntity.GID;
            root.AppendChild(gid);
            XmlElement userid = document.CreateElement("userid");
            userid.InnerText = gridEntity.UserID;
            root.AppendChild(userid);
            XmlElement createtime = document.CreateElement("create-time");
            // CreateTime is written with the current culture's format and later read with
            // DateTime.Parse, so it reads back correctly only under the same culture.
            createtime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(createtime);
            XmlElement columns = document.CreateElement("columns");

            foreach (GridColumnEntity gce in gridEntity.Columns)
            {
                XmlElement column = document.CreateElement("column");
                XmlElement name = document.CreateElement("name");
                name.InnerText = gce.Name;
                column.AppendChild(name);
                XmlElement description = document.CreateElement("description");
                description.InnerText = gce.Description;
                column.AppendChild(description);
                XmlElement index = document.CreateElement("index");
                index.InnerText = gce.Index.ToString();
                column.AppendChild(index);
                XmlElement width = document.CreateElement("width");
                width.InnerText = gce.Width.ToString();
                column.AppendChild(width);
                XmlElement visible = document.CreateElement("visible");
                visible.InnerText = gce.VisibleState.ToString();

                column.AppendChild(visible);

                columns.AppendChild(column);
            }

            root.AppendChild(columns);
            XmlElement groupby = document.CreateElement("group-by");
            groupby.InnerText = gridEntity.GroupBy;
            root.AppendChild(groupby);

            XmlElement page = document.CreateElement("page");
            XmlElement pagedefault = document.CreateElement("page-default");
            pagedefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            page.AppendChild(pagedefault);
            XmlElement pagepre = document.CreateElement("page-pre");
            pagepre.InnerText = gridEntity.PagePreCount.ToString();
            page.AppendChild(pagepre);
            root.AppendChild(page);
            // No XML declaration is added, so the root element is the document's first child,
            // which GetSettingXml depends on.
            document.AppendChild(root);
            return document;
        }
        //获取自定义的Grid显示信息
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, loading does not fetch any external resources the XML refers to.
            document.XmlResolver = null;
            GridEntity gentity = new GridEntity();
            try
            {
                document.LoadXml(strXml);
                // Reads purely by position: ChildNodes[0] is the root, and its children 0, 1 and 2
                // are gid, userid and create-time. LoadXml drops whitespace-only text by default,
                // so indentation would not shift these positions.
                gentity.GID = document.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gentity.UserID = document.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gentity.CreateTime = DateTime.Parse(document.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> list = new List<GridColumnEntity>();
                // Child 3 of the root holds the column elements; inside each one, children 0 to 4
                // are name, description, index, width and visibility.
                for (int i = 0, count = document.ChildNodes[0].ChildNodes[3].ChildNodes.Count; i < count; i++)
                {
                    GridColumnEntity columnEntity = new GridColumnEntity();
                    columnEntity.Name = document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    columnEntity.Description = document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    columnEntity.Index = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    columnEntity.Width = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    columnEntity.VisibleState = int.Parse(document.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    list.Add(columnEntity);
                }
                gentity.Columns = list;
                // Child 4 of the root is group-by, and child 5 is page, whose first two children
                // are the default and current page sizes.
                gentity.GroupBy = document.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gentity.DefaultPrePageCount = int.Parse(document.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gentity.PagePreCount = int.Parse(document.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                // A missing node or a number that does not parse ends up here and is rethrown to
                // SaveColumnSetting, so the layout is not updated.
                throw ex;
            }
            return gentity;
        }
        #endregion
    }
}
