/*
 * Runs the bank statement pages as an MVC controller. It has two view actions, JSON query actions
 * that pass a condition string plus session identity to MsCtBankStatementDAL, a batch save, a
 * delete and an Excel import. Each write action first checks five session values and answers with
 * a login-timeout message if any is blank. SaveEdit rebuilds each posted row, numbers it after the
 * last item of its day, saves it through ModelObjectDB and then has the DAL recompute balances.
 * The import saves the upload to disk, finds its sheets with ExcelSheetName, loads the bank's
 * template row from ct_bank_deploy, reads the first sheet through Jet OLE DB and hands the table
 * to MsCtBankStatementDAL.ImportExcelData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.MvcShipping.DAL.MsCtBankStatementDAL;
using CalbeRo.MvcShipping.Models.MsCtBankStatement;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.Helper;
using System.Data.OleDb;
using HcUtility.Comm;
using CalbeRo.EntityDA;
using System.Data;
using HcUtility.Core;
using System.IO;
namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCtBankStatementController : Controller
    {
        #region Index1,Edit1

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        #endregion

        #region GetDataList1
        /// <summary>
        /// Paging happens in memory: the DAL returns every row matching condition for the session
        /// company and user, ordered by sort, then Skip/Take cut the page. So totalCount is the
        /// full match count; with 45 matches, start 20 and limit 20 return rows 21 to 40 with
        /// totalCount 45.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<MsCtBankStatement> oDataList = MsCtBankStatementDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);

            IEnumerable<MsCtBankStatement> oGet = oDataList.Skip(start).Take(limit);
            string strGet = JsonConvert.Serialize((new

            {

                success = true,

                message = "查询成功",

                totalCount = oDataList.Count,

                data = oGet.ToList<MsCtBankStatement>()

            }));


            return new ContentResult() { Content = strGet };
        }

        /// <summary>
        /// Returns the one record the DAL finds for condition within the session company, always
        /// flagged as a successful query; the lookup uses only condition and COMPANYID.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {

            MsCtBankStatement oGet = null;
            oGet = MsCtBankStatementDAL.GetData(condition,Convert.ToString(Session["COMPANYID"]));
            string strGet = JsonConvert.Serialize((new

            {

                success = true,

                message = "查询成功",


                data = oGet

            }));
            return new ContentResult() { Content = strGet };
        }
        /// <summary>
        /// Same lookup shape as GetDataList but with no sort and no paging, so data holds the whole
        /// list and totalCount equals its length.
        /// </summary>
        public ContentResult GetDetailList(string condition)
        {
            List<MsCtBankStatement> oDataList = MsCtBankStatementDAL.GetDetailList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));

            string strGet = JsonConvert.Serialize((new

            {

                success = true,

                message = "查询成功",

                totalCount = oDataList.Count,

                data = oDataList.ToList<MsCtBankStatement>()

            }));


            return new ContentResult() { Content = strGet };
        }

        #endregion

        #region Save1
        /// <summary>
        /// body is a JSON array of statement rows; each row is saved on its own and then triggers a
        /// balance recomputation. The response carries the first failed save if any row failed,
        /// otherwise the last save result, plus the reloaded rows of the last processed day.
        /// </summary>
        public ContentResult SaveEdit(string body)
        {
            string strSession1 = Convert.ToString(Session["COMPANYID"]).Trim();

            string strSession2 = Convert.ToString(Session["USERID"]).Trim();

            string strSession3 = Convert.ToString(Session["CODENAME"]).Trim();

            string strSession4 = Convert.ToString(Session["SHOWNAME"]).Trim();

            string strSession5 = Convert.ToString(Session["DEPTNAME"]).Trim();

            // Convert.ToString of a missing session key gives an empty string, so an expired
            // session fails this check; all five values must be non-blank before anything is
            // written.
            if (strSession1 == "" || strSession2 == "" || strSession3 == "" || strSession4 == "" || strSession5 == "")
            {

                JsonResponse oResponse1 = new JsonResponse();

                oResponse1.Success = false;

                oResponse1.Message = "登录超时，请退出系统重新登录！";

                return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse1) };

            }


            String sWebAccDate = BasicDataRefDAL.GetCtACCDATE();

            // Read once per request, so every row of the batch is stamped with the same STARTGID.
            String sWebStartGid = BasicDataRefDAL.GetCtSTARTGID();

            // Midnight time suffixes are stripped from the posted JSON so date fields deserialize
            // as plain dates.
            List<MsCtBankStatement> oHords = Helper.JsonConvert.Deserialize<List<MsCtBankStatement>>(body.Replace("T00:00:00", ""));
            bool success = true;
            string strDC = "";

            // Declared outside the loop on purpose: after the loop they still hold the last row's
            // date parts, which drive the reload query near the end.
            string year = "";
            string month = "";
            string day = "";

            T_ALL_DA dataDA = new T_ALL_DA();
            // oFailResult keeps the first failed save so that a later successful row cannot hide
            // it in the response.
            DBResult oDBResult, oFailResult = null;
            if (success)
            {
                oDBResult = new DBResult();
                if (oHords != null)
                {
                    foreach (MsCtBankStatement currentModel in oHords)
                    {
                        // A fresh model is filled instead of saving the posted one, so only the
                        // fields copied below reach the database, and BLC, ISIMPORT and
                        // CHECKINGGID are always reset.
                        MsCtBankStatement oModelBankDeploy = new MsCtBankStatement();
                        oModelBankDeploy.ISINITIAL = currentModel.ISINITIAL;
                        oModelBankDeploy.ACCGID = currentModel.ACCGID == null ? "" : currentModel.ACCGID.ToString().Trim();
                        oModelBankDeploy.FCYNO = currentModel.FCYNO == null ? "" : currentModel.FCYNO.ToString().Trim();
                        DateTime now = currentModel.VOUDATE;
                        year = now.Year.ToString();
                        month = now.Month.ToString();
                        day = now.Day.ToString();
                        // Month and day are zero-padded so the string matches style 23 of convert
                        // (yyyy-mm-dd); month 3 and day 7 become "03" and "07".
                        if (month.Length == 1)
                        {
                            month = "0" + month;
                        }
                        if (day.Length == 1)
                        {
                            day = "0" + day;
                        }
                        // Every saved row is pinned to 23:59:00 on its voucher day, whatever time
                        // was posted.
                        oModelBankDeploy.VOUDATE = DateTime.Parse(year + "-" + month + "-" + day + " 23:59:00.000");
                        // ITEMNO becomes one more than the highest item on the same day (latest
                        // VOUDATE first, then largest numeric ITEMNO), or 1 when the day has none;
                        // if a day holds items 1 to 4 the row gets 5. It is recomputed for updates
                        // too, and since each row is saved before the next query runs, same-day
                        // rows in one batch get consecutive numbers.
                        oModelBankDeploy.ITEMNO = int.Parse(dataDA.GetStrSQL("iITEMNO", "select isnull((select top 1 isnull(ITEMNO,0) as iITEMNO from ct_bank_statement where convert(varchar,VOUDATE,23)='" + year + "-" + month + "-" + day + "' order by VOUDATE desc,convert(decimal(10),ITEMNO) desc),0) as iITEMNO")) + 1;
                        oModelBankDeploy.ACCDATE = currentModel.ACCDATE == null ? "" : currentModel.ACCDATE.ToString().Trim();
                        // Opening-balance rows take their period from the voucher date as
                        // year-month, overriding any posted ACCDATE.
                        if (oModelBankDeploy.ISINITIAL)
                        {
                            oModelBankDeploy.ACCDATE = year + "-" + month;
                        }


                        oModelBankDeploy.SETTLETYPE = currentModel.SETTLETYPE;
                        oModelBankDeploy.BILLNO = currentModel.BILLNO == null ? "" : currentModel.BILLNO.ToString().Trim();
                        oModelBankDeploy.DC = currentModel.DC == null ? "" : currentModel.DC.ToString().Trim();
                        oModelBankDeploy.DR = currentModel.DR;
                        oModelBankDeploy.CR = currentModel.CR;
                        oModelBankDeploy.FCYEXRATE = currentModel.FCYEXRATE;
                        oModelBankDeploy.BLC = 0;
                        oModelBankDeploy.EXPLAN = currentModel.EXPLAN == null ? "" : currentModel.EXPLAN.ToString().Trim();
                        oModelBankDeploy.ENTERED = currentModel.ENTERED == null ? "" : currentModel.ENTERED.ToString().Trim();
                        oModelBankDeploy.ISIMPORT = false;
                        oModelBankDeploy.CHECKINGGID = "";
                        oModelBankDeploy.STARTGID = sWebStartGid;
                        oModelBankDeploy.CORPID = Convert.ToString(Session["COMPANYID"]);


                        //公共
                        oModelBankDeploy.CREATEUSER = Convert.ToString(Session["USERID"]);
                        oModelBankDeploy.CREATETIME = DateTime.Now;
                        oModelBankDeploy.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
                        oModelBankDeploy.MODIFIEDTIME = DateTime.Now;

                        // A GID of "*" marks a new row, which gets a fresh GUID and an insert; any
                        // other GID updates that existing record and marks the model status "E".
                        if (currentModel.GID.ToString().Trim() == "*")
                        {


                            oModelBankDeploy.GID = Guid.NewGuid().ToString();
                            oModelBankDeploy.DbOperationType = DbOperationType.Insert;
                        }
                        else
                        {

                            oModelBankDeploy.GID = currentModel.GID.ToString().Trim();
                            oModelBankDeploy.DbOperationType = DbOperationType.Update;
                            oModelBankDeploy.ModelUIStatus = "E";
                        }
                        ModelObjectDB db = new ModelObjectDB();

                        oDBResult = db.Save(oModelBankDeploy, "");
                        if (!oDBResult.Success && oFailResult == null) oFailResult = oDBResult;



                        if (oDBResult.Message.ToString().IndexOf("插入重复键") > -1)
                        {
                            strDC = strDC + "重复数据不再重复插入！";
                        }
                        // Balances are recomputed only after a successful save: opening-balance
                        // rows go to onINITIAL, others to onBLC, both scoped by company and user.
                        if (oDBResult.Success)
                        {

                            //期初金额和本期金额单独可以修改，那么最终还是要区分是单条修改了，还是导入数据了
                            if (oModelBankDeploy.ISINITIAL)
                            {
                                MsCtBankStatementDAL.onINITIAL(oModelBankDeploy, Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]));
                            }
                            else
                            {
                                MsCtBankStatementDAL.onBLC(oModelBankDeploy, Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]));
                            }
                        }
                    }
                }
                if (oFailResult != null) oDBResult = oFailResult;
                JsonResponse oResponse = new JsonResponse();
                oResponse.Success = oDBResult.Success;
                oResponse.Message = oDBResult.Message;

                // The reload filter uses the date parts of the last row processed, so a batch
                // spanning several days returns only the final day's records.
                oResponse.Data = MsCtBankStatementDAL.GetData("convert(varchar,VOUDATE,23)='" + year + "-" + month + "-" + day + "'", Convert.ToString(Session["COMPANYID"]));


                return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse) };
            }
            else {
                JsonResponse oResponse = new JsonResponse();
                oResponse.Success = false;
                oResponse.Message = strDC + "重复,不允许保存！";
                return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse) };
            
            }
        }

        #endregion

        /// <summary>
        /// gids is passed unchanged to the DAL with the session company and user; the reply mirrors
        /// the DAL's success flag and message.
        /// </summary>
        public ContentResult Delete(string gids)
        {

            string strSession1 = Convert.ToString(Session["COMPANYID"]).Trim();

            string strSession2 = Convert.ToString(Session["USERID"]).Trim();

            string strSession3 = Convert.ToString(Session["CODENAME"]).Trim();

            string strSession4 = Convert.ToString(Session["SHOWNAME"]).Trim();

            string strSession5 = Convert.ToString(Session["DEPTNAME"]).Trim();

            if (strSession1 == "" || strSession2 == "" || strSession3 == "" || strSession4 == "" || strSession5 == "")
            {

                JsonResponse oResponse1 = new JsonResponse();

                oResponse1.Success = false;

                oResponse1.Message = "登录超时，请退出系统重新登录！";

                return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse1) };

            }


            DBResult oDBResult = MsCtBankStatementDAL.Delete(gids, Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]));
            JsonResponse oResponse = new JsonResponse();
            oResponse.Success = oDBResult.Success;
            oResponse.Message = oDBResult.Message;
            return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse) };
        }

        #region 明细导入

        [HttpPost]
        public ContentResult onImportExcelData(string strACCGID, string strFCYNO, string strfile)
        {

            string strSession1 = Convert.ToString(Session["COMPANYID"]).Trim();

            string strSession2 = Convert.ToString(Session["USERID"]).Trim();

            string strSession3 = Convert.ToString(Session["CODENAME"]).Trim();

            string strSession4 = Convert.ToString(Session["SHOWNAME"]).Trim();

            string strSession5 = Convert.ToString(Session["DEPTNAME"]).Trim();

            if (strSession1 == "" || strSession2 == "" || strSession3 == "" || strSession4 == "" || strSession5 == "")
            {

                JsonResponse oResponse1 = new JsonResponse();

                oResponse1.Success = false;

                oResponse1.Message = "登录超时，请退出系统重新登录！";

                return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse1) };

            }
            JsonResponse oResponse = new JsonResponse() { Success = false, Message = "" };

            //上传
            if (Request.Files.Count != 1)
            {
                oResponse.Success = false;
                oResponse.Message = "请选择上传的文件";
                return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse) };
            }
            HttpPostedFileBase file = Request.Files["file"];
            if (file == null)
            {
                oResponse.Success = false;
                oResponse.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse) };
            }
            // The path is resolved relative to the request URL, and the upload folder is created
            // on first use.
            string strFile = Server.MapPath("../../UploadFiles/Bs");
            if (!System.IO.Directory.Exists(strFile))
            {
                System.IO.Directory.CreateDirectory(strFile);
            }
            int length = file.ContentLength;    //取得数据长度
            string strs = System.IO.Path.GetFileName(file.FileName);
            string strUserCode = CookieConfig.GetCookie_UserCode(Request);

            // The stored name joins the cookie user code, a millisecond timestamp and the original
            // file name, so uploads by different users or at different moments do not overwrite
            // each other.
            string filepath = strFile + "\\" + strUserCode + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + strs;
            //判断文件是否存在，存在则删除
            if (System.IO.File.Exists(filepath))
            {
                System.IO.File.Delete(filepath);
            }
            //将文件路径保存到服务器端
            file.SaveAs(filepath);
            if (!System.IO.File.Exists(filepath))
            {
                oResponse.Success = false;
                oResponse.Message = "上传的Excel不包含数据01";
                return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse) };
            }
            List<string> oSheet = new List<string>();
            // An empty list also results when Jet cannot open the file, because ExcelSheetName
            // returns an empty list on any exception.
            oSheet = ExcelSheetName(filepath);
            if (oSheet.Count == 0)
            {
                oResponse.Success = false;
                oResponse.Message = filepath + " 上传的Excel不包含数据02";
                return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse) };
            }

            //读取文件数据
            T_ALL_DA dal = new T_ALL_DA();
            // The template row for this account and currency supplies STARTROW, which picks the
            // range to read; quotes in both inputs are doubled before they go into the SQL text.
            string sql = @"select top 1 * from ct_bank_deploy where ACCGID='" + (strACCGID ?? "").Replace("'", "''") + "' and FCYNO='" + (strFCYNO ?? "").Replace("'", "''") + "'";
            DataSet dsDeploy = dal.GetAllSQL(sql);
            if (dsDeploy != null)
            {
                if (dsDeploy.Tables[0].Rows.Count > 0)
                {
                    try
                    {
                        string strTable = oSheet[0];
                        // HDR=No makes Jet treat the first row of the range as data rather than
                        // column names.
                        string connstr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties='Excel 8.0;HDR=No;IMEX=1;'";  //IMEX=1把混合格式转为文本  
                        // Only the first sheet name is used, with the template's STARTROW text
                        // appended directly to form the range.
                        sql = @"select * from [" + strTable + dsDeploy.Tables[0].Rows[0]["STARTROW"].ToString() + "]";
                        OleDbDataAdapter oda = new OleDbDataAdapter(sql, connstr);
                        DataSet ds = new DataSet();
                        oda.Fill(ds);
                        if (ds.Tables.Count == 0)
                        {
                            oResponse.Success = false;
                            oResponse.Message = "上传的Excel不包含数据03";
                            return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse) };
                        }
                        DataTable dtAllData = ds.Tables[0];
                        // At least two rows are required; a range with only one row is rejected
                        // the same way as an empty one.
                        if ((dtAllData.Rows.Count == 0) || (dtAllData.Rows.Count == 1))
                        {
                            oResponse.Success = false;
                            oResponse.Message = "上传的Excel不包含数据04";
                            return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse) };
                        }


                        int rowsSaved = 0;
                        int rowsIgnored = 0;
                        string strDC = "";
                        int vCount = 0;

                        // The DAL receives the template DataSet and the raw table, and reports
                        // through out parameters the rows processed, rows added, rows that failed
                        // and a note text.
                        bool bl = MsCtBankStatementDAL.ImportExcelData(strACCGID, strFCYNO, dsDeploy, dtAllData, out rowsSaved, out rowsIgnored, out strDC, out vCount, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));

                        //上传结束后删除文件
                        if (System.IO.File.Exists(filepath))
                        {
                            System.IO.File.Delete(filepath);
                        }
                        // When the DAL reports failure the reply is a failure with an empty
                        // message.
                        if (!bl)
                        {
                            oResponse.Success = false;
                            oResponse.Message = "";
                            return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse) };
                        }


                        bool jsSuccess = true;
                        // The summary message reports processed, added and failed row counts,
                        // followed by any note text from the DAL.
                        string strJsMessage = "上传成功，共处理" + Convert.ToString(vCount) + "条流水,其中新增" + Convert.ToString(rowsSaved) + "条,失败" + Convert.ToString(rowsIgnored) + "条。" + strDC;
                        string strJson = Helper.JsonConvert.Serialize((new { success = jsSuccess, message = strJsMessage, strDesc = "" }));
                        return new ContentResult() { Content = strJson };
                    }
                    catch (Exception)
                    {
                        // Any exception thrown while reading the sheet or during ImportExcelData
                        // is answered with the same generic message about reading the Excel file.
                        oResponse.Success = false;
                        oResponse.Message = "读取Excel文件出错，请确认文件正确性";
                        return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse) };
                    }
                }
                else {
                    // No template row exists for this account and currency, so the import stops
                    // before the file is read.
                    oResponse.Success = false;
                    oResponse.Message = "请先设置当前银行的导入模板！";
                    return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse) };
                }
            }
            else {
                oResponse.Success = false;
                oResponse.Message = "请先设置当前银行的导入模板！";
                return new ContentResult() { Content = Helper.JsonConvert.Serialize(oResponse) };
            }
            
            
        }

        /// <summary>
        /// Opens the workbook through Jet with default header settings and lists every object whose
        /// schema type is TABLE; column 2 of the schema rows is the table name. Names have '#'
        /// turned back into '.' and single quotes removed, and the list keeps the order the
        /// provider returns. Any failure, including an unreadable file, yields an empty list rather
        /// than an exception.
        /// </summary>
        public List<string> ExcelSheetName(string filepath)
        {
            List<string> sheetNameArray = new List<string>();
            try
            {
                string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";Extended Properties=Excel 8.0;";
                OleDbConnection connection = new OleDbConnection(connectionString);
                connection.Open();
                DataTable userSheets = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                connection.Close();
                foreach (DataRow row in userSheets.Rows)
                {
                    sheetNameArray.Add(row[2].ToString().Replace("#", ".").Replace("'", ""));
                }

            }
            catch (Exception)
            {
                return new List<string>();
            }
            return sheetNameArray;
        }
        #endregion

    }
}
