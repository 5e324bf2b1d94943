/*
 * Handles the HH_ZY relation records: listing, editing and saving rows, importing rows from an
 * uploaded Excel sheet, and moving selected rows through status steps. Lists load fully through
 * ValreRel_HH_ZYDAL and are paged in memory. File saves the upload under a per-user, time-stamped
 * name and reads its first sheet with the Jet OLE DB provider into a DataTable. It then hands that
 * table, with the three price arguments, to ImportExcelData, which returns counts and the affected
 * rows. SetPrice, SetSettlement and the status actions pass trimmed ids and values to the DAL and
 * relay its DBResult as JSON.
 */
using CalbeRo.Areas.TruckMng.DAL.ValreRel_HH_ZY;
using CalbeRo.Areas.TruckMng.Models.ValreRel_HH_ZY;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using HcUtility.Core;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.Formula.Eval;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;


namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class ValreRel_HH_ZYController : Controller
    {
        //
        // GET: /TruckMng/ValreRel_HH_ZY/

        public ActionResult Index()
        {
            return View();
        }



        public ActionResult Edit()
        {
            return View();
        }

        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<ValreRel_HH_ZYmb> List = ValreRel_HH_ZYDAL.GetDataList(condition, sort);
            // All rows are loaded first and then sliced with Skip and Take; totalCount is the size
            // of the full list.
            IEnumerable<ValreRel_HH_ZYmb> d = List.Skip(start).Take(limit);

            string r = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = List.Count, data = d.ToList() });
            return new ContentResult() { Content = r };
        }

        /// <summary>
        /// This differs from GetDataList only in which DAL query it calls; paging and the response
        /// shape are the same.
        /// </summary>
        public ContentResult GetDataList_2(int start, int limit, string sort, string condition)
        {
            List<ValreRel_HH_ZYmb> List = ValreRel_HH_ZYDAL.GetDataList_2(condition, sort);
            IEnumerable<ValreRel_HH_ZYmb> d = List.Skip(start).Take(limit);

            string r = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = List.Count, data = d.ToList() });
            return new ContentResult() { Content = r };
        }



        public ContentResult GetData(string handle, string condition)
        {
            ValreRel_HH_ZYmb model = null;

            if (handle == "edit")
            {
                // In edit mode the first match is loaded. Otherwise, or when nothing matches, a
                // blank model is returned below.
                List<ValreRel_HH_ZYmb> List = ValreRel_HH_ZYDAL.GetDataList(condition);
                if (List.Count > 0)
                    model = List[0];
            }
            if (model == null)
            {
                model = new ValreRel_HH_ZYmb();
            }

            string r = JsonConvert.Serialize(new { success = true, message = "查询成功", data = model });
            return new ContentResult() { Content = r };
        }

        /// <summary>
        /// 保存 修改
        /// </summary>
        /// <param name="body"></param>
        /// <param name="delbody"></param>
        /// <returns></returns>
        public ContentResult Save(string body, string delbody)
        {
            // Both arguments are JSON arrays. They are converted so that SaveComm can handle saves
            // and deletions together and return one result.
            List<ValreRel_HH_ZYmb> itemList = JsonConvert.Deserialize<List<ValreRel_HH_ZYmb>>(body);
            List<ValreRel_HH_ZYmb> DelList = JsonConvert.Deserialize<List<ValreRel_HH_ZYmb>>(delbody);

            ModelObjectRepository repository = new ModelObjectRepository();

            DBResult result = repository.SaveComm(ModelObjectConvert<ValreRel_HH_ZYmb>.ToModelObjectList(itemList), ModelObjectConvert<ValreRel_HH_ZYmb>.ToModelObjectList(DelList));

            ///JSON返回
            JsonResponse json = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(json) };
        }





        [HttpPost]
        public ContentResult File(string _Price_1, string _Price_2, string _Price_3)
        {
            JsonResponse json = new JsonResponse() { Success = false, Message = "" };

            // Exactly one uploaded file is required; zero or several files are rejected before
            // anything is written.
            if (Request.Files.Count != 1)
            {
                json.Success = false;
                json.Message = "请选择上传的文件";
                return new ContentResult() { Content = JsonConvert.Serialize(json) };
            }
            try
            {
                HttpPostedFileBase file = Request.Files["file"];
                // The part must be named "file"; a single file sent under another name arrives
                // here as null.
                if (file == null)
                {
                    json.Success = false;
                    json.Message = "上传文件发生未知错误，请重新上传";
                    return new ContentResult() { Content = JsonConvert.Serialize(json) };
                }
                #region 保存上传的文件
                // MapPath resolves this relative path against the location of the current request.
                // The folder is created on first use.
                string path = Server.MapPath("../../UploadFiles/Bs");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                int fileSize = file.ContentLength;
                string fileName = Path.GetFileName(file.FileName);
                string fileExt = Path.GetExtension(fileName).ToLowerInvariant();
                // ToLowerInvariant makes the check case-insensitive, so "Data.XLS" passes.
                if (fileExt != ".xls" && fileExt != ".xlsx")
                {
                    json.Message = "请上传Excel文件";
                    return new ContentResult() { Content = JsonConvert.Serialize(json) };
                }

                string UserCode = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserCode(Request);

                // The user code and a 17-digit millisecond timestamp go in front of the original
                // name, so uploads of the same file by different users or at different moments get
                // separate paths.
                string savePath = path + "\\" + UserCode + DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;
                // If that exact path already exists, the old file is removed so that SaveAs writes
                // a fresh copy.
                if (System.IO.File.Exists(savePath))
                {
                    System.IO.File.Delete(savePath);
                }
                file.SaveAs(savePath);
                if (!System.IO.File.Exists(savePath))
                {
                    json.Success = false;
                    json.Message = "上传的Excel不包含数据01";
                    return new ContentResult() { Content = JsonConvert.Serialize(json) };
                }
                #endregion

                #region 读取Excel数据保存至数据库

                // An empty list means Jet could not open the workbook or found no sheets, because
                // ExcelSheetName swallows its errors. That is why the message mentions xlsx files.
                List<string> SheetNamelist = ExcelSheetName(savePath);
                if (SheetNamelist.Count == 0)
                {
                    json.Success = false;
                    json.Message = savePath + " 上传的Excel不包含数据02。/r/n导入用excel表格需要是97-2003格式的xls(xlsx文件可能会导入失败)";
                    return new ContentResult() { Content = JsonConvert.Serialize(json) };
                }


                // Only the first sheet name from the schema query is imported; any other sheets
                // are ignored.
                string _sheetN = SheetNamelist[0];


                // Jet 4.0 with Excel 8.0 properties reads the 97-2003 xls format; ExcelSheetName
                // builds the same string.
                string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + savePath + ";Extended Properties=Excel 8.0;";
                // Schema sheet names normally end in "$", so "Sheet1$" becomes the range
                // "Sheet1$A3:X": columns A to X from row 3 downward, which skips the first two
                // rows of the sheet.
                OleDbDataAdapter myCommand = new OleDbDataAdapter("select * from [" + _sheetN + "A3:X]", strConn);


                DataSet myDataSet = new DataSet();
                myCommand.Fill(myDataSet);

                if (myDataSet.Tables.Count == 0)
                {
                    json.Success = false;
                    json.Message = "上传的Excel不包含数据03";
                    return new ContentResult() { Content = JsonConvert.Serialize(json) };
                }
                DataTable df = myDataSet.Tables[0];
                // A table with zero rows or one row is rejected, so an import needs at least two
                // rows in the range.
                if (df.Rows.Count == 0 || df.Rows.Count == 1)
                {
                    json.Success = false;
                    json.Message = "上传的Excel不包含数据04";
                    return new ContentResult() { Content = JsonConvert.Serialize(json) };
                }

                string id = string.Empty;

                int AddCount = 0;
                int UpdCount = 0;
                string Title = "";
                List<ValreRel_HH_ZYmb> d;

                #region 生成fp记录
                // On failure, ImportExcelData reports its reason through id, which becomes the
                // message. On success it gives the added and updated counts, extra text in Title,
                // and the processed rows in d.
                bool skk = ValreRel_HH_ZYDAL.ImportExcelData(Request, df, _Price_1, _Price_2, _Price_3, out id, out AddCount, out UpdCount, out Title, out d);
                if (!skk)
                {
                    json.Success = false;
                    json.Message = id;
                    return new ContentResult() { Content = JsonConvert.Serialize(json) };
                }
                #endregion

                #endregion


                bool acc = true;

                // If d holds 5 rows with AddCount 3 and UpdCount 2, the message reports 5
                // processed, 3 added and 2 updated, followed by Title. The rows themselves are
                // returned in data.
                string result = JsonConvert.Serialize(new { success = acc, message = "上传成功，共处理" + d.Count + "个托单,其中新增" + AddCount + "个,更新" + UpdCount + "个。" + Title, data = d.ToList() });
                return new ContentResult() { Content = result };
            }
            catch (Exception ex)
            {
                // Any exception from saving, reading or importing ends up here and is returned as
                // a failed response that carries the exception message.
                json.Success = false;
                json.Message = ex.Message;
                return new ContentResult() { Content = JsonConvert.Serialize(json) };
            }

        }


        /// <summary>
        /// 获取Excel的sheet名称
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public List<string> ExcelSheetName(string filepath)
        {
            List<string> NameList = new List<string>();
            try
            {
                // The connection string must match the one File uses, so that the sheet names
                // found here can be queried there.
                string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties=Excel 8.0;";
                OleDbConnection Conn = new OleDbConnection(strConn);
                Conn.Open();
                // In the OLE DB tables schema rowset, column 2 is TABLE_NAME, so each returned row
                // yields one sheet name below.
                DataTable dt1 = Conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                Conn.Close();

                foreach (DataRow dr in dt1.Rows)
                {
                    NameList.Add(dr[2].ToString());
                }
            }
            catch (Exception)
            {
                // Any failure to open or query the workbook returns an empty list, which File
                // reports as its "02" message.
                return new List<string>();
            }
            return NameList;

        }


        #region 设置市场价风险金额
        /// <summary>
        /// 设置市场价风险金额
        /// </summary>
        /// <param name="Price_1"></param>
        /// <param name="Price_2"></param>
        /// <param name="Price_3"></param>
        /// <param name="Pay_Amount_2"></param>
        /// <param name="GIdSql"></param>
        /// <returns></returns>
        public ContentResult SetPrice(string Price_1, string Price_2, string Price_3, string Pay_Amount_2, string GIdSql)
        {
            HcUtility.Core.ModelObjectDB Dao = new HcUtility.Core.ModelObjectDB();
            // The raw id list is rebuilt by BuildGIdInList before it goes into the condition,
            // rather than being inserted as posted.
            string cndition = " 1=1 AND GId in " + BuildGIdInList(GIdSql);
            // Each value is trimmed first, so a null argument throws a NullReferenceException that
            // this action does not catch.
            DBResult dbResult = ValreRel_HH_ZYDAL.SetPrice(Price_1.Trim(), Price_2.Trim(), Price_3.Trim(), Pay_Amount_2.Trim(), cndition);

            JsonResponse json = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };

            return new ContentResult() { Content = JsonConvert.Serialize(json) };
        }

        private static string BuildGIdInList(string gIdSql)
        {
            // Example: "('A1', 'B2')" loses its outer parentheses and splits into "'A1'" and "
            // 'B2'". Each piece is stripped of spaces and quotes, then re-quoted with any inner
            // quote doubled, giving "('A1','B2')".
            string[] ids = (gIdSql ?? "").Trim().TrimStart('(').TrimEnd(')').Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> list = new List<string>();
            foreach (string id in ids)
            {
                string v = id.Trim().Trim('\'').Trim();
                if (v.Length > 0)
                    list.Add("'" + v.Replace("'", "''") + "'");
            }
            // When no usable id remains, the result is "('')" rather than "()", which keeps the IN
            // clause valid SQL.
            return "(" + (list.Count > 0 ? string.Join(",", list) : "''") + ")";
        }
        #endregion

        #region  设置承运商结算金额
        /// <summary>
        /// 设置承运商结算金额
        /// </summary>
        /// <param name="GIDList"></param>
        /// <param name="Amount_Settlement"></param>
        /// <returns></returns>        
        public ContentResult SetSettlement(string GIDList, string Amount_Settlement, string Type)
        {
            // GIDList and Amount_Settlement are trimmed while Type is passed unchanged; a null
            // GIDList or Amount_Settlement throws.
            DBResult dbResult = ValreRel_HH_ZYDAL.SetSettlement(GIDList.Trim(), Amount_Settlement.Trim(), Type);

            JsonResponse json = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(json) };
        }
        #endregion

        #region 提交
        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="GIDList"></param>
        /// <returns></returns>
        public ContentResult Submit(string GIDList)
        {
            // Submit, Repeal, Reject and Audit all call ValreRel_HH_ZYDAL.Submit. They differ only
            // in the two code strings passed after the id list.
            DBResult dbResult = ValreRel_HH_ZYDAL.Submit(GIDList.Trim(), "1,6", "2");

            JsonResponse json = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(json) };
        }

        #endregion

        #region 撤销
        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="GIDList"></param>
        /// <returns></returns>
        public ContentResult Repeal(string GIDList)
        {
            DBResult dbResult = ValreRel_HH_ZYDAL.Submit(GIDList.Trim(), "2", "1");

            JsonResponse json = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(json) };
        }

        #endregion

        #region  退回
        /// <summary>
        /// 退回
        /// </summary>
        /// <param name="GIDList"></param>
        /// <returns></returns>
        public ContentResult Reject(string GIDList)
        {
            DBResult dbResult = ValreRel_HH_ZYDAL.Submit(GIDList.Trim(), "2,0", "6");

            JsonResponse json = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(json) };
        }

        #endregion

        #region  审核
        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="GIDList"></param>
        /// <returns></returns>
        public ContentResult Audit(string GIDList)
        {
            DBResult dbResult = ValreRel_HH_ZYDAL.Submit(GIDList.Trim(), "2", "0");

            JsonResponse json = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(json) };
        }

        #endregion


    }
}
