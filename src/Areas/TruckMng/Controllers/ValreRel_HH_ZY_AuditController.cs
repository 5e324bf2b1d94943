/*
 * Serves the audit screens for these records as JSON: two paged list queries, a single-record
 * fetch for the edit form, bulk save and delete, an Excel import, price and settlement updates,
 * and four state actions. Every action returns a ContentResult with serialized JSON carrying
 * success and message, which the client reads instead of HTTP status codes. An import stores the
 * upload under UploadFiles/Bs, finds its sheets with ExcelSheetName, reads the first sheet through
 * the Jet OLE DB provider, and passes the rows to the data layer, which reports how many were
 * added and updated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using System.Data.OleDb;
using System.IO;
using CalbeRo.Areas.TruckMng.Models.ValreRel_HH_ZY;
using CalbeRo.Areas.TruckMng.DAL.ValreRel_HH_ZY;
using CalbeRo.TruckMng.Comm;
using HcUtility.Core;
using HcUtility.Comm;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class ValreRel_HH_ZY_AuditController : Controller
    {
        //
        // GET: /TruckMng/ValreRel_HH_ZY_Audit/

        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// The data layer returns every matching row and paging happens in memory. For example,
        /// with 45 rows, start=20 and limit=20 return rows 20 to 39, and start=40 returns the last
        /// 5. totalProperty is always the full 45 so the grid can size its pager.
        /// </summary>
        public ContentResult GetDataList(int start,int limit, string sort, string condition)
        {
            List<ValreRel_HH_ZYmb> mbs = ValreRel_HH_ZYDAL.GetDataList(condition, sort);
            var models = mbs.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = mbs.Count, root = models.ToList<ValreRel_HH_ZYmb>() });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// Pages exactly like GetDataList, but the rows come from the data layer's second query.
        /// </summary>
        public ContentResult GetDataList_2(int start,int limit, string sort, string condition)
        {
            List<ValreRel_HH_ZYmb> mbs = ValreRel_HH_ZYDAL.GetDataList_2(condition, sort);
            var models = mbs.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = mbs.Count, root = models.ToList<ValreRel_HH_ZYmb>() });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// Only handle "edit" queries the database, and when several rows match it takes the first
        /// one in the order the data layer returns with no sort. Any other handle, or an edit
        /// condition that matches nothing, gets a new empty model so the form can still bind.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            ValreRel_HH_ZYmb mb = null;
            if (handle == "edit")
            {
                List<ValreRel_HH_ZYmb> mbs = ValreRel_HH_ZYDAL.GetDataList(condition, null);
                if (mbs.Count > 0) mb = mbs[0];
            }
            if (mb == null)
            {
                mb = new ValreRel_HH_ZYmb();
            }
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = mb });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// body carries rows to save and delbody carries rows to delete, both as JSON arrays.
        /// Unlike the card controller's save, no key column name or value is passed.
        /// </summary>
        public ContentResult Save(string body, string delbody)
        {
            List<ValreRel_HH_ZYmb> mbs = JsonConvert.Deserialize<List<ValreRel_HH_ZYmb>>(body);
            List<ValreRel_HH_ZYmb> mbsdel = JsonConvert.Deserialize<List<ValreRel_HH_ZYmb>>(delbody);

            ModelObjectRepository dbi = new ModelObjectRepository();

            DBResult result = dbi.SaveComm(ModelObjectConvert<ValreRel_HH_ZYmb>.ToModelObjectList(mbs), ModelObjectConvert<ValreRel_HH_ZYmb>.ToModelObjectList(mbsdel));
            JsonResponse jr = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jr)
            };
        }

        [HttpPost]
        public ContentResult File()
        {
            JsonResponse jr = new JsonResponse()
            {
                Success = false,
                Message = ""
            };

            // Exactly one file is accepted, and it must be posted under the form field "file". A
            // single file under another name passes this count but then fails the null check
            // below.
            if (Request.Files.Count != 1)
            {
                jr.Success = false;
                jr.Message = "请选择上传的文件";
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jr)
                };
            }

            var file = Request.Files["file"];
            if (file == null)
            {
                jr.Success = false;
                jr.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jr)
                };
            }

            //判断文件夹是否存在
            string fileSavePath = Server.MapPath("../../UploadFiles/Bs");
            // MapPath resolves the relative path against the current request's virtual path. The
            // folder is created on first use so that SaveAs does not fail on a missing directory.
            if (!Directory.Exists(fileSavePath))
            {
                Directory.CreateDirectory(fileSavePath);
            }

            int fileSize = file.ContentLength;//获取上传文件的大小单位为字节byte，2147483647
            string fileName = Path.GetFileName(file.FileName);//获取上传文件的文件名
            // The extension is lowercased, so ".XLS" and ".Xlsx" also pass. Only the name is
            // checked, not the file content.
            string fileExt = Path.GetExtension(fileName).ToLowerInvariant();
            if (fileExt != ".xls" && fileExt != ".xlsx")
            {
                jr.Success = false;
                jr.Message = "请上传Excel文件";
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jr)
                };
            }
            string UserCode = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserCode(Request);
            // The user code and a 17-digit timestamp down to milliseconds (yyyyMMddHHmmssfff) go
            // in front of the name, so uploads from different users or moments do not overwrite
            // each other. The Exists/Delete step only matters when the same user sends the same
            // name within one millisecond.
            string savePath = fileSavePath + "\\" + UserCode + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;
            if (System.IO.File.Exists(savePath))
            {
                System.IO.File.Delete(savePath);
            }
            file.SaveAs(savePath);//使用SaveAs 方法保存文件到服务器上

            // The suffixes 01 to 04 in these messages show which check failed: file missing after
            // saving, no sheets found, no table filled, or too few rows.
            if (!System.IO.File.Exists(savePath))
            {
                jr.Success = false;
                jr.Message = "上传的Excel不包含数据01";
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jr)
                };
            }

            //获取导入的excel表名
            List<string> skname = this.ExcelSheetName(savePath);
            // An empty list means either no sheets or a failure while opening the workbook,
            // because ExcelSheetName catches every exception and returns an empty list.
            if (skname.Count == 0)
            {
                jr.Success = false;
                jr.Message = savePath + " 上传的Excel不包含数据02";
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jr)
                };
            }
            try
            {
                string sheetName = skname[0];

                // Jet 4.0 with Excel 8.0 is used for both .xls and .xlsx here. The range A3:H
                // reads columns A to H starting at row 3. Schema sheet names already end in "$",
                // so the source looks like [Sheet1$A3:H]. With the provider's default header
                // setting, row 3 supplies the column names.
                string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + savePath + ";Extended Properties=Excel 8.0;";
                OleDbDataAdapter myCommand = new OleDbDataAdapter("select * from [" + sheetName + "A3:H]", strConn);

                System.Data.DataSet ds = new System.Data.DataSet();
                myCommand.Fill(ds);
                if (ds.Tables.Count == 0)
                {
                    jr.Success = false;
                    jr.Message = "上传的Excel不包含数据03";
                    return new ContentResult
                    {
                        Content = JsonConvert.Serialize(jr)
                    };
                }

                System.Data.DataTable dt = ds.Tables[0];

                // A table with zero or one data row under the header row is rejected, so an import
                // needs at least two data rows.
                if (dt.Rows.Count == 0 || dt.Rows.Count == 1)
                {
                    jr.Success = false;
                    jr.Message = "上传的Excel不包含数据04";
                    return new ContentResult
                    {
                        Content = JsonConvert.Serialize(jr)
                    };
                }

                string err = string.Empty;
                int i_add = 0, i_update = 0;
                string msg = "";
                List<ValreRel_HH_ZYmb> mbList;
                // The three "0" arguments are fixed. On success the out values carry the added and
                // updated counts, an extra message that is appended to the reply, and the
                // processed rows, which go back to the client as data.
                bool IsSuccess = ValreRel_HH_ZYDAL.ImportExcelData(Request,dt, "0", "0", "0", out err, out i_add,out i_update,out msg, out mbList);
                if (!IsSuccess)
                {
                    jr.Success = false;
                    jr.Message = err;
                    return new ContentResult
                    {
                        Content = JsonConvert.Serialize(jr)
                    };
                }

                bool boo = true;
                string arr ;
                // For example, mbList.Count 10, i_add 6 and i_update 4 produce a message reporting
                // 10 processed, 6 added and 4 updated, followed by msg.
                arr = JsonConvert.Serialize(
                    new { success = boo, message = "上传成功，共处理" + Convert.ToString(mbList.Count) + "个托单," +
                                        "其中新增" + Convert.ToString(i_add) + "个,"
                                        + "更新" + Convert.ToString(i_update) + "个。" + msg, data = mbList.ToList<ValreRel_HH_ZYmb>() });

                return new ContentResult
                {
                    Content = arr
                };

            }
            catch (Exception)
            {
                // Any exception while reading or importing, including the provider failing to open
                // the file, is reported with this one generic message and no detail.
                jr.Success = false;
                jr.Message = "读取Excel文件出错，请确认文件正确性";
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jr)
                };
            }
        }

        /// <summary>
        /// 读取excel中所有的sheet
        /// </summary>
        /// <param name="filepath"></param>
        public List<string> ExcelSheetName(string filepath)
        {
            // Opens the workbook only to read its schema. The restriction array puts "TABLE" in
            // the fourth position (TABLE_TYPE), and column 2 of each schema row is TABLE_NAME. The
            // connection can be closed before the loop because the names are already in the
            // DataTable. Any exception, such as an unreadable file, yields an empty list, so
            // callers treat empty as failure.
            List<string> mark = new List<string>();
            try
            {
                string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties=Excel 8.0;";
                OleDbConnection objConn = new OleDbConnection(connectionString);
                objConn.Open();
                DataTable Sheets = objConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                objConn.Close();

                foreach (DataRow row in Sheets.Rows)
                {
                    mark.Add(row[2].ToString());
                }

            }
            catch (Exception)
            {

                return new List<string>();
            }
            return mark;
        }

        public ContentResult SetPrice(string Price_1, string Price_2, string Amount_2, string GIdSql)
        {

            ModelObjectDB dbi = new ModelObjectDB();

          

            // GIdSql arrives as a ready-made parenthesised list that is pasted into the IN clause
            // as it stands, so IsIdList checks its shape first. For example, ('A1','B2') passes
            // and ('A1';x) is rejected.
            if (!IsIdList(GIdSql))
            {
                JsonResponse jrErr = new JsonResponse()
                {
                    Success = false,
                    Message = "参数格式不正确"
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jrErr)
                };
            }

            // For GIdSql ('A1','B2') the clause becomes " Where 1=1 AND GId in ('A1','B2')".
            string where = " Where 1=1 AND GId in " + GIdSql + "";

            // The third price argument is always an empty string. Every other input is trimmed, so
            // a null price or amount throws before any update happens.
            DBResult result = ValreRel_HH_ZYDAL.SetPrice(Price_1.Trim(), Price_2.Trim(), "", Amount_2.Trim(), where);

            JsonResponse jr = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jr)
            };
        }


        /// <summary>
        /// Accepts text wrapped in parentheses whose comma-separated items are each trimmed and may
        /// be wrapped in one pair of single quotes. After the quotes are removed, each item must be
        /// non-empty and contain only letters, digits, "-" or "_". Trace: "('A1', 7)" gives items
        /// "'A1'" (which becomes A1) and "7", so it is true. "()" gives one empty item, so it is
        /// false. "(')" keeps the lone quote, which is not allowed, so it is false.
        /// </summary>
        private static bool IsIdList(string s)
        {
            if (s == null) return false;
            s = s.Trim();
            if (s.Length < 2 || s[0] != '(' || s[s.Length - 1] != ')') return false;
            foreach (string part in s.Substring(1, s.Length - 2).Split(','))
            {
                string id = part.Trim();
                if (id.Length >= 2 && id[0] == '\'' && id[id.Length - 1] == '\'') id = id.Substring(1, id.Length - 2);
                if (id.Length == 0 || !id.All(c => char.IsLetterOrDigit(c) || c == '-' || c == '_')) return false;
            }
            return true;
        }

        public ContentResult SetSettlement(string GIDList, string Amount_Settlement, string Type)
        {

            


            // GIDList and the amount are trimmed and passed on, and a null in either throws at
            // Trim. Type is passed as received.
            DBResult result = ValreRel_HH_ZYDAL.SetSettlement(GIDList.Trim(), Amount_Settlement.Trim(), Type);

            JsonResponse jr = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jr)
            };
        }


        public ContentResult Submit(string GIDList)
        {
            // The two arguments after the id list are "1,6" and "2". Repeal, Reject and Audit call
            // the same method with the pairs ("2","1"), ("2,0","6") and ("2","0"), so these four
            // actions differ only in those codes.
            DBResult result = ValreRel_HH_ZYDAL.Submit(GIDList.Trim(), "1,6", "2");
            JsonResponse jr = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jr)
            };
        }

        public ContentResult Repeal(string GIDList)
        {
            // Uses the same call as Submit with the pair ("2","1"). A null GIDList throws at Trim
            // here as well.
            DBResult result = ValreRel_HH_ZYDAL.Submit(GIDList.Trim(),"2", "1");
            JsonResponse jr = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jr)
            };
        }

        public ContentResult Reject(string GIDList)
        {
            // Uses the same call as Submit with the pair ("2,0","6"), the only action whose first
            // list holds "0".
            DBResult result = ValreRel_HH_ZYDAL.Submit(GIDList.Trim(), "2,0", "6");
            JsonResponse jr = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jr)
            };
        }

        public ContentResult Audit(string GIDList)
        {
            // Uses the same call as Submit with the pair ("2","0").
            DBResult result = ValreRel_HH_ZYDAL.Submit(GIDList.Trim(), "2", "0");
            JsonResponse jr = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jr)
            };
        }

        
    }
}
