/*
 * Handles bills made of a head with container, fixed-fee and charge-fee detail rows. It covers
 * listing, loading, saving, deleting and building bills from an uploaded Excel sheet. The list
 * actions load every matching head through ValreRelBsDAL, passing the session user and cookie
 * codes, and page the result in memory. Save deserializes the head and six detail lists from JSON
 * form fields, writes them all in one repository call, and reads the stored head back by BillNo.
 * The two upload actions store the file under a unique name, use ExcelSheetName to pick its first
 * sheet, read that sheet through Jet OLE DB, check its first column header and pass the table to a
 * DAL importer.
 */
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.TruckMng.DAL.ValreRelBs;
using CalbeRo.Areas.TruckMng.Models.Comm;
using CalbeRo.Areas.TruckMng.Models.ValreRelBs;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using HcUtility.Core;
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
    public class ValreRelBsController : Controller
    {
        //
        // GET: /TruckMng/ValreRelBs/
        public ActionResult Index()
        {
            return View();
        }

        //
        // GET: /TruckMng/ValreRelBs/Edit
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            //权限
            List<ValreRelBsHead> list = ValreRelBsDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), sort);
            // Paging is done in memory on the full list, so total reports every match. For
            // example, start=20 and limit=10 return items 21 to 30.
            var pagelist = list.Skip(start).Take(limit);

            var result = new
            {
                success = true,
                message = "查询成功",
                total = list.Count,
                list = pagelist.ToList()
            };
            string json = JsonConvert.Serialize(result);
            return new ContentResult { Content = json };
        }

        public ContentResult GetData(string handle, string condition)
        {
            ValreRelBsHead obj = null;
            // Only handle "edit" loads an existing head, and it takes the first match of
            // condition. Any other handle, or no match, falls through to a new head.
            if (handle == "edit")
            {
                List<ValreRelBsHead> list = ValreRelBsDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), null);
                if (list.Count > 0)
                    obj = list[0];
            }
            if (obj == null)
            {
                obj = new ValreRelBsHead();
                // A new head is prefilled with the current cookie user as dispatcher.
                obj.DispatchCode = CookieConfig.GetCookie_UserCode(Request);
                obj.DispatchName = CookieConfig.GetCookie_UserName(Request);
                // The reference field joins code and name with a hyphen, e.g. "U01" and "Admin"
                // give "U01-Admin".
                obj.DispatchCode_Ref = obj.DispatchCode + "-" + obj.DispatchName;
            }

            var result = new
            {
                success = true,
                message = "查询成功",
                data = obj
            };
            string json = JsonConvert.Serialize(result);
            return new ContentResult { Content = json };
        }

        public ContentResult GetIsPrint(string billno, string Gid)
        {
            bool isprint = true;

            // The initial true is always overwritten by the DAL result. The message is sent
            // whether success is true or false.
            isprint = ValreRelBsDAL.GetBsIsPrint(billno, Gid);

            var result = new
            {
                success = isprint,
                message = "此托单下所有费用都审核通过后，才可以打印托单!"
            };
            string json = JsonConvert.Serialize(result);
            return new ContentResult { Content = json };
        }


        public ContentResult Save(string opstatus, string data, string ctnbody, string ctndelbody, string fixbody, string fixdelbody, string chfeebody, string chfeedelbody)
        {
            ValreRelBsHead obj = JsonConvert.Deserialize<ValreRelBsHead>(data);
            List<ValreRelBsCtn> ctnbodylist = JsonConvert.Deserialize<List<ValreRelBsCtn>>(ctnbody);
            List<ValreRelBsCtn> ctndelbodylist = JsonConvert.Deserialize<List<ValreRelBsCtn>>(ctndelbody);
            List<ValreRelBsFixed> fixbodylist = JsonConvert.Deserialize<List<ValreRelBsFixed>>(fixbody);
            List<ValreRelBsFixed> fixdelbodylist = JsonConvert.Deserialize<List<ValreRelBsFixed>>(fixdelbody);
            List<MsChFee> chfeebodylist = JsonConvert.Deserialize<List<MsChFee>>(chfeebody);
            List<MsChFee> chfeedelbodylist = JsonConvert.Deserialize<List<MsChFee>>(chfeedelbody);

            // opstatus "add" and "edit" are matched exactly. Any other value, including null,
            // marks the head for deletion.
            if (opstatus == "add")
            {
                // A new bill number under code "0112" is fetched only on add. A GId is generated
                // only if the client sent none: "TMSBS" plus 32 uppercase hex digits.
                obj.BillNo = PubSysDAL.GetBillNo("0112");
                if (string.IsNullOrEmpty(obj.GId)) obj.GId = "TMSBS" + System.Guid.NewGuid().ToString("N").ToUpper();
                obj.DbOperationType = DbOperationType.Add;
                obj.ModelUIStatus = "I";
                // Creator user, org and entry time are stamped only on add. On edit they keep
                // whatever values the posted JSON carried.
                obj.UserCode = CookieConfig.GetCookie_UserCode(Request);
                obj.UserName = CookieConfig.GetCookie_UserName(Request);
                obj.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                obj.OrgName = CookieConfig.GetCookie_OrgName(Request);
                obj.LrDate = DateTime.Now;
            }
            else if (opstatus == "edit")
            {
                obj.DbOperationType = DbOperationType.Edit;
                // The edit branch keeps the BillNo from the posted data, and the response below
                // uses that BillNo to read the head back.
                obj.ModelUIStatus = "E";
            }
            else
            {
                obj.DbOperationType = DbOperationType.Delete;
            }

            ModelObjectRepository dal = new ModelObjectRepository();
            // The six detail lists are passed by position: container save, container delete, fixed
            // save, fixed delete, fee save, fee delete. Swapping any two sends rows to the wrong
            // table or the wrong operation.
            DBResult dbresult = dal.Save(obj, ModelObjectConvert<ValreRelBsCtn>.ToModelObjectList(ctnbodylist),
                                                ModelObjectConvert<ValreRelBsCtn>.ToModelObjectList(ctndelbodylist),
                                                ModelObjectConvert<ValreRelBsFixed>.ToModelObjectList(fixbodylist),
                                                ModelObjectConvert<ValreRelBsFixed>.ToModelObjectList(fixdelbodylist),
                                                ModelObjectConvert<MsChFee>.ToModelObjectList(chfeebodylist),
                                                ModelObjectConvert<MsChFee>.ToModelObjectList(chfeedelbodylist));
            JsonResponse response = new JsonResponse()
            {
                Success = dbresult.Success,
                Message = dbresult.Message,
                Data = ValreRelBsDAL.GetHeadDataByBillNo(obj.BillNo, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request))
            };

            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }


        public ContentResult Delete(string data)
        {
            // Only BillNo and GId of the posted head are used to build the child deletes below.
            ValreRelBsHead obj = JsonConvert.Deserialize<ValreRelBsHead>(data);

            ModelObjectDBBill repository = new ModelObjectDBBill();
            List<string> strSqlList = new List<string>();
            // Container and fixed rows are keyed by BillNo, while ch_fee rows are keyed by BsNo,
            // which holds the head's GId.
            strSqlList.Add("delete from tValreRelBsCtn where BillNo='" + SqlEscape(obj.BillNo) + "'");
            strSqlList.Add("delete from tValreRelBsFixed where BillNo='" + SqlEscape(obj.BillNo) + "'");
            strSqlList.Add("delete from ch_fee where BsNo='" + SqlEscape(Convert.ToString(obj.GId)) + "'");
            // The repository receives the head together with the three child delete statements.
            DBResult dbresult = repository.Delete(obj, strSqlList.ToArray());

            JsonResponse response = new JsonResponse()
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };


            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        public JsonResult GetCtnBodyList(string billno)
        {
            // The condition string is built here and handed to the DAL as is. SqlEscape keeps
            // quotes in billno inside the literal.
            string condition = " BillNo='" + SqlEscape(billno) + "'";
            List<ValreRelBsCtn> list = ValreRelBsDAL.GetCtnBodyList(condition);
            return Json(new
            {
                success = true,
                message = "查询成功",
                total = list.Count,
                list = list.ToList()
            });
        }

        public JsonResult GetFeeBodyList(string billno)
        {
            string condition = " BillNo='" + SqlEscape(billno) + "'";
            // This action returns the fixed-fee rows (ValreRelBsFixed), not the MsChFee charge
            // rows.
            List<ValreRelBsFixed> list = ValreRelBsDAL.GetBodyList(condition);
            return Json(new
            {
                success = true,
                message = "查询成功",
                total = list.Count,
                list = list.ToList()
            });
        }

        [HttpPost]
        public ActionResult FileBak()
        {
            // Exactly one file has to be posted, and it must be under the form field name "file".
            // A differently named field yields null below.
            if (Request.Files.Count != 1)
            {
                // Replies from this action are JSON sent with content type "text/html".
                return Json(new { success = false, message = "请选择上传的文件" }, "text/html");
            }

            HttpPostedFileBase file = Request.Files["file"];
            if (file == null)
            {
                return Json(new { success = false, message = "上传文件发生未知错误，请重新上传" }, "text/html");
            }
            // The path is resolved relative to the request URL, and the folder is created on first
            // use.
            string dirpath = Server.MapPath("../../UploadFiles/Bs");
            if (!Directory.Exists(dirpath))
            {
                Directory.CreateDirectory(dirpath);
            }

            int filelength = file.ContentLength;//获取上传文件的大小单位为字节byte
            string filename = Path.GetFileName(file.FileName);
            string usercode = CookieConfig.GetCookie_UserCode(Request);
            // The stored name is a 17-digit millisecond timestamp followed by 32 hex digits. It
            // always ends in ".xls", whatever the uploaded name was.
            string savepath = dirpath + "\\" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + Guid.NewGuid().ToString("N") + ".xls";   //定义上传文件的服务器路径
            if (System.IO.File.Exists(savepath)) { System.IO.File.Delete(savepath); }
            file.SaveAs(savepath);                      //将上传的文件存储到服务器

            // The second existence check catches a SaveAs that left no file.
            if (!System.IO.File.Exists(savepath)) { return Json(new { success = false, message = "上传的Excel不包含数据" }, "text/html"); }
            // ExcelSheetName returns an empty list on any failure to open the file, so a file Jet
            // cannot read gets the "no data" reply.
            List<string> list = ExcelSheetName(savepath);
            if (list.Count == 0) { return Json(new { success = false, message = "上传的Excel不包含数据" }, "text/html"); }

            //取得excel第一个sheet名字
            try
            {
                // The first name in the schema table is taken as the sheet to import.
                string sheetname = list[0];
                //连接字符串  
                string connString = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + savepath + ";" + "Extended Properties=Excel 8.0;";

                // With no HDR setting in the connection string, Jet uses the first sheet row as
                // column names, so the header does not appear in dt.Rows.
                OleDbDataAdapter mycommand = new OleDbDataAdapter("select * from [" + sheetname + "]", connString);
                DataSet ds = new DataSet();
                mycommand.Fill(ds);
                if (ds.Tables.Count == 0) { return Json(new { success = false, message = "上传的Excel不包含数据" }, "text/html"); }
                DataTable dt = ds.Tables[0];
                // The sheet must have at least two rows below the header; a single data row is
                // rejected.
                if (dt.Rows.Count == 0 || dt.Rows.Count == 1) { return Json(new { success = false, message = "上传的Excel不包含数据" }, "text/html"); }
                //检查Excel是否是标准格式
                string col = dt.Columns[0].ColumnName;
                // The layout check compares only the first column's header text; the other columns
                // are left to the importer.
                if (col != "委托单位") { return Json(new { success = false, message = "上传的Excel不是标准的格式，请重新选择" }, "text/html"); }

                //做Excel数据导入处理
                string message = string.Empty;
                List<ValreRelBsHead> headlist;
                // The importer reports failure through its return value and message; headlist
                // holds the bills it produced.
                bool result = ValreRelBsDAL.ImportExcelData(Request, dt, out message, out headlist);
                if (!result) { return Json(new { success = false, message = message }, "text/html"); }
                // The success text counts how many bills the importer created.
                return Json(new { success = true, message = "上传成功，共生成" + Convert.ToString(headlist.Count) + "个托单", Data = headlist.ToList<ValreRelBsHead>() }, "text/html"); ;

            }
            catch (Exception ex)
            {
                // Any exception while reading or importing gets the same generic reply, and the
                // exception text is not returned.
                return Json(new { success = false, message = "读取Excel文件出错，请确认文件正确性" }, "text/html");
            }
        }

        /// <summary>
        /// Runs the same upload pipeline as FileBak but replies with a serialized JsonResponse, and
        /// it accepts two sheet layouts.
        /// </summary>
        [HttpPost]
        public ContentResult File()
        {
            JsonResponse data = new JsonResponse()
            {
                Success = false,
                Message = ""
            };

            if (Request.Files.Count != 1)
            {
                data.Success = false;
                data.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(data) };
            }

            HttpPostedFileBase file = Request.Files["file"];
            if (file == null)
            {
                data.Success = false;
                data.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(data) };
            }
            string dirpath = Server.MapPath("../../UploadFiles/Bs");
            if (!Directory.Exists(dirpath))
            {
                Directory.CreateDirectory(dirpath);
            }

            int filelength = file.ContentLength;//获取上传文件的大小单位为字节byte
            string filename = Path.GetFileName(file.FileName);
            string usercode = CookieConfig.GetCookie_UserCode(Request);
            string savepath = dirpath + "\\" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + Guid.NewGuid().ToString("N") + ".xls";   //定义上传文件的服务器路径
            if (System.IO.File.Exists(savepath)) { System.IO.File.Delete(savepath); }
            file.SaveAs(savepath);                      //将上传的文件存储到服务器

            // The numeric suffixes 01 to 04 on the "no data" messages show which of the four
            // checks failed.
            if (!System.IO.File.Exists(savepath)) { data.Success = false; data.Message = "上传的Excel不包含数据01"; return new ContentResult { Content = JsonConvert.Serialize(data) }; }
            List<string> list = ExcelSheetName(savepath);
            if (list.Count == 0) { data.Success = false; data.Message = "上传的Excel不包含数据02"; return new ContentResult { Content = JsonConvert.Serialize(data) }; }

            //取得excel第一个sheet名字
            try
            {
                string sheetname = list[0];
                //连接字符串  
                string connString = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + savepath + ";" + "Extended Properties=Excel 8.0;";

                OleDbDataAdapter mycommand = new OleDbDataAdapter("select * from [" + sheetname + "]", connString);
                DataSet ds = new DataSet();
                mycommand.Fill(ds);
                if (ds.Tables.Count == 0) { data.Success = false; data.Message = "上传的Excel不包含数据03"; return new ContentResult { Content = JsonConvert.Serialize(data) }; }
                DataTable dt = ds.Tables[0];
                if (dt.Rows.Count == 0 || dt.Rows.Count == 1) { data.Success = false; data.Message = "上传的Excel不包含数据04"; return new ContentResult { Content = JsonConvert.Serialize(data) }; }
                //检查Excel是否是标准格式
                string col = dt.Columns[0].ColumnName;
                // Two first-column headers are accepted; any other header stops the import before
                // the DAL is called.
                if (col != "委托单位" && col != "运单号") { data.Success = false; data.Message = "上传的Excel不是标准的格式，请重新选择"; return new ContentResult { Content = JsonConvert.Serialize(data) }; }

                //做Excel数据导入处理
                string message = string.Empty;
                List<ValreRelBsHead> headlist;
                bool result;
                // The first header goes to ImportExcelData and the other to ImportExcelUpdateData.
                // Both fill headlist, which the success reply uses.
                if (col == "委托单位")
                {
                    result = ValreRelBsDAL.ImportExcelData(Request, dt, out message, out headlist);
                    if (!result) { data.Success = false; data.Message = message; return new ContentResult { Content = JsonConvert.Serialize(data) }; }
                }
                else
                {
                    result = ValreRelBsDAL.ImportExcelUpdateData(Request, dt, out message, out headlist);
                    if (!result) { data.Success = false; data.Message = message; return new ContentResult { Content = JsonConvert.Serialize(data) }; }
                }

                // The success reply is an anonymous object rather than JsonResponse, and it uses
                // the same count text for both import routes.
                string responsedata = JsonConvert.Serialize(new
                {
                    success = true,
                    message = "上传成功，共生成" + Convert.ToString(headlist.Count) + "个托单",
                    Data = headlist.ToList<ValreRelBsHead>()
                });
                return new ContentResult { Content = responsedata };

            }
            catch (Exception ex)
            {
                // Exceptions from Jet or from either importer end here with one generic message.
                data.Success = false;
                data.Message = "读取Excel文件出错，请确认文件正确性";

                return new ContentResult { Content = JsonConvert.Serialize(data) };
            }


        }

        //返回文件sheet名集合
        public List<string> ExcelSheetName(string filepath)
        {
            // Returns the table names Jet lists for the workbook, or an empty list if opening or
            // reading the schema throws.
            List<string> list = new List<string>();
            try
            {
                string connString = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + filepath + ";" + "Extended Properties=Excel 8.0;";
                OleDbConnection oledbConn = new OleDbConnection(connString);
                oledbConn.Open();
                // The "TABLE" restriction keeps only table rows, and column 2 of the schema table
                // is TABLE_NAME.
                DataTable sheetsName = oledbConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                oledbConn.Close();
                foreach (DataRow item in sheetsName.Rows)
                {
                    // Names are added in the order the schema table lists them, and the callers
                    // use the first one.
                    list.Add(item[2].ToString());
                }
            }
            catch (Exception ex) { return new List<string>(); }
            return list;
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside a quoted SQL literal. Null stays null and
        /// concatenates as an empty string.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
