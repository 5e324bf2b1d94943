/*
 * Takes one uploaded Excel file and saves it under a per-user, timestamped name in the upload
 * folder. It lists the workbook's sheets through the OLE DB schema and reads columns A to N of the
 * first sheet into a DataTable. That table, the bsno form value and the request go to
 * MsOpSeaeDAL.ImportMNData, which builds the detail records. ExcelSheetName must run before the
 * data query, because the query's table name comes from it. Each failed check returns early with a
 * JSON object whose Success is false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.DAL.MsOpSeaeDAL;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using System.Data;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Xml;
using System.Data.SqlClient;
using System.Security.Cryptography;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.MvcShipping.Models;


using System.Web.UI;
using Newtonsoft.Json.Linq;

namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsOpSeaeController : Controller
    {
        #region 导入MN单

        /// <summary>
        /// The file count alone is not enough: a single file posted under any key other than
        /// "LoadExcel" passes the count check but makes the lookup below return null.
        /// </summary>
        [HttpPost]
        public ContentResult ImportMN()
        {
            JsonResponse json = new JsonResponse { Success = false, Message = "" };
            if (Request.Files.Count != 1)
            {
                json.Success = false;
                json.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
            HttpPostedFileBase loadExcel = Request.Files["LoadExcel"];
            if (loadExcel == null)
            {
                json.Success = false;
                json.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
            //1判断上传路径是否存在
            var filePath = Server.MapPath("../../UploadFiles/BulkDetail");
            // The folder is created on first use so that SaveAs below has a directory to write
            // into.
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }

            //2判断上传文件是否符合要求
            int Filelength = loadExcel.ContentLength;
            var filename = Path.GetFileName(loadExcel.FileName);
            // The extension is lowercased first, so a file such as "Data.XLSX" is accepted.
            var extension = Path.GetExtension(filename).ToLower();
            if (extension != ".xls" && extension != ".xlsx")
            {
                json.Success = false;
                json.Message = "请上传Excel文件(.xls或.xlsx)";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
            //增加一个托单号的操作
            string bsno = Request.Form["bsno"];
            //3先删除已存在的文件
            var userGID = CookieConfig.GetCookie_UserCode(Request);
            //区分格式一样
            //增加不同会员下载数据互相影响
            string fileFullName = filePath + "\\" + userGID + DateTime.Now.ToString("yyyyMMddHHmmssfff") + filename;
            // The stored name is the user code, a 17-digit yyyyMMddHHmmssfff timestamp and the
            // original name. Two users uploading "mn.xlsx" at the same moment therefore write
            // different files. The check rejects any name whose resolved full path falls outside
            // filePath.
            if (!IsInsideFolder(filePath, fileFullName))
            {
                json.Success = false;
                json.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
            if (System.IO.File.Exists(fileFullName))
            {
                System.IO.File.Delete(fileFullName);
            }
            //3.3保存文件
            loadExcel.SaveAs(fileFullName);
            //3.2判断文件是否保存成功
            if (!System.IO.File.Exists(fileFullName))
            {
                json.Success = false;
                json.Message = "上传的Excel不包含数据01";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
            //4.判断Sheet
            //4.1取得上传的Excel中的Sheet名
            List<string> slist = ExcelSheetName(fileFullName);
            // An empty list also covers unreadable files, because ExcelSheetName turns any
            // exception into an empty list.
            if (slist.Count == 0)
            {
                json.Success = false;
                json.Message = "上传的Excel不包含数据02";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }


            //5取得Excel数据
            try
            {
                // Only the first sheet in the order the provider's schema returns is read; any
                // other sheets are ignored.
                string sheetName = slist[0];
                string connectionStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileFullName +
                                       ";Extended Properties=Excel 8.0;";
                // Names containing ".xlsx" switch to the ACE 12.0 provider with HDR=Yes; ".xls"
                // files keep the Jet 4.0 Excel 8.0 string.
                if (fileFullName.ToLower().IndexOf(".xlsx") > 0)
                {
                    connectionStr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + fileFullName +
                                    ";Extended Properties=\"Excel 12.0 Xml;HDR=Yes\"";
                }
                // Worksheet names from the OLE DB schema end in "$", so the query reads a range
                // such as [Sheet1$A1:N], meaning columns A through N from row 1 down.
                OleDbDataAdapter adapter = new OleDbDataAdapter("select * from [" + sheetName + "A1:N]", connectionStr);
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                if (ds.Tables.Count == 0)
                {
                    json.Success = false;
                    json.Message = "上传的Excel不包含数据03";
                    return new ContentResult { Content = JsonConvert.Serialize(json) };
                }
                DataTable dt = ds.Tables[0];
                // The table must have at least two rows; a table with zero or one row is rejected.
                if (dt.Rows.Count == 0 || dt.Rows.Count == 1)
                {
                    json.Success = false;
                    json.Message = "上传的Excel不包含数据04";
                    return new ContentResult { Content = JsonConvert.Serialize(json) };
                }

                //6导入MN单据
                string imprortErrorMessage = string.Empty;
                bool importFlag = false;
                List<MsOpSeaeDetail> list;

                // bsno is null when the form has no such field. On failure the DAL's message is
                // returned unchanged, and on success list holds the generated records.
                importFlag = MsOpSeaeDAL.ImportMNData(bsno, Request, dt, out imprortErrorMessage, out list);

                if (!importFlag)
                {
                    json.Success = false;
                    json.Message = imprortErrorMessage;
                    return new ContentResult { Content = JsonConvert.Serialize(json) };
                }

                // The success reply uses the lowercase keys success, msg and obj, not the
                // JsonResponse shape, and puts the record count into msg.
                var result = JsonConvert.Serialize(new { success = true, msg = "上传成功，共生成"+ Convert.ToString(list.Count) + "个托单", obj = list.ToList() });
                return new ContentResult { Content = result };
            }
            catch (Exception)
            {
                // Any exception from the OLE DB read or from the import ends here with one generic
                // read-error message.
                json.Success = false;
                json.Message = "读取Excel文件出错，请确认文件正确性";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
        }
        /// <summary>
        /// The base path is normalized to exactly one trailing separator, so a sibling folder such
        /// as "BulkDetailX" does not pass as inside "BulkDetail". The comparison ignores case, and
        /// any exception from GetFullPath counts as outside.
        /// </summary>
        private static bool IsInsideFolder(string folder, string fileName)
        {
            try
            {
                string basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return Path.GetFullPath(fileName).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Chooses the provider the same way ImportMN does and reads the Tables schema, restricted
        /// to type "TABLE". It returns the names in schema order, or an empty list on any failure.
        /// </summary>
        public List<string> ExcelSheetName(string filepath)
        {
            List<string> sheetNameList = new List<string>();

            try
            {

                string connectionStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties=Excel 8.0;";
                if (filepath.ToLower().IndexOf(".xlsx") > 0)
                {
                    connectionStr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + filepath + ";Extended Properties=\"Excel 12.0 Xml;HDR=Yes\"";
                }
                OleDbConnection myoledbcon = new OleDbConnection(connectionStr);
                myoledbcon.Open();   // 建立连接 
                DataTable sheetNames = myoledbcon.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                myoledbcon.Close();  // 关闭连接 


                foreach (DataRow dr in sheetNames.Rows)
                {
                    // Column 2 of the Tables schema row is TABLE_NAME.
                    sheetNameList.Add(dr[2].ToString());
                }
                return sheetNameList;
            }
            catch (System.Exception)
            {
                return new List<string>();
            }
        }

        #endregion



    }
}
