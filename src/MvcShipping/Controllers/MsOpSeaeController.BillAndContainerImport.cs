/*
 * Imports uploaded Excel sheets into sea export records through two POST actions that reply with
 * JSON inside a ContentResult. Both accept exactly one .xls or .xlsx file under LoadExcel and save
 * it in UploadFiles/BulkDetail with a user-code and timestamp prefix. Both stop when
 * ExcelSheetName finds no sheets. ImportBill drives Excel to read fixed cells of the first sheet
 * into a new MsOpSeae, saving up to two container rows and then the booking under one generated
 * BSNO. ImportCtn reads the first sheet through OLE DB into a DataTable and hands it, with the
 * posted bsno, to MsOpSeaeDAL.ImportCtnData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Data.OleDb;
using HcUtility.Core;
using System.IO;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Comm.Cookie;
using System.Text.RegularExpressions;
using HcUtility.Comm;
using Microsoft.Office.Interop.Excel;
using MsOpSeaeDetail = CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeaeDetail;
using CalbeRo.MvcShipping.DAL.MsOpSeaeDAL;

namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsOpSeaeController : Controller
    {
        [HttpPost]
        public ContentResult ImportBill()
        {
            // The reply starts as a failure, and every early exit sets Message and serializes this
            // object. The success path below instead builds an anonymous object with lowercase
            // success, message and data.
            JsonResponse ajaxModel = new JsonResponse
            {
                Success = false,
                Message = ""
            };
            // Any count other than one, whether zero or several files, is refused before the named
            // file is looked up.
            if (Request.Files.Count != 1)
            {
                ajaxModel.Success = false;
                ajaxModel.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
            }
            // The file is taken by the form key LoadExcel, so a single file posted under another
            // key passes the count check but yields null here.
            HttpPostedFileBase file = Request.Files["LoadExcel"];   // excel文件
            if (file == null)
            {
                ajaxModel.Success = false;
                ajaxModel.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
            }
            // Both paths resolve the same folder relative to the current request URL. rootPath,
            // without a trailing slash, builds the saved file path, and web_rootPath, with one,
            // builds the path passed to Workbooks.Open.
            string rootPath = Server.MapPath("../../UploadFiles/BulkDetail");
            string web_rootPath = Server.MapPath("../../UploadFiles/BulkDetail/");  // 物理文件路径转换
            // The upload folder is created on first use so that SaveAs does not fail on a missing
            // directory.
            if (System.IO.Directory.Exists(rootPath) == false)
            {
                System.IO.Directory.CreateDirectory(rootPath);
            }
            int fileLen = file.ContentLength;
            string fileName = Path.GetFileName(file.FileName);  // 获取文件名
            // Only the extension is checked, ignoring case; the contents are first examined when
            // Excel opens the file.
            if (!HasExcelUploadExtension(fileName))
            {
                ajaxModel.Success = false;
                ajaxModel.Message = "请上传Excel文件(.xls或.xlsx)";
                return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
            }
            string bsno = Request.Form["bsno"];
            string userCode = CookieConfig.GetCookie_UserCode(Request);
            // The stored name is the cookie user code, then a yyyyMMddHHmmssfff timestamp, then
            // the original name. Two uploads collide only when the same user sends the same file
            // name within one millisecond.
            fileName = userCode + DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;
            string FilePath = rootPath + "\\" + fileName;
            string web_filepath = web_rootPath + fileName;
            // If that exact path already exists it is deleted first, so the new upload replaces
            // it.
            if (System.IO.File.Exists(FilePath))
            {
                System.IO.File.Delete(FilePath);
            }
            file.SaveAs(FilePath);
            // A file that is missing after SaveAs ends the request with the 01 message.
            if (System.IO.File.Exists(FilePath))
            {
            }
            else
            {
                ajaxModel.Success = false;
                ajaxModel.Message = "上传的Excel不包含数据01";
                return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
            }
            // This starts an Excel COM server, so every later exit, whether a return or a rethrow,
            // calls Quit first and no Excel process is left running.
            Application ExcelObj = new Application();
            if (ExcelObj == null)
            {
                ajaxModel.Success = false;
                ajaxModel.Message = "无法创建Excel对象,可能您的服务器计算机未安装Excel!！";
                return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
            }
            // 获取sheet名
            List<String> sheetNamelist;
            // If ExcelSheetName throws on the saved file, Excel is quit and the exception is
            // rethrown to the caller rather than turned into a JSON reply.
            try
            {
                sheetNamelist = ExcelSheetName(FilePath);
            }
            catch
            {
                ExcelObj.Quit();
                throw;
            }
            // A workbook with no sheet names ends with the 02 message, after Excel is quit.
            if (sheetNamelist.Count == 0)
            {
                ExcelObj.Quit();
                ajaxModel.Success = false;
                ajaxModel.Message = "上传的Excel不包含数据02";
                return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
            }
            //使用Open方法打开Excel文件
            Workbook ExcelWB = null;
            Worksheet ExcelWS;
            try
            {
                // Every optional Open parameter is Type.Missing, so Excel defaults apply.
                // Sheets[1] is the first sheet because Excel collections count from 1.
                ExcelWB = ExcelObj.Workbooks.Open(web_filepath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                ExcelWS = ExcelWB.Sheets[1] as Worksheet;
            }
            catch
            {
                // If Open succeeded but fetching the sheet failed, the workbook is closed without
                // saving, then Excel is quit and the exception rethrown.
                if (ExcelWB != null)
                    ExcelWB.Close(false, Type.Missing, Type.Missing);
                ExcelObj.Quit();
                throw;
            }

            try
            {
                bool isHasError = false;
                MsOpSeae msOpSeae = new MsOpSeae();
                // The new key is the prefix topseae plus a fresh GUID. It serves as both BSNO and
                // MASTERNO and is stamped on the container rows below, which ties them to this
                // booking.
                string bsnoString = "topseae" + Guid.NewGuid().ToString();
                msOpSeae.BSNO = bsnoString;
                msOpSeae.MASTERNO = bsnoString;
                // Shipper lines come from A3 to A7. Value2 returns the raw cell value and is null
                // for an empty cell, hence the null guard before each ToString.
                object obj = ExcelWS.Cells.Range["A3", System.Reflection.Missing.Value].Value2;
                string val = "";
                string strobj = "";
                // When SHIPPER equals "" a non-empty value replaces it; otherwise the value is
                // appended after Environment.NewLine. Empty strings are skipped, and consignee and
                // notify party follow the same rule.
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        if (msOpSeae.SHIPPER == "")
                            msOpSeae.SHIPPER = val;
                        else
                            msOpSeae.SHIPPER += Environment.NewLine + val;
                }
                obj = ExcelWS.Cells.Range["A4", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        if (msOpSeae.SHIPPER == "")
                            msOpSeae.SHIPPER = val;
                        else
                            msOpSeae.SHIPPER += Environment.NewLine + val;
                }
                obj = ExcelWS.Cells.Range["A5", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        if (msOpSeae.SHIPPER == "")
                            msOpSeae.SHIPPER = val;
                        else
                            msOpSeae.SHIPPER += Environment.NewLine + val;
                }
                obj = ExcelWS.Cells.Range["A6", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        if (msOpSeae.SHIPPER == "")
                            msOpSeae.SHIPPER = val;
                        else
                            msOpSeae.SHIPPER += Environment.NewLine + val;
                }
                obj = ExcelWS.Cells.Range["A7", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        if (msOpSeae.SHIPPER == "")
                            msOpSeae.SHIPPER = val;
                        else
                            msOpSeae.SHIPPER += Environment.NewLine + val;
                }
                // Consignee lines are gathered the same way from A10 to A14; rows 8, 9, 15 and 16
                // are not read.
                obj = ExcelWS.Cells.Range["A10", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        if (msOpSeae.CONSIGNEE == "")
                            msOpSeae.CONSIGNEE = val;
                        else
                            msOpSeae.CONSIGNEE += Environment.NewLine + val;
                }
                obj = ExcelWS.Cells.Range["A11", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        if (msOpSeae.CONSIGNEE == "")
                            msOpSeae.CONSIGNEE = val;
                        else
                            msOpSeae.CONSIGNEE += Environment.NewLine + val;
                }
                
                obj = ExcelWS.Cells.Range["A12", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        if (msOpSeae.CONSIGNEE == "")
                            msOpSeae.CONSIGNEE = val;
                        else
                            msOpSeae.CONSIGNEE += Environment.NewLine + val;
                }
                obj = ExcelWS.Cells.Range["A13", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        if (msOpSeae.CONSIGNEE == "")
                            msOpSeae.CONSIGNEE = val;
                        else
                            msOpSeae.CONSIGNEE += Environment.NewLine + val;
                }
                obj = ExcelWS.Cells.Range["A14", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        if (msOpSeae.CONSIGNEE == "")
                            msOpSeae.CONSIGNEE = val;
                        else
                            msOpSeae.CONSIGNEE += Environment.NewLine + val;
                }
                // Notify party lines are gathered the same way from A17 to A21.
                obj = ExcelWS.Cells.Range["A17", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        if (msOpSeae.NOTIFYPARTY == "")
                            msOpSeae.NOTIFYPARTY = val;
                        else
                            msOpSeae.NOTIFYPARTY += Environment.NewLine + val;
                }
                obj = ExcelWS.Cells.Range["A18", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        if (msOpSeae.NOTIFYPARTY == "")
                            msOpSeae.NOTIFYPARTY = val;
                        else
                            msOpSeae.NOTIFYPARTY += Environment.NewLine + val;
                }
                obj = ExcelWS.Cells.Range["A19", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        if (msOpSeae.NOTIFYPARTY == "")
                            msOpSeae.NOTIFYPARTY = val;
                        else
                            msOpSeae.NOTIFYPARTY += Environment.NewLine + val;
                }
                obj = ExcelWS.Cells.Range["A20", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        if (msOpSeae.NOTIFYPARTY == "")
                            msOpSeae.NOTIFYPARTY = val;
                        else
                            msOpSeae.NOTIFYPARTY += Environment.NewLine + val;
                }
                obj = ExcelWS.Cells.Range["A21", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        if (msOpSeae.NOTIFYPARTY == "")
                            msOpSeae.NOTIFYPARTY = val;
                        else
                            msOpSeae.NOTIFYPARTY += Environment.NewLine + val;
                }
                // Row 24 holds the vessel in A, the port of loading in D and the port of discharge
                // in F. Each field is set only from a non-empty cell, so an empty cell leaves the
                // field unchanged.
                obj = ExcelWS.Cells.Range["A24", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        msOpSeae.VESSEL = val;
                }
                obj = ExcelWS.Cells.Range["D24", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        msOpSeae.PORTLOAD = val;
                }
                obj = ExcelWS.Cells.Range["F24", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        msOpSeae.PORTDISCHARGE = val;
                }
                // Row 26 holds the place of receipt in A, the place of delivery in D and the
                // master bill number in F.
                obj = ExcelWS.Cells.Range["A26", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        msOpSeae.PLACERECEIPT = val;
                }
                obj = ExcelWS.Cells.Range["D26", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        msOpSeae.PLACEDELIVERY = val;
                }
                obj = ExcelWS.Cells.Range["F26", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        msOpSeae.MBLNO = val;
                }
                // Row 29 is the cargo line: marks in A, package text in C, description in D, gross
                // weight in G and measurement in H.
                obj = ExcelWS.Cells.Range["A29", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        msOpSeae.MARKS = val;
                }
                obj = ExcelWS.Cells.Range["C29", System.Reflection.Missing.Value].Value2;
                // The full package text is kept in NOPKGS and then split. The first run of digits
                // becomes PKGS, and everything after the first num.Length characters becomes
                // KINDPKGS. For example, 100 CARTONS gives PKGS 100 and KINDPKGS " CARTONS" with
                // its leading space.
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                    {
                        msOpSeae.NOPKGS = val;
                        string num = Regex.Match(val, @"\d+").ToString();  // 获取数字
                        if (num != "")
                        {
                            // Convert.ToInt16 throws OverflowException above 32767, and the catch
                            // below turns that into the generic read error.
                            msOpSeae.PKGS = Convert.ToInt16(num);
                            string unit = val.Substring(num.Length, (val.Length - num.Length)); // 获取单位字符
                            msOpSeae.KINDPKGS = unit;
                        }
                    }
                }
                obj = ExcelWS.Cells.Range["D29", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        msOpSeae.DESCRIPTION = val;
                }
                obj = ExcelWS.Cells.Range["G29", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                    {
                        msOpSeae.GROSSWEIGHT = val;
                        // The first number, allowing thousands commas and a decimal part, is taken
                        // and its commas removed. For example, 1,234.50 KGS gives 1234.50, parsed
                        // with the invariant culture so the dot is the decimal separator.
                        string num = Regex.Match(val, @"\d[\d,]*(\.\d+)?").ToString().Replace(",", "");  // 获取数字
                        if (num != "")
                        {
                            msOpSeae.KGS = Convert.ToDecimal(num, System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }
                obj = ExcelWS.Cells.Range["H29", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                    {
                        msOpSeae.MEASUREMENT = val;
                        // Measurement uses the same number pattern: 25.5 CBM sets CBM to 25.5
                        // while MEASUREMENT keeps the full text.
                        string num = Regex.Match(val, @"\d[\d,]*(\.\d+)?").ToString().Replace(",", "");  // 获取数字
                        if (num != "")
                            msOpSeae.CBM = Convert.ToDecimal(num, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                // Up to two container lines are read, with the size from column D and the count
                // from column E of rows 44 and 45. A row is used only when both cells are non-null
                // and the size text is non-empty.
                object size = ExcelWS.Cells.Range["D44", System.Reflection.Missing.Value].Value2;
                object counts = ExcelWS.Cells.Range["E44", System.Reflection.Missing.Value].Value2;
                if (size != null && counts != null)
                {
                    val = size.ToString();
                    if (val != "")
                    {
                        MsOpSeaeDetail seaeDetail = new MsOpSeaeDetail();
                        seaeDetail.CTN_ID = Guid.NewGuid().ToString();
                        seaeDetail.BSNO = bsnoString;
                        seaeDetail.CTNALL = val;
                        strobj = counts.ToString();
                        // An empty count leaves CTNNUM unset. A count such as 2.5 makes
                        // Convert.ToInt16 throw into the catch below.
                        if (strobj != "")
                            seaeDetail.CTNNUM = Convert.ToInt16(strobj);
                        // Each container row is inserted at once through its own ModelObjectDB,
                        // before the booking itself is saved at the end.
                        seaeDetail.DbOperationType = DbOperationType.Insert;
                        ModelObjectDB modelObjectDB = new ModelObjectDB();
                        modelObjectDB.Save(seaeDetail);
                        // CNTRTOTAL records size*count. For example, 40HQ with 2 gives 40HQ*2, and
                        // a second row of 20GP with 1 extends it to 40HQ*2 20GP*1.
                        msOpSeae.CNTRTOTAL = val + "*" + strobj;
                    }
                }
                size = ExcelWS.Cells.Range["D45", System.Reflection.Missing.Value].Value2;
                counts = ExcelWS.Cells.Range["E45", System.Reflection.Missing.Value].Value2;
                if (size != null && counts != null)
                {
                    val = size.ToString();
                    if (val != "")
                    {
                        MsOpSeaeDetail seaeDetail = new MsOpSeaeDetail();
                        seaeDetail.CTN_ID = Guid.NewGuid().ToString();
                        seaeDetail.BSNO = bsnoString;
                        seaeDetail.CTNALL = val;
                        strobj = counts.ToString();
                        if (strobj != "")
                            seaeDetail.CTNNUM = Convert.ToInt16(strobj);
                        seaeDetail.DbOperationType = DbOperationType.Insert;
                        ModelObjectDB modelObjectDB = new ModelObjectDB();
                        modelObjectDB.Save(seaeDetail);
                        msOpSeae.CNTRTOTAL += " " + val + "*" + strobj;
                    }
                }

                // The freight term for BLFRT is read from D47.
                obj = ExcelWS.Cells.Range["D47", System.Reflection.Missing.Value].Value2;
                if (obj != null)
                {
                    val = obj.ToString();
                    if (val != "")
                        msOpSeae.BLFRT = val;
                }
                string msg = "";
                // INPUTBY, and CORPID when it is empty, come from the session values SHOWNAME and
                // COMPANYID. Convert.ToString turns a missing session entry into an empty string.
                msOpSeae.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                // A new booking starts with the current time as BSDATE, both status flags false,
                // the fixed BLTYPE value and FENPIAO set to "0".
                msOpSeae.BSDATE = System.DateTime.Now;
                msOpSeae.BSSTATUS = false;
                msOpSeae.FEESTATUS = false;
                msOpSeae.DbOperationType = DbOperationType.Insert;
                msOpSeae.BLTYPE = "整箱";
                msOpSeae.FENPIAO = "0";
                if (msOpSeae.CORPID == "" || msOpSeae.CORPID == null)
                {
                    msOpSeae.CORPID = Convert.ToString(Session["COMPANYID"]);
                }
                if (msOpSeae.MASTERNO == null || msOpSeae.MASTERNO == "")
                {
                    msOpSeae.MASTERNO = msOpSeae.BSNO;
                }
                // These date fields are strings here, and any that equal "" are set to null before
                // the save.
                if (msOpSeae.ETA == "") msOpSeae.ETA = null;
                if (msOpSeae.ETD == "") msOpSeae.ETD = null;
                if (msOpSeae.STLDATE == "") msOpSeae.STLDATE = null;
                // ISSUEDATE is also cleared when it falls before 2010-01-01. A null value skips
                // the empty test, but Convert.ToDateTime(null) gives DateTime.MinValue, so it is
                // cleared too. Unparsable text throws into the catch.
                if (msOpSeae.ISSUEDATE == "" || (Convert.ToDateTime(msOpSeae.ISSUEDATE) < Convert.ToDateTime("2010-01-01"))) msOpSeae.ISSUEDATE = null;
                if (msOpSeae.CLOSINGDATE == "") msOpSeae.CLOSINGDATE = null;
                if (msOpSeae.CLOSEDOCDATE == "") msOpSeae.CLOSEDOCDATE = null;
                if (msOpSeae.INSPECTIONDATE == "") msOpSeae.INSPECTIONDATE = null;
                if (msOpSeae.CUSTOMDATE == "") msOpSeae.CUSTOMDATE = null;
                if (msOpSeae.CLEARCUSTOMDATE == "") msOpSeae.CLEARCUSTOMDATE = null;
                ModelObjectDB modelObjectDB1 = new ModelObjectDB();
                // The booking is saved last, after its container rows, and the DBResult is checked
                // only once Excel has been shut down.
                DBResult dbresult = modelObjectDB1.Save(msOpSeae);
                // Close(true) saves the workbook, Quit ends the Excel process, and both references
                // are set to null.
                ExcelWB.Close(true, Type.Missing, Type.Missing);
                ExcelWB = null;
                //使用Quit方法关闭Excel
                ExcelObj.Quit();
                ExcelObj = null;

                // A failed save returns a plain failure message; the container rows already
                // inserted above are not removed here.
                if (!dbresult.Success)
                {
                    ajaxModel.Success = false;
                    ajaxModel.Message = "上传失败！";
                    return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
                }
                // On success the whole MsOpSeae, including its generated BSNO, is returned as
                // data.
                var response = JsonConvert.Serialize(new { success = true, message = "上传成功", data = msOpSeae });
                return new ContentResult { Content = response };
            }
            catch (Exception ex)
            {
                // Any error while reading cells or saving lands here. The workbook is closed with
                // saving, Excel is quit, and the exception text is dropped in favour of one
                // generic message.
                ExcelWB.Close(true, Type.Missing, Type.Missing);
                ExcelWB = null;
                //使用Quit方法关闭Excel
                ExcelObj.Quit();
                ExcelObj = null;
                ajaxModel.Success = false;
                ajaxModel.Message = "读取Excel文件出错，请确认文件正确性";
                return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
            }
        }

        /// <summary>
        /// Only the last extension is compared, ignoring case: Report.XLSX passes, while data.csv
        /// and a.xls.txt fail. A null name becomes an empty string and fails.
        /// </summary>
        private static bool HasExcelUploadExtension(string fileName)
        {
            string ext = Path.GetExtension(fileName ?? string.Empty);
            return string.Equals(ext, ".xls", StringComparison.OrdinalIgnoreCase)
                || string.Equals(ext, ".xlsx", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 导入装箱明细
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ContentResult ImportCtn()
        {
            // ImportCtn repeats the upload checks of ImportBill but never starts Excel. It reads
            // the first sheet through OLE DB and leaves the row handling to
            // MsOpSeaeDAL.ImportCtnData for the posted bsno.
            JsonResponse ajaxModel = new JsonResponse
            {
                Success = false,
                Message = ""
            };
            if (Request.Files.Count != 1)
            {
                ajaxModel.Success = false;
                ajaxModel.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
            }

            HttpPostedFileBase file = Request.Files["LoadExcel"];   // excel文件
            if (file == null)
            {
                ajaxModel.Success = false;
                ajaxModel.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
            }
            // The file is saved in the same BulkDetail folder as ImportBill, with the same
            // user-code and timestamp prefix.
            string rootPath = Server.MapPath("../../UploadFiles/BulkDetail");

            if (System.IO.Directory.Exists(rootPath) == false)
            {
                System.IO.Directory.CreateDirectory(rootPath);
            }
            int fileLen = file.ContentLength;
            string fileName = Path.GetFileName(file.FileName);  // 获取文件名
            if (!HasExcelUploadExtension(fileName))
            {
                ajaxModel.Success = false;
                ajaxModel.Message = "请上传Excel文件(.xls或.xlsx)";
                return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
            }
            // bsno is passed unchanged to ImportCtnData below and is not checked for null or empty
            // here.
            string bsno = Request.Form["bsno"];                 // 提单编号
            string userCode = CookieConfig.GetCookie_UserCode(Request);
            string FilePath = rootPath + "\\" + userCode + DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;
            if (System.IO.File.Exists(FilePath))
            {
                System.IO.File.Delete(FilePath);
            }
            file.SaveAs(FilePath);
            // 判断是否保存成功
            if (System.IO.File.Exists(FilePath) == false)
            {
                ajaxModel.Success = false;
                ajaxModel.Message = "上传的Excel不包含数据01";
                return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
            }

            // 获取sheet名
            List<String> sheetNamelist = ExcelSheetName(FilePath);
            // ExcelSheetName is called outside the try, so an exception there leaves the action
            // instead of becoming a JSON reply.
            if (sheetNamelist.Count == 0)
            {
                ajaxModel.Success = false;
                ajaxModel.Message = "上传的Excel不包含数据02";
                return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
            }

            try
            {
                // Only the first name in the list is read, and any other sheets are ignored.
                string sheet_first = sheetNamelist[0];

                #region
                // .xls files use the Jet 4.0 provider with Excel 8.0. A lower-cased path
                // containing .xlsx after its first character switches to the ACE 12.0 provider
                // with HDR=Yes, which treats the first row as column names.
                string ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + FilePath + ";Extended Properties=Excel 8.0;";
                if (FilePath.ToLower().IndexOf(".xlsx") > 0) // 判断文件类型为xlsx
                {
                    ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + FilePath + ";Extended Properties=\"Excel 12.0 Xml;HDR=Yes\"";
                }
                // The table name is the sheet name followed by A1:N, so the query takes columns A
                // to N from the first row down, with no fixed last row.
                OleDbDataAdapter da = new OleDbDataAdapter("select * from [" + sheet_first + "A1:N]", ConnectionString);  // A1:N 指定要导入数据的区域
                DataSet objDataSet = new DataSet();
                da.Fill(objDataSet);
                // A fill that produced no table ends with the 03 message.
                if (objDataSet.Tables.Count == 0)
                {
                    ajaxModel.Success = false;
                    ajaxModel.Message = "上传的Excel不包含数据03";
                    return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
                }
                System.Data.DataTable dt = objDataSet.Tables[0];
                // A table with zero or one row is refused with the 04 message, so the sheet must
                // return at least two rows.
                if (dt.Rows.Count == 0 || dt.Rows.Count == 1)
                {
                    ajaxModel.Success = false;
                    ajaxModel.Message = "上传的Excel不包含数据04";
                    return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
                }
                #endregion
                string msg = string.Empty;
                bool optionResult = false;
                List<MsOpSeaeDetail> ctnResult=null;
                // ImportCtnData receives the posted bsno, the request and the table, and reports
                // back through msg and the list of created MsOpSeaeDetail rows. When it returns
                // false, msg is shown to the user unchanged.
                optionResult = MsOpSeaeDAL.ImportCtnData(bsno, Request, dt, out msg,out ctnResult);
                if (optionResult == false)
                {
                    ajaxModel.Success = false;
                    ajaxModel.Message = msg;
                    return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
                }
                // ctnResult.Count is read without a null check, so ImportCtnData must fill the
                // list whenever it returns true. The count goes into the message and a copy of the
                // list is returned as data.
                var response = JsonConvert.Serialize(new { success = true, message = "上传成功，共生成"+Convert.ToString(ctnResult.Count)+"个托单", data = ctnResult.ToList() });
                return new ContentResult { Content = response };
            }
            catch (Exception ex)
            {
                // Errors from the OLE DB read or the import become one generic message. In every
                // outcome the saved upload stays in the folder.
                ajaxModel.Success = false;
                ajaxModel.Message = "读取Excel文件出错，请确认文件正确性";
                return new ContentResult { Content = JsonConvert.Serialize(ajaxModel) };
            }
        }
    }
}
