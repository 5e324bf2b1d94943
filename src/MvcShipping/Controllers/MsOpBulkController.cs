/*
 * Serves the bulk-business pages: the view actions return pages, and the ContentResult actions
 * answer those pages with JSON text made by JsonConvert from MsOpBulkDAL reads and writes. Every
 * query action passes the client's condition through SqlCondition.Checked before the DAL gets it,
 * and the two header list actions also pass USERID, SHOWNAME and COMPANYID from Session. Header
 * saves and deletes go through ModelObjectDB. Detail and train-detail saves, audits and deletes go
 * through MsOpBulkDAL and, when that succeeds, call p_update_OVERKGS for the same bsno.
 * ImportDetail stores an uploaded Excel file on disk, finds its first sheet with ExcelSheetName,
 * reads it through OLE DB and hands the rows to one of three DAL import routines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models.MsOpBulk;
using CalbeRo.MvcShipping.Helper;
using System.Data;
using System.Data.OleDb;
using CalbeRo.MvcShipping.Comm;
using HcUtility.Comm;
using System.IO;
using HcUtility.Core;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.DAL.MsOpBulkDAL;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// Actions here return ContentResult holding the text from JsonConvert.Serialize, not a
    /// JsonResult, so the response body is exactly that serialized object.
    /// </summary>
    [JsonRequestBehavior]
    public class MsOpBulkController : Controller
    {
        /// <summary>
        /// Each parameterless action in this group only renders the view of the same name; those
        /// pages get their data from the JSON actions further down.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult HistryFeeIndex()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }
        public ActionResult StationKc()
        {
            return View();
        }
        public ActionResult ApplyFeeView()
        {
            return View();
        }
        public ActionResult StationKcDetail()
        {
            return View();
        }
        public ActionResult StationKcModify()
        {
            return View();
        }
        public ActionResult ReceiptEdit()
        {
            return View();
        }
        public ActionResult PiLiangFeeEdit()
        {
            return View();
        }
        public ActionResult FeeAmendEdit()
        {
            return View();
        }
        /// <summary>
        /// Pages in memory: the DAL returns every matching header row for the session user and
        /// company, and only the requested slice is serialized, while recordCount reports the full
        /// total for the grid's pager.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
                List<MsOpBulk> list = MsOpBulkDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
                // With start=20 and limit=10, rows 21 to 30 are returned; if fewer rows exist,
                // Skip and Take return a shorter or empty slice rather than failing.
                var items = list.Skip(start).Take(limit);
                string content = JsonConvert.Serialize(new { success = true, message = "查询成功", recordCount = list.Count, rows = items.ToList() });
                return new ContentResult
                {
                    Content = content
                };
        }

        /// <summary>
        /// Unlike GetDataList this neither pages nor counts; the DAL result is already a string and
        /// is placed in rows as it is.
        /// </summary>
        public ContentResult GetDataListStr(string sort, string condition)
        {

            string list = MsOpBulkDAL.GetDataListStr(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            string content = JsonConvert.Serialize(new { success = true, message = "查询成功", rows = list });
            return new ContentResult
            {
                Content = content
            };
        }

        /// <summary>
        /// Only handle "edit" reads from the database; any other handle, or an edit whose condition
        /// matches nothing, falls through to a blank record.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            MsOpBulk data = null;
            if (handle == "edit")
            {
                data = MsOpBulkDAL.GetData(SqlCondition.Checked(condition));
            }
            // A new or unmatched record still reaches the client as an object, with OP taken from
            // the session's SHOWNAME so the form opens with the current user filled in.
            if (data == null)
            {
                data = new MsOpBulk();
                data.OP = Convert.ToString(Session["SHOWNAME"]);
            }
            string content = JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult
            {
                Content = content
            };
        }
        /// <summary>
        /// Returns all detail rows for the condition in the given sort, with recordCount equal to
        /// the list length and no paging.
        /// </summary>
        public ContentResult GetBodyList(string condition, string sort)
        {
                List<MsOpBulkDetail> list = MsOpBulkDAL.GetBodyList(SqlCondition.Checked(condition), sort);
                string content = JsonConvert.Serialize(new { success = true, message = "查询成功", recordCount = list.Count, rows = list.ToList() });
                return new ContentResult
                {
                    Content = content
                };
        }
        /// <summary>
        /// Same shape as GetBodyList but for train detail rows.
        /// </summary>
        public ContentResult GetBodyListTrain(string condition, string sort)
        {
            List<MsOpBulkTrainDetail> list = MsOpBulkDAL.GetBodyListTrain(SqlCondition.Checked(condition), sort);
            string content = JsonConvert.Serialize(new { success = true, message = "查询成功", recordCount = list.Count, rows = list.ToList() });
            return new ContentResult
            {
                Content = content
            };
        }
        /// <summary>
        /// A single model is returned in rows, so recordCount is fixed at 1 instead of coming from
        /// a list.
        /// </summary>
        public ContentResult GetStationKc(string condition)
        {
            MsOpBulkStationKc model = MsOpBulkDAL.GetStationKc(SqlCondition.Checked(condition));
            string content = JsonConvert.Serialize(new { success = true, message = "查询成功", recordCount = 1, rows = model });
            return new ContentResult
            {
                Content = content
            };
        }
        /// <summary>
        /// The list is returned in rows with recordCount still set to 1, not to the number of
        /// items.
        /// </summary>
        public ContentResult GetStationKcList(string condition)
        {
            List<MsOpBulkStationKc> list = MsOpBulkDAL.GetStationKcList(SqlCondition.Checked(condition));
            string content = JsonConvert.Serialize(new { success = true, message = "查询成功", recordCount = 1, rows = list });
            return new ContentResult
            {
                Content = content
            };
        }
        public ContentResult GetStationKcDetail(string condition, string sort)
        {
            List<MsOpBulkStationKcDetail> list = MsOpBulkDAL.GetStationKcDetail(SqlCondition.Checked(condition), sort);
            string content = JsonConvert.Serialize(new { success = true, message = "查询成功", recordCount = list.Count, rows = list.ToList() });
            return new ContentResult
            {
                Content = content
            };
        }

        /// <summary>
        /// Saves, updates or deletes one header: opstatus "add" inserts, "edit" updates, and any
        /// other value marks the record for deletion before the same db.Save call.
        /// </summary>
        public ContentResult Save(string opstatus, string data, string data2)
        {
            // The form arrives as two JSON objects and is merged into one: data {"A":1} becomes
            // {"A":1, and data2 {"B":2} becomes "B":2}, giving {"A":1,"B":2}.
            MsOpBulk pageData = JsonConvert.Deserialize<MsOpBulk>(data.Replace("}", ",") + data2.Replace("{", ""));
            bool bAllowSave = true;
            string sTile = "";
            // A BSNO of "*" marks a record without a key yet, so a new GUID is assigned before
            // numbering and saving.
            if (pageData.BSNO == "*")
            {
                pageData.BSNO = System.Guid.NewGuid().ToString();
            }
            //生成工号
            if (pageData.CUSTNO == "")
            {
                // The code rule is applied only when CUSTNO is empty and MsBaseInfoDAL reports
                // that rule as in use; otherwise the empty CUSTNO is saved as it is.
                if (true==MsBaseInfoDAL.GetRuleUse("委托编号", "6"))
                {
                    pageData.CUSTNO = MsOpBulkDAL.getCodeRule("委托编号", "CUSTNO", pageData.BSDATE.ToString().Trim(), pageData.ACCDATE.ToString().Trim(), Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
                }
            }
            // Both empty and null CORPID fall back to the session company, so every saved header
            // carries a company.
            if (pageData.CORPID == "" || pageData.CORPID==null)
            {
                pageData.CORPID = Convert.ToString(Session["COMPANYID"]);
            }
            // On add, INPUTBY and BSDATE are overwritten from the session and the clock, whatever
            // the client sent; on edit they keep the posted values.
            if (opstatus == "add")
            {                
                pageData.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
                pageData.BSDATE = System.DateTime.Now;
                pageData.DbOperationType = DbOperationType.ADD;
            }
            else if (opstatus == "edit")
            {
                pageData.DbOperationType = DbOperationType.UPDATE;
                pageData.ModelUIStatus = "E";
            }
            else
            {
                pageData.DbOperationType = DbOperationType.DELETE;
            }

            // ORDERNO must be unique among other headers: rows with the same ORDERNO but a
            // different BSNO are counted, and any match blocks the save.
            if (pageData.ORDERNO != "" && pageData.ORDERNO != null)
            {
                // Single quotes are doubled before being placed in the condition, so an ORDERNO of
                // O'1 is matched as 'O''1'; a null BSNO becomes an empty string.
                int count = MsOpBulkDAL.GetRdCount("BSNO<>'" + (pageData.BSNO ?? "").Replace("'", "''") + "' AND ORDERNO='" + pageData.ORDERNO.Replace("'", "''") + "'");
                if (count != 0)
                {
                    bAllowSave = false;
                    sTile = "订舱编号";
                }
            }
            if (bAllowSave)
            {
                ModelObjectDB db = new ModelObjectDB();
                // The empty second argument is passed to ModelObjectDB.Save as given.
                DBResult result = db.Save(pageData, "");
                string sCheckBsno=pageData.BSNO;
                // After saving, the header is read back by BSNO so the client receives the stored
                // record, including a generated BSNO or CUSTNO, together with the save's Success
                // and Message.
                JsonResponse JsonResponse = new JsonResponse
                {
                    Success = result.Success,
                    Message = result.Message,
                    Data = MsOpBulkDAL.GetData("BSNO='"+ (sCheckBsno ?? "").Replace("'", "''") + "'")
                };

                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(JsonResponse)                   
                };             
            }
            else
            {
                // When the ORDERNO check fails nothing is written, and the message names the
                // duplicated field.
                JsonResponse jsonResponse = new JsonResponse
                {
                    Success = false,
                    Message = sTile+"重复,不允许保存！"
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonResponse)
                };
            }
        }
        /// <summary>
        /// Saves a list of detail rows for bsno through the DAL with false as its third argument.
        /// </summary>
        public ContentResult SaveDetail(string bsno, string body)
        {
            List<MsOpBulkDetail> body2 = JsonConvert.Deserialize<List<MsOpBulkDetail>>(body);
            DBResult result = new DBResult();
            // If body deserializes to null the DAL is not called, and the reply carries the
            // Success and Message of a freshly constructed DBResult.
            if (body2 != null)
            {
                result = MsOpBulkDAL.SaveDetail(bsno,body2,false);
                if (result.Success)
                {                   
                    MsOpBulkDAL.p_update_OVERKGS(bsno);
                }
            }
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };
        }
        /// <summary>
        /// Audits or un-audits all detail rows of bsno according to the audit flag, then calls
        /// p_update_OVERKGS when the DAL reports success.
        /// </summary>
        public ContentResult AuditDetail(string bsno, bool audit)
        {
            DBResult result = new DBResult();
            result = MsOpBulkDAL.AuditDetail(bsno, audit);
            if (result.Success)
            {
                MsOpBulkDAL.p_update_OVERKGS(bsno);
            }
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };
        }

        /// <summary>
        /// Deletes the posted detail rows; bsno is used only for the p_update_OVERKGS call after a
        /// successful delete, not to choose the rows.
        /// </summary>
        public ContentResult DeleteDetail(string bsno, string body)
        {
            List<MsOpBulkDetail> body2 = JsonConvert.Deserialize<List<MsOpBulkDetail>>(body);
            DBResult result = new DBResult();
            if (body2 != null)
            {
                result = MsOpBulkDAL.DeleteDetail(body2);
                if (result.Success)
                {
                    MsOpBulkDAL.p_update_OVERKGS(bsno);
                }
            }
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };
        }

        /// <summary>
        /// Train-detail version of SaveDetail with the same null and success handling.
        /// </summary>
        public ContentResult SaveTrainDetail(string bsno, string body)
        {
            List<MsOpBulkTrainDetail> body2 = JsonConvert.Deserialize<List<MsOpBulkTrainDetail>>(body);
            DBResult result = new DBResult();
            if (body2 != null)
            {
                result = MsOpBulkDAL.SaveTrainDetail(bsno, body2, false);
                if (result.Success)
                {
                    MsOpBulkDAL.p_update_OVERKGS(bsno);
                }
            }
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };
        }
        /// <summary>
        /// Train-detail version of AuditDetail.
        /// </summary>
        public ContentResult AuditTrainDetail(string bsno, bool audit)
        {
            DBResult result = new DBResult();
            result = MsOpBulkDAL.AuditTrainDetail(bsno, audit);
            if (result.Success)
            {
                MsOpBulkDAL.p_update_OVERKGS(bsno);
            }
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };
        }

        /// <summary>
        /// Train-detail version of DeleteDetail; the rows to delete come from body and bsno only
        /// drives p_update_OVERKGS.
        /// </summary>
        public ContentResult DeleteTrainDetail(string bsno, string body)
        {
            List<MsOpBulkTrainDetail> body2 = JsonConvert.Deserialize<List<MsOpBulkTrainDetail>>(body);
            DBResult result = new DBResult();
            if (body2 != null)
            {
                result = MsOpBulkDAL.DeleteTrainDetail(body2);
                if (result.Success)
                {
                    MsOpBulkDAL.p_update_OVERKGS(bsno);
                }
            }
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };
        }
        /// <summary>
        /// A header can be deleted only when GetFeeCount reports no fees for its BSNO; otherwise
        /// the reply asks the user to delete the fees first and nothing is removed.
        /// </summary>
        public ContentResult Delete(string data)
        {
            MsOpBulk pageData = JsonConvert.Deserialize<MsOpBulk>(data);
            bool isFees = MsOpBulkDAL.GetFeeCount(pageData.BSNO);
            JsonResponse jsonResponse;
            if (isFees)
            {
                jsonResponse = new JsonResponse
                {
                    Success = false,
                    Message = "此票业务存在费用，请先删除费用才能删除此票业务！"
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonResponse)
                };
            }
            else
            {

                // The header is deleted first, and its detail rows are removed through
                // DeleteDetail only if that succeeded, so a failed header delete leaves the
                // details in place.
                ModelObjectDB db = new ModelObjectDB();
                DBResult result = db.Delete(pageData);
                if (result.Success)
                {
                    MsOpBulkDAL.DeleteDetail(pageData);
                }
                // The reply reports only the header delete; the DeleteDetail result is not
                // returned to the client.
                jsonResponse = new JsonResponse
                {
                    Success = result.Success,
                    Message = result.Message
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonResponse)
                };
            }
        }
        /// <summary>
        /// Same load-or-blank rule as GetData, for the stock-adjustment record: only handle "edit"
        /// reads, and a blank record gets OP from the session.
        /// </summary>
        public ContentResult GetKcModifyData(string handle, string condition)
        {
            MsOpBulkKcModify data = null;
            if (handle == "edit")
            {
                data = MsOpBulkDAL.GetKcModifyData(SqlCondition.Checked(condition));
            }
            if (data == null)
            {
                data = new MsOpBulkKcModify();
                data.OP = Convert.ToString(Session["SHOWNAME"]);
            }
            string content = JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult
            {
                Content = content
            };
        }
        /// <summary>
        /// Only "add" sets the operation type and OP; for any other opstatus the DbOperationType is
        /// whatever the deserialized model holds when db.Save runs.
        /// </summary>
        public ContentResult SaveKcModify(string opstatus, string data)
        {
            MsOpBulkKcModify pageData = JsonConvert.Deserialize<MsOpBulkKcModify>(data);

            if (opstatus == "add")
            {
                pageData.OP = Convert.ToString(Session["SHOWNAME"]);
                pageData.DbOperationType = DbOperationType.ADD;
            }

            ModelObjectDB db = new ModelObjectDB();
            DBResult result = db.Save(pageData, "");
            
            // The record is read back by GID after the save, with quotes doubled, so the client
            // sees the stored values alongside the save result.
            string sGID = pageData.GID;

            JsonResponse JsonResponse = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpBulkDAL.GetKcModifyData("GID='"+ (sGID ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult()
            {
                Content = JsonConvert.Serialize(JsonResponse)
            };
        }
        /// <summary>
        /// Deletes one stock detail row through the DAL; a body that deserializes to null skips the
        /// DAL and returns a fresh DBResult's values.
        /// </summary>
        public ContentResult DeleteKcModify(string data)
        {
            MsOpBulkStationKcDetail pageData = JsonConvert.Deserialize<MsOpBulkStationKcDetail>(data);
            DBResult result = new DBResult();
            if (pageData != null)
            {
                result = MsOpBulkDAL.DeleteKcModifyDetail(pageData);
            }
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };
        }

        /// <summary>
        /// Imports detail rows from one uploaded Excel file; each check below returns a failure
        /// reply at once, so later steps may rely on a single file with an .xls or .xlsx name, a
        /// saved copy on disk, at least one sheet and more than one row read.
        /// </summary>
        [HttpPost]
        public ContentResult ImportDetail()
        {
            JsonResponse response = new JsonResponse
            {
                Success = false,
                Message = ""
            };
            // Exactly one uploaded file is required; zero files or several are both rejected.
            if (Request.Files.Count != 1)
            {
                response.Success = false;
                response.Message = "请选择上传的文件";
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(response)
                };
            }
            // The file is looked up under the form field name LoadExcel, so a single file posted
            // under another name gets null here.
            HttpPostedFileBase excelFile = Request.Files["LoadExcel"];
            if (excelFile == null)
            {
                response.Success = false;
                response.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(response)
                };
            }
            // The upload folder is resolved relative to the request path and created when missing.
            string dirPath = Server.MapPath("../../UploadFiles/BulkDetail");
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
            int fileContentLength = excelFile.ContentLength;
            string fileName = Path.GetFileName(excelFile.FileName);
            // The extension is lowercased before comparison, so .XLS and .Xlsx are accepted.
            string fileExt = (Path.GetExtension(fileName) ?? "").ToLower();
            if (fileExt != ".xls" && fileExt != ".xlsx")
            {
                response.Success = false;
                response.Message = "请选择Excel文件上传";
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(response)
                };
            }
            string bsno = Request.Form["bsno"];
            string updatetype = Request.Form["updatetype"];
            
            string user = CookieConfig.GetCookie_UserCode(Request);
            // The stored name is the user code, then a yyyyMMddHHmmssfff timestamp of 17 digits,
            // then the original file name, which keeps repeated uploads of the same file from
            // landing on one path.
            string filePath = dirPath + "\\" + user + DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;
            if (System.IO.File.Exists(filePath))
            {
                System.IO.File.Delete(filePath);
            }
            excelFile.SaveAs(filePath);

            //判断文件是否上传成功，如果失败，直接返回，不进行数据处理
            if (!System.IO.File.Exists(filePath))
            {
                response.Success = false;
                response.Message = "上传的Excel不包含数据01";
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(response)
                };
            }
            // ExcelSheetName returns an empty list on any error, so an unreadable file ends up
            // here as "no data" rather than as an exception.
            List<string> hzmcList = ExcelSheetName(filePath);

            if (hzmcList.Count == 0)
            {
                response.Success = false;
                response.Message = "上传的Excel不包含数据02";
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(response)
                };
            }

            try
            {
                string sheetName = hzmcList[0];
                string connStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filePath + ";Extended Properties=Excel 8.0;";
                // .xlsx files use the ACE 12.0 provider with HDR=Yes; other files use Jet 4.0 with
                // Excel 8.0.
                if (filePath.ToLower().IndexOf(".xlsx") > 0)
                {
                    connStr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + filePath + ";Extended Properties=\"Excel 12.0 Xml;HDR=Yes\"";
                }
                // Only the first sheet from the schema list is read, over columns A to N starting
                // at A1; with OLE DB, Excel sheet names usually end in $, so the range reads as
                // [Sheet1$A1:N].
                OleDbDataAdapter ada = new OleDbDataAdapter
                    ("select * from [" + sheetName + "A1:N]", connStr);
                DataSet ds = new DataSet();
                ada.Fill(ds);
                if (ds.Tables.Count == 0)
                {
                    response.Success = false;
                    response.Message = "上传的Excel不包含数据03";
                    return new ContentResult()
                    {
                        Content = JsonConvert.Serialize(response)
                    };

                }
                DataTable tb1 = ds.Tables[0];
                // Tables with no rows or with a single row are both refused as empty.
                if (tb1.Rows.Count == 0 || tb1.Rows.Count == 1)
                {
                    response.Success = false;
                    response.Message = "上传的Excel不包含数据04";
                    return new ContentResult()
                    {
                        Content = JsonConvert.Serialize(response)
                    };
                }
                

                string errMsg = string.Empty;
                bool brun = false;
                List<MsOpBulkDetail> listDetail;
                
                // updatetype "1" uses ImportDetailData and "2" uses ImportTruckDetailData; any
                // other value, including a missing one, falls through to ImportTrainDetailData.
                if (updatetype == "1")
                {
                    brun = MsOpBulkDAL.ImportDetailData(bsno, Request, tb1, out errMsg, out listDetail);
                }
                else if (updatetype == "2")
                {//汽运导入
                    brun = MsOpBulkDAL.ImportTruckDetailData(bsno, Request, tb1, out errMsg, out listDetail);
                }
                else
                {
                    brun = MsOpBulkDAL.ImportTrainDetailData(bsno, Request, tb1, out errMsg, out listDetail);
                }
                // When the DAL import reports failure its error text is passed on as the message
                // and no rows are returned.
                if (!brun)
                {
                    response.Success = false;
                    response.Message = errMsg;
                    return new ContentResult()
                    {
                        Content = JsonConvert.Serialize(response)
                    };
                }
                // The success message includes the number of imported rows, and the rows
                // themselves are sent back in data.
                string jsonData = JsonConvert.Serialize(new
                {
                    success = true,
                    message = "上传成功，共生成"+Convert.ToString(listDetail.Count)+"个托单",
                    data = listDetail.ToList()
                });
                return new ContentResult
                {
                    Content = jsonData
                };

            }
            catch (Exception)
            {
                // Any exception while reading the sheet or importing is reported as one generic
                // file-format message, with the exception itself dropped.
                response.Success = false;
                response.Message = "读取Excel文件出错，请确认文件正确性";
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(response)
                };
            }
        }
        /// <summary>
        /// Lists the table names that OLE DB reports for the workbook, in the order the provider
        /// returns them, picking the provider by the .xlsx test as ImportDetail does.
        /// </summary>
        public List<string> ExcelSheetName(string filepath)
        {
            List<string> _arrSheetName = new List<string>();
            try
            {
                string connStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath +
                                 ";Extended Properties=Excel 8.0;";
                if (filepath.ToLower().IndexOf(".xlsx") > 0)
                {
                    connStr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + filepath + ";Extended Properties=\"Excel 12.0 Xml;HDR=Yes\"";
                }
                OleDbConnection myConn = new OleDbConnection(connStr);
                myConn.Open();
                // The restriction array filters the schema rows to type TABLE; in that schema
                // table, column index 2 holds the table name.
                DataTable dt = myConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables,
                    new object[] { null, null, null, "TABLE" });
                myConn.Close();
                foreach (DataRow row in dt.Rows)
                {
                    _arrSheetName.Add(row[2].ToString());
                }
            }
            catch (Exception)
            {
                // Any failure to open or read the workbook yields an empty list, which callers
                // treat as a file without data.
                return new List<string>();
            }
            return _arrSheetName;
        }
    }
}
