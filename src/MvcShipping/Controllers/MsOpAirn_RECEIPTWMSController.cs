/*
 * Serves the pages and JSON endpoints for a receipt record made of a header and its detail rows:
 * header listing, single-header lookup, detail listing, a combined save, a detail-only save and an
 * Excel import. The queries read through MsOpAirn_RECEIPTWMSDAL, load every matching row and cut
 * the requested page in memory. Save writes the header with its added and deleted detail rows
 * through ModelObjectRepository. When detail input was sent and that save succeeded, it then
 * writes one status-history row per detail. The upload action stores the file under
 * UploadFiles/Bs, reads its first sheet through the Jet OLE DB provider and hands the rows to
 * MsOpAirn_FreightDAL.ImportExcelData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.DAL.MsOpAirnDAL;
using CalbeRo.MvcShipping.Models.MsOpAirn;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.TruckMng.Comm.Cookie;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using System.Data.OleDb;
using System.Data;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsOpAirn_RECEIPTWMSController : Controller
    {
        #region 页面...
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }
        #endregion

        #region 多表头逻辑
        /// <summary>
        /// 获取多表头列表数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Every matching row is loaded and the page is cut in memory, so Total is the full
            // match count; e.g. start 20 and limit 10 over 45 rows return rows 21 to 30 with Total
            // 45.
            List<MsOpAirn_RECEIPTWMSmb> list = MsOpAirn_RECEIPTWMSDAL.GetDataList(SqlCondition.Checked(condition), sort);
            var data = list.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Total = list.Count,
                Data = data.ToList()
            });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// 获取多表头表头数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            MsOpAirn_RECEIPTWMSmb result = null;
            // The handle 'add' builds an unsaved blank header with a fresh GID and runs no query;
            // any other handle loads the first row matching the condition.
            if (handle == "add")
            {
                result = new MsOpAirn_RECEIPTWMSmb();
                result.GID = Guid.NewGuid().ToString();
            }
            else
            {
                string sort = "";
                List<MsOpAirn_RECEIPTWMSmb> list = MsOpAirn_RECEIPTWMSDAL.GetDataList(SqlCondition.Checked(condition), sort);
                if (list.Count > 0)
                    result = list[0];
                // When nothing matches, the reply still says Success true and carries an empty
                // entity whose GID is unset.
                if (result == null)
                {
                    result = new MsOpAirn_RECEIPTWMSmb();
                }
            }
            string data = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Entity = result
            });
            return new ContentResult { Content = data };
        }

        /// <summary>
        /// 获取多表头明细数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBodyList(int start, int limit, string sort, string condition)
        {
            // Detail rows come back as MsOpAirn_RECEIPTmb and are paged the same in-memory way as
            // in GetDataList.
            List<MsOpAirn_RECEIPTmb> list = MsOpAirn_RECEIPTWMSDAL.GetBodyList(SqlCondition.Checked(condition), sort);
            var data = list.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Total = list.Count,
                Data = data.ToList()
            });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// 保存多表头数据
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <param name="DetailBody"></param>
        /// <param name="DetailDelBody"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string DetailBody, string DetailDelBody)
        {
            // The three JSON strings carry the header, the detail rows to add or change, and the
            // detail rows to delete.
            MsOpAirn_RECEIPTWMSmb addentity = JsonConvert.Deserialize<MsOpAirn_RECEIPTWMSmb>(data);
            List<MsOpAirn_RECEIPTmb> Detailentity = JsonConvert.Deserialize<List<MsOpAirn_RECEIPTmb>>(DetailBody);
            List<MsOpAirn_RECEIPTmb> DeldDetaillist = JsonConvert.Deserialize<List<MsOpAirn_RECEIPTmb>>(DetailDelBody);
            // The session's operator name and the current time are stamped on the header only when
            // some detail input was sent; a header-only save keeps whatever OP and OPDATE the
            // client posted.
            if (!string.IsNullOrEmpty(DetailBody)
                || !string.IsNullOrEmpty(DetailDelBody))
            {
                addentity.OP = Convert.ToString(Session["SHOWNAME"]);
                addentity.OPDATE = DateTime.Now.ToString();
            }


            // opstatus picks the operation: 'add' also replaces any client GID with a new one,
            // 'edit' updates, and any other value, null included, deletes.
            if (opstatus == "add")
            {
                addentity.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                addentity.ModelUIStatus = "I";
                addentity.GID = Guid.NewGuid().ToString();

               
            }
            else if (opstatus == "edit")
            {
                addentity.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                addentity.ModelUIStatus = "E";
            }
            else
            {
                addentity.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }

            ModelObjectRepository reporders = new ModelObjectRepository();
            // The header and both detail lists go to a single repository Save call, and that
            // call's result alone sets Success and Message in the response.
            var result = reporders.Save(addentity, ModelObjectConvert<MsOpAirn_RECEIPTmb>.ToModelObjectList(Detailentity)
                , ModelObjectConvert<MsOpAirn_RECEIPTmb>.ToModelObjectList(DeldDetaillist));

            List<MsOpAirn_RECEIPTDOmb> RECEIPThiststatuslist;
            // History is written only after the main save succeeded, and only when detail input
            // was sent.
            if (result.Success
                && (!string.IsNullOrEmpty(DetailBody) || !string.IsNullOrEmpty(DetailDelBody))
                )
            {
                RECEIPThiststatuslist = new List<MsOpAirn_RECEIPTDOmb>();
                if (!string.IsNullOrEmpty(DetailBody))
                {
                    foreach (var item in Detailentity)
                    {
                        var iteminfo = item;
                        var model = new MsOpAirn_RECEIPTDOmb();
                        // Each history row gets its own new GID and links back to its detail row
                        // through R_GID, copying the detail's fields as the client posted them.
                        model.GID = Guid.NewGuid().ToString();
                        model.R_GID = iteminfo.GID;
                        model.BSNO = "";
                        model.CUSTOMERNAME = iteminfo.CUSTOMERNAME;
                        model.FIRSTCODE = iteminfo.FIRSTCODE;
                        model.RECEIPTNO = iteminfo.RECEIPTNO;
                        model.TOTALNO = iteminfo.TOTALNO;
                        model.RTYPE = iteminfo.RTYPE;
                        model.ISBAOCANG = iteminfo.ISBAOCANG;
                        model.RSTATUS = iteminfo.RSTATUS;
                        model.OP = iteminfo.OP;
                        model.OPDATE = iteminfo.OPDATE;
                        model.REMARK = iteminfo.REMARK;
                        model.ISWMS = iteminfo.ISWMS;
                        RECEIPThiststatuslist.Add(model);

                    }
                }

                if (!string.IsNullOrEmpty(DetailDelBody) && DeldDetaillist != null)
                {
                    foreach (var item in DeldDetaillist)
                    {
                        var iteminfo = item;
                        var model = new MsOpAirn_RECEIPTDOmb();
                        model.GID = Guid.NewGuid().ToString();
                        model.R_GID = iteminfo.GID;
                        model.BSNO = "";
                        model.CUSTOMERNAME = iteminfo.CUSTOMERNAME;
                        model.FIRSTCODE = iteminfo.FIRSTCODE;
                        model.RECEIPTNO = iteminfo.RECEIPTNO;
                        model.TOTALNO = iteminfo.TOTALNO;
                        model.RTYPE = iteminfo.RTYPE;
                        model.ISBAOCANG = iteminfo.ISBAOCANG;
                        // Rows from the delete list are logged with a fixed deleted status in
                        // place of their posted RSTATUS.
                        model.RSTATUS = "删除";
                        model.OP = iteminfo.OP;
                        model.OPDATE = iteminfo.OPDATE;
                        model.REMARK = iteminfo.REMARK;
                        model.ISWMS = iteminfo.ISWMS;
                        RECEIPThiststatuslist.Add(model);

                    }
                }
                ModelObjectRepository repordersgRECEIPT = new ModelObjectRepository();

                // History rows are saved with the header GID passed as the BSNO key and no delete
                // list; the outcome of this second save does not change the response.
                var resultBSNO = repordersgRECEIPT.SaveComm("BSNO", addentity.GID
                  , ModelObjectConvert<MsOpAirn_RECEIPTDOmb>.ToModelObjectList(RECEIPThiststatuslist)
                  , null);
            }

            var returnData = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsOpAirn_RECEIPTWMSDAL.GetData("GID='" + (addentity.GID ?? "").Replace("'", "''") + "'")
            };
            return new ContentResult { Content = JsonConvert.Serialize(returnData) };
        }
        #endregion

        /// <summary>
        /// 提交明细数据
        /// </summary>
        /// <param name="BSNO"></param>
        /// <param name="DetailBody"></param>
        /// <param name="DetailDelBody"></param>
        /// <returns></returns>
        public ContentResult MakeDetail(string BSNO, string DetailBody, string DetailDelBody)
        {
            List<MsOpAirn_RECEIPTmb> Detailentity = JsonConvert.Deserialize<List<MsOpAirn_RECEIPTmb>>(DetailBody);
            List<MsOpAirn_RECEIPTmb> DeldDetaillist = JsonConvert.Deserialize<List<MsOpAirn_RECEIPTmb>>(DetailDelBody);
            var repordersg = new ModelObjectRepository();

            // Unlike Save, this writes only the detail adds and deletes under the given BSNO, with
            // no header change and no history rows.
            var result = repordersg.SaveComm("BSNO", BSNO
               , ModelObjectConvert<MsOpAirn_RECEIPTmb>.ToModelObjectList(Detailentity)
               , ModelObjectConvert<MsOpAirn_RECEIPTmb>.ToModelObjectList(DeldDetaillist));


            var returnData = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = null
            };
            return new ContentResult { Content = JsonConvert.Serialize(returnData) };
        }

        /// <summary>
        /// 文件上传
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ContentResult File()
        {
            var result = new JsonResponse() { Success = false, Message = "" };
            // Exactly one posted file is accepted; it must arrive in the form field named file,
            // and GID and AIRLINES come from the form as keys for the import.
            if (Request.Files.Count != 1)
            {
                result.Success = false;
                result.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }

            HttpPostedFileBase file = Request.Files["file"];
            string GID = Request.Form["GID"].ToString().Trim();
            string AIRLINES = Request.Form["AIRLINES"].ToString().Trim();

            if (file == null)
            {
                result.Success = false;
                result.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }

            // The folder is resolved relative to the request path and created on first use.
            string path = Server.MapPath("../../UploadFiles/Bs");


            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            var size = file.ContentLength;
            var filename = System.IO.Path.GetFileName(file.FileName);
            // The extension check ignores case, so .XLSX passes; any other type is refused before
            // anything is written to disk.
            var fileext = (System.IO.Path.GetExtension(filename) ?? "").ToLowerInvariant();
            if (fileext != ".xls" && fileext != ".xlsx")
            {
                result.Success = false;
                result.Message = "请选择Excel文件上传";
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }
            string usercode = CookieConfig.GetCookie_UserCode(Request);
            // The stored name is the user code, then a 17-digit timestamp down to milliseconds,
            // then the original name, so repeated uploads of one file by one user get distinct
            // names; the file is kept after the import.
            string file_path = path + "\\" + usercode + DateTime.Now.ToString("yyyyMMddHHmmssfff") + filename;

            if (System.IO.File.Exists(file_path))
            {
                System.IO.File.Delete(file_path);
            }
            file.SaveAs(file_path);


            if (!System.IO.File.Exists(file_path))
            {
                result.Success = false;
                result.Message = "上传的Excel不包含数据01";
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }

            // An empty sheet list also covers a file the provider could not open, because
            // ExcelSheetName turns errors into an empty list.
            List<string> shs = ExcelSheetName(file_path);
            if (shs.Count() == 0)
            {
                result.Success = false;
                result.Message = file_path + " 上传的Excel不包含数据02";
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }

            try
            {
                string tablename = shs[0];
                string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file_path + ";Extended Properties=Excel 8.0;";
                // Only the first sheet the schema returns is read, over columns A to AA starting
                // at row 2; with the provider's default header handling, row 2 supplies the column
                // names and data begins at row 3.
                OleDbDataAdapter myCommand = new OleDbDataAdapter("select * from [" + tablename + "A2:AA]", strCon);
                DataSet myDataSet = new DataSet();
                myCommand.Fill(myDataSet);

                if (myDataSet.Tables.Count == 0)
                {
                    result.Success = false;
                    result.Message = "上传的Excel不包含数据03";
                    return new ContentResult { Content = JsonConvert.Serialize(result) };
                }
                DataTable Results = myDataSet.Tables[0];
                // A single row is refused as well, so the import needs at least two data rows.
                if (Results.Rows.Count == 0 || Results.Rows.Count == 1)
                {
                    result.Success = false;
                    result.Message = "上传的Excel不包含数据04";
                    return new ContentResult { Content = JsonConvert.Serialize(result) };
                }


                string Message = string.Empty;
                int AddCount = 0;
                int UpdateCount = 0;
                string addbillmessage = "";

                List<MsOpAirn_Freight_Detailmb> lostInfos;
                // The DAL maps the rows and reports its counts and message through out parameters;
                // a false return sends its message back as the failure.
                var inresult = MsOpAirn_FreightDAL.ImportExcelData(Request, Results, out Message,
                 out AddCount, out UpdateCount, GID, AIRLINES, out addbillmessage, out lostInfos);
                if (inresult == false)
                {
                    result.Success = false;
                    result.Message = Message;
                    return new ContentResult { Content = JsonConvert.Serialize(result) };
                }
                // The processed total shown to the user is lostInfos.Count, and those same rows
                // are returned as Data.
                var showresult = new
                {
                    Success = true,
                    Message = "上传成功，共处理" + Convert.ToString(lostInfos.Count) + "条记录,其中新增"
                    + Convert.ToString(AddCount) + "个,更新" + Convert.ToString(UpdateCount) + "个。" + addbillmessage,
                    Data = lostInfos.ToList()
                };

                string HstoreResult = JsonConvert.Serialize(showresult);


                return new ContentResult { Content = HstoreResult };

            }
            catch (Exception ex)
            {
                // Errors from the provider or from the import come back as a failure message that
                // includes the exception text.
                result.Success = false;
                result.Message = "读取Excel文件出错 " + ex.Message;
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }

        }


        /// <summary>
        /// 通过excel的路径获取到excel中所有的sheet的名字
        /// </summary>
        /// <param name="filepath">excel路径</param>
        /// <returns>List<string></returns>
        public List<string> ExcelSheetName(string filepath)
        {
            List<string> ls = new List<string>();
            try
            {
                string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties=Excel 8.0;";
                OleDbConnection conn = new OleDbConnection(strConn);
                conn.Open();

                // Limiting TABLE_TYPE to TABLE lists the worksheets; column 2 of the schema table
                // is TABLE_NAME, and for a sheet it ends in $, which the range suffix in File
                // relies on.
                System.Data.DataTable shcemaTable =
                   conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                conn.Close();
                foreach (DataRow row in shcemaTable.Rows)
                {
                    ls.Add(row[2].ToString());
                }
            }
            catch (Exception)
            {
                // Any failure while opening or reading the schema gives an empty list rather than
                // an exception.
                return new List<string>();
            }
            return ls;
        }


    }
}
