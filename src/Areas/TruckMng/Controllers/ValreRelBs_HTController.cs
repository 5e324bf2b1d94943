/*
 * Serves the list, edit and import screens for ValreRelBsHead bills. JSON endpoints read bills and
 * their container, fixed-fee and charge lines through ValreRelBs_HTDAL. Save and Delete write a
 * head together with its child lines, and two upload actions turn a workbook into bills. Every
 * head read filters by the session USERID plus the user and org codes from cookies, so results
 * depend on the caller. The upload actions store the file under UploadFiles/Bs, list its sheets
 * with ExcelSheetName, read the first sheet through OLE DB and hand the resulting table to the
 * DAL.
 */
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.Areas.TruckMng.DAL.ValreRelBs_HT;
using CalbeRo.Areas.TruckMng.Models.ValreRelBs;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.TruckMng.Models.Comm;
using CalbeRo.Areas.TruckMng.DAL.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.IO;
using System.Data.OleDb;
using System.Web.UI;
using System.Transactions;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class ValreRelBs_HTController : Controller
    {
        //
        // GET: /ValreRelBs_HT/

        public ActionResult Index()
        {
            return View();
        }


        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// Loads every matching head and then pages in memory. For example, start=20 and limit=10
        /// return rows 20 to 29, while totalCount reports the full list size, such as 57. A start
        /// past the end yields an empty page; sort is passed straight to the DAL.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<ValreRelBsHead> dataList = ValreRelBs_HTDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(this.Request), CookieConfig.GetCookie_OrgCode(this.Request), sort);
            IEnumerable<ValreRelBsHead> enData = dataList.Skip(start).Take(limit);
            string rdata = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                totalCount = dataList.Count,
                data = enData.ToList(),
            });
            return new ContentResult
            {
                Content = rdata
            };
        }

        /// <summary>
        /// Supplies the head for the edit form. Only handle "edit" queries the DAL. Any other
        /// handle, or an edit condition that matches nothing, yields a blank head prefilled with
        /// the current user as dispatcher. When several heads match, the first in DAL order is
        /// used.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            ValreRelBsHead head = null;
            if (handle == "edit")
            {
                List<ValreRelBsHead> dataList = ValreRelBs_HTDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(this.Request), CookieConfig.GetCookie_OrgCode(this.Request), null);
                if (dataList.Count > 0)
                    head = dataList[0];
            }
            if (head == null)
            {
                head = new ValreRelBsHead();
                head.DispatchCode = CookieConfig.GetCookie_UserCode(this.Request);
                head.DispatchName = CookieConfig.GetCookie_UserName(this.Request);
                // Code and name are joined with a hyphen, so code "A" and name "B" give "A-B".
                head.DispatchCode_Ref = head.DispatchCode + "-" + head.DispatchName;
            }
            string rdata = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                data = head,
            });
            return new ContentResult
            {
                Content = rdata
            };
        }

        /// <summary>
        /// success mirrors GetBsIsPrint for the bill number and GId. The fixed Message is sent
        /// whatever the result and only applies when success is false.
        /// </summary>
        public ContentResult GetIsPrint(string billno,string Gid)
        {
            bool result = true;

            result = ValreRelBs_HTDAL.GetBsIsPrint(billno,Gid);
           
            string rdata = JsonConvert.Serialize(new
            {
                success = result,
                Message = "此托单下所有费用都审核通过后，才可以打印托单!"
            });
            return new ContentResult
            {
                Content = rdata
            };
        }

        /// <summary>
        /// Deserializes the head plus saved and deleted lists for three child kinds (containers,
        /// fixed fees, charges) and writes them all in one ModelObjectRepository.Save call.
        /// opstatus selects the operation: "add", "edit", or anything else for delete.
        /// </summary>
        public ContentResult Save(string opstatus, string data, string ctnbody, string ctndelbody, string fixbody, string fixdelbody,string chfeebody,string chfeedelbody)
        {
            //1.建立模型对象
            ValreRelBsHead head = JsonConvert.Deserialize<ValreRelBsHead>(data);
            List<ValreRelBsCtn> bodyList = JsonConvert.Deserialize<List<ValreRelBsCtn>>(ctnbody);
            List<ValreRelBsCtn> bodyDelList = JsonConvert.Deserialize<List<ValreRelBsCtn>>(ctndelbody);

            List<ValreRelBsFixed> fixbodyList = JsonConvert.Deserialize<List<ValreRelBsFixed>>(fixbody);
            List<ValreRelBsFixed> fixbodyDelList = JsonConvert.Deserialize<List<ValreRelBsFixed>>(fixdelbody);

            List<MsChFee> chbodyList = JsonConvert.Deserialize<List<MsChFee>>(chfeebody);
            List<MsChFee> chfeeDelList = JsonConvert.Deserialize<List<MsChFee>>(chfeedelbody);
            if (opstatus == "add")
            {
                // On add, any BillNo the client posted is replaced by the "HT" prefix plus the
                // next number from PubSysDAL.GetBillNo.
                head.BillNo = "HT" + PubSysDAL.GetBillNo("0112");       //席位号“0112”
                // A client-supplied GId is kept. Otherwise GId becomes "TMSBS" plus the GUID as 32
                // uppercase hex digits without hyphens. Delete later finds charges through this
                // value in BsNo.
                if (string.IsNullOrEmpty(head.GId)) head.GId = "TMSBS" + System.Guid.NewGuid().ToString("N").ToUpper();
               
                head.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                head.ModelUIStatus = "I";

                // Owner fields and LrDate are stamped only on add. An edit keeps whatever values
                // the client posted in them.
                head.UserCode = CookieConfig.GetCookie_UserCode(this.Request);
                head.UserName = CookieConfig.GetCookie_UserName(this.Request);
                head.OrgCode = CookieConfig.GetCookie_OrgCode(this.Request);
                head.OrgName = CookieConfig.GetCookie_OrgName(this.Request);
                head.LrDate = DateTime.Now;
            }
            else if (opstatus == "edit")
            {
                head.DbOperationType = HcUtility.Comm.DbOperationType.Modify;
                head.ModelUIStatus = "E";
            }
            else
            {
                // Any opstatus other than "add" or "edit", including null, marks the head for
                // deletion and leaves ModelUIStatus as posted.
                head.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }
            //3.保存数据到数据库
            ModelObjectRepository box = new ModelObjectRepository();
            // Each child list is converted to a model-object list. The lists are passed in a fixed
            // order: saved then deleted containers, saved then deleted fixed fees, saved then
            // deleted charges.
            DBResult dbResult = box.Save(head,
                ModelObjectConvert<ValreRelBsCtn>.ToModelObjectList(bodyList),
                ModelObjectConvert<ValreRelBsCtn>.ToModelObjectList(bodyDelList),
                ModelObjectConvert<ValreRelBsFixed>.ToModelObjectList(fixbodyList),
                ModelObjectConvert<ValreRelBsFixed>.ToModelObjectList(fixbodyDelList),
                ModelObjectConvert<MsChFee>.ToModelObjectList(chbodyList),
                ModelObjectConvert<MsChFee>.ToModelObjectList(chfeeDelList));

            JsonResponse jsonResult = new JsonResponse();
            jsonResult.Success = dbResult.Success;
            jsonResult.Message = dbResult.Message;
            // The head is re-read by BillNo even when Success is false, using the same user and
            // org filters as the list.
            jsonResult.Data = ValreRelBs_HTDAL.GetHeadDataByBillNo(head.BillNo, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(this.Request), CookieConfig.GetCookie_OrgCode(this.Request));

            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }

        /// <summary>
        /// Deletes a head through ModelObjectDBBill.Delete, together with three statements. Two
        /// clear its container and fixed lines by BillNo, and one clears its charges by BsNo, which
        /// holds the head's GId.
        /// </summary>
        public ContentResult Delete(string data)
        {
            ValreRelBsHead head = JsonConvert.Deserialize<ValreRelBsHead>(data);
            // Single quotes are doubled because both values sit inside quoted SQL literals, so O'B
            // becomes O''B. A null BillNo becomes an empty string.
            string billNo = (head.BillNo ?? string.Empty).Replace("'", "''");
            string gid = Convert.ToString(head.GId).Replace("'", "''");
            ModelObjectDB Db = new ModelObjectDBBill();
            DBResult result = Db.Delete(head,
                                        "delete from tValreRelBsCtn where BillNo='" + billNo + "'",
                                        "delete from tValreRelBsFixed where BillNo='" + billNo + "'",
                                        "delete from ch_fee where BsNo='" + gid + "'"
                                        );

            JsonResponse jsonResult = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
        }

        public JsonResult GetCtnBodyList(string billno)
        {
            // Builds a BillNo filter for container lines with the same quote doubling as Delete; a
            // null billno matches BillNo=''. The reply goes through Json() rather than a
            // ContentResult.
            string condition = " BillNo='" + (billno ?? string.Empty).Replace("'", "''") + "'";
            List<ValreRelBsCtn> dataList = ValreRelBs_HTDAL.GetCtnBodyList(condition);
            return Json(new
            {
                success = true,
                Message = "查询成功",
                totalCount = dataList.Count,
                data = dataList.ToList(),
            });
        }

        public JsonResult GetFeeBodyList(string billno)
        {
            // Same as GetCtnBodyList, but reads fixed-fee lines through GetBodyList.
            string condition = " BillNo='" + (billno ?? string.Empty).Replace("'", "''") + "'";
            List<ValreRelBsFixed> dataList = ValreRelBs_HTDAL.GetBodyList(condition);
            return Json(new
            {
                success = true,
                Message = "查询成功",
                totalCount = dataList.Count,
                data = dataList.ToList(),
            });
        }

        /// <summary>
        /// 版本1：导入直接导入数据
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ActionResult FileBak()
        {
            // Accepts only the creation layout and replies through Json() with a text/html content
            // type. Exactly one file must be posted, under the form key "file".
            if (Request.Files.Count != 1)
            {
                return Json(new { success = false, Message = "请选择上传的文件" }, "text/html");
            }

            HttpPostedFileBase file = Request.Files["file"];

            if (file == null)
            {
                return Json(new { success = false, Message = "上传文件发生未知错误，请重新上传" }, "text/html");
            }
            //1.文件上传存放
            //检查目录是否存在
            string path = Server.MapPath("../../UploadFiles/Bs");
            // The upload folder is resolved relative to the request path and created on first use.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            int fileLen = file.ContentLength;
            string strFileName = Path.GetFileName(file.FileName);
            //获得用户代码
            string userCode = CookieConfig.GetCookie_UserCode(Request);

            string ext = (Path.GetExtension(strFileName) ?? string.Empty).ToLowerInvariant();
            if (ext != ".xls" && ext != ".xlsx")
            {
                return Json(new { success = false, Message = "上传的Excel不是标准的格式，请重新选择" }, "text/html");
            }
            // The stored name is the cookie user code, then a yyyyMMddHHmmssfff timestamp, then
            // the original name, such as U01 + timestamp + book.xls. Path.GetFileName strips any
            // directory parts from the user code. An existing file with the same name is deleted
            // first, so a second upload with the same user, millisecond and name replaces the
            // earlier one.
            string savePath = path + "\\" + Path.GetFileName(userCode) + DateTime.Now.ToString("yyyyMMddHHmmssfff") + strFileName;
            if (System.IO.File.Exists(savePath))
            {
                System.IO.File.Delete(savePath);
            }
            file.SaveAs(savePath);
            #region 2.读取execl文件到dataset
            // Checked again after SaveAs; a missing file is reported as having no data.
            if (!System.IO.File.Exists(savePath))
            {
                return Json(new { success = false, Message = "上传的Excel不包含数据" }, "text/html");
            }
            // ExcelSheetName returns an empty list on any failure to open the workbook, so an
            // unreadable file also ends here.
            List<string> sheetNames = ExcelSheetName(savePath);
            if (sheetNames.Count == 0)
            {
                return Json(new { success = false, Message = "上传的Excel不包含数据" }, "text/html");
            }

            try
            {
                //已第一个sheet为准,也就是固定格式为excel中第一个sheet，如果不是第一个sheet为数据，固定建立单据为单个sheet
                string sheetName = sheetNames[0];
                //创建连接对象
                string strConnection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + savePath + ";Extended Properties=Excel 8.0;";
                // Only the first sheet, in the order the schema table reports, is read. Its name
                // is bracketed so it can be used as a table name.
                OleDbDataAdapter oada = new OleDbDataAdapter("select * from [" + sheetName + "]", strConnection);
                DataSet dt = new DataSet();
                oada.Fill(dt);
                if (dt.Tables.Count == 0)
                {
                    return Json(new { success = false, Message = "上传的Excel不包含数据" }, "text/html");
                }
                DataTable tableexecl = dt.Tables[0];
                // Column names come from the header row, so Rows counts data rows only. A sheet
                // with zero or one data row is rejected.
                if (tableexecl.Rows.Count == 0 || tableexecl.Rows.Count == 1)
                {
                    return Json(new { success = false, Message = "上传的Excel不包含数据" }, "text/html");
                }
                // The first column header identifies the layout; any other header is refused
                // before the DAL sees the table.
                string firstColName = tableexecl.Columns[0].ColumnName;
                if (firstColName != "委托单位")
                {
                    return Json(new { success = false, Message = "上传的Excel不是标准的格式，请重新选择" }, "text/html");
                }
                #endregion

                #region 3.程序判断逻辑规则处理
                string errMsg = string.Empty;
                List<ValreRelBsHead> headList = null;
                // ImportExcelData validates and saves the rows. On failure it fills errMsg; on
                // success it fills headList with the created heads, which the reply counts in the
                // message and lists under "da".
                bool bo = ValreRelBs_HTDAL.ImportExcelData(Request, tableexecl, out errMsg, out headList);
                if (!bo)
                {
                    return Json(new { success = false, Message = errMsg }, "text/html");
                }
                #endregion
                return Json(new { success = true, Message = "上传成功，共生成" + Convert.ToString(headList.Count) + "个托单", da = headList.ToList() }, "text/html");
            }
            catch (Exception)
            {

                // Any exception from reading or importing, including one thrown inside the DAL, is
                // reported as a file read error, and its detail is dropped.
                return Json(new { success = false, Message = "读取Excel文件出错，请确认文件正确性" }, "text/html");
            }

        }
        /// <summary>
        /// 版本2：导入 1.关联客户单位、费用科目、收货地址 2.修改 导入垫资
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ContentResult File()
        {
            // Does the same upload and checks as FileBak, but accepts two header layouts and
            // serializes every reply into a ContentResult. The early failure messages carry
            // suffixes 01 to 04, so the step that failed can be told apart.
            JsonResponse jsonResult = new JsonResponse() { Success = false, Message = "" };
            if (Request.Files.Count != 1)
            {
                jsonResult.Success = false;
                jsonResult.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
            };

            HttpPostedFileBase file = Request.Files["file"];

            if (file == null)
            {
                jsonResult.Success = false;
                jsonResult.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
            }
            //1.文件上传存放
            //检查目录是否存在
           
            string path = Server.MapPath("../../UploadFiles/Bs");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            int fileLen = file.ContentLength;
            string strFileName = Path.GetFileName(file.FileName);
            //获得用户代码
            string userCode = CookieConfig.GetCookie_UserCode(Request);

            string ext = (Path.GetExtension(strFileName) ?? string.Empty).ToLowerInvariant();
            if (ext != ".xls" && ext != ".xlsx")
            {
                jsonResult.Success = false;
                jsonResult.Message = "上传的Excel不是标准的格式，请重新选择";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
            }
            // Same naming and overwrite rule as in FileBak.
            string savePath = path + "\\" + Path.GetFileName(userCode) + DateTime.Now.ToString("yyyyMMddHHmmssfff") + strFileName;
            if (System.IO.File.Exists(savePath))
            {
                System.IO.File.Delete(savePath);
            }

            file.SaveAs(savePath);
            #region 2.读取execl文件到dataset
            if (!System.IO.File.Exists(savePath))
            {
                jsonResult.Success = false;
                jsonResult.Message = "上传的Excel不包含数据01";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
            }
            List<string> sheetNames = ExcelSheetName(savePath);
            if (sheetNames.Count == 0)
            {
                jsonResult.Success = false;
                jsonResult.Message = "上传的Excel不包含数据02";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
            }

            try
            {
                //已第一个sheet为准,也就是固定格式为excel中第一个sheet，如果不是第一个sheet为数据，固定建立单据为单个sheet
                string sheetName = sheetNames[0];
                //创建连接对象
                string strConnection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + savePath + ";Extended Properties=Excel 8.0;";
                // As in FileBak, only the first listed sheet is read, with its header row
                // supplying the column names.
                OleDbDataAdapter oada = new OleDbDataAdapter("select * from [" + sheetName + "]", strConnection);
                DataSet dt = new DataSet();
                oada.Fill(dt);
                if (dt.Tables.Count == 0)
                {
                    jsonResult.Success = false;
                    jsonResult.Message = "上传的Excel不包含数据03";
                    return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
                }
                DataTable tableexecl = dt.Tables[0];
                if (tableexecl.Rows.Count == 0 || tableexecl.Rows.Count == 1)
                {
                    jsonResult.Success = false;
                    jsonResult.Message = "上传的Excel不包含数据04";
                    return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
                }
                string firstColName = tableexecl.Columns[0].ColumnName;
                // Two first-column headers are accepted. One creates new bills and the other
                // updates existing ones.
                if (firstColName != "委托单位" && firstColName != "运单号")
                {
                    jsonResult.Success = false;
                    jsonResult.Message = "上传的Excel不是标准的格式，请重新选择";
                    return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
                }
                #endregion

                #region 3.程序判断逻辑规则处理
                string errMsg = string.Empty;
                List<ValreRelBsHead> headList = new List<ValreRelBsHead>();
                bool bo = false;
                // The creation header routes to ImportExcelData and the other header to
                // ImportExcelUpdateData. Both report through errMsg and headList in the same way.
                if (firstColName == "委托单位")
                {
                    bo = ValreRelBs_HTDAL.ImportExcelData(Request, tableexecl, out errMsg, out headList);
                    if (!bo)
                    {
                        jsonResult.Success = false;
                        jsonResult.Message = errMsg;
                        return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
                    }
                }
                else
                {
                    bo = ValreRelBs_HTDAL.ImportExcelUpdateData(Request, tableexecl, out errMsg, out headList);
                    if (!bo)
                    {
                        jsonResult.Success = false;
                        jsonResult.Message = errMsg;
                        return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
                    }
                }
                #endregion
                // Both layouts share this reply: the headList count is placed in the message and
                // the list goes under "da".
                string strRet = JsonConvert.Serialize(new { success = true, Message = "上传成功，共生成" + Convert.ToString(headList.Count) + "个托单", da = headList.ToList() });
                return new ContentResult { Content = strRet };
            }
            catch (Exception)
            {
                // As in FileBak, any exception during reading or import is reduced to one generic
                // message.
                jsonResult.Success = false;
                jsonResult.Message = "读取Excel文件出错，请确认文件正确性";
                return new ContentResult { Content = JsonConvert.Serialize(jsonResult) };
            }

        }

        /// <summary>
        /// Lists the workbook's tables through the OLE DB schema, restricted to type TABLE. Column
        /// 2 of each schema row is TABLE_NAME. For a worksheet this carries a trailing $, and the
        /// callers pass it unchanged into the select.
        /// </summary>
        public List<string> ExcelSheetName(string filepath)
        {
            List<string> listSheet = new List<string>();
            try
            {
                string strConnection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties=Excel 8.0;";

                OleDbConnection Conn = new OleDbConnection(strConnection);
                Conn.Open();
                DataTable dt = Conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                Conn.Close();
                foreach (DataRow dr in dt.Rows)
                {
                    listSheet.Add(dr[2].ToString());
                }
            }
            catch (Exception)
            {
                // Any failure, such as an unreadable or non-workbook file, yields an empty list,
                // which callers treat as no data.
                return new List<string>();
            }
            return listSheet;

        }
    }
}
