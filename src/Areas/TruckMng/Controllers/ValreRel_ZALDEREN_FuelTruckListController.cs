/*
 * Handles fleet fuel records and the spreadsheet import behind them. File saves the uploaded sheet
 * and reads the first sheet through Jet OLE DB. ZALDEREN_ExcelData turns each row into an import
 * record and keeps rows only for registered trucks. GetFuelDateInputList lists those import rows.
 * AddZALDERENFuel and DelZALDERENFuel link rows to a fuel bill or unlink them, and then call
 * MakeFuel on the bill. Save, Delete and DeleteDetail manage the bills and the unlinked rows, with
 * the BSNO column holding the bill's GID as the link between the two tables.
 */
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.TruckMng.DAL.ValreRel_Port;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using HcUtility.Core;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Mvc;
namespace CalbeRo.Areas.TruckMng.Controllers
{  
    /// <summary>
    /// 车队加油导入
    /// </summary>
    public class ValreRel_ZALDEREN_FuelTruckListController : Controller
    {
        //
        // GET: /TruckMng/ValreRel_ZALDEREN_FuelTruckList/
        public ActionResult Index()
        {
            return View();
        }

        //
        // GET: /TruckMng/ValreRel_ZALDEREN_FuelTruckList/Edit
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 取得数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The data layer returns every matching row, and paging is done here in memory: for
            // start=20 and limit=10, items 20–29 are returned, while totalCount is the size of the
            // full list.
            List<Areas.TruckMng.Models.ValreRel_Port.ValreRel_ZALDERENFuelmb> list = Areas.TruckMng.DAL.ValreRel_Port.ValreRel_ADLDAL.GetDataList(condition, sort);
            var list2 = list.Skip(start).Take(limit);
            string Json = JsonConvert.Serialize(new { success = true, msg = "查询成功", totalCount = list.Count, data = list2.ToList<Areas.TruckMng.Models.ValreRel_Port.ValreRel_ZALDERENFuelmb>() });
            return new ContentResult { Content = Json };
        }

        /// <summary>
        /// 取得数据
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            Areas.TruckMng.Models.ValreRel_Port.ValreRel_ZALDERENFuelmb obj = null;
            // "add" returns a template with fixed default values. "edit" returns the first row
            // matching condition. Any other handle, or an edit that matches nothing, falls through
            // to an empty object, so data is never null.
            if (handle == "add")
            {
                obj = new Areas.TruckMng.Models.ValreRel_Port.ValreRel_ZALDERENFuelmb();
                obj.AMOUNT = "0";
                obj.FUELPRICE = "5";
                obj.FUELPRICE_AGIO = "4";
                obj.FUELRATE = "0";
                obj.OVERLOADMIL = "0";
                obj.REALFUEL = "0";
                obj.RATEDFUEL = "0";
            }
            if (handle == "edit")
            {
                List<Areas.TruckMng.Models.ValreRel_Port.ValreRel_ZALDERENFuelmb> list =Areas.TruckMng.DAL.ValreRel_Port.ValreRel_ADLDAL.GetDataList(condition, "");
                if (list.Count > 0)
                    obj = list[0];
            }
            if (obj == null)
            {
                obj = new Areas.TruckMng.Models.ValreRel_Port.ValreRel_ZALDERENFuelmb();
            }

            string Json = JsonConvert.Serialize(new { success = true, msg = "查询成功", data = obj });
            return new ContentResult { Content = Json };
        }




        /// <summary>
        /// Save,在此方法中验证时，根据GID进行保存操作
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data)
        {
            //定义实体对象
            Areas.TruckMng.Models.ValreRel_Port.ValreRel_ZALDERENFuelmb _entity = JsonConvert.Deserialize<Areas.TruckMng.Models.ValreRel_Port.ValreRel_ZALDERENFuelmb>(data);
            if (opstatus == "add")
            {
                // Only new bills get a number from GetBillNo. Edits and deletes keep the GID from
                // the posted JSON, which must already be set for the later MakeFuel call and
                // re-read to find the row.
                _entity.GID = Areas.CommMng.DAL.PubSysDAL.GetBillNo("0123"); //生成单号
                _entity.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                _entity.ModelUIStatus = "I";
            }
            else if (opstatus == "edit")
            {
                _entity.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                _entity.ModelUIStatus = "E";
            }
            else
            {
                // Any opstatus other than "add" or "edit" is treated as a delete, so a missing or
                // misspelled status removes the record.
                _entity.DbOperationType =  HcUtility.Comm.DbOperationType.Delete;
            }

            ModelObjectRepository mr = new ModelObjectRepository();
            DBResult ret = mr.Save(_entity);
            // MakeFuel runs for this GID whatever ret reports, so it also runs after a failed save
            // and after a delete.
            int j=Areas.TruckMng.DAL.ValreRel_Port.ValreRel_ADLDAL.MakeFuel(_entity.GID);
            #region 返回操作结果
            JsonResponse json = new JsonResponse
            {
                Success = ret.Success,
                Message = ret.Message,
                Data = Areas.TruckMng.DAL.ValreRel_Port.ValreRel_ADLDAL.GetData(" GID='" + (_entity.GID ?? "").Replace("'", "''") + "' ")
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
            #endregion
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            #region 获取传入的参数
            //定义实体对象
            Areas.TruckMng.Models.ValreRel_Port.ValreRel_ZALDERENFuelmb _entity = JsonConvert.Deserialize<Areas.TruckMng.Models.ValreRel_Port.ValreRel_ZALDERENFuelmb>(data);

            //更改导入表的单号

            ModelObjectDBBill mr = new ModelObjectDBBill();
            // The extra statement clears BSNO on import rows that point to this bill, which frees
            // them again: DeleteDetail only removes rows whose BSNO is empty, and AddZALDERENFuel
            // can link them to another bill.
            DBResult ret = mr.Delete(_entity, new string[] { "Update tValreRel_FUELDateInput set BSNO='' where BSNO='" + (_entity.GID ?? "").Replace("'", "''") + "'" });
            #endregion

            #region 返回操作结果
            JsonResponse json = new JsonResponse
            {
                Success = ret.Success,
                Message = ret.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
            #endregion
        }

        /// <summary>
        /// 从数据导入列表中删掉取消，以免以后重复导入
        /// </summary>
        /// <param name="FuelDateInputList"></param>
        /// <returns></returns>
        public ContentResult DeleteDetail(string FuelDateInputList)
        {
            // A null or empty list is rejected here before any SQL is built, because an empty
            // "in()" list would not be valid.
            if (string.IsNullOrEmpty(FuelDateInputList))
            {
                #region 返回操作结果
                JsonResponse json2 = new JsonResponse
                {
                    Success = false,
                    Message = "没有选中的内容"
                };
                return new ContentResult { Content = JsonConvert.Serialize(json2) };
                #endregion
            }
            string[] gids = FuelDateInputList.Split(',');
            for (int k = 0; k < gids.Length; k++)
                gids[k] = "'" + gids[k].Trim().Trim('\'').Replace("'", "''") + "'";
            // Only rows with a null or empty BSNO are deleted, so rows already attached to a bill
            // survive even if their GID was sent.
            int num =CommMng.DAL.BasicDataRefDAL.ExecSql("delete from tValreRel_FUELDateInput where isnull(BSNO,'')='' and GID in(" + string.Join(",", gids) + ")");

            DBResult ret = new DBResult();
            // A count of zero covers both unknown ids and ids whose rows are all attached to a
            // bill; the message names the second case.
            if (num > 0)
            {
                ret.Success = true;
                ret.Message = "";
            }
            else
            {
                ret.Success = false;
                ret.Message = "没有可删除的导入信息，相关信息已经被加入统计列表。";
            }
            #region 返回操作结果
            JsonResponse json = new JsonResponse
            {
                Success = ret.Success,
                Message = ret.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
            #endregion


        }


        

      

        /// <summary>
        /// 取得数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetFuelDateInputList(int start, int limit, string sort, string condition)
        {
            // Lists imported fuel rows, paged in memory the same way as GetDataList, with
            // totalCount taken from the unpaged list.
            List<Areas.TruckMng.Models.ValreRel_Port.ValreRel_FuelDateInputmb> list = Areas.TruckMng.DAL.ValreRel_Port.ValreRel_ADLDAL.GetFuelDateInputList(condition, sort);
            var list2 = list.Skip(start).Take(limit);
            string Json = JsonConvert.Serialize(new { success = true, msg = "查询成功", totalCount = list.Count, data = list2.ToList<Areas.TruckMng.Models.ValreRel_Port.ValreRel_FuelDateInputmb>() });
            return new ContentResult { Content = Json };
        }







        /// <summary>
        /// 导入Excel文件到数据库
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public ContentResult File()
        {
            JsonResponse result = new JsonResponse { Success = false, Message = "" };
            // Exactly one uploaded file is accepted, and it must be posted under the form key
            // "file"; otherwise the next check fails.
            if (Request.Files.Count != 1)
            {
                result.Success = false;
                result.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }

            HttpPostedFileBase file = Request.Files["file"];

            if (file == null)
            {
                result.Success = false;
                result.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }
            // The path is resolved relative to the current request URL, and the folder is created
            // on first use.
            var filePath = Server.MapPath("../../UploadFiles/Bs");

            if (!System.IO.Directory.Exists(filePath))
            {
                System.IO.Directory.CreateDirectory(filePath);
            }
            int fileLength = file.ContentLength;
            string fileName = System.IO.Path.GetFileName(file.FileName);
            // Only the extension is checked, compared without case; the file content is not
            // checked before saving.
            string fileExt = System.IO.Path.GetExtension(fileName).ToLowerInvariant();
            if (fileExt != ".xls" && fileExt != ".xlsx")
            {
                result.Success = false;
                result.Message = "请选择Excel文件";
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }
            // Characters that are invalid in file names are removed from the user code. The name
            // is then built from the user code, a 17-digit timestamp down to milliseconds and the
            // original file name, so one user's uploads do not overwrite each other.
            string userCode =CookieConfig.GetCookie_UserCode(Request) ?? "";
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
            {
                userCode = userCode.Replace(c.ToString(), "");
            }
            string upLoadPath = filePath + "\\" + userCode + DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;

            if (System.IO.File.Exists(upLoadPath))
            {
                System.IO.File.Delete(upLoadPath);
            }
            file.SaveAs(upLoadPath);
            if (System.IO.File.Exists(upLoadPath) == false)
            {
                result.Success = false;
                result.Message = "上传的Excel不包含数据01";
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }

            // ExcelSheetName returns an empty list on any open or read error, so an unreadable
            // file is reported here as containing no data.
            List<string> sheetList = ExcelSheetName(upLoadPath);
            if (sheetList.Count == 0)
            {
                result.Success = false;
                result.Message = upLoadPath + " 上传的Excel不包含数据02";
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }

            try
            {


                // Only the first sheet in the provider's schema listing is imported; any other
                // sheets are ignored.
                string Sheet = sheetList[0];
                string OleDBConnString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + upLoadPath + ";Extended Properties=Excel 8.0;";
                OleDbDataAdapter oleda = new OleDbDataAdapter("select * from [" + Sheet + "]", OleDBConnString);
                DataSet ds = new DataSet();

                oleda.Fill(ds);
                if (ds.Tables.Count == 0)
                {
                    result.Success = false;
                    result.Message = "上传的Excel不包含数据03";
                    return new ContentResult { Content = JsonConvert.Serialize(result) };
                }
                DataTable dt = new DataTable();
                dt = ds.Tables[0];
                // A table with fewer than two rows is rejected as empty.
                if (dt.Rows.Count == 0 || dt.Rows.Count == 1)
                {
                    result.Success = false;
                    result.Message = "上传的Excel不包含数据04";
                    return new ContentResult { Content = JsonConvert.Serialize(result) };

                }


                //2.使用Ado.Net将Excel写入服务器，
                string msg = string.Empty;

                int InsertCount = 0;
                int UpdateCount = 0;
                string UnKnowenTruckNo = "";


                List<Areas.TruckMng.Models.ValreRel_Port.ValreRel_FuelDateInputmb> headList;
                // On failure msg carries the error text. On success headList holds every accepted
                // row, and InsertCount plus UpdateCount equals its size.
                bool isSucc = ZALDEREN_ExcelData(Request, dt, out msg, out InsertCount, out UpdateCount, out UnKnowenTruckNo, out headList);

                if (!isSucc)
                {
                    result.Success = false;
                    result.Message = msg;

                    return new ContentResult { Content = JsonConvert.Serialize(result) };
                }
                //4.返回保存成功
                bool ok = true;
                // Skipped truck numbers are appended to the success message, so a successful
                // import can still report rows that were not loaded.
                string retMsg = "上传成功，共处理" + Convert.ToString(headList.Count) + "条记录,其中新增" + Convert.ToString(InsertCount) + "个,更新" + Convert.ToString(UpdateCount) + "个。" + UnKnowenTruckNo;
                string result2 = JsonConvert.Serialize(new { success = ok, msg = retMsg, data = headList.ToList<Areas.TruckMng.Models.ValreRel_Port.ValreRel_FuelDateInputmb>() });
                return new ContentResult { Content = result2 };
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Message = "读取Excel文件出错 " + ex.Message;
                return new ContentResult { Content = JsonConvert.Serialize(result) };
            }

        }

        /// <summary>
        /// 获得sheet名的列表
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public List<string> ExcelSheetName(string filepath)
        {
            List<string> sheetList = new List<string>();

            try
            {
                string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties=Excel 8.0;";
                OleDbConnection myConn = new OleDbConnection(strCon);
                myConn.Open();
                // Restricting the schema query to type "TABLE" returns the sheets, and column 2 of
                // each schema row holds its name as used in the select.
                DataTable schemaTable = myConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                myConn.Close();
                foreach (DataRow dataRow in schemaTable.Rows)
                {
                    sheetList.Add(dataRow[2].ToString());
                }
            }
            catch (Exception)
            {
                return new List<string>();
            }

            return sheetList;
        }



        /// <summary>
        /// Builds one import record per sheet row from fixed column positions. It skips rows that
        /// have no truck number or an unregistered one, and reuses the GID of an existing row with
        /// the same CH and JYTIME. It then saves all kept rows in one SaveComm call. Any exception,
        /// including a sheet with fewer than 22 columns, is caught and returned as false with its
        /// message.
        /// </summary>
        public static bool ZALDEREN_ExcelData(HttpRequestBase request, DataTable table, out string msg, out int InsertCount, out int UpdateCount, out string UnKnowenTruckNo, out List<Areas.TruckMng.Models.ValreRel_Port.ValreRel_FuelDateInputmb> headList)
        {

            bool returnFlag = false;
            msg = "";


            headList = new List<Areas.TruckMng.Models.ValreRel_Port.ValreRel_FuelDateInputmb>();

            if (table == null)
                throw new ArgumentNullException("table");

          
            List<string> sqlList = new List<string>();

           

           

            Database db = DatabaseFactory.CreateDatabase();
            InsertCount = 0;
            UpdateCount = 0;
            UnKnowenTruckNo = "";
            string strCH1 = "";
            // One connection stays open for the whole loop, because the per-row transactions below
            // are started on it.
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                try
                {
                    string orgCode = CookieConfig.GetCookie_OrgCode(request);
                    string userCode = CookieConfig.GetCookie_UserCode(request);
                    string userName = CookieConfig.GetCookie_UserName(request);


                    int rowIndex = -1;
                    foreach (DataRow row in table.Rows)
                    {
                        rowIndex++;
                        int CellIndex = 0;

                        Areas.TruckMng.Models.ValreRel_Port.ValreRel_FuelDateInputmb hmb = new Areas.TruckMng.Models.ValreRel_Port.ValreRel_FuelDateInputmb();
                        hmb.GID = Guid.NewGuid().ToString();
                        // Columns are read by position, skipping 2, 4, 10, 12 and 16, so the sheet
                        // must keep this exact layout; the headers are not used for mapping.
                        hmb.STATION = Convert.ToString(row[CellIndex]);
                        hmb.BLSH = Convert.ToString(row[CellIndex + 1]);
                        hmb.ZH = Convert.ToString(row[CellIndex + 3]);
                        hmb.KLX = Convert.ToString(row[CellIndex + 5]);
                        hmb.CKR = Convert.ToString(row[CellIndex + 6]);
                        hmb.CH = Convert.ToString(row[CellIndex + 7]);
                        hmb.JH = Convert.ToString(row[CellIndex + 8]);
                        hmb.YP = Convert.ToString(row[CellIndex + 9]);
                        hmb.FUEL = Convert.ToString(row[CellIndex + 11]);
                        hmb.PRICE = Convert.ToString(row[CellIndex + 13]);
                        hmb.AMOUNT = Convert.ToString(row[CellIndex + 14]);
                        hmb.YHED = Convert.ToString(row[CellIndex + 15]);
                        hmb.SS = Convert.ToString(row[CellIndex + 17]);
                        hmb.YE = Convert.ToString(row[CellIndex + 18]);
                        hmb.YY = Convert.ToString(row[CellIndex + 19]);
                        hmb.DEPT = Convert.ToString(row[CellIndex + 20]);
                        hmb.JYTIME = Convert.ToString(row[CellIndex + 21]);
                        hmb.inserted = "";


                        // The truck number is normalised before lookup: dashes and the "金额：" label
                        // are removed and the result is trimmed, so " A-12 " becomes "A12".
                        string TruckNo = hmb.CH;
                        TruckNo = TruckNo.Replace("-", "");
                        TruckNo = TruckNo.Replace("金额：", "");
                        TruckNo = TruckNo.Trim();
                        if (TruckNo.Trim() == "")
                        {
                            ///加油信息写进去的时候是车辆工作编号写进去的。
                            ///工作编号为空的信息不需要进入系统自动加油的依据。
                            continue;
                        }


                        //检查车辆是否存在
                        DbCommand truckCmd = db.GetSqlStringCommand("select TruckNo from tValreRelTruck where TruckNo=@TruckNo");
                        // The normalised number is what is checked against the truck table, but
                        // the stored CH and the duplicate check below use the raw cell text.
                        db.AddInParameter(truckCmd, "@TruckNo", DbType.String, TruckNo);
                        string tt = Convert.ToString(db.ExecuteScalar(truckCmd));
                        if (string.IsNullOrEmpty(tt))
                        {
                            ///根据工作编号查找不到车辆代码，该车辆从未登记到系统中。
                            if (UnKnowenTruckNo == "")
                            {
                                // The first unknown truck starts the message, and later ones are
                                // appended with "/". The row is not kept and is not counted in
                                // either total.
                                UnKnowenTruckNo = "有如下工作编号的车辆在系统中不存在，请添加后重新导入：" + TruckNo;

                            }
                            else
                                UnKnowenTruckNo = UnKnowenTruckNo + "/" + TruckNo;

                            continue;
                        }





                        //检查数据库中是否有存在的情况。
                        DbTransaction trans = conn.BeginTransaction();

                        string sqltext = "select gid from tmswl_fueldateinput where CH = @CH and JYTIME=@JYTIME";

                        ////车号和加油时间能确定数据是否是相同的一行
                        object existingGid = WebSqlHelper.SqlHelper.ExecuteScalar(db.ConnectionString, CommandType.Text, sqltext, new SqlParameter[] { new SqlParameter("@CH", hmb.CH), new SqlParameter("@JYTIME", hmb.JYTIME) });
                        if (existingGid == null)
                        {
                            ///如果系统中没有，则需要新增
                        }
                        else if (existingGid != null)
                        {
                            ///如果系统中有，则该值修改为系统业务表（隐含更新）
                            hmb.GID = existingGid.ToString();

                            // A matched row takes the stored GID and has inserted set to "0". New
                            // rows keep their fresh GUID and an empty inserted, which tells the
                            // two kinds apart in the saved list.
                            hmb.inserted = "0";
                        }

                        headList.Add(hmb);
                        if (existingGid == null)
                        {
                            InsertCount = InsertCount + 1;
                            trans.Commit();
                        }
                        else if (existingGid != null)
                        {
                            UpdateCount = UpdateCount + 1;
                            trans.Commit();
                        }
                    }
                    /////鉴于主表和子表的操作方式相同，放在一起使用Json操作
                    ModelObjectRepository mr = new ModelObjectRepository();
                    // All kept rows are saved in one call, with null passed as the second list,
                    // and the result of this save decides the method's return value and msg.
                    DBResult ret1 = mr.SaveComm(ModelObjectConvert<Areas.TruckMng.Models.ValreRel_Port.ValreRel_FuelDateInputmb>.ToModelObjectList(headList), ModelObjectConvert<Areas.TruckMng.Models.ValreRel_Port.ValreRel_FuelDateInputmb>.ToModelObjectList(null));
                    returnFlag = ret1.Success;
                    if (!ret1.Success)
                    {
                        msg = ret1.Message;
                    }
                }
                catch (Exception ex)
                {
                    returnFlag = false;
                    msg = ex.Message;
                }
            }
            // Spaces and strCH1 are appended even when no truck was unknown, so callers get a
            // non-empty string.
            UnKnowenTruckNo = UnKnowenTruckNo + "  " + strCH1;

            return returnFlag;
        }



        /// <summary>
        /// GIDList names the import rows to attach to bill GID. Success depends only on that call
        /// changing at least one row, while Data adds up the counts from both calls.
        /// </summary>
        public ContentResult AddZALDERENFuel(string GID, string GIDList)
        {
            int num = 0;
             num=Areas.TruckMng.DAL.ValreRel_Port.ValreRel_ADLDAL.AddZALDERENFuel(GID,GIDList);
            bool succ = false;
            if (num > 0)
            {
                succ = true;
            }
            // MakeFuel runs even when nothing was attached, which recomputes the bill from
            // whatever rows are linked to it.
            num = num + Areas.TruckMng.DAL.ValreRel_Port.ValreRel_ADLDAL.MakeFuel(GID);

            string Json = JsonConvert.Serialize(new { Success = succ, Message = "查询成功", Data = num });
            return new ContentResult { Content = Json };
        }

        public ContentResult DelZALDERENFuel(string GID, string GIDList)
        {
            int num = 0;
            // Only GIDList is passed to the unlink call; GID is used just to recompute the bill
            // afterwards with MakeFuel.
            num = Areas.TruckMng.DAL.ValreRel_Port.ValreRel_ADLDAL.DelZALDERENFuel(GIDList);
            bool succ = false;
            if (num > 0)
            {
                succ = true;
            }
            num = num + Areas.TruckMng.DAL.ValreRel_Port.ValreRel_ADLDAL.MakeFuel(GID);

            string Json = JsonConvert.Serialize(new { Success = succ, Message = "查询成功", Data = num });
            return new ContentResult { Content = Json };
        }
    }
}
