/*
 * Runs the freight rate list page. Page_Load checks the session user, loads that user's visible
 * and operate ranges, disables every change control when the operate range is "4", and saves any
 * grid column layout posted in the hidden fields. Event handlers run after Page_Load and rely on
 * the strUserID and strCompanyID it sets. They delete selected rows by GID, export the query held
 * in hdSQL as a tab-separated download, and import rows flagged Y from uploaded .xls sheets.
 * Column layouts pass from posted JSON to a GridEntity and then to a fixed-order XML document
 * stored through UserSettingDA; GetSettingXml reads that XML back by position.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text;
using CalbeRo.Models;
using System.Xml;
using JsonHelper;
using CalbeRo.EntityDA;


namespace CalbeRo.PriceCarrier
{
    /// <summary>
    /// 运价表管理
    /// </summary>
    public partial class CrmPriceCarrierList : System.Web.UI.Page
    {
        #region 变量区
        //对象区
        private CrmPriceCarrierDA CrmPriceCarrierDA = new CrmPriceCarrierDA();
        /// <summary>
        /// The field has the same name as its type. A new instance is created for every request,
        /// because ASP.NET builds a new Page object per request.
        /// </summary>
        private RangeDA RangeDA = new RangeDA();
        //全局变量区
        public string strUserID;
        /// <summary>
        /// This is set only when the session holds COMPANYID. Otherwise it stays null and is passed
        /// as null to InsertInfoExcel during import.
        /// </summary>
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        /// <summary>
        /// Holds the last trimmed JSON taken from hid_setting or hid_header before it goes to
        /// SaveColumnSetting.
        /// </summary>
        private string strColumnVal;

        /// <summary>
        /// These are instance fields, yet only btExcel2_Click uses them, as the posted file
        /// collection and its loop counter.
        /// </summary>
        HttpFileCollection files;
        int fileCount;
        /// <summary>
        /// These protected fields are bound by ID to server controls in the page markup. Renaming
        /// one without renaming the matching markup id leaves it null at run time.
        /// </summary>
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected DropDownList ddlLOCKFLAG;
        protected HtmlSelect ddlCARRIER;
        protected HtmlSelect ddlLANE;
        protected HtmlSelect ddlPODLOAD;
        protected HtmlSelect ddlPORTDISCHARGE;
        protected HtmlSelect ddlDESTINATION;
        protected HtmlImage imgAdd;
        protected HtmlImage imgEdit;
        protected HtmlImage imgDel;
        protected HtmlImage imgFresh;
        protected HtmlGenericControl divexcel;
        protected HtmlGenericControl anylinkmenu1;
        protected HtmlAnchor btLOCKFLAG0;
        protected HtmlAnchor btLOCKFLAG1;
        protected HtmlAnchor btLOCKFLAG2;
        protected HtmlAnchor btLOCKFLAG3;
        protected HtmlAnchor btLOCKFLAG4;
        protected HtmlGenericControl anylinkmenu2;
        protected HtmlAnchor ibIssue0;
        protected HtmlAnchor ibIssue1;
        protected HtmlAnchor ibIssue2;
        protected HtmlAnchor ibIssue3;
        protected HtmlAnchor ibIssue4;
        protected HtmlInputFile import_file;
        protected Button btExcel2;
        protected HtmlInputButton btERAR;
        protected HtmlGenericControl mygrid_container_log;
        protected HtmlInputHidden hid_setting;
        protected HtmlInputHidden hid_header;
        protected HtmlGenericControl dvSaveState;
        protected HtmlInputHidden hdRangeV;
        protected HtmlInputHidden hdRangeO;
        protected HtmlInputHidden hdRange;
        protected HtmlInputHidden hd_comboCARRIER;
        protected HtmlInputHidden hd_comboPODLOAD;
        protected HtmlInputHidden hd_comboPORTDISCHARGE;
        protected HtmlInputHidden hd_comboDESTINATION;
        protected HtmlInputHidden hd_comboLANE;
        protected HtmlInputHidden hdCompanyid;
        protected HtmlInputHidden hdLOCKFLAGGID;
        protected HtmlInputHidden isLOCKFLAGGID;
        protected HtmlInputHidden hdISSUEGID;
        protected HtmlInputHidden isISSUE;
        /// <summary>
        /// setExcelReport runs this hidden field's value as its query. hdNAMES supplies the first
        /// line of the download.
        /// </summary>
        protected HtmlInputHidden hdSQL;
        protected HtmlInputHidden hdNAMES;
        /// <summary>
        /// Holds the comma-separated GIDs that btDel_Click deletes.
        /// </summary>
        protected HtmlInputHidden hid_id;

        protected Button btDel;
        protected Button btExcel1;
        /// <summary>
        /// This is the settings type key passed to GetUserSettingByUserIDType, so each user has one
        /// stored grid setting for this page. btExcel2_Click declares a local variable with the
        /// same name that hides this field inside that method.
        /// </summary>
        private string strType = "25";
        #endregion

        /// <summary>
        /// Runs on every request, first load and postback alike, before any button handler. That
        /// order is why the handlers can read strUserID and strCompanyID.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //是否有效登录
            if (Session["USERID"] != null)
            {
                // The user ID is trimmed here once. Later uses call Trim again, so stray spaces
                // never reach RangeDA or the data-access calls.
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a session user the request goes to the error page. The return keeps the
                // rest of this method from running with a null strUserID.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            ////显示姓名
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            ////用户的公司
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
                // The trimmed company ID is copied into a hidden field so the page can read it
                // after rendering.
                hdCompanyid.Value = strCompanyID.Trim();//放入表格中的下拉列表用到
            }
            ////用户的部门
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            //上页VISIBLERANGE 可见范围
            hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modCrmPriceCarrierList");
            //上页OPERATERANGE 操作范围
            hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modCrmPriceCarrierList");
            hdRange.Value = "";
            hdRange.Value = "";
            // The match is exact after trimming, so only the text "4" disables the controls. Any
            // other value, including an empty one, leaves them enabled.
            if (hdRangeO.Value.Trim().Equals("4"))
            {
                //新增
                imgAdd.Disabled = true;
                //编辑
                imgEdit.Disabled = true;
                //删除
                imgDel.Disabled = true;
                //刷新
                imgFresh.Disabled = true;
                //导出excel
                divexcel.Disabled = true;
                anylinkmenu1.Disabled = true;
                btLOCKFLAG0.Disabled = true;
                btLOCKFLAG1.Disabled = true;
                btLOCKFLAG2.Disabled = true;
                btLOCKFLAG3.Disabled = true;
                anylinkmenu2.Disabled = true;
                ibIssue0.Disabled = true;
                ibIssue1.Disabled = true;
                ibIssue2.Disabled = true;
                ibIssue3.Disabled = true;
                //导入excel+航线
                import_file.Disabled = true;
                // btExcel2 is a WebControls Button, so it uses Enabled. The Html controls around
                // it use Disabled instead.
                btExcel2.Enabled = false;
                btERAR.Disabled = true;

            }
            //保存页面内存变量
            if (!IsPostBack)
            {
                strUserID = strUserID.Trim();
            }

            //保存表格设置
            #region  保存表格设置
            if (hid_setting.Value.Trim() != "")
            {
                // A non-empty hid_setting carries column-layout JSON posted by the page. It is
                // saved, then cleared so the next postback does not save it again.
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_setting.Value = "";
            }
            // hid_header is handled the same way after hid_setting. If both are posted in one
            // request, both are saved one after the other under the same user and type.
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);
                hid_header.Value = "";
            }
            #endregion
        }

        //删除
        protected void btDel_Click(object sender, EventArgs e)
        {
            string newTxt = "";
            if (hid_id.Value.Trim() != "")
            {
                string[] ctype = hid_id.Value.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < ctype.Length; i++)
                {
                    // Each ID is trimmed and its single quotes doubled before it is wrapped in
                    // GID='…'. For example, "a,,b'c" splits to ["a","b'c"], since empty entries
                    // are dropped, and gives " or GID='a' or GID='b''c'".
                    newTxt = newTxt + " or GID='" + ctype[i].ToString().Trim().Replace("'", "''") + "'";
                }
                // The trimmed fragment, now starting with "or", goes to the delete call with the
                // user ID. The variable then holds the returned text instead of the fragment.
                newTxt = CrmPriceCarrierDA.GetCrmPriceCarrierDel(newTxt.Trim(), strUserID.Trim());
                if (newTxt != "")
                {
                    // A non-empty return is shown as a browser alert when the page reloads. An
                    // empty return shows nothing.
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key8", "<script>alert('" + newTxt + "');</script>");
                }
            }
        }
        protected string getBSNO()
        {
            //BSNO
            string newTxt = System.Guid.NewGuid().ToString();
            // Guid.ToString() gives 36 characters with four hyphens. Removing the hyphens leaves
            // 32 hex digits.
            newTxt = newTxt.Replace("-", "");
            // The result is always "EBPQ" plus 32 hex digits, 36 characters in total.
            newTxt = "EBPQ" + newTxt;
            return newTxt;

        }

        //导出
        #region "  导出  "
        protected void btExcel1_Click(object sender, EventArgs e)
        {
            // The export runs inside the postback and ends the response itself, so nothing after
            // it renders.
            setExcelReport();

        }
        //导出excel
        protected void setExcelReport()
        {
            // The download body is built in memory. Its first line is the report name, followed by
            // one line per data row.
            StringWriter stringWrite = new StringWriter();
            string lineTxt = "";
            //获取报表名称
            stringWrite.WriteLine(hdNAMES.Value.Trim());
            //数据来源
            T_ALL_DA DA = new T_ALL_DA();
            // Every table in the returned DataSet is written one after another with no separator
            // line. A null DataSet produces no download at all.
            DataSet newDs = DA.GetAllSQL(hdSQL.Value.Trim());
            if (newDs != null)
            {
                foreach (DataTable newDt in newDs.Tables)
                {
                    foreach (DataRow newRow in newDt.Rows)
                    {
                        lineTxt = "";
                        for (int j = 0; j < newDt.Columns.Count; j++)
                        {
                            // A tab is added only when the line so far is non-empty after
                            // trimming. A line holding only tabs counts as empty, which is why the
                            // empty-cell branch below adds the tab instead.
                            if (lineTxt.Trim() != "")
                            {
                                lineTxt += "\t";
                            }
                            if (newRow[j].ToString() == null || newRow[j].ToString() == "")
                            {
                                lineTxt = lineTxt == null ? "" : lineTxt;
                                // Tracing the rule: the row ("", "", "C") gives "\t", then "\t\t",
                                // then "\t\tC". The row ("A", "", "C") gives "A", then "A\t", then
                                // "A\t\tC". Either way C lands in the third column.
                                if (lineTxt.Trim() == "")
                                {
                                    lineTxt += "\t";
                                }
                            }
                            else
                            {
                                // Non-empty values are trimmed before they are written, so leading
                                // and trailing spaces in the data are dropped.
                                lineTxt += newRow[j].ToString().Trim();
                            }

                        }
                        stringWrite.WriteLine(lineTxt);

                    }
                }
                stringWrite.Close();
                // The content is tab-separated text served under an .xls name, which Excel opens
                // as a sheet.
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                // The body is encoded as GB2312, so Chinese report names and values are written in
                // that code page.
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(stringWrite);
                // Response.End stops the page after the write, so the browser receives only the
                // file.
                Response.End();
            }

        }
        #endregion

   


        //导入excel+航线
        protected void btExcel2_Click(object sender, EventArgs e)
        {
            string fileExt = "";
            // This local variable hides the strType field. Here it holds the upload timestamp, not
            // the settings type.
            string strType = "";
            string n_fi_name = "";
            string b_fi_name = "";
            string a_fi_name = "";
            string tempStr = "TempFiles";
            tempStr += "/";
            // Uploads are saved under the application's TempFiles folder, which is created if it
            // does not exist.
            string updirectory = Server.MapPath(tempStr);
            files = HttpContext.Current.Request.Files;
            if (!Directory.Exists(Server.MapPath(tempStr)))
            {
                Directory.CreateDirectory(Server.MapPath(tempStr));
            }
            // Each posted file is handled in turn. File inputs left empty have an empty name and
            // are skipped.
            for (fileCount = 0; fileCount < files.Count; fileCount++)
            {
                HttpPostedFile file = files[fileCount];
                string str_FileName = Path.GetFileName(file.FileName);
                if (str_FileName != string.Empty)
                {
                    fileExt = Path.GetExtension(str_FileName);
                    // The comparison is exact and case-sensitive, so ".XLS" is rejected. The
                    // return stops the loop, but files before this one are already imported.
                    if (fileExt != ".xls")
                    {
                        this.Page.ClientScript.RegisterStartupScript(GetType(), "key4", "<script>alert('选择的文件类型不正确，只能为*.xls！');</script>");
                        return;
                    }
                    else
                    {
                        try
                        {
                            //根据上传文件，保存到临时位置
                            n_fi_name = Path.GetFileName(str_FileName);

                            // The saved copy is named yyyyMMddHHmmss plus the original name, for
                            // example 20240101093000rates.xls.
                            strType = string.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
                            file.SaveAs(updirectory + strType + n_fi_name);

                            a_fi_name += tempStr + strType + n_fi_name + ",";
                            b_fi_name += n_fi_name + ",";
                            string fileStr = a_fi_name;
                            //打开文件
                            string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=Excel 5.0;" + "Data Source=" + updirectory + strType + n_fi_name;
                            OleDbConnection myConn = new OleDbConnection(strCon);
                            // Reads the listed columns from the sheet named Sheet1, keeping only
                            // rows whose FLAG is Y. Names that start with a digit are bracketed so
                            // Jet accepts them. A missing column makes Fill throw, which lands in
                            // the catch.
                            OleDbDataAdapter cmd = new OleDbDataAdapter("SELECT [FLAG],[LANE],[COUNTRY],[PORTDISCHARGE],[DESTINATION],[20GP1],[40GP1],[40HQ1],[40RH1],[45HQ1],[CARRIER],[ETD],[TT],[VIA],[SVC],[CARRIERLANE],[POC],[COMMODITY],[OWS],[EFFECTIVEDATE],[VALIDDATE],[REMARK],[20GP0],[40GP0],[40HQ0],[40RH0],[45HQ0],[PROFIT20GP1],[PROFIT40GP1],[PROFIT40HQ1],[PROFIT40RH1],[PROFIT45HQ1],[OF20GP],[OF40GP],[OF40HQ],[OF40RH],[OF45HQ],[BAF20GP],[BAF40GP],[BAF40HQ],[BAF40RH],[BAF45HQ],[CAF20GP],[CAF40GP],[CAF40HQ],[CAF40RH],[CAF45HQ],[PSS20GP],[PSS40GP],[PSS40HQ],[PSS40RH],[PSS45HQ],[GRI20GP],[GRI40GP],[GRI40HQ],[GRI40RH],[GRI45HQ],[INLAND20GP],[INLAND40GP],[INLAND40HQ],[INLAND40RH],[INLAND45HQ],[ISPS20GP],[ISPS40GP],[ISPS40HQ],[ISPS40RH],[ISPS45HQ],[SZ20GP],[SZ40GP],[SZ40HQ],[SZ40RH],[SZ45HQ],[AG20GP],[AG40GP],[AG40HQ],[AG40RH],[AG45HQ],[MODIFYTIME],[PIRICEVIAPORT],[PODLOAD],[20RS0],[20RS1],[PROFIT20RS1],[OF20RS],[BAF20RS],[CAF20RS],[PSS20RS],[GRI20RS],[INLAND20RS],[ISPS20RS],[SZ20RS],[AG20RS],[40NOR0],[40NOR1],[PROFIT40NOR1],[OF40NOR],[BAF40NOR],[CAF40NOR],[PSS40NOR],[GRI40NOR],[INLAND40NOR],[ISPS40NOR],[SZ40NOR],[AG40NOR] FROM [Sheet1$] where FLAG='Y'", myConn);
                            DataSet newDs = new DataSet();
                            // Fill opens the closed connection and closes it again when done, so
                            // no explicit Open or Close call is needed.
                            cmd.Fill(newDs);
                            if (newDs == null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(GetType(), "key5", "<script>alert('无符合条件的数据！');</script>");
                            }
                            else
                            {
                                CrmPriceCarrierDA ds = new CrmPriceCarrierDA();
                                // The count decides the message: above 0 shows an import-complete
                                // alert, below 0 a format alert, and 0 shows nothing.
                                int count = ds.InsertInfoExcel(newDs, strUserID, strCompanyID);
                                if (count > 0)
                                {
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key6", "<script>alert('导入完毕！');</script>");
                                }
                                else if (count < 0)
                                {
                                    // Each upload registers under the same script keys. When
                                    // several files are posted, only the first alert per key is
                                    // emitted.
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key7", "<script>alert('格式错误，不能导入！');</script>");
                                }
                            }
                            //删除多余的附件
                            File.Delete(updirectory + strType + n_fi_name);
                        }
                        catch (Exception ex)
                        {
                            // The format alert is registered, and then the exception is thrown
                            // again out of the handler.
                            this.Page.ClientScript.RegisterStartupScript(GetType(), "key11", "<script>alert('格式错误，不能导入！');</script>");
                            throw ex;
                        }
                    }

                }
            }

        }


        /// <summary>
        /// 保存表格设置
        /// </summary>
        /// <param name="tempColumnVal"></param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            List<JsonColumnEntity> jcols = new List<JsonColumnEntity>();
            // The posted JSON is parsed first. Both the update branch and the insert branch read
            // ShowCount and the column list from it.
            JsonColumnGroupEntity jcgEntity = GetPostEntity(tempColumnVal);
            UserSettingDA myList = new UserSettingDA();
            // Looks up this user's saved setting under type "25". A GID that is not null means a
            // row already exists and is updated instead of inserted.
            UserSettingEntity newUserSetting = myList.GetUserSettingByUserIDType(strUserID, strType);
            if (newUserSetting.GID != null)
            {
                newUserSetting.ModifiedUser = strUserID;
                GridEntity gridEntity = null;
                gridEntity = new GridEntity();
                gridEntity.Columns = new List<GridColumnEntity>();
                // Rebuilds the stored grid from its XML, so columns that are not posted keep their
                // saved values.
                gridEntity = GetSettingXml(newUserSetting.Xml);
                // The posted page size replaces the stored one. The stored default page count is
                // kept.
                gridEntity.PagePreCount = jcgEntity.ShowCount;
                foreach (JsonColumnEntity jcol in jcgEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gcol in gridEntity.Columns)
                    {

                        // Posted columns are matched to stored ones by caption (col3). A posted
                        // caption with no stored match is ignored, and break stops at the first
                        // match.
                        if (gcol.Description.Equals(jcol.col3))
                        {
                            gcol.Description = jcol.col3;
                            gcol.Width = jcol.col5;
                            gcol.Index = jcol.col4;
                            // A col6 of -1 leaves the stored visibility unchanged. Width (col5)
                            // and index (col4) are always overwritten.
                            if (jcol.col6 != (-1))
                            {
                                gcol.VisibleState = jcol.col6;
                            }
                            break;
                        }
                    }
                }
                //加入更深的子节点
                newUserSetting.Xml = SaveUserSetting(gridEntity).OuterXml;
                //将新的对象账户信息保存到数据库中
                int count = myList.UpdateUserSetting(newUserSetting);
            }
            else//没有找到相对应的ID和类型的信息
            {
                // This branch handles a user with no saved setting for this type, and writes
                // nothing when the JSON parsed to null.
                if (jcgEntity != null)
                {
                    //以前没有存储信息
                    newUserSetting = new UserSettingEntity();
                    newUserSetting.GID = System.Guid.NewGuid().ToString();
                    newUserSetting.Name = "CrmPriceCarrierListGridSetting";
                    newUserSetting.Description = "运价管理Grid设置";
                    newUserSetting.UserID = strUserID;
                    // Type is set to 1, the Grid column setting per the code's own list.
                    newUserSetting.Type = 1;//'0：首页设置 1：Grid列设置  2：Grid查询条件 3：按钮

                    string url = this.Context.Request.Url.ToString();
                    string newurl = url.Substring(0, url.LastIndexOf("/"));
                    string page = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    newUserSetting.Url = newurl;
                    newUserSetting.Page = page;
                    newUserSetting.CreateUser = strUserID;

                    // The new grid's CreateTime is never set, so create-time is written as the
                    // text of a default DateTime.
                    GridEntity gridEntity = new GridEntity();//获取xml设置
                    gridEntity.GID = newUserSetting.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    //表格设置
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jcgEntity.ShowCount;
                    gridEntity.Columns = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity jcol in jcgEntity.JsonColumnEntities)
                    {
                        GridColumnEntity gcol = new GridColumnEntity();
                        //赋值gridcolumn属性，以便保存
                        if (jcol.col6 != (-1))
                        {
                            gcol.Name = jcol.col2;
                            gcol.VisibleState = jcol.col6;
                        }
                        else
                        {
                            #region "数据库字段的名称对应关系"
                            // A caption that none of these cases matches leaves Name unset. The
                            // column is still added with its caption, index and width.
                            switch (jcol.col3.Trim())
                            {
                                case "锁定": //0
                                    gcol.Name = "LOCKFLAG";
                                    break;
                                case "发布": //1
                                    gcol.Name = "ISISSUE";
                                    break;
                                case "船公司": //2
                                    gcol.Name = "CARRIER";
                                    break;
                                case "起运港": //3
                                    gcol.Name = "PODLOAD";
                                    break;
                                case "卸货港": //4
                                    gcol.Name = "PORTDISCHARGE";
                                    break;
                                case "目的地": //5
                                    gcol.Name = "DESTINATION";
                                    break;
                                case "中转港": //6
                                    gcol.Name = "VIA";
                                    break;
                                case "ETD": //7
                                    gcol.Name = "ETD";
                                    break;
                                case "航程": //8
                                    gcol.Name = "TT";
                                    break;
                                case "航线": //9
                                    gcol.Name = "LANE";
                                    break;
                                case "20GP(成本)": //10
                                    gcol.Name = "D_20GP0";
                                    break;
                                case "40GP(成本)": //11
                                    gcol.Name = "D_40GP0";
                                    break;
                                case "40HQ(成本)": //12
                                    gcol.Name = "D_40HQ0";
                                    break;
                                case "40RH(成本)": //13
                                    gcol.Name = "D_40RH0";
                                    break;
                                case "45HQ(成本)": //14
                                    gcol.Name = "D_45HQ0";
                                    break;
                                case "20GP(卖价)": //15
                                    gcol.Name = "D_20GP1";
                                    break;
                                case "40GP(卖价)": //16
                                    gcol.Name = "D_40GP1";
                                    break;
                                case "40HQ(卖价)": //17
                                    gcol.Name = "D_40HQ1";
                                    break;
                                case "40RH(卖价)": //18
                                    gcol.Name = "D_40RH1";
                                    break;
                                case "45HQ(卖价)": //19
                                    gcol.Name = "D_45HQ1";
                                    break;
                                case "超重费": //20
                                    gcol.Name = "OWS";
                                    break;
                                case "生效期": //21
                                    gcol.Name = "EFFECTIVEDATE";
                                    break;
                                case "有效期": //22
                                    gcol.Name = "VALIDDATE";
                                    break;
                                case "品名": //23
                                    gcol.Name = "COMMODITY";
                                    break;
                                case "备注": //24
                                    gcol.Name = "REMARK";
                                    break;
                                case "分公司": //25
                                    gcol.Name = "CORPID";
                                    break;
                            }
                            #endregion

                            gcol.VisibleState = 0;
                        }
                        // Caption, index and width are copied for every column, whichever branch
                        // set the name.
                        gcol.Description = jcol.col3;
                        gcol.Index = jcol.col4;
                        gcol.Width = jcol.col5;
                        gridEntity.Columns.Add(gcol);
                    }
                    //加入更深的子节点
                    newUserSetting.Xml = SaveUserSetting(gridEntity).OuterXml;
                    //将新的对象账户信息保存到数据库中
                    int count = myList.InsertUserSetting(newUserSetting);
                    // The insert's return count is written into dvSaveState for the rendered page.
                    dvSaveState.InnerHtml = count.ToString();
                }
            }
        }
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity jsonEntity = new JsonColumnGroupEntity();
            try
            {

                // The parsed object is cast to JsonColumnGroupEntity. A payload that yields
                // another type makes the cast throw InvalidCastException, which is rethrown.
                jsonEntity = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jsonEntity;
        }
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // The element order built here is the layout that GetSettingXml reads by position:
            // gid, userid, create-time, columns, group-by, then page. Reordering or inserting an
            // element breaks reading back.
            XmlDocument smXmlDoc = new XmlDocument();
            XmlElement smTable = smXmlDoc.CreateElement("user-settings");
            XmlElement smgidDoc = smXmlDoc.CreateElement("gid");
            smgidDoc.InnerText = gridEntity.GID;
            smTable.AppendChild(smgidDoc);
            XmlElement smuseridDoc = smXmlDoc.CreateElement("userid");
            smuseridDoc.InnerText = gridEntity.UserID;
            smTable.AppendChild(smuseridDoc);
            XmlElement smcreatetimeDoc = smXmlDoc.CreateElement("create-time");
            smcreatetimeDoc.InnerText = gridEntity.CreateTime.ToString();
            smTable.AppendChild(smcreatetimeDoc);
            // Each column element holds name, description, index, width and visible, in that fixed
            // order, one child per GridColumnEntity.
            XmlElement smcolumnsDoc = smXmlDoc.CreateElement("columns");
            foreach (GridColumnEntity colEntity in gridEntity.Columns)
            {
                XmlElement smcolumnDoc = smXmlDoc.CreateElement("column");//列头
                XmlElement smNameSM = smXmlDoc.CreateElement("name");
                smNameSM.InnerText = colEntity.Name;
                smcolumnDoc.AppendChild(smNameSM);
                XmlElement smDescriptionSM = smXmlDoc.CreateElement("description");
                smDescriptionSM.InnerText = colEntity.Description;
                smcolumnDoc.AppendChild(smDescriptionSM);
                XmlElement smIndexSM = smXmlDoc.CreateElement("index");
                smIndexSM.InnerText = colEntity.Index.ToString();
                smcolumnDoc.AppendChild(smIndexSM);
                XmlElement smWidthSM = smXmlDoc.CreateElement("width");
                smWidthSM.InnerText = colEntity.Width.ToString();
                smcolumnDoc.AppendChild(smWidthSM);
                XmlElement smVisibleSM = smXmlDoc.CreateElement("visible");
                smVisibleSM.InnerText = colEntity.VisibleState.ToString();
                smcolumnDoc.AppendChild(smVisibleSM);
                smcolumnsDoc.AppendChild(smcolumnDoc);
            }
            smTable.AppendChild(smcolumnsDoc);
            XmlElement smgroupfDoc = smXmlDoc.CreateElement("group-by");
            smgroupfDoc.InnerText = gridEntity.GroupBy;
            smTable.AppendChild(smgroupfDoc);
            // The page element holds page-default first and page-pre second, matching the two
            // indexes GetSettingXml reads.
            XmlElement smpageDoc = smXmlDoc.CreateElement("page");
            XmlElement smpagedefaultDoc = smXmlDoc.CreateElement("page-default");
            smpagedefaultDoc.InnerText = gridEntity.DefaultPrePageCount.ToString();
            smpageDoc.AppendChild(smpagedefaultDoc);
            XmlElement smpageprtDoc = smXmlDoc.CreateElement("page-pre");
            smpageprtDoc.InnerText = gridEntity.PagePreCount.ToString();
            smpageDoc.AppendChild(smpageprtDoc);
            smTable.AppendChild(smpageDoc);
            // No XML declaration is added, so the root element is the document's first child, as
            // GetSettingXml expects.
            smXmlDoc.AppendChild(smTable);
            return smXmlDoc;
        }
        /// <summary>
        /// 获取用户设置信息
        /// </summary>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument smXmlDoc = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                // Malformed XML, a missing node or a non-numeric int makes this block throw, and
                // the catch rethrows it to SaveColumnSetting.
                smXmlDoc.LoadXml(strXml);
                // Nodes are read by index, not by name. ChildNodes[0] is the user-settings root,
                // and its children 0 to 2 are gid, userid and create-time.
                gridEntity.GID = smXmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = smXmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, so the stored text must match the
                // format ToString produced when it was saved.
                gridEntity.CreateTime = DateTime.Parse(smXmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> colEnt = new List<GridColumnEntity>();
                // Child 3 is the columns element. Its child count sets how many columns are
                // rebuilt, and zero columns gives an empty list.
                int len = smXmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < len; i++)
                {
                    GridColumnEntity gce = new GridColumnEntity();
                    gce.Name = smXmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gce.Description = smXmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // Within a column, children 2, 3 and 4 hold index, width and visible, and each
                    // is parsed with int.Parse.
                    gce.Index = int.Parse(smXmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gce.Width = int.Parse(smXmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gce.VisibleState = int.Parse(smXmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    colEnt.Add(gce);
                }
                gridEntity.Columns = colEnt;
                // Child 4 is group-by. Child 5 is page, whose first and second children are the
                // default and the current page counts.
                gridEntity.GroupBy = smXmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(smXmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(smXmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;

        }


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
