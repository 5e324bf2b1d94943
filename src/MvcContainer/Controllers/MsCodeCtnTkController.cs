/*
 * Serves the CodeCtnTk record screens. View actions return pages, and data actions take query
 * strings and JSON form payloads, pass them to MsCodeCtnTkDAL with the company and user ids held
 * in Session, and return the outcome as a JSON string in a ContentResult. A record is a header
 * with three child lists (lane items, inspections, insurance). Save writes the header first, then
 * each child list under the header GID, and stops at the first failed step. The two import actions
 * store an uploaded workbook as a temporary server file, find its first worksheet through
 * ExcelSheetName, read it over OLE DB into a DataTable for the DAL, and delete the file
 * afterwards.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Security;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using System.IO;
using System.Data.OleDb;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcContainer.Models.MsCodeCtnTk;
using CalbeRo.MvcContainer.DAL.MsCodeCtnTk;

namespace CalbeRo.MvcContainer.Controllers
{
    [JsonRequestBehavior]
    public class MsCodeCtnTkController : Controller
    {
        /// <summary>
        /// Index, Edit, AddIndex, RptDateIndex and CtnView do no work of their own; each returns
        /// the view MVC resolves from the action name, and those pages then call the JSON actions
        /// below.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }

        #region 拖车文件明细
        public ActionResult AddIndex()
        {
            return View();
        }
        #endregion

        #region 拖车文件日期明细
        public ActionResult RptDateIndex()
        {
            return View();
        }
        #endregion

        #region 拖车文件维码
        /// <summary>
        /// 修改货柜车维护
        /// </summary>
        /// <returns></returns>
        public ActionResult CtnView()
        {
            return View();
        }
        #endregion

        #region 拖车文件取得记录
        /// <summary>
        /// Loads every row matching condition for the session company, then pages in memory.
        /// Skip(start).Take(limit) picks the page while totalCount reports the whole list, so the
        /// grid can draw its pager. Example: 45 matches with start 20 and limit 10 give rows 21 to
        /// 30 and totalCount 45; start 50 gives an empty data array with totalCount still 45.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<CodeCtnTk> sysUserMd = MsCodeCtnTkDAL.GetDataList(condition, System.Convert.ToString(Session["COMPANYID"]), sort);
            var contactPageList = sysUserMd.Skip(start).Take(limit);

            string JsonData = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = sysUserMd.Count, data = contactPageList.ToList() });
            return new ContentResult { Content = JsonData };
        }

        /// <summary>
        /// Same in-memory paging as GetDataList, but over the DAL's GetDataDateList query, which
        /// feeds the date detail page.
        /// </summary>
        public ContentResult GetDatadDateList(int start, int limit, string sort, string condition)
        {
            List<CodeCtnTk> sysUserMd = MsCodeCtnTkDAL.GetDataDateList(condition, System.Convert.ToString(Session["COMPANYID"]), sort);
            var contactPageList = sysUserMd.Skip(start).Take(limit);

            string JsonData = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = sysUserMd.Count, data = contactPageList.ToList() });
            return new ContentResult { Content = JsonData };
        }

        /// <summary>
        /// Returns the single string the DAL builds for the condition inside the usual success
        /// envelope, with no paging and no count.
        /// </summary>
        public ContentResult GetDataListStr(string sort, string condition)
        {
            string sysUserMd = MsCodeCtnTkDAL.GetDataListStr(condition, System.Convert.ToString(Session["COMPANYID"]), sort);

            string JsonData = JsonConvert.Serialize(new { success = true, message = "查询成功", data = sysUserMd });
            return new ContentResult { Content = JsonData };
        }
        //获取编辑数据
        public ContentResult GetData(string handle, string condition)
        {
            // Only the edit handle queries the database, with a null sort, and it keeps just the
            // first match. Any other handle, or an edit condition that matches nothing, falls
            // through to a blank model whose COMPANYID is preset from the session, so a new record
            // starts in the caller's company.
            CodeCtnTk md = null;
            if (handle == "edit")
            {
                List<CodeCtnTk> sysUserMdlst = MsCodeCtnTkDAL.GetDataList(condition, System.Convert.ToString(Session["COMPANYID"]), null);
                if (sysUserMdlst.Count > 0) md = sysUserMdlst[0];
            }

            if (md == default(CodeCtnTk))
            {
                md = new CodeCtnTk();
                md.COMPANYID = System.Convert.ToString(Session["COMPANYID"]);
            }

            string JsonData = JsonConvert.Serialize(new { success = true, message = "查询成功", data = md });
            return new ContentResult { Content = JsonData };
        }
        #endregion

        #region 拖车文件保存
        /// <summary>
        /// Saves one header and its three child lists in one request: data holds the header JSON,
        /// and body, Inspectbody and Insurancebody hold the lane item, inspection and insurance
        /// arrays. opstatus picks the operation on the header.
        /// </summary>
        public ContentResult Save(string opstatus, string data, string body, string Inspectbody, string Insurancebody)
        {
            CodeCtnTk md = JsonConvert.Deserialize<CodeCtnTk>(data);
            List<CodeCtnTkNoLaneItems> itemsList = JsonConvert.Deserialize<List<CodeCtnTkNoLaneItems>>(body);
            List<CodeCtnTkInspect> InspectList = JsonConvert.Deserialize<List<CodeCtnTkInspect>>(Inspectbody);
            List<CodeCtnTkInsurance> InsuranceList = JsonConvert.Deserialize<List<CodeCtnTkInsurance>>(Insurancebody);

            string msg = "";
            bool ctnNoUnique = true;
            // Counts other records (different GID) that hold the same CTNNO, doubling each single
            // quote so the values stay inside their quoted literals. A blank CTNNO never counts,
            // because the clause also requires CTNNO<>''. Example: editing GID A with CTNNO X
            // counts only rows other than A that hold X. The check runs before the operation is
            // chosen, so it applies to delete requests too.
            int tcount = MsCodeCtnTkDAL.GetRdCount("GID<>'" + (md.GID ?? "").Replace("'", "''") + "' AND CTNNO='" + (md.CTNNO ?? "").Replace("'", "''") + "' and CTNNO<>''");
            if (tcount != 0)
            {
                ctnNoUnique = false;
                msg = "罐号重复！";
            }

            // add stamps the company, the creating user and a second-precision server time,
            // overriding whatever data carried. edit marks an update with ModelUIStatus E. Any
            // other opstatus, including null, becomes a delete.
            if (opstatus == "add")
            {
                md.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                md.COMPANYID = System.Convert.ToString(Session["COMPANYID"]);
                md.INPUTBY = System.Convert.ToString(Session["USERID"]);
                md.INPUTTIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else if (opstatus == "edit")
            {
                md.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                md.ModelUIStatus = "E";
            }
            else
            {
                md.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }
            // Only the exact empty string is cleared; whitespace or other text in MADEDATE is
            // passed on as sent.
            if (md.MADEDATE == "") md.MADEDATE = null;//MADEDATE 改成日期格式报错处理

            // PID is read from the posted GID before the header save and is the only key used for
            // the child saves and the reload below, so children attach to whatever GID the client
            // posted.
            string PID = md.GID;
            if (ctnNoUnique)
            {
                HcUtility.Core.ModelObjectDB cob = new HcUtility.Core.ModelObjectDB();
                HcUtility.Comm.DBResult result = cob.Save(md, "");
                if (result.Success)
                {
                    //保存子表信息
                    result = MsCodeCtnTkDAL.SaveCodeCtnTkNoLaneItems(itemsList, PID, System.Convert.ToString(Session["USERID"]));
                    // Each child save runs only when the step before it succeeded, so result holds
                    // either the first failure or the last success, and its Success and Message
                    // are what the client sees.
                    if (result.Success) result = MsCodeCtnTkDAL.SaveCodeCtnTkINSPECTItems(InspectList, PID, System.Convert.ToString(Session["USERID"]));
                    if (result.Success) result = MsCodeCtnTkDAL.SaveCodeCtnTkInsuranceItems(InsuranceList, PID, System.Convert.ToString(Session["USERID"]));
                }
                // The header is re-read by GID for the session company after the saves, whether
                // they succeeded or not, so Data shows what the database now holds.
                JsonResponse jsonResponse = new JsonResponse() { Success = result.Success, Message = result.Message, Data = MsCodeCtnTkDAL.GetData(" c.GID='" + (PID ?? "").Replace("'", "''") + "'", System.Convert.ToString(Session["COMPANYID"])) };

                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
            }
            else
            {
                // A duplicate CTNNO skips every write and returns only the duplicate message, with
                // no Data.
                JsonResponse jsonResponse = new JsonResponse() { Success = false, Message = msg };
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
            }
        }

        public ContentResult Delete(string data)
        {
            // Deletes a batch: data is a JSON array of headers, and the DAL returns one DBResult
            // for the whole list.
            List<CodeCtnTk> model = JsonConvert.Deserialize<List<CodeCtnTk>>(data);

            HcUtility.Comm.DBResult result = MsCodeCtnTkDAL.DeleteCodeCtnTk(model);

            JsonResponse jsonResponse = new JsonResponse() { Success = result.Success, Message = result.Message };

            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }
        #endregion


        #region 拖车取得记录
        public ContentResult GetCodeCtnTkNoLaneItemsList(string condition, string sort)
        {
            // Child lists are returned whole. condition and sort go straight to the DAL, and
            // totalCount is just the list length because there is no paging.
            List<CodeCtnTkNoLaneItems> itemsList = MsCodeCtnTkDAL.GetCodeCtnTkNoLaneItemsList(condition, sort);
            string JsonData = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = itemsList.Count, data = itemsList.ToList() });
            return new ContentResult { Content = JsonData };
        }
        #endregion

        #region 拖车文件子表保存
        /// <summary>
        /// Saves a lane item array on its own, outside Save, under the header key PID sent by the
        /// client and the session user id.
        /// </summary>
        public ContentResult SaveCodeCtnTkNoLaneItems(string body, string PID)
        {
            List<CodeCtnTkNoLaneItems> items = JsonConvert.Deserialize<List<CodeCtnTkNoLaneItems>>(body);

            HcUtility.Comm.DBResult result = MsCodeCtnTkDAL.SaveCodeCtnTkNoLaneItems(items, PID, System.Convert.ToString(Session["USERID"]));
            JsonResponse jsonResponse = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }

        /// <summary>
        /// Deletes the posted array of lane items in one DAL call and returns its single result.
        /// </summary>
        public ContentResult DeleteCodeCtnTkNoLaneItems(string data)
        {
            List<CodeCtnTkNoLaneItems> model = JsonConvert.Deserialize<List<CodeCtnTkNoLaneItems>>(data);
            HcUtility.Comm.DBResult result = MsCodeCtnTkDAL.DeleteCodeCtnTkNoLaneItems(model);
            JsonResponse jsonResponse = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }
        #endregion

        #region  拖车子表取得记录-商检
        /// <summary>
        /// Same unpaged pattern as the lane item list, over the inspection child rows.
        /// </summary>
        public ContentResult GetCodeCtnTkInspectItemsList(string condition, string sort)
        {
            List<CodeCtnTkInspect> itemsList = MsCodeCtnTkDAL.GetCodeCtnTkInspectItemsData(condition, sort);
            string JsonData = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = itemsList.Count, data = itemsList.ToList() });
            return new ContentResult { Content = JsonData };
        }
        #endregion

        #region 拖车子表保存 拖车文件子表保存-商检
        /// <summary>
        /// Inspection counterpart of SaveCodeCtnTkNoLaneItems, keyed by the PID the client sends.
        /// </summary>
        public ContentResult SaveCodeCtnTkInspectItems(string body, string PID)
        {
            List<CodeCtnTkInspect> items = JsonConvert.Deserialize<List<CodeCtnTkInspect>>(body);

            HcUtility.Comm.DBResult result = MsCodeCtnTkDAL.SaveCodeCtnTkINSPECTItems(items, PID, System.Convert.ToString(Session["USERID"]));
            JsonResponse jsonResponse = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }

        /// <summary>
        /// Removes the posted inspection rows in one DAL call.
        /// </summary>
        public ContentResult DeleteCodeCtnTkInspectItems(string data)
        {
            List<CodeCtnTkInspect> model = JsonConvert.Deserialize<List<CodeCtnTkInspect>>(data);
            HcUtility.Comm.DBResult result = MsCodeCtnTkDAL.DeleteCodeCtnTkINSPECTItems(model);
            JsonResponse jsonResponse = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }
        #endregion

        #region  拖车子表取得记录-货柜险
        /// <summary>
        /// Insurance child list, returned whole like the other child lists.
        /// </summary>
        public ContentResult GetCodeCtnTkInsuranceItemsList(string condition, string sort)
        {
            List<CodeCtnTkInsurance> itemsList = MsCodeCtnTkDAL.GetCodeCtnTkInsuranceItemdata(condition, sort);
            string JsonData = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = itemsList.Count, data = itemsList.ToList() });
            return new ContentResult { Content = JsonData };
        }
        #endregion

        #region 拖车子表保存 拖车文件子表保存-货柜险
        /// <summary>
        /// Insurance counterpart of the child save, keyed by PID and the session user.
        /// </summary>
        public ContentResult SaveCodeCtnTkInsuranceItems(string body, string PID)
        {
            List<CodeCtnTkInsurance> items = JsonConvert.Deserialize<List<CodeCtnTkInsurance>>(body);

            HcUtility.Comm.DBResult result = MsCodeCtnTkDAL.SaveCodeCtnTkInsuranceItems(items, PID, System.Convert.ToString(Session["USERID"]));
            JsonResponse jsonResponse = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }

        public ContentResult DeleteCodeCtnTkInsuranceItems(string data)
        {
            List<CodeCtnTkInsurance> model = JsonConvert.Deserialize<List<CodeCtnTkInsurance>>(data);
            HcUtility.Comm.DBResult result = MsCodeCtnTkDAL.DeleteCodeCtnTkInsuranceItems(model);
            JsonResponse jsonResponse = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }
        /// <summary>
        /// 导入货柜险
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ContentResult ImportCtnTkInsurance()
        {
            // Starts as a failure reply; each guard below fills in its message and returns early.
            // Only a successful DAL import builds a different JSON shape.
            JsonResponse jsonResponse = new JsonResponse() { Success = false, Message = "" };
            // Exactly one uploaded file is accepted, and it must arrive in the form field
            // LoadExcel. A single file posted under another name passes this count check but is
            // null below.
            if (Request.Files.Count != 1)
            {
                jsonResponse.Success = false;
                jsonResponse.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
            }
            HttpPostedFileBase loadFile = Request.Files["LoadExcel"];
            if (loadFile == null)
            {
                jsonResponse.Success = false;
                jsonResponse.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
            }
            // The extension test ignores case and looks only at the name, so .XLSX passes; the
            // content is first really checked when OLE DB opens the file.
            string uploadExt = (Path.GetExtension(loadFile.FileName) ?? "").ToLower();
            if (uploadExt != ".xls" && uploadExt != ".xlsx")
            {
                jsonResponse.Success = false;
                jsonResponse.Message = "请上传Excel文件";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
            }

            //和资料图片放一起
            var serverFolder = Server.MapPath("../../UploadFiles/CtnTkDetail");
            // MapPath resolves the relative path against the current request's location, two
            // levels up, and the folder is created on first use.
            if (!Directory.Exists(serverFolder))
            {

                Directory.CreateDirectory(serverFolder);//若文件夹不存在，新建文件夹 
            }
            int filesize = loadFile.ContentLength;//获得文件大小
            string filename = Path.GetFileName(loadFile.FileName);//获得文件名，不带路径
            // bsno from the posted form is the header id that the DAL attaches the imported rows
            // to.
            string tkheadid = Request.Form["bsno"];
            string SVRfileName = CookieConfig.GetCookie_UserCode(Request);
            // The stored name is the user code from the cookie, then a 17-digit timestamp down to
            // milliseconds, then the original file name. A leftover file with the same full name
            // is removed before saving.
            string fileName = serverFolder + "\\" + SVRfileName + DateTime.Now.ToString("yyyyMMddHHmmssfff") + filename;
            //如果已经存在则删除
            if (System.IO.File.Exists(fileName))
            {
                System.IO.File.Delete(fileName);
            }
            loadFile.SaveAs(fileName);
            // If the saved file is still missing, the import stops before any reading.
            if (!System.IO.File.Exists(fileName))
            {
                jsonResponse.Success = false;
                jsonResponse.Message = "上传的Excel不包含数据01";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
            }
            // ExcelSheetName returns an empty list on any read error as well as for a workbook
            // with no tables, so an unreadable file is refused here. The file is deleted by hand
            // because this return sits outside the try whose finally cleans up.
            List<string> sheetList = ExcelSheetName(fileName);
            if (sheetList.Count == 0)
            {
                System.IO.File.Delete(fileName);
                jsonResponse.Success = false;
                jsonResponse.Message = "上传的Excel不包含数据02";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
            }
            try
            {
                //定义一个SheetName获取一张Excel表的名称
                string sheetName = sheetList[0];
                // Jet with Excel 8.0 reads .xls, and the ACE provider with Excel 12.0 Xml reads
                // .xlsx. HDR=Yes makes the first sheet row supply column names instead of a data
                // row.
                string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileName + ";Extended Properties=Excel 8.0;";
                if (fileName.ToLower().IndexOf(".xlsx") > 0)
                {
                    strCon = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + fileName + ";Extended Properties=\"Excel 12.0 Xml;HDR=Yes\"";
                }
                // Worksheet names from the schema normally end in $, so appending A1:N gives a
                // range such as Sheet1$A1:N, which reads columns A to N from the top row down.
                // Only the first name in the schema list is read.
                OleDbDataAdapter odda = new OleDbDataAdapter("select * from [" + sheetName + "A1:N]", strCon);
                DataSet ds = new DataSet();
                //将数据填充到表中,表的名称为 sheetName
                odda.Fill(ds);
                if (ds.Tables.Count == 0)
                {
                    jsonResponse.Success = false;
                    jsonResponse.Message = "上传的Excel不包含数据03";
                    return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
                }
                //获取DataSet表中所有的数据存到DataTable
                DataTable dt = ds.Tables[0];
                // The filled table needs at least two rows; with one row or none, the import is
                // refused before the DAL is called.
                if (dt.Rows.Count == 0 || dt.Rows.Count == 1)
                {
                    jsonResponse.Success = false;
                    jsonResponse.Message = "上传的Excel不包含数据04";
                    return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
                }
                string msg = string.Empty;
                bool result = false;
                List<CodeCtnTkInsurance> model = null;//如果成功
                // The DAL does the row work, given the table, the header id, the request and the
                // user id. It reports failure through msg, and on success returns the created rows
                // in model, whose count goes into the reply.
                result = MsCodeCtnTkDAL.ImportCtnTkInsurance(tkheadid, Request, dt, System.Convert.ToString(Session["USERID"]), out msg, out model);
                if (result == false)
                {
                    jsonResponse.Success = false;
                    jsonResponse.Message = msg;
                    return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
                }

                string JsonInsurance = JsonConvert.Serialize(new { success = true, message = "上传成功，共生成" + Convert.ToString(model.Count) + "个托单", data = model.ToList() });
                return new ContentResult { Content = JsonInsurance };
            }
            catch (Exception)
            {
                // Any exception while opening, reading or importing becomes the same generic read
                // error; the exception itself is not passed on.
                jsonResponse.Success = false;
                jsonResponse.Message = "读取Excel文件出错，请确认文件正确性";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
            }
            finally
            {
                // The finally runs after every return inside the try, so the temporary upload is
                // removed once reading starts. A failed delete is swallowed so it cannot replace
                // the reply already chosen.
                try
                {
                    if (System.IO.File.Exists(fileName)) System.IO.File.Delete(fileName);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// 导入商检
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ContentResult ImportCtnTkInspect()
        {
            // Mirrors ImportCtnTkInsurance step for step; only the DAL call and the returned model
            // type differ, so a change to the upload checks belongs in both.
            JsonResponse jsonResponse = new JsonResponse() { Success = false, Message = "" };
            if (Request.Files.Count != 1)
            {
                jsonResponse.Success = false;
                jsonResponse.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
            }
            HttpPostedFileBase loadFile = Request.Files["LoadExcel"];
            if (loadFile == null)
            {
                jsonResponse.Success = false;
                jsonResponse.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
            }
            string uploadExt = (Path.GetExtension(loadFile.FileName) ?? "").ToLower();
            if (uploadExt != ".xls" && uploadExt != ".xlsx")
            {
                jsonResponse.Success = false;
                jsonResponse.Message = "请上传Excel文件";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
            }

            //和资料图片放一起
            var serverFolder = Server.MapPath("../../UploadFiles/CtnTkDetail");
            if (!Directory.Exists(serverFolder))
            {

                Directory.CreateDirectory(serverFolder);//若文件夹不存在，新建文件夹 
            }
            int filesize = loadFile.ContentLength;//获得文件大小
            string filename = Path.GetFileName(loadFile.FileName);//获得文件名，不带路径
            string tkheadid = Request.Form["bsno"];
            string SVRfileName = CookieConfig.GetCookie_UserCode(Request);
            string fileName = serverFolder + "\\" + SVRfileName + DateTime.Now.ToString("yyyyMMddHHmmssfff") + filename;
            //如果已经存在则删除
            if (System.IO.File.Exists(fileName))
            {
                System.IO.File.Delete(fileName);
            }
            loadFile.SaveAs(fileName);
            if (!System.IO.File.Exists(fileName))
            {
                jsonResponse.Success = false;
                jsonResponse.Message = "上传的Excel不包含数据01";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
            }
            List<string> sheetList = ExcelSheetName(fileName);
            if (sheetList.Count == 0)
            {
                System.IO.File.Delete(fileName);
                jsonResponse.Success = false;
                jsonResponse.Message = "上传的Excel不包含数据02";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
            }
            try
            {
                //定义一个SheetName获取一张Excel表的名称
                string sheetName = sheetList[0];
                string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileName + ";Extended Properties=Excel 8.0;";
                if (fileName.ToLower().IndexOf(".xlsx") > 0)
                {
                    strCon = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + fileName + ";Extended Properties=\"Excel 12.0 Xml;HDR=Yes\"";
                }
                OleDbDataAdapter odda = new OleDbDataAdapter("select * from [" + sheetName + "A1:N]", strCon);
                DataSet ds = new DataSet();
                //将数据填充到表中,表的名称为 sheetName
                odda.Fill(ds);
                if (ds.Tables.Count == 0)
                {
                    jsonResponse.Success = false;
                    jsonResponse.Message = "上传的Excel不包含数据03";
                    return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
                }
                //获取DataSet表中所有的数据存到DataTable
                DataTable dt = ds.Tables[0];
                if (dt.Rows.Count == 0 || dt.Rows.Count == 1)
                {
                    jsonResponse.Success = false;
                    jsonResponse.Message = "上传的Excel不包含数据04";
                    return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
                }
                string msg = string.Empty;
                bool result = false;
                List<CodeCtnTkInspect> model = null;//如果成功
                // The inspection import gets the same inputs as the insurance import and reports
                // failure the same way, through msg.
                result = MsCodeCtnTkDAL.ImportCtnTkInspect(tkheadid, Request, dt, System.Convert.ToString(Session["USERID"]), out msg, out model);
                if (result == false)
                {
                    jsonResponse.Success = false;
                    jsonResponse.Message = msg;
                    return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
                }

                string JsonInspect = JsonConvert.Serialize(new { success = true, message = "上传成功，共生成" + Convert.ToString(model.Count) + "个托单", data = model.ToList() });
                return new ContentResult { Content = JsonInspect };
            }
            catch (Exception)
            {
                jsonResponse.Success = false;
                jsonResponse.Message = "读取Excel文件出错，请确认文件正确性";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
            }
            finally
            {
                try
                {
                    if (System.IO.File.Exists(fileName)) System.IO.File.Delete(fileName);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// 读取iExcel 文件信息
        /// </summary>
        /// <param name="filepath">Excel 文件路径，绝对路径。</param>
        public List<string> ExcelSheetName(string filepath)
        {
            // Collects the table names the OLE DB provider reports for the workbook. The provider
            // is chosen by the same .xlsx test the import actions use.
            List<string> lstSheetName = new List<string>();
            try
            {
                string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties=Excel 8.0;";
                if (filepath.ToLower().IndexOf(".xlsx") > 0)
                {
                    strCon = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + filepath + ";Extended Properties=\"Excel 12.0 Xml;HDR=Yes\"";
                }
                OleDbConnection conn = new OleDbConnection(strCon);
                conn.Open();
                // The restriction array filters on the fourth schema column, TABLE_TYPE, keeping
                // only TABLE entries; column 2 of each returned row is TABLE_NAME.
                DataTable dtSheetName = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                // The connection can be closed before the loop because the schema table is already
                // filled in memory.
                conn.Close();
                foreach (DataRow dr in dtSheetName.Rows)
                {
                    lstSheetName.Add(dr[2].ToString());
                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing provider or a file that is not a workbook, yields
                // an empty list, which both callers turn into their 02 error.
                return new List<string>();
            }
            return lstSheetName;
        }
        #endregion
    }
}
