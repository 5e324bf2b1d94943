/*
 * Serves the list and edit screens for GARTADOR_singlemb records and imports such records from
 * Excel. Grid and form reads go through XXHDAL and are paged in memory. Save deserializes a header
 * plus three pairs of upsert and delete line lists (receipts, KC lines, fee lines), stamps audit
 * fields from the session, hands everything to ModelObjectRepository in one call and reloads the
 * header by contract number. File saves the upload under UploadFiles/Bs, reads the first sheet's
 * columns A to L through the Jet OLE DB provider, and passes that table to XXHDAL.ImportExcelData,
 * which reports added and updated counts.
 */
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Areas.Import.DAL.GARTADOR;
using CalbeRo.Areas.Import.Models.GARTADOR;
using CalbeRo.Areas.TruckMng.Models.Comm;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.Areas.Import.Controllers
{
    [JsonRequestBehavior]
    public class GARTADOR_singleController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// Returns one page for the grid; start is a zero-based row offset and limit is the page
        /// size.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The DAL returns every matching row and paging happens here in memory, so TotalCount
            // is the full match count; for example start 20, limit 10 and 57 matches give rows 21
            // to 30 with TotalCount 57.
            var datas = XXHDAL.GetDataList_single(condition, sort);
            var dataList = datas.Skip(start).Take(limit);
            var msObject = new { Success = true, Message = "查询成功", TotalCount = datas.Count, Data = dataList.ToList() };
            var json = JsonConvert.Serialize(msObject);
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// Feeds the edit form: handle "edit" loads a record matching condition, and any other
        /// handle yields an empty model for a new entry.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            GARTADOR_singlemb data = null;

            if (handle == "edit")
            {
                string sort = "";
                // An empty sort string leaves ordering to the DAL; when several rows match, only
                // the first is used.
                var dataList = XXHDAL.GetDataList_single(condition, sort);
                if (dataList.Count > 0)
                    data = dataList[0];
               
            }

            // Falling back to a new instance means Data is never null, whether nothing matched or
            // the form is in add mode.
            if (data == null)
            {
                data = new GARTADOR_singlemb();           
            }

            var msObject = new { Success = true, Message = "查询成功", Data = data };
            var json = JsonConvert.Serialize(msObject);
            return new ContentResult { Content = json };

        }


        /// <summary>
        /// data holds the header; each *body argument is a JSON array of lines to insert or update
        /// and each *delbody argument an array of lines to remove, while opstatus picks the header
        /// operation.
        /// </summary>
        public ContentResult Save(string opstatus, string data, string Receiptbody, string Receiptdelbody, string KCBody, string KCDelBody, string chfeebody, string chfeedelbody)
        {

            GARTADOR_singlemb msHead = JsonConvert.Deserialize<GARTADOR_singlemb>(data);
            List<Receiptmb> msBody = JsonConvert.Deserialize<List<Receiptmb>>(Receiptbody);
            List<Receiptmb> msBodyDel = JsonConvert.Deserialize<List<Receiptmb>>(Receiptdelbody);

            List<KCmb> msKc = JsonConvert.Deserialize<List<KCmb>>(KCBody);
            List<KCmb> msKcDel = JsonConvert.Deserialize<List<KCmb>>(KCDelBody);

            List<MsChFee> listCH = JsonConvert.Deserialize<List<MsChFee>>(chfeebody);
            List<MsChFee> listCHDel = JsonConvert.Deserialize<List<MsChFee>>(chfeedelbody);

            // Fee lines are stamped with the session's USERID, whereas the header below uses
            // SHOWNAME; the session must hold both keys or ToString throws.
            if (listCH != null)
            {
                foreach (var item in listCH)
                {
                    item.MODIFIEDTIME = DateTime.Now.ToString();
                    item.MODIFIEDUSER = Session["USERID"].ToString();
                }
            }

            // Only new records draw a contract number from PubSysDAL.GetBillNo; edits and deletes
            // keep the number sent by the client, and the reload after saving depends on it.
            if (opstatus == "add")
            {
                msHead.DbOperationType = DbOperationType.Add;
                msHead.ModelUIStatus = "I";
                msHead.ContractNo = CommMng.DAL.PubSysDAL.GetBillNo("0201");
                
            }
            else if (opstatus == "edit")
            {
                msHead.DbOperationType = DbOperationType.Edit;
                msHead.ModelUIStatus = "E";
                
            }
            else
            {
                // Any opstatus other than add or edit, including null, deletes the record, and
                // ModelUIStatus is then left as deserialized.
                msHead.DbOperationType = DbOperationType.Delete;
                
            }

            ModelObjectRepository rep = new ModelObjectRepository();


            msHead.MODIFIEDUSER = Session["SHOWNAME"].ToString();
            msHead.MODIFIEDTIME = DateTime.Now.ToString();
            // The header and all six line lists go to the repository in one call, in the fixed
            // order receipts save/delete, KC save/delete, fees save/delete.
            DBResult result = rep.Save(msHead, ModelObjectConvert<Receiptmb>.ToModelObjectList(msBody),
                ModelObjectConvert<Receiptmb>.ToModelObjectList(msBodyDel),
                ModelObjectConvert<KCmb>.ToModelObjectList(msKc),
                ModelObjectConvert<KCmb>.ToModelObjectList(msKcDel),
                ModelObjectConvert<MsChFee>.ToModelObjectList(listCH),
                ModelObjectConvert<MsChFee>.ToModelObjectList(listCHDel));

            // Single quotes in the contract number are doubled so the value stays inside the SQL
            // literal, and a null number becomes an empty string; the reload runs whether or not
            // the save succeeded.
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = XXHDAL.GetData("M.ContractNo='" + (msHead.ContractNo ?? "").Replace("'", "''") + "'")
            };


            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// Expects exactly one uploaded file under the form key "file"; every failure returns a
        /// JsonResponse with Success false and a message.
        /// </summary>
        [HttpPost]
        public ContentResult File()
        {
            JsonResponse response = new JsonResponse();
            response.Success = false;
            response.Message = "";

            if (Request.Files.Count != 1)
            {
                response.Success = false;
                response.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }

            HttpPostedFileBase file = Request.Files["file"];
            if (file == null)
            {
                response.Success = false;
                response.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }

            // The path is resolved relative to the current request URL, and the folder is created
            // on the first upload.
            string path = Server.MapPath("../../UploadFiles/" + "Bs");

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string fileName = Path.GetFileName(file.FileName);
            string fileExt = Path.GetExtension(fileName).ToLowerInvariant();
            if (fileExt != ".xls" && fileExt != ".xlsx")
            {
                response.Success = false;
                response.Message = "请上传Excel文件";
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }

            // Path.GetFileName keeps only the last segment of the cookie's user code, so it can
            // add only a file-name prefix, not a directory.
            string userTag = Path.GetFileName(CookieConfig.GetCookie_UserCode(Request) ?? "");

            // The stored name is the user code, a 17-digit yyyyMMddHHmmssfff stamp, then the
            // original name; the delete below matters only if the same user uploads the same name
            // within the same millisecond.
            string filePath = path + "\\" + userTag + DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;
            if (System.IO.File.Exists(filePath))
            {
                System.IO.File.Delete(filePath);
            }
            file.SaveAs(filePath);
            // Checks that SaveAs actually produced the file before trying to open it.
            if (!System.IO.File.Exists(filePath))
            {
                response.Success = false;
                response.Message = "上传的Excel不包含数据01";
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }

            // ExcelSheetName returns an empty list when the workbook cannot be opened, so an
            // unreadable file also ends here.
            List<string> ls = ExcelSheetName(filePath);
            if (ls.Count == 0)
            {
                response.Success = false;
                response.Message = filePath + " 上传的Excel不包含数据02";
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }

            try
            {
                // Only the first sheet name in schema-table order is imported.
                string sql_F = ls[0];
                string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filePath + ";Extended Properties=Excel 8.0;";
                // Sheet names from the schema end in "$", so appending A1:L forms a range such as
                // [Sheet1$A1:L]; under the provider's default header setting the first row becomes
                // the column names.
                OleDbDataAdapter odda = new OleDbDataAdapter("select * from [" + sql_F + "A1:L" + "]", strCon); //获取excel表A至L列的数据
                DataSet ds = new DataSet();
                odda.Fill(ds);

                // The empty-data messages are numbered 01 to 04 so a reply shows which check
                // stopped the upload.
                if (ds.Tables.Count == 0)
                {
                    response.Success = false;
                    response.Message = "上传的Excel不包含数据03";
                    return new ContentResult { Content = JsonConvert.Serialize(response) };
                }

                DataTable exlTable = ds.Tables[0];

                if (exlTable.Rows.Count == 0)
                {
                    response.Success = false;
                    response.Message = "上传的Excel不包含数据04";
                    return new ContentResult { Content = JsonConvert.Serialize(response) };
                }

                string msg = string.Empty;
                int NumberAdd = 0;
                int NumberUpdate = 0;
                string msg2 = "";
                // ImportExcelData also receives the request and reports through out parameters: a
                // failure message, the added and updated counts, and an optional extra note
                // appended to the success message.
                bool result = XXHDAL.ImportExcelData(this.Request, exlTable, out msg, out NumberAdd, out NumberUpdate, out msg2);

                if (!result)
                {
                    response.Success = false;
                    response.Message = msg;
                    return new ContentResult { Content = JsonConvert.Serialize(response) };
                }

                // With 3 added and 2 updated, the message reports 5 processed, 3 new and 2
                // updated.
                var msg0 = "上传成功，共处理" + Convert.ToString(NumberAdd + NumberUpdate) + "个托单,其中新增" + Convert.ToString(NumberAdd) + "个,更新" + Convert.ToString(NumberUpdate) + "个。";


                if (!string.IsNullOrEmpty(msg2))
                {
                    msg0 += msg2;
                }
                // The success reply uses lower-case success and msg keys rather than
                // JsonResponse's Success and Message, so the client must read both shapes.
                var Jmsg = JsonConvert.Serialize(new { success = true, msg = msg0 });
                return new ContentResult { Content = Jmsg };

            }
            catch (Exception)
            {
                // Any exception while reading the sheet or importing is reduced to one generic
                // message and its details are discarded; the saved file stays on disk.
                response.Success = false;
                response.Message = "读取Excel文件出错，请确认文件正确性";
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }


        }

        /// <summary>
        /// Lists the worksheet names of the workbook at filepath, or an empty list on any error.
        /// </summary>
        public List<string> ExcelSheetName(string filepath)
        {
            List<string> ls = new List<string>();
            try
            {
                string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties=Excel 8.0;";
                OleDbConnection conn = new OleDbConnection(strCon);
                conn.Open();
                // The restriction array filters catalog, schema, table name and table type; only
                // the type is set, to TABLE, and column 2 of each returned row is TABLE_NAME.
                DataTable dtbl = conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                // Closing before the loop is fine because the schema DataTable is already filled
                // in memory.
                conn.Close();
                foreach (DataRow dr in dtbl.Rows)
                {
                    ls.Add(dr[2].ToString());
                }
            }
            catch (Exception)
            {
                return new List<string>();
            }
            return ls;
        }



    }
}
